using UnityEngine;

/// <summary>
/// collider trap.
/// </summary>
[ExecuteInEditMode]
public class ColliderTrap : ColliderBaseObject
{
    /// <summary>
    /// The trap animator.
    /// </summary>
    public Animator trapAnimator;

    /// <summary>
    /// The trap collider.
    /// </summary>
    public Collider trapCollider;

    /// <summary>
    /// The force.
    /// </summary>
    public Vector3 force = Vector3.up;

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
        ColliderPlayerObject playerObject = ppc.playerObj;

        collided = true;
        if (OnCollision != null)
            OnCollision();
        if (playerObject.health < power)
        {
            PlayHitSound();
            GameCore.instance.playerController.Death("collider");

            return;
        }

        // A trap the player survives always plays its destroy sound and gives score, then launches
        // the player by the impulse force.
        PlayDestroySound();

        GameCore.instance.playerController.AddScore(score);

        trapAnimator.SetTrigger("start");
        Rigidbody rb = playerObject.GetComponent<Rigidbody>();
        rb.AddForce(force, ForceMode.Impulse);
    }
}
