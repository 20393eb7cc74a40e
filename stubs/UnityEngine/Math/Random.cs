// Stand-in for Unity's Random: a process-wide generator seeded at start-up, with the calls the
// game's scripts use (int Range excludes max, value is in [0, 1]).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Generator = new System.Random();

        /// <summary>An int from minInclusive up to but not including maxExclusive; min when max &lt;= min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return s_Generator.Next(minInclusive, maxExclusive);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(s_Generator.Next(0, 16777217) / 16777216.0);
    }
}
