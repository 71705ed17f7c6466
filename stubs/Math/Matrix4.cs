// Stand-in for the host SDK's math library (ABB.Robotics.Math): rigid/affine 4x4 frames and quaternions.
// Column convention: x, y, z are the frame's axis columns, Translation its origin; A.Multiply(B) = A*B (B applied first).
// Lengths are metres, angles radians. default(Matrix4) and new Matrix4() are the identity.
using System;
using System.Globalization;

namespace ABB.Robotics.Math
{
    public struct Matrix4
    {
        // The axis columns are stored as their difference from the identity's, so that default(Matrix4) is the identity.
        private Vector3 dx, dy, dz, t;
        private static readonly Vector3 ex = new Vector3(1, 0, 0), ey = new Vector3(0, 1, 0), ez = new Vector3(0, 0, 1);

        public Matrix4(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis, Vector3 translation)
        {
            dx = xAxis - ex; dy = yAxis - ey; dz = zAxis - ez; t = translation;
        }
        public Matrix4(Vector3 translation) : this(ex, ey, ez, translation) { }
        /// <summary>Translation and rotation given as EulerZYX angles (see EulerZYX).</summary>
        public Matrix4(Vector3 translation, Vector3 eulerZYX) : this(translation) { EulerZYX = eulerZYX; }
        public Matrix4(Vector3 translation, Quaternion orientation) : this(translation) { Quaternion = orientation; }

        public static Matrix4 Identity => new Matrix4();

        private Vector3 X => dx + ex;
        private Vector3 Y => dy + ey;
        private Vector3 Z => dz + ez;

        public Vector4 x { get => new Vector4(X, 0); set => dx = new Vector3(value) - ex; }
        public Vector4 y { get => new Vector4(Y, 0); set => dy = new Vector3(value) - ey; }
        public Vector4 z { get => new Vector4(Z, 0); set => dz = new Vector3(value) - ez; }
        public Vector3 Translation { get => t; set => t = value; }

        public Vector3 MultiplyVector(Vector3 v) => X * v.x + Y * v.y + Z * v.z;
        public Vector3 MultiplyPoint(Vector3 p) => MultiplyVector(p) + t;
        public Matrix4 Multiply(Matrix4 b) => new Matrix4(MultiplyVector(b.X), MultiplyVector(b.Y), MultiplyVector(b.Z), MultiplyPoint(b.t));
        public static Matrix4 operator *(Matrix4 a, Matrix4 b) => a.Multiply(b);

        /// <summary>The general inverse (throws on a singular matrix).</summary>
        public Matrix4 Inverse()
        {
            Vector3 X = this.X, Y = this.Y, Z = this.Z;
            double det = X.Dot(Y.Cross(Z));
            if (System.Math.Abs(det) < 1e-15) throw new ArithmeticException("Matrix4 is singular");
            Vector3 r0 = Y.Cross(Z) / det, r1 = Z.Cross(X) / det, r2 = X.Cross(Y) / det;
            return new Matrix4(new Vector3(r0.x, r1.x, r2.x), new Vector3(r0.y, r1.y, r2.y), new Vector3(r0.z, r1.z, r2.z),
                -new Vector3(r0.Dot(t), r1.Dot(t), r2.Dot(t)));
        }
        /// <summary>Inverts in place, assuming an orthonormal rotation (transpose).</summary>
        public void InvertRigid()
        {
            Vector3 X = this.X, Y = this.Y, Z = this.Z;
            this = new Matrix4(new Vector3(X.x, Y.x, Z.x), new Vector3(X.y, Y.y, Z.y), new Vector3(X.z, Y.z, Z.z),
                -new Vector3(X.Dot(t), Y.Dot(t), Z.Dot(t)));
        }

        /// <summary>Rotation by angle (right hand) about the global axis through point: this = R * this.</summary>
        public void Rotate(Vector3 point, Vector3 axis, double angle)
        {
            Matrix4 r = AxisRotation(axis, angle);
            r.t = point - r.MultiplyVector(point);
            this = r.Multiply(this);
        }
        /// <summary>Moves the origin by a global vector.</summary>
        public void Translate(Vector3 v) { t += v; }
        /// <summary>Moves the origin by a vector given in this frame's own axes.</summary>
        public void TranslateLocal(Vector3 v) { t += MultiplyVector(v); }
        public void TranslateLocal(double x, double y, double z) { TranslateLocal(new Vector3(x, y, z)); }

        public static Matrix4 AxisRotation(Vector3 axis, double angle)
        {
            axis.Normalize();
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle);
            return new Matrix4(Rodrigues(ex, axis, c, s), Rodrigues(ey, axis, c, s), Rodrigues(ez, axis, c, s), new Vector3());
        }
        private static Vector3 Rodrigues(Vector3 e, Vector3 axis, double c, double s) => e * c + axis.Cross(e) * s + axis * (axis.Dot(e) * (1 - c));
        private static Matrix4 RotationX(double a) => AxisRotation(ex, a);
        private static Matrix4 RotationY(double a) => AxisRotation(ey, a);
        private static Matrix4 RotationZ(double a) => AxisRotation(ez, a);

