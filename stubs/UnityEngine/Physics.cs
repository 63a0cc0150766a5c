// Stand-in for the Unity engine's physics (colliders, raycasts, trigger contacts): a plain replacement written
// from what the game's scripts call, so the game's logic can run without the engine. Colliders are
// axis-aligned boxes in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 boundsCenter;
        private Vector3 boundsExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            boundsCenter = center;
            boundsExtents = size * 0.5f;
        }

        public Vector3 min => boundsCenter - boundsExtents;

        public Vector3 max => boundsCenter + boundsExtents;

        public override string ToString() => "Center: " + boundsCenter + ", Extents: " + boundsExtents;

        /// <summary>Whether the point is inside the box, not on its surface.</summary>
        internal bool Surrounds(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x > lo.x && point.x < hi.x && point.y > lo.y && point.y < hi.y &&
                   point.z > lo.z && point.z < hi.z;
        }

        /// <summary>Whether the boxes share some volume (touching faces do not count).</summary>
        internal bool Overlaps(Bounds other)
        {
            Vector3 lo = min, hi = max, otherLo = other.min, otherHi = other.max;
            return lo.x < otherHi.x && hi.x > otherLo.x && lo.y < otherHi.y && hi.y > otherLo.y &&
                   lo.z < otherHi.z && hi.z > otherLo.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The world-space box; a plain Collider has an empty box at its position.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The box around the transformed corners (exact for quarter-turn rotations).</summary>
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 half = size * 0.5f;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 hi = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3(
                        (i & 1) == 0 ? -half.x : half.x,
                        (i & 2) == 0 ? -half.y : half.y,
                        (i & 4) == 0 ? -half.z : half.z);
                    Vector3 world = t.TransformPoint(corner);
                    lo = new Vector3(Math.Min(lo.x, world.x), Math.Min(lo.y, world.y), Math.Min(lo.z, world.z));
                    hi = new Vector3(Math.Max(hi.x, world.x), Math.Max(hi.y, world.y), Math.Max(hi.z, world.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    /// <summary>
    /// Only the collider is exposed; Unity's RaycastHit also offers point, normal and distance, and
    /// here the distance stays internal.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float hitDistance;

        public Collider collider => hitCollider;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest enabled collider on an active object along the ray, triggers included; a collider whose
        /// box holds the origin inside it is skipped (a ray starting on a box's surface can hit it at 0).
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 1e-12f)
            {
                return false;
            }
            bool found = false;
            // Every enabled collider on an active object is tested whatever its layer, while
            // Unity's default mask leaves out the Ignore Raycast layer.
            foreach (Collider collider in ActiveColliders())
            {
                Bounds box = collider.bounds;
                if (box.Surrounds(origin))
                {
                    continue;
                }
                if (IntersectRay(box, origin, dir, out float distance) && distance <= maxDistance &&
                    (!found || distance < hitInfo.hitDistance))
                {
                    found = true;
                    hitInfo.hitCollider = collider;
                    hitInfo.hitDistance = distance;
                }
            }
            return found;
        }

        /// <summary>Sends OnTriggerEnter to both objects of every pair that began overlapping this frame.</summary>
        internal static void ProcessTriggers()
        {
            List<Collider> colliders = ActiveColliders();
            var boxes = new Bounds[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].bounds;
            }
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // A pair needs only one trigger here; Unity also requires a Rigidbody on one
                    // of the two objects before it sends trigger events.
                    if ((!a.isTrigger && !b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject) ||
                        !boxes[i].Overlaps(boxes[j]))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching = now;
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit.
            foreach ((Collider a, Collider b) in entered)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }

        internal static void ResetState()
        {
            touching.Clear();
        }

        private static void SendTrigger(Collider self, Collider other)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in self.gameObject.components.ToArray())
            {
                if (!component.isDestroyed)
                {
                    EngineState.Send(component, "OnTriggerEnter", other, typeof(Collider));
                }
            }
        }

        private static List<Collider> ActiveColliders()
        {
            var result = new List<Collider>();
            foreach (Component component in EngineState.components)
            {
                if (component is Collider collider && collider.enabled && !collider.isDestroyed &&
                    collider.gameObject.activeInHierarchy)
                {
                    result.Add(collider);
                }
            }
            return result;
        }

        // Slab test of a ray against a box; the distance is where the ray enters it.
        private static bool IntersectRay(Bounds box, Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            Vector3 lo = box.min;
            Vector3 hi = box.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = dir[axis];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo[axis] || o > hi[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[axis] - o) / d;
                float t2 = (hi[axis] - o) / d;
                float near = Math.Min(t1, t2);
                float far = Math.Max(t1, t2);
                if (near > enter)
                {
                    enter = near;
                }
                exit = Math.Min(exit, far);
            }
            if (enter > exit || exit < 0f || enter < 0f)
            {
                return false;
            }
            distance = enter;
            return true;
        }
    }
}
