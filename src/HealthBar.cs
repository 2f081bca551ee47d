/*
 * Shows the player's health as up to five heart images. Start gathers the five assigned hearts
 * into heartsArray and finds PlayerHealth on the object tagged Player.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Image heart1;
    public Image heart2;
    public Image heart3;
    public Image heart4;
    public Image heart5; 
    public Image[] heartsArray;
    public PlayerHealth ph;
    public GameController gameController;
    // Start is called before the first frame update
    void Start()
    {
        heartsArray = new Image[] { heart1, heart2, heart3, heart4, heart5 };
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if(playerObject != null)
        {
            ph = playerObject.GetComponent<PlayerHealth>();
        }

        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i<heartsArray.Length; i++)
        {
            // Heart i is shown while i is below currentHealth. Health 3 shows hearts 0 to 2,
            // health 0 or less hides them all, and health above 5 still shows only five.
            if(i < ph.currentHealth)
            {
                heartsArray[i].enabled = true;
            }
            else
            {
                heartsArray[i].enabled = false;
            }
        }
    }
}
