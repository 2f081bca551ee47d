/*
 * Plain holder for a saved local position, rotation and scale.
 */
using UnityEngine;

public class TransformStore
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale;
}
