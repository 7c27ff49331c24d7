// Stand-in for Unity's physics: box colliders hit by rays, and Rigidbody and CharacterController as plain movers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
        }

        internal virtual Bounds WorldBounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // Rotation is ignored: the box is the scaled local box moved to the world.
        internal override Bounds WorldBounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 worldSize = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z));
                return new Bounds(transform.TransformPoint(center), worldSize);
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray aRay, out RaycastHit aHit)
        {
            return Raycast(aRay, out aHit, Mathf.Infinity);
        }

        public static bool Raycast(Ray aRay, out RaycastHit aHit, float aDistance)
        {
            RaycastHit[] hits = RaycastAll(aRay, aDistance);
            aHit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray aRay, float aDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object found in StandIn.FindAll(typeof(Collider)))
            {
                Collider collider = (Collider)found;
                float distance;
                if (collider.enabled && collider.WorldBounds.IntersectRay(aRay, out distance) && distance >= 0f && distance <= aDistance)
                {
                    hits.Add(new RaycastHit { collider = collider, distance = distance });
                }
            }
            // Hits come sorted nearest first, while Unity's RaycastAll gives them in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float mass = 1f;

        public void AddForce(Vector3 aForce)
        {
            velocity += aForce / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Moves by velocity in Update with no gravity, while a Unity rigidbody falls under gravity
        /// by default.
        /// </summary>
        private void Update()
        {
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class CharacterController : Component
    {
        [SerializeField] private bool _isGrounded;

        public bool isGrounded
        {
            get { return _isGrounded; }
        }

        public void Move(Vector3 aMotion)
        {
            Vector3 next = transform.position + aMotion;
            // Only the plane y = 0 blocks the move and counts as ground, while Unity's controller
            // collides with colliders in the way.
            _isGrounded = next.y <= 0f;
            if (_isGrounded)
            {
                next.y = 0f;
            }
            transform.position = next;
        }
    }
}
