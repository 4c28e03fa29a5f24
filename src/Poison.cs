using UnityEngine;

/// <summary>
/// Poison debuff hurts the target once per second.
/// time starts at 0, so the first tick already hurts. Over 4 seconds that is about 4 hits, up to 40
/// damage.
/// </summary>
public class Poison : Debuff
{
    /// <summary>
    /// Damage per second.
    /// </summary>
    private const float dps = 10;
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
    /// Start poison.
    /// Set target materials darker and change skin color.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        actor.SetRendererMaterials(GameManager.instance.poisonMaterials);
    }
    /// <summary>
    /// Stop poison.
    /// Restore target original materials and restore skin color.
    /// </summary>
    public override void Deactivate()
    {
        actor.ResetRendererMaterials();
        base.Deactivate();
    }
    /// <summary>
    /// Target continuous damage and host count kill once per second.
    /// </summary>
    protected override void OnProgress()
    {
        base.OnProgress();
        if (Time.time - time >= 1)
        {
            // The host is passed so the damage is attributed to the caster.
            actor.Hurt(dps, host);
            /// Collect kill immediately.
            if (actor.health == 0)
            {
                /// PoisonKiller.
                actor.Die(true);
                /// Achieve.
                host.kills++;
                // Goes through the property, so the poison achievement check runs.
                if (host is Player player)
                {
                    player.poisonKills++;
                }
            }
            time = Time.time;
        }
    }
}
