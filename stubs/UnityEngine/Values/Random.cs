// Stand-in for Unity's Random (headless player): stores what is set; nothing is drawn.

namespace UnityEngine
{
    public static class Random
    {
        static readonly object gate = new object();
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { lock (gate) { rng = new System.Random(seed); } }

        // Unity: max exclusive; if min > max the range is (max, min]; if equal, min.
        public static int Range(int min, int max)
        {
            lock (gate)
            {
                if (min < max) return rng.Next(min, max);
                if (min > max) return rng.Next(max + 1, min + 1);
                return min;
            }
        }

        // Unity: both ends inclusive.
        public static float Range(float min, float max)
        {
            float t;
            lock (gate) { t = (float)(rng.Next(0, 16777217) / 16777216.0); }
            return min + (max - min) * t;
        }
    }
}
