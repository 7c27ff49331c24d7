// Stand-in for UnityEngine.Vector3: a 3D vector (left-handed, y up, z forward).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float this[int aIndex]
        {
            // Any index other than 0 or 1 reads z, and the setter writes z; Unity throws
            // IndexOutOfRangeException for indices outside 0 to 2.
            get { return aIndex == 0 ? x : aIndex == 1 ? y : z; }
            set
            {
                if (aIndex == 0) x = value;
                else if (aIndex == 1) y = value;
                else z = value;
            }
        }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { return Normalize(this); } }

        public static Vector3 Normalize(Vector3 aValue)
        {
            float mag = aValue.magnitude;
            return mag > 1e-5f ? aValue / mag : zero;
        }

        public static float Dot(Vector3 aA, Vector3 aB)
        {
            return aA.x * aB.x + aA.y * aB.y + aA.z * aB.z;
        }

        public static Vector3 Cross(Vector3 aA, Vector3 aB)
        {
            return new Vector3(aA.y * aB.z - aA.z * aB.y, aA.z * aB.x - aA.x * aB.z, aA.x * aB.y - aA.y * aB.x);
        }

        public static Vector3 Scale(Vector3 aA, Vector3 aB)
        {
            return new Vector3(aA.x * aB.x, aA.y * aB.y, aA.z * aB.z);
        }

        public static Vector3 Lerp(Vector3 aA, Vector3 aB, float aT)
        {
            return LerpUnclamped(aA, aB, Mathf.Clamp01(aT));
        }

        public static Vector3 LerpUnclamped(Vector3 aA, Vector3 aB, float aT)
        {
            return new Vector3(aA.x + (aB.x - aA.x) * aT, aA.y + (aB.y - aA.y) * aT, aA.z + (aB.z - aA.z) * aT);
        }

        // Turns the direction along the arc between the two and lerps the length.
        public static Vector3 Slerp(Vector3 aA, Vector3 aB, float aT)
        {
            aT = Mathf.Clamp01(aT);
            float magA = aA.magnitude;
            float magB = aB.magnitude;
            if (magA < 1e-5f || magB < 1e-5f)
            {
                return LerpUnclamped(aA, aB, aT);
            }
            Vector3 dirA = aA / magA;
            Vector3 dirB = aB / magB;
            float angle = MathF.Acos(Mathf.Clamp(Dot(dirA, dirB), -1f, 1f));
            float sin = MathF.Sin(angle);
            if (sin < 1e-5f)
            {
                return LerpUnclamped(aA, aB, aT);
            }
            Vector3 dir = dirA * (MathF.Sin((1f - aT) * angle) / sin) + dirB * (MathF.Sin(aT * angle) / sin);
            return dir * (magA + (magB - magA) * aT);
        }

        public static Vector3 operator +(Vector3 aA, Vector3 aB) { return new Vector3(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z); }
        public static Vector3 operator -(Vector3 aA, Vector3 aB) { return new Vector3(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z); }
        public static Vector3 operator -(Vector3 aA) { return new Vector3(-aA.x, -aA.y, -aA.z); }
        public static Vector3 operator *(Vector3 aA, float aD) { return new Vector3(aA.x * aD, aA.y * aD, aA.z * aD); }
        public static Vector3 operator /(Vector3 aA, float aD) { return new Vector3(aA.x / aD, aA.y / aD, aA.z / aD); }

        public override bool Equals(object aOther)
        {
            return aOther is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", Tidy(x), Tidy(y), Tidy(z));
        }

        // Rounds to the two shown decimals first, so values that round to zero print "0.00", not "-0.00".
        internal static float Tidy(float aF)
        {
            return MathF.Round(aF, 2, MidpointRounding.AwayFromZero) + 0f;
        }
    }
}
