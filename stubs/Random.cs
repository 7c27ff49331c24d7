// Stand-in for UnityEngine.Random: a seedable random source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        public static void InitState(int aSeed)
        {
            _rng = new System.Random(aSeed);
        }

        // The upper bound is excluded.
        public static int Range(int aMin, int aMax)
        {
            return aMax > aMin ? _rng.Next(aMin, aMax) : aMin;
        }

        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int aMin, int aMax) { return Range(aMin, aMax); }
    }
}
