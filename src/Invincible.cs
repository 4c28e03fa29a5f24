using UnityEngine;

/// <summary>
/// When player is hit by other or is in the fight
/// adding this buff, he will be invincible for a while.
/// </summary>
public class Invincible : Buff
{
    /// <summary>
    /// 5 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 5;
    }
    /// <summary>
    /// Player won't suffer any harm.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // invincible is a single flag, not a count.
        if (!actor.invincible)
        {
            actor.invincible = true;
        }
    }
    /// <summary>
    /// Back to normal.
    /// </summary>
    public override void Deactivate()
    {
        if (actor.invincible)
        {
            actor.invincible = false;
        }
        base.Deactivate();
    }
}
