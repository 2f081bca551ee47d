using UnityEngine;

/// <summary>
/// Picks an eight-way facing from the aim angle and drives walk animations on this and the child
/// animator.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
    public float angle;
    public charFace currentFace;
    Animator anim;
    public Animator childAnim;
    public bool faceRight;

    int AnimWalking;
    float walkFace;
    bool forward;
    bool walking;
    int WalkBoolHash;
    int forwardBoolHash;
    CharacterFace characterFace;
    public CharacterFace childFace;

    KeyCode[] keyArray;

    public enum charFace
    {
        North,
        Northeast,
        East,
        Southeast,
        South,
        Southwest,
        West,
        Northwest
    };

    // Use this for initialization
    void Start()
    {
        characterFace = GetComponent<CharacterFace>();
        anim = GetComponent<Animator>();
        WalkBoolHash = Animator.StringToHash("Walking");
        forwardBoolHash = Animator.StringToHash("Forward");
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {
            float degreeAngle = characterFace.Rotation(null);
            Idle(degreeAngle);
            Walking();
            characterFace.CharacterFacing(degreeAngle);
            childFace.CharacterFacing(degreeAngle);
        }
    }

    /// <summary>
    /// Returns Animation for Idle 
    /// </summary>
    void Idle(float _angleInDegrees)
    {
        float orientAngle = _angleInDegrees;
        if (orientAngle < 0)
        {
            orientAngle += 360;
        }
        angle = orientAngle;
        // Ranges are checked in sequence, so where bands touch, a later match overwrites an
        // earlier one.
        if (orientAngle > 30 && orientAngle <= 150)
        {
            currentFace = charFace.North;
            // walkFace steps from 0 (north) to 1 (south) as the blend value for WalkFacing.
            walkFace = 0;
        }
        if (orientAngle > 150 && orientAngle <= 190)
        {
            currentFace = charFace.Northwest;
            walkFace = 0.25f;
        }
        if (orientAngle > 17.5f && orientAngle <= 30)
        {
            currentFace = charFace.Northeast;
            walkFace = 0.25f;
        }
        if (orientAngle > 190 && orientAngle <= 215)
        {
            currentFace = charFace.West;
            walkFace = 0.5f;
        }

        // Exactly 0 matches no facing band and keeps the previous facing.
        if ((orientAngle > 0 && orientAngle <= 17.5f) || (orientAngle > 342.5f && orientAngle <= 360))
        {
            currentFace = charFace.East;
            walkFace = 0.5f;
        }

        if (orientAngle > 215 && orientAngle <= 255)
        {
            currentFace = charFace.Southwest;
            walkFace = 0.75f;
        }

        if (orientAngle > 315 && orientAngle <= 342.5f)
        {
            currentFace = charFace.Southeast;
            walkFace = 0.75f;
        }
        if (orientAngle > 255 && orientAngle <= 315)
        {
            currentFace = charFace.South;
            walkFace = 1f;
        }

        // Facing right covers 270..360 and 0..90, wider than the East band.
        if ((orientAngle > 270f && orientAngle <= 360) || (orientAngle >= 0f && orientAngle <= 90f))
        {
            faceRight = true;
        } else {
            faceRight = false;
        }
        anim.SetFloat("WalkFacing", walkFace);
        childAnim.SetFloat("WalkFacing", walkFace);
    }

    /// <summary>
    /// Returns Animation for Walking
    /// </summary>
    void Walking()
    {
        // If player is not pressing horizontal or vertical keys, set walking to false
        if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
        {
            walking = false;
        }
        else
        {
            // At least 1 key is pressed, set walking to true
            walking = true;
        }

        // Check to see whether forwards or backwards
        if (Input.GetAxis("Vertical") > 0)
        {
            // Vertical input is positive, check for north face
            if (currentFace == charFace.North)
            {
                // North walking must be forwards
                forward = true;
            }
            else if (currentFace == charFace.South)
            {
                // South walking must be backwards
                forward = false;
            }
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            // Vertical input is negative, check for south face
            if (currentFace == charFace.South)
            {
                // South walking must be forwards
                forward = true;
            }
            else if (currentFace == charFace.North)
            {
                // North walking must be backwards
                forward = false;
            }
        }
        // Horizontal is checked after vertical, so on diagonals it decides forward when facing
        // East or West.
        if (Input.GetAxis("Horizontal") < 0)
        {
            // Horizontal input is negative, check for west face
            if (currentFace == charFace.West)
            {
                // West walking must be forwards
                forward = true;
            }
            else if (currentFace == charFace.East)
            {
                // East walking must be backwards
                forward = false;
            }
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            // Horizontal input is positive, check for east face
            if (currentFace == charFace.East)
            {
                // East walking must be forwards
                forward = true;
            }
            else if (currentFace == charFace.West)
            {
                // West walking must be backwards
                forward = false;
            }
        }

        anim.SetBool(forwardBoolHash, forward);
        childAnim.SetBool(forwardBoolHash, forward);
        anim.SetBool(WalkBoolHash, walking);
        childAnim.SetBool(WalkBoolHash, walking);
    }
}
