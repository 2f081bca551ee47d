/*
 * Ends the game once the player touches this trigger. From then on, every frame stops the
 * ambience, fades to black and blocks movement. It also shrinks the main camera's orthographic
 * size until it reaches 0.01, then loads the Win scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectiveDoor : MonoBehaviour
{
    public GameController gameController;
    public Camera cc;
    public bool toEnd;
    public float camVar;
    

    // Start is called before the first frame update
    void Start()
    {
        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        gameController = gameControllerObject.GetComponent<GameController>();
        GameObject camerasObject = GameObject.FindGameObjectWithTag("MainCamera");
        cc = camerasObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if(toEnd == true)
        {
            OpenDoor();
        }
    }

    //goes to next scene, end of game
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            toEnd = true;
        }
    }

    private void OpenDoor()
    {
        //end of game
        AudioController.AudioControllerInstance.ambience.Stop();
        
        // camVar grows every frame and the whole amount is subtracted each time, so the zoom
        // speeds up. The upper clamp of 1.5 also snaps a larger starting size down to 1.5 on the
        // first frame.
        camVar += Time.deltaTime / 10;
        Camera.main.orthographicSize -= camVar;
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, 0.01f, 1.5f);
        
        gameController.FadeOut();
        gameController.movementIsAllowed = false;
        // The clamp sets the size to exactly 0.01 once it would drop below that, which is why this
        // equality test can become true.
        if(Camera.main.orthographicSize == 0.01f)
        {
            SceneManager.LoadScene("Win");
        }
    }
}
