// Stand-in for iTween, a tweening library: Hash, ScaleTo and Stop as the game calls them. A tween is
// a component on its object that the frame loop updates.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutBack, easeInOutElastic }
    public enum LoopType { none, loop }

    private Hashtable args;
    private Vector3 from;
    private float elapsed;

    /// <summary>A table of the name and value pairs given.</summary>
    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            table[pairs[i]] = pairs[i + 1];
        }
        return table;
    }

    /// <summary>Tweens localScale to "scale" over "time" with "easetype", then sends "oncomplete" to the object.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.from = target.transform.localScale;
    }

    /// <summary>Ends every tween on the object, TweenShake's too.</summary>
    public static void Stop(GameObject target)
    {
        foreach (Behaviour tween in target.GetComponents<iTween>().Concat<Behaviour>(target.GetComponents<TweenShake>()))
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Min(elapsed / (float)args["time"], 1);
        transform.localScale = from + ((Vector3)args["scale"] - from) * Ease((EaseType)args["easetype"], t);
        if (t == 1)
        {
            enabled = false;
            Destroy(this);
            if (args["oncomplete"] is string method)
            {
                SendMessage(method);
            }
        }
    }

    /// <summary>Robert Penner's easing equations for the ease types used.</summary>
    private static float Ease(EaseType ease, float t)
    {
        if (ease == EaseType.easeOutBack)
        {
            const float s = 1.70158f;
            t -= 1;
            return t * t * ((s + 1) * t + s) + 1;
        }
        if (t == 0 || t == 1)
        {
            return t;
        }
        const double period = 0.45;
        double u = t * 2 - 1, wave = Math.Sin((u - period / 4) * 2 * Math.PI / period);
        return (float)(u < 0 ? -0.5 * Math.Pow(2, 10 * u) * wave : 0.5 * Math.Pow(2, -10 * u) * wave + 1);
    }
}
