/*
 * Holds where and how the player interacts with an object; Interact runs its default
 * ReactionCollection.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public float promptYOffset;
    public Transform interactableLocation;
    public PlayerAnimation.charFace characterFacing;
    public ReactionCollection defaultReactionCollection;

    //default Interact
    public void Interact()
    {
        defaultReactionCollection.Execute();
    }

}
