// Stand-in for UnityEngine.Matrix4x4: a 4x4 float matrix acting on column vectors; fields stored column by column.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                m.m00 = 1f;
                m.m11 = 1f;
                m.m22 = 1f;
                m.m33 = 1f;
                return m;
            }
        }

        // The sixteen fields lie in memory in column order, so [row, col] is element row + col * 4.
        public float this[int aRow, int aColumn]
        {
            // No range check here; Unity's indexer throws IndexOutOfRangeException for an index
            // outside 0..3.
            get { return Unsafe.Add(ref m00, aRow + aColumn * 4); }
            set { Unsafe.Add(ref m00, aRow + aColumn * 4) = value; }
        }

        public Vector4 GetRow(int aRow)
        {
            return new Vector4(this[aRow, 0], this[aRow, 1], this[aRow, 2], this[aRow, 3]);
        }

        public void SetRow(int aRow, Vector4 aValue)
        {
            this[aRow, 0] = aValue.x;
            this[aRow, 1] = aValue.y;
            this[aRow, 2] = aValue.z;
            this[aRow, 3] = aValue.w;
        }

        public Vector4 GetColumn(int aColumn)
        {
            return new Vector4(this[0, aColumn], this[1, aColumn], this[2, aColumn], this[3, aColumn]);
        }

        public void SetColumn(int aColumn, Vector4 aValue)
        {
            this[0, aColumn] = aValue.x;
            this[1, aColumn] = aValue.y;
            this[2, aColumn] = aValue.z;
            this[3, aColumn] = aValue.w;
        }

        public Matrix4x4 inverse
        {
            get
            {
                System.Numerics.Matrix4x4 n = new System.Numerics.Matrix4x4(
                    m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
                if (!System.Numerics.Matrix4x4.Invert(n, out System.Numerics.Matrix4x4 inv))
                {
                    return zero;
                }
                Matrix4x4 result = new Matrix4x4();
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        result[r, c] = inv[r, c];
                    }
                }
                return result;
            }
        }

        public static Matrix4x4 Scale(Vector3 aScale)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = aScale.x;
            m.m11 = aScale.y;
            m.m22 = aScale.z;
            m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 Rotate(Quaternion aQ)
        {
            Matrix4x4 m = identity;
            m.SetColumn(0, aQ * Vector3.right);
            m.SetColumn(1, aQ * Vector3.up);
            m.SetColumn(2, aQ * Vector3.forward);
            return m;
        }

        public static Matrix4x4 TRS(Vector3 aPosition, Quaternion aRotation, Vector3 aScale)
        {
            Matrix4x4 m = Rotate(aRotation);
            m.SetColumn(0, m.GetColumn(0) * aScale.x);
            m.SetColumn(1, m.GetColumn(1) * aScale.y);
            m.SetColumn(2, m.GetColumn(2) * aScale.z);
            m.SetColumn(3, new Vector4(aPosition.x, aPosition.y, aPosition.z, 1f));
            return m;
        }

        // OpenGL-style projection: view space looks down -z, depth maps to -1..1.
        public static Matrix4x4 Perspective(float aFov, float aAspect, float aNear, float aFar)
        {
            float f = 1f / MathF.Tan(aFov * Mathf.Deg2Rad * 0.5f);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = f / aAspect;
            m.m11 = f;
            m.m22 = (aFar + aNear) / (aNear - aFar);
            m.m23 = 2f * aFar * aNear / (aNear - aFar);
            m.m32 = -1f;
            return m;
        }

        public static Matrix4x4 operator *(Matrix4x4 aA, Matrix4x4 aB)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    m[r, c] = aA[r, 0] * aB[0, c] + aA[r, 1] * aB[1, c] + aA[r, 2] * aB[2, c] + aA[r, 3] * aB[3, c];
                }
            }
            return m;
        }
    }
}
