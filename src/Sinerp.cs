/*
 * Sine ease-out, sin(t·π/2), which goes from 0 at t = 0 to 1 at t = 1.
 */
using UnityEngine;

public class Sinerp : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return Mathf.Sin(normalizedValue * Mathf.PI * 0.5f);
    }
}
