using UnityEngine;

/// <summary>
/// Sneak buff.
/// </summary>
public class Sneak : Buff
{
    /// <summary>
    /// 18 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 18;
    }
    /// <summary>
    /// Player is invisible to actors of other types.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // For Player this swaps in the sneak materials. StopSneak runs before the base call
        // destroys this effect.
        actor.StartSneak();
    }
    /// <summary>
    /// Back to normal.
    /// </summary>
    public override void Deactivate()
    {
        actor.StopSneak();
        base.Deactivate();
    }
}
