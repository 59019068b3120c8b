// Stand-in for the Unity engine: Random, seeded with a fixed value so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Unity instead picks a random seed at startup.
        /// </summary>
        static System.Random rng = new System.Random(12345);

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }
    }
}
