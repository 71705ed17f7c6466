/*
 * Edits the position of the targets selected in the active path view, and with three axis
 * checkboxes chooses which of X, Y and Z get written. UpdateDataToUI picks one sample item and
 * builds the reference choices from its target: World, its work object, UCS and Local. It then
 * fills the numeric boxes through UpdateNumTextBoxes, which also computes the Reference matrix.
 * The reference combo and the Relative checkbox call UpdateNumTextBoxes again; _blockEventFlag
 * keeps them quiet while the code itself changes controls. ApplyChanges sends Position, Mask and
 * the checkbox options to every selected or marked target.
 */
using System;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;
using ProcessPac.PathViews;

namespace ProcessPac.ModifyUserControls
{
    public partial class ucModifyRcsPos : PathViews.UCBasePathViewOKMultiSelection
    {
        /// <summary>
        /// Per-axis write mask for X, Y and Z, indexed by the Tag (0 to 2) of the mask tree nodes;
        /// all start true to match the nodes, which start checked.
        /// </summary>
        private bool[] _Enabled = { true, true, true };
        private RefCoordSys refCoordSys;
        private WorldRefCoordSys worldRefCoordSys;
        private UcsRefCoordSys ucsRefCoordSys;
        private ParentRefCoordSys parentRefCoordSys;
        private LocalRefCoordSys localRefCoordSys;
        /// <summary>
        /// Index into refCoordSys in the order the items are added (0 World, 1 work object, 2 UCS,
        /// 3 Local); it survives later UpdateDataToUI calls, so the chosen reference is kept.
        /// </summary>
        private int _SelectedRefCoordIndex = 0;
        /// <summary>
        /// Must stay equal to the position at which localRefCoordSys is added in UpdateDataToUI.
        /// </summary>
        private const int cLOCAL_REFERENCE = 3;
        private int _InstructionType = 0;
        private bool _IsProcessSection = false;
        private bool _ValidSelection = false;
        private LgTargetMath Data;
        /// <summary>
        /// Inverse of the chosen reference frame; only set while refCoordSys exists, and used by
        /// ApplyChanges for every reference except Local.
        /// </summary>
        public ABB.Robotics.Math.Matrix4 Reference;

        public ucModifyRcsPos()
        {
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.PathView_Edit + " " + Properties.Resources.PathView_Edit_RCS_Pos;
            InitializeComponent();
            // Runs after InitializeComponent because it replaces the designer texts and mask
            // nodes.
            BuildControls();
        }

        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();
            ItemListView PathView = UIManager.PathView.ActiveView;
            // Keeps the combo handler from reacting to the SelectedIndex assignment below;
            // UpdateNumTextBoxes clears the flag on its own before the final reset.
            _blockEventFlag = true;

            this.m_numRcsPosition.LabelText = Properties.Resources.Label_Text_POSITION + " (" 
                + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            //Get the viable item
            PathItem testItem = null;
            // The active item wins if it qualifies; otherwise the first qualifying item between
            // SelectedIndexMin and SelectedIndexMax is used, whether or not it is selected.
            if (IsValidPathItem(PathView.ActivePathItem))
            {
                testItem = PathView.ActivePathItem;
            }
            else
            {
                for (int i = PathView.SelectedIndexMin; i <= PathView.SelectedIndexMax; i++)
                {
                    if (IsValidPathItem((PathItem)PathView.pnItemList.Controls[i]))
                    {
                        testItem = (PathItem)PathView.pnItemList.Controls[i];
                        break;
                    }
                }
            }

            if (testItem != null)
            {
                RsTarget RsT = testItem.LgTarget.Target;
                Data = new LgTargetMath(RsT);

                // The list is rebuilt from the sample target on each update: the parent entry
                // carries the work object's ObjectFrame and Local carries the target's
                // ReferenceFrame.
                refCoordSys = new RefCoordSys();
                worldRefCoordSys = new WorldRefCoordSys("World");
                ucsRefCoordSys = new UcsRefCoordSys("UCS");
                parentRefCoordSys = new ParentRefCoordSys(RsT.WorkObject.Name);
                parentRefCoordSys.Transform = RsT.WorkObject.ObjectFrame;
                localRefCoordSys = new LocalRefCoordSys("Local");
                localRefCoordSys.Transform = RsT.ReferenceFrame;

                refCoordSys.Items.Add(worldRefCoordSys);
                refCoordSys.Items.Add(parentRefCoordSys);
                refCoordSys.Items.Add(ucsRefCoordSys);
                refCoordSys.Items.Add(localRefCoordSys);

                this.m_cmbRefCoordSystem.RefCoordSys = refCoordSys;
                this.m_cmbRefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
                _InstructionType = testItem.LgTarget.InstructionType;
                _IsProcessSection = testItem.IsProcessSection;
                _ValidSelection = true;
            }
            else
            {
                // With no qualifying item, an empty LgTargetMath feeds the boxes and OK is
                // disabled; refCoordSys keeps whatever an earlier update built.
                Data = new LgTargetMath();
                _InstructionType = 0;
                _IsProcessSection = false;
                _ValidSelection = false;
            }
            UpdateNumTextBoxes();
            this.m_OK.Enabled = ValidSelection;
            _blockEventFlag = false;
        }

