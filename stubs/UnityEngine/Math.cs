// Stand-in for the game engine: vectors, rotations, bounds, rays and math helpers, with the
// engine's conventions (left-handed, Euler angles applied in Z, X, Y order, degrees).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>Equal within the engine's tolerance.</summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 9.99999944E-11f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override bool Equals(object other) { return other is Vector2 v && x == v.x && y == v.y; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    [Serializable]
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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>Equal within the engine's tolerance.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 9.99999944E-11f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static float Magnitude(Vector3 v) { return v.magnitude; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        /// <summary>The zero vector for a vector too short to have a direction.</summary>
        public static Vector3 Normalize(Vector3 v)
        {
            float lLength = v.magnitude;
            return lLength > 1E-05f ? v / lLength : zero;
        }

        /// <summary>Turns current towards target by at most maxRadiansDelta while its length moves
        /// towards target's by at most maxMagnitudeDelta.</summary>
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float lFrom = current.magnitude;
            float lTo = target.magnitude;
            float lLength = lFrom + Mathf.Clamp(lTo - lFrom, -maxMagnitudeDelta, maxMagnitudeDelta);
            if (lFrom < 1E-05f || lTo < 1E-05f)
            {
                return Normalize(target - current) * Math.Min((target - current).magnitude, maxMagnitudeDelta) + current;
            }
            Vector3 lA = current / lFrom;
            Vector3 lB = target / lTo;
            float lAngle = (float)Math.Acos(Mathf.Clamp(Dot(lA, lB), -1f, 1f));
            if (lAngle <= maxRadiansDelta)
            {
                return lB * lLength;
            }
            Vector3 lAxis = Cross(lA, lB);
            if (lAxis.magnitude < 1E-05f)
            {
                lAxis = Math.Abs(lA.x) < 0.9f ? Cross(lA, new Vector3(1f, 0f, 0f)) : Cross(lA, new Vector3(0f, 1f, 0f));
            }
            return Quaternion.AngleAxis(maxRadiansDelta * Mathf.Rad2Deg, lAxis) * lA * lLength;
        }

        public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 lAxis = new Vector3(q.x, q.y, q.z);
            Vector3 lT = Vector3.Cross(lAxis, v) * 2f;
            return v + lT * q.w + Vector3.Cross(lAxis, lT);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 lAxis = Vector3.Normalize(axis);
            float lHalf = angle * Mathf.Deg2Rad * 0.5f;
            float lSin = (float)Math.Sin(lHalf);
            return new Quaternion(lAxis.x * lSin, lAxis.y * lSin, lAxis.z * lSin, (float)Math.Cos(lHalf));
        }

        /// <summary>Applied around Z, then X, then Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, new Vector3(0f, 1f, 0f)) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, new Vector3(0f, 0f, 1f));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 lA = Vector3.Normalize(from);
            Vector3 lB = Vector3.Normalize(to);
            float lDot = Vector3.Dot(lA, lB);
            if (lDot < -0.999999f)
            {
                Vector3 lAxis = Vector3.Cross(new Vector3(1f, 0f, 0f), lA);
                if (lAxis.magnitude < 1E-05f)
                {
                    lAxis = Vector3.Cross(new Vector3(0f, 1f, 0f), lA);
                }
                return AngleAxis(180f, lAxis);
            }
            Vector3 lCross = Vector3.Cross(lA, lB);
            Quaternion lQ = new Quaternion(lCross.x, lCross.y, lCross.z, 1f + lDot);
            float lLength = (float)Math.Sqrt(lQ.x * lQ.x + lQ.y * lQ.y + lQ.z * lQ.z + lQ.w * lQ.w);
            return new Quaternion(lQ.x / lLength, lQ.y / lLength, lQ.z / lLength, lQ.w / lLength);
        }

        /// <summary>Each angle from 0 to 360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float lSinX = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
                float lX = (float)Math.Asin(lSinX);
                float lY, lZ;
                if (Math.Abs(lSinX) < 0.99999f)
                {
                    lY = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                    lZ = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    lY = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                    lZ = 0f;
                }
                return new Vector3(Wrap(lX * Mathf.Rad2Deg), Wrap(lY * Mathf.Rad2Deg), Wrap(lZ * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        internal const float Deg2Rad = 0.017453292f;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        /// <summary>t is clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vector3.Normalize(direction);
        }
    }

    public struct Bounds
    {
        internal Vector3 min, max;

        internal Bounds(Vector3 center, Vector3 size)
        {
            min = center - size / 2f;
            max = center + size / 2f;
        }

        public bool Intersects(Bounds bounds)
        {
            return min.x <= bounds.max.x && max.x >= bounds.min.x && min.y <= bounds.max.y && max.y >= bounds.min.y && min.z <= bounds.max.z && max.z >= bounds.min.z;
        }
    }
}
