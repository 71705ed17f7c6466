/*
 * Adds a linear or circular weld segment to a robot path from points the user picks in the 3D
 * graphics view. UpdateDataToUI loads the prior motion target into the first point input and
 * builds the list of reference frames. Graphic picks then fill inputs 1 and 2 in turn. Once the
 * points pass pvAllDataEntered, the base-plate normal is either searched on the picked part or
 * taken from a picked face into m_Ref_Z_Vector. ApplyChanges turns the points and that normal into
 * Frames in GeometryPositions and creates one weld instruction per frame through LgPathHelper.
 * _blockEventFlag keeps several handlers quiet while state is rebuilt, and the Auto OK timer sends
 * OK half a second after an automatic apply.
 */
namespace ProcessPac.CreateForms
{
	using ABB.Robotics.Math;
	using ABB.Robotics.RobotStudio;
	using ABB.Robotics.RobotStudio.Environment;
	using ABB.Robotics.RobotStudio.Stations;
	using ABB.Robotics.RobotStudio.Stations.Forms;
	using ProcessPac;
	using ProcessPac.InstTemplates;
	using ProcessPac.ObjectLogic;
	using ProcessPac.PathViews;
	using ProcessPac.ppSupport;
	using ProcessPac.ppUserControls;
	using ProcessPac.Properties;
	using ProcessPac.RobotConfigurationTools;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Panel with three point inputs and one base-plate input. Input 0 always shows the prior
	/// target and gets no select or value-changed handlers, so only inputs 1 and 2 take graphic
	/// picks.
	/// </summary>
	public class ucCreateProcInst : UCBasePathViewOK
	{
		/// <summary>
		/// Prior motion target. Its RefMatrix seeds input 0 and the base-plate input, and its
		/// Offset and AngleXYS are passed to every instruction that ApplyChanges creates.
		/// </summary>
		public LgTargetMath TargetBefore;

		/// <summary>
		/// Cleared and refilled by pvSaveGeometryPositions on each ApplyChanges: one Frames in
		/// linear mode, two (circle point, then end point) in circular mode.
		/// </summary>
		public PositionData GeometryPositions = new PositionData();

		private GroupBox m_DataInput;

		private Label m_lbRefCoordSystem;

		private ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox m_RefCoordSystem;

		private RefCoordSys refCoordSys;

		private WorldRefCoordSys worldRefCoordSys;

		private UcsRefCoordSys ucsRefCoordSys;

		private ParentRefCoordSys parentRefCoordSys;

		private LocalRefCoordSys localRefCoordSys;

		/// <summary>
		/// Set only by the reference combo's handler and written back to the combo in
		/// UpdateDataToUI, so the chosen reference survives a reload of the panel.
		/// </summary>
		private int _SelectedRefCoordIndex;

		private Button m_OK;

		private CheckBox m_CircularSegment;

		private Button m_Cancel;

		/// <summary>
		/// Index 0 is the prior position, index 1 the end point (linear) or circle point
		/// (circular), and index 2 the end point, used only in circular mode.
		/// </summary>
		private PosInput[] m_PosInputs = new PosInput[3];

		/// <summary>
		/// Input that receives the next picked position. It is null while the base-plate input is
		/// armed or after DeactivateControl.
		/// </summary>
		private PosInput m_ActivePosInput;

		private PosInputData _Ref_Z_VectInputData;

		private PosInput m_Ref_Z_Vector;

		private double _IndicatorSize;

		/// <summary>
		/// Either -1 or 1. It flips the side on which pvShowBasePlateVector offsets its search
		/// start: -1 goes with search-side index 0, and 1 with index 1.
		/// </summary>
		private int _TargetRotSign;

		private Button m_Nailed;

		private ImageList m_FormImages;

		/// <summary>
		/// Per-input settings for linear mode. A pick writes the active input's data back into this
		/// array, so UpdateUsedPosInputs re-activates the input with what was last picked in that
		/// mode.
		/// </summary>
		private PosInputData[] posInputDataLin = new PosInputData[3];

		/// <summary>
		/// Same role as posInputDataLin, for circular mode.
		/// </summary>
		private PosInputData[] posInputDataCirc = new PosInputData[3];

		private IContainer components;

		private int _ControllerIndex;

		private int _TaskIndex;

		private string _ProcessTemplateName;

		private CheckBox m_AutoOk;

		private ToolTip m_ToolTip;

		private ABB.Robotics.RobotStudio.Stations.Part _SelectedPart;

		/// <summary>
		/// True only when the motion item after the prior target is a circle target and another
		/// motion item follows it. In that case the new end point must form a valid arc with
		/// CircTargetAfter and CircEndAfter.
		/// </summary>
		private bool IsMoveCBehindMe;

		/// <summary>
		/// Translation of the circle target that follows the prior target, or zero when there is
		/// none.
		/// </summary>
		private ABB.Robotics.Math.Vector3 CircTargetAfter;

		/// <summary>
		/// Translation of the motion item after that circle target; pvAllDataEntered reads it only
		/// when IsMoveCBehindMe is set.
		/// </summary>
		private ABB.Robotics.Math.Vector3 CircEndAfter;

		/// <summary>
		/// Half-second one-shot timer. It is started by an Auto OK pick, and its tick stops it and
		/// sends OK.
		/// </summary>
		private System.Windows.Forms.Timer tiAutoOk;

		private CheckBox m_AutoSetBasePlate;

		private ComboBox m_SearchSide;

		private GraphicControl m_GraphicControl;

		/// <summary>
		/// When true, a successful pick moves to the next input. It is reset to true by
		/// UpdateDataToUI and cleared when the user selects an input by hand after all data is
		/// entered, or selects the base-plate input.
		/// </summary>
		private bool _AutoIncrementEnabled;

		/// <summary>
		/// Set once a face was picked for the base plate. Manual mode then skips the automatic
		/// placement in pvShowBasePlateVector.
		/// </summary>
		private bool _Ref_Z_VectorDefined;

		/// <summary>
		/// The constructor builds the controls, then fills the per-mode input settings. Input 2 in
		/// linear mode gets empty texts because pvSetControlHeight hides it there.
		/// </summary>
		public ucCreateProcInst()
		{
			base.UserControlType = eUserControlType.CreateInstruction;
			base.ControlHeaderText = Resources.PathView_Create + " " + Resources.PathView_Create_Weld_Instruction;
			// Set before InitializeComponent and BuildControls, so the Checked and SelectedIndex
			// changes made there are ignored by the handlers that test the flag. Only
			// UpdateDataToUI clears it.
			this._blockEventFlag = true;
			this.InitializeComponent();
			this.BuildControls();
			this.posInputDataLin[0] = new PosInputData(UIHelper.TextPreviousPosition, "", 16, 0, false, false);
			this.posInputDataLin[1] = new PosInputData(UIHelper.TextToPoint, "", 16, 5, false, true);
			this.posInputDataLin[2] = new PosInputData("", "", 16, 5, false, true);
			this.posInputDataCirc[0] = new PosInputData(UIHelper.TextPreviousPosition, "", 16, 0, false, false);
			this.posInputDataCirc[1] = new PosInputData(UIHelper.TextCircPoint, "", 16, 5, false, true);
			this.posInputDataCirc[2] = new PosInputData(UIHelper.TextToPoint, "", 16, 5, false, true);
			this._Ref_Z_VectInputData = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextBasePlate, 16, 0, true, true, true);
		}

