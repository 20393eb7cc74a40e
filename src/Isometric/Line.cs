/*
 * A segment between two points with a segment-intersection test. FindIntersection builds the
 * implicit line equation of each segment and checks that each segment's endpoints lie on opposite
 * sides of the other's line. Only then does it interpolate the crossing point along the first
 * segment.
 */
using UnityEngine;

namespace Isometric
{
    public struct Line
    {
        public Vector2 Point0;
        public Vector2 Point1;

        public Vector2 Direction => Point1 - Point0;
        public Vector2 Center => (Point0 + Point1) / 2;

        public Line(Vector2 p0, Vector2 p1)
        {
            Point0 = p0;
            Point1 = p1;
        }

        public static bool FindIntersection(out Vector2 intersection, Line l0, Line l1)
        {
            Vector2 a = l0.Point0;
            Vector2 b = l0.Point1;
            Vector2 c = l1.Point0;
            Vector2 d = l1.Point1;

            // Находим уравнения для обеих прямых
            Vector2 ab = b - a;
            Vector2 cd = d - c;

            // The line through a with direction ab, written as A*x + B*y + C = 0 using the normal
            // (-ab.y, ab.x); C is chosen so that a satisfies the equation.
            float abA = -ab.y;
            float abB = ab.x;
            float abC = -(abA * a.x + abB * a.y);

            float cdA = -cd.y;
            float cdB = cd.x;
            float cdC = -(cdA * c.x + cdB * c.y);

            // Signed values of a and b in cd's equation, whose signs tell which side of cd each
            // endpoint lies on; cab_a and cab_b do the same for c and d against ab.
            float ccd_c = cdA * a.x + cdB * a.y + cdC;
            float ccd_d = cdA * b.x + cdB * b.y + cdC;

            float cab_a = abA * c.x + abB * c.y + abC;
            float cab_b = abA * d.x + abB * d.y + abC;

            // Stays zero on false. The >= 0 test also rejects touching endpoints and parallel or
            // collinear segments, and on success it guarantees ccd_c - ccd_d is nonzero.
            intersection = Vector2.zero;
            // Если пары точек лежат с одной стороны,
            // то пересечения нет
            if (ccd_c * ccd_d >= 0 || cab_a * cab_b >= 0)
            {
                return false;
            }

            // Согласно формуле из википедии
            float f = ccd_c / (ccd_c - ccd_d);
            // Fraction along ab where the signed value reaches zero. Example: a=(0,0), b=(2,0),
            // c=(1,-1), d=(1,1) give ccd_c=2 and ccd_d=-2, so f=0.5 and the intersection is (1,0).
            intersection = a + f * ab;

            return true;
        }

        /// <summary>
        /// Checks only that the point lies in the axis-aligned box spanned by the endpoints, in
        /// either order; it does not check that the point is on the line.
        /// </summary>
        private static bool IsInsideLine(Line line, Vector2 point)
        {
            return (point.x >= line.Point0.x && point.x <= line.Point1.x ||
                    point.x >= line.Point1.x && point.x <= line.Point0.x)
                   && (point.y >= line.Point0.y && point.y <= line.Point1.y ||
                       point.y >= line.Point1.y && point.y <= line.Point0.y);
        }
    }
}
