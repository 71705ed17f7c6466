/*
 * Lets the user build an ordered chain of part edges by picking faces in the graphics view and
 * turns that chain into a list of facet points. It also captures a base position and normal
 * through a PosInput control. A pick on a face goes to GraphicPicker_GraphicPick, which appends
 * the boundary edge under the pick point to three parallel collections: list-box rows, _edges and
 * _directionReversed. Row 0 of the list box is a fixed "add edge" entry, so row i always maps to
 * _edges[i-1] and _directionReversed[i-1]. Every reorder, delete or clear must keep that mapping.
 * After each change, UpdateCurveIndicator regenerates m_allPointsList and redraws the indicators.
 * Two handlers share the GraphicPicker.GraphicPick event, and boolean flags record which one is
 * attached so that neither is attached twice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;

using ProcessPac.ppUserControls;
using PathGeneration;

namespace ProcessPac.CreateForms
{
    /// <summary>
    /// Derives from UCBase: it overrides that base's pick handler and TemporaryShowOrHideControl,
    /// and reports OK-button availability through SendOKEnabled.
    /// </summary>
    public class ucPathFromEdge : UCBase
    {
        #region Begin Generated Code
        #region Designer Generated Code
        private System.Windows.Forms.Button _btnDelete;
        private System.Windows.Forms.Button _btnClearAllEdges;
        private System.Windows.Forms.Label _edgesListLabel;
        /// <summary>
        /// Row 0 holds the add-edge text rather than an edge, and selecting it is what arms edge
        /// picking.
        /// </summary>
        private System.Windows.Forms.ListBox _edgeListCtrl;

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnDelete = new System.Windows.Forms.Button();
            this._btnClearAllEdges = new System.Windows.Forms.Button();
            this._edgesListLabel = new System.Windows.Forms.Label();
            this._edgeListCtrl = new System.Windows.Forms.ListBox();
            this.m_faceNormal = new ProcessPac.ppUserControls.PosInput();
            this._maxLength = new System.Windows.Forms.NumericUpDown();
            this._lbMaxLen = new System.Windows.Forms.Label();
            this._lbMaxAng = new System.Windows.Forms.Label();
            this._maxAngle = new System.Windows.Forms.NumericUpDown();
            this._btnChangeDirection = new System.Windows.Forms.Button();
            this._btnMoveUp = new System.Windows.Forms.Button();
            this._btnMoveDown = new System.Windows.Forms.Button();
            this._lbLenTolerance = new System.Windows.Forms.Label();
            this._lenTolerance = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._maxLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._lenTolerance)).BeginInit();
            this.SuspendLayout();
            //
            // _btnDelete
            //
            this._btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._btnDelete.Image = ProcessPac.Properties.Resources.Remove;
            this._btnDelete.Location = new System.Drawing.Point(304, 115);
            this._btnDelete.Name = "_btnDelete";
            this._btnDelete.Size = new System.Drawing.Size(25, 23);
            this._btnDelete.TabIndex = 4;
            this._btnDelete.UseVisualStyleBackColor = true;
            this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
            //
            // _btnClearAllEdges
            //
            this._btnClearAllEdges.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._btnClearAllEdges.Location = new System.Drawing.Point(3, 152);
            this._btnClearAllEdges.Name = "_btnClearAllEdges";
            this._btnClearAllEdges.Size = new System.Drawing.Size(64, 32);
            this._btnClearAllEdges.TabIndex = 10;
            this._btnClearAllEdges.Text = "Clear All";
            this._btnClearAllEdges.UseVisualStyleBackColor = true;
            this._btnClearAllEdges.Click += new System.EventHandler(this._btnClearAllEdges_Click);
            //
            // _edgesListLabel
            //
            this._edgesListLabel.AutoSize = true;
            this._edgesListLabel.Location = new System.Drawing.Point(3, 3);
            this._edgesListLabel.Name = "_edgesListLabel";
            this._edgesListLabel.Size = new System.Drawing.Size(80, 20);
            this._edgesListLabel.TabIndex = 0;
            this._edgesListLabel.Text = "Edge  List";
            //
            // _edgeListCtrl
            //
            this._edgeListCtrl.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this._edgeListCtrl.FormattingEnabled = true;
            this._edgeListCtrl.HorizontalScrollbar = true;
            this._edgeListCtrl.ItemHeight = 20;
            this._edgeListCtrl.Location = new System.Drawing.Point(3, 33);
            this._edgeListCtrl.Name = "_edgeListCtrl";
            this._edgeListCtrl.Size = new System.Drawing.Size(295, 104);
            this._edgeListCtrl.TabIndex = 1;
            this._edgeListCtrl.SelectedIndexChanged += new System.EventHandler(this._edgeListCtrl_SelectedIndexChanged);
            //
            // m_faceNormal
            //
            this.m_faceNormal.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.m_faceNormal.Index = 0;
            this.m_faceNormal.IsActive = false;
            this.m_faceNormal.Location = new System.Drawing.Point(3, 290);
            this.m_faceNormal.Name = "m_faceNormal";
            this.m_faceNormal.ShowArrow = false;
            this.m_faceNormal.Size = new System.Drawing.Size(326, 52);
            this.m_faceNormal.TabIndex = 11;
            //
            // _maxLength
            //
            this._maxLength.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this._maxLength.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._maxLength.Location = new System.Drawing.Point(179, 231);
            this._maxLength.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._maxLength.Name = "_maxLength";
            this._maxLength.Size = new System.Drawing.Size(150, 26);
            this._maxLength.TabIndex = 7;
            this._maxLength.ValueChanged += new System.EventHandler(this._maxLength_ValueChanged);
            //
            // _lbMaxLen
            //
            this._lbMaxLen.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._lbMaxLen.AutoSize = true;
            this._lbMaxLen.Location = new System.Drawing.Point(0, 232);
            this._lbMaxLen.Name = "_lbMaxLen";
            this._lbMaxLen.Size = new System.Drawing.Size(132, 20);
            this._lbMaxLen.TabIndex = 6;
            this._lbMaxLen.Text = "Max Length(mm):";
            //
            // _lbMaxAng
            //
            this._lbMaxAng.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._lbMaxAng.AutoSize = true;
            this._lbMaxAng.Location = new System.Drawing.Point(1, 268);
            this._lbMaxAng.Name = "_lbMaxAng";
            this._lbMaxAng.Size = new System.Drawing.Size(124, 20);
            this._lbMaxAng.TabIndex = 8;
            this._lbMaxAng.Text = "Max Angle(deg):";
            //
            // _maxAngle
            //
            this._maxAngle.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this._maxAngle.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this._maxAngle.Location = new System.Drawing.Point(179, 266);
            this._maxAngle.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this._maxAngle.Name = "_maxAngle";
            this._maxAngle.Size = new System.Drawing.Size(150, 26);
            this._maxAngle.TabIndex = 9;
            this._maxAngle.ValueChanged += new System.EventHandler(this._maxAngle_ValueChanged);
            //
            // _btnChangeDirection
            //
            this._btnChangeDirection.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._btnChangeDirection.Image = ProcessPac.Properties.Resources.ChangeDirection;
            this._btnChangeDirection.Location = new System.Drawing.Point(304, 156);
            this._btnChangeDirection.Name = "_btnChangeDirection";
            this._btnChangeDirection.Size = new System.Drawing.Size(25, 23);
            this._btnChangeDirection.TabIndex = 5;
            this._btnChangeDirection.UseVisualStyleBackColor = true;
            this._btnChangeDirection.Click += new System.EventHandler(this._btnChangeDirection_Click);
            //
            // _btnMoveUp
            //
            this._btnMoveUp.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._btnMoveUp.Image = ProcessPac.Properties.Resources.ArrowUp;
            this._btnMoveUp.Location = new System.Drawing.Point(304, 33);
            this._btnMoveUp.Name = "_btnMoveUp";
            this._btnMoveUp.Size = new System.Drawing.Size(25, 23);
            this._btnMoveUp.TabIndex = 2;
            this._btnMoveUp.UseVisualStyleBackColor = true;
            this._btnMoveUp.Click += new System.EventHandler(this._btnMoveUp_Click);
            //
            // _btnMoveDown
            //
            this._btnMoveDown.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._btnMoveDown.Image = ProcessPac.Properties.Resources.ArrowDown;
            this._btnMoveDown.Location = new System.Drawing.Point(304, 74);
            this._btnMoveDown.Name = "_btnMoveDown";
            this._btnMoveDown.Size = new System.Drawing.Size(25, 23);
            this._btnMoveDown.TabIndex = 3;
            this._btnMoveDown.UseVisualStyleBackColor = true;
            this._btnMoveDown.Click += new System.EventHandler(this._btnMoveDown_Click);
            //
            // _lbLenTolerance
            //
            this._lbLenTolerance.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._lbLenTolerance.AutoSize = true;
            this._lbLenTolerance.Location = new System.Drawing.Point(0, 197);
            this._lbLenTolerance.Name = "_lbLenTolerance";
            this._lbLenTolerance.Size = new System.Drawing.Size(173, 20);
            this._lbLenTolerance.TabIndex = 12;
            this._lbLenTolerance.Text = "Length Tolerance(mm):";
            //
            // _lenTolerance
            //
            this._lenTolerance.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this._lenTolerance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._lenTolerance.Location = new System.Drawing.Point(179, 194);
            this._lenTolerance.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._lenTolerance.Name = "_lenTolerance";
            this._lenTolerance.Size = new System.Drawing.Size(150, 26);
            this._lenTolerance.TabIndex = 13;
            this._lenTolerance.ValueChanged += new System.EventHandler(this._lenTolerance_ValueChanged);
            //
            // ucPathFromEdge
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(255, 345);
            this.Controls.Add(this._lbLenTolerance);
            this.Controls.Add(this._lenTolerance);
            this.Controls.Add(this._btnMoveDown);
            this.Controls.Add(this._btnMoveUp);
            this.Controls.Add(this._btnChangeDirection);
            this.Controls.Add(this._maxAngle);
            this.Controls.Add(this._lbMaxAng);
            this.Controls.Add(this._lbMaxLen);
            this.Controls.Add(this._maxLength);
            this.Controls.Add(this.m_faceNormal);
            this.Controls.Add(this._btnDelete);
            this.Controls.Add(this._btnClearAllEdges);
            this.Controls.Add(this._edgesListLabel);
            this.Controls.Add(this._edgeListCtrl);
            this.Name = "ucPathFromEdge";
            this.Size = new System.Drawing.Size(332, 293);
            ((System.ComponentModel.ISupportInitialize)(this._maxLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._lenTolerance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion End Generated Code

        /// <summary>
        /// InitializeComponent must run first because BuildControls reads and overrides properties
        /// of the designer-created controls, such as anchors, numeric minima and the scroll size.
        /// </summary>
        public ucPathFromEdge() : base()
        {
            InitializeComponent();

            BuildControls();
        }

        #region public fields and methods
        /// <summary>
        /// Returns the internal list itself; callers that change it also desynchronise it from the
        /// list box and from _directionReversed.
        /// </summary>
        public List<Edge> Edges
        {
            get
            {
                return _edges;
            }
        }

        /// <summary>
        /// The setter acts only when the value actually changes. Enabling arms edge picking.
        /// Disabling discards every picked edge and detaches both pick handlers.
        /// </summary>
        public bool EnableControl
        {
            get
            {
                return _enableControl;
            }
            set
            {
                if (_enableControl != value)
                {
                    _enableControl = value;

                    if (_enableControl)
                    {
                        // The flag guards against a second subscription, which would make each
                        // pick run the handler twice.
                        if (false == _GraphicPickModeActive)
                        {
                            GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                            _GraphicPickModeActive = true;

                            if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
                            {
                                GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Object;
                                GraphicControl.ActiveGraphicControl.Picker.SnapMode = SnapMode.Face;
                            }
                        }

                        // Row 0 is selected so that the next face pick is treated as an edge to
                        // add.
                        _edgeListCtrl.SelectedIndex = 0;
                        // Resetting this keeps OK from being enabled until a new base position or
                        // normal has been picked.
                        _pickDataAllEntered = false;

                        // Passes false so only the selected-edge highlight is rebuilt; the
                        // existing point indicator is left as it is.
                        UpdateIndicator(false);
                    }
                    else
                    {
                        _edges.Clear();
                        _directionReversed.Clear();
                        _edgeListCtrl.Items.Clear();
                        // The placeholder row is restored so the one-row offset between the list
                        // box and _edges still holds.
                        _edgeListCtrl.Items.Add(Properties.Resources.AlongEdge_AddEdge);
                        m_allPointsList.Clear();

                        SetBtnStatus();

                        if (_GraphicPickModeActive)
                        {
                            _GraphicPickModeActive = false;
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                        }

                        if (_FaceNormalGrapickPickModeActive)
                        {
                            _FaceNormalGrapickPickModeActive = false;
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                        }

                        RemoveIndicator(true);
                    }
                }
            }
        }

        public Part ReferencePart
        {
            get
            {
                return _referencePart;
            }
        }

        /// <summary>
        /// Falls back to a zero vector when the PosInput control does not exist; FaceNormalVector
        /// below does the same.
        /// </summary>
        public Vector3 FaceNormalPos
        {
            get
            {
                if (m_faceNormal != null)
                {
                    return m_faceNormal.Position;
                }
                else
                {
                    return new Vector3();
                }
            }
        }

        public Vector3 FaceNormalVector
        {
            get
            {
                if (m_faceNormal != null)
                {
                    return m_faceNormal.FaceNormal;
                }
                else
                {
                    return new Vector3();
                }
            }
        }
        #endregion

        #region private methods and fields
        #region logic
        /// <summary>
        /// Acts only while row 0 is selected and the control is enabled. It finds the boundary edge
        /// of the picked face that passes through the pick point. A sphere of radius 0.005 is
        /// placed at the picked position. Each coedge's edge is then joined into a body, placed
        /// with the part's global transform and intersected with the sphere. The first edge that
        /// yields a non-null intersection curve is the one taken. An exception on one edge skips
        /// only that edge; the outer catch discards any other failure silently.
        /// </summary>
        protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            try
            {
                if (_edgeListCtrl.SelectedIndex == 0 && _enableControl)
                {
                    Face face = e.PickedObject as Face;
                    if (face == null)
                        return;

                    Part part = face.Body.Parent as Part;
                    Body mySphere = Body.CreateSolidSphere(new Vector3(), 0.005);
                    // The sphere is built at the origin and moved to the pick point with a
                    // translation-only matrix.
                    mySphere.Transform.GlobalMatrix = new Matrix4(e.PickedPosition);

                    for (int iLoop = 0, nCountLoops = face.Loops.Count; iLoop < nCountLoops; iLoop++)
                    {
                        Loop loop = face.Loops[iLoop];
                        for (int iCoedge = 0, nCountCoedges = loop.Coedges.Count; iCoedge < nCountCoedges; iCoedge++)
                        {
                            Edge edge = loop.Coedges[iCoedge].Edge;

                            Body[] copiedBodies = new Body[] { };
                            try
                            {
                                copiedBodies = Body.JoinEdges(new Edge[] { edge, edge }, 0);
                                if (copiedBodies != null && copiedBodies.Length > 0)
                                {
                                    // The joined body is given the part's global matrix so that it
                                    // sits in the same world frame as the sphere, which was placed
                                    // at the world-space pick position.
                                    copiedBodies[0].Transform.GlobalMatrix = part.Transform.GlobalMatrix;
                                    var crossCurve = Body.CreateIntersectionCurve(copiedBodies[0], mySphere);
                                    if (crossCurve != null)
                                    {
                                        // An edge that is already listed is not added twice, but
                                        // the search still ends here. The new entry appends one
                                        // row and one edge, and its direction flag starts as false
                                        // (not reversed).
                                        if (!_edges.Contains(edge))
                                        {
                                            // The label shows only the edge's hash code, so two
                                            // rows can look alike only if their hash codes match.
                                            _edgeListCtrl.Items.Add("Edge: " + edge.GetHashCode());
                                            _edges.Add(edge);
                                            _directionReversed.Add(false);
                                            UpdateCurveIndicator();
                                        }

                                        // Row 0 is kept selected so the user can go on picking
                                        // further edges without clicking the list again.
                                        _edgeListCtrl.SelectedIndex = 0;
                                        return;
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the PosInput frame from a pick. In face mode a picked Face is wrapped in LgPpFace,
        /// and its aligned matrix at the pick point is used only when UpdateNormalVector succeeds.
        /// Outside face mode any picked object yields a translation-only matrix at the pick
        /// position. _pickDataAllEntered is set after these branches whichever of them ran, and
        /// SetBtnStatus can then enable OK if edges exist.
        /// </summary>
        private void FaceNormalGraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            try
            {
                if (null != m_faceNormal)
                {
                    if (null != e.PickedObject)
                    {
                        if (e.PickedObject is Face && m_faceNormal.SelectFace)
                        {
                            posInputData = m_faceNormal.GetActivePosInputData();

                            LgPpFace ppFace = new LgPpFace((Face)e.PickedObject);
                            if (ppFace.UpdateNormalVector(e.PickedPosition))
                            {
                                m_faceNormal.Matrix = ppFace.AlignedMatrix;
                            }
                        }
                        else if (!m_faceNormal.SelectFace)
                        {
                            posInputData = m_faceNormal.GetActivePosInputData();
                            m_faceNormal.Matrix = new Matrix4(e.PickedPosition);
                        }
                    }
                }
                _pickDataAllEntered = true;
                SetBtnStatus();
            }
            catch
            {
                Helper.OutputLogDebug("FaceNormal_GraphicPicker_GraphicPick: catch");
            }
        }

        /// <summary>
        /// Switches between the two pick modes. When the PosInput arrow is showing, this click
        /// turns face-normal picking off. Otherwise it stops edge picking, clears the list
        /// selection, attaches the face-normal handler and shows the arrow.
        /// </summary>
        private void PosInput_SelectPosInput(object r, System.EventArgs e)
        {
            if (m_faceNormal.ShowArrow)
            {
                if (_FaceNormalGrapickPickModeActive)
                {
                    _FaceNormalGrapickPickModeActive = false;
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                }

                m_faceNormal.ShowArrow = false;

                return;
            }
            else
            {
                if (_GraphicPickModeActive)
                {
                    _GraphicPickModeActive = false;
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);

                    // Setting -1 raises SelectedIndexChanged. With no row selected, that handler
                    // records -1, disables the edge buttons and removes the selected-edge
                    // highlight.
                    _edgeListCtrl.SelectedIndex = -1;
                }

                if (false == _FaceNormalGrapickPickModeActive)
                {
                    GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                    _FaceNormalGrapickPickModeActive = true;
                }

                m_faceNormal.ShowArrow = true;

                if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
                {
                    GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Object;
                    // Snap is turned off here, whereas edge picking uses face snap, so the raw hit
                    // point is delivered for the base position.
                    GraphicControl.ActiveGraphicControl.Picker.SnapMode = SnapMode.None;
                }
            }
        }

        /// <summary>
        /// Selecting row 0 when row 0 was already the last selection toggles edge picking off and
        /// clears the selection. The handler is detached around that -1 assignment so the change
        /// does not re-enter this method. Selecting row 0 otherwise arms edge picking. Selecting
        /// row k (k ≥ 1) centres the view on edge k-1, using its end vertex if that edge is
        /// reversed and its start vertex if not. Any row selection also ends face-normal picking,
        /// because the two modes share the picker.
        /// </summary>
        private void _edgeListCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_edgeListCtrl.SelectedIndex == _lastSelectedIndex && _lastSelectedIndex == 0)
                {
                    _lastSelectedIndex = -1;
                    _edgeListCtrl.SelectedIndexChanged -= new EventHandler(_edgeListCtrl_SelectedIndexChanged);
                    _edgeListCtrl.SelectedIndex = -1;
                    _edgeListCtrl.SelectedIndexChanged += new EventHandler(_edgeListCtrl_SelectedIndexChanged);
                    if (_GraphicPickModeActive)
                    {
                        GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                        _GraphicPickModeActive = false;
                    }
                }
                else if (_edgeListCtrl.SelectedIndex == 0)
                {
                    if (false == _GraphicPickModeActive)
                    {
                        GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                        _GraphicPickModeActive = true;

                        if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
                        {
                            GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Object;
                            GraphicControl.ActiveGraphicControl.Picker.SnapMode = SnapMode.Face;
                        }
                    }
                }
                else if (_edgeListCtrl.SelectedIndex >=1)
                {
                    Edge edge = _edges[_edgeListCtrl.SelectedIndex - 1];

                    if (_directionReversed[_edgeListCtrl.SelectedIndex - 1])
                    {
                        // The vertex position is in body coordinates, so it is transformed by the
                        // body's global matrix into world coordinates before the view is centred
                        // on it.
                        SetViewCenter(edge.EndVertex.Position.TransformPoint(edge.Body.Transform.GlobalMatrix, Matrix4.Identity));
                    }
                    else
                    {
                        SetViewCenter(edge.StartVertex.Position.TransformPoint(edge.Body.Transform.GlobalMatrix, Matrix4.Identity));
                    }
                }

                _lastSelectedIndex = _edgeListCtrl.SelectedIndex;

                if (_edgeListCtrl.SelectedIndex >= 0)
                {
                    if (m_faceNormal.ShowArrow)
                    {
                        if (_FaceNormalGrapickPickModeActive)
                        {
                            _FaceNormalGrapickPickModeActive = false;
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                        }

                        m_faceNormal.ShowArrow = false;
                    }
                }

                SetBtnStatus();
                UpdateIndicator(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Row 1 already holds the first edge and row 0 is fixed, so only rows 2 and above can move
        /// up. Example: moving row 3 places the list item at row 2, moves _edges[2] to index 1 and
        /// swaps the flags at indices 1 and 2.
        /// </summary>
        private void _btnMoveUp_Click(object sender, EventArgs e)
        {
            if (_edgeListCtrl.SelectedIndex >= 2)
            {
                int iSelectRow = _edgeListCtrl.SelectedIndex;
                object obj = _edgeListCtrl.SelectedItem;

                _edgeListCtrl.Items.RemoveAt(iSelectRow);
                _edgeListCtrl.Items.Insert(iSelectRow - 1, obj);
                _edgeListCtrl.SelectedIndex = iSelectRow - 1;

                int iEdge = iSelectRow - 1;
                Edge edge = _edges[iEdge];
                _edges.RemoveAt(iEdge);
                _edges.Insert(iEdge - 1, edge);

                bool bool1 = _directionReversed[iEdge - 1];
                _directionReversed[iEdge - 1] = _directionReversed[iEdge];
                _directionReversed[iEdge] = bool1;

                SetBtnStatus();
                UpdateCurveIndicator();
            }
        }

        /// <summary>
        /// Example with rows 0–2: moving row 1 down sends _edges[0] to index 1 and swaps the flags
        /// at indices 0 and 1. The last row is excluded because it has no row below it.
        /// </summary>
        private void _btnMoveDown_Click(object sender, EventArgs e)
        {
            if (_edgeListCtrl.SelectedIndex >= 1 && _edgeListCtrl.SelectedIndex < _edgeListCtrl.Items.Count - 1)
            {
                int iSelectRow = _edgeListCtrl.SelectedIndex;
                object obj = _edgeListCtrl.SelectedItem;

                _edgeListCtrl.Items.RemoveAt(iSelectRow);
                _edgeListCtrl.Items.Insert(iSelectRow + 1, obj);
                _edgeListCtrl.SelectedIndex = iSelectRow + 1;

                int iEdge = iSelectRow - 1;
                Edge edge = _edges[iEdge];
                _edges.RemoveAt(iEdge);
                _edges.Insert(iEdge + 1, edge);

                bool bool1 = _directionReversed[iEdge + 1];
                _directionReversed[iEdge + 1] = _directionReversed[iEdge];
                _directionReversed[iEdge] = bool1;

                SetBtnStatus();
                UpdateCurveIndicator();
            }
        }

        /// <summary>
        /// After removal the same index is reselected when a row still exists there, which is the
        /// next edge. Example: with three rows, deleting row 2 leaves a count of 2, so no row is
        /// reselected.
        /// </summary>
        private void _btnDelete_Click(object sender, EventArgs e)
        {
            if (_edgeListCtrl.SelectedIndex >= 1)
            {
                int index = _edgeListCtrl.SelectedIndex;
                _edgeListCtrl.Items.RemoveAt(index);

                if (index < _edgeListCtrl.Items.Count)
                {
                    _edgeListCtrl.SelectedIndex = index;
                }

                int edgeNo = index - 1;
                _edges.RemoveAt(edgeNo);
                _directionReversed.RemoveAt(edgeNo);

                SetBtnStatus();
                UpdateCurveIndicator();
            }
        }

        /// <summary>
        /// Does nothing while only the placeholder row exists, and asks for confirmation before it
        /// clears anything.
        /// </summary>
        private void _btnClearAllEdges_Click(object sender, EventArgs e)
        {
            if (_edgeListCtrl.Items.Count > 1)
            {
                if (MessageBox.Show(Properties.Resources.MSG_ClearAllEdges, this.Text, MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    _edgeListCtrl.Items.Clear();
                    _edgeListCtrl.Items.Add(Properties.Resources.AlongEdge_AddEdge);
                    // Resetting this first makes the following row-0 selection take the
                    // arm-picking branch of the selection handler instead of the toggle-off
                    // branch.
                    _lastSelectedIndex = -1;

                    _edgeListCtrl.SelectedIndex = 0;   //这一行用来引发选择列表框的项目,勿动

                    _edges.Clear();
                    _directionReversed.Clear();
                    SetBtnStatus();
                    UpdateCurveIndicator();
                }
            }
        }

        /// <summary>
        /// Flips only the flag. The edge object is unchanged, and the regenerated points and the
        /// highlight follow the new direction.
        /// </summary>
        private void _btnChangeDirection_Click(object sender, EventArgs e)
        {
            int index = _edgeListCtrl.SelectedIndex;
            if (index >= 1)
            {
                int edge = index - 1;
                _directionReversed[edge] = !_directionReversed[edge];

                UpdateCurveIndicator();
            }
        }

        private void _lenTolerance_ValueChanged(object sender, EventArgs e)
        {
            UpdateCurveIndicator();
        }

        private void _maxLength_ValueChanged(object sender, EventArgs e)
        {
            UpdateCurveIndicator();
        }

        private void _maxAngle_ValueChanged(object sender, EventArgs e)
        {
            UpdateCurveIndicator();
        }

        /// <summary>
        /// Indicators are hidden or shown together. On hiding, the face-normal handler is detached
        /// only if face mode is active, and _TemporaryFaceNormalGraphicPickHidden remembers that so
        /// showing reattaches exactly once. _FaceNormalGrapickPickModeActive stays true throughout,
        /// so the rest of the code still treats face mode as on. The edge pick handler is not
        /// affected.
        /// </summary>
        public override void TemporaryShowOrHideControl(bool showOrHide)
        {
            if (_indicatorEdges != null)
            {
                _indicatorEdges.Visible = showOrHide;
            }
            if (_indicatorSelectedEdge != null)
            {
                _indicatorSelectedEdge.Visible = showOrHide;
            }

            if (showOrHide)
            {
                if (_TemporaryFaceNormalGraphicPickHidden)
                {
                    GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                    _TemporaryFaceNormalGraphicPickHidden = false;
                }
            }
            else
            {
                if (_FaceNormalGrapickPickModeActive)
                {
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                    _TemporaryFaceNormalGraphicPickHidden = true;
                }
            }

            base.TemporaryShowOrHideControl(showOrHide);
        }

        #endregion

        #region Setups
        /// <summary>
        /// Assigning the three default values raises the ValueChanged handlers, which regenerate
        /// points from the still-empty edge list. UpdateIndicator draws nothing at this point
        /// because the control is not yet enabled.
        /// </summary>
        private void BuildControls()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ToolTip.Active = true;
            this.m_ToolTip.AutomaticDelay = 500;
            this.m_ToolTip.AutoPopDelay = 60000;

            // Defaults are entered in the units shown on the labels (mm and degrees);
            // UpdateCurveIndicator converts them later.
            _lenTolerance.Value = 1;
            _maxLength.Value = 1000;
            _maxAngle.Value = 45;

            m_ToolTip.SetToolTip(m_faceNormal, Properties.Resources.ToolTip_PathBaseNormal);
            m_ToolTip.SetToolTip(_edgeListCtrl, Properties.Resources.ToolTip_EdgeList);

            m_faceNormal.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            m_faceNormal.SelectPosInput += new PosInput.PosInputEventHandler(this.PosInput_SelectPosInput);

            // The PosInput starts out aligned with the station's world coordinate system.
            Matrix4 worldMatrix = new WorldRefCoordSys().Transform.GlobalMatrix;
            m_faceNormal.InitControl(0, 2, worldMatrix);

            posInputData = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, 0, true, true, true);

            // The marker size comes from the application's global temporary-object settings.
            double sphereRadius = AppSettings.Global.TemporaryObjectSizes.SphereRadius;

            m_faceNormal.ActivateControl(posInputData, sphereRadius);

            _edgesListLabel.Text = Properties.Resources.AlongEdge_EdgeList;
            _edgeListCtrl.Items.Add(Properties.Resources.AlongEdge_AddEdge);
            _btnClearAllEdges.Text = Properties.Resources.AlongEdge_ClearAllPoints;

            //手动输入参数的范围限制及提示
            this._lenTolerance.Increment = 1;
            this._lenTolerance.Minimum = 0.0001M;
            this._lenTolerance.DecimalPlaces = 3;
            m_ToolTip.SetToolTip(this._lenTolerance, Properties.Resources.ToolTip_FacetLengthTolerance);

            this._maxLength.Increment = 1;
            this._maxLength.Minimum = 0.0001M;
            this._maxLength.DecimalPlaces = 3;
            m_ToolTip.SetToolTip(this._maxLength, Properties.Resources.ToolTip_FacetMaxLength);

            this._maxAngle.Increment = 0.1M;
            this._maxAngle.DecimalPlaces = 3;
            m_ToolTip.SetToolTip(this._maxAngle, Properties.Resources.ToolTip_FacetMaxAngle);

            this.AutoScroll = true;
            // The minimum scroll area is set slightly larger than the control's current size so
            // that scroll bars appear as soon as the control is shrunk below it.
            Size newAutoScrollSize = new Size(this.Size.Width + 2, this.Size.Height + 2);
            this.AutoScrollMinSize = newAutoScrollSize;

            SetBtnStatus();
        }

        /// <summary>
        /// Setting EnableControl to false detaches both handlers only if the control was enabled.
        /// The two checks that follow cover the case where it was already disabled but a pick
        /// handler was still attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.EnableControl = false;
            if (_GraphicPickModeActive)
            {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                _GraphicPickModeActive = false;
            }

            if (_FaceNormalGrapickPickModeActive)
            {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.FaceNormalGraphicPicker_GraphicPick);
                _FaceNormalGrapickPickModeActive = false;
            }

            if (m_faceNormal != null)
            {
                m_faceNormal.ResetControl();
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The move, delete and direction buttons need a selected edge row, meaning row 1 or above.
        /// OK is disabled when only the placeholder row exists. With edges present, this method
        /// only enables OK once the base pick has been made, and otherwise leaves it as it was.
        /// </summary>
        private void SetBtnStatus()
        {
            if (_edgeListCtrl.SelectedIndex >= 1)
            {
                _btnMoveUp.Enabled = true;
                _btnMoveDown.Enabled = true;
                _btnDelete.Enabled = true;
                _btnChangeDirection.Enabled = true;
            }
            else
            {
                _btnMoveUp.Enabled = false;
                _btnMoveDown.Enabled = false;
                _btnDelete.Enabled = false;
                _btnChangeDirection.Enabled = false;
            }

            if (_edgeListCtrl.Items.Count <= 1)
            {
                this.SendOKEnabled(false);
            }
            else
            {
                // 如果已拾取,则可以按"OK"
                if (_pickDataAllEntered)
                {
                    this.SendOKEnabled(true);
                }
            }
        }

        /// <summary>
        /// Centres every graphics window that can take focus on the given world position.
        /// </summary>
        private void SetViewCenter(Vector3 Position)
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl)
                {
                    GraphicControl graphicControl = (GraphicControl)window.Control;
                    if (graphicControl.CanFocus)
                    {
                        graphicControl.ViewCenter(Position, 0.15F);
                    }
                }
            }
        }
        #endregion

        #region Indicator
        /// <summary>
        /// Converts the inputs from mm to metres and from degrees to radians before generating
        /// points. Example: 1000 mm becomes 1.0 and 45° becomes about 0.7854.
        /// </summary>
        public void UpdateCurveIndicator()
        {
            double lengthTolerance = (double)_lenTolerance.Value / 1000.0;
            double maxLength = (double)_maxLength.Value / 1000.0;
            double maxAngle = (double)_maxAngle.Value / 180.0 * 3.1415926;

            GenerateAllPoints(lengthTolerance, maxLength, maxAngle);

            UpdateIndicator(true);
        }


        /// <summary>
        /// Does nothing while the control is disabled. Passing true rebuilds the indicator for all
        /// points. The selected-edge highlight is rebuilt on every call and drawn with that edge's
        /// direction flag.
        /// </summary>
        public void UpdateIndicator(bool updatePoints)
        {
            if (_enableControl)
            {
                if (updatePoints)
                {
                    if (_indicatorEdges != null)
                    {
                        _indicatorEdges.Remove();
                        _indicatorEdges = null;
                    }

                    if (m_allPointsList != null && m_allPointsList.Count > 0)
                    {
                        _indicatorEdges = IndicatorObject.CreateIndicatorFromPointLists(m_allPointsList, 1.0, 0);
                    }
                }

                if (_indicatorSelectedEdge != null)
                {
                    _indicatorSelectedEdge.Remove();
                    _indicatorSelectedEdge = null;
                }

                if (_edgeListCtrl.SelectedIndex > 0)
                {
                    // SelectedIndex > 0 guarantees an edge row, and subtracting 1 skips the
                    // placeholder row.
                    Edge edge = _edges[_edgeListCtrl.SelectedIndex - 1];
                    bool bool1 = _directionReversed[_edgeListCtrl.SelectedIndex - 1];
                    if (edge != null)
                    {
                        _indicatorSelectedEdge = IndicatorObject.CreateIndicatorFromEdge(edge, bool1, 2.0, 10);
                    }
                }
            }
        }

        private void UpdateEdgesFromInterface()
        {
            _edges.Clear();
            for (int i = 1; i < _edgeListCtrl.Items.Count; i++)
            {
                Edge edge = _edgeListCtrl.Items[i] as Edge;
                if (edge != null)
                {
                    _edges.Add(edge);
                }
            }
        }


        /// <summary>
        /// Passing true also resets the PosInput, which removes the base-position marker as well.
        /// </summary>
        private void RemoveIndicator(bool resetFaceNormalIndicator)
        {
            if (_indicatorEdges != null)
            {
                _indicatorEdges.Remove();
                _indicatorEdges = null;
            }

            if (_indicatorSelectedEdge != null)
            {
                _indicatorSelectedEdge.Remove();
                _indicatorSelectedEdge = null;
            }

            if (resetFaceNormalIndicator)
            {
                if (m_faceNormal != null)
                {
                    m_faceNormal.ResetControl();
                }
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// _edges and _directionReversed are parallel lists of equal length; index i in both
        /// corresponds to list-box row i+1.
        /// </summary>
        private System.Collections.Generic.List<Edge> _edges = new System.Collections.Generic.List<Edge>();
        private System.Collections.Generic.List<bool> _directionReversed = new System.Collections.Generic.List<bool>();
        /// <summary>
        /// Holds the previous selection so the selection handler can detect a repeated selection of
        /// row 0.
        /// </summary>
        private int _lastSelectedIndex = -1;
        /// <summary>
        /// Becomes true after a base position or normal has been picked, and gates enabling of OK.
        /// </summary>
        public bool _pickDataAllEntered = false;
        private PosInput m_faceNormal;
        private ToolTip m_ToolTip;
        private Part _referencePart = null;
        private bool _enableControl = false;
        private IndicatorObject _indicatorEdges = null;
        private IndicatorObject _indicatorSelectedEdge = null;
        /// <summary>
        /// Tracks whether FaceNormalGraphicPicker_GraphicPick is attached, so that it is detached
        /// only when it is attached and never attached twice.
        /// </summary>
        private bool _FaceNormalGrapickPickModeActive = false;
        /// <summary>
        /// Set only when TemporaryShowOrHideControl detached the face-normal handler, so that
        /// showing the control again reattaches it.
        /// </summary>
        private bool _TemporaryFaceNormalGraphicPickHidden = false;

        PosInputData posInputData;

        private System.Windows.Forms.NumericUpDown _maxLength;
        private System.Windows.Forms.Label _lbMaxLen;
        private System.Windows.Forms.Label _lbMaxAng;
        private System.Windows.Forms.NumericUpDown _maxAngle;
        private System.Windows.Forms.Button _btnChangeDirection;
        private System.Windows.Forms.Button _btnMoveUp;
        private System.Windows.Forms.Button _btnMoveDown;
        private System.Windows.Forms.Label _lbLenTolerance;
        private System.Windows.Forms.NumericUpDown _lenTolerance;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the curve built from the edge chain; it is input to CreatePointsList.
        /// </summary>
        private PathGeneration.Pass m_pass;

        /// <summary>
        /// Replaced through the out parameter on every call to GenerateAllPoints.
        /// </summary>
        private List<facetPoint> m_allPointsList = new List<facetPoint>();


        /// <summary>
        /// First chains the edges into a curve, following their current order and reversal flags,
        /// then discretises that curve using the tolerance and the length and angle limits. The
        /// resulting points are stored in m_allPointsList.
        /// </summary>
        public void GenerateAllPoints(double lengthTolerance, double maxLength, double maxAngle)
        {
            PathGeneration.PathFromEdges.CreateCurve(0.001, _edges, _directionReversed, out m_pass);
            PathGeneration.PathFromEdges.CreatePointsList(m_pass, lengthTolerance, maxLength, maxAngle, out m_allPointsList);
        }

        /// <summary>
        /// Returns the list from the most recent generation; a later regeneration replaces it with
        /// a new list rather than updating the one already handed out.
        /// </summary>
        public List<facetPoint> PointList
        {
            get
            {
                return m_allPointsList;
            }
        }
        #endregion
        #endregion
    }
}
