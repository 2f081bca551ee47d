/*
 * Drives the player: axis-based movement while the GameController allows it, a push away from
 * enemies after contact, room tracking from triggers, and interaction with the current
 * interactable. Update runs KnockBack before Movement, then resets rotation, then handles
 * interaction. Contact with an enemy sets PlayerHealth.invul, and that flag alone decides how long
 * the push lasts. InteractPrompt reads currentInteractable to place its prompt.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MovementController : MonoBehaviour
{
	public GameController gameController;
	public float Movement_Speed;
	public float knockBackAmount = 0.1f;

	public GameObject interactParticle;
    public GameObject particleObject;
    public List<GameObject> particleList;


	public Interactable currentInteractable;
    public PlayerHealth pHealth;

	[Header("Knockback Variables")]
    public bool knockBack = false;
	public SelectEase.EaseTypes easeType;
	IEaseable easeMode;
    private TransformStore tStore;
    Vector3 delta;

    void Awake()
    {
        pHealth = GetComponent<PlayerHealth>();

    }

    
	// Use this for initialization
	void Start()
	{

		for (int i = 0; i < gameController.Doors.Length; i++)
		{
			// At startup every door in GameController.Doors is made non-colliding with the player.
			Physics2D.IgnoreCollision(gameController.Doors[i].GetComponent<Collider2D>(), GetComponent<Collider2D>());
		}
	}

	// Update is called once per frame
	void Update()
	{
		KnockBack();
		Movement();

		LockPlayerRotationZ();



      	PressToInteract();
		
	}

	void Movement()
	{
		if (gameController.movementIsAllowed)
		{
			float horizontal = Input.GetAxis("Horizontal") * Movement_Speed * Time.deltaTime;
			float vertical = Input.GetAxis("Vertical") * Movement_Speed * Time.deltaTime;

			// Rotation is reset to zero every frame, so this local-space move follows the world
			// axes; deltaTime makes Movement_Speed units per second.
			transform.Translate(horizontal, vertical, 0);
		}

	}

	void LockPlayerRotationZ()
	{
		// locks player rotation
		transform.rotation = Quaternion.Euler(Vector3.zero);
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if ((collision.gameObject.tag == "Enemy"))
		{
			KnockBackInfo(collision.gameObject.transform);
            

            pHealth.invul = true;
            pHealth.DecreaseHealth(1);
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		// finds the current room player is in
		gameController.currentRoomName = c.name;
	}

	public void OnInteractableLocation (Interactable _interactable)
	{
		currentInteractable = _interactable;
	}

	void PressToInteract()
	{
        if (currentInteractable != null)
        {
            // Spawns at most four particles, one per frame, all at the interactable's position,
            // and spawns none while particleObject is assigned.
            if (particleObject == null && particleList != null && particleList.Count < 4)
            {
                GameObject tempParticle = Instantiate(interactParticle, currentInteractable.transform.position, currentInteractable.transform.rotation);
                particleList.Add(tempParticle);
            }

            if (currentInteractable.defaultReactionCollection.isColliding == false)
            {
                currentInteractable = null;
                // Walks backwards so RemoveAt never shifts an entry that has not yet been visited.
                for (int i = particleList.Count - 1; i >= 0; i--)
                {
                    var currentParticle = particleList[i];
                    particleList.RemoveAt(i);
                    Destroy(currentParticle);
                }
            }
        }

		
		if (Input.GetButtonDown("Interact") && currentInteractable != null)
		{
			currentInteractable.Interact();

			// Plays the pick-up source directly on every interaction.
			AudioController.AudioControllerInstance.pickUp.Play();

		}
	}

    void KnockBackInfo(Transform target)
    {
        
        knockBack = true;
        tStore = TransEdit.SaveData(this.transform);

        // Points from the enemy toward the player, e.g. an enemy at (1,0) and the player at (0,0)
        // give (-1,0).
        delta = transform.position - target.transform.position;
        delta.Normalize();
        delta *= knockBackAmount;

    }

    void KnockBack()
    {
        
        // The push lasts exactly as long as PlayerHealth keeps invul set.
        if (!pHealth.invul)
        {
            knockBack = false;
            return;
        }


        easeMode = SelectEase.Select(easeType);

        delta.Normalize();
        delta *= 0.2f;
        // The vector is renormalized here, so the push moves at 0.2 units per second along the
        // stored direction, whether or not movement is allowed.
        transform.Translate(delta * Time.deltaTime);
    }
}
