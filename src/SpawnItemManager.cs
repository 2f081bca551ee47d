/*
 * Shared asset that holds the spawn totals, the per-room limit and the running counts that
 * SpawnItemController updates.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnItemManager", menuName = "Managers/SpawnItemManager")]
public class SpawnItemManager : ScriptableObject
{
    public int totalItems;
    public int totalHealth;
    public int totalBatteries;
    public int maxItem;

    public int nBatteries;
    public int nHealth;
    public int currentItemsSpawned;
}
