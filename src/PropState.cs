using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The state of one running effect above an actor.
/// </summary>
public class PropState : MonoBehaviour
{
    /// <summary>
    /// Show effect progress on the timer.
    /// </summary>
    /// <param name="progress">100% - 0%.</param>
    public void UpdateProgress(float progress)
    {
        transform.Find("Timer").GetComponent<Image>().fillAmount = progress;
    }
}
