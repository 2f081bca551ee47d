using UnityEngine;

[CreateAssetMenu(fileName = "Charge", menuName = "AI/Actions/Charge")]
public class Charging : Action
{
    public SelectEase.EaseTypes easeType;
    private IEaseable easeMethod;

    public float attackDelay = 1.0f;
    public float warningThreshold;
    public bool dmgAffectSpeed;
    public float smoothing = 1.0f;
    public float overshootAmount = 2.0f;
    
    /// <summary>
    /// Charges at where the player originally was.
    /// </summary>
    /// <param name="controller"></param>
    public override void Act(EnemyStateController controller)
    {
        // Restarts the charge when the previous one has run its full length or the state was just
        // entered, so each charge aims at the player's position at that moment.
        if (controller.stats.stateTimer > controller.stats.attackDuration || controller.stats.fromTransition)
        {
            Reset(controller);
        }

        // Once the wind-up passes attackDelay, delayed stays true until Reset or a state
        // transition clears it.
        if (controller.stats.stateDelayTimer > attackDelay)
        {
            controller.stats.delayed = true;
        }
        if (controller.stats.delayed) 
        {
            controller.enemyAnim.SetBool("Ready", false);
            controller.enemyAnim.SetBool("Attack", true);
            Movement(controller);
        }
        else
        {
            controller.enemyAnim.SetBool("Idle", false);
            controller.enemyAnim.SetBool("Ready", true);
            // The wind-up timer grows by smoothing per second, so with smoothing 1 and attackDelay
            // 1 the charge starts after about one second.
            controller.stats.stateDelayTimer += smoothing * Time.deltaTime;
            // The warning fires once per patrol cycle; warned is only cleared by Patrolling. As in
            // Lunging, the wind-up timer is tested against the threshold over attackDelay.
            if (controller.stats.stateDelayTimer >= warningThreshold / attackDelay && !controller.warned)
            {
                controller.warned = true;
                GameObject warnSign = Instantiate(controller.warning, controller.transform);
                Animator anim = warnSign.GetComponentInChildren<Animator>();
                // A new animator has no clip until it is first evaluated, so it is evaluated now.
                anim.Update(0f);
                AnimatorClipInfo[] animClipinfo = anim.GetCurrentAnimatorClipInfo(0);
                // The sign is kept one second past its first clip so the animation can finish
                // before it is destroyed.
                Destroy(warnSign, animClipinfo[0].clip.length + 1.0f);
            }
        }

        // Cleared last, so Reset above has already seen the transition this frame.
        if (controller.stats.fromTransition)
        {
            controller.stats.fromTransition = false;
        }
    }
    /// <summary>
    /// Resets the timers and generates a destination past where the player was.
    /// </summary>
    /// <param name="controller"></param>
    public override void Reset(EnemyStateController controller)
    {
        controller.stats.stateTimer = 0.0f;
        controller.stats.stateDelayTimer = 0.0f;
        GenerateDestination(controller);
        controller.stats.delayed = false;
    }
    /// <summary>
    /// Generates a location towards the player, extended by the overshoot amount, for it to move towards.
    /// </summary>
    /// <param name="controller"></param>
    private void GenerateDestination(EnemyStateController controller)
    {
        // Records the start point for the lerp in Movement.
        controller.stats.initialTransform = TransEdit.SaveData(controller.transform);
        Vector3 nDelta = controller.stats.player.position - controller.transform.position;
        nDelta.Normalize();
        // The destination lies overshootAmount units past the player, e.g. player 5 units right
        // with overshoot 2 gives a point 7 units right.
        nDelta *= overshootAmount;
        controller.stats.destination = controller.stats.player.position + nDelta;

        // targetDes is what EnemyAnimation faces toward.
        controller.stats.targetDes.transform.position = controller.stats.destination;
    }
    /// <summary>
    /// Uses lerping to move to the destination whilst using easeType.
    /// </summary>
    /// <param name="controller"></param>
    private void Movement(EnemyStateController controller)
    {
        easeMethod = SelectEase.Select(easeType);
        if (dmgAffectSpeed)
        {
            // Progress scales with movementSpeed, so a slowed enemy charges more slowly; with
            // baseSpeed 1.5 it finishes in two thirds of the time.
            controller.stats.stateTimer += smoothing * Time.deltaTime * controller.stats.movementSpeed;
        }
        else
        {
            controller.stats.stateTimer += smoothing * Time.deltaTime;
        }

        // Progress is clamped to 0..1 so the enemy stops at the destination even if the ease
        // overshoots or the timer runs past attackDuration.
        float val = Mathf.Clamp01(easeMethod.Ease(controller.stats.stateTimer / controller.stats.attackDuration));
        controller.transform.position = Vector3.Lerp(controller.stats.initialTransform.position, controller.stats.destination, val);
    }
}
