/*
 * Decision that returns hitObstacle, which EnemyStats raises on hitting an Obstacle or Player and
 * the controller clears after each state update.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HitObstacle", menuName = "AI/Decisions/HitObstacle")]
public class HitObstacle : Decision
{
    public float hitDistance = 0.1f;

    public override bool Decide(EnemyStateController controller)
    {
        if(controller.stats.hitObstacle)
        {
            return true;
        }
        return false;
    }
}
