using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Patrol", menuName = "AI/Actions/Patrol")]
public class Patrolling : Action
{
    public float XOffset;
    public float YOffset;
    public float minDuration = 1.5f;
    public float maxDuration = 2.0f;
    public SelectEase.EaseTypes easeType;
    public float smoothing = 1.0f;
    public bool dmgAffectSpeed;

    private IEaseable easeMethod;

    /// <summary>
    /// Calls patrolling movement and resets the duration if statetimer reaches the duration before hitting an obstacle.
    /// </summary>
    /// <param name="controller"></param>
    public override void Act(EnemyStateController controller)
    {
        // Patrol rearms the attack warning for the next attack state.
        controller.warned = false;
        controller.enemyAnim.SetBool("Attack", false);
        controller.enemyAnim.SetBool("Chase", false);
        controller.enemyAnim.SetBool("Idle", true);
        // A new leg starts after a random duration or on entering the state.
        if (controller.stats.stateTimer > controller.stats.stateDuration || controller.stats.fromTransition)
        {
            Reset(controller);
        }
        Movement(controller);

        // A collision ends the current leg immediately and picks a new one from the current
        // position.
        if(controller.stats.hitObstacle)
        {
            Reset(controller);
            controller.stats.hitObstacle = false;
        }
        if (controller.stats.fromTransition)
        {
            controller.stats.fromTransition = false;
        }
        controller.ClampMovement();
    }
    /// <summary>
    /// Resets the statetimer and get a new destination and delta.
    /// </summary>
    /// <param name="controller"></param>
    public override void Reset(EnemyStateController controller)
    {
        controller.stats.stateTimer = 0.0f;
        CreateEndPoint(controller);
        // Must run after CreateEndPoint, since the delta is taken toward the new destination.
        GenerateDelta(controller);
    }
    /// <summary>
    /// Generates a delta for patrolling to be used by transform.
    /// </summary>
    /// <param name="controller"></param>
    private void GenerateDelta(EnemyStateController controller)
    {
        controller.stats.initialTransform = TransEdit.SaveData(controller.transform);
        controller.stats.delta = controller.stats.destination - controller.stats.initialTransform.position;
    }

    /// <summary>
    /// Generates a random offset destination from the enemy and a random duration. 
    /// </summary>
    /// <param name="controller"></param>
    private void CreateEndPoint(EnemyStateController controller)
    {
        // The offset is uniform in each axis, e.g. XOffset 2 gives x shifts between -2 and 2.
        float xOff = Random.Range(-XOffset, XOffset);
        float yOff = Random.Range(-YOffset, YOffset);

        controller.stats.destination = new Vector3(controller.transform.position.x + xOff, controller.transform.position.y + yOff, 0f);
        controller.stats.targetDes.transform.position = controller.stats.destination;
        // Each leg lasts between minDuration and maxDuration seconds before a new one is chosen.
        controller.stats.stateDuration = Random.Range(minDuration, maxDuration);
    }

    /// <summary>
    /// The movement of the enemy towards destination along the delta. Can contain dif easeTypes.
    /// </summary>
    /// <param name="controller"></param>
    private void Movement(EnemyStateController controller)
    {
        easeMethod = SelectEase.Select(easeType);
        if (dmgAffectSpeed)
        {
            controller.stats.stateTimer += smoothing * Time.deltaTime * controller.stats.movementSpeed;
        }
        else
        {
            controller.stats.stateTimer += smoothing * Time.deltaTime;
        }
        // Dividing by the leg's own duration makes each leg end at its destination whatever its
        // length.
        float val = Mathf.Clamp01(easeMethod.Ease(controller.stats.stateTimer / controller.stats.stateDuration));
        controller.transform.position = controller.stats.initialTransform.position + controller.stats.delta * val;
    }
}
