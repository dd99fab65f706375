// Stand-in for the Unity engine (UnityEngine): vectors, rectangles, matrices and Mathf.
using System;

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

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1})", x, y);
        }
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

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        internal Vector3 Repeated()
        {
            return new Vector3(Mathf.Repeat(x, 360), Mathf.Repeat(y, 360), Mathf.Repeat(z, 360));
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin { get { return x; } }
        public float yMin { get { return y; } }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    /// <summary>Row-major 4x4 matrix; the stand-in needs only products, translations and turns about z.</summary>
    public struct Matrix4x4
    {
        private float[] m;

        public float this[int row, int column]
        {
            // A default Matrix4x4, whose array is null, reads as the identity in this stub, unlike
            // Unity, where a default matrix is all zeros.
            get { return (m ?? identity.m)[row * 4 + column]; }
        }

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4 { m = new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } }; }
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            float[] product = new float[16];
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        product[row * 4 + column] += a[row, k] * b[k, column];
                    }
                }
            }
            return new Matrix4x4 { m = product };
        }

        internal static Matrix4x4 Translate(Vector2 offset)
        {
            Matrix4x4 matrix = identity;
            matrix.m[3] = offset.x;
            matrix.m[7] = offset.y;
            return matrix;
        }

        internal static Matrix4x4 RotateZ(float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            Matrix4x4 matrix = identity;
            matrix.m[0] = Mathf.Cos(radians);
            matrix.m[1] = -Mathf.Sin(radians);
            matrix.m[4] = Mathf.Sin(radians);
            matrix.m[5] = Mathf.Cos(radians);
            return matrix;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp(t, 0, 1);
        }

        public static float Repeat(float t, float length)
        {
            // Unity clamps this result to 0..length; this stub returns the difference unclamped.
            return t - (float)Math.Floor(t / length) * length;
        }

        /// <summary>The shortest difference from current to target, in -180..180 degrees.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360);
            return delta > 180 ? delta - 360 : delta;
        }

        public static float LerpAngle(float a, float b, float t)
        {
            return a + DeltaAngle(a, b) * Clamp(t, 0, 1);
        }
    }
}
