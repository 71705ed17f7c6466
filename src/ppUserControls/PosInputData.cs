using ABB.Robotics.Math;

namespace ProcessPac.ppUserControls
{
    /// <summary>
    /// What a PosInput asks for and what it holds: its label texts, the picker's selection and snap
    /// mode while it waits for a pick, whether a face must be picked, whether a pick sets its
    /// position, whether it is a direction (vector) input, and its last value. A form keeps one per
    /// input and step and hands it to ActivateControl again to bring the value back.
    /// </summary>
    public class PosInputData
    {
        public string LabelText;
        public string VectorLabelText;
        public bool SelectFace;
        public bool PickPosition;
        public bool IsVectorInput;
        public Vector3 Position;
        public Vector3 FaceNormal;
        public bool PickPositionValid;
        private int _SelectionMode;
        private int _SnapMode;

        public PosInputData()
            : this(string.Empty, string.Empty, 0, 0, false, true, false)
        {
        }

        public PosInputData(string LabelText, string VectorLabelText, int SelectionMode, int SnapMode, bool SelectFace, bool PickPosition)
            : this(LabelText, VectorLabelText, SelectionMode, SnapMode, SelectFace, PickPosition, false)
        {
        }

        public PosInputData(string LabelText, string VectorLabelText, int SelectionMode, int SnapMode, bool SelectFace, bool PickPosition, bool IsVectorInput)
        {
            this.LabelText = LabelText ?? string.Empty;
            this.VectorLabelText = VectorLabelText ?? string.Empty;
            _SelectionMode = SelectionMode;
            _SnapMode = SnapMode;
            this.SelectFace = SelectFace;
            this.PickPosition = PickPosition;
            this.IsVectorInput = IsVectorInput;
            this.FaceNormal = new Vector3(0, 0, 1);
        }

        /// <summary>
        /// The picker's selection mode (as int) while the input waits for a pick.
        /// </summary>
        public int SelectionMode
        {
            get { return _SelectionMode; }
            set { _SelectionMode = value; }
        }

        /// <summary>
        /// The picker's snap mode (as int) while the input waits for a pick.
        /// </summary>
        public int SnapMode
        {
            get { return _SnapMode; }
            set { _SnapMode = value; }
        }

        public PosInputData Copy()
        {
            PosInputData data = new PosInputData(LabelText, VectorLabelText, _SelectionMode, _SnapMode, SelectFace, PickPosition, IsVectorInput);
            data.Position = Position;
            data.FaceNormal = FaceNormal;
            data.PickPositionValid = PickPositionValid;
            return data;
        }
    }
}
