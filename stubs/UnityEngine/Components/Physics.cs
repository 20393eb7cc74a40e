// Stand-in for Unity's Physics and Physics2D ray casts, their hits and the box colliders: no
// physics engine; a ray is tested against each active collider's axis-aligned bounds.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The world-space box the collider covers.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>Centred on the transform, size scaled by the transform's world scale.</summary>
        public override Bounds bounds => new Bounds(transform.position, Physics.Scaled(m_Size, transform.lossyScale));
    }

    public class Collider2D : Behaviour
    {
        /// <summary>The world-space box the collider covers; it has no depth.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        public override Bounds bounds => new Bounds(transform.position, Physics.Scaled(new Vector3(m_Size.x, m_Size.y, 0f), transform.lossyScale));
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static Vector3 Scaled(Vector3 size, Vector3 scale) =>
            new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), size.z * Mathf.Abs(scale.z));

        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, ~0);

        /// <summary>
        /// Every collider on an active object in the mask whose bounds the ray enters within
        /// maxDistance, nearest first. As in Unity, a collider the ray starts inside is not hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return Object.FindObjectsOfType<Collider>()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && !IsInside(c.bounds, ray.origin))
                .Select(c => c.bounds.IntersectRay(ray, out var d) && d <= maxDistance
                    ? new RaycastHit { collider = c, point = ray.origin + ray.direction * d, distance = d }
                    : default)
                .Where(hit => hit.collider != null)
                .OrderBy(hit => hit.distance).ToArray();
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
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction, float.PositiveInfinity, ~0);

        /// <summary>
        /// Every active and enabled 2D collider in the mask whose bounds (x and y) the ray meets
        /// within distance, nearest first. A collider holding the origin is hit there at distance
        /// 0, so a ray of zero direction finds the colliders under a point.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c =>
                {
                    var ray = new Ray(new Vector3(origin.x, origin.y, c.bounds.center.z), direction);
                    return c.bounds.IntersectRay(ray, out var d) && d <= distance
                        ? new RaycastHit2D { collider = c, point = (Vector2)(ray.origin + ray.direction * d), distance = d }
                        : default;
                })
                .Where(hit => hit.collider != null)
                .OrderBy(hit => hit.distance).ToArray();
        }
    }
}
