using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//spawns the enemies from list of enemies.
public class EnemySpawnHandler : MonoBehaviour
{
    public GameController gameController;
    public GameObject[] SpawnLoc; //array of spawn locations
    public EnemySpawner[] spawners; //using get spawner
    public List <GameObject> EnemyList; //all the enemies alive
    public GameObject boundary; //bg image to check collider with walls, so enemies dont get stuck outside.

    public int locType;
    public float timer;
    public float nextSpawn; //time when it should spawn next 
    public float spawnRate;
    public int maxEnemies; //max amount of enemies that can be available at once
    public int totalSpawned;
    public int EnemiesDefeated;
    public int TotalToDefeat;

    public bool roomCleared;
    public bool roomConditionChanged;

    private void Awake()
    {
        // Each SpawnLoc entry must carry an EnemySpawner.
        spawners = new EnemySpawner[SpawnLoc.Length];
        for(int i = 0; i < SpawnLoc.Length; i++)
        {
            spawners[i] = SpawnLoc[i].GetComponent<EnemySpawner>();
        }
    }
    void Start()
    {
        roomCleared = false;
        roomConditionChanged = false;
        FindGameControllerGameObject();
    }
    private void Update()
    {
        //only spawns if the total to defeat is higher
        //if the enemies alive is less than max enemies
        if(totalSpawned < TotalToDefeat && EnemyList.Count < maxEnemies)
        {
            UpdateSpawn();
        }
        IndexExceedChecker();
        ClearedTest();
    }
    //have a timer that counts until nextSpawn timer
    //then has a random spawner
    //spawn an enemy.
    void UpdateSpawn()
    {
        timer += Time.deltaTime;

        // With a constant nextSpawn of 2, enemies appear about every two seconds while below the
        // cap.
        if (timer > nextSpawn)
        {
            timer = 0f;
            // The integer overload excludes the upper bound, so every spawner index can be chosen.
            int randPos = Random.Range(0, spawners.Length);
            spawners[randPos].SpawnEnemy();
            totalSpawned++;
        }
    }
    //resets the position in the enemy spawn sequential to pattern
    void IndexExceedChecker()
    {
        // Wraps locType back to zero when it passes the last spawn location.
        if(locType >= SpawnLoc.Length)
        {
            locType = 0;
        }
    }
    /// <summary>
    /// Changes cutscene and gameplay bools if the room is cleared
    /// </summary>
    public void ClearedTest()
    {      
        //if the enemy list is empty, and the enemy defeated is more or equal to total to defeat
        //set the conditions for the game controller to be false or changed
        if ((EnemyList.Count <= 0) && (EnemiesDefeated >= TotalToDefeat) && roomConditionChanged == false)
        {
            gameController.cameraFollowing = false;
            gameController.cutScening = true;

            roomConditionChanged = true;
            roomCleared = true;
        }
    }
    /// <summary>
    /// Clears the enemies alive and sets enemies defeated to the total to defeat.
    /// </summary>
    public void DebugClear()
    {
        EnemyList.Clear();
        // Makes ClearedTest pass on its next check.
        EnemiesDefeated = TotalToDefeat;
    }
    /// <summary>
    /// finds game controller
    /// </summary>
    public void FindGameControllerGameObject()
    {
        GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
        gameController = gameControllerObj.GetComponent<GameController>();

    }
}
