using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Cast debuff when the cast button on ui panel click
/// and some actor is locked.
/// </summary>
[RequireComponent(typeof(Player))]
public class PlayerCast : MonoBehaviour
{
    /// <summary>
    /// Scan interval. This has nothing to do with skill cooldown.
    /// </summary>
    private const float scanInterval = 0.1f;
    /// <summary>
    /// The reference of player.
    /// </summary>
    private Player player;
    /// <summary>
    /// The actor is currently lockd. 
    /// Debuff will be cast to it.
    /// </summary>
    private Actor target;
    /// <summary>
    /// Wait scan interval.
    /// </summary>
    private WaitForSeconds waitForScan = new WaitForSeconds(scanInterval);
    /// <summary>
    /// The store area of nearby actors.
    /// </summary>
    private Collider[] scanActors = new Collider[5];
    /// <summary>
    /// Init player and scan.
    /// </summary>
    private void Awake()
    {
        // Disabling this component on death does not stop this coroutine. Only deactivating the
        // GameObject does.
        player = GetComponent<Player>();
        StartCoroutine(ScanLoop());
    }
    /// <summary>
    /// Player can cast prop when click the cast button.
    /// </summary>
    private void Update()
    {
        // target may be null when holding a buff or when no rival is in range.
        if (CrossPlatformInputManager.GetButtonDown("Cast")
            || Input.GetKeyDown(KeyCode.Space))
        {
            player.UseProp(target);
        }
    }
    /// <summary>
    /// Scan nearby target actors loop.
    /// </summary>
    private IEnumerator ScanLoop()
    {
        while (true)
        {
            Scan();
            yield return waitForScan;
        }
    }
    /// <summary>
    /// Lock range indicator.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        // Radius 7 must match the radius used in Scan.
        Gizmos.DrawWireSphere(transform.position, 7);
    }
    /// <summary>
    /// Scan nearby actors, lock the closest except invalid one.
    /// </summary>
    private void Scan()
    {
        Actor scanTarget = null;
        // Targets are only sought while holding a debuff. Otherwise scanTarget stays null and the
        // previous lock is released.
        if (player.propType != null && player.propType.IsSubclassOf(typeof(Debuff)))
        {
            // At most five colliders are stored, so with more actors in range only the first five
            // are considered. Requires a layer named "Actor".
            int count = Physics.OverlapSphereNonAlloc(transform.position, 7, scanActors, LayerMask.GetMask("Actor"));
            float closestDistance = float.MaxValue;
            for (int i = 0; i < count; i++)
            {
                Actor actor = scanActors[i].GetComponent<Actor>();
                // Skips the player itself and invalid actors.
                if (actor != null && actor != player && !actor.invalid)
                {
                    float distance = Vector3.Distance(actor.transform.position, transform.position);
                    if (distance < closestDistance)
                    {
                        scanTarget = actor;
                        closestDistance = distance;
                    }
                }
            }
        }
        Lock(scanTarget);
    }
    /// <summary>
    /// Lock actor and unlock the last one.
    /// </summary>
    /// <param name="actor">Locked actor.</param>
    private void Lock(Actor actor)
    {
        // SetLocked is only called when the target changes, once for the old target and once for
        // the new one.
        if (target != actor)
        {
            if (target != null)
            {
                target.SetLocked(false);
            }
            target = actor;
            if (target != null)
            {
                target.SetLocked(true);
            }
        }
    }
}
