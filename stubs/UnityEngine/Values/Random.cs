// Stand-in for Unity's Random (headless player): stores what is set; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object gate = new object();
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { lock (gate) { rng = new System.Random(seed); } }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed { set { InitState(value); } }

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

        public static float value { get { return Range(0f, 1f); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    if (v.sqrMagnitude > 1E-06f) return v.normalized;
                }
            }
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
