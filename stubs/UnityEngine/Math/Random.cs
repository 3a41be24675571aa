// Stand-in for the Unity engine: Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();
        private static readonly object s_Lock = new object();

        public static void InitState(int seed)
        {
            lock (s_Lock) s_Rng = new System.Random(seed);
        }

        private static double NextDouble()
        {
            lock (s_Lock) return s_Rng.NextDouble();
        }

        private static long NextLong(long maxExclusive)
        {
            lock (s_Lock) return s_Rng.NextInt64(maxExclusive);
        }

        // Uniform float in [0, 1], both ends inclusive.
        private static float NextFloatInclusive()
        {
            int bits;
            lock (s_Lock) bits = s_Rng.Next(0, 0x800001);
            return bits / (float)0x800000;
        }

        public static float value => NextFloatInclusive();

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = NextFloatInclusive();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + NextLong((long)maxExclusive - minInclusive));
            return (int)(minInclusive - NextLong((long)minInclusive - maxExclusive));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = NextDouble() * Math.PI * 2.0;
                double radius = Math.Sqrt(NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = NextDouble() * 2.0 - 1.0;
                double angle = NextDouble() * Math.PI * 2.0;
                double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 dir = onUnitSphere;
                float radius = (float)Math.Pow(NextDouble(), 1.0 / 3.0);
                return dir * radius;
            }
        }

        public static Quaternion rotation => rotationUniform;

        public static Quaternion rotationUniform
        {
            get
            {
                double u1 = NextDouble(), u2 = NextDouble(), u3 = NextDouble();
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion(
                    (float)(a * Math.Sin(2.0 * Math.PI * u2)),
                    (float)(a * Math.Cos(2.0 * Math.PI * u2)),
                    (float)(b * Math.Sin(2.0 * Math.PI * u3)),
                    (float)(b * Math.Cos(2.0 * Math.PI * u3)));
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
            Color result = Color.HSVToRGB(h, s, v, true);
            result.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return result;
        }
    }
}
