/*
 * Slides a UI button right from its starting x toward posXFinal. After ButtonShake is called it
 * also rocks the button back and forth, until ButtonStop resets the rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButtonShake : MonoBehaviour
{
    public RectTransform rt;
    public float currentX;
    public float startX;
    private readonly int shiftLimit = 10;
    public float posXFinal = 176;
    public float posYFinal;
    public float speedModifier = 10;
    public float rotation;
    public float rotLimit = 0.2f;
    public bool rotationBool;
    public int shift;

    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();
        posYFinal = rt.anchoredPosition.y;
        startX = rt.anchoredPosition.x;
        currentX = rt.anchoredPosition.x;
    }

    // Update is called once per frame
    void Update()
    {
        rotation = transform.rotation.z;

        // The x position advances by speedModifier each frame rather than scaled by time, and the
        // clamp stops it at posXFinal. For example, starting at 100 and moving 10 per frame, it
        // reaches 176 on the eighth frame.
        currentX = rt.anchoredPosition.x + speedModifier;

        currentX = Mathf.Clamp(currentX, startX, posXFinal);

        rt.anchoredPosition = new Vector2(currentX, posYFinal);

        if (rotationBool)
        {
            // One rocking cycle lasts 20 frames: 10 steps of +0.5 degrees, then 10 of -0.5, for a
            // net change of zero, after which shift returns to 0.
            if (shift < shiftLimit)
            {
                rt.Rotate(0, 0, 0.5f);
                shift++;
            }
            else
            {
                rt.Rotate(0, 0, -0.5f);
                shift++;
                
                if(shift >= shiftLimit * 2)
                {
                    shift = 0;
                }
            }
        }
    }

    public void ButtonShake()
    {
        rotationBool = true;
    }

    public void ButtonStop()
    {
        rotationBool = false;
        shift = 0;
        // Resetting shift and the rotation makes the next shake start from upright.
        transform.rotation = Quaternion.Euler(0,0,0);
    }
}
