/*
 * Steps an enemy walkAmount units straight back from its previous destination, moving by an eased
 * lerp. Reset runs on entering the state, or once the timer passes attackDuration, and it sets
 * attackDuration to duration first, so Charging and CompletedAttack later read this value.
 */
using UnityEngine;
/// <summary>
/// Causes a groggy effect as if enemies stepping backwards after being hit by wall after charging.
/// </summary>
[CreateAssetMenu(fileName = "WalkBackGroggy", menuName = "AI/Actions/WalkBackGroggy")]
public class WalkBackGroggy : Action
{
    public SelectEase.EaseTypes easeType;
    private IEaseable easeMethod;
    public float duration;
    public float smoothing = 1.0f;
    public float walkAmount = 2.0f;
    public override void Act(EnemyStateController controller)
    {
        controller.enemyAnim.SetBool("Idle", true);

        if (controller.stats.stateTimer > controller.stats.attackDuration || controller.stats.fromTransition)
        {
            Reset(controller);
        }

        Movement(controller);

        if (controller.stats.fromTransition)
        {
            controller.stats.fromTransition = false;
        }
        controller.ClampMovement();
    }

    public override void Reset(EnemyStateController controller)
    {
        // This writes to the shared stats, so the value stays in place after this state ends.
        controller.stats.attackDuration = duration;
        controller.stats.stateTimer = 0.0f;
        GenerateDestination(controller);
    }
    private void GenerateDestination(EnemyStateController controller)
    {
        controller.stats.initialTransform = TransEdit.SaveData(controller.transform);

        // destination still holds the previous state's target, such as the point Charging aimed
        // past the player. With that target 3 units to the right and walkAmount 2, the new
        // destination is 2 units to the left.
        Vector3 nDelta = controller.stats.destination - controller.transform.position;
        nDelta.Normalize();
        nDelta *= -walkAmount;
        controller.stats.destination = controller.transform.position + nDelta;

        controller.stats.targetDes.transform.position = controller.stats.destination;
    }
    private void Movement(EnemyStateController controller)
    {
        easeMethod = SelectEase.Select(easeType);
        // The timer uses no damage slowdown here, so the step always takes duration divided by
        // smoothing seconds.
        controller.stats.stateTimer += smoothing * Time.deltaTime;
        float val = Mathf.Clamp01(easeMethod.Ease(controller.stats.stateTimer / controller.stats.attackDuration));
        controller.transform.position = Vector3.Lerp(controller.stats.initialTransform.position, controller.stats.destination, val);
    }
}
