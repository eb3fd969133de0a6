/*
 * Handles a single-body obstacle that reacts once to the player's proxy collider. It kills the
 * player when the player's health is below its power; otherwise it becomes solid and, if the
 * player's power reaches its health, awards score and is knocked away. DoAction frees the
 * rigidbody, pushes it outward and hands it to the base shrink coroutine.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColliderSolidObject : ColliderBaseObject
{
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

        // Made solid in both the break and bounce cases, unlike the composite obstacle, which does
        // so only on a bounce.
        ObjectColldier.isTrigger = false;

        if (playerObject.power >= health)
        {
            GameCore.instance.playerController.AddScore(score);
            DoAction();
            PlayDestroySound();
        }
        else
        {
            PlayHitSound();
        }
    }

    public override void DoAction()
    {
        base.DoAction();
        ObjectRigidBody.isKinematic = false;
        ObjectRigidBody.AddExplosionForce(explosionForce, transform.position, 1f);
        // Waits 1 second, then shrinks the whole object at 2 units per second until it is
        // destroyed.
        StartCoroutine(CoScaleObject(gameObject.transform, 1f, 2f));
    }
}
