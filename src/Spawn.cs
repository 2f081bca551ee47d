/*
 * Reaction for searching an object. React rolls once for an item and, if that fails, once for an
 * enemy. A success spawns a random prefab from the matching array at spawnLocation and slides it
 * to destination over about a second. searched is set only when something spawns, so an empty
 * search can be tried again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawn : MonoBehaviour, Reaction
{
    public float itemSpawnChance;
    public float enemySpawnChance;
    public GameObject[] itemCollection;
    public GameObject[] enemyCollection;
    public Transform spawnLocation; //where it spawns
    public Transform destination;
    public float spawnYOffset;
    public float spawnXOffset;
    public bool searched;

    public void React()
    {
        SpawnByChance();
    }

    public void SetSpawnLocation(Transform _transform)
    {
        spawnLocation = _transform;
    }
    
    private void SpawnByChance()
    {
        if (searched == false)
        {
            // The int overload returns 0 to 99, so a chance of 30 spawns on rolls 0 to 30, and a
            // chance of 100 always spawns.
            float rand = Random.Range(0, 100);
            if (rand <= itemSpawnChance)
            {
                SpawnItem();
                searched = true;
            }
            else
            {
                rand = Random.Range(0, 100);
                if (rand <= enemySpawnChance)
                {
                    SpawnEnemy();
                    searched = true;
                }
            }
        }
    }

    private void SpawnItem()
    {
        int itemToSpawn = Random.Range(0, itemCollection.Length);
        GameObject item = Instantiate(itemCollection[itemToSpawn], spawnLocation.position, spawnLocation.rotation);
        StartCoroutine(SpawnTransition(item));
    }

    private void SpawnEnemy()
    {
        int enemyToSpawn = Random.Range(0, enemyCollection.Length);
        GameObject enemy = Instantiate(enemyCollection[enemyToSpawn], spawnLocation.position, spawnLocation.rotation);
        StartCoroutine(SpawnTransition(enemy));
    }

    IEnumerator SpawnTransition(GameObject spawnedObject)
    {
        Collider2D col2D = spawnedObject.GetComponent<Collider2D>();
        // The collider stays off during the slide, so the object takes no trigger or collision
        // contact while it moves.
        col2D.enabled = false;
        // An item's bob is off too, so it starts at the destination and bobs there.
        Powerup powerup = spawnedObject.GetComponent<Powerup>();
        if (powerup != null) powerup.enabled = false;
        float counter = 0;
        while (counter < 1)
        {
            // Lerp clamps at 1, so the last frame lands exactly on destination even when counter
            // overshoots.
            counter += 1f * Time.deltaTime;
            spawnedObject.transform.position = Vector3.Lerp(spawnLocation.position, destination.transform.position, counter);
            yield return null;
        }
        col2D.enabled = true;
        if (powerup != null) powerup.enabled = true;
    }

}
