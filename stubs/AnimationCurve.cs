// Stand-in for UnityEngine.AnimationCurve and Keyframe: a curve through keys, Hermite between them.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Keyframe, this one has no weights or weighted mode, so every segment here
    /// uses unweighted tangents.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float aTime, float aValue) : this(aTime, aValue, 0f, 0f)
        {
        }

        public Keyframe(float aTime, float aValue, float aInTangent, float aOutTangent)
        {
            time = aTime;
            value = aValue;
            inTangent = aInTangent;
            outTangent = aOutTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        // [SerializeField] so that Instantiate's copy of a component keeps its curves.
        [SerializeField]
        private Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] aKeys)
        {
            keys = aKeys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
            set
            {
                _keys = (Keyframe[])value.Clone();
                Array.Sort(_keys, (aA, aB) => aA.time.CompareTo(aB.time));
            }
        }

        public float Evaluate(float aTime)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            // Outside the keys the end values are held, as with Unity's default Clamp wrap mode.
            // This curve has no preWrapMode or postWrapMode, so Loop and PingPong cannot be
            // chosen.
            if (aTime <= _keys[0].time)
            {
                return _keys[0].value;
            }
            Keyframe last = _keys[_keys.Length - 1];
            if (aTime >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (_keys[i].time < aTime)
            {
                i++;
            }
            Keyframe k0 = _keys[i - 1];
            Keyframe k1 = _keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            float s = (aTime - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            // Unity treats an infinite tangent as a step that holds k0.value; here the tangent
            // goes straight into the product.
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
