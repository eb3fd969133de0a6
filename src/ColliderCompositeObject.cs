/*
 * Handles a breakable obstacle that reacts once when the player's proxy collider enters its
 * trigger. It kills the player, shatters into its child pieces, or turns solid, depending on how
 * the player's health and power compare with this object's power and health. DoAction turns every
 * child collider into a physics piece, pushes it outward and hands it to the base shrink
 * coroutine.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColliderCompositeObject : ColliderBaseObject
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
        // Death is checked first: player health 0 against power 1 kills, so the break check below
        // is reached only when health is at least power.
        if (playerObject.health < power)
        {
            PlayHitSound();
            GameCore.instance.playerController.Death("collider");

            return;
        }
        if (playerObject.power >= health)
        {
            GameCore.instance.playerController.AddScore(score);
            DoAction();
            PlayDestroySound();
        }
        else
        {
            // Too weak to break it, so the trigger becomes solid and the player bumps off instead
            // of passing through.
            ObjectColldier.isTrigger = false;
            PlayHitSound();
        }
    }

    public override void DoAction()
    {
        base.DoAction();
        // Disabling the root collider stops further trigger events while the child pieces take
        // over.
        ObjectColldier.enabled = false;

        Collider[] allColliders = GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < allColliders.Length; i++)
        {
            if (allColliders[i] == ObjectColldier)
                continue;
            allColliders[i].enabled = true;
            allColliders[i].isTrigger = false;

            Rigidbody rb = allColliders[i].GetComponent<Rigidbody>();
            rb.isKinematic = false;

            // Each piece waits 1 second, then shrinks at 2 units per second and is destroyed once
            // its scale falls to 0.1.
            StartCoroutine(CoScaleObject(allColliders[i].gameObject.transform, 1f, 2f));

            rb.AddExplosionForce(explosionForce, transform.position, 1f);
        }
    }
}
