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

        public static Vector2 operator -(Vector2 aA, Vector2 aB) { return new Vector2(aA.x - aB.x, aA.y - aB.y); }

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