		/// <summary>
		/// DeactivateControl runs first because it calls ResetControl on the inputs, which still
		/// have to exist before the loop disposes and nulls them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.DeactivateControl();
				this.m_GraphicControl = null;
				for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
				{
					this.m_PosInputs[i].Dispose();
					this.m_PosInputs[i] = null;
				}
				this.m_Ref_Z_Vector.Dispose();
				this.m_Ref_Z_Vector = null;
				this.m_ActivePosInput = null;
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the child controls with fixed positions and English texts and wires the
		/// search-side, base-plate, circular-segment and timer events. BuildControls then moves
		/// most controls and swaps in resource texts.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ucCreateProcInst));
			this.m_DataInput = new GroupBox();
			this.m_SearchSide = new ComboBox();
			this.m_AutoSetBasePlate = new CheckBox();
			this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
			this.m_lbRefCoordSystem = new Label();
			this.m_Cancel = new Button();
			this.m_OK = new Button();
			this.m_CircularSegment = new CheckBox();
			this.m_Nailed = new Button();
			this.m_FormImages = new ImageList(this.components);
			this.m_AutoOk = new CheckBox();
			this.m_ToolTip = new ToolTip(this.components);
			this.tiAutoOk = new System.Windows.Forms.Timer(this.components);
			this.m_DataInput.SuspendLayout();
			base.SuspendLayout();
			this.m_DataInput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_DataInput.Controls.Add(this.m_SearchSide);
			this.m_DataInput.Controls.Add(this.m_AutoSetBasePlate);
			this.m_DataInput.Controls.Add(this.m_RefCoordSystem);
			this.m_DataInput.Controls.Add(this.m_lbRefCoordSystem);
			this.m_DataInput.Location = new System.Drawing.Point(0, 32);
			this.m_DataInput.Name = "m_DataInput";
			this.m_DataInput.Size = new System.Drawing.Size(289, 252);
			this.m_DataInput.TabIndex = 0;
			this.m_DataInput.TabStop = false;
			this.m_DataInput.Text = "Data Input";
			this.m_SearchSide.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_SearchSide.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_SearchSide.FormattingEnabled = true;
			this.m_SearchSide.Location = new System.Drawing.Point(6, 98);
			this.m_SearchSide.Name = "m_SearchSide";
			this.m_SearchSide.Size = new System.Drawing.Size(277, 28);
			this.m_SearchSide.TabIndex = 4;
			this.m_SearchSide.SelectedIndexChanged += new EventHandler(this.m_SearchSide_SelectedIndexChanged);
			this.m_AutoSetBasePlate.AutoSize = true;
			this.m_AutoSetBasePlate.Location = new System.Drawing.Point(11, 72);
			this.m_AutoSetBasePlate.Name = "m_AutoSetBasePlate";
			this.m_AutoSetBasePlate.Size = new System.Drawing.Size(167, 24);
			this.m_AutoSetBasePlate.TabIndex = 2;
			this.m_AutoSetBasePlate.Text = "Search Base Plate";
			this.m_AutoSetBasePlate.UseVisualStyleBackColor = true;
			this.m_AutoSetBasePlate.CheckedChanged += new EventHandler(this.m_AutoSetBasePlate_CheckedChanged);
			this.m_RefCoordSystem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
			this.m_RefCoordSystem.GraphicalFrameWidth = 5;
			System.Windows.Forms.Control refCoordSystemControl = this.m_RefCoordSystem;
			refCoordSystemControl.Location = new System.Drawing.Point(8, 40);
			this.m_RefCoordSystem.Name = "m_RefCoordSystem";
			this.m_RefCoordSystem.RefCoordSys = null;
			this.m_RefCoordSystem.ShowGraphicalFrame = true;
			refCoordSystemControl.Size = new System.Drawing.Size(273, 28);
			this.m_RefCoordSystem.TabIndex = 1;
			this.m_RefCoordSystem.Text = "referenceComboBox1";
			this.m_lbRefCoordSystem.AutoSize = true;
			this.m_lbRefCoordSystem.Location = new System.Drawing.Point(8, 16);
			this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
			this.m_lbRefCoordSystem.Size = new System.Drawing.Size(84, 20);
			this.m_lbRefCoordSystem.TabIndex = 0;
			this.m_lbRefCoordSystem.Text = "Reference";
			this.m_Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_Cancel.Location = new System.Drawing.Point(220, 286);
			this.m_Cancel.MaximumSize = new System.Drawing.Size(70, 30);
			this.m_Cancel.MinimumSize = new System.Drawing.Size(70, 25);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(70, 30);
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			this.m_OK.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_OK.Location = new System.Drawing.Point(153, 286);
			this.m_OK.MaximumSize = new System.Drawing.Size(60, 30);
			this.m_OK.MinimumSize = new System.Drawing.Size(60, 25);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(60, 30);
			this.m_OK.TabIndex = 2;
			this.m_OK.Text = "OK";
			this.m_CircularSegment.AutoSize = true;
			this.m_CircularSegment.Location = new System.Drawing.Point(8, 8);
			this.m_CircularSegment.Name = "m_CircularSegment";
			this.m_CircularSegment.Size = new System.Drawing.Size(157, 24);
			this.m_CircularSegment.TabIndex = 3;
			this.m_CircularSegment.Text = "Circular Segment";
			this.m_CircularSegment.CheckedChanged += new EventHandler(this.m_CircularSegment_CheckedChanged);
			this.m_Nailed.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.m_Nailed.ImageIndex = 0;
			this.m_Nailed.ImageList = this.m_FormImages;
			this.m_Nailed.Location = new System.Drawing.Point(268, 8);
			this.m_Nailed.Name = "m_Nailed";
			this.m_Nailed.Size = new System.Drawing.Size(21, 21);
			this.m_Nailed.TabIndex = 4;
			this.m_FormImages.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("m_FormImages.ImageStream");
			this.m_FormImages.TransparentColor = Color.Transparent;
			this.m_FormImages.Images.SetKeyName(0, "");
			this.m_FormImages.Images.SetKeyName(1, "");
			this.m_AutoOk.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.m_AutoOk.AutoSize = true;
			this.m_AutoOk.Location = new System.Drawing.Point(6, 290);
			this.m_AutoOk.Name = "m_AutoOk";
			this.m_AutoOk.Size = new System.Drawing.Size(95, 24);
			this.m_AutoOk.TabIndex = 5;
			this.m_AutoOk.Text = "Auto OK";
			this.m_AutoOk.UseVisualStyleBackColor = true;
			this.tiAutoOk.Interval = 500;
			this.tiAutoOk.Tick += new EventHandler(this.tiAutoOk_Tick);
			this.AutoScroll = true;
			this.Controls.Add(this.m_AutoOk);
			this.Controls.Add(this.m_Nailed);
			this.Controls.Add(this.m_CircularSegment);
			this.Controls.Add(this.m_OK);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_DataInput);
			base.Name = "ucCreateProcInst";
			base.Size = new System.Drawing.Size(295, 321);
			this.m_DataInput.ResumeLayout(false);
			this.m_DataInput.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Stacks the controls from the top with an 8-pixel margin and 4-pixel gaps, creates the
		/// four PosInput controls inside the group box, and wires their events.
		/// </summary>
		private void BuildControls()
		{
			base.SuspendLayout();
			int margin = 8;
			// For example, a client width of 295 gives width 279 and rightEdge 287, so the nail
			// button's right edge lines up with the group box's.
			int width = base.ClientSize.Width - 2 * margin;
			int rightEdge = margin + width;
			UIHelper.DefineButton(this, this.m_Nailed, eInterfaceButtonType.Nail);
			this.m_Nailed.Location = new System.Drawing.Point(rightEdge - this.m_Nailed.Width, 0);
			this.m_DataInput.Location = this.LocationNextControl(this.m_Nailed, margin, 4);
			// The circular checkbox sits in the gap just above the group box, 4 pixels over its
			// top edge.
			this.m_CircularSegment.Location = new System.Drawing.Point(margin, this.m_DataInput.Top - this.m_CircularSegment.Height - 4);
			this.m_CircularSegment.Text = Resources.Label_CircularSegment;
			this.m_DataInput.Width = width;
			// Recomputed from the group box's client width, so controls inside the box keep the
			// same 8-pixel margin on both sides.
			width = this.m_DataInput.ClientSize.Width - 2 * margin;
			this.m_lbRefCoordSystem.Location = new System.Drawing.Point(margin, 16);
			this.m_RefCoordSystem.Location = this.LocationNextControl(this.m_lbRefCoordSystem, margin, 0);
			this.m_RefCoordSystem.Width = width;
			this.m_AutoSetBasePlate.Location = this.LocationNextControl(this.m_RefCoordSystem, margin, 4);
			this.m_AutoSetBasePlate.Text = Resources.Label_SearchBasePlate;
			// Raises CheckedChanged, but _blockEventFlag is still set, so the search-side combo is
			// not touched here. UpdateDataToUI sets its enabled state later.
			this.m_AutoSetBasePlate.Checked = true;
			this.m_SearchSide.Location = this.LocationNextControl(this.m_AutoSetBasePlate, margin, 4);
			this.m_SearchSide.Width = width;
			this.m_SearchSide.Items.Add(Resources.Search_on_the_Right_Side);
			this.m_SearchSide.Items.Add(Resources.Search_on_the_Left_Side);
			// Default only. UpdateDataToUI replaces it from the prior target's AngleXYS.x.
			this.m_SearchSide.SelectedIndex = 0;
			int top = this.m_SearchSide.Top + this.m_SearchSide.Height + 4;
			// Each input is placed below the previous one. top ends up below input 2, where the
			// base-plate input goes.
			for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
			{
				this.m_PosInputs[i] = new PosInput(i);
				this.m_PosInputs[i].Location = new System.Drawing.Point(margin, top);
				this.m_PosInputs[i].Width = width;
				top = top + this.m_PosInputs[i].Height + 4;
				this.m_PosInputs[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				this.m_DataInput.Controls.Add(this.m_PosInputs[i]);
			}
			// The base-plate input is created after the loop, so it starts below all three point
			// inputs. pvSetControlHeight moves it up when input 2 is hidden.
			this.m_Ref_Z_Vector = new PosInput(0, 2);
			this.m_DataInput.Controls.Add(this.m_Ref_Z_Vector);
			this.m_Ref_Z_Vector.Location = new System.Drawing.Point(margin, top);
			this.m_Ref_Z_Vector.Width = width;
			this.m_Ref_Z_Vector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_Ref_Z_Vector.AutoViewCenter = false;
			top = top + this.m_Ref_Z_Vector.Height + 4;
			this.m_Ref_Z_Vector.SelectPosInput += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_SelectPosInput);
			this.m_Ref_Z_Vector.ValueChanged += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_ValueChanged);
			this.m_DataInput.Text = UIHelper.TextDataInput;
			UIHelper.DefineButton(this, this.m_Cancel, eInterfaceButtonType.Cancel);
			UIHelper.DefineButton(this, this.m_OK, eInterfaceButtonType.OK);
			// Has to run after m_Ref_Z_Vector exists, because it positions that control and sizes
			// the group box from it.
			this.pvSetControlHeight();
			// Only inputs 1 and 2 are wired; input 0 stays fixed at the prior target.
			this.m_PosInputs[1].SelectPosInput += new PosInput.PosInputEventHandler(this.PosInput_SelectPosInput);
			this.m_PosInputs[2].SelectPosInput += new PosInput.PosInputEventHandler(this.PosInput_SelectPosInput);
			this.m_PosInputs[1].ValueChanged += new PosInput.PosInputEventHandler(this.PosInput_ValueChanged);
			this.m_PosInputs[2].ValueChanged += new PosInput.PosInputEventHandler(this.PosInput_ValueChanged);
			this.m_lbRefCoordSystem.Text = Resources.Label_Text_REFERENCE;
			this.m_RefCoordSystem.SelectionChanged += new EventHandler(this.m_RefCoordSystem_SelectionChanged);
			this.m_RefCoordSystem.ShowGraphicalFrame = false;
			this.m_AutoOk.Text = Resources.Label_Text_AUTO_OK;
			this.m_ToolTip.SetToolTip(this.m_AutoOk, Resources.Tooltip_AUTO_OK);
			this.m_ToolTip.SetToolTip(this.m_Nailed, Resources.Tooltip_NAILED_UP);
			this.m_ToolTip.SetToolTip(this.m_CircularSegment, Resources.Tooltip_CREATE_CIRC_SEGMENT);
			this.m_ToolTip.SetToolTip(this.m_AutoSetBasePlate, Resources.Tooltip_SearchForTheBasePlateAutomatically);
			this.m_ToolTip.SetToolTip(this.m_SearchSide, Resources.Tooltip_SideSeamToSearchForBasePlate);
			this.tiAutoOk.Interval = 500;
			this.tiAutoOk.Stop();
			this.AutoScroll = true;
			// A minimum scroll size 2 pixels larger than the built size makes scroll bars appear
			// as soon as the panel is shrunk below its layout.
			System.Drawing.Size size = new System.Drawing.Size(this.Size.Width + 2, this.Size.Height + 2);
			this.AutoScrollMinSize = size;
			base.ResumeLayout();
		}

		/// <summary>
		/// Re-evaluates the OK button on every change to input 1 or 2. pvAllDataEntered can write
		/// warnings to the output log while it checks.
		/// </summary>
		private void PosInput_ValueChanged(object r, EventArgs e)
		{
			this.m_OK.Enabled = this.pvAllDataEntered();
		}

		/// <summary>
		/// Hides input 2 in linear mode and moves the base-plate input up under input 1, or under
		/// input 2 in circular mode. It then fits the group box to it and places Cancel, OK and
		/// Auto OK below.
		/// </summary>
		private void pvSetControlHeight()
		{
			if (!this.m_CircularSegment.Checked)
			{
				this.m_PosInputs[2].Visible = false;
				this.m_Ref_Z_Vector.Top = this.m_PosInputs[1].Bottom + 4;
			}
			else
			{
				this.m_PosInputs[2].Visible = true;
				this.m_Ref_Z_Vector.Top = this.m_PosInputs[2].Bottom + 4;
			}
			this.m_DataInput.Height = this.m_Ref_Z_Vector.Top + this.m_Ref_Z_Vector.Height + 4;
			// The Left argument is the right-aligned x of Cancel, so Cancel ends flush with the
			// group box's right edge, 4 pixels below it.
			this.m_Cancel.Location = this.LocationNextControl(this.m_DataInput, this.m_DataInput.Left + this.m_DataInput.Width - this.m_Cancel.Width, 4);
			this.m_OK.Location = new System.Drawing.Point(this.m_Cancel.Left - this.m_OK.Width - 4, this.m_Cancel.Top);
			// Centres the Auto OK checkbox vertically on the OK button, for example (30 − 24) / 2
			// = 3 pixels down.
			this.m_AutoOk.Location = new System.Drawing.Point(this.m_DataInput.Left, this.m_OK.Top + (this.m_OK.Height - this.m_AutoOk.Height) / 2);
		}

		/// <summary>
		/// Returns a point at x = Left just below cntrl. For example, Top 32, Height 250 and
		/// Spacing 4 give y = 286.
		/// </summary>
		private System.Drawing.Point LocationNextControl(System.Windows.Forms.Control cntrl, int Left, int Spacing)
		{
			return new System.Drawing.Point(Left, cntrl.Top + cntrl.Height + Spacing);
		}

		/// <summary>
		/// Reloads the panel for the active path item. It stops a pending Auto OK, resets the
		/// inputs, rebuilds the reference list, reads the prior target, picks the search side, and
		/// records whether a circular move follows.
		/// </summary>
		public override void UpdateDataToUI()
		{
			base.UpdateDataToUI();
			ItemListView activeView = UIManager.PathView.ActiveView;
			PathItem activePathItem = activeView.ActivePathItem;
			LgTask.GetRsTask(activePathItem.PathProcedure);
			// Subscribes to the graphic window's Closing event on every reload, so the cached
			// control is nulled when that window closes.
			this.m_GraphicControl = this.pvGetGraphicControl();
			this.tiAutoOk.Stop();
			// Blocks the handlers while SelectedIndex of the reference and search-side combos is
			// set below.
			this._blockEventFlag = true;
			this.DeactivateControl();
			Station activeProject = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
			this._ControllerIndex = activeView.ControllerIndex;
			this._TaskIndex = activeView.TaskIndex;
			// When the active item is not a target, the nearest prior motion item is used instead,
			// so TargetBefore always wraps a real target.
			if (activePathItem.ItemType != LgItemType.Target)
			{
				activePathItem = activeView.GetPriorMotionPathItemByIndex(activePathItem.Index, true, true, true);
			}
			// Stored for ActiveProcess, which looks up the template again on each access.
			this._ProcessTemplateName = activeView.GetProcessTemplateName(activePathItem.Index, false);
			RsTarget target = activePathItem.LgTarget.Target;
			// The list is rebuilt each time in the order World, work object, UCS, Local. That
			// order defines the indices kept in _SelectedRefCoordIndex.
			this.refCoordSys = new RefCoordSys();
			this.worldRefCoordSys = new WorldRefCoordSys("World");
			this.ucsRefCoordSys = new UcsRefCoordSys("UCS");
			this.parentRefCoordSys = new ParentRefCoordSys(target.WorkObject.Name);
			// The parent entry uses the target's work-object frame, and the local entry below uses
			// the target's own reference frame.
			this.parentRefCoordSys.Transform = target.WorkObject.ObjectFrame;
			this.localRefCoordSys = new LocalRefCoordSys("Local");
			this.localRefCoordSys.Transform = target.ReferenceFrame;
			this.refCoordSys.Items.Add(this.worldRefCoordSys);
			this.refCoordSys.Items.Add(this.parentRefCoordSys);
			this.refCoordSys.Items.Add(this.ucsRefCoordSys);
			this.refCoordSys.Items.Add(this.localRefCoordSys);
			this.m_RefCoordSystem.RefCoordSys = this.refCoordSys;
			this.m_RefCoordSystem.SelectedIndex = this._SelectedRefCoordIndex;
			this._IndicatorSize = AppSettings.Global.TemporaryObjectSizes.SphereRadius;
			this.TargetBefore = new LgTargetMath(target);
			Vector3 angleXYS = this.TargetBefore.AngleXYS;
			// A positive AngleXYS.x selects sign -1 and search-side index 0; zero or negative
			// selects sign 1 and index 1. For example, x = 0.3 gives sign -1.
			if (this.TargetBefore.AngleXYS.x > 0)
			{
				this._TargetRotSign = -1;
				this.m_SearchSide.SelectedIndex = 0;
			}
			else
			{
				this._TargetRotSign = 1;
				this.m_SearchSide.SelectedIndex = 1;
			}
			// The search-side combo is usable only while automatic base-plate search is on.
			if (this.m_AutoSetBasePlate.Checked)
			{
				this.m_SearchSide.Enabled = true;
			}
			else
			{
				this.m_SearchSide.Enabled = false;
			}
			// Makes input 1 the active pick target before events are unblocked.
			this.UpdateUsedPosInputs();
			this._AutoIncrementEnabled = true;
			this._Ref_Z_VectorDefined = false;
			this._blockEventFlag = false;
			this.IsMoveCBehindMe = false;
			// Reset to zero so values from an earlier reload never carry over. IsMoveCBehindMe
			// becomes true only when both neighbours below are found.
			this.CircTargetAfter = new ABB.Robotics.Math.Vector3(0, 0, 0);
			this.CircEndAfter = new ABB.Robotics.Math.Vector3(0, 0, 0);
			// Looks past the prior target. The arc check is needed only when a circle target and
			// its end follow it.
			PathItem nextMotionPathItemByIndex = activeView.GetNextMotionPathItemByIndex(activePathItem.Index, true);
			if (nextMotionPathItemByIndex != null && nextMotionPathItemByIndex.IsCircTarget)
			{
				LgTargetMath lgTargetMath = new LgTargetMath(nextMotionPathItemByIndex.LgTarget.Target);
				this.CircTargetAfter = lgTargetMath.RefMatrix.Translation;
				nextMotionPathItemByIndex = activeView.GetNextMotionPathItemByIndex(nextMotionPathItemByIndex.Index, true);
				if (nextMotionPathItemByIndex != null)
				{
					lgTargetMath = new LgTargetMath(nextMotionPathItemByIndex.LgTarget.Target);
					this.CircEndAfter = lgTargetMath.RefMatrix.Translation;
					this.IsMoveCBehindMe = true;
				}
			}
		}

		/// <summary>
		/// Returns the control of the first document window that hosts a GraphicControl, or null if
		/// no such window exists. It also hooks that window's Closing event.
		/// </summary>
		private GraphicControl pvGetGraphicControl()
		{
			foreach (ABB.Robotics.RobotStudio.Environment.Window window in UIEnvironment.Windows)
			{
				if (!(window.Control is GraphicControl) || !(window is DocumentWindow))
				{
					continue;
				}
				// A new subscription is added on each call, so repeated reloads add more handlers
				// that all clear the same field.
				window.Closing += new CancelEventHandler(this.w_Closing);
				return (GraphicControl)window.Control;
			}
			return null;
		}

		/// <summary>
		/// Clears the cached graphic control when that control is disposed.
		/// </summary>
		private void m_GraphicControl_Disposed(object sender, EventArgs e)
		{
			this.m_GraphicControl = null;
		}

		/// <summary>
		/// Drops the cached graphic control when its window closes, so it is not used after close.
		/// </summary>
		private void w_Closing(object sender, CancelEventArgs e)
		{
			this.m_GraphicControl = null;
		}

		/// <summary>
		/// Configures the inputs for the current mode. Picking is turned off while the inputs are
		/// re-initialised and turned back on at the end, with input 1 armed.
		/// </summary>
		private void UpdateUsedPosInputs()
		{
			this.DisableGraphicPick();
			this.m_PosInputs[0].InitControl(0, 2, this.refCoordSys);
			this.m_PosInputs[0].ActivateControl(this.posInputDataLin[0], this._IndicatorSize);
			// Input 0 is set from the prior target and never updated by picks.
			this.m_PosInputs[0].Matrix = this.TargetBefore.RefMatrix;
			this.m_PosInputs[0].AutoViewCenter = false;
			if (this.m_CircularSegment.Checked)
			{
				this.m_PosInputs[1].InitControl(1, 2, this.refCoordSys);
				this.m_PosInputs[1].ActivateControl(this.posInputDataCirc[1], this._IndicatorSize);
				this.m_PosInputs[1].AutoViewCenter = false;
				this.m_PosInputs[2].InitControl(2, 2, this.refCoordSys);
				this.m_PosInputs[2].ActivateControl(this.posInputDataCirc[2], this._IndicatorSize);
				this.m_PosInputs[2].AutoViewCenter = false;
			}
			else
			{
				this.m_PosInputs[1].InitControl(1, 2, this.refCoordSys);
				this.m_PosInputs[1].ActivateControl(this.posInputDataLin[1], this._IndicatorSize);
				this.m_PosInputs[1].AutoViewCenter = false;
				// In linear mode, input 2 is reset and re-initialised without a reference system.
				// It is hidden and inactive, so pvAllDataEntered skips it.
				this.m_PosInputs[2].ResetControl();
				this.m_PosInputs[2].InitControl(1, 2);
			}
			this.m_Ref_Z_Vector.InitControl(2, 3, this.refCoordSys);
			// The base-plate input starts at the prior target's frame until a pick or search
			// replaces its matrix.
			this.m_Ref_Z_Vector.ActivateControl(this._Ref_Z_VectInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, this.TargetBefore.RefMatrix, 2, true);
			this.m_ActivePosInput = this.m_PosInputs[1];
			this.m_ActivePosInput.ShowArrow = true;
			this.EnableGraphicPick();
			// Recomputed because switching modes can add or remove an input that still needs a
			// pick.
			this.m_OK.Enabled = this.pvAllDataEntered();
		}

		/// <summary>
		/// Resolved on every access from the browser tool window by controller index, task index
		/// and template name, all captured in UpdateDataToUI.
		/// </summary>
		public InstTemplates.Process ActiveProcess
		{
			get
			{
				return ((PpBrowser)((ABB.Robotics.RobotStudio.Environment.Window)MainClass.m_BrowserToolWindow).Control).PpApplicationTemplateByName(this._ControllerIndex, this._TaskIndex, this._ProcessTemplateName);
			}
		}

		/// <summary>
		/// Clears the selected part, resets all four inputs and drops the active input. Dispose and
		/// UpdateDataToUI both call it before rebuilding or tearing down.
		/// </summary>
		public override void DeactivateControl()
		{
			base.DeactivateControl();
			this._SelectedPart = null;
			for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
			{
				this.m_PosInputs[i].ResetControl();
			}
			this.m_Ref_Z_Vector.ResetControl();
			this.m_ActivePosInput = null;
		}

		public int TargetSign
		{
			get
			{
				return this._TargetRotSign;
			}
		}

		/// <summary>
		/// Image index 1 means nailed; m_Nailed_Click toggles between 0 and 1.
		/// </summary>
		public override bool NailedToForm
		{
			get
			{
				if (this.m_Nailed.ImageIndex != 1)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Builds the frames from the inputs, makes the view's task and path procedure active on
		/// the station, then creates one weld instruction per frame, chained from the instruction
		/// at the active item.
		/// </summary>
		public override void ApplyChanges()
		{
			base.ApplyChanges();
			this.pvSaveGeometryPositions();
			PathItem pathItem = UIManager.PathView.ActivePathItem;
			int index = pathItem.Index;
			RobotConfiguration configSetting = UIManager.PathView.ActiveView.GetConfigSetting(index);
			Station activeProject = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
			RsTask activeTask = UIManager.PathView.ActiveTask;
			activeProject.ActiveTask = activeTask;
			activeProject.ActiveTask.ActivePathProcedure = pathItem.PathProcedure;
			// Instruction type 64 is the default. When the active item has type 128, that item is
			// switched to 64, new instructions are created with 128, the process's Via is applied
			// at its instruction index, and a following type-16 target is kept for updating
			// afterwards.
			int instructionType = 64;
			LgTarget lgTarget = null;
			if (pathItem.InstructionType == 128)
			{
				pathItem.LgTarget.InstructionType = 64;
				instructionType = 128;
				LgPath lgPath = new LgPath(pathItem.PathProcedure);
				lgPath.ApplyNewProcess(this.ActiveProcess.Via, pathItem.InstructionIndex);
				PathItem nextMotionItem = UIManager.PathView.ActiveView.GetNextMotionItem(pathItem.Index);
				if (nextMotionItem != null && nextMotionItem.InstructionType == 16)
				{
					lgTarget = nextMotionItem.LgTarget;
				}
			}
			// Starting point of the chain. Each created instruction becomes the previous one for
			// the next frame, so a circular segment's two frames are created in order.
			RsInstruction previousInstruction = activeProject.ActiveTask.ActivePathProcedure.Instructions[pathItem.InstructionIndex];
			// Offset and angles are taken from the prior target, so new instructions inherit its
			// orientation settings.
			Vector3 offset = this.TargetBefore.Offset;
			Vector3 angleXYS = this.TargetBefore.AngleXYS;
			RsInstruction rsInstruction = null;
			for (int i = 0; i < this.GeometryPositions.Count; i++)
			{
				// index is passed by reference, so the refresh below uses whatever value the
				// helper leaves in it after the last instruction.
				rsInstruction = LgPathHelper.CreateWeldInstruction(instructionType, this.ActiveProcess, previousInstruction, this.GeometryPositions[i].Frame, offset, angleXYS, this.GeometryPositions[i].MotionType, this.GeometryPositions[i].IsCircTarget, false, ref index, string.Empty, new Vector3(0, 0, 0), configSetting);
				previousInstruction = rsInstruction;
			}
			// The remembered target gets its approach/departure point from the ToPoint of the last
			// instruction created.
			if (lgTarget != null)
			{
				LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)rsInstruction);
				RsTarget toPoint = lgMoveInstruction.ToPoint;
				lgTarget.SetAppDepPoint(toPoint, false);
			}
			UIManager.PathView.ActiveView.RefreshItemList(index, false);
			UIManager.PathView.ActiveView.UpdatePathCoordinateSystem(index);
		}

		/// <summary>
		/// Converts the inputs into Frames. The circular case adds a circle-point frame (previous,
		/// circle point, end) and then an end frame from the circle point. The linear case adds one
		/// frame from the previous point to the end point. All of them use the base-plate input's
		/// face normal.
		/// </summary>
		private void pvSaveGeometryPositions()
		{
			this.GeometryPositions.Clear();
			if (this.m_CircularSegment.Checked)
			{
				this.GeometryPositions.Add(new Frames(this.m_PosInputs[1].Position, this.m_PosInputs[0].Position, this.m_PosInputs[2].Position, this.m_Ref_Z_Vector.FaceNormal, 64, 2, true));
				this.GeometryPositions.Add(new Frames(this.m_PosInputs[2].Position, this.m_PosInputs[1].Position, this.m_Ref_Z_Vector.FaceNormal, 1, 64, 2, false));
				return;
			}
			this.GeometryPositions.Add(new Frames(this.m_PosInputs[1].Position, this.m_PosInputs[0].Position, this.m_Ref_Z_Vector.FaceNormal, 1, 64, 1, false));
		}

		/// <summary>
		/// Passes the show or hide request to every input, including the base-plate input, before
		/// the base class handles the panel itself.
		/// </summary>
		public override void TemporaryShowOrHideControl(bool showOrHide)
		{
			for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
			{
				this.m_PosInputs[i].TemporaryShowControl(showOrHide);
			}
			this.m_Ref_Z_Vector.TemporaryShowControl(showOrHide);
			base.TemporaryShowOrHideControl(showOrHide);
		}

		/// <summary>
		/// Keeps the chosen index for the next reload and refreshes the numeric boxes of inputs
		/// that hold a valid pick, so the shown coordinates follow the new reference.
		/// </summary>
		private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
		{
			if (this._blockEventFlag)
			{
				return;
			}
			this._SelectedRefCoordIndex = this.m_RefCoordSystem.SelectedIndex;
			for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
			{
				if (this.m_PosInputs[i].PickPositionValid)
				{
					this.m_PosInputs[i].UpdateNumTextBoxArray();
				}
			}
		}

		/// <summary>
		/// Arrows are cleared only while pick mode is active; the base class then turns picking
		/// off.
		/// </summary>
		public override void DisableGraphicPick()
		{
			if (this._GraphicPickModeActive)
			{
				for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
				{
					if (this.m_PosInputs[i].ShowArrow)
					{
						this.m_PosInputs[i].ShowArrow = false;
					}
				}
				if (this.m_Ref_Z_Vector.ShowArrow)
				{
					this.m_Ref_Z_Vector.ShowArrow = false;
				}
			}
			base.DisableGraphicPick();
		}

		/// <summary>
		/// Handles one pick. If the base-plate input is armed, only a picked face is accepted and
		/// sets the normal. Otherwise the picked position goes to the active point input, the
		/// selected part is updated, and completed data triggers the base-plate step, advances the
		/// input and can apply automatically.
		/// </summary>
		protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
		{
			try
			{
				// The handler unsubscribes at entry and subscribes again at the end, so no pick is
				// handled again while this one runs. The finally block subscribes it again, also
				// after an early return or exception.
				GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
				if (this.m_Ref_Z_Vector != null)
				{
					if (this.m_Ref_Z_Vector.ShowArrow && e.PickedObject != null)
					{
						if (this.m_Ref_Z_Vector.SelectFace && e.PickedObject == null)
						{
							return;
						}
						if (this.m_Ref_Z_Vector.SelectFace && !(e.PickedObject is ABB.Robotics.RobotStudio.Stations.Face))
						{
							return;
						}
						// The face's owning part is looked up; the normal matrix is taken from the
						// face at the picked point. _Ref_Z_VectorDefined is set even when no part
						// or normal was found.
						if (e.PickedObject is ABB.Robotics.RobotStudio.Stations.Face)
						{
							this._Ref_Z_VectInputData = this.m_Ref_Z_Vector.GetActivePosInputData();
							ABB.Robotics.RobotStudio.Stations.Face pickedObject = (ABB.Robotics.RobotStudio.Stations.Face)e.PickedObject;
							this._SelectedPart = this.pvGetPart(pickedObject);
							if (this._SelectedPart != null)
							{
								ABB.Robotics.Math.Matrix4 normalMatrix = new ABB.Robotics.Math.Matrix4();
								if (this.pvGetNormalToSurfaceFromFaceAsMatrix(this._SelectedPart, pickedObject, e.PickedPosition, out normalMatrix))
								{
									this.m_Ref_Z_Vector.Matrix = normalMatrix;
								}
							}
							this._Ref_Z_VectorDefined = true;
							this.m_Ref_Z_Vector.ShowArrow = true;
						}
					}
					else if (this.m_ActivePosInput != null && e.PickedObject != null)
					{
						// The position is stored first, so the saved input data and
						// pvAllDataEntered below already see the new point.
						this.m_ActivePosInput.Position = e.PickedPosition;
						if (this.m_CircularSegment.Checked)
						{
							this.posInputDataCirc[this.m_ActivePosInput.Index] = this.m_ActivePosInput.GetActivePosInputData();
						}
						else
						{
							this.posInputDataLin[this.m_ActivePosInput.Index] = this.m_ActivePosInput.GetActivePosInputData();
						}
						// The selected part is updated only for the last point of the segment:
						// input 1 in linear mode, input 2 in circular mode. The base-plate search
						// looks around that point.
						if (!this.m_CircularSegment.Checked || this.m_ActivePosInput.Index == 2)
						{
							if (e.PickedObject is ABB.Robotics.RobotStudio.Stations.Part)
							{
								this._SelectedPart = (ABB.Robotics.RobotStudio.Stations.Part)e.PickedObject;
							}
							else if (e.PickedObject is ABB.Robotics.RobotStudio.Stations.Face)
							{
								this._SelectedPart = this.pvGetPart((ABB.Robotics.RobotStudio.Stations.Face)e.PickedObject);
							}
							else if (!(e.PickedObject is ABB.Robotics.RobotStudio.Stations.Wire))
							{
								this._SelectedPart = null;
							}
							else
							{
								ABB.Robotics.RobotStudio.Stations.Vertex vertex = null;
								// For a wire, the part is found by searching for the part nearest
								// the picked position.
								this.FindClosestVertexPosition((ABB.Robotics.RobotStudio.Stations.Wire)e.PickedObject, this.m_ActivePosInput.Position, out vertex);
								this.pvUpdateSelectedPart(this.m_ActivePosInput.Position);
							}
						}
						// All inputs are valid. The next step depends on whether the base plate is
						// searched automatically.
						if (this.pvAllDataEntered())
						{
							GraphicControl.UpdateAll();
							if (!this.m_AutoSetBasePlate.Checked)
							{
								// In manual mode without a picked face, the last point places the
								// base plate without a surface search. When that fails the handler
								// returns early, and the finally block still subscribes again.
								if (!this._Ref_Z_VectorDefined && (!this.m_CircularSegment.Checked || this.m_ActivePosInput.Index == 2) && !this.pvShowBasePlateVector(false))
								{
									return;
								}
								if (this._AutoIncrementEnabled)
								{
									this.SelectNexPosInputControl();
								}
								else
								{
									this.m_ActivePosInput.ShowArrow = true;
								}
								// The apply runs at once. The started timer then sends OK 500 ms
								// later, through tiAutoOk_Tick.
								if (this.m_AutoOk.Checked)
								{
									this.tiAutoOk.Start();
									this.ApplyChanges();
								}
							}
							else
							{
								// In automatic mode, the last point triggers a surface search next
								// to the segment, and the pick is dropped if no part is known.
								if (!this.m_CircularSegment.Checked || this.m_ActivePosInput.Index == 2)
								{
									if (!this.pvShowBasePlateVector(true))
									{
										return;
									}
								}
								if (this._AutoIncrementEnabled)
								{
									this.SelectNexPosInputControl();
								}
								else
								{
									this.m_ActivePosInput.ShowArrow = true;
								}
								if (this.m_AutoOk.Checked)
								{
									this.tiAutoOk.Start();
									this.ApplyChanges();
								}
							}
							this.m_OK.Enabled = true;
						}
						else
						{
							this.m_OK.Enabled = false;
							// Data is still incomplete, so the next input is armed for the
							// following pick.
							this.SelectNexPosInputControl();
						}
					}
				}
			}
			catch (System.Exception exception)
			{
				Helper.OutputLogDebug(exception);
			}
			finally
			{
				// Subscribes again only while the base-plate input exists. After Dispose has
				// nulled it, picks are no longer handled.
				if (this.m_Ref_Z_Vector != null)
				{
					GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
					this._GraphicPickModeActive = true;
				}
			}
		}

		/// <summary>
		/// Converts the world position into the wire body's local frame, asks the wire for its
		/// closest vertex, and maps that vertex back to world coordinates. A null wire or no vertex
		/// returns the input position.
		/// </summary>
		private ABB.Robotics.Math.Vector3 FindClosestVertexPosition(ABB.Robotics.RobotStudio.Stations.Wire wire, ABB.Robotics.Math.Vector3 positionOnWire, out ABB.Robotics.RobotStudio.Stations.Vertex foundVertex)
		{
			foundVertex = null;
			if (wire == null)
			{
				return positionOnWire;
			}
			ABB.Robotics.RobotStudio.Stations.Body body = wire.Body;
			ABB.Robotics.Math.Matrix4 inverseGlobalMatrix = body.Transform.GlobalMatrix.Inverse();
			ABB.Robotics.Math.Vector3 localPosition = inverseGlobalMatrix.MultiplyPoint(positionOnWire);
			foundVertex = wire.FindClosestVertex(localPosition);
			ABB.Robotics.Math.Vector3 vertexPosition = positionOnWire;
			if (foundVertex != null)
			{
				vertexPosition = body.Transform.GlobalMatrix.MultiplyPoint(foundVertex.Position);
			}
			return vertexPosition;
		}

		/// <summary>
		/// Keeps the current part when its surface is under 0.01 from the point. Otherwise it scans
		/// every part in the station and keeps the one with the smallest distance in [0, 0.01). For
		/// example, distances 0.004, 0.002 and -1 select the second part; if none is under 0.01,
		/// the part stays null.
		/// </summary>
		private void pvUpdateSelectedPart(ABB.Robotics.Math.Vector3 TestPoint)
		{
			if (this._SelectedPart != null && this.pvDistanceToTestPoint(this._SelectedPart, TestPoint) < 0.01)
			{
				return;
			}
			Station activeProject = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
			this._SelectedPart = null;
			double minDistance = 0.01;
			foreach (ABB.Robotics.RobotStudio.Stations.Part part in activeProject.FindGraphicComponentsByType(typeof(ABB.Robotics.RobotStudio.Stations.Part)))
			{
				double distance = this.pvDistanceToTestPoint(part, TestPoint);
				if (distance < 0 || distance >= minDistance)
				{
					continue;
				}
				minDistance = distance;
				this._SelectedPart = part;
			}
		}

		/// <summary>
		/// Distance from TestPoint to the nearest surface point of the part. It returns -1 for
		/// hidden parts, parts without geometry, or when the query throws, and pvUpdateSelectedPart
		/// skips those.
		/// </summary>
		private double pvDistanceToTestPoint(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 TestPoint)
		{
			double length = -1;
			try
			{
				if (Part.Visible && Part.HasGeometry)
				{
					ABB.Robotics.Math.Vector3 hitPoint = new ABB.Robotics.Math.Vector3();
					ABB.Robotics.Math.Vector3 hitPointNormal = new ABB.Robotics.Math.Vector3();
					ABB.Robotics.RobotStudio.Stations.Face face = null;
					if (this.pvGetNormalToSurface(Part, TestPoint, out hitPoint, out hitPointNormal, out face))
					{
						length = hitPoint.Subtract(TestPoint).Length();
					}
				}
			}
			catch
			{
				length = -1;
			}
			return length;
		}

		/// <summary>
		/// Transforms the world point into the part's local frame and reports true as soon as any
		/// of its bodies contains it.
		/// </summary>
		private bool pvIsPointInsidePart(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 GlobalTestPoint)
		{
			ABB.Robotics.Math.Matrix4 inverseGlobalMatrix = Part.Transform.GlobalMatrix.Inverse();
			ABB.Robotics.Math.Vector3 localTestPoint = inverseGlobalMatrix.MultiplyPoint(GlobalTestPoint);
			for (int i = 0; i < Part.Bodies.Count; i++)
			{
				if (Part.Bodies[i].IsPointInside(localTestPoint))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Places the base-plate input next to the last segment. With FindNormalToSurface it
		/// searches the selected part along input 0's face normal from up to four start points;
		/// otherwise, or when that search finds nothing, it only sets a position. It returns true
		/// when a normal was found or when a part was available for the fallback position.
		/// </summary>
		private bool pvShowBasePlateVector(bool FindNormalToSurface)
		{
			bool flag = false;
			Cursor cursor = this.m_GraphicControl.Cursor;
			this.m_GraphicControl.Cursor = Cursors.WaitCursor;
			try
			{
				ProcessPac.ObjectLogic.Frames frame = null;
				if (!this.m_CircularSegment.Checked)
				{
					// Linear mode uses the frame from the previous point to the end point;
					// circular mode uses the frame from the circle point to the end point. The
					// offsets below are expressed in that frame's FrameBefore.
					frame = new ProcessPac.ObjectLogic.Frames(this.m_PosInputs[1].Position, this.m_PosInputs[0].Position, this.m_PosInputs[0].FaceNormal, 1, 64, 1, false);
				}
				else
				{
					new ProcessPac.ObjectLogic.Frames(this.m_PosInputs[1].Position, this.m_PosInputs[0].Position, this.m_PosInputs[2].Position, this.m_PosInputs[0].FaceNormal, 64, 2, true);
					frame = new ProcessPac.ObjectLogic.Frames(this.m_PosInputs[2].Position, this.m_PosInputs[1].Position, this.m_PosInputs[0].FaceNormal, 1, 64, 2, false);
				}
				double searchAngle = 0;
				double searchOffset = 0.0005;
				bool normalFound = false;
				if (this._SelectedPart != null & FindNormalToSurface)
				{
					for (int i = 0; i < 4; i++)
					{
						// The start point lies in the XY plane of FrameBefore, at distance
						// searchOffset in direction (sin a, cos a) scaled by _TargetRotSign. On
						// the first try (angle 0, sign -1) it is at local (0, -0.0005, 0).
						ABB.Robotics.Math.Vector3 startPoint = frame.FrameBefore.MultiplyPoint(new ABB.Robotics.Math.Vector3(System.Math.Sin(searchAngle) * this._TargetRotSign * searchOffset, System.Math.Cos(searchAngle) * this._TargetRotSign * searchOffset, 0));
						ABB.Robotics.Math.Vector3 hitPoint = new ABB.Robotics.Math.Vector3();
						ABB.Robotics.Math.Vector3 hitPointNormal = new ABB.Robotics.Math.Vector3(0, 0, 1);
						bool isInsidePart;
						// The search runs along input 0's face normal and is limited to 0.005 of
						// travel from the start point.
						if (this.FindNormalToSurfaceAlongVector(ref this._SelectedPart, startPoint, this.m_PosInputs[0].FaceNormal, 0.005, out hitPoint, out hitPointNormal, out isInsidePart))
						{
							normalFound = true;
							this.m_Ref_Z_Vector.Matrix = this.pvConvertNormalToSurfaceToMatrix(this._SelectedPart, hitPoint, hitPointNormal);
							break;
						}
						if (this._SelectedPart == null)
						{
							break;
						}
						// A start inside the part is pushed 0.001 further out, so offsets run
						// 0.0005, 0.0015, 0.0025. A start outside the part instead turns the
						// direction by π/8, that is 22.5 degrees.
						if (isInsidePart)
						{
							searchOffset = searchOffset + 0.001;
						}
						else
						{
							searchAngle = searchAngle + 0.39269908169872414;
						}
					}
				}
				// Fallback when no normal was found: with a part, only the position is set, at
				// twice the last search offset along FrameBefore's Y axis. For example, offset
				// 0.0005 and sign -1 give local (0, -0.001, 0). Without a part the method returns
				// false.
				if (!normalFound || this._SelectedPart == null)
				{
					if (this._SelectedPart != null)
					{
						ABB.Robotics.Math.Vector3 basePlatePoint = frame.FrameBefore.MultiplyPoint(new ABB.Robotics.Math.Vector3(0, this._TargetRotSign * (2 * searchOffset), 0));
						this.m_Ref_Z_Vector.Position = basePlatePoint;
						flag = true;
					}
				}
				else
				{
					flag = true;
				}
			}
			catch (System.Exception exception)
			{
				Helper.OutputLog("pvShowBasePlate Error: ", exception);
				flag = false;
			}
			// The cursor is restored after a caught exception too, since the catch does not
			// return.
			this.m_GraphicControl.Cursor = cursor;
			return flag;
		}

		/// <summary>
		/// Walks along SearchVector for up to 10 steps. At each step it queries the nearest surface
		/// from the test point and from a point 0.003 ahead. It succeeds when the ahead point is
		/// outside and the surface lies roughly in the search direction. IsInsidePart reports the
		/// last ahead-point state for the caller's retry logic.
		/// </summary>
		private bool FindNormalToSurfaceAlongVector(ref ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 StartTestPoint, ABB.Robotics.Math.Vector3 SearchVector, double MaxSearchDistance, out ABB.Robotics.Math.Vector3 HitPointResult, out ABB.Robotics.Math.Vector3 HitPointNormalResult, out bool IsInsidePart)
		{
			bool found = false;
			HitPointResult = new ABB.Robotics.Math.Vector3();
			HitPointNormalResult = new ABB.Robotics.Math.Vector3(0, 0, 1);
			IsInsidePart = true;
			try
			{
				ABB.Robotics.Math.Vector3 testPoint = StartTestPoint;
				for (int i = 0; i < 10; i++)
				{
					if (Part == null)
					{
						break;
					}
					ABB.Robotics.Math.Vector3 hitPoint;
					ABB.Robotics.Math.Vector3 hitPointNormal;
					bool testPointInside;
					ABB.Robotics.Math.Vector3 aheadHitPoint;
					ABB.Robotics.Math.Vector3 aheadHitPointNormal;
					bool aheadPointInside;
					ABB.Robotics.Math.Vector3 aheadTestPoint = testPoint.Add(SearchVector.Multiply(0.003));
					bool hitFound = this.pvSearchNormalToSurface(Part, testPoint, out hitPoint, out hitPointNormal, out testPointInside);
					bool aheadHitFound = this.pvSearchNormalToSurface(Part, aheadTestPoint, out aheadHitPoint, out aheadHitPointNormal, out aheadPointInside);
					// Stops as soon as either surface query fails.
					if (!(hitFound & aheadHitFound))
					{
						break;
					}
					IsInsidePart = aheadPointInside;
					ABB.Robotics.Math.Vector3 toHitPoint = testPoint.Subtract(hitPoint);
					ABB.Robotics.Math.Vector3 travelled = testPoint.Subtract(StartTestPoint);
					// Stops once the test point has drifted more than MaxSearchDistance from where
					// it started.
					if (travelled.Length() > MaxSearchDistance)
					{
						break;
					}
					double angle = 0;
					if (toHitPoint.Length() > 0.00001)
					{
						// toHitPoint runs from the hit point to the test point. Its angle to
						// SearchVector says whether the surface lies behind the test point along
						// the search. Under 0.00001 the angle is taken as 0.
						angle = SearchVector.Angle(toHitPoint);
					}
					// The test point is outside but the point ahead is inside, so the walk is
					// about to cross into material; the search stops without a result.
					if (aheadPointInside && !testPointInside)
					{
						break;
					}
					// Accepted when the ahead point is outside, the direction is within π/4 (45
					// degrees), and the surface is closer than MaxSearchDistance.
					if (!aheadPointInside && angle < 0.7853981633974483 && toHitPoint.Length() < MaxSearchDistance)
					{
						HitPointResult = hitPoint;
						HitPointNormalResult = hitPointNormal;
						found = true;
						break;
					}
					if (!aheadPointInside && angle < 0.15707963267948966 && toHitPoint.Length() < 0.001)
					{
						HitPointResult = hitPoint;
						HitPointNormalResult = hitPointNormal;
						found = true;
						break;
					}
					// Inside the part the point moves forward along SearchVector, outside it moves
					// back. The step is the distance to the surface, but at least 0.0001: a
					// distance of 0.0003 steps 0.0003, and 0.00005 steps 0.0001.
					if (testPointInside)
					{
						double step = 0.0001;
						if (toHitPoint.Length() > step)
						{
							step = toHitPoint.Length();
						}
						testPoint = testPoint.Add(SearchVector.Multiply(step));
					}
					else
					{
						double step = 0.0001;
						if (toHitPoint.Length() > step)
						{
							step = toHitPoint.Length();
						}
						testPoint = testPoint.Subtract(SearchVector.Multiply(step));
					}
					// The out values keep the last hit seen even when the search fails; callers
					// rely on the returned flag.
					HitPointResult = hitPoint;
					HitPointNormalResult = hitPointNormal;
				}
			}
			catch (System.Exception exception)
			{
				Helper.OutputLog("FindNormalToSurfaceAlongVector Error: ", exception);
				found = false;
			}
			return found;
		}

		/// <summary>
		/// Nearest surface point and normal, plus whether TestPoint lies inside the body of the
		/// face that was hit. Any exception, including a null face, returns false with zero outputs
		/// and outside.
		/// </summary>
		private bool pvSearchNormalToSurface(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 TestPoint, out ABB.Robotics.Math.Vector3 HitPoint, out ABB.Robotics.Math.Vector3 HitPointNormal, out bool TestPointInside)
		{
			bool found = false;
			ABB.Robotics.RobotStudio.Stations.Face face = null;
			try
			{
				Part.TryGetNormalToSurface(TestPoint, out HitPoint, out HitPointNormal, out face);
				ABB.Robotics.Math.Vector3 localTestPoint = Part.Transform.GlobalMatrix.Inverse().MultiplyPoint(TestPoint);
				TestPointInside = face.Body.IsPointInside(localTestPoint);
				found = true;
			}
			catch
			{
				HitPoint = new ABB.Robotics.Math.Vector3();
				HitPointNormal = new ABB.Robotics.Math.Vector3();
				TestPointInside = false;
			}
			return found;
		}

		/// <summary>
		/// Scans 11 samples from half SearchDistance behind StartTestPoint to half ahead, in steps
		/// of SearchDistance/10. A sample within π/10 of SearchVector and nearer than
		/// SearchDistance/10 is accepted. At the first inside sample, it backs off in
		/// SearchDistance/100 steps up to 11 times. With SearchDistance 0.01, the scan starts 0.005
		/// back with coarse steps of 0.001 and fine steps of 0.0001.
		/// </summary>
		private bool FindNormalToSurfaceAlongVector2(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 StartTestPoint, ABB.Robotics.Math.Vector3 SearchVector, double SearchDistance, out ABB.Robotics.Math.Vector3 HitPoint, out ABB.Robotics.Math.Vector3 HitPointNormal, out bool IsInsidePart)
		{
			Helper.OutputLog(LogMessageSeverity.Debug, "FindNormalToSurfaceAlongVector", " SearchVector: " + SearchVector.ToString());
			bool found = false;
			HitPoint = new ABB.Robotics.Math.Vector3();
			HitPointNormal = new ABB.Robotics.Math.Vector3(0, 0, 1);
			IsInsidePart = true;
			ABB.Robotics.Math.Vector3 searchStart = StartTestPoint.Subtract(SearchVector.Multiply(SearchDistance * 0.5));
			ABB.Robotics.Math.Vector3 testPoint = new ABB.Robotics.Math.Vector3();
			double coarseStep = SearchDistance / 10;
			double distance = 0.0;
			ABB.Robotics.Math.Matrix4 inverseGlobalMatrix = Part.Transform.GlobalMatrix.Inverse();
			for (int step = 0; step <= 10; step++)
			{
				ABB.Robotics.Math.Vector3 offset = SearchVector.Multiply(distance);
				testPoint = searchStart.Add(offset);
				ABB.Robotics.RobotStudio.Stations.Face face;
				if (this.pvGetNormalToSurface(Part, testPoint, out HitPoint, out HitPointNormal, out face))
				{
					ABB.Robotics.Math.Vector3 localTestPoint = inverseGlobalMatrix.MultiplyPoint(testPoint);
					ABB.Robotics.Math.Vector3 toHitPoint = HitPoint.Subtract(testPoint);
					double lengthMm = toHitPoint.Length() * 1000;
					double angle = 0;
					if (toHitPoint.Length() > 0.00001)
					{
						angle = SearchVector.Angle(toHitPoint);
					}
					if (angle < 0.3141592653589793 && toHitPoint.Length() < SearchDistance / 10)
					{
						found = true;
						IsInsidePart = false;
						Helper.OutputLog(LogMessageSeverity.Debug, step.ToString() + " Dist: " + distance.ToString() + " Found surface", "Length: " + lengthMm.ToString() + " angle: " + angle.ToString());
						break;
					}
					if (face.Body.IsPointInside(localTestPoint))
					{
						Helper.OutputLog(LogMessageSeverity.Debug, step.ToString() + " Dist: " + distance.ToString() + " Inside", "Length: " + lengthMm.ToString() + " angle: " + angle.ToString());
						// Inside while IsInsidePart is still true means no outside sample came
						// first, so the scan started in material and gives up.
						if (IsInsidePart)
						{
							break;
						}
						double fineStep = SearchDistance / 100;
						for (int fine = 0; fine <= 10; fine++)
						{
							distance = distance - fineStep;
							offset = SearchVector.Multiply(distance);
							testPoint = searchStart.Add(offset);
							if (!this.pvGetNormalToSurface(Part, testPoint, out HitPoint, out HitPointNormal, out face))
							{
								continue;
							}
							localTestPoint = inverseGlobalMatrix.MultiplyPoint(testPoint);
							toHitPoint = HitPoint.Subtract(testPoint);
							lengthMm = toHitPoint.Length() * 1000;
							angle = 0;
							if (toHitPoint.Length() > 0.00001)
							{
								angle = SearchVector.Angle(toHitPoint);
							}
							Helper.OutputLog(LogMessageSeverity.Debug, fine.ToString() + " Fine", "Length: " + lengthMm.ToString() + " angle: " + angle.ToString());
							if (angle < 0.3141592653589793)
							{
								found = true;
								IsInsidePart = false;
								Helper.OutputLog(LogMessageSeverity.Debug, step.ToString() + " Found surface", "Length: " + lengthMm.ToString() + " angle: " + angle.ToString());
								break;
							}
							if (!face.Body.IsPointInside(localTestPoint))
							{
								found = true;
								IsInsidePart = false;
								Helper.OutputLog(LogMessageSeverity.Debug, step.ToString() + " Outside surface", "Length: " + lengthMm.ToString() + " angle: " + angle.ToString());
								break;
							}
						}
						break;
					}
					Helper.OutputLog(LogMessageSeverity.Debug, step.ToString() + " Dist: " + distance.ToString() + " Outside", "Length: " + lengthMm.ToString() + " angle: " + angle.ToString());
					// An outside sample clears IsInsidePart, so a later inside sample starts the
					// fine back-off.
					IsInsidePart = false;
				}
				distance = distance + coarseStep;
			}
			return found;
		}

		/// <summary>
		/// Starts half SearchDistance behind StartTestPoint. If that start is outside the part, it
		/// steps forward in tenths of SearchDistance to the first inside point, then backs off in
		/// SearchDistance/40 steps, at most five, to the first outside point, and reads the surface
		/// normal there. A start inside the part returns false.
		/// </summary>
		private bool FindNormalToSurfaceAlongVector3(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 StartTestPoint, ABB.Robotics.Math.Vector3 SearchVector, double SearchDistance, out ABB.Robotics.Math.Vector3 HitPoint, out ABB.Robotics.Math.Vector3 HitPointNormal, out bool InsidePartAtStart)
		{
			Helper.OutputLog(LogMessageSeverity.Debug, "FindNormalToSurfaceAlongVector", " SearchVector: " + SearchVector.ToString());
			bool found = false;
			HitPoint = new ABB.Robotics.Math.Vector3();
			HitPointNormal = new ABB.Robotics.Math.Vector3(0, 0, 1);
			ABB.Robotics.Math.Vector3 searchStart = StartTestPoint.Subtract(SearchVector.Multiply(SearchDistance * 0.5));
			InsidePartAtStart = this.pvIsPointInsidePart(Part, searchStart);
			if (!InsidePartAtStart)
			{
				bool insideFound = false;
				ABB.Robotics.Math.Vector3 insidePoint = new ABB.Robotics.Math.Vector3();
				for (int i = 1; i <= 10; i++)
				{
					ABB.Robotics.Math.Vector3 offset = SearchVector.Multiply(SearchDistance * ((double)i / 10));
					Helper.OutputLog(LogMessageSeverity.Debug, i.ToString(), " V: " + offset.ToString());
					insidePoint = searchStart.Add(offset);
					if (this.pvIsPointInsidePart(Part, insidePoint))
					{
						insideFound = true;
						break;
					}
				}
				if (insideFound)
				{
					for (int j = 1; j <= 5; j++)
					{
						ABB.Robotics.Math.Vector3 backOffset = SearchVector.Multiply(SearchDistance * ((double)j / 40));
						Helper.OutputLog(LogMessageSeverity.Debug, j.ToString(), " V: " + backOffset.ToString());
						ABB.Robotics.Math.Vector3 testPoint = insidePoint.Subtract(backOffset);
						if (!this.pvIsPointInsidePart(Part, testPoint))
						{
							ABB.Robotics.RobotStudio.Stations.Face face;
							found = this.pvGetNormalToSurface(Part, testPoint, out HitPoint, out HitPointNormal, out face);
							break;
						}
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Builds a frame at HitPoint whose Z axis is the unit normal. X follows the part's global
		/// X axis made perpendicular to the normal, and Y = normal × X, giving a right-handed
		/// frame. When the normal is nearly parallel to the part's X axis, the part's Y axis is
		/// used instead to avoid a zero cross product. For example, normal (0,0,1) with part X
		/// (1,0,0) gives X (1,0,0) and Y (0,1,0).
		/// </summary>
		private ABB.Robotics.Math.Matrix4 pvConvertNormalToSurfaceToMatrix(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 HitPoint, ABB.Robotics.Math.Vector3 HitPointNormal)
		{
			ABB.Robotics.Math.Vector3 normalized = HitPointNormal;
			normalized.Normalize();
			ABB.Robotics.Math.Vector3 xAxis = new ABB.Robotics.Math.Vector3(Part.Transform.GlobalMatrix.x);
			ABB.Robotics.Math.Vector3 yAxis = new ABB.Robotics.Math.Vector3(Part.Transform.GlobalMatrix.y);
			if (normalized.AlmostEquals(xAxis) || normalized.AlmostEquals(-xAxis))
			{
				xAxis = yAxis.Cross(normalized);
				xAxis.Normalize();
				yAxis = normalized.Cross(xAxis);
				yAxis.Normalize();
			}
			else
			{
				yAxis = normalized.Cross(xAxis);
				yAxis.Normalize();
				xAxis = yAxis.Cross(normalized);
				xAxis.Normalize();
			}
			ABB.Robotics.Math.Matrix4 normalMatrix = new ABB.Robotics.Math.Matrix4(HitPoint);
			normalMatrix.x = new ABB.Robotics.Math.Vector4(xAxis, 0);
			normalMatrix.y = new ABB.Robotics.Math.Vector4(yAxis, 0);
			normalMatrix.z = new ABB.Robotics.Math.Vector4(normalized, 0);
			return normalMatrix;
		}

		/// <summary>
		/// Same frame construction as pvConvertNormalToSurfaceToMatrix, but the surface point comes
		/// from the picked face. On failure it returns false and NormalMatrix stays the matrix
		/// built from TestPoint. The wait cursor is shown during the query and restored afterwards.
		/// </summary>
		private bool pvGetNormalToSurfaceFromFaceAsMatrix(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.RobotStudio.Stations.Face SelFace, ABB.Robotics.Math.Vector3 TestPoint, out ABB.Robotics.Math.Matrix4 NormalMatrix)
		{
			bool flag = false;
			NormalMatrix = new ABB.Robotics.Math.Matrix4(TestPoint);
			Cursor cursor = this.m_GraphicControl.Cursor;
			this.m_GraphicControl.Cursor = Cursors.WaitCursor;
			try
			{
				ABB.Robotics.Math.Vector3 hitPoint = new ABB.Robotics.Math.Vector3();
				ABB.Robotics.Math.Vector3 hitPointNormal = new ABB.Robotics.Math.Vector3(0, 0, 1);
				if (SelFace.GetNormalToSurface(TestPoint, out hitPoint, out hitPointNormal))
				{
					ABB.Robotics.Math.Vector3 normalized = hitPointNormal;
					normalized.Normalize();
					ABB.Robotics.Math.Vector3 xAxis = new ABB.Robotics.Math.Vector3(Part.Transform.GlobalMatrix.x);
					ABB.Robotics.Math.Vector3 yAxis = new ABB.Robotics.Math.Vector3(Part.Transform.GlobalMatrix.y);
					if (normalized.AlmostEquals(xAxis) || normalized.AlmostEquals(-xAxis))
					{
						xAxis = yAxis.Cross(normalized);
						xAxis.Normalize();
						yAxis = normalized.Cross(xAxis);
						yAxis.Normalize();
					}
					else
					{
						yAxis = normalized.Cross(xAxis);
						yAxis.Normalize();
						xAxis = yAxis.Cross(normalized);
						xAxis.Normalize();
					}
					NormalMatrix.Translation = hitPoint;
					NormalMatrix.x = new ABB.Robotics.Math.Vector4(xAxis, 0);
					NormalMatrix.y = new ABB.Robotics.Math.Vector4(yAxis, 0);
					NormalMatrix.z = new ABB.Robotics.Math.Vector4(normalized, 0);
					flag = true;
				}
			}
			catch
			{
			}
			this.m_GraphicControl.Cursor = cursor;
			return flag;
		}

		/// <summary>
		/// Same frame construction, with the surface point taken from the part's nearest surface to
		/// TestPoint through pvGetNormalToSurface.
		/// </summary>
		private bool pvGetNormalToSurfaceMatrix(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 TestPoint, out ABB.Robotics.Math.Matrix4 NormalMatrix)
		{
			bool flag = false;
			NormalMatrix = new ABB.Robotics.Math.Matrix4(TestPoint);
			try
			{
				ABB.Robotics.Math.Vector3 hitPoint = new ABB.Robotics.Math.Vector3();
				ABB.Robotics.Math.Vector3 hitPointNormal = new ABB.Robotics.Math.Vector3(0, 0, 1);
				ABB.Robotics.RobotStudio.Stations.Face face;
				if (this.pvGetNormalToSurface(Part, TestPoint, out hitPoint, out hitPointNormal, out face))
				{
					this.m_PosInputs[0].FaceNormal.Angle(hitPointNormal);
					ABB.Robotics.Math.Vector3 normalized = hitPointNormal;
					normalized.Normalize();
					ABB.Robotics.Math.Vector3 xAxis = new ABB.Robotics.Math.Vector3(Part.Transform.GlobalMatrix.x);
					ABB.Robotics.Math.Vector3 yAxis = new ABB.Robotics.Math.Vector3(Part.Transform.GlobalMatrix.y);
					if (normalized.AlmostEquals(xAxis) || normalized.AlmostEquals(-xAxis))
					{
						xAxis = yAxis.Cross(normalized);
						xAxis.Normalize();
						yAxis = normalized.Cross(xAxis);
						yAxis.Normalize();
					}
					else
					{
						yAxis = normalized.Cross(xAxis);
						yAxis.Normalize();
						xAxis = yAxis.Cross(normalized);
						xAxis.Normalize();
					}
					NormalMatrix.Translation = hitPoint;
					NormalMatrix.x = new ABB.Robotics.Math.Vector4(xAxis, 0);
					NormalMatrix.y = new ABB.Robotics.Math.Vector4(yAxis, 0);
					NormalMatrix.z = new ABB.Robotics.Math.Vector4(normalized, 0);
					flag = true;
				}
			}
			catch
			{
			}
			return flag;
		}

		/// <summary>
		/// Returns false only when TryGetNormalToSurface throws; in that case the outputs are zero
		/// vectors and a null face.
		/// </summary>
		private bool pvGetNormalToSurface(ABB.Robotics.RobotStudio.Stations.Part Part, ABB.Robotics.Math.Vector3 TestPoint, out ABB.Robotics.Math.Vector3 HitPoint, out ABB.Robotics.Math.Vector3 HitPointNormal, out ABB.Robotics.RobotStudio.Stations.Face Face)
		{
			bool flag = true;
			try
			{
				Part.TryGetNormalToSurface(TestPoint, out HitPoint, out HitPointNormal, out Face);
			}
			catch
			{
				Face = null;
				HitPoint = new ABB.Robotics.Math.Vector3();
				HitPointNormal = new ABB.Robotics.Math.Vector3();
				flag = false;
			}
			return flag;
		}

		/// <summary>
		/// Walks up the face's parents through at most four levels and returns the first Part
		/// found. It returns null when none of those levels is a part.
		/// </summary>
		private ABB.Robotics.RobotStudio.Stations.Part pvGetPart(ABB.Robotics.RobotStudio.Stations.Face selectedFace)
		{
			if (selectedFace.Parent is ABB.Robotics.RobotStudio.Stations.Part)
			{
				return (ABB.Robotics.RobotStudio.Stations.Part)selectedFace.Parent;
			}
			if (selectedFace.Parent.Parent is ABB.Robotics.RobotStudio.Stations.Part)
			{
				return (ABB.Robotics.RobotStudio.Stations.Part)selectedFace.Parent.Parent;
			}
			if (selectedFace.Parent.Parent.Parent is ABB.Robotics.RobotStudio.Stations.Part)
			{
				return (ABB.Robotics.RobotStudio.Stations.Part)selectedFace.Parent.Parent.Parent;
			}
			if (!(selectedFace.Parent.Parent.Parent.Parent is ABB.Robotics.RobotStudio.Stations.Part))
			{
				return null;
			}
			return (ABB.Robotics.RobotStudio.Stations.Part)selectedFace.Parent.Parent.Parent.Parent;
		}

		/// <summary>
		/// Arms the next active input after the current one. Past the last input, or when the next
		/// one is inactive, it arms the base-plate input instead. In linear mode, after input 1 the
		/// hidden input 2 is inactive, so the base plate is armed.
		/// </summary>
		private void SelectNexPosInputControl()
		{
			if (this.m_ActivePosInput == null)
			{
				return;
			}
			int index = this.m_ActivePosInput.Index;
			if (index + 1 >= (int)this.m_PosInputs.Length)
			{
				this.m_ActivePosInput.ShowArrow = false;
				this.m_Ref_Z_Vector.ShowArrow = true;
				return;
			}
			if (!this.m_PosInputs[index + 1].IsActive)
			{
				this.m_ActivePosInput.ShowArrow = false;
				this.m_Ref_Z_Vector.ShowArrow = true;
				return;
			}
			this.m_ActivePosInput.ShowArrow = false;
			this.m_ActivePosInput = this.m_PosInputs[index + 1];
			this.m_ActivePosInput.ShowArrow = true;
		}

		/// <summary>
		/// All active inputs must hold valid, distinct picks. If a circular move follows, the new
		/// end point must form a valid arc with it. In circular mode the three new points must form
		/// a valid arc too. Each failed arc check logs a warning.
		/// </summary>
		private bool pvAllDataEntered()
		{
			for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
			{
				if (this.pvPsInputsDataNotValid(i))
				{
					return false;
				}
			}
			if (this.IsMoveCBehindMe)
			{
				// The new end point is input 1 in linear mode and input 2 in circular mode; it
				// becomes the start of the arc that follows.
				ABB.Robotics.Math.Vector3 position = this.m_PosInputs[1].Position;
				if (this.m_CircularSegment.Checked)
				{
					position = this.m_PosInputs[2].Position;
				}
				if (!this.IsValidCircleSegment(position, this.CircTargetAfter, this.CircEndAfter))
				{
					Helper.OutputLog(LogMessageSeverity.Warning, string.Concat(base.ControlHeaderText, " ", Resources.MSG_InvalidCircleSegment, "(Behind)"), Resources.MSG_CirularAngleLessThan180Deg);
					return false;
				}
			}
			if (this.m_CircularSegment.Checked && !this.IsValidCircleSegment(this.m_PosInputs[0].Position, this.m_PosInputs[1].Position, this.m_PosInputs[2].Position))
			{
				Helper.OutputLog(LogMessageSeverity.Warning, string.Concat(base.ControlHeaderText, " ", Resources.MSG_InvalidCircleSegment, "(Created)"), Resources.MSG_CirularAngleLessThan180Deg);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when the input blocks completion. An inactive input never blocks; an input
		/// without a valid pick always does. A valid pick lying within 0.0001 of another active
		/// input also blocks: points 0.00005 apart are rejected with a warning.
		/// </summary>
		private bool pvPsInputsDataNotValid(int Index)
		{
			if (!this.m_PosInputs[Index].IsActive)
			{
				return false;
			}
			PosInput posInput = this.m_PosInputs[Index];
			if (posInput.PickPositionValid)
			{
				for (int i = 0; i < (int)this.m_PosInputs.Length; i++)
				{
					if (Index != i)
					{
						PosInput otherPosInput = this.m_PosInputs[i];
						if (otherPosInput.IsActive)
						{
							ABB.Robotics.Math.Vector3 difference = this.m_PosInputs[Index].Position.Subtract(this.m_PosInputs[i].Position);
							if (difference.Length() < 0.0001)
							{
								Helper.OutputLog(LogMessageSeverity.Warning, string.Concat(base.ControlHeaderText, ": "), Resources.OUTPUT_EnteredDataTooCloseToEachOther);
								return true;
							}
						}
					}
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Fits a circle through the three points and measures the angles between their directions
		/// from the centre. It accepts only when p2 lies between p1 and p3 and the arc spans at
		/// most π. Points at 0, 60 and 120 degrees pass (60 + 60 ≤ 180 and 120 &gt; 60). Points at
		/// 0, 120 and 240 degrees fail because 120 + 120 &gt; 180. Collinear points or any
		/// exception give false.
		/// </summary>
		private bool IsValidCircleSegment(ABB.Robotics.Math.Vector3 p1, ABB.Robotics.Math.Vector3 p2, ABB.Robotics.Math.Vector3 p3)
		{
			bool flag = false;
			try
			{
				ABB.Robotics.Math.Vector3 center = new ABB.Robotics.Math.Vector3();
				ABB.Robotics.Math.Vector3 normal = new ABB.Robotics.Math.Vector3();
				double radius = 0;
				if (MathFunctions.ThreePointCircle(p1, p2, p3, out radius, out center, out normal))
				{
					ABB.Robotics.Math.Vector3 direction1 = p1.Subtract(center);
					direction1.Normalize();
					ABB.Robotics.Math.Vector3 direction2 = p2.Subtract(center);
					direction2.Normalize();
					ABB.Robotics.Math.Vector3 direction3 = p3.Subtract(center);
					direction3.Normalize();
					double angle12 = direction1.Angle(direction2);
					double angle23 = direction2.Angle(direction3);
					double angle13 = direction1.Angle(direction3);
					if (angle12 + angle23 <= 3.141592653589793 && angle13 > angle12 && angle13 > angle23)
					{
						flag = true;
					}
				}
			}
			catch
			{
			}
			return flag;
		}

		/// <summary>
		/// One-shot: the timer stops before OK is sent, so each automatic apply sends OK once.
		/// </summary>
		private void tiAutoOk_Tick(object sender, EventArgs e)
		{
			this.tiAutoOk.Stop();
			this.SendOKPressed();
		}

		protected override void SendOKPressed()
		{
			base.SendOKPressed();
		}

		/// <summary>
		/// Not gated by _blockEventFlag. Every toggle re-lays the panel and re-initialises the
		/// inputs for the new mode, re-arming input 1.
		/// </summary>
		private void m_CircularSegment_CheckedChanged(object sender, EventArgs e)
		{
			this.pvSetControlHeight();
			this.UpdateUsedPosInputs();
		}

		/// <summary>
		/// Clicking an input that is already armed turns picking off. Otherwise that input is
		/// armed. If all data is already entered, auto-advance is turned off so the following picks
		/// edit only this input.
		/// </summary>
		private void PosInput_SelectPosInput(object r, EventArgs e)
		{
			this.m_ActivePosInput = (PosInput)r;
			if (this.m_ActivePosInput.ShowArrow)
			{
				this.DisableGraphicPick();
				return;
			}
			if (this.pvAllDataEntered())
			{
				this._AutoIncrementEnabled = false;
			}
			this.DisableGraphicPick();
			this.m_ActivePosInput.ShowArrow = true;
			this.EnableGraphicPick();
		}

		/// <summary>
		/// Arming the base-plate input always turns off auto-advance, and clicking it while armed
		/// turns picking off. In both cases the active point input is cleared, so picks go to the
		/// base-plate branch or to nothing.
		/// </summary>
		private void m_Ref_Z_Vector_SelectPosInput(object r, EventArgs e)
		{
			if (this.m_Ref_Z_Vector.ShowArrow)
			{
				this.DisableGraphicPick();
			}
			else
			{
				if (this.pvAllDataEntered())
				{
					this._AutoIncrementEnabled = false;
				}
				this._AutoIncrementEnabled = false;
				this.DisableGraphicPick();
				this.m_Ref_Z_Vector.ShowArrow = true;
				this.EnableGraphicPick();
			}
			this.m_ActivePosInput = null;
		}

		private void m_Ref_Z_Vector_ValueChanged(object r, EventArgs e)
		{
			if (this._blockEventFlag)
			{
				return;
			}
		}

		/// <summary>
		/// Toggles the image index that NailedToForm reads before passing the click on to the base
		/// class.
		/// </summary>
		public override void m_Nailed_Click(object sender, EventArgs e)
		{
			if (this.m_Nailed.ImageIndex != 1)
			{
				this.m_Nailed.ImageIndex = 1;
			}
			else
			{
				this.m_Nailed.ImageIndex = 0;
			}
			base.m_Nailed_Click(sender, e);
		}

		/// <summary>
		/// Keeps the search-side combo enabled only while automatic base-plate search is checked;
		/// ignored while events are blocked.
		/// </summary>
		private void m_AutoSetBasePlate_CheckedChanged(object sender, EventArgs e)
		{
			if (this._blockEventFlag)
			{
				return;
			}
			if (!this.m_AutoSetBasePlate.Checked)
			{
				this.m_SearchSide.Enabled = false;
				return;
			}
			this.m_SearchSide.Enabled = true;
		}

		/// <summary>
		/// Uses the same mapping as UpdateDataToUI: index 1 gives sign 1, and any other index gives
		/// -1.
		/// </summary>
		private void m_SearchSide_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this._blockEventFlag)
			{
				return;
			}
			if (this.m_SearchSide.SelectedIndex == 1)
			{
				this._TargetRotSign = 1;
				return;
			}
			this._TargetRotSign = -1;
		}
	}
}
