// Stand-in for Unity's Random (UnityEngine): a seedable xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] private int s0;
            [SerializeField] private int s1;
            [SerializeField] private int s2;
            [SerializeField] private int s3;

            internal State(uint a, uint b, uint c, uint d) { s0 = (int)a; s1 = (int)b; s2 = (int)c; s3 = (int)d; }
            internal uint X => (uint)s0;
            internal uint Y => (uint)s1;
            internal uint Z => (uint)s2;
            internal uint W => (uint)s3;
        }

        private static uint x, y, z, w;

        static Random() { InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode()); }

        public static void InitState(int seed)
        {
            x = (uint)seed;
            y = x * 1812433253U + 1U;
            z = y * 1812433253U + 1U;
            w = z * 1812433253U + 1U;
        }

        public static State state
        {
            get => new State(x, y, z, w);
            set { x = value.X; y = value.Y; z = value.Z; w = value.W; }
        }

        private static uint NextUInt()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            return w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
        }
        // Uniform in [0, 1], both ends included, as Unity's Random.value.
        private static float NextFloat() => (NextUInt() & 0x007FFFFFu) * (1.0f / 8388607.0f);

        public static float value => NextFloat();

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = NextFloat();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive) return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float theta = Range(0.0f, 2.0f * Mathf.PI);
                float radius = Mathf.Sqrt(Range(0.0f, 1.0f));
                return new Vector2(radius * Mathf.Cos(theta), radius * Mathf.Sin(theta));
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float zz = Range(-1.0f, 1.0f);
                float a = Range(0.0f, 2.0f * Mathf.PI);
                float r = Mathf.Sqrt(Mathf.Max(0.0f, 1.0f - zz * zz));
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), zz);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(NextFloat(), 1.0f / 3.0f);
        /// <summary>
        /// In this stub, rotation is the same uniform sampler as rotationUniform. In Unity they are
        /// two separate properties, and only rotationUniform is documented as having a uniform
        /// distribution.
        /// </summary>
        public static Quaternion rotation => rotationUniform;
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = NextFloat(), u2 = Range(0.0f, 2.0f * Mathf.PI), u3 = Range(0.0f, 2.0f * Mathf.PI);
                float a = Mathf.Sqrt(1.0f - u1), b = Mathf.Sqrt(u1);
                return Quaternion.Normalize(new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3)));
            }
        }

        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax) => ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
            => ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
            => ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color color = Color.HSVToRGB(h, s, v, true);
            color.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return color;
        }
    }
}
