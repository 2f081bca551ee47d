/*
 * Drives the pause overlay and menu flow by switching Time.timeScale between 1 and 0 and showing
 * or hiding objects tagged "ShowOnPause". Start resets shared sounds on the AudioController
 * singleton and caches the tagged object groups. It then hides the pause overlay and, in the
 * MainMenu scene, restarts the title music. Update toggles pause on the "Start" button, runs the
 * menu fade once LoadLevel sets fadingAway, and loads "Night_01" every frame while the public
 * loadLevel flag is true. GameController.cameraFollowing is cleared while paused and restored on
 * resume.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseMenuController : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start by tag lookup. FindGameObjectsWithTag only returns active objects, so
    /// tagged objects that start inactive are never toggled.
    /// </summary>
    GameObject[] pauseObjects;
    GameObject[] controlsObjects;
    GameObject[] menuObjects;
    public AudioSource buttonClick;
    
    public Scene curScene;

    public GameObject black;
    public GameController gameController;
    public bool initialised;
    public bool fadingAway;
    public float minus;
    public bool loadLevel;
    public bool blackFlash;

    public EventSystem es;
    public GameObject firstButton;
    public Button fButton;

    private void Start()
    {
        // Needs an object tagged "EventSystem". Without one, FindGameObjectWithTag returns null
        // and GetComponent throws.
        es = GameObject.FindGameObjectWithTag("EventSystem").GetComponent<EventSystem>();
        fButton = firstButton.GetComponent<Button>();    

        // Stop the game over BGM in case it is still playing.
        if (AudioController.AudioControllerInstance.gameOver.isPlaying)
            AudioController.AudioControllerInstance.gameOver.Stop();
        // Reset volumes and stop sounds if still playing
        AudioController.AudioControllerInstance.playerHit.volume = 0.7f;
        AudioController.AudioControllerInstance.lightBurn.volume = 1f;
        AudioController.AudioControllerInstance.lightFocusBurn.volume = 1f;

        if (AudioController.AudioControllerInstance.playerHit.isPlaying)
            AudioController.AudioControllerInstance.playerHit.Stop();
        if (AudioController.AudioControllerInstance.lightBurn.isPlaying)
            AudioController.AudioControllerInstance.lightBurn.Stop();
        if (AudioController.AudioControllerInstance.lightFocusBurn.isPlaying)
            AudioController.AudioControllerInstance.lightFocusBurn.Stop();
        
        initialised = false;
        fadingAway = false;
        // Time.timeScale is static and survives scene loads, so a scene reloaded from the paused
        // menu would otherwise start frozen.
        Time.timeScale = 1f;
        pauseObjects = GameObject.FindGameObjectsWithTag("ShowOnPause");
        controlsObjects = GameObject.FindGameObjectsWithTag("Controls");
        menuObjects = GameObject.FindGameObjectsWithTag("StartMenu");
        // Hiding comes after the tag lookups because those lookups only find objects that are
        // still active.
        hidePaused();
           
        curScene = SceneManager.GetActiveScene();
        if (curScene.name == "MainMenu")
        {
            AudioController.AudioControllerInstance.titlePageBGM.pitch = 1f;
            AudioController.AudioControllerInstance.titlePageBGM.volume = 1f;
            AudioController.AudioControllerInstance.titlePageBGM.Play();
        }

        // GameObject.Find only sees active objects. The flash is deactivated here so that
        // FadeButtons can switch it back on.
        black = GameObject.Find("BlackFlash");
        if(black != null)
        {
            black.SetActive(false);
        }

        // gameController stays null where no object carries this tag. Update and pauseControl
        // check for that before touching the camera.
        GameObject gameControl = GameObject.FindGameObjectWithTag("GameController");
        if(gameControl != null)
        {
            gameController = gameControl.GetComponent<GameController>();
        }
    }

    void Update()
    {
        initialised = true;
        if (Input.GetButtonDown("Start"))
        {
            // The exact comparisons work because only 0 and 1 are assigned in this class. Any
            // other timeScale value matches neither branch, and the button press is ignored.
            if (Time.timeScale == 1)
            {

                AudioController.AudioControllerInstance.click.Play();
                if(gameController != null)
                {
                    gameController.cameraFollowing = false;
                }
                Time.timeScale = 0;
                showPaused();
            }
            else if (Time.timeScale == 0)
            {
                AudioController.AudioControllerInstance.click.Play();
                Time.timeScale = 1;
                if (gameController != null)
                {
                    gameController.cameraFollowing = true;
                }               
                hidePaused();
            }
        }

        // fadingAway is never reset in this class, so the fade keeps running every frame after
        // LoadLevel.
        if (fadingAway == true)
        {
            FadeButtons();
        }
        if (loadLevel == true)
        {
            // LoadScene takes effect on the next frame, so stopping the title music right after
            // the request still runs in this frame.
            SceneManager.LoadScene("Night_01");
            if (AudioController.AudioControllerInstance.titlePageBGM.isPlaying == true)
            {
                AudioController.AudioControllerInstance.titlePageBGM.Stop();
            }
        }
    }

    // Restarting levels
    public void Reload()
    {
        AudioController.AudioControllerInstance.click.Play();
        // Reloads by build index, so the active scene must be listed in the build settings.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    // Pauses the game
    public void pauseControl()
    {
        // Same toggle as the Start button, for UI wiring, but here the click sound plays only when
        // resuming.
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            showPaused();
            if (gameController != null)
                gameController.cameraFollowing = false;
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            hidePaused();   
            AudioController.AudioControllerInstance.click.Play();
            if (gameController != null)
                gameController.cameraFollowing = true;
        }
    }

    // Show pause objects
    public void showPaused()
    {
        es.SetSelectedGameObject(firstButton);
        fButton.Select();
        // Passing null to OnSelect forces the button's selected visual state, so keyboard or
        // gamepad navigation visibly starts on it.
        fButton.OnSelect(null);
        foreach (GameObject g in pauseObjects)
        {
            g.SetActive(true);
        }    
    }

    // Hide pause objects
    public void hidePaused()
    {
        foreach (GameObject g in pauseObjects)
        {
            g.SetActive(false);
        }
    }
    // Loads the next level
    public void LoadLevel()
    {
        // Starts the menu fade only. The scene itself changes when loadLevel becomes true.
        buttonClick.Play();
        fadingAway = true;
    }
    public void LoadMainMenu()
    {
        AudioController.AudioControllerInstance.click.Play();
        SceneManager.LoadScene("MainMenu");
    }
    // Fades Buttons
    public void FadeButtons()
    {
        foreach (GameObject g in menuObjects)
        {
            Color temp = g.GetComponent<Image>().color;
            // Alpha falls by scaled deltaTime, so a fully opaque image fades in about one second.
            // At 60 fps each frame removes roughly 0.0167. While paused, deltaTime is 0 and the
            // fade stalls.
            temp.a -= Time.deltaTime;
            g.GetComponent<Image>().color = temp;
            // Alpha is not clamped, so it drops below zero and this branch repeats every later
            // frame for each image.
            if(temp.a <= 0)
            {
                AudioController.AudioControllerInstance.titlePageBGM.volume = 0.4f;
                AudioController.AudioControllerInstance.titlePageBGM.pitch = 0.5f;
                black.SetActive(true);
                blackFlash = true;
            }
        }     
    }
    // Display Controls Panel
    public void showControls()
    {
        buttonClick.Play();
        foreach (GameObject g in controlsObjects)
        {
            g.SetActive(true);
        }
    }
    // Quit the game
    public void Quit()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
