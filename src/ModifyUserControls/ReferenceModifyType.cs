/*
 * Describes one change to a target reference, either setting a vector or rotating around one, and
 * turns that choice into display text built from UIHelper strings.
 */
namespace ProcessPac.ModifyUserControls
{
    internal class ReferenceModifyType
    {
        public int TargetReferenceType;
        public int SetVector;
        public int RotateAroundVector;

        /// <summary>
        /// The rotate-around index comes before the set-vector index in the argument list, the
        /// reverse of the field order, so callers must pass them in that order.
        /// </summary>
        public ReferenceModifyType(int TargetReferenceType, int RotateAroundVector, int SetVector)
        {
            this.TargetReferenceType = TargetReferenceType;
            this.SetVector = SetVector;
            this.RotateAroundVector = RotateAroundVector;
        }

        public override string ToString()
        {
            // A SetVector of -1 marks a rotation; any other value marks a set operation.
            if (SetVector != -1)
            {
                return SetVectorText(TargetReferenceType, SetVector);
            }
            return UIHelper.TextRotateAround + " " + UIHelper.TextVectorIndex(RotateAroundVector);
        }

        private string SetVectorText(int TargetReferenceType, int SetVector)
        {
            // Reference types 5 and 1 get fixed names and ignore the vector index; every other
            // type names the vector by its SetVector index.
            if (this.TargetReferenceType == 5)
            {
                return UIHelper.TextSet + " " + UIHelper.TextBasePlateNormal;
            }
            if (this.TargetReferenceType == 1)
            {
                return UIHelper.TextSet + " " + UIHelper.TextSearchVector;
            }
            return UIHelper.TextSet + " " + UIHelper.TextVectorIndex(SetVector) + " " + UIHelper.Textvector;
        }
    }
}
