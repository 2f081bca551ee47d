using UnityEngine;

/// <summary>
/// Pulses the scale between the initial size and sizeIncreaseMod times it, using easing curves.
/// </summary>
public class LightCircle : MonoBehaviour
{
    public float smoothing = 1f;
    public float duration = 5f;

    [Tooltip("How large the circle will get")]
    public float sizeIncreaseMod = 0f;
    public bool off;
    public SelectEase.EaseTypes easeType;
    public SelectEase.EaseTypes rEaseType;
    public IEaseable easeMode;
    public TransformStore initialTransform;
    public bool reverse;

    //The amount size has been changed to. To be used in torch light
    public float timer;
    private Vector3 delta;
    // Start is called before the first frame update
    void Start()
    {
        // The initial local scale is captured once as the base for all later scaling.
        initialTransform = TransEdit.SaveData(gameObject.transform);
        GenerateDelta();
    }

    // Update is called once per frame
    void Update()
    {
        SizeChange(off);
    }

    private void SizeChange(bool off)
    {
        if(off == false)
        {
            if (reverse == false)
            {
                IncreaseSize();
            }
            else
            {
                DecreaseSize();
            }
        }
    }
    //Increases the size towards a target size when toggled
    void IncreaseSize()
    {
        // smoothing 1 and duration 5 give a five-second grow.
        timer += smoothing * Time.deltaTime;
        if (timer > duration)
        {
            timer = duration;
            // Hitting the top switches to shrinking; hitting zero switches back, so it loops.
            reverse = true;
        }
        // Selects a new easing instance every frame.
        easeMode = SelectEase.Select(easeType);
        // scale = base + delta * eased t/duration; at t = duration it is base times
        // sizeIncreaseMod.
        transform.localScale = initialTransform.localScale + delta * easeMode.Ease(timer / duration);
    }

    //Decreases the size towards a target size when toggled

    void DecreaseSize()
    {
        timer -= smoothing * Time.deltaTime;
        if (timer < 0)
        {
            timer = 0;
            reverse = false;
        }
        easeMode = SelectEase.Select(rEaseType);
        transform.localScale = initialTransform.localScale + delta * easeMode.Ease(timer / duration);
    }

    void GenerateDelta()
    {
        Vector3 initialScale = initialTransform.localScale * sizeIncreaseMod;
        // With sizeIncreaseMod 2 and base scale 1, delta is 1; the default 0 makes delta -base,
        // shrinking toward zero.
        delta = initialScale - initialTransform.localScale;
    }
}