        private void SetRotation(Matrix4 r) { dx = r.dx; dy = r.dy; dz = r.dz; }

        /// <summary>Angles (x, y, z) with rotation = Rz(z)*Ry(y)*Rx(x), i.e. about fixed X, then fixed Y, then fixed Z.</summary>
        public Vector3 EulerZYX
        {
            get
            {
                double r20 = X.z, sy = -System.Math.Max(-1, System.Math.Min(1, r20));
                if (System.Math.Abs(r20) < 1 - 1e-12)
                    return new Vector3(System.Math.Atan2(Y.z, Z.z), System.Math.Asin(sy), System.Math.Atan2(X.y, X.x));
                return new Vector3(0, System.Math.Asin(sy), System.Math.Atan2(-Y.x, Y.y));
            }
            set { SetRotation(RotationZ(value.z).Multiply(RotationY(value.y)).Multiply(RotationX(value.x))); }
        }
        /// <summary>Angles (x, y, z) with rotation = Rx(x)*Ry(y)*Rz(z), i.e. about fixed Z, then fixed Y, then fixed X.</summary>
        public Vector3 EulerXYZ
        {
            get
            {
                double r02 = Z.x, sy = System.Math.Max(-1, System.Math.Min(1, r02));
                if (System.Math.Abs(r02) < 1 - 1e-12)
                    return new Vector3(System.Math.Atan2(-Z.y, Z.z), System.Math.Asin(sy), System.Math.Atan2(-Y.x, X.x));
                return new Vector3(0, System.Math.Asin(sy), System.Math.Atan2(X.y, Y.y));
            }
        }

        /// <summary>The rotation as a unit quaternion (q1 scalar, q2..q4 vector part, q1 >= 0).</summary>
        public Quaternion Quaternion
        {
            get
            {
                Vector3 X = this.X, Y = this.Y, Z = this.Z;
                double tr = X.x + Y.y + Z.z, w, a, b, c;
                if (tr > 0) { double s = System.Math.Sqrt(tr + 1) * 2; w = s / 4; a = (Y.z - Z.y) / s; b = (Z.x - X.z) / s; c = (X.y - Y.x) / s; }
                else if (X.x > Y.y && X.x > Z.z) { double s = System.Math.Sqrt(1 + X.x - Y.y - Z.z) * 2; w = (Y.z - Z.y) / s; a = s / 4; b = (Y.x + X.y) / s; c = (Z.x + X.z) / s; }
                else if (Y.y > Z.z) { double s = System.Math.Sqrt(1 + Y.y - X.x - Z.z) * 2; w = (Z.x - X.z) / s; a = (Y.x + X.y) / s; b = s / 4; c = (Z.y + Y.z) / s; }
                else { double s = System.Math.Sqrt(1 + Z.z - X.x - Y.y) * 2; w = (X.y - Y.x) / s; a = (Z.x + X.z) / s; b = (Z.y + Y.z) / s; c = s / 4; }
                var q = w < 0 ? new Quaternion(-w, -a, -b, -c) : new Quaternion(w, a, b, c);
                q.Normalize();
                return q;
            }
            set
            {
                Quaternion q = value; q.Normalize();
                double w = q.q1, a = q.q2, b = q.q3, c = q.q4;
                dx = new Vector3(1 - 2 * (b * b + c * c), 2 * (a * b + w * c), 2 * (a * c - w * b)) - ex;
                dy = new Vector3(2 * (a * b - w * c), 1 - 2 * (a * a + c * c), 2 * (b * c + w * a)) - ey;
                dz = new Vector3(2 * (a * c + w * b), 2 * (b * c - w * a), 1 - 2 * (a * a + b * b)) - ez;
            }
        }

        public bool AlmostEquals(Matrix4 m) => X.AlmostEquals(m.X) && Y.AlmostEquals(m.Y) && Z.AlmostEquals(m.Z) && t.AlmostEquals(m.t);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "x{0} y{1} z{2} t{3}", X, Y, Z, t);
    }

    /// <summary>Unit quaternion, q1 the scalar part.</summary>
    public struct Quaternion
    {
        public double q1, q2, q3, q4;

        public Quaternion(double q1, double q2, double q3, double q4) { this.q1 = q1; this.q2 = q2; this.q3 = q3; this.q4 = q4; }

        public void Normalize()
        {
            double l = System.Math.Sqrt(q1 * q1 + q2 * q2 + q3 * q3 + q4 * q4);
            if (l > 0) { q1 /= l; q2 /= l; q3 /= l; q4 /= l; } else q1 = 1;
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0}, {1}, {2}, {3}]", q1, q2, q3, q4);
    }
}
