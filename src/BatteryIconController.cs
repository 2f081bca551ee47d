/*
 * Mirrors the player's battery inventory on screen. Each frame it writes the count into the
 * BatteryItemUI text and shows one icon per battery across five fixed slots, hiding the rest.
 */
using System;
using UnityEngine;

public class BatteryIconController : MonoBehaviour {
	public BatteryItemUI battItemUI;
	InventoryBattery inventoryBattery;

	public GameObject batterySlot1;
	public GameObject batterySlot2;
	public GameObject batterySlot3;
	public GameObject batterySlot4;
	public GameObject batterySlot5;

	public GameObject[] batteryArray;

	void Start ()
	{
		var player = GameObject.FindGameObjectWithTag("Player");
		inventoryBattery = player.GetComponent<InventoryBattery>();

		// Slots are ordered so that index i shows once at least i+1 batteries are held.
		batteryArray = new GameObject[] { batterySlot1, batterySlot2, batterySlot3, batterySlot4, batterySlot5 };
		foreach (GameObject batteryIcon in batteryArray)
		{
			batteryIcon.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	void Update ()
	{
		battItemUI.Display(inventoryBattery.batteryList.Count);
		for (int i = 0; i < batteryArray.Length; i++)
		{
			// With 3 batteries, slots 0–2 show and slots 3–4 hide; beyond five batteries all five
			// show, while the text still gives the exact count.
			if(i < inventoryBattery.batteryList.Count)
			{
				batteryArray[i].GetComponent<SpriteRenderer>().enabled = true;
			}
			else
			{
				batteryArray[i].GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}
}
