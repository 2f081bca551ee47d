/*
 * Holds picked-up batteries as a queue: pressing the Battery button runs the oldest one and
 * removes it, and nothing happens when the list is empty.
 */
using UnityEngine;

public class InventoryBattery : MonoBehaviour
{
	public System.Collections.Generic.List<BatteryPickUp>  batteryList;

	// Use this for initialization
	void Start()
	{
		// Each run begins with an empty list.
		batteryList = new System.Collections.Generic.List<BatteryPickUp>();
	}

	void Update ()
	{
		if (Input.GetButtonDown("Battery"))
		{
			UseBattery();
		}
	}

	public void UseBattery ()
	{
		if(batteryList.Count > 0)
		{
			// Execute runs before removal, on the entry at index 0, which is the earliest added.
			batteryList[0].Execute();
			batteryList.Remove(batteryList[0]);
		}
		else
		{
			return;
		}
	}


}
