/*
 * A fixed-size axis-aligned rectangle centred on a point, exposing the midpoints of its four edges
 * as the corners of the inscribed diamond. Containment is tested against the whole rectangle, not
 * the diamond.
 */
using UnityEngine;
using System;

namespace Isometric
{
    [Serializable]
    public struct IsoRect
    {
        public Vector2 Center;

        private Rect m_IsoArea;

        public IsoRect(Vector2 center)
        {
            Center = center;
            // Computed only here, so changing Center later does not move the area, and a default
            // struct keeps an all-zero area. Example: center (0,0) gives a 2.56 by 1.28 box from
            // (-1.28,-0.64) to (1.28,0.64).
            m_IsoArea = new Rect(Center.x - 1.28f, Center.y - 0.64f, 2.56f, 1.28f);
        }

        public Rect IsoArea => m_IsoArea;

        public Vector2 P_Up => new Vector2(m_IsoArea.center.x, m_IsoArea.yMax);
        public Vector2 P_Bottom => new Vector2(m_IsoArea.center.x, m_IsoArea.yMin);
        public Vector2 P_Right => new Vector2(m_IsoArea.xMax, m_IsoArea.center.y);
        public Vector2 P_Left => new Vector2(m_IsoArea.xMin, m_IsoArea.center.y);

        public bool Contains(float x, float y) => IsoArea.Contains(new Vector2(x, y));
        public bool Contains(Vector2 point) => Contains(point.x, point.y);
    }
}
