/*
 * Provides a path-view panel that edits the external axis values of one or more selected targets,
 * with six checkbox and number-box rows, one per external axis slot. The constructor builds the
 * rows once. UpdateDataToUI then reads the active path item's external axis values. It also finds
 * the active mechanical units of its task and binds each movable joint to a row through the number
 * box's Tag. ExtAxesValues and ExtAxMask turn the checked rows back into SI values and a mask.
 * ApplyChanges writes these to every selected or marked item. The shared unit quantity and the
 * event-block flag must be set before any conversion or refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Math;
using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;
using ProcessPac.ppSupport;
using System.Collections;

namespace ProcessPac.ModifyUserControls {
    public class ucModifyExtAxes : UCBasePathViewOKMultiSelection {
        private CheckBox m_ModRelative;
        private GroupBox m_grExternalAxes;
        private ToolTip m_ToolTip;
        /// <summary>
        /// Set by UpdateDataToUI to true when at least one row is bound to a movable joint; it
        /// drives whether OK is enabled.
        /// </summary>
        private bool _ValidSelection = false;

        // Member variables
        private ExternalAxisValues _ExternalAxesValues = new ExternalAxisValues();
        /// <summary>
        /// Parallel with m_ExtAxesCb: slot i holds external axis i, and its Tag holds the
        /// ExtAxesMapping bound to it, or null when unbound.
        /// </summary>
        private NumericTextBox[] m_ExtAxesValues = new NumericTextBox[6];
        private CheckBox[] m_ExtAxesCb = new CheckBox[6];

        /// <summary>
        /// Scratch quantity reassigned to Length or Angle before each unit conversion, so its value
        /// between calls carries no meaning.
        /// </summary>
        private ABB.Robotics.RobotStudio.Quantity m_quantity =
             ABB.Robotics.RobotStudio.Quantity.Angle;

        private const double cAXIS_NOT_USED = 9E+09;

        /// <summary>
        /// Keys are mechanism name plus "_" plus unit name; they stop one mechanical unit from
        /// being bound twice in a single refresh.
        /// </summary>
        private Hashtable m_ExtAxesMechs;

        public ucModifyExtAxes()
            : base() {
            this.UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.PathView_Edit + " " + Properties.Resources.PathView_Edit_ExternalAxes;
            InitializeComponent();

            // BuildControls must run after InitializeComponent, because it uses the
            // designer-created group box, buttons and tooltip, and it creates m_ExtAxesMechs for
            // UpdateDataToUI.
            BuildControls();
        }

        public override void UpdateDataToUI() {
            base.UpdateDataToUI();
            PathItem pathItem = UIManager.PathView.ActiveView.ActivePathItem;
            RsTask task = LgTask.GetRsTask(pathItem.PathProcedure);

            // Blocks m_ModRelative_CheckedChanged while rows are rebuilt, so the number boxes are
            // filled only once, at the end.
            _blockEventFlag = true;
            InitControls();

            // Collects which of the six slots got a movable joint; an item that is neither a
            // RobTarget nor a JointTarget leaves all six false, so every row is hidden and OK is
            // disabled.
            bool[] ExtAxesVisible = new bool[6];

            if (pathItem.ItemType == (int)PathViews.eItemTypePathView.RobTarget) {
                // Both branches bind rows the same way and differ only in where the external axis
                // values are read from.
                _ExternalAxesValues = pathItem.LgTarget.Target.RobTarget.GetExternalAxes(true);


                IList mus =
                RsIrc5Controller.FindMechanicalUnitsByTask(task);
                foreach (RsMechanicalUnit mu in mus) {
                    // Only Virtual or Manipulator units that are Active can supply rows.
                    if ((mu.MechanicalUnitType == MechanicalUnitType.Virtual ||
                        mu.MechanicalUnitType == MechanicalUnitType.Manipulator)) {
                        if (mu.ActivationMode == MechanicalUnitActivationMode.Active) {
                            string key = mu.Mechanism.Name + "_" + mu.Name;
                            if (!m_ExtAxesMechs.Contains(key)) {
                                m_ExtAxesMechs.Add(key, mu.Mechanism);
                                _ExternalAxesValues.GetAxisValues();
                                double[] staticMin, staticMax;
                                mu.Mechanism.GetJointLimits(out staticMin, out staticMax);
                                if (staticMin == staticMax) {
                                    Helper.OutputLogDebug("edit ext axes", "(staticMin == staticMax)");
                                }
                                int[] JointIndex = mu.GetMechanismJointIndex();

                                int[] LogicalAxis = mu.GetLogicalAxis();
                                JointType[] JointTypes = mu.Mechanism.GetJointTypes();

                                string robotTypeName = string.Empty;
                                // A robot type name is fetched only for mechanisms of Robot type;
                                // for others it stays empty when passed to ExtAxesMapping.
                                if (mu.Mechanism.MechanismType == MechanismType.Robot) {
                                    LgController ctrLg = new LgController((RsIrc5Controller)task.Parent);
                                    if (ctrLg != null) {
                                        robotTypeName = ctrLg.GetRobotTypeName(mu.Name);
                                    }
                                }

                                for (int i = 0; i < JointIndex.Length; i++) {
                                    ExtAxesMapping ea = new ExtAxesMapping(mu.Name, key, JointIndex[i], LogicalAxis[i], JointTypes[i], robotTypeName);
                                    // The mechanism's joint limits decide whether this joint can
                                    // move; joints that cannot move get no row and are only
                                    // logged.
                                    if (ea.AxesCanBeMoved(ref staticMin, ref staticMax)) {

                                        // Logical axes 7 to 12 map to slots 0 to 5; for example,
                                        // logical axis 9 gives index 2, which ExtAxesValues writes
                                        // into Eax_c.
                                        int index = ea.LogicalAxis - 7;
                                        ExtAxesVisible[index] = true;
                                        m_ExtAxesValues[index].Tag = ea;
                                        m_ToolTip.SetToolTip(this.m_ExtAxesCb[index], ea.InfoString);
                                        m_ExtAxesCb[index].Text = ea.MechanismName + " J" + ea.JointIndex.ToString();
                                    } else {
                                        Helper.OutputLogDebug("EditAxesValues", "Not moving" + i.ToString() + " jointIndex: " + JointIndex[i].ToString() + " logicalAxis: " + LogicalAxis[i].ToString());
                                    }
                                }
                            }
                        }
                    }
                }

            } else if (pathItem.ItemType == (int)PathViews.eItemTypePathView.JointTarget) {
                // Same binding as the RobTarget branch, with values taken from the joint target.
                this._ExternalAxesValues = pathItem.JointTarget.GetExternalAxes(true);

                IList mus = RsIrc5Controller.FindMechanicalUnitsByTask(task);
                foreach (RsMechanicalUnit mu in mus) {
                    if ((mu.MechanicalUnitType == MechanicalUnitType.Virtual ||
                        mu.MechanicalUnitType == MechanicalUnitType.Manipulator)) {
                        if (mu.ActivationMode == MechanicalUnitActivationMode.Active) {
                            string key = mu.Mechanism.Name + "_" + mu.Name;
                            if (!m_ExtAxesMechs.Contains(key)) {
                                m_ExtAxesMechs.Add(key, mu.Mechanism);
                                _ExternalAxesValues.GetAxisValues();
                                double[] staticMin, staticMax;
                                mu.Mechanism.GetJointLimits(out staticMin, out staticMax);
                                int[] JointIndex = mu.GetMechanismJointIndex();
                                int[] LogicalAxis = mu.GetLogicalAxis();
                                JointType[] JointTypes = mu.Mechanism.GetJointTypes();

                                string robotTypeName = string.Empty;
                                if (mu.Mechanism.MechanismType == MechanismType.Robot) {
                                    LgController ctrLg = new LgController((RsIrc5Controller)task.Parent);
                                    if (ctrLg != null) {
                                        robotTypeName = ctrLg.GetRobotTypeName(mu.Name);
                                    }
                                }

                                for (int i = 0; i < JointIndex.Length; i++) {
                                    ExtAxesMapping ea = new ExtAxesMapping(mu.Name, key, JointIndex[i], LogicalAxis[i], JointTypes[i],robotTypeName);
                                    if (ea.AxesCanBeMoved(ref staticMin, ref staticMax)) {

                                        int index = ea.LogicalAxis - 7;
                                        m_ExtAxesValues[index].Tag = ea;
                                        ExtAxesVisible[index] = true;

                                        m_ToolTip.SetToolTip(this.m_ExtAxesCb[index], ea.InfoString);
                                        m_ExtAxesCb[index].Text = ea.MechanismName + " J" + ea.JointIndex.ToString();
                                    } else {
                                        Helper.OutputLogDebug("EditAxesValues", "Not moving" + i.ToString() + " jointIndex: " + JointIndex[i].ToString() + " logicalAxis: " + LogicalAxis[i].ToString());

                                    }
                                }
                            }
                        }
                    }
                }
            }

            _ValidSelection = false;
            for (int i = 0; i < ExtAxesVisible.Length; i++) {
                // Each bound row starts checked and visible, so by default OK applies every
                // movable axis.
                m_ExtAxesCb[i].Checked = ExtAxesVisible[i];
                m_ExtAxesCb[i].Visible = ExtAxesVisible[i];
                m_ExtAxesValues[i].Visible = ExtAxesVisible[i];
                if (ExtAxesVisible[i] == true)
                    _ValidSelection = true;
            }

            // Filled after Tags are set, because UpdateNumTextBoxes reads each row's mapping to
            // pick the unit.
            UpdateNumTextBoxes();
            m_OK.Enabled = ValidSelection;

            _blockEventFlag = false;
        }

        public bool ValidSelection {
            get {
                return _ValidSelection;
            }
        }

        /// <summary>
        /// True when the entered numbers are passed to the modify calls as relative rather than
        /// absolute values.
        /// </summary>
        public bool ModifyRelative {
            get {
                if (m_ModRelative.Checked)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Six flags in slot order that tell the modify calls which axis slots to change.
        /// </summary>
        public bool[] ExtAxMask {
            get {
                return new bool[] {m_ExtAxesCb[0].Checked,
                    m_ExtAxesCb[1].Checked,
                    m_ExtAxesCb[2].Checked,
                    m_ExtAxesCb[3].Checked,
                    m_ExtAxesCb[4].Checked,
                    m_ExtAxesCb[5].Checked};
            }
        }

        /// <summary>
        /// Unchecked slots keep the values loaded in UpdateDataToUI, so only checked axes carry new
        /// numbers.
        /// </summary>
        public ExternalAxisValues ExtAxesValues {
            get {
                // Retrieve axis values from controls.
                if (this.m_ExtAxesCb[0].Checked)
                    this._ExternalAxesValues.Eax_a = this.ConvertedExtAxesSliderValue(0);

                if (this.m_ExtAxesCb[1].Checked)
                    this._ExternalAxesValues.Eax_b = this.ConvertedExtAxesSliderValue(1);

                if (this.m_ExtAxesCb[2].Checked)
                    this._ExternalAxesValues.Eax_c = this.ConvertedExtAxesSliderValue(2);

                if (this.m_ExtAxesCb[3].Checked)
                    this._ExternalAxesValues.Eax_d = this.ConvertedExtAxesSliderValue(3);

                if (this.m_ExtAxesCb[4].Checked)
                    this._ExternalAxesValues.Eax_e = this.ConvertedExtAxesSliderValue(4);

                if (this.m_ExtAxesCb[5].Checked)
                    this._ExternalAxesValues.Eax_f = this.ConvertedExtAxesSliderValue(5);

                // Return axis values
                return _ExternalAxesValues;
            }
        }

        /// <summary>
        /// Converts the displayed value of one slot to SI using the active unit for Length when the
        /// bound joint is prismatic, else for Angle; for example, with degrees active, 90 becomes
        /// about 1.5708. It relies on the slot's Tag holding an ExtAxesMapping.
        /// </summary>
        private double ConvertedExtAxesSliderValue(int Index) {
            if (((ExtAxesMapping)this.m_ExtAxesValues[Index].Tag).JointType == ABB.Robotics.RobotStudio.Stations.JointType.Prismatic)
                this.m_quantity = ABB.Robotics.RobotStudio.Quantity.Length;
            else
                this.m_quantity = ABB.Robotics.RobotStudio.Quantity.Angle;
            return this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_ExtAxesValues[Index].Value);
        }

        /// <summary>
        /// Lays out the relative checkbox and then, inside the group box, six rows starting at y =
        /// 30. Each checkbox is centred against its number box. Each row advances by the taller of
        /// the two, so with a 20-pixel number box each row takes 40 and rows start at 30, 70, 110
        /// and so on.
        /// </summary>
        private void BuildControls() {
            _blockEventFlag = true;
            int x = 0;
            int y = 0;

            m_grExternalAxes.Text = Properties.Resources.Label_ExternalAxes;
            m_ModRelative.Text = Properties.Resources.Label_Relative;
            m_ModRelative.Location = new System.Drawing.Point(x, y);

            y = m_ModRelative.Top + m_ModRelative.Height + 4;

            m_grExternalAxes.Location = new System.Drawing.Point(x, y);

            x = 4;
            y = 30;
            int height = 0;
            for (int i = 0; i < 6; i++) {
                this.m_ExtAxesCb[i] = new System.Windows.Forms.CheckBox();
                // The checkbox Tag holds its slot number; the row's mapping lives on the number
                // box Tag instead.
                this.m_ExtAxesCb[i].Tag = i;
                this.m_ExtAxesCb[i].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.m_ExtAxesCb[i].Name = "m_ExtAxesCb_" + i.ToString();
                this.m_ExtAxesCb[i].Height = 40;
                this.m_grExternalAxes.Controls.Add(this.m_ExtAxesCb[i]);
                this.m_ExtAxesCb[i].Anchor = AnchorStyles.Top | AnchorStyles.Left;

                this.m_ExtAxesValues[i] = new NumericTextBox();
                this.m_ExtAxesValues[i].Name = "m_ExtAxesValues_" + i.ToString();
                // This width is provisional; AdjustControlsWidth sets the final widths and
                // positions after the loop.
                this.m_ExtAxesValues[i].Width = m_grExternalAxes.Width - this.m_ExtAxesValues[i].Left - 4;
                this.m_ExtAxesValues[i].ShowLabel = false;
                this.m_ExtAxesValues[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                this.m_grExternalAxes.Controls.Add(this.m_ExtAxesValues[i]);

                // Integer division centres the 40-pixel checkbox on the number box; with a
                // 20-pixel box the offset is (20 - 40) / 2 = -10.
                this.m_ExtAxesCb[i].Location = new System.Drawing.Point(x, y +
                    (this.m_ExtAxesValues[i].Height - m_ExtAxesCb[i].Height) / 2);
                this.m_ExtAxesValues[i].Location = new System.Drawing.Point(
                    this.m_ExtAxesCb[i].Right + 2, y);
                int addheight = Math.Max(m_ExtAxesCb[i].Height, this.m_ExtAxesValues[i].Height);
                y += addheight;
                height += addheight;
            }
            AdjustControlsWidth();

            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);

            // Created here rather than at declaration, so it exists before UpdateDataToUI first
            // calls InitControls.
            m_ExtAxesMechs = new Hashtable();
        }

        /// <summary>
        /// Splits the group box's inner width into thirds, giving two to the checkbox and one to
        /// the number box. With the designer width of 382 and a checkbox Left of 4, width is (382 -
        /// 8) / 3 = 124, so checkboxes get 248 and number boxes start at x = 252.
        /// </summary>
        private void AdjustControlsWidth() {
            int width = (this.m_grExternalAxes.Width - 2 * m_ExtAxesCb[0].Left) / 3;

            for (int i = 0; i < 6; i++) {
                this.m_ExtAxesCb[i].Width = 2 * width;
                this.m_ExtAxesValues[i].Width = width;
                this.m_ExtAxesValues[i].Left = this.m_ExtAxesCb[i].Right;
            }
        }

        /// <summary>
        /// Resets all per-item state before a refresh: loaded values, tooltips, the bound-unit set
        /// and every row's mapping.
        /// </summary>
        private void InitControls() {
            this._ExternalAxesValues = new ExternalAxisValues();
            m_ToolTip.RemoveAll();
            m_ExtAxesMechs.Clear();

            for (int i = 0; i < m_ExtAxesValues.Length; i++) {
                this.m_ExtAxesValues[i].Tag = null;
            }
        }

        /// <summary>
        /// In relative mode every box shows 0, as a starting offset. Otherwise each bound row shows
        /// its current axis value converted from SI into the active display unit. Unbound rows are
        /// left as they are.
        /// </summary>
        private void UpdateNumTextBoxes() {
            if (m_ModRelative.Checked) {
                for (int i = 0; i < m_ExtAxesValues.Length; i++) {
                    m_ExtAxesValues[i].Value = 0;
                }
            } else {
                for (int i = 0; i < m_ExtAxesValues.Length; i++) {
                    ExtAxesMapping ea = (ExtAxesMapping)this.m_ExtAxesValues[i].Tag;
                    if (ea != null) {
                        int ic = ea.LogicalAxis - 7;
                        int index = ic;

                        // The axis values are read as a slot-ordered array, so the slot index from
                        // the logical axis selects the value.
                        double[] axesValues = this._ExternalAxesValues.GetAxisValues();
                        if (ea.JointType == JointType.Prismatic)
                            this.m_quantity = ABB.Robotics.RobotStudio.Quantity.Length;
                        else
                            this.m_quantity = ABB.Robotics.RobotStudio.Quantity.Angle;
                        this.m_ExtAxesValues[ic].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(axesValues[index]);


                    }
                }
            }
        }

        #region Event Handling Code

        /// <summary>
        /// Switching between relative and absolute refreshes the boxes, except during
        /// UpdateDataToUI, which fills them itself.
        /// </summary>
        private void m_ModRelative_CheckedChanged(object sender, EventArgs e) {
            if (!this._blockEventFlag)
                UpdateNumTextBoxes();
        }

        #endregion

        /// <summary>
        /// The values and mask are read once from the controls, so the same entry is applied to
        /// every item in the selected range.
        /// </summary>
        public override void ApplyChanges() {
            base.ApplyChanges();
            ExternalAxisValues newExtAxValues = this.ExtAxesValues;
            bool[] extAxMask = this.ExtAxMask;

            // Scans the item list from the lowest to the highest selected index and acts only on
            // items that are selected or marked.
            for (int i = UIManager.PathView.ActiveView.SelectedIndexMin; i <= UIManager.PathView.ActiveView.SelectedIndexMax; i++) {
                PathItem pathItem = (PathItem)UIManager.PathView.ActiveView.pnItemList.Controls[i];
                if (pathItem.Selected || pathItem.Marked) {
                    if (pathItem.HasTarget) {
                        // Targets of Circle and Spline instructions are left unchanged.
                        if (pathItem.InstructionType != CNRobotInstructionType.Path.Circle &&
                            pathItem.InstructionType != CNRobotInstructionType.Path.Spline) {
                            pathItem.LgTarget.ModifyExternalAxes(newExtAxValues, true, extAxMask, this.ModifyRelative);
                            // After a target moves, the path view recomputes the approach or
                            // depart point tied to that item.
                            UIManager.PathView.ActiveView.UpdateApproachOrDepartPoint(pathItem.Index);
                        }
                    } else if (pathItem.HasJointTarget) {
                        // Joint targets are modified through an LgPpJointTarget wrapper built
                        // around the item's joint target.
                        LgPpJointTarget ljt = new LgPpJointTarget(pathItem.JointTarget);
                        ljt.ModifyExternalAxes(newExtAxValues, extAxMask, this.ModifyRelative);
                    }
                    // For a synchronised item, the item with the same sync data in each other open
                    // list gets its configuration status set to Off.
                    if (!String.IsNullOrEmpty(pathItem.SyncMoveData.SyncIdentName)) {
                        foreach (ItemListView itemView in UIManager.PathView.ItemLists) {
                            if (itemView.HasOpenNodes && itemView.PathViewListIndex != UIManager.PathView.ActiveView.PathViewListIndex) {
                                PathItem pathItem2 = itemView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                if (pathItem2 != null && pathItem2.HasTarget) {
                                    pathItem2.LgTarget.SetConfiguration(ConfigurationStatus.Off);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes the designer container, which owns the tooltip created in
            // InitializeComponent.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_OK;
        /// <summary>
        /// Hooks m_ModRelative_CheckedChanged; BuildControls later replaces the designer texts and
        /// positions of the relative checkbox and group box.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.m_ModRelative = new System.Windows.Forms.CheckBox();
            this.m_grExternalAxes = new System.Windows.Forms.GroupBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_ModRelative
            // 
            this.m_ModRelative.AutoSize = true;
            this.m_ModRelative.Location = new System.Drawing.Point(0, 0);
            this.m_ModRelative.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ModRelative.Name = "m_ModRelative";
            this.m_ModRelative.Size = new System.Drawing.Size(92, 24);
            this.m_ModRelative.TabIndex = 0;
            this.m_ModRelative.Text = "Relative";
            this.m_ModRelative.UseVisualStyleBackColor = true;
            this.m_ModRelative.CheckedChanged += new System.EventHandler(this.m_ModRelative_CheckedChanged);
            // 
            // m_grExternalAxes
            // 
            this.m_grExternalAxes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grExternalAxes.Location = new System.Drawing.Point(4, 35);
            this.m_grExternalAxes.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_grExternalAxes.Name = "m_grExternalAxes";
            this.m_grExternalAxes.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_grExternalAxes.Size = new System.Drawing.Size(382, 535);
            this.m_grExternalAxes.TabIndex = 1;
            this.m_grExternalAxes.TabStop = false;
            this.m_grExternalAxes.Text = "External axes";
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(297, 578);
            this.m_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(90, 38);
            this.m_Cancel.TabIndex = 3;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.AutoSize = true;
            this.m_OK.Location = new System.Drawing.Point(204, 578);
            this.m_OK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(90, 38);
            this.m_OK.TabIndex = 2;
            this.m_OK.Text = "OK";
            this.m_OK.UseVisualStyleBackColor = true;
            // 
            // ucModifyExtAxes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_grExternalAxes);
            this.Controls.Add(this.m_ModRelative);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucModifyExtAxes";
            this.Size = new System.Drawing.Size(392, 623);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
