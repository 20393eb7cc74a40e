// Stand-in for Unity's Rect: an axis-aligned 2D rectangle given by its minimum corner (x, y) and
// its width and height, with the edges, center, size and point test the game's scripts use.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin => Mathf.Min(x, x + width);
        public float xMax => Mathf.Max(x, x + width);
        public float yMin => Mathf.Min(y, y + height);
        public float yMax => Mathf.Max(y, y + height);

        public Vector2 min => new Vector2(xMin, yMin);

        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

        public Vector2 size => new Vector2(width, height);

        /// <summary>True when the point lies inside; the max edges are excluded, as in Unity.</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }
}
