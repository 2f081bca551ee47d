using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorExit : MonoBehaviour
{
    public GameController gameController;
    public CameraController cameraController;
    public Transform target;
    public GameObject player;
    public Vector3 cameraStore;
    public Vector3 cameraTarget;

    public int exitRoomNumber;
    public float timerDoor;
    public Vector3 store;
    public bool moving;

    // Start is called before the first frame update
    void Start()
    {
        SearchGameObject();

        timerDoor = 0f;
        moving = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            Moving();
        }
    }

    public void SearchGameObject()
    {
        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        gameController = gameControllerObject.GetComponent<GameController>();

        GameObject cameraControllerObject = GameObject.FindGameObjectWithTag("MainCamera");
        cameraController = cameraControllerObject.GetComponent<CameraController>();

        player = GameObject.FindWithTag("Player");   
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //if the player moves or is inside the door's collider player will be moved the waypoint of the door
        if (collision.tag == "Player")
        {
            // Start positions are stored so the lerp runs from fixed points rather than drifting.
            store = player.transform.position;
            cameraStore = cameraController.gameObject.transform.position;
            
            FindNextCameraPos();

            AudioController.AudioControllerInstance.DoorTransPlay();

            moving = true;
            // The player collider is off during the move so no other trigger fires mid-transition.
            player.GetComponent<Collider2D>().enabled = false;
            gameController.cameraFollowing = false;
            gameController.currentRoom = exitRoomNumber;
            gameController.CurrentRoomCoords();
            // Room coordinates must be updated before the check, since the check reads the room
            // name they build.
            gameController.RoomTransitionCheck();
        }
    }

    private void Moving()
    {
        gameController.movementIsAllowed = false;
        
        // The player and the camera lerp with the same timer value, so both end on their targets.
        timerDoor += Time.deltaTime;
        player.transform.position = Vector3.Lerp(store, target.transform.position, timerDoor);
        cameraController.gameObject.transform.position = Vector3.Lerp(cameraStore, cameraTarget, timerDoor);

        // The move lasts one second because timerDoor advances by real frame time to 1.
        if (timerDoor >= 1)
        {
            timerDoor = 0f;
            gameController.movementIsAllowed = true;

            AudioController.AudioControllerInstance.DoorTransStop();

            moving = false;
            player.GetComponent<Collider2D>().enabled = true;
            gameController.cameraFollowing = true;
        }
    }

    private void FindNextCameraPos()
    {
        float worldHeight = Camera.main.orthographicSize;
        float worldWidth = worldHeight / Screen.height * Screen.width;

        //duplicates the camera functions like in the camera controller script
        string name;
        float camLBounds;
        float camRBounds;
        float camUpBounds;
        float camDwnBounds;
        float camX;
        float camY;

        // exitRoomNumber is one-based, matching the boundaries array offset by one.
        name = gameController.boundaries[exitRoomNumber - 1].name;
        GameObject boundariesHolder = GameObject.Find(name);

        SpriteRenderer sr2d = boundariesHolder.GetComponent<SpriteRenderer>();

        //background calculations
        float bgX = sr2d.bounds.extents.x; //extends so you only deal with half distance
        float bgY = sr2d.bounds.extents.y;
        camLBounds = sr2d.transform.position.x - bgX + worldWidth;
        camRBounds = sr2d.transform.position.x + bgX - worldWidth; // minus bgX isn't the minimum. the camera can't go any more negative the the distance between transform and negative bgX.
        camUpBounds = sr2d.transform.position.y + bgY - worldHeight;
        camDwnBounds = sr2d.transform.position.y - bgY + worldHeight;

        //camera calculations
        camX = target.transform.position.x;
        camY = target.transform.position.y;

        // Clamping the door target with the same bounds as the camera controller makes the pan end
        // where following resumes.
        camX = Mathf.Clamp(camX, camLBounds, camRBounds);
        camY = Mathf.Clamp(camY, camDwnBounds, camUpBounds);

        cameraTarget = new Vector3(camX, camY, -10);
    }
}
