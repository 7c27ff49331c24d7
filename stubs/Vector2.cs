// Stand-in for UnityEngine.Vector2: a 2D vector (screen points, touch positions, UI spacing).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float aX, float aY)
        {
            x = aX;
            y = aY;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }

        public Vector2 normalized
        {
            get
            {
                float mag = magnitude;
                return mag > 1e-5f ? this / mag : zero;
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public static float Dot(Vector2 aA, Vector2 aB)
        {
            return aA.x * aB.x + aA.y * aB.y;
        }

        public static float Distance(Vector2 aA, Vector2 aB)
        {
            return (aA - aB).magnitude;
        }

        public static Vector2 Lerp(Vector2 aA, Vector2 aB, float aT)
        {
            aT = Mathf.Clamp01(aT);
            return new Vector2(aA.x + (aB.x - aA.x) * aT, aA.y + (aB.y - aA.y) * aT);
        }

        public static Vector2 operator +(Vector2 aA, Vector2 aB) { return new Vector2(aA.x + aB.x, aA.y + aB.y); }
        public static Vector2 operator -(Vector2 aA, Vector2 aB) { return new Vector2(aA.x - aB.x, aA.y - aB.y); }
        public static Vector2 operator -(Vector2 aA) { return new Vector2(-aA.x, -aA.y); }
        public static Vector2 operator *(Vector2 aA, float aD) { return new Vector2(aA.x * aD, aA.y * aD); }
        public static Vector2 operator *(float aD, Vector2 aA) { return new Vector2(aA.x * aD, aA.y * aD); }
        public static Vector2 operator /(Vector2 aA, float aD) { return new Vector2(aA.x / aD, aA.y / aD); }
        public static bool operator ==(Vector2 aA, Vector2 aB) { return (aA - aB).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 aA, Vector2 aB) { return !(aA == aB); }

        public static implicit operator Vector2(Vector3 aV) { return new Vector2(aV.x, aV.y); }
        public static implicit operator Vector3(Vector2 aV) { return new Vector3(aV.x, aV.y, 0f); }

        public override bool Equals(object aOther)
        {
            return aOther is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", Vector3.Tidy(x), Vector3.Tidy(y));
        }
    }
}
