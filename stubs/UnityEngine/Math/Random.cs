// Stand-in for Unity's UnityEngine.Random (no engine here): one System.Random, reseeded by InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// Same seed, other sequence than Unity's generator.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // [0, 1], both ends included.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        // min included, max excluded; equal bounds give min; reversed bounds give (max, min].
        public static int Range(int min, int max)
        {
            if (min < max) return rng.Next(min, max);
            if (min == max) return min;
            return max + 1 + rng.Next(min - max);
        }

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
