using UnityEngine;

/// <summary>
/// Strong buff.
/// </summary>
public class Strong : Buff
{
    /// <summary>
    /// Scale rate.
    /// </summary>
    private const float scale = 2;
    /// <summary>
    /// Scale effect duration.
    /// </summary>
    private const float scaleTime = 1;
    /// <summary>
    /// 10 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 10;
    }
    /// <summary>
    /// Attack and defence of host increased.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // Doubled here and halved on Deactivate, so overlapping Strong effects multiply and then
        // unwind.
        actor.attack *= 2;
        actor.defence *= 2;
        /// Scale tween.
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash("time", scaleTime, "scale", Vector3.one * scale, "easetype", iTween.EaseType.easeInOutElastic));
    }
    /// <summary>
    /// Attack and defence of host restored.
    /// </summary>
    public override void Deactivate()
    {
        actor.attack /= 2;
        actor.defence /= 2;
        /// Scale tween.
        iTween.Stop(gameObject);
        // Scale returns to one, so the actor's normal scale is assumed to be one.
        iTween.ScaleTo(gameObject, iTween.Hash("time", scaleTime, "scale", Vector3.one, "easetype", iTween.EaseType.easeInOutElastic));
        base.Deactivate();
    }
}
