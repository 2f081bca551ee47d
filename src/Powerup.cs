using UnityEngine;

/// <summary>
/// Bobs the object up and down around its start position.
/// </summary>
public class Powerup : MonoBehaviour
{
    public float FloatAmount = 0.2f;
    public float FloatSpeed = 100f;

    Vector3 BasePos;
    float FloatingTimer;

    // Start is called before the first frame update
    void Start()
    {
        BasePos = transform.position; // set the starting position to the current world position of the object
    }

    // Update is called once per frame
    void Update()
    {
        FloatItem();
    }

    void FloatItem()
    {
        FloatingTimer += FloatSpeed * Time.deltaTime; // Keep track of how long this script has been running, times with a fixed number
        // Wrapping at 360 keeps the sine continuous, since sin(360) equals sin(0).
        if (FloatingTimer > 360)
        {
            FloatingTimer = 0.0f;
        }
        float Radians = FloatingTimer * Mathf.Deg2Rad; // Converts our float from a "Degree" to a "Radian" so that we can mess around with it easier
        Radians = Mathf.Sin(Radians); // Sin can only take radians, so we need to convert it before passing it to the function so that we can get from between -1 and 1. 

        // Construct A vector 
        Vector3 Offset = Vector3.zero;
        // With FloatAmount 0.2 the object moves between -0.2 and +0.2 in y.
        Offset.y += FloatAmount * Radians;

        transform.position = BasePos + Offset;
    }
}
