// Stand-in for UnityEngine's Random (engine not available here): seedable with InitState, backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // In [0, 1], both ends included, as Unity's.
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        // Max inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Max exclusive; when max < min the result lies in (max, min], as Unity's.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return minInclusive + (int)(generator.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return minInclusive - (int)(generator.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
