using UnityEngine;

/// <summary>
/// All game controller provide some methods 
/// which can access by other classes.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// The only game controller instance.
    /// </summary>
    private static GameController _instance;
    /// <summary>
    /// Realtime player.
    /// </summary>
    public Player player;
    /// <summary>
    /// The nickname spawn position.
    /// </summary>
    private Transform nicknameParent;
    /// <summary>
    /// The prop state spawn position.
    /// </summary>
    private Transform propStatesParent;
    /// <summary>
    /// The health bar spawn position.
    /// </summary>
    private Transform healthBarParent;
    /// <summary>
    /// The flying prop spawn position.
    /// </summary>
    private Transform flyingPropParent;
    /// <summary>
    /// The food spawn position.
    /// </summary>
    private Transform foodParent;
    /// <summary>
    /// Get game controller singleton instance.
    /// </summary>
    /// <returns>Game controller singleton instance.</returns>
    public static GameController GetInstance()
    {
        // Found lazily on first call and cached. If no GameController is in the scene this returns
        // null and searches again on the next call.
        if (_instance == null)
        {
            _instance = FindObjectOfType<GameController>();
        }
        return _instance;
    }
    /// <summary>
    /// Init spawn position, game manager.
    /// </summary>
    private void Start()
    {
        // These paths must match the scene hierarchy. A missing object makes Find return null, and
        // reading transform then throws.
        nicknameParent = GameObject.Find("Canvas/Nicknames").transform;
        propStatesParent = GameObject.Find("Canvas/PropStates").transform;
        healthBarParent = GameObject.Find("Canvas/HealthBars").transform;
        flyingPropParent = GameObject.Find("FlyingProps").transform;
        foodParent = GameObject.Find("Foods").transform;
        // Runs last, so the spawn parents above are already resolved when the game starts.
        GameManager.instance.OnGameStart();
    }
    /// <summary>
    /// Check esc key. Back to home scene when press back key.
    /// </summary>
    private void Update()
    {
        Panel.CheckBackButton(() =>
        {
            GameManager.instance.LoadScene("Home");
        });
    }
    /// <summary>
    /// Called when game over.
    /// </summary>
    public void GameOver()
    {
        GameManager.instance.OnGameOver(false);
        Panel.Open("GameOverPanel");
    }
    /// <summary>
    /// Called when restart button on game over panel click.
    /// </summary>
    public void Restart()
    {
        player.Restart();
    }
    /// <summary>
    /// Called when revive button on game over panel click.
    /// </summary>
    public void Revive()
    {
        player.Revive();
    }
    /// <summary>
    /// Called by actor start method.
    /// When any actor spawned.
    /// </summary>
    /// <returns>The actor nickname.</returns>
    public RectTransform CreateNickname()
    {
        // Passing false keeps the prefab's local layout under the canvas instead of preserving its
        // world position.
        GameObject go = Instantiate(GameManager.instance.nicknamePrefab);
        go.transform.SetParent(nicknameParent, false);
        return go.GetComponent<RectTransform>();
    }
    /// <summary>
    /// Called by actor start method.
    /// When any actor spawned.
    /// </summary>
    /// <returns>The actor prop state.</returns>
    public RectTransform CreatePropStates()
    {
        GameObject go = Instantiate(GameManager.instance.propStatesPrefab);
        go.transform.SetParent(propStatesParent, false);
        return go.GetComponent<RectTransform>();
    }
    /// <summary>
    /// Called by actor start method.
    /// When any actor spawned.
    /// </summary>
    /// <returns>The actor health bar.</returns>
    public RectTransform CreateHealthBar()
    {
        GameObject go = Instantiate(GameManager.instance.healthBarPrefab);
        go.transform.SetParent(healthBarParent, false);
        return go.GetComponent<RectTransform>();
    }
    /// <summary>
    /// Called by actor use prop method.
    /// When any actor cast prop.
    /// </summary>
    /// <param name="position">Prop position.</param>
    /// <returns>The flying prop.</returns>
    public Prop CreateFlyingProp(Vector3 position)
    {
        // The new prop is parented with world position kept, so the position set next stays in
        // world space.
        Prop prop = Instantiate(GameManager.instance.propPrefab).GetComponent<Prop>();
        prop.transform.SetParent(flyingPropParent);
        // The height always comes from the prefab, so flying props travel at one fixed height
        // whatever the caster's height.
        prop.transform.position = position.NewY(GameManager.instance.propPrefab.transform.position.y);
        return prop;
    }
    /// <summary>
    /// Provide invisible food for spawning.
    /// </summary>
    /// <param name="position">Food position.</param>
    /// <returns>The cycled food.</returns>
    public Food CreateFood(Vector3 position)
    {
        // Reuses an inactive food under the parent before instantiating. The pool grows only when
        // none is free, and a food becomes reusable again once it is deactivated.
        Food food = foodParent.FindFirstInactiveChild<Food>();
        if (food == null)
        {
            food = Instantiate(GameManager.instance.foodPrefab).GetComponent<Food>();
            food.transform.SetParent(foodParent);
        }
        else
        {
            // A reused food is reactivated here, so the returned food is always active.
            food.gameObject.SetActive(true);
        }
        // Like flying props, food height comes from the prefab.
        food.transform.position = position.NewY(GameManager.instance.foodPrefab.transform.position.y);
        return food;
    }
}
