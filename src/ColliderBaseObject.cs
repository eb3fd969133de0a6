using System.Collections;
using UnityEngine;

/// <summary>
/// colider base object.
/// </summary>
[ExecuteInEditMode]
public class ColliderBaseObject : MonoBehaviour
{
    /// <summary>
    /// Invoked once, from the trigger handlers, before the hit is resolved as death, break or
    /// bounce.
    /// </summary>
    public delegate void OnColliderDelegate();

    /// <summary>
    /// The object rigid body.
    /// </summary>
    private Rigidbody objectRigidBody;

    /// <summary>
    /// The object colldier.
    /// </summary>
    private Collider objectCollider;

    /// <summary>
    /// The health.
    /// </summary>
    public int health;

    /// <summary>
    /// The power.
    /// </summary>
    public int power;

    /// <summary>
    /// The score.
    /// </summary>
    public int score;

    /// <summary>
    /// The explosion force.
    /// </summary>
    public float explosionForce = 1f;

    /// <summary>
    /// The base rotation.
    /// </summary>
    public Vector3 baseRotation;

    /// <summary>
    /// The collided.
    /// </summary>
    protected bool collided;

    /// <summary>
    /// The loop audio source.
    /// </summary>
    public AudioSource soundLoop;
    public AudioSource soundEmitter;

    /// <summary>
    /// OnColliderDelegate.
    /// </summary>
    public OnColliderDelegate OnCollision;

    /// <summary>
    /// Set by InitAsset; while it is null the hit and destroy sounds stay silent.
    /// </summary>
    protected AssetCollider asset;

    /// <summary>
    /// Gets the object rigid body.
    /// </summary>
    public Rigidbody ObjectRigidBody
    {
        get
        {
            if (objectRigidBody == null)
            {
                // Searches inactive children as well, and caches the first found; a later added
                // body is not picked up.
                objectRigidBody = GetComponentInChildren<Rigidbody>(true);
            }
            return objectRigidBody;
        }
    }

    /// <summary>
    /// Gets the object colldier.
    /// </summary>
    public Collider ObjectColldier
    {
        get
        {
            if (objectCollider == null)
            {
                objectCollider = GetComponentInChildren<Collider>(true);
            }
            return objectCollider;
        }
    }

    /// <summary>
    /// Randomizes rotation.
    /// </summary>
    [ContextMenu("Randomize")]
    public void RandomizeRotation()
    {
        // Random yaw over the full circle with at most ten degrees of tilt, so placed objects vary
        // but stay near upright.
        transform.Rotate(transform.up, Random.Range(0f, 360f), Space.Self);
        transform.Rotate(transform.forward, Random.Range(-10f, 10f), Space.Self);
        transform.Rotate(transform.right, Random.Range(-10f, 10f), Space.Self);

        // Uniform scale between 0.7 and 1, so an object never grows past its prefab size.
        transform.localScale = Vector3.one * Random.Range(0.7f, 1f);
    }

    /// <summary>
    /// Places the into collider.
    /// </summary>
    [ContextMenu("Place to collider")]
    public void PlaceIntoCollider()
    {
        Vector3 foundPoint = Vector3.zero;
        float minDistance = float.MaxValue;
        // Casts straight down from the current position through all layers with no length limit.
        RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position, Vector3.down), float.MaxValue);
        for (int i = 0; i < hits.Length; i++)
        {
            // Skips the object's own collider so it does not snap onto itself.
            if (hits[i].collider == ObjectColldier) continue;
            float distance = Vector3.Distance(transform.position, hits[i].point);
            if (distance >= minDistance) continue;
            minDistance = distance;
            foundPoint = hits[i].point;
        }

        // No hit leaves the position unchanged.
        if (minDistance != float.MaxValue)
        {
            // Sinks five centimetres below the ground point so no gap shows under the base.
            transform.position = foundPoint + Vector3.down * 0.05f;
        }
    }

    protected IEnumerator CoScaleObject(Transform obj, float delay, float speed)
    {
        yield return new WaitForSeconds(delay);

        float scaleFactor = obj.localScale.x;
        // Shrinks linearly from the current x scale; at speed 2 a scale of 1 takes about 0.45 s to
        // reach 0.1, then the object is destroyed.
        while (scaleFactor > 0.1f)
        {
            obj.localScale = Vector3.one * scaleFactor;
            scaleFactor = Mathf.Max(0f, scaleFactor - Time.deltaTime * speed);
            yield return null;
        }

        Destroy(obj.gameObject);
    }

    public virtual void DoAction()
    {
    }

    public void InitAsset(AssetCollider asset)
    {
        this.asset = asset;
        // A null idle sound leaves the loop source silent.
        if (this.asset.idleSound != null)
        {
            soundLoop.clip = this.asset.idleSound;
            soundLoop.Play();
        }
    }

    public void PlayHitSound()
    {
        if (asset == null || asset.collisionSound.Length == 0) return;
        soundEmitter.PlayOneShot(asset.collisionSound[Random.Range(0, asset.collisionSound.Length)]);
        PlaySpecialSound();
    }

    public void PlayDestroySound()
    {
        if (asset == null || asset.destructionSound.Length == 0) return;
        soundEmitter.PlayOneShot(asset.destructionSound[Random.Range(0, asset.destructionSound.Length)]);
        PlaySpecialSound();
    }

    private void PlaySpecialSound()
    {
        // Only called after asset has been checked for null.
        if (asset.specialSound.Length == 0) return;
        soundEmitter.PlayOneShot(asset.specialSound[Random.Range(0, asset.specialSound.Length)]);
    }

    /// <summary>
    /// Audio sources are created here, so soundLoop and soundEmitter assigned in the Inspector are
    /// replaced; volume is read once and later volume changes do not reach them. In edit mode,
    /// where this class runs too, nothing is added.
    /// </summary>
    private void Awake()
    {
        if (!Application.isPlaying)
            return;

        soundLoop = gameObject.AddComponent<AudioSource>();
        soundLoop.loop = true;
        soundLoop.volume = GameCore.instance.soundVolume;
        soundLoop.minDistance = 2f;
        // Spatial sound that is audible only within a few units of the object.
        soundLoop.maxDistance = 4f;
        soundLoop.spatialBlend = 1f;

        soundEmitter = gameObject.AddComponent<AudioSource>();
        soundEmitter.volume = GameCore.instance.soundVolume;
        soundEmitter.minDistance = 2f;
        soundEmitter.maxDistance = 4f;
        soundEmitter.spatialBlend = 1f;
    }
}
