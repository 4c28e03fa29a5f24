using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draw actor health of the form of health bar.
/// </summary>
public class HealthBar : MonoBehaviour
{
    /// <summary>
    /// Normal health bar color.
    /// </summary>
    public Color highHealthColor;
    /// <summary>
    /// Low health bar color.
    /// </summary>
    public Color lowHealthColor;
    /// <summary>
    /// Hurt health bar color.
    /// </summary>
    public Color hurtHealthColor;
    /// <summary>
    /// Heal health bar color.
    /// </summary>
    public Color healHealthColor;
    /// <summary>
    /// The primary bar component of health bar.
    /// </summary>
    private RectTransform primaryBar;
    /// <summary>
    /// The secondary bar component of health bar.
    /// </summary>
    private RectTransform secondaryBar;
    /// <summary>
    /// The primary bar image of health bar.
    /// </summary>
    private Image primaryImage;
    /// <summary>
    /// The secondary bar image of health bar.
    /// </summary>
    private Image secondaryImage;
    /// <summary>
    /// Full health of actor.
    /// </summary>
    private float maxHealth;
    /// <summary>
    /// Current health of actor.
    /// </summary>
    private float health;
    /// <summary>
    /// Default bar's length.
    /// </summary>
    private float maxLength;
    /// <summary>
    /// The threshold of low health.
    /// </summary>
    public float lowHeathThreshold = 0.3f;
    /// <summary>
    /// The change speed of health bar.
    /// </summary>
    public float healthChangeSpeed = 3;
    /// <summary>
    /// The bar length corresponding to the actor's current health.
    /// </summary>
    private float length { get { return health * maxLength / maxHealth; } }
    /// <summary>
    /// Whether the actor is in low health.
    /// </summary>
    private bool lowHealth { get { return health < maxHealth * lowHeathThreshold; } }
    /// <summary>
    /// Primary bar's color.
    /// </summary>
    private Color healthColor { get { return lowHealth ? lowHealthColor : highHealthColor; } }
    /// <summary>
    /// Init references.
    /// </summary>
    private void Awake()
    {
        // Full width is taken from the bar's own laid-out width, so full health fills exactly the
        // size set in the editor.
        maxLength = GetComponent<RectTransform>().sizeDelta.x;
        primaryBar = transform.Find("PrimaryBar").GetComponent<RectTransform>();
        secondaryBar = transform.Find("SecondaryBar").GetComponent<RectTransform>();
        primaryImage = primaryBar.GetComponent<Image>();
        secondaryImage = secondaryBar.GetComponent<Image>();
    }
    /// <summary>
    /// Health bars lerp to actor's current health.
    /// </summary>
    private void Update()
    {
        // Each frame closes a fraction deltaTime * speed of the remaining gap, which gives an
        // eased approach. At 60 fps with speed 3 that is 5% per frame. If the fraction reaches 1
        // or more, the bar snaps.
        primaryBar.sizeDelta = Vector2.Lerp(primaryBar.sizeDelta, primaryBar.sizeDelta.NewX(length), Time.deltaTime * healthChangeSpeed);
        secondaryBar.sizeDelta = Vector2.Lerp(secondaryBar.sizeDelta, secondaryBar.sizeDelta.NewX(length), Time.deltaTime * healthChangeSpeed);
        // The color is recomputed every frame, so crossing the low threshold recolors the bar
        // without any event.
        primaryImage.color = healthColor;
    }
    /// <summary>
    /// Init health.
    /// </summary>
    /// <param name="hp">Current health.</param>
    /// <param name="maxHP">Max health.</param>
    public void InitHealth(float hp, float maxHP)
    {
        // maxHP must be non-zero, because length divides by it. Example: width 200, hp 45, maxHP
        // 150 gives length 60. Low health is below 45 at threshold 0.3.
        maxHealth = maxHP;
        health = Mathf.Clamp(hp, 0, maxHP);
        primaryBar.sizeDelta = primaryBar.sizeDelta.NewX(length);
        secondaryBar.sizeDelta = secondaryBar.sizeDelta.NewX(length);
    }
    /// <summary>
    /// Actor hurted.
    /// </summary>
    /// <param name="damage">Hurt value.</param>
    /// <returns>Actor's current health.</returns>
    public float Hurt(float damage)
    {
        health -= damage;
        health = Mathf.Clamp(health, 0, maxHealth);
        // The primary bar drops at once while the secondary bar trails down in the hurt color, so
        // the lost part shows briefly.
        primaryBar.sizeDelta = primaryBar.sizeDelta.NewX(length);
        secondaryImage.color = hurtHealthColor;
        return health;
    }
    /// <summary>
    /// Actor healed.
    /// </summary>
    /// <param name="recover">Heal value.</param>
    /// <returns>Actor's current health.</returns>
    public float Heal(float recover)
    {
        health += recover;
        health = Mathf.Clamp(health, 0, maxHealth);
        // The secondary bar jumps up in the heal color while the primary bar eases up to meet it.
        secondaryBar.sizeDelta = secondaryBar.sizeDelta.NewX(length);
        secondaryImage.color = healHealthColor;
        return health;
    }
}
