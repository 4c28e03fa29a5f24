using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Actor logic. Rivals are plain actors, the player inherits from it.
/// </summary>
public class Actor : MonoBehaviour
{
    /// <summary>
    /// Screen offset of the nickname.
    /// </summary>
    private static readonly Vector3 nicknameOffset = new Vector3(0, 60, 0);
    /// <summary>
    /// Screen offset of the prop states.
    /// </summary>
    private static readonly Vector3 propStatesOffset = new Vector3(0, 80, 0);
    /// <summary>
    /// Screen offset of the health bar.
    /// </summary>
    private static readonly Vector3 healthBarOffset = new Vector3(0, 45, 0);
    /// <summary>
    /// Nickname.
    /// </summary>
    public string nickname;
    /// <summary>
    /// Actor type, an ActorType.
    /// </summary>
    public int type;
    /// <summary>
    /// Nickname and leaderboard color.
    /// </summary>
    public Color color;
    /// <summary>
    /// Kills.
    /// </summary>
    public int kills;
    /// <summary>
    /// 0-based rank on the leaderboard.
    /// </summary>
    public int rank;
    /// <summary>
    /// Current health.
    /// </summary>
    public float health;
    /// <summary>
    /// Full health by type.
    /// </summary>
    public float maxHealth;
    /// <summary>
    /// Move speed by type.
    /// </summary>
    public float speed;
    /// <summary>
    /// Damage of an attack.
    /// </summary>
    public float attack = 50;
    /// <summary>
    /// Damage received is divided by it.
    /// </summary>
    public float defence = 1;
    /// <summary>
    /// Takes no damage.
    /// </summary>
    public bool invincible;
    /// <summary>
    /// Has a shield.
    /// </summary>
    public bool hasShield;
    /// <summary>
    /// Moves with z reversed.
    /// </summary>
    public bool confusing;
    /// <summary>
    /// Dying, before dead.
    /// </summary>
    public bool dying;
    /// <summary>
    /// Dead.
    /// </summary>
    public bool dead;
    /// <summary>
    /// The prop type held, or null.
    /// </summary>
    public Type propType;
    /// <summary>
    /// Icon of the prop held.
    /// </summary>
    public Sprite propIcon;
    /// <summary>
    /// Whether the actor can act.
    /// </summary>
    public bool controllable { get { return !dying && !dead; } }
    /// <summary>
    /// Whether the actor is out of the fight.
    /// </summary>
    public bool invalid { get { return dying || dead; } }
    /// <summary>
    /// Start position, back to it on restart.
    /// </summary>
    private Vector3 startPosition;
    /// <summary>
    /// Renderers of the actor.
    /// </summary>
    private Renderer[] renderers;
    /// <summary>
    /// Own materials of each renderer.
    /// </summary>
    private Material[][] materials;
    /// <summary>
    /// Nickname on screen.
    /// </summary>
    private RectTransform nicknameTransform;
    /// <summary>
    /// Prop states container on screen.
    /// </summary>
    private RectTransform propStates;
    /// <summary>
    /// Health bar on screen.
    /// </summary>
    private HealthBar healthBar;
    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake()
    {
        OnAwake();
    }
    /// <summary>
    /// Start.
    /// </summary>
    private void Start()
    {
        OnStart();
    }
    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {
        OnUpdate();
    }
    /// <summary>
    /// Record start position and own materials.
    /// </summary>
    protected virtual void OnAwake()
    {
        startPosition = transform.position;
        renderers = GetComponentsInChildren<Renderer>(true);
        materials = renderers.Select(r => r.materials).ToArray();
    }
    /// <summary>
    /// Spawn nickname, prop states and health bar. Full health.
    /// </summary>
    protected virtual void OnStart()
    {
        GameController controller = GameController.GetInstance();
        nicknameTransform = controller.CreateNickname();
        Text text = nicknameTransform.GetComponent<Text>();
        text.text = nickname;
        text.color = color;
        propStates = controller.CreatePropStates();
        healthBar = controller.CreateHealthBar().GetComponent<HealthBar>();
        UpdateRolesByType();
        health = maxHealth;
        healthBar.InitHealth(health, maxHealth);
    }
    /// <summary>
    /// Nickname, prop states and health bar follow the actor on screen.
    /// </summary>
    protected virtual void OnUpdate()
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(transform.position);
        nicknameTransform.position = screen + nicknameOffset;
        propStates.position = screen + propStatesOffset;
        healthBar.transform.position = screen + healthBarOffset;
    }
    /// <summary>
    /// Update hp and speed according to actor type.
    /// </summary>
    protected virtual void UpdateRolesByType()
    {
        switch (type)
        {
            case (int)ActorType.Rock:
                maxHealth = 150;
                speed = 3;
                break;
            case (int)ActorType.Scissors:
                maxHealth = 100;
                speed = 5;
                break;
            case (int)ActorType.Paper:
                maxHealth = 120;
                speed = 4;
                break;
        }
    }
    /// <summary>
    /// Change type. Paper + 1 is rock.
    /// </summary>
    /// <param name="type">New type.</param>
    public void SetType(int type)
    {
        this.type = (type % 3 + 3) % 3;
        UpdateRolesByType();
        health = Mathf.Min(health, maxHealth);
        healthBar.InitHealth(health, maxHealth);
    }
    /// <summary>
    /// Move along direction at speed.
    /// </summary>
    /// <param name="direction">Move direction.</param>
    public void Move(Vector3 direction)
    {
        if (confusing)
        {
            direction = direction.NewZ(-direction.z);
        }
        transform.position += direction * speed * Time.deltaTime;
    }
    /// <summary>
    /// Fight on touch: the type that beats the other attacks it.
    /// The other side's own call attacks when its type wins.
    /// </summary>
    /// <param name="other">Touched collider.</param>
    private void OnTriggerEnter(Collider other)
    {
        Actor actor = other.GetComponent<Actor>();
        if (actor != null && !invalid && !actor.invalid)
        {
            if (type == actor.type)
            {
                OnDogfall();
            }
            else if ((type + 1) % 3 == actor.type)
            {
                Attack(actor);
            }
        }
    }
    /// <summary>
    /// Hurt the target, kill it at health 0, else make it invincible for a while.
    /// </summary>
    /// <param name="target">Beaten actor.</param>
    private void Attack(Actor target)
    {
        OnAttack();
        if (!target.invincible)
        {
            target.Hurt(attack, this);
            if (target.health == 0)
            {
                target.Die(false);
                kills++;
                OnKill(target);
            }
            else
            {
                target.UseProp(typeof(Invincible));
            }
        }
    }
    /// <summary>
    /// Take damage divided by defence.
    /// </summary>
    /// <param name="damage">Hurt value.</param>
    /// <param name="from">The actor who hurts.</param>
    public void Hurt(float damage, Actor from)
    {
        if (!invincible && !dying && !dead)
        {
            health = healthBar.Hurt(damage / defence);
            OnDamage();
        }
    }
    /// <summary>
    /// Recover health.
    /// </summary>
    /// <param name="recover">Heal value.</param>
    public void Heal(float recover)
    {
        health = healthBar.Heal(recover);
    }
    /// <summary>
    /// Die once: dying, then dead a second later or at once.
    /// </summary>
    /// <param name="immediately">Dead at once.</param>
    public void Die(bool immediately)
    {
        if (!dying && !dead)
        {
            dying = true;
            OnDying();
            if (immediately)
            {
                Dead();
            }
            else
            {
                StartCoroutine(DeadLater());
            }
        }
    }
    /// <summary>
    /// Dead after a second.
    /// </summary>
    private IEnumerator DeadLater()
    {
        yield return new WaitForSeconds(1);
        Dead();
    }
    /// <summary>
    /// From dying to dead.
    /// </summary>
    private void Dead()
    {
        dying = false;
        dead = true;
        OnDead();
    }
    /// <summary>
    /// Back to life at full health.
    /// </summary>
    public void Revive()
    {
        dying = false;
        dead = false;
        health = maxHealth;
        healthBar.InitHealth(health, maxHealth);
        OnRevive();
    }
    /// <summary>
    /// No kills, no prop, back at the start position, alive.
    /// </summary>
    public void Restart()
    {
        kills = 0;
        propType = null;
        propIcon = null;
        transform.position = startPosition;
        Revive();
    }
    /// <summary>
    /// Hold a prop from a box.
    /// </summary>
    /// <param name="type">Prop type.</param>
    public void PickProp(Type type)
    {
        propType = type;
        propIcon = GameManager.instance.GetPropIcon(type.Name);
        OnPickProp();
    }
    /// <summary>
    /// Cast the prop held: a debuff flies at the target, a buff works on oneself.
    /// A debuff with no target is kept.
    /// </summary>
    /// <param name="target">Locked actor, or null.</param>
    public void UseProp(Actor target)
    {
        if (propType == null || propType.IsSubclassOf(typeof(Debuff)) && target == null)
        {
            return;
        }
        if (propType.IsSubclassOf(typeof(Debuff)))
        {
            GameController.GetInstance().CreateFlyingProp(transform.position).Track(this, propType, target);
        }
        else
        {
            UseProp(propType).host = this;
        }
        propType = null;
        propIcon = null;
        OnCastProp();
    }
    /// <summary>
    /// Add an effect to this actor.
    /// </summary>
    /// <param name="type">Effect type.</param>
    /// <returns>The effect.</returns>
    public PropEffect UseProp(Type type)
    {
        return (PropEffect)gameObject.AddComponent(type);
    }
    /// <summary>
    /// End all debuffs on this actor.
    /// </summary>
    public void CancelAllDebuff()
    {
        foreach (Debuff debuff in GetComponents<Debuff>())
        {
            debuff.Deactivate();
        }
    }
    /// <summary>
    /// Show the state of an effect above the actor.
    /// </summary>
    /// <param name="name">Effect name.</param>
    /// <returns>The state.</returns>
    public PropState CreatePropState(string name)
    {
        Transform state = propStates.Find(name);
        state.gameObject.SetActive(true);
        return state.GetComponent<PropState>();
    }
    /// <summary>
    /// Show or hide an effect mark of the actor.
    /// </summary>
    /// <param name="name">Fast, Healing, Shield or Slow.</param>
    /// <param name="active">Shown.</param>
    public void SetEffectActive(string name, bool active)
    {
        transform.Find(name).gameObject.SetActive(active);
    }
    /// <summary>
    /// Show or hide the lock mark.
    /// </summary>
    /// <param name="locked">Locked by the player.</param>
    public void SetLocked(bool locked)
    {
        SetEffectActive("Locked", locked);
    }
    /// <summary>
    /// Replace the materials of every renderer.
    /// </summary>
    /// <param name="materials">New materials.</param>
    public void SetRendererMaterials(Material[] materials)
    {
        foreach (Renderer renderer in renderers)
        {
            renderer.materials = materials;
        }
    }
    /// <summary>
    /// Give every renderer its own materials back.
    /// </summary>
    public void ResetRendererMaterials()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].materials = materials[i];
        }
    }
    /// <summary>
    /// Sort actors by kills, most first. Ties keep their order.
    /// </summary>
    /// <param name="actors">Actors sorted in place.</param>
    public static void SortByKills(Actor[] actors)
    {
        actors.OrderByDescending(actor => actor.kills).ToArray().CopyTo(actors, 0);
    }
    /// <summary>
    /// When attacking.
    /// </summary>
    protected virtual void OnAttack()
    {
    }
    /// <summary>
    /// When killing.
    /// </summary>
    /// <param name="other">Killed actor.</param>
    protected virtual void OnKill(Actor other)
    {
    }
    /// <summary>
    /// When actually hurt.
    /// </summary>
    protected virtual void OnDamage()
    {
    }
    /// <summary>
    /// When touching the same type.
    /// </summary>
    protected virtual void OnDogfall()
    {
    }
    /// <summary>
    /// When dying. All effects end.
    /// </summary>
    protected virtual void OnDying()
    {
        foreach (PropEffect effect in GetComponents<PropEffect>())
        {
            effect.Deactivate();
        }
    }
    /// <summary>
    /// When dead.
    /// </summary>
    protected virtual void OnDead()
    {
    }
    /// <summary>
    /// When revived.
    /// </summary>
    protected virtual void OnRevive()
    {
    }
    /// <summary>
    /// When picking a prop.
    /// </summary>
    protected virtual void OnPickProp()
    {
    }
    /// <summary>
    /// When casting a prop.
    /// </summary>
    protected virtual void OnCastProp()
    {
    }
    /// <summary>
    /// When a sneak effect starts.
    /// </summary>
    public virtual void StartSneak()
    {
    }
    /// <summary>
    /// When a sneak effect ends.
    /// </summary>
    public virtual void StopSneak()
    {
    }
    /// <summary>
    /// When an invert effect starts.
    /// </summary>
    public virtual void StartInvert()
    {
    }
    /// <summary>
    /// When an invert effect ends.
    /// </summary>
    public virtual void StopInvert()
    {
    }
}
