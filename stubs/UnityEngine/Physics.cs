// Stand-in for Unity's 2D physics queries (Collider2D, BoxCollider2D, Physics2D.Raycast) and the
// Ray / RaycastHit value types. There is no simulation: a raycast tests the axis-aligned world
// bounds of the enabled box colliders on active objects.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>A 3D hit; only named as an event argument type.</summary>
    public struct RaycastHit { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>World bounds (rotation ignored): centre and half size.</summary>
        internal void Bounds(out Vector2 centre, out Vector2 half)
        {
            var s = transform.lossyScale;
            centre = transform.TransformPoint(offset);
            half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled box collider on the ray; a zero direction hits whatever covers the
        /// origin point (nearest to the camera by z, then the one drawn last).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var best = new RaycastHit2D();
            float bestZ = float.MaxValue;
            var dir = direction.magnitude > 1e-6f ? direction / direction.magnitude : Vector2.zero;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Reverse())
            {
                box.Bounds(out var c, out var h);
                if (!Enter(origin.x - c.x, dir.x, h.x, out float n1, out float f1) || !Enter(origin.y - c.y, dir.y, h.y, out float n2, out float f2)) continue;
                float near = Math.Max(0f, Math.Max(n1, n2));
                if (near > Math.Min(f1, f2)) continue;
                float z = box.transform.position.z;
                if (best && (near > best.distance || (near == best.distance && z >= bestZ))) continue;
                best = new RaycastHit2D { collider = box, distance = near, point = origin + dir * near };
                bestZ = z;
            }
            return best;
        }

        /// <summary>The ray's parameter range inside one axis' slab [-h, h] (p relative to the centre).</summary>
        private static bool Enter(float p, float d, float h, out float near, out float far)
        {
            near = float.MinValue;
            far = float.MaxValue;
            if (Math.Abs(d) < 1e-9f) return Math.Abs(p) <= h;
            float a = (-h - p) / d, b = (h - p) / d;
            near = Math.Min(a, b);
            far = Math.Max(a, b);
            return far >= 0;
        }
    }
}
