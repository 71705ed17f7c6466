/*
 * Offers a set of mutually exclusive options for reworking the selected targets of the active
 * path, each with its own settings, and runs the chosen one through PathItemLists. pvBuildControls
 * lays the options out top to bottom in one group box and wires them to Option_Changed.
 * Option_Changed calls pvUpdateEnabled, which enables only the chosen option's settings and
 * decides whether OK may be pressed. pvOptimizeAsync reads the selected range of the active view,
 * converts degree inputs to radians, calls the matching PathItemLists method and refreshes the
 * rows. m_OK_Click wraps that call in an undo step and then keeps or closes the page in the path
 * view; ApplyChanges runs it without one, and _blockEventFlag stops Option_Changed from reacting
 * while controls are built or refreshed.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ppUserControls;

namespace ProcessPac.PathViews.UserControls.Edit
{
    /// <summary>
    /// Optimises the selected targets of the active path with one of the target optimisations of
    /// PathItemLists: interpolating target orientations (in world, object or reference frame),
    /// robot wrist or external axis values, minimising the axes movement by spinning the targets,
    /// pivoting the tool, spinning X to the robot base, or copying X or the orientation of the
    /// active target. OK runs the chosen one inside one undo step.
    /// </summary>
    public class ucOptimizeTargets : UCBasePathViewOKMultiSelection
    {
        // The order of the interpolation modes in m_InterpolateMode.
        private const int cInterpolateWorld = 0;
        private const int cInterpolateObject = 1;
        private const int cInterpolateRcsZFixed = 2;
        private const int cInterpolateRcsAllAxes = 3;
        /// <summary>
        /// Angles are entered in degrees and passed on in radians, so 10 degrees becomes about
        /// 0.1745.
        /// </summary>
        private const double cDegToRad = Math.PI / 180.0;

        private GroupBox m_grOptions;
        private RadioButton m_rbInterpolateTargets;
        private ComboBox m_InterpolateMode;
        private RadioButton m_rbInterpolateWrist;
        private RadioButton m_rbInterpolateExtAxes;
        private RadioButton m_rbMinimizeAxesMove;
        /// <summary>
        /// Total spin range in degrees for the minimise option; it starts at 180.
        /// </summary>
        private NumericTextBox m_OverallAngle;
        /// <summary>
        /// Spin step in degrees, starting at 10. It must be positive and no larger than the overall
        /// angle for OK to be enabled.
        /// </summary>
        private NumericTextBox m_StepAngle;
        /// <summary>
        /// One weight per axis in six boxes, each starting at 1 with a minimum of 0.
        /// </summary>
        private NumericTextBoxArray m_AxesWeight;
        private CheckBox m_CheckAxis5Sign;
        private CheckBox m_CheckAxis5MinAngle;
        /// <summary>
        /// Editable only while m_CheckAxis5MinAngle is checked.
        /// </summary>
        private NumericTextBox m_Axis5MinAngle;
        private CheckBox m_SetAxis2Zero;
        private RadioButton m_rbPivotToolX;
        private NumericTextBox m_PivotAngleMin;
        private NumericTextBox m_PivotAngleMax;
        private CheckBox m_PivotAlign;
        private RadioButton m_rbSpinXToBase;
        private RadioButton m_rbCopyXFromSelected;
        private RadioButton m_rbCopyOriFromSelected;
        private Button m_OK;
        private Button m_Cancel;
        private ToolTip m_ToolTip;

        public ucOptimizeTargets()
        {
            // Marks the page as an edit-target page. The controls are built here, in the
            // constructor, before the page is hosted.
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.OptimizeTargets_Options;
            pvBuildControls();
        }

        #region UCBase overrides
        public override void UpdateDataToUI()
        {
            // The base refresh runs first. The flag then keeps option events from re-entering
            // pvUpdateEnabled while it runs.
            base.UpdateDataToUI();
            _blockEventFlag = true;
            pvUpdateEnabled();
            _blockEventFlag = false;
        }

        public override async void ApplyChanges()
        {
            // Unlike OK, this opens no undo step. As an async void method it returns to its caller
            // at the first await, before the optimisation has finished.
            base.ApplyChanges();
            await pvOptimizeAsync();
        }

        /// <summary>
        /// The optimisations jump the robot and wait for it, so the undo step is closed only after
        /// the chosen one has finished.
        /// </summary>
        public override async void m_OK_Click(object sender, EventArgs e)
        {
            // Read once so that the start and the end of the undo step use the same name.
            string undoName = UndoName;
            // OK stays disabled while the optimisation runs, so it cannot be started a second
            // time.
            m_OK.Enabled = false;
            try
            {
                UIManager.PathView.UndoStepStart(undoName);
                await pvOptimizeAsync();
                UIManager.PathView.UndoStepEnd(undoName);
            }
            catch (Exception ex)
            {
                // A failure still closes the undo step, with true as the extra argument, and the
                // exception is logged. The page then carries on as it would after success.
                UIManager.PathView.UndoStepEnd(undoName, true);
                Helper.OutputLog(Text + ": ", ex);
            }

            // A nailed page stays open in the path view; otherwise it is closed there.
            if (NailedToForm)
                UIManager.PathView.SetOpenUC(this);
            else
                UIManager.PathView.SetCloseUC(this);
            UIManager.PathView.UpdatePathViewUc();
            SendOKPressed();
        }
        #endregion

        #region Private helpers
        private async Task<bool> pvOptimizeAsync()
        {
            // Most options act on the lists' own active view and selection. Only the external axes
            // call is given the view index and the range read here.
            PathItemLists itemLists = UIManager.PathView.ItemLists;
            ItemListView view = itemLists.ActiveView;
            int indexMin = view.SelectedIndexMin;
            int indexMax = view.SelectedIndexMax;
            // Stays true for the spin-to-base option, whose call returns nothing to check.
            bool done = true;

            if (m_rbInterpolateTargets.Checked)
            {
                int mode = m_InterpolateMode.SelectedIndex;
                // Combo index to flags: World gives (true, false, false), Object gives all false,
                // RCS with Z fixed gives (false, true, false), and RCS on all axes gives (false,
                // true, true).
                done = await itemLists.InterpolateTargetAngles(mode == cInterpolateWorld,
                    mode == cInterpolateRcsZFixed || mode == cInterpolateRcsAllAxes, mode == cInterpolateRcsAllAxes);
            }
            else if (m_rbInterpolateWrist.Checked)
            {
                // Only the first element of the returned tuple is used.
                done = (await itemLists.InterpolateRobotWristAxes()).Item1;
            }
            else if (m_rbInterpolateExtAxes.Checked)
            {
                done = await itemLists.InterpolateExternalAxes(itemLists.IndexActiveView, indexMin, indexMax);
            }
            else if (m_rbMinimizeAxesMove.Checked)
            {
                // The spin is tried in both directions, half the overall angle each way.
                double step = m_StepAngle.Value * cDegToRad;
                // The number of tests per direction is the whole number of steps in half the
                // range. An overall angle of 180 and a step of 10 give floor(90 / 10) = 9 tests
                // each way, with a step of about 0.1745 rad.
                double numberOfTests = Math.Floor((m_OverallAngle.Value / 2.0) / m_StepAngle.Value);
                // One weight for each of the six boxes of m_AxesWeight, read in order.
                double[] weights = new double[6];
                for (int i = 0; i < weights.Length; i++)
                    weights[i] = m_AxesWeight[i].Value;
                done = await itemLists.OptimizeSpinAngle(numberOfTests, step, weights,
                    m_CheckAxis5Sign.Checked, m_CheckAxis5MinAngle.Checked, m_Axis5MinAngle.Value * cDegToRad, m_SetAxis2Zero.Checked);
            }
            else if (m_rbPivotToolX.Checked)
            {
                done = await itemLists.PivotToolFromTCPTowardsRCS(m_PivotAngleMin.Value * cDegToRad, m_PivotAngleMax.Value * cDegToRad, m_PivotAlign.Checked);
            }
            else if (m_rbSpinXToBase.Checked)
            {
                await itemLists.SpinXToBase();
            }
            else if (m_rbCopyXFromSelected.Checked)
            {
                done = await itemLists.AlignToolXtoSelectedToolX();
            }
            else if (m_rbCopyOriFromSelected.Checked)
            {
                done = await itemLists.ApplyOrientationFromSelected();
            }

            // The optimisations tell the user themselves why they stopped; the rows show the result.
            view.UpdateItem(indexMin, indexMax);
            // Both callers discard this value.
            return done;
        }

        /// <summary>
        /// Only the settings of the chosen option can be edited; OK needs a selection, and the
        /// copy options an active target.
        /// </summary>
        private void pvUpdateEnabled()
        {
            // Each option's settings follow its radio button; they stay visible but are enabled
            // only for the chosen option.
            m_InterpolateMode.Enabled = m_rbInterpolateTargets.Checked;
            foreach (Control control in new Control[] { m_OverallAngle, m_StepAngle, m_AxesWeight, m_CheckAxis5Sign, m_CheckAxis5MinAngle, m_SetAxis2Zero })
                control.Enabled = m_rbMinimizeAxesMove.Checked;
            m_Axis5MinAngle.Enabled = m_rbMinimizeAxesMove.Checked && m_CheckAxis5MinAngle.Checked;
            m_PivotAngleMin.Enabled = m_rbPivotToolX.Checked;
            m_PivotAngleMax.Enabled = m_rbPivotToolX.Checked;
            m_PivotAlign.Enabled = m_rbPivotToolX.Checked;

            // PathView may be null, and OK is then disabled.
            ItemListView view = UIManager.PathView == null ? null : UIManager.PathView.ActiveView;
            bool valid = view != null && view.ActivePathItem != null;
            if (valid && (m_rbCopyXFromSelected.Checked || m_rbCopyOriFromSelected.Checked))
                valid = view.ActivePathItem.HasTarget;
            if (valid && m_rbMinimizeAxesMove.Checked)
                valid = m_StepAngle.Value > 0 && m_OverallAngle.Value >= m_StepAngle.Value;
            m_OK.Enabled = valid;
        }

        /// <summary>
        /// Wired to every option radio button, the axis 5 minimum angle check box and the two spin
        /// angle boxes, which are the inputs pvUpdateEnabled reads.
        /// </summary>
        private void Option_Changed(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
                pvUpdateEnabled();
        }

        private void pvBuildControls()
        {
            // The options raise their events while the page is still being built.
            _blockEventFlag = true;
            SuspendLayout();
            m_ToolTip = new ToolTip();
            AnchorStyles topWide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Running vertical position inside the group box. Each added control moves it down: 26
            // for a radio button or check box, 28 for a number box, 30 for the mode list and 52
            // for the weights.
            int y = 20;

            m_grOptions = new GroupBox { Text = Properties.Resources.OptimizeTargets_Options, Location = new Point(4, 4), Width = 322, Anchor = topWide };

            m_rbInterpolateTargets = pvAddRadio(Properties.Resources.OptimizeTargets_Interpolate_Targets, Properties.Resources.Tooltip_OptimizeTargets_Interpolate_Targets, ref y);
            // The first option is the default. Its CheckedChanged event is ignored because the
            // flag is set.
            m_rbInterpolateTargets.Checked = true;
            m_InterpolateMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(24, y), Width = 290, Anchor = topWide };
            m_InterpolateMode.Items.Add(Properties.Resources.OptimizeTargets_Interpolate_Targets_World);
            m_InterpolateMode.Items.Add(Properties.Resources.OptimizeTargets_Interpolate_Targets_Object);
            m_InterpolateMode.Items.Add(Properties.Resources.OptimizeTargets_Interpolate_Targets_RCS_ZFixed);
            m_InterpolateMode.Items.Add(Properties.Resources.OptimizeTargets_Interpolate_Targets_RCS_AllAxes);
            // The default mode is world, and the order of the added items must match the
            // interpolation constants.
            m_InterpolateMode.SelectedIndex = cInterpolateWorld;
            m_ToolTip.SetToolTip(m_InterpolateMode, Properties.Resources.Tooltip_OptimizeTargets_Interpolate_Targets_World + "\r\n"
                + Properties.Resources.Tooltip_OptimizeTargets_Interpolate_Targets_Object + "\r\n"
                + Properties.Resources.Tooltip_OptimizeTargets_Interpolate_Targets_RCS_ZFixed + "\r\n"
                + Properties.Resources.Tooltip_OptimizeTargets_Interpolate_Targets_RCS_AllAxes);
            m_grOptions.Controls.Add(m_InterpolateMode);
            y += 30;

            m_rbInterpolateWrist = pvAddRadio(Properties.Resources.OptimizeTargets_Interpolate_RobotWrist, Properties.Resources.Tooltip_OptimizeTargets_Interpolate_RobotWrist, ref y);
            m_rbInterpolateExtAxes = pvAddRadio(Properties.Resources.OptimizeTargets_Interpolate_ExternalAxes, Properties.Resources.Tooltip_OptimizeTargets_Interpolate_ExternalAxes, ref y);

            m_rbMinimizeAxesMove = pvAddRadio(Properties.Resources.OptimizeTargets_Minimize_Axes_Move, Properties.Resources.Tooltip_OptimizeTargets_Minimize_Axes_Move, ref y);
            m_OverallAngle = pvAddNumber(Properties.Resources.OptimizeTargets_Angle_Step_Number + Properties.Resources.OptimizeTargets_Angle_Step, Properties.Resources.Tooltip_OptimizeTargets_Angle_Step_Number, 180, ref y);
            m_StepAngle = pvAddNumber(Properties.Resources.OptimizeTargets_Weight_Axes_Label + Properties.Resources.OptimizeTargets_Angle_Step, Properties.Resources.Tooltip_OptimizeTargets_Angle_Step, 10, ref y);
            // Six boxes, matching the six weights that pvOptimizeAsync reads.
            m_AxesWeight = new NumericTextBoxArray { Location = new Point(24, y), Width = 290, Height = 47, NumTextBoxes = 6, ShowLabel = true, Anchor = topWide };
            m_AxesWeight.LabelText = Properties.Resources.OptimizeTargets_Weight_Axes;
            for (int i = 0; i < 6; i++)
            {
                m_AxesWeight[i].Value = 1.0;
                m_AxesWeight[i].MinValue = 0.0;
            }
            m_ToolTip.SetToolTip(m_AxesWeight, Properties.Resources.Tooltip_OptimizeTargets_Weight_Axes);
            m_grOptions.Controls.Add(m_AxesWeight);
            y += 52;
            m_CheckAxis5Sign = pvAddCheck(Properties.Resources.OptimizeTargets_Check_Axis5_Sign_To_JointMoves, Properties.Resources.Tooltip_OptimizeTargets_Check_Axis5_Sign_To_JointMoves, ref y);
            m_CheckAxis5MinAngle = pvAddCheck(Properties.Resources.OptimizeTargets_Check_Axis5_MinAngle, Properties.Resources.Tooltip_OptimizeTargets_Check_Axis5_MinAngle, ref y);
            m_Axis5MinAngle = pvAddNumber(Properties.Resources.OptimizeTargets_Axis5_Min_Angle + Properties.Resources.OptimizeTargets_Angle_Step, Properties.Resources.Tooltip_OptimizeTargets_Axis5_Min_Angle, 10, ref y);
            m_SetAxis2Zero = pvAddCheck(Properties.Resources.OptimizeTargets_Set_Axis2_To_Zero, Properties.Resources.Tooltip_OptimizeTargets_Set_Axis2_To_Zero, ref y);

            m_rbPivotToolX = pvAddRadio(Properties.Resources.OptimizeTargets_Pivot_ToolX, Properties.Resources.Tooltip_OptimizeTargets_OptimizeTargets_Pivot_ToolX, ref y);
            string angleLabel = Properties.Resources.OptimizeTargets_Pivot_ToolX_AngleLabel + " ";
            // The pivot range starts at -10 to 10 degrees.
            m_PivotAngleMin = pvAddNumber(angleLabel + Properties.Resources.OptimizeTargets_Pivot_ToolX_AngleMin + Properties.Resources.OptimizeTargets_Angle_Step, Properties.Resources.Tooltip_OptimizeTargets_Pivot_ToolX_AngleMin, -10, ref y);
            m_PivotAngleMax = pvAddNumber(angleLabel + Properties.Resources.OptimizeTargets_Pivot_ToolX_AngleMax + Properties.Resources.OptimizeTargets_Angle_Step, Properties.Resources.Tooltip_OptimizeTargets_Pivot_ToolX_AngleMax, 10, ref y);
            m_PivotAlign = pvAddCheck(Properties.Resources.OptimizeTargets_Pivot_ToolX_Align, Properties.Resources.Tooltip_OptimizeTargets_Pivot_ToolX_Align, ref y);

            m_rbSpinXToBase = pvAddRadio(Properties.Resources.OptimizeTargets_Spin_X_To_RobotBase, Properties.Resources.Tooltip_OptimizeTargets_Spin_X_To_RobotBase, ref y);
            m_rbCopyXFromSelected = pvAddRadio(Properties.Resources.OptimizeTargets_Copy_X_From_Selected, Properties.Resources.Tooltip_OptimizeTargets_Copy_X_From_Selected, ref y);
            m_rbCopyOriFromSelected = pvAddRadio(Properties.Resources.OptimizeTargets_Copy_Ori_From_Selected, Properties.Resources.Tooltip_OptimizeTargets_Copy_Ori_From_Selected, ref y);
            // The group box grows to fit everything placed in it above.
            m_grOptions.Height = y + 4;

            // These inputs are not radio buttons but change whether OK or the minimum angle box is
            // enabled. The radio buttons were already wired in pvAddRadio.
            m_CheckAxis5MinAngle.CheckedChanged += new EventHandler(Option_Changed);
            m_OverallAngle.ValueChanged += new EventHandler(Option_Changed);
            m_StepAngle.ValueChanged += new EventHandler(Option_Changed);

            // OK and Cancel sit under the group box, anchored right, at x 206 and 268 of the page,
            // which is 330 wide.
            m_OK = new Button { Location = new Point(206, m_grOptions.Bottom + 6), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            m_Cancel = new Button { Location = new Point(268, m_grOptions.Bottom + 6), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);

            Controls.AddRange(new Control[] { m_grOptions, m_OK, m_Cancel });
            Name = "ucOptimizeTargets";
            // The page's height ends 6 pixels below the buttons.
            Size = new Size(330, m_Cancel.Bottom + 6);
            AutoScroll = true;
            // The built size is the minimum scroll size, so a smaller host shows scroll bars
            // instead of clipping the controls.
            AutoScrollMinSize = Size;
            ResumeLayout(false);
            // Events are released before the one explicit refresh, which sets the initial enabled
            // states.
            _blockEventFlag = false;
            pvUpdateEnabled();
        }

        private RadioButton pvAddRadio(string Text, string ToolTipText, ref int Y)
        {
            // All option radio buttons share the group box, so checking one unchecks the others.
            // They sit at x 8, with their settings indented to x 24.
            RadioButton rb = new RadioButton { Text = Text, Location = new Point(8, Y), Width = 306, AutoEllipsis = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            rb.CheckedChanged += new EventHandler(Option_Changed);
            m_ToolTip.SetToolTip(rb, ToolTipText);
            m_grOptions.Controls.Add(rb);
            Y += 26;
            return rb;
        }

        private CheckBox pvAddCheck(string Text, string ToolTipText, ref int Y)
        {
            // Check boxes are not wired here; m_CheckAxis5MinAngle alone is hooked to
            // Option_Changed later.
            CheckBox chk = new CheckBox { Text = Text, Location = new Point(24, Y), Width = 290, AutoEllipsis = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            m_ToolTip.SetToolTip(chk, ToolTipText);
            m_grOptions.Controls.Add(chk);
            Y += 26;
            return chk;
        }

        private NumericTextBox pvAddNumber(string LabelText, string ToolTipText, double Value, ref int Y)
        {
            // The box starts at the given value, and every caller here passes an angle in degrees.
            NumericTextBox box = new NumericTextBox { Location = new Point(24, Y), Width = 290, ShowLabel = true, LabelText = LabelText, Value = Value, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            m_ToolTip.SetToolTip(box, ToolTipText);
            m_grOptions.Controls.Add(box);
            Y += 28;
            return box;
        }
        #endregion
    }
}
