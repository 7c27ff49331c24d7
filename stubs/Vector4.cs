// Stand-in for UnityEngine.Vector4: a 4D vector (matrix rows and columns, colors).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float aX, float aY, float aZ, float aW)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = aW;
        }

        public static Vector4 operator *(Vector4 aA, float aD) { return new Vector4(aA.x * aD, aA.y * aD, aA.z * aD, aA.w * aD); }

        public static implicit operator Vector4(Vector3 aV) { return new Vector4(aV.x, aV.y, aV.z, 0f); }

        public override bool Equals(object aOther)
        {
            return aOther is Vector4 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z) && w.Equals(v.w);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
        }
    }
}
