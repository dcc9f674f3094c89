// Stand-in for the game engine's math and small static helpers (UnityEngine): vectors, quaternions,
// colours, Mathf, Random, Time, Screen and Debug, as far as src/ and play/ call them.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public float this[int i]
        {
            // Any index other than 0 or 1 gives z in this stub, and there is no setter. Unity's
            // indexer also sets components and throws on an index outside 0 to 2.
            get { return i == 0 ? x : i == 1 ? y : z; }
        }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this / magnitude : zero; }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0, 1);
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    // Rotations follow the engine's conventions: Euler angles in degrees, applied z, then x, then y.
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        static Quaternion Turn(float degrees, float ax, float ay, float az)
        {
            float s = MathF.Sin(degrees * MathF.PI / 360f);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360f));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        static float Degrees(float radians)
        {
            float d = radians * 180f / MathF.PI;
            return d < 0 ? d + 360f : d;
        }

        public Vector3 eulerAngles
        {
            get
            {
                return new Vector3(Degrees(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
                    Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
        }

        // The rotation whose forward is the direction; identity for a zero vector.
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-5f)
                return identity;
            Vector3 d = forward.normalized;
            return Euler(-MathF.Asin(d.y) * 180f / MathF.PI, MathF.Atan2(d.x, d.z) * 180f / MathF.PI, 0);
        }

        // Along the shorter way, normalized.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Sqrt(float f)
        {
            return MathF.Sqrt(f);
        }

        public static float Abs(float f)
        {
            return MathF.Abs(f);
        }

        public static float Min(float a, float b)
        {
            return MathF.Min(a, b);
        }
    }

    // One generator with a fixed seed, set anew when a scene loads, so that runs repeat.
    public static class Random
    {
        static System.Random generator = new System.Random(1);

        internal static void Reset()
        {
            generator = new System.Random(1);
        }

        public static float Range(float min, float max)
        {
            // NextDouble never reaches 1, so this stub never returns max. Unity's float Range can
            // return max.
            return min + (float)generator.NextDouble() * (max - min);
        }

        // The maximum is excluded.
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }

    public static class Time
    {
        // One fixed frame step.
        public static float deltaTime
        {
            // Unity's deltaTime is the real time the last frame took and varies from frame to
            // frame.
            get { return 0.02f; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields in this stub. Unity's Screen.width and height are read-only and
        /// give the real window size.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
    }

    public static class Debug
    {
        // The engine's log goes to standard error, so that the program's own output stays readable.
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
