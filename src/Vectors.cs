/*
 * Projects value onto the line from a to b: a=(0,0,0), b=(2,0,0) and value=(1,5,0) give 0.5.
 */
using UnityEngine;

public static class Vectors
{
    public static float InverseLerp(Vector3 a, Vector3 b, Vector3 value)
    {
        var ab = b - a;
        var av = value - a;
        return Vector3.Dot(av, ab) / Vector3.Dot(ab, ab);
    }
}
