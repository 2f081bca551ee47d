/*
 * Grows a darkness overlay as the player loses health and fades it in while the player is hurt.
 * Each frame CheckDamaged decides whether the player is below maximum health. StartShrink then
 * moves the CanvasGroup alpha toward 1 or 0 to match, and ShrinkDarkness sets the scale from the
 * health fraction. CheckDamaged must run before StartShrink, which reads the flag it sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthDarkness : MonoBehaviour
{

    Vector3 startingScale;
    Vector3 modScale;
    Vector3 currentScale;

    public PlayerHealth playerHealth;
    bool shrink;
    bool transition;
    public CanvasGroup canvasGroup;

    float timer;

    // Use this for initialization
    void Start()
    {
        timer = 0;
        // Scale used at zero health; full health uses the scale the object starts with.
        modScale = new Vector3(13f, 9f, 9f);
        startingScale = transform.localScale;
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Keypad2))
        {
            Debug.Log(GetCurrentScale());
        }
        CheckDamaged();
        StartShrink();
        ShrinkDarkness();
    }

    public float GetCurrentScale()
    {
        float max = playerHealth.GetMaxHealth();
        // Fraction of health left, e.g. 2.5 of 5 gives 0.5.
        return playerHealth.currentHealth / max;
    }

    public void ShrinkDarkness() 
    {
        float playerCurrentHealth = GetCurrentScale();
        // Lerp clamps t to 0–1, so at half health x sits halfway between 13 and the starting x.
        transform.localScale = Vector3.Lerp(modScale, startingScale, playerCurrentHealth);
    }

    void CheckDamaged()
    {
        if(playerHealth.currentHealth < playerHealth.GetMaxHealth())
        {
            shrink = true;
        } else {
            shrink = false;
        }
    }

    void StartShrink()
    {
        if (shrink)
        {
            if(timer < 1)
            {
                // At two units per second the fade takes about half a second; timer can pass 1 by
                // one frame's step before it stops growing.
                timer += 2 * Time.deltaTime;
            }
            canvasGroup.alpha = timer;
        }
        else
        {
            if (timer > 0)
            {
                timer -= 2 * Time.deltaTime;
            }
            canvasGroup.alpha = timer;
        }
    }
}
