/*
 * Health pickup that raises the player's health by the asset's Value as soon as the player enters
 * its trigger, then destroys itself; Start finds the PlayerHealth through the Player tag.
 */
using UnityEngine;

public class HealthItem : MonoBehaviour, IPickUp
{
    public Health health;
    private PlayerHealth playerHealth;

    // Start is called before the first frame update
    void Start()
    {
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
    }

    public void Execute()
    {
        playerHealth.IncreaseHealth(health.Value);
    }

    public void Remove()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            Execute();
            Remove();
        }
    }

}
