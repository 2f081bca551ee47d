/*
 * Holds the game's sound sources, assigned in the Inspector, and gives one method per sound so
 * other scripts can start, pause or stop them. Most of these methods only call Play, Pause or Stop
 * on one source. Other code reaches this object through AudioControllerInstance, which finds and
 * caches the first AudioController in the scene. Awake keeps the first instance that wakes alive
 * across scene loads, and Update re-reads the GameController reference every frame.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to the first instance; it is separate from the cached instance that the
	/// AudioControllerInstance property returns.
	/// </summary>
	static AudioController audioControllerObject;
	[Header("Sounds")]
	public AudioSource doorOpening;
	public AudioSource walking;
	public AudioSource lightOnOff;
	public AudioSource lurker;
	public AudioSource seeker;
	public AudioSource ambience;
	public AudioSource damaged;
	public AudioSource explosion;
	public AudioSource doorTrans;
	public AudioSource monCry;
	public AudioSource pickUp;
	public AudioSource titlePageBGM;
	public AudioSource click;
	public AudioSource lightBurn;
	public AudioSource lightFocusBurn;
	public AudioSource pickUpBattery;
	public AudioSource batteryUse;
	public AudioSource gameOver;
    public AudioSource playerHit;
	
	[Header("Game")]
	public GameController gc;


	void Awake()
	{
		if(audioControllerObject == null)
		{
			audioControllerObject = this;
			// Only the first instance is kept across scene loads; this code neither stores nor
			// destroys later ones.
			DontDestroyOnLoad(this);
		}
		
	}

	void Update ()
	{
		// Looked up by tag every frame so gc points at the current scene's GameController after a
		// load; when none is found, gc keeps its last value.
		var gameController = GameObject.FindGameObjectWithTag("GameController");
        if(gameController != null)
        {
            gc = gameController.GetComponent<GameController>();
        }
	}

	private static AudioController _audioControllerInstance;
	public static AudioController AudioControllerInstance
	{
		get
		{
			if( _audioControllerInstance == null )
			{
				// The scene is searched only while the cache is null, so the search happens once
				// unless the cached object is destroyed.
				_audioControllerInstance = FindObjectOfType(typeof(AudioController)) as AudioController;
			}
			return _audioControllerInstance;
		}
	}

	//Pick Up Items
	public void PickUp()
	{
		pickUp.Play();
	}

	public void DoorOpen (){	doorOpening.Play();}

	public void Walking(){	walking.Play(); }

	public void WalkingStop(){	walking.Pause();}

	public void TorchFiddle(){	lightOnOff.Play();}

	public void LurkerSteps(){	lurker.Play();}
	public void SeekerSteps(){	seeker.Play();}
	public void SeekerStop(){	seeker.Pause();}

	public void Ambience(){	ambience.Play();}

	public void Damaged(){	damaged.Play();}
    /// <summary>
    /// AudioSource.volume runs from 0 to 1, so pass a fraction, e.g. 0.5 for half volume.
    /// </summary>
    public void DamagedVolume(float percent) { damaged.volume = percent;}

	public void ExplosionSound(){	explosion.Play();}

	public void DoorTransPlay(){	doorTrans.Play();}
	public void DoorTransStop(){	doorTrans.Stop();}
	/// <summary>
	/// Checked first so repeated calls while the cry is playing do not restart it from the
	/// beginning.
	/// </summary>
	public void MonsterCry(){	if(!monCry.isPlaying)monCry.Play();}
	public void MonsterCryStop(){ monCry.Stop();}
}
