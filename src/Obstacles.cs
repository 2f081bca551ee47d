/*
 * Switches between blocking and passable once the torchlight has stayed on it, or off it, long
 * enough. Update keeps the first child active only while obstacle is true. While a flip is
 * pending, FlipState counts up and shrinks the particle cap. Entering the light needs
 * flipDurationLightedTrue seconds and leaving it needs flipDurationLightedFalse seconds.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Obstacles : MonoBehaviour
{
    [Tooltip("SET whether it is an obstacle in the dark AT THE START")]
    public bool isObstacleInDark = false;

    [Tooltip("SET How long the player needs to NOT shine the light on it")]
    public float flipDurationLightedFalse = 1f;
    [Tooltip("SET How long the player needs to shine the light on it")]
    public float flipDurationLightedTrue = 3f;
    
    private bool isLighted;
    private bool obstacle;

    ParticleSystem ps;
    private ParticleSystem.MainModule main;
    private int originalMax;

    [HideInInspector]
    public GameObject childObj;

    private float flipDuration;

    [HideInInspector]
    public float flipTimer = 0f;

    [HideInInspector]
    public bool flip = false;

    // Start is called before the first frame update
    void Start()
    {
        childObj = gameObject.transform.GetChild(0).gameObject;
        obstacle = isObstacleInDark;
        if (isObstacleInDark)
        {
            ps = childObj.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
            main = ps.main;
            originalMax = main.maxParticles;
        }
    }

    // Update is called once per frame
    void Update()
    {
        childObj.SetActive(obstacle);
        if (flip)
        {
            FlipState();
        }
        else
        {
            // When no flip is pending, whether it was cancelled or finished, the timer is cleared
            // and the particle cap restored.
            flipTimer = 0f;
            if (isObstacleInDark)
            {
                main.maxParticles = originalMax;
            }
                
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Torchlight")
        {
            // Enter and exit both toggle flip, so leaving during a pending lit flip cancels it
            // rather than starting an unlit one.
            flip = !flip;
            isLighted = true;
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Torchlight")
        {
            flip = !flip;
            isLighted = false;
        }
    }

    void FlipState()
    {
        flipTimer += Time.deltaTime;
        if (isLighted)
        {
            flipDuration = flipDurationLightedTrue;
        }
        else
        {
            flipDuration = flipDurationLightedFalse;
        }

        if (isObstacleInDark)
        {
            // For example, with a 3 s duration, 1.5 s elapsed and a cap of 100, the cap becomes
            // 50, and it reaches 0 as the flip completes.
            main.maxParticles = Mathf.RoundToInt((flipDuration - flipTimer) / flipDuration * originalMax);
        }

        if (flipTimer > flipDuration)
        {
            obstacle = !obstacle;
            flip = false;
        }
        
    }

   
}
