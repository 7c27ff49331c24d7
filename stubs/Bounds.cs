// Stand-in for UnityEngine.Bounds: an axis-aligned box given by its center and half size.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        private Vector3 _center;
        private Vector3 _extents;

        public Bounds(Vector3 aCenter, Vector3 aSize)
        {
            _center = aCenter;
            _extents = aSize * 0.5f;
        }

        /// <summary>
        /// center, size, min and max only have getters in this stub, while Unity's Bounds also lets
        /// each of them be set.
        /// </summary>
        public Vector3 center
        {
            get { return _center; }
        }

        public Vector3 size
        {
            get { return _extents * 2f; }
        }

        public Vector3 min
        {
            get { return _center - _extents; }
        }

        public Vector3 max
        {
            get { return _center + _extents; }
        }

        // Slab test. The distance is to the entry point along the ray: negative when the origin is inside.
        public bool IntersectRay(Ray aRay, out float aDistance)
        {
            Vector3 origin = aRay.origin;
            Vector3 dir = aRay.direction;
            Vector3 lo = min;
            Vector3 hi = max;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                    {
                        aDistance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i];
                float t2 = (hi[i] - origin[i]) / dir[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            if (far < near || far < 0f)
            {
                aDistance = 0f;
                return false;
            }
            aDistance = near;
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", _center, _extents);
        }
    }
}
