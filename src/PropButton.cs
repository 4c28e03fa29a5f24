using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prop button logic.
/// </summary>
public class PropButton : MonoBehaviour
{
    /// <summary>
    /// Prop icon image.
    /// </summary>
    private Image icon;
    /// <summary>
    /// Shake amount for icon.
    /// </summary>
    public Vector3 shakeAmount = new Vector3(0, 0, 20);
    /// <summary>
    /// Init reference.
    /// </summary>
    private void Start()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        // Set once here and again after each sprite change.
        icon.type = Image.Type.Simple;
    }
    /// <summary>
    /// Update button ui according to player prop type.
    /// </summary>
    private void Update()
    {
        // The button does nothing until a player is assigned.
        if (GameController.GetInstance().player != null)
        {
            // With no prop, tweens are stopped, the button is hidden at scale zero and the sprite
            // is cleared. A null sprite marks that the next pick should pop the button in.
            if (GameController.GetInstance().player.propType == null)
            {
                /// Stop scale tween.
                iTween.Stop(gameObject);
                /// Remove shake effect.
                iTween.Stop(icon.gameObject);
                /// Scale down.
                transform.localScale = Vector3.zero;
                /// Reset icon rotation.
                icon.transform.localRotation = Quaternion.identity;
                /// Reset icon sprite.
                icon.sprite = null;
            }
            else
            {
                // A null sprite means a prop was just picked, so the pop-in and shake start once
                // per pick. iTween calls ShakeIcon by name when the scale tween completes.
                if (icon.sprite == null)
                {
                    /// Scale up.
                    iTween.ScaleTo(gameObject, iTween.Hash("time", .5F, "scale", Vector3.one, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "ShakeIcon"));
                }
                icon.sprite = GameController.GetInstance().player.propIcon;
                icon.type = Image.Type.Simple;
            }
        }
    }
    /// <summary>
    /// Add shake tween to prop icon.
    /// </summary>
    private void ShakeIcon()
    {
        // Loops until iTween.Stop on the icon, which runs once the prop is gone.
        TweenShake tween = icon.gameObject.AddComponent<TweenShake>();
        tween.time = 1;
        tween.delay = 1;
        tween.loopType = iTween.LoopType.loop;
        tween.shakeType = TweenShake.ShakeType.Rotation;
        tween.amount = shakeAmount;
        tween.localSpace = true;
        tween.resetOnComplete = true;
    }
}
