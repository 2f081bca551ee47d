/*
 * Trigger zone that ties an Interactable to one Reaction. Start finds the player, the parent
 * Interactable and the player's MovementController, then ChooseReaction picks the Spawn or
 * LightSource component here by reactionType. While the player stays inside, the zone reports the
 * interactable to the MovementController, and Execute runs the chosen reaction.
 */
using UnityEngine;


//Execute form here
public class ReactionCollection : MonoBehaviour
{
    public bool isColliding;
    public enum ReactionType { Spawn, Open, Light_Source }
    public ReactionType reactionType;
    public bool interactionDone;
    private Interactable interactable;
    public GameObject player;
    public MovementController movementController;
    public bool stay;
    public Reaction reaction;

    // Start is called before the first frame update
    void Start()
    {
        interactionDone = false;
        stay = false;
        player = GameObject.FindGameObjectWithTag("Player");
        interactable = GetComponentInParent<Interactable>();
        movementController = player.GetComponent<MovementController>();

        ChooseReaction();
    }

    /// <summary>
    /// stay is set by each trigger-stay callback and cleared here, so isColliding is true only for
    /// the physics step after the player was seen inside.
    /// </summary>
    private void FixedUpdate()
    {
        if (stay)
        {
            isColliding = true;
            stay = false;
        }
        else
        {
            isColliding = false;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {

            stay = true;
            movementController.OnInteractableLocation(interactable);
        }
    }

    public void Execute()
    {
        reaction.React();
    }

    private void SetReact(Reaction _reaction)
    {
        reaction = _reaction;
    }

    /// <summary>
    /// Open, like any other unmatched value, leaves reaction as it was.
    /// </summary>
    public void ChooseReaction()
    {
        switch (reactionType)
        {
            case ReactionType.Spawn:
                SetReact(GetComponent<Spawn>());
                break;
            case ReactionType.Light_Source:
                SetReact(GetComponent<LightSource>());
                break;
            default:
                break;
        }
    }
}
