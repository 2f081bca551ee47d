/*
 * Abstract asset base; subclasses drive an enemy through Act and Reset.
 */
using UnityEngine;

public abstract class Action : ScriptableObject
{
    public abstract void Act(EnemyStateController controller);
    public abstract void Reset(EnemyStateController controller);
}
