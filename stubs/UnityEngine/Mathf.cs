// Stand-in for the Unity engine's Mathf and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }

        public static float Pow(float f, float p) { return MathF.Pow(f, p); }

        public static float Floor(float f) { return MathF.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        // Halves go to the even number, as in Unity.
        public static float Round(float f) { return MathF.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        public static float Max(float a, float b) { return a > b ? a : b; }

        // Zero for an empty list.
        public static int Max(params int[] values)
        {
            if (values.Length == 0)
            {
                return 0;
            }
            int m = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] > m)
                {
                    m = values[i];
                }
            }
            return m;
        }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }
    }

    // Seeded with a fixed value so that runs repeat.
    public static class Random
    {
        private static readonly System.Random _random = new System.Random(0);

        // The maximum is exclusive; min comes back when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? _random.Next(min, max) : min;
        }
    }
}
