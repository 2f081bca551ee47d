using UnityEngine;

[CreateAssetMenu(fileName = "Lunge", menuName = "AI/Actions/Lunge")]
public class Lunging : Action
{
    public SelectEase.EaseTypes easeType;
    private IEaseable easeMethod;

    public float attackDelay = 1.0f;
    public float warningThreshold;
    public float overshootDistance = 1.0f;
    public float smoothing = 1.0f;
    public bool dmgAffectSpeed;
    
    /// <summary>
    /// Calls movement and resets lunging.
    /// </summary>
    /// <param name="controller"></param>
    public override void Act(EnemyStateController controller)
    {
        // Restarts the lunge once it has run its full length or the state was just entered,
        // re-aiming at the player.
        if (controller.stats.stateTimer > controller.stats.attackDuration || controller.stats.fromTransition)
        {
            Reset(controller);
        }
        Movement(controller);

        if (controller.stats.fromTransition)
        {
            controller.stats.fromTransition = false;
        }
        // Clamped after moving so a lunge cannot leave the room boundary.
        controller.ClampMovement();
    }

    /// <summary>
    /// Reset all timers and calls generateDelta.
    /// </summary>
    /// <param name="controller"></param>
    public override void Reset(EnemyStateController controller)
    {
        controller.stats.stateDelayTimer = 0.0f;
        controller.stats.stateTimer = 0.0f;
        GenerateDelta(controller);
    }

    /// <summary>
    /// Generate a delta to be the amount it should move.
    /// </summary>
    /// <param name="controller"></param>
    private void GenerateDelta(EnemyStateController controller) 
    {
        controller.stats.initialTransform = TransEdit.SaveData(controller.transform);

        controller.stats.delta = controller.stats.player.position - controller.transform.position;
        controller.stats.delta.Normalize();
        // The lunge vector is overshootDistance long toward the player, e.g. 1 unit regardless of
        // how far away the player is.
        controller.stats.delta *= overshootDistance;

        controller.stats.targetDes.transform.position = controller.stats.initialTransform.position + controller.stats.delta;
    }
    /// <summary>
    /// The movment for lunging, movement towards a certain direction 
    /// </summary>
    /// <param name="controller"></param>
    private void Movement(EnemyStateController controller)
    {
        easeMethod = SelectEase.Select(easeType);

        //if the the total delay is greater than delay attack is true
        if (controller.stats.stateDelayTimer > attackDelay)
        {
            controller.enemyAnim.SetBool("Ready", false);
            controller.enemyAnim.SetBool("Attack", true);
            controller.stats.delayed = true;
        }

        //if the delayed attack is false
        // sets the ready animation on 
        //increase the timer to be more than delay to trigger the animation
        if (!controller.stats.delayed)
        {
            controller.enemyAnim.SetBool("Ready", true);
            controller.stats.stateDelayTimer += smoothing * Time.deltaTime;
            // Unlike Charging, the threshold is divided by the fixed attackDelay, so with
            // warningThreshold 0.5 and attackDelay 1 the sign appears half a second into the
            // wind-up.
            if (controller.stats.stateDelayTimer >= warningThreshold / attackDelay && !controller.warned)
            {
                controller.warned = true;
                GameObject warnSign = Instantiate(controller.warning, controller.transform);
                Animator anim = warnSign.GetComponentInChildren<Animator>();
                // A new animator has no clip until it is first evaluated, so it is evaluated now.
                anim.Update(0f);
                AnimatorClipInfo[] animClipinfo = anim.GetCurrentAnimatorClipInfo(0);
                // The sign is kept one second past its first clip so the animation can finish.
                Destroy(warnSign, animClipinfo[0].clip.length + 1.0f);
            }
        }
        else
        {
            if (dmgAffectSpeed)
            {
                controller.stats.stateTimer += smoothing * Time.deltaTime * controller.stats.movementSpeed;
            }
            else
            {
                controller.stats.stateTimer += smoothing * Time.deltaTime;
            }
            float val = Mathf.Clamp01(easeMethod.Ease(controller.stats.stateTimer / controller.stats.attackDuration));
            // Movement follows the saved delta scaled by eased progress, clamped so it stops at
            // the end.
            controller.transform.position = controller.stats.initialTransform.position + controller.stats.delta * val;
        }       
    }
}
