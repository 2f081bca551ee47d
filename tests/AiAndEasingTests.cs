/*
 * Checks the easing curves at three sample points and one state change of the enemy controller
 * driven by an InSightRange decision. The theory reads each ease at 0, 0.5 and 1 and compares to
 * three decimals. The fact builds the player and the enemy by hand after Host.Reset() and steps
 * frames. The assembly attribute runs tests one at a time, since they share static engine state
 * such as Host.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AiAndEasingTests
{
    [Theory]
    [InlineData(SelectEase.EaseTypes.Linear, 0f, 0.5f, 1f)]
    [InlineData(SelectEase.EaseTypes.ExpoIn, 0.000977f, 0.03125f, 1f)]
    [InlineData(SelectEase.EaseTypes.ExpoOut, 0f, 0.96875f, 0.999023f)]
    [InlineData(SelectEase.EaseTypes.BounceOut, 0f, 0.765625f, 1f)]
    [InlineData(SelectEase.EaseTypes.BounceIn, 0f, 0.234375f, 1f)]
    [InlineData(SelectEase.EaseTypes.Hermite, 0f, 0.5f, 1f)]
    [InlineData(SelectEase.EaseTypes.Sinerp, 0f, 0.707107f, 1f)]
    [InlineData(SelectEase.EaseTypes.Coserp, 0f, 0.292893f, 1f)]
    [InlineData(SelectEase.EaseTypes.Bounce, 0.003185f, 0.5f, 0f)]
    public void EachEaseGivesItsCurveAtTheEndsAndMidpoint(SelectEase.EaseTypes type, float start, float middle, float end)
    {
        // Bounce is the only curve that ends at 0, and ExpoIn and Bounce are the only ones not
        // starting at 0.
        IEaseable ease = SelectEase.Select(type);
        Assert.Equal(start, ease.Ease(0f), 3);
        Assert.Equal(middle, ease.Ease(0.5f), 3);
        Assert.Equal(end, ease.Ease(1f), 3);
    }

    [Fact]
    public void BehaviorStateMovesTheControllerOnItsDecisionAndStaysOnRemainInState()
    {
        Host.Reset();
        var player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(10, 0, 0);
        var enemy = new GameObject("Enemy");
        EnemyStats stats = enemy.AddComponent<EnemyStats>();
        stats.sightRange = 4;
        EnemyStateController controller = enemy.AddComponent<EnemyStateController>();
        controller.stats = stats;

        BehaviorState remain = ScriptableObject.CreateInstance<BehaviorState>();
        BehaviorState patrol = ScriptableObject.CreateInstance<BehaviorState>();
        BehaviorState chase = ScriptableObject.CreateInstance<BehaviorState>();
        patrol.transitions = new[] { new Transition { decision = ScriptableObject.CreateInstance<InSightRange>(), trueState = chase, falseState = remain } };
        controller.remainInState = remain;
        controller.currentState = patrol;

        // The enemy stays at the origin and the player is 10 units away, beyond the sight range of
        // 4. The decision is false, so falseState, the remain state, keeps patrol for all three
        // frames.
        for (int i = 0; i < 3; i++) Host.Step();
        Assert.Same(patrol, controller.currentState);

        // At distance 1 the decision turns true, and a single frame moves the controller to chase.
        player.transform.position = new Vector3(1, 0, 0);
        Host.Step();
        Assert.Same(chase, controller.currentState);
        Assert.True(stats.fromTransition);
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
