/*
 * Lets the user create a new part or edit an existing one in a robot task. The part has a name,
 * the RAPID module it goes in, the list of paths it runs, service paths to run before and after,
 * optional partdata fields and per-part inline sync settings. A caller first calls one of the two
 * InitRsObjects overloads. Each binds the task, builds the task check boxes and path lists,
 * attaches the change handlers and only then clears _blockEventFlag, so handlers react only to
 * later edits. Change handlers check names in the task scope and report through SendOKEnabled,
 * SendApplyEnabled, the ErrorProvider and the output log. ApplyChanges and pvDataIsValidInTask
 * turn the screen into ModuleName and PartDataDataDescription, checking names in the owning task
 * and optionally in every other checked task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;
using ProcessPac.CAPI;
using ProcessPac.TreeViewUserControls;
using ProcessPac.Common;
using ProcessPac.ppSupport;
using ProcessPac.GenericData;

namespace ProcessPac.TreeViewUserControls
{
  /// <summary>
  /// Holds the per-screen state in the fields below. _blockEventFlag, SendOKEnabled,
  /// SendApplyEnabled, CreateGenDataEventData and SendCreateGenDataEvent are inherited, not
  /// declared here.
  /// </summary>
  public class ucPartProperties : UCBase
  {
    /// <summary>
    /// Records that Apply has already been reported as enabled, so pvSendEnableApply raises
    /// SendApplyEnabled only once. Nothing in this class sets it back to false.
    /// </summary>
    private bool _ApplyEnabled;
    /// <summary>
    /// While these three flags are true, a part name accepted by m_PartName_TextChanged is copied
    /// into the description, the module name ("m" + name) and the first path box. Only the new-part
    /// InitRsObjects sets them, and each is cleared once the user edits its own field.
    /// </summary>
    private bool _AutoFillDescription;
    private bool _AutoFillFirstPathName;
    private bool _AutoFillModuleName;
    /// <summary>
    /// Number of path-name clashes found in other checked tasks. cb_CheckedChanged adds or
    /// subtracts per task, and PathProc_TextChanged resets it to zero and recounts over all checked
    /// tasks. Ok is re-enabled only when it is zero.
    /// </summary>
    private int _invalidPathNamesCount;
    private LgController _lgController;
    private LgTask _lgTask;
    /// <summary>
    /// Filled on the first entry into the module combo and stays null until then, which
    /// pvGetModuleName allows for.
    /// </summary>
    private PpModuleInfoList _ModuleInfoList;
    /// <summary>
    /// Set by ApplyChanges when the derived module or partdata name differs from the last applied
    /// one, so pvDataIsValidInTask re-checks only those names. Once set, they stay true.
    /// </summary>
    private bool _moduleNameChanged;
    private bool _partDataNameChanged;
    /// <summary>
    /// Set only by the edit-mode InitRsObjects. It stays null for a new part.
    /// </summary>
    private RsPathProcedure partProcedure;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ComboBox m_cmbModuleName;
    private System.Windows.Forms.Label m_lbModuleName;
    private System.Windows.Forms.Label m_lbPartName;
    private System.Windows.Forms.TextBox m_tbPartName;
    private System.Windows.Forms.Panel m_PathList;
    private System.Windows.Forms.Label m_lbPathList;
    private System.Windows.Forms.Label m_lbDescription;
    private System.Windows.Forms.TextBox m_Description;
    private System.Windows.Forms.GroupBox m_grTasks;
    private System.Windows.Forms.Button m_AddPath;
    private System.Windows.Forms.Label m_lbValidOnStations;
    private System.Windows.Forms.Label m_lbPlcCode;
    private System.Windows.Forms.MaskedTextBox m_PlcCode;
    private System.Windows.Forms.Label m_lbImageFile;
    private System.Windows.Forms.PictureBox m_Image;
    private System.Windows.Forms.Label m_ImageFile;
    private System.Windows.Forms.MaskedTextBox m_ValidOnStations;
    private System.Windows.Forms.Button m_ChangeImage;
    private System.Windows.Forms.Label m_lbPartUrl;
    private System.Windows.Forms.Label m_lbAdvPart;
    private System.Windows.Forms.ComboBox m_PathBefore;
    private System.Windows.Forms.Label m_lbPathBefore;
    private System.Windows.Forms.Label m_lbPathAfter;
    private System.Windows.Forms.ComboBox m_PathAfter;
    private System.Windows.Forms.TextBox m_PartUrl;
    private System.Windows.Forms.GroupBox m_grPartData;
    private System.Windows.Forms.CheckBox m_IncludePartData;
    private System.Windows.Forms.ComboBox m_AdvPart;
    private System.Windows.Forms.Label m_ImageSize;
    private System.Windows.Forms.Label m_lbImageSize;
    private System.Windows.Forms.ToolTip m_ToolTip;
    private System.Windows.Forms.Label m_DataName;
    private System.Windows.Forms.GroupBox _grPathList;
    private System.Windows.Forms.ErrorProvider ErrorProviderControl;
    private System.Windows.Forms.GroupBox m_grInlineSetting;
    private System.Windows.Forms.CheckBox m_ckbAirAsInline;
    private System.Windows.Forms.CheckBox m_ckbAppDepAsInline;
    private System.Windows.Forms.CheckBox m_ckbSearchAsInline;
    private System.Windows.Forms.CheckBox m_ckbProcessAsInline;
    private System.Windows.Forms.CheckBox m_ckbOverrideTaskProperties;

    #region Constructor
    /// <summary>
    /// Events stay blocked until an InitRsObjects overload clears the flag. Handlers that test
    /// _blockEventFlag therefore ignore the control setup done before then, while _lgTask is still
    /// null.
    /// </summary>
    public ucPartProperties()
    {
      _blockEventFlag = true;
      InitializeComponent();
      BuildControls();

      _lgController = null;
      _lgTask = null;
    }

    /// <summary>
    /// Replaces the fixed label texts from InitializeComponent with resource strings and attaches
    /// tooltips. It must run after InitializeComponent, because it uses the controls created there.
    /// </summary>
    void BuildControls()
    {
      m_lbPartName.Text = Properties.Resources.Label_PartName;
      m_ToolTip.SetToolTip(m_tbPartName, Properties.Resources.Tooltip_PartName);

      m_lbModuleName.Text = Properties.Resources.Label_ModuleName;
      m_ToolTip.SetToolTip(m_cmbModuleName, Properties.Resources.Tooltip_ModuleName);

      m_IncludePartData.Text = Properties.Resources.Label_IncludePartData;
      m_ToolTip.SetToolTip(m_IncludePartData, Properties.Resources.Tooltip_IncludePartData);

      m_lbDescription.Text = Properties.Resources.Label_Description;
      m_ToolTip.SetToolTip(m_Description, Properties.Resources.Tooltip_Description);

      m_lbPartUrl.Text = Properties.Resources.Label_PartUrl;
      m_ToolTip.SetToolTip(m_PartUrl, Properties.Resources.Tooltip_PartUrl);

      m_grTasks.Text = Properties.Resources.Label_RunInTasks;

      m_lbValidOnStations.Text = Properties.Resources.Label_ValidOnStations;
      m_ToolTip.SetToolTip(m_ValidOnStations, Properties.Resources.Tooltip_ValidOnStations);

      m_lbPlcCode.Text = Properties.Resources.Label_PlcCode;
      m_ToolTip.SetToolTip(m_PlcCode, Properties.Resources.Tooltip_PlcCode);

      m_lbAdvPart.Text = Properties.Resources.Label_AdvPart;
      m_ToolTip.SetToolTip(m_AdvPart, Properties.Resources.Tooltip_AdvPart);

      m_lbImageFile.Text = Properties.Resources.Label_ImageFile;
      m_lbImageSize.Text = Properties.Resources.Label_ImageSize;
      m_ToolTip.SetToolTip(m_ChangeImage, Properties.Resources.Tooltip_SelectImageFile);

      m_lbPathBefore.Text = Properties.Resources.Label_PathBefore;
      m_ToolTip.SetToolTip(m_PathBefore, Properties.Resources.Tooltip_PathBefore);

      m_lbPathList.Text = Properties.Resources.Label_PathList;
      UIHelper.DefineButton(this, m_AddPath, eInterfaceButtonType.Add);

      m_lbPathAfter.Text = Properties.Resources.Label_PathAfter;
      m_ToolTip.SetToolTip(m_PathAfter, Properties.Resources.Tooltip_PathAfter);
    }
    #endregion

    #region EventLogic

    /// <summary>
    /// Passes enable on to SendOKEnabled only when part name, module name, the first path box,
    /// stations and PLC code are all non-blank. Otherwise it marks each blank field with an error
    /// and sends false. When all fields are filled and enable is false, SetScreenError finds
    /// nothing blank, so only false is sent. Example: an empty part name with enable true marks
    /// m_tbPartName and sends false.
    /// </summary>
    void pvSendEnableOk(bool enable)
    {
      string PartNameVal = m_tbPartName.Text.Trim();
      string ModuleNameVal = m_cmbModuleName.Text != null ? m_cmbModuleName.Text.Trim() : String.Empty;
      string PathListFirstPath = String.Empty;
      // Only the first path box counts here, so later boxes may be blank without blocking Ok at
      // this step.
      if (m_PathList.Controls.Count > 0)
        PathListFirstPath = ((TextBox)m_PathList.Controls[0]).Text.Trim();
      string StationVal = m_ValidOnStations.Text.Trim();
      string PlcCodeVal= m_PlcCode.Text.Trim();

      if (m_PathList.Controls != null && m_tbPartName.Text != null && m_cmbModuleName.Text != null && m_ValidOnStations.Text != null && m_PlcCode.Text != null)
      {
        if (PartNameVal!=String.Empty && ModuleNameVal != String.Empty && PathListFirstPath != String.Empty && StationVal != String.Empty && PlcCodeVal != String.Empty)
        {
          if (enable == false)
            SetScreenError(PartNameVal, ModuleNameVal, PathListFirstPath, StationVal, PlcCodeVal);

          SendOKEnabled(enable);
        }
        else
        {
          SetScreenError(PartNameVal, ModuleNameVal, PathListFirstPath, StationVal, PlcCodeVal);
          enable = false;
          SendOKEnabled(enable);
        }
      }
      else
      {
        SetScreenError(PartNameVal, ModuleNameVal, PathListFirstPath, StationVal, PlcCodeVal);
        enable = false;
        SendOKEnabled(enable);
      }
    }

    /// <summary>
    /// Flags each blank field in the ErrorProvider. Filled fields keep whatever error they already
    /// had, since nothing is cleared here.
    /// </summary>
    void SetScreenError(string partname, string modulename, string pathlist, string validOnStations, string plcCode)
    {
      if (partname == String.Empty)
        DisplayScreenError(m_tbPartName);
      if (modulename == String.Empty)
        DisplayScreenError(m_cmbModuleName);
      if (pathlist == String.Empty)
        DisplayScreenError(m_PathList);
      if (validOnStations == String.Empty)
        DisplayScreenError(m_ValidOnStations);
      if (plcCode == String.Empty)
        DisplayScreenError(m_PlcCode);
    }

    /// <summary>
    /// Also writes to the output log under the current task's name, so _lgTask must be set before
    /// the first call.
    /// </summary>
    void DisplayScreenError(Control ctrl)
    {
      ErrorProviderControl.SetError(ctrl as Control, Properties.Resources.OUTPUT_NotAValidRapidName);
      Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name, Properties.Resources.OUTPUT_NotAValidRapidName);
    }

    /// <summary>
    /// Raises SendApplyEnabled(true) at most once and does nothing while _ApplyEnabled stays true.
    /// The new-part InitRsObjects sets _ApplyEnabled to true, so in that mode it never sends.
    /// </summary>
    void pvSendEnableApply()
    {
      if (!_ApplyEnabled)
      {
        _ApplyEnabled = true;
        SendApplyEnabled(_ApplyEnabled);
      }
    }
    #endregion


    #region Public Properites
    /// <summary>
    /// Read live from the text box with double quotes removed, so it reflects edits that have not
    /// been applied yet.
    /// </summary>
    public string PartName { get { return Helper.RemoveDoubleQuotes(m_tbPartName.Text); } }
    /// <summary>
    /// Set only in ApplyChanges, so it is null until the first apply.
    /// </summary>
    public string ModuleName { get; private set; }
    public bool IncludePartData { get { return m_IncludePartData.Checked; } }
    /// <summary>
    /// Created by InitRsObjects either from the task's existing partdata or from the first default
    /// partdata, then updated in place by ApplyChanges.
    /// </summary>
    public PpGenericDataDescription PartDataDataDescription { get; private set; }
    /// <summary>
    /// The disabled entry at index 0 maps to an empty string, so callers get an empty string when
    /// no path before is chosen. PathAfterName below works the same way.
    /// </summary>
    public string PathBeforeName
    {
      get
      {
        string PathBefore = (string)m_PathBefore.SelectedItem;
        if (PathBefore == Properties.Resources.FUNCTION_DISABLED)
          return String.Empty;
        else
          return PathBefore;
      }
    }
    public string PathAfterName
    {
      get
      {
        string PathAfter = (string)m_PathAfter.SelectedItem;
        if (PathAfter == Properties.Resources.FUNCTION_DISABLED)
          return String.Empty;
        else
          return PathAfter;
      }
    }

    /// <summary>
    /// One entry per text box in m_PathList, in panel order, with double quotes removed. Boxes that
    /// PathProc_TextChanged removed no longer appear.
    /// </summary>
    public string[] PathList
    {
      get
      {
        string[] PathList = new string[m_PathList.Controls.Count];
        for (int x = 0; x < m_PathList.Controls.Count; x++)
        {
          TextBox tb = (TextBox)m_PathList.Controls[x];
          PathList[x] = Helper.RemoveDoubleQuotes(tb.Text);
        }
        return PathList;
      }
    }
    /// <summary>
    /// Write-only. It enables or disables the path boxes that exist now, so boxes added later keep
    /// their own default Enabled state.
    /// </summary>
    public bool PathListModifiable
    {
      set
      {
        if (value == true)
        {
          for (int x = 0; x < m_PathList.Controls.Count; x++)
          {
            TextBox tb = (TextBox)m_PathList.Controls[x];
            tb.Enabled = true;
          }
        }
        else
        {
          for (int x = 0; x < m_PathList.Controls.Count; x++)
          {
            TextBox tb = (TextBox)m_PathList.Controls[x];
            tb.Enabled = false;
          }
        }
      }
    }

    /// <summary>
    /// Counts the checked task boxes other than the current task's own box, which pvFillTasksGrid
    /// always checks and disables.
    /// </summary>
    public int SelectedOtherTasksCount
    {
      get
      {
        int otCount = 0;
        for (int ix = 0; ix < m_grTasks.Controls.Count; ix++)
        {
          CheckBox cb = (CheckBox)m_grTasks.Controls[ix];
          if (cb.Checked && cb.Text != _lgTask.Task.Name)
            otCount++;
        }
        return otCount;
      }
    }

    /// <summary>
    /// Returns the controller task indices read from each box's Tag, in panel order. The array is
    /// sized by SelectedOtherTasksCount, so both loops must use the same filter or the index will
    /// run past the end.
    /// </summary>
    public int[] SelectedOtherTasksIndexList
    {
      get
      {
        int otdix = 0;
        int[] otIndexList = new int[SelectedOtherTasksCount];
        RsIrc5Controller Irc5Controller = (RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent;
        for (int ix = 0; ix < m_grTasks.Controls.Count; ix++)
        {
          CheckBox cb = (CheckBox)m_grTasks.Controls[ix];
          if (cb.Checked && cb.Text != _lgTask.Task.Name)
          {
            otIndexList[otdix] = (int)cb.Tag;
            otdix++;
          }
        }
        return otIndexList;
      }
    }
    /// <summary>
    /// Runs pvDataIsValidInTask for the current task and, when asked, for each other checked task,
    /// stopping at the first failure. Each call goes through ApplyChanges, so after this returns
    /// the public properties hold the screen values.
    /// </summary>
    public Boolean DataIsValid(Boolean CheckMutlippleTasks)
    {
      if (!pvDataIsValidInTask(_lgTask))
        return false;

      if (CheckMutlippleTasks)
      {
        RsIrc5Controller Irc5Controller = (RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent;
        for (int ix = 0; ix < m_grTasks.Controls.Count; ix++)
        {
          CheckBox cb = (CheckBox)m_grTasks.Controls[ix];
          if (cb.Checked && cb.Text != _lgTask.Task.Name)
          {
            // Tag holds the index into the controller's task collection, set by pvFillTasksGrid.
            LgTask otherTask = new LgTask(Irc5Controller.Tasks[(int)cb.Tag]);
            if (!pvDataIsValidInTask(otherTask))
              return false;
          }
        }
      }
      return  true;
    }
    #endregion

    #region Internal Methods

    #region Init
    /// <summary>
    /// Sets up the control for a new part. InitPartName is turned into a name the task accepts, and
    /// the module, description, partdata name and first path name are all derived from it.
    /// </summary>
    public void InitRsObjects(LgTask LgTask, string InitPartName)
    {
      _lgTask = LgTask;
      m_ckbOverrideTaskProperties.Text = "Override " + _lgTask.Task.Name + " Sync Inline Properties";
      RsIrc5Controller Irc5Controller = (RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent;
      _lgController = new LgController(Irc5Controller);
      _lgController.UpdateVcImageFileDirectoryList();
      // VcInfo tells whether the controller has Production Manager, which decides whether part
      // data can be included.
      PpRsControllerInfo VcInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent);

      pvFillTasksGrid();
      m_tbPartName.Text = LgTask.GetValidRapidName(string.Empty, InitPartName);
      // The Tag keeps the starting name, and pvDataIsValidInTask re-validates the part name only
      // when the current name differs from it.
      m_tbPartName.Tag = m_tbPartName.Text;

      // Example: an initial name Part1 suggests module mPart1, added only when
      // IsValidRapidNameInTaskScope accepts it.
      string moduleNameVal = "m" + m_tbPartName.Text.Trim();
      if (_lgTask.Task.IsValidRapidNameInTaskScope(moduleNameVal))
        m_cmbModuleName.Items.Add(moduleNameVal);
      // The combo is still empty when the item above was skipped, so nothing is selected then.
      if (m_cmbModuleName.Items.Count > 0)
        m_cmbModuleName.SelectedIndex = 0;
      // An empty Tag marks that no module is stored yet. The edit overload stores the existing
      // module name here instead.
      m_cmbModuleName.Tag = string.Empty;
      // The wider module list is loaded only when the combo is first entered.
      m_cmbModuleName.Enter += new EventHandler(m_ModuleName_Enter);

      if (VcInfo.HasProductionManager)
      {
        m_IncludePartData.Checked = true;
        m_grPartData.Enabled = true;
      }
      else
      {
        m_IncludePartData.Checked = false;
        m_IncludePartData.Enabled = false;
        m_grPartData.Enabled = false;
        Helper.OutputLog(LogMessageSeverity.Information, _lgTask.Task.Name + ": ", "Include part data option is available only with Production Manager");
      }

      // Starts from the first default partdata description returned by
      // CopyFirstGenericDataByDataType and renames it with the task's default partdata name for
      // this part.
      PartDataDataDescription = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("partdata");
      PartDataDataDescription.DataName = _lgTask.DefaultPartDataName(m_tbPartName.Text);
      m_DataName.Text = PartDataDataDescription.DataName;
      // Modify false leaves the task check boxes as pvFillTasksGrid set them.
      pvUpdatePartDataControls(PartDataDataDescription.Expression, false);

      m_Description.Text = m_tbPartName.Text;

      pvFillPathProcedureLists(string.Empty, string.Empty);
      m_AddPath.Visible = true;
      // A new part starts with exactly one path box, named from the part name plus "_Pth_" through
      // GetValidRapidName. Its empty Tag makes pvDataIsValidInTask always check that name.
      m_PathList.Controls.Clear();
      TextBox tb = new TextBox();
      tb.Text = LgTask.GetValidRapidName(string.Empty, m_tbPartName.Text + "_Pth_");
      tb.Tag = string.Empty;
      tb.Location = new System.Drawing.Point(2, 2);
      tb.Width = m_PathList.Width - 20;
      tb.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      m_PathList.Controls.Add(tb);

      // Auto-fill starts on for all three fields. It is switched off field by field once the user
      // edits a field.
      _AutoFillDescription = true;
      _AutoFillModuleName = true;
      _AutoFillFirstPathName = true;

      m_tbPartName.Select();
      _ApplyEnabled = true;

      // Handlers are attached only now, after all values are set, so the setup above triggers none
      // of these.
      m_tbPartName.TextChanged += new EventHandler(m_PartName_TextChanged);
      m_cmbModuleName.SelectedIndexChanged += new EventHandler(m_cmbModuleName_TextChanged);
      m_cmbModuleName.TextChanged += new EventHandler(m_cmbModuleName_TextChanged);
      m_Description.TextChanged += new EventHandler(Description_Changed);
      tb.TextChanged += new EventHandler(PathProc_TextChanged);
      m_PlcCode.TextChanged += new EventHandler(m_PlcCode_TextChanged);

      // From here on, the handlers that test the flag react to changes.
      _blockEventFlag = false;
    }

    /// <summary>
    /// Shows the inline sync flags. With IsOverridden, it shows the part's own property values in
    /// an editable group; otherwise it shows the task attributes read through ObjAttributes in a
    /// disabled group. When a box actually changes, its CheckedChanged handler copies the new value
    /// into the matching property. Setting m_ckbOverrideTaskProperties can re-enter this method
    /// through its handler, but IsOverridden already matches, so the re-entry takes the same
    /// branch.
    /// </summary>
    public void ApplyTaskLevelSettings()
    {
      if (IsOverridden)
      {
        m_ckbOverrideTaskProperties.Checked = true;
        m_ckbAirAsInline.Checked = IsAirJointAsInline;
        m_ckbAppDepAsInline.Checked = IsAppDepAsInline;
        m_ckbProcessAsInline.Checked = IsProcessAsInline;
        m_ckbSearchAsInline.Checked = IsSearchAsInline;
        m_grInlineSetting.Enabled = true;
      }
      else
      {
        m_ckbOverrideTaskProperties.Checked = false;
        m_ckbAirAsInline.Checked = ObjAttributes.ReadBool(_lgTask.Task, "isAirJointAsInline");
        m_ckbAppDepAsInline.Checked = ObjAttributes.ReadBool(_lgTask.Task, "isAppDepAsInline");
        m_ckbProcessAsInline.Checked = ObjAttributes.ReadBool(_lgTask.Task, "isProcessAsInline");
        m_ckbSearchAsInline.Checked = ObjAttributes.ReadBool(_lgTask.Task, "isSearchAsInline");
        m_grInlineSetting.Enabled = false;
      }
    }

    /// <summary>
    /// Loads an existing part from its tree node: the node text names the part procedure and each
    /// child node names a path. It returns false when the procedure is not found, or when a missing
    /// partdata would get a name the task rejects. In that case the control is left partly filled
    /// and its events stay blocked.
    /// </summary>
    public Boolean InitRsObjects(LgTask LgTask, TreeNode PartCycleNode)
    {

      _lgTask = LgTask;
      m_ckbOverrideTaskProperties.Text = "Override "+_lgTask.Task.Name+ " Sync Inline Properties";
      RsIrc5Controller Irc5Controller = (RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent;
      _lgController = new LgController(Irc5Controller);
      _lgController.UpdateVcImageFileDirectoryList();
      PpRsControllerInfo VcInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent);

      pvFillTasksGrid();

      partProcedure = _lgTask.FindPartProcedure(PartCycleNode.Text, false);
      if (partProcedure == null)
        return false;

      // Uses whatever IsOverridden and inline values the caller put into the properties
      // beforehand. With none set, they are all false and the task attributes are shown.
      ApplyTaskLevelSettings();

      LgPartProcedure PathProcedure = new LgPartProcedure(partProcedure);

      m_tbPartName.Text = PathProcedure.Path.Name;
      m_tbPartName.Tag = m_tbPartName.Text;
      // The combo starts with only the stored module name. m_ModuleName_Enter adds the others only
      // while the combo holds exactly one item.
      m_cmbModuleName.Items.Add(PathProcedure.Path.ModuleName);
      m_cmbModuleName.SelectedIndex = 0;
      m_cmbModuleName.Tag = PathProcedure.Path.ModuleName;
      m_cmbModuleName.Enter += new EventHandler(m_ModuleName_Enter);

      // An empty partdata name means the part has none yet, so a default name is derived and part
      // data starts unchecked. Without Production Manager, the block below turns part data off in
      // every case.
      string PartDataName = PathProcedure.PartDataName;
      if (PartDataName == String.Empty)
      {
        PartDataName = _lgTask.DefaultPartDataName(m_tbPartName.Text);
        m_IncludePartData.Checked = false;
        m_grPartData.Enabled = false;
      }
      else
      {
        if (VcInfo.HasProductionManager)
        {
          m_IncludePartData.Checked = true;
          m_grPartData.Enabled = true;
        }
      }

      if (!VcInfo.HasProductionManager)
      {
        m_IncludePartData.Checked = false;
        m_IncludePartData.Enabled = false;
        m_grPartData.Enabled = false;
      }


      // An existing partdata declaration is read from the task. Otherwise a default one is built
      // under PartDataName, and that name must pass IsValidRapidName.
      RsGenericDataDeclaration PartData = _lgTask.FindGenericDataByTypeAndName("partdata", PartDataName);
      if (PartData != null)
      {
        PartDataDataDescription = new PpGenericDataDescription(PartData);
      }
      else
      {
        PartDataDataDescription = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("partdata");
        PartDataDataDescription.DataName = PartDataName;

        if (!(_lgTask.IsValidRapidName("partdata", "partdata", PartDataDataDescription.DataName)))
          return false;
      }
      m_DataName.Text = PartDataDataDescription.DataName;
      // Modify true also ticks the other-task boxes named in the partdata task list.
      pvUpdatePartDataControls(PartDataDataDescription.Expression, true);
      pvFillPathProcedureLists(PathProcedure.PathBeforeName,PathProcedure.PathAfterName);

      // Builds one box per child node, stacked one pixel apart. Each Tag holds the original path
      // name, so unchanged paths skip the name check in pvDataIsValidInTask. Add is hidden, so the
      // path count of an existing part cannot grow from this control.
      int YPos = 2;
      int XPos = 2;

      m_AddPath.Visible = false;
      m_PathList.Controls.Clear();
      for (int ix = 0; ix < PartCycleNode.Nodes.Count; ix++)
      {
        TextBox tb = new TextBox();
        tb.Text = PartCycleNode.Nodes[ix].Text;
        tb.Tag = tb.Text;
        tb.Location = new System.Drawing.Point(XPos, YPos);
        tb.Width = m_PathList.Width - 10;
        YPos = YPos + tb.Height + 1;
        tb.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        m_PathList.Controls.Add(tb);
        tb.TextChanged += new EventHandler(PathProc_TextChanged);
      }

      m_tbPartName.Select();

      // In edit mode the auto-fill flags are never set, so a part-name change does not rewrite the
      // module, description or first path. Most other fields only enable Apply.
      m_tbPartName.TextChanged += new EventHandler(m_PartName_TextChanged);
      m_Description.TextChanged += new EventHandler(SendEnableApply);

      m_cmbModuleName.TextChanged += new EventHandler(m_cmbModuleName_TextChanged);
      m_cmbModuleName.SelectedIndexChanged += new EventHandler(SendEnableApply);
      m_cmbModuleName.TextChanged += new EventHandler(SendEnableApply);
      m_PartUrl.TextChanged += new EventHandler(SendEnableApply);
      m_ValidOnStations.TextChanged += new EventHandler(SendEnableApply);
      m_PlcCode.TextChanged += new EventHandler(m_PlcCode_TextChanged);
      m_AdvPart.TextChanged += new EventHandler(SendEnableApply);
      m_ImageFile.TextChanged += new EventHandler(SendEnableApply);
      m_PathBefore.SelectedIndexChanged += new EventHandler(SendEnableApply);
      m_PathAfter.SelectedIndexChanged += new EventHandler(SendEnableApply);
      // Only the boxes of other tasks enable Apply; the current task's box is disabled in any
      // case.
      for (int ix = 0; ix < m_grTasks.Controls.Count; ix++)
      {
        CheckBox cb = (CheckBox)m_grTasks.Controls[ix];
        if (cb.Text != _lgTask.Task.Name)
          cb.CheckedChanged += new EventHandler(SendEnableApply);
      }
      _blockEventFlag = false;
      return true;
    }

    /// <summary>
    /// Writes 0 into an all-blank PLC code, which raises this handler again with the new text. Any
    /// text that still contains a space after quote removal is rejected with a PLC-code error and
    /// log entry. Otherwise Ok and Apply are requested, subject to pvSendEnableOk's own blank-field
    /// checks.
    /// </summary>
    private void m_PlcCode_TextChanged(object sender, EventArgs e)
    {
      try
      {
        string PlcCodeVal = Helper.RemoveDoubleQuotes(m_PlcCode.Text);
        if (m_PlcCode.Text.Trim() == "")
        {
          PlcCodeVal = Convert.ToString(0);
          m_PlcCode.Text = PlcCodeVal;
        }

        // Clears every error on the control, not just the PLC code's.
        ErrorProviderControl.Clear();
        if (PlcCodeVal.Contains(" "))
        {
          pvSendEnableOk(false);
          ErrorProviderControl.SetError(m_lbPlcCode, Properties.Resources.OUTPUT_NotAValidPLCCode);
          Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + m_PlcCode.Text, Properties.Resources.OUTPUT_NotAValidPLCCode);
          return;
        }

        if (!_lgTask.Task.IsValidRapidNameInTaskScope(PlcCodeVal))
        {
          pvSendEnableOk(true);
          pvSendEnableApply();
        }
        else
        {
          pvSendEnableOk(true);
          pvSendEnableApply();
        }
      }
      catch (Exception)
      {
        pvSendEnableOk(false);
        ErrorProviderControl.SetError(m_lbPlcCode, Properties.Resources.OUTPUT_NotAValidPLCCode);
        Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + m_PlcCode.Text, Properties.Resources.OUTPUT_NotAValidPLCCode);
      }
    }
    #endregion

    #region Apply
    /// <summary>
    /// Copies the screen into ModuleName and PartDataDataDescription. The partdata name is always
    /// re-derived from the current part name, so renaming the part replaces the data name. The
    /// change flags let pvDataIsValidInTask check only the names that moved.
    /// </summary>
    public override void ApplyChanges()
    {
      base.ApplyChanges();

      string NewModuleName = pvGetModuleName();
      if (ModuleName != NewModuleName)
      {
        ModuleName = NewModuleName;
        _moduleNameChanged = true;
      }

      string NewDataName = _lgTask.DefaultPartDataName(PartName);
      if (NewDataName != PartDataDataDescription.DataName)
      {
        PartDataDataDescription.DataName = NewDataName;
        _partDataNameChanged = true;
      }

      PartDataDataDescription.Expression = pvGetPartDataExpression();

      // IsNullOrEmpty does not trim, so a directory box holding only spaces takes the first
      // branch.
      if (!string.IsNullOrEmpty(m_PartUrl.Text))
      {
        PartDataDataDescription.SyncToProcDataModule = true;
        PartDataDataDescription.SyncToProgramModule = false;
      }
      else
      {
        PartDataDataDescription.SyncToProcDataModule = false;
        PartDataDataDescription.SyncToProgramModule = true;
      }
    }

    /// <summary>
    /// Calls ApplyChanges first so the checked names match the screen. The part name is checked
    /// only when it differs from the Tag set at init, and the module and partdata names only when
    /// ApplyChanges marked them changed. Every path must then be unique against the part name and
    /// the other paths, and new or renamed paths must pass IsValidRapidName. Example: part P with
    /// two boxes both named P_Pth_1 fails at the second box and logs a duplicate name.
    /// </summary>
    public bool pvDataIsValidInTask(LgTask LgTask)
    {

      ApplyChanges();

      if (PartName != (string)m_tbPartName.Tag)
      {
        if (!LgTask.Task.IsValidRapidNameInTaskScope(PartName))
          return false;
        if (!(LgTask.IsValidRapidName(m_lbPartName.Text, String.Empty, PartName)))
          return false;
      }

      if (_moduleNameChanged)
      {
        if (!(LgTask.IsValidRapidName(m_lbModuleName.Text, String.Empty, ModuleName)))
          return false;
      }

      if (_partDataNameChanged)
      {
        if (!(LgTask.IsValidRapidName("partdata", "partdata", PartDataDataDescription.DataName)))
          return false;
      }
      // The part name goes in first so that no path can reuse it. Hashtable keys compare strings
      // case-sensitively here.
      Hashtable ht = new Hashtable();
      ht.Add(PartName, String.Empty);
      for (int ix = 0; ix < m_PathList.Controls.Count; ix++)
      {
        TextBox tb = (TextBox)m_PathList.Controls[ix];
        string PathName = Helper.RemoveDoubleQuotes(tb.Text);
        if (ht.Contains(PathName))
        {
          Helper.OutputLog(LogMessageSeverity.Error, LgTask.Task.Name + ": " + m_lbPathList.Text + ": " + PathName, Properties.Resources.MSG_DuplicateName);
          return false;
        }
        ht.Add(PathName, String.Empty);

        // An empty name is always checked; otherwise only names that differ from the Tag are
        // checked, which means new boxes or edited paths.
        if ((PathName == String.Empty) || (PathName != (string)tb.Tag))
        {
          if (!(LgTask.IsValidRapidName(m_lbPathList.Text, String.Empty, PathName)))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Parses a partdata expression through PartData and spreads it over the fields. m_PartUrl gets
    /// the PartProcName returned by SplitPartNameAndUrl, or empty when the split fails. The
    /// advanced-part combo is rebuilt in this order: a blank entry, the current value if there is
    /// one, the create-new entry, then the task's partadv names from
    /// GetDataNamesByTypeAsSortedList.
    /// </summary>
    void pvUpdatePartDataControls(string Expression, bool Modify)
    {
      PartData Data = new PartData(Expression);

      m_Description.Text = Data.Description;
      string PartProcName;
      string UrlString;
      if (Data.SplitPartNameAndUrl(out PartProcName, out UrlString))
      {
        m_PartUrl.Text = PartProcName;
      }
      else
      {
        m_PartUrl.Text = String.Empty;
      }
      m_PartUrl.Tag = m_PartUrl.Text;

      m_ValidOnStations.Text = Data.ValidStationAsText;
      m_PlcCode.Text = Data.PlcCode.ToString();

      m_AdvPart.Items.Clear();
      m_AdvPart.Items.Add(string.Empty);
      if (Data.AdvPart != string.Empty)
      {
        m_AdvPart.Items.Add(Data.AdvPart);
        m_AdvPart.SelectedIndex = 1;
      }
      else
        m_AdvPart.SelectedIndex = 0;
      // The Tag keeps the selected index, so m_AdvPart_SelectedIndexChanged can return to it when
      // creating new data is cancelled or fails. Setting SelectedIndex above runs that handler,
      // which returns at once because events are blocked during init.
      m_AdvPart.Tag = m_AdvPart.SelectedIndex;


      m_AdvPart.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);
      ArrayList ChildDataNameList = _lgTask.GetDataNamesByTypeAsSortedList("partadv", true, true, Data.AdvPart);
      if (ChildDataNameList.Count > 0)
      {
        for (int ix = 0; ix < ChildDataNameList.Count; ix++)
        {
          m_AdvPart.Items.Add((string)ChildDataNameList[ix]);
        }
      }
      PpRsTaskInfo taskInfo = _lgTask.GetPpRsTaskInfo;
      // Without task info, the combo's Enabled state is left as it was.
      if (taskInfo != null)
        m_AdvPart.Enabled = taskInfo.RobotProcess.HasPartAdvData;

      m_ImageFile.Text = Data.ImageFileName;
      m_ImageFile.Tag = m_ImageFile.Text;
      // The preview is loaded only when a file name is stored. An empty name just clears the size
      // text and keeps the current picture.
      if (m_ImageFile.Text != string.Empty)
        pvLoadImageFileToImageControl(m_ImageFile.Text);
      else
        m_ImageSize.Text = "";

      // Only the boxes of other tasks are touched, so the current task's box stays checked.
      if (Modify)
      {
        for (int ix = 0; ix < m_grTasks.Controls.Count; ix++)
        {
          CheckBox cb = (CheckBox)m_grTasks.Controls[ix];
          if (cb.Text != _lgTask.Task.Name)
            cb.Checked = Data.TaskListContains(cb.Text);
        }
      }
    }

    /// <summary>
    /// Builds the partdata expression string from the screen. Example: directory D and part P give
    /// PathProcName D@P, and with tasks T1 and T2 checked in that panel order the task list is
    /// T1:T2. The current task's box is always checked, so that task is always in the list.
    /// </summary>
    string pvGetPartDataExpression()
    {
      PartData Data = new PartData();
      if (m_PartUrl.Text != string.Empty)
        Data.PathProcName = m_PartUrl.Text + "@" + PartName;
      else
        Data.PathProcName = PartName;
      Data.Description = Helper.RemoveDoubleQuotes(m_Description.Text);
      Data.TaskList = string.Empty;
      for (int ix = 0; ix < m_grTasks.Controls.Count; ix++)
      {
        CheckBox cb = (CheckBox)m_grTasks.Controls[ix];
        if (cb.Checked && Data.TaskList == string.Empty)
          Data.TaskList += cb.Text;
        else if (cb.Checked)
          Data.TaskList = Data.TaskList + ":" + cb.Text;
      }
      Data.UpdateValidStation(m_ValidOnStations.Text);

      // Convert.ToInt32 throws on text that is not a number, so the spaces of positions left
      // empty in the mask are dropped. The mask on m_PlcCode allows up to six digits, which stays
      // within the Int32 range.
      string plcText = m_PlcCode.Text.Replace(" ", "");
      if (plcText.Length > 0)
      {
        Data.PlcCode = Convert.ToInt32(plcText);
      }
      else
      {
        Data.PlcCode = 0;
      }

      Data.ImageFileName = m_ImageFile.Text;
      // Text is the selected entry, which can be the blank first item.
      Data.AdvPart = m_AdvPart.Text;
      return Data.ToString();
    }

    /// <summary>
    /// Prefers a ppModuleInfo item picked from the list. Otherwise it takes the typed text without
    /// quotes and, when _ModuleInfoList contains that name, swaps in the Name of the entry returned
    /// by GetByModuleName. It returns empty when neither case applies.
    /// </summary>
    string pvGetModuleName()
    {
      string selectedModuleName = string.Empty;
      if ((m_cmbModuleName.SelectedItem != null) && (m_cmbModuleName.SelectedItem is ppModuleInfo))
        selectedModuleName = ((ppModuleInfo)m_cmbModuleName.SelectedItem).Name;
      if ((selectedModuleName == string.Empty) && (m_cmbModuleName.Text.Trim().Length > 0))
      {
        selectedModuleName = Helper.RemoveDoubleQuotes(m_cmbModuleName.Text.Trim());
        if (_ModuleInfoList != null)
        {
          if (_ModuleInfoList.Contains(selectedModuleName))
            selectedModuleName = _ModuleInfoList.GetByModuleName(m_cmbModuleName.Text.Trim()).Name;
        }
      }

      return selectedModuleName;
    }


    /// <summary>
    /// Adds one check box per controller task whose mechanism is a robot or robot TCP unit, with
    /// Tag holding the task's index in the controller. Layout follows that index: even indices go
    /// in the top row at y 18, odd ones in the second row at y 39, and each odd index moves the
    /// column right by one box width. Example: tasks 0 and 1 share the column at x 6, and task 2
    /// starts the next column. Parity comes from the controller index, so skipped tasks still
    /// affect placement.
    /// </summary>
    void pvFillTasksGrid()
    {
      int YPos = 18;
      int XPos = 39;
      int YDis = 6;

      m_grTasks.Controls.Clear();
      RsIrc5Controller Irc5Controller = (RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent;
      for (int ix = 0; ix < Irc5Controller.Tasks.Count; ix++)
      {
        RsTask Task = Irc5Controller.Tasks[ix];
        if ((Task.Mechanism != null) && ((Task.Mechanism.MechanismType == MechanismType.MechanicalUnitRobot) || (Task.Mechanism.MechanismType == MechanismType.MechanicalUnitRobotTCP)))
        {
          CheckBox cb = new CheckBox();
          cb.Enabled = true;
          cb.Tag = ix;
          cb.Text = Task.Name;
          cb.CheckedChanged += new EventHandler(cb_CheckedChanged);
          if (ix % 2 == 0)
            cb.Location = new System.Drawing.Point(YDis, YPos);
          else
          {
            cb.Location = new System.Drawing.Point(YDis, XPos);
            YDis = YDis + cb.Width;
          }

          // The current task's box is checked and disabled. Its CanSelect is then false, and the
          // change handlers use that to ignore it, so the CheckedChanged raised here does nothing.
          if (_lgTask.Task.Name == Task.Name)
          {
            cb.Enabled = false;
            cb.Checked = true;
          }
          m_grTasks.Controls.Add(cb);
        }
      }
    }

    /// <summary>
    /// Checking another task validates the part name and every path name in that task's scope. A
    /// part clash is only a warning, while a path clash is an error that is added to
    /// _invalidPathNamesCount. Unchecking clears all errors and subtracts that task's path clashes,
    /// and Ok is re-enabled at zero. Example: two clashing paths in task A and one in task B give
    /// 3, and unchecking B leaves 2.
    /// </summary>
    void cb_CheckedChanged(object sender, EventArgs e)
    {
      CheckBox cb = (CheckBox)sender;
      if (cb.CanSelect && cb.Checked)
      {
        RsTask Task = ((RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent).Tasks[(int)cb.Tag];
        if (!Task.IsValidRapidNameInTaskScope(PartName))
        {
          ErrorProviderControl.SetError(m_tbPartName, Properties.Resources.FollowingTask + Task.Name + Properties.Resources.ContainsPart +
                                        PartName + Properties.Resources.OverwriteMessage);
          Helper.OutputLog(LogMessageSeverity.Warning, "", Properties.Resources.FollowingTask + Task.Name + Properties.Resources.ContainsPart +
                                                      PartName + Properties.Resources.OverwriteMessage);
        }

        foreach (Object onj in m_PathList.Controls)
        {
          TextBox tb = onj as TextBox;
          if (!Task.IsValidRapidNameInTaskScope(Helper.RemoveDoubleQuotes(tb.Text)))
          {
            ErrorProviderControl.SetError(tb, Properties.Resources.FollowingTask + Task.Name + Properties.Resources.ContainsPath +
                                          tb.Text + ". " + Properties.Resources.OUTPUT_NotAValidRapidName);
            Helper.OutputLog(LogMessageSeverity.Error, "", Properties.Resources.FollowingTask + Task.Name + Properties.Resources.ContainsPath +
                                                        tb.Text + ". " + Properties.Resources.OUTPUT_NotAValidRapidName);
            _invalidPathNamesCount += 1;
          }
        }

        // _invalidPathNamesCount keeps the clashes of the tasks checked before; unchecking a task
        // takes its clashes off again.
        if (_invalidPathNamesCount == 0)
        {
          pvSendEnableApply();
          pvSendEnableOk(true);
          ErrorProviderControl.Clear();
        }
        else
        {
          pvSendEnableOk(false);
        }
      }
      else
      {
        if (cb.CanSelect == true)
        {
          ErrorProviderControl.Clear();
          RsTask Task = ((RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent).Tasks[(int)cb.Tag];
          foreach (Object onj in m_PathList.Controls)
          {
            if (!Task.IsValidRapidNameInTaskScope(Helper.RemoveDoubleQuotes(((TextBox)onj).Text)))
              _invalidPathNamesCount -= 1;
          }
          if (_invalidPathNamesCount == 0)
            pvSendEnableOk(true);
        }
      }
    }

    /// <summary>
    /// Fills both combos with the disabled entry followed by the task's service-cycle path
    /// procedures sorted by name, then selects the given names. A name not in the list, including
    /// an empty one, falls back to index 0, the disabled entry. The Tags keep the names passed in.
    /// </summary>
    void pvFillPathProcedureLists(string PathNameBefore, string PathNameAfter)
    {
      m_PathBefore.Items.Clear();
      m_PathBefore.Items.Add(Properties.Resources.FUNCTION_DISABLED);
      m_PathBefore.Tag = PathNameBefore;
      m_PathAfter.Items.Clear();
      m_PathAfter.Items.Add(Properties.Resources.FUNCTION_DISABLED);
      m_PathAfter.Tag = PathNameAfter;

      ArrayList pathList = new ArrayList();
      for (int ix = 0; ix < _lgTask.Task.PathProcedures.Count; ix++)
      {
        LgPath path = new LgPath(_lgTask.Task.PathProcedures[ix]);
        if (path.PathType == TreeViewNodeData.eNodeType.ServiceCycle)
          pathList.Add(path.Path.Name);
      }

      pathList.Sort();
      int CurrSelectedBefore = 0;
      int CurrSelectedAfter = 0;
      for (int x = 0; x < pathList.Count; x++)
      {
        string PathName = (string)pathList[x];

        m_PathBefore.Items.Add(PathName);
        if (PathName == PathNameBefore)
          CurrSelectedBefore = m_PathBefore.Items.Count - 1;

        m_PathAfter.Items.Add(PathName);
        if (PathName == PathNameAfter)
          CurrSelectedAfter = m_PathAfter.Items.Count - 1;
      }

      m_PathBefore.SelectedIndex = CurrSelectedBefore;
      m_PathAfter.SelectedIndex = CurrSelectedAfter;
    }
    #endregion

    /// <summary>
    /// Per-part inline sync settings. The check-box handlers keep them in step with the boxes, and
    /// ApplyTaskLevelSettings shows them only while IsOverridden is true.
    /// </summary>
    public bool IsOverridden { get; set; }

    public bool IsAirJointAsInline { get; set; }

    public bool IsAppDepAsInline { get; set; }

    public bool IsProcessAsInline { get; set; }

    public bool IsSearchAsInline { get; set; }
    

    #endregion

    #region UI
    //                  UI

    private void m_AdvPart_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Choosing the create-new entry opens a modal ucCreateGenData dialog for a partadv variable
      // at the mouse position. On OK, the create event is sent, the data is created, the new name
      // is appended and selected, and the event is sent again with Action set to 1. Cancel or a
      // failed create returns to the index in Tag, and any other choice becomes the new Tag.
      try
      {
        if (_blockEventFlag)
          return;

        // Events are blocked while this handler changes SelectedIndex itself, so the reselection
        // below does not re-enter it.
        _blockEventFlag = true;
        if ((string)m_AdvPart.SelectedItem == ProcessPac.Properties.Resources.CREATE_NEW_GEN_DATA)
        {
          PpInstructionArgumentData argShapeData = new PpInstructionArgumentData(256,
            true, 0, m_lbAdvPart.Text, "partadv", false, true,
                                                                       ParameterAccessMode.Variable, 0, 1, 0, true, string.Empty, RsPointType.OpenPoint);
          ucCreateGenData ucCreateData = new ucCreateGenData(_lgTask.Task, ProcessPac.Properties.Resources.CREATE_NEW_GEN_DATA,
            argShapeData, string.Empty, new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));
          FrmBase frmDialog = new FrmBase(ucCreateData, ucCreateData.ControlHeaderText, true, false, true);

          if (frmDialog.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
          {
            CreateGenDataEventData = new PathViewEventData(0, _lgTask.Task.Name + " Create: " + ucCreateData.DataName);
            SendCreateGenDataEvent();

            if (ucCreateData.CreateData())
            {
              m_AdvPart.Items.Add(ucCreateData.DataName);
              m_AdvPart.SelectedIndex = m_AdvPart.Items.Count - 1;
            }
            else
              m_AdvPart.SelectedIndex = (int)m_AdvPart.Tag;

            CreateGenDataEventData.Action = 1;
            SendCreateGenDataEvent();
          }
          else
            m_AdvPart.SelectedIndex = (int)m_AdvPart.Tag;
        }
        else
          m_AdvPart.Tag = m_AdvPart.SelectedIndex;
        _blockEventFlag = false;
      }
      catch (Exception)
      {
        pvSendEnableOk(false);
        ErrorProviderControl.SetError(m_AdvPart, Properties.Resources.OUTPUT_NotAValidPLCCode);
        Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + m_AdvPart, Properties.Resources.OUTPUT_HasNoValue);
      }
    }

    private void m_PartName_TextChanged(object sender, EventArgs e)
    {
      try //the exception catcher hide the validation errors that are very common for the user
      {
        // An empty name disables Ok at once. A name accepted in the task scope updates the
        // data-name label and, for each set auto-fill flag, the module combo, description and
        // first path box. Events are blocked meanwhile, so the module and description handlers
        // return early and PathProc_TextChanged treats the write as not coming from the user.
        if (_blockEventFlag)
          return;

        string PartNameVal = Helper.RemoveDoubleQuotes(m_tbPartName.Text);

        if (PartNameVal.Length == 0)
        {
          pvSendEnableOk(false);
          ErrorProviderControl.SetError(m_tbPartName, Properties.Resources.OUTPUT_NotAValidRapidName);
          return;
        }

        foreach (Object onj in m_grTasks.Controls)
        {
          CheckBox cb = onj as CheckBox;
          if (cb.CanSelect && cb.Checked)
          {
            RsTask Task = ((RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent).Tasks[(int)cb.Tag];
          }
        }

        _blockEventFlag = true;
        if (_lgTask.Task.IsValidRapidNameInTaskScope(PartNameVal))
        {
          if (_AutoFillModuleName)
          {
            string newModuleName = "m" + PartNameVal.Trim();
            if (_lgTask.Task.IsValidRapidNameInTaskScope(newModuleName))
            {
              m_cmbModuleName.Text = newModuleName;
              ErrorProviderControl.Clear();
            }
            else
            {
              ErrorProviderControl.Clear();
              ErrorProviderControl.SetError(m_cmbModuleName, Properties.Resources.OUTPUT_NotAValidRapidName);
            }
          }
          if (_AutoFillDescription)
            m_Description.Text = m_tbPartName.Text;
          if (_AutoFillFirstPathName)
            ((TextBox)m_PathList.Controls[0]).Text = _lgTask.GetValidRapidName(string.Empty, PartNameVal + "_Pth_");
          m_DataName.Text = _lgTask.DefaultPartDataName(PartNameVal);

          // Ok is re-enabled only when no other checked task has path clashes.
          if (_invalidPathNamesCount == 0)
          {
            pvSendEnableApply();
            pvSendEnableOk(true);
          }
        }
        else
        {
          pvSendEnableOk(false);
          ErrorProviderControl.SetError(m_lbPartName, Properties.Resources.OUTPUT_NotAValidRapidName);
        }
        _blockEventFlag = false;
      }
      catch (Exception)
      {
        pvSendEnableOk(false);
        ErrorProviderControl.SetError(m_tbPartName, Properties.Resources.OUTPUT_NotAValidRapidName);
        Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + m_tbPartName, Properties.Resources.OUTPUT_NotAValidRapidName);
        _blockEventFlag = false;
      }
    }

    private void m_cmbModuleName_TextChanged(object sender, EventArgs e)
    {
      // Any unblocked edit, typed or picked, stops auto-fill of the module name. An empty or
      // rejected name disables Ok and logs an error.
      if (_blockEventFlag)
        return;

      _AutoFillModuleName = false;
      string ModuleNameVal = Helper.RemoveDoubleQuotes(m_cmbModuleName.Text);

      if (ModuleNameVal.Length == 0)
      {
        pvSendEnableOk(false);
        ErrorProviderControl.SetError(m_cmbModuleName, Properties.Resources.OUTPUT_NotAValidRapidName);
        Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + ModuleNameVal,
                         Properties.Resources.OUTPUT_NotAValidRapidName);
        return;
      }

      _blockEventFlag = true;
      ErrorProviderControl.Clear();
      if (_lgTask.Task.IsValidRapidNameInTaskScope(ModuleNameVal))
      {
        pvSendEnableApply();
        pvSendEnableOk(true);
      }
      else
      {
        pvSendEnableOk(false);
        ErrorProviderControl.SetError(m_cmbModuleName, Properties.Resources.OUTPUT_NotAValidRapidName);
        Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + ModuleNameVal,
                         Properties.Resources.OUTPUT_NotAValidRapidName);
      }
      _blockEventFlag = false;
    }

    /// <summary>
    /// Shared handler for fields that need no validation and only enable Apply.
    /// </summary>
    private void SendEnableApply(object sender, EventArgs e)
    {
      if (_blockEventFlag)
        return;

      pvSendEnableApply();
    }

    /// <summary>
    /// A user edit to the description stops it from following the part name.
    /// </summary>
    private void Description_Changed(object sender, EventArgs e)
    {
      if (_blockEventFlag)
        return;

      _AutoFillDescription = false;
      pvSendEnableApply();
    }

    /// <summary>
    /// Clearing a path box removes it from the panel, and the remaining boxes keep their positions.
    /// Otherwise the edited name is checked in the current task. Then every box is re-checked
    /// against every other checked task, with _invalidPathNamesCount recounted from zero, and Ok
    /// follows the total.
    /// </summary>
    private void PathProc_TextChanged(object sender, EventArgs e)
    {
      bool filledByHandler = _blockEventFlag;
      _invalidPathNamesCount = 0;
      TextBox tb = sender as TextBox;
      if (tb != null)
      {
        string PathName = Helper.RemoveDoubleQuotes(tb.Text);

        if (PathName.Length == 0)
        {
          pvSendEnableOk(false);
          Control par = tb.Parent;
          // Removing the first box moves the next one to index 0, which pvSendEnableOk and the
          // auto-fill then treat as the first path.
          par.Controls.Remove(tb);
          par.Refresh();
          return;
        }

        _blockEventFlag = true;
        if (_lgTask.Task.IsValidRapidNameInTaskScope(PathName))
        {
          pvSendEnableApply();
          pvSendEnableOk(true);
        }
        else
        {
          pvSendEnableOk(false);
          ErrorProviderControl.SetError(m_lbPathList, Properties.Resources.OUTPUT_NotAValidRapidName);
          Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + PathName,
                           Properties.Resources.OUTPUT_NotAValidRapidName);
        }
        _blockEventFlag = false;

        foreach (Object onj in m_PathList.Controls)
        {
          TextBox textB = onj as TextBox;

          foreach (Object onj2 in m_grTasks.Controls)
          {
            CheckBox cb = onj2 as CheckBox;
            if (cb.CanSelect && cb.Checked)
            {
              RsTask Task = ((RsIrc5Controller)((ProjectObject)_lgTask.Task).Parent).Tasks[(int)cb.Tag];
              if (!Task.IsValidRapidNameInTaskScope(Helper.RemoveDoubleQuotes(textB.Text)))
              {
                ErrorProviderControl.SetError(textB, Properties.Resources.FollowingTask + Task.Name + Properties.Resources.ContainsPath +
                                            Helper.RemoveDoubleQuotes(textB.Text) + ". " + Properties.Resources.OUTPUT_NotAValidRapidName);
                Helper.OutputLog(LogMessageSeverity.Error, "", Properties.Resources.FollowingTask + Task.Name + Properties.Resources.ContainsPath +
                                                            Helper.RemoveDoubleQuotes(textB.Text) + ". " + Properties.Resources.OUTPUT_NotAValidRapidName);
                _invalidPathNamesCount += 1;
              }
              else
                ErrorProviderControl.SetError(textB, "");
            }
          }
        }

        if (_invalidPathNamesCount == 0)
        {
          pvSendEnableApply();
          pvSendEnableOk(true);
        }
        else
        {
          pvSendEnableOk(false);
        }
      }
      // The flag value taken on entry tells a user edit apart from a change made by another
      // handler, and only a user edit clears _AutoFillFirstPathName.
      if (!filledByHandler)
        _AutoFillFirstPathName = false;

      pvSendEnableApply();
    }

    /// <summary>
    /// Loads the list only while the combo holds its single starting entry, so later entries in the
    /// combo stop the list from being added again. It merges the controller's module list with the
    /// task's used modules, sorts the result, and adds open, non-system modules whose name differs
    /// from the selected text.
    /// </summary>
    private void m_ModuleName_Enter(object sender, EventArgs e)
    {
      if (m_cmbModuleName.Items.Count != 1)
        return;
      // Kept in the field for pvGetModuleName's name lookup.
      _ModuleInfoList = MainClass.myVc.GetModuleList(_lgTask.Task);
      PpModuleInfoList UsedModuleInfoList = _lgTask.GetUsedModuleList();
      if (UsedModuleInfoList.Count > 0)
        _ModuleInfoList.AddList(UsedModuleInfoList);

      if (_ModuleInfoList.Count > 0)
      {
        if (_ModuleInfoList.Count > 1)
          _ModuleInfoList.Sort();
        for (int ix = 0; ix < _ModuleInfoList.Count; ix++)
        {
          if (_ModuleInfoList[ix].Name!= m_cmbModuleName.SelectedText && _ModuleInfoList[ix].IsOpen && !_ModuleInfoList[ix].IsSystem)
            m_cmbModuleName.Items.Add(_ModuleInfoList[ix]);
        }
      }
    }

    /// <summary>
    /// A new box goes one pixel below the last box with the same width, and its suggested name
    /// comes from GetValidRapidName on the last box's text. Adding a path stops auto-fill of the
    /// first path name.
    /// </summary>
    private void m_AddPath_Click(object sender, EventArgs e)
    {
      TextBox last = null;
      if (m_PathList.Controls.Count > 0)
        last = (TextBox)m_PathList.Controls[m_PathList.Controls.Count - 1];
      else
        last = null;
      TextBox tb = new TextBox();
      if (last != null)
      {
        tb.Text = _lgTask.GetValidRapidName(string.Empty, last.Text);
        tb.Tag = string.Empty;
        tb.Location = new System.Drawing.Point(last.Left, last.Top + last.Height + 1);
        tb.Width = last.Width;
        tb.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      }
      else
      {
        tb.Text = _lgTask.GetValidRapidName(string.Empty, string.Empty);
        tb.Tag = string.Empty;
        tb.Location = new System.Drawing.Point(2, 2);
        tb.Width = m_PathList.Width - 20;
        tb.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        ErrorProviderControl.Clear();
      }

      m_PathList.Controls.Add(tb);
      tb.TextChanged += new EventHandler(PathProc_TextChanged);
      _AutoFillFirstPathName = false;
      // Ok is requested without a name check; pvSendEnableOk still applies its blank-field checks.
      pvSendEnableOk(true);
    }

    /// <summary>
    /// The control is disabled while the modal file dialog is open. The places list holds the
    /// controller image directories marked ShowInList plus the user project directory. Only the
    /// file name is stored in m_ImageFile. A file from outside those directories is copied into the
    /// controller's HOME directory unless a file of that name is already there.
    /// </summary>
    private void m_ChangeImage_Click(object sender, EventArgs e)
    {
      Enabled = false;
      ShellOpenFileDialog filedlg = new ShellOpenFileDialog();
      filedlg.Title = "Select Image File";
      filedlg.SetFilter("Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF");
      filedlg.InitialDirectory = DefaultImportDirectory;

      // Set places
      List<string> ImageList = new List<string>(5);
      if (_lgController.VcImageFileDirectoryList.Count > 0)
      {
        for (int ix = 0; ix < _lgController.VcImageFileDirectoryList.Count; ix++)
        {
          PpVcImageFileDirectory ifd = _lgController.VcImageFileDirectoryList[ix];
          if (ifd.ShowInList)
            ImageList.Add(ifd.Path);
        }
      }
      ImageList.Add(AppConfiguration.UserProjectDirectory);
      filedlg.SetPlaces(ImageList.ToArray());

      if (filedlg.ShowDialog() == DialogResult.OK)
      {
        string fileName = filedlg.FileName;
        m_ImageFile.Text = System.IO.Path.GetFileName(fileName);

        // Handle copying code
        string ImageFileDir = System.IO.Path.GetDirectoryName(fileName);
        if (!_lgController.PathInVcImageFileDirectoryList(ImageFileDir))
        {
          string VcImageDir = _lgController.GetBaseDirectory() + "\\HOME\\" + System.IO.Path.GetFileName(fileName);
          pvCopyFileIfNotPresent(fileName, VcImageDir);
        }

        pvLoadImageFileToImageControl(m_ImageFile.Text);
        pvSendEnableApply();
      }
      Enabled = true;
    }

    /// <summary>
    /// Looks for the file name in each image directory in list order and shows the first match with
    /// its size. With no match, the size text is cleared but the previous picture stays.
    /// </summary>
    void pvLoadImageFileToImageControl(string ImageFileName)
    {
      bool FileExists = false;
      for (int ix = 0; ix < _lgController.VcImageFileDirectoryList.Count; ix++)
      {
        string ImageFileName2 = System.IO.Path.Combine(_lgController.VcImageFileDirectoryList[ix].Path, ImageFileName);
        if (System.IO.File.Exists(ImageFileName2))
        {
          m_Image.Image = System.Drawing.Image.FromFile(ImageFileName2);
          m_ImageSize.Text = m_Image.Image.Size.ToString();
          FileExists = true;
          break;
        }
      }

      if (FileExists == false)
      {
        m_ImageSize.Text = "";
      }
    }

    /// <summary>
    /// A failed copy only logs a warning, and the caller carries on.
    /// </summary>
    void pvCopyFileIfNotPresent(string From, string To)
    {
      try
      {
        if (!System.IO.File.Exists(To))
          System.IO.File.Copy(From, To);
      }
      catch
      {
        Helper.OutputLog(LogMessageSeverity.Warning, Properties.Resources.OUTPUT_FailedToCopyFile, From + " : " + To);
      }
    }

    /// <summary>
    /// The part-data group follows the box only for unblocked changes. During init, the
    /// InitRsObjects overloads set the group's Enabled state themselves.
    /// </summary>
    private void m_IncludePartData_CheckedChanged(object sender, EventArgs e)
    {
      if (!_blockEventFlag)
      {
        m_grPartData.Enabled = m_IncludePartData.Checked;
        pvSendEnableApply();
      }
    }

    /// <summary>
    /// These four handlers do not test _blockEventFlag. They run on every change, including those
    /// made by ApplyTaskLevelSettings, and copy each box into its property.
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

    /// <summary>
    /// Switching override on shows the stored part values; switching it off reloads the task
    /// attributes and disables the group.
    /// </summary>
    private void m_ckbOverrideTaskProperties_CheckedChanged(object sender, EventArgs e)
    {
      IsOverridden = m_ckbOverrideTaskProperties.Checked;
      ApplyTaskLevelSettings();
    }
    #endregion

    /// <summary>
    /// Static, so one starting folder is shared by every instance. It is empty unless set from
    /// outside.
    /// </summary>
    public static string DefaultImportDirectory = string.Empty;

    #region Component Designer generated code
    /// <summary>
    /// Disposes the container holding the tooltip and error provider, then lets the base control
    /// dispose its child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the fixed controls and wires their handlers; the task check boxes and
    /// path boxes are added later at run time. m_PlcCode takes up to six digits, and
    /// m_ValidOnStations takes eight digits separated by commas.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_cmbModuleName = new System.Windows.Forms.ComboBox();
      this.m_lbModuleName = new System.Windows.Forms.Label();
      this.m_lbPartName = new System.Windows.Forms.Label();
      this.m_tbPartName = new System.Windows.Forms.TextBox();
      this.m_PathList = new System.Windows.Forms.Panel();
      this.m_lbPathList = new System.Windows.Forms.Label();
      this.m_lbDescription = new System.Windows.Forms.Label();
      this.m_Description = new System.Windows.Forms.TextBox();
      this.m_grTasks = new System.Windows.Forms.GroupBox();
      this.m_AddPath = new System.Windows.Forms.Button();
      this.m_lbValidOnStations = new System.Windows.Forms.Label();
      this.m_lbPlcCode = new System.Windows.Forms.Label();
      this.m_PlcCode = new System.Windows.Forms.MaskedTextBox();
      this.m_lbImageFile = new System.Windows.Forms.Label();
      this.m_Image = new System.Windows.Forms.PictureBox();
      this.m_ImageFile = new System.Windows.Forms.Label();
      this.m_ValidOnStations = new System.Windows.Forms.MaskedTextBox();
      this.m_ChangeImage = new System.Windows.Forms.Button();
      this.m_lbPartUrl = new System.Windows.Forms.Label();
      this.m_lbAdvPart = new System.Windows.Forms.Label();
      this.m_PathBefore = new System.Windows.Forms.ComboBox();
      this.m_lbPathBefore = new System.Windows.Forms.Label();
      this.m_lbPathAfter = new System.Windows.Forms.Label();
      this.m_PathAfter = new System.Windows.Forms.ComboBox();
      this.m_PartUrl = new System.Windows.Forms.TextBox();
      this.m_grPartData = new System.Windows.Forms.GroupBox();
      this.m_DataName = new System.Windows.Forms.Label();
      this.m_lbImageSize = new System.Windows.Forms.Label();
      this.m_ImageSize = new System.Windows.Forms.Label();
      this.m_AdvPart = new System.Windows.Forms.ComboBox();
      this.m_IncludePartData = new System.Windows.Forms.CheckBox();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this._grPathList = new System.Windows.Forms.GroupBox();
      this.ErrorProviderControl = new System.Windows.Forms.ErrorProvider(this.components);
      this.m_ckbOverrideTaskProperties = new System.Windows.Forms.CheckBox();
      this.m_grInlineSetting = new System.Windows.Forms.GroupBox();
      this.m_ckbProcessAsInline = new System.Windows.Forms.CheckBox();
      this.m_ckbAppDepAsInline = new System.Windows.Forms.CheckBox();
      this.m_ckbSearchAsInline = new System.Windows.Forms.CheckBox();
      this.m_ckbAirAsInline = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_Image)).BeginInit();
      this.m_grPartData.SuspendLayout();
      this._grPathList.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ErrorProviderControl)).BeginInit();
      this.m_grInlineSetting.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_cmbModuleName
      // 
      this.m_cmbModuleName.FormattingEnabled = true;
      this.m_cmbModuleName.Location = new System.Drawing.Point(2, 61);
      this.m_cmbModuleName.Name = "m_cmbModuleName";
      this.m_cmbModuleName.Size = new System.Drawing.Size(193, 21);
      this.m_cmbModuleName.TabIndex = 0;
      this.m_cmbModuleName.TextChanged += new System.EventHandler(this.m_cmbModuleName_TextChanged);
      // 
      // m_lbModuleName
      // 
      this.m_lbModuleName.AutoSize = true;
      this.m_lbModuleName.Location = new System.Drawing.Point(3, 43);
      this.m_lbModuleName.Name = "m_lbModuleName";
      this.m_lbModuleName.Size = new System.Drawing.Size(73, 13);
      this.m_lbModuleName.TabIndex = 1;
      this.m_lbModuleName.Text = "Module Name";
      this.m_lbModuleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbPartName
      // 
      this.m_lbPartName.AutoSize = true;
      this.m_lbPartName.Location = new System.Drawing.Point(3, 1);
      this.m_lbPartName.Name = "m_lbPartName";
      this.m_lbPartName.Size = new System.Drawing.Size(57, 13);
      this.m_lbPartName.TabIndex = 2;
      this.m_lbPartName.Text = "Part Name";
      // 
      // m_tbPartName
      // 
      this.m_tbPartName.Location = new System.Drawing.Point(2, 19);
      this.m_tbPartName.Name = "m_tbPartName";
      this.m_tbPartName.Size = new System.Drawing.Size(193, 20);
      this.m_tbPartName.TabIndex = 3;
      // 
      // m_PathList
      // 
      this.m_PathList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PathList.AutoScroll = true;
      this.m_PathList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_PathList.Location = new System.Drawing.Point(6, 92);
      this.m_PathList.Name = "m_PathList";
      this.m_PathList.Size = new System.Drawing.Size(181, 163);
      this.m_PathList.TabIndex = 4;
      // 
      // m_lbPathList
      // 
      this.m_lbPathList.AutoSize = true;
      this.m_lbPathList.Location = new System.Drawing.Point(3, 69);
      this.m_lbPathList.Name = "m_lbPathList";
      this.m_lbPathList.Size = new System.Drawing.Size(92, 13);
      this.m_lbPathList.TabIndex = 5;
      this.m_lbPathList.Text = "Included Path List";
      // 
      // m_lbDescription
      // 
      this.m_lbDescription.AutoSize = true;
      this.m_lbDescription.Location = new System.Drawing.Point(5, 30);
      this.m_lbDescription.Name = "m_lbDescription";
      this.m_lbDescription.Size = new System.Drawing.Size(60, 13);
      this.m_lbDescription.TabIndex = 6;
      this.m_lbDescription.Text = "Description";
      // 
      // m_Description
      // 
      this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Description.Location = new System.Drawing.Point(9, 48);
      this.m_Description.Name = "m_Description";
      this.m_Description.Size = new System.Drawing.Size(255, 20);
      this.m_Description.TabIndex = 7;
      // 
      // m_grTasks
      // 
      this.m_grTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_grTasks.Location = new System.Drawing.Point(9, 112);
      this.m_grTasks.Name = "m_grTasks";
      this.m_grTasks.Size = new System.Drawing.Size(255, 62);
      this.m_grTasks.TabIndex = 8;
      this.m_grTasks.TabStop = false;
      this.m_grTasks.Text = "Runs in tasks";
      // 
      // m_AddPath
      // 
      this.m_AddPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_AddPath.Location = new System.Drawing.Point(131, 65);
      this.m_AddPath.Name = "m_AddPath";
      this.m_AddPath.Size = new System.Drawing.Size(56, 21);
      this.m_AddPath.TabIndex = 9;
      this.m_AddPath.Text = "Add";
      this.m_AddPath.UseVisualStyleBackColor = true;
      this.m_AddPath.Click += new System.EventHandler(this.m_AddPath_Click);
      // 
      // m_lbValidOnStations
      // 
      this.m_lbValidOnStations.AutoSize = true;
      this.m_lbValidOnStations.Location = new System.Drawing.Point(6, 177);
      this.m_lbValidOnStations.Name = "m_lbValidOnStations";
      this.m_lbValidOnStations.Size = new System.Drawing.Size(86, 13);
      this.m_lbValidOnStations.TabIndex = 11;
      this.m_lbValidOnStations.Text = "Valid on Stations";
      // 
      // m_lbPlcCode
      // 
      this.m_lbPlcCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_lbPlcCode.AutoSize = true;
      this.m_lbPlcCode.Location = new System.Drawing.Point(182, 177);
      this.m_lbPlcCode.Name = "m_lbPlcCode";
      this.m_lbPlcCode.Size = new System.Drawing.Size(55, 13);
      this.m_lbPlcCode.TabIndex = 12;
      this.m_lbPlcCode.Text = "PLC Code";
      // 
      // m_PlcCode
      // 
      this.m_PlcCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PlcCode.Location = new System.Drawing.Point(184, 195);
      this.m_PlcCode.Mask = "000000";
      this.m_PlcCode.Name = "m_PlcCode";
      this.m_PlcCode.Size = new System.Drawing.Size(80, 20);
      this.m_PlcCode.TabIndex = 13;
      // 
      // m_lbImageFile
      // 
      this.m_lbImageFile.AutoSize = true;
      this.m_lbImageFile.Location = new System.Drawing.Point(6, 261);
      this.m_lbImageFile.Name = "m_lbImageFile";
      this.m_lbImageFile.Size = new System.Drawing.Size(52, 13);
      this.m_lbImageFile.TabIndex = 14;
      this.m_lbImageFile.Text = "Image file";
      // 
      // m_Image
      // 
      this.m_Image.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_Image.Image = global::ProcessPac.Properties.Resources.GapEmptyPart200;
      this.m_Image.InitialImage = null;
      this.m_Image.Location = new System.Drawing.Point(9, 279);
      this.m_Image.Name = "m_Image";
      this.m_Image.Size = new System.Drawing.Size(80, 82);
      this.m_Image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.m_Image.TabIndex = 15;
      this.m_Image.TabStop = false;
      // 
      // m_ImageFile
      // 
      this.m_ImageFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ImageFile.BackColor = System.Drawing.SystemColors.Window;
      this.m_ImageFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_ImageFile.Location = new System.Drawing.Point(95, 276);
      this.m_ImageFile.Name = "m_ImageFile";
      this.m_ImageFile.Size = new System.Drawing.Size(133, 20);
      this.m_ImageFile.TabIndex = 16;
      this.m_ImageFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ValidOnStations
      // 
      this.m_ValidOnStations.Location = new System.Drawing.Point(9, 195);
      this.m_ValidOnStations.Mask = "0,0,0,0,0,0,0,0";
      this.m_ValidOnStations.Name = "m_ValidOnStations";
      this.m_ValidOnStations.Size = new System.Drawing.Size(80, 20);
      this.m_ValidOnStations.TabIndex = 17;
      // 
      // m_ChangeImage
      // 
      this.m_ChangeImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ChangeImage.Location = new System.Drawing.Point(234, 276);
      this.m_ChangeImage.Name = "m_ChangeImage";
      this.m_ChangeImage.Size = new System.Drawing.Size(30, 20);
      this.m_ChangeImage.TabIndex = 18;
      this.m_ChangeImage.Text = "...";
      this.m_ChangeImage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.m_ChangeImage.UseVisualStyleBackColor = true;
      this.m_ChangeImage.Click += new System.EventHandler(this.m_ChangeImage_Click);
      // 
      // m_lbPartUrl
      // 
      this.m_lbPartUrl.AutoSize = true;
      this.m_lbPartUrl.Location = new System.Drawing.Point(6, 73);
      this.m_lbPartUrl.Name = "m_lbPartUrl";
      this.m_lbPartUrl.Size = new System.Drawing.Size(99, 13);
      this.m_lbPartUrl.TabIndex = 19;
      this.m_lbPartUrl.Text = "Load from Directory";
      // 
      // m_lbAdvPart
      // 
      this.m_lbAdvPart.AutoSize = true;
      this.m_lbAdvPart.Location = new System.Drawing.Point(6, 220);
      this.m_lbAdvPart.Name = "m_lbAdvPart";
      this.m_lbAdvPart.Size = new System.Drawing.Size(104, 13);
      this.m_lbAdvPart.TabIndex = 21;
      this.m_lbAdvPart.Text = "Advanced Part Data";
      // 
      // m_PathBefore
      // 
      this.m_PathBefore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PathBefore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_PathBefore.FormattingEnabled = true;
      this.m_PathBefore.Location = new System.Drawing.Point(6, 41);
      this.m_PathBefore.Name = "m_PathBefore";
      this.m_PathBefore.Size = new System.Drawing.Size(181, 21);
      this.m_PathBefore.TabIndex = 23;
      // 
      // m_lbPathBefore
      // 
      this.m_lbPathBefore.AutoSize = true;
      this.m_lbPathBefore.Location = new System.Drawing.Point(3, 22);
      this.m_lbPathBefore.Name = "m_lbPathBefore";
      this.m_lbPathBefore.Size = new System.Drawing.Size(63, 13);
      this.m_lbPathBefore.TabIndex = 24;
      this.m_lbPathBefore.Text = "Path Before";
      // 
      // m_lbPathAfter
      // 
      this.m_lbPathAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_lbPathAfter.AutoSize = true;
      this.m_lbPathAfter.Location = new System.Drawing.Point(3, 258);
      this.m_lbPathAfter.Name = "m_lbPathAfter";
      this.m_lbPathAfter.Size = new System.Drawing.Size(54, 13);
      this.m_lbPathAfter.TabIndex = 25;
      this.m_lbPathAfter.Text = "Path After";
      // 
      // m_PathAfter
      // 
      this.m_PathAfter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PathAfter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_PathAfter.FormattingEnabled = true;
      this.m_PathAfter.Location = new System.Drawing.Point(6, 274);
      this.m_PathAfter.Name = "m_PathAfter";
      this.m_PathAfter.Size = new System.Drawing.Size(181, 21);
      this.m_PathAfter.TabIndex = 26;
      // 
      // m_PartUrl
      // 
      this.m_PartUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PartUrl.Location = new System.Drawing.Point(9, 91);
      this.m_PartUrl.Name = "m_PartUrl";
      this.m_PartUrl.Size = new System.Drawing.Size(255, 20);
      this.m_PartUrl.TabIndex = 27;
      // 
      // m_grPartData
      // 
      this.m_grPartData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_grPartData.Controls.Add(this.m_DataName);
      this.m_grPartData.Controls.Add(this.m_lbImageSize);
      this.m_grPartData.Controls.Add(this.m_ImageSize);
      this.m_grPartData.Controls.Add(this.m_AdvPart);
      this.m_grPartData.Controls.Add(this.m_lbDescription);
      this.m_grPartData.Controls.Add(this.m_PartUrl);
      this.m_grPartData.Controls.Add(this.m_Description);
      this.m_grPartData.Controls.Add(this.m_lbPartUrl);
      this.m_grPartData.Controls.Add(this.m_grTasks);
      this.m_grPartData.Controls.Add(this.m_Image);
      this.m_grPartData.Controls.Add(this.m_ImageFile);
      this.m_grPartData.Controls.Add(this.m_ChangeImage);
      this.m_grPartData.Controls.Add(this.m_lbAdvPart);
      this.m_grPartData.Controls.Add(this.m_lbValidOnStations);
      this.m_grPartData.Controls.Add(this.m_lbImageFile);
      this.m_grPartData.Controls.Add(this.m_ValidOnStations);
      this.m_grPartData.Controls.Add(this.m_lbPlcCode);
      this.m_grPartData.Controls.Add(this.m_PlcCode);
      this.m_grPartData.Location = new System.Drawing.Point(224, 19);
      this.m_grPartData.Name = "m_grPartData";
      this.m_grPartData.Size = new System.Drawing.Size(270, 375);
      this.m_grPartData.TabIndex = 28;
      this.m_grPartData.TabStop = false;
      // 
      // m_DataName
      // 
      this.m_DataName.AutoSize = true;
      this.m_DataName.Location = new System.Drawing.Point(5, 11);
      this.m_DataName.Name = "m_DataName";
      this.m_DataName.Size = new System.Drawing.Size(35, 13);
      this.m_DataName.TabIndex = 31;
      this.m_DataName.Text = "Name";
      // 
      // m_lbImageSize
      // 
      this.m_lbImageSize.AutoSize = true;
      this.m_lbImageSize.Location = new System.Drawing.Point(95, 305);
      this.m_lbImageSize.Name = "m_lbImageSize";
      this.m_lbImageSize.Size = new System.Drawing.Size(59, 13);
      this.m_lbImageSize.TabIndex = 30;
      this.m_lbImageSize.Text = "Image Size";
      // 
      // m_ImageSize
      // 
      this.m_ImageSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ImageSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_ImageSize.Location = new System.Drawing.Point(95, 322);
      this.m_ImageSize.Name = "m_ImageSize";
      this.m_ImageSize.Size = new System.Drawing.Size(169, 17);
      this.m_ImageSize.TabIndex = 29;
      this.m_ImageSize.Text = "ImageSize";
      // 
      // m_AdvPart
      // 
      this.m_AdvPart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_AdvPart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_AdvPart.FormattingEnabled = true;
      this.m_AdvPart.Location = new System.Drawing.Point(8, 238);
      this.m_AdvPart.Name = "m_AdvPart";
      this.m_AdvPart.Size = new System.Drawing.Size(256, 21);
      this.m_AdvPart.TabIndex = 28;
      this.m_AdvPart.SelectedIndexChanged += new System.EventHandler(this.m_AdvPart_SelectedIndexChanged);
      // 
      // m_IncludePartData
      // 
      this.m_IncludePartData.AutoSize = true;
      this.m_IncludePartData.Location = new System.Drawing.Point(204, 1);
      this.m_IncludePartData.Name = "m_IncludePartData";
      this.m_IncludePartData.Size = new System.Drawing.Size(109, 17);
      this.m_IncludePartData.TabIndex = 29;
      this.m_IncludePartData.Text = "Include Part Data";
      this.m_IncludePartData.UseVisualStyleBackColor = true;
      this.m_IncludePartData.CheckedChanged += new System.EventHandler(this.m_IncludePartData_CheckedChanged);
      // 
      // _grPathList
      // 
      this._grPathList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._grPathList.Controls.Add(this.m_PathAfter);
      this._grPathList.Controls.Add(this.m_lbPathAfter);
      this._grPathList.Controls.Add(this.m_lbPathBefore);
      this._grPathList.Controls.Add(this.m_PathBefore);
      this._grPathList.Controls.Add(this.m_AddPath);
      this._grPathList.Controls.Add(this.m_lbPathList);
      this._grPathList.Controls.Add(this.m_PathList);
      this._grPathList.Location = new System.Drawing.Point(2, 88);
      this._grPathList.Name = "_grPathList";
      this._grPathList.Size = new System.Drawing.Size(216, 306);
      this._grPathList.TabIndex = 30;
      this._grPathList.TabStop = false;
      this._grPathList.Text = "Path List";
      // 
      // ErrorProviderControl
      // 
      this.ErrorProviderControl.ContainerControl = this;
      // 
      // m_ckbOverrideTaskProperties
      // 
      this.m_ckbOverrideTaskProperties.AutoSize = true;
      this.m_ckbOverrideTaskProperties.Location = new System.Drawing.Point(3, 400);
      this.m_ckbOverrideTaskProperties.Name = "m_ckbOverrideTaskProperties";
      this.m_ckbOverrideTaskProperties.Size = new System.Drawing.Size(15, 14);
      this.m_ckbOverrideTaskProperties.TabIndex = 2;
      this.m_ckbOverrideTaskProperties.UseVisualStyleBackColor = true;
      this.m_ckbOverrideTaskProperties.CheckedChanged += new System.EventHandler(this.m_ckbOverrideTaskProperties_CheckedChanged);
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
      this.m_grInlineSetting.Location = new System.Drawing.Point(3, 420);
      this.m_grInlineSetting.Name = "m_grInlineSetting";
      this.m_grInlineSetting.Size = new System.Drawing.Size(264, 120);
      this.m_grInlineSetting.TabIndex = 4;
      this.m_grInlineSetting.TabStop = false;
      this.m_grInlineSetting.Text = "Sync as Inline Setting";
      // 
      // m_ckbProcessAsInline
      // 
      this.m_ckbProcessAsInline.AutoSize = true;
      this.m_ckbProcessAsInline.Location = new System.Drawing.Point(6, 94);
      this.m_ckbProcessAsInline.Name = "m_ckbProcessAsInline";
      this.m_ckbProcessAsInline.Size = new System.Drawing.Size(103, 17);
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
      this.m_ckbAppDepAsInline.Size = new System.Drawing.Size(151, 17);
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
      this.m_ckbSearchAsInline.Size = new System.Drawing.Size(99, 17);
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
      this.m_ckbAirAsInline.Size = new System.Drawing.Size(143, 17);
      this.m_ckbAirAsInline.TabIndex = 0;
      this.m_ckbAirAsInline.Text = "Air Targets/ JointTargets";
      this.m_ckbAirAsInline.UseVisualStyleBackColor = true;
      this.m_ckbAirAsInline.CheckedChanged += new System.EventHandler(this.m_AirAsInline_CheckedChanged);
      // 
      // ucPartProperties
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._grPathList);
      this.Controls.Add(this.m_IncludePartData);
      this.Controls.Add(this.m_tbPartName);
      this.Controls.Add(this.m_lbPartName);
      this.Controls.Add(this.m_lbModuleName);
      this.Controls.Add(this.m_cmbModuleName);
      this.Controls.Add(this.m_grPartData);
      this.Controls.Add(this.m_ckbOverrideTaskProperties);
      this.Controls.Add(this.m_grInlineSetting);
      this.Name = "ucPartProperties";
      this.Size = new System.Drawing.Size(494, 545);
      ((System.ComponentModel.ISupportInitialize)(this.m_Image)).EndInit();
      this.m_grPartData.ResumeLayout(false);
      this.m_grPartData.PerformLayout();
      this._grPathList.ResumeLayout(false);
      this._grPathList.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ErrorProviderControl)).EndInit();
      this.m_grInlineSetting.ResumeLayout(false);
      this.m_grInlineSetting.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

  }
}
