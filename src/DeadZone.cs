using UnityEngine;

/// <summary>
/// dead zone.
/// </summary>
public class DeadZone : MonoBehaviour
{
    /// <summary>
    /// The collided.
    /// </summary>
    protected bool collided;

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        if (collided)
            return;

        PlayerProxyCollider ppc = other.gameObject.GetComponent<PlayerProxyCollider>();
        if (ppc == null || ppc.playerObj == null)
            return;

        // Fires only once per zone.
        collided = true;
        GameCore.instance.playerController.Death("lava");
    }
}
