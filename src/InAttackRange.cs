using UnityEngine;

/// <summary>
/// Checks if the player is in attack range  by comparing distance with enemy attack range.
/// </summary>
[CreateAssetMenu(fileName = "InAttackRange", menuName = "AI/Decisions/InAttackRange")]
public class InAttackRange : Decision
{
    public override bool Decide(EnemyStateController controller)
    {
        // Uses full 3D distance and strict less-than, so a player exactly at attackRange is out of
        // range.
        if ((controller.stats.player.position - controller.transform.position).magnitude < controller.stats.attackRange)
        {
            return true;
        }
        return false;
    }
}
