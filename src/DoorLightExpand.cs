using UnityEngine;

public class DoorLightExpand : MonoBehaviour
{
    public float x = 1;
    public float y = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {     
        // Scale grows 10 units per second and stops at 5, so full size is reached in about 0.4
        // seconds.
        x = transform.localScale.x + Time.deltaTime * 10;
        y = transform.localScale.y + Time.deltaTime * 10;

        x = Mathf.Clamp(x, 1, 5);
        y = Mathf.Clamp(y, 1, 5);

        transform.localScale = new Vector2(x,y);
    }
}
