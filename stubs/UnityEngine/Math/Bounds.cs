// Stand-in for Unity's Bounds: an axis-aligned box given by center and extents (half size), with
// the members the game's scripts use and the ray test the stand-in's raycasts use.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 extents
        {
            get { return m_Extents; }
            set { m_Extents = value; }
        }

        public Vector3 size
        {
            get { return m_Extents * 2f; }
            set { m_Extents = value * 0.5f; }
        }

        public Vector3 min => m_Center - m_Extents;

        public Vector3 max => m_Center + m_Extents;

        /// <summary>The point of the box nearest to the given point (the point itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return new Vector3(
                Mathf.Clamp(point.x, lo.x, hi.x),
                Mathf.Clamp(point.y, lo.y, hi.y),
                Mathf.Clamp(point.z, lo.z, hi.z));
        }

        /// <summary>
        /// Slab test: true when the ray meets the box; distance is how far along the ray it enters
        /// (0 when the ray starts inside).
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            distance = 0f;
            if (!Slab(ray.origin.x, ray.direction.x, lo.x, hi.x, ref tMin, ref tMax)
                || !Slab(ray.origin.y, ray.direction.y, lo.y, hi.y, ref tMin, ref tMax)
                || !Slab(ray.origin.z, ray.direction.z, lo.z, hi.z, ref tMin, ref tMax))
            {
                return false;
            }
            if (tMax < 0f)
            {
                return false;
            }
            distance = tMin > 0f ? tMin : 0f;
            return true;
        }

        private static bool Slab(float origin, float dir, float lo, float hi, ref float tMin, ref float tMax)
        {
            if (System.Math.Abs(dir) < 1e-12f)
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
            tMin = Mathf.Max(tMin, t0);
            tMax = Mathf.Min(tMax, t1);
            return tMin <= tMax;
        }
    }
}
