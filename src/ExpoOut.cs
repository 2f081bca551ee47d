/*
 * Exponential ease-out, 1 − 2^(−10t), which is 0 at t = 0 and about 0.999 at t = 1.
 */
using UnityEngine;

public class ExpoOut : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return -Mathf.Pow(2, -10 * normalizedValue) + 1;
    }
}
