using UnityEngine;

/// <summary>
/// Healing buff recovers health once per second. time starts at 0, so the first
/// tick heals at once. Over 4 seconds that is about 4 heals, up to 40 health.
/// </summary>
public class Healing : Buff
{
    /// <summary>
    /// Health recovery per second.
    /// </summary>
    private const float hps = 10;
    /// <summary>
    /// Record effect logic interval time.
    /// Execute effect logic once per second.
    /// </summary>
    private float time;
    /// <summary>
    /// 4 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 4;
    }
    /// <summary>
    /// Start healing. Spawn healing particle.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        actor.SetEffectActive("Healing", true);
    }
    /// <summary>
    /// Stop healing. Stop healing particle.
    /// </summary>
    public override void Deactivate()
    {
        actor.SetEffectActive("Healing", false);
        base.Deactivate();
    }
    /// <summary>
    /// Recover target's health.
    /// </summary>
    protected override void OnProgress()
    {
        base.OnProgress();
        if (Time.time - time >= 1)
        {
            actor.Heal(hps);
            time = Time.time;
        }
    }
}
