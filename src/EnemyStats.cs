/*
 * Holds the health, speed, range and behaviour timers that Enemy, EnemyStateController and the
 * action and decision assets all read and write. Awake creates a child marker object that actions
 * move to their current destination, and EnemyAnimation faces it. Health starts at maxHealth.
 * DecreaseHealth and Regeneration change it, and Enemy checks it for death. A collision with an
 * Obstacle- or Player-tagged object raises hitObstacle for the decisions to read.
 */
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    public Transform player;
    [HideInInspector] public GameObject targetDes; //gameobject used to use sensing
    [HideInInspector] public CircleCollider2D circleCol2D; //collider used for overlap enemy trying hitting object

    [Header("HP Values")]
    public float maxHealth = 100f;
    public float health;    
    /// <summary>
    /// Enemy overwrites this every frame with baseSpeed or speedDebuff, depending on attacked.
    /// Actions with dmgAffectSpeed scale their timers by it.
    /// </summary>
    public float movementSpeed;
    [Header("Speed")]
    public float baseSpeed = 1.5f;
    public float speedDebuff = 1f;
    [Header("Range")]
    public float sightRange;
    public float attackRange;
    [Header("Damage Values")]
    public float damagedRate = 1f;
    public float regenRate;
    public float regenDelay;
    /// <summary>
    /// Enemy zeroes this on every frame the enemy is lit, so health only comes back regenDelay
    /// seconds after the last hit.
    /// </summary>
    [HideInInspector] public float regenTimer;
    public bool canRegen = true;
    [Header("Bools for Dmg/Death")]
    public bool chase;
    public bool attacked;
    public bool bonusDamage;

    [Header("Behavior")]    
    [HideInInspector] public float stateTimer;
    [HideInInspector]public float stateDuration;
    public float attackDuration = 1.0f;
    public float stateDelayTimer;
    [HideInInspector] public bool delayed;
    [HideInInspector] public bool hitObstacle;
    /// <summary>
    /// The controller sets this when a state is entered. Actions reset on seeing it and then clear
    /// it.
    /// </summary>
    [HideInInspector] public bool fromTransition;
    public Vector3 boundaries;

    [Header("Movement")]
    [HideInInspector] public Vector3 destination;
    [HideInInspector] public Vector3 delta = Vector3.zero;
    [HideInInspector] public TransformStore initialTransform;

    private RedFlash rf;

    /// <summary>
    /// Finding the player, target object, collider and damage flash. Setting the speed.
    /// </summary>
    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Each enemy gets its own marker, parented so it starts at the enemy's position.
        targetDes = new GameObject();
        targetDes.transform.parent = this.transform;
        targetDes.transform.localPosition = Vector3.zero;
        circleCol2D = GetComponent<CircleCollider2D>();

        // The enemy starts unslowed until Enemy's first speed check.
        movementSpeed = baseSpeed;

        GameObject damageOverlay = GameObject.FindGameObjectWithTag("Damage");
        if (damageOverlay != null)
        {
            rf = damageOverlay.GetComponent<RedFlash>();
        }
    }
    private void Start()
    {
        health = maxHealth;
    }
    /// <summary>
    /// Changes bool for hitting obstacly and creates sound if player gets hit.
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Obstacle" || collision.gameObject.tag == "Player")
        {
            hitObstacle = true;
            if(collision.gameObject.tag == "Player")
            {
                if (rf != null)
                {
                    rf.Flash();
                }
                AudioController.AudioControllerInstance.playerHit.Play();
            }
        }
    }
    /// <summary>
    /// Lowers the enemies health.
    /// </summary>
    /// <param name="_dmg"></param>
    public void DecreaseHealth(float _dmg)
    {
        // Health is not clamped here. Enemy treats zero or below as death and then sets it to 0.
        health -= _dmg;      
    }
    
    /// <summary>
    /// Regenerates the enemies health.
    /// </summary>
    public void Regeneration()
    {
        regenTimer += Time.deltaTime;
        if (regenTimer > regenDelay)
        {
            // Health rises by regenRate per second. For example, a rate of 5 over a 0.02 s frame
            // adds 0.1.
            health += Time.deltaTime * regenRate;
            if (health >= maxHealth)
            {
                health = maxHealth;
            }
        }
    }
}
