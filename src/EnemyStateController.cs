using UnityEngine;

/// <summary>
/// Drives one enemy by running its current BehaviorState each frame and provides movement clamping
/// within a room boundary.
/// </summary>
public class EnemyStateController : MonoBehaviour
{
    public BehaviorState currentState;
    /// <summary>
    /// Sentinel state: a transition to it means stay in the current state.
    /// </summary>
    public BehaviorState remainInState;
    public EnemyAnimation enemyAnim;
    public GameObject boundaryObj; //object used to clamp enemy movement
    public Vector3 boundsOffset;
    public Vector3 boundaries;
    public Vector2 spriteSize;
    public EnemyStats stats;
    public bool aiActive;
    public float stateTimeElapsed;
    public CameraController camControl;
    public GameObject warning;
    public bool warned;

    /// <summary>
    /// Initialization to find gameobject and certain components, as well as calculating the collision boundries 
    /// </summary>
    public void Initialize()
    {
        SpriteRenderer sr = boundaryObj.GetComponent<SpriteRenderer>();
        boundsOffset = sr.transform.position;
        // Half extents of the boundary sprite, used with boundsOffset as its centre.
        boundaries = new Vector3(sr.bounds.size.x / 2f, sr.bounds.size.y / 2f, 0);

        SpriteRenderer collSR = GetComponent<SpriteRenderer>();
        // Half extents of this enemy's sprite, so clamping keeps the whole sprite inside the
        // boundary.
        spriteSize = new Vector2(collSR.bounds.size.x /2f, collSR.bounds.size.y /2f);

        enemyAnim = GetComponent<EnemyAnimation>();
        camControl = Camera.main.GetComponent<CameraController>();
    }

    private void Update()
    {
        UpdateCheck();
    }

    /// <summary>
    /// Updates the enemyAI, as well as setting certain conditions to false.
    /// </summary>
    private void UpdateCheck()
    {
        // The first active frame only flags a transition and skips the update, so the first action
        // resets its timers on the next frame.
        if (!aiActive)
        {
            stats.fromTransition = true;
            aiActive = true;
            return;
        }

        currentState.UpdateState(this);
        // Collision flags are per frame: cleared after the state has read them.
        stats.hitObstacle = false;
    }

    /// <summary>
    /// Transitions to different states.
    /// </summary>
    /// <param name="nextState"></param>
    public void TransitionToState(BehaviorState nextState)
    {
        // Leaving and re-entering the same state still counts as a transition, so the action
        // resets.
        if(nextState != remainInState)
        {
            currentState = nextState;
            OnExitState() ;
            stats.delayed = false;
            stats.fromTransition = true;
        }
    }
    /// <summary>
    /// Checks if state timer has reached limit
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public bool CheckStateCountDown(float duration)
    {
        // Accumulates across calls until OnExitState clears it on a transition.
        stateTimeElapsed += Time.deltaTime;
        return (stateTimeElapsed >= duration);
    }
    /// <summary>
    /// Sets the boundaries for clamping.
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="bounds"></param>
    public void SetBoundaries(Vector3 origin, Vector3 bounds)
    {
        boundsOffset = origin;
        boundaries = bounds;
    }

    private void OnExitState()
    {
        stateTimeElapsed = 0;
    }

    public void ClampMovement()
    {
        float newX = 0;
        // If the sprite is wider than the boundary, the min exceeds the max and Mathf.Clamp
        // returns the min.
        newX = Mathf.Clamp(transform.position.x, boundsOffset.x - boundaries.x + spriteSize.x, boundsOffset.x + boundaries.x - spriteSize.x);
        float newY = 0;
        newY = Mathf.Clamp(transform.position.y, boundsOffset.y - boundaries.y + spriteSize.y, boundsOffset.y + boundaries.y - spriteSize.y);

        // Z is forced to zero, keeping the enemy on the 2D plane.
        transform.position = new Vector3(newX, newY, 0);
    }
}
