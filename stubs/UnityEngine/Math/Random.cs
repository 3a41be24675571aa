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
            // The same seed gives a different sequence here than in Unity, because this stub draws
            // from System.Random while Unity uses its own Xorshift-based generator.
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
    }
}
