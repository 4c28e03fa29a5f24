using UnityEngine;

/// <summary>
/// When player cast confuse debuff to others,
/// other actors up and down helm will be swap.
/// </summary>
public class Confuse : Debuff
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
        // The confusing flag is read by the actor's movement. It is cleared before the base call,
        // which hides the state and destroys this effect.
        actor.confusing = true;
    }
    /// <summary>
    /// Actor moving controller restore.
    /// </summary>
    public override void Deactivate()
    {
        actor.confusing = false;
        base.Deactivate();
    }
}
