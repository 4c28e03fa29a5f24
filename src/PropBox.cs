using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prop box provide props for actors randomly 
/// and no repeat when actor has already had one of this prop.
/// </summary>
public class PropBox : MonoBehaviour
{
    /// <summary>
    /// The rotate speed of prop box.
    /// </summary>
    public const float rotateSpeed = 360;
    /// <summary>
    /// The state of this prop box currently has.
    /// </summary>
    private GameObject propState;
    /// <summary>
    /// The prop timer on the prop state.
    /// </summary>
    private Image propTimer;
    /// <summary>
    /// The pool like this prop box can provide.
    /// </summary>
    private List<Type> propTypes;
    /// <summary>
    /// Random select one prop type from pool.
    /// </summary>
    private Type randomPropType { get { return propTypes[UnityEngine.Random.Range(0, propTypes.Count)]; } }
    /// <summary>
    /// Clone real prop type pool from game manager.
    /// </summary>
    private void OnEnable()
    {
        // The removals below edit this list in place. It is taken again from GameManager on every
        // enable, so a recycled box starts from a fresh list.
        propTypes = GameManager.instance.clonePropTypes;
    }
    /// <summary>
    /// Rotate big prop box.
    /// </summary>
    private void Update()
    {
        // 360 degrees per second is one turn per second.
        transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
    }
    /// <summary>
    /// Check if the prop box hit actor, then check the prop type he has.
    /// Remove all prop types hit actor has. Spawn new prop.
    /// Finally recycle prop box and make spawner waiting next spawning.
    /// </summary>
    /// <param name="other">Hit actor.</param>
    private void OnTriggerEnter(Collider other)
    {
        Actor actor = other.GetComponent<Actor>();
        if (actor != null)
        {
            /// Remove the prop type this actor already has from alternative prop types.
            if (actor.propType != null)
            {
                // This avoids handing an actor the prop it already holds.
                propTypes.Remove(actor.propType);
            }
            /// Remove the buff type this actor already has from alternative prop types.
            PropEffect[] effects = actor.GetComponents<PropEffect>();
            foreach (PropEffect effect in effects)
            {
                // Only buffs are excluded. A debuff already on the actor can still be given.
                if (effect is Buff)
                {
                    propTypes.Remove(effect.GetType());
                }
            }
            /// Check again and must be greater than zero.
            if (propTypes.Count > 0)
            {
                // If every type was removed, the actor gets nothing, but the box is still
                // recycled.
                actor.PickProp(randomPropType);
            }
            // Requires a PropSpawner on a parent.
            GetComponentInParent<PropSpawner>().RecycleProp(this);
        }
    }
}
