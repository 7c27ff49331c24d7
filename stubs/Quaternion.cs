// Stand-in for UnityEngine.Quaternion: rotations; Euler angles in degrees, applied Z, then X, then Y.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float aX, float aY, float aZ, float aW)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = aW;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Vector3 eulerAngles
        {
            get
            {
                // Entries of the rotation matrix R = Ry * Rx * Rz solved back for the three angles.
                float m12 = 2f * (y * z - w * x);
                float m10 = 2f * (x * y + w * z);
                float m11 = 1f - 2f * (x * x + z * z);
                float cosX = MathF.Sqrt(m10 * m10 + m11 * m11);
                float angleX = MathF.Atan2(-m12, cosX);
                float angleY;
                float angleZ;
                if (cosX > 5e-4f)
                {
                    angleY = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                    angleZ = MathF.Atan2(m10, m11);
                }
                else
                {
                    angleY = MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                    angleZ = 0f;
                }
                return new Vector3(To360(angleX), To360(angleY), To360(angleZ));
            }
        }

        private static float To360(float aRadians)
        {
            float deg = aRadians * Mathf.Rad2Deg;
            if (deg <= 0f)
            {
                deg += 360f;
            }
            return deg >= 360f ? deg - 360f : deg;
        }

        public static Quaternion AngleAxis(float aAngle, Vector3 aAxis)
        {
            Vector3 axis = aAxis.normalized;
            float half = aAngle * Mathf.Deg2Rad * 0.5f;
            float sin = MathF.Sin(half);
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
        }

        public static Quaternion Euler(float aX, float aY, float aZ)
        {
            return AngleAxis(aY, Vector3.up) * AngleAxis(aX, Vector3.right) * AngleAxis(aZ, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 aEuler)
        {
            return Euler(aEuler.x, aEuler.y, aEuler.z);
        }

        public static Quaternion Inverse(Quaternion aQ)
        {
            return new Quaternion(-aQ.x, -aQ.y, -aQ.z, aQ.w);
        }

        public static float Dot(Quaternion aA, Quaternion aB)
        {
            return aA.x * aB.x + aA.y * aB.y + aA.z * aB.z + aA.w * aB.w;
        }

        public static Quaternion Lerp(Quaternion aA, Quaternion aB, float aT)
        {
            aT = Mathf.Clamp01(aT);
            float sign = Dot(aA, aB) < 0f ? -1f : 1f;
            float t = aT * sign;
            return Normalize(new Quaternion(aA.x * (1f - aT) + aB.x * t, aA.y * (1f - aT) + aB.y * t,
                aA.z * (1f - aT) + aB.z * t, aA.w * (1f - aT) + aB.w * t));
        }

        private static Quaternion Normalize(Quaternion aQ)
        {
            float mag = MathF.Sqrt(Dot(aQ, aQ));
            if (mag < 1e-6f)
            {
                return identity;
            }
            return new Quaternion(aQ.x / mag, aQ.y / mag, aQ.z / mag, aQ.w / mag);
        }

        public static Quaternion operator *(Quaternion aA, Quaternion aB)
        {
            return new Quaternion(
                aA.w * aB.x + aA.x * aB.w + aA.y * aB.z - aA.z * aB.y,
                aA.w * aB.y - aA.x * aB.z + aA.y * aB.w + aA.z * aB.x,
                aA.w * aB.z + aA.x * aB.y - aA.y * aB.x + aA.z * aB.w,
                aA.w * aB.w - aA.x * aB.x - aA.y * aB.y - aA.z * aB.z);
        }

        public static Vector3 operator *(Quaternion aQ, Vector3 aV)
        {
            Vector3 axis = new Vector3(aQ.x, aQ.y, aQ.z);
            Vector3 t = Vector3.Cross(axis, aV) * 2f;
            return aV + t * aQ.w + Vector3.Cross(axis, t);
        }

        /// <summary>
        /// This is an exact comparison, as in Unity's Equals. Unity also has an == operator that
        /// compares by dot product within a tolerance, which this stub lacks.
        /// </summary>
        public override bool Equals(object aOther)
        {
            return aOther is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
