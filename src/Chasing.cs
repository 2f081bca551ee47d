using UnityEngine;

[CreateAssetMenu(fileName = "Chase", menuName = "AI/Actions/Chase")]
public class Chasing : Action
{
    public bool dmgAffectSpeed;

    /// <summary>
    /// Sets the chase animation bool and moves towards the player.
    /// </summary>
    /// <param name="controller"></param>
    public override void Act(EnemyStateController controller)
    {
        controller.enemyAnim.SetBool("Chase", true);
        Movement(controller);
        controller.ClampMovement();
    }

    /// <summary>
    /// Chasing keeps no per-run state, so there is nothing to reset.
    /// </summary>
    public override void Reset(EnemyStateController controller)
    {
        
    }

    /// <summary>
    /// Sets the enemies transform to directly chase down the player.
    /// </summary>
    /// <param name="controller"></param>
    private void Movement(EnemyStateController controller)
    {
        // Faces the player directly while chasing.
        controller.stats.targetDes.transform.position = controller.stats.player.transform.position;

        if (dmgAffectSpeed)
        {
            // MoveTowards never passes the target, so the enemy stops on the player.
            controller.transform.position = Vector3.MoveTowards(controller.transform.position, controller.stats.player.position,
            controller.stats.movementSpeed * Time.deltaTime);
        }
        else
        {
            controller.transform.position = Vector3.MoveTowards(controller.transform.position, controller.stats.player.position,
            1f * Time.deltaTime);
        }
    }
}
