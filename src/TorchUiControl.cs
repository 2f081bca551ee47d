/*
 * Chooses one of six torch sprites for a UI Image each frame from the player's TorchLight battery.
 * Start reads maxBattery once and divides it into fifths. Update compares currentBattery against
 * multiples of that step, from the first sprite at four steps or more down to the sixth at zero or
 * below.
 */
using UnityEngine;
using UnityEngine.UI;


public class TorchUiControl : MonoBehaviour
{
    public Sprite firstTorch;
    public Sprite secondTorch;
    public Sprite thirdTorch;
    public Sprite fourthTorch;
    public Sprite fifthTorch;
    public Sprite sixthTorch;



    public TorchLight torchLight;

    private Image imageComponent;

    private int batteryMax;
    private int currentBattery;
    private int steps;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Needs a "Player"-tagged object carrying a TorchLight, or this throws.
        this.torchLight = player.GetComponent<TorchLight>();
        imageComponent = GetComponent<Image>();

        // Retreive batteries max.
        this.batteryMax = torchLight.maxBattery;
        this.currentBattery = torchLight.currentBattery;
        // Integer division. With maxBattery 100, steps is 20: 80 and up gives the first sprite,
        // 60–79 the second, 40–59 the third, 20–39 the fourth, 1–19 the fifth and 0 or less the
        // sixth. If maxBattery is below 5, steps is 0, so any battery of 0 or more shows the first
        // sprite.
        steps = batteryMax / 5;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the current level is refreshed. maxBattery, and so steps, stay as read in Start.
        currentBattery = torchLight.currentBattery;

        if(currentBattery >= (steps * 4))
        {
            SetImage1();
        }
        else if(currentBattery >= (steps * 3) && currentBattery < (steps * 4))
        {
            SetImage2();
        }
        else if(currentBattery >= (steps * 2) && currentBattery < (steps * 3))
        {
            SetImage3();
        }
        else if(currentBattery >= (steps) && currentBattery < steps * 2)
        {
            SetImage4();
        }
        else if(currentBattery > 0 && currentBattery < steps)
        {
            SetImage5();
        }
        else if(currentBattery <= 0)
        {
            SetImage6();
        }
    }

    public void SetImage1()
    {
        imageComponent.sprite = firstTorch;
    }

    public void SetImage2()
    {
        imageComponent.sprite = secondTorch;
    }
    public void SetImage3()
    {
        imageComponent.sprite = thirdTorch;
    }
    public void SetImage4()
    {
        imageComponent.sprite = fourthTorch;
    }
    public void SetImage5()
    {
        imageComponent.sprite = fifthTorch;
    }
    public void SetImage6()
    {
        imageComponent.sprite = sixthTorch;
    }
}
