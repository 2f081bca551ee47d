using UnityEngine;

/// <summary>
/// Pins this transform to its parent's origin, its starting rotation and unit scale every frame.
/// </summary>
public class IrinaDark : MonoBehaviour
{

    Quaternion rotation;

    // Use this for initialization
    void Start()
    {
        Vector3 angle = transform.localRotation.eulerAngles;
        rotation = Quaternion.Euler(angle);
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = rotation;
        transform.localScale = Vector3.one;
    }
}
