/*
 * Plays this object's particle system while the player is inside its trigger and stops it when the
 * player leaves. Entering also activates the optional scriptedEnemySpawn object and the
 * RoomCompletionControl's childHalfLight when they are set. Leaving does not turn either back off.
 */
using UnityEngine;

public class DoorProxi : MonoBehaviour
{
    public ParticleSystem ps;
    public GameObject scriptedEnemySpawn;
    public RoomCompletionControl rcc;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        rcc = GetComponent<RoomCompletionControl>();
        ps.Stop();
        if(scriptedEnemySpawn != null)
        {
            scriptedEnemySpawn.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            ps.Play();
            if (scriptedEnemySpawn != null)
            {
                scriptedEnemySpawn.SetActive(true);
            }

            if (rcc.childHalfLight != null)
            {
                rcc.childHalfLight.SetActive(true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            ps.Stop();
        }
    }
}
