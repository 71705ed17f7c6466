/*
 * Lets the user change the orientation of the reference frame of one or more path targets. Two
 * ways are offered: a relative XYZ rotation in the local frame, or turning the frame toward a
 * direction that is typed in, read from a picked face or taken toward a picked point.
 * UpdateDataToUI loads the first suitable selected item into a working LgTargetMath, keeps its
 * starting matrix and rebuilds the reference-system list. The handlers and the graphic pick then
 * edit that working matrix as a preview, resetting it to the start when the mode changes.
 * UpdateNumTextBoxes refreshes the inputs after each change, and _blockEventFlag keeps
 * programmatic control changes from re-entering the handlers. ApplyChanges then writes the result
 * to every selected or marked path item whose instruction type matches.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Linq;
using System.Windows.Forms;
using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;
using static ProcessPac.ppSupport.AppSettings;

namespace ProcessPac.ModifyUserControls
{
    public partial class ucModifyRcsRot : UCBasePathViewOKMultiSelection
    {
        // Handling of reference coordinate system:
        private ABB.Robotics.RobotStudio.Stations.Forms.RefCoordSys refCoordSys;
        /// <summary>
        /// One entry per choice in the reference combo box. All are rebuilt for each valid
        /// selection in UpdateDataToUI; the parent entry carries the work object frame and the
        /// local entry carries the target's own reference frame.
        /// </summary>
        private ABB.Robotics.RobotStudio.Stations.Forms.WorldRefCoordSys worldRefCoordSys;
        private ABB.Robotics.RobotStudio.Stations.Forms.UcsRefCoordSys ucsRefCoordSys;
        private ABB.Robotics.RobotStudio.Stations.Forms.ParentRefCoordSys parentRefCoordSys;
        private ABB.Robotics.RobotStudio.Stations.Forms.LocalRefCoordSys localRefCoordSys;
        /// <summary>
        /// Reference chosen by the user outside relative mode. It is restored when relative mode is
        /// turned off or another item is loaded, because relative mode forces the local entry.
        /// </summary>
        private int _SelectedRefCoordIndex = 0;

        /// <summary>
        /// Index of the local entry, matching the insertion order World 0, work object 1, UCS 2,
        /// Local 3 in UpdateDataToUI. UseLocalReference and relative mode both depend on that
        /// order.
        /// </summary>
        private const int cLOCAL_REFERENCE = 3;

        /// <summary>
        /// The values also serve as indexes into _RefModifyTypeSelIndex, so its size of three must
        /// cover Air = 2.
        /// </summary>
        enum eTargetType { Default = 0, Process, Air };

        /// <summary>
        /// Instruction type of the loaded item. Outside process sections, ApplyChanges only changes
        /// targets with this same type.
        /// </summary>
        private int _InstructionType = 0;
        private bool _IsProcessSection = false;
        /// <summary>
        /// True only after UpdateDataToUI found a suitable item; otherwise ShowControls disables
        /// all inputs.
        /// </summary>
        private bool _ValidSelection = false;

        // Data related to the current target
        private LgTargetMath Data = null;
        /// <summary>
        /// Reference matrix of the target as first loaded. The relative toggle and the combo change
        /// copy it back into Data.RefMatrix, so a new mode starts from the unedited frame instead
        /// of stacking on earlier previews.
        /// </summary>
        private ABB.Robotics.Math.Matrix4 _InitialRefMatrix;
        /// <summary>
        /// Holds an eTargetType value: Process for process sections, Air otherwise, and Default
        /// until an item is loaded, in which state the combo handler does nothing.
        /// </summary>
        private int _TargetType = 0;

        /// <summary>
        /// Inverse of the matrix of the currently selected reference system, recomputed by
        /// UpdateNumTextBoxes whenever a reference list exists.
        /// </summary>
        public ABB.Robotics.Math.Matrix4 Reference;

        // Data used for the Vector UI dialog
        private PosInputData _ProcessVectPosInputData = new PosInputData();
        /// <summary>
        /// One input setup per air axis, indexed by the combo choice: 0 for x, 1 for y, 2 for z.
        /// Each slot receives the active input data when a pick is made for that axis.
        /// </summary>
        private PosInputData[] _AirVectPosInputData = new PosInputData[3];
        /// <summary>
        /// Last combo choice per target type, indexed by eTargetType, so switching between process
        /// and air items restores each type's own choice.
        /// </summary>
        private int[] _RefModifyTypeSelIndex = new int[3];

        /// <summary>
        /// Header and control type are set before InitializeComponent. BuildControls must run after
        /// it, because it moves and relabels the designer-created controls.
        /// </summary>
        public ucModifyRcsRot()
        {
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.PathView_Edit + " " + Properties.Resources.PathView_Edit_RCS_Rot;
            InitializeComponent();
            BuildControls();
        }

        /// <summary>
        /// Prefers the active item when it is suitable, otherwise takes the first suitable item in
        /// the selected range. Events stay blocked throughout, so setting combo indexes here does
        /// not run the handlers.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();
            ppUserControls.ItemListView CurrentView = UIManager.PathView.ActiveView;

            _blockEventFlag = true;

            ppUserControls.PathItem ValidPathtItem = null;

            if (IsValidPathItem(CurrentView.ActivePathItem))
            {
                ValidPathtItem = CurrentView.ActivePathItem;
            }
            else
            {
                // Scans from SelectedIndexMin to SelectedIndexMax inclusive and stops at the first
                // suitable item; later items only matter to ApplyChanges.
                for (int i = CurrentView.SelectedIndexMin; i <= CurrentView.SelectedIndexMax; i++)
                {
                    if (IsValidPathItem((ppUserControls.PathItem)CurrentView.pnItemList.Controls[i]))
                    {
                        ValidPathtItem = (ppUserControls.PathItem)CurrentView.pnItemList.Controls[i];
                        break;
                    }
                }
            }

            if (ValidPathtItem != null)
            {
                RsTarget CurrentTarget = ValidPathtItem.LgTarget.Target;

                // A fresh working copy for the newly loaded target, discarding any preview left
                // from an earlier selection.
                Data = new LgTargetMath(CurrentTarget);

                _InitialRefMatrix = Data.RefMatrix;

                refCoordSys = new RefCoordSys();

                worldRefCoordSys = new WorldRefCoordSys("World");
                ucsRefCoordSys = new UcsRefCoordSys("UCS");
                // The parent entry is named after the target's work object and placed at its
                // object frame.
                parentRefCoordSys = new ParentRefCoordSys(CurrentTarget.WorkObject.Name);
                parentRefCoordSys.Transform = CurrentTarget.WorkObject.ObjectFrame;
                localRefCoordSys = new LocalRefCoordSys("Local");
                localRefCoordSys.Transform = CurrentTarget.ReferenceFrame;

                // Insertion order fixes the indexes used elsewhere: World 0, work object 1, UCS 2,
                // Local 3 (cLOCAL_REFERENCE).
                refCoordSys.Items.Add(worldRefCoordSys);
                refCoordSys.Items.Add(parentRefCoordSys);
                refCoordSys.Items.Add(ucsRefCoordSys);
                refCoordSys.Items.Add(localRefCoordSys);

                m_RefCoordSystem.RefCoordSys = refCoordSys;

                // The vector input gets the same reference list, with Local as its starting entry.
                m_RefOrientVector.InitControl((int)eTargetType.Default, cLOCAL_REFERENCE, refCoordSys);

                _InstructionType = ValidPathtItem.LgTarget.InstructionType;
                _IsProcessSection = ValidPathtItem.IsProcessSection;

                // For process sections only the first rotation box stays editable, and the vector
                // input is fixed to the Z normal.
                if (_IsProcessSection)
                {
                    m_numRotation[1].Enabled = false;
                    m_numRotation[2].Enabled = false;

                    // Relative mode works in the local frame, so the reference is forced to Local
                    // and locked; otherwise the user's last choice comes back and can be changed.
                    if (m_ckbModRelative.Checked)
                    {
                        m_RefCoordSystem.SelectedIndex = cLOCAL_REFERENCE;
                        m_RefCoordSystem.Enabled = false;
                    }
                    else
                    {
                        m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
                        m_RefCoordSystem.Enabled = true;
                    }

                    m_InfoLabel.Text = UIHelper.TextApplyOnProcInst;

                    _TargetType = (int)eTargetType.Process;

                    // Process targets always show the Z normal, whatever the stored combo index.
                    m_RefOrientVector.ActivateControl(_ProcessVectPosInputData, Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, (int)LgPpFace.eNormalVector.NV_Z, false);
                }
                else
                {
                    m_numRotation[1].Enabled = true;
                    m_numRotation[2].Enabled = true;

                    if (m_ckbModRelative.Checked)
                    {
                        m_RefCoordSystem.SelectedIndex = cLOCAL_REFERENCE;
                        m_RefCoordSystem.Enabled = false;
                    }
                    else
                    {
                        m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
                        m_RefCoordSystem.Enabled = true;
                    }

                    m_InfoLabel.Text = UIHelper.TextApplyOn + " " + ValidPathtItem.LgTarget.InstructionTypeAsText + " " + UIHelper.TextInstruction;

                    _TargetType = (int)eTargetType.Air;

                    // Air targets resume the axis last chosen for this type. That index selects
                    // both the stored input data and the vector shown.
                    m_RefOrientVector.ActivateControl(_AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]], Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _RefModifyTypeSelIndex[_TargetType], false);
                }
                // Fills the combo for the current type. This runs while events are blocked, so its
                // SelectedIndex assignment does not reset the preview.
                EnableControls();
                _ValidSelection = true;
            }
            else
            {
                // No suitable item was found. An empty working object is set, so later handlers do
                // not meet a null Data, and ShowControls will disable the inputs.
                Data = new LgTargetMath();
                _InstructionType = 0;
                _IsProcessSection = false;
                _ValidSelection = false;
            }
            
            // Refreshes the inputs and shows or hides them in both cases.
            UpdateNumTextBoxes();

            _blockEventFlag = false;
        }

        public bool ValidSelection { get { return _ValidSelection; } }

        public bool IsProcessSection { get { return _IsProcessSection; } }

        /// <summary>
        /// True when the user wants a relative XYZ rotation instead of setting a direction.
        /// </summary>
        public bool ModifyRelative
        {
            get
            {
                if (m_ckbModRelative.Checked)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Passed on by ApplyChanges with each change. The link checkbox is checked by default in
        /// BuildControls.
        /// </summary>
        public bool ModifyTargetMatrix
        {
            get
            {
                if (m_ckbLinkToTarget.Checked)
                    return true;
                else
                    return false;
            }
        }

        public bool UseLocalReference
        {
            get
            {
                if (m_RefCoordSystem.SelectedIndex == cLOCAL_REFERENCE)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Reads the three boxes in the active display unit and converts each to SI. For example,
        /// with degrees shown, 90 becomes about 1.5708 rad.
        /// </summary>
        public ABB.Robotics.Math.Vector3 Rotation
        {
            get
            {
                ABB.Robotics.Math.Vector3 vTmp = new ABB.Robotics.Math.Vector3();
                vTmp.x = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_numRotation[0].Value);
                vTmp.y = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_numRotation[1].Value);
                vTmp.z = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_numRotation[2].Value);

                return vTmp;
            }
        }

        public int ShowVector
        {
            get
            {
                return m_RefOrientVector.ShowVector;
            }
        }

        /// <summary>
        /// Picks a column of the working matrix by ShowVector: 0 gives the x axis, 1 the y axis,
        /// and any other value the z axis. This previewed direction is what ApplyChanges sets on
        /// each selected target.
        /// </summary>
        public ABB.Robotics.Math.Vector3 Vector
        {
            get
            {
                switch (ShowVector)
                {
                    case 0:
                        return new ABB.Robotics.Math.Vector3(Data.RefMatrix.x);
                    case 1:
                        return new ABB.Robotics.Math.Vector3(Data.RefMatrix.y);
                    default:
                        return new ABB.Robotics.Math.Vector3(Data.RefMatrix.z);
                }
            }
        }

        /// <summary>
        /// In process sections a fixed set of three type codes is accepted; elsewhere only the
        /// loaded item's own type is, so items of other types in a mixed selection are skipped.
        /// </summary>
        public bool IsValidInstructionType(int InstructionType)
        {
            if (_IsProcessSection)
            {
                if (InstructionType == 32 || InstructionType == 64
                    || InstructionType == 128
                   )
                {
                    return true;
                }
            }
            else
            {
                if (InstructionType == _InstructionType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the vector input is reset here; the working matrix keeps its preview until the next
        /// UpdateDataToUI.
        /// </summary>
        public override void DeactivateControl()
        {
            m_RefOrientVector.ResetControl();
        }

        /// <summary>
        /// Places the rotation boxes and the modify-type combo at the same spot just below the
        /// relative checkbox, and ShowControls shows only one of them at a time. The vector input
        /// goes below the combo.
        /// </summary>
        private void BuildControls()
        {
            m_ckbModRelative.Text = Properties.Resources.Label_Relative;
            m_ckbLinkToTarget.Text = Properties.Resources.Label_Text_LINK_TO_TARGET;
            m_lbRefCoordSystem.Text = Properties.Resources.Label_Text_REFERENCE;

            m_ckbLinkToTarget.Checked = true;

            int nPosX = m_numRotation.Location.X;
            int nPosY = m_ckbModRelative.Bottom + 4;

            m_numRotation.Location = new System.Drawing.Point(nPosX, nPosY);
            // The label includes the current angle unit name, which is the unit that Rotation
            // converts from.
            m_numRotation.LabelText = UIHelper.TextRotationXYS + " (" + ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";

            m_cmbRefModifyType.Location = new System.Drawing.Point(nPosX, nPosY);
            m_cmbRefModifyType.Width = m_numRotation.Width;

            // Data used for the Vector UI dialog
            _ProcessVectPosInputData = new PosInputData(Properties.Resources.Label_Text_POSITION, UIHelper.TextBasePlateNormal, 16, 0, true, false, true);

            // One setup per air axis, in the same x, y, z order as the combo entries built in
            // EnableControls.
            _AirVectPosInputData[0] = new PosInputData(Properties.Resources.Label_Text_POSITION, "x " + UIHelper.Textvector, 0, 5, false, false, true);
            _AirVectPosInputData[1] = new PosInputData(Properties.Resources.Label_Text_POSITION, "y " + UIHelper.Textvector, 0, 5, false, false, true);
            _AirVectPosInputData[2] = new PosInputData(Properties.Resources.Label_Text_POSITION, "z " + UIHelper.Textvector, 16, 0, false, false, true);
            
            nPosY = m_cmbRefModifyType.Bottom + 4;

            // Drop down shows only NV_Z
            m_RefOrientVector.ShowVector = (int)LgPpFace.eNormalVector.NV_Z;
            // Starts in the process setup; UpdateDataToUI reinitialises the control with the
            // reference list once an item is loaded.
            m_RefOrientVector.InitControl((int)eTargetType.Process, (int)LgPpFace.eNormalVector.NV_Z);

            m_RefOrientVector.Location = new System.Drawing.Point(nPosX, nPosY);

            // Registers the OK and Cancel buttons with their roles through UIHelper.
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
        }

        /// <summary>
        /// The enabled branch leaves the reference combo to UpdateDataToUI and the relative
        /// handler, which lock it in relative mode. Relative mode shows the rotation boxes;
        /// otherwise the modify-type combo and the vector input are shown instead.
        /// </summary>
        private void ShowControls()
        {
            if (_ValidSelection)
            {
                m_ckbModRelative.Enabled = true;
                m_ckbLinkToTarget.Enabled = true;
                m_numRotation.Enabled = true;
                m_cmbRefModifyType.Enabled = true;
                m_RefOrientVector.Enabled = true;
            }
            else
            {
                m_RefCoordSystem.Enabled = false;
                m_ckbModRelative.Enabled = false;
                m_ckbLinkToTarget.Enabled = false;
                m_numRotation.Enabled = false;
                m_cmbRefModifyType.Enabled = false;
                m_RefOrientVector.Enabled = false;
            }

            if (m_ckbModRelative.Checked)
            {
                m_numRotation.Visible = true;
                m_cmbRefModifyType.Visible = false;
                m_RefOrientVector.Visible = false;
            }
            else
            {
                m_numRotation.Visible = false;
                m_cmbRefModifyType.Visible = true;
                m_RefOrientVector.Visible = true;
            }
        }

        /// <summary>
        /// Remembers the user's choice for later restoring and refreshes the display. It is ignored
        /// while events are blocked, which includes the forced Local selection in relative mode.
        /// </summary>
        private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                _SelectedRefCoordIndex = m_RefCoordSystem.SelectedIndex;

                UpdateNumTextBoxes();
            }
        }

        /// <summary>
        /// Ignored until an item is loaded. Resets the working matrix to its start, stores the new
        /// axis choice for the current type and reactivates the vector input with that axis's data.
        /// Picking is turned off and then on again around the switch, which leaves the arrow shown.
        /// </summary>
        private void m_RefModifyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                if (_TargetType != (int)eTargetType.Default)
                {
                    Data.RefMatrix = _InitialRefMatrix;

                    _blockEventFlag = true;
                    _RefModifyTypeSelIndex[_TargetType] = m_cmbRefModifyType.SelectedIndex;

                    DisableGraphicPick();

                    if (_TargetType == (int)eTargetType.Process)
                    {
                        m_RefOrientVector.ActivateControl(_ProcessVectPosInputData, Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, (int)LgPpFace.eNormalVector.NV_Z, false);
                    }
                    else if (_TargetType == (int)eTargetType.Air)
                    {
                        m_RefOrientVector.ActivateControl(_AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]], Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _RefModifyTypeSelIndex[_TargetType], false);
                    }

                    UpdateNumTextBoxes();
                    EnableGraphicPick();

                    _blockEventFlag = false;
                }
            }
        }

        /// <summary>
        /// Each toggle starts from the unedited matrix. Turning relative on locks the reference to
        /// Local with events blocked. Turning it off restores the stored choice without blocking,
        /// so the selection handler can also run.
        /// </summary>
        private void m_ModRelative_CheckedChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                Data.RefMatrix = _InitialRefMatrix;

                if (m_ckbModRelative.Checked)
                {
                    _blockEventFlag = true;

                    m_RefCoordSystem.SelectedIndex = cLOCAL_REFERENCE;
                    m_RefCoordSystem.Enabled = false;

                    _blockEventFlag = false;
                }
                else
                {
                    m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
                    m_RefCoordSystem.Enabled = true;
                }

                UpdateNumTextBoxes();
            }
        }

        /// <summary>
        /// Acts as a toggle: if the arrow is showing, picking is turned off; otherwise picking is
        /// turned on and the arrow is shown.
        /// </summary>
        private void m_RefOrientVector_SelectPosInput(object r, EventArgs e)
        {
            if (m_RefOrientVector.ShowArrow)
                DisableGraphicPick();
            else
                EnableGraphicPick();
        }

        /// <summary>
        /// Applies a typed direction to the working matrix and passes the link checkbox state,
        /// which graphic picks do not. Process targets use RefMatrix_RotateAround_X_To_Vector, and
        /// air targets set the axis chosen in the combo.
        /// </summary>
        private void m_RefOrientVector_ValueChanged(object r, EventArgs e)
        {
            if (_TargetType == (int)eTargetType.Process)
            {
                Data.RefMatrix_RotateAround_X_To_Vector(m_RefOrientVector.FaceNormal, m_ckbLinkToTarget.Checked);
            }
            else if (_TargetType == (int)eTargetType.Air)
            {
                switch (_RefModifyTypeSelIndex[_TargetType])
                {
                    case 0:
                        Data.RefMatrix_SetX(m_RefOrientVector.FaceNormal, m_ckbLinkToTarget.Checked);
                        break;
                    case 1:
                        Data.RefMatrix_SetY(m_RefOrientVector.FaceNormal, m_ckbLinkToTarget.Checked);
                        break;
                    case 2:
                        Data.RefMatrix_SetZ(m_RefOrientVector.FaceNormal, m_ckbLinkToTarget.Checked);
                        break;
                }
            }
            UpdateNumTextBoxes();
        }

        /// <summary>
        /// Rebuilds the combo entries for the current item type and restores that type's last
        /// choice. Process sections offer a single entry, so their stored index stays 0.
        /// </summary>
        private void EnableControls()
        {
            if (_IsProcessSection)
            {
                m_cmbRefModifyType.Items.Clear();
                m_cmbRefModifyType.Items.Add(UIHelper.TextSet + " " + UIHelper.TextBasePlateNormal);
                m_cmbRefModifyType.SelectedIndex = _RefModifyTypeSelIndex[_TargetType];
                m_cmbRefModifyType.Enabled = true;
            }
            else
            {
                m_cmbRefModifyType.Items.Clear();
                m_cmbRefModifyType.Items.Add(UIHelper.TextSet + " x " + UIHelper.Textvector);
                m_cmbRefModifyType.Items.Add(UIHelper.TextSet + " y " + UIHelper.Textvector);
                m_cmbRefModifyType.Items.Add(UIHelper.TextSet + " z " + UIHelper.Textvector);
                m_cmbRefModifyType.SelectedIndex = _RefModifyTypeSelIndex[_TargetType];
                m_cmbRefModifyType.Enabled = true;
            }
        }

        /// <summary>
        /// Also hides the vector input's arrow, which the SelectPosInput handler reads as the pick
        /// state.
        /// </summary>
        public override void DisableGraphicPick()
        {
            base.DisableGraphicPick();
            m_RefOrientVector.ShowArrow = false;
        }

        /// <summary>
        /// Also shows the arrow, keeping it in step with the pick state.
        /// </summary>
        public override void EnableGraphicPick()
        {
            base.EnableGraphicPick();
            m_RefOrientVector.ShowArrow = true;
        }

        /// <summary>
        /// In face-select mode, anything but a face is ignored. A face with a computable normal at
        /// the picked point sets the direction from that normal; other picks use the direction from
        /// the frame origin to the picked point. Picks here always pass false for link-to-target,
        /// and each applied pick turns picking off.
        /// </summary>
        protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            if (m_RefOrientVector.SelectFace) // Select position in the geometry
            {
                if (e.PickedObject == null)
                    return;

                if (!(e.PickedObject is Face)) // The picked object should be a face
                    return;
            }

            if (e.PickedObject is Face)
            {
                LgPpFace PickedFace = new LgPpFace((Face)e.PickedObject);

                // If no normal can be found at the picked position, the pick is ignored and
                // picking stays on.
                if (PickedFace.UpdateNormalVector(e.PickedPosition))
                {
                    if (_TargetType == (int)eTargetType.Process)
                    {
                        _ProcessVectPosInputData = m_RefOrientVector.GetActivePosInputData();
                        Data.RefMatrix_RotateAround_X_To_Vector(PickedFace.NormalVector, false);
                        DisableGraphicPick();
                        UpdateNumTextBoxes();
                    }
                    else if (_TargetType == (int)eTargetType.Air)
                    {
                        _AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]] = m_RefOrientVector.GetActivePosInputData();

                        switch (_RefModifyTypeSelIndex[_TargetType])
                        {
                            case 0:
                                Data.RefMatrix_SetX(PickedFace.NormalVector, false);
                                break;
                            case 1:
                                Data.RefMatrix_SetY(PickedFace.NormalVector, false);
                                break;
                            case 2:
                                Data.RefMatrix_SetZ(PickedFace.NormalVector, false);
                                break;
                        }
                        DisableGraphicPick();
                        UpdateNumTextBoxes();
                    }
                }
            }
            else // Select position beside the geometry
            {
                Helper.OutputLogDebug("Modify Target", "Not face");

                // This path is taken for process sections too. They keep their own input data and
                // rotate around X, as in the face path.
                if (_TargetType == (int)eTargetType.Process)
                    _ProcessVectPosInputData = m_RefOrientVector.GetActivePosInputData();
                else
                    _AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]] = m_RefOrientVector.GetActivePosInputData();

                ABB.Robotics.Math.Vector3 vTmp;
                // Direction from the frame origin to the picked point. For example, origin (1, 0,
                // 0) and pick (1, 2, 0) give (0, 2, 0), which is normalised to (0, 1, 0).
                vTmp = e.PickedPosition.Subtract(Data.RefMatrix.Translation);

                // A pick exactly on the origin gives a zero vector with no direction, so the
                // matrix is not changed and picking stays on.
                if (vTmp.Length() > 0)
                {
                    vTmp.Normalize();
                    if (_TargetType == (int)eTargetType.Process)
                        Data.RefMatrix_RotateAround_X_To_Vector(vTmp, false);
                    else switch (_RefModifyTypeSelIndex[_TargetType])
                    {
                        case 0:
                            Data.RefMatrix_SetX(vTmp, false);
                            break;
                        case 1:
                            Data.RefMatrix_SetY(vTmp, false);
                            break;
                        case 2:
                            Data.RefMatrix_SetZ(vTmp, false);
                            break;
                    }
                    DisableGraphicPick();
                    UpdateNumTextBoxes();
                }
            }
        }

        /// <summary>
        /// Sets and then clears _blockEventFlag itself, so callers that set the flag before calling
        /// find it cleared afterwards.
        /// </summary>
        private void UpdateNumTextBoxes()
        {
            _blockEventFlag = true;

            // Only possible after the first valid selection has built the list. The current
            // system's matrix is taken against a matrix built from two zero vectors and then
            // inverted.
            if (refCoordSys != null)
                Reference = refCoordSys.Current.GetMatrixInReference((Transform)null, new ABB.Robotics.Math.Matrix4(new ABB.Robotics.Math.Vector3(), new ABB.Robotics.Math.Vector3(0.0, 0.0, 0.0))).Inverse();

            // Relative rotations start from zero on each refresh; otherwise the vector input is
            // updated from the previewed matrix.
            if (m_ckbModRelative.Checked)
            {
                m_numRotation[0].Value = 0;
                m_numRotation[1].Value = 0;
                m_numRotation[2].Value = 0;
            }
            else
                m_RefOrientVector.MatrixUpdate(Data.RefMatrix);

            ShowControls();

            _blockEventFlag = false;
        }

        /// <summary>
        /// Accepts only items of type 1 that are either in a process section or have instruction
        /// type 1. UpdateDataToUI uses this test to choose the item to load.
        /// </summary>
        private bool IsValidPathItem(ppUserControls.PathItem Item)
        {
            if (Item.ItemType == 1)
            {
                if (Item.LgTarget.IsProcessSection == true)
                {
                    return true;
                }
                else if (Item.LgTarget.InstructionType == 1)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Left empty: the checkbox state is read directly by the value handler and, through
        /// ModifyTargetMatrix, by ApplyChanges.
        /// </summary>
        private void m_LinkToTarget_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Walks the selected index range and changes only items that are selected or marked, have
        /// a target and pass IsValidInstructionType. Relative mode with the local reference applies
        /// Rotation in the local frame. Otherwise the previewed Vector is set on each target, by
        /// rotating about X for process sections and by setting the ShowVector axis for others.
        /// Relative mode with another reference changes nothing.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();
            ppUserControls.PathItem PathItem;
            for (int i = UIManager.PathView.ActiveView.SelectedIndexMin; i <= UIManager.PathView.ActiveView.SelectedIndexMax; i++)
            {
                PathItem = (ppUserControls.PathItem)UIManager.PathView.ActiveView.pnItemList.Controls[i];
                if (PathItem.Selected || PathItem.Marked)
                {
                    if (PathItem.HasTarget)
                    {
                        if (IsValidInstructionType(PathItem.InstructionType))
                        {
                            if (ModifyRelative && UseLocalReference)
                            {
                                PathItem.LgTarget.RefMatrixRotateXYZ_Local(Rotation, ModifyTargetMatrix);
                            }
                            else if (!ModifyRelative)
                            {
                                if (IsProcessSection)
                                {
                                    PathItem.LgTarget.RefMatrix_RotateAround_X_To_Vector(Vector, ModifyTargetMatrix);
                                }
                                else
                                {
                                    PathItem.LgTarget.RefMatrixSet_Vector(Vector, ModifyTargetMatrix, ShowVector);
                                }
                            }
                            // Runs for each item that passed the checks, after any change to its
                            // frame.
                            UIManager.PathView.ActiveView.UpdateApproachOrDepartPoint(PathItem.Index);
                        }
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Created and laid out by InitializeComponent; BuildControls then moves and relabels
        /// several of them.
        /// </summary>
        private ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox m_RefCoordSystem;
        private System.Windows.Forms.Label m_lbRefCoordSystem;
        private System.Windows.Forms.CheckBox m_ckbLinkToTarget;
        private System.Windows.Forms.Label m_InfoLabel;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.CheckBox m_ckbModRelative;
        private System.Windows.Forms.ComboBox m_cmbRefModifyType;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_OK;
        private NumericTextBoxArray m_numRotation;
        private ProcessPac.ppUserControls.PosInput m_RefOrientVector;

        #endregion
    }
}
