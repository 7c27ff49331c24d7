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

        public static float value { get { return (float)_rng.NextDouble(); } }

        // The upper bound is excluded.
        public static int Range(int aMin, int aMax)
        {
            return aMax > aMin ? _rng.Next(aMin, aMax) : aMin;
        }

        public static float Range(float aMin, float aMax)
        {
            return aMin + (aMax - aMin) * value;
        }

        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int aMin, int aMax) { return Range(aMin, aMax); }

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float aMin, float aMax) { return Range(aMin, aMax); }
    }
}
