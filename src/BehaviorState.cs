using UnityEngine;

/// <summary>
/// One AI state: runs its actions each frame, then lets each transition's decision pick the next state.
/// </summary>
[CreateAssetMenu(fileName = "State", menuName = "AI/State")]
public class BehaviorState : ScriptableObject
{
    public Action[] actions;
    public Transition[] transitions;

    public void UpdateState(EnemyStateController controller)
    {
        DoActions(controller);
        CheckTransitions(controller);
    }

    private void DoActions(EnemyStateController controller)
    {
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].Act(controller);
        }
    }

    /// <summary>
    /// A transition to the controller's remainInState keeps the current state.
    /// </summary>
    private void CheckTransitions(EnemyStateController controller)
    {
        for (int i = 0; i < transitions.Length; i++)
        {
            if (transitions[i].decision.Decide(controller))
            {
                controller.TransitionToState(transitions[i].trueState);
            }
            else
            {
                controller.TransitionToState(transitions[i].falseState);
            }
        }
    }
}
