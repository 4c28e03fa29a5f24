using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Manual control of player.
/// </summary>
[RequireComponent(typeof(Player))]
public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// The reference of player.
    /// </summary>
    private Player player;
    /// <summary>
    /// Move direction.
    /// </summary>
    private Vector3 direction;
    /// <summary>
    /// Init.
    /// </summary>
    private void Awake()
    {
        player = GetComponent<Player>();
    }
    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // Input is ignored while the player is not controllable.
        if (player.controllable)
        {
            /// Get direction axis.
            float x = CrossPlatformInputManager.GetAxis("Horizontal");
            // Each axis lies in -1..1. y stays 0 so movement stays on the ground plane.
            float z = CrossPlatformInputManager.GetAxis("Vertical");
            /// Move along.
            player.Move(new Vector3(x, 0, z));
        }
    }
}
