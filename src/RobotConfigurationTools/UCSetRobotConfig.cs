/*
 * Shows and edits the arm, wrist and tool configuration of the active motion item in the path
 * view. UpdateDataToUI reads the active item, the robot mechanism and the nearest earlier motion
 * item. Depending on the mode and the item, it then either only enables clicking, computes and
 * stores all solutions, or jumps the robot to the item and lists the solutions. Each picture box
 * Tag holds the configuration value it stands for. A border marks the desired value and a green
 * background marks the value the robot actually reached. Clicks record the desired value. In
 * search mode they also pick a solution through SelectConfiguration and move the robot; otherwise
 * they only enable OK, and ApplyChanges writes the result. _blockEventFlag keeps the solution
 * combo handler quiet while the code changes the selection itself.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading.Tasks;
using ProcessPac.ObjectLogic;
using ProcessPac.OtherForms;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using ProcessPac.Properties;

namespace ProcessPac.RobotConfigurationTools
{
  public class ucSetRobotConfig : UCBase
  {
    /// <summary>
    /// The three group boxes hold the picture boxes for each configuration part and are enabled or
    /// disabled as a unit.
    /// </summary>
    private GroupBox grArmConfig;
    private GroupBox grWristConfig;
    private GroupBox grToolConfig;
    private PictureBox pbArm1;
    private PictureBox pbArm2;
    private PictureBox pbArm3;
    private PictureBox pbArm4;
    /// <summary>
    /// pbArm3B and pbArm2B sit at the same positions as pbArm3 and pbArm2. SetArmConfigVisibility
    /// swaps them in for parallel-arm mechanisms; they get no Tag and no click handler.
    /// </summary>
    private PictureBox pbArm3B;
    private PictureBox pbArm2B;
    private IContainer components;
    private PictureBox pbWrist1;
    private PictureBox pbWrist2;
    private PictureBox pbTool1;
    private PictureBox pbTool2;
    private PictureBox pbTool3;
    /// <summary>
    /// The desired configuration, stored as picture box Tag values; ConfigSetting packs the three
    /// into a RobotConfiguration.
    /// </summary>
    private int _ArmConfig;
    private int _WristConfig;
    private int _ToolConfig;
    private Button m_Cancel;
    private Button m_Apply;
    private const int XSpace = 8;
    private const int YSpace = 4;
    /// <summary>
    /// Indices of the active view's controller and task, passed on to SelectConfiguration in
    /// FillSolutionList.
    /// </summary>
    private int _ControllerIndex;
    private int _TaskIndex;
    private ComboBox m_Solutions;
    /// <summary>
    /// Selects the mode. When true, clicks choose among computed solutions and move the robot. When
    /// false, clicks only record a setting that ApplyChanges writes to a selected range of targets.
    /// </summary>
    private bool _SearchSolutions;
    private ToolTip m_ToolTip;
    /// <summary>
    /// Holds the solutions found by FillSolutionList and is set to null by DeactivateControl;
    /// ConfigStatus and ConfigData read it, so they depend on a search having run.
    /// </summary>
    private SelectConfiguration _SelectConfig;
    private string _TaskName;
    private Label m_PreviousConfig;
    private Label m_lbPreviousConfig;
    private Label m_lbCurrentConfig;
    private Label m_lbChangeFromPrevious;
    private Label m_ChangeFromPrevious;
    /// <summary>
    /// Set from LgMech for the task's mechanism. It decides which arm images are shown and how
    /// ValidatePpConfigsetting maps arm values.
    /// </summary>
    private bool _MechHasParallelArm = false;
    private PathItem _ActivePathItem;
    /// <summary>
    /// Background of pbArm1 captured at build time, used to clear the green highlight.
    /// </summary>
    private Color _DefaultBackColor;
    /// <summary>
    /// True only when the earlier motion item had exactly six joint values; CalcChangeFromPrevious
    /// shows nothing without it.
    /// </summary>
    private bool _HasJointValuesLastMotionItem;
    /// <summary>
    /// Configuration of the earlier motion item, passed to each PpConfigurationData built in
    /// FillSolutionList before the list is sorted.
    /// </summary>
    private ConfigurationData _ConfDataLastMotionInst;
    private double[] _JointValuesLastMotionItem = new double[0];

    public bool SearchSolutions
    {
      get { return _SearchSolutions; }
      set { _SearchSolutions = value; }
    }

    public ucSetRobotConfig(string Header)
    {
      // The flag stays set after construction and is cleared only at the end of UpdateDataToUI, so
      // combo events raised during setup are ignored.
      _blockEventFlag = true;

      ControlHeaderText = Header;
      UserControlType = eUserControlType.EditTarget;

      // InitializeComponent must run first, because BuildControls reads the picture boxes and
      // labels it creates.
      InitializeComponent();
      BuildControls();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Rebuilds the control from the active path view item. It is async void, so callers do not
    /// wait; _blockEventFlag stays set across every await so that combo selections made here are
    /// not treated as user picks.
    /// </summary>
    public async override void UpdateDataToUI()
    {
      base.UpdateDataToUI();

      _blockEventFlag = true;

      bool Calculate = false;

      _SearchSolutions = SearchSolutions;

      // Everything starts disabled and cleared, and the later branches enable only what applies.
      m_Solutions.Items.Clear();
      m_Apply.Enabled = false;
      m_Solutions.Enabled = false;
      grArmConfig.Enabled = false;
      grWristConfig.Enabled = false;
      grToolConfig.Enabled = false;

      PathItemLists ItemLists = UIManager.PathView.ItemLists;
      ItemListView ActiveView = ItemLists.ActiveView;

      _TaskName = ActiveView.TaskName;
      _ActivePathItem = ActiveView.ActivePathItem;

      // A missing, invalid or comment item has nothing to configure.
      if (_ActivePathItem == null || !_ActivePathItem.IsValid || _ActivePathItem.ItemType == PathItem.eItemType.Comment)
      {
        DeactivateControl();

        _blockEventFlag = false;
        return;
      }

      _ControllerIndex = ActiveView.ControllerIndex;
      _TaskIndex = ActiveView.TaskIndex;
      RsTask task1 = ((Station)(Project.ActiveProject)).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];

      // Only a motion instruction on a robot mechanism is handled; any other item deactivates the
      // control.
      if (_ActivePathItem.IsMotionInst && task1.Mechanism.MechanismType == MechanismType.Robot)
      {
        PpConfigurationData ppCurrentConfig = null;
        _JointValuesLastMotionItem = new double[0];
        _HasJointValuesLastMotionItem = false;

        Mechanism mech = task1.Mechanism;
        LgMech lgm = new LgMech(mech);
        // A parallel-arm mechanism shows the B arm images instead of pbArm2 and pbArm3.
        _MechHasParallelArm = lgm.HasParallelArm;
        SetArmConfigVisibility(!_MechHasParallelArm);

        // The nearest earlier motion item supplies the reference joints for the change display and
        // the reference configuration for the solution list.
        PathItem PriorMotionItem = ActiveView.GetPriorMotionPathItemByIndex(_ActivePathItem.Index, false, false, true);
        // Stays the default configuration when there is no earlier motion item.
        _ConfDataLastMotionInst = new ConfigurationData();

        if (PriorMotionItem != null)
        {
          // Only six-value joint arrays are kept, because CalcChangeFromPrevious indexes the
          // stored array with the current item's joint indices.
          if (PriorMotionItem.JointValues.Length == 6)
          {
            _JointValuesLastMotionItem = PriorMotionItem.JointValues;
            _HasJointValuesLastMotionItem = true;
          }
          
          // Prefers the earlier item's stored target configuration; otherwise computes one from
          // its joints, or from the mechanism's present pose when the joints are unusable.
          if (PriorMotionItem.HasTarget)
            _ConfDataLastMotionInst = PriorMotionItem.LgTarget.Target.RobTarget.ConfigurationData;
          else
          {
            if (_HasJointValuesLastMotionItem)
              _ConfDataLastMotionInst = lgm.Mechanism.GetConfiguration(_JointValuesLastMotionItem);
            else
              _ConfDataLastMotionInst = lgm.Mechanism.GetConfiguration();
          }
        }

        // ****
        RobotConfiguration Setting = new RobotConfiguration();

        if (_ActivePathItem.HasTarget)
        {
          grArmConfig.Enabled = true;
          grWristConfig.Enabled = true;
          grToolConfig.Enabled = true;

          // Starts from the target's stored setting, which the branches below may replace.
          Setting = _ActivePathItem.LgTarget.ConfigSetting;
          LgTarget lgTarget = _ActivePathItem.LgTarget;

          //ArmCfg save // Save the original configdata
          ConfigurationStatus ppConfigStatus = lgTarget.Target.RobTarget.ConfigurationStatus;

          // A target that already stores internal or external configuration data is shown as the
          // original configuration.
          if (ppConfigStatus == ConfigurationStatus.SInternallCfgData ||
             ppConfigStatus == ConfigurationStatus.SExternallCfgData)
          {
            ppCurrentConfig = new PpConfigurationData(lgTarget.Target.RobTarget.ConfigurationData);

            //Hack för att fixa trasig data som är sparad
            if (ppCurrentConfig.jointValues.Length == 0)
            {
              ppCurrentConfig.jointValues = _ActivePathItem.JointValues;
            }
          }
          else
          {
            // Do not process targets that have default or invalid config data.
            if (!lgTarget.HasConfigSetting)
            {
              // Changes below move the robot and rewrite the target, so they are wrapped in an
              // undo step. It is opened here and closed with End after the work.
              UndoEventData = new PathViewEventData(0, _TaskName + " JumpTo: " + _ActivePathItem.ItemNameWithID);
              SendUndoHandler();

              PathItem activeItem = _ActivePathItem;

              // A zero reference frame is replaced before the configuration status is set.
              if (lgTarget.ReferenceFrameIsZerro)
                lgTarget.SetRefMatrixInvertOfTarget();

              // If the target's configuration data already holds six joint values, it is used
              // directly. Otherwise the robot jumps to the item and the mechanism's resulting
              // configuration is used instead. Either way the setting is re-read from the target
              // afterwards.
              lgTarget.SetConfiguration(ConfigurationStatus.SInternallCfgData);
              if (lgTarget.Target.RobTarget.ConfigurationData.GetJointValues().Length == 6)
              {
                SelectConfiguration solConfig =
                  new SelectConfiguration(activeItem, lgTarget.Target.RobTarget.ConfigurationData, true);
                lgTarget.SetConfiguration(ConfigurationStatus.SInternallCfgData);
                Setting = lgTarget.ConfigSetting;
              }
              else if (await activeItem.JumpTo(false))
              {
                ConfigurationData mechConfig = mech.GetConfiguration();
                SelectConfiguration solConfig = new SelectConfiguration(activeItem, mechConfig, true);
                lgTarget.SetConfiguration(ConfigurationStatus.SInternallCfgData);
                Setting = lgTarget.ConfigSetting;
              }

              UndoEventData.Action = (int)PathViewEventData.eAction.End;
              SendUndoHandler();
            }

            // ****
            if (_SearchSolutions) Calculate = true;
          }

          // ****
          SetDesiredConfigImage(Setting);
        }
        else
        {
          // Items without a target carry no setting to mark.
          ResetDesiredConfigImage();
        }

        // ****
        if (ppCurrentConfig != null)
          m_PreviousConfig.Text = ppCurrentConfig.ToString();
        else
          m_PreviousConfig.Text = string.Empty;

        // ****
        if (UserControlVisibleFlag)

          _SearchSolutions = !ActiveView.RangeSelected;

        // When the control is visible, _SearchSolutions was just set to the opposite of
        // RangeSelected, so this branch is setting mode. The header shows the selected index range
        // and clicks only record a setting for ApplyChanges.
        if (ActiveView.RangeSelected || !_SearchSolutions)
        {
          this.Text = ControlHeaderText + " " + ActiveView.SelectedIndexMin.ToString() +
                      " - " + ActiveView.SelectedIndexMax.ToString();

          m_PreviousConfig.Text = string.Empty;
          m_ChangeFromPrevious.Text = string.Empty;
        ResetActiveConfigImage();

          EnableClickControls();
        }
        else if (Calculate)
        {
          //Serach and calculate **All** solutions
          this.Text = ControlHeaderText + ": " + _ActivePathItem.ItemNameWithID;

          if (await GetAllSolutionsForActivePathItem(ItemLists))
          {
            EnableClickControls();
          }
          else
          {
            m_Solutions.BackColor = Color.Red;
            m_ChangeFromPrevious.Text = string.Empty;
          }
        }
        else
        {
          // A target with stored configuration in search mode: jump to it, show the reached
          // configuration, then list the solutions.
          if (_ActivePathItem.HasTarget)
          {
            this.Text = ControlHeaderText + ": " + _ActivePathItem.ItemNameWithID;

            UndoEventData = new PathViewEventData(0, _TaskName + " JumpTo: " + _ActivePathItem.ItemNameWithID);
            SendUndoHandler();

            var jumpTo = new Operations.JumpTo(ItemLists);
            // PerformOperation returns zero on success. Any other code leaves the highlights
            // cleared and reports the jump's error message to the user.
            int errorCode = await jumpTo.PerformOperation(2, false);

            if (errorCode == 0)
            {
              // The green highlight shows the configuration the robot actually reached after the
              // jump.
              Setting = lgm.GetConfigSetting(mech.GetConfiguration());
              SetActiveConfigImage(Setting);

              ppCurrentConfig = new PpConfigurationData(_ActivePathItem.LgTarget.Target.RobTarget.ConfigurationData);
              //Hack för att fixa trasig data som är sparad
              if (ppCurrentConfig.jointValues.Length == 0)
              {
                ppCurrentConfig.jointValues = _ActivePathItem.JointValues;
              }

              // The change is measured from the earlier motion item's joints to the target's
              // stored joints.
              m_ChangeFromPrevious.Text = CalcChangeFromPrevious(ppCurrentConfig.jointValues);
              m_PreviousConfig.Text = ppCurrentConfig.ToString();

              EnableClickControls();

              // GetAllSolutions replaces UndoEventData with its own undo step, so the jump step is
              // restored here and closed with End below.
              var jumpUndoData = UndoEventData;
              await GetAllSolutions(true);
              UndoEventData = jumpUndoData;
            }
            else
            {
              ResetActiveConfigImage();

              m_Solutions.BackColor = Color.Red;
              m_ChangeFromPrevious.Text = string.Empty;

              new UserMessage(ItemLists.ActiveView, jumpTo.ItemIndex, UserMessage.eType.JumpToFailed, jumpTo.ErrorMessage);
            }

            UndoEventData.Action = (int)PathViewEventData.eAction.End;
            SendUndoHandler();
          }
          else if (_ActivePathItem.HasJointTarget)
          {
            // A joint target has no robtarget to search, so only the jump and the reached
            // configuration are shown, and the combo stays empty.
            this.Text = ControlHeaderText + ": " + _ActivePathItem.ItemNameWithID;

            UndoEventData = new PathViewEventData(0, _TaskName + " JumpTo: " + _ActivePathItem.ItemNameWithID);
            SendUndoHandler();
            if(await _ActivePathItem.JumpTo(false)==true)
            {
              Setting = lgm.GetConfigSetting(mech.GetConfiguration());
              SetActiveConfigImage(Setting);

              // Reads the configuration from the mechanism after the jump, because a joint target
              // has no robtarget data.
              ppCurrentConfig = new PpConfigurationData(mech.GetConfiguration());
              //Hack för att fixa trasig data som är sparad
              if (ppCurrentConfig.jointValues.Length == 0)
              {
                ppCurrentConfig.jointValues = _ActivePathItem.JointValues;
              }
              m_ChangeFromPrevious.Text = CalcChangeFromPrevious(ppCurrentConfig.jointValues);
              m_PreviousConfig.Text = ppCurrentConfig.ToString();
            }
            else
            {
              ResetActiveConfigImage();
              m_PreviousConfig.Text = string.Empty;
            }

            m_Solutions.BackColor = Color.White;

            UndoEventData.Action = (int)PathViewEventData.eAction.End;
            SendUndoHandler();
          }
          else
          {
            // Neither a target nor a joint target: only the header and the displays are reset.
            this.Text = ControlHeaderText;

            ResetActiveConfigImage();

            m_Solutions.BackColor = Color.White;
            m_PreviousConfig.Text = string.Empty;
            m_ChangeFromPrevious.Text = string.Empty;
          }
        }
      }
      else
      {
        DeactivateControl();
      }
      // Events are allowed again only after all awaited work has finished.
      _blockEventFlag = false;
    }

    // ****
    private void EnableClickControls()
    {
      // Enables the picture groups; the solution combo is enabled only in search mode.
      m_Solutions.BackColor = Color.White;
      grArmConfig.Enabled = true;
      grWristConfig.Enabled = true;
      grToolConfig.Enabled = true;

      if (_SearchSolutions)
        m_Solutions.Enabled = true;
    }

    // ****
    #region Properties

    public ConfigurationStatus ConfigStatus
    {
      // Reports internal configuration data once at least one solution exists, and None otherwise.
      // ApplyChanges uses it both to write the item and to decide whether to move the program
      // pointer.
      get
      {
        if (_SelectConfig.SolutionCount > 0)
          return ConfigurationStatus.SInternallCfgData;
        else
          return ConfigurationStatus.None;
      }
    }

    public RobotConfiguration ConfigSetting
    {
      get
      {
        // Built fresh on every read from the three desired fields.
        return new RobotConfiguration(_ArmConfig, _WristConfig, _ToolConfig);
      }
    }

    public ConfigurationData ConfigData
    {
      get
      {
        // Returns the chosen solution's data, or an empty ConfigurationData when the search found
        // none.
        if (_SelectConfig.SolutionCount > 0)
          return _SelectConfig.ConfigData;
        else
          return new ConfigurationData();
      }
    }

    public bool SetConfig
    {
      get
      {
        // Same value as SearchSolutions; ApplyChanges uses it to choose between single-item and
        // range behaviour.
        return _SearchSolutions;
      }
    }
    #endregion Properties

    public override void DeactivateControl()
    {
      // Clears everything tied to the active item, including _SelectConfig, so ConfigData and
      // ConfigStatus need a new search before they are read again.
      this.Text = ControlHeaderText;

      ResetActiveConfigImage();
      ResetDesiredConfigImage();
      _SelectConfig = null;
      _ActivePathItem = null;

      m_Solutions.Items.Clear();
      m_Solutions.BackColor = Color.White;
      m_Solutions.Enabled = false;

      m_Apply.Enabled = false;
      m_PreviousConfig.Text = string.Empty;
      m_ChangeFromPrevious.Text = string.Empty;

      grArmConfig.Enabled = false;
      grWristConfig.Enabled = false;
      grToolConfig.Enabled = false;
    }

    public override void ApplyChanges()
    {
      base.ApplyChanges();

      // In search mode, writes the chosen solution to the active item and moves the program
      // pointer to it when a solution exists. Otherwise, writes the desired setting to every
      // target in the selected range and skips items without a target.
      if (SetConfig)
      {
        UIManager.PathView.ActivePathItem.SetConfiguration(ConfigData, ConfigSetting, ConfigStatus);

        if (ConfigStatus == ConfigurationStatus.SInternallCfgData)
        {
          UIManager.PathView.ActiveView.SetProgPointer(UIManager.PathView.ActiveView.ActiveIndex);
        }
      }
      else
      {
        // The bounds are positions in pnItemList.Controls and both are included; for example, min
        // 3 and max 5 visit three items.
        int MaxIndex = UIManager.PathView.ActiveView.SelectedIndexMax;

        for (int i = UIManager.PathView.ActiveView.SelectedIndexMin; i <= MaxIndex; i++)
        {
          PathItem pathItem = (PathItem)UIManager.PathView.ActiveView.pnItemList.Controls[i];

          if (pathItem.HasTarget)
          {
            pathItem.LgTarget.SetConfigSetting(ConfigSetting);
          }
        }
      }
    }

    // ****
    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager ControlResources = new ComponentResourceManager(typeof(ucSetRobotConfig));
      this.grArmConfig = new GroupBox();
      this.pbArm4 = new PictureBox();
      this.pbArm3 = new PictureBox();
      this.pbArm2 = new PictureBox();
      this.pbArm1 = new PictureBox();
      this.pbArm2B = new PictureBox();
      this.pbArm3B = new PictureBox();
      this.grWristConfig = new GroupBox();
      this.pbWrist2 = new PictureBox();
      this.pbWrist1 = new PictureBox();
      this.grToolConfig = new GroupBox();
      this.pbTool3 = new PictureBox();
      this.pbTool2 = new PictureBox();
      this.pbTool1 = new PictureBox();
      this.m_Apply = new Button();
      this.m_Cancel = new Button();
      this.m_Solutions = new ComboBox();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_PreviousConfig = new System.Windows.Forms.Label();
      this.m_lbPreviousConfig = new System.Windows.Forms.Label();
      this.m_lbCurrentConfig = new System.Windows.Forms.Label();
      this.m_lbChangeFromPrevious = new System.Windows.Forms.Label();
      this.m_ChangeFromPrevious = new System.Windows.Forms.Label();
      this.grArmConfig.SuspendLayout();
      ((ISupportInitialize)(this.pbArm4)).BeginInit();
      ((ISupportInitialize)(this.pbArm3)).BeginInit();
      ((ISupportInitialize)(this.pbArm2)).BeginInit();
      ((ISupportInitialize)(this.pbArm1)).BeginInit();
      ((ISupportInitialize)(this.pbArm2B)).BeginInit();
      ((ISupportInitialize)(this.pbArm3B)).BeginInit();
      this.grWristConfig.SuspendLayout();
      ((ISupportInitialize)(this.pbWrist2)).BeginInit();
      ((ISupportInitialize)(this.pbWrist1)).BeginInit();
      this.grToolConfig.SuspendLayout();
      ((ISupportInitialize)(this.pbTool3)).BeginInit();
      ((ISupportInitialize)(this.pbTool2)).BeginInit();
      ((ISupportInitialize)(this.pbTool1)).BeginInit();
      this.SuspendLayout();
      // 
      // grArmConfig
      // 
      this.grArmConfig.Controls.Add(this.pbArm4);
      this.grArmConfig.Controls.Add(this.pbArm3);
      this.grArmConfig.Controls.Add(this.pbArm2);
      this.grArmConfig.Controls.Add(this.pbArm1);
      this.grArmConfig.Controls.Add(this.pbArm2B);
      this.grArmConfig.Controls.Add(this.pbArm3B);
      this.grArmConfig.Location = new System.Drawing.Point(6, 0);
      this.grArmConfig.Name = "grArmConfig";
      this.grArmConfig.Size = new System.Drawing.Size(168, 170);
      this.grArmConfig.TabIndex = 0;
      this.grArmConfig.TabStop = false;
      this.grArmConfig.Text = "Arm";
      // 
      // pbArm4
      // 
      this.pbArm4.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbArm4.Image")));
      this.pbArm4.Location = new System.Drawing.Point(88, 95);
      this.pbArm4.Name = "pbArm4";
      this.pbArm4.Size = new System.Drawing.Size(70, 70);
      this.pbArm4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbArm4.TabIndex = 3;
      this.pbArm4.TabStop = false;
      // 
      // pbArm3
      // 
      this.pbArm3.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbArm3.Image")));
      this.pbArm3.Location = new System.Drawing.Point(10, 95);
      this.pbArm3.Name = "pbArm3";
      this.pbArm3.Size = new System.Drawing.Size(70, 70);
      this.pbArm3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbArm3.TabIndex = 2;
      this.pbArm3.TabStop = false;
      // 
      // pbArm2
      // 
      this.pbArm2.BackColor = SystemColors.Control;
      this.pbArm2.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbArm2.Image")));
      this.pbArm2.Location = new System.Drawing.Point(88, 19);
      this.pbArm2.Name = "pbArm2";
      this.pbArm2.Size = new System.Drawing.Size(70, 70);
      this.pbArm2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbArm2.TabIndex = 1;
      this.pbArm2.TabStop = false;
      // 
      // pbArm1
      // 
      this.pbArm1.BorderStyle = BorderStyle.FixedSingle;
      this.pbArm1.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbArm1.Image")));
      this.pbArm1.Location = new System.Drawing.Point(10, 19);
      this.pbArm1.Name = "pbArm1";
      this.pbArm1.Size = new System.Drawing.Size(70, 70);
      this.pbArm1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbArm1.TabIndex = 0;
      this.pbArm1.TabStop = false;
      // 
      // pbArm2B
      // 
      this.pbArm2B.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbArm2B.Image")));
      this.pbArm2B.Location = new System.Drawing.Point(88, 19);
      this.pbArm2B.Name = "pbArm2B";
      this.pbArm2B.Size = new System.Drawing.Size(70, 70);
      this.pbArm2B.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbArm2B.TabIndex = 5;
      this.pbArm2B.TabStop = false;
      // 
      // pbArm3B
      // 
      this.pbArm3B.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbArm3B.Image")));
      this.pbArm3B.Location = new System.Drawing.Point(10, 95);
      this.pbArm3B.Name = "pbArm3B";
      this.pbArm3B.Size = new System.Drawing.Size(70, 70);
      this.pbArm3B.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbArm3B.TabIndex = 4;
      this.pbArm3B.TabStop = false;
      // 
      // grWristConfig
      // 
      this.grWristConfig.Controls.Add(this.pbWrist2);
      this.grWristConfig.Controls.Add(this.pbWrist1);
      this.grWristConfig.Location = new System.Drawing.Point(6, 176);
      this.grWristConfig.Name = "grWristConfig";
      this.grWristConfig.Size = new System.Drawing.Size(92, 168);
      this.grWristConfig.TabIndex = 1;
      this.grWristConfig.TabStop = false;
      this.grWristConfig.Text = "Wrist";
      // 
      // pbWrist2
      // 
      this.pbWrist2.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbWrist2.Image")));
      this.pbWrist2.Location = new System.Drawing.Point(9, 92);
      this.pbWrist2.Name = "pbWrist2";
      this.pbWrist2.Size = new System.Drawing.Size(70, 70);
      this.pbWrist2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbWrist2.TabIndex = 1;
      this.pbWrist2.TabStop = false;
      // 
      // pbWrist1
      // 
      this.pbWrist1.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbWrist1.Image")));
      this.pbWrist1.Location = new System.Drawing.Point(10, 17);
      this.pbWrist1.Name = "pbWrist1";
      this.pbWrist1.Size = new System.Drawing.Size(70, 70);
      this.pbWrist1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbWrist1.TabIndex = 0;
      this.pbWrist1.TabStop = false;
      // 
      // grToolConfig
      // 
      this.grToolConfig.Controls.Add(this.pbTool3);
      this.grToolConfig.Controls.Add(this.pbTool2);
      this.grToolConfig.Controls.Add(this.pbTool1);
      this.grToolConfig.Location = new System.Drawing.Point(104, 176);
      this.grToolConfig.Name = "grToolConfig";
      this.grToolConfig.Size = new System.Drawing.Size(68, 168);
      this.grToolConfig.TabIndex = 2;
      this.grToolConfig.TabStop = false;
      this.grToolConfig.Text = "Tool";
      // 
      // pbTool3
      // 
      this.pbTool3.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbTool3.Image")));
      this.pbTool3.Location = new System.Drawing.Point(12, 117);
      this.pbTool3.Name = "pbTool3";
      this.pbTool3.Size = new System.Drawing.Size(45, 45);
      this.pbTool3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbTool3.TabIndex = 2;
      this.pbTool3.TabStop = false;
      // 
      // pbTool2
      // 
      this.pbTool2.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbTool2.Image")));
      this.pbTool2.Location = new System.Drawing.Point(12, 68);
      this.pbTool2.Name = "pbTool2";
      this.pbTool2.Size = new System.Drawing.Size(45, 45);
      this.pbTool2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbTool2.TabIndex = 1;
      this.pbTool2.TabStop = false;
      // 
      // pbTool1
      // 
      this.pbTool1.Image = ((System.Drawing.Image)(ControlResources.GetObject("pbTool1.Image")));
      this.pbTool1.Location = new System.Drawing.Point(12, 17);
      this.pbTool1.Name = "pbTool1";
      this.pbTool1.Size = new System.Drawing.Size(45, 45);
      this.pbTool1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pbTool1.TabIndex = 0;
      this.pbTool1.TabStop = false;
      // 
      // m_Apply
      // 
      this.m_Apply.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_Apply.AutoSize = true;
      this.m_Apply.Location = new System.Drawing.Point(101, 513);
      this.m_Apply.Name = "m_Apply";
      this.m_Apply.Size = new System.Drawing.Size(60, 30);
      this.m_Apply.TabIndex = 3;
      this.m_Apply.Text = "OK";
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_Cancel.AutoSize = true;
      this.m_Cancel.Location = new System.Drawing.Point(172, 513);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(68, 30);
      this.m_Cancel.TabIndex = 4;
      this.m_Cancel.Text = "Cancel";
      // 
      // m_Solutions
      // 
      this.m_Solutions.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_Solutions.Location = new System.Drawing.Point(4, 424);
      this.m_Solutions.Name = "m_Solutions";
      this.m_Solutions.Size = new System.Drawing.Size(236, 28);
      this.m_Solutions.TabIndex = 5;
      this.m_Solutions.SelectedIndexChanged += new System.EventHandler(m_Solutions_SelectedIndexChanged);
      // 
      // m_PreviousConfig
      // 
      this.m_PreviousConfig.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_PreviousConfig.Location = new System.Drawing.Point(4, 372);
      this.m_PreviousConfig.Name = "m_PreviousConfig";
      this.m_PreviousConfig.Size = new System.Drawing.Size(236, 22);
      this.m_PreviousConfig.TabIndex = 6;
      this.m_PreviousConfig.Text = "[0,0,0,0]";
      // 
      // m_lbPreviousConfig
      // 
      this.m_lbPreviousConfig.AutoSize = true;
      this.m_lbPreviousConfig.Location = new System.Drawing.Point(4, 401);
      this.m_lbPreviousConfig.Name = "m_lbPreviousConfig";
      this.m_lbPreviousConfig.Size = new System.Drawing.Size(200, 20);
      this.m_lbPreviousConfig.TabIndex = 7;
      this.m_lbPreviousConfig.Text = "New config and joint values";
      this.m_lbPreviousConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbCurrentConfig
      // 
      this.m_lbCurrentConfig.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
      this.m_lbCurrentConfig.AutoSize = true;
      this.m_lbCurrentConfig.Location = new System.Drawing.Point(4, 350);
      this.m_lbCurrentConfig.Name = "m_lbCurrentConfig";
      this.m_lbCurrentConfig.Size = new System.Drawing.Size(222, 20);
      this.m_lbCurrentConfig.TabIndex = 8;
      this.m_lbCurrentConfig.Text = "Original config and joint values";
      this.m_lbCurrentConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbChangeFromPrevious
      // 
      this.m_lbChangeFromPrevious.AutoSize = true;
      this.m_lbChangeFromPrevious.Location = new System.Drawing.Point(4, 455);
      this.m_lbChangeFromPrevious.Name = "m_lbChangeFromPrevious";
      this.m_lbChangeFromPrevious.Size = new System.Drawing.Size(141, 20);
      this.m_lbChangeFromPrevious.TabIndex = 9;
      this.m_lbChangeFromPrevious.Text = "Joint value change";
      this.m_lbChangeFromPrevious.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ChangeFromPrevious
      // 
      this.m_ChangeFromPrevious.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_ChangeFromPrevious.Location = new System.Drawing.Point(4, 481);
      this.m_ChangeFromPrevious.Name = "m_ChangeFromPrevious";
      this.m_ChangeFromPrevious.Size = new System.Drawing.Size(236, 22);
      this.m_ChangeFromPrevious.TabIndex = 10;
      this.m_ChangeFromPrevious.Text = "{0,0,0,0,0,0}";
      this.m_ChangeFromPrevious.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ucSetRobotConfig
      // 
      this.AutoScroll = true;
      this.AutoValidate = AutoValidate.Disable;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.Controls.Add(this.m_ChangeFromPrevious);
      this.Controls.Add(this.m_lbChangeFromPrevious);
      this.Controls.Add(this.m_lbCurrentConfig);
      this.Controls.Add(this.m_lbPreviousConfig);
      this.Controls.Add(this.m_PreviousConfig);
      this.Controls.Add(this.m_Solutions);
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_Apply);
      this.Controls.Add(this.grToolConfig);
      this.Controls.Add(this.grArmConfig);
      this.Controls.Add(this.grWristConfig);
      this.Name = "ucSetRobotConfig";
      this.Size = new System.Drawing.Size(243, 549);
      this.grArmConfig.ResumeLayout(false);
      ((ISupportInitialize)(this.pbArm4)).EndInit();
      ((ISupportInitialize)(this.pbArm3)).EndInit();
      ((ISupportInitialize)(this.pbArm2)).EndInit();
      ((ISupportInitialize)(this.pbArm1)).EndInit();
      ((ISupportInitialize)(this.pbArm2B)).EndInit();
      ((ISupportInitialize)(this.pbArm3B)).EndInit();
      this.grWristConfig.ResumeLayout(false);
      ((ISupportInitialize)(this.pbWrist2)).EndInit();
      ((ISupportInitialize)(this.pbWrist1)).EndInit();
      this.grToolConfig.ResumeLayout(false);
      ((ISupportInitialize)(this.pbTool3)).EndInit();
      ((ISupportInitialize)(this.pbTool2)).EndInit();
      ((ISupportInitialize)(this.pbTool1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private void BuildControls()
    {
      // Replaces the designer label texts with resource strings.
      m_lbPreviousConfig.Text = Resources.Label_RobotConfig_New;
      m_lbCurrentConfig.Text = Resources.Label_RobotConfig_Current;
      m_lbChangeFromPrevious.Text = Resources.Label_RobotConfig_Change;

      // Captured before any highlight is applied, so the reset methods restore the designer
      // colour.
      _DefaultBackColor = pbArm1.BackColor;

      // Each Tag holds the configuration value its image stands for: arm 1, -1, 2, -2; wrist 1,
      // -1; tool 1, 0, -1. The click handlers and highlight methods unbox these Tags as int, so
      // they must stay ints.
      pbArm1.Tag = (int)1;
      pbArm2.Tag = -1;
      pbArm3.Tag = (int)2;
      pbArm4.Tag = -2;
      pbWrist1.Tag = (int)1;
      pbWrist2.Tag = -1;
      pbTool1.Tag = (int)1;
      pbTool2.Tag = (int)0;
      pbTool3.Tag = -1;

      // The B images only replace pbArm2 and pbArm3 visually; they cannot be clicked.
      pbArm2B.Enabled = false;
      pbArm3B.Enabled = false;

      pbArm1.Click += pbArm_Click;
      pbArm2.Click += pbArm_Click;
      pbArm3.Click += pbArm_Click;
      pbArm4.Click += pbArm_Click;
      pbWrist1.Click += pbWrist_Click;
      pbWrist2.Click += pbWrist_Click;
      pbTool1.Click += pbTool_Click;
      pbTool2.Click += pbTool_Click;
      pbTool3.Click += pbTool_Click;

      m_ToolTip.SetToolTip(pbArm1, Resources.Tooltip_Arm1);
      m_ToolTip.SetToolTip(pbArm2, Resources.Tooltip_Arm2);
      m_ToolTip.SetToolTip(pbArm3, Resources.Tooltip_Arm3);
      m_ToolTip.SetToolTip(pbArm4, Resources.Tooltip_Arm4);
      m_ToolTip.SetToolTip(pbWrist1, Resources.Tooltip_Wrist1);
      m_ToolTip.SetToolTip(pbWrist2, Resources.Tooltip_Wrist2);
      m_ToolTip.SetToolTip(pbTool1, Resources.Tooltip_Tool1);
      m_ToolTip.SetToolTip(pbTool2, Resources.Tooltip_Tool2);
      m_ToolTip.SetToolTip(pbTool3, Resources.Tooltip_Tool3);
      m_ToolTip.SetToolTip(m_PreviousConfig, Resources.Tooltip_PreviousConfig);
      m_ToolTip.SetToolTip(m_Solutions, Resources.Tooltip_Solutions);
      m_ToolTip.SetToolTip(m_ChangeFromPrevious, Resources.Tooltip_ChangedFromPrevious);

      UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
      UIHelper.DefineButton(this, m_Apply, eInterfaceButtonType.Apply);
    }

    /// <summary>
    /// True shows pbArm2 and pbArm3, false shows the B images in their place; pbArm1 and pbArm4 are
    /// left as they are.
    /// </summary>
    private void SetArmConfigVisibility(bool UsesCfx)
    {
      if (UsesCfx)
      {
        pbArm2.Visible = true;
        pbArm3.Visible = true;
        pbArm2B.Visible = false;
        pbArm3B.Visible = false;
      }
      else
      {
        pbArm2B.Visible = true;
        pbArm3B.Visible = true;
        pbArm2.Visible = false;
        pbArm3.Visible = false;
      }
    }

    private void ValidatePpConfigsetting(RobotConfiguration Setting, bool UsesCfx)
    {
      // Maps a stored setting onto a visible image and writes the three desired fields. Without
      // cfx, arm values 2 and -1 fall back to 1 because their images are hidden, and any unknown
      // arm value also becomes 1. Example with cfx: arm 2 stays 2, while arm 5 becomes 1.
      switch (Setting.ArmConfig)
      {
        case 1:
          _ArmConfig = (int)pbArm1.Tag;
          break;
        case 2:
          if (!UsesCfx)
            _ArmConfig = (int)pbArm1.Tag;
          else
            _ArmConfig = (int)pbArm3.Tag;
          break;
        case -1:
          if (!UsesCfx)
            _ArmConfig = (int)pbArm1.Tag;
          else
            _ArmConfig = (int)pbArm2.Tag;
          break;
        case -2:
          _ArmConfig = (int)pbArm4.Tag;
          break;
        default:
          _ArmConfig = (int)pbArm1.Tag;
          break;
      }

      // Wrist -1 stays -1 and any other wrist value becomes 1; for example, wrist 0 becomes 1.
      switch (Setting.WristConfig)
      {
        case -1:
          _WristConfig = (int)pbWrist2.Tag;
          break;
        default:
          _WristConfig = (int)pbWrist1.Tag;
          break;
      }

      // Tool -1, 0 and 1 map to themselves and any other value becomes 0; for example, tool 5
      // becomes 0.
      switch (Setting.ToolConfig)
      {
        case -1:
          _ToolConfig = (int)pbTool3.Tag;
          break;
        case 0:
          _ToolConfig = (int)pbTool2.Tag;
          break;
        case 1:
          _ToolConfig = (int)pbTool1.Tag;
          break;
        default:
          _ToolConfig = (int)pbTool2.Tag;
          break;
      }
    }

    private string CalcChangeFromPrevious(double[] JointValues)
    {
      // Returns the per-joint difference from the earlier motion item, converted from SI to the
      // active angle unit and rounded to whole numbers. It returns an empty string when no
      // six-value reference exists or the input is empty. Example in degrees: reference all zero
      // and current 0.5236 rad on joint one, zero elsewhere, gives "(  30, 0, 0, 0, 0, 0 )".
      string currentPosName = string.Empty;

      if (_HasJointValuesLastMotionItem && JointValues.Length>0)
      {
        currentPosName += "( ";

        for (int i = 0; i < JointValues.Length; i++)
        {
          double changeFromLast = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(JointValues[i] - _JointValuesLastMotionItem[i]);
          if (i == 0)
          {
            currentPosName += " " + changeFromLast.ToString("0");
          }
          else
          {
            currentPosName += ", " + changeFromLast.ToString("0");
          }
        }
        currentPosName += " )";
      }
      return currentPosName;
    }

    private void pbArm_Click(object sender, System.EventArgs e)
    {
      // Records the clicked image's Tag as the desired arm value and draws its border. In search
      // mode it then picks a matching solution; otherwise it only enables OK for ApplyChanges.
      PictureBox pb = (PictureBox)sender;
      _ArmConfig = (int)pb.Tag;

      SetArmConfig(_ArmConfig);

      if (_SearchSolutions)
        SelectNewSolution();
      else
        m_Apply.Enabled = true;
    }

    private void pbWrist_Click(object sender, System.EventArgs e)
    {
      // Same flow as pbArm_Click, for the wrist value.
      PictureBox pb = (PictureBox)sender;
      _WristConfig = (int)pb.Tag;

      SetWristConfig(_WristConfig);

      if (_SearchSolutions)
        SelectNewSolution();
      else
        m_Apply.Enabled = true;
    }

    private void pbTool_Click(object sender, System.EventArgs e)
    {
      // Same flow as pbArm_Click, for the tool value.
      PictureBox pb = (PictureBox)sender;
      _ToolConfig = (int)pb.Tag;

      SetToolConfig(_ToolConfig);

      if (_SearchSolutions)
        SelectNewSolution();
      else
        m_Apply.Enabled = true;
    }

    private async Task GetAllSolutions(bool SearchBestSolution)
    {
      // Wraps the search in its own undo step, which is closed whether or not solutions are found.
      UndoEventData =
        new PathViewEventData(0, _TaskName + " Test Configuration: " + _ActivePathItem.ItemNameWithID);
      SendUndoHandler();

      // On success, empty joint values on the item are filled from the chosen solution and the
      // change text is shown. With SearchBestSolution, FillSolutionList also moves the robot to
      // the best solution.
      if (await FillSolutionList(_ActivePathItem.LgTarget.Target,
        _ControllerIndex, _TaskIndex, SearchBestSolution))
      {
        //Hack för att fixa trasig data som är sparad
        if (_ActivePathItem.JointValues.Length == 0)
        {
          _ActivePathItem.JointValues = _SelectConfig.ConfigData.GetJointValues();
        }
        _ActivePathItem.ShowProgPointer = true;

        m_ChangeFromPrevious.Text = CalcChangeFromPrevious(_SelectConfig.ConfigData.GetJointValues());
        m_Solutions.BackColor = Color.White;
        m_Solutions.Enabled = true;
      }
      else
      {
        m_Solutions.BackColor = Color.Red;
        m_ChangeFromPrevious.Text = string.Empty;
      }

      UndoEventData.Action = (int)PathViewEventData.eAction.End;
      SendUndoHandler();
    }

    private async Task<bool> GetAllSolutionsForActivePathItem(PathItemLists ItemLists)
    {
      // Moves the robot or object to the item, fills the list with the best solution selected, and
      // stores that solution on the item as internal configuration data. Returns false if either
      // the move or the search fails; the undo step is closed in both cases.
      bool success = true;
      ItemListView ActiveView = ItemLists.ActiveView;

      UndoEventData = new PathViewEventData(0, _TaskName + " " + Text);
      SendUndoHandler();

      if (await MoveObject(ItemLists))
      {
        if (await FillSolutionList(ActiveView.ActivePathItem.LgTarget.Target,
          _ControllerIndex, _TaskIndex, true))
        {
          ActiveView.ActivePathItem.SetConfiguration(_SelectConfig.ConfigData,
            _SelectConfig.ConfigSetting, ConfigurationStatus.SInternallCfgData);

          PpConfigurationData ppConfigData = new PpConfigurationData(_SelectConfig.ConfigData);
          // The stored solution becomes the text shown as the new configuration.
          m_PreviousConfig.Text = ppConfigData.ToString();

          ActiveView.ActivePathItem.ShowProgPointer = true;
          m_ChangeFromPrevious.Text = CalcChangeFromPrevious(_SelectConfig.ConfigData.GetJointValues());
        }
        else
        {
          success = false;
        }
      }
      else
      {
        success = false;
      }

      UndoEventData.Action = (int)PathViewEventData.eAction.End;
      SendUndoHandler();
      return success;
    }

    private async Task<bool> MoveObject(PathItemLists ItemLists)
    {
      bool success = true;
      //If a PathItem is copied from Module1 and pasted into a module2,
      //the MechanismName will be wrong if the mechanism is NOT named the same 
      //for both controllers --> Therefore we must first Jumpto!
      if (await ItemLists.ActiveView.ActivePathItem.JumpTo(true))
      {
        // Only targets with a non-empty UfMechUnitName get the extra MoveObject call after the
        // jump.
        if (ItemLists.ActiveView.ActivePathItem.HasTarget &&
          ItemLists.ActiveView.ActivePathItem.SyncMoveData.UfMechUnitName != string.Empty)
        {
          var jumpTo = new Operations.JumpTo(ItemLists);

          if (!await jumpTo.MoveObject(ItemLists.ActiveView.ActivePathItem.Index))
          {
            success = false;
            // A failed move is reported at the item index held by the JumpTo operation.
            new UserMessage(ItemLists.ActiveView, jumpTo.ItemIndex, UserMessage.eType.JumpToFailed, jumpTo.ErrorMessage);
          }
        }
      }
      else
      {
        success = false;
      }
      return success;
    }

    private async Task<bool> FillSolutionList(RsTarget Target, int ControllerIndex, int TaskIndex,
      bool SearchBestSolutions)
    {
      // Rebuilds the combo and _SelectConfig from the target. _SelectConfig is replaced before the
      // search, so a failed search leaves ConfigStatus at None and returns false with an empty
      // list.
      m_Solutions.Items.Clear();

      LgTarget lgTarget = new LgTarget(Target);

      m_Solutions.Text = lgTarget.ConfigurationAsText;
      _SelectConfig = new SelectConfiguration(Target, ControllerIndex, TaskIndex);

      await _SelectConfig.FillSolutionDataArray(Target);

      if (_SelectConfig.SolutionCount == 0) return false;

      //Create a sorted list
      ArrayList ConfigList = new ArrayList();

      for (int n = 0; n < _SelectConfig.SolutionCount; n++)
      {
        // Each entry keeps its original solution index n together with the earlier motion item's
        // configuration.
        PpConfigurationData PConfigData =
          new PpConfigurationData(_SelectConfig.GetRobotConfiguration(n), n, _ConfDataLastMotionInst);

        ConfigList.Add(PConfigData);
      }

      // After the sort, a combo position no longer equals a solution index;
      // SolutionListSelectIndex maps between them.
      ConfigList.Sort();

      for (int n = 0; n < ConfigList.Count; n++)
      {
        m_Solutions.Items.Add(ConfigList[n]);
      }

      if (SearchBestSolutions)
      {
        // Selecting the best entry raises SelectedIndexChanged, which the callers' _blockEventFlag
        // suppresses. The robot is then moved to that solution and its configuration is
        // highlighted green.
        SolutionListSelectIndex(_SelectConfig.IndexBestSolution);
        RobotConfiguration Setting =
            _SelectConfig.MoveMechToIndex(_SelectConfig.IndexBestSolution);

        SetActiveConfigImage(Setting);
      }

      return true;
    }

    private void SolutionListSelectIndex(int SolutionIndex)
    {
      // Selects the combo entry whose item carries the given solution index, and leaves the
      // selection unchanged if none matches; for example, solution 4 may sit at position 0 after
      // sorting.
      for (int n = 0; n < m_Solutions.Items.Count; n++)
      {
        PpConfigurationData PConfigData = m_Solutions.Items[n] as PpConfigurationData;

        if (PConfigData != null && PConfigData.SolutionIndex == SolutionIndex)
        {
          m_Solutions.SelectedIndex = n;
          return;
        }
      }
    }

    private void m_Solutions_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Ignores selections made by code while the flag is set, and selections in an empty list.
      if (_blockEventFlag) return;
      if (m_Solutions.Items.Count == 0) return;

      PpConfigurationData PConfigData = m_Solutions.SelectedItem as PpConfigurationData;

      if (PConfigData != null)
      {
        // The picked entry becomes IndexBestSolution. MoveMechanism(true) then moves the robot to
        // it and copies its setting into the desired images.
        _SelectConfig.IndexBestSolution = PConfigData.SolutionIndex;
      }

      MoveMechanism(true);

      m_Apply.Enabled = true;
    }

    private async void SelectNewSolution()
    {
      // The flag guards against re-entry and keeps the combo handler quiet while the selection
      // changes.
      if (_blockEventFlag) return;
      _blockEventFlag = true;

      // The first click with an empty list runs the search without moving to the best solution.
      if (m_Solutions.Items.Count == 0)
        await GetAllSolutions(false);

      if (_SelectConfig.SolutionCount > 0)
      {
        // Passes the clicked desired setting to _SelectConfig, then selects the combo entry for
        // IndexBestSolution and moves the robot there. The desired images keep the clicked values.
        _SelectConfig.ConfigSetting = ConfigSetting;
        SolutionListSelectIndex(_SelectConfig.IndexBestSolution);
        MoveMechanism(false);
        m_Apply.Enabled = true;
      }
      _blockEventFlag = false;

    }

    private void MoveMechanism(bool UpdateDesiredConfigImage)
    {
      // Each test move gets its own undo step, closed at the end.
      UndoEventData =
        new PathViewEventData(0, _TaskName + " Test Configuration: " + _ActivePathItem.ItemNameWithID);
      SendUndoHandler();

      PpConfigurationData PConfigData = m_Solutions.SelectedItem as PpConfigurationData;

      // Moves the robot to the selected combo solution and highlights the configuration it
      // reached.
      if (PConfigData != null)
      {
        RobotConfiguration Setting =
            _SelectConfig.MoveMechToIndex(PConfigData.SolutionIndex);

        SetActiveConfigImage(Setting);
      }

      // With true, the desired fields and borders are overwritten from the solution's setting.
      if (UpdateDesiredConfigImage)
      {
        RobotConfiguration ConfigSetting = _SelectConfig.ConfigSetting;
        _ArmConfig = ConfigSetting.ArmConfig;
        _WristConfig = ConfigSetting.WristConfig;
        _ToolConfig = ConfigSetting.ToolConfig;

        SetArmConfig(_ArmConfig);
        SetWristConfig(_WristConfig);
        SetToolConfig(_ToolConfig);
      }

      // The change text is recalculated from _SelectConfig.ConfigData.
      m_ChangeFromPrevious.Text = CalcChangeFromPrevious(_SelectConfig.ConfigData.GetJointValues());

      UndoEventData.Action = (int)PathViewEventData.eAction.End;
      SendUndoHandler();
    }

    // ****
    private void SetActiveConfigImage(RobotConfiguration ConfigSetting)
    {
      // Turns green each image whose Tag equals the reached value and returns every other image to
      // the default colour, so at most one image per group is green; the B images are never
      // coloured.
      if (ConfigSetting.ArmConfig == (int)pbArm1.Tag)
        pbArm1.BackColor = Color.ForestGreen;
      else
        pbArm1.BackColor = _DefaultBackColor;

      if (ConfigSetting.ArmConfig == (int)pbArm2.Tag)
        pbArm2.BackColor = Color.ForestGreen;
      else
        pbArm2.BackColor = _DefaultBackColor;

      if (ConfigSetting.ArmConfig == (int)pbArm3.Tag)
        pbArm3.BackColor = Color.ForestGreen;
      else
        pbArm3.BackColor = _DefaultBackColor;

      if (ConfigSetting.ArmConfig == (int)pbArm4.Tag)
        pbArm4.BackColor = Color.ForestGreen;
      else
        pbArm4.BackColor = _DefaultBackColor;

      if (ConfigSetting.WristConfig == (int)pbWrist1.Tag)
        pbWrist1.BackColor = Color.ForestGreen;
      else
        pbWrist1.BackColor = _DefaultBackColor;

      if (ConfigSetting.WristConfig == (int)pbWrist2.Tag)
        pbWrist2.BackColor = Color.ForestGreen;
      else
        pbWrist2.BackColor = _DefaultBackColor;

      if (ConfigSetting.ToolConfig == (int)pbTool1.Tag)
        pbTool1.BackColor = Color.ForestGreen;
      else
        pbTool1.BackColor = _DefaultBackColor;

      if (ConfigSetting.ToolConfig == (int)pbTool2.Tag)
        pbTool2.BackColor = Color.ForestGreen;
      else
        pbTool2.BackColor = _DefaultBackColor;

      if (ConfigSetting.ToolConfig == (int)pbTool3.Tag)
        pbTool3.BackColor = Color.ForestGreen;
      else
        pbTool3.BackColor = _DefaultBackColor;
    }

    // ****
    private void ResetActiveConfigImage()
    {
      // Clears the green highlight on all nine tagged images and leaves the borders as they are.
      pbArm1.BackColor = _DefaultBackColor;
      pbArm2.BackColor = _DefaultBackColor;
      pbArm3.BackColor = _DefaultBackColor;
      pbArm4.BackColor = _DefaultBackColor;
      pbWrist1.BackColor = _DefaultBackColor;
      pbWrist2.BackColor = _DefaultBackColor;
      pbTool1.BackColor = _DefaultBackColor;
      pbTool2.BackColor = _DefaultBackColor;
      pbTool3.BackColor = _DefaultBackColor;
    }

    // ****
    private void SetDesiredConfigImage(RobotConfiguration ConfigSetting)
    {
      // Normalises the setting into the desired fields first, so the borders land on visible
      // images; then draws the borders.
      ValidatePpConfigsetting(ConfigSetting, !_MechHasParallelArm);

      SetArmConfig(_ArmConfig);
      SetWristConfig(_WristConfig);
      SetToolConfig(_ToolConfig);
    }

    private void ResetDesiredConfigImage()
    {
      // Removes every border but keeps the desired fields, so ConfigSetting still returns the last
      // values.
      pbArm1.BorderStyle = BorderStyle.None;
      pbArm2.BorderStyle = BorderStyle.None;
      pbArm3.BorderStyle = BorderStyle.None;
      pbArm4.BorderStyle = BorderStyle.None;
      pbWrist1.BorderStyle = BorderStyle.None;
      pbWrist2.BorderStyle = BorderStyle.None;
      pbTool1.BorderStyle = BorderStyle.None;
      pbTool2.BorderStyle = BorderStyle.None;
      pbTool3.BorderStyle = BorderStyle.None;
    }

    private void SetArmConfig(int ArmConfig)
    {
      // Draws a border on the image whose Tag matches; a value matching no Tag leaves all four
      // without a border.
      if (ArmConfig == (int)pbArm1.Tag)
        pbArm1.BorderStyle = BorderStyle.FixedSingle;
      else
        pbArm1.BorderStyle = BorderStyle.None;

      if (ArmConfig == (int)pbArm2.Tag)
        pbArm2.BorderStyle = BorderStyle.FixedSingle;
      else
        pbArm2.BorderStyle = BorderStyle.None;

      if (ArmConfig == (int)pbArm3.Tag)
        pbArm3.BorderStyle = BorderStyle.FixedSingle;
      else
        pbArm3.BorderStyle = BorderStyle.None;

      if (ArmConfig == (int)pbArm4.Tag)
        pbArm4.BorderStyle = BorderStyle.FixedSingle;
      else
        pbArm4.BorderStyle = BorderStyle.None;
    }

    private void SetWristConfig(int WristConfig)
    {
      // Same matching as SetArmConfig, for the two wrist images.
      if (WristConfig == (int)pbWrist1.Tag)
        pbWrist1.BorderStyle = BorderStyle.FixedSingle;
      else
        pbWrist1.BorderStyle = BorderStyle.None;

      if (WristConfig == (int)pbWrist2.Tag)
        pbWrist2.BorderStyle = BorderStyle.FixedSingle;
      else
        pbWrist2.BorderStyle = BorderStyle.None;
    }

    private void SetToolConfig(int ToolConfig)
    {
      // Same matching as SetArmConfig, for the three tool images.
      if (ToolConfig == (int)pbTool1.Tag)
        pbTool1.BorderStyle = BorderStyle.FixedSingle;
      else
        pbTool1.BorderStyle = BorderStyle.None;

      if (ToolConfig == (int)pbTool2.Tag)
        pbTool2.BorderStyle = BorderStyle.FixedSingle;
      else
        pbTool2.BorderStyle = BorderStyle.None;

      if (ToolConfig == (int)pbTool3.Tag)
        pbTool3.BorderStyle = BorderStyle.FixedSingle;
      else
        pbTool3.BorderStyle = BorderStyle.None;
    }

  }
}
