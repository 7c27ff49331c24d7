// Stand-in for UnityEngine.Mathf: float math helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float aF) { return MathF.Abs(aF); }
        public static int Abs(int aValue) { return Math.Abs(aValue); }
        public static float Min(float aA, float aB) { return aA < aB ? aA : aB; }
        public static int Min(int aA, int aB) { return aA < aB ? aA : aB; }
        public static float Max(float aA, float aB) { return aA > aB ? aA : aB; }
        public static int Max(int aA, int aB) { return aA > aB ? aA : aB; }

        public static float Min(params float[] aValues)
        {
            float m = aValues.Length > 0 ? aValues[0] : 0f;
            foreach (float v in aValues) m = v < m ? v : m;
            return m;
        }

        public static int Min(params int[] aValues)
        {
            int m = aValues.Length > 0 ? aValues[0] : 0;
            foreach (int v in aValues) m = v < m ? v : m;
            return m;
        }

        public static float Max(params float[] aValues)
        {
            float m = aValues.Length > 0 ? aValues[0] : 0f;
            foreach (float v in aValues) m = v > m ? v : m;
            return m;
        }

        public static int Max(params int[] aValues)
        {
            int m = aValues.Length > 0 ? aValues[0] : 0;
            foreach (int v in aValues) m = v > m ? v : m;
            return m;
        }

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
        public static float LerpUnclamped(float aA, float aB, float aT) { return aA + (aB - aA) * aT; }

        public static float InverseLerp(float aA, float aB, float aValue)
        {
            return aA != aB ? Clamp01((aValue - aA) / (aB - aA)) : 0f;
        }

        public static float Repeat(float aT, float aLength)
        {
            return Clamp(aT - MathF.Floor(aT / aLength) * aLength, 0f, aLength);
        }

        public static float PingPong(float aT, float aLength)
        {
            aT = Repeat(aT, aLength * 2f);
            return aLength - MathF.Abs(aT - aLength);
        }

        public static float Sign(float aF) { return aF >= 0f ? 1f : -1f; }
        public static float Sqrt(float aF) { return MathF.Sqrt(aF); }
        public static float Pow(float aF, float aP) { return MathF.Pow(aF, aP); }
        public static float Sin(float aF) { return MathF.Sin(aF); }
        public static float Cos(float aF) { return MathF.Cos(aF); }
        public static float Tan(float aF) { return MathF.Tan(aF); }
        public static float Atan2(float aY, float aX) { return MathF.Atan2(aY, aX); }
        public static float Floor(float aF) { return MathF.Floor(aF); }
        public static int FloorToInt(float aF) { return (int)MathF.Floor(aF); }
        public static float Ceil(float aF) { return MathF.Ceiling(aF); }
        public static int CeilToInt(float aF) { return (int)MathF.Ceiling(aF); }

        // Halves round to the even neighbour, as in Unity.
        public static float Round(float aF) { return MathF.Round(aF); }
        public static int RoundToInt(float aF) { return (int)MathF.Round(aF); }

        public static bool Approximately(float aA, float aB)
        {
            return MathF.Abs(aB - aA) < MathF.Max(1e-6f * MathF.Max(MathF.Abs(aA), MathF.Abs(aB)), Epsilon * 8f);
        }

        public static float SmoothStep(float aFrom, float aTo, float aT)
        {
            aT = Clamp01(aT);
            aT = -2f * aT * aT * aT + 3f * aT * aT;
            return aTo * aT + aFrom * (1f - aT);
        }

        public static float MoveTowards(float aCurrent, float aTarget, float aMaxDelta)
        {
            if (MathF.Abs(aTarget - aCurrent) <= aMaxDelta)
            {
                return aTarget;
            }
            return aCurrent + Sign(aTarget - aCurrent) * aMaxDelta;
        }
    }
}
