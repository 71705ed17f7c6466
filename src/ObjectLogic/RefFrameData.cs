using ABB.Robotics.Math;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// One point of a path as LgPathMath works on it: the reference frame of the target (its
    /// origin is the point on the path), and whether LgPathMath changed that frame.
    /// </summary>
    public class RefFrameData
    {
        /// <summary>
        /// Index of the path item in the item list, or of the position in PositionData.
        /// </summary>
        public int PathItemIndex;
        public int InstructionType;
        public int MotionType;
        public bool IsCircTarget;
        public Matrix4 RefMatrix;

        /// <summary>
        /// Unit vector of the travel direction at the point (zero until UpdatePathVectors).
        /// </summary>
        public Vector3 PathVector;
        public bool Modified;

        public RefFrameData(int PathItemIndex, int InstructionType, int MotionType, bool IsCircTarget, Matrix4 RefMatrix)
        {
            this.PathItemIndex = PathItemIndex;
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;
            this.IsCircTarget = IsCircTarget;
            this.RefMatrix = RefMatrix;
            this.PathVector = new Vector3(0, 0, 0);
            this.Modified = false;
        }
    }
}
