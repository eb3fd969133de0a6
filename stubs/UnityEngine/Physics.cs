// Stand-in for the Unity engine's physics (UnityEngine), plain: a Rigidbody moves by its velocity
// each frame (Engine), forces change the velocity, colliders are boxes, and a downward raycast
// finds the boxes below it.
using System.Collections.Generic;
using static System.Math;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The physics step that a continuous force is applied over, as in the engine.
        /// </summary>
        const float FixedTime = 0.02f;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
                velocity = velocity + force * (mode == ForceMode.Impulse ? 1f : FixedTime);
        }

        /// <summary>
        /// A push away from the position, falling off to nothing at the radius.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 away = transform.position - position;
            if (away.magnitude <= radius)
                AddForce(away.normalized * force * (1f - away.magnitude / radius));
        }
    }

    /// <summary>
    /// A box, center and size in the object's own space, turned and scaled with it.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Quaternion rotation = transform.rotation;
            Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
            Vector3 middle = transform.position + rotation * Vector3.Scale(center, transform.lossyScale);
            Vector3 x = rotation * new Vector3(half.x, 0, 0), y = rotation * new Vector3(0, half.y, 0), z = rotation * new Vector3(0, 0, half.z);
            var extent = new Vector3(Abs(x.x) + Abs(y.x) + Abs(z.x), Abs(x.y) + Abs(y.y) + Abs(z.y), Abs(x.z) + Abs(y.z) + Abs(z.z));
            min = middle - extent;
            max = middle + extent;
        }

        internal bool Overlaps(Collider other)
        {
            Bounds(out Vector3 min, out Vector3 max);
            other.Bounds(out Vector3 otherMin, out Vector3 otherMax);
            return min.x <= otherMax.x && otherMin.x <= max.x && min.y <= otherMax.y && otherMin.y <= max.y && min.z <= otherMax.z && otherMin.z <= max.z;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// For a downward ray: the top of every enabled box in the scene that lies under the origin.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.Live<Collider>())
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                Vector3 o = ray.origin;
                if (c.enabled && o.x >= min.x && o.x <= max.x && o.z >= min.z && o.z <= max.z && max.y <= o.y && o.y - max.y <= maxDistance)
                    hits.Add(new RaycastHit { point = new Vector3(o.x, max.y, o.z), collider = c });
            }
            return hits.ToArray();
        }
    }
}
