using UnityEngine;

/// <summary>
/// When player cast invert debuff to others,
/// other actors control direction will be reversed
/// and with blue light color picture-in-picture.
/// </summary>
public class Invert : Debuff
{
    /// <summary>
    /// 6 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 6;
    }
    /// <summary>
    /// Actor moving controller reversed.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // Shown only for Player: if the player is the target, the player's own camera flips.
        actor.StartInvert();
    }
    /// <summary>
    /// Actor moving controller restore.
    /// </summary>
    public override void Deactivate()
    {
        actor.StopInvert();
        base.Deactivate();
    }
}
