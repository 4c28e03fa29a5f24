using UnityEngine;

/// <summary>
/// Food heals the actor who eats it.
/// </summary>
public class Food : MonoBehaviour
{
    /// <summary>
    /// Health recovered by one food.
    /// </summary>
    private const float recover = 10;
    /// <summary>
    /// Heal the actor, hide this food and spawn another one.
    /// </summary>
    /// <param name="other">Hit actor.</param>
    private void OnTriggerEnter(Collider other)
    {
        Actor actor = other.GetComponent<Actor>();
        if (actor != null && !actor.invalid)
        {
            actor.Heal(recover);
            // The hidden food goes back to the pool, which may hand it out again at once.
            gameObject.SetActive(false);
            GameManager.instance.SpawnFood();
        }
    }
}
