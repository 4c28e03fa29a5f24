using UnityEngine;

/// <summary>
/// Shield buff.
/// </summary>
public class Shield : Buff
{
    /// <summary>
    /// 6 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 6;
    }
    /// <summary>
    /// Add a shield for player and cancel all his debuffs.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // A second Shield does not cancel debuffs again while one is active. Debuffs applied later
        // are not cancelled here.
        if (!actor.hasShield)
        {
            actor.hasShield = true;
            // Cancelled only at activation.
            actor.CancelAllDebuff();
            actor.SetEffectActive("Shield", true);
        }
    }
    /// <summary>
    /// Remove player's shield.
    /// </summary>
    public override void Deactivate()
    {
        if (actor.hasShield)
        {
            actor.hasShield = false;
            actor.SetEffectActive("Shield", false);
        }
        base.Deactivate();
    }
}
