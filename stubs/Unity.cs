// Stand-in for UnityEngine: the vector, colour, maths, random and log types the plug-in calls.
using System;

namespace UnityEngine
{
    public struct Vector2(float x, float y)
    {
        public float x = x;
        public float y = y;

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 down => new Vector2(0f, -1f);

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public Vector2 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1E-05f ? this / m : zero;
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1E-05f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector2 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:0.0}, {y:0.0})";

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);

        public static float SignedAngle(Vector2 from, Vector2 to)
        {
            return MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * 57.29578f;
        }
    }

    public struct Color(float r, float g, float b, float a = 1f)
    {
        public float r = r;
        public float g = g;
        public float b = b;
        public float a = a;

        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);

        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp((value - a) / (b - a), 0f, 1f) : 0f;

        public static int RoundToInt(float f) => (int)MathF.Round(f, MidpointRounding.ToEven);

        public static float Abs(float f) => MathF.Abs(f);

        public static float Max(float a, float b) => a > b ? a : b;
    }

    public static class Random
    {
        public static System.Random source = new System.Random();

        /// <summary>
        /// Never returns 1 in this stub, because NextDouble stays below 1, while Unity's
        /// Random.value can return 1; for the same reason Range here never returns max.
        /// </summary>
        public static float value => (float)source.NextDouble();

        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output in this stub, not to Unity's console or player log.
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// An empty class in this stub, so nothing ever calls Awake, Start or Update on its subclasses,
    /// unlike in Unity.
    /// </summary>
    public class MonoBehaviour
    {
    }
}
