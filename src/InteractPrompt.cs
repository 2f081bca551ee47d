/*
 * Floats a prompt sprite above whatever interactable the player's MovementController currently
 * holds. It shows the prompt by setting alpha to 1 and hides it by setting alpha to 0.
 */
using UnityEngine;

public class InteractPrompt : MonoBehaviour {
	MovementController movementController;
	SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
		var player = GameObject.FindGameObjectWithTag("Player");
		movementController = player.GetComponent<MovementController>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		DisplayPrompt();

	}



	void DisplayPrompt ()
	{
		var interactable = movementController.currentInteractable;
		if(interactable != null)
		{
			var interactPos = interactable.transform.position;
			// promptYOffset lets each interactable set how high above its position the prompt
			// sits.
			interactPos.y += interactable.promptYOffset;
			transform.position = interactPos;
			Color temp = spriteRenderer.color;
			temp.a = 1f;
			spriteRenderer.color = temp;
		}
		else
		{
			// Only alpha changes when hidden, so the prompt stays where it last was.
			Color temp = spriteRenderer.color;
            temp.a = 0f;
			spriteRenderer.color = temp;
		}

	}
}
