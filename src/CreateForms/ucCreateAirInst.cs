/*
 * A WinForms panel that creates a move instruction in the active path procedure of a RobotStudio
 * station. The user picks an instruction template, tool and work object, then sets the target pose
 * by typing coordinates in a chosen reference frame or by picking in the graphics view; two vector
 * inputs set the Z and X directions. UpdateDataToUI fills the lists and starts the pose at the
 * active tool's global frame. The shared LgTargetMath Data holds the target and reference
 * matrices: UpdateNumTextBoxArrays pushes them to the textboxes and indicator, and UpdateMatrix
 * pulls typed edits back. ApplyChanges inserts either a robtarget move or a joint-target move
 * solved by inverse kinematics, while _blockEventFlag keeps handlers quiet whenever the code
 * writes to its own controls.
 */
namespace ProcessPac.CreateForms
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;

  using ABB.Robotics.RobotStudio.Stations.Forms;
  using ABB.Robotics.RobotStudio.Stations;
  using ABB.Robotics.RobotStudio;

  using ABB.Robotics.Math;
  using ProcessPac.ObjectLogic;
  using ProcessPac.OtherForms;
  using ProcessPac.PathViews;
  using ProcessPac.ppSupport;
  using ProcessPac.ppUserControls;
  using ProcessPac.Properties;
  using ProcessPac.RobotConfigurationTools;

  /// <summary>
  /// Path-view panel built on UCBasePathViewOK, which supplies the OK, Present and nail click
  /// handling, graphic-pick mode, undo plumbing and _blockEventFlag used below.
  /// </summary>
  public class ucCreateAirInst : UCBasePathViewOK
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.Windows.Forms.Label m_lbActiveProcess;
    private System.Windows.Forms.Button m_Nailed;
    private System.ComponentModel.IContainer components;
    private ImageList m_FormImages;
    private System.Windows.Forms.Label m_lbRefCoordSystem;

    /// <summary>
    /// Reading this also stores the combo index in _SelectedIndexLast, so UpdateDataToUI can
    /// restore the same template after it rebuilds the list. It is null when no item is selected,
    /// which makes CreateAirMove return false.
    /// </summary>
    public InstTemplates.Definition SelectedInstDefinition
    {
      get
      {
        _SelectedIndexLast = m_ActiveProcess.SelectedIndex;
        return (ProcessPac.InstTemplates.Definition)m_ActiveProcess.SelectedItem;
      }
    }
    /// <summary>
    /// Mirrors the OK button's state; BuildControls enables it and nothing here disables it.
    /// </summary>
    public bool IsApplyEnabled
    {
      get
      {
        return m_OK.Enabled;
      }
    }
    private System.Windows.Forms.ComboBox m_ActiveProcess;
    // RefCoordSystem
    private RefCoordSys refCoordSys;
    private WorldRefCoordSys worldRefCoordSys;
    private UcsRefCoordSys ucsRefCoordSys;
    private ParentRefCoordSys parentRefCoordSys;
    private int _SelectedRefCoordIndex;
    // End of RefCoordSystem

    public override bool NailedToForm
    {
      // True only while the nail button shows image 1, the Nailed image; m_Nailed_Click switches
      // between images 0 and 1.
      get
      {
        if (this.m_Nailed.ImageIndex == 1) { return true; }
        else { return false; }
      }
    }

    /// <summary>
    /// Indices into m_FormImages. The nail button uses 0 and 1; the arrow label uses 2 and 3, and
    /// Selected on the arrow means a pick sets the target position.
    /// </summary>
    private enum e_FormImages
    {
      NotNailed = 0,
      Nailed = 1,
      NotSelected = 2,
      Selected = 3,
    }

    // positions of the PosInput Objects
    private PosInputData _Ref_Z_VectInputData;
    /// <summary>
    /// Z and X direction inputs. Their PosInputData fields are passed to ActivateControl and are
    /// replaced by GetActivePosInputData after each pick in that mode.
    /// </summary>
    private PosInput m_Ref_Z_Vector;
    private PosInputData _Ref_X_VectInputData;
    private PosInput m_Ref_X_Vector;
    /// <summary>
    /// Keeps the picker's selection and snap modes for position picking; GraphicPicker_GraphicPick
    /// copies the current modes back into it, so reselecting the arrow restores them.
    /// </summary>
    private PosInputData airPosInputData;
    private Label m_Arrow;
    //
    private Cursor m_pickCursor;
    //
    private Button m_Cancel, m_OK;
    private Button m_Present;
    private GroupBox m_DataInput;
    private GraphicControl m_GraphicControl;

    /// <summary>
    /// Temporary marker drawn at Data.TargetMatrix. It is created on first use by
    /// UpdateNumTextBoxArrays or UpdateMatrix and removed by DeactivateControl.
    /// </summary>
    private IndicatorObject m_Indicator;

    /// <summary>
    /// Set by UpdateDataToUI and cleared to null by DeactivateControl. SetInputDataAsActiveTool and
    /// the tool and work-object handlers dereference it, so they depend on UpdateDataToUI having
    /// run.
    /// </summary>
    private RsTask _Task;

    /// <summary>
    /// Target pose plus reference matrix for the move being built. SetInputDataAsActiveTool
    /// replaces the whole instance rather than editing it.
    /// </summary>
    public LgTargetMath Data;

    public PpRsData RsData;

    private int _SelectedIndexLast;

    private Label m_lbToolData;
    private ComboBox m_ToolData;
    private Label m_lbWObjData;
    private ReferenceComboBox m_RefCoordSystem;
    private NumericTextBoxArray m_PosInput;
    private ToolTip m_ToolTip;
    private CheckBox m_AutoOk;
    private ComboBox m_WObjData;

    /// <summary>
    /// InitializeComponent must run before BuildControls, which adds the vector inputs into
    /// m_DataInput and hooks events on controls the designer created.
    /// </summary>
    public ucCreateAirInst()
    {
      this.UserControlType = eUserControlType.CreateInstruction;

      this.ControlHeaderText = Resources.PathView_Create + " " + Resources.PathView_Create_Air_Instruction;
      // This call is required by the Windows.Forms Designer.
      this.InitializeComponent();
      this.BuildControls();
      this.LoadPickCursor();
    }

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Runs before the disposing check, so the indicator is removed and the vector inputs are
      // reset on both disposal paths.
      this.DeactivateControl();
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. BuildControls later replaces most captions with resource strings and adds
    /// the Z and X vector inputs under m_PosInput.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCreateAirInst));
      this.m_lbActiveProcess = new System.Windows.Forms.Label();
      this.m_Nailed = new System.Windows.Forms.Button();
      this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
      this.m_ActiveProcess = new System.Windows.Forms.ComboBox();
      this.m_Cancel = new System.Windows.Forms.Button();
      this.m_OK = new System.Windows.Forms.Button();
      this.m_DataInput = new System.Windows.Forms.GroupBox();
      this.m_PosInput = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
      this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
      this.m_Arrow = new System.Windows.Forms.Label();
      this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
      this.m_Present = new System.Windows.Forms.Button();
      this.m_lbToolData = new System.Windows.Forms.Label();
      this.m_ToolData = new System.Windows.Forms.ComboBox();
      this.m_lbWObjData = new System.Windows.Forms.Label();
      this.m_WObjData = new System.Windows.Forms.ComboBox();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_AutoOk = new System.Windows.Forms.CheckBox();
      this.m_DataInput.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_lbActiveProcess
      // 
      this.m_lbActiveProcess.AutoSize = true;
      this.m_lbActiveProcess.Location = new System.Drawing.Point(3, 6);
      this.m_lbActiveProcess.Name = "m_lbActiveProcess";
      this.m_lbActiveProcess.Size = new System.Drawing.Size(112, 20);
      this.m_lbActiveProcess.TabIndex = 0;
      this.m_lbActiveProcess.Text = "Active process";
      // 
      // m_Nailed
      // 
      this.m_Nailed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Nailed.ImageIndex = 0;
      this.m_Nailed.ImageList = this.m_FormImages;
      this.m_Nailed.Location = new System.Drawing.Point(256, 1);
      this.m_Nailed.Name = "m_Nailed";
      this.m_Nailed.Size = new System.Drawing.Size(21, 21);
      this.m_Nailed.TabIndex = 1;
      // 
      // m_FormImages
      // 
      this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
      this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
      this.m_FormImages.Images.SetKeyName(0, "");
      this.m_FormImages.Images.SetKeyName(1, "");
      this.m_FormImages.Images.SetKeyName(2, "");
      this.m_FormImages.Images.SetKeyName(3, "");
      // 
      // m_ActiveProcess
      // 
      this.m_ActiveProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ActiveProcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ActiveProcess.Location = new System.Drawing.Point(3, 24);
      this.m_ActiveProcess.Name = "m_ActiveProcess";
      this.m_ActiveProcess.Size = new System.Drawing.Size(274, 28);
      this.m_ActiveProcess.TabIndex = 3;
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Cancel.Location = new System.Drawing.Point(208, 416);
      this.m_Cancel.MinimumSize = new System.Drawing.Size(70, 25);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(70, 25);
      this.m_Cancel.TabIndex = 4;
      this.m_Cancel.Text = "Cancel";
      // 
      // m_OK
      // 
      this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_OK.Location = new System.Drawing.Point(145, 416);
      this.m_OK.MinimumSize = new System.Drawing.Size(60, 25);
      this.m_OK.Name = "m_OK";
      this.m_OK.Size = new System.Drawing.Size(60, 25);
      this.m_OK.TabIndex = 5;
      this.m_OK.Text = "OK";
      // 
      // m_DataInput
      // 
      this.m_DataInput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DataInput.Controls.Add(this.m_PosInput);
      this.m_DataInput.Controls.Add(this.m_RefCoordSystem);
      this.m_DataInput.Controls.Add(this.m_Arrow);
      this.m_DataInput.Controls.Add(this.m_lbRefCoordSystem);
      this.m_DataInput.Location = new System.Drawing.Point(3, 157);
      this.m_DataInput.Name = "m_DataInput";
      this.m_DataInput.Size = new System.Drawing.Size(274, 232);
      this.m_DataInput.TabIndex = 6;
      this.m_DataInput.TabStop = false;
      this.m_DataInput.Text = "Data input";
      // 
      // m_PosInput
      // 
      this.m_PosInput.AccessibleName = "Position";
      this.m_PosInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PosInput.ErrorProviderControl = null;
      this.m_PosInput.ExpressionErrorString = "Bad Expression";
      this.m_PosInput.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Position;
      this.m_PosInput.LabelText = "Position";
      this.m_PosInput.Location = new System.Drawing.Point(8, 66);
      this.m_PosInput.MaxValueErrorString = "Value exceeds maximum";
      this.m_PosInput.MinValueErrorString = "Value is below minimum";
      this.m_PosInput.Name = "m_PosInput";
      this.m_PosInput.NumTextBoxes = 3;
      this.m_PosInput.ReadOnly = false;
      this.m_PosInput.ShowLabel = true;
      this.m_PosInput.Size = new System.Drawing.Size(235, 47);
      this.m_PosInput.TabIndex = 6;
      this.m_PosInput.Text = "numericTextBoxArray1";
      this.m_PosInput.VerticalLayout = false;
      // 
      // m_RefCoordSystem
      // 
      this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
      this.m_RefCoordSystem.GraphicalFrameWidth = 5;
      this.m_RefCoordSystem.Location = new System.Drawing.Point(8, 35);
      this.m_RefCoordSystem.Name = "m_RefCoordSystem";
      this.m_RefCoordSystem.RefCoordSys = null;
      this.m_RefCoordSystem.ShowGraphicalFrame = false;
      this.m_RefCoordSystem.Size = new System.Drawing.Size(257, 28);
      this.m_RefCoordSystem.TabIndex = 5;
      this.m_RefCoordSystem.Text = "referenceComboBox1";
      this.m_RefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);
      // 
      // m_Arrow
      // 
      this.m_Arrow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Arrow.ImageIndex = 2;
      this.m_Arrow.ImageList = this.m_FormImages;
      this.m_Arrow.Location = new System.Drawing.Point(250, 90);
      this.m_Arrow.Name = "m_Arrow";
      this.m_Arrow.Size = new System.Drawing.Size(16, 16);
      this.m_Arrow.TabIndex = 4;
      this.m_Arrow.Click += new System.EventHandler(this.m_Arrow_Click);
      // 
      // m_lbRefCoordSystem
      // 
      this.m_lbRefCoordSystem.AutoSize = true;
      this.m_lbRefCoordSystem.Location = new System.Drawing.Point(8, 16);
      this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
      this.m_lbRefCoordSystem.Size = new System.Drawing.Size(84, 20);
      this.m_lbRefCoordSystem.TabIndex = 0;
      this.m_lbRefCoordSystem.Text = "Reference";
      // 
      // m_Present
      // 
      this.m_Present.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Present.Location = new System.Drawing.Point(62, 416);
      this.m_Present.MinimumSize = new System.Drawing.Size(80, 25);
      this.m_Present.Name = "m_Present";
      this.m_Present.Size = new System.Drawing.Size(80, 25);
      this.m_Present.TabIndex = 7;
      this.m_Present.Text = "Present";
      // 
      // m_lbToolData
      // 
      this.m_lbToolData.AutoSize = true;
      this.m_lbToolData.Location = new System.Drawing.Point(3, 54);
      this.m_lbToolData.Name = "m_lbToolData";
      this.m_lbToolData.Size = new System.Drawing.Size(39, 20);
      this.m_lbToolData.TabIndex = 8;
      this.m_lbToolData.Text = "Tool";
      // 
      // m_ToolData
      // 
      this.m_ToolData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ToolData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ToolData.FormattingEnabled = true;
      this.m_ToolData.Location = new System.Drawing.Point(3, 73);
      this.m_ToolData.Name = "m_ToolData";
      this.m_ToolData.Size = new System.Drawing.Size(274, 28);
      this.m_ToolData.TabIndex = 9;
      this.m_ToolData.SelectedIndexChanged += new System.EventHandler(this.m_ToolData_SelectedIndexChanged);
      // 
      // m_lbWObjData
      // 
      this.m_lbWObjData.AutoSize = true;
      this.m_lbWObjData.Location = new System.Drawing.Point(3, 103);
      this.m_lbWObjData.Name = "m_lbWObjData";
      this.m_lbWObjData.Size = new System.Drawing.Size(96, 20);
      this.m_lbWObjData.TabIndex = 10;
      this.m_lbWObjData.Text = "Work Object";
      // 
      // m_WObjData
      // 
      this.m_WObjData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_WObjData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_WObjData.FormattingEnabled = true;
      this.m_WObjData.Location = new System.Drawing.Point(3, 124);
      this.m_WObjData.Name = "m_WObjData";
      this.m_WObjData.Size = new System.Drawing.Size(274, 28);
      this.m_WObjData.TabIndex = 11;
      this.m_WObjData.SelectedIndexChanged += new System.EventHandler(this.m_WObjData_SelectedIndexChanged);
      // 
      // m_AutoOk
      // 
      this.m_AutoOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_AutoOk.AutoSize = true;
      this.m_AutoOk.Location = new System.Drawing.Point(2, 388);
      this.m_AutoOk.Name = "m_AutoOk";
      this.m_AutoOk.Size = new System.Drawing.Size(95, 24);
      this.m_AutoOk.TabIndex = 12;
      this.m_AutoOk.Text = "Auto OK";
      this.m_AutoOk.UseVisualStyleBackColor = true;
      this.m_AutoOk.Visible = false;
      this.m_AutoOk.CheckedChanged += new System.EventHandler(this.m_AutoOk_CheckedChanged);
      // 
      // ucCreateAirInst
      // 
      this.AutoScroll = true;
      this.Controls.Add(this.m_AutoOk);
      this.Controls.Add(this.m_WObjData);
      this.Controls.Add(this.m_lbWObjData);
      this.Controls.Add(this.m_ToolData);
      this.Controls.Add(this.m_lbToolData);
      this.Controls.Add(this.m_Present);
      this.Controls.Add(this.m_DataInput);
      this.Controls.Add(this.m_OK);
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_ActiveProcess);
      this.Controls.Add(this.m_Nailed);
      this.Controls.Add(this.m_lbActiveProcess);
      this.MaximumSize = new System.Drawing.Size(500, 500);
      this.MinimumSize = new System.Drawing.Size(100, 100);
      this.Name = "ucCreateAirInst";
      this.Size = new System.Drawing.Size(281, 444);
      this.m_DataInput.ResumeLayout(false);
      this.m_DataInput.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Helpers

    /// <summary>
    /// Adds the two vector inputs, localises captions, stacks the vector inputs under the position
    /// boxes and wires the value events. Runs once, from the constructor.
    /// </summary>
    private void BuildControls()
    {
      this.SuspendLayout();
      // input objects

      // Z Vector
      this.m_Ref_Z_Vector = new PosInput(0, 2);
      // X Vector
      this.m_Ref_X_Vector = new PosInput(1, 0);
      //
      this.m_DataInput.Controls.Add(m_Ref_Z_Vector);
      this.m_DataInput.Controls.Add(m_Ref_X_Vector);

      // positions of the PosInput Objects
      this.airPosInputData = new PosInputData(Resources.Label_Text_POSITION, string.Empty, 16, 0, false, true);
      // End of PosinputData

      // Formatting
      int borderSize = 8;
      int width = this.ClientSize.Width - 2 * borderSize;

      UIHelper.DefineButton(this, m_Nailed, eInterfaceButtonType.Nail);

      int BdY = 0;

      m_lbActiveProcess.Text = Resources.Label_ActiveProcess;

      m_lbToolData.Text = Resources.Label_Tool;
      m_lbWObjData.Text = Resources.Label_WorkObject;
      
      this.m_DataInput.Text = UIHelper.TextDataInput;
      this.m_lbRefCoordSystem.Text = Resources.Label_Text_REFERENCE;

      // The caption shows the unit the textboxes use. UpdateNumTextBoxArrays and UpdateMatrix
      // convert with the same active length unit, so the caption and the values agree.
      m_PosInput.LabelText = Resources.Label_Text_POSITION + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";

      // At the designer size, m_PosInput spans y 66 to 113, so the Z input goes at y 117 and the X
      // input goes 4 px below the Z input. Each is 18 px wider than the position array.
      width = m_PosInput.Width + 18;
      BdY = m_PosInput.Bottom + 4;
      this.m_Ref_Z_Vector.Location = new Point(borderSize, BdY);
      this.m_Ref_Z_Vector.Width = width;
      this.m_Ref_Z_Vector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.m_Ref_Z_Vector.AutoViewCenter = false;
      this._Ref_Z_VectInputData = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextVectorIndex(2) + " " + UIHelper.Textvector, 16, 0, false, false, true);
      this.m_Ref_Z_Vector.SelectPosInput += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_SelectPosInput);
      this.m_Ref_Z_Vector.ValueChanged += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_ValueChanged);
      //
      BdY = this.m_Ref_Z_Vector.Bottom + 4;
      this.m_Ref_X_Vector.Location = new Point(borderSize, BdY);
      this.m_Ref_X_Vector.Width = width;
      this.m_Ref_X_Vector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.m_Ref_X_Vector.AutoViewCenter = false;
      this._Ref_X_VectInputData = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextVectorIndex(0) + " " + UIHelper.Textvector, 0, 0, false, false, true);
      this.m_Ref_X_Vector.SelectPosInput += new PosInput.PosInputEventHandler(this.m_Ref_X_Vector_SelectPosInput);
      this.m_Ref_X_Vector.ValueChanged += new PosInput.PosInputEventHandler(this.m_Ref_X_Vector_ValueChanged);

      // Set Input Data Fields to the Control Text
      UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
      UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
      UIHelper.DefineButton(this, m_Present, eInterfaceButtonType.Present);

      this.m_OK.Enabled = true;

      // Tooltip
      this.m_ToolTip.SetToolTip(this.m_Nailed, Resources.Tooltip_NAILED_UP);

      this.m_AutoOk.Text = Resources.Label_Text_AUTO_OK;
      this.m_ToolTip.SetToolTip(this.m_AutoOk, Resources.Tooltip_AUTO_OK);
      this.m_AutoOk.Checked = false;

      // Event Handler
      this.m_PosInput[0].ValueChanged += new EventHandler(this.m_PosInput_ValueChanged);
      this.m_PosInput[1].ValueChanged += new EventHandler(this.m_PosInput_ValueChanged);
      this.m_PosInput[2].ValueChanged += new EventHandler(this.m_PosInput_ValueChanged);
      this.m_PosInput[0].Validated += new EventHandler(this.m_PosInput_Validated);
      this.m_PosInput[1].Validated += new EventHandler(this.m_PosInput_Validated);
      this.m_PosInput[2].Validated += new EventHandler(this.m_PosInput_Validated);

      // END EventHandler
      this.AutoScroll = true;
      // The scrollable area is set to the control's size at build time plus 2 px in each
      // direction.
      Size MinSize = new Size(this.Size.Width + 2, this.Size.Height + 2);
      this.AutoScrollMinSize = MinSize;

      this.ResumeLayout(true);
    }
    #endregion
    /// <summary>
    /// Rebuilds every list and frame from the active path view and resets the target to the active
    /// tool's pose. Events are blocked throughout so that filling the combos does not trigger the
    /// undoable tool and work-object handlers.
    /// </summary>
    public override void UpdateDataToUI()
    {
      base.UpdateDataToUI();
      ItemListView AView = UIManager.PathView.ActiveView;
      LgTask.GetRsTask(AView.ActivePathItem.PathProcedure);
      _blockEventFlag = true;
      // Clears the old indicator and _Task before _Task is looked up again from the view's
      // controller and task indices.
      this.DeactivateControl();

      // Rs objects update
      this.RsData = AView.RsData;

      Station stn = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
      this._Task = stn.Irc5Controllers[AView.ControllerIndex].Tasks[AView.TaskIndex];
      LgTask ALgTask = new LgTask(this._Task);

      stn.ActiveTask = ALgTask.Task;

      // The view's named work object and tool become active only if the task declares them;
      // otherwise the task's current ones stay active.
      RsWorkObject aWobjData = ALgTask.FindWorkObject(AView.WorkObjectName);
      if (aWobjData != null)
      {
        stn.ActiveTask.ActiveWorkObject = aWobjData;
      }

      RsToolData aToolData = ALgTask.FindToolData(AView.ToolDataName);
      if (aToolData != null)
      {
        stn.ActiveTask.ActiveTool = aToolData;
      }

      // If no declaration matches the active tool's name, index 0 is selected. The work-object
      // combo below follows the same rule.
      int itemIndex = 0;
      this.m_ToolData.Items.Clear();
      foreach (RsToolData toolData in stn.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
      {
        this.m_ToolData.Items.Add(toolData.Name);
        if (toolData.Name == stn.ActiveTask.ActiveTool.Name)
        {
          itemIndex = this.m_ToolData.Items.Count - 1;
        }
      }
      this.m_ToolData.SelectedIndex = itemIndex;

      itemIndex = 0;
      this.m_WObjData.Items.Clear();
      foreach (RsWorkObject wobjData in stn.ActiveTask.FindDataDeclarationsByType(typeof(RsWorkObject)))
      {
        this.m_WObjData.Items.Add(wobjData.Name);
        if (wobjData.Name == stn.ActiveTask.ActiveWorkObject.Name)
        {
          itemIndex = this.m_WObjData.Items.Count - 1;
        }
      }
      this.m_WObjData.SelectedIndex = itemIndex;
      //
      // refCoordSys
      //
      refCoordSys = new RefCoordSys();
      worldRefCoordSys = new WorldRefCoordSys("World");
      ucsRefCoordSys = new UcsRefCoordSys("UCS");
      parentRefCoordSys = new ParentRefCoordSys(stn.ActiveTask.ActiveWorkObject.Name);
      parentRefCoordSys.Transform = stn.ActiveTask.ActiveWorkObject.ObjectFrame;
      refCoordSys.Items.Add(worldRefCoordSys);
      refCoordSys.Items.Add(parentRefCoordSys);
      refCoordSys.Items.Add(ucsRefCoordSys);
      m_RefCoordSystem.RefCoordSys = refCoordSys;

      //
      // END refCoordSys
      // ------------------------------

      this.m_RefCoordSystem.SelectedIndex = this._SelectedRefCoordIndex;

      this.m_GraphicControl = Helper.GetGraphicControl();

      // The template list may have shrunk since the last visit. For example, a remembered index of
      // 5 with only 3 templates now resets to 0.
      this.pvAddRsInstructionTemplates(this._Task);
      // we try to restore the same process
      if (this._SelectedIndexLast >= this.m_ActiveProcess.Items.Count)
      {
        this._SelectedIndexLast = 0;
      }
      if (this.m_ActiveProcess.Items.Count > 0)
      {
        this.m_ActiveProcess.SelectedIndex = this._SelectedIndexLast;
      }

      // Needs _Task, which was set above, and starts the pose at the active tool's global frame
      // before the vector inputs read Data.RefMatrix.
      this.SetInputDataAsActiveTool();

      // Z Vector
      this.m_Ref_Z_Vector.InitControl(0, 0, this.refCoordSys);
      this.m_Ref_Z_Vector.ActivateControl(this._Ref_Z_VectInputData,
          AppSettings.Global.TemporaryObjectSizes.SphereRadius, this.Data.RefMatrix, 2, false);
      // X Vector
      this.m_Ref_X_Vector.InitControl(0, 0, this.refCoordSys);
      this.m_Ref_X_Vector.ActivateControl(this._Ref_X_VectInputData,
          AppSettings.Global.TemporaryObjectSizes.SphereRadius, this.Data.RefMatrix, 0, false);
      //
      this.m_GraphicControl.Picker.SelectionMode = (SelectionModes)this.airPosInputData.SelectionMode;
      this.m_GraphicControl.Picker.SnapMode = (SnapMode)this.airPosInputData.SnapMode;

      this.m_Arrow.ImageIndex = (int)e_FormImages.Selected;
      this.m_GraphicControl.Cursor = this.m_pickCursor;
      this.EnableGraphicPick();
      //
      this.UpdateNumTextBoxArrays();

      this._blockEventFlag = false;
    }

    /// <summary>
    /// Besides the base cleanup, removes the indicator, drops the task reference and resets both
    /// vector inputs. The null checks allow calls made before BuildControls has created them.
    /// </summary>
    public override void DeactivateControl()
    {
      base.DeactivateControl();
      if (this.m_Indicator != null)
      {
        this.m_Indicator.Remove();
        this.m_Indicator = null;
      }
      this._Task = null;

      if (this.m_Ref_Z_Vector != null)
      {
        this.m_Ref_Z_Vector.ResetControl();
      }
      if (this.m_Ref_X_Vector != null)
      {
        this.m_Ref_X_Vector.ResetControl();
      }
    }

    /// <summary>
    /// Hides or shows this panel's temporary graphics (vector inputs and indicator) without tearing
    /// them down.
    /// </summary>
    public override void TemporaryShowOrHideControl(bool showOrHide)
    {
      if (this.m_Ref_Z_Vector != null)
      {
        this.m_Ref_Z_Vector.TemporaryShowControl(showOrHide);
      }
      if (this.m_Ref_X_Vector != null)
      {
        this.m_Ref_X_Vector.TemporaryShowControl(showOrHide);
      }
      if (this.m_Indicator != null)
      {
        this.m_Indicator.Visible = showOrHide;
      }
      base.TemporaryShowOrHideControl(showOrHide);
    }

    /// <summary>
    /// Matches the combo text against the tool data declared in the task built from RsData. If no
    /// name matches, for example when nothing is selected, it falls back to that task's active
    /// tool.
    /// </summary>
    public RsToolData SelectedToolData
    {
      get
      {
        LgTask aLgTask = new LgTask(this.RsData);
        foreach (RsToolData toolData in aLgTask.Task.FindDataDeclarationsByType(typeof(RsToolData)))
        {
          if (toolData.Name == (string)this.m_ToolData.SelectedItem)
          {
            return toolData;
          }
        }
        return aLgTask.Task.ActiveTool;
      }
    }

    /// <summary>
    /// Same lookup as SelectedToolData, for work objects.
    /// </summary>
    public RsWorkObject SelectedWorkObject
    {
      get
      {
        LgTask aLgTask = new LgTask(this.RsData);
        foreach (RsWorkObject wobj in aLgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
        {
          if (wobj.Name == (string)this.m_WObjData.SelectedItem)
          {
            return wobj;
          }
        }
        return aLgTask.Task.ActiveWorkObject;
      }
    }

    /// <summary>
    /// Callers cannot await this method; the instruction is inserted after base.ApplyChanges has
    /// returned.
    /// </summary>
    public override async void ApplyChanges()
    {
      base.ApplyChanges();
      await ApplyChangeAsync();
    }
    /// <summary>
    /// Makes the view's task, procedure, and the selected tool and work object active first,
    /// because CreateAirMove reads Task.ActiveTool and Task.ActiveWorkObject for the instruction
    /// arguments. Returns without doing anything when no path item is active.
    /// </summary>
    private async System.Threading.Tasks.Task ApplyChangeAsync()
    {
      if (UIManager.PathView.ActivePathItem == null)
        return;

      bool removeFirstInstruction = false;
      Station stn = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
      PathItem aItem = UIManager.PathView.ActivePathItem;
      int lastIndex = aItem.Index;
      RsTask task = UIManager.PathView.ActiveTask;
      stn.ActiveTask = task;
      stn.ActiveTask.ActivePathProcedure = aItem.PathProcedure;
      stn.ActiveTask.ActiveTool = this.SelectedToolData;
      stn.ActiveTask.ActiveWorkObject = this.SelectedWorkObject;

      // create
      RsInstruction aInstBefore;

      // Item type 4 is the only case that inserts relative to the first instruction. When the
      // procedure has instructions, a copy of instruction 0 is added ahead of it so the new move
      // can be placed "before" an existing instruction. That copy is removed again after
      // CreateAirMove returns, whatever its result.
      if (aItem.ItemType == 4)
      {
        if (stn.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
        {
          // create a dummy instruction
          aInstBefore = stn.ActiveTask.ActivePathProcedure.Instructions[0];
          RsInstruction aInstruction = (RsInstruction)aInstBefore.Copy();
          stn.ActiveTask.ActivePathProcedure.Instructions.Add(aInstruction, aInstBefore);
          removeFirstInstruction = true;
        }
        else
        {
          aInstBefore = null;
          lastIndex = 0;
        }
      }
      else
      {
        // For other item types, the new move goes before the instruction at the item's
        // InstructionIndex, and the view's active index is used for the configuration and the
        // refresh.
        aInstBefore = stn.ActiveTask.ActivePathProcedure.Instructions[UIManager.PathView.ActivePathItem.InstructionIndex];
        lastIndex = UIManager.PathView.ActiveView.ActiveIndex;
      }
      
      
      // The robot configuration for that index is read before insertion, so it reflects the list
      // as it was.
      RobotConfiguration ConfigSetting = UIManager.PathView.ActiveView.GetConfigSetting(lastIndex);

      // lastIndex is passed by value, so the increments inside CreateAirMove do not change the
      // index used for the refresh below.
      bool created = await this.CreateAirMove(stn.ActiveTask, aInstBefore, lastIndex, ConfigSetting);
      // Index 0 is taken to be the copy added above, and it is removed whether or not creation
      // succeeded.
      if (removeFirstInstruction)
      {
        // remove dummy instruction
        RsInstruction aInstruction = stn.ActiveTask.ActivePathProcedure.Instructions[0];
        stn.ActiveTask.ActivePathProcedure.Instructions.Remove(aInstruction);
      }
      if (created)
      {
        UIManager.PathView.ActiveView.RefreshItemList(lastIndex, false);
      }
    }

    /// <summary>
    /// Chooses between two shapes by template. HasToPoint builds robtargets from Data;
    /// HasToJointPos builds joint targets by inverse kinematics. If the template has neither,
    /// nothing is created and true is returned. False means no template was selected or a pose was
    /// unreachable.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> CreateAirMove(RsTask Task, RsInstruction InstBefore, int LastIndex, RobotConfiguration ConfigSetting)
    {
      bool done = true;
      LgTask ALgTask = new LgTask(Task);

      InstTemplates.Definition def = this.SelectedInstDefinition;
      if (def == null)
      {
        return false;
      }

      // create a Target First
      if (def.HasToPoint)
      {
        RsTarget aTargetVia = null;
        // The via target is a second target from the same Data, shifted by 0.1 in SI length units
        // (0.1 m) along Z.
        if (def.HasViaPoint)
        {
          aTargetVia = ALgTask.CreateTarget(this.Data, ConfigSetting, 1);
          //
          LgTarget newTarget = new LgTarget(aTargetVia);
          newTarget.SetOffset(new Vector3(0, 0, 0.1), false);
        }

        // Both targets use the same configuration and the same third argument, 1, so they differ
        // only by the offset applied to the via target.
        RsTarget aTargetTo = ALgTask.CreateTarget(this.Data, ConfigSetting, 1);

        var InstDef = this.SelectedInstDefinition;
        RsMoveInstruction AInstruction = new RsMoveInstruction(Task, InstDef.DefinitionName, InstDef.TemplateName, InstDef.MotionType,
            Task.ActiveWorkObject.Name, aTargetTo.Name, Task.ActiveTool.Name);

        if (InstBefore == null)
        {
          Task.ActivePathProcedure.Instructions.Add(AInstruction);
        }
        else
        {
          Task.ActivePathProcedure.Instructions.Add(AInstruction, InstBefore);
        }
        LastIndex++;

        if (aTargetVia != null)
        {
          // The via target is attached only after the instruction is in the procedure, by name
          // through its via-point argument.
          AInstruction.GetViaPointArgument().Value = aTargetVia.RobTarget.Name;
          LastIndex++;
        }
      }
      else if (def.HasToJointPos)
      {
        Mechanism mechanism = Task.Mechanism;
        double[] axA = new double[6];
        RsJointTarget robJointTarget = null;
        // Expresses the tool target relative to the mechanism base: inverse of the mechanism
        // transform times the target matrix. The reference matrix then starts from an identity
        // frame.
        Matrix4 activeToolMatrix = this.Data.TargetMatrix;
        Matrix4 unitFrame = new Matrix4(new Vector3());
        Matrix4 refToPointMatrix = mechanism.Transform.Matrix.Inverse();
        LgTargetMath targetData = new LgTargetMath(unitFrame, refToPointMatrix.Multiply(activeToolMatrix));
        targetData.SetRefMatrixInvertOfTarget();
        bool calcFlag = true;

        // this point in an approach point.
        if (def.HasViaPoint)
        {
          LgTargetMath viaTargetMatrix = targetData.Copy();
          viaTargetMatrix.SetOffset(new Vector3(0, 0, 0.1), false);
          // Solves the approach pose, offset 0.1 along Z as above, with the active tool frame. A
          // null result stops everything: calcFlag stays false, so the main target is not solved.
          axA = await mechanism.CalculateInverseKinematicsAsync(viaTargetMatrix.TargetMatrix, Task.ActiveTool.Frame.Matrix, false);
          if (axA != null)
          {
            robJointTarget = new RsJointTarget();
            robJointTarget.Name = ALgTask.GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);
            Task.DataDeclarations.Add(robJointTarget);
            RobotAxisValues robotAxisA = new RobotAxisValues();
            // The six solved values become robot axes 1 to 6, and the external axes take the
            // mechanism's present values.
            robotAxisA.Rax_1 = axA[0];
            robotAxisA.Rax_2 = axA[1];
            robotAxisA.Rax_3 = axA[2];
            robotAxisA.Rax_4 = axA[3];
            robotAxisA.Rax_5 = axA[4];
            robotAxisA.Rax_6 = axA[5];
            robJointTarget.SetRobotAxes(robotAxisA, true);
            robJointTarget.SetExternalAxes(ALgTask.GetPresentExtAxValues(Task.GetExternalAxisJointValues()), true);
          }
          else
          {
            done = false;
            calcFlag = false;
            string[] txt = new string[] { Resources.OUTPUT_PointUnReachable };
            UserMessage aMassageForm = new UserMessage(Resources.OUTPUT_CreateAirInstruction, txt, true);
            Helper.OutputLog(LogMessageSeverity.Warning, Resources.OUTPUT_CreateAirInstruction, Resources.OUTPUT_PointUnReachable);
          }
        }

        // this one is the target
        if (calcFlag == true)
        {
          // Solves the main pose. Only if this succeeds is an instruction created; an approach
          // joint target made above is then wired in as the via point.
          axA = await mechanism.CalculateInverseKinematicsAsync(targetData.TargetMatrix, Task.ActiveTool.Frame.Matrix, false);
          if (axA != null)
          {
            RsJointTarget jointTarget = new RsJointTarget();
            jointTarget.Name = ALgTask.GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);
            Task.DataDeclarations.Add(jointTarget);
            RobotAxisValues robotAxis = new RobotAxisValues();
            robotAxis.Rax_1 = axA[0];
            robotAxis.Rax_2 = axA[1];
            robotAxis.Rax_3 = axA[2];
            robotAxis.Rax_4 = axA[3];
            robotAxis.Rax_5 = axA[4];
            robotAxis.Rax_6 = axA[5];
            jointTarget.SetRobotAxes(robotAxis, true);
            jointTarget.SetExternalAxes(ALgTask.GetPresentExtAxValues(Task.GetExternalAxisJointValues()), true);

            // This constructor gets no tool or work object, so the tool argument is filled
            // afterwards when the template has one.
            RsMoveInstruction AInstruction = new RsMoveInstruction(Task, def.DefinitionName, def.TemplateName, jointTarget.Name);

            if (InstBefore == null)
            {
              Task.ActivePathProcedure.Instructions.Add(AInstruction);
            }
            else
            {
              Task.ActivePathProcedure.Instructions.Add(AInstruction, InstBefore);
            }
            LastIndex++;

            //
            RsInstructionArgument toolarg = AInstruction.GetToolArgument();
            if (toolarg != null)
            {
              toolarg.Value = Task.ActiveTool.Name;
            }

            if (robJointTarget != null)
            {
              AInstruction.GetViaPointArgument().Value = robJointTarget.Name;
              LastIndex++;
            }
          }
          else
          {
            done = false;
            string[] txt = new string[] { Resources.OUTPUT_ApproachPointUnReachable };
            UserMessage aMassageForm = new UserMessage(Resources.OUTPUT_CreateAirInstruction, txt, true);
            Helper.OutputLog(LogMessageSeverity.Warning, Resources.OUTPUT_CreateAirInstruction, Resources.OUTPUT_PointUnReachable);
          }
        }
        mechanism = null;
        robJointTarget = null;
        targetData = null;
      }

      return done;
    }

    /// <summary>
    /// Flips the nail image before the base handler runs, so NailedToForm already reports the new
    /// state there.
    /// </summary>
    public override void m_Nailed_Click(object sender, System.EventArgs e)
    {
      if (this.m_Nailed.ImageIndex == (int)e_FormImages.Nailed)
      {
        this.m_Nailed.ImageIndex = (int)e_FormImages.NotNailed;
      }
      else
      {
        this.m_Nailed.ImageIndex = (int)e_FormImages.Nailed;
      }
      base.m_Nailed_Click(sender, e);
    }


    /// <summary>
    /// Stores the frame choice so that rebuilding the frame list keeps it, then redisplays the same
    /// pose in the new frame. The numbers change; the pose does not.
    /// </summary>
    private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        this._SelectedRefCoordIndex = this.m_RefCoordSystem.SelectedIndex;
        this.UpdateNumTextBoxArrays();
      }
    }
    /// <summary>
    /// Turns position picking on if the arrow is NotSelected. Otherwise it turns picking off, which
    /// resets the arrow image only while pick mode is active.
    /// </summary>
    private void m_Arrow_Click(object sender, EventArgs e)
    {
      if (this.m_Arrow.ImageIndex == (int)e_FormImages.NotSelected)
      {
        this.DisableGraphicPick();
        //
        this.m_Arrow.ImageIndex = (int)e_FormImages.Selected;
        this.m_GraphicControl.Picker.SelectionMode = (SelectionModes)this.airPosInputData.SelectionMode;
        this.m_GraphicControl.Picker.SnapMode = (SnapMode)this.airPosInputData.SnapMode;
        this.m_GraphicControl.Cursor = this.m_pickCursor;
        this.EnableGraphicPick();
      }
      else
      {
        this.DisableGraphicPick();
      }
    }

    /// <summary>
    /// A pick does one of three things, depending on which indicator is active. With the arrow, it
    /// moves the target to the picked point, restarting from the tool pose. With the Z input, it
    /// re-aims Z. With the X input, it re-aims X. Face picks use the face normal at the picked
    /// point.
    /// </summary>
    protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
    {
      try
      {
        if (this.m_Arrow.ImageIndex == (int)e_FormImages.Selected)
        {
          this.SetInputDataAsActiveTool();
          this.airPosInputData.SelectionMode = (int)this.m_GraphicControl.Picker.SelectionMode;
          this.airPosInputData.SnapMode = (int)this.m_GraphicControl.Picker.SnapMode;
          if (e.PickedObject is Face)
          {
            LgPpFace lgFace = new LgPpFace((Face)e.PickedObject);
            if (lgFace.UpdateNormalVector(e.PickedPosition))
            {
              // On a face, the target moves to the point and Z is aligned to the normal. If no
              // normal can be found, the pose stays at the tool pose set above.
              this.Data.SetTargetMatrixTranslation(e.PickedPosition);
              this.Data.SetRefMatrixInvertOfTarget();
              this.Data.RefMatrix_SetZ(lgFace.NormalVector, true);
            }
          }
          else
          {
            this.Data.SetTargetMatrixTranslation(e.PickedPosition);
            this.Data.SetRefMatrixInvertOfTarget();
          }
        }
        else
        {
          if (this.m_Ref_Z_Vector.ShowArrow == true)
          {
            // With face-only selection, picks that are not faces are ignored before any data
            // changes.
            if (this.m_Ref_Z_Vector.SelectFace && e.PickedObject == null)
            {
              return;
            }
            if (this.m_Ref_Z_Vector.SelectFace && !(e.PickedObject is Face))
            {
              return;
            }
            this._Ref_Z_VectInputData = this.m_Ref_Z_Vector.GetActivePosInputData();
            if (e.PickedObject is Face)
            {
              LgPpFace lgFace = new LgPpFace((Face)e.PickedObject);
              if (lgFace.UpdateNormalVector(e.PickedPosition))
              {
                this.Data.RefMatrix_SetZ(lgFace.NormalVector, true);
              }
            }
            else
            {
              // Off a face, Z is aimed from the reference origin toward the picked point. For
              // example, origin (1,0,0) and pick (1,0,2) give (0,0,2), normalised to (0,0,1). A
              // zero-length direction, from picking the origin itself, is skipped rather than
              // normalised.
              Vector3 temp = e.PickedPosition;
              Vector3 trans = temp.Subtract(this.Data.RefMatrix.Translation);
              if (trans.Length() > 0)
              {
                trans.Normalize();
                this.Data.RefMatrix_RotateAround_X_To_Vector(trans, true);
              }
            }
          }
          else if (this.m_Ref_X_Vector.ShowArrow == true)
          {
            if (this.m_Ref_X_Vector.SelectFace && e.PickedObject == null)
            {
              return;
            }
            if (this.m_Ref_X_Vector.SelectFace && !(e.PickedObject is Face))
            {
              return;
            }
            this._Ref_X_VectInputData = this.m_Ref_X_Vector.GetActivePosInputData();
            if (e.PickedObject is Face)
            {
              LgPpFace lgFace = new LgPpFace((Face)e.PickedObject);
              if (lgFace.UpdateNormalVector(e.PickedPosition))
              {
                this.Data.RefMatrix_SetX(lgFace.NormalVector, true);
              }
            }
            else
            {
              Vector3 temp = e.PickedPosition;
              Vector3 trans = temp.Subtract(this.Data.RefMatrix.Translation);
              if (trans.Length() > 0)
              {
                trans.Normalize();
                // Unlike the Z case, this rotates the target matrix itself about its Z axis and
                // then rederives the reference matrix from it.
                this.Data.TargetMatrix_RotateAround_Z_To_Vector(trans);
                this.Data.SetRefMatrixInvertOfTarget();
              }
            }
          }
        }

        this.UpdateNumTextBoxArrays();
      }
      catch (Exception ex)
      {
        // Any failure during a pick is only logged; Data may already be partly updated.
        Helper.OutputLog(ControlHeaderText + "Graphic Pick", ex);
      }
    }

    private void m_PosInput_ValueChanged(object sender, System.EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        this.UpdateMatrix();
      }
    }

    private void m_PosInput_Validated(object sender, System.EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        this.UpdateMatrix();
      }
    }

    //
    private void m_Ref_Z_Vector_ValueChanged(Object r, EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        // A typed or edited Z direction is taken from the input's FaceNormal and applied to the
        // reference matrix, then everything is redisplayed.
        this.Data.RefMatrix_SetZ(this.m_Ref_Z_Vector.FaceNormal, true);
        this.UpdateNumTextBoxArrays();
      }
    }
    //
    private void m_Ref_Z_Vector_SelectPosInput(Object r, EventArgs e)
    {
      // DisableGraphicPick clears every indicator first, so at most one pick mode is active. A
      // second select on the same input just turns picking off.
      if (this.m_Ref_Z_Vector.ShowArrow == true)
      {
        this.DisableGraphicPick();
      }
      else
      {
        this.DisableGraphicPick();
        this.m_Ref_Z_Vector.ShowArrow = true;
        this.EnableGraphicPick();
      }
    }
    //
    private void m_Ref_X_Vector_ValueChanged(Object r, EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        this.Data.RefMatrix_SetX(this.m_Ref_X_Vector.FaceNormal, true);
        this.UpdateNumTextBoxArrays();
      }
    }
    //
    private void m_Ref_X_Vector_SelectPosInput(Object r, EventArgs e)
    {
      if (this.m_Ref_X_Vector.ShowArrow == true)
      {
        this.DisableGraphicPick();
      }
      else
      {
        this.DisableGraphicPick();
        this.m_Ref_X_Vector.ShowArrow = true;
        this.EnableGraphicPick();
      }
    }
    //
    private void LoadPickCursor()
    {
      try
      {
        // Builds the pick cursor from embedded resource bytes. If that fails, it logs and uses the
        // default cursor.
        this.m_pickCursor = new System.Windows.Forms.Cursor(new System.IO.MemoryStream(Resources.editpick));
      }
      catch (Exception ex)
      {
        Helper.OutputLogDebug("PosInput LoadPickCursor ", ex);
        this.m_pickCursor = Cursors.Default;
      }
    }
    //
    private void pvAddRsInstructionTemplates(RsTask Task)
    {
      // Offers a joint and a linear variant for every template of every non-private process
      // definition, keeping only those reported Valid. The list is sorted by the items' own
      // comparison.
      ArrayList instTemplateList = new ArrayList();
      foreach (RsProcessDefinition def in Task.ProcessDefinitions)
      {
        // only non-private definitions, joint and linear moves
        if (!ObjAttributes.RsProcessDefinitionIsPrivate(def))
        {
          foreach (RsProcessTemplate template in def.ProcessTemplates)
          {
            InstTemplates.Definition move = new InstTemplates.Definition(Task, def.Name, template.Name, MotionType.Joint, false, false, true);
            if (move.Valid) { instTemplateList.Add(move); }
            InstTemplates.Definition movel = new InstTemplates.Definition(Task, def.Name, template.Name, MotionType.Linear, false, false, true);
            if (movel.Valid) { instTemplateList.Add(movel); }
          }
        }
      }
      this.m_ActiveProcess.Items.Clear();
      if (instTemplateList.Count > 0)
      {
        instTemplateList.Sort();
        for (int i = 0; i < instTemplateList.Count; i++)
        {
          m_ActiveProcess.Items.Add((InstTemplates.Definition)instTemplateList[i]);
        }
      }
    }
    //
    private void UpdateNumTextBoxArrays()
    {
      // Blocks events so that writing the textboxes does not call UpdateMatrix back. On exit the
      // flag is false whatever it was on entry, so in callers that set it first, the steps after
      // this call run unblocked.
      this._blockEventFlag = true;
      try
      {
        if (this.m_Indicator == null)
        {
          this.m_Indicator = new IndicatorObject(1, false, Data.TargetMatrix, AppSettings.Global.TemporaryObjectSizes.ModifyToolHeight, 2);
        }
        else
        {
          this.m_Indicator.Position = this.Data.TargetMatrix;
        }

        // || UpdateData FROM; the data belongs to RefCoordSys
        Matrix4 refPosMatrix = this.refCoordSys.Current.GetMatrixInReference(null, this.Data.TargetMatrix);
        m_PosInput[0].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(refPosMatrix.Translation.x);
        m_PosInput[1].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(refPosMatrix.Translation.y);
        m_PosInput[2].Value = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(refPosMatrix.Translation.z);

        this.m_Ref_Z_Vector.MatrixUpdate(this.Data.RefMatrix);
        this.m_Ref_X_Vector.MatrixUpdate(this.Data.RefMatrix);
      }
      catch { Helper.OutputLogDebug("UpdateNumTextBoxArrays: catch"); }
      this._blockEventFlag = false;
    }

    public override void DisableGraphicPick()
    {
      // The arrow and vector indicators are reset only while pick mode is active; the base cleanup
      // runs in every case.
      if (this._GraphicPickModeActive)
      {
        if (this.m_Arrow.ImageIndex == (int)e_FormImages.Selected)
        {
          this.m_Arrow.ImageIndex = (int)e_FormImages.NotSelected;
          this.m_GraphicControl.Cursor = Cursors.Default;
        }
        if (this.m_Ref_Z_Vector.ShowArrow == true)
        {
          this.m_Ref_Z_Vector.ShowArrow = false;
        }
        if (this.m_Ref_X_Vector.ShowArrow == true)
        {
          this.m_Ref_X_Vector.ShowArrow = false;
        }
      }
      base.DisableGraphicPick();
    }

    //
    public void UpdateMatrix()
    {
      Matrix4 refM = this.Data.TargetMatrix;
      if (this.refCoordSys != null)
      {
        refM = this.refCoordSys.Current.GetMatrixInReference(null, refM);
      }
      Vector3 pos = new Vector3(ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_PosInput[0].Value),
          ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_PosInput[1].Value),
          ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_PosInput[2].Value));
      refM.Translation = pos;

      if (this.refCoordSys != null)
      {
        this.Data.TargetMatrix = this.refCoordSys.Current.GetGlobalMatrixFromReference(refM);
      }
      else
      {
        this.Data.TargetMatrix = refM;
      }
      //
      this.Data.SetRefMatrixInvertOfTarget(); // program update

      if (this.m_Indicator == null)
      {
        this.m_Indicator = new IndicatorObject(1, false, Data.TargetMatrix, AppSettings.Global.TemporaryObjectSizes.ModifyToolHeight, 2);
      }
      else
      {
        this.m_Indicator.Position = this.Data.TargetMatrix;
      }
    }
    //
    public override void m_Present_Click(object sender, EventArgs e)
    {
      // Present discards edits and picks and returns the target to the active tool's current
      // global pose.
      this.SetInputDataAsActiveTool();
      this.UpdateNumTextBoxArrays();
      base.m_Present_Click(sender, e);
    }

    private void SetInputDataAsActiveTool()
    {
      // Target becomes the active tool's global frame; the reference matrix starts from identity
      // and is then derived from the target.
      Matrix4 toolPositions = this._Task.ActiveTool.Frame.GlobalMatrix;
      this.Data = new LgTargetMath(new Matrix4(new Vector3()), toolPositions);
      this.Data.SetRefMatrixInvertOfTarget();
    }
    private void m_ToolData_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        RsToolData aTool = this.SelectedToolData;
        // The change is bracketed by two undo events: action 0 before the active tool changes and
        // action 1 after. The pose is then reset to the new tool.
        this.UndoEventData = new PathViewEventData(0, this._Task.Name + " Set Active Tool: " + this.m_ToolData.Text, true);
        this.SendUndoHandler();
        this._Task.ActiveTool = aTool;
        this.SetInputDataAsActiveTool();
        this.UpdateNumTextBoxArrays();
        this.UndoEventData.Action = 1;
        this.SendUndoHandler();
      }
    }

    private void m_WObjData_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this._blockEventFlag)
      {
        // Rebuilds the three frames so the parent frame follows the new work object, keeping the
        // same frame index.
        this._blockEventFlag = true;
        RsWorkObject aWobj = this.SelectedWorkObject;
        if (aWobj != null)
        {
          this.UndoEventData = new PathViewEventData(0, this._Task.Name + " Set Active WorkObject: " + aWobj.Name, true);
          this.SendUndoHandler();
          this._Task.ActiveWorkObject = aWobj;

          refCoordSys.Items.Clear();
          worldRefCoordSys = new WorldRefCoordSys("World");
          ucsRefCoordSys = new UcsRefCoordSys("UCS");
          parentRefCoordSys = new ParentRefCoordSys(aWobj.Name);
          parentRefCoordSys.Transform = aWobj.ObjectFrame;
          refCoordSys.Items.Add(worldRefCoordSys);
          refCoordSys.Items.Add(parentRefCoordSys);
          refCoordSys.Items.Add(ucsRefCoordSys);
          this.m_RefCoordSystem.RefCoordSys = refCoordSys;

          this.m_RefCoordSystem.SelectedIndex = this._SelectedRefCoordIndex;

          this.UpdateNumTextBoxArrays();
          this.UndoEventData.Action = 1;
          this.SendUndoHandler();
        }
        this._blockEventFlag = false;
      }
    }

    private void m_AutoOk_CheckedChanged(object sender, EventArgs e)
    {
      // Compares the checkbox state's string form with "True", so ticking the box runs the OK
      // action at once; unticking does nothing.
      if (bool.TrueString == this.m_AutoOk.Checked.ToString())
      {
        base.m_OK_Click(sender, e);
      }
    }
  } // public class ucCreateAirInst

} // end namespace
