/*
 * Copies a transform's local position, rotation and scale into a new TransformStore and can later
 * write them back. This keeps a snapshot, such as LightCircle's starting scale, apart from the
 * live transform.
 */
using UnityEngine;

//Static class for modifying position, rotation and scale
public static class TransEdit
{
    public static TransformStore SaveData(Transform _input)
    {
        return new TransformStore()
        {
            position = _input.localPosition,
            rotation = _input.localRotation,
            localScale = _input.localScale
        };
    }

    public static void LoadData(Transform transform, TransformStore storedData)
    {
        transform.localPosition = storedData.position;
        transform.localRotation = storedData.rotation;
        transform.localScale = storedData.localScale;
    }

}
