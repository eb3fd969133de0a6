using UnityEngine;

/// <summary>
/// Booster pickup. On the player's first contact it gives its booster, its score and its sound,
/// and goes away.
/// </summary>
public class ColliderBonus : ColliderBaseObject
{
    /// <summary>
    /// NONE is the player's default, no booster.
    /// </summary>
    public enum BoosterType
    {
        NONE,
        POWER,
        SHIELD,
        SPEED
    }

    public BoosterType boosterType;

    void OnTriggerEnter(Collider other)
    {
        if (collided)
            return;
        PlayerProxyCollider ppc = other.gameObject.GetComponent<PlayerProxyCollider>();
        if (ppc == null || ppc.playerObj == null)
            return;

        collided = true;
        if (OnCollision != null)
            OnCollision();

        ppc.playerObj.TakeBonus(boosterType);
        GameCore.instance.playerController.AddScore(score);
        PlayDestroySound();

        // Shrinks away at once and is destroyed.
        StartCoroutine(CoScaleObject(transform, 0f, 5f));
    }
}
