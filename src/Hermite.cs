/*
 * Smoothstep ease, 3t² − 2t³, which is flat at both ends and gives 0.5 at t = 0.5.
 */
using UnityEngine;

public class Hermite : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return normalizedValue * normalizedValue * (3 - 2 * normalizedValue);
    }
}
