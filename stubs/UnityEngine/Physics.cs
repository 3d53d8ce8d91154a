// Stand-in for Unity (colliders, raycasts and the character controller), not Unity: see README.
using System;

namespace UnityEngine
{
    // An axis-aligned box around its object
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 extents => new Vector3(0.5f, 0.5f, 0.5f);
        internal Vector3 min => transform.position + center - extents;
        internal Vector3 max => transform.position + center + extents;

        internal bool Overlaps(Collider other) =>
            min.x <= other.max.x && max.x >= other.min.x &&
            min.y <= other.max.y && max.y >= other.min.y &&
            min.z <= other.max.z && max.z >= other.min.z;

        internal bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        // Distance along the ray to the box, or -1
        internal float Intersect(Vector3 origin, Vector3 direction)
        {
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 extents => size / 2f;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }

        // A capsule lower than its width is a sphere
        internal override Vector3 extents => new Vector3(radius, Math.Max(height, 2f * radius) / 2f, radius);

        // Moves by motion; the ground is y = 0
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            transform.position += motion;
            float bottom = transform.position.y + center.y - extents.y;
            isGrounded = bottom <= 0f;
            if (bottom < 0f) transform.position -= new Vector3(0, bottom, 0);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest collider along the ray, skipping those that hold its origin
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            direction = direction.normalized;
            if (direction == Vector3.zero) return false;
            foreach (var collider in Host.Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || collider.Contains(origin)) continue;
                float distance = collider.Intersect(origin, direction);
                if (distance < 0 || distance > maxDistance || (hitInfo.collider != null && distance >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + direction * distance };
            }
            return hitInfo.collider != null;
        }
    }
}
