/*
 * Exponential ease-in, 2^(10(t−1)), which is about 0.001 at t = 0 and exactly 1 at t = 1.
 */
using UnityEngine;

public class ExpoIn : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return Mathf.Pow(2, 10 * (normalizedValue - 1));
    }
}
