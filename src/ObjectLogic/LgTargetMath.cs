using System;
using System.Globalization;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// The math of a target and its reference frame, both in world coordinates. The reference frame
    /// lies on the path (X along the path, Z the plate normal out of the part). The target is the
    /// reference moved by Offset, turned by AngleXYS (about X, then Y, then Z of the moved frame)
    /// and turned over (half a turn about X), so that with no offset and no angles the tool Z
    /// points into the part along -Z of the reference:
    /// TargetMatrix = RefMatrix * Translation(Offset) * RotXYZ(AngleXYS) * Flip.
    /// </summary>
    public class LgTargetMath
    {
        #region Private Variables
        private const double cTolerance = 1e-9;

        private Matrix4 _RefMatrix;
        private Matrix4 _TargetMatrix;
        #endregion

        #region Constructors
        public LgTargetMath()
        {
            _RefMatrix = new Matrix4(new Vector3(0, 0, 0));
            _TargetMatrix = new Matrix4(new Vector3(0, 0, 0));
        }

        /// <summary>
        /// The target's frame and the reference stored on it; a target without a stored reference
        /// gets the turned-over target as reference (no offset, no angles).
        /// </summary>
        public LgTargetMath(RsTarget Target)
        {
            _TargetMatrix = Target.Transform.GlobalMatrix;
            Matrix4 Reference;
            if (LgTarget.ReadRefMatrix(Target, out Reference))
                _RefMatrix = Reference;
            else
                _RefMatrix = _TargetMatrix.Multiply(Flip);
        }

        public LgTargetMath(Matrix4 RefMatrix, Matrix4 TargetMatrix)
        {
            _RefMatrix = RefMatrix;
            _TargetMatrix = TargetMatrix;
        }

        public LgTargetMath Copy()
        {
            return new LgTargetMath(_RefMatrix, _TargetMatrix);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Setting the reference leaves the target where it is.
        /// </summary>
        public Matrix4 RefMatrix
        {
            get { return _RefMatrix; }
            set { _RefMatrix = value; }
        }

        public Matrix4 TargetMatrix
        {
            get { return _TargetMatrix; }
            set { _TargetMatrix = value; }
        }

        /// <summary>
        /// Position of the target in the reference frame.
        /// </summary>
        public Vector3 Offset
        {
            get { return pvLocal().Translation; }
        }

        /// <summary>
        /// Angles (radians) about X, Y and Z of the reference moved by Offset.
        /// </summary>
        public Vector3 AngleXYS
        {
            get { return AnglesXYZ(pvLocal()); }
        }
        #endregion

        #region Target Relative To Reference
        /// <summary>
        /// AddToPresent adds Offset to the present offset; the angles are kept.
        /// </summary>
        public void SetOffset(Vector3 Offset, bool AddToPresent)
        {
            Matrix4 Local = pvLocal();
            Local.Translation = AddToPresent ? Local.Translation.Add(Offset) : Offset;
            pvSetLocal(Local);
        }

        public void SetAngleXYS(Vector3 AngleXYS)
        {
            Matrix4 Local = RotationXYZ(AngleXYS);
            Local.Translation = Offset;
            pvSetLocal(Local);
        }

        /// <summary>
        /// Only the angles whose Axes entry (X, Y, Z) is true are set.
        /// </summary>
        public void SetAngleXYS(Vector3 AngleXYS, bool[] Axes)
        {
            Vector3 Present = this.AngleXYS;
            SetAngleXYS(new Vector3(Axes[0] ? AngleXYS.x : Present.x,
                                    Axes[1] ? AngleXYS.y : Present.y,
                                    Axes[2] ? AngleXYS.z : Present.z));
        }

        public void SetTargetLocationInRefFrame(Vector3 Offset, double AngleX, double AngleY, double AngleS)
        {
            Matrix4 Local = RotationXYZ(new Vector3(AngleX, AngleY, AngleS));
            Local.Translation = Offset;
            pvSetLocal(Local);
        }

        /// <summary>
        /// The reference becomes the turned-over target, so offset and angles are zero.
        /// </summary>
        public void SetRefMatrixInvertOfTarget()
        {
            _RefMatrix = _TargetMatrix.Multiply(Flip);
        }

        /// <summary>
        /// The stick-out vector of the target: X and Y the place of the reference origin across
        /// the torch axis, Z its distance along the axis from the end of the contact tip, which
        /// lies NominalStickOut behind the TCP. A target on the reference origin gives
        /// (0, 0, NominalStickOut).
        /// </summary>
        public Vector3 GetStickOut(double NominalStickOut)
        {
            Vector3 Point = pvInTurnedTool(_RefMatrix.Translation);
            return new Vector3(Point.x, Point.y, NominalStickOut - Point.z);
        }

        /// <summary>
        /// Moves the target (keeping its orientation) so that GetStickOut gives StickOut.
        /// </summary>
        public void SetOffsetFromStickOut(Vector3 StickOut, double NominalStickOut)
        {
            Matrix4 Tool = _TargetMatrix.Multiply(Flip);
            Vector3 Point = new Vector3(StickOut.x, StickOut.y, NominalStickOut - StickOut.z);
            _TargetMatrix.Translation = _RefMatrix.Translation.Subtract(Tool.MultiplyVector(Point));
        }

        /// <summary>
        /// A search point normal to the plate (the spin angle is kept) on the Z axis of the
        /// reference, with the tool point EndOffset (in the turned-over tool frame) ClearDistance
        /// above the plate; with the wire, its centre is raised by half the wire diameter.
        /// </summary>
        public void SetAsNormalSearchPoint(Vector3 EndOffset, double ClearDistance, double WireDiameter, bool UseWire)
        {
            double Height = ClearDistance - EndOffset.z;
            if (UseWire)
                Height += WireDiameter / 2;
            SetTargetLocationInRefFrame(new Vector3(0, 0, Height), 0, 0, AngleXYS.z);
        }
        #endregion

        #region Reference Frame
        /// <summary>
        /// LinkToTarget moves the target with the reference (offset and angles kept); otherwise the
        /// target stays where it is.
        /// </summary>
        public void RefMatrix_Set(Matrix4 RefMatrix, bool LinkToTarget)
        {
            Matrix4 Local = pvLocal();
            _RefMatrix = RefMatrix;
            if (LinkToTarget)
                pvSetLocal(Local);
        }

        public void RefMatrix_SetTranslation(Vector3 Position, bool LinkToTarget)
        {
            Matrix4 Reference = _RefMatrix;
            Reference.Translation = Position;
            RefMatrix_Set(Reference, LinkToTarget);
        }

        /// <summary>
        /// X of the reference along Vector; Z stays as near as it can.
        /// </summary>
        public void RefMatrix_SetX(Vector3 Vector, bool LinkToTarget)
        {
            Vector3 X = Unit(Vector);
            Vector3 Z = pvPerpendicular(new Vector3(_RefMatrix.z), X, new Vector3(_RefMatrix.y).Cross(X));
            pvSetRefAxes(X, Z.Cross(X), Z, LinkToTarget);
        }

        /// <summary>
        /// Y of the reference along Vector; X stays as near as it can.
        /// </summary>
        public void RefMatrix_SetY(Vector3 Vector, bool LinkToTarget)
        {
            Vector3 Y = Unit(Vector);
            Vector3 X = pvPerpendicular(new Vector3(_RefMatrix.x), Y, Y.Cross(new Vector3(_RefMatrix.z)));
            pvSetRefAxes(X, Y, X.Cross(Y), LinkToTarget);
        }

        /// <summary>
        /// Z of the reference along Vector; X stays as near as it can.
        /// </summary>
        public void RefMatrix_SetZ(Vector3 Vector, bool LinkToTarget)
        {
            Vector3 Z = Unit(Vector);
            Vector3 X = pvPerpendicular(new Vector3(_RefMatrix.x), Z, new Vector3(_RefMatrix.y).Cross(Z));
            pvSetRefAxes(X, Z.Cross(X), Z, LinkToTarget);
        }

        /// <summary>
        /// Turns the reference about its X axis so that Z points towards Vector (a Vector along X
        /// changes nothing).
        /// </summary>
        public void RefMatrix_RotateAround_X_To_Vector(Vector3 Vector, bool LinkToTarget)
        {
            Vector3 X = new Vector3(_RefMatrix.x);
            Vector3 Z = pvPerpendicular(Vector, X, new Vector3(0, 0, 0));
            if (Z.Length() < cTolerance)
                return;
            pvSetRefAxes(X, Z.Cross(X), Z, LinkToTarget);
        }

        /// <summary>
        /// Turns the reference about its own X, then Y, then Z axis.
        /// </summary>
        public void RefMatrix_RotateXYZ_Local(Vector3 Angles, bool LinkToTarget)
        {
            RefMatrix_Set(_RefMatrix.Multiply(RotationXYZ(Angles)), LinkToTarget);
        }
        #endregion

        #region Target Frame
        public void SetTargetMatrixTranslation(Vector3 Position)
        {
            _TargetMatrix.Translation = Position;
        }

        /// <summary>
        /// Turns the target about its own X, then Y, then Z axis.
        /// </summary>
        public void TargetMatrix_RotateXYZ_Local(Vector3 Angles)
        {
            _TargetMatrix = _TargetMatrix.Multiply(RotationXYZ(Angles));
        }

        /// <summary>
        /// Turns the target about its Z axis so that X points towards Vector.
        /// </summary>
        public void TargetMatrix_RotateAround_Z_To_Vector(Vector3 Vector)
        {
            Vector3 Z = new Vector3(_TargetMatrix.z);
            Vector3 X = pvPerpendicular(Vector, Z, new Vector3(0, 0, 0));
            if (X.Length() < cTolerance)
                return;
            _TargetMatrix = Frame(X, Z.Cross(X), Z, _TargetMatrix.Translation);
        }

        public void TargetMatrix_RotateAround_Z_Towards_Point(Vector3 Point)
        {
            TargetMatrix_RotateAround_Z_To_Vector(Point.Subtract(_TargetMatrix.Translation));
        }

        /// <summary>
        /// Sets the Z angle of the EulerXYZ angles of the target relative to Reference; the other
        /// two angles and the position are kept.
        /// </summary>
        public void TargetMatrix_SetZ_Of_EulerXYZ(Matrix4 Reference, double Angle)
        {
            Vector3 Angles = AnglesXYZ(Reference.Inverse().Multiply(_TargetMatrix));
            Angles.z = Angle;
            Matrix4 Target = Reference.Multiply(RotationXYZ(Angles));
            Target.Translation = _TargetMatrix.Translation;
            _TargetMatrix = Target;
        }

        /// <summary>
        /// Pivots the tool about the TCP so that the torch (-Z of the tool) leans from the Z axis
        /// of the reference towards Position, by an angle kept between MinAngle and MaxAngle.
        /// </summary>
        public void PivotToolTowardsPosition(Vector3 Position, double MinAngle, double MaxAngle)
        {
            Vector3 RefZ = Unit(new Vector3(_RefMatrix.z));
            Vector3 Direction = Unit(Position.Subtract(_TargetMatrix.Translation));
            Vector3 Side = pvPerpendicular(Direction, RefZ, pvPerpendicular(new Vector3(_TargetMatrix.z).Multiply(-1), RefZ, new Vector3(0, 0, 0)));
            double Angle = Math.Min(Math.Max(pvAngle(RefZ, Direction), MinAngle), MaxAngle);

            Vector3 Torch = RefZ;
            if (Side.Length() > cTolerance)
                Torch = RefZ.Multiply(Math.Cos(Angle)).Add(Side.Multiply(Math.Sin(Angle)));

            Vector3 Z = Unit(Torch.Multiply(-1));
            Vector3 X = pvPerpendicular(new Vector3(_TargetMatrix.x), Z, new Vector3(_TargetMatrix.y).Cross(Z));
            _TargetMatrix = Frame(X, Z.Cross(X), Z, _TargetMatrix.Translation);
        }
        #endregion

        #region Angles For Display
        /// <summary>
        /// Lean of the torch along the path: its angle in the XZ plane of the reference.
        /// </summary>
        public double GetPathAngle()
        {
            Vector3 Torch = pvTorchInReference();
            return Math.Atan2(Torch.x, Torch.z);
        }

        /// <summary>
        /// Lean of the torch across the path: its angle in the YZ plane of the reference.
        /// </summary>
        public double GetToolAngleInYZ_Plane()
        {
            Vector3 Torch = pvTorchInReference();
            return Math.Atan2(Torch.y, Torch.z);
        }

        /// <summary>
        /// Angle between the torch (-Z of the tool) and Z of the reference.
        /// </summary>
        public double TargetMatrixAngleToolZandRefZ()
        {
            return pvAngle(new Vector3(_TargetMatrix.z).Multiply(-1), new Vector3(_RefMatrix.z));
        }
        #endregion

        /// <summary>
        /// Writes the target frame and the reference to Target.
        /// </summary>
        public void UpdateTarget(ref RsTarget Target)
        {
            new LgTarget(Target).SetTargetMatrix(this);
        }

        #region Shared Helpers
        /// <summary>
        /// Half a turn about X: the target frame of a reference with no offset and no angles.
        /// </summary>
        internal static Matrix4 Flip
        {
            get { return Frame(new Vector3(1, 0, 0), new Vector3(0, -1, 0), new Vector3(0, 0, -1), new Vector3(0, 0, 0)); }
        }

        internal static Matrix4 Frame(Vector3 X, Vector3 Y, Vector3 Z, Vector3 Translation)
        {
            Matrix4 Result = new Matrix4(Translation);
            Result.x = new Vector4(X, 0);
            Result.y = new Vector4(Y, 0);
            Result.z = new Vector4(Z, 0);
            return Result;
        }

        internal static Vector3 Unit(Vector3 Vector)
        {
            Vector.Normalize();
            return Vector;
        }

        /// <summary>
        /// Vector turned by Angle (right hand) about the unit vector Axis.
        /// </summary>
        internal static Vector3 Rotate(Vector3 Vector, Vector3 Axis, double Angle)
        {
            double Cos = Math.Cos(Angle);
            return Vector.Multiply(Cos).Add(Axis.Cross(Vector).Multiply(Math.Sin(Angle))).Add(Axis.Multiply(Axis.Dot(Vector) * (1 - Cos)));
        }

        /// <summary>
        /// RotX(Angles.x) * RotY(Angles.y) * RotZ(Angles.z), no translation.
        /// </summary>
        internal static Matrix4 RotationXYZ(Vector3 Angles)
        {
            return pvAxisRotation(new Vector3(1, 0, 0), Angles.x)
                .Multiply(pvAxisRotation(new Vector3(0, 1, 0), Angles.y))
                .Multiply(pvAxisRotation(new Vector3(0, 0, 1), Angles.z));
        }

        /// <summary>
        /// The angles of RotationXYZ that give the rotation of Matrix.
        /// </summary>
        internal static Vector3 AnglesXYZ(Matrix4 Matrix)
        {
            Vector3 X = new Vector3(Matrix.x);
            Vector3 Y = new Vector3(Matrix.y);
            Vector3 Z = new Vector3(Matrix.z);
            double AngleY = Math.Asin(Math.Max(-1.0, Math.Min(1.0, Z.x)));
            if (Math.Abs(Z.x) > 1 - 1e-12)
                return new Vector3(Math.Atan2(Y.z, Y.y), AngleY, 0);
            return new Vector3(Math.Atan2(-Z.y, Z.z), AngleY, Math.Atan2(-Y.x, X.x));
        }

        /// <summary>
        /// The numbers as text that reads back the same on any machine.
        /// </summary>
        internal static string NumbersToText(params double[] Numbers)
        {
            string[] Texts = new string[Numbers.Length];
            for (int i = 0; i < Numbers.Length; i++)
                Texts[i] = Numbers[i].ToString("R", CultureInfo.InvariantCulture);
            return string.Join(";", Texts);
        }

        /// <summary>
        /// Null when Text does not hold Count numbers.
        /// </summary>
        internal static double[] TextToNumbers(string Text, int Count)
        {
            string[] Texts = (Text ?? string.Empty).Split(';');
            if (Texts.Length != Count)
                return null;
            double[] Numbers = new double[Count];
            for (int i = 0; i < Count; i++)
            {
                if (!double.TryParse(Texts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out Numbers[i]))
                    return null;
            }
            return Numbers;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Translation(Offset) * RotXYZ(AngleXYS): the target in the reference, turned back over.
        /// </summary>
        private Matrix4 pvLocal()
        {
            return _RefMatrix.Inverse().Multiply(_TargetMatrix).Multiply(Flip);
        }

        private void pvSetLocal(Matrix4 Local)
        {
            _TargetMatrix = _RefMatrix.Multiply(Local).Multiply(Flip);
        }

        private void pvSetRefAxes(Vector3 X, Vector3 Y, Vector3 Z, bool LinkToTarget)
        {
            RefMatrix_Set(Frame(X, Y, Z, _RefMatrix.Translation), LinkToTarget);
        }

        /// <summary>
        /// The unit part of Vector square to the unit vector Axis, or Fallback (made square and
        /// unit) when Vector lies along Axis.
        /// </summary>
        private static Vector3 pvPerpendicular(Vector3 Vector, Vector3 Axis, Vector3 Fallback)
        {
            Vector3 Result = Vector.Subtract(Axis.Multiply(Axis.Dot(Vector)));
            if (Result.Length() < cTolerance)
                Result = Fallback.Subtract(Axis.Multiply(Axis.Dot(Fallback)));
            return Unit(Result);
        }

        private static double pvAngle(Vector3 A, Vector3 B)
        {
            double Lengths = A.Length() * B.Length();
            if (Lengths < cTolerance)
                return 0;
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, A.Dot(B) / Lengths)));
        }

        /// <summary>
        /// Point in the turned-over tool frame (Z up the torch).
        /// </summary>
        private Vector3 pvInTurnedTool(Vector3 Point)
        {
            Matrix4 Tool = _TargetMatrix.Multiply(Flip);
            Vector3 Difference = Point.Subtract(Tool.Translation);
            return new Vector3(Difference.Dot(new Vector3(Tool.x)), Difference.Dot(new Vector3(Tool.y)), Difference.Dot(new Vector3(Tool.z)));
        }

        /// <summary>
        /// The torch direction (-Z of the tool) in the axes of the reference.
        /// </summary>
        private Vector3 pvTorchInReference()
        {
            Vector3 Torch = new Vector3(_TargetMatrix.z).Multiply(-1);
            return new Vector3(Torch.Dot(new Vector3(_RefMatrix.x)), Torch.Dot(new Vector3(_RefMatrix.y)), Torch.Dot(new Vector3(_RefMatrix.z)));
        }

        private static Matrix4 pvAxisRotation(Vector3 Axis, double Angle)
        {
            return Frame(Rotate(new Vector3(1, 0, 0), Axis, Angle), Rotate(new Vector3(0, 1, 0), Axis, Angle),
                         Rotate(new Vector3(0, 0, 1), Axis, Angle), new Vector3(0, 0, 0));
        }
        #endregion
    }
}
