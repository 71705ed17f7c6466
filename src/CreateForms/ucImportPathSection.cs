/*
 * Imports a previously exported path section, described by a path file's XML description, into the
 * active path procedure after the path item selected in the path view. ActivateControl reads the
 * description to choose between a process-section import (seam name, application template and
 * target-setting controls shown) and a plain path import, fills the tool, work object, template
 * and import-reference lists, and preselects the reference type stored in the file. When the
 * reference is manual input, graphic picks fill the PosInput controls, and each complete set of
 * picks recomputes a reference frame. ApplyChanges applies process and offset settings, checks
 * tools, work objects and templates against the task, then ImportPathSections creates generic
 * data, setup or service procedures and the main instructions relative to the Reference matrix.
 * The _ControlActivated flag keeps the change handlers from reacting while lists are refilled
 * during activation.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.Math;
using ABB.Robotics.Controllers.RapidDomain;

using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.RobotConfigurationTools;
using ProcessPac.TreeViewNodeData;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using ProcessPac.ppSupport;
using ProcessPac.PathImportExport;
using ProcessPac.GenericData;
using ProcessPac.OtherForms;



namespace ProcessPac.CreateForms
{
  /// <summary>
  /// User control for importing a path section into the active path
  /// </summary>
  public class ucImportPathSection : UCBasePathViewOK
  {
    // Error Reporting
    // 2013-08-20    1.2.9.181    Initial version

    #region "Members"
    private ProcessPac.ppUserControls.PosInput[] posInputs = new PosInput[5];
    /// <summary>
    /// Holds Process objects, not strings, so SelectedProcess and the change handler cast
    /// SelectedItem back to Process.
    /// </summary>
    private ComboBox m_ActiveProcess;
    private Label m_lbActiveProcess;
    private ComboBox m_ImportReference;
    private Label m_lbImportReference;

    /// <summary>
    /// Created anew in UpdateReferenceInputChoices; their Text values become the first three
    /// import-reference entries, and Reference returns their global matrices for indices 0, 1 and
    /// 2.
    /// </summary>
    private WorldRefCoordSys inputWorldRefCoordSys;
    private LocalRefCoordSys inputRobotBase;
    private UcsRefCoordSys inputUcsRefCoordSys;
    /// <summary>
    /// Shared list of reference frames handed both to m_RefCoordSystem and to every PosInput
    /// through InitControl; it is rebuilt with World, the work object frame and UCS whenever the
    /// active or selected work object changes.
    /// </summary>
    private RefCoordSys refCoordSys;
    private WorldRefCoordSys worldRefCoordSys;
    private UcsRefCoordSys ucsRefCoordSys;
    private ParentRefCoordSys parentRefCoordSys;

    /// <summary>
    /// Index of the data-input reference frame the user last chose; it starts at 0 and is restored
    /// each time refCoordSys is rebuilt so the selection survives the rebuild.
    /// </summary>
    private Int32 _SelectedRefCoordIndex;
    /// <summary>
    /// Plus or minus one, set by CalcAngleSign whenever a manual-input frame is computed; Offset
    /// multiplies its y component by it and AngleXYS its x and z components, so it stays 1 unless
    /// manual picks were made.
    /// </summary>
    private Int32 _TargetRotSign = 1;
    /// <summary>
    /// Text of the fourth import-reference entry; index 3 of m_ImportReference is treated as manual
    /// input throughout the class.
    /// </summary>
    private string strManualInput = Properties.Resources.Combo_Reference_ManualInput;

    // e_FirstTargetType
    private enum e_FirstTargetType
    {
      /// <summary>
      /// Cast to int, the value selects the row of posInputData in the pick handler, so Linear must
      /// stay 0 and Circular 1 to match the rows built in pvInitializePosInputData.
      /// </summary>
      Linear,
      Circular
    }

    //
    private PosInputData[,] posInputData;
    /// <summary>
    /// The PosInput that the next graphic pick is written to; it is the one showing the arrow.
    /// </summary>
    private PosInput m_ActivePosInput;
    /// <summary>
    /// When true, a pick that still leaves data missing moves the arrow on to the next active
    /// PosInput; it is cleared when the user selects an input by hand after all data has been
    /// entered.
    /// </summary>
    private bool _AutoIncrementEnabled;
    private e_FirstTargetType m_activeManualInputType;
    /// <summary>
    /// Loaded once from an embedded resource; shown on the graphic control only while the
    /// data-input group is visible.
    /// </summary>
    private System.Windows.Forms.Cursor m_pickCursor;
    private GraphicControl m_GraphicControl;

    private RsTask _Task;
    public LgTargetMath targetMathData;
    /// <summary>
    /// Rebuilt from the picked positions on each call to getManualInputRefFrame; its first frame
    /// becomes the manual-input reference.
    /// </summary>
    public PositionData GeometryPositions = new PositionData();
    /// <summary>
    /// Set by ActivateControl and cleared by DeactivateControl; ApplyChanges,
    /// UpdateProcessTemplates and the reference helpers dereference it, so they assume the control
    /// is active.
    /// </summary>
    private PpPathFile _PathFile;

    private string strMechName = string.Empty;

    /// <summary>
    /// Offset and angle boxes hold values in the active display unit; Offset, AngleXYS and
    /// pvStoreAppDepOffsetAngle convert them to SI units when they are read.
    /// </summary>
    private NumericTextBoxArray m_Offset;
    private NumericTextBoxArray m_Angle;

    private Button m_OK;
    private Button m_Cancel;

    private NumericTextBoxArray m_ApproachDist;
    private NumericTextBoxArray m_DepartDist;
    /// <summary>
    /// Tree node that lists the process templates; its Tag carries the active process index that
    /// the template combo reads on activation and writes back on selection.
    /// </summary>
    private TreeNode _ProcessesNode;
    /// <summary>
    /// False while ActivateControl refills lists and selections, so the SelectedIndexChanged and
    /// CheckedChanged handlers that test it do nothing during that time.
    /// </summary>
    private bool _ControlActivated;

    private TextBox m_SeamName;
    private Label m_lbSeamName;
    private ToolTip m_ToolTip;
    /// <summary>
    /// Nominal stickout of the tool found in UpdateToolAndWorkObjectList; pvUpdateAppDepOffsetAngle
    /// needs it to turn an electrode position into a displayed offset, which is why tools are
    /// listed before templates on activation.
    /// </summary>
    private double _NominalStickout;

    private ComboBox m_ToolData;
    private ComboBox m_WObjData;
    private Label m_lbToolData;
    private Label m_lbWObjData;
    public PpRsData RsData;
    private Button m_ShowProcInfo;
    private TabControl m_ImportPathSectionTabs;
    private TabPage m_tabPage1;
    private TabPage m_tabPage2;
    /// <summary>
    /// Fallback parameters used whenever the selected template has its own process parameters
    /// disabled; the same instance keeps the last stored GUI values for the lifetime of the
    /// control.
    /// </summary>
    private ArcProcessParameters _DefaultProcessParameters;
    private GroupBox m_DataInput;
    private Label m_lbRefCoordSystem;
    private ReferenceComboBox m_RefCoordSystem;
    private CheckBox m_bUseTargetSetting;
    private GroupBox m_grTargetSetting;
    private CheckBox m_ModifyApproach;
    private CheckBox m_ModifyDepart;
    private TextBox m_Description;
    private Label m_lbDescription;
    private Label m_lbExportedWithReference;
    private Label m_ExportedWithReference;
    private const string strKeepOriginalSetting = "";
    /// <summary>
    /// True when the path file carries a process section description; decides which controls are
    /// shown, whether a blank tool and work object entry is offered, and which import overload is
    /// used.
    /// </summary>
    private bool _isImportPathAsTemplate;
    private CheckBox m_CreateNewProgramData;
    /// <summary>
    /// Frame computed by pvAllDataEntered from the current picks; Reference returns it for the
    /// manual-input entry, so it is only meaningful once all picks are valid.
    /// </summary>
    private Matrix4 _manualInputRefFrame;
    /// <summary>
    /// Owns the tooltip created in BuildControls, so disposing the container also disposes the
    /// tooltip.
    /// </summary>
    private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

    #endregion


    /// <summary>
    /// Designer controls must exist before BuildControls repositions them and adds the offset,
    /// angle and PosInput controls; the pick cursor is loaded last and is only shown later by
    /// EnableDataInput.
    /// </summary>
    public ucImportPathSection()
      : base()
    {
      base.UserControlType = eUserControlType.CreateInstruction;
      ControlHeaderText =
        Properties.Resources.PathView_Create + " " + Properties.Resources.PathView_Import_PathSection;
      _ControlActivated = false;
      InitializeComponent();

      _DefaultProcessParameters = new ArcProcessParameters();
      _DefaultProcessParameters.Enabled = true; //will force the offset and angle to be used from GUI if no ProcessParameter tag is available in template   

      // Recolours the tab pages whenever the application theme changes, using the same mapping as
      // the initial layout.
      UIEnvironment.VisualStyle.ThemeChanged += new EventHandler(VisualStyle_ThemeChanged);

      BuildControls();
      LoadPickCursor();

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Deactivates first so graphic picking is turned off and the PosInputs are reset before the
      // owned components go away; any exception raised while tearing down is caught and ignored.
      try
      {
        this.DeactivateControl();
        if (disposing && (components != null))
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }
      catch { }
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_ActiveProcess = new System.Windows.Forms.ComboBox();
      this.m_lbActiveProcess = new System.Windows.Forms.Label();
      this.m_ImportReference = new System.Windows.Forms.ComboBox();
      this.m_lbImportReference = new System.Windows.Forms.Label();
      this.m_OK = new System.Windows.Forms.Button();
      this.m_Cancel = new System.Windows.Forms.Button();
      this.m_SeamName = new System.Windows.Forms.TextBox();
      this.m_lbSeamName = new System.Windows.Forms.Label();
      this.m_ToolData = new System.Windows.Forms.ComboBox();
      this.m_WObjData = new System.Windows.Forms.ComboBox();
      this.m_lbToolData = new System.Windows.Forms.Label();
      this.m_lbWObjData = new System.Windows.Forms.Label();
      this.m_ShowProcInfo = new System.Windows.Forms.Button();
      this.m_ImportPathSectionTabs = new System.Windows.Forms.TabControl();
      this.m_tabPage1 = new System.Windows.Forms.TabPage();
      this.m_grTargetSetting = new System.Windows.Forms.GroupBox();
      this.m_ModifyDepart = new System.Windows.Forms.CheckBox();
      this.m_ModifyApproach = new System.Windows.Forms.CheckBox();
      this.m_bUseTargetSetting = new System.Windows.Forms.CheckBox();
      this.m_tabPage2 = new System.Windows.Forms.TabPage();
      this.m_CreateNewProgramData = new System.Windows.Forms.CheckBox();
      this.m_ExportedWithReference = new System.Windows.Forms.Label();
      this.m_lbExportedWithReference = new System.Windows.Forms.Label();
      this.m_Description = new System.Windows.Forms.TextBox();
      this.m_lbDescription = new System.Windows.Forms.Label();
      this.m_DataInput = new System.Windows.Forms.GroupBox();
      this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
      this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
      this.m_ImportPathSectionTabs.SuspendLayout();
      this.m_tabPage1.SuspendLayout();
      this.m_grTargetSetting.SuspendLayout();
      this.m_tabPage2.SuspendLayout();
      this.m_DataInput.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_ActiveProcess
      // 
      this.m_ActiveProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ActiveProcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ActiveProcess.Location = new System.Drawing.Point(6, 86);
      this.m_ActiveProcess.Name = "m_ActiveProcess";
      this.m_ActiveProcess.Size = new System.Drawing.Size(206, 21);
      this.m_ActiveProcess.TabIndex = 1;
      this.m_ActiveProcess.SelectedIndexChanged += new System.EventHandler(this.m_ActiveProcess_SelectedIndexChanged);
      // 
      // m_lbActiveProcess
      // 
      this.m_lbActiveProcess.AutoSize = true;
      this.m_lbActiveProcess.Location = new System.Drawing.Point(6, 70);
      this.m_lbActiveProcess.Name = "m_lbActiveProcess";
      this.m_lbActiveProcess.Size = new System.Drawing.Size(92, 13);
      this.m_lbActiveProcess.TabIndex = 2;
      this.m_lbActiveProcess.Text = "Application Template";
      // 
      // m_ImportReference
      // 
      this.m_ImportReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ImportReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ImportReference.Location = new System.Drawing.Point(3, 120);
      this.m_ImportReference.Name = "m_ImportReference";
      this.m_ImportReference.Size = new System.Drawing.Size(226, 21);
      this.m_ImportReference.TabIndex = 3;
      this.m_ImportReference.SelectedIndexChanged += new System.EventHandler(this.m_ImportReference_SelectedIndexChanged);
      // 
      // m_lbImportReference
      // 
      this.m_lbImportReference.AutoSize = true;
      this.m_lbImportReference.Location = new System.Drawing.Point(3, 104);
      this.m_lbImportReference.Name = "m_lbImportReference";
      this.m_lbImportReference.Size = new System.Drawing.Size(89, 13);
      this.m_lbImportReference.TabIndex = 4;
      this.m_lbImportReference.Text = "Import Reference";
      // 
      // m_OK
      // 
      this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_OK.Location = new System.Drawing.Point(143, 463);
      this.m_OK.Name = "m_OK";
      this.m_OK.Size = new System.Drawing.Size(56, 24);
      this.m_OK.TabIndex = 8;
      this.m_OK.Text = "OK";
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Cancel.Location = new System.Drawing.Point(205, 464);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(56, 23);
      this.m_Cancel.TabIndex = 9;
      this.m_Cancel.Text = "Cancel";
      // 
      // m_SeamName
      // 
      this.m_SeamName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_SeamName.Location = new System.Drawing.Point(6, 34);
      this.m_SeamName.Name = "m_SeamName";
      this.m_SeamName.Size = new System.Drawing.Size(238, 20);
      this.m_SeamName.TabIndex = 10;
      // 
      // m_lbSeamName
      // 
      this.m_lbSeamName.AutoSize = true;
      this.m_lbSeamName.Location = new System.Drawing.Point(6, 18);
      this.m_lbSeamName.Name = "m_lbSeamName";
      this.m_lbSeamName.Size = new System.Drawing.Size(63, 13);
      this.m_lbSeamName.TabIndex = 11;
      this.m_lbSeamName.Text = "Seam name";
      // 
      // m_ToolData
      // 
      this.m_ToolData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ToolData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ToolData.FormattingEnabled = true;
      this.m_ToolData.Location = new System.Drawing.Point(6, 133);
      this.m_ToolData.Name = "m_ToolData";
      this.m_ToolData.Size = new System.Drawing.Size(238, 21);
      this.m_ToolData.TabIndex = 14;
      // 
      // m_WObjData
      // 
      this.m_WObjData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_WObjData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_WObjData.FormattingEnabled = true;
      this.m_WObjData.Location = new System.Drawing.Point(6, 174);
      this.m_WObjData.Name = "m_WObjData";
      this.m_WObjData.Size = new System.Drawing.Size(238, 21);
      this.m_WObjData.TabIndex = 15;
      this.m_WObjData.SelectedIndexChanged += new System.EventHandler(this.m_WObjData_SelectedIndexChanged);
      // 
      // m_lbToolData
      // 
      this.m_lbToolData.AutoSize = true;
      this.m_lbToolData.Location = new System.Drawing.Point(11, 117);
      this.m_lbToolData.Name = "m_lbToolData";
      this.m_lbToolData.Size = new System.Drawing.Size(28, 13);
      this.m_lbToolData.TabIndex = 16;
      this.m_lbToolData.Text = "Tool";
      // 
      // m_lbWObjData
      // 
      this.m_lbWObjData.AutoSize = true;
      this.m_lbWObjData.Location = new System.Drawing.Point(11, 158);
      this.m_lbWObjData.Name = "m_lbWObjData";
      this.m_lbWObjData.Size = new System.Drawing.Size(67, 13);
      this.m_lbWObjData.TabIndex = 17;
      this.m_lbWObjData.Text = "Work Object";
      // 
      // m_ShowProcInfo
      // 
      this.m_ShowProcInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ShowProcInfo.Location = new System.Drawing.Point(218, 86);
      this.m_ShowProcInfo.Name = "m_ShowProcInfo";
      this.m_ShowProcInfo.Size = new System.Drawing.Size(26, 21);
      this.m_ShowProcInfo.TabIndex = 18;
      this.m_ShowProcInfo.Text = "i";
      this.m_ShowProcInfo.UseVisualStyleBackColor = true;
      this.m_ShowProcInfo.Click += new System.EventHandler(this.m_ShowProcInfo_Click);
      // 
      // m_ImportPathSectionTabs
      // 
      this.m_ImportPathSectionTabs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ImportPathSectionTabs.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
      this.m_ImportPathSectionTabs.Controls.Add(this.m_tabPage1);
      this.m_ImportPathSectionTabs.Controls.Add(this.m_tabPage2);
      this.m_ImportPathSectionTabs.Location = new System.Drawing.Point(3, 3);
      this.m_ImportPathSectionTabs.Multiline = true;
      this.m_ImportPathSectionTabs.Name = "m_ImportPathSectionTabs";
      this.m_ImportPathSectionTabs.SelectedIndex = 0;
      this.m_ImportPathSectionTabs.Size = new System.Drawing.Size(258, 456);
      this.m_ImportPathSectionTabs.TabIndex = 19;
      // 
      // m_tabPage1
      // 
      this.m_tabPage1.BackColor = System.Drawing.SystemColors.Control;
      this.m_tabPage1.Controls.Add(this.m_grTargetSetting);
      this.m_tabPage1.Controls.Add(this.m_bUseTargetSetting);
      this.m_tabPage1.Controls.Add(this.m_SeamName);
      this.m_tabPage1.Controls.Add(this.m_lbWObjData);
      this.m_tabPage1.Controls.Add(this.m_ShowProcInfo);
      this.m_tabPage1.Controls.Add(this.m_lbToolData);
      this.m_tabPage1.Controls.Add(this.m_lbSeamName);
      this.m_tabPage1.Controls.Add(this.m_WObjData);
      this.m_tabPage1.Controls.Add(this.m_ToolData);
      this.m_tabPage1.Controls.Add(this.m_ActiveProcess);
      this.m_tabPage1.Controls.Add(this.m_lbActiveProcess);
      this.m_tabPage1.Location = new System.Drawing.Point(4, 25);
      this.m_tabPage1.Name = "m_tabPage1";
      this.m_tabPage1.Padding = new System.Windows.Forms.Padding(3);
      this.m_tabPage1.Size = new System.Drawing.Size(250, 427);
      this.m_tabPage1.TabIndex = 0;
      this.m_tabPage1.Text = "I";
      // 
      // m_grTargetSetting
      // 
      this.m_grTargetSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_grTargetSetting.Controls.Add(this.m_ModifyDepart);
      this.m_grTargetSetting.Controls.Add(this.m_ModifyApproach);
      this.m_grTargetSetting.Location = new System.Drawing.Point(9, 225);
      this.m_grTargetSetting.Name = "m_grTargetSetting";
      this.m_grTargetSetting.Size = new System.Drawing.Size(235, 196);
      this.m_grTargetSetting.TabIndex = 20;
      this.m_grTargetSetting.TabStop = false;
      this.m_grTargetSetting.Text = "Target Setting";
      // 
      // m_ModifyDepart
      // 
      this.m_ModifyDepart.AutoSize = true;
      this.m_ModifyDepart.Location = new System.Drawing.Point(8, 42);
      this.m_ModifyDepart.Name = "m_ModifyDepart";
      this.m_ModifyDepart.Size = new System.Drawing.Size(80, 17);
      this.m_ModifyDepart.TabIndex = 1;
      this.m_ModifyDepart.Text = "Add Depart";
      this.m_ModifyDepart.UseVisualStyleBackColor = true;
      // 
      // m_ModifyApproach
      // 
      this.m_ModifyApproach.AutoSize = true;
      this.m_ModifyApproach.Location = new System.Drawing.Point(8, 19);
      this.m_ModifyApproach.Name = "m_ModifyApproach";
      this.m_ModifyApproach.Size = new System.Drawing.Size(94, 17);
      this.m_ModifyApproach.TabIndex = 0;
      this.m_ModifyApproach.Text = "Add Approach";
      this.m_ModifyApproach.UseVisualStyleBackColor = true;
      // 
      // m_bUseTargetSetting
      // 
      this.m_bUseTargetSetting.AutoSize = true;
      this.m_bUseTargetSetting.Location = new System.Drawing.Point(13, 202);
      this.m_bUseTargetSetting.Name = "m_bUseTargetSetting";
      this.m_bUseTargetSetting.Size = new System.Drawing.Size(84, 17);
      this.m_bUseTargetSetting.TabIndex = 19;
      this.m_bUseTargetSetting.Text = "Use settings";
      this.m_bUseTargetSetting.UseVisualStyleBackColor = true;
      this.m_bUseTargetSetting.CheckedChanged += new System.EventHandler(this.UseTargetSetting_CheckChanged);
      // 
      // m_tabPage2
      // 
      this.m_tabPage2.BackColor = System.Drawing.SystemColors.Control;
      this.m_tabPage2.Controls.Add(this.m_CreateNewProgramData);
      this.m_tabPage2.Controls.Add(this.m_ExportedWithReference);
      this.m_tabPage2.Controls.Add(this.m_lbExportedWithReference);
      this.m_tabPage2.Controls.Add(this.m_Description);
      this.m_tabPage2.Controls.Add(this.m_lbDescription);
      this.m_tabPage2.Controls.Add(this.m_DataInput);
      this.m_tabPage2.Controls.Add(this.m_lbImportReference);
      this.m_tabPage2.Controls.Add(this.m_ImportReference);
      this.m_tabPage2.Location = new System.Drawing.Point(4, 25);
      this.m_tabPage2.Name = "m_tabPage2";
      this.m_tabPage2.Padding = new System.Windows.Forms.Padding(3);
      this.m_tabPage2.Size = new System.Drawing.Size(235, 427);
      this.m_tabPage2.TabIndex = 1;
      this.m_tabPage2.Text = "II";
      // 
      // m_CreateNewProgramData
      // 
      this.m_CreateNewProgramData.AutoSize = true;
      this.m_CreateNewProgramData.Location = new System.Drawing.Point(6, 147);
      this.m_CreateNewProgramData.Name = "m_CreateNewProgramData";
      this.m_CreateNewProgramData.Size = new System.Drawing.Size(147, 17);
      this.m_CreateNewProgramData.TabIndex = 12;
      this.m_CreateNewProgramData.Text = "Create New ProgramData";
      this.m_CreateNewProgramData.UseVisualStyleBackColor = true;
      this.m_CreateNewProgramData.CheckedChanged += new System.EventHandler(this.m_CreateNewProgramData_CheckedChanged);
      // 
      // m_ExportedWithReference
      // 
      this.m_ExportedWithReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ExportedWithReference.BackColor = System.Drawing.SystemColors.Window;
      this.m_ExportedWithReference.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_ExportedWithReference.Location = new System.Drawing.Point(3, 86);
      this.m_ExportedWithReference.Name = "m_ExportedWithReference";
      this.m_ExportedWithReference.Size = new System.Drawing.Size(226, 18);
      this.m_ExportedWithReference.TabIndex = 11;
      this.m_ExportedWithReference.Text = "Export reference  text";
      this.m_ExportedWithReference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbExportedWithReference
      // 
      this.m_lbExportedWithReference.AutoSize = true;
      this.m_lbExportedWithReference.Location = new System.Drawing.Point(4, 73);
      this.m_lbExportedWithReference.Name = "m_lbExportedWithReference";
      this.m_lbExportedWithReference.Size = new System.Drawing.Size(124, 13);
      this.m_lbExportedWithReference.TabIndex = 10;
      this.m_lbExportedWithReference.Text = "Exported with Reference";
      // 
      // m_Description
      // 
      this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Description.BackColor = System.Drawing.SystemColors.Window;
      this.m_Description.Location = new System.Drawing.Point(3, 27);
      this.m_Description.Multiline = true;
      this.m_Description.Name = "m_Description";
      this.m_Description.ReadOnly = true;
      this.m_Description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.m_Description.Size = new System.Drawing.Size(226, 39);
      this.m_Description.TabIndex = 9;
      // 
      // m_lbDescription
      // 
      this.m_lbDescription.AutoSize = true;
      this.m_lbDescription.Location = new System.Drawing.Point(3, 11);
      this.m_lbDescription.Name = "m_lbDescription";
      this.m_lbDescription.Size = new System.Drawing.Size(60, 13);
      this.m_lbDescription.TabIndex = 8;
      this.m_lbDescription.Text = "Description";
      // 
      // m_DataInput
      // 
      this.m_DataInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DataInput.Controls.Add(this.m_RefCoordSystem);
      this.m_DataInput.Controls.Add(this.m_lbRefCoordSystem);
      this.m_DataInput.Location = new System.Drawing.Point(3, 173);
      this.m_DataInput.Name = "m_DataInput";
      this.m_DataInput.Size = new System.Drawing.Size(226, 248);
      this.m_DataInput.TabIndex = 7;
      this.m_DataInput.TabStop = false;
      this.m_DataInput.Text = "Data Input";
      // 
      // m_RefCoordSystem
      // 
      this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
      this.m_RefCoordSystem.GraphicalFrameWidth = 5;
      this.m_RefCoordSystem.Location = new System.Drawing.Point(10, 36);
      this.m_RefCoordSystem.Name = "m_RefCoordSystem";
      this.m_RefCoordSystem.RefCoordSys = null;
      this.m_RefCoordSystem.ShowGraphicalFrame = true;
      this.m_RefCoordSystem.Size = new System.Drawing.Size(210, 21);
      this.m_RefCoordSystem.TabIndex = 1;
      this.m_RefCoordSystem.Text = "Reference";
      // 
      // m_lbRefCoordSystem
      // 
      this.m_lbRefCoordSystem.AutoSize = true;
      this.m_lbRefCoordSystem.Location = new System.Drawing.Point(7, 20);
      this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
      this.m_lbRefCoordSystem.Size = new System.Drawing.Size(57, 13);
      this.m_lbRefCoordSystem.TabIndex = 0;
      this.m_lbRefCoordSystem.Text = "Reference";
      // 
      // ucImportPathSection
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_OK);
      this.Controls.Add(this.m_ImportPathSectionTabs);
      this.MaximumSize = new System.Drawing.Size(600, 600);
      this.MinimumSize = new System.Drawing.Size(100, 400);
      this.Name = "ucImportPathSection";
      this.Size = new System.Drawing.Size(264, 490);
      this.m_ImportPathSectionTabs.ResumeLayout(false);
      this.m_tabPage1.ResumeLayout(false);
      this.m_tabPage1.PerformLayout();
      this.m_grTargetSetting.ResumeLayout(false);
      this.m_grTargetSetting.PerformLayout();
      this.m_tabPage2.ResumeLayout(false);
      this.m_tabPage2.PerformLayout();
      this.m_DataInput.ResumeLayout(false);
      this.m_DataInput.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Instantiates and places all the controls in pleace
    /// </summary>
    private void BuildControls()
    {
      // Lays the controls out from the top down: each control's y comes from the bottom of the one
      // above, and LLinewidth is the usable width, reduced by twice the margin at each nesting
      // level. For example, a tab client width of 250 gives 250 - 16 = 234 on the tab and 218
      // inside the target-setting group.
      this.SuspendLayout();
      int LStandardLeft = 8;
      int LTop = 0;

      m_ImportPathSectionTabs.Width = ClientSize.Width - LStandardLeft;

      // Set correct background color for tab pages dependent of the current theme color scheme
      SetThemedBackColorForTabs();

      // Computed after the tab width is set, so the fields track the current client width of the
      // tab control.
      int LLinewidth = m_ImportPathSectionTabs.ClientSize.Width - (2 * LStandardLeft);

      m_ToolTip = new ToolTip(components);
      m_ToolTip.Active = true;
      m_ToolTip.AutomaticDelay = 500;
      m_ToolTip.AutoPopDelay = 60000;

      //
      // m_lbSeamName
      //
      m_lbSeamName.Location = new System.Drawing.Point(LStandardLeft, 4);
      m_lbSeamName.Text = Properties.Resources.TextSeamName;
      // 
      // m_SeamName
      // 
      m_SeamName.Location = LocationNextControl(m_lbSeamName, LStandardLeft, 0);
      m_SeamName.Width = LLinewidth;

      // 
      // m_lbActiveProcess
      // 
      m_lbActiveProcess.Location = LocationNextControl(m_SeamName, LStandardLeft, 4);
      m_lbActiveProcess.Text = Properties.Resources.Label_ApplicationTemplate;

      // 
      // m_ActiveProcess
      // 
      m_ActiveProcess.Location = LocationNextControl(m_lbActiveProcess, LStandardLeft, 0);
      m_ActiveProcess.Width = LLinewidth - m_ShowProcInfo.Width - 2;

      m_ShowProcInfo.Text = "i";
      m_ShowProcInfo.Location = new System.Drawing.Point(m_ActiveProcess.Left + m_ActiveProcess.Width + 2, m_ActiveProcess.Top);
      m_ShowProcInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;

      // 
      // m_lbToolData
      // 
      m_lbToolData.Location = LocationNextControl(m_ActiveProcess, LStandardLeft, 4);
      m_lbToolData.Text = Properties.Resources.Label_Tool;

      // 
      // m_ToolData
      // 
      m_ToolData.Location = LocationNextControl(m_lbToolData, LStandardLeft, 0);
      m_ToolData.Width = LLinewidth;

      // 
      // m_lbWObjData
      // 
      m_lbWObjData.Location = LocationNextControl(m_ToolData, LStandardLeft, 4);
      m_lbWObjData.Text = Properties.Resources.Label_WorkObject;

      // 
      // m_WObjData
      // 
      m_WObjData.Location = LocationNextControl(m_lbWObjData, LStandardLeft, 0);
      m_WObjData.Width = LLinewidth;

      LTop = m_WObjData.Bottom + 4;

      // 
      // m_bUseTargetSetting
      // 
      m_bUseTargetSetting.Text = Properties.Resources.Text_UseTargetSettings;
      m_bUseTargetSetting.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_bUseTargetSetting.Checked = false;

      LTop = m_bUseTargetSetting.Bottom + 2;

      m_ToolTip.SetToolTip(m_bUseTargetSetting, Properties.Resources.ToolTip_UseTargetSettings);

      // 
      // m_grTargetSetting
      // 
      m_grTargetSetting.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_grTargetSetting.Text = UIHelper.TextTargetsSettings;
      m_grTargetSetting.Width = LLinewidth;
      // Controls inside the group box get a second margin on each side, so the width shrinks by
      // another 16 pixels.
      LLinewidth -= 2 * LStandardLeft;
      int LLeft = 15;

      //m_Offset
      m_Offset = new NumericTextBoxArray();
      // LLeft is used here as the running vertical position inside the group box, not as a
      // horizontal offset.
      m_Offset.NumTextBoxes = 3;
      m_Offset.Location = new System.Drawing.Point(LStandardLeft, LLeft);
      m_Offset.Width = LLinewidth;
      m_Offset.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

      // The defaults are stored in SI units and converted for display; a stored 0.01 m offset
      // shows as 10 when millimetres are the active length unit.
      Vector3 LVector = AppSettings.Global.CreateDefaults.TargetOffset;

      m_Offset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LVector.x);
      m_Offset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LVector.y);
      m_Offset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LVector.z);

      m_Offset.LabelText = Properties.Resources.Label_Text_OFFSET_XYZ + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
      m_grTargetSetting.Controls.Add(m_Offset);

      LLeft = m_Offset.Bottom + 4;

      //m_Angle
      m_Angle = new NumericTextBoxArray();
      // Angle defaults follow the same pattern as the offset, converted from radians into the
      // active angle unit.
      m_Angle.NumTextBoxes = 3;
      m_Angle.Location = new System.Drawing.Point(LStandardLeft, LLeft);
      m_Angle.Width = LLinewidth;
      m_Angle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

      LVector = AppSettings.Global.CreateDefaults.TargetAngle;

      m_Angle[0].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(LVector.x);
      m_Angle[1].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(LVector.y);
      m_Angle[2].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(LVector.z);

      m_Angle.LabelText = Properties.Resources.Label_Text_ANGLE_XYS + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
      m_grTargetSetting.Controls.Add(m_Angle);

      LLeft = m_Angle.Bottom + 15;

      //m_ModifyApproach
      m_ModifyApproach.Location = new System.Drawing.Point(LStandardLeft, LLeft);
      // The checkbox text carries the unit name because the approach boxes below it have their own
      // labels hidden.
      m_ModifyApproach.Text = Properties.Resources.Label_ModifyApproach
                              + ", " + Properties.Resources.Label_Text_OFFSET_XYZ + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
      m_ModifyApproach.Checked = true;
      m_ToolTip.SetToolTip(m_ModifyApproach, Properties.Resources.Tooltip_AddApproach);
      m_grTargetSetting.Controls.Add(m_ModifyApproach);

      m_ApproachDist = new NumericTextBoxArray();
      m_ApproachDist.Location = LocationNextControl(m_ModifyApproach, LStandardLeft, 2);
      m_ApproachDist.Width = LLinewidth;
      m_ApproachDist.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_ApproachDist.LabelText = Properties.Resources.Label_ApproachOffset;
      m_ApproachDist.ShowLabel = false;
      m_ApproachDist.NumTextBoxes = 3;
      m_ApproachDist[0].Value = 0.0;
      m_ApproachDist[1].Value = 0.0;
      // The approach offset starts as 0.05 m along z only, which reads as 50 when millimetres are
      // active.
      m_ApproachDist[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0.05);
      m_grTargetSetting.Controls.Add(m_ApproachDist);

      LLeft = m_ApproachDist.Bottom;

      //m_ModifyDepart
      m_ModifyDepart.Location = new System.Drawing.Point(LStandardLeft, LLeft - 5);
      m_ModifyDepart.Text = Properties.Resources.Label_ModifyDepart
                             + " , " + Properties.Resources.Label_Text_OFFSET_XYZ + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
      m_ModifyDepart.Checked = true;
      m_ToolTip.SetToolTip(m_ModifyDepart, Properties.Resources.Tooltip_AddDepart);
      m_grTargetSetting.Controls.Add(m_DepartDist);

      m_DepartDist = new NumericTextBoxArray();
      m_DepartDist.Location = LocationNextControl(m_ModifyDepart, LStandardLeft, 2);
      m_DepartDist.Width = LLinewidth;
      m_DepartDist.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_DepartDist.LabelText = Properties.Resources.Label_DepartOffset;
      m_DepartDist.ShowLabel = false;
      m_DepartDist.NumTextBoxes = 3;
      m_DepartDist[0].Value = 0.0;
      m_DepartDist[1].Value = 0.0;
      // Depart uses the same 0.05 m z default as approach.
      m_DepartDist[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0.05);
      m_grTargetSetting.Controls.Add(m_DepartDist);

      LTop = m_DepartDist.Bottom + 2;

      // Shrinks or grows the group so its client area ends just below the depart boxes.
      m_grTargetSetting.ClientSize = new System.Drawing.Size(m_grTargetSetting.ClientSize.Width, LTop);

      //Second Tab
      LLinewidth = m_ImportPathSectionTabs.ClientSize.Width - (2 * LStandardLeft);

      // The second tab restarts at the top with a full-width line, because the first-tab value was
      // reduced for the group box.
      LTop = 4;

      // 
      // m_lbDescription
      // 
      m_lbDescription.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_lbDescription.Text = Properties.Resources.Label_Description;

      // 
      // m_Description
      // 
      LTop += m_lbDescription.Height;
      m_Description.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_Description.Size = new System.Drawing.Size(LLinewidth, 50);

      // 
      // m_lbExportedWithReference
      // 
      LTop += m_Description.Height + 4;
      m_lbExportedWithReference.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_lbExportedWithReference.Text = Properties.Resources.Label_ExportedWithReferenceFrame;

      // 
      // m_ExportedWithReference
      // 
      LTop += m_lbExportedWithReference.Height;
      m_ExportedWithReference.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_ExportedWithReference.Width = LLinewidth;

      // 
      // m_lbImportReference
      // 
      LTop += m_ExportedWithReference.Height + 8;
      m_lbImportReference.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_lbImportReference.Text = Properties.Resources.Label_ImportReferenceFrame;

      // 
      // m_ImportReference
      // 
      LTop += m_lbImportReference.Height;
      m_ImportReference.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_ImportReference.Width = LLinewidth;

      // 
      // m_CreateNewProgramData
      // 
      LTop += m_ImportReference.Height + 4;
      m_CreateNewProgramData.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_CreateNewProgramData.Text = Properties.Resources.Label_CreateNewProgramData;

      // 
      // m_DataInput
      // 
      LTop += m_CreateNewProgramData.Height + 4;
      m_DataInput.Location = new System.Drawing.Point(LStandardLeft, LTop);
      m_DataInput.Text = UIHelper.TextDataInput;
      m_DataInput.Width = LLinewidth;

      LLinewidth -= 2 * LStandardLeft;

      // 
      // m_lbRefCoordSystem
      // 
      m_lbRefCoordSystem.Location = new System.Drawing.Point(LStandardLeft, 16);
      m_lbRefCoordSystem.Text = Properties.Resources.Label_Text_REFERENCE;

      // 
      // m_RefCoordSystem
      // 
      m_RefCoordSystem.Location = LocationNextControl(m_lbRefCoordSystem, LStandardLeft, 0);
      m_RefCoordSystem.Width = LLinewidth;

      LTop = m_RefCoordSystem.Bottom + 4;

      // Five PosInputs are created once, stacked and hidden; pvActivateManualStartRefInput later
      // shows only the three or four that the first target type needs and restacks them.
      for (int i = 0; i < posInputs.Length; ++i)
      {
        posInputs[i] = new PosInput(i);
        posInputs[i].Location = new System.Drawing.Point(LStandardLeft, LTop);
        posInputs[i].Width = LLinewidth;
        LTop = posInputs[i].Top + posInputs[i].Height + 4;
        posInputs[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        m_DataInput.Controls.Add(posInputs[i]);
        posInputs[i].SelectPosInput += new PosInput.PosInputEventHandler(this.PosInput_SelectPosInput);
        posInputs[i].ValueChanged += new PosInput.PosInputEventHandler(this.PosInput_ValueChanged);
        posInputs[i].Visible = false;
      }
      //
      m_DataInput.ClientSize = new System.Drawing.Size(m_DataInput.ClientSize.Width, LTop + 4);
      // The pick-data table and the shared reference-frame list must exist before any activation,
      // because ActivateControl clears refCoordSys.Items and the PosInputs are initialised with
      // it.
      pvInitializePosInputData();
      pvInitializeRefSystem();

      UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
      UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);

      // Subscribed after the combo is fully configured; the handler still does nothing until
      // _ControlActivated is set.
      this.m_RefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);

      m_RefCoordSystem.ShowGraphicalFrame = false;


      m_ToolTip.SetToolTip(m_CreateNewProgramData, Properties.Resources.ToolTip_ImportPath_CreateNewProgramData);
      m_ToolTip.SetToolTip(m_ImportReference, Properties.Resources.ToolTip_ImportPath_ImportReference);

      Dock = DockStyle.Top;

      this.ResumeLayout();
    }

    /// <summary>
    /// Calculates location for next control
    /// </summary>
    /// <param name="cntrl">Anchor control</param>
    /// <param name="Left">Space from left</param>
    /// <param name="Spacing">Spacing under Anchor control</param>
    /// <returns>Point location (pixels)</returns>
    private System.Drawing.Point LocationNextControl(Control cntrl, int Left, int Spacing)
    {
      // Returns a point at the given left margin just below the anchor control; an anchor whose
      // bottom is 54 with spacing 4 and left 8 gives (8, 58).
      return new System.Drawing.Point(Left, cntrl.Bottom + Spacing);
    }

    /// <summary>
    /// Define and set themed back color for tab pages of tab control dependent of the current theme color scheme
    /// </summary>
    private void SetThemedBackColorForTabs()
    {
      // Only the Blue, Gray and Silver themes set a colour; Vista and any other theme leave the
      // tab pages' current back colour as it is.
      switch (UIEnvironment.VisualStyle.Theme)
      {
        case Theme.Blue:
          m_tabPage1.BackColor =
          m_tabPage2.BackColor = Color.FromArgb(213, 228, 242);
          break;

        case Theme.Gray:
          m_tabPage1.BackColor =
          m_tabPage2.BackColor = Color.FromArgb(235, 235, 235);
          break;

        case Theme.Silver:
          m_tabPage1.BackColor =
          m_tabPage2.BackColor = Color.FromArgb(238, 238, 244);
          break;

        case Theme.Vista:
        default:
          break;
      }
    }

    #region "Public methods"

    /// <summary>
    /// Acitvate this control to initate content and store some reference data
    /// </summary>
    public void ActivateControl(ppUserControls.ItemListView View, PpPathFile PpPath)
    {
      // Without a path file or its XML description the method returns at once and the control
      // keeps whatever it showed before.
      if (PpPath == null) return;
      if (PpPath.XmlRapidDescription == null) return;

      // Cleared so that the list and check changes made below do not run their handlers until
      // activation finishes.
      _ControlActivated = false;
      this.SuspendLayout();
      Station LStation = (Station)Project.ActiveProject;
      // The task is looked up by the controller and task indices of the view, not taken from the
      // station's active task.
      _Task = LStation.Irc5Controllers[View.ControllerIndex].Tasks[View.TaskIndex];
      LgTask LgTask = new LgTask(_Task);

      _PathFile = PpPath;
      RsData = View.RsData;

      this.Text = ControlHeaderText + " " + UIHelper.TextAfter + ": " + View.ActivePathItem.ItemNameWithID;

      //Evaluate type
      if (_PathFile.XmlRapidDescription.ProcessSectionDescription != null)
      {
        _isImportPathAsTemplate = true;
        if (_PathFile.XmlRapidDescription.ProcessSectionDescription.MotionTypeFirstSegment == 1) // Linear
          m_activeManualInputType = e_FirstTargetType.Linear;
        else
          m_activeManualInputType = e_FirstTargetType.Circular;

        // Process sections never offer the choice; the box is forced checked further down, so they
        // always create new program data.
        m_CreateNewProgramData.Enabled = false;
      }
      else
      {
        _isImportPathAsTemplate = false;
        if (_PathFile.XmlRapidDescription.MotionTypeFirstProcessSegment == 1) // Linear
          m_activeManualInputType = e_FirstTargetType.Linear;
        else
          m_activeManualInputType = e_FirstTargetType.Circular;

        m_CreateNewProgramData.Enabled = true;
      }

      // GraphicPick
      DisableGraphicPick();
      m_GraphicControl = Helper.GetGraphicControl();

      PathItem PpPathItemRef = View.ActivePathItem;
      LgPath LgPath = new LgPath(PpPathItemRef.PathProcedure);
      // Makes the procedure of the selected path item the active one, so later lookups and the
      // import work on that procedure.
      LStation.ActiveTask.ActivePathProcedure = PpPathItemRef.PathProcedure;

      // Must run after _isImportPathAsTemplate is known, because that flag decides whether a blank
      // tool and work object entry is offered.
      UpdateToolAndWorkObjectList(View);

      if (_isImportPathAsTemplate)
      {
        m_SeamName.Text = LgPath.GetSeamNameNextSeam(PpPathItemRef.InstructionIndex);

        m_lbSeamName.Visible = true;
        m_SeamName.Visible = true;

        // Only called for process sections, because it reads the file's process section
        // description to preselect a template.
        UpdateProcessTemplates(View);
        m_ActiveProcess.Visible = true;
        m_lbActiveProcess.Visible = true;
        m_ShowProcInfo.Visible = true;
        m_bUseTargetSetting.Visible = true;
        m_grTargetSetting.Visible = true;

        // The group's enabled state is set directly here, since UseTargetSetting_CheckChanged
        // ignores changes while the control is inactive.
        if (m_bUseTargetSetting.Checked)
          m_grTargetSetting.Enabled = true;
        else
          m_grTargetSetting.Enabled = false;
      }
      else
      {
        m_lbSeamName.Visible = false;
        m_SeamName.Visible = false;

        m_lbActiveProcess.Visible = false;
        m_ActiveProcess.Visible = false;
        m_ShowProcInfo.Visible = false;
        m_bUseTargetSetting.Visible = false;
        m_grTargetSetting.Visible = false;
      }

      m_Description.Text = _PathFile.XmlRapidDescription.Description;
      m_ExportedWithReference.Text = _PathFile.XmlRapidDescription.ReferenceName;
      // This handler is not gated by _ControlActivated, so setting the box can already enable the
      // import-reference combo or the data input before the reference choices below are rebuilt.
      m_CreateNewProgramData.Checked = true;

      // Reference choices come first because choosing manual input activates the PosInputs; the
      // data-input frame list is rebuilt afterwards and the PosInputs hold the same refCoordSys
      // instance.
      UpdateReferenceInputChoices();
      UpdateDataInputRefCoordSystem();

      _ControlActivated = true;  //to prevent OnSelectedIndexChanged when adding items in lists
      this.ResumeLayout();
    }

    /// <summary>
    /// Deactivate this control
    /// </summary>
    public override void DeactivateControl()
    {
      // After this the path file, task and template node are gone and the PosInputs are reset, so
      // ActivateControl must run again before any import.
      base.DeactivateControl();
      _Task = null;
      _PathFile = null;
      _ProcessesNode = null;
      DeactivateDataInputControl();
    }

    /// <summary>
    /// Shows or hide control 
    /// </summary>
    public override void TemporaryShowOrHideControl(bool showOrHide)
    {
      // Each PosInput is shown or hidden before the base control, and entries that have not been
      // created are skipped.
      for (int i = 0; i < posInputs.Length; ++i)
      {
        PosInput LPosInput = posInputs[i];
        if (LPosInput != null)
        {
          LPosInput.TemporaryShowControl(showOrHide);
        }
      }
      base.TemporaryShowOrHideControl(showOrHide);
    }

    #endregion "Public methods"


    #region "Public Properties"
    /// <summary>
    /// Null until ActivateControl has run and again after DeactivateControl.
    /// </summary>
    public PpPathFile ActivePathFile
    {
      get { return _PathFile; }
    }
    /// <summary>
    /// Gets state of create new programdata
    /// </summary>
    public bool CreateNewProgramData
    {
      // Forced to true for process sections, because ActivateControl disables the box after
      // checking it.
      get { return m_CreateNewProgramData.Checked; }
    }

    /// <summary>
    /// Gets if path imported as process selection with template elements or plain path with action elements
    /// </summary>
    public bool IsProcessSection
    {
      // Follows the presence of a process section description in the file, as evaluated in
      // ActivateControl.
      get { return _isImportPathAsTemplate; }
    }

    /// <summary>
    /// Gets the process that user selected to be applied when the present process section 
    /// is being imported as paths and other elements
    /// </summary>
    public Process SelectedProcess
    {
      // Null when no templates were listed, because UpdateProcessTemplates returns early with an
      // empty list.
      get { return (Process)m_ActiveProcess.SelectedItem; }
    }

    /// <summary>
    /// Gets value from the Seam Name TextBox in the import user control
    /// </summary>
    public string SeamName
    {
      get { return m_SeamName.Text; }
    }

    /// <summary>
    /// Gets Tool Data name from comboBox
    /// </summary>
    public RsToolData SelectedToolData
    {
      // Searches the task's tool declarations for the selected name; when the blank entry or an
      // unknown name is selected, the task's active tool is returned instead.
      get
      {
        LgTask LgTask = new LgTask(RsData);
        IList LToolDataList = LgTask.Task.FindDataDeclarationsByType(typeof(RsToolData));
        foreach (RsToolData LToolData in LToolDataList)
        {
          if (LToolData.Name == (string)m_ToolData.SelectedItem)
          {
            return LToolData;
          }
        }
        return LgTask.Task.ActiveTool;
      }
    }
    /// <summary>
    /// Turns off graphic picking and resets every PosInput; all five are reset, including those
    /// that were never activated.
    /// </summary>
    public void DeactivateDataInputControl()
    {
      DisableGraphicPick();

      for (int i = 0; i < posInputs.Length; ++i)
      {
        posInputs[i].ResetControl();
      }
    }

    /// <summary>
    /// Gets Tool Data name from comboBox
    /// </summary>
    public string ToolName
    {
      // Returns an empty string when the blank entry is selected or the name is not declared in
      // the task; pvDataIsValidInTask treats that as tools taken from the file.
      get
      {
        LgTask LgTask = new LgTask(RsData);
        IList LToolDataList = LgTask.Task.FindDataDeclarationsByType(typeof(RsToolData));
        foreach (RsToolData LToolData in LToolDataList)
        {
          if (LToolData.Name == (string)m_ToolData.SelectedItem)
          {
            return LToolData.Name;
          }
        }
        return "";
      }
    }
    /// <summary>
    /// Gets Work Object name from comboBox
    /// </summary>
    public RsWorkObject SelectedWorkObject
    {
      // Same lookup as SelectedToolData, falling back to the task's active work object when
      // nothing matches.
      get
      {
        LgTask LgTask = new LgTask(RsData);
        IList WorkObjectList = LgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject));
        foreach (RsWorkObject Wobj in WorkObjectList)
        {
          if (Wobj.Name == (string)m_WObjData.SelectedItem)
          {
            return Wobj;
          }
        }
        return LgTask.Task.ActiveWorkObject;
      }
    }

    /// <summary>
    /// Gets Work Object name from comboBox
    /// </summary>
    public string WorkObjectName
    {
      // Empty string when nothing matches, which pvDataIsValidInTask treats as work objects taken
      // from the file.
      get
      {
        LgTask LgTask = new LgTask(RsData);
        IList WorkObjectList = LgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject));
        foreach (RsWorkObject Wobj in WorkObjectList)
        {
          if (Wobj.Name == (string)m_WObjData.SelectedItem)
          {
            return Wobj.Name;
          }
        }
        return "";
      }
    }

    /// <summary>
    /// Maps the import-reference index to a frame: 0 World, 1 robot base, 2 UCS, 3 manual input,
    /// and 4 or higher a work object looked up by name in the task. A SelectedIndex of -1 also
    /// passes the third test and yields the manual frame, and a work object name that is not found
    /// yields a matrix built from two zero vectors.
    /// </summary>
    public Matrix4 Reference
    {
      get
      {
        if (m_ImportReference.SelectedIndex == 0)   // World
        {
          return inputWorldRefCoordSys.Transform.GlobalMatrix;
        }
        else if (m_ImportReference.SelectedIndex == 1) // Robot Base Cordinate system
        {
          return inputRobotBase.Transform.GlobalMatrix;
        }
        else if (m_ImportReference.SelectedIndex == 2) // UCS
        {
          return inputUcsRefCoordSys.Transform.GlobalMatrix;
        }
        else if (m_ImportReference.SelectedIndex <= 3) // Manual input
        {
          return _manualInputRefFrame;
        }
        else  // work object
        {
          LgTask LgTask = new LgTask(_Task);
          IList WobjList = LgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject));
          foreach (RsWorkObject Wobj in WobjList)
          {
            if (Wobj.Name == m_ImportReference.SelectedItem.ToString())
            {
              return Wobj.ObjectFrame.GlobalMatrix;
            }
          }
        }
        return new Matrix4(new Vector3(), new Vector3());
      }

    }

    #endregion "Public Properties"

    #region "Public Event Handling"
    /// <summary>
    /// Applies process and target settings to the description, checks tools, work objects and
    /// templates, asks about service paths, then imports at the selected item and refreshes the
    /// view. Each check can end the method early.
    /// </summary>
    public override void ApplyChanges()
    {
      base.ApplyChanges();
      // Returns without importing when the path view has no selected item.
      if (UIManager.PathView.ActivePathItem == null) return;

      if (IsProcessSection)
      {
        _PathFile.XmlRapidDescription.ApplyNewProcess(SelectedProcess);
        if (UseTargetSettings) //after apply to make sure that the ArcApproachOffset and Arc departOffset objects are created.
        {
          _PathFile.XmlRapidDescription.ApplyOffsetAngleOnProcessSection(Offset, AngleXYS); //must be after use target setting but before approach point
          _PathFile.XmlRapidDescription.ApplyApproachPointSetings(SelectedProcess, ModifyApproach, ApproachOffset);
          _PathFile.XmlRapidDescription.ApplyDepartPointSetings(SelectedProcess, ModifyDepart, DepartOffset);
        }
      }

      // Tool and work object checks may ask the user; Cancel stops the import here.
      LgTask LgTask = new LgTask(_Task);
      if (!pvDataIsValidInTask(LgTask)) return;

      // Store Offset Angle
      Process LSelectedProcess = (Process)m_ActiveProcess.SelectedItem;
      // Only when the chosen template's own parameters are disabled are the current GUI values
      // stored into the default parameter set, so they are shown again on the next activation.
      if (LSelectedProcess != null)
      {
        if (LSelectedProcess.ArcProcessProperties.ProcessParameters.Enabled == false)
          pvStoreAppDepOffsetAngle(_DefaultProcessParameters);
      }

      Station LStation = (Station)Project.ActiveProject;
      RsTask LTask = (RsTask)UIManager.PathView.ActiveTask;
      bool LAddedPathStartEnd = false;
      //Check that all templates are present
      PpXmlRapidDescription LXmlRapidDescription = ActivePathFile.XmlRapidDescription;
      // The message starts with two header lines; AllTemplatesPresent appends the missing template
      // names, and a false result ends the import after building the message.
      System.Collections.ArrayList LMessage = new System.Collections.ArrayList();
      LMessage.Add(Properties.Resources.MSG_NotAbleToImport);
      LMessage.Add(Properties.Resources.MSG_FollowingTemplatesAreMissing);
      if (!LXmlRapidDescription.AllTemplatesPresent(LTask, LMessage))
      {
        LMessage.Add(" ");
        LMessage.Add(Properties.Resources.MSG_AddMissingTemplatesAndTryToImportAgain);
        UserMessage LShowMsg = new UserMessage((LTask.Name + " " + Properties.Resources.PathView_Import_PathSection), LMessage);
        return;
      }

      System.Collections.ArrayList LInfoItems = new System.Collections.ArrayList();
      LInfoItems.Add(Properties.Resources.MSG_PathWillBeCreatedAutomatically);
      LInfoItems.Add(Properties.Resources.MSG_AndAddToServiceNode);
      LInfoItems.Add(" ");
      // When service paths will be created, their list is shown in an OK/Cancel box with lines
      // joined by CRLF, and Cancel aborts before anything is changed in the station.
      if (LXmlRapidDescription.ServicePathsToCreate(LTask, LInfoItems))
      {
        LInfoItems.Add(" ");
        LInfoItems.Add(Properties.Resources.MSG_PressCancelToAbortImport);
        string LInfoOutput = string.Empty;
        for (int I = 0; I < LInfoItems.Count; I++)
          LInfoOutput = LInfoOutput + LInfoItems[I].ToString() + "\r\n";
        if (System.Windows.Forms.MessageBox.Show(LInfoOutput,
                                                 (LTask.Name + " " + Properties.Resources.PathView_Import_PathSection),
                                                 MessageBoxButtons.OKCancel,
                                                 MessageBoxIcon.Information) == DialogResult.Cancel)
        {
          return;
        }
      }

      // Makes the view's task active and sets its active path, tool and work object before the
      // import, since the import works through the station's active task.
      LStation.ActiveTask = LTask;
      PathItem LPpPathItemRef = UIManager.PathView.ActivePathItem;
      LStation.ActiveTask.ActivePathProcedure = LPpPathItemRef.PathProcedure;
      LStation.ActiveTask.ActiveTool = SelectedToolData; // must store active tool and active wobj so the current tool and wobj is not changed when importing path section 
      LStation.ActiveTask.ActiveWorkObject = SelectedWorkObject;  // or process template with other reference than world.
      RsInstruction LInstBefore;

      if (LPpPathItemRef.ItemType == eItemType.Tag)
      {
        if (LStation.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
        {
          // For a tag item in a non-empty path, the first instruction is copied and added relative
          // to itself as a temporary anchor; LAddedPathStartEnd records this so that
          // Instructions[0] is removed after the import.
          LInstBefore = LStation.ActiveTask.ActivePathProcedure.Instructions[0];
          // add one target copy imported instructions are inserted before this instruction
          RsInstruction LRsInstruction = (RsInstruction)LInstBefore.Copy();
          LStation.ActiveTask.ActivePathProcedure.Instructions.Add(LRsInstruction, LInstBefore); //this is very slow for large paths, but it doesn't work any other way!
          LAddedPathStartEnd = true;
        }
        else LInstBefore = null;
      }
      else
      {
        // For other item types, the import is placed relative to the instruction at the selected
        // item's instruction index.
        LInstBefore = LStation.ActiveTask.ActivePathProcedure.Instructions[UIManager.PathView.ActivePathItem.InstructionIndex];
      }
      // Starts at the view's active index; ImportPathSections updates it by reference, and the
      // final value selects the row shown after the refresh.
      int LLastImportedIndex = UIManager.PathView.ActiveView.ActiveIndex;

      ImportPathSections(LStation.ActiveTask.ActivePathProcedure, LInstBefore, ref LLastImportedIndex);

      // Deactivation happens before the temporary anchor is removed, so the control no longer
      // refers to the path file while the path is edited.
      this.DeactivateControl();

      if (LAddedPathStartEnd)  // remove the target copy in start position
      {
        RsInstruction LRemoveInst = LStation.ActiveTask.ActivePathProcedure.Instructions[0];
        LStation.ActiveTask.ActivePathProcedure.Instructions.Remove(LRemoveInst);
      }
      UIManager.PathView.ActiveView.RefreshItemList(LLastImportedIndex, false);
    }

    /// <summary>
    /// Imports in a fixed order: generic data, called procedures of the B list, then of the A list,
    /// then the main procedure. Any exception is logged and null is returned; the last imported
    /// index is passed back through LastIndex.
    /// </summary>
    private RsInstruction ImportPathSections(RsPathProcedure Path, RsInstruction InstBefore, ref int LastIndex)
    {
      try
      {
        // The reference matrix is read once; for manual input it is the frame computed at the last
        // complete set of picks.
        Matrix4 ReferenceMatrix = Reference;
        RsInstruction ReturnInst = InstBefore;
        PpPathFile PathFile = ActivePathFile;
        PpXmlRapidDescription PpXmlRapidDescription = PathFile.XmlRapidDescription;
        LgTask LgTask = new LgTask((RsTask)Path.Parent);

        // Generic Data
        if (PpXmlRapidDescription.GenericDataDescriptions != null)
        {
          CreateGenericData LCreateGenericData = new CreateGenericData(LgTask.Task);
          for (int I = 0; I < PpXmlRapidDescription.GenericDataDescriptions.List.Count; I++)
          {

            // menudata and partdata declarations never get new program data, whatever the checkbox
            // says; the type comparison ignores case through ToLower.
            bool LNewProgramData = CreateNewProgramData;
            if (PpXmlRapidDescription.GenericDataDescriptions.List[I].DataType.ToLower() == "menudata")
              LNewProgramData = false;
            if (PpXmlRapidDescription.GenericDataDescriptions.List[I].DataType.ToLower() == "partdata")
              LNewProgramData = false;

            LCreateGenericData.CreateNew(PpXmlRapidDescription.GenericDataDescriptions.List[I], false, PathFile.RapidNames, LNewProgramData);

          }
        }
        // Setup or Services Cycles 
        if (PpXmlRapidDescription.CalledProcedureDescriptionsB != null)
        {
          // One instruction counter is shared by every called procedure in this loop.
          int LAddedInst = 0;
          PpBrowser Browser = (PpBrowser)((ABB.Robotics.RobotStudio.Environment.Window)MainClass.m_BrowserToolWindow).Control;
          TreeNode LServiceCyclesNode = Browser.GetServiceCyclesNode(UIManager.PathView.ActiveView.ControllerIndex, UIManager.PathView.ActiveView.TaskIndex);
          TreeNode LSetupCyclesNode = Browser.GetSetupCyclesNode(UIManager.PathView.ActiveView.ControllerIndex, UIManager.PathView.ActiveView.TaskIndex);
          foreach (PpProcedureDescription PpProcedureDescription in PpXmlRapidDescription.CalledProcedureDescriptionsB)
          {
            if (PpProcedureDescription.IsCompletePath)
            {
              // A called procedure is created and filled only when it is a complete path and
              // LgTask.IsValidPathName accepts its name.
              if (LgTask.IsValidPathName(string.Empty, PpProcedureDescription.ProcName)) //Service route ID, Procedure name
              {
                // Called procedures are imported with a matrix built from zero vectors rather than
                // the user's import reference, so they do not follow the chosen reference frame.
                Matrix4 LRefMatrix = new Matrix4(new Vector3(), new Vector3());
                // Service cycles go under the service node; every other path type is created under
                // the setup node.
                if (PpProcedureDescription.PathType == eNodeType.ServiceCycle) //Service route ID 
                {
                  AddBlankSetUpOrServicePath(LgTask.Task,
                                             LServiceCyclesNode,
                                             PpProcedureDescription.ProcName,
                                             PpProcedureDescription.ModuleName,
                                             eNodeType.ServiceCycle); //Procedure name, module name
                }
                else
                {
                  AddBlankSetUpOrServicePath(LgTask.Task,
                                             LSetupCyclesNode,
                                             PpProcedureDescription.ProcName,
                                             PpProcedureDescription.ModuleName,
                                             eNodeType.SetupCycle); //Procedure name, module name
                }

                // The procedure just added is looked up by name so its instructions can be filled
                // from the file.
                RsPathProcedure LPath = LgTask.FindPathProcedure(PpProcedureDescription.ProcName);
                if (PpXmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && LPath != null)
                {
                  LgPath LgPath = new LgPath(LPath);
                  LgPath.AddInstructionsFromPathFile(PpProcedureDescription,
                                                                    string.Empty,
                                                                    string.Empty, //Tool and Workobject will be overriden by ProcessPac
                                                                    LRefMatrix,
                                                                    PathFile.RapidNames,
                                                                    null,//first in path or last in path
                                                                    ref LAddedInst,
                                                                    CreateNewProgramData,
                                                                    false);
                }
              }
            }
          }
        }
        // Other Modules
        if (PpXmlRapidDescription.CalledProcedureDescriptionsA != null)
        {
          // The A list is handled exactly like the B list, with its own counter and a fresh lookup
          // of the service and setup nodes.
          int LAddedInst = 0;
          PpBrowser Browser = (PpBrowser)((ABB.Robotics.RobotStudio.Environment.Window)MainClass.m_BrowserToolWindow).Control;
          TreeNode LServiceCyclesNode = Browser.GetServiceCyclesNode(UIManager.PathView.ActiveView.ControllerIndex, UIManager.PathView.ActiveView.TaskIndex);
          TreeNode LSetupCyclesNode = Browser.GetSetupCyclesNode(UIManager.PathView.ActiveView.ControllerIndex, UIManager.PathView.ActiveView.TaskIndex);
          foreach (PpProcedureDescription PpProcedureDescription in PpXmlRapidDescription.CalledProcedureDescriptionsA)
          {
            if (PpProcedureDescription.IsCompletePath)
            {
              if (LgTask.IsValidPathName(string.Empty, PpProcedureDescription.ProcName)) //Service route ID, Procedure name
              {
                Matrix4 LRefMatrix = new Matrix4(new Vector3(), new Vector3());
                if (PpProcedureDescription.PathType == eNodeType.ServiceCycle) //Service route ID 
                {
                  AddBlankSetUpOrServicePath(LgTask.Task,
                                             LServiceCyclesNode,
                                             PpProcedureDescription.ProcName,
                                             PpProcedureDescription.ModuleName,
                                             eNodeType.ServiceCycle); //Procedure name, module name
                }
                else
                {
                  AddBlankSetUpOrServicePath(LgTask.Task,
                                             LSetupCyclesNode,
                                             PpProcedureDescription.ProcName,
                                             PpProcedureDescription.ModuleName,
                                             eNodeType.SetupCycle); //Procedure name, module name
                }

                RsPathProcedure LPath = LgTask.FindPathProcedure(PpProcedureDescription.ProcName);
                if (PpXmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && LPath != null)
                {
                  LgPath LgPath = new LgPath(LPath);
                  LgPath.AddInstructionsFromPathFile(PpProcedureDescription,
                                                                    string.Empty,
                                                                    string.Empty, //Tool and Workobject will be overriden by ProcessPac
                                                                    LRefMatrix,
                                                                    PathFile.RapidNames,
                                                                    null,//first in path or last in path
                                                                    ref LAddedInst,
                                                                    CreateNewProgramData,
                                                                    false);
                }
              }
            }
          }
        }

        // Main Path
        if (IsProcessSection)
        {
          // The robot configuration at the current insert index is passed only to the
          // process-section overload, which also compresses the imported instructions.
          RobotConfiguration LRobotConfiguration = UIManager.PathView.ActiveView.GetConfigSetting(LastIndex);

          if (PpXmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0)
          {
            LgPath LgPath = new LgPath(Path);
            ReturnInst = LgPath.AddInstructionsFromPathFile(PpXmlRapidDescription.ProcedureDescriptions[0],//procedure
                                                                            ToolName,
                                                                            WorkObjectName,
                                                                            ReferenceMatrix,
                                                                            PathFile.RapidNames,
                                                                            InstBefore,
                                                                            ref LastIndex,
                                                                            true,//Compress
                                                                            LRobotConfiguration, //Robot configurations
                                                                            CreateNewProgramData,
                                                                            false);
          }
        }
        else
        {
          // Plain paths use the overload without configuration and compression, with the selected
          // tool and work object names, which may be empty.
          if (PpXmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0)
          {
            LgPath LgPath = new LgPath(Path);
            ReturnInst = LgPath.AddInstructionsFromPathFile(PpXmlRapidDescription.ProcedureDescriptions[0],//procedure
                                                                             ToolName,
                                                                             WorkObjectName,
                                                                             ReferenceMatrix,
                                                                             PathFile.RapidNames,
                                                                             InstBefore,
                                                                             ref LastIndex,
                                                                             CreateNewProgramData,
                                                                             false);
          }
        }
        return ReturnInst;
      }
      catch (Exception ex)
      {
        Helper.OutputLog("ImportPathSections", ex);
        return null;
      }
    }

    /// <summary>
    /// Adds an empty path procedure to the task, records the new procedure count, and hangs a tree
    /// node under the given setup or service node with a NodePath in its Tag. The path gets the
    /// task's path colour, and an empty module name lets the task choose its default module through
    /// the new tree node.
    /// </summary>
    private static void AddBlankSetUpOrServicePath(RsTask Task,
      TreeNode SetUpOrServiceCyclesNode,
      string PathName,
      string ModuleName,
      eNodeType NewNodeType)
    {
      NodeBase LRoot = (NodeBase)SetUpOrServiceCyclesNode.Tag;
      Station LStation = (Station)Project.ActiveProject;
      LgTask LgTask = new LgTask(Task);
      RsPathProcedure LRsPathProcedure = new RsPathProcedure(PathName);
      LgTask.Task.PathProcedures.Add(LRsPathProcedure);
      LgTask.StorePathProceduresCount();

      // Create Path node representing the setup coordinate system with its children
      NodePath LPathNode = new NodePath(
        NewNodeType, LRoot.ControllerIndex, LRoot.TaskIndex, LRoot.PathViewListIndex, LRsPathProcedure);
      // The node text, tree label and Tag are set before the node is inserted, so the browser
      // shows it complete.
      LPathNode.NodeText = LRsPathProcedure.Name;
      TreeNode LNewNode = new TreeNode(LPathNode.NodeText);
      LPathNode.UpdateTreeNode(LNewNode, false);
      LNewNode.Tag = LPathNode;
      SetUpOrServiceCyclesNode.Nodes.Add(LNewNode);

      LgPath LgPath = new LgPath(LRsPathProcedure);
      LgPath.Color = LgTask.PathColor;
      if (ModuleName == string.Empty)
        LgTask.SetDefaultModuleName(LNewNode);
      else
        LRsPathProcedure.ModuleName = ModuleName;
    }

    /// <summary>
    /// Builds path frames from the picks and returns the first one as the manual reference. Linear
    /// uses start, end and the base plate normal; circular adds a circular frame through the fourth
    /// pick and lets LgPathMath refine the reference frames. In both cases the rotation sign comes
    /// from start, end and base plate point.
    /// </summary>
    private Matrix4 getManualInputRefFrame()
    {
      GeometryPositions.Clear();
      if (m_activeManualInputType == e_FirstTargetType.Linear)
      {
        _TargetRotSign = CalcAngleSign(posInputs[0].Position,
                                       posInputs[1].Position,
                                       posInputs[2].Position,
                                       posInputs[2].FaceNormal);

        GeometryPositions.Add(new Frames(posInputs[0].Position,
                                         posInputs[1].Position,
                                         posInputs[2].FaceNormal, 0, 32, 1, false)); //path start
        GeometryPositions.Add(new Frames(posInputs[1].Position,
                                         posInputs[0].Position,
                                          posInputs[2].FaceNormal, 1, 128, 1, false)); //path end
      }
      else
      {
        _TargetRotSign = CalcAngleSign(posInputs[0].Position,
                                               posInputs[1].Position,
                                               posInputs[2].Position,
                                               posInputs[2].FaceNormal);

        GeometryPositions.Add(new Frames(posInputs[0].Position,
                                         posInputs[1].Position,
                                         posInputs[2].FaceNormal, 0, 32, 1, false)); //path start
        GeometryPositions.Add(new Frames(posInputs[1].Position,
                                         posInputs[0].Position,
                                         posInputs[3].Position,
                                         posInputs[2].FaceNormal, 64, 2, true)); //circular interpolation 
        GeometryPositions.Add(new Frames(posInputs[3].Position,
                                         posInputs[1].Position,
                                         posInputs[2].FaceNormal, 1, 128, 2, false)); //path end 

        // Only the circular case is refined; each frame marked modified is read, given the refined
        // matrix and written back so the list holds the new frame.
        LgPathMath MathData = new LgPathMath(GeometryPositions, 1);
        MathData.UpdatePathVectors();
        MathData.UpdateRefFrames();
        for (int I = 0; I < MathData.RefFrameDatas.Count; I++)
        {
          RefFrameData RefData = (RefFrameData)MathData.RefFrameDatas[I];
          if (RefData.Modified)
          {
            Frames Frame = GeometryPositions[I];
            Frame.Frame = RefData.RefMatrix;
            GeometryPositions[I] = Frame;
          }
        }
      }

      return GeometryPositions[0].Frame;
    }

    /// <summary>
    /// Setting the value changes the checkbox, which fires UseTargetSetting_CheckChanged.
    /// </summary>
    public bool UseTargetSettings
    {
      get
      {
        return m_bUseTargetSetting.Checked;
      }
      set
      {
        m_bUseTargetSetting.Checked = value;
      }
    }

    public bool ModifyApproach
    {
      get
      {
        return m_ModifyApproach.Checked;
      }
      set
      {
        m_ModifyApproach.Checked = value;
      }
    }

    public bool ModifyDepart
    {
      get
      {
        return m_ModifyDepart.Checked;
      }
      set
      {
        m_ModifyDepart.Checked = value;
      }
    }

    /// <summary>
    /// Converts the approach boxes to SI only when Add Approach is checked; otherwise a zero vector
    /// is returned. Boxes reading 0, 0, 50 in millimetres give (0, 0, 0.05).
    /// </summary>
    public Vector3 ApproachOffset
    {
      get
      {
        if (m_ModifyApproach.Checked)
        {
          return new Vector3(
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[0].Value),
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[1].Value),
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[2].Value));
        }
        else
          return new Vector3((double)0.0, (double)0.0, (double)0.0);
      }
    }

    /// <summary>
    /// Same conversion for the depart boxes, zero when Add Depart is unchecked.
    /// </summary>
    public Vector3 DepartOffset
    {
      get
      {
        if (m_ModifyDepart.Checked)
        {
          return new Vector3(
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[0].Value),
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[1].Value),
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[2].Value));
        }
        else
          return new Vector3((double)0.0, (double)0.0, (double)0.0);
      }
    }

    /// <summary>
    /// The y component is multiplied by the rotation sign; a displayed y of 3 mm with sign -1
    /// becomes -0.003 m.
    /// </summary>
    public Vector3 Offset
    {
      get
      {
        return new Vector3
           (Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[0].Value),
            (double)_TargetRotSign * Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[1].Value),
            Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[2].Value));
      }
    }
    /// <summary>
    /// x and z are negated and then multiplied by the sign, so 10 degrees gives -0.1745 rad with
    /// sign 1 and +0.1745 rad with sign -1; y is converted unchanged.
    /// </summary>
    public Vector3 AngleXYS
    {
      get
      {
        return new Vector3
          ((double)_TargetRotSign * (-Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[0].Value)),  // negated because of the change in the coord system          
           Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[1].Value),
           (double)_TargetRotSign * (-Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[2].Value)));
      }
    }
    public int TargetSign
    {
      get
      {
        return _TargetRotSign;
      }
    }
    #endregion

    #region "Private Methods"

    /// <summary>
    /// Create the pick cursor
    /// </summary>
    private void LoadPickCursor()
    {
      // Builds the cursor from resource bytes; if that fails the error goes to the debug log and
      // the default cursor is used.
      try
      {
        m_pickCursor = new System.Windows.Forms.Cursor(new MemoryStream(Properties.Resources.editpick));
      }
      catch (Exception ex)
      {
        Helper.OutputLogDebug("PosInputLoadPickCursor ", ex);
        m_pickCursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Preselects the tool and work object of the selected target, or of the nearest earlier motion
    /// item, falling back to the task's active ones. For a plain path a blank entry comes first:
    /// with tools t0 and tA and tA active, the items are blank, t0, tA and index 2 is selected.
    /// </summary>
    private void UpdateToolAndWorkObjectList(ppUserControls.ItemListView View)
    {
      Station LStation = (Station)Project.ActiveProject;
      LgTask LgTask = new LgTask(_Task);
      PathItem LPpPathItemRef = View.ActivePathItem;
      LgPath LgPath = new LgPath(LPpPathItemRef.PathProcedure);
      string LActiveWObj = LgTask.Task.ActiveWorkObject.Name;
      string LActiveTool = LgTask.Task.ActiveTool.Name;

      if (LPpPathItemRef.ItemType == eItemType.Target)
      {
        LActiveWObj = LPpPathItemRef.LgTarget.Target.WorkObject.Name;
        LActiveTool = LPpPathItemRef.Tool.Name;
      }
      else  //Find Prior target ref Tag, EndPoint, etc...
      {
        PathItem LgTargetRef = View.GetPriorMotionPathItemByIndex(LPpPathItemRef.Index, true, true, true);
        if (LgTargetRef != null)
        {
          LActiveWObj = LgTargetRef.LgTarget.Target.WorkObject.Name;
          LActiveTool = LgTargetRef.Tool.Name;
        }
      }

      int LActiveToolDataIndex = 0;
      m_ToolData.Items.Clear();
      if (!_isImportPathAsTemplate)
        m_ToolData.Items.Add("");

      IList DataList = LgTask.Task.FindDataDeclarationsByType(typeof(ABB.Robotics.RobotStudio.Stations.RsToolData));

      foreach (ABB.Robotics.RobotStudio.Stations.RsToolData Data in DataList)
      {
        m_ToolData.Items.Add(Data.Name);
        if (Data.Name == LActiveTool)
        {
          LActiveToolDataIndex = m_ToolData.Items.Count - 1;

          // store nominal stickout to store back in data
          LgPpTool LgPpTool = new LgPpTool(Data);
          // Stickout is captured only for the tool that matches the preselected one.
          _NominalStickout = LgPpTool.Properties.NominalStickOut;
        }
      }

      // Runs while _ControlActivated is false during activation, so setting the selection triggers
      // no handler work.
      m_ToolData.SelectedIndex = LActiveToolDataIndex;

      int LActiveWorkObjectIndex = 0;
      m_WObjData.Items.Clear();
      if (!_isImportPathAsTemplate)
        m_WObjData.Items.Add("");

      // Work objects are read from the station's active task, while tools come from the view's
      // task.
      DataList = LStation.ActiveTask.FindDataDeclarationsByType(typeof(ABB.Robotics.RobotStudio.Stations.RsWorkObject));
      foreach (ABB.Robotics.RobotStudio.Stations.RsWorkObject Data in DataList)
      {
        m_WObjData.Items.Add(Data.Name);
        if (Data.Name == LActiveWObj)
          LActiveWorkObjectIndex = m_WObjData.Items.Count - 1;
      }

      m_WObjData.SelectedIndex = LActiveWorkObjectIndex;
    }

    /// <summary>
    /// Fills the template combo from the tree's process template node and preselects the template
    /// named in the process section. If that name is not listed, the tree's active index is used,
    /// or 0 when it is out of range. The target-setting boxes are then loaded from the chosen
    /// template or the default parameters.
    /// </summary>
    private void UpdateProcessTemplates(ppUserControls.ItemListView View)
    {
      LgTask LgTask = new LgTask(_Task);
      PpBrowser PpBrowser = (PpBrowser)((ABB.Robotics.RobotStudio.Environment.Window)MainClass.m_BrowserToolWindow).Control;
      _ProcessesNode = PpBrowser.GetTemplateNode(View.ControllerIndex,
                                                 View.TaskIndex,
                                                 eNodeType.ProcessTemplates);
      m_ActiveProcess.Items.Clear();
      if (_ProcessesNode == null || _ProcessesNode.Nodes.Count == 0)
        return;

      //From ProcessSection
      String LApplicationTemplate = null;
      // The section's template name is searched for among the task's application template names;
      // without a match the selection falls back to the tree's index.
      String LActiveProcessName = _PathFile.XmlRapidDescription.ProcessSectionDescription.PpProcessName;
      String[] LNameArray = (String[])LgTask.GetNamesForAllPpApplicationTemplates().ToArray(typeof(String));
      for (int I = 0; I < LNameArray.Length; I++)
      {
        if (LNameArray[I] == LActiveProcessName)
        {
          LApplicationTemplate = LNameArray[I];
          break;
        }
      }

      int LIndexToBeShown = 0;

      for (int I = 0; I < _ProcessesNode.Nodes.Count; I++)
      {
        NodeProcess LNodeProcess = (NodeProcess)_ProcessesNode.Nodes[I].Tag;
        m_ActiveProcess.Items.Add(LNodeProcess.Process);
        if (LNodeProcess.Process.Name == LApplicationTemplate)
        {
          LIndexToBeShown = m_ActiveProcess.Items.Count - 1;
        }
      }

      if (LApplicationTemplate != null)
        m_ActiveProcess.SelectedIndex = LIndexToBeShown;
      else
      {

        //From active Process From TreeNode
        NodeProcesses LNodeProcesses = (NodeProcesses)_ProcessesNode.Tag;
        if (LNodeProcesses.ActiveProcessIndex < m_ActiveProcess.Items.Count)
          m_ActiveProcess.SelectedIndex = LNodeProcesses.ActiveProcessIndex;
        else
          m_ActiveProcess.SelectedIndex = 0;
      }

      Process LPpProcess = (Process)m_ActiveProcess.SelectedItem;
      m_ToolTip.SetToolTip(m_ActiveProcess, LPpProcess.ToolTipText);
      if (LPpProcess.ArcProcessProperties.ProcessParameters.Enabled)
        pvUpdateAppDepOffsetAngle(LPpProcess.ArcProcessProperties.ProcessParameters);
      else
        pvUpdateAppDepOffsetAngle(_DefaultProcessParameters);

    }

    /// <summary>
    /// Writes the current GUI values, converted to SI, into the given parameter set: approach and
    /// depart enable and offset, TCP position and torch angle. Unlike Offset and AngleXYS, no
    /// rotation sign is applied here.
    /// </summary>
    private void pvStoreAppDepOffsetAngle(ArcProcessParameters ProcessParameters)
    {
      //Approach 
      ArcApproachOffset LArcApproachOffset = ProcessParameters.ApproachOffset;
      LArcApproachOffset.Enabled = m_ModifyApproach.Checked;
      LArcApproachOffset.Offset.x = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[0].Value);
      LArcApproachOffset.Offset.y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[1].Value);
      LArcApproachOffset.Offset.z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_ApproachDist[2].Value);
      //Depart
      ArcDepartOffset LArcDepartOffset = ProcessParameters.DepartOffset;
      LArcDepartOffset.Enabled = m_ModifyDepart.Checked;
      LArcDepartOffset.Offset.x = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[0].Value);
      LArcDepartOffset.Offset.y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[1].Value);
      LArcDepartOffset.Offset.z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_DepartDist[2].Value);
      //Target
      ArcRobotConfiguration LArcRobotConfiguration = ProcessParameters.RobotConfiguration;
      LArcRobotConfiguration.TcpPosition.Value.x = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[0].Value);
      LArcRobotConfiguration.TcpPosition.Value.y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[1].Value);
      LArcRobotConfiguration.TcpPosition.Value.z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[2].Value);
      LArcRobotConfiguration.TorchAngle.Value.x = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[0].Value);
      LArcRobotConfiguration.TorchAngle.Value.y = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[1].Value);
      LArcRobotConfiguration.TorchAngle.Value.z = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_Angle[2].Value);
    }

    /// <summary>
    /// Loads a parameter set into the GUI; enabled parameters switch Use settings on but never off.
    /// Approach and depart boxes are enabled only when their checkbox is. With an electrode
    /// position, the displayed offset is derived from torch angles, electrode offset, extension and
    /// nominal stickout; otherwise the TCP position is shown.
    /// </summary>
    private void pvUpdateAppDepOffsetAngle(ArcProcessParameters ProcessParameters)
    {
      if (ProcessParameters.Enabled)
      {
        // User settings are activated
        this.UseTargetSettings = true;
      }

      //Approach 
      ArcApproachOffset LArcApproachOffset = ProcessParameters.ApproachOffset;
      m_ModifyApproach.Checked = LArcApproachOffset.Enabled;
      m_ApproachDist[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcApproachOffset.Offset.x);
      m_ApproachDist[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcApproachOffset.Offset.y);
      m_ApproachDist[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcApproachOffset.Offset.z);
      m_ApproachDist.Enabled = m_ModifyApproach.Checked;

      //Depart
      ArcDepartOffset LArcDepartOffset = ProcessParameters.DepartOffset;
      m_ModifyDepart.Checked = LArcDepartOffset.Enabled;
      m_DepartDist[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcDepartOffset.Offset.x);
      m_DepartDist[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcDepartOffset.Offset.y);
      m_DepartDist[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcDepartOffset.Offset.z);
      m_DepartDist.Enabled = m_ModifyDepart.Checked;

      //Target
      ArcRobotConfiguration LArcRobotConfiguration = ProcessParameters.RobotConfiguration;
      // Torch angles are always shown from the parameters; only the offset source differs between
      // the two branches.
      if (LArcRobotConfiguration.ElectrodePosition.Enable)
      {
        //calc offset and angle from electrode point position
        LgTargetMath TargetMath = new LgTargetMath();
        // position at reference frame (no offset)
        TargetMath.SetTargetLocationInRefFrame(new Vector3(), //any position is ok because it's only angle that is in transformation
                                               LArcRobotConfiguration.TorchAngle.Value.x,
                                               LArcRobotConfiguration.TorchAngle.Value.y,
                                               LArcRobotConfiguration.TorchAngle.Value.z);
        // set electrode point position
        TargetMath.SetOffsetFromStickOut(new Vector3(0,
                                                     LArcRobotConfiguration.ElectrodePosition.Offset,
                                                     LArcRobotConfiguration.ElectrodePosition.Extension),
                                         _NominalStickout);
        //show calc offset and angle
        m_Offset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(TargetMath.Offset.x);
        m_Offset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(-TargetMath.Offset.y); //physical meaning
        m_Offset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(TargetMath.Offset.z);
      }
      else
      {
        m_Offset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcRobotConfiguration.TcpPosition.Value.x);
        m_Offset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcRobotConfiguration.TcpPosition.Value.y);
        m_Offset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(LArcRobotConfiguration.TcpPosition.Value.z);
      }
      m_Angle[0].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(LArcRobotConfiguration.TorchAngle.Value.x);
      m_Angle[1].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(LArcRobotConfiguration.TorchAngle.Value.y);
      m_Angle[2].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(LArcRobotConfiguration.TorchAngle.Value.z);
    }

    private void EnableWorkObjectList(bool enable)
    {

    }

    /// <summary>
    /// Showing sets the pick cursor, activates the inputs and picking, and leaves OK enabled only
    /// when all picks are already complete; hiding resets the inputs and enables OK. It uses the
    /// graphic control that ActivateControl looked up.
    /// </summary>
    private void EnableDataInput(bool enable)
    {
      if (enable)
      {
        m_DataInput.Visible = true;
        m_GraphicControl.Cursor = m_pickCursor;
        pvActivateManualStartRefInput();
        EnableGraphicPick();
        m_OK.Enabled = pvAllDataEntered();
      }
      else
      {
        m_DataInput.Visible = false;
        m_GraphicControl.Cursor = Cursors.Default;
        DeactivateDataInputControl();
        m_OK.Enabled = true;
      }
    }

    /// <summary>
    /// Lists World, robot base, UCS and manual input at indices 0 to 3, then every work object of
    /// the task. The file's reference type picks the entry: manual input selects index 3 and shows
    /// the pickers, current active work object selects that work object or World if absent, and any
    /// other value is used directly as the index, so 1 means robot base.
    /// </summary>
    private void UpdateReferenceInputChoices()
    {
      LgTask LgTask = new LgTask(_Task);
      PpXmlRapidDescription PpXmlRapidDescription = _PathFile.XmlRapidDescription;

      inputWorldRefCoordSys = new WorldRefCoordSys();
      inputRobotBase = new LocalRefCoordSys(LgTask.Task.Mechanism.Name);
      inputRobotBase.Transform = LgTask.Task.Mechanism.Transform;
      inputUcsRefCoordSys = new UcsRefCoordSys();

      m_ImportReference.Enabled = true;
      m_ImportReference.Items.Clear();
      m_ImportReference.Items.Add(inputWorldRefCoordSys.Text);
      m_ImportReference.Items.Add(inputRobotBase.Text);
      m_ImportReference.Items.Add(inputUcsRefCoordSys.Text);
      m_ImportReference.Items.Add(strManualInput);
      int LImportReferenceSelectedIndex = 0;

      IList WobjList = LgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject));
      foreach (RsWorkObject Wobj in WobjList)
      {
        m_ImportReference.Items.Add(Wobj.Name);
        if (Wobj.Name == LgTask.Task.ActiveWorkObject.Name)
          LImportReferenceSelectedIndex = m_ImportReference.Items.Count - 1;
      }

      if (PpXmlRapidDescription.ReferenceType == (int)eReferenceCoordinateType.ManualInput)
      {
        m_ImportReference.SelectedIndex = 3;
        EnableDataInput(true);
        // For process sections the manual-input reference cannot be changed once selected.
        if (_isImportPathAsTemplate)
          m_ImportReference.Enabled = false;
      }
      else if (PpXmlRapidDescription.ReferenceType == (int)eReferenceCoordinateType.CurrentActiveWorkObject)
      {
        // set current workobject as reference, if not found in the present wobj list, world is chosen.
        m_ImportReference.SelectedIndex = LImportReferenceSelectedIndex;
        EnableDataInput(false);
      }
      else
      {
        // World=0,Robot=1 or UCS=2 but may be larger if there are more items then 3 in choicelist
        m_ImportReference.SelectedIndex = PpXmlRapidDescription.ReferenceType;
        EnableDataInput(false);
      }
    }

    /// <summary>
    /// Refills the shared frame list with World, the station's active work object frame and UCS,
    /// then restores the remembered selection.
    /// </summary>
    private void UpdateDataInputRefCoordSystem()
    {
      Station LStation = (Station)Project.ActiveProject;
      refCoordSys.Items.Clear();
      worldRefCoordSys = new WorldRefCoordSys("World");
      ucsRefCoordSys = new UcsRefCoordSys("UCS");
      parentRefCoordSys = new ParentRefCoordSys(LStation.ActiveTask.ActiveWorkObject.Name);
      parentRefCoordSys.Transform = LStation.ActiveTask.ActiveWorkObject.ObjectFrame;
      refCoordSys.Items.Add(worldRefCoordSys);
      refCoordSys.Items.Add(parentRefCoordSys);
      refCoordSys.Items.Add(ucsRefCoordSys);
      m_RefCoordSystem.RefCoordSys = refCoordSys;
      m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
    }

    /// <summary>
    /// Row 0 describes the three linear picks, row 1 the four circular picks; column 2 is the base
    /// plate normal in both rows, which is why CalcAngleSign reads the third input's face normal.
    /// Slot [0, 3] stays empty because linear uses three picks.
    /// </summary>
    private void pvInitializePosInputData()
    {
      posInputData = new PosInputData[2, 4];
      posInputData[0, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty, 16, (int)eGeometryFunction.SegmentStart, false, true);
      posInputData[0, 1] = new PosInputData(UIHelper.TextWeldEnd, string.Empty, 16, (int)eGeometryFunction.SegmentEnd, false, true);
      posInputData[0, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, (int)eGeometryFunction.Normal, true, true, true);

      posInputData[1, 0] = new PosInputData(UIHelper.TextWeldStart, string.Empty, 16, (int)eGeometryFunction.SegmentEnd, false, true);
      posInputData[1, 1] = new PosInputData(UIHelper.TextCircPoint, string.Empty, 16, (int)eGeometryFunction.SegmentEnd, false, true);
      posInputData[1, 2] = new PosInputData(UIHelper.TextBasePlate, UIHelper.TextBasePlateNormal, 16, (int)eGeometryFunction.Normal, true, true, true);
      posInputData[1, 3] = new PosInputData(UIHelper.TextEndCircle, string.Empty, 16, (int)eGeometryFunction.SegmentEnd, false, true);
      _AutoIncrementEnabled = true;
    }

    /// <summary>
    /// Creates the list instance shared with the reference combo and the PosInputs; later rebuilds
    /// clear and refill it rather than replacing it.
    /// </summary>
    private void pvInitializeRefSystem()
    {
      refCoordSys = new RefCoordSys();
    }

    /// <summary>
    /// Inactive inputs pass the check; active ones must be valid and distinct, and a circular
    /// section must also form a valid arc. On success the manual reference frame is recomputed, so
    /// every caller that gets true also refreshes _manualInputRefFrame.
    /// </summary>
    private bool pvAllDataEntered()
    {
      for (int i = 0; i < posInputs.Length; ++i)
      {
        if (pvPsInputsDataNotValid(posInputs, i))
          return false;
      }


      if (m_activeManualInputType == e_FirstTargetType.Circular)
      {
        if (!IsValidCircleSegment())
          return false;
      }

      _manualInputRefFrame = getManualInputRefFrame();
      return true;
    }

    /// <summary>
    /// An active input fails if its pick is not valid or if it lies within 0.0001 (0.1 mm in
    /// metres) of another active input; the closeness case also logs an error. Inactive inputs
    /// never fail.
    /// </summary>
    private bool pvPsInputsDataNotValid(PosInput[] posInputs, int Index)
    {
      if (posInputs[Index].IsActive)
      {
        if (!posInputs[Index].PickPositionValid)
        {
          return true;
        };
        for (int i = 0; i < posInputs.Length; ++i)
        {
          if ((Index != i) && posInputs[i].IsActive)
          {
            Vector3 Vec = posInputs[Index].Position.Subtract(posInputs[i].Position);
            if (Vec.Length() < 0.0001)
            {
              Helper.OutputLog(LogMessageSeverity.Error, ControlHeaderText + ": ", Properties.Resources.OUTPUT_TARGETS_TOO_CLOSE);
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Fits a circle through start, circular point and end, then requires start to mid plus mid to
    /// end to be at most 180 degrees and the start to end angle to exceed each part. For example 60
    /// plus 60 with 120 overall passes; 100 plus 100 fails. A failed fit or an exception counts as
    /// invalid and logs an error.
    /// </summary>
    private bool IsValidCircleSegment()
    {
      bool LCircleSegmentValid = false;
      Vector3 LCenter = new Vector3(0, 0, 0);
      Vector3 LAxis = new Vector3(0, 0, 0);
      double LRadius;

      try
      {
        if (MathFunctions.ThreePointCircle(posInputs[0].Position, posInputs[1].Position, posInputs[3].Position, out LRadius, out LCenter, out LAxis))
        {
          //Angle between endpoint vectors must be less than 180 degrees to be valid

          Vector3 LStartPointVector = posInputs[0].Position.Subtract(LCenter);
          LStartPointVector.Normalize();
          Vector3 LCircularPointVector = posInputs[1].Position.Subtract(LCenter);
          LCircularPointVector.Normalize();
          Vector3 LEndPointVector = posInputs[3].Position.Subtract(LCenter);
          LEndPointVector.Normalize();

          double LStartCircAngle = LStartPointVector.Angle(LCircularPointVector);
          double LCircEndAngle = LCircularPointVector.Angle(LEndPointVector);
          double LStartEndAngle = LStartPointVector.Angle(LEndPointVector);

          if (((LStartCircAngle + LCircEndAngle) <= Math.PI) // adds up to<= 180 degrees) 
              && LStartEndAngle > LStartCircAngle
              && LStartEndAngle > LCircEndAngle)
            LCircleSegmentValid = true;
        }
      }
      catch { }

      if (LCircleSegmentValid == false)
      {
        Helper.OutputLog(LogMessageSeverity.Error, ControlHeaderText + " " + Properties.Resources.MSG_InvalidCircleSegment, Properties.Resources.MSG_CirularAngleLessThan180Deg);
      }

      return LCircleSegmentValid;
    }

    /// <summary>
    /// Initialises all five inputs with the shared frame list, activates three or four with their
    /// pick data and marker radius, and stacks the active ones below the reference combo. The first
    /// input receives the arrow, OK is disabled and auto-advance is switched on.
    /// </summary>
    private void pvActivateManualStartRefInput()
    {
      double LMarkerRadius = AppSettings.Global.TemporaryObjectSizes.SphereRadius;

      for (int i = 0; i < posInputs.Length; ++i)
      {
        posInputs[i].InitControl(i, (int)eFunctionRefSystem.UseThreePoints, refCoordSys);
      }

      //Activate and show inputs
      if (m_activeManualInputType == e_FirstTargetType.Linear)
      {
        posInputs[0].ActivateControl(posInputData[0, 0], LMarkerRadius);
        posInputs[1].ActivateControl(posInputData[0, 1], LMarkerRadius);
        posInputs[2].ActivateControl(posInputData[0, 2], LMarkerRadius);
      }
      else
      {
        posInputs[0].ActivateControl(posInputData[1, 0], LMarkerRadius);
        posInputs[1].ActivateControl(posInputData[1, 1], LMarkerRadius);
        posInputs[2].ActivateControl(posInputData[1, 2], LMarkerRadius);
        posInputs[3].ActivateControl(posInputData[1, 3], LMarkerRadius);
      }

      int LLeft = m_RefCoordSystem.Top + m_RefCoordSystem.Height + 4;

      for (int i = 0; i < posInputs.Length; ++i)
      {
        if (posInputs[i].IsActive)
        {
          posInputs[i].Visible = true;
          posInputs[i].Top = LLeft;
          LLeft += posInputs[i].Height + 2;
        }
        else
        {
          posInputs[i].Visible = false;
        }
      }

      m_DataInput.ClientSize = new System.Drawing.Size(m_DataInput.ClientSize.Width, LLeft + 4);

      m_ActivePosInput = posInputs[0];
      m_ActivePosInput.ShowArrow = true;
      m_OK.Enabled = false;
      _AutoIncrementEnabled = true;
    }

    /// <summary>
    /// Moves the arrow to the next input only if it exists and is active; after the last active
    /// pick the arrow stays where it is.
    /// </summary>
    private void SelectNexPosInputControl()
    {
      int LIndex = m_ActivePosInput.Index;
      if ((LIndex + 1 < posInputs.Length) && posInputs[LIndex + 1].IsActive)
      {
        m_ActivePosInput.ShowArrow = false;
        m_ActivePosInput = posInputs[LIndex + 1];
        m_ActivePosInput.ShowArrow = true;
      }
    }

    private void VisualStyle_ThemeChanged(object sender, EventArgs e)
    {
      SetThemedBackColorForTabs();
    }

    /// <summary>
    /// Runs only when the blank tool or work object entry is selected: names used in the file but
    /// not declared in the task are listed. The message starts with two header lines, so a count
    /// above two means at least one is missing, and Cancel in the warning returns false.
    /// </summary>
    private bool pvDataIsValidInTask(LgTask LgTask)
    {
      //Check Tool
      if (this.ToolName == "")
      {
        ArrayList LArr = _PathFile.XmlRapidDescription.UsedToolNames();
        ArrayList LMessage = new ArrayList();
        LMessage.Add(Properties.Resources.MSG_MissingTools);
        LMessage.Add(Properties.Resources.MSG_FollowingToolsAreMissing);
        for (int i = 0; i < LArr.Count; ++i)
        {
          if (LgTask.FindToolData((string)LArr[i]) == null)
            LMessage.Add((string)LArr[i]);
        }
        if (LMessage.Count > 2)
        {
          LMessage.Add(" ");
          LMessage.Add(Properties.Resources.MSG_AddMissingTools);
          LMessage.Add(Properties.Resources.MSG_ActiveToolWillBeUsed);
          DialogResult LResult = ShowDataMissingMessageBox((LgTask.Task.Name + " " + ControlHeaderText), LMessage);
          if (LResult == DialogResult.Cancel) return false;
        }
      }
      //Check WobjData
      if (this.WorkObjectName == "")
      {
        ArrayList LArr = _PathFile.XmlRapidDescription.UsedWorkObjectNames();
        ArrayList LMessage = new ArrayList();
        LMessage.Add(Properties.Resources.MSG_MissingWorkObjects);
        LMessage.Add(Properties.Resources.MSG_FollowingWorkObjectsAreMissing);
        for (int i = 0; i < LArr.Count; ++i)
        {
          if (LgTask.FindWorkObject((string)LArr[i]) == null)
            LMessage.Add((string)LArr[i]);
        }
        if (LMessage.Count > 2)
        {
          LMessage.Add(" ");
          LMessage.Add(Properties.Resources.MSG_AddMissingWorkObjects);
          LMessage.Add(Properties.Resources.MSG_ActiveWorkObjectsWillBeUsed);
          DialogResult LResult = ShowDataMissingMessageBox((LgTask.Task.Name + " " + ControlHeaderText), LMessage);
          if (LResult == DialogResult.Cancel) return false;
        }
      }

      return true;
    }
    #endregion

    /// <summary>
    /// Joins the lines with CRLF and returns the user's OK or Cancel answer.
    /// </summary>
    private DialogResult ShowDataMissingMessageBox(string Header, ArrayList MessageList)
    {
      string LCaption = UIHelper.TextApplicationName + " " + Header;
      string LMessage = string.Empty;
      for (int i = 0; i < MessageList.Count; i++)
        LMessage = LMessage + MessageList[i].ToString() + "\r\n";
      return MessageBox.Show(LMessage, LCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
    }



    #region Control Events
    /// <summary>
    /// Index 3 is manual input and shows the pickers; any other choice hides them and resets the
    /// picks.
    /// </summary>
    private void m_ImportReference_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (_ControlActivated)
      {
        if (m_ImportReference.SelectedIndex == 3)
        {
          EnableDataInput(true);
        }
        else
        {
          EnableDataInput(false);
        }
      }
    }



    /// <summary>
    /// A face pick is accepted only when the active input selects faces and the face normal can be
    /// updated at the picked point; a point pick is accepted when the input does not select faces,
    /// even if a face was hit. After each pick, complete data enables OK, otherwise the arrow moves
    /// on or stays, and any exception only goes to the debug log.
    /// </summary>
    protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
    {
      try
      {
        if (m_ActivePosInput != null)
        {

          if (e.PickedObject == null) return;

          int LActiveType = (int)m_activeManualInputType;
          int LActiveIndex = m_ActivePosInput.Index;

          if (e.PickedObject is Face && m_ActivePosInput.SelectFace)
          {
            posInputData[LActiveType, LActiveIndex] = m_ActivePosInput.GetActivePosInputData();

            LgPpFace LFace = new LgPpFace((Face)e.PickedObject);
            if (LFace.UpdateNormalVector(e.PickedPosition))
            {
              m_ActivePosInput.Matrix = LFace.AlignedMatrix;

              if (pvAllDataEntered())
              {
                m_OK.Enabled = true;
                m_ActivePosInput.ShowArrow = true;
              }
              else
              {
                m_OK.Enabled = false;
                if (_AutoIncrementEnabled)
                  SelectNexPosInputControl();
                else
                  m_ActivePosInput.ShowArrow = true;
              }
            }
          }
          else if (!m_ActivePosInput.SelectFace)
          {
            posInputData[LActiveType, LActiveIndex] = m_ActivePosInput.GetActivePosInputData();
            m_ActivePosInput.Matrix = new Matrix4(e.PickedPosition);

            if (pvAllDataEntered())
            {
              m_OK.Enabled = true;
              m_ActivePosInput.ShowArrow = true;
            }
            else
            {
              m_OK.Enabled = false;
              if (_AutoIncrementEnabled)
                SelectNexPosInputControl();
              else
                m_ActivePosInput.ShowArrow = true;
            }
          }
        }
      }
      catch { Helper.OutputLogDebug("GraphicPicker_GraphicPick: catch"); }
    }

    /// <summary>
    /// Refreshes the displayed coordinates of every valid pick, for use after the reference frame
    /// or the work object changes.
    /// </summary>
    private void pvUpdateNumTextBoxArrays()
    {
      try
      {
        for (int i = 0; i < posInputs.Length; ++i)
        {
          if (posInputs[i].PickPositionValid)
            posInputs[i].UpdateNumTextBoxArray();
        }
      }
      catch { Helper.OutputLogDebug("UpdateNumTextBoxArrays: catch"); }
    }

    /// <summary>
    /// Remembers the chosen frame so it survives rebuilds of the frame list.
    /// </summary>
    private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
    {
      if (_ControlActivated)
      {
        _SelectedRefCoordIndex = m_RefCoordSystem.SelectedIndex;
        pvUpdateNumTextBoxArrays();
      }
    }

    /// <summary>
    /// Builds a frame at the start point whose first axis points to the end point and whose third
    /// axis follows the plate normal, then takes the plate point's local y. With start (0,0,0), end
    /// (1,0,0), normal (0,0,1), the plate point (0,-2,0) gives y = -2 and a sign of -1, while
    /// (0,2,0) gives +1.
    /// </summary>
    private int CalcAngleSign(Vector3 Trans, Vector3 PosX, Vector3 NormalPos, Vector3 zv)
    {
      Vector3 LUnitY = PosX - Trans;
      LUnitY.Normalize();

      //construct rotation matrix qt.Z along specified vector and qt.X along specified y-vector 
      Vector3 LUnitZ = zv;
      LUnitZ.Normalize();

      Vector3 LUnitX = LUnitZ.Cross(LUnitY);
      // Recomputing z from the y and x axes makes the three axes orthogonal even when the normal
      // is not perpendicular to the path direction.
      LUnitZ = LUnitY.Cross(LUnitX);

      // check rotation with calculated rotation matrix 
      Matrix4 TestMatrix = new Matrix4(Trans);  //Defined as original
      TestMatrix.x = new Vector4(LUnitY, 0);          //eXchanged with Y  z()  - application coordinate system direction 
      TestMatrix.y = new Vector4(LUnitX, 0);          //eXchanged with y  x    perpendicular
      TestMatrix.z = new Vector4(LUnitZ, 0);          //eXchanged with z  y    perpendicular
      Vector3 TestVec = TestMatrix.Inverse().MultiplyPoint(NormalPos);

      int LSign;
      if (TestVec.y < 0)   // inverted coordinate system, the "y"-axis proejection indicates which side of the  
        LSign = -1;
      else
        LSign = 1;

      return LSign;
    }

    /// <summary>
    /// Writes the selection back to the tree node so the next activation can fall back to it, then
    /// reloads the tooltip and the target settings of the chosen template.
    /// </summary>
    private void m_ActiveProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_ControlActivated) // Prevent from updating node if DummyProcess item is selected
      {
        NodeProcesses LNodeProcesses = (NodeProcesses)_ProcessesNode.Tag;
        LNodeProcesses.ActiveProcessIndex = m_ActiveProcess.SelectedIndex;
        Process LPpProcess = (Process)m_ActiveProcess.SelectedItem;

        m_ToolTip.SetToolTip(m_ActiveProcess, LPpProcess.ToolTipText);

        if (LPpProcess.ArcProcessProperties.ProcessParameters.Enabled)
          pvUpdateAppDepOffsetAngle(LPpProcess.ArcProcessProperties.ProcessParameters);
        else
          pvUpdateAppDepOffsetAngle(_DefaultProcessParameters);
      }
    }

    /// <summary>
    /// The flag is cleared while the frame list is rebuilt, so the reference combo's own change
    /// handler does nothing, and the displayed picks are then refreshed once explicitly.
    /// </summary>
    private void m_WObjData_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_ControlActivated)
      {
        _ControlActivated = false;

        RsWorkObject LWorkObject = this.SelectedWorkObject;
        if (LWorkObject != null)
        {
          refCoordSys.Items.Clear();
          worldRefCoordSys = new WorldRefCoordSys();
          ucsRefCoordSys = new UcsRefCoordSys();
          parentRefCoordSys = new ParentRefCoordSys(LWorkObject.Name);
          parentRefCoordSys.Transform = LWorkObject.ObjectFrame;
          refCoordSys.Items.Add(worldRefCoordSys);
          refCoordSys.Items.Add(parentRefCoordSys);
          refCoordSys.Items.Add(ucsRefCoordSys);
          m_RefCoordSystem.RefCoordSys = refCoordSys;
          m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
          pvUpdateNumTextBoxArrays();
        }

        _ControlActivated = true;
      }
    }

    /// <summary>
    /// Shows the selected template's tooltip text in a message box.
    /// </summary>
    private void m_ShowProcInfo_Click(object sender, EventArgs e)
    {
      Process LPpProcess = (Process)m_ActiveProcess.SelectedItem;
      MessageBox.Show(LPpProcess.ToolTipText, UIHelper.TextApplicationName + " Process: " + LPpProcess.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Clicking the input that already shows the arrow turns picking off. Clicking another input
    /// moves the arrow there and turns picking on; if all data is already complete, the view is
    /// centred on it and auto-advance stops.
    /// </summary>
    private void PosInput_SelectPosInput(Object r, EventArgs e)
    {
      if (m_ActivePosInput == null)
        return;

      PosInput LPosInput = (PosInput)r;

      if (m_ActivePosInput.ShowArrow && LPosInput.Index == m_ActivePosInput.Index)
      {
        //Unselect
        DisableGraphicPick();
        m_ActivePosInput.ShowArrow = false;
        return;
      }

      m_ActivePosInput.ShowArrow = false;
      m_ActivePosInput = (PosInput)r;
      m_ActivePosInput.ShowArrow = true;

      if (pvAllDataEntered())
      {
        m_ActivePosInput.SetViewCenter();
        _AutoIncrementEnabled = false;  // the user has selected a point sequence manually reset to manual selection.
      }
      EnableGraphicPick();
    }

    /// <summary>
    /// Typed changes in a PosInput re-evaluate completeness, which also recomputes the manual
    /// reference frame.
    /// </summary>
    private void PosInput_ValueChanged(Object r, EventArgs e)
    {
      m_OK.Enabled = pvAllDataEntered();
    }

    /// <summary>
    /// Enables the target-setting group only while Use settings is checked.
    /// </summary>
    private void UseTargetSetting_CheckChanged(object sender, EventArgs e)
    {
      if (_ControlActivated)
      {
        if (m_bUseTargetSetting.Checked)
          m_grTargetSetting.Enabled = true;
        else
          m_grTargetSetting.Enabled = false;
      }
    }

    /// <summary>
    /// Unchecking locks the import reference and hides the pickers. Checking again re-enables the
    /// combo only for plain paths, and shows the pickers if manual input is selected. This handler
    /// runs even while the control is inactive.
    /// </summary>
    private void m_CreateNewProgramData_CheckedChanged(object sender, EventArgs e)
    {
      if (m_CreateNewProgramData.Checked == false)
      {
        m_ImportReference.Enabled = false;
        EnableDataInput(false);
      }
      else
      {
        if (!_isImportPathAsTemplate)
          m_ImportReference.Enabled = true;
        if (m_ImportReference.SelectedIndex == 3)
          EnableDataInput(true);
      }
    }
    #endregion
  }
}
