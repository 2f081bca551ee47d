using System.Collections.Generic;
using UnityEngine;

//parent script for enemy types
public class Enemy : MonoBehaviour
{
    [HideInInspector] public GameController gamecontroller;
    [HideInInspector] public GameObject player;
    [HideInInspector] public TorchLight torchLight;
    [HideInInspector] public CharacterFace cf; //direction character is facing

    /// <summary>
    /// Name of the room's spawn handler, which Start looks up.
    /// </summary>
    string spawnHandlerName;
    [HideInInspector] public EnemySpawnHandler spawnHandler;
    public EnemyStats stats;
    public EnemyAnimation enemyAnim;

    public int roomIndex;
    public bool torch;
    public bool lamp;

    public float attackTimer;
    public GameObject burnPrefab;
    public GameObject burnFocusPrefab; //for focus meter with focus off, torch is being upgraded but not focusing.

    public bool burning;

    private void Awake()
    {
        // Requires objects tagged GameController and Player, each holding the named components.
        gamecontroller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        player = GameObject.FindGameObjectWithTag("Player");
        torchLight = player.GetComponent<TorchLight>();
        cf = player.GetComponent<CharacterFace>();
        stats = this.GetComponent<EnemyStats>();
        enemyAnim = this.GetComponent<EnemyAnimation>();
    }

    void Start()
    {
        spawnHandlerName = "EnemySpawnHandler" + roomIndex;        
        spawnHandler = GameObject.Find(spawnHandlerName).GetComponent<EnemySpawnHandler>();

        // Room colliders are ignored, so enemies move freely across room triggers and are kept in
        // by ClampMovement.
        for(int i = 0; i < gamecontroller.Rooms.Length; i++)
        {
            Physics2D.IgnoreCollision(gamecontroller.Rooms[i].GetComponent<Collider2D>(), this.GetComponent<Collider2D>());
        }
    }

    private void Update()
    {
        CheckAttacked();
        DamageSpeedCheck();
    }

    /// <summary>
    /// Death runs in LateUpdate so this frame's damage and AI movement have already happened.
    /// </summary>
    public virtual void LateUpdate()
    {
        Death();
    }
    /// <summary>
    /// check the trigger object
    /// bool based on what one.
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Torchlight")
        {
            // Lit objects are told apart by exact object name, so renaming them in the scene stops
            // this damage.
            if(collision.gameObject.name == "TorchlightLight Lit")
            {
                torch = true;
                stats.attacked = true;
            }
            if(collision.gameObject.name == "Light Source")
            {
                lamp = true;
                stats.attacked = true;
            }
        }
        //checking for the second collider for bonus dmg
        if(collision.tag == "TorchlightDmg")
        {
            stats.bonusDamage = true;
        }

    }
    /// <summary>
    /// checks for trigger exit
    /// showing that enemy is not getting hit.
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Torchlight")
        {
            if (collision.gameObject.name == "TorchlightLight Lit")
            {
                torch = false;
            }
            if (collision.gameObject.name == "Light Source")
            {
                lamp = false;
            }
            // attacked stays on while either light still touches the enemy.
            if(lamp == false && torch == false)
            {
                stats.attacked = false;
            }
        }
        if (collision.tag == "TorchlightDmg")
        {
            stats.bonusDamage = false;
        }
        
    }
    //if attacked, slow down movement
    //else if not attacked, move at base speed
    private void DamageSpeedCheck()
    {
        if (stats.attacked)
        {
            stats.movementSpeed = stats.speedDebuff;
        }
        else
        {
            stats.movementSpeed = stats.baseSpeed;
        }

    }
    //if hit by torch or lamp
    //calls taking damage
    //if not hit
    //calls regen script
    private void CheckAttacked()
    {
        if(stats.attacked)
        {
            // Being lit restarts the regeneration delay.
            stats.regenTimer = 0;
            TakingDamage();

        }
        else
        {
            // Hides both burn effects when unlit, so they only show while taking damage.
            burnPrefab.SetActive(false);
            burnFocusPrefab.SetActive(false);
            RegenCheck();
        }
    }
    /// <summary>
    /// how much damage the enemy is taking
    /// depending on torchlight, is focused or not, and level
    /// create the prefab to show character is taking damage
    /// </summary>
    private void TakingDamage()
    {
        attackTimer += Time.deltaTime;
        // The facing angle is shifted 90 degrees and wrapped into 0..360 to orient the burn
        // effect.
        float angles = cf.Rotation(null) - 90;
        if(angles < 0)
        {
            angles += 360;
        }
        float damage = 0;
        //if lit by torch
        if (torch)
        {
            if (torchLight.Focus_On)
            {
                //add the bonus if two colliders are on
                damage = torchLight.TorchDamage + torchLight.BonusDamage;
                burnPrefab.SetActive(false);
                burnFocusPrefab.SetActive(true);
                gamecontroller.focus = true;
                gamecontroller.burn = false;
            }
            else
            {
                //no bonus
                damage = torchLight.TorchDamage;
                burnPrefab.SetActive(true);
                burnFocusPrefab.SetActive(false);
                gamecontroller.burn = true;
                gamecontroller.focus = false;
            }
        }
        //if hit by lamp
        else
        {
            //less damage, 50 percent
            damage = torchLight.TorchDamage / 2;
            burnPrefab.SetActive(true);
            burnFocusPrefab.SetActive(false);
            gamecontroller.burn = true;
            gamecontroller.focus = false;
        }

        //set burn for each, bur and burn focus
        burnPrefab.transform.eulerAngles = new Vector3(0, 0, angles);
        burnFocusPrefab.transform.eulerAngles = new Vector3(0, 0, angles);
        // Damage comes in ticks: with damagedRate 1, a lit enemy loses one damage amount about
        // every second.
        if(attackTimer > stats.damagedRate)
        {
            attackTimer = 0f;
            stats.DecreaseHealth(damage);
        }

        // Called every lit frame, not only on damage ticks.
        AudioController.AudioControllerInstance.MonsterCry();

    }
    //calls enemyStats regeneration script
    private void RegenCheck()
    {
        if (stats.canRegen)
        {
            stats.Regeneration();
        }
    }
    /// <summary>
    /// Destroys enemy
    /// add to enemies deaths
    /// removes enemy from spawner's enemy list
    /// sets health to 0 incase it went negative
    /// sets death animation.
    /// </summary>
    private void Death()
    {
        if (stats.health <= 0f)
        {
            // The handler counts this kill toward TotalToDefeat and frees a slot for spawning.
            spawnHandler.EnemiesDefeated++;
            spawnHandler.EnemyList.Remove(this.gameObject);
            AudioController.AudioControllerInstance.MonsterCryStop();
            // Sets health back to zero, since damage can push it below zero.
            stats.health = 0;
            enemyAnim.anim.SetBool("Dead", true);
            //call gamecontroller- deactivate burn
            gamecontroller.EnemyDeath(this.gameObject.transform);
            // The object is destroyed this frame, so the Dead animation bool has little time to
            // show.
            Destroy(this.gameObject);
        }
    }
}
