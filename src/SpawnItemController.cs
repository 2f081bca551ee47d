/*
 * Scatters health and battery pickups across rooms at start, using the shared SpawnItemManager
 * counters. Init zeroes the counters first. Health items then go into random rooms that hold none
 * yet, and batteries go into random unused spawners in rooms below maxItem. A pick that fails a
 * check is simply drawn again, so each loop repeats until its total is reached.
 */
using UnityEngine;

public class SpawnItemController : MonoBehaviour
{
    public GameObject healthItem;
    public GameObject batteryItem;
    public SpawnItemManager itemManager;
    public RoomItemSpawn[] allRooms;

    // Start is called before the first frame update
    void Start()
    {
        Init();

        // Health goes first; the battery loop then skips the spawners it used.
        RandomizeHealthSpawn();
        RandomizeBatterySpawn();
    }

    public void RandomizeHealthSpawn()
    {
        // Each room takes at most one health item, so with fewer rooms than totalHealth the loop
        // below could never finish; the health step is skipped with a log instead.
        if(allRooms.Length < itemManager.totalHealth)
        {
            Debug.Log("[SpawnItemController] Not enought rooms exist. Either increase the number of rooms or reduce the totalHealth in SpawnItemManager");
        }
        else
        {
            while (itemManager.nHealth < itemManager.totalHealth)
            {
                int randRoom = ChooseRandomRoom();
                int randSpawner = ChooseRandomSpawner(allRooms[randRoom]);
                if (allRooms[randRoom].healthExist == false)
                {
                    allRooms[randRoom].SpawnItem(randSpawner, healthItem);
                    allRooms[randRoom].itemSpawners[randSpawner].spawned = true;
                    allRooms[randRoom].healthExist = true;
                    itemManager.currentItemsSpawned++;
                    itemManager.nHealth++;
                }
            }
        }
    }

    public void RandomizeBatterySpawn()
    {
        while (itemManager.nBatteries < itemManager.totalBatteries)
        {
            int randRoom = ChooseRandomRoom();
            int randSpawner = ChooseRandomSpawner(allRooms[randRoom]);
            // A room counts as full once maxItem of its spawners are flagged, including any
            // spawner used by a health item.
            if (allRooms[randRoom].CheckMaxItem() == false)
            {
                if (allRooms[randRoom].itemSpawners[randSpawner].spawned == false)
                {
                    allRooms[randRoom].itemSpawners[randSpawner].SpawnItem(batteryItem);
                    allRooms[randRoom].itemSpawners[randSpawner].spawned = true;
                    itemManager.currentItemsSpawned++;
                    itemManager.nBatteries++;
                }
            }
        }
    }

    /// <summary>
    /// The asset's counters are shared and may still hold earlier values, so they are reset before
    /// the loops count up.
    /// </summary>
    private void Init()
    {
        itemManager.nBatteries = 0;
        itemManager.nHealth = 0;
        itemManager.currentItemsSpawned = 0;
    }

    int ChooseRandomRoom()
    {
        return Random.Range(0, allRooms.Length);
    }

    int ChooseRandomSpawner(RoomItemSpawn room)
    {
        return Random.Range(0, room.itemSpawners.Length);
    }
}
