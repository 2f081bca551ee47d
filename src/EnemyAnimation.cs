using UnityEngine;

/// <summary>
/// Chooses the facing animation from the angle to targetDes and mirrors parameters onto both
/// animators.
/// </summary>
public class EnemyAnimation : MonoBehaviour
{
    public float angles;
    public EnemyStateController stateController;
    public GameObject targetDes;
    public Animator anim;
    public Animator dAnim;
    CharacterFace characterFace;

    public float walkFace;
    public bool faceRight; //saves animation direction for dif Anim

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

    public charFace currentFace;

    void Start()
    {
        anim = GetComponent<Animator>();
        characterFace = GetComponent<CharacterFace>();
        targetDes = stateController.stats.targetDes;
    }

    void Update()
    {
        // Skipped while paused so facing does not change.
        if(Time.timeScale != 0)
            UpdateAnimation();

    }

    //gets rotation of the target destination transform
    //finds directional angle to the target.
    //200 degree difference between ones that use Y
    //Y is positive going down.
    private void UpdateAnimation()
    {
        float orientAngle = characterFace.Rotation(targetDes);
        if (orientAngle < 0)
        {
            // Wraps negative angles into 0..360 for the range checks in Idle.
            orientAngle += 360;
        }
        angles = orientAngle;
        Idle(orientAngle);
        characterFace.CharacterFacing(orientAngle);

    }

    //Checks angle, and puts it into charFace
    //1 Slope Range 22.5 degrees
    //0.5 Slope Range 15 degrees
    //Idle one will calculated the WalkFacing Variable
    //which will be used for walking, chasing, and lunging anim
    private void Idle(float _angle)
    {
        // Checks run in order and later matches overwrite earlier ones; exactly 0 matches no
        // direction and keeps the previous one.
        if (_angle > 45 && _angle <= 135)
        {
            currentFace = charFace.North;
            walkFace = 0f;
        }
        if (_angle > 135 && _angle <= 162.5)
        {
            currentFace = charFace.Northwest;
            walkFace = 0.5f;
        }
        if (_angle > 17.5 && _angle <= 45)
        {
            currentFace = charFace.Northeast;
            walkFace = 0.5f;
        }
        if (_angle > 162.5 && _angle <= 207.5)
        {
            currentFace = charFace.West;
            walkFace = 0.5f;
        }
        if ((_angle > 0 && _angle <= 17.5) || (_angle > 342.5 && _angle <= 360))
        {
            currentFace = charFace.East;
            walkFace = 0.5f;
        }
        if (_angle > 207.5 && _angle <= 215)
        {
            currentFace = charFace.Southwest;
            walkFace = 0.5f;
        }
        if (_angle > 315 && _angle <= 342.5)
        {
            currentFace = charFace.Southeast;
            walkFace = 0.5f;
        }
        if (_angle > 215 && _angle <= 315)
        {
            currentFace = charFace.South;
            walkFace = 1f;
        }
        // Right-facing covers 270..90 through 0, matching the East half of the compass.
        if ((_angle > 270 && _angle <= 360) || (_angle >= 0 && _angle <= 90))
        {
            faceRight = true;
        }
        else
        {
            faceRight = false;
        }
        // walkFace is 0 facing north, 1 facing south and 0.5 for sideways and diagonal facings.
        SetFloat("WalkFacing", walkFace);

    }

    //Sets the value on both animators
    public void SetBool(string name, bool result)
    {
        anim.SetBool(name, result);
        dAnim.SetBool(name, result);
    }
    public void SetFloat(string name, float amount)
    {
        anim.SetFloat(name, amount);
        dAnim.SetFloat(name, amount);
    }
}
