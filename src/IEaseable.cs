/*
 * Contract for mapping a normalized value to an eased float result.
 */
using UnityEngine;

public interface IEaseable
{
    float Ease(float normalizedValue);
}
