/*
 * Tracks the player's health, applies death and runs the fade that follows a hit.
 * MovementController sets invul and calls DecreaseHealth on enemy contact; Update then runs
 * Invulnerability each frame until invulDuration passes. Reaching zero health disables facing and
 * movement, turns off GameController's camera following and sets Death on both animators.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {
    
	public float maxHealth = 5.0f;
	public float currentHealth;
	public bool invul;
	public float invulTimer;
	public float invulDuration = 2.0f;
    SpriteRenderer sRenderer;
	public SpriteRenderer dSRenderer;
	public Color baseColor;
	Color invulCol;
	Color originalColor;
    Animator anim;
    public Animator dAnim;
	public MovementController mc;
    public CharacterFace cf;
	public CameraController cc;
	public GameController gc;
    
    void Awake()
    {
        anim = GetComponent<Animator>();
        sRenderer = GetComponent<SpriteRenderer>();
		// Kept so the invulnerability fade can rebuild its colors from the material's starting
		// color.
		baseColor = sRenderer.material.color;
		originalColor = GetComponent<SpriteRenderer>().color;
        mc = GetComponent<MovementController>();
        cf = GetComponent<CharacterFace>();
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        // If the MainCamera or GameController tag is missing, the matching reference keeps
        // whatever the Inspector set.
        if (camera != null)
        {
            cc = camera.GetComponent<CameraController>();
        }
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        if (gameController != null)
        {
            gc = gameController.GetComponent<GameController>();
        }

    }
	// Use this for initialization
	void Start () {
        currentHealth = maxHealth;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Keypad0))
		{
			// Debug damage: at 60 frames per second this removes about 0.17.
			DecreaseHealth(10* Time.deltaTime);
		}

		if (Input.GetKeyDown(KeyCode.Keypad1))
		{
			Debug.Log(currentHealth);
		}

		if(invul)
		{
			Invulnerability();
		}
	}

	public void DecreaseHealth(float _damage)
	{
		currentHealth -= _damage;

		// Any further damage at zero repeats this block, because health stays at 0.
		if(currentHealth <= 0)
		{
			cf.enabled = false;
			mc.enabled = false;
			gc.cameraFollowing = false;
            gc.playerDed = true;
            gameObject.transform.position = new Vector3(-10, -10, 0);
            // Clamped so health is not left negative after the killing hit.
            currentHealth = 0;
            anim.SetBool("Death", true);
            dAnim.SetBool("Death", true);
        }
        
	}

	/// <summary>
	/// Heals by _heal, capped at maxHealth.
	/// </summary>
	public void IncreaseHealth (float _heal)
	{
		// No change when already at or above maximum; e.g. 4.5 healed by 1 ends at 5.
		if(currentHealth < maxHealth)
		{
			currentHealth += _heal;
			if (currentHealth > maxHealth)
			{
				currentHealth = maxHealth;
			}
		}
	}

	public float GetMaxHealth ()
	{
		return maxHealth;
	}

	void Invulnerability()
	{
		// invulTimer resets only when the period ends, so a second hit while invulnerable does not
		// extend it.
		invulTimer += Time.deltaTime;
		if(invulTimer > invulDuration)
		{
			invul = false;
		}

		if(invul)
		{
			// Sets sprite to transparent during invul
			invulCol = baseColor;
			// Alpha climbs from 0 to 1 over the period, e.g. 0.5 s into a 2 s period gives 0.25.
			invulCol.a = invulTimer / invulDuration;
			sRenderer.material.color = invulCol;
			dSRenderer.material.color = invulCol;
		}
		else
		{
			invulCol.a = 1;
			// Ending restores the renderer color captured in Awake and clears the timer for the
			// next hit.
			sRenderer.color = originalColor;
			invulTimer = 0;
			invul = false;
		}
	}
}
