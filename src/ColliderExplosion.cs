using UnityEngine;

public class ColliderExplosion : MonoBehaviour
{
    /// <summary>
    /// The collider object.
    /// </summary>
    public ColliderBaseObject colliderObject;

    /// <summary>
    /// The explosion particle.
    /// </summary>
    public ParticleSystem explosionParticle;

    /// <summary>
    /// The renderers.
    /// </summary>
    public Renderer[] renderers;

    /// <summary>
    /// The explosion sound.
    /// </summary>
    public AudioClip explosionSound;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        // Subscribes in Start, so a collision before Start does not explode.
        colliderObject.OnCollision += OnCollision;
    }

    /// <summary>
    /// Raises the collision event.
    /// </summary>
    private void OnCollision()
    {
        // Unsubscribes first so the explosion runs only once.
        colliderObject.OnCollision -= OnCollision;

        colliderObject.DoAction();

        explosionParticle.Play();
        colliderObject.soundEmitter.PlayOneShot(explosionSound);

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
    }
}
