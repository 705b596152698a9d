// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Color, Mathf, Random):
// only what the game's scripts and the replacements call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float f)
        {
            return new Vector3(a.x * f, a.y * f, a.z * f);
        }
    }

    /// <summary>Keeps the Euler angles that it was given, each in 0..360.</summary>
    public struct Quaternion
    {
        Vector3 angles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }

        public Vector3 eulerAngles
        {
            // These are exactly the wrapped angles passed to Euler. Unity derives eulerAngles from
            // a rotation, so it may return a different but equivalent triple.
            get { return angles; }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// NextDouble never returns 1, unlike Unity's Random.value, whose range includes 1.0.
        /// </summary>
        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        /// <summary>The int overload leaves out max.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }
}
