/*
 * Flashes this object's UI image on and off once the pause menu controller sets its blackFlash
 * flag, then sets that controller's loadLevel flag. Start finds the controller by tag and hides
 * the image. Update times each flash with Timer: the image shows once Timer passes interval and
 * hides again when Timer is between 1.5 and 2 times interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackFlash : MonoBehaviour
{
    public Image i;
    public float Timer;
    public PauseMenuController pmc;
    public int numberOfFlashes;
    private int numberOfFlashesToDo = 3;
    public float interval = 0.2f;

    private void Start()
    {
        GameObject menu = GameObject.FindGameObjectWithTag("MenuController");
        pmc = menu.GetComponent<PauseMenuController>();

        Disappear();
      
    }

    // Update is called once per frame
    void Update()
    {
        if (pmc.blackFlash)
        {
            Timer += Time.deltaTime;

            if (Timer > interval + (interval / 2f) && Timer <= interval*2)
            {
                if (numberOfFlashes >= numberOfFlashesToDo - 1)
                {
                    pmc.loadLevel = true;
                }
                else
                {
                    Disappear();
                    numberOfFlashes++;
                    // Doubling the interval makes each flash longer. With interval 0.2 the image
                    // shows after 0.2 s and hides after 0.3 s, then shows at 0.4 s and hides at
                    // 0.6 s. On the third flash, with interval 0.8, loadLevel is set after 1.2 s
                    // and the image stays visible.
                    interval += interval;
                    Timer = 0;
                }

            }
            else if (Timer > interval)
            {
                // The click plays once a flash, on the frame the image appears.
                if (i.color.a < 1f)
                {
                    AudioController.AudioControllerInstance.click.Play();
                }
                Appear();
            }
        }
    }

    private void Disappear()
    {
        i = GetComponent<Image>();
        Color color = i.color;
        color.a = 0f;
        i.color = color;
    }

    private void Appear()
    {
        i = GetComponent<Image>();
        Color color = i.color;
        color.a = 1f;
        i.color = color;
    }
}
