/*
 * Vector helpers: midpoints of two points, a serializable x/y/z struct that converts implicitly to
 * and from Vector3, and a distance-based nearness test.
 */
using System;
using UnityEngine;

namespace Isometric.Extentions
{
    /// <summary>
    /// Стуктура вычисления средней точки
    /// </summary>
    public static class Vectors
    {
        public static Vector3 Middle(Vector3 v0, Vector3 v1)
        {
            // Componentwise average; for example, (0,0,0) and (2,4,6) give (1,2,3).
            return (v0 + v1) / 2;
        }
        
        public static Vector2 Middle(Vector2 v0, Vector2 v1)
        {
            return (v0 + v1) / 2;
        }

        /// <summary>
        /// Holds the three components as plain public floats. The implicit operators below let it
        /// be assigned to and from Vector3 without casts.
        /// </summary>
        [Serializable]
        public struct SerializableVector3
        {
            /// <summary>
            /// x component of the vector.
            /// </summary>
            public float x;

            /// <summary>
            /// y component of the vector.
            /// </summary>
            public float y;

            /// <summary>
            /// z component of the vector.
            /// </summary>
            public float z;

            /// <summary>
            /// Constructor, simply sets the values.
            /// </summary>

            public SerializableVector3(float rX, float rY, float rZ)
            {
                x = rX;
                y = rY;
                z = rZ;
            }

            public override string ToString()
            {
                // Prints, for example, [1, 2, 3], using the current culture's number format.
                return String.Format("[{0}, {1}, {2}]", x, y, z);
            }

            public static implicit operator Vector3(SerializableVector3 rValue)
            {
                return new Vector3(rValue.x, rValue.y, rValue.z);
            }

            public static implicit operator SerializableVector3(Vector3 rValue)
            {
                return new SerializableVector3(rValue.x, rValue.y, rValue.z);
            }
        }

        /// <summary>
        /// Two vectors count as near when the distance between them is at most epsilon.
        /// </summary>
        public static bool IsNear(this Vector3 val0, Vector3 val1, float? epsilon = null)
        {
            var dist = Math.Abs((val1 - val0).magnitude);
            // Without an epsilon, the tolerance is Mathf.Epsilon, so in practice only equal
            // vectors count as near.
            if (epsilon == null) epsilon = Mathf.Epsilon;
            return dist <= epsilon;
        }
    }
}
