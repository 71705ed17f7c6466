using System;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.ppUserControls
{
    /// <summary>
    /// Input of one position, or of one direction (a face normal or an axis of a frame), in a
    /// create or modify form. It shows the value in the chosen reference frame and takes it either
    /// from the form after a pick in the graphics (Position, Matrix) or from typing (ValueChanged).
    /// The arrow button raises SelectPosInput; the form then arms the input (ShowArrow) for the
    /// next pick. A valid value is marked in the graphics by a sphere, a direction by an arrow.
    /// </summary>
    public partial class PosInput : UserControl
    {
        #region Variables

        public delegate void PosInputEventHandler(object r, EventArgs e);
        public event PosInputEventHandler SelectPosInput;
        public event PosInputEventHandler ValueChanged;

        private int _Index;
        private int _ShowVector = 2;
        private int _ReferenceIndex;
        private bool _IsVectorInput;
        private bool _IsActive;
        private bool _ShowArrow;
        private bool _AutoViewCenter = true;
        private bool _PickPositionValid;
        private bool _GraphicsHidden;
        private bool _BlockEvents;
        private double _IndicatorSize = 0.005;
        private Matrix4 _Matrix = Matrix4.Identity;
        private Vector3 _FaceNormal = new Vector3(0, 0, 1);
        private PosInputData _Data = new PosInputData();
        private RefCoordSys _RefCoordSys;
        private bool _HasFixedReference;
        private Matrix4 _FixedReference = Matrix4.Identity;
        private TemporaryGraphic _IndicatorPosition;
        private TemporaryGraphic _IndicatorVector;

        /// <summary>
        /// A direction is drawn this many indicator sizes long.
        /// </summary>
        private const double cArrowLengthFactor = 10.0;

        #endregion

        public PosInput()
        {
            InitializeComponent();
            BuildControls();
        }

        public PosInput(int Index)
            : this()
        {
            _Index = Index;
        }

        /// <summary>
        /// A direction input showing the axis ShowVector (0 x, 1 y, 2 z) of its frame.
        /// </summary>
        public PosInput(int Index, int ShowVector)
            : this()
        {
            _Index = Index;
            _ShowVector = ShowVector;
            _IsVectorInput = true;
        }

        #region Properties

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// The axis of the frame a direction input shows: 0 x, 1 y, 2 z.
        /// </summary>
        public int ShowVector
        {
            get { return _ShowVector; }
            set
            {
                _ShowVector = value;
                _FaceNormal = pvAxis(_Matrix, _ShowVector);
                UpdateNumTextBoxArray();
            }
        }

        /// <summary>
        /// An inactive input shows its boxes greyed out; the forms skip it when they step to the
        /// next input.
        /// </summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                _IsActive = value;
                pvEnableControls();
            }
        }

        /// <summary>
        /// The input is armed for the next pick: its button is shown pressed, its marker red, and
        /// the picker takes the input's selection and snap mode.
        /// </summary>
        public bool ShowArrow
        {
            get { return _ShowArrow; }
            set
            {
                _ShowArrow = value;
                m_Arrow.BackColor = _ShowArrow ? SystemColors.Highlight : SystemColors.Control;
                m_Arrow.UseVisualStyleBackColor = !_ShowArrow;
                if (_ShowArrow)
                {
                    GraphicControl graphicControl = Helper.GetGraphicControl();
                    if (graphicControl != null)
                    {
                        graphicControl.Picker.SelectionMode = (SelectionModes)_Data.SelectionMode;
                        graphicControl.Picker.SnapMode = (SnapMode)_Data.SnapMode;
                    }
                }
                pvShowIndicator();
            }
        }

        public bool AutoViewCenter
        {
            get { return _AutoViewCenter; }
            set { _AutoViewCenter = value; }
        }

        /// <summary>
        /// True once the input holds a value: a pick, a typed value or a valid start value.
        /// </summary>
        public bool PickPositionValid
        {
            get { return _PickPositionValid; }
        }

        /// <summary>
        /// The input wants a face to be picked.
        /// </summary>
        public bool SelectFace
        {
            get { return _Data.SelectFace; }
        }

        /// <summary>
        /// The position in world coordinates. Setting it keeps the frame's orientation, makes the
        /// value valid and marks it in the graphics.
        /// </summary>
        public Vector3 Position
        {
            get { return _Matrix.Translation; }
            set
            {
                Matrix4 matrix = _Matrix;
                matrix.Translation = value;
                pvSetMatrix(matrix, true);
            }
        }

        /// <summary>
        /// The direction in world coordinates, of unit length.
        /// </summary>
        public Vector3 FaceNormal
        {
            get { return _FaceNormal; }
        }

        /// <summary>
        /// The frame in world coordinates: its translation is the position, its axis ShowVector
        /// the direction. Setting it makes the value valid.
        /// </summary>
        public Matrix4 Matrix
        {
            get { return _Matrix; }
            set { pvSetMatrix(value, true); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the index and the reference the values are shown in: the current choice of the
        /// reference list (or its entry ReferenceIndex while nothing is chosen).
        /// </summary>
        public void InitControl(int Index, int ReferenceIndex, RefCoordSys RefCoordSys)
        {
            InitControl(Index, ReferenceIndex);
            _RefCoordSys = RefCoordSys;
            _HasFixedReference = false;
            UpdateNumTextBoxArray();
        }

        /// <summary>
        /// Sets the index and a fixed reference frame (in world coordinates) for the values.
        /// </summary>
        public void InitControl(int Index, int ReferenceIndex, Matrix4 Reference)
        {
            InitControl(Index, ReferenceIndex);
            _RefCoordSys = null;
            _HasFixedReference = true;
            _FixedReference = Reference;
            UpdateNumTextBoxArray();
        }

        /// <summary>
        /// Sets the index and the reference entry only; the reference itself stays.
        /// </summary>
        public void InitControl(int Index, int ReferenceIndex)
        {
            _Index = Index;
            _ReferenceIndex = ReferenceIndex;
        }

        /// <summary>
        /// Makes the input active with the given data, bringing back the value the data holds.
        /// IndicatorSize is the radius of the marker in metres.
        /// </summary>
        public void ActivateControl(PosInputData Data, double IndicatorSize)
        {
            _Data = Data ?? new PosInputData();
            _IndicatorSize = IndicatorSize;
            if (_Data.IsVectorInput)
                _IsVectorInput = true;
            m_Values.LabelText = _IsVectorInput && _Data.VectorLabelText.Length > 0 ? _Data.VectorLabelText : _Data.LabelText;
            m_Values.LabelQuantity = _IsVectorInput ? BuiltinQuantity.None : BuiltinQuantity.Length;
            _PickPositionValid = _Data.PickPositionValid;
            Matrix4 matrix = _Matrix;
            if (_PickPositionValid)
            {
                matrix.Translation = _Data.Position;
                _FaceNormal = pvNormalized(_Data.FaceNormal);
            }
            _Matrix = matrix;
            IsActive = true;
            UpdateNumTextBoxArray();
            pvShowIndicator();
        }

        /// <summary>
        /// As ActivateControl(Data, IndicatorSize), starting from Matrix; Valid tells whether that
        /// start value counts as entered.
        /// </summary>
        public void ActivateControl(PosInputData Data, double IndicatorSize, Matrix4 Matrix, bool Valid)
        {
            ActivateControl(Data, IndicatorSize);
            pvSetMatrix(Matrix, false);
            _PickPositionValid = Valid || _PickPositionValid;
            pvShowIndicator();
        }

        /// <summary>
        /// A direction input for the axis ShowVector of Matrix.
        /// </summary>
        public void ActivateControl(PosInputData Data, double IndicatorSize, Matrix4 Matrix, int ShowVector, bool Valid)
        {
            _ShowVector = ShowVector;
            _IsVectorInput = true;
            ActivateControl(Data, IndicatorSize, Matrix, Valid);
        }

        /// <summary>
        /// The input's data with its present value and, while armed, the picker's present modes.
        /// </summary>
        public PosInputData GetActivePosInputData()
        {
            PosInputData data = _Data.Copy();
            data.Position = _Matrix.Translation;
            data.FaceNormal = _FaceNormal;
            data.PickPositionValid = _PickPositionValid;
            if (_ShowArrow)
            {
                GraphicControl graphicControl = Helper.GetGraphicControl();
                if (graphicControl != null)
                {
                    data.SelectionMode = (int)graphicControl.Picker.SelectionMode;
                    data.SnapMode = (int)graphicControl.Picker.SnapMode;
                }
            }
            return data;
        }

        /// <summary>
        /// Clears the marker and leaves the input inactive, unarmed and not entered. The last value
        /// stays: a form that closes on OK still reads its picks after the reset.
        /// </summary>
        public void ResetControl()
        {
            pvRemoveIndicator();
            _PickPositionValid = false;
            _ShowArrow = false;
            m_Arrow.UseVisualStyleBackColor = true;
            m_Arrow.BackColor = SystemColors.Control;
            IsActive = false;
            UpdateNumTextBoxArray();
        }

        /// <summary>
        /// Shows a new frame from the form without counting it as a new entry.
        /// </summary>
        public void MatrixUpdate(Matrix4 Matrix)
        {
            pvSetMatrix(Matrix, false);
        }

        /// <summary>
        /// As MatrixUpdate(Matrix), with the values shown relative to Reference from now on.
        /// </summary>
        public void MatrixUpdate(Matrix4 Matrix, Matrix4 Reference)
        {
            _RefCoordSys = null;
            _HasFixedReference = true;
            _FixedReference = Reference;
            pvSetMatrix(Matrix, false);
        }

        /// <summary>
        /// Shows the value again in the present reference, e.g. after another reference was chosen.
        /// </summary>
        public void UpdateNumTextBoxArray()
        {
            Matrix4 reference = pvReference();
            Vector3 shown;
            if (_IsVectorInput)
                shown = reference.Inverse().MultiplyVector(_FaceNormal);
            else
                shown = reference.Inverse().MultiplyPoint(_Matrix.Translation);
            _BlockEvents = true;
            try
            {
                m_Values[0].Value = shown.x;
                m_Values[1].Value = shown.y;
                m_Values[2].Value = shown.z;
            }
            finally
            {
                _BlockEvents = false;
            }
        }

        /// <summary>
        /// Turns the view to the position.
        /// </summary>
        public void SetViewCenter()
        {
            Helper.SetViewCenter(_Matrix.Translation);
        }

        /// <summary>
        /// Takes the marker out of the graphics while the form is hidden, and back when shown.
        /// </summary>
        public void TemporaryShowControl(bool Show)
        {
            _GraphicsHidden = !Show;
            pvShowIndicator();
        }

        #endregion

        #region GUI Methods

        private void BuildControls()
        {
            m_Values.NumTextBoxes = 3;
            m_Values.ShowLabel = true;
            m_Values.LabelQuantity = BuiltinQuantity.Length;
            pvEnableControls();
        }

        /// <summary>
        /// A position that no pick may set (e.g. the previous position) is shown read-only.
        /// </summary>
        private void pvEnableControls()
        {
            bool pickable = _IsVectorInput || _Data.PickPosition;
            m_Arrow.Enabled = _IsActive && pickable;
            m_Values.Enabled = _IsActive;
            m_Values.ReadOnly = !pickable;
        }

        private void m_Arrow_Click(object sender, EventArgs e)
        {
            if (SelectPosInput != null)
                SelectPosInput(this, EventArgs.Empty);
        }

        /// <summary>
        /// A typed value, read in the present reference, becomes the new position or direction.
        /// </summary>
        private void m_Values_ValueChanged(object sender, EventArgs e)
        {
            if (_BlockEvents)
                return;
            Matrix4 reference = pvReference();
            Vector3 typed = new Vector3(m_Values[0].Value, m_Values[1].Value, m_Values[2].Value);
            if (_IsVectorInput)
            {
                Vector3 normal = reference.MultiplyVector(typed);
                if (normal.Length() == 0)
                {
                    UpdateNumTextBoxArray();
                    return;
                }
                _FaceNormal = pvNormalized(normal);
            }
            else
            {
                Matrix4 matrix = _Matrix;
                matrix.Translation = reference.MultiplyPoint(typed);
                _Matrix = matrix;
            }
            _PickPositionValid = true;
            pvShowIndicator();
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Private Helpers

        private void pvSetMatrix(Matrix4 Matrix, bool NewEntry)
        {
            _Matrix = Matrix;
            _FaceNormal = pvNormalized(pvAxis(Matrix, _ShowVector));
            if (NewEntry)
            {
                _PickPositionValid = true;
                if (_AutoViewCenter)
                    SetViewCenter();
            }
            UpdateNumTextBoxArray();
            pvShowIndicator();
        }

        /// <summary>
        /// The frame (in world coordinates) the values are shown in.
        /// </summary>
        private Matrix4 pvReference()
        {
            if (_HasFixedReference)
                return _FixedReference;
            if (_RefCoordSys != null)
            {
                RefCoordSysItem item = _RefCoordSys.Current;
                if (item == null && _ReferenceIndex >= 0 && _ReferenceIndex < _RefCoordSys.Items.Count)
                    item = _RefCoordSys.Items[_ReferenceIndex];
                if (item != null)
                    return item.GetGlobalMatrixFromReference(Matrix4.Identity);
            }
            return Matrix4.Identity;
        }

        private static Vector3 pvAxis(Matrix4 Matrix, int Axis)
        {
            switch (Axis)
            {
                case 0:
                    return new Vector3(Matrix.x);
                case 1:
                    return new Vector3(Matrix.y);
                default:
                    return new Vector3(Matrix.z);
            }
        }

        private static Vector3 pvNormalized(Vector3 v)
        {
            Vector3 n = v;
            n.Normalize();
            return n;
        }

        /// <summary>
        /// Draws the marker of a valid value: a sphere at the position, and for a direction an
        /// arrow from it, red while armed.
        /// </summary>
        private void pvShowIndicator()
        {
            pvRemoveIndicator();
            if (!_PickPositionValid || !_IsActive || _GraphicsHidden)
                return;
            GraphicControl graphicControl = Helper.GetGraphicControl();
            if (graphicControl == null)
                return;
            Color color = _ShowArrow ? Color.Red : Color.Orange;
            Vector3 position = _Matrix.Translation;
            _IndicatorPosition = graphicControl.TemporaryGraphics.DrawSphere(position, _IndicatorSize, color);
            if (_IsVectorInput)
            {
                Vector3 tip = position.Add(_FaceNormal.Multiply(_IndicatorSize * cArrowLengthFactor));
                _IndicatorVector = graphicControl.TemporaryGraphics.DrawArrow(position, tip, _IndicatorSize / 2, 0.3, color);
            }
        }

        private void pvRemoveIndicator()
        {
            if (_IndicatorPosition != null)
            {
                _IndicatorPosition.Delete();
                _IndicatorPosition = null;
            }
            if (_IndicatorVector != null)
            {
                _IndicatorVector.Delete();
                _IndicatorVector = null;
            }
        }

        #endregion
    }
}
