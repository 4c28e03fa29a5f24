using System;
using UnityEngine;

/// <summary>
/// Flying prop logic.
/// </summary>
public class Prop : MonoBehaviour
{
    /// <summary>
    /// The prop reset delay when target dying.
    /// </summary>
    private const float recycleDelay = 1;
    /// <summary>
    /// Prop rigidbody.
    /// </summary>
    private Rigidbody body;
    /// <summary>
    /// Prop renderer.
    /// Change sprite according to prop type.
    /// </summary>
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Create trail when prop moving.
    /// </summary>
    private TrailRenderer trailRenderer;
    /// <summary>
    /// Thrown prop type.
    /// </summary>
    private Type type;
    /// <summary>
    /// The actor who used the prop.
    /// </summary>
    private Actor host;
    /// <summary>
    /// The actor who is track by the prop.
    /// </summary>
    private Actor target;
    /// <summary>
    /// Init references.
    /// </summary>
    private void Awake()
    {
        body = GetComponent<Rigidbody>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        trailRenderer = GetComponentInChildren<TrailRenderer>();
    }
    /// <summary>
    /// Set prop effect and target. Start track.
    /// </summary>
    /// <param name="host">The actor who used the prop.</param>
    /// <param name="type">The type of the cast prop.</param>
    /// <param name="target">The actor who is track by the prop.</param>
    public void Track(Actor host, Type type, Actor target)
    {
        // The icon is looked up by the effect class name, so an icon name must match each prop
        // class name.
        this.type = type;
        this.host = host;
        this.target = target;
        gameObject.name = type.Name;
        spriteRenderer.sprite = GameManager.instance.GetPropIcon(type.Name);
    }
    /// <summary>
    /// Prop track target all the time.
    /// </summary>
    private void FixedUpdate()
    {
        // With no target the prop keeps its current velocity.
        if (target != null)
        {
            if (target.dying || target.dead)
            {
                Recycle();
            }
            else
            {
                // Speed is at least 15 and three times the target's speed. Speed 4 gives 15, speed
                // 8 gives 24. Y is zeroed so the prop flies flat.
                float speed = Mathf.Max(target.speed, 5) * 3;
                body.velocity = (target.transform.position - transform.position).NewY(0).normalized * speed;
            }
        }
    }
    /// <summary>
    /// When prop hit target actor.
    /// </summary>
    /// <param name="collision">Target actor.</param>
    private void OnTriggerStay(Collider collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        // Only the tracked target triggers the effect. The prop passes through other actors. Stay
        // also fires when the prop is already overlapping.
        if (target != null && actor != null && target == actor)
        {
            /// When prop hit another type actor.
            target.UseProp(type).host = host;
            // The host is set on the new effect so kills from it can be credited to the caster.
            Recycle();
        }
    }
    /// <summary>
    /// Destroy self.
    /// </summary>
    private void Recycle()
    {
        // The prop is destroyed, not pooled.
        Destroy(gameObject);
    }
}
