using System.Collections;
using UnityEngine;

/// <summary>
/// Parent of the prop boxes. Brings recycled boxes back.
/// </summary>
public class PropSpawner : MonoBehaviour
{
    /// <summary>
    /// Seconds before a recycled box comes back.
    /// </summary>
    private const float respawnDelay = 3;
    /// <summary>
    /// How far from the spawner a box comes back, along x and z.
    /// </summary>
    private const float spawnRange = 15;
    /// <summary>
    /// Hide the box and bring it back later at a random place.
    /// </summary>
    /// <param name="box">Box an actor hit.</param>
    public void RecycleProp(PropBox box)
    {
        box.gameObject.SetActive(false);
        StartCoroutine(Respawn(box));
    }
    /// <summary>
    /// Show the box again after the delay.
    /// </summary>
    private IEnumerator Respawn(PropBox box)
    {
        yield return new WaitForSeconds(respawnDelay);
        box.transform.position = transform.position + new Vector3(Random.Range(-spawnRange, spawnRange), 0, Random.Range(-spawnRange, spawnRange));
        box.gameObject.SetActive(true);
    }
}
