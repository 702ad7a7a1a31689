// Stand-in for the Unity engine: Random, a seeded generator behind Unity's ranges.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        /// <summary>A float in [0, 1].</summary>
        public static float value
        {
            get { return (float)(s_random.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>The maximum is exclusive; equal bounds give the minimum.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                return s_random.Next(minInclusive, maxExclusive);
            }
            return s_random.Next(maxExclusive + 1, minInclusive + 1);
        }
    }
}
