/*
 * Shows an integer, the battery count passed in by BatteryIconController, as the text of the Text
 * component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

// Inventory Battery displays on UI.
public class BatteryItemUI : MonoBehaviour {
	public Text displayText;

	void Start ()
	{
		displayText = GetComponent<Text>();
	}

	public void Display (int amount)
	{
		displayText.text = amount.ToString();
	}
}
