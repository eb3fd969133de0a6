/*
 * Resolves the first trigger contact between this object and the player, reached through
 * PlayerProxyCollider, and on destruction turns the animated object into loose physics pieces.
 */
using UnityEngine;

public class ColliderAnimatedObject : ColliderBaseObject
{
    void OnTriggerEnter(Collider other)
    {
        // Only the first contact counts, because collided is set before any outcome is chosen.
        if (collided)
            return;

        var proxyCollider = other.gameObject.GetComponent<PlayerProxyCollider>();
        if (proxyCollider == null)
            return;

        if (proxyCollider.playerObj == null)
            return;
        var player = proxyCollider.playerObj;

        // set collided
        collided = true;

        if (OnCollision != null)
            OnCollision();

        // check player huge
        if (player.health < power)
        {
            // The player's health is below this object's power, so the player dies.
            PlayHitSound();
            GameCore.instance.playerController.Death("collider");
        }
        else if (player.power >= health)
        {
            // The player's power covers this object's health: score is added and the object breaks
            // apart.
            GameCore.instance.playerController.AddScore(score);
            DoAction();
            PlayDestroySound();
        }
        else
        {
            // Neither case: the main collider stops being a trigger, so later contact is a
            // physical collision.
            ObjectColldier.isTrigger = false;
            PlayHitSound();
        }
    }

    public override void DoAction()
    {
        base.DoAction();

        // The main collider is disabled so it fires no further triggers. The animator is disabled
        // so it stops driving the child transforms and physics can take over.
        ObjectColldier.enabled = false;

        Animator animator = GetComponent<Animator>();
        animator.enabled = false;

        Collider[] childrenColliders = GetComponentsInChildren<Collider>(true);
        // Each child collider other than the main one becomes solid and non-kinematic, scales down
        // over time and is pushed away from this object's position. Each one needs a Rigidbody on
        // the same object.
        for (int i = 0; i < childrenColliders.Length; ++i)
        {
            if (childrenColliders[i] == ObjectColldier)
                continue;

            childrenColliders[i].enabled = true;
            childrenColliders[i].isTrigger = false;
            Rigidbody rigidbody = childrenColliders[i].GetComponent<Rigidbody>();
            rigidbody.isKinematic = false;
            StartCoroutine(CoScaleObject(childrenColliders[i].gameObject.transform, 1f, 2f));
            rigidbody.AddExplosionForce(explosionForce, transform.position, 1.0f);
        }
    }
}
