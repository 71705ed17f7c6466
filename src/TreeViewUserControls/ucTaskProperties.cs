/*
 * Shows and edits the settings of one robot task: application process, move-to-home procedure,
 * calibration and process data modules, default path colour, arc-welding blocking flags and inline
 * sync flags. UpdateDataToUI loads values from an LgTask wrapper and from MainClass.myVc into the
 * controls while _blockEventFlag is set. During that time the change handlers do nothing. After
 * loading, user edits only call SendApplyEnabled(true), and ApplyChanges writes the controls back
 * inside one undo step. The inline check boxes are the exception: they write straight to the four
 * Is...AsInline properties. The task must be supplied through the RsTask constructor before either
 * method runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.PathViews;
using ProcessPac.CAPI;
using ProcessPac.ObjectLogic;
using ProcessPac.ppSupport;
namespace ProcessPac.TreeViewUserControls
{
    /// <summary>
    /// Summary description for ucTaskProperties.
    /// </summary>
    public class ucTaskProperties : UCBase
    {
        private Label m_lbMoveHomeProc;
        private ComboBox m_MoveHomeProc;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private ComboBox m_CalibrationModule;
        private ComboBox m_ProcDataModule;
        private Label m_lbCalibrationModule;
        private Label m_lbProcDataModule;
        private Label m_lbPathColor;
        private ColorDialog m_ColorDialog;
        private Label m_PathColor;
        private Label m_lbApplicationProcess;
        private Label m_ApplicationProcess;
        private GroupBox m_grAwBlocking;
        private CheckBox m_BlockWeaving;
        private CheckBox m_BlockWelding;
        private CheckBox m_BlockAll;
        private CheckBox m_BlockTracking;
        private GroupBox m_grInlineSetting;
        private CheckBox m_ckbAirAsInline;
        private CheckBox m_ckbAppDepAsInline;
        private CheckBox m_ckbSearchAsInline;
        private CheckBox m_ckbProcessAsInline;

        /// <summary>
        /// Wrapper around the edited task. It is null after the parameterless constructor and after
        /// Dispose, yet both UpdateDataToUI and ApplyChanges dereference it.
        /// </summary>
        private LgTask _refLgTask = null;
        /// <summary>
        /// Blocking settings as read in UpdateDataToUI, kept so ApplyChanges can compare against
        /// them. Null marks a task without a process, and then ApplyChanges skips blocking
        /// entirely.
        /// </summary>
        private PpArcWeldBlocking _ArcWeldBlocking = null;
        /// <summary>
        /// These four flags are read to set the inline check boxes and written back by those boxes'
        /// handlers. Changing them never enables Apply.
        /// </summary>
        public bool IsAirJointAsInline { get; set; }
        public bool IsAppDepAsInline { get; set; }
        public bool IsProcessAsInline { get; set; }
        public bool IsSearchAsInline { get; set; }

        public ucTaskProperties()
        {
            InitializeComponent();
            BuildControls();
        }

        public ucTaskProperties(RsTask Task)
        {
            InitializeComponent();
            BuildControls();
            _refLgTask = new LgTask(Task);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _refLgTask = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lbMoveHomeProc = new System.Windows.Forms.Label();
            this.m_MoveHomeProc = new System.Windows.Forms.ComboBox();
            this.m_CalibrationModule = new System.Windows.Forms.ComboBox();
            this.m_ProcDataModule = new System.Windows.Forms.ComboBox();
            this.m_lbCalibrationModule = new System.Windows.Forms.Label();
            this.m_lbProcDataModule = new System.Windows.Forms.Label();
            this.m_lbPathColor = new System.Windows.Forms.Label();
            this.m_ColorDialog = new System.Windows.Forms.ColorDialog();
            this.m_PathColor = new System.Windows.Forms.Label();
            this.m_lbApplicationProcess = new System.Windows.Forms.Label();
            this.m_ApplicationProcess = new System.Windows.Forms.Label();
            this.m_grAwBlocking = new System.Windows.Forms.GroupBox();
            this.m_BlockAll = new System.Windows.Forms.CheckBox();
            this.m_BlockTracking = new System.Windows.Forms.CheckBox();
            this.m_BlockWeaving = new System.Windows.Forms.CheckBox();
            this.m_BlockWelding = new System.Windows.Forms.CheckBox();
            this.m_grInlineSetting = new System.Windows.Forms.GroupBox();
            this.m_ckbProcessAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbAppDepAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbSearchAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbAirAsInline = new System.Windows.Forms.CheckBox();
            this.m_grAwBlocking.SuspendLayout();
            this.m_grInlineSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lbMoveHomeProc
            // 
            this.m_lbMoveHomeProc.AutoSize = true;
            this.m_lbMoveHomeProc.Location = new System.Drawing.Point(2, 43);
            this.m_lbMoveHomeProc.Name = "m_lbMoveHomeProc";
            this.m_lbMoveHomeProc.Size = new System.Drawing.Size(245, 20);
            this.m_lbMoveHomeProc.TabIndex = 0;
            this.m_lbMoveHomeProc.Text = "Default Move to Home Procedure";
            // 
            // m_MoveHomeProc
            // 
            this.m_MoveHomeProc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_MoveHomeProc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_MoveHomeProc.Location = new System.Drawing.Point(3, 63);
            this.m_MoveHomeProc.Name = "m_MoveHomeProc";
            this.m_MoveHomeProc.Size = new System.Drawing.Size(264, 28);
            this.m_MoveHomeProc.TabIndex = 1;
            this.m_MoveHomeProc.SelectedIndexChanged += new System.EventHandler(this.m_MoveHomeProc_SelectedIndexChanged);
            // 
            // m_CalibrationModule
            // 
            this.m_CalibrationModule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CalibrationModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CalibrationModule.FormattingEnabled = true;
            this.m_CalibrationModule.Location = new System.Drawing.Point(3, 115);
            this.m_CalibrationModule.Name = "m_CalibrationModule";
            this.m_CalibrationModule.Size = new System.Drawing.Size(264, 28);
            this.m_CalibrationModule.TabIndex = 2;
            // 
            // m_ProcDataModule
            // 
            this.m_ProcDataModule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ProcDataModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ProcDataModule.FormattingEnabled = true;
            this.m_ProcDataModule.Location = new System.Drawing.Point(3, 170);
            this.m_ProcDataModule.Name = "m_ProcDataModule";
            this.m_ProcDataModule.Size = new System.Drawing.Size(264, 28);
            this.m_ProcDataModule.TabIndex = 3;
            // 
            // m_lbCalibrationModule
            // 
            this.m_lbCalibrationModule.AutoSize = true;
            this.m_lbCalibrationModule.Location = new System.Drawing.Point(2, 92);
            this.m_lbCalibrationModule.Name = "m_lbCalibrationModule";
            this.m_lbCalibrationModule.Size = new System.Drawing.Size(179, 20);
            this.m_lbCalibrationModule.TabIndex = 4;
            this.m_lbCalibrationModule.Text = "Calibration Data Module";
            // 
            // m_lbProcDataModule
            // 
            this.m_lbProcDataModule.AutoSize = true;
            this.m_lbProcDataModule.Location = new System.Drawing.Point(2, 145);
            this.m_lbProcDataModule.Name = "m_lbProcDataModule";
            this.m_lbProcDataModule.Size = new System.Drawing.Size(161, 20);
            this.m_lbProcDataModule.TabIndex = 5;
            this.m_lbProcDataModule.Text = "Process Data Module";
            // 
            // m_lbPathColor
            // 
            this.m_lbPathColor.AutoSize = true;
            this.m_lbPathColor.Location = new System.Drawing.Point(29, 201);
            this.m_lbPathColor.Name = "m_lbPathColor";
            this.m_lbPathColor.Size = new System.Drawing.Size(139, 20);
            this.m_lbPathColor.TabIndex = 6;
            this.m_lbPathColor.Text = "Default Path Color";
            // 
            // m_ColorDialog
            // 
            this.m_ColorDialog.Color = System.Drawing.Color.Cyan;
            // 
            // m_PathColor
            // 
            this.m_PathColor.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.m_PathColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_PathColor.Location = new System.Drawing.Point(3, 201);
            this.m_PathColor.Name = "m_PathColor";
            this.m_PathColor.Size = new System.Drawing.Size(20, 20);
            this.m_PathColor.TabIndex = 7;
            this.m_PathColor.Click += new System.EventHandler(this.m_PathColor_Click);
            // 
            // m_lbApplicationProcess
            // 
            this.m_lbApplicationProcess.AutoSize = true;
            this.m_lbApplicationProcess.Location = new System.Drawing.Point(4, 1);
            this.m_lbApplicationProcess.Name = "m_lbApplicationProcess";
            this.m_lbApplicationProcess.Size = new System.Drawing.Size(87, 20);
            this.m_lbApplicationProcess.TabIndex = 8;
            this.m_lbApplicationProcess.Text = "Application";
            // 
            // m_ApplicationProcess
            // 
            this.m_ApplicationProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ApplicationProcess.BackColor = System.Drawing.SystemColors.Window;
            this.m_ApplicationProcess.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_ApplicationProcess.Location = new System.Drawing.Point(3, 18);
            this.m_ApplicationProcess.Name = "m_ApplicationProcess";
            this.m_ApplicationProcess.Size = new System.Drawing.Size(261, 21);
            this.m_ApplicationProcess.TabIndex = 9;
            this.m_ApplicationProcess.Text = "Arc Welding";
            this.m_ApplicationProcess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_grAwBlocking
            // 
            this.m_grAwBlocking.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grAwBlocking.Controls.Add(this.m_BlockAll);
            this.m_grAwBlocking.Controls.Add(this.m_BlockTracking);
            this.m_grAwBlocking.Controls.Add(this.m_BlockWeaving);
            this.m_grAwBlocking.Controls.Add(this.m_BlockWelding);
            this.m_grAwBlocking.Location = new System.Drawing.Point(3, 223);
            this.m_grAwBlocking.Name = "m_grAwBlocking";
            this.m_grAwBlocking.Size = new System.Drawing.Size(264, 115);
            this.m_grAwBlocking.TabIndex = 10;
            this.m_grAwBlocking.TabStop = false;
            this.m_grAwBlocking.Text = "Arc Welding Process Blocking";
            // 
            // m_BlockAll
            // 
            this.m_BlockAll.AutoSize = true;
            this.m_BlockAll.Location = new System.Drawing.Point(8, 88);
            this.m_BlockAll.Name = "m_BlockAll";
            this.m_BlockAll.Size = new System.Drawing.Size(213, 24);
            this.m_BlockAll.TabIndex = 3;
            this.m_BlockAll.Text = "Execute without  Process";
            this.m_BlockAll.UseVisualStyleBackColor = true;
            // 
            // m_BlockTracking
            // 
            this.m_BlockTracking.AutoSize = true;
            this.m_BlockTracking.Location = new System.Drawing.Point(8, 65);
            this.m_BlockTracking.Name = "m_BlockTracking";
            this.m_BlockTracking.Size = new System.Drawing.Size(138, 24);
            this.m_BlockTracking.TabIndex = 2;
            this.m_BlockTracking.Text = "Block Tracking";
            this.m_BlockTracking.UseVisualStyleBackColor = true;
            // 
            // m_BlockWeaving
            // 
            this.m_BlockWeaving.AutoSize = true;
            this.m_BlockWeaving.Location = new System.Drawing.Point(8, 42);
            this.m_BlockWeaving.Name = "m_BlockWeaving";
            this.m_BlockWeaving.Size = new System.Drawing.Size(139, 24);
            this.m_BlockWeaving.TabIndex = 1;
            this.m_BlockWeaving.Text = "Block Weaving";
            this.m_BlockWeaving.UseVisualStyleBackColor = true;
            // 
            // m_BlockWelding
            // 
            this.m_BlockWelding.AutoSize = true;
            this.m_BlockWelding.Location = new System.Drawing.Point(8, 19);
            this.m_BlockWelding.Name = "m_BlockWelding";
            this.m_BlockWelding.Size = new System.Drawing.Size(135, 24);
            this.m_BlockWelding.TabIndex = 0;
            this.m_BlockWelding.Text = "Block Welding";
            this.m_BlockWelding.UseVisualStyleBackColor = true;
            // 
            // m_grInlineSetting
            // 
            this.m_grInlineSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grInlineSetting.Controls.Add(this.m_ckbProcessAsInline);
            this.m_grInlineSetting.Controls.Add(this.m_ckbAppDepAsInline);
            this.m_grInlineSetting.Controls.Add(this.m_ckbSearchAsInline);
            this.m_grInlineSetting.Controls.Add(this.m_ckbAirAsInline);
            this.m_grInlineSetting.Location = new System.Drawing.Point(3, 344);
            this.m_grInlineSetting.Name = "m_grInlineSetting";
            this.m_grInlineSetting.Size = new System.Drawing.Size(264, 123);
            this.m_grInlineSetting.TabIndex = 4;
            this.m_grInlineSetting.TabStop = false;
            this.m_grInlineSetting.Text = "Sync as Inline Setting";
            // 
            // m_ckbProcessAsInline
            // 
            this.m_ckbProcessAsInline.AutoSize = true;
            this.m_ckbProcessAsInline.Location = new System.Drawing.Point(6, 94);
            this.m_ckbProcessAsInline.Name = "m_ckbProcessAsInline";
            this.m_ckbProcessAsInline.Size = new System.Drawing.Size(150, 24);
            this.m_ckbProcessAsInline.TabIndex = 3;
            this.m_ckbProcessAsInline.Text = "Process Targets";
            this.m_ckbProcessAsInline.UseVisualStyleBackColor = true;
            this.m_ckbProcessAsInline.CheckedChanged += new System.EventHandler(this.m_ProcessAsInline_CheckedChanged);
            // 
            // m_ckbAppDepAsInline
            // 
            this.m_ckbAppDepAsInline.AutoSize = true;
            this.m_ckbAppDepAsInline.Location = new System.Drawing.Point(6, 70);
            this.m_ckbAppDepAsInline.Name = "m_ckbAppDepAsInline";
            this.m_ckbAppDepAsInline.Size = new System.Drawing.Size(219, 24);
            this.m_ckbAppDepAsInline.TabIndex = 2;
            this.m_ckbAppDepAsInline.Text = "Approach/ Deaprt Targets";
            this.m_ckbAppDepAsInline.UseVisualStyleBackColor = true;
            this.m_ckbAppDepAsInline.CheckedChanged += new System.EventHandler(this.m_AppDepAsInline_CheckedChanged);
            // 
            // m_ckbSearchAsInline
            // 
            this.m_ckbSearchAsInline.AutoSize = true;
            this.m_ckbSearchAsInline.Location = new System.Drawing.Point(6, 46);
            this.m_ckbSearchAsInline.Name = "m_ckbSearchAsInline";
            this.m_ckbSearchAsInline.Size = new System.Drawing.Size(144, 24);
            this.m_ckbSearchAsInline.TabIndex = 1;
            this.m_ckbSearchAsInline.Text = "Search Targets";
            this.m_ckbSearchAsInline.UseVisualStyleBackColor = true;
            this.m_ckbSearchAsInline.CheckedChanged += new System.EventHandler(this.m_SearchAsInline_CheckedChanged);
            // 
            // m_ckbAirAsInline
            // 
            this.m_ckbAirAsInline.AutoSize = true;
            this.m_ckbAirAsInline.Location = new System.Drawing.Point(6, 22);
            this.m_ckbAirAsInline.Name = "m_ckbAirAsInline";
            this.m_ckbAirAsInline.Size = new System.Drawing.Size(208, 24);
            this.m_ckbAirAsInline.TabIndex = 0;
            this.m_ckbAirAsInline.Text = "Air Targets/ JointTargets";
            this.m_ckbAirAsInline.UseVisualStyleBackColor = true;
            this.m_ckbAirAsInline.CheckedChanged += new System.EventHandler(this.m_AirAsInline_CheckedChanged);
            // 
            // ucTaskProperties
            // 
            this.Controls.Add(this.m_grAwBlocking);
            this.Controls.Add(this.m_ApplicationProcess);
            this.Controls.Add(this.m_lbApplicationProcess);
            this.Controls.Add(this.m_PathColor);
            this.Controls.Add(this.m_lbPathColor);
            this.Controls.Add(this.m_lbProcDataModule);
            this.Controls.Add(this.m_lbCalibrationModule);
            this.Controls.Add(this.m_ProcDataModule);
            this.Controls.Add(this.m_CalibrationModule);
            this.Controls.Add(this.m_MoveHomeProc);
            this.Controls.Add(this.m_lbMoveHomeProc);
            this.Controls.Add(this.m_grInlineSetting);
            this.Name = "ucTaskProperties";
            this.Size = new System.Drawing.Size(270, 470);
            this.m_grAwBlocking.ResumeLayout(false);
            this.m_grAwBlocking.PerformLayout();
            this.m_grInlineSetting.ResumeLayout(false);
            this.m_grInlineSetting.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Replaces the designer captions with resource strings. The inline group and its four
        /// boxes keep their designer texts.
        /// </summary>
        private void BuildControls()
        {
            m_lbApplicationProcess.Text = Properties.Resources.TaskProperty_Application;
            m_lbMoveHomeProc.Text = Properties.Resources.TaskProperty_DefaultMoveToHomeProcedure;
            m_lbCalibrationModule.Text = Properties.Resources.TaskProperty_CalibrationDataModule;
            m_lbProcDataModule.Text = Properties.Resources.TaskProperty_ProcessDataModule;
            m_lbPathColor.Text = Properties.Resources.TaskProperty_DefaultPathColor;
            m_grAwBlocking.Text = Properties.Resources.TaskProperty_ArcWeldingProcessBlocking;
            m_BlockAll.Text = Properties.Resources.TaskProperty_ExecuteWithoutProcess;
            m_BlockTracking.Text = Properties.Resources.TaskProperty_BlockTracking;
            m_BlockWeaving.Text = Properties.Resources.TaskProperty_BlockWeaving;
            m_BlockWelding.Text = Properties.Resources.TaskProperty_BlockWelding;
        }

        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();
            this.SuspendLayout();
            // Setting the controls below raises their change events. The handlers return early
            // while this flag is set, so loading does not enable Apply; the flag is cleared at the
            // end.
            _blockEventFlag = true;

            PpRobotProcess process = _refLgTask.GetPpRsTaskInfo.RobotProcess;
            m_ApplicationProcess.Text = process.ToString();
            // Only process robots show the blocking group. The inline group goes below it, or below
            // the path colour swatch when there is no process, and the panel height ends at its bottom.
            if (process.Type == PpRobotProcess.ProcessType.Process)
            {
                // With the designer values the blocking group spans 223 to 338. So the inline
                // group starts at 338 + 6 = 344, and the control height becomes 344 + 123 + 4 =
                // 471.
                m_grInlineSetting.Location = new Point(3, m_grAwBlocking.Top + m_grAwBlocking.Height + 6);
                m_ckbAirAsInline.Checked = IsAirJointAsInline;
                m_ckbAppDepAsInline.Checked = IsAppDepAsInline;
                m_ckbProcessAsInline.Checked = IsProcessAsInline;
                m_ckbSearchAsInline.Checked = IsSearchAsInline;
                //UI for Process Blocking
                _ArcWeldBlocking = MainClass.myVc.GetAwBlockingSetting(_refLgTask.Task);
                m_BlockWelding.Checked = _ArcWeldBlocking.BlockWelding;
                m_BlockWeaving.Checked = _ArcWeldBlocking.BlockWeaving;
                m_BlockTracking.Checked = _ArcWeldBlocking.BlockTracking;
                // BlockAll overrides the three individual flags, so their boxes are greyed out
                // while it is set. Their checked states are still shown and later saved.
                if (_ArcWeldBlocking.BlockAll)
                {
                    m_BlockAll.Checked = true;
                    m_BlockWelding.Enabled = false;
                    m_BlockWeaving.Enabled = false;
                    m_BlockTracking.Enabled = false;
                }
                else
                {
                    m_BlockAll.Checked = false;
                    m_BlockWelding.Enabled = true;
                    m_BlockWeaving.Enabled = true;
                    m_BlockTracking.Enabled = true;
                }
                m_grAwBlocking.Visible = true;
                //UI layout changed
                Height = m_grInlineSetting.Top + m_grInlineSetting.Height + 4;
            }
            else
            {
                _ArcWeldBlocking = null;
                m_grAwBlocking.Visible = false;
                // The inline group moves up under the colour swatch to 201 + 20 + 6 = 227, giving
                // a height of 227 + 123 + 4 = 354. The inline boxes are not refreshed in this
                // branch.
                m_grInlineSetting.Location = new Point(3, m_PathColor.Top + m_PathColor.Height + 6);
                Height = m_grInlineSetting.Top + m_grInlineSetting.Height + 4;
            }

            //UI for Move To Home
            string GoHomePathName = _refLgTask.GoHomePathName;
            m_MoveHomeProc.Items.Clear();
            // Index 0 means no procedure and stays selected when no service cycle path has the
            // stored name. For example, service paths Home1 and Home2 with stored name Home2 give
            // items Disabled, Home1, Home2 and selection 2.
            m_MoveHomeProc.Items.Add(Properties.Resources.FUNCTION_DISABLED);
            int IndexSelect = 0;

            for (int i = 0; i < _refLgTask.Task.PathProcedures.Count; i++)
            {
                LgPath path = new LgPath(_refLgTask.Task.PathProcedures[i]);
                if (path.PathType == TreeViewNodeData.eNodeType.ServiceCycle)
                {
                    m_MoveHomeProc.Items.Add(path.Path.Name);
                    if (path.Path.Name == GoHomePathName)
                    {
                        IndexSelect = m_MoveHomeProc.Items.Count - 1;
                    }
                }
            }
            m_MoveHomeProc.SelectedIndex = IndexSelect;

            // The task's parent must be an RsIrc5Controller, otherwise this cast throws.
            LgController _LgController = new LgController((RsIrc5Controller)_refLgTask.Task.Parent);
            PpModuleInfoList ppModuleInfoList = MainClass.myVc.GetModuleList(_refLgTask.Task);
            string CalibModuleName = _refLgTask.VcCalibDataModuleName;
            if (CalibModuleName == string.Empty)
            {
                CalibModuleName = AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
            }
            // A stored or default module missing from the controller list is added so it can still
            // be offered. The list is then sorted so both combo boxes share one order.
            if (!ppModuleInfoList.Contains(CalibModuleName))
            {
                ppModuleInfoList.Add(new ppModuleInfo(CalibModuleName, false, true));
            }
            string ProcDataModuleName = _refLgTask.VcProcDataModuleName;
            if (ProcDataModuleName == string.Empty)
            {
                ProcDataModuleName = AppSettings.Global.VcSettings.DefaultProcDataModuleName;
            }
            if (!ppModuleInfoList.Contains(ProcDataModuleName))
            {
                ppModuleInfoList.Add(new ppModuleInfo(ProcDataModuleName, false, true));
            }
            ppModuleInfoList.Sort();//Sort the module of Calib and Process data
            ppModuleInfoList.ShowModuleType = true;
            m_CalibrationModule.Items.Clear();
            m_ProcDataModule.Items.Clear();
            int IndexCalibMoudle = 0;
            int IndexProcMoudle = 0;
            if (ppModuleInfoList.Count > 0)
            {
                // Only open modules are listed, so both combo boxes get the same items. Matching
                // uses the task's stored names, not the defaults substituted above, so an empty
                // stored name leaves index 0 selected.
                for (int i = 0; i < ppModuleInfoList.Count; i++)
                {
                    if (ppModuleInfoList[i].IsOpen)
                    {
                        m_CalibrationModule.Items.Add(ppModuleInfoList[i]);
                        if (ppModuleInfoList[i].Name == _refLgTask.VcCalibDataModuleName)
                        {
                            IndexCalibMoudle = m_CalibrationModule.Items.Count - 1;
                        }
                        m_ProcDataModule.Items.Add(ppModuleInfoList[i]);
                        if (ppModuleInfoList[i].Name == _refLgTask.VcProcDataModuleName)
                        {
                            IndexProcMoudle = m_ProcDataModule.Items.Count - 1;
                        }
                    }
                }
            }
            // SelectedIndex is only set on a non-empty list, because setting index 0 on an empty
            // ComboBox throws.
            if (m_CalibrationModule.Items.Count > 0)
            {
                m_CalibrationModule.SelectedIndex = IndexCalibMoudle;
            }
            if (m_ProcDataModule.Items.Count > 0)
            {
                m_ProcDataModule.SelectedIndex = IndexProcMoudle;
            }
            m_PathColor.BackColor = _refLgTask.PathColor;

            // These handlers are attached only after the lists are filled. They also check
            // _blockEventFlag, which stays set until the line after them.
            m_CalibrationModule.SelectedIndexChanged += new EventHandler(m_CalibrationModule_SelectedIndexChanged);
            m_ProcDataModule.SelectedIndexChanged += new EventHandler(m_ProcDataModule_SelectedIndexChanged);
            m_BlockWelding.CheckedChanged += new EventHandler(m_Block_CheckedChanged);
            m_BlockWeaving.CheckedChanged += new EventHandler(m_Block_CheckedChanged);
            m_BlockTracking.CheckedChanged += new EventHandler(m_Block_CheckedChanged);
            m_BlockAll.CheckedChanged += new EventHandler(m_BlockAll_CheckedChanged);
            _blockEventFlag = false;
            this.ResumeLayout(true);
        }

        private void m_BlockAll_CheckedChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;

            pvSendEnableApply();
            // Mirrors the rule in UpdateDataToUI: the individual boxes are disabled while BlockAll
            // is checked. Their checked states are left unchanged and are still saved by
            // ApplyChanges.
            if (m_BlockAll.Checked)
            {
                m_BlockWelding.Enabled = false;
                m_BlockWeaving.Enabled = false;
                m_BlockTracking.Enabled = false;
            }
            else
            {
                m_BlockWelding.Enabled = true;
                m_BlockWeaving.Enabled = true;
                m_BlockTracking.Enabled = true;
            }
        }

        private void m_Block_CheckedChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;

            pvSendEnableApply();
        }

        public override void ApplyChanges()
        {
            // All writes below are grouped under one undo step named after the task, which is
            // closed at the end of the method.
            string Name = _refLgTask.Task.Name + " Modify " + Properties.Resources.BROWSER_POPUPMENU_PROPERTIES;
            UIManager.Browser.UndoStepStart(Name);
            base.ApplyChanges();
            //Apply for Move to Home
            if (m_MoveHomeProc.Text == Properties.Resources.FUNCTION_DISABLED)
            {
                // Choosing the first list entry clears the stored procedure name; any other text
                // is taken as the chosen path's name.
                _refLgTask.GoHomePathName = string.Empty;
            }
            else
            {
                _refLgTask.GoHomePathName = m_MoveHomeProc.Text;
            }
            //Apply for the Calib Data Module
            if (m_CalibrationModule.Text == Properties.Resources.FUNCTION_DISABLED)
            {
                _refLgTask.VcCalibDataModuleName = string.Empty;
            }
            else
            {
                // Reached only when the selected text is not the disabled entry. With no items,
                // the stored name is left unchanged.
                if (m_CalibrationModule.Items.Count > 0)
                {
                    ppModuleInfo CalibModule = (ppModuleInfo)m_CalibrationModule.SelectedItem;
                    _refLgTask.VcCalibDataModuleName = CalibModule.Name;
                }
            }
            // Runs whether or not the calibration module name changed.
            _refLgTask.UpdateModuleNameForAllCalibData();
            //Apply for the Process Data Module
            if (m_ProcDataModule.Text == Properties.Resources.FUNCTION_DISABLED)
            {
                _refLgTask.VcProcDataModuleName = string.Empty;
            }
            else
            {
                if (m_ProcDataModule.Items.Count > 0)
                {
                    ppModuleInfo ProcModule = (ppModuleInfo)m_ProcDataModule.SelectedItem;
                    _refLgTask.VcProcDataModuleName = ProcModule.Name;
                }
            }
            // The task colour is written and logged only when the swatch differs from it.
            if (m_PathColor.BackColor != _refLgTask.PathColor)
            {
                _refLgTask.PathColor = m_PathColor.BackColor;
                Helper.OutputLogDebug(_refLgTask.Task.Name, "New color: " + m_PathColor.BackColor.ToString());
            }
            // Applies only to process tasks, where UpdateDataToUI read the current blocking. A new
            // setting is built from the four boxes and sent only when it differs from the one
            // read.
            if (_ArcWeldBlocking != null)
            {
                PpArcWeldBlocking ShowAw = new PpArcWeldBlocking();
                ShowAw.BlockWelding = m_BlockWelding.Checked;
                ShowAw.BlockWeaving = m_BlockWeaving.Checked;
                ShowAw.BlockTracking = m_BlockTracking.Checked;
                ShowAw.BlockAll = m_BlockAll.Checked;
                if (!_ArcWeldBlocking.IsEqual(ShowAw))
                {
                    MainClass.myVc.SetAwBlockingSetting(_refLgTask.Task, ShowAw);
                }
            }
            UIManager.Browser.UndoStepEnd(Name, false);
        }
        private void pvSendEnableApply()
        {
            SendApplyEnabled(true);
        }
        private void m_MoveHomeProc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;

            pvSendEnableApply();
        }

        private void m_ProcDataModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;

            pvSendEnableApply();
        }

        private void m_CalibrationModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;

            pvSendEnableApply();
        }

        private void m_PathColor_Click(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;

            // Five fixed entries are loaded into the dialog's custom colours on every click, and
            // the dialog opens on the swatch's current colour.
            int[] ArrayColor = m_ColorDialog.CustomColors;
            ArrayColor[0] = 16776960;
            ArrayColor[1] = 11788021;
            ArrayColor[2] = 65535;
            ArrayColor[3] = 9498256;
            ArrayColor[4] = 15631086;
            m_ColorDialog.CustomColors = ArrayColor;
            m_ColorDialog.Color = m_PathColor.BackColor;
            m_ColorDialog.FullOpen = true;
            // On OK only the swatch changes and Apply is enabled; the task colour itself is
            // written in ApplyChanges. Cancel leaves everything unchanged.
            if (m_ColorDialog.ShowDialog() == DialogResult.OK)
            {
                int[] Colors = m_ColorDialog.CustomColors;
                m_PathColor.BackColor = m_ColorDialog.Color;
                Helper.OutputLogDebug(Colors[0].ToString() + "   " + Colors[1].ToString());
                pvSendEnableApply();
            }
        }

        /// <summary>
        /// Unlike the other handlers, the inline handlers ignore _blockEventFlag and do not enable
        /// Apply. So when UpdateDataToUI sets the boxes from the properties, the same values are
        /// written back.
        /// </summary>
        private void m_AirAsInline_CheckedChanged(object sender, EventArgs e)
        {
            IsAirJointAsInline = m_ckbAirAsInline.Checked;
        }

        private void m_SearchAsInline_CheckedChanged(object sender, EventArgs e)
        {
            IsSearchAsInline = m_ckbSearchAsInline.Checked;
        }

        private void m_AppDepAsInline_CheckedChanged(object sender, EventArgs e)
        {
            IsAppDepAsInline = m_ckbAppDepAsInline.Checked;
        }

        private void m_ProcessAsInline_CheckedChanged(object sender, EventArgs e)
        {
            IsProcessAsInline = m_ckbProcessAsInline.Checked;
        }
    }
}
