/*
 * Abstract asset base for true/false tests that choose a Transition's next state.
 */
using UnityEngine;

public abstract class Decision : ScriptableObject
{
    public abstract bool Decide(EnemyStateController controller);
}
