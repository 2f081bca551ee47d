using UnityEngine;
/// <summary>
/// Checks if the player is in sightrange by comparing distance with enemy sight range.
/// </summary>
[CreateAssetMenu(fileName = "InSightRange", menuName = "AI/Decisions/InSightRange")]
public class InSightRange : Decision
{
    public override bool Decide(EnemyStateController controller)
    {
        // Uses full 3D distance and strict less-than, so a player exactly at sightRange is out of
        // sight.
        if ((controller.stats.player.position - controller.transform.position).magnitude < controller.stats.sightRange)
        {
            return true;
        }
        return false;
    }
}
