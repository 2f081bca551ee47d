/*
 * Holds the shared state that other components read and set: the current room, the camera mode
 * flags and whether movement is allowed. Start finds scene objects by tag, hides the game-over UI
 * and all objects tagged DoorTeleporters, fades the screen in and starts the ambience. Each frame
 * Update recharges the torch while it is off and runs the game-over sequence once health reaches
 * 0. It also keeps the walking and damage sounds in step with input and health, and starts the
 * burn sounds requested through the burn and focus flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour
{
    [Header("Unity GameObjects")]
    public GameObject player;
    public CameraController camFollowPlayer;
    public SpriteRenderer playerSr;
    public Fade fade;
    private GameObject[] roomConnectors;
    public GameObject[] spawnHandler;
    public TorchLight playerTorchLight;
    public GameObject monsterDeathPrefab;
    public float battRecharge;
    /// <summary>
    /// Other components set burn and focus to ask for a burn sound; EnemyBurn starts the sound and
    /// clears the flag.
    /// </summary>
    public bool burn;
    public bool focus;
    public int keyNumber;

    [Header("Room Variables")]
    public GameObject[] boundaries;
    /// <summary>
    /// Room numbers start at 1: room n uses index n-1 of boundaries, so a value of 0 would index
    /// out of range.
    /// </summary>
    public int currentRoom;
    public float currentRoomX;
    public float currentRoomY;
    public string currentRoomName;

    [Header("Game Control Bool")]
    public bool playerIsAlive;
    public bool playerIsWarping;
    public bool movementIsAllowed;
    public bool audioIsPlaying;
    public bool damagedAudio;

    [Header("Camera Control Bool")]
    public bool cameraFollowing;
    public bool cutScening;
    public bool unCutSceneing;
    public bool playerDed;

    public GameObject[] Rooms;
    public GameObject[] Doors;
    public readonly int batteryLimit = 5;

    PlayerHealth playerHealth;
    public GameObject gameOverText;
    public SpriteRenderer gameOverTextSR;

    public GameObject showOnGameOver;
    public GameObject firstButton;
    public Button fButton;
    EventSystem es;

    // Start is called before the first frame update

    void Start()
    {
        // Start needs objects tagged EventSystem, ShowOnDeath and Player, plus the assigned
        // firstButton and gameOverText. If one is missing, the GetComponent call on null throws.
        es = GameObject.FindGameObjectWithTag("EventSystem").GetComponent<EventSystem>();
        fButton = firstButton.GetComponent<Button>();
        fade.FadeIn();

        playerHealth = FindObjectOfType<PlayerHealth>();
        Rooms = GameObject.FindGameObjectsWithTag("Floor");
        Doors = GameObject.FindGameObjectsWithTag("Door");
        showOnGameOver = GameObject.FindGameObjectWithTag("ShowOnDeath");
        HideOnDeath();

        roomConnectors =  GameObject.FindGameObjectsWithTag("DoorTeleporters");

        movementIsAllowed = true;
        playerIsAlive = true;
        playerIsWarping = false;
        damagedAudio = false;

        cameraFollowing = true;
        cutScening = false;
        unCutSceneing = false;
        playerDed = false;

        DisableAllDoors();

        GameObject playerObject = GameObject.FindWithTag("Player");

        playerTorchLight = playerObject.GetComponent<TorchLight>();
        playerSr = playerObject.GetComponent<SpriteRenderer>();

        AudioController.AudioControllerInstance.ambience.Play();

        //game over text
        gameOverTextSR = gameOverText.GetComponent<SpriteRenderer>();
        // The game-over text starts fully transparent, and GOTextIn raises its alpha frame by
        // frame.
        Color textAlpha = gameOverTextSR.color;
        textAlpha.a = 0f;
        gameOverTextSR.color = textAlpha;
    }

    // Update is called once per frame
    void Update()
    {
        //Battery recharge
        if (playerTorchLight.Torch_On == false)
        {
            // While the torch is off, every 3 s adds 10 battery, capped at maxBattery; for
            // example, 95 with a max of 100 becomes 100. Turning the torch on pauses the count
            // without resetting battRecharge.
            battRecharge += Time.deltaTime;
            if (battRecharge > 3)
            {
                playerTorchLight.currentBattery += 10;
                playerTorchLight.currentBattery = Mathf.Clamp(playerTorchLight.currentBattery, 0, playerTorchLight.maxBattery);
                battRecharge = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            playerHealth.DecreaseHealth(1f);
        }

        //if health is 0
        if(playerHealth.currentHealth <= 0)
        {
            // This block runs every frame while health is 0 or less. Each step is written so it
            // can repeat: gameOver plays only if it is not already playing, and the other sounds
            // are stopped or set to volume 0.
            GOTextIn();

            if (AudioController.AudioControllerInstance.monCry.isPlaying)
            {
                AudioController.AudioControllerInstance.MonsterCryStop();
            }
            AudioController.AudioControllerInstance.ambience.Stop();

            if (!AudioController.AudioControllerInstance.gameOver.isPlaying)
            {
                AudioController.AudioControllerInstance.gameOver.Play();
            }

            AudioController.AudioControllerInstance.damaged.Stop();
            AudioController.AudioControllerInstance.playerHit.volume = 0;
            AudioController.AudioControllerInstance.lightBurn.volume = 0;
            AudioController.AudioControllerInstance.lightFocusBurn.volume = 0;

            // The first button is held selected until the game-over menu shows, so keyboard or
            // gamepad navigation starts from it and can then move. Calling OnSelect forces the
            // highlighted state even when the button was already selected.
            if (!showOnGameOver.activeSelf)
            {
                es.SetSelectedGameObject(firstButton);
                fButton.Select();
                fButton.OnSelect(null);
            }
        }

        WalkingSound();
        PlayerDamagedSound();

        if (Input.GetKeyDown(KeyCode.M))
        {
            string name;
            GameObject spawnHandlerObject;
            // Builds the handler name from the room number, for example EnemySpawnHandler2 in room
            // 2. If no object has that name, GetComponent on null throws.
            name = "EnemySpawnHandler" + currentRoom;
            spawnHandlerObject = GameObject.Find(name);

            spawnHandlerObject.GetComponent<EnemySpawnHandler>().DebugClear();
        }


        EnemyBurn();

    }

    private void PlayerDamagedSound()
    {
        // damagedAudio makes Damaged play only the first time health drops below max. Nothing here
        // sets it back to false.
        if (!damagedAudio && playerHealth.currentHealth < playerHealth.GetMaxHealth())
        {
            AudioController.AudioControllerInstance.Damaged();
            damagedAudio = true;
        }

        //volume control with player health in consideration
        float vol = 1 - ((playerHealth.currentHealth / playerHealth.GetMaxHealth()) - 0.3f); //+0.3 f is minus the lower limit offset “-0.3” required for all else
        // The volume is 1.3 minus the health ratio, clamped to 0–1. A ratio of 1 gives 0.3, a
        // ratio of 0.5 gives 0.8, and a ratio of 0.3 or less gives 1.
        vol = Mathf.Clamp01(vol);

        AudioController.AudioControllerInstance.DamagedVolume(vol);
    }

    private void WalkingSound()
    {
        // GetButtonDown is true only on the frame a button is pressed, so walking audio starts
        // once per press and only while movement is allowed. It stops on a frame when neither axis
        // button is held.
        if(Input.GetButtonDown("Horizontal") || Input.GetButtonDown("Vertical"))
        {
            if(audioIsPlaying == false)
            {
                if (movementIsAllowed)
                {
                    AudioController.AudioControllerInstance.Walking();

                    audioIsPlaying = true;
                }
            }
        }
        else if ((Input.GetButton("Horizontal") == false) && (Input.GetButton("Vertical") == false))
        {
            if((audioIsPlaying == true))
            {
                AudioController.AudioControllerInstance.WalkingStop();
                audioIsPlaying = false;
            }       
        }
    }

    public void CurrentRoomCoords()
    {
        // The name uses currentRoom - 1, so room 3 gives "Room 2 Bounds".
        currentRoomName = "Room " + (currentRoom-1) + " Bounds";
        currentRoomX = boundaries[currentRoom - 1].transform.position.x;
        currentRoomY = boundaries[currentRoom - 1].transform.position.y;
    }

    public void RoomTransitionCheck()
    {
        //Check which room it currently is, houses are named Room number. room 2 is index one in the room array.
        //used currentRoom class which is the room name for the camera bounds
        string currentR = currentRoomName;
        currentR.Remove(0, 4); //removes room
        currentR.Remove(1, 6);  //removes bounds

        int rIndex = 0;
        if (int.TryParse(currentR, out rIndex))
        {
            currentRoom = rIndex;
        }
    }

    //turns off all Doors
    private void DisableAllDoors()
    {
        foreach(GameObject connector in roomConnectors)
        {
            connector.SetActive(false);
        }
    }

    //after death, bring up UI
    private void HideOnDeath()
    {
        showOnGameOver.SetActive(false);
    }

    private void ShowOnDeath()
    {
        showOnGameOver.SetActive(true);
    }

    private void EnemyBurn()
    {
        // Each flag starts its sound if that sound is idle. On a later frame, when the sound is
        // already playing, the flag is cleared, so setting a flag during playback does not queue
        // another play.
        if (burn == true)
        {
            if (!AudioController.AudioControllerInstance.lightBurn.isPlaying)
            {
                AudioController.AudioControllerInstance.lightBurn.Play();
            }
            else
            {
                burn = false;
            }
        }

        if (focus == true)
        {
            if (!AudioController.AudioControllerInstance.lightFocusBurn.isPlaying)
            {
                AudioController.AudioControllerInstance.lightFocusBurn.Play();
            }
            else
            {
                focus = false;
            }
        }
    }

    public void EnemyDeath(Transform loc)
    {
        Instantiate(monsterDeathPrefab, loc.position, loc.rotation);
        AudioController.AudioControllerInstance.explosion.Play();
    }

    public void FadeOut()
    {
        fade.FadeOut();
    }

    public void GOTextIn()
    {
        Color textAlpha = gameOverTextSR.color;
        // Alpha rises by half a unit per second, so the text takes about two seconds to go from 0
        // to 1.
        textAlpha.a += Time.deltaTime / 2f ;
        gameOverTextSR.color = textAlpha;

        // The death menu appears only once the text is opaque and playerDed is set. With health at
        // 0 but playerDed false, the text fades in without the menu.
        if(gameOverTextSR.color.a >= 1 && playerDed)
        {
            ShowOnDeath();
        }
    }
}
