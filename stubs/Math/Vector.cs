// Stand-in for the host SDK's math library (ABB.Robotics.Math): 3- and 4-component vectors. Real math, value types.
using System;
using System.Globalization;

namespace ABB.Robotics.Math
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public const double Tolerance = 1e-6;
        public double x, y, z;

        public Vector3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(Vector3 v) : this(v.x, v.y, v.z) { }
        /// <summary>Drops the w component.</summary>
        public Vector3(Vector4 v) : this(v.x, v.y, v.z) { }

        public static Vector3 Zero => new Vector3();
        public static Vector3 ZeroVector => new Vector3();

        public double this[int i]
        {
            get { switch (i) { case 0: return x; case 1: return y; case 2: return z; default: throw new IndexOutOfRangeException(); } }
            set { switch (i) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new IndexOutOfRangeException(); } }
        }

        public Vector3 Add(Vector3 v) => new Vector3(x + v.x, y + v.y, z + v.z);
        public Vector3 Subtract(Vector3 v) => new Vector3(x - v.x, y - v.y, z - v.z);
        public Vector3 Multiply(double d) => new Vector3(x * d, y * d, z * d);
        public Vector3 Divide(double d) => new Vector3(x / d, y / d, z / d);
        public double Dot(Vector3 v) => x * v.x + y * v.y + z * v.z;
        public Vector3 Cross(Vector3 v) => new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        public double Length() => System.Math.Sqrt(Dot(this));
        public double Distance(Vector3 v) => Subtract(v).Length();
        /// <summary>Scales this vector to length 1 in place; a zero vector stays zero.</summary>
        public void Normalize() { double l = Length(); if (l > 0) { x /= l; y /= l; z /= l; } }
        /// <summary>Angle to v in radians, 0..pi (0 when either is zero).</summary>
        public double Angle(Vector3 v)
        {
            double l = Length() * v.Length();
            return l == 0 ? 0 : System.Math.Atan2(Cross(v).Length(), Dot(v));
        }
        /// <summary>True when every component differs by at most Tolerance.</summary>
        public bool AlmostEquals(Vector3 v) =>
            System.Math.Abs(x - v.x) <= Tolerance && System.Math.Abs(y - v.y) <= Tolerance && System.Math.Abs(z - v.z) <= Tolerance;
        /// <summary>This point, given in frame <paramref name="from"/>, expressed in frame <paramref name="to"/> (both global).</summary>
        public Vector3 TransformPoint(Matrix4 from, Matrix4 to) => to.Inverse().MultiplyPoint(from.MultiplyPoint(this));

        public static Vector3 operator +(Vector3 a, Vector3 b) => a.Add(b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a.Subtract(b);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, double d) => a.Multiply(d);
        public static Vector3 operator *(double d, Vector3 a) => a.Multiply(d);
        public static Vector3 operator /(Vector3 a, double d) => a.Divide(d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
        public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);
        public bool Equals(Vector3 v) => x == v.x && y == v.y && z == v.z;
        public override bool Equals(object o) => o is Vector3 v && Equals(v);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0}, {1}, {2}]", x, y, z);
    }

    public struct Vector4
    {
        public double x, y, z, w;

        public Vector4(double x, double y, double z, double w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public Vector4(Vector3 v, double w) : this(v.x, v.y, v.z, w) { }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0}, {1}, {2}, {3}]", x, y, z, w);
    }
}
