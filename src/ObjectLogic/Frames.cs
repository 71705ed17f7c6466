/*
 * Builds three orientation frames for one target (before, at and after the point) along with
 * instruction and motion type numbers and a circular-target flag. Each computed frame has its
 * origin at the target position and takes its x axis from a path direction. Its y and z axes come
 * from a reference vector zv by cross products, so the axes stay orthonormal. The constructors
 * pick which static helper fills which frame.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ProcessPac.Properties;

namespace ProcessPac.ObjectLogic
{
    public class Frames
    {
        public Matrix4 FrameBefore;
        public Matrix4 Frame;
        public Matrix4 FrameAfter;
        public int InstructionType;
        public int MotionType;

        public bool IsCircTarget;

        public Frames()
        {
            this.FrameBefore = new Matrix4();
            this.Frame = new Matrix4();
            this.FrameAfter = new Matrix4();
            this.InstructionType = 64;
            this.MotionType = 1;

            this.IsCircTarget = false;
        }

        /// <summary>
        /// Uses one given frame as the before, at and after frame.
        /// </summary>
        public Frames(Matrix4 Frame, int InstructionType, int MotionType, bool IsCircTarget)
        {
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;

            this.IsCircTarget = IsCircTarget;

            this.FrameBefore = Frame;
            this.Frame = Frame;
            this.FrameAfter = Frame;
        }

        /// <summary>
        /// PosBefore and PosAfter are the neighbouring points: FrameBefore follows the arrival
        /// direction, FrameAfter the departure direction, and Frame their bisector.
        /// </summary>
        public Frames(Vector3 Trans, Vector3 PosBefore, Vector3 PosAfter, Vector3 zv, int InstructionType, int MotionType, bool IsCircTarget)
        {
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;

            this.IsCircTarget = IsCircTarget;

            this.FrameBefore = RefFrameNegX(Trans, PosBefore, zv);
            this.Frame = RefFrameFrame(Trans, PosBefore, PosAfter, zv);
            this.FrameAfter = RefFramePosX(Trans, PosAfter, zv);
        }

        public Frames(Vector3 Trans, Vector3 PosX, Vector3 zv, int CalcMethod, int InstructionType, int MotionType, bool IsCircTarget)
        {
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;

            this.IsCircTarget = IsCircTarget;

            // CalcMethod 1 aims x from PosX toward Trans; 0 and any other value aim x from Trans
            // toward PosX.
            switch (CalcMethod)
            {
                case 0:
                    this.FrameBefore = RefFramePosX(Trans, PosX, zv);
                    break;
                case 1:
                    this.FrameBefore = RefFrameNegX(Trans, PosX, zv);
                    break;
                default:
                    this.FrameBefore = RefFramePosX(Trans, PosX, zv);
                    break;
            }

            // All three frames end up with the same orientation.
            this.Frame = this.FrameBefore;
            this.FrameAfter = this.FrameBefore;
        }

        /// <summary>
        /// The x axis bisects the arrival and departure directions. Example: Trans (0,0,0), NegX
        /// (-1,0,0) and PosX (0,1,0) give unit vectors (0,1,0) and (1,0,0), so x is
        /// (0.707,0.707,0).
        /// </summary>
        private static Matrix4 RefFrameFrame(Vector3 Trans, Vector3 NegX, Vector3 PosX, Vector3 zv)
        {
            Vector3 PosXV;
            Vector3 BiNormal;
            Vector3 Normal;
            Vector3 VecToNegX;
            Vector3 ZDir;

            Matrix4 RefFrame;

            PosXV = PosX - Trans;
            PosXV.Normalize();

            VecToNegX = Trans - NegX;
            VecToNegX.Normalize();

            Normal = PosXV + VecToNegX;

            // A path that reverses makes the two unit vectors cancel, so x falls back to the
            // departure direction.
            if (Normal.AlmostEquals(new Vector3(0, 0, 0)))
                Normal = PosXV;

            Normal.Normalize();

            BiNormal = zv;
            BiNormal.Normalize();
            // y = zv × x is perpendicular to both, and z = x × y is then zv's component
            // perpendicular to x, normalized.
            BiNormal = BiNormal.Cross(Normal);
            // A near-zero length means zv is parallel to x; the error is only logged and a frame
            // is still returned.
            if (BiNormal.Length() < 1e-08)
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_TARGET_MATH_ERROR + ": ",
                                 Resources.OUTPUT_FaceNormalParallelToPath);
            BiNormal.Normalize();
            ZDir = Normal.Cross(BiNormal);
            ZDir.Normalize();

            // The origin comes from Trans; the three axis vectors are then overwritten with w set
            // to 0.
            RefFrame = new Matrix4(Trans);
            RefFrame.x = new Vector4(Normal, 0);
            RefFrame.y = new Vector4(BiNormal, 0);
            RefFrame.z = new Vector4(ZDir, 0);

            return RefFrame;
        }

        /// <summary>
        /// x points from Trans toward PosX. Example: Trans (0,0,0), PosX (1,0,0) and zv (0,0,1)
        /// give y = (0,1,0) and z = (0,0,1), the identity orientation.
        /// </summary>
        private static Matrix4 RefFramePosX(Vector3 Trans, Vector3 PosX, Vector3 zv)
        {
            Vector3 Normal;
            Vector3 BiNormal;
            Vector3 PosXV;

            Matrix4 RefFrame;

            PosXV = PosX - Trans;
            PosXV.Normalize();

            BiNormal = zv;
            BiNormal.Normalize();
            Normal = BiNormal.Cross(PosXV);
            if (Normal.Length() < 1e-08)
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_TARGET_MATH_ERROR + ": ",
                                 Resources.OUTPUT_FaceNormalParallelToPath);
            Normal.Normalize();
            // Recomputing z from x and y keeps the frame orthonormal even when zv is not
            // perpendicular to the path.
            BiNormal = PosXV.Cross(Normal);
            BiNormal.Normalize();

            RefFrame = new Matrix4(Trans);
            RefFrame.x = new Vector4(PosXV, 0);
            RefFrame.y = new Vector4(Normal, 0);
            RefFrame.z = new Vector4(BiNormal, 0);

            return RefFrame;
        }

        /// <summary>
        /// Same construction as RefFramePosX, but x points from NegX toward Trans, the direction of
        /// arrival.
        /// </summary>
        private static Matrix4 RefFrameNegX(Vector3 Trans, Vector3 NegX, Vector3 zv)
        {
            Vector3 NegXV;
            Vector3 BiNormal;
            Vector3 Normal;

            Matrix4 RefFrame;

            NegXV = Trans - NegX;
            NegXV.Normalize();

            BiNormal = zv;
            BiNormal.Normalize();
            Normal = BiNormal.Cross(NegXV);
            if (Normal.Length() < 1e-08)
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_TARGET_MATH_ERROR + ": ",
                                 Resources.OUTPUT_FaceNormalParallelToPath);
            Normal.Normalize();
            BiNormal = NegXV.Cross(Normal);
            BiNormal.Normalize();

            RefFrame = new Matrix4(Trans);
            RefFrame.x = new Vector4(NegXV, 0);
            RefFrame.y = new Vector4(Normal, 0);
            RefFrame.z = new Vector4(BiNormal, 0);

            return RefFrame;
        }
    }
}
