/*
 * Runs the player's torch: the arm follows the facing angle, a button toggles the light, a battery
 * counter drains while it is lit, and holding focus narrows and shifts the beam. Update calls
 * ArmRotation, TurnOnTorch and FocusLight in that order, then clamps the battery between
 * minBattery and maxBattery. TorchStateInfo takes a snapshot of the normal and focus lights in
 * Awake, and FocusLight eases the main light toward one of those states. The UI torch icon and
 * TorchObject's active state follow Torch_On.
 */
using UnityEngine;
using UnityEngine.UI;

public class TorchLight : MonoBehaviour
{
    public GameObject cursor;
    public Vector2 cursorRLimit;
    public int minBattery;
    public int maxBattery;
    public int currentBattery;
    /// <summary>
    /// Battery units removed per half-second drain tick; focusing removes three times this amount.
    /// </summary>
    public int Battery_Drain_Speed;
    public float TorchDamage;
    public float BonusDamage;
    public float DamageStep;

    private bool FacingRight = false;
    public bool Torch_On = false;
    public bool Focus_On = false;

    /// <summary>
    /// Drain accumulator in seconds; it advances only while the torch is on and is not cleared when
    /// the torch turns off.
    /// </summary>
    public float Timer = 0f;

    public GameObject ArmPivot;
    public GameObject TorchObject;

    private Vector3 currentPos;
    private Vector3 currentScale;

    private SpriteRenderer spriteRenderer;
    private CharacterFace characterFace;

    public Light torch_Light;
    public Light torch_Light_Focus;

    TorchStateInfo torchStateInfo;
    GameController gc;

    public Image torchUILight;


    private void Awake()
    {
        Timer = 0f;
        // Rest pose of the torch object, used as the target when focus is released.
        currentPos = TorchObject.transform.localPosition;
        currentScale = TorchObject.transform.localScale;
        characterFace = GetComponent<CharacterFace>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Angles and intensities are copied as they stand now, while the focus light's Transform
        // is kept by reference.
        torchStateInfo = new TorchStateInfo(torch_Light, torch_Light_Focus);
        torchUILight.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        torch_Light.enabled = false;
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        // Requires an object tagged GameController.
        gc = gameController.GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
        ArmRotation();
        TurnOnTorch();
        FocusLight();
        // Runs after TurnOnTorch, so a battery it set to 0 is raised to minBattery whenever
        // minBattery is above 0.
        currentBattery = Mathf.Clamp(currentBattery, minBattery, maxBattery);        
    }

    /// <summary>
    /// Controls the arm with the torch. Rotates in the direction of mouse position.
    /// </summary>
    private void ArmRotation()
    {
        float angle = characterFace.Rotation(null);
        if (angle < 0)
        {
            // Maps negative angles into 0–360, e.g. -90 becomes 270, before the angle becomes the
            // arm's Z rotation.
            angle += 360;
        }
        ArmPivot.transform.rotation = Quaternion.Euler(0, 0, angle);
    }


    /// <summary>
    /// Toggles the torch on and off. Also drains the battery if the torch is on.
    /// </summary>
    private void TurnOnTorch()
    {
        // The toggle input is read only while the camera follows the player; PlayerHealth switches
        // that off at death.
        if (gc.cameraFollowing)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Light"))
            {
                // An empty battery blocks toggling by input in both directions; the zero check
                // below turns the torch off instead.
                if (currentBattery > 0)
                {
                    Torch_On = !Torch_On;
                    torch_Light.enabled = !torch_Light.enabled;
                    AudioController.AudioControllerInstance.TorchFiddle();

                }
            }
        }



        // At zero this forces the torch off, with the fiddle sound once if it was on.
        if (currentBattery <= 0)
        {
            if (Torch_On)
            {
                AudioController.AudioControllerInstance.TorchFiddle();
            }
            Torch_On = false;
            currentBattery = 0;
        }

