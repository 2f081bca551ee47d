/*
 * Watches the room's EnemySpawnHandler. Once roomCleared is true and the public explosionSpawned
 * flag is true, it runs a short timed sequence. Between 0.3 and 0.4 seconds it spawns the blast
 * prefab, hides the door and turns off this object's particles, proximity script and collider. At
 * one second it shows the transporter and switches the GameController from cutscene back to play.
 * The transporter is kept hidden while the room is not cleared.
 */
using UnityEngine;

public class RoomCompletionControl : MonoBehaviour
{
    public GameObject roomhandler;
    public GameController gameController;
    private EnemySpawnHandler enemySpawnHandler;
    public GameObject particleBlast;
    public GameObject blastObj;
    private ParticleSystem ps;
    public GameObject door;
    public GameObject childHalfLight;
    public GameObject transporter;
    public DoorProxi doorProx;
    public BoxCollider2D doorCol;
    public bool explosionSpawned;
    public float timerX;

    void Start()
    {
        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        // Needs an object tagged "GameController". Otherwise GetComponent on null throws.
        gameController = gameControllerObject.GetComponent<GameController>();

        // Enemy count
        ps = GetComponent<ParticleSystem>();
        enemySpawnHandler = roomhandler.GetComponent<EnemySpawnHandler>();
        // Explosion
        explosionSpawned = false;
        timerX = 0f;

        // Explosion Child Light
        childHalfLight.SetActive(false);
        blastObj = null;

        // Transporter
        transporter.SetActive(false);       
    }

    void Update()
    {
        if(enemySpawnHandler != null)
        {
            // The cached handler only serves as a presence check. roomCleared is re-read through
            // GetComponent each frame.
            if(roomhandler.GetComponent<EnemySpawnHandler>().roomCleared == false)
            {
                if(transporter != null)
                {
                    transporter.SetActive(false);
                }
            }
 
            // Particle Bomb Explosion when no more enemies remaining
            if (roomhandler.GetComponent<EnemySpawnHandler>().roomCleared == true)
            {
                if (explosionSpawned == true)
                {
                    childHalfLight.SetActive(true);
                    // Several frames fall inside this 0.1 second window. The blastObj null check
                    // keeps the spawn and door opening to one, while the Stop and disable calls
                    // repeat each frame.
                    if (timerX > 0.3 && timerX < 0.4)
                    {
                        if (blastObj == null)
                        {
                            blastObj = Instantiate(particleBlast, transform.position, transform.rotation);
                            if (door != null)
                            {
                                door.SetActive(false);
                                AudioController.AudioControllerInstance.DoorOpen();
                            }
                        }

                        ps.Stop();
                        // DoorProxi and BoxCollider2D must sit on this same object, or these lines
                        // throw.
                        doorProx = GetComponent<DoorProxi>();
                        doorProx.enabled = false;
                        doorCol = GetComponent<BoxCollider2D>();
                        doorCol.enabled = false;
                    }
                    // The timer advances after the window check, so the first frame of the
                    // sequence tests with 0.
                    timerX += Time.deltaTime;
                    // timerX is not reset, so setting explosionSpawned again later reaches this
                    // branch at once without a new blast.
                    if (timerX >= 1)
                    {
                        if(transporter != null)
                        {
                            transporter.SetActive(true);
                        }
                                             
                        // Clears cutScening and raises unCutSceneing on the shared GameController.
                        gameController.cutScening = false;
                        gameController.unCutSceneing = true;
                        explosionSpawned = false;
                    }
                }
            }
        }      
    }
}
