// Stand-in for TweenShake, a shake tween component: after delay it shakes its object's position,
// rotation or scale by up to amount for time seconds, and again while loopType is loop.
using UnityEngine;

public class TweenShake : MonoBehaviour
{
    public enum ShakeType { Position, Rotation, Scale }

    public float time = 1;
    public float delay;
    public iTween.LoopType loopType;
    public ShakeType shakeType;
    public Vector3 amount;
    public bool localSpace;
    public bool resetOnComplete;
    private float elapsed;
    private Vector3 origin;

    private void Start()
    {
        origin = value;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= delay + time)
        {
            if (resetOnComplete)
            {
                value = origin;
            }
            elapsed = 0;
            if (loopType != iTween.LoopType.loop)
            {
                Destroy(this);
            }
        }
        else if (elapsed >= delay)
        {
            float fade = 1 - (elapsed - delay) / time;
            value = origin + new Vector3(amount.x * Random.Range(-1f, 1f), amount.y * Random.Range(-1f, 1f), amount.z * Random.Range(-1f, 1f)) * fade;
        }
    }

    /// <summary>The shaken property: position (local or world), rotation or scale.</summary>
    private Vector3 value
    {
        get => shakeType == ShakeType.Scale ? transform.localScale : shakeType == ShakeType.Rotation ? transform.eulerAngles : localSpace ? transform.localPosition : transform.position;
        set
        {
            if (shakeType == ShakeType.Scale)
            {
                transform.localScale = value;
            }
            else if (shakeType == ShakeType.Rotation)
            {
                transform.eulerAngles = value;
            }
            else if (localSpace)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }
}
