/*
 * A rectangle placed in 3D by position, rotation and scale, whose four world corners are cached
 * and rebuilt only by the Size, Position, Rotation and Scale setters. Contains tests a 2D point
 * against those corners. RectangleIntersection combines edge crossings from Line.FindIntersection
 * with corner containment to decide overlap.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Isometric
{
    [Serializable]
    public class SpaceRect
    {
        /// <summary>
        /// Writing Width or Heigth directly does not rebuild the corners; Size does.
        /// </summary>
        public float Width = 1;
        public float Heigth = 1;

        [SerializeField]
        private Vector3 _Position = Vector3.zero;
        [SerializeField]
        private Quaternion _Rotation = Quaternion.identity;
        [SerializeField]
        private Vector3 _Scale = Vector3.one;
        [SerializeField]
        private Vector3[] _Points = new Vector3[4];

        public bool IsPlane = true;

        /// <summary>
        /// Sets Rotation last so its setter rebuilds the corners with the copied size, position and
        /// scale; IsPlane is not copied and stays true.
        /// </summary>
        public SpaceRect(SpaceRect rect)
        {
            Width = rect.Size.x;
            Heigth = rect.Size.y;
            _Position = rect.Position;
            _Scale = rect.Scale;
            Rotation = rect.Rotation;
        }

        /// <summary>
        /// The Position setter rebuilds the corners with identity rotation and unit scale.
        /// </summary>
        public SpaceRect(Vector2 size, Vector3 position)
        {
            Width = size.x;
            Heigth = size.y;
            Position = position;
        }

        public SpaceRect(Vector2 size, Vector3 position, Quaternion rotation)
        {
            Width = size.x;
            Heigth = size.y;
            _Position = position;
            Rotation = rotation;
        }

        public SpaceRect(Vector2 size, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Width = size.x;
            Heigth = size.y;
            _Position = position;
            _Scale = scale;
            Rotation = rotation;
        }

        public Vector2 Size
        {
            get { return new Vector2(Width, Heigth); }
            set
            {
                Width = value.x;
                Heigth = value.y;
                Transform("Size");
            }
        }

        private Vector2 HalfSize => Size / 2;

        public Vector3 Position
        {
            get { return _Position; }
            set { _Position = value; Transform("Pos"); }
        }

        public Quaternion Rotation
        {
            get { return _Rotation; }
            set { _Rotation = value; Transform("Rot"); }
        }

        public Vector3 Scale
        {
            get { return _Scale; }
            set { _Scale = value; Transform("Scale"); }
        }
        public Vector3[] Points => _Points;

        public Vector3 P0 => _Points[0];
        public Vector3 P1 => _Points[1];
        public Vector3 P2 => _Points[2];
        public Vector3 P3 => _Points[3];

        /// <summary>
        /// Lays out the corners counter-clockwise from bottom-left around the origin, rotates and
        /// scales them with a translation-free matrix, then adds Position. Example: size (2,1), no
        /// rotation, unit scale and position (5,3,0) give (4,2.5), (6,2.5), (6,3.5) and (4,3.5).
        /// </summary>
        void Transform(string message)
        {
            var matrix = Matrix4x4.TRS(Vector3.zero, _Rotation, _Scale);

            _Points = new Vector3[]
            {
            new Vector2(-HalfSize.x, -HalfSize.y),
            new Vector2(HalfSize.x, -HalfSize.y),
            new Vector2(HalfSize.x, HalfSize.y),
            new Vector2(-HalfSize.x, HalfSize.y),
        };

            for (int i = 0; i < _Points.Length; i++)
            {
                _Points[i] = matrix.MultiplyPoint3x4(_Points[i]) + Position;
                if (IsPlane)
                {
                    // Flattens the depth that a tilt adds, leaving the rectangle's outline on the
                    // XY plane.
                    _Points[i].z = 0;
                }
            }
        }

        public bool Contains(Vector2 point)
        {
            float minX = Points[0].x;
            float maxX = Points[0].x;
            float minY = Points[0].y;
            float maxY = Points[0].y;
            for (int i = 1; i < Points.Length; i++)
            {
                Vector3 q = Points[i];
                minX = Mathf.Min(q.x, minX);
                maxX = Mathf.Max(q.x, maxX);
                minY = Mathf.Min(q.y, minY);
                maxY = Mathf.Max(q.y, maxY);
            }


            // Bounding-box rejection on x and y; the box is inclusive, so points on its edge go on
            // to the exact test.
            if (point.x < minX || point.x > maxX || point.y < minY || point.y > maxY)
            {
                return false;
            }

            bool inside = false;
            // Even-odd crossing test: j trails i around the corners, and each edge that straddles
            // the point's y to the right of it flips inside.
            for (int i = 0, j = Points.Length - 1; i < Points.Length; j = i++)
            {
                // The first condition ensures the two y values differ, and && skips the division
                // otherwise.
                if ((Points[i].y > point.y) != (Points[j].y > point.y) &&
                     point.x < (Points[j].x - Points[i].x) * (point.y - Points[i].y) / (Points[j].y - Points[i].y) + Points[i].x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>
        /// True when any edge of r0 crosses an edge of r1 or a corner of one lies inside the other,
        /// which catches full containment without crossings. The intersections array receives only
        /// the crossing points.
        /// </summary>
        public static bool RectangleIntersection(out Vector2[] intersections, SpaceRect r0, SpaceRect r1)
        {
            intersections = new Vector2[0];
            var lines0 = new List<Line>();
            var lines1 = new List<Line>();
            var points = new List<Vector2>();
            // Edges 0-1, 1-2 and 2-3 here, with the closing edge 3-0 below; corners convert to
            // Vector2, dropping z.
            for (int i = 1; i < 4; i++)
            {
                lines0.Add(new Line(r0.Points[i - 1], r0.Points[i]));
                lines1.Add(new Line(r1.Points[i - 1], r1.Points[i]));
            }
            lines0.Add(new Line(r0.P3, r0.P0));
            lines1.Add(new Line(r1.P3, r1.P0));

            var intersection = Vector2.zero;

            foreach (var line0 in lines0)
            {
                foreach (var line1 in lines1)
                {
                    // All 16 edge pairs; crossings exactly at an endpoint are rejected by
                    // FindIntersection and left to the containment check.
                    if (Line.FindIntersection(out intersection, line0, line1))
                    {
                        Debug.Log(intersection);
                        points.Add(intersection);
                    }
                }
            }

            bool isInside = false;
            for (int i = 0; i < 4; i++)
            {
                if (r0.Contains(r1.Points[i]))
                {
                    isInside = true;
                }

                if (r1.Contains(r0.Points[i]))
                {
                    isInside = true;
                }

                if (isInside)
                    break;
            }

            intersections = points.ToArray();
            return points.Count > 0 | isInside;
        }

        /// <summary>
        /// A unit square that Quaternion.Euler turns 45 degrees about z, then 60 degrees about x.
        /// Once flattened, its corners sit at (0, ±0.354) and (±0.707, 0), a diamond twice as wide
        /// as it is tall.
        /// </summary>
        public static SpaceRect Isometric2X1
        {
            get
            {
                return new SpaceRect(Vector2.one, Vector3.zero, Quaternion.Euler(60, 0, 45));
            }
        }

        public override string ToString()
        {
            return string.Format("[SpaceRect: Size={0}, Position={1}, Rotation={2}, Scale={3}]", Size, Position, Rotation, Scale);
        }
    }
}
