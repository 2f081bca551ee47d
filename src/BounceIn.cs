/*
 * Mirrors BounceOut as 1 − EaseOut(1 − t), so the bounces come before the rise.
 */
using UnityEngine;

public class BounceIn : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return 1 - BounceOut.EaseOut(1 - normalizedValue);
    }
}
