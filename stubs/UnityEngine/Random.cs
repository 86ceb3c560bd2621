// Stand-in for UnityEngine.Random (Unity engine).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static float value => (float)rng.NextDouble();

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        public static void InitState(int seed) => rng = new System.Random(seed);
    }
}
