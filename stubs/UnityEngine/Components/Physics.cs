// Stand-in for Unity's Physics and Physics2D ray casts, their hits and the box colliders: no
// physics engine; a ray is tested against each active collider's axis-aligned bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The world-space box the collider covers.</summary>
        public virtual Bounds bounds
        {
            get
            {
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        /// <summary>Centred on the transform, size scaled by the transform's world scale.</summary>
        public override Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(
                    transform.position,
                    new Vector3(
                        m_Size.x * Mathf.Abs(scale.x),
                        m_Size.y * Mathf.Abs(scale.y),
                        m_Size.z * Mathf.Abs(scale.z)));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>The world-space box the collider covers; it has no depth.</summary>
        public virtual Bounds bounds
        {
            get
            {
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        /// <summary>Centred on the transform, size scaled by the transform's world scale.</summary>
        public override Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(
                    transform.position,
                    new Vector3(m_Size.x * Mathf.Abs(scale.x), m_Size.y * Mathf.Abs(scale.y), 0f));
            }
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;
        private Vector3 m_Point;
        private float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Distance = distance;
        }

        public Collider collider
        {
            get
            {
                return m_Collider;
            }
        }

        public Transform transform
        {
            get
            {
                return m_Collider != null ? m_Collider.transform : null;
            }
        }

        public Vector3 point
        {
            get
            {
                return m_Point;
            }
        }

        public float distance
        {
            get
            {
                return m_Distance;
            }
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D m_Collider;
        private Vector2 m_Point;
        private float m_Distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Distance = distance;
        }

        public Collider2D collider
        {
            get
            {
                return m_Collider;
            }
        }

        public Transform transform
        {
            get
            {
                return m_Collider != null ? m_Collider.transform : null;
            }
        }

        public Vector2 point
        {
            get
            {
                return m_Point;
            }
        }

        public float distance
        {
            get
            {
                return m_Distance;
            }
        }
    }

    public static class Physics
    {
        private const int AllLayers = ~0;

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity, AllLayers);
        }

        /// <summary>
        /// Every collider on an active object in the mask whose bounds the ray enters within
        /// maxDistance, nearest first. As in Unity, a collider the ray starts inside is not hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                var bounds = collider.bounds;
                if (IsInside(bounds, ray.origin))
                {
                    continue;
                }
                float distance;
                if (bounds.IntersectRay(ray, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit(collider, ray.origin + ray.direction * distance, distance));
                }
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        private static bool IsInside(Bounds bounds, Vector3 point)
        {
            var min = bounds.min;
            var max = bounds.max;
            return point.x > min.x && point.x < max.x
                && point.y > min.y && point.y < max.y
                && point.z > min.z && point.z < max.z;
        }
    }

    public static class Physics2D
    {
        private const int AllLayers = ~0;

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction, float.PositiveInfinity, AllLayers);
        }

        /// <summary>
        /// Every active and enabled 2D collider in the mask whose bounds (x and y) the ray meets
        /// within distance, nearest first. A collider holding the origin is hit there at distance
        /// 0, so a ray of zero direction finds the colliders under a point.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            var dir = direction.normalized;
            foreach (var collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.isActiveAndEnabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                var bounds = collider.bounds;
                float enter = 0f;
                float exit = float.PositiveInfinity;
                if (!Slab(origin.x, dir.x, bounds.min.x, bounds.max.x, ref enter, ref exit)
                    || !Slab(origin.y, dir.y, bounds.min.y, bounds.max.y, ref enter, ref exit))
                {
                    continue;
                }
                if (enter <= distance)
                {
                    hits.Add(new RaycastHit2D(collider, origin + dir * enter, enter));
                }
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        /// <summary>Narrows [enter, exit] to where the ray lies between lo and hi on one axis.</summary>
        private static bool Slab(float origin, float dir, float lo, float hi, ref float enter, ref float exit)
        {
            if (dir == 0f)
            {
                return origin >= lo && origin <= hi;
            }
            float t0 = (lo - origin) / dir;
            float t1 = (hi - origin) / dir;
            if (t0 > t1)
            {
                float swap = t0;
                t0 = t1;
                t1 = swap;
            }
            enter = Mathf.Max(enter, t0);
            exit = Mathf.Min(exit, t1);
            return enter <= exit;
        }
    }
}
