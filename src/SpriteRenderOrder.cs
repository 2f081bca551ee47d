/*
 * Draws this sprite in front of or behind the player by comparing their heights each frame. When
 * the player is higher, the object sorts two above the player; otherwise it sorts two below.
 */
using UnityEngine;

public class SpriteRenderOrder : MonoBehaviour
{
    public SpriteRenderer srObject;
    public SpriteRenderer srPlayer;
    public GameObject srPlayerObject;
    public bool playerAbove;


    // Use this for initialization
    void Start()
    {
        srObject = GetComponent<SpriteRenderer>();
        srPlayerObject = GameObject.FindGameObjectWithTag("Player");
        srPlayer = srPlayerObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (srPlayerObject.transform.position.y > transform.position.y)
        {
            playerAbove = true;
        }
        else if (srPlayerObject.transform.position.y <= transform.position.y)
        {
            playerAbove = false;
        }
        if (playerAbove)
        {
            // E.g. with a player order of 5, a higher player gives 7 and a lower or level player
            // gives 3; reading the player's order each frame keeps the gap if that order changes.
            srObject.sortingOrder = srPlayer.sortingOrder + 2;
        }
        else
        {
            srObject.sortingOrder = srPlayer.sortingOrder - 2;
        }
    }
}
