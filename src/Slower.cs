using UnityEngine;

/// <summary>
/// Slower debuff decreases movement speed.
/// </summary>
public class Slower : Debuff
{
    /// <summary>
    /// Decreased speed rate.
    /// </summary>
    private const float rate = 0.5f;
    /// <summary>
    /// 3 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 3;
    }
    /// <summary>
    /// Changes the speed of the controller.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        actor.speed *= rate;
        actor.SetEffectActive("Slow", true);
    }
    /// <summary>
    /// Restore the speed of the controller.
    /// </summary>
    public override void Deactivate()
    {
        actor.speed /= rate;
        actor.SetEffectActive("Slow", false);
        base.Deactivate();
    }
}
