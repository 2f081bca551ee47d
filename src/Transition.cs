/*
 * Serializable pairing of a decision with the state chosen for each outcome.
 */
using UnityEngine;

[System.Serializable]
public class Transition
{
    public Decision decision;
    public BehaviorState trueState;
    public BehaviorState falseState;
}
