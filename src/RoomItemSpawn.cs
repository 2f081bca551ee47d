/*
 * Groups a room's item spawners; SpawnItem forwards to the spawner at an index, and CheckMaxItem
 * limits how many can be filled.
 */
using UnityEngine;

public class RoomItemSpawn : MonoBehaviour
{
    public SpawnItemManager itemManager;
    public ItemSpawner.RoomID roomID;
    public ItemSpawner[] itemSpawners;
    public bool healthExist = false;


    public void SpawnItem(int _spawnID, GameObject _itemToSpawn)
    {
        itemSpawners[_spawnID].SpawnItem(_itemToSpawn);
    }

    /// <summary>
    /// Counts the spawners flagged spawned; with maxItem 2, two flagged spawners already make the
    /// room report full.
    /// </summary>
    public bool CheckMaxItem()
    {
        int counter = 0;
        for(int i = 0; i < itemSpawners.Length; i++)
        {
            if(itemSpawners[i].spawned)
                counter++;
        }

        if(counter >= itemManager.maxItem)
        {
            return true;
        }

        return false;
    }
}
