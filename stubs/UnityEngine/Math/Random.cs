// Stand-in for UnityEngine.Random: Unity's xorshift128 generator (InitState seeding with
// 1812433253, value = (next & 0x7FFFFF) / 8388607, float Range max-inclusive, int Range
// max-exclusive) with a JSON-serializable State. Seeded from the clock at start-up like Unity.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Random also provides rotation, rotationUniform and ColorHSV; this stub has none of
    /// them, so code using them will not compile against it.
    /// </summary>
    public static class Random
    {
        [Serializable]
        [JsonObject(MemberSerialization.Fields)]
        public struct State
        {
            [SerializeField]
            private int s0;
            [SerializeField]
            private int s1;
            [SerializeField]
            private int s2;
            [SerializeField]
            private int s3;

            internal State(uint s0, uint s1, uint s2, uint s3)
            {
                this.s0 = (int)s0;
                this.s1 = (int)s1;
                this.s2 = (int)s2;
                this.s3 = (int)s3;
            }

            internal uint S0 => (uint)s0;
            internal uint S1 => (uint)s1;
            internal uint S2 => (uint)s2;
            internal uint S3 => (uint)s3;
        }

        private static readonly object Gate = new object();
        private static uint x;
        private static uint y;
        private static uint z;
        private static uint w;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            lock (Gate)
            {
                x = (uint)seed;
                y = unchecked(x * 1812433253U + 1U);
                z = unchecked(y * 1812433253U + 1U);
                w = unchecked(z * 1812433253U + 1U);
            }
        }

        public static State state
        {
            get
            {
                lock (Gate)
                {
                    return new State(x, y, z, w);
                }
            }
            set
            {
                lock (Gate)
                {
                    x = value.S0;
                    y = value.S1;
                    z = value.S2;
                    w = value.S3;
                }
            }
        }

        private static uint NextUInt()
        {
            lock (Gate)
            {
                uint t = x ^ (x << 11);
                x = y;
                y = z;
                z = w;
                w = w ^ (w >> 19) ^ t ^ (t >> 8);
                return w;
            }
        }

        private static float NextFloat() => (NextUInt() & 0x007FFFFF) * (1.0f / 8388607.0f);

        public static float value => NextFloat();

        // Unity's RangedRandom for floats: t * min + (1 - t) * max, so both ends are reachable.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = NextFloat();
            return minInclusive * t + (1.0F - t) * maxInclusive;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                uint dif = unchecked((uint)(maxExclusive - minInclusive));
                return unchecked(minInclusive + (int)(NextUInt() % dif));
            }
            if (minInclusive > maxExclusive)
            {
                uint dif = unchecked((uint)(minInclusive - maxExclusive));
                return unchecked(minInclusive - (int)(NextUInt() % dif));
            }
            return minInclusive;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float zc = Range(-1.0f, 1.0f);
                float a = Range(0.0f, 2.0f * Mathf.PI);
                float r = Mathf.Sqrt(1.0f - zc * zc);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), zc);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(NextFloat(), 1.0F / 3.0F);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0.0f, 2.0f * Mathf.PI);
                return new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * Mathf.Sqrt(NextFloat());
            }
        }
    }
}
