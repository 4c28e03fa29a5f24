using System.Collections;
using UnityEngine;

/// <summary>
/// Base class of all buffs and debuffs.
/// </summary>
public abstract class PropEffect : MonoBehaviour
{
    /// <summary>
    /// 0.1 seconds.
    /// </summary>
    protected const float tickInterval = 0.1f;
    /// <summary>
    /// Actor who use effect.
    /// </summary>
    public Actor host;
    /// <summary>
    /// Actor who receive effect.
    /// </summary>
    protected Actor actor;
    /// <summary>
    /// The current state image of effect changes over time.
    /// </summary>
    protected PropState propState;
    /// <summary>
    /// Effect progress per change.
    /// </summary>
    protected float step;
    /// <summary>
    /// Max duration per effect.
    /// </summary>
    /// <returns>Effect duration.</returns>
    protected abstract float GetDuration();
    private float _progress;
    /// <summary>
    /// 100% - 0%.
    /// </summary>
    protected float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            _progress = value;
            if (propState != null)
            {
                propState.UpdateProgress(_progress);
            }
        }
    }
    /// <summary>
    /// Init reference. Spawn prop state. Initialize progress.
    /// </summary>
    private void Awake()
    {
        // Requires an Actor on the same GameObject. Awake runs inside AddComponent, before any
        // caller sets host.
        actor = GetComponent<Actor>();
        propState = actor.CreatePropState(GetType().Name);
        progress = 1;
        float duration = GetDuration();
        if (duration > 0)
        {
            // One step per 0.1-second tick. A duration of 6 gives 60 ticks and a step of 1/60. A
            // duration of 0 or less leaves step at 0, so progress never drops.
            step = progress / (duration / tickInterval);
        }
    }
    /// <summary>
    /// Start tick.
    /// </summary>
    private void Start()
    {
        // Start runs after the adding call returns, so host set right after adding is already in
        // place when Activate runs.
        Activate();
        StartCoroutine(Tick());
    }
    /// <summary>
    /// Progress changes.
    /// </summary>
    private IEnumerator Tick()
    {
        // Progress is checked before each wait. Float rounding can add one extra tick.
        while (progress > 0)
        {
            yield return new WaitForSeconds(tickInterval);
            OnProgress();
        }
        Deactivate();
    }
    /// <summary>
    /// When effect start. Only executed once.
    /// </summary>
    public virtual void Activate()
    {
    }
    /// <summary>
    /// Interval tick.
    /// </summary>
    protected virtual void OnProgress()
    {
        progress -= step;
    }
    /// <summary>
    /// When effect finish. Only executed once.
    /// </summary>
    public virtual void Deactivate()
    {
        if (propState != null)
        {
            // The state is hidden, not destroyed.
            propState.gameObject.SetActive(false);
        }
        // Removes only this component, not the actor.
        Destroy(this);
    }
}
