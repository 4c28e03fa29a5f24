using UnityEngine;

/// <summary>
/// Faster buff increases movement speed.
/// </summary>
public class Faster : Buff
{
    /// <summary>
    /// Increased speed rate.
    /// </summary>
    private const float rate = 1.5f;
    /// <summary>
    /// 6 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 6;
    }
    /// <summary>
    /// Changes the speed of the controller.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // The change is multiplicative, so it undoes cleanly with Slower in any order. 4 * 1.5 =
        // 6, * 0.5 = 3, / 1.5 = 2, / 0.5 = 4.
        actor.speed *= rate;
        actor.SetEffectActive("Fast", true);
    }
    /// <summary>
    /// Restore the speed of the controller.
    /// </summary>
    public override void Deactivate()
    {
        actor.speed /= rate;
        actor.SetEffectActive("Fast", false);
        base.Deactivate();
    }
}
