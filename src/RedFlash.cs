using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red damage overlay: Flash shows it at once, then it fades out over the following frames.
/// </summary>
public class RedFlash : MonoBehaviour
{
    public Image image;
    public float fadeSpeed = 2f;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        Color color = image.color;
        if (color.a > 0)
        {
            color.a = Mathf.Clamp01(color.a - fadeSpeed * Time.deltaTime);
            image.color = color;
        }
    }

    public void Flash()
    {
        Color color = image.color;
        color.a = 1f;
        image.color = color;
    }
}
