/*
 * Turns a sprite toward a target. Rotation works out the angle from Origin to the mouse, the
 * player or a given object. CharacterFacing then flips the sprite by that angle and, for child
 * objects, mirrors the stored local offset on x. Start caches the renderer and the starting local
 * offset, and caches the player's transform only in Player mode.
 */
using UnityEngine;
using Helper;

public class CharacterFace : MonoBehaviour
{
    public enum targetObject { Mouse, Player, Destination};
    public targetObject target;
    public GameObject Origin;
    public bool ChildObject;
    private Vector3 Offset;
    private SpriteRenderer spriteRenderer;
    private Transform player;

    private Vector3 pos;
    private Vector3 lightPos;
    private Vector3 mousePos;

    // Start is called before the first frame update
    void Start()
    {
        Offset = transform.localPosition;
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (target == targetObject.Player)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        else
        {
            player = null;
        }

        lightPos = Vector3.zero;
        mousePos = Input.mousePosition;
    }
    
    public void CharacterFacing(float angleInDegrees)
    {
        float angle = angleInDegrees;
        if(angle < 0)
        {
            angle += 360;
        }
        // Angles are first moved into 0..360, so −45 becomes 315 and keeps flipX off, while 135
        // turns it on.
        if((angle > 270 && angle <= 360) || (angle >= 0 && angle <= 90))
        {
            spriteRenderer.flipX = false;
            if(ChildObject)
                transform.localPosition = Offset;
        }
        else
        {
            spriteRenderer.flipX = true;
            if (ChildObject)
            {
                Vector3 newOffset = Offset;
                newOffset.x *= -1;
                transform.localPosition = newOffset;
            }
        }
    }

    public float Rotation(GameObject destination=null)
    {
        if(target == targetObject.Mouse)
        {
            float x = Input.GetAxis("MouseX");//Horizontal
            float y = Input.GetAxis("MouseY");//Vertical

            // With any axis input, the aim point is this object's position offset by the axis
            // values; otherwise it is the cursor's world point.
            if (Input.GetAxis("MouseX") != 0 || Input.GetAxis("MouseY") != 0)
            {
                pos = transform.position + new Vector3(x, y);

                if (lightPos != pos)
                {
                    lightPos = pos;
                }
                pos = lightPos;
            }
            else
            {
                pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mousePos = Input.mousePosition;
            }
        }
        else if (target == targetObject.Player)
        {
            pos = player.position;
        }
        else
        {
            // With no destination, pos keeps whatever the previous call left in it.
            if(destination!=null)
                pos = destination.transform.position;
        }

        // Atan2 gives degrees in −180..180, measured from Origin rather than from this object.
        float angle = Angular.PositionToAngle(Origin.transform.position, pos);

        return angle;
    }
}
