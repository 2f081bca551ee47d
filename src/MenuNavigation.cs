/*
 * Moves UI selection for menu buttons: NextButton selects the assigned target, while
 * ClearSelection selects this object itself rather than nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuNavigation : MonoBehaviour
{
	public GameObject target;
	EventSystem es;

	// Use this for initialization
	void Start()
	{
		// Needs an object tagged EventSystem in the scene.
		es = GameObject.FindGameObjectWithTag("EventSystem").GetComponent<EventSystem>();
	}

	public void NextButton()
	{
		es.SetSelectedGameObject(target);
	}

	public void ClearSelection()
	{
		es.SetSelectedGameObject(this.gameObject);
	}
}
