// Stand-in for UnityEngine.Mathf: float math helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float aF) { return MathF.Abs(aF); }

        public static float Clamp(float aValue, float aMin, float aMax)
        {
            return aValue < aMin ? aMin : aValue > aMax ? aMax : aValue;
        }

        public static int Clamp(int aValue, int aMin, int aMax)
        {
            return aValue < aMin ? aMin : aValue > aMax ? aMax : aValue;
        }

        public static float Clamp01(float aValue) { return Clamp(aValue, 0f, 1f); }

        public static float Lerp(float aA, float aB, float aT) { return aA + (aB - aA) * Clamp01(aT); }

        public static float Repeat(float aT, float aLength)
        {
            return Clamp(aT - MathF.Floor(aT / aLength) * aLength, 0f, aLength);
        }

        public static float Sign(float aF) { return aF >= 0f ? 1f : -1f; }
        public static float Pow(float aF, float aP) { return MathF.Pow(aF, aP); }
        public static float Sin(float aF) { return MathF.Sin(aF); }
        public static float Tan(float aF) { return MathF.Tan(aF); }
        public static int FloorToInt(float aF) { return (int)MathF.Floor(aF); }
    }
}
