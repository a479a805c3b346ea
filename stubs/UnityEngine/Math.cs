// A plain stand-in for the Unity engine's vectors, colours, rays and maths: only the members
// that Viewport2 calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString()
        {
            // Components are printed in full here, whereas Unity rounds each one to a few decimal
            // places.
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // A zero direction gives NaN components in this stub, unlike Unity, which normalizes a
            // zero vector to a zero vector.
            this.direction = direction * (1 / MathF.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z));
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }
}
