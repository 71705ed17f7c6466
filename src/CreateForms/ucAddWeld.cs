/*
 * Collects the inputs for a new weld seam and turns them into instructions in the active task's
 * path procedure. UpdateDataToUI fills the tool, work-object, reference-frame and template lists
 * from the active path view while _ControlActivated is false, so change handlers stay idle until
 * loading ends. Graphic picks fill five PosInput controls for the point templates, or the embedded
 * edge picker for the last template, and pvAllDataEntered decides when OK is enabled. On OK,
 * pvSaveGeometryPositions turns the picks into frames or a procedure description, and ApplyChanges
 * inserts CreateWeld's instructions after the selected item, then the template's after-actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ObjectLogic;
using ProcessPac.PathImportExport;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;
using ProcessPac.RobotConfigurationTools;
using ProcessPac.TreeViewNodeData;
using ABB.Robotics.Math;
using PathGeneration;
namespace ProcessPac.CreateForms
{
    /// <summary>
    /// Of the base-class members overridden here, UpdateDataToUI, ApplyChanges, DeactivateControl,
    /// TemporaryShowOrHideControl and m_Nailed_Click call through to the base. SendOKPressed calls
    /// the base only when pvSaveGeometryPositions succeeds. GraphicPicker_GraphicPick does not call
    /// the base at all.
    /// </summary>
    public class ucAddWeld : ProcessPac.PathViews.UCBasePathViewOK
    {
        private GroupBox m_DataInput;
        private ImageList m_ilDataInput;
        /// <summary>
        /// Combo that shows refCoordSys. m_RefCoordSystem_SelectionChanged copies its SelectedIndex
        /// into _SelectedRefCoordIndex, so the choice survives a rebuild of the list.
        /// </summary>
        private ReferenceComboBox m_RefCoordSystem;
        private Label m_lbRefCoordSystem;
        private ComboBox m_ActiveProcess;
        private Label m_lbActiveProcess;
        private ComboBox m_ActiveGeometryTmpl;
        private Label m_lbActiveGeometryTmpl;
		/// <summary>
		/// Reference-frame list handed to m_RefCoordSystem and to each PosInput through
		/// InitControl. UpdateDataToUI creates it anew, and a work-object change clears and refills
		/// the same instance.
		/// </summary>
		private RefCoordSys refCoordSys;
		private WorldRefCoordSys worldRefCoordSys;
		private UcsRefCoordSys ucsRefCoordSys;
		/// <summary>
		/// Named after the active or selected work object and given its ObjectFrame as Transform.
		/// Both places that fill refCoordSys add it second, between World and UCS.
		/// </summary>
		private ParentRefCoordSys parentRefCoordSys;
		/// <summary>
		/// Last chosen reference frame. Because items are added as World, work object, UCS, the
		/// value 1 means the work-object frame. It is reapplied after each rebuild of the list.
		/// </summary>
		private int _SelectedRefCoordIndex;
		
        /// <summary>
        /// Target offset x, y, z in display length units. Offset converts it to SI and multiplies y
        /// by _TargetRotSign.
        /// </summary>
        private NumericTextBoxArray m_Offset;
        /// <summary>
        /// Torch angles in display angle units. AngleXYS converts them to SI and flips x and z
        /// according to _TargetRotSign.
        /// </summary>
        private NumericTextBoxArray m_Angle;
        /// <summary>
        /// Five pick controls created in BuildControls. Their indices match the columns of
        /// posInputData and the position indices used in pvSaveGeometryPositions, where index 2
        /// supplies the base-plate face normal in every numbered case.
        /// </summary>
        private ProcessPac.ppUserControls.PosInput[] posInputs = new ProcessPac.ppUserControls.PosInput[5]; 
        /// <summary>
        /// Input that receives the next graphic pick. While it is null, PosInput_SelectPosInput and
        /// GraphicPicker_GraphicPick return without doing anything. pvActivateGeometryTemplate sets
        /// it to input 0.
        /// </summary>
        private PosInput m_ActivePosInput;
        /// <summary>
        /// Per-template setup indexed [template, input]. pvInitializePosInputData fills it, and
        /// each pick overwrites the active cell with GetActivePosInputData, so reactivating a
        /// template passes the stored setup back to ActivateControl.
        /// </summary>
        private PosInputData[,] posInputData;
        /// <summary>
        /// Selected weld template. Only the template combo handler changes it, and it persists
        /// across UpdateDataToUI calls, where pvLoadGeometryTemplates reselects it. Cases 0 to 4
        /// are point templates; _IndexPathFromEdgesTemplate marks the edge picker.
        /// </summary>
        private int _GeometryTemplateIndex = 0;

        private System.ComponentModel.IContainer components;
        private Button m_Nailed;
        private ImageList m_FormImages;
        private Button m_OK;
        private Button m_Cancel;
        /// <summary>
        /// Approach and depart offsets in display length units. They are created in BuildControls
        /// and enabled only while the matching check box is ticked.
        /// </summary>
        private NumericTextBoxArray m_ApproachDist;
        private NumericTextBoxArray m_DepartDist;
        /// <summary>
        /// Browser node holding the process templates for the view's controller and task. Its Tag
        /// is the NodeProcesses whose ActiveProcessIndex remembers the last chosen process.
        /// LoadProcessTemplates sets it; DeactivateControl clears it.
        /// </summary>
        private TreeNode _ProcessesNode = null;
        /// <summary>
        /// Browser node whose child texts fill the weld-template combo. pvLoadGeometryTemplates
        /// sets it; DeactivateControl clears it.
        /// </summary>
        private TreeNode _GemoetryNodes = null;
        /// <summary>
        /// Guard read by the selection and check-box handlers. It is false while UpdateDataToUI
        /// fills the combos and while m_WObjData_SelectedIndexChanged rebuilds the reference list,
        /// so programmatic changes there do not trigger handler work.
        /// </summary>
        private bool _ControlActivated = false;
        private TextBox m_SeamName;
        private Label m_lbSeamName;
        private CheckBox m_AddApproach;
        private CheckBox m_AddDepart;
        /// <summary>
        /// When ticked, a pick that completes all data runs ApplyChanges and SendOKPressed at once,
        /// without waiting for the OK button.
        /// </summary>
        private CheckBox m_AutoOk;
        private ToolTip m_ToolTip;
        /// <summary>
        /// Nominal stick-out of the active tool, read in UpdateDataToUI. pvUpdateAppDepOffsetAngle
        /// uses it when the electrode position is enabled, so it must be set before
        /// LoadProcessTemplates runs.
        /// </summary>
        private double _NominalStickout;


        #region private member variables
        /// <summary>
        /// Either +1 or -1, produced by CalcAngleSign in pvSaveGeometryPositions. It mirrors the
        /// offset y component and the angle x and z components, so targets follow the side of the
        /// seam on which the base plate was picked.
        /// </summary>
        private int _TargetRotSign = 1;
        #endregion

        #region public member variables
        /// <summary>
        /// Frames built by pvSaveGeometryPositions for templates 0 to 3 and read by index in
        /// CreateWeld. It is cleared on every save, so the number of entries depends on the current
        /// template.
        /// </summary>
        public PositionData GeometryPositions = new PositionData();

        #endregion
        private ComboBox m_ToolData;
        private ComboBox m_WObjData;
        private Label m_lbToolData;
        private Label m_lbWObjData;

        /// <summary>
        /// Task data of the active path view, assigned in UpdateDataToUI. SelectedToolData and
        /// SelectedWorkObject wrap it in an LgTask to search declarations.
        /// </summary>
        public PpRsData RsData;

        /// <summary>
        /// InitializeComponent must run before BuildControls, which repositions the designer
        /// controls and creates the numeric arrays, the PosInputs and the edge picker.
        /// pvInitializePosInputData then fills the table that pvActivateGeometryTemplate reads.
        /// </summary>
        public ucAddWeld()
        {
            #region ControlProperties
            // The header joins two resource strings with a space. The validation methods also use
            // it as the prefix of the messages they log.
            UserControlType = PathViews.eUserControlType.CreateInstruction;
            ControlHeaderText = global::ProcessPac.Properties.Resources.PathView_Create + " " +
                global::ProcessPac.Properties.Resources.PathView_Create_Weld;
            #endregion

            _ControlActivated = false;
            InitializeComponent();

            // Fallback parameters for templates whose ProcessParameters are disabled. They start
            // enabled so that they can be stored and restored like a template's own parameters.
            _DefaultProcessParameters = new ProcessPac.InstTemplates.ArcProcessParameters();
            _DefaultProcessParameters.Enabled = true;

            this.VisibleChanged += new System.EventHandler(FormAddWeld_VisibleChanged);
            // Theme changes recolour the tab pages through SetThemedBackColor.
            UIEnvironment.VisualStyle.ThemeChanged += new System.EventHandler(VisualStyle_ThemeChanged);
            BuildControls();
            pvInitializePosInputData();

        }

        /// <summary>
        /// If true, a pick that leaves data incomplete moves the arrow to the next input.
        /// pvActivateGeometryTemplate sets it; reselecting an input once all data is entered clears
        /// it, so later picks only correct that input.
        /// </summary>
        private bool _AutoIncrementEnabled = false;

        private Button m_ShowProcInfo;
        private TabControl m_AddWeldTabs;
        private TabPage m_tabPage1;
        private TabPage m_tabPage2;
        /// <summary>
        /// ActiveProcess writes the current UI values into this object when the selected template's
        /// parameters are disabled. LoadProcessTemplates and m_ActiveProcess_SelectedIndexChanged
        /// read them back into the UI in that case.
        /// </summary>
        private InstTemplates.ArcProcessParameters _DefaultProcessParameters;
        /// <summary>
        /// Edge-based path picker shown in place of the PosInputs when the last weld template is
        /// chosen. Its PointList and FaceNormalVector drive CreatePath and the default branch of
        /// pvSaveGeometryPositions.
        /// </summary>
        private ucPathFromEdge m_ucPathAlongEdges;
        /// <summary>
        /// Index of the last weld template in the combo, set by pvLoadGeometryTemplates. A match
        /// with _GeometryTemplateIndex switches the panel to the edge picker.
        /// </summary>
        private int _IndexPathFromEdgesTemplate;
        private Label m_lbDeg;
        private Label m_lbMaxSegmentAngle;
        /// <summary>
        /// Maximum arc per generated circle segment, in degrees, listed from 5 to 180. It is shown
        /// only for weld template 4.
        /// </summary>
        private ComboBox m_MaxSegmentAngle;

        /// <summary>
        /// For the edge template the edge picker switches OK on and off directly. pvAllDataEntered
        /// only reads its _pickDataAllEntered flag for that template.
        /// </summary>
        private void m_ucPathAlongEdges_OKEnabled(object r, bool enable)
        {
            m_OK.Enabled = enable;
        }

        #region Dispose
        /// <summary>
        /// DeactivateControl runs first so the PosInputs and the edge picker are reset before the
        /// components are disposed. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                DeactivateControl(); 
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
			catch(System.Exception e)
			{
				Helper.OutputLogDebug("Dispose Error", e);
			}
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucAddWeld));
            this.m_DataInput = new System.Windows.Forms.GroupBox();
            this.m_lbDeg = new System.Windows.Forms.Label();
            this.m_lbMaxSegmentAngle = new System.Windows.Forms.Label();
            this.m_MaxSegmentAngle = new System.Windows.Forms.ComboBox();
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.m_ilDataInput = new System.Windows.Forms.ImageList(this.components);
            this.m_ActiveProcess = new System.Windows.Forms.ComboBox();
            this.m_lbActiveProcess = new System.Windows.Forms.Label();
            this.m_ActiveGeometryTmpl = new System.Windows.Forms.ComboBox();
            this.m_lbActiveGeometryTmpl = new System.Windows.Forms.Label();
            this.m_Nailed = new System.Windows.Forms.Button();
            this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
            this.m_AutoOk = new System.Windows.Forms.CheckBox();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_SeamName = new System.Windows.Forms.TextBox();
            this.m_lbSeamName = new System.Windows.Forms.Label();
            this.m_AddApproach = new System.Windows.Forms.CheckBox();
            this.m_AddDepart = new System.Windows.Forms.CheckBox();
            this.m_ToolData = new System.Windows.Forms.ComboBox();
            this.m_WObjData = new System.Windows.Forms.ComboBox();
            this.m_lbToolData = new System.Windows.Forms.Label();
            this.m_lbWObjData = new System.Windows.Forms.Label();
            this.m_ShowProcInfo = new System.Windows.Forms.Button();
            this.m_AddWeldTabs = new System.Windows.Forms.TabControl();
            this.m_tabPage1 = new System.Windows.Forms.TabPage();
            this.m_tabPage2 = new System.Windows.Forms.TabPage();
            this.m_DataInput.SuspendLayout();
            this.m_AddWeldTabs.SuspendLayout();
            this.m_tabPage1.SuspendLayout();
            this.m_tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_DataInput
            // 
            this.m_DataInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_DataInput.Controls.Add(this.m_lbDeg);
            this.m_DataInput.Controls.Add(this.m_lbMaxSegmentAngle);
            this.m_DataInput.Controls.Add(this.m_MaxSegmentAngle);
            this.m_DataInput.Controls.Add(this.m_lbRefCoordSystem);
            this.m_DataInput.Controls.Add(this.m_RefCoordSystem);
            this.m_DataInput.Location = new System.Drawing.Point(14, 102);
            this.m_DataInput.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_DataInput.Name = "m_DataInput";
            this.m_DataInput.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_DataInput.Size = new System.Drawing.Size(340, 571);
            this.m_DataInput.TabIndex = 0;
            this.m_DataInput.TabStop = false;
            this.m_DataInput.Text = "Data Input";
            // 
            // m_lbDeg
            // 
            this.m_lbDeg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lbDeg.AutoSize = true;
            this.m_lbDeg.Location = new System.Drawing.Point(124, 534);
            this.m_lbDeg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbDeg.Name = "m_lbDeg";
            this.m_lbDeg.Size = new System.Drawing.Size(39, 20);
            this.m_lbDeg.TabIndex = 13;
            this.m_lbDeg.Text = "Deg";
            // 
            // m_lbMaxSegmentAngle
            // 
            this.m_lbMaxSegmentAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lbMaxSegmentAngle.AutoSize = true;
            this.m_lbMaxSegmentAngle.Location = new System.Drawing.Point(12, 488);
            this.m_lbMaxSegmentAngle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbMaxSegmentAngle.Name = "m_lbMaxSegmentAngle";
            this.m_lbMaxSegmentAngle.Size = new System.Drawing.Size(152, 20);
            this.m_lbMaxSegmentAngle.TabIndex = 12;
            this.m_lbMaxSegmentAngle.Text = "Max Segment Angle";
            // 
            // m_MaxSegmentAngle
            // 
            this.m_MaxSegmentAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_MaxSegmentAngle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_MaxSegmentAngle.FormattingEnabled = true;
            this.m_MaxSegmentAngle.Location = new System.Drawing.Point(16, 529);
            this.m_MaxSegmentAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_MaxSegmentAngle.Name = "m_MaxSegmentAngle";
            this.m_MaxSegmentAngle.Size = new System.Drawing.Size(97, 28);
            this.m_MaxSegmentAngle.TabIndex = 11;
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(12, 25);
            this.m_lbRefCoordSystem.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(84, 20);
            this.m_lbRefCoordSystem.TabIndex = 10;
            this.m_lbRefCoordSystem.Text = "Reference";
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25D;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(12, 62);
            this.m_RefCoordSystem.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = true;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(316, 28);
            this.m_RefCoordSystem.TabIndex = 0;
            this.m_RefCoordSystem.Text = "Reference";
            // 
            // m_ilDataInput
            // 
            this.m_ilDataInput.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilDataInput.ImageStream")));
            this.m_ilDataInput.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ilDataInput.Images.SetKeyName(0, "");
            this.m_ilDataInput.Images.SetKeyName(1, "");
            // 
            // m_ActiveProcess
            // 
            this.m_ActiveProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ActiveProcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ActiveProcess.Location = new System.Drawing.Point(9, 118);
            this.m_ActiveProcess.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ActiveProcess.Name = "m_ActiveProcess";
            this.m_ActiveProcess.Size = new System.Drawing.Size(290, 28);
            this.m_ActiveProcess.TabIndex = 1;
            this.m_ActiveProcess.SelectedIndexChanged += new System.EventHandler(this.m_ActiveProcess_SelectedIndexChanged);
            // 
            // m_lbActiveProcess
            // 
            this.m_lbActiveProcess.AutoSize = true;
            this.m_lbActiveProcess.Location = new System.Drawing.Point(9, 94);
            this.m_lbActiveProcess.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbActiveProcess.Name = "m_lbActiveProcess";
            this.m_lbActiveProcess.Size = new System.Drawing.Size(157, 20);
            this.m_lbActiveProcess.TabIndex = 2;
            this.m_lbActiveProcess.Text = "Application Template";
            this.m_lbActiveProcess.Click += new System.EventHandler(this.m_lbActiveProcess_Click);
            // 
            // m_ActiveGeometryTmpl
            // 
            this.m_ActiveGeometryTmpl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ActiveGeometryTmpl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ActiveGeometryTmpl.Location = new System.Drawing.Point(14, 60);
            this.m_ActiveGeometryTmpl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ActiveGeometryTmpl.Name = "m_ActiveGeometryTmpl";
            this.m_ActiveGeometryTmpl.Size = new System.Drawing.Size(276, 28);
            this.m_ActiveGeometryTmpl.TabIndex = 3;
            this.m_ActiveGeometryTmpl.SelectedIndexChanged += new System.EventHandler(this.m_ActiveGeometryTmpl_SelectedIndexChanged);
            // 
            // m_lbActiveGeometryTmpl
            // 
            this.m_lbActiveGeometryTmpl.AutoSize = true;
            this.m_lbActiveGeometryTmpl.Location = new System.Drawing.Point(9, 35);
            this.m_lbActiveGeometryTmpl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbActiveGeometryTmpl.Name = "m_lbActiveGeometryTmpl";
            this.m_lbActiveGeometryTmpl.Size = new System.Drawing.Size(119, 20);
            this.m_lbActiveGeometryTmpl.TabIndex = 4;
            this.m_lbActiveGeometryTmpl.Text = "Weld  Template";
            // 
            // m_Nailed
            // 
            this.m_Nailed.ImageIndex = 0;
            this.m_Nailed.ImageList = this.m_FormImages;
            this.m_Nailed.Location = new System.Drawing.Point(327, 5);
            this.m_Nailed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Nailed.Name = "m_Nailed";
            this.m_Nailed.Size = new System.Drawing.Size(36, 37);
            this.m_Nailed.TabIndex = 7;
            // 
            // m_FormImages
            // 
            this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
            this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_FormImages.Images.SetKeyName(0, "");
            this.m_FormImages.Images.SetKeyName(1, "");
            // 
            // m_AutoOk
            // 
            this.m_AutoOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_AutoOk.AutoSize = true;
            this.m_AutoOk.Location = new System.Drawing.Point(10, 750);
            this.m_AutoOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_AutoOk.Name = "m_AutoOk";
            this.m_AutoOk.Size = new System.Drawing.Size(95, 24);
            this.m_AutoOk.TabIndex = 5;
            this.m_AutoOk.Text = "Auto OK";
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.Location = new System.Drawing.Point(183, 740);
            this.m_OK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OK.MinimumSize = new System.Drawing.Size(90, 38);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(90, 38);
            this.m_OK.TabIndex = 8;
            this.m_OK.Text = "OK";
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.Location = new System.Drawing.Point(280, 740);
            this.m_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Cancel.MinimumSize = new System.Drawing.Size(90, 38);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(90, 38);
            this.m_Cancel.TabIndex = 9;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_SeamName
            // 
            this.m_SeamName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_SeamName.Location = new System.Drawing.Point(9, 38);
            this.m_SeamName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_SeamName.Name = "m_SeamName";
            this.m_SeamName.Size = new System.Drawing.Size(338, 26);
            this.m_SeamName.TabIndex = 10;
            // 
            // m_lbSeamName
            // 
            this.m_lbSeamName.AutoSize = true;
            this.m_lbSeamName.Location = new System.Drawing.Point(9, 14);
            this.m_lbSeamName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbSeamName.Name = "m_lbSeamName";
            this.m_lbSeamName.Size = new System.Drawing.Size(95, 20);
            this.m_lbSeamName.TabIndex = 11;
            this.m_lbSeamName.Text = "Seam name";
            // 
            // m_AddApproach
            // 
            this.m_AddApproach.AutoSize = true;
            this.m_AddApproach.Location = new System.Drawing.Point(10, 295);
            this.m_AddApproach.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_AddApproach.Name = "m_AddApproach";
            this.m_AddApproach.Size = new System.Drawing.Size(135, 24);
            this.m_AddApproach.TabIndex = 12;
            this.m_AddApproach.Text = "Add approach";
            this.m_AddApproach.UseVisualStyleBackColor = true;
            this.m_AddApproach.CheckedChanged += new System.EventHandler(this.m_AddApproach_CheckedChanged);
            // 
            // m_AddDepart
            // 
            this.m_AddDepart.AutoSize = true;
            this.m_AddDepart.Location = new System.Drawing.Point(10, 331);
            this.m_AddDepart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_AddDepart.Name = "m_AddDepart";
            this.m_AddDepart.Size = new System.Drawing.Size(114, 24);
            this.m_AddDepart.TabIndex = 13;
            this.m_AddDepart.Text = "Add depart";
            this.m_AddDepart.UseVisualStyleBackColor = true;
            this.m_AddDepart.CheckedChanged += new System.EventHandler(this.m_AddDepart_CheckedChanged);
            // 
            // m_ToolData
            // 
            this.m_ToolData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ToolData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ToolData.FormattingEnabled = true;
            this.m_ToolData.Location = new System.Drawing.Point(9, 186);
            this.m_ToolData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ToolData.Name = "m_ToolData";
            this.m_ToolData.Size = new System.Drawing.Size(338, 28);
            this.m_ToolData.TabIndex = 14;
            // 
            // m_WObjData
            // 
            this.m_WObjData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_WObjData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_WObjData.FormattingEnabled = true;
            this.m_WObjData.Location = new System.Drawing.Point(9, 254);
            this.m_WObjData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_WObjData.Name = "m_WObjData";
            this.m_WObjData.Size = new System.Drawing.Size(338, 28);
            this.m_WObjData.TabIndex = 15;
            this.m_WObjData.SelectedIndexChanged += new System.EventHandler(this.m_WObjData_SelectedIndexChanged);
            // 
            // m_lbToolData
            // 
            this.m_lbToolData.AutoSize = true;
            this.m_lbToolData.Location = new System.Drawing.Point(9, 160);
            this.m_lbToolData.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbToolData.Name = "m_lbToolData";
            this.m_lbToolData.Size = new System.Drawing.Size(39, 20);
            this.m_lbToolData.TabIndex = 16;
            this.m_lbToolData.Text = "Tool";
            // 
            // m_lbWObjData
            // 
            this.m_lbWObjData.AutoSize = true;
            this.m_lbWObjData.Location = new System.Drawing.Point(9, 228);
            this.m_lbWObjData.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbWObjData.Name = "m_lbWObjData";
            this.m_lbWObjData.Size = new System.Drawing.Size(96, 20);
            this.m_lbWObjData.TabIndex = 17;
            this.m_lbWObjData.Text = "Work Object";
            // 
            // m_ShowProcInfo
            // 
            this.m_ShowProcInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ShowProcInfo.Location = new System.Drawing.Point(310, 117);
            this.m_ShowProcInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ShowProcInfo.Name = "m_ShowProcInfo";
            this.m_ShowProcInfo.Size = new System.Drawing.Size(39, 32);
            this.m_ShowProcInfo.TabIndex = 18;
            this.m_ShowProcInfo.Text = "i";
            this.m_ShowProcInfo.UseVisualStyleBackColor = true;
            this.m_ShowProcInfo.Click += new System.EventHandler(this.m_ShowProcInfo_Click);
            // 
            // m_AddWeldTabs
            // 
            this.m_AddWeldTabs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_AddWeldTabs.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.m_AddWeldTabs.Controls.Add(this.m_tabPage1);
            this.m_AddWeldTabs.Controls.Add(this.m_tabPage2);
            this.m_AddWeldTabs.Location = new System.Drawing.Point(4, 5);
            this.m_AddWeldTabs.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_AddWeldTabs.Multiline = true;
            this.m_AddWeldTabs.Name = "m_AddWeldTabs";
            this.m_AddWeldTabs.SelectedIndex = 0;
            this.m_AddWeldTabs.Size = new System.Drawing.Size(372, 726);
            this.m_AddWeldTabs.TabIndex = 19;
            // 
            // m_tabPage1
            // 
            this.m_tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.m_tabPage1.Controls.Add(this.m_SeamName);
            this.m_tabPage1.Controls.Add(this.m_lbWObjData);
            this.m_tabPage1.Controls.Add(this.m_ShowProcInfo);
            this.m_tabPage1.Controls.Add(this.m_lbToolData);
            this.m_tabPage1.Controls.Add(this.m_lbSeamName);
            this.m_tabPage1.Controls.Add(this.m_WObjData);
            this.m_tabPage1.Controls.Add(this.m_ToolData);
            this.m_tabPage1.Controls.Add(this.m_ActiveProcess);
            this.m_tabPage1.Controls.Add(this.m_AddDepart);
            this.m_tabPage1.Controls.Add(this.m_lbActiveProcess);
            this.m_tabPage1.Controls.Add(this.m_AddApproach);
            this.m_tabPage1.Location = new System.Drawing.Point(4, 32);
            this.m_tabPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_tabPage1.Name = "m_tabPage1";
            this.m_tabPage1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_tabPage1.Size = new System.Drawing.Size(364, 690);
            this.m_tabPage1.TabIndex = 0;
            this.m_tabPage1.Text = "I";
            // 
            // m_tabPage2
            // 
            this.m_tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.m_tabPage2.Controls.Add(this.m_lbActiveGeometryTmpl);
            this.m_tabPage2.Controls.Add(this.m_ActiveGeometryTmpl);
            this.m_tabPage2.Controls.Add(this.m_DataInput);
            this.m_tabPage2.Location = new System.Drawing.Point(4, 32);
            this.m_tabPage2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_tabPage2.Name = "m_tabPage2";
            this.m_tabPage2.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_tabPage2.Size = new System.Drawing.Size(364, 690);
            this.m_tabPage2.TabIndex = 1;
            this.m_tabPage2.Text = "II";
            // 
            // ucAddWeld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_AutoOk);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_Nailed);
            this.Controls.Add(this.m_AddWeldTabs);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucAddWeld";
            this.Size = new System.Drawing.Size(381, 786);
            this.m_DataInput.ResumeLayout(false);
            this.m_DataInput.PerformLayout();
            this.m_AddWeldTabs.ResumeLayout(false);
            this.m_tabPage1.ResumeLayout(false);
            this.m_tabPage1.PerformLayout();
            this.m_tabPage2.ResumeLayout(false);
            this.m_tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region private methods
        /// <summary>
        /// Lays out every control in code, overriding the designer positions. Each control is
        /// stacked below the previous one with LocationNextControl. Creates the approach, offset,
        /// angle and depart arrays, the five PosInputs and the edge picker, then sizes the group
        /// box, the tabs and the scroll area from the result.
        /// </summary>
        private void BuildControls()
		{
            this.SuspendLayout();
            // Left margin used as the x of stacked controls; it is subtracted twice from widths to
            // leave equal space on both sides.
            int lm        = 8;            //LeftMargin
            int ySpacing = 0;

            // The tabs span the client width minus one left margin.
            m_AddWeldTabs.Width = ClientSize.Width - lm;

            // Back colour follows the active theme; any theme other than the three named ones gets
            // the same colour as the blue theme.
            Color CTstTab;
            switch (UIEnvironment.VisualStyle.Theme)
            {
                case Theme.Vs2007Blue:
                    CTstTab = Color.FromArgb(213, 228, 242);
                    break;
                case Theme.Vs2007Black:
                    CTstTab = Color.FromArgb(235, 235, 235);
                    break;
                case Theme.Vs2007Silver:
                    CTstTab = Color.FromArgb(238, 238, 244);
                    break;
                default:
                    CTstTab = Color.FromArgb(213, 228, 242);
                    break;
            }
            this.BackColor = CTstTab;
            m_tabPage1.BackColor = CTstTab;
            m_tabPage2.BackColor = CTstTab;


            // Example: a tab client width of 370 gives ControlWidth 354 and TabWitdh 362, which
            // places the nail button flush with the right edge at 362 minus its width.
            int ControlWidth = m_AddWeldTabs.ClientSize.Width - 2*lm;       //Control Width
            int TabWitdh     = lm + ControlWidth;                            //Tab control Width


            #region Create ToolTip Object
			// ToolTip delays are in milliseconds: tips appear after about 500 ms and stay up for
			// 60 seconds.
			m_ToolTip = new ToolTip(this.components);
			m_ToolTip.Active          = true; 
			m_ToolTip.AutomaticDelay  = 500;
			m_ToolTip.AutoPopDelay    = 60000;
			#endregion Create ToolTip Object

            // DefineButton styles the nail button; it is then pinned to the top-right of the tab
            // area at y 0.
            UIHelper.DefineButton(this, m_Nailed, eInterfaceButtonType.Nail);
            m_Nailed.Location = new Point(TabWitdh - m_Nailed.Width, 0);

            #region Tab Page 1
            //Tab Page 1
            m_SeamName.Location = LocationNextControl(m_Nailed, lm, 4);
            // The width leaves the same gap on both sides. With a client width of 364 and a left
            // of 8, the box is 348 wide. Most later rows copy this width.
            m_SeamName.Width    = m_tabPage1.ClientSize.Width - 2*m_SeamName.Left;
            // The label sits directly above the text box: its top is the box's top minus the
            // label's height.
            m_lbSeamName.Location = new Point(lm, m_SeamName.Top - m_lbSeamName.Height);
            m_lbSeamName.Text     = global::ProcessPac.Properties.Resources.Label_SeamName;
            
            m_lbActiveProcess.Location = LocationNextControl(m_SeamName, lm, 4);
            m_lbActiveProcess.Text     = global::ProcessPac.Properties.Resources.Label_ApplicationTemplate;
            
            m_ShowProcInfo.Size = m_Nailed.Size;
            m_ActiveProcess.Location = LocationNextControl(m_lbActiveProcess, lm);
            // The combo shrinks by the info button's width plus a 2 px gap, so the button fits on
            // the same row.
            m_ActiveProcess.Width = m_SeamName.Width - m_ShowProcInfo.Width - 2;

            m_ShowProcInfo.Text = "i";
            // The info button sits just right of the combo at the same top and stays on the right
            // edge when the panel resizes.
            m_ShowProcInfo.Location = new Point(this.m_ActiveProcess.Left + this.m_ActiveProcess.Width + 2, this.m_ActiveProcess.Top);
            m_ShowProcInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

            m_lbToolData.Location = LocationNextControl(m_ActiveProcess, lm, 4);
            m_lbToolData.Text = global::ProcessPac.Properties.Resources.Label_Tool;
            m_ToolData.Location = LocationNextControl(m_lbToolData, lm);
            m_ToolData.Width = m_SeamName.Width;

            m_lbWObjData.Location = LocationNextControl(m_ToolData, lm, 4);
            m_lbWObjData.Text = global::ProcessPac.Properties.Resources.Label_WorkObject;
            m_WObjData.Location = LocationNextControl(m_lbWObjData, lm);
            m_WObjData.Width = m_SeamName.Width;

            // ySpacing tracks the running bottom edge of tab page 1 from here on.
            ySpacing = m_WObjData.Bottom + 4;

            m_AddApproach.Location = new Point(lm, ySpacing);
            m_AddApproach.Text = global::ProcessPac.Properties.Resources.Label_AddApproach + ", " +
                global::ProcessPac.Properties.Resources.Label_Text_OFFSET_XYZ + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            // These defaults are overwritten by pvUpdateAppDepOffsetAngle once a process template
            // is loaded.
            m_AddApproach.Checked = true;
            m_ToolTip.SetToolTip(m_AddApproach, 
                global::ProcessPac.Properties.Resources.Tooltip_AddApproach);

            // Three boxes holding x, y and z in display length units; the label is hidden because
            // the check box above names the row.
            m_ApproachDist = new NumericTextBoxArray();
            m_ApproachDist.Location = LocationNextControl(m_AddApproach, lm, 2);
            m_ApproachDist.Width = m_SeamName.Width;
            m_ApproachDist.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            m_ApproachDist.LabelText = string.Empty;
            m_ApproachDist.ShowLabel = false;
            m_ApproachDist.NumTextBoxes = 3;
            m_ApproachDist[0].Value = 0;
            m_ApproachDist[1].Value = 0;
            // Default approach z is 0.05 in SI units, converted for display. With millimetres as
            // the active unit this shows 50.
            m_ApproachDist[2].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0.05);

            m_tabPage1.Controls.Add(m_ApproachDist);

            ySpacing = m_ApproachDist.Bottom;

            // Added to the tab page before being placed; its y is the current ySpacing, below the
            // approach boxes.
            m_Offset = new NumericTextBoxArray();
            m_Offset.NumTextBoxes = 3;
            m_tabPage1.Controls.Add(m_Offset);
            m_Offset.Location = new Point(lm, ySpacing);
            m_Offset.Width = m_ActiveGeometryTmpl.Width;
            m_Offset.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            // Initial target offset from the application's create defaults, held in SI and
            // converted to the display unit.
            Vector3 vv = ProcessPac.ppSupport.AppSettings.Global.CreateDefaults.TargetOffset;
            m_Offset[0].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(vv.x);
            m_Offset[1].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(vv.y);
            m_Offset[2].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(vv.z);

            ySpacing = m_Offset.Bottom;

            m_Angle = new NumericTextBoxArray();
            m_Angle.NumTextBoxes = 3;
            m_tabPage1.Controls.Add(m_Angle);
            m_Angle.Location = new Point(lm, ySpacing);
            m_Angle.Width = m_ActiveGeometryTmpl.Width;
            m_Angle.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            // Initial torch angles from the same defaults, converted from SI radians to the active
            // angle unit.
            Vector3 va = ProcessPac.ppSupport.AppSettings.Global.CreateDefaults.TargetAngle;
            m_Angle[0].Value = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(va.x);
            m_Angle[1].Value = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(va.y);
            m_Angle[2].Value = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(va.z);

            ySpacing = m_Angle.Bottom + 6;

            // Labels carry the unit name. UpdateDataToUI sets them again so a unit change made
            // since construction is shown.
            m_Offset.LabelText = global::ProcessPac.Properties.Resources.Label_Text_OFFSET_XYZ + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            m_Angle.LabelText = global::ProcessPac.Properties.Resources.Label_Text_ANGLE_XYS + " (" + ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            
            m_AddDepart.Location = new Point(lm, ySpacing);
            m_AddDepart.Text = global::ProcessPac.Properties.Resources.Label_AddDepart + " , " +
                global::ProcessPac.Properties.Resources.Label_Text_OFFSET_XYZ + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            m_AddDepart.Checked = true;
            m_ToolTip.SetToolTip(m_AddDepart, 
                global::ProcessPac.Properties.Resources.Tooltip_AddDepart);

            // Built like the approach row: x and y default to 0, and z to 0.05 in SI converted for
            // display.
            m_DepartDist = new NumericTextBoxArray();
            m_DepartDist.Location = LocationNextControl(m_AddDepart, lm, 2);
            m_DepartDist.Width = m_SeamName.Width;
            m_DepartDist.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            m_DepartDist.LabelText = string.Empty;
            m_DepartDist.ShowLabel = false;
            m_DepartDist.NumTextBoxes = 3;
            m_DepartDist[0].Value = 0;
            m_DepartDist[1].Value = 0;
            m_DepartDist[2].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0.05);

            m_tabPage1.Controls.Add(m_DepartDist);
            
            ySpacing = m_DepartDist.Bottom + 2;
            
            // Temporary height; it is reassigned once tab page 2's group box has been sized.
            m_tabPage1.Height = ySpacing;

            #endregion Tab Page 1

            #region Tab Page 2

            // Tab page 2 stacks from the top of the page, 4 px down, since there is no previous
            // control.
            Control previousControl = null;
            m_lbActiveGeometryTmpl.Location = LocationNextControl(previousControl, lm, 4);
            m_lbActiveGeometryTmpl.Text     = global::ProcessPac.Properties.Resources.Label_WeldTemplate;
            previousControl = m_lbActiveGeometryTmpl;

            m_ActiveGeometryTmpl.Location = LocationNextControl(previousControl, lm);
            m_ActiveGeometryTmpl.Width    = m_SeamName.Width;
            previousControl = m_ActiveGeometryTmpl;


            //Data Imput
            m_DataInput.Location = LocationNextControl(previousControl, lm, 4);
            m_DataInput.Text = UIHelper.TextDataInput;
            m_DataInput.Width = ControlWidth;

            // Inner width for rows inside the group box, leaving one margin on each side.
            int DataInputWitdh     = m_DataInput.ClientSize.Width - 2*lm;

            // Running height of the group box contents, used to size it at the end. It adds 16 for
            // the first offset and then each row's height.
            int yDataInputSpacing = 0;

            // The first row of the group box starts 16 px below its top.
            m_lbRefCoordSystem.Location = LocationNextControl(null, lm, 16);
            m_lbRefCoordSystem.Text     = global::ProcessPac.Properties.Resources.Label_Text_REFERENCE;
            previousControl = m_lbRefCoordSystem;
            
            yDataInputSpacing += previousControl.Height + 16;

            m_RefCoordSystem.Location = LocationNextControl(previousControl, lm);
            m_RefCoordSystem.Width    = DataInputWitdh;
            previousControl           = m_RefCoordSystem;
            yDataInputSpacing        += previousControl.Height;

            // Each PosInput gets its own index, which SelectNexPosInputControl and posInputData
            // rely on. Select and value events are wired to this control, and the inputs are
            // stacked one under another.
            for (int i = 0; i < posInputs.Length; i++)
            {
            
                posInputs[i] = new PosInput(i);
                posInputs[i].Width = DataInputWitdh;
                posInputs[i].Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                posInputs[i].SelectPosInput += new PosInput.PosInputEventHandler(PosInput_SelectPosInput);
			    posInputs[i].ValueChanged   += new PosInput.PosInputEventHandler(PosInput_ValueChanged);
                m_DataInput.Controls.Add(posInputs[i]);
                posInputs[i].Location = LocationNextControl(previousControl, lm);
                previousControl       = posInputs[i];
                yDataInputSpacing    += previousControl.Height;
            }
            
            m_lbMaxSegmentAngle.Location = LocationNextControl(previousControl, lm);
            previousControl              = m_lbMaxSegmentAngle;
            yDataInputSpacing           += previousControl.Height;
            m_MaxSegmentAngle.Location   = LocationNextControl(previousControl, lm);
            previousControl              = m_MaxSegmentAngle;
            yDataInputSpacing           += previousControl.Height;

            // Placed from the current ySpacing. pvActivateGeometryTemplate moves it beside the
            // angle combo when template 4 is shown.
            m_lbDeg.Location = new Point(m_MaxSegmentAngle.Right + 4, ySpacing);
            previousControl    = m_lbDeg;
            yDataInputSpacing += previousControl.Height;

            m_lbMaxSegmentAngle.Text = global::ProcessPac.Properties.Resources.Label_MaxSegmentAngle;
            m_lbDeg.Text = global::ProcessPac.Properties.Resources.Label_Deg;
            // Fills 36 entries, "5" up to "180". CalculatePointForMultipleCircleSegments parses
            // the selected text as degrees.
            for (int i = 5; i <= 180; i+= 5)
            {
                m_MaxSegmentAngle.Items.Add(i.ToString());
            }
            // Index 17 selects "90", since entry i holds 5 × (i + 1).
            m_MaxSegmentAngle.SelectedIndex = 17;

            #region ucPathAlongEdge
            // The edge picker sits at y 16 in the group box, over the same area as the PosInputs.
            // It is hidden until the edge template is chosen, so only one of the two is visible.
            m_ucPathAlongEdges                = new ucPathFromEdge();
            m_ucPathAlongEdges.Location       = new Point(lm, 16);
            m_ucPathAlongEdges.Width          = DataInputWitdh;
            m_ucPathAlongEdges.Anchor         = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            m_ucPathAlongEdges.Visible        = false;
            // The edge picker reports through this event whether OK may be enabled.
            m_ucPathAlongEdges.OKEnabled     += new PathViews.UCBase.CommonUCEventEnabled(m_ucPathAlongEdges_OKEnabled);
            m_DataInput.Controls.Add(m_ucPathAlongEdges);

            ySpacing                 = previousControl.Bottom;
            // ySpacing becomes whichever bottom is lower: the last stacked row or the edge picker.
            if (previousControl.Bottom < m_ucPathAlongEdges.Bottom)
            {
                ySpacing = m_ucPathAlongEdges.Bottom;                
            }
            
            // The group box must be tall enough for the edge picker plus 20 px even if the stacked
            // rows are shorter.
            if (yDataInputSpacing < m_ucPathAlongEdges.Height + 20)
            {
                yDataInputSpacing = m_ucPathAlongEdges.Height + 20;
            }

            #endregion ucPathAlongEdge
          
            // The group box height is the accumulated row height plus 4.
            m_DataInput.ClientSize = new Size(m_DataInput.ClientSize.Width, yDataInputSpacing + 4);
            ySpacing = m_DataInput.Bottom + 4;
            
            // Page 1's height is set to the same bottom edge, so both pages end level with the
            // data input box.
            m_tabPage1.Height = ySpacing;
            // The tab control is 20 px taller than the taller page. Example: pages of 600 and 650
            // give 670.
            int SpacingHight = m_tabPage1.Height + 20;
            if (SpacingHight < m_tabPage2.Height + 20)
            {
                SpacingHight = m_tabPage2.Height + 20;
            }
            m_AddWeldTabs.Height = SpacingHight;

            #endregion Tab Page 2

            // Cancel sits 4 px below the tabs and right-aligned to them; OK goes 4 px to its left
            // at the same top.
            m_Cancel.Location  = LocationNextControl(m_AddWeldTabs, m_AddWeldTabs.Right - m_Cancel.Width, 4);
            m_OK.Location      = new Point(m_Cancel.Left - m_OK.Width - 4, m_Cancel.Top);

            // The check box is centred on the OK button. With OK 38 px high and the box 24, it
            // sits 7 px below OK's top.
            m_AutoOk.Location  = new Point(m_DataInput.Left, m_OK.Top + (m_OK.Height - m_AutoOk.Height)/2);
            m_AutoOk.Text      = global::ProcessPac.Properties.Resources.Label_Text_AUTO_OK;
            m_AutoOk.BackColor = CTstTab;

            m_ToolTip.SetToolTip(m_AutoOk, global::ProcessPac.Properties.Resources.Tooltip_AUTO_OK);
            m_ToolTip.SetToolTip(m_Nailed, global::ProcessPac.Properties.Resources.Tooltip_NAILED_UP);

            // Event handling
			m_RefCoordSystem.SelectionChanged += new EventHandler(m_RefCoordSystem_SelectionChanged);
            // The frame graphic enabled in the designer is switched off for this combo.
            m_RefCoordSystem.ShowGraphicalFrame = false;
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_OK,eInterfaceButtonType.OK);

            // The minimum scroll size is the laid-out size plus 2 in each direction, so scroll
            // bars appear whenever the panel is made smaller.
            this.AutoScroll = true;
            System.Drawing.Size s1 = new System.Drawing.Size(this.Size.Width+2, this.Size.Height + 2);
            this.AutoScrollMinSize = s1;

            this.ResumeLayout();

        }
        /// <summary>
        /// Returns the point at x Left, YSpacing px below cntrl's bottom. A null cntrl measures
        /// from 0. Example: a bottom of 50 with spacing 4 gives y 54; null with spacing 4 gives y
        /// 4.
        /// </summary>
        private System.Drawing.Point LocationNextControl(System.Windows.Forms.Control cntrl, int Left, int YSpacing = 0)
        {
            if (cntrl != null)
            {
                return new System.Drawing.Point(Left, cntrl.Bottom + YSpacing);
            }
            else
            {
                return new System.Drawing.Point(Left, YSpacing);
            }
        }

        #region Theme Changed
        /// <summary>
        /// Recolours only the tab pages; the panel background and the Auto OK box keep the colour
        /// chosen in BuildControls.
        /// </summary>
        private void VisualStyle_ThemeChanged(object sender, System.EventArgs e)
        {
            SetThemedBackColor();
        }

        /// <summary>
        /// Uses the same colours as BuildControls for the three named themes. Any other theme
        /// leaves the current colours in place.
        /// </summary>
        private void SetThemedBackColor()
        {
            switch (UIEnvironment.VisualStyle.Theme) 
            {
                case Theme.Vs2007Blue:
                    m_tabPage1.BackColor = Color.FromArgb(213, 228, 242);
                    m_tabPage2.BackColor = Color.FromArgb(213, 228, 242);
                    break;
                case Theme.Vs2007Black:
                    m_tabPage1.BackColor = Color.FromArgb(235, 235, 235);
                    m_tabPage2.BackColor = Color.FromArgb(235, 235, 235);
                    break;
                case Theme.Vs2007Silver:
                    m_tabPage1.BackColor = Color.FromArgb(238, 238, 244);
                    m_tabPage2.BackColor = Color.FromArgb(238, 238, 244);
                    break;
            }
        }
        #endregion Theme Changed

        private void FormAddWeld_VisibleChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// r is the PosInput that raised the event. Selecting the already-armed input switches
        /// picking off; selecting another input moves the arrow to it and turns picking on.
        /// </summary>
        private void PosInput_SelectPosInput(object r, System.EventArgs e)
        {
            if (m_ActivePosInput == null)
            {
                return;
            }
            PosInput selectedPosInput = (PosInput)r;
            // A second click on the active input while its arrow shows disarms it and stops
            // graphic picking.
            if (m_ActivePosInput.ShowArrow && selectedPosInput.Index == m_ActivePosInput.Index)
            {
                DisableGraphicPick();
                m_ActivePosInput.ShowArrow = false;
                return;
            }
            m_ActivePosInput.ShowArrow = false;
            m_ActivePosInput = selectedPosInput;
            m_ActivePosInput.ShowArrow = true;
            // Once everything is entered, reselecting an input centres the view on it and stops
            // auto-advance, so the next pick only replaces this point.
            if (pvAllDataEntered())
            {
                m_ActivePosInput.SetViewCenter();
                _AutoIncrementEnabled = false;
            }
            EnableGraphicPick();
        }

        /// <summary>
        /// Any typed change re-runs the full validation, including the distance and angle checks
        /// that may log errors.
        /// </summary>
        private void PosInput_ValueChanged(object r, System.EventArgs e)
        {
            m_OK.Enabled = pvAllDataEntered();
        }
        #endregion private methods

        #region Arc property methods
        /// <summary>
        /// True once CalculatePointForMultipleCircleSegments has created a procedure description.
        /// UpdateDataToUI and DeactivateControl reset it.
        /// </summary>
        public bool HasProcDescription
        {
            get
            {
                if (_ProcDescription != null)
                {
                    return true;
                }
                return false;
            }

        }
        /// <summary>
        /// Description built for weld template 4. CreateWeld adds its instructions through
        /// LgPath.AddInstructionsFromPathFile.
        /// </summary>
        public PpProcedureDescription ProcedureDescription
        {
            get
            {
                return _ProcDescription;
            }
        }
        /// <summary>
        /// True when the chosen weld template is the last one in the list, which
        /// pvActivateGeometryTemplate serves with the edge picker.
        /// </summary>
        public bool CreateWeldFromEdgeSelected
        {
            get
            {
                if (GeometryTemplateIndex == _IndexPathFromEdgesTemplate)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns the process selected in the combo. As a side effect it stores the UI offsets and
        /// angles into _DefaultProcessParameters when that process's parameters are disabled.
        /// </summary>
        public InstTemplates.Process ActiveProcess
        {
            get
            {
                InstTemplates.Process ap = (InstTemplates.Process)m_ActiveProcess.SelectedItem;
                // Stores the current values as the fallback, so the next fallback reload shows
                // what the user last entered.
                if (!ap.ArcProcessProperties.ProcessParameters.Enabled)
                {
                    pvStoreAppDepOffsetAngle(_DefaultProcessParameters);
                }
                return ap;
            }
        }
        public string SeamName
        {
            get
            {
                return m_SeamName.Text;
            }
        }
        /// <summary>
        /// Looks up a tool declaration whose name equals the combo text. If none matches, it
        /// returns the task's active tool.
        /// </summary>
        public RsToolData SelectedToolData
        {
            get
            {
                LgTask LgT = new LgTask(RsData);
                foreach (RsToolData rtd in LgT.Task.FindDataDeclarationsByType(typeof(RsToolData)))
                {
                    if (rtd.Name == (string)m_ToolData.SelectedItem)
                    {
                        return rtd;
                    }
                }
                return LgT.Task.ActiveTool;
            }
        }
        /// <summary>
        /// Same lookup for work objects, falling back to the task's active work object.
        /// </summary>
        public RsWorkObject SelectedWorkObject
        {
            get
            {
                LgTask LgT = new LgTask(RsData);
                foreach (RsWorkObject rwObj in LgT.Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
                {
                    if (rwObj.Name == (string)m_WObjData.SelectedItem)
                    {
                        return rwObj;
                    }
                }
                return LgT.Task.ActiveWorkObject;
            }
        }
        public bool AddApproach
        {
            get
            {
                return m_AddApproach.Checked;
            }
        }
        public bool AddDepart
        {
            get
            {
                return m_AddDepart.Checked;
            }
        }
        /// <summary>
        /// SI offset from the three boxes, or the zero vector when the approach box is unticked.
        /// For example, with millimetres shown, 0, 0, 50 becomes 0, 0, 0.05.
        /// </summary>
        public Vector3 ApproachOffset
        {
            get
            {
                if (m_AddApproach.Checked)
                {
                    return new Vector3(ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[0].Value),
                        ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[1].Value),
                        ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[2].Value));
                }
                else
                {
                    return new Vector3(0, 0, 0);
                }
            }
        }
        public Vector3 DepartOffset
        {
            get
            {
                if (m_AddDepart.Checked)
                {
                    return new Vector3(ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[0].Value),
                        ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[1].Value),
                        ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[2].Value));
                }
                else
                {
                    return new Vector3(0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Converts to SI and mirrors y by _TargetRotSign. Example: 5 mm typed for y with sign -1
        /// gives y -0.005.
        /// </summary>
        public Vector3 Offset
        {
            get
            {
                return new Vector3(ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[0].Value),
                            _TargetRotSign * ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[1].Value),
                            ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[2].Value));
            }
        }
        /// <summary>
        /// Converts to SI radians; x and z are multiplied by -_TargetRotSign. Example: 10° typed
        /// for x with sign +1 gives about -0.1745 rad, and with sign -1 gives about +0.1745.
        /// </summary>
        public Vector3 AngleXYS
        {
            get
            {
                return new Vector3(_TargetRotSign * -1 *ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[0].Value),
                            ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[1].Value),
                            _TargetRotSign * -1 * ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[2].Value));
            }
        }
        /// <summary>
        /// The setter writes the same field pvSaveGeometryPositions sets, so the next save
        /// overwrites any value assigned here.
        /// </summary>
        public int TargetSign
        {
            get
            {
                return _TargetRotSign;
            }
            set
            {
                _TargetRotSign = value;
            }
        }
        /// <summary>
        /// Read-only here; only m_ActiveGeometryTmpl_SelectedIndexChanged changes the underlying
        /// field.
        /// </summary>
        public int GeometryTemplateIndex
        {
            get
            {
                return _GeometryTemplateIndex;
            }
        }
        /// <summary>
        /// Image index 1 means nailed; m_Nailed_Click toggles between 0 and 1.
        /// </summary>
        public override bool NailedToForm
        {
            get
            {
                if (m_Nailed.ImageIndex == 1)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion Arc property methods

        #region Update UI
        /// <summary>
        /// Reloads the panel for the active path item. It sets the station's active task, procedure
        /// and work object, rebuilds the tool, work-object and reference lists, reads the
        /// stick-out, suggests a seam name, then loads process and weld templates.
        /// _ControlActivated stays false throughout so handlers fired by these assignments do
        /// nothing.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();
     
            ItemListView view = UIManager.PathView.ActiveView;
            PathItem pathItem = view.ActivePathItem;

            LgTask.GetRsTask(pathItem.PathProcedure);

            // Drops any circle description from a previous use so HasProcDescription starts false.
            _ProcDescription = null;
            _ControlActivated = false;
            EnableGraphicPick();
            this.SuspendLayout();
            // RsData must be set before SelectedToolData or SelectedWorkObject are read.
            RsData = view.RsData;
            // Unit names are refreshed in case the measuring unit changed since the last
            // activation.
            m_Offset.LabelText = global::ProcessPac.Properties.Resources.Label_Text_OFFSET_XYZ + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            m_Angle.LabelText = global::ProcessPac.Properties.Resources.Label_Text_ANGLE_XYS + " (" + ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            Station stn = (Station)Project.ActiveProject;

            // The view's controller and task indices select which task becomes active.
            stn.ActiveTask = stn.Irc5Controllers[view.ControllerIndex].Tasks[view.TaskIndex];

            LgPath LgP = new LgPath(pathItem.PathProcedure);

            // The selected item's procedure becomes the active one before the work object and the
            // lists are read from the task.
            stn.ActiveTask.ActivePathProcedure = pathItem.PathProcedure;
            // For ItemType 1 the work object comes from the item's own target. Otherwise it comes
            // from the prior motion item, and if none is found the active work object stays
            // unchanged.
            if (pathItem.ItemType == 1)
            {
                stn.ActiveTask.ActiveWorkObject = pathItem.LgTarget.Target.WorkObject;
            }
            else
            {
                PathItem priorPpItem = view.GetPriorMotionPathItemByIndex(pathItem.Index, true, true, true);
                if (priorPpItem != null)
                {
                    stn.ActiveTask.ActiveWorkObject = priorPpItem.LgTarget.Target.WorkObject;
                }
            }

            // Lists every tool declared in the task and remembers the position of the active tool
            // by name; index 0 is used if no name matches.
            int index = 0;
            m_ToolData.Items.Clear();
            foreach (RsToolData rtd in stn.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                m_ToolData.Items.Add(rtd.Name);
                if (rtd.Name == stn.ActiveTask.ActiveTool.Name)
                {
                    index = m_ToolData.Items.Count-1;
                }
            }
            m_ToolData.SelectedIndex = index;

            // Same pattern for work objects. Setting SelectedIndex fires
            // m_WObjData_SelectedIndexChanged, which is idle here because of the guard.
            int indexWObj = 0;
            m_WObjData.Items.Clear();
            foreach (RsWorkObject wObj in stn.ActiveTask.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                m_WObjData.Items.Add(wObj.Name);
                if (wObj.Name == stn.ActiveTask.ActiveWorkObject.Name)
                {
                    indexWObj = m_WObjData.Items.Count - 1;
                }
            }
            m_WObjData.SelectedIndex = indexWObj;

            // The stick-out must be read before LoadProcessTemplates, whose parameter update may
            // compute the offset from it.
            LgPpTool LgTt = new LgPpTool(stn.ActiveTask.ActiveTool);
            _NominalStickout = LgTt.Properties.NominalStickOut;

            // Seam name suggested by LgPath for the selected instruction index; the user can edit
            // it before OK.
            m_SeamName.Text = LgP.GetSeamNameNextSeam(pathItem.InstructionIndex);

            // Order matters: World, then the active work object, then UCS. Index 1 is treated as
            // the work-object frame elsewhere.
            refCoordSys                = new RefCoordSys();
            worldRefCoordSys           = new WorldRefCoordSys("World");
            ucsRefCoordSys             = new UcsRefCoordSys("UCS");
            parentRefCoordSys          = new ParentRefCoordSys(stn.ActiveTask.ActiveWorkObject.Name);
            parentRefCoordSys.Transform = stn.ActiveTask.ActiveWorkObject.ObjectFrame;

            refCoordSys.Items.Add(worldRefCoordSys); 
            refCoordSys.Items.Add(parentRefCoordSys);
            refCoordSys.Items.Add(ucsRefCoordSys);   

            m_RefCoordSystem.RefCoordSys = refCoordSys;
            
            // Restores the user's previous reference choice.
            m_RefCoordSystem.SelectedIndex = (int) _SelectedRefCoordIndex;

            // Both loads come after refCoordSys is built, because activating a geometry template
            // passes refCoordSys to each PosInput.
            LoadProcessTemplates(view);
            pvLoadGeometryTemplates(view);

            // From here on, user changes to the combos and check boxes take effect.
            _ControlActivated = true;
            this.ResumeLayout();
        }
        /// <summary>
        /// Clears the browser nodes and the circle description, resets every PosInput and disables
        /// the edge picker. Dispose also runs it.
        /// </summary>
        public override void DeactivateControl()
        {
            base.DeactivateControl(); 
            _ProcessesNode = null;
            _GemoetryNodes = null;
            _ProcDescription = null;
            for (int i = 0; i < posInputs.Length; i++)
            {
                posInputs[i].ResetControl();
            }
            m_ucPathAlongEdges.EnableControl = false;
        }

        /// <summary>
        /// The PosInputs are always forwarded; the edge picker only while its template is selected.
        /// </summary>
        public override void TemporaryShowOrHideControl(bool showOrHide)
        {
            for (int i = 0; i < posInputs.Length; i++)
            {
                posInputs[i].TemporaryShowControl(showOrHide);
            }
            if (_GeometryTemplateIndex == _IndexPathFromEdgesTemplate)
            {
                m_ucPathAlongEdges.TemporaryShowOrHideControl(showOrHide);
            }
            base.TemporaryShowOrHideControl(showOrHide);
        }
        /// <summary>
        /// Copy of the edges held by the edge picker, as an array.
        /// </summary>
        public Edge[] Edges
        {
            get
            {
                return m_ucPathAlongEdges.Edges.ToArray();
            }
        }
        public Vector3 PathFromEdgeNormalVector
        {
            get 
            { 
                return m_ucPathAlongEdges.FaceNormalVector;
            }
        }
        /// <summary>
        /// Forwards the edge picker's points and face normal, together with the caller's seam,
        /// process, offsets and configuration, to PathFromEdges.CreatePath. CreateWeld passes this
        /// control's current values.
        /// </summary>
        public RsInstruction CreatePath(RsInstruction instBefore, ref int lastIndex, string seamName, InstTemplates.Process process,
            Vector3 approachOffset, Vector3 departOffset, Vector3 targetOffSet, Vector3 targetAngleXYS, RobotConfiguration configSetting)
        {
            return PathGeneration.PathFromEdges.CreatePath(m_ucPathAlongEdges.PointList, m_ucPathAlongEdges.FaceNormalVector, instBefore, ref lastIndex,
                seamName, process,
                approachOffset, departOffset, targetOffSet, targetAngleXYS, configSetting);
        }
        #endregion update UI

        #region Apply Changes

        /// <summary>
        /// Converts the picked points of the active template into GeometryPositions, or for
        /// template 4 into _ProcDescription, and sets _TargetRotSign. It returns false only when
        /// the multi-segment circle calculation fails. CreateWeld expects the number of frames
        /// produced here for each case.
        /// </summary>
        private bool pvSaveGeometryPositions()
        {
            // Cleared first so frames from a previous template or save are never mixed in.
            GeometryPositions.Clear();
            bool saveOK = true;

            switch (_GeometryTemplateIndex)
            {
                // Straight weld: a start frame from point 0 toward point 1 and an end frame from
                // point 1 back toward 0, both oriented by the base-plate normal. They are paired
                // with 32 and 128, as in CreateWeld.
                case 0:
                    _TargetRotSign = CalcAngleSign(posInputs[0].Position, posInputs[1].Position, posInputs[2].Position, posInputs[2].FaceNormal);
                    GeometryPositions.Add(new Frames(posInputs[0].Position, posInputs[1].Position, posInputs[2].FaceNormal, 
                        0, 
                        32, 1, false));
                    GeometryPositions.Add(new Frames(posInputs[1].Position, posInputs[0].Position, posInputs[2].FaceNormal, 
                        1,
                        128, 1, false));


                    break;
                // Corner weld: start at point 0, a corner frame at point 1 built from points 0 and
                // 3, and an end at point 3, giving three frames.
                case 1:
                    _TargetRotSign = CalcAngleSign(posInputs[0].Position, posInputs[1].Position, posInputs[2].Position, posInputs[2].FaceNormal);
					GeometryPositions.Add(new Frames(posInputs[0].Position, posInputs[1].Position, posInputs[2].FaceNormal, 0, 32, 1, false));  
                    GeometryPositions.Add(new Frames(posInputs[1].Position, posInputs[0].Position, posInputs[3].Position, posInputs[2].FaceNormal,
                        64, 1, false));

					GeometryPositions.Add(new Frames(posInputs[3].Position, posInputs[1].Position, posInputs[2].FaceNormal, 1,
                        128, 1, false));



                    break;
                // Line–circle–line weld: five frames. The third is a circ via point placed halfway
                // between points 1 and 3.
                case 2:
                    _TargetRotSign = CalcAngleSign(posInputs[0].Position, posInputs[1].Position, posInputs[2].Position, posInputs[2].FaceNormal);
					GeometryPositions.Add(new Frames(posInputs[0].Position, posInputs[1].Position, posInputs[2].FaceNormal, 0, 32, 1, false));  
                    GeometryPositions.Add(new Frames(posInputs[1].Position, posInputs[0].Position, posInputs[2].FaceNormal,
                        1, 64, 1, false));
                    // Midpoint example: points 1 at (0,0,0) and 3 at (10,0,0) give (5,0,0).
                    ABB.Robotics.Math.Vector3 ViapointBeforeViaPoint;
                    Vector3 tmpVec = posInputs[1].Position;
                    tmpVec = tmpVec.Add(posInputs[3].Position);
                    ViapointBeforeViaPoint = tmpVec.Divide(2);
                    GeometryPositions.Add(new Frames(ViapointBeforeViaPoint, posInputs[1].Position, posInputs[3].Position,
                            posInputs[2].FaceNormal,
                        64, 2, true));

                    GeometryPositions.Add(new Frames(posInputs[3].Position, posInputs[4].Position, posInputs[2].FaceNormal,
                        0,
                        64, 2, false));
                    GeometryPositions.Add(new Frames(posInputs[4].Position, posInputs[3].Position, posInputs[2].FaceNormal,
                        1,
                        128, 1, false));

                    // LgPathMath may adjust reference frames; every entry it reports as Modified
                    // replaces the frame at the same index.
                    LgPathMath LgMp = new LgPathMath(GeometryPositions, 2);
                    LgMp.UpdateSelectedViaPoint();
                    for (int i = 0; i < LgMp.RefFrameDatas.Count; i++)
                    {
                        RefFrameData Rfd = (RefFrameData)LgMp.RefFrameDatas[i];
                        if (Rfd.Modified)
                        {
                            // The element is read, changed and written back by index, so the
                            // change takes effect even if Frames is a value type.
                            Frames Fs       = GeometryPositions[i];
                            Fs.Frame        = Rfd.RefMatrix;
                            GeometryPositions[i] = Fs;
                        }
                    }
                    break;
                // Single circle arc: a start frame, a circ frame at point 1 using point 3, and an
                // end frame at point 3. LgPathMath then recomputes path vectors and reference
                // frames.
                case 3:
                    _TargetRotSign = CalcAngleSign(posInputs[0].Position, posInputs[1].Position, posInputs[2].Position, posInputs[2].FaceNormal);
					GeometryPositions.Add(new Frames(posInputs[0].Position, posInputs[1].Position, posInputs[2].FaceNormal, 0, 32, 1, false));  
                    GeometryPositions.Add(new Frames(posInputs[1].Position, posInputs[0].Position, posInputs[3].Position, posInputs[2].FaceNormal,
                        64, 2, true));

					GeometryPositions.Add(new Frames(posInputs[3].Position, posInputs[1].Position, posInputs[2].FaceNormal,
                        1,
                        128, 2, false));

                    LgPathMath LgMp1 = new LgPathMath(GeometryPositions, 1);
                    LgMp1.UpdatePathVectors();
                    LgMp1.UpdateRefFrames();
                    for (int i = 0; i < LgMp1.RefFrameDatas.Count; i++)
                    {
                        RefFrameData Rfd = (RefFrameData)LgMp1.RefFrameDatas[i];
                        if (Rfd.Modified)
                        {
                            Frames Fs = GeometryPositions[i];
                            Fs.Frame = Rfd.RefMatrix;
                            GeometryPositions[i] = Fs;
                        }
                    }
                    break;
                // Multi-segment circle: only the sign is set here, and the whole procedure
                // description is built by CalculatePointForMultipleCircleSegments, whose result
                // becomes the return value.
                case 4:
                    _TargetRotSign = CalcAngleSign(posInputs[0].Position, posInputs[1].Position, posInputs[2].Position, posInputs[2].FaceNormal);

                    saveOK = CalculatePointForMultipleCircleSegments();

                    break;
                    
                // The edge template is reached here only when its index is not 0 to 4. The sign is
                // taken from the first two edge points and the picker's face normal; with fewer
                // than two points the previous sign is kept.
                default:
                    if ((_GeometryTemplateIndex == _IndexPathFromEdgesTemplate) && (m_ucPathAlongEdges != null))
                    {
                        List<facetPoint> lst = m_ucPathAlongEdges.PointList;
                        if (lst.Count > 1)
                        {
                            Vector3 Trans = lst[0].Point;
                            Vector3 PosX = lst[1].Point;
                            Vector3 NormalPos = m_ucPathAlongEdges.FaceNormalPos;
                            Vector3 zv = m_ucPathAlongEdges.FaceNormalVector;
                            _TargetRotSign = CalcAngleSign(Trans, PosX, NormalPos, zv);
                        }
                    }
                    break;

            }
            return saveOK;
        }
        /// <summary>
        /// Builds the weld in the active task. It saves the geometry, selects the tool and work
        /// object, finds the instruction to insert after, calls CreateWeld, appends the process's
        /// after-action instructions, and refreshes the view at the last created index.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();
            // The geometry is saved before anything is inserted, so CreateWeld reads frames from
            // the current picks.
            pvSaveGeometryPositions();
            
            Station stn = (Station)Project.ActiveProject;
            RsTask task = UIManager.PathView.ActiveTask;
            // Without a selected path item nothing is created.
            if (UIManager.PathView.ActivePathItem == null)
                return;

            bool PathProcCopied = false;
            stn.ActiveTask = task;

			PathItem piSelected = UIManager.PathView.ActivePathItem;

			stn.ActiveTask.ActivePathProcedure= piSelected.PathProcedure;
			// The chosen tool and work object become active before CreateWeld, because template 4
			// reads the active names when adding its instructions.
			stn.ActiveTask.ActiveTool         = SelectedToolData;
			stn.ActiveTask.ActiveWorkObject   = SelectedWorkObject;

            RsInstruction rInsBefore;
            // For ItemType 4 a copy of the first instruction is added with Instructions.Add(copy,
            // first) and PathProcCopied is flagged. The instruction then at index 0 is removed
            // after creation. An empty procedure inserts with a null predecessor instead.
            if (piSelected.ItemType == 4)
            {
                if (stn.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
                {
                    rInsBefore = stn.ActiveTask.ActivePathProcedure.Instructions[0];
                    RsInstruction rInsLast = (RsInstruction)rInsBefore.Copy();
                    stn.ActiveTask.ActivePathProcedure.Instructions.Add(rInsLast, rInsBefore);
                    PathProcCopied = true;
                }
                else
                {
                    rInsBefore = null;
                }
            }
            else
            {
                // Otherwise new instructions follow the selected item's instruction.
                rInsBefore = stn.ActiveTask.ActivePathProcedure.Instructions[UIManager.PathView.ActivePathItem.InstructionIndex];
            }

            // LastIndex is passed by reference and advanced for each instruction created, so the
            // final refresh selects the last one.
            int LastIndex = UIManager.PathView.ActiveView.ActiveIndex;

            RobotConfiguration ConfigSetting = UIManager.PathView.ActiveView.GetConfigSetting(LastIndex);

            // rInsCreated is the last instruction CreateWeld produced; after-actions chain from
            // it.
            RsInstruction rInsCreated = CreateWeld(stn.ActiveTask, rInsBefore, ref LastIndex, ConfigSetting);

            // Each after-action that resolves to an instruction gets Tool and Wobj set to the
            // active names and is inserted after the previous one, so they keep their template
            // order behind the weld.
            InstTemplates.PpActionInstructions AL = ActiveProcess.ArcProcessProperties.ActionInstructionsAfter;
            for (int i = 0; i < AL.Count; i++)
            {
                LgActionInstruction LgAcIns = new LgActionInstruction(stn.ActiveTask, AL[i]);
                if (LgAcIns.ActionInstruction != null)
                {
                    LgAcIns.SetArgumentValueByArgName("Tool", stn.ActiveTask.ActiveTool.Name);
                    LgAcIns.SetArgumentValueByArgName("Wobj", stn.ActiveTask.ActiveWorkObject.Name);

                    // When a SeamName argument exists but is not enabled, SetSeamName is called
                    // with this panel's seam name.
                    RsInstructionArgument Rsa = LgAcIns.GetInstructionArgumentByArgName("SeamName");
                    if (Rsa != null)
                    {
                        if (!Rsa.Enabled)
                        {
                            LgAcIns.SetSeamName(SeamName);
                        }
                    }
                    task.ActivePathProcedure.Instructions.Add(LgAcIns.ActionInstruction, rInsCreated);
                    rInsCreated = LgAcIns.ActionInstruction;
                    LastIndex++;
                } 
            }

			// Removes the instruction at index 0 that the ItemType 4 branch added.
			if(PathProcCopied)
			{
				RsInstruction rt1 =  stn.ActiveTask.ActivePathProcedure.Instructions[0];
				stn.ActiveTask.ActivePathProcedure.Instructions.Remove(rt1);
			}
            UIManager.PathView.ActiveView.RefreshItemList(LastIndex, false);
        }

        /// <summary>
        /// Chains weld instructions for the active template: each call receives the previous
        /// instruction and returns the new one. Approach offset and seam name go only to the first
        /// call and depart offset only to the last; middle calls get zero vectors and an empty
        /// name. The codes 32, 64 and 128 match the Start, Via and End templates used in
        /// CalculatePointForMultipleCircleSegments.
        /// </summary>
        private RsInstruction CreateWeld(RsTask Task, RsInstruction InstBefore, ref int LastIndex, RobotConfiguration ConfigSetting)
        {
            // Reading ActiveProcess may store the UI values into the fallback parameters, see its
            // getter.
            InstTemplates.Process process = ActiveProcess;
            RsInstruction rIns = null;
            switch (_GeometryTemplateIndex)
            {
                // Straight weld: two instructions from the two frames saved for case 0.
                case 0:
                    rIns = LgPathHelper.CreateWeldInstruction(32, process, InstBefore, GeometryPositions[0].Frame, Offset, AngleXYS,
                        GeometryPositions[0].MotionType, GeometryPositions[0].IsCircTarget, true,
                        ref LastIndex, SeamName, ApproachOffset,
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(128, process, rIns, GeometryPositions[1].Frame, Offset, AngleXYS,
                        GeometryPositions[1].MotionType, GeometryPositions[1].IsCircTarget, true,
                        ref LastIndex, String.Empty, DepartOffset,
                        ConfigSetting);
                    break;
                // Corner weld: five instructions from three frames. FrameBefore and FrameAfter
                // with -0.01 and 0.01 add a via target on each side of the corner, and all three
                // middle targets reuse frame 1's motion type and circ flag.
                case 1:
                    rIns = LgPathHelper.CreateWeldInstruction(32, process, InstBefore, GeometryPositions[0].Frame, Offset, AngleXYS,
                        GeometryPositions[0].MotionType, GeometryPositions[0].IsCircTarget, true,
                        ref LastIndex, SeamName, ApproachOffset,
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions.FrameBefore(1, -0.01), Offset, AngleXYS,
                        GeometryPositions[1].MotionType, GeometryPositions[1].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions[1].Frame, Offset, AngleXYS,
                        GeometryPositions[1].MotionType, GeometryPositions[1].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions.FrameAfter(1, 0.01), Offset, AngleXYS,
                        GeometryPositions[1].MotionType, GeometryPositions[1].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);

                    rIns = LgPathHelper.CreateWeldInstruction(128, process, rIns, GeometryPositions[2].Frame, Offset, AngleXYS,
                        GeometryPositions[2].MotionType, GeometryPositions[2].IsCircTarget, true,
                        ref LastIndex, String.Empty, DepartOffset,
                        ConfigSetting);
       
                    break;
                // Line–circle–line: one instruction per saved frame, five in all.
                case 2:
                    rIns = LgPathHelper.CreateWeldInstruction(32, process, InstBefore, GeometryPositions[0].Frame, Offset, AngleXYS,
                        GeometryPositions[0].MotionType, GeometryPositions[0].IsCircTarget, true,
                        ref LastIndex, SeamName, ApproachOffset,
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions[1].Frame, Offset, AngleXYS,
                        GeometryPositions[1].MotionType, GeometryPositions[1].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions[2].Frame, Offset, AngleXYS,
                        GeometryPositions[2].MotionType, GeometryPositions[2].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions[3].Frame, Offset, AngleXYS,
                        GeometryPositions[3].MotionType, GeometryPositions[3].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(128, process, rIns, GeometryPositions[4].Frame, Offset, AngleXYS,
                        GeometryPositions[4].MotionType, GeometryPositions[4].IsCircTarget, true,
                        ref LastIndex, String.Empty, DepartOffset,
                        ConfigSetting);
                    break;
                // Single arc: three instructions from the three frames.
                case 3:
                    rIns = LgPathHelper.CreateWeldInstruction(32, process, InstBefore, GeometryPositions[0].Frame, Offset, AngleXYS,
                        GeometryPositions[0].MotionType, GeometryPositions[0].IsCircTarget, true,
                        ref LastIndex, SeamName, ApproachOffset,
                        ConfigSetting);
                    rIns = LgPathHelper.CreateWeldInstruction(64, process, rIns, GeometryPositions[1].Frame, Offset, AngleXYS,
                        GeometryPositions[1].MotionType, GeometryPositions[1].IsCircTarget, true, ref LastIndex, String.Empty, new Vector3(0, 0, 0),
                        ConfigSetting);

                    rIns = LgPathHelper.CreateWeldInstruction(128, process, rIns, GeometryPositions[2].Frame, Offset, AngleXYS,
                        GeometryPositions[2].MotionType, GeometryPositions[2].IsCircTarget, true,
                        ref LastIndex, String.Empty, DepartOffset,
                        ConfigSetting);
                    break;
                // Multi-segment circle: the instructions come from the description built during
                // the save, using the active tool and work object names; an empty description
                // leaves rIns null.
                case 4:
                    PpProcedureDescription Ppd = ProcedureDescription;
                    if (Ppd.InstructionList.Count > 0)
                    {

                        RsTask rsTask = ((Station)Project.ActiveProject).ActiveTask;
					    LgPath LgP    = new LgPath(rsTask.ActivePathProcedure);
					    // A Matrix4 built from two zero vectors is passed as the transform
					    // argument of AddInstructionsFromPathFile.
					    Matrix4 Mtrx  = new Matrix4(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
                        rIns = LgP.AddInstructionsFromPathFile(Ppd, rsTask.ActiveTool.Name, rsTask.ActiveWorkObject.Name, Mtrx, (PpAllRapidNames)null, InstBefore, ref LastIndex, true, 
                        ConfigSetting, true, false);
                    }
                    break;
                // Any other index creates from edges only when it is the edge template; otherwise
                // nothing is created and null is returned.
                default:
                    if (CreateWeldFromEdgeSelected)
                    {
                        rIns = CreatePath(InstBefore, ref LastIndex, SeamName, process, ApproachOffset, DepartOffset, Offset, AngleXYS,
                        ConfigSetting);
                    }
                    else
                    {
                        rIns = null;
                    }
                    break;
            }
            return rIns;
        }
        #endregion ApplyChanges

        #region Process methods
       /// <summary>
       /// Fills the process combo from the browser node's children, each child's Tag holding a
       /// NodeProcess. It reselects the stored active index, falling back to 0 when that index is
       /// past the end, and loads that process's parameters into the UI. Without a node or
       /// children, the combo stays empty.
       /// </summary>
       private void LoadProcessTemplates(ItemListView View)
        {
            PathViews.PpBrowser BCtrl           = (PathViews.PpBrowser)(MainClass.m_BrowserToolWindow).Control;
            _ProcessesNode                = BCtrl.GetTemplateNode(View.ControllerIndex, View.TaskIndex, TreeViewNodeData.eNodeType.ProcessTemplates);
            m_ActiveProcess.Items.Clear();

            if (_ProcessesNode != null)
            {
                if (_ProcessesNode.Nodes.Count > 0)
                {
                    for (int i = 0; i < _ProcessesNode.Nodes.Count; i++)
                    {
                        NodeProcess Pr = (NodeProcess)_ProcessesNode.Nodes[i].Tag;
                        m_ActiveProcess.Items.Add(Pr.Process);
                    }
                    NodeProcesses NPs = (ProcessPac.TreeViewNodeData.NodeProcesses)_ProcessesNode.Tag;
                     
                    // A stored index of 3 with only 2 templates falls back to index 0.
                    if (NPs.ActiveProcessIndex < m_ActiveProcess.Items.Count)
                    {
                        m_ActiveProcess.SelectedIndex = NPs.ActiveProcessIndex; 
                    }
                    else
                    {
                        m_ActiveProcess.SelectedIndex = 0; 
                    }
                    // Setting SelectedIndex raised the change handler, which is idle while
                    // _ControlActivated is false, so the tooltip and parameters are applied here
                    // instead.
                    InstTemplates.Process p = (InstTemplates.Process)m_ActiveProcess.SelectedItem;
                    m_ToolTip.SetToolTip(m_ActiveProcess, p.ToolTipText);

                    // Disabled template parameters show the fallback values instead, which hold
                    // whatever was last stored from the UI.
                    if (p.ArcProcessProperties.ProcessParameters.Enabled)
                    {
                        pvUpdateAppDepOffsetAngle(p.ArcProcessProperties.ProcessParameters);
                    }
                    else
                    {
                        pvUpdateAppDepOffsetAngle(_DefaultProcessParameters);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the approach and depart flags and offsets, the TCP offset and the torch angles
        /// from the UI into the given parameters, converting display units to SI. The offset y is
        /// stored as typed, without _TargetRotSign.
        /// </summary>
        private void pvStoreAppDepOffsetAngle(InstTemplates.ArcProcessParameters ProcessParameters)
        {
            InstTemplates.ArcApproachOffset AO = ProcessParameters.ApproachOffset;
            AO.Enabled = m_AddApproach.Checked;
            AO.Offset.x =  ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[0].Value);
            AO.Offset.y =  ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[1].Value);
            AO.Offset.z =  ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[2].Value);

            InstTemplates.ArcDepartOffset DO = ProcessParameters.DepartOffset;
            DO.Enabled = m_AddDepart.Checked;
            DO.Offset.x = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[0].Value);
            DO.Offset.y = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[1].Value);
            DO.Offset.z = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[2].Value);

            InstTemplates.ArcRobotConfiguration RC = ProcessParameters.RobotConfiguration;
            RC.TcpPosition.Value.x = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[0].Value);
            RC.TcpPosition.Value.y = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[1].Value);
            RC.TcpPosition.Value.z = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[2].Value);

            RC.TorchAngle.Value.x = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[0].Value);
            RC.TorchAngle.Value.y = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[1].Value);
            RC.TorchAngle.Value.z = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[2].Value);

        }
        /// <summary>
        /// Loads approach, depart, offset and angle values from the given parameters into the UI,
        /// converting SI to display units. Each offset row is enabled to match its check box.
        /// </summary>
        private void pvUpdateAppDepOffsetAngle(InstTemplates.ArcProcessParameters ProcessParameters)
        {
            InstTemplates.ArcApproachOffset AO = ProcessParameters.ApproachOffset;
            m_AddApproach.Checked       = AO.Enabled;
            m_ApproachDist[0].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(AO.Offset.x);
            m_ApproachDist[1].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(AO.Offset.y);
            m_ApproachDist[2].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(AO.Offset.z);
            // Enabling is set here as well because the check-box handlers may be idle while
            // _ControlActivated is false.
            m_ApproachDist.Enabled      = m_AddApproach.Checked;

            InstTemplates.ArcDepartOffset DO = ProcessParameters.DepartOffset;
            m_AddDepart.Checked = DO.Enabled;
            m_DepartDist[0].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(DO.Offset.x);
            m_DepartDist[1].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(DO.Offset.y);
            m_DepartDist[2].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(DO.Offset.z);
            m_DepartDist.Enabled = m_AddDepart.Checked;

            InstTemplates.ArcRobotConfiguration RC = ProcessParameters.RobotConfiguration;
            // With the electrode position enabled, the TCP offset is computed by LgTargetMath from
            // the torch angles, the electrode offset and extension, and the tool's nominal
            // stick-out. Otherwise the stored TCP position is shown.
            if (RC.ElectrodePosition.Enable)
            {
                LgTargetMath LgTm = new LgTargetMath();
                LgTm.SetTargetLocationInRefFrame(new Vector3(0, 0, 0), RC.TorchAngle.Value.x, RC.TorchAngle.Value.y, RC.TorchAngle.Value.z);
                LgTm.SetOffsetFromStickOut(new Vector3(0, RC.ElectrodePosition.Offset, RC.ElectrodePosition.Extension), _NominalStickout);

                m_Offset[0].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LgTm.Offset.x);
                // The computed y is shown negated, while the stored TcpPosition y in the else
                // branch is shown as is.
                m_Offset[1].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(-LgTm.Offset.y);
                m_Offset[2].Value     = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LgTm.Offset.z);
            }
            else
            {
                m_Offset[0].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(RC.TcpPosition.Value.x);
                m_Offset[1].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(RC.TcpPosition.Value.y);
                m_Offset[2].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(RC.TcpPosition.Value.z);
            }

            m_Angle[0].Value     = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(RC.TorchAngle.Value.x);
            m_Angle[1].Value     = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(RC.TorchAngle.Value.y);
            m_Angle[2].Value     = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(RC.TorchAngle.Value.z);



        }
        #endregion Process methods

        #region geometry methods
        /// <summary>
        /// Fills the weld-template combo from the browser node's child texts. The last entry is
        /// taken as the edge template, and the current template is reselected and activated. The
        /// combo handler is idle here, so activation is called directly.
        /// </summary>
        private void pvLoadGeometryTemplates(ItemListView View)
        {
            PathViews.PpBrowser BCtrl           = (PathViews.PpBrowser)(MainClass.m_BrowserToolWindow).Control;
            _GemoetryNodes                = BCtrl.GetTemplateNode(View.ControllerIndex, View.TaskIndex, TreeViewNodeData.eNodeType.GeometryTemplates);
            m_ActiveGeometryTmpl.Items.Clear();

            if (_GemoetryNodes != null)
            {
                if (_GemoetryNodes.Nodes.Count > 0)
                {
                    for (int i = 0; i < _GemoetryNodes.Nodes.Count; i++)
                    {
                        m_ActiveGeometryTmpl.Items.Add(_GemoetryNodes.Nodes[i].Text);
                    }
                    // Example: six templates give indices 0 to 5, so 5 is the edge template.
                    _IndexPathFromEdgesTemplate = m_ActiveGeometryTmpl.Items.Count - 1;

                    m_ActiveGeometryTmpl.SelectedIndex = (int)_GeometryTemplateIndex;
                    pvActivateGeometryTemplate(_GeometryTemplateIndex);
                }
            }
        }

        /// <summary>
        /// Rows are weld templates 0 to 4 and columns are PosInput indices. Template 0 uses columns
        /// 0 to 2, templates 1 and 3 use 0 to 3, and templates 2 and 4 use 0 to 4. Column 2 is the
        /// base plate with its normal in every row.
        /// </summary>
        private void pvInitializePosInputData()
        {
            posInputData = new PosInputData[5, 5];
            posInputData[0, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty,  16, 1, false, true);
            posInputData[0, 1] = new PosInputData(UIHelper.TextWeldEnd,   string.Empty,  16, 1, false, true);
            posInputData[0, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, 0, true, true, true);

            posInputData[1, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty,  16, 1, false, true);
            posInputData[1, 1] = new PosInputData(UIHelper.TextCorner,    string.Empty,  16, 1, false, true);
            posInputData[1, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, 0, true, true, true);
            posInputData[1, 3] = new PosInputData(UIHelper.TextWeldEnd,   string.Empty,  16, 1, false, true);
            
            posInputData[2, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty,  16, 1, false, true);
            posInputData[2, 1] = new PosInputData(UIHelper.TextStartCircle,   string.Empty,  16, 1, false, true);
            posInputData[2, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, 0, true, true, true);
            posInputData[2, 3] = new PosInputData(UIHelper.TextEndCircle,   string.Empty,  16, 1, false, true);
            posInputData[2, 4] = new PosInputData(UIHelper.TextWeldEnd,   string.Empty,  16, 1, false, true);

            posInputData[3, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty,  16, 5, false, true);
            posInputData[3, 1] = new PosInputData(UIHelper.TextCircPoint,    string.Empty,  16, 5, false, true);
            posInputData[3, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, 0, true, true, true);
            posInputData[3, 3] = new PosInputData(UIHelper.TextEndCircle,   string.Empty,  16, 5, false, true);

            posInputData[4, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty,  16, 5, false, true);
            posInputData[4, 1] = new PosInputData(UIHelper.TextCircPoint,    string.Empty,  16, 5, false, true);
            posInputData[4, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, 0, true, true, true);
            posInputData[4, 3] = new PosInputData(UIHelper.TextEndCircle,  string.Empty,  16, 5, false, true);
            posInputData[4, 4] = new PosInputData(UIHelper.TextWeldEnd,   string.Empty,  16, 5, false, true);

        }
        /// <summary>
        /// Reinitialises all PosInputs with refCoordSys. It then either switches to the edge
        /// picker, or shows and stacks the inputs the template uses, shows the angle row only for
        /// template 4, arms input 0 and disables OK until picks are complete.
        /// </summary>
        private void pvActivateGeometryTemplate(int GeometryTemplateIndex)

        {
            // Sphere radius from the application settings, passed to each activated input.
            double TargetRadius =  AppSettings.Global.TemporaryObjectSizes.SphereRadius;

            for (int i = 0; i < posInputs.Length; i++)
            {
                // Every input is reinitialised, so only the ones the switch activates below count
                // as active.
                posInputs[i].InitControl(i, 2, refCoordSys);
            }
            int tstY = 0;
            // The edge template returns early and skips the PosInput layout, the arrow and the
            // auto-advance setup.
            if (GeometryTemplateIndex == _IndexPathFromEdgesTemplate)
            {
                ActivateUcPathAlongEdges();   
                tstY = m_ucPathAlongEdges.Bottom + 4;
                return;
            }
            
            ActivateUcPathFromPosInputs();
            int top      = 0;  
            switch (GeometryTemplateIndex)
            {
                case 0:
                    posInputs[0].ActivateControl(posInputData[0, 0], TargetRadius);
                    posInputs[1].ActivateControl(posInputData[0, 1], TargetRadius);
                    posInputs[2].ActivateControl(posInputData[0, 2], TargetRadius);
                    break;
                case 1:
                    posInputs[0].ActivateControl(posInputData[1, 0], TargetRadius);
                    posInputs[1].ActivateControl(posInputData[1, 1], TargetRadius);
                    posInputs[2].ActivateControl(posInputData[1, 2], TargetRadius);
                    posInputs[3].ActivateControl(posInputData[1, 3], TargetRadius);
                    break;
                case 2:
                    posInputs[0].ActivateControl(posInputData[2, 0], TargetRadius);
                    posInputs[1].ActivateControl(posInputData[2, 1], TargetRadius);
                    posInputs[2].ActivateControl(posInputData[2, 2], TargetRadius);
                    posInputs[3].ActivateControl(posInputData[2, 3], TargetRadius);
                    posInputs[4].ActivateControl(posInputData[2, 4], TargetRadius);
                    break;
                case 3:
                    posInputs[0].ActivateControl(posInputData[3, 0], TargetRadius);
                    posInputs[1].ActivateControl(posInputData[3, 1], TargetRadius);
                    posInputs[2].ActivateControl(posInputData[3, 2], TargetRadius);
                    posInputs[3].ActivateControl(posInputData[3, 3], TargetRadius);
                    break;
                case 4:
                    posInputs[0].ActivateControl(posInputData[4, 0], TargetRadius);
                    posInputs[1].ActivateControl(posInputData[4, 1], TargetRadius);
                    posInputs[2].ActivateControl(posInputData[4, 2], TargetRadius);
                    posInputs[3].ActivateControl(posInputData[4, 3], TargetRadius);
                    posInputs[4].ActivateControl(posInputData[4, 4], TargetRadius);
                    break;
            }
            // Active inputs are stacked 2 px apart starting 4 px under the reference combo;
            // inactive ones are hidden and keep their position.
            top = m_RefCoordSystem.Bottom + 4;
            for (int i = 0; i < posInputs.Length; i++)
            {
                if (posInputs[i].IsActive)
                {
                    posInputs[i].Visible = true;
                    posInputs[i].Top = top;
                    top = posInputs[i].Bottom + 2;
                }
                else
                {
                    posInputs[i].Visible = false;
                }
            }


            // Template 4 places the label, the angle combo and the unit label under the last
            // active input.
            if (GeometryTemplateIndex == 4)
            {
                m_lbMaxSegmentAngle.Location = new System.Drawing.Point(m_RefCoordSystem.Location.X, top);
                top = m_lbMaxSegmentAngle.Bottom + 2;
                m_MaxSegmentAngle.Location = new System.Drawing.Point(m_RefCoordSystem.Location.X, top);
                m_lbDeg.Location = new Point(m_MaxSegmentAngle.Right + 4, top);
                top = m_MaxSegmentAngle.Bottom + 2;

                m_lbMaxSegmentAngle.Visible = true;
                m_MaxSegmentAngle.Visible = true;
                m_lbDeg.Visible = true;
            }
            else
            {
                m_lbMaxSegmentAngle.Visible = false;
                m_MaxSegmentAngle.Visible = false;
                m_lbDeg.Visible = false;
            }
            // Picking restarts at input 0 with auto-advance on.
            m_ActivePosInput = posInputs[0];
            m_ActivePosInput.ShowArrow = true;
            m_OK.Enabled = false;
            _AutoIncrementEnabled = true;
                   
        }
        /// <summary>
        /// Hides the reference row, nail, Auto OK, angle row and PosInputs, resets the inputs,
        /// stops graphic picking and enables the edge picker with its completion flag cleared.
        /// </summary>
        private void ActivateUcPathAlongEdges()
        {
            m_RefCoordSystem.Visible = false;
            m_lbRefCoordSystem.Visible = false;
            m_Nailed.Visible = false;
            m_AutoOk.Visible = false;
            m_lbMaxSegmentAngle.Visible = false;

            m_MaxSegmentAngle.Visible = false;
            m_lbDeg.Visible = false;

            for (int i = 0; i < posInputs.Length; i++)
            {
                posInputs[i].ResetControl();
                posInputs[i].Visible = false;
            }

            DisableGraphicPick();
            m_OK.Enabled = false;
            m_ucPathAlongEdges.Visible = true;
            m_ucPathAlongEdges.EnableControl = true;
            // Cleared so pvAllDataEntered reports incomplete until the edge picker sets it again.
            m_ucPathAlongEdges._pickDataAllEntered = false;
        }
        /// <summary>
        /// Reverses the visibility changes of ActivateUcPathAlongEdges and turns graphic picking
        /// back on. It does not reset the edge picker's points.
        /// </summary>
        private void ActivateUcPathFromPosInputs()
        {
            m_RefCoordSystem.Visible = true;
            m_lbRefCoordSystem.Visible = true;
            m_Nailed.Visible = true;
            m_AutoOk.Visible = true;

            EnableGraphicPick();
            m_ucPathAlongEdges.Visible = false;
            m_ucPathAlongEdges.EnableControl = false;                    
        }
        /// <summary>
        /// Moves the arrow to the next index only if that input exists and is active; at the last
        /// active input the arrow stays put.
        /// </summary>
        private void SelectNexPosInputControl()
        {
            int i = m_ActivePosInput.Index;
            if (i + 1 < posInputs.Length)
            {
                if (posInputs[i + 1].IsActive)
                {
                    m_ActivePosInput.ShowArrow = false;
                    m_ActivePosInput = posInputs[i + 1];
                    m_ActivePosInput.ShowArrow = true;
                }
            }
        }

        /// <summary>
        /// A failed save, which can only happen for template 4, keeps the panel open and logs the
        /// error instead of reporting OK.
        /// </summary>
        protected override void SendOKPressed()
        {
            if (pvSaveGeometryPositions())
            {
                base.SendOKPressed();
            }
        }
        /// <summary>
        /// Valid when the angle between the two normalised line directions is above 0 and below
        /// 135°. Example: an L-shaped corner at 90° passes, a straight continuation at 0° fails,
        /// and a near reversal at 150° fails. An exception counts as invalid, and invalid input is
        /// logged.
        /// </summary>
        private bool IsValidTwoLinearVectors(Vector3 v1Start, Vector3 v1End, Vector3 v2Start, Vector3 v2End)
        {
            bool isValid = false;
            try
            {
                //Check angle < 135 deg
                Vector3 v1 = v1End.Subtract(v1Start);
                v1.Normalize();
                Vector3 v2 = v2End.Subtract(v2Start);
                v2.Normalize();
                double angle = v1.Angle(v2);
                // 0.75 × π is 135°; the bounds are exclusive.
                if ((angle > 0) && (angle < Math.PI * 0.75))
                {
                    isValid = true;
                }
            }
            catch { }
            if (!isValid)
            {
                Helper.OutputLog(LogMessageSeverity.Error, ControlHeaderText + " " +
                    ProcessPac.Properties.Resources.MSG_InvalidInput, 
                    ProcessPac.Properties.Resources.MSG_InvalidAngleBetweenWelds);
            }
            return isValid;
        }
        /// <summary>
        /// Fits a circle through start, middle and end and checks the middle lies on the shorter
        /// arc between them. Example: points at 0°, 90° and 180° give angles 90°, 90° and 180°,
        /// which pass. Points at 0°, 120° and 240° sum to 240°, which fails.
        /// </summary>
        private bool IsValidCircleSegment(Vector3 p1, Vector3 p2, Vector3 p3)    //Start, Middle, End
        {
            bool isValid = false;
            try
            {
                Vector3 CenterOfCircle = new Vector3();
                Vector3 uz = new Vector3();
                double radius = 0;
                // If no circle can be fitted, isValid stays false and the error is logged.
                if (MathFunctions.ThreePointCircle(p1, p2, p3, out radius, out CenterOfCircle, out uz))
                {
                    Vector3 v1 = p1.Subtract(CenterOfCircle);
                    v1.Normalize();
                    Vector3 v2 = p2.Subtract(CenterOfCircle);
                    v2.Normalize();
                    Vector3 v3 = p3.Subtract(CenterOfCircle);
                    v3.Normalize();
                    double angle12 = v1.Angle(v2);
                    double angle23 = v2.Angle(v3);
                    double angle13 = v1.Angle(v3);
                    if ((angle12 + angle23 <= Math.PI) && (angle13 > angle12) && (angle13 > angle23))
                    {
                        isValid = true;
                    }
                }
            }
            catch {}
            if (!isValid)
            {
                Helper.OutputLog(LogMessageSeverity.Error, ControlHeaderText + " " +  
                    ProcessPac.Properties.Resources.MSG_InvalidCircleSegment, 
                    ProcessPac.Properties.Resources.MSG_CirularAngleLessThan180Deg);
            }
            return isValid;
        }
        /// <summary>
        /// Splits the circle through points 0, 1 and 3 into equal segments no larger than the
        /// chosen angle, running from point 0 to point 4 projected onto the circle. It fills
        /// _ProcDescription with a start target and one circ-plus-end pair per segment, then
        /// applies offset, angle, approach and depart. Exceptions are logged and give false.
        /// </summary>
        private bool CalculatePointForMultipleCircleSegments()
        {
            bool saveOK     = false;

            try
            {
                // Degrees to radians; "90" gives π/2.
                double maxAngle = System.Convert.ToDouble(m_MaxSegmentAngle.Text) / 180 * Math.PI;
                ABB.Robotics.Math.Vector3 CenterOfCircle = new Vector3();
                ABB.Robotics.Math.Vector3 uz = new Vector3();
                double radius = 0;
                // Circle frame: origin at the centre, x toward point 0, y = uz × x (the tangent at
                // the start), z along uz.
                if (MathFunctions.ThreePointCircle(posInputs[0].Position, posInputs[1].Position, posInputs[3].Position, out radius, out CenterOfCircle, out uz))
                {
                    Vector3 v0c = posInputs[0].Position.Subtract(CenterOfCircle);
                    v0c.Normalize();
                    Vector3 xv = uz.Cross(v0c);
                    xv.Normalize();
                    Matrix4 orgMatrix = new Matrix4(CenterOfCircle);
                    orgMatrix.x = new Vector4(v0c, 0);
                    orgMatrix.y = new Vector4(xv, 0);
                    orgMatrix.z = new Vector4(uz, 0);

                    // The direction to point 4 is flattened into the circle plane: the two cross
                    // products drop its uz component.
                    Vector3 v4c = posInputs[4].Position.Subtract(CenterOfCircle);
                    v4c.Normalize();
                    Vector3 xvc = uz.Cross(v4c);
                    xvc.Normalize();
                    Vector3 yvc = xvc.Cross(uz);
                    yvc.Normalize();

                    // Point 4 projected onto the circle. With the centre at the origin, uz along
                    // +Z and radius 0.1, point 4 at (0.2, 0, 0.05) becomes (0.1, 0, 0).
                    Vector3 CalcV4 = yvc.Multiply(radius) + CenterOfCircle;

                    // Tool frame at point 0: x is the start tangent, y = normal × x, z = x × y,
                    // which is the base-plate normal made perpendicular to the tangent.
                    Vector3 v2v = posInputs[2].FaceNormal;
                    v2v.Normalize();
                    Vector3 yv = v2v.Cross(xv);
                    yv.Normalize();
                    v2v = xv.Cross(yv);
                    v2v.Normalize();
                    Matrix4 toolMatrix = new Matrix4(posInputs[0].Position);
                    toolMatrix.x = new Vector4(xv, 0);
                    toolMatrix.y = new Vector4(yv, 0);
                    toolMatrix.z = new Vector4(v2v, 0);

                    Vector3 vv = posInputs[3].Position.Subtract(CenterOfCircle);
                    vv.Normalize();

                    // angleStartEnd is the arc from the start to the projected end; angleVac is
                    // the arc from the start to point 3.
                    double angleStartEnd = v0c.Angle(yvc);
                    double angleVac = v0c.Angle(vv);
                    double sumAngle = Math.PI * 2;
                    // Example with the end 60° from the start. If point 1 and the end lie on the
                    // same side of the frame's x axis and point 3 is 120° away, the sweep is 420°;
                    // if point 3 is only 40° away, it is 60°. With the end on the other side, the
                    // sweep is 300°.
                    if (EndPointOnCircleSide(orgMatrix, posInputs[1].Position, CalcV4))
                    {
                        if (angleStartEnd <= angleVac)
                        {
                            sumAngle += angleStartEnd;
                        }
                        else
                        {
                            sumAngle = angleStartEnd;
                        }
                    }
                    else
                    {
                        sumAngle -= angleStartEnd;
                    }

                    //Now calculate points
                    Matrix4 invMatrix    = orgMatrix.Inverse();
                    Matrix4 toolRotation = invMatrix.Multiply(toolMatrix);
                    Matrix4 ViaPointOnCircle = orgMatrix;

                    // The description is created before the targets are added, so
                    // HasProcDescription turns true here.
                    _ProcDescription = new PathImportExport.PpProcedureDescription();

                    InstTemplates.Process Pcs = ActiveProcess;

                    // The start instruction uses code 32 with the process's Start template and
                    // target type 1 at the start tool frame.
                    PathImportExport.PpInstructionDescription Pid = new PathImportExport.PpInstructionDescription(32, Pcs.Start.DefinitionName, Pcs.Start.TemplateName);
                    Pid.TargetData = new PathImportExport.PpTargetData(new PathImportExport.PpTargetDescription(new PathImportExport.ReferenceFrameData(toolMatrix)),
                        1, "", "");
                    _ProcDescription.InstructionList.Add(Pid);

                    Vector3 zVector = new Vector3(orgMatrix.z);
                    // Segment count is round(sweep / max + 0.5) away from zero. 420° at 90° gives
                    // 5.17, so 5 segments of 84°; 180° at 90° gives 2.5, so 3 segments of 60°.
                    int i, numSegments = (int)System.Math.Round(sumAngle / maxAngle + 0.5, 0, MidpointRounding.AwayFromZero);

                    double step = sumAngle / numSegments;
                    for (i = 1; i <= numSegments; i++)
                    {
                        // The last segment uses code 128 with the End template; the others use 64
                        // with the Via template.
                        if (i == numSegments)
                        {
                            Pid = new PathImportExport.PpInstructionDescription(128, Pcs.End.DefinitionName, Pcs.End.TemplateName);
                        }
                        else
                        {
                            Pid = new PathImportExport.PpInstructionDescription(64, Pcs.Via.DefinitionName, Pcs.Via.TemplateName);
                        }

                        // Each segment rotates the circle frame twice by half a step around the
                        // centre. The first half gives the circ point, the second gives the
                        // segment's end target.
                        ViaPointOnCircle.Rotate(orgMatrix.Translation, zVector, step / 2);
                        Matrix4 toolPos = ViaPointOnCircle.Multiply(toolRotation);

                        ViaPointOnCircle.Rotate(orgMatrix.Translation, zVector, step / 2);

                        Matrix4 toolPosLocal = ViaPointOnCircle.Multiply(toolRotation);

                        Pid.TargetData = new PathImportExport.PpTargetData(new PathImportExport.PpTargetDescription(new PathImportExport.ReferenceFrameData(toolPosLocal)),
                            2, "", "");

                        // The circ point lies mid-segment, for example 42° into an 84° segment.
                        Pid.TargetData.CircPoint = new PathImportExport.PpTargetDescription(new PathImportExport.ReferenceFrameData(toolPos));

                        _ProcDescription.InstructionList.Add(Pid);
                    }

                    //Apply Offset and rotation to the targets
                    _ProcDescription.ApplyOffsetAngleOnProcessSection(Offset, AngleXYS);


                    // The approach and depart points are added to the description only when their
                    // boxes are ticked.
                    if (AddApproach)
                    {
                        _ProcDescription.ApplyApproachPointSetings(Pcs, true, ApproachOffset);
                    }

                    if (AddDepart)
                    {
                        _ProcDescription.ApplyDepartPointSetings(Pcs, true, DepartOffset);
                    }
                    saveOK = true;
                }
            }
            catch(System.Exception ee) 
            {
                // On any exception saveOK stays false and the error is logged.
                Helper.OutputLog("CalculatePointForMultipleCircleSegments", ee);
            }
                        
            return saveOK;
        }
        /// <summary>
        /// True when both points have strictly negative, or both strictly positive, y in the given
        /// frame. A point exactly on the x axis gives false.
        /// </summary>
        private bool EndPointOnCircleSide(Matrix4 CenterofCircle, Vector3 CircPoint, Vector3 EndPoint)
        {
            Matrix4 inverseMatrix = CenterofCircle.Inverse();
            Vector3 circPointLocal = inverseMatrix.MultiplyPoint(CircPoint);
            Vector3 endPointLocal = inverseMatrix.MultiplyPoint(EndPoint);

            if ((circPointLocal.y < 0) && (endPointLocal.y < 0))
            {
                return true;
            }
            else if ((circPointLocal.y > 0) && (endPointLocal.y > 0))
            {
                return true;
            }
            return false;
        }
        #endregion geometry methods
        private void m_lbActiveProcess_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Active only after loading; it stores the new template index and rebuilds the input
        /// layout for it inside a layout suspension.
        /// </summary>
        private void m_ActiveGeometryTmpl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			if (_ControlActivated)
			{
				this.SuspendLayout();
				_GeometryTemplateIndex = m_ActiveGeometryTmpl.SelectedIndex;
				pvActivateGeometryTemplate(_GeometryTemplateIndex);
				this.ResumeLayout();
			}
        }

		/// <summary>
		/// Circle procedure for template 4. CalculatePointForMultipleCircleSegments sets it;
		/// UpdateDataToUI and DeactivateControl clear it.
		/// </summary>
		private ProcessPac.PathImportExport.PpProcedureDescription _ProcDescription;

        /// <summary>
        /// Applies a graphic pick to the armed input. Inputs that expect a face take only Face
        /// picks and use the face-aligned frame at the picked point; other inputs take any object
        /// and use just the picked position. After each accepted pick, OK is re-evaluated and the
        /// control either auto-applies, advances to the next input or stays on the current one.
        /// </summary>
        protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
		{
			try
			{
				if ((m_ActivePosInput != null) && (e.PickedObject != null))
				{
					// An armed face input ignores picks on non-faces, because the else branch
					// below also requires a non-face input.
					if (((e.PickedObject as Face) != null) && m_ActivePosInput.SelectFace)
					{
						// The input's current setup is saved into the template table before its
						// frame changes.
						posInputData[_GeometryTemplateIndex, m_ActivePosInput.Index] = m_ActivePosInput.GetActivePosInputData();

						LgPpFace Lpf = new LgPpFace((Face)(e.PickedObject));
						// The frame is set only when the normal at the picked position can be
						// computed; otherwise the pick is ignored.
						if (Lpf.UpdateNormalVector(e.PickedPosition))
						{
                            m_ActivePosInput.Matrix = Lpf.AlignedMatrix;
							if (pvAllDataEntered())
							{
								m_OK.Enabled = true;
								m_ActivePosInput.ShowArrow = true;

								// With Auto OK, ApplyChanges builds the weld and SendOKPressed
								// saves the geometry again before reporting OK.
								if (m_AutoOk.Checked)
								{
									this.ApplyChanges();
									this.SendOKPressed();
								}
							}
							else
							{
								m_OK.Enabled = false;
                                // Incomplete data: the next input is armed while auto-advance is
                                // on, otherwise the arrow stays on this one.
                                if (_AutoIncrementEnabled)
                                {
                                    SelectNexPosInputControl();
                                }
                                else
                                {
								    m_ActivePosInput.ShowArrow = true;
                                }
							}
						}
					}
					else
					{
                        // A point input takes the pick position as a translation-only frame.
                        if (!m_ActivePosInput.SelectFace)
						{
							posInputData[_GeometryTemplateIndex, m_ActivePosInput.Index] = m_ActivePosInput.GetActivePosInputData();
                            // The frame is built from the picked position alone, without face
                            // orientation.
                            m_ActivePosInput.Matrix = new Matrix4(e.PickedPosition);
							if (pvAllDataEntered())
							{
								m_OK.Enabled = true;
								m_ActivePosInput.ShowArrow = true;

								if (m_AutoOk.Checked)
								{
									this.ApplyChanges();
									this.SendOKPressed();
								}
							}
							else
							{
								m_OK.Enabled = false;
                                if (_AutoIncrementEnabled)
                                {
                                    SelectNexPosInputControl();
                                }
                                else
                                {
								    m_ActivePosInput.ShowArrow = true;
                                }
							}
						}
					}
				}
            }               
			catch
			{
				// Exceptions from pick handling are logged at debug level and swallowed.
				Helper.OutputLogDebug("GraphicPicker_GraphicPick: catch");
			}
        }
        /// <summary>
        /// For the edge template it returns the edge picker's flag. Otherwise every active input
        /// needs a valid pick at least 0.0001 from the others, and then a template check runs: the
        /// line angle for templates 1 and 2, the circle arc for templates 3 and 4. Failed checks
        /// log messages.
        /// </summary>
        private bool pvAllDataEntered()
        {
            if (_GeometryTemplateIndex == _IndexPathFromEdgesTemplate)
            {
                return m_ucPathAlongEdges._pickDataAllEntered;
            }
             
            // Inactive inputs are skipped inside pvPsInputsDataNotValid, so only the template's
            // inputs count.
            for (int i = 0; i < posInputs.Length; i++)
            {
                if (pvPsInputsDataNotValid(i)) 
                {
                    return false;
                }
            }
            if (_GeometryTemplateIndex == 1)
            {
                if (!IsValidTwoLinearVectors(posInputs[0].Position, posInputs[1].Position, posInputs[1].Position, posInputs[3].Position)) 
                {
                    return false;  
                }
            }
            else if (_GeometryTemplateIndex == 2)
            {
                if (!IsValidTwoLinearVectors(posInputs[0].Position, posInputs[1].Position, posInputs[3].Position, posInputs[4].Position)) 
                {
                    return false;  
                }
            }
            else if ((_GeometryTemplateIndex == 3) || ((_GeometryTemplateIndex == 4)))
            {
                // Templates 3 and 4 both need points 0, 1 and 3 to form an arc of at most 180°.
                if (!IsValidCircleSegment(posInputs[0].Position, posInputs[1].Position, posInputs[3].Position))
                {
                    return false;
                }
            }

            return true;

        }
        /// <summary>
        /// True when an active input has no valid pick, or lies within 0.0001 of another active
        /// input, which is logged. Inactive inputs give false.
        /// </summary>
        private bool pvPsInputsDataNotValid(int Index)
        {
            if (posInputs[Index].IsActive)
            {
                if (!posInputs[Index].PickPositionValid)
                {
                    return true;
                }
                else
                {
                    for (int i = 0; i < posInputs.Length; i++)
                    {
                        if ((Index != i) && posInputs[i].IsActive)
                        {
                            Vector3 vStartpoint = posInputs[Index].Position.Subtract(posInputs[i].Position);
                            // Example: points (0,0,0) and (0.00005,0,0) are 0.00005 apart, which
                            // is too close.
                            if (vStartpoint.Length() < 0.0001)
                            {
                                Helper.OutputLog(LogMessageSeverity.Error, ControlHeaderText + ": ", 
                                    ProcessPac.Properties.Resources.OUTPUT_TARGETS_TOO_CLOSE);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// After loading, it records the chosen frame and redraws the numbers of inputs that
        /// already hold a pick in the new reference.
        /// </summary>
        private void m_RefCoordSystem_SelectionChanged(object sender, System.EventArgs e)
        {
			if (_ControlActivated)
			{
				_SelectedRefCoordIndex = m_RefCoordSystem.SelectedIndex;
				for (int i = 0; i < posInputs.Length; i++)
				{
					if (posInputs[i].PickPositionValid)
					{
						posInputs[i].UpdateNumTextBoxArray();
					}
				}
			}
        }
        /// <summary>
        /// Builds a frame at Trans with x toward PosX, y = normal × x and z = x × y, then returns
        /// -1 when NormalPos has negative local y and +1 otherwise, including 0. Example: seam
        /// along +X with normal +Z gives y = +Y, so a base-plate point at (0.5, -0.2, 0) returns
        /// -1.
        /// </summary>
        private int CalcAngleSign(Vector3 Trans, Vector3 PosX, Vector3 NormalPos, Vector3 zv)
        {
            Vector3 xv = PosX - Trans;
            xv.Normalize();
            Vector3 yv = zv;
            yv.Normalize();
            // The variable zVector holds the frame's y axis, and yv, after reassignment, its z
            // axis.
            Vector3 zVector = yv.Cross(xv);

            yv = xv.Cross(zVector);

            Matrix4 matrixSystem = new Matrix4(Trans);
            matrixSystem.x = new Vector4(xv, 0);
            matrixSystem.y = new Vector4(zVector, 0);
            matrixSystem.z = new Vector4(yv, 0);
            Vector3 posLocal = matrixSystem.Inverse().MultiplyPoint(NormalPos);
            if (posLocal.y < 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Toggles the nail image that NailedToForm reads, then lets the base react.
        /// </summary>
        public override void m_Nailed_Click(object sender, System.EventArgs e)
        {
            if (m_Nailed.ImageIndex == 1)
            {
                m_Nailed.ImageIndex = 0;
            }
            else
            {
                m_Nailed.ImageIndex = 1;
            }
            base.m_Nailed_Click(sender, e);
        }

        /// <summary>
        /// After loading, it remembers the chosen index in the browser node, updates the tooltip,
        /// and loads the process's parameters, or the fallback ones, into the UI.
        /// </summary>
        private void m_ActiveProcess_SelectedIndexChanged(object sender, EventArgs e)
        {
            
			if (_ControlActivated)
			{
				// Storing the index in the node's Tag makes LoadProcessTemplates reselect this
				// process on the next activation.
				TreeViewNodeData.NodeProcesses NPs = (ProcessPac.TreeViewNodeData.NodeProcesses)_ProcessesNode.Tag;
				NPs.ActiveProcessIndex = this.m_ActiveProcess.SelectedIndex;
				InstTemplates.Process p = (InstTemplates.Process)m_ActiveProcess.SelectedItem;		
				m_ToolTip.SetToolTip(m_ActiveProcess, p.ToolTipText);

				if (p.ArcProcessProperties.ProcessParameters.Enabled)
				{
					pvUpdateAppDepOffsetAngle(p.ArcProcessProperties.ProcessParameters);
				}
				else
				{
					pvUpdateAppDepOffsetAngle(_DefaultProcessParameters);
				}
			}
        }

        /// <summary>
        /// Enables the approach boxes to match the check box; pvUpdateAppDepOffsetAngle does the
        /// same during loading.
        /// </summary>
        private void m_AddApproach_CheckedChanged(object sender, EventArgs e)
        {
            if (_ControlActivated)
            {
                m_ApproachDist.Enabled = m_AddApproach.Checked;
            }
        }

        private void m_AddDepart_CheckedChanged(object sender, EventArgs e)
        {
            if (_ControlActivated)
            {
                m_DepartDist.Enabled = m_AddDepart.Checked;
            }
        }

        /// <summary>
        /// Rebuilds the reference list so its work-object entry uses the newly chosen work object's
        /// frame, then reapplies the saved reference index.
        /// </summary>
        private void m_WObjData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ControlActivated)
            {
                // The guard is lowered so that reassigning RefCoordSys and SelectedIndex below
                // does not run m_RefCoordSystem_SelectionChanged; it is raised again at the end.
                _ControlActivated = false;
                RsWorkObject rwObj = SelectedWorkObject;
                if(rwObj != null)
                {
                    refCoordSys.Items.Clear();
                    worldRefCoordSys           = new WorldRefCoordSys("World");
                    ucsRefCoordSys             = new UcsRefCoordSys("UCS");
                    parentRefCoordSys          = new ParentRefCoordSys(rwObj.Name);
                    parentRefCoordSys.Transform = rwObj.ObjectFrame;
                    refCoordSys.Items.Add(worldRefCoordSys); 
                    refCoordSys.Items.Add(parentRefCoordSys);
                    refCoordSys.Items.Add(ucsRefCoordSys);   
                    m_RefCoordSystem.RefCoordSys = refCoordSys;
                    m_RefCoordSystem.SelectedIndex = (int) _SelectedRefCoordIndex;
                    // Only the work-object entry, index 1, is built from rwObj here, so shown
                    // values are refreshed only when that entry is selected.
                    if(_SelectedRefCoordIndex == 1)
                    {
                        for (int i = 0; i < posInputs.Length; i++)
                        {
                            if (posInputs[i].PickPositionValid)
                            {
                                posInputs[i].UpdateNumTextBoxArray();
                            }
                        }                        

                    }
                }
                _ControlActivated = true;
            }
        }

        /// <summary>
        /// Shows the selected process's tooltip text in a message box whose title includes the
        /// process name.
        /// </summary>
        private void m_ShowProcInfo_Click(object sender, EventArgs e)
        {
            InstTemplates.Process p = (InstTemplates.Process)m_ActiveProcess.SelectedItem;

            System.Windows.Forms.MessageBox.Show(p.ToolTipText, UIHelper.TextApplicationName + " Process: " + p.Name,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

}
}