        public override void DeactivateControl()
        {
            base.DeactivateControl();
        }

        public bool ValidSelection
        {
            get { return _ValidSelection; }
        }

        public bool ModifyRelative
        {
            get
            {
                if (m_ckbModRelative.Checked) { return true; }
                return false;
            }
        }

        public bool ModifyTargetMatrix
        {
            get
            {
                if (m_ckbLinkToTarget.Checked) { return true; }
                return false;
            }
        }

        public bool UseLocalReference
        {
            get
            {
                // When true, ApplyChanges uses the overload without Reference or ModifyRelative.
                if (_SelectedRefCoordIndex == cLOCAL_REFERENCE) { return true; }
                return false;
            }
        }

        public ABB.Robotics.Math.Vector3 Position
        {
            // Converts the displayed values back to SI; with millimetres active, a box showing 250
            // gives 0.25.
            get { return new Vector3()
                    {
                        x = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_numRcsPosition[0].Value),
                        y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_numRcsPosition[1].Value),
                        z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_numRcsPosition[2].Value)
                    }; }
        }

        public bool[] Mask
        {
            // Returns a copy, so callers cannot change the mask held by the control.
            get { return new bool[] { _Enabled[0], _Enabled[1], _Enabled[2] }; }
        }

        public bool IsValidInstructionType(int InstructionType)
        {
            // ApplyChanges skips types 8 and 16 and logs them as approach/depart targets.
            if (InstructionType == 8 || InstructionType == 16)
            {
                return false;
            }
            return true;
        }

        public override void ApplyChanges()
        {
            base.ApplyChanges();
            //Apply changes to the selected targets
            for (int i = UIManager.PathView.ActiveView.SelectedIndexMin; i <= UIManager.PathView.ActiveView.SelectedIndexMax; i++)
            {
                PathItem TestItem = (PathItem)UIManager.PathView.ActiveView.pnItemList.Controls[i];
                if (TestItem.Selected || TestItem.Marked)
                {
                    if (TestItem.HasTarget)
                    {
                        if (!IsValidInstructionType(TestItem.InstructionType))
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, "", "Approach/depart target: " + TestItem.ItemName + " is ignored for position change.");
                        }
                        else
                        {
                            // Local writes the position in the target's own frame; every other
                            // reference passes the inverse frame and the Relative flag.
                            if (UseLocalReference) 
                            {
                                //In LocalFrame
                                TestItem.LgTarget.SetRcsPosition(Position, Mask, ModifyTargetMatrix);
                            }
                            else
                            {
                                TestItem.LgTarget.SetRcsPosition(Reference, Position, Mask, ModifyRelative, ModifyTargetMatrix);
                            }
                            // Refreshes the approach or depart point tied to the moved item.
                            UIManager.PathView.ActiveView.UpdateApproachOrDepartPoint(TestItem.Index);
                        }
                    }
                }
            }
        }

        private void BuildControls()
        {
            this.m_InfoLabel.Text = Properties.Resources.TextAppDepIgnored;
            this.m_ckbModRelative.Text = Properties.Resources.Label_Relative;
            this.m_lbRefCoordSystem.Text = Properties.Resources.Label_Text_REFERENCE;
            this.m_ckbLinkToTarget.Text = Properties.Resources.Label_Text_LINK_TO_TARGET;
            // Starts checked, so ModifyTargetMatrix is true by default.
            m_ckbLinkToTarget.Checked = true;

            this.m_numRcsPosition.LabelText = UIHelper.TextPositionXYZ;

            //Setup mask
            this.m_tvMaskSel.Nodes.Clear();
            TreeNode NodeX = new TreeNode("X");
            NodeX.Tag = 0;
            NodeX.Checked = true;
            this.m_tvMaskSel.Nodes.Add(NodeX);

            TreeNode NodeY = new TreeNode("Y");
            NodeY.Tag = 1;
            NodeY.Checked = true;
            this.m_tvMaskSel.Nodes.Add(NodeY);

            TreeNode NodeZ = new TreeNode("Z");
            NodeZ.Tag = 2;
            NodeZ.Checked = true;
            this.m_tvMaskSel.Nodes.Add(NodeZ);
            NodeZ.EnsureVisible();

            UIHelper.DefineButton(this, this.m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, this.m_OK, eInterfaceButtonType.OK);
        }

        private void m_MaskSel_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeNode CurNode = e.Node;
            // Relies on every node carrying an int Tag, which holds for the nodes added in
            // BuildControls.
            int index = (int)CurNode.Tag;
            _Enabled[index] = CurNode.Checked;
            CheckStatus();
        }

        private void CheckStatus()
        {
            // Three boxes, matching NumTextBoxes and the length of _Enabled.
            for (int i = 0; i < 3; i++)
            {
                this.m_numRcsPosition[i].Enabled = _Enabled[i];
            }
        }

        private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
        {
            // Ignores selection changes that the code makes while the flag is set.
            if (!_blockEventFlag)
            {
                _SelectedRefCoordIndex = m_cmbRefCoordSystem.SelectedIndex;
                UpdateNumTextBoxes();
            }
        }

        private void m_ModRelative_CheckedChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag) { UpdateNumTextBoxes(); }
        }

        private void ucModifyRCS_Layout(object sender, LayoutEventArgs e)
        {
            SetControlsSize();
        }

        private void SetControlsSize()
        {
            int TextBoxWidth = (Width - (2 * 4)) / 3;
            m_numRcsPosition.Left = TextBoxWidth + (2 * 4);
            m_numRcsPosition.Width = TextBoxWidth * 2;
        }

        private void UpdateNumTextBoxes()
        {
            _blockEventFlag = true;
            // The Local path ignores ModifyRelative, so the checkbox is hidden and the boxes start
            // at zero.
            if (_SelectedRefCoordIndex == cLOCAL_REFERENCE)
            {
                m_ckbModRelative.Visible = false;
                m_numRcsPosition[0].Value = 0.0;
                m_numRcsPosition[1].Value = 0.0;
                m_numRcsPosition[2].Value = 0.0;
            }
            else
            {
                // Relative mode enters offsets, so the boxes start at zero while Reference is
                // still refreshed for ApplyChanges.
                if (m_ckbModRelative.Checked)
                {
                    m_ckbModRelative.Visible = true;
                    m_numRcsPosition[0].Value = 0.0;
                    m_numRcsPosition[1].Value = 0.0;
                    m_numRcsPosition[2].Value = 0.0;
                    if (refCoordSys != null)
                    {
                        // The matrix that GetMatrixInReference returns for the identity frame
                        // describes the chosen reference; its inverse is kept for SetRcsPosition.
                        Reference = (refCoordSys.Current.GetMatrixInReference(null, Matrix4.Identity)).Inverse();
                    }
                }
                else
                {
                    m_ckbModRelative.Visible = true;
                    // Absolute mode shows the target's RefMatrix expressed in the chosen reference
                    // and converted from SI to the display unit; without refCoordSys the
                    // unconverted matrix of Data is shown.
                    Matrix4 OptionFrame = Data.RefMatrix;
                    if (refCoordSys != null)
                    {
                        //Convert frame to RefCoordSys here
                        OptionFrame = refCoordSys.Current.GetMatrixInReference(null, OptionFrame);
                        Reference = (refCoordSys.Current.GetMatrixInReference(null, Matrix4.Identity)).Inverse();
                    }
                    m_numRcsPosition[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(OptionFrame.Translation.x);
                    m_numRcsPosition[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(OptionFrame.Translation.y);
                    m_numRcsPosition[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(OptionFrame.Translation.z);
                }
            }
            _blockEventFlag = false;
        }

        private bool IsValidPathItem(PathItem Item)
        {
            // Only Step items qualify: process sections with any instruction type, otherwise
            // instruction type 1 only.
            if (Item.ItemType == PathItem.ePathItemType.Step)
            {
                if (Item.LgTarget.IsProcessSection) { return true; } //For process sections
                if (Item.LgTarget.InstructionType == 1) { return true; }
                return false;
            }
            else { return false; }
        }
    }
}
