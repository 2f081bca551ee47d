using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header("Main Components")]
    public MovementController player;
    public TorchLight playerTorchLight;
    public GameController gameController;
    private SpriteRenderer sr2d;
    public GameObject[] objectives;
    public GameObject[] roomConnectors;
    public Vector3 targetTransform;
    public Vector3 lastCameraPosition;
    public GameObject sr2dObject;
    public GameObject deathSpot;

    [Header("Debugging Values")]
    public float playerX;
    public float playerY;
    public float cameraMoveX;
    public float cameraMoveY;
    public float bgX;
    public float bgY;
    public float worldWidth;
    public float worldHeight;

    //bounds is how far far the camera can go:
    public float camLBounds;
    public float camRBounds;
    public float camUpBounds;
    public float camDwnBounds;
    public float timer;
    public float timer2;
    public float transTimer;
    public bool clicked; 
    private bool transformRecorded;
    private float transTimerLimit = 1.5f;
    private float transitionSpeed = 0.2f;
    // Start is called before the first frame update
    void Start()
    {
        ShiftToPlayer();
        FindGameControllerGameObject();
        FindPlayerGameObject();

        worldHeight = Camera.main.orthographicSize;
        // Orthographic size is half the view height; scaling by aspect ratio gives the half-width
        // in world units.
        worldWidth = worldHeight / Screen.height * Screen.width;
        timer = 0;
        timer2 = 0;
        transTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        worldHeight = Camera.main.orthographicSize;
        worldWidth = worldHeight / Screen.height * Screen.width; 

        // Following resets all cutscene timers so the next cutscene starts from zero with the
        // torch sound armed.
        if (gameController.cameraFollowing)
        {
            timer = 0;
            timer2 = 0;
            transTimer = 0;
            // Cleared here so the torch fiddle sound plays once when the next cutscene turns the
            // torch off.
            clicked = false;
            transformRecorded = false;
            BackGroundBounds();
            CameraMovement();
        }

        if (gameController.cutScening)
        {
            if (!transformRecorded)
            {
                // The position is captured once per cutscene so the return pan has a fixed
                // destination.
                lastCameraPosition = transform.position;
                transformRecorded = true;
            }

            transTimer += Time.deltaTime;

            // The camera waits 1.5 seconds before panning; timer grows at 0.2 per second, reaching
            // 0.5 after 2.5 more seconds.
            if (transTimer > transTimerLimit)
            {
                timer += Time.deltaTime * transitionSpeed;
                playerTorchLight.Torch_On = false;

                if (!clicked)
                {
                    AudioController.AudioControllerInstance.TorchFiddle();
                    clicked = true;
                }

                LerpingToTarget();
            }
            gameController.movementIsAllowed = false;
        }

        if (gameController.unCutSceneing)
        {
            playerTorchLight.Torch_On = false;
            timer2 += Time.deltaTime * transitionSpeed;
            LerpingToPlayer();
            

            // At 0.2 per second, timer2 reaches 0.3 after about 1.5 seconds, when control and
            // following are restored.
            if(timer2 >= 0.3)
            {
                gameController.unCutSceneing = false;
                gameController.cameraFollowing = true;
                gameController.movementIsAllowed = true;
                // currentRoom is one-based, so room 1 uses index 0 of the connector array.
                roomConnectors[gameController.currentRoom - 1].SetActive(true);
            }
        }

        if (gameController.playerDed)
        {
            playerTorchLight.Torch_On = false;

            transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        }
    }

    private void LerpingToTarget()
    {
        int i = gameController.currentRoom - 1;

        targetTransform = new Vector3(objectives[i].transform.position.x, objectives[i].transform.position.y, -10);

        timer = Mathf.Clamp01(timer);

        // Lerping from the current position each frame eases the motion; the step fraction also
        // grows with timer.
        transform.position = Vector3.Lerp(transform.position, targetTransform, timer);

        if (timer >= 0.5f)
        {
            objectives[i].GetComponent<RoomCompletionControl>().explosionSpawned = true;
        }
    }

    private void LerpingToPlayer()
    {
        transform.position = Vector3.Lerp(transform.position, lastCameraPosition, timer2);
    }

    public void FindPlayerGameObject()
    {
        GameObject playerObject = GameObject.FindWithTag("Player");
        player = playerObject.GetComponent<MovementController>();
        playerTorchLight = playerObject.GetComponent<TorchLight>();
    }

    public void FindGameControllerGameObject()
    {
        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        gameController = gameControllerObject.GetComponent<GameController>();
    }

    public void FindSpriteRender()
    {
        string name;

        name = gameController.boundaries[gameController.currentRoom - 1].name;

        // The boundary is looked up by name, so the first scene object with that name is used.
        sr2dObject = GameObject.Find(name);
        sr2d = sr2dObject.GetComponent<SpriteRenderer>();

        //background is sr2d and player variables are in their respective conditions
        bgX = sr2d.bounds.extents.x; //extends so you only deal with half distance
        bgY = sr2d.bounds.extents.y;
    }

    //to get you camera where you want to
    public void CameraMovement() {
        CameraCalculation();
        transform.position = new Vector3(cameraMoveX, cameraMoveY, -10);
        
    }

    //camera calculation without walking
    public void CameraCalculation()
    {
        playerX = player.transform.position.x;
        playerY = player.transform.position.y;

        cameraMoveX = Mathf.Clamp(playerX, camLBounds, camRBounds);
        cameraMoveY = Mathf.Clamp(playerY, camDwnBounds, camUpBounds);
    }

    public void ShiftToPlayer() {
       
   
    }

    public void BackGroundBounds()
    {
        FindSpriteRender();
        //clamping bounds so that you don't see outside. the values are the ranges of the camera that can go. minimum bounds and maximum bounds.
        camLBounds = sr2d.transform.position.x - bgX + worldWidth;
        camRBounds = sr2d.transform.position.x + bgX - worldWidth; // minus bgX isn't the minimum. the camera can't go any more negative the the distance between transform and negative bgX.
        camUpBounds = sr2d.transform.position.y + bgY - worldHeight;
        camDwnBounds = sr2d.transform.position.y - bgY + worldHeight;
    }
}
