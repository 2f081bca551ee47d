using UnityEngine;

[CreateAssetMenu(fileName = "CompletedAttack", menuName = "AI/Decisions/CompletedAttack")]
public class CompletedAttack : Decision
{
    /// <summary>
    /// Returns true if completed the attack
    /// </summary>
    /// <param name="controller"></param>
    /// <returns></returns>
    public override bool Decide(EnemyStateController controller)
    {
        // Strictly greater than, matching the reset test in the attack actions, so both agree on
        // when an attack is over.
        if(controller.stats.stateTimer > controller.stats.attackDuration)
        {
            return true;
        }
        return false;
    }
}
