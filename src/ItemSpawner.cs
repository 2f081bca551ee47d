/*
 * Item spawn point in a room; SpawnItem copies a prefab at its position, and other classes track
 * spawned.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    public enum RoomID { Bedroom, LivingRoom, StudyRoom };
    public RoomID roomID;
    public bool spawned;

    public void SpawnItem(GameObject itemToSpawn)
    {
        Instantiate(itemToSpawn, this.transform.position, this.transform.rotation);
    }
}
