/*
 * Decaying bounce curve |sin(6.28·(t+1)²)|·(1−t), which falls to 0 at t = 1.
 */
using UnityEngine;

public class Bounce : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return Mathf.Abs(Mathf.Sin(6.28f * (normalizedValue + 1f) * (normalizedValue + 1f)) * (1f - normalizedValue));
    }
}
