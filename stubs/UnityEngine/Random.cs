// Stands in for UnityEngine.Random: a seeded pseudo-random source with Unity's ranges.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Every run starts from the same seed here, so the sequence repeats from launch to launch,
        /// unlike Unity, which seeds its generator differently at each start.
        /// </summary>
        static int s_seed = 12345;
        static System.Random s_rnd = new System.Random(12345);

        /// <summary>Setting the seed restarts the sequence.</summary>
        public static int seed
        {
            get { return s_seed; }
            set { s_seed = value; s_rnd = new System.Random(value); }
        }

        /// <summary>0..1 inclusive.</summary>
        public static float value => (float)(s_rnd.Next(0, 0x1000001) / (double)0x1000000);

        /// <summary>min..max inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>min..max-1; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : s_rnd.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_rnd.NextDouble() * 2.0 * System.Math.PI, r = System.Math.Sqrt(s_rnd.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (p.sqrMagnitude > 1f);
                return p;
            }
        }
    }
}
