// Stand-in for the Unity engine: vectors, colour, rotation and the math helpers, with the
// engine's operators and conversions.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void Normalize() {
            float length = MathF.Sqrt(x * x + y * y + z * z);
            this = length > 1e-5f ? new Vector3(x / length, y / length, z / length) : zero;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    // Only kept: holds the Euler angles it was made from.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// identity is the default value, whose Euler angles are all zero; in Unity the default
        /// Quaternion is not the identity.
        /// </summary>
        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        // Goes from 0 up to length and back down, over and over.
        public static float PingPong(float t, float length) {
            float repeat = t - MathF.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(repeat - length);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // max is left out.
        public static int Range(int min, int max) => generator.Next(min, max);
    }
}
