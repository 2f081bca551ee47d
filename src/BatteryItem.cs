/*
 * Scene pickup that works when the player enters its trigger while the inventory holds fewer
 * batteries than the GameController's batteryLimit. It then plays a sound, adds a new
 * BatteryPickUp bound to the player's TorchLight to the inventory list, refreshes the UI count and
 * destroys itself. Start finds the player, the UI and the controller by tag, so they must be in
 * the scene before the trigger fires.
 */
using UnityEngine;

public class BatteryItem : MonoBehaviour
{
    public Battery battery;
    public BatteryPickUp batteryPickUp;
    public BatteryItemUI battItemUI;
    private InventoryBattery inventoryBattery;
    private TorchLight torchlight;
    private GameController gc;

    // Start is called before the first frame update
    void Start()
    {
        batteryPickUp = new BatteryPickUp(battery);

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        inventoryBattery = player.GetComponent<InventoryBattery>();
        torchlight = player.GetComponent<TorchLight>();
        battItemUI = GameObject.FindGameObjectWithTag("UI Battery Amount").GetComponent<BatteryItemUI>();

        GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
        if(gameControllerObj != null)
        {
            gc = gameControllerObj.GetComponent<GameController>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // With batteryLimit 3 and two stored, this one is taken and the count becomes 3; the next
        // pickup is left in the scene.
        if(inventoryBattery.batteryList.Count < gc.batteryLimit) //only collects battery if within limit
        {
            if (collision.tag == "Player")
            {
                AudioController.AudioControllerInstance.pickUpBattery.Play();
                BatteryPickUp newPickup = new BatteryPickUp(battery); //create a new instance so each battery will have its own script element
                newPickup.Initialize(torchlight);
                inventoryBattery.batteryList.Add(newPickup);
                battItemUI.Display(inventoryBattery.batteryList.Count);
                Destroy(gameObject);
            }
        }

    }
}
