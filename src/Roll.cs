using UnityEngine;

/// <summary>
/// When player cast roll debuff to others,
/// other actor's type will be replaced first by rock
/// then by scissors then by paper loop by fist.
/// </summary>
public class Roll : Debuff
{
    /// <summary>
    /// Retype interval.
    /// </summary>
    private const float interval = 1;
    /// <summary>
    /// Record type replace time.
    /// </summary>
    private float time;
    /// <summary>
    /// 10 seconds.
    /// </summary>
    protected override float GetDuration()
    {
        return 10;
    }
    /// <summary>
    /// Init replace time and other load.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        // Starting the clock here delays the first type change by one second. Over 10 seconds that
        // gives about 9 to 10 changes.
        time = Time.time;
    }
    /// <summary>
    /// Replace actor type at interval.
    /// </summary>
    protected override void OnProgress()
    {
        base.OnProgress();
        if(Time.time - time >= interval)
        {
            // The type advances by one each interval.
            actor.SetType(actor.type + 1);
            time = Time.time;
        }
    }
}
