// Stand-in for UnityEngine.AnimationCurve: keys evaluated with Unity's cubic Hermite interpolation
// using the key tangents, clamped to the first/last key outside the key range.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    [JsonObject(MemberSerialization.Fields)]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Curve.Clone();
            set
            {
                m_Curve = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => m_Curve.Length;

        public Keyframe this[int index] => m_Curve[index];

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0.0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0.0f));
        }

        /// <summary>
        /// The curve's pre- and post-wrap modes and weighted tangents are not modelled, so every
        /// time outside the keys clamps and each segment is a plain Hermite cubic, unlike Unity,
        /// which honours both.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = m_Curve.Length;
            if (n == 0)
            {
                return 0F;
            }
            if (time <= m_Curve[0].time)
            {
                return m_Curve[0].value;
            }
            if (time >= m_Curve[n - 1].time)
            {
                return m_Curve[n - 1].value;
            }
            int i = 0;
            while (time >= m_Curve[i + 1].time)
            {
                i++;
            }
            Keyframe lhs = m_Curve[i];
            Keyframe rhs = m_Curve[i + 1];
            float dx = rhs.time - lhs.time;
            if (float.IsInfinity(lhs.outTangent) || float.IsInfinity(rhs.inTangent) || dx <= 0F)
            {
                return lhs.value;
            }
            float t = (time - lhs.time) / dx;
            float m1 = lhs.outTangent * dx;
            float m2 = rhs.inTangent * dx;
            float t2 = t * t;
            float t3 = t2 * t;
            float a = 2.0F * t3 - 3.0F * t2 + 1.0F;
            float b = t3 - 2.0F * t2 + t;
            float c = t3 - t2;
            float d = -2.0F * t3 + 3.0F * t2;
            return a * lhs.value + b * m1 + c * m2 + d * rhs.value;
        }
    }
}
