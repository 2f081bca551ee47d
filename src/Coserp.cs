/*
 * Cosine ease-in, 1 − cos(t·π/2), which goes from 0 at t = 0 to 1 at t = 1.
 */
using UnityEngine;

public class Coserp : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return 1 - Mathf.Cos(normalizedValue * Mathf.PI * 0.5f);
    }
}
