// Stand-in for UnityEngine.Random (Unity is not available here): random numbers from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // Both ends included.
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static Color ColorHSV() => HSV(value, value, value);

        // Hue, saturation and value from 0 to 1.
        static Color HSV(float h, float s, float v)
        {
            float f = Mathf.Repeat(h, 1) * 6, p = v * (1 - s);
            int i = (int)f % 6;
            float q = v * (1 - s * (f - (int)f)), t = v * (1 - s * (1 - (f - (int)f)));
            switch (i)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }
}
