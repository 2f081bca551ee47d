/*
 * Spawn point whose SpawnEnemy creates a random prefab within 0.3 units of itself. It gives the
 * enemy the room index and the parent EnemySpawnHandler, and hands the handler's boundary to the
 * enemy's state controller before Initialize. It also adds the enemy to the handler's EnemyList.
 * Trigger events keep playerInSpawner current, and enemyType counts spawns, set back to 0 in
 * Update once it reaches the prefab count.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] EnemyPrefabs;
    private string spawnHandlerName;
    public EnemySpawnHandler spawnHandler;
    public int roomIndex;
    public bool spawn;
    public int enemyType;
    public bool playerInSpawner;

    private void Start()
    {
        spawnHandlerName = "EnemySpawnHandler" + roomIndex.ToString();
        spawnHandler = GetComponentInParent<EnemySpawnHandler>();
    }

    private void Update()
    {
        // With three prefabs, enemyType runs 0, 1, 2 and is put back to 0 on the frame after it
        // reaches 3.
        if (enemyType >= EnemyPrefabs.Length)
        {
            enemyType = 0;
        }
    }

    public void SpawnEnemy()
    {
        int enemyPrefabIndex = UnityEngine.Random.Range(0, EnemyPrefabs.Length); //select random element in the list
        GameObject enemyClone = Instantiate(EnemyPrefabs[enemyPrefabIndex], new Vector3(this.transform.position.x + UnityEngine.Random.Range(-0.3f, 0.3f), (this.transform.position.y + UnityEngine.Random.Range(-0.3f, 0.3f)), 0), this.transform.localRotation);
        
        
        Enemy enemy = enemyClone.GetComponent<Enemy>();
        enemy.roomIndex = roomIndex;
        enemy.spawnHandler = spawnHandler;
        EnemyStateController enemyStateController = enemyClone.GetComponent<EnemyStateController>();
        enemyStateController.boundaryObj = spawnHandler.boundary;
        enemyStateController.Initialize();
        spawnHandler.EnemyList.Add(enemyClone);
        enemyType++;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            playerInSpawner = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInSpawner = false;
        }
    }
}
