/*
 * Moves the alpha of the full-screen image tagged ShowOnTrans toward a target. FadeIn sets the
 * target to 0 and the direction to -1, and FadeOut sets the target to 1 and the direction to +1.
 * Update then steps the alpha by fadeSpeed per second in that direction until it reaches the
 * target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fade: MonoBehaviour
{
    public GameObject transition;
    public Image blackTrans;
    public GameController gameController;
    public GameObject player;
    public Transform destination;
    public float currentAlphaMultipler;
    public float blackTransAlpha;
    public float debugAlpha;
    public float alphaDifference;
    private float fadeSpeed = 1f;
    
    public bool fadeIn;
    public bool fadeOut;
    public bool transitionReleased;
    public bool transitionFreeze;

    // Start is called before the first frame update
    void Start()
    {
        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }

        transition = GameObject.FindGameObjectWithTag("ShowOnTrans");
        blackTrans = transition.GetComponent<Image>();
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        Color transAlpha = blackTrans.color;
        // Before FadeIn or FadeOut is ever called, both the multiplier and the target are 0, so a
        // non-zero alpha differs from the target but the step is 0 and nothing changes.
        alphaDifference = Mathf.Abs(transAlpha.a - blackTransAlpha);
        if(alphaDifference > 0)
        {
            transAlpha.a += currentAlphaMultipler * fadeSpeed * Time.deltaTime;

            // Clamping lands the alpha exactly on 0 or 1, which makes the difference 0 and ends
            // the fade. At fadeSpeed 1 a full fade takes about one second.
            transAlpha.a = Mathf.Clamp01(transAlpha.a);

            debugAlpha = transAlpha.a;

            blackTrans.color = transAlpha;

        }
    }

    public void FadeIn()
    {
        currentAlphaMultipler = -1f;
        blackTransAlpha = 0f;
    }

    public void FadeOut()
    {
        currentAlphaMultipler = 1f;
        blackTransAlpha = 1f;
    }
}
