/*
 * Identity ease that returns t unchanged, so change is even over time.
 */
using UnityEngine;

public class Linear : IEaseable
{
    public float Ease(float normalizedValue)
    {
        return normalizedValue;
    }
}