        if (Torch_On)
        {
            TorchObject.SetActive(true);
            // Draining happens only while the torch is lit, so an unlit torch keeps its charge.
            DrainBattery();
            torchUILight.enabled = true;
        }
        else
        {
            TorchObject.SetActive(false);
            torchUILight.enabled = false;
            // Whatever turned the torch off, the light goes off with it, so the next toggle turns
            // both on.
            torch_Light.enabled = false;
        }
    }

    /// <summary>
    /// Decreases the battery count for torch.
    /// </summary>
    private void DrainBattery()
    {
        Timer += Time.deltaTime;
        if(Timer > 0.5f)
        {
            // With Battery_Drain_Speed 2, each tick takes 2 normally and 6 while focusing, about 4
            // or 12 per second.
            currentBattery -= Battery_Drain_Speed;
            if(Focus_On)
            {
                currentBattery -= (Battery_Drain_Speed * 2);
            }
            Timer = 0f;
        }
    }

	public void AddBattery (int _batteryAmount)
	{
		currentBattery += _batteryAmount;
		// AddBattery does not relight the torch, and Update's clamp still applies afterwards.
		if (currentBattery > maxBattery)
		{
			currentBattery = maxBattery;
		}
	}
    /// <summary>
    /// Changes torch when it is toggled. 
    /// </summary>
    private void FocusLight()
    {
        Vector3 scale = currentScale;
        Vector3 pos = currentPos;
        // Fixed local position the light returns to when focus is released.
        Vector3 basePos = new Vector3(-0.3399242f, 0.002663699f, -.213f);

        // Focus pose: the torch object stretches to 2 by 0.3 and moves 0.2 along x from its rest
        // position.
        scale.x = 2f;
        scale.y = .3f;
        pos.x += .2f;
        

        if (Torch_On)
        {
            // Focus is held with the right mouse button or a negative Focus axis, and it works
            // only while the torch is on.
            if (Input.GetMouseButton(1) || Input.GetAxis("Focus") < 0)
            {
                // The fiddle sound plays once, when focusing starts.
                if (!Focus_On)
                {
                    AudioController.AudioControllerInstance.TorchFiddle();
                }
                Focus_On = true;
                // Lerp with rate times deltaTime closes a share of the remaining gap each frame; a
                // rate of 2 at 60 fps closes about 3.3%, so focusing eases in over a second or so.
                TorchObject.transform.localScale = Vector3.Lerp(TorchObject.transform.localScale, scale, 2f * Time.deltaTime);
                TorchObject.transform.localPosition = Vector3.Lerp(TorchObject.transform.localPosition, pos, 2f * Time.deltaTime);
                torch_Light.spotAngle = Mathf.Lerp(torch_Light.spotAngle, torchStateInfo.focusAngle, 2f * Time.deltaTime);
                torch_Light.intensity = Mathf.Lerp(torch_Light.intensity, torchStateInfo.focusIntensity, 2f * Time.deltaTime);
                // focusState is the focus light's own Transform, so its current local position is
                // the target.
                torch_Light.transform.localPosition = Vector3.Lerp(torch_Light.transform.localPosition, torchStateInfo.focusState.transform.localPosition, 0.55f * Time.deltaTime);
                Vector3 angles = Vector3.Lerp(torch_Light.transform.localRotation.eulerAngles, torchStateInfo.focusAngles, 2f * Time.deltaTime);
                torch_Light.transform.localRotation = Quaternion.Euler(angles);
            }
            else
            {
                
                Focus_On = false;
                TorchObject.transform.localScale = Vector3.Lerp(TorchObject.transform.localScale, currentScale, 10f * Time.deltaTime);
                TorchObject.transform.localPosition = Vector3.Lerp(TorchObject.transform.localPosition, currentPos, 10f * Time.deltaTime);
                // Release rates of 10 and 50 make the return far quicker: 50 at 60 fps closes
                // about 83% of the gap per frame, and Lerp clamps t at 1 on slow frames.
                torch_Light.spotAngle = Mathf.Lerp(torch_Light.spotAngle, torchStateInfo.normalAngle, 50f * Time.deltaTime);
                torch_Light.intensity = Mathf.Lerp(torch_Light.intensity, torchStateInfo.normalIntensity, 50f * Time.deltaTime);
                torch_Light.transform.localPosition = Vector3.Lerp(torch_Light.transform.localPosition, basePos, 50f * Time.deltaTime);
                Vector3 angles = Vector3.Lerp(torch_Light.transform.localRotation.eulerAngles, torchStateInfo.normalAngles, 50f * Time.deltaTime);
                torch_Light.transform.localRotation = Quaternion.Euler(angles);
            }
        }
    }
}

/// <summary>
/// Holds a snapshot of two lights' settings, one for the normal beam and one for the focused beam,
/// taken when it is constructed; angles and intensities are copied values, while the Transforms
/// stay live references.
/// </summary>
public class TorchStateInfo
{
    public Transform normalState;
    public Vector3 normalAngles;
    public float normalAngle;
    public float normalIntensity;

    public Transform focusState;
    public Vector3 focusAngles;
    public float focusAngle;
    public float focusIntensity;

    public TorchStateInfo(Light _origin, Light _target)
    {
        SetNormal(_origin.transform, _origin.spotAngle, _origin.intensity);
        // Local Euler angles, which FocusLight uses as the rotation to ease toward.
        normalAngles = _origin.transform.localRotation.eulerAngles;
        SetFocus(_target.transform, _target.spotAngle, _target.intensity);
        focusAngles = _target.transform.localRotation.eulerAngles;
    }

    void SetNormal(Transform _transform, float _angle, float _intensity)
    {
        normalState = _transform;
        normalAngle = _angle;
        normalIntensity = _intensity;
    }

    void SetFocus(Transform _transform, float _angle, float _intensity)
    {
        focusState = _transform;
        focusAngle = _angle;
        focusIntensity = _intensity;
    }

    public void MinusBatteryCount()
    {

    }
}
