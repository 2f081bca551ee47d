/*
 * Bounce ease built from four parabolic segments that rise to 1 with shrinking rebounds; for
 * example, 0.2 gives 0.3025 and 1 gives exactly 1.
 */
using UnityEngine;

public class BounceOut : IEaseable
{
    public static float EaseOut(float normalizedValue)
    {
        if (normalizedValue < (1 / 2.75f))
        {
            return 7.5625f * normalizedValue * normalizedValue;
        }
        else if (normalizedValue < (2 / 2.75f))
        {
            // The assignment inside the product shifts the value before the right factor reads it,
            // so both factors use the shifted value.
            return 7.5625f * (normalizedValue -= 1.5f / 2.75f) * normalizedValue + 0.75f;
        }
        else if (normalizedValue < (2.5 / 2.75))
        {
            return 7.5625f * (normalizedValue -= 2.25f / 2.75f) * normalizedValue + 0.9375f;
        }
        else
        {
            return 7.5625f * (normalizedValue -= 2.625f / 2.75f) * normalizedValue + 0.984375f;
        }
    }

    public float Ease(float normalizedValue)
    {
        return EaseOut(normalizedValue);
    }
}
