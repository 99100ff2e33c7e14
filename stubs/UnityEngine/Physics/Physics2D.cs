// Stand-in for UnityEngine's Physics2D (engine not available here): ray and circle queries against the boxes of the live 2D colliders, filtered by layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// This stub fixes gravity at (0, -9.81) and gives it no setter; Unity's Physics2D.gravity
        /// can also be set, and its value comes from the project's 2D physics settings.
        /// </summary>
        public static Vector2 gravity { get; } = new Vector2(0f, -9.81f);

        // Nearest hit along the ray; a ray starting inside a box hits it at distance 0. Triggers are hit too.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default(RaycastHit2D);
            float bestDistance = float.PositiveInfinity;
            foreach (Collider2D col in Colliders(layerMask))
            {
                Vector2 min, max;
                if (!col.GetWorldBox(out min, out max))
                {
                    continue;
                }
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                int enterAxis = -1;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = origin[axis];
                    float d = dir[axis];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        miss = o < min[axis] || o > max[axis];
                        continue;
                    }
                    float t1 = (min[axis] - o) / d;
                    float t2 = (max[axis] - o) / d;
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        enterAxis = axis;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || exit < Math.Max(enter, 0f))
                {
                    continue;
                }
                float hitDistance = Math.Max(enter, 0f);
                if (hitDistance > distance || hitDistance >= bestDistance)
                {
                    continue;
                }
                Vector2 normal = -dir;
                if (enter > 0f)
                {
                    normal = Vector2.zero;
                    normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
                }
                bestDistance = hitDistance;
                best = new RaycastHit2D(col, origin + dir * hitDistance, normal, hitDistance);
            }
            return best;
        }

        // The collider nearest to the point among those whose box touches the circle.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D best = null;
            float bestSqr = float.PositiveInfinity;
            foreach (Collider2D col in Colliders(layerMask))
            {
                Vector2 min, max;
                if (!col.GetWorldBox(out min, out max))
                {
                    continue;
                }
                Vector2 closest = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                float sqr = (closest - point).sqrMagnitude;
                if (sqr <= radius * radius && sqr < bestSqr)
                {
                    bestSqr = sqr;
                    best = col;
                }
            }
            return best;
        }

        internal static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                if (col.IsLive && (layerMask & (1 << col.gameObject.layer)) != 0)
                {
                    yield return col;
                }
            }
        }
    }
}
