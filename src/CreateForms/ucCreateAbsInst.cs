/*
 * Provides a path-view panel that builds an absolute joint move instruction from slider settings
 * for a task's robot axes and up to six external axes. UpdateDataToUI reads the active path item's
 * task and finds its mechanical units. It sets the slider ranges and values from current joint
 * values and limits, and lists the single-point joint process templates the task offers. Dragging
 * a slider jogs the mechanism live in the station, throttled by a per-drag change counter, and
 * each user action opens an undo group that a one-second timer or Cancel closes. ApplyChanges
 * converts slider values to SI units, stores them in RobotAxesValues and ExternalAxesValues, and
 * CreateAbsJointMove declares a joint target and inserts a move that refers to it. The shared
 * m_quantity field is reassigned before each unit conversion, so every conversion depends on the
 * assignment just before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;
using ProcessPac.Properties;
using ProcessPac.Slider;

namespace ProcessPac.CreateForms
{
	/// <summary>
	/// Sliders show values in the active display unit of Angle or Length, with limits and step
	/// sizes rounded to whole units, while mechanisms and the stored axis values use SI units
	/// (radians and metres).
	/// </summary>
	public class ucCreateAbsInst : UCBasePathViewOK
	{
		public ucCreateAbsInst()
		{
			base.UserControlType = eUserControlType.CreateInstruction;
			base.ControlHeaderText = Resources.PathView_Create + " " + Resources.PathView_Create_AbsJoint_Instruction;
			// Step sizes are given in SI units: prismatic steps of 0.001, 0.01 and 0.1 metres, and
			// rotational steps of pi/180, pi/36 and pi/4 radians (1, 5 and 45 degrees).
			// SetSliderDeltas converts and rounds them to whole display units, so with degrees
			// shown the normal rotational steps become 5 and 45.
			this._FineTunePrism = 0.001;
			this._SmallDeltaPrism = 0.01;
			this._LargeDeltaPrism = 0.1;
			this._FineTuneRot = 0.017453292519943295;
			this._SmallDeltaRot = 0.08726646259971647;
			this._LargeDeltaRot = 0.7853981633974483;
			// InitializeComponent must run before BuildControls, because BuildControls places its
			// sliders into the group boxes created here.
			this.InitializeComponent();
			this.BuildControls();
		}

		protected override void Dispose(bool disposing)
		{
			bool disposeComponents = disposing && this.components != null;
			if (disposeComponents)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the process combo at the top and a horizontal split with robot axes above and
		/// external axes below. Fine Tune, Present, OK and Cancel sit along the bottom. tiUndoEnd
		/// ticks once a second while running and drives the delayed end of an undo group.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ProcessPac.CreateForms.ucCreateAbsInst));
			this.m_ActiveProcess = new global::System.Windows.Forms.ComboBox();
			this.m_OK = new global::System.Windows.Forms.Button();
			this.m_Cancel = new global::System.Windows.Forms.Button();
			this.m_Nailed = new global::System.Windows.Forms.Button();
			this.m_FormImages = new global::System.Windows.Forms.ImageList(this.components);
			this.m_grRobotAxes = new global::System.Windows.Forms.GroupBox();
			this.m_grExternalAxes = new global::System.Windows.Forms.GroupBox();
			this.m_lbActiveProcess = new global::System.Windows.Forms.Label();
			this.m_Present = new global::System.Windows.Forms.Button();
			this.m_ToolTip = new global::System.Windows.Forms.ToolTip(this.components);
			this.m_FineTune = new global::System.Windows.Forms.CheckBox();
			this.tiUndoEnd = new global::System.Windows.Forms.Timer(this.components);
			this.splitContainer1 = new global::System.Windows.Forms.SplitContainer();
			((global::System.ComponentModel.ISupportInitialize)this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			base.SuspendLayout();
			this.m_ActiveProcess.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
			this.m_ActiveProcess.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ActiveProcess.Location = new global::System.Drawing.Point(3, 31);
			this.m_ActiveProcess.Name = "m_ActiveProcess";
			this.m_ActiveProcess.Size = new global::System.Drawing.Size(266, 28);
			this.m_ActiveProcess.TabIndex = 0;
			this.m_ActiveProcess.SelectedIndexChanged += new global::System.EventHandler(this.m_ActiveProcess_SelectedIndexChanged);
			this.m_OK.Anchor = (global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right);
			this.m_OK.Location = new global::System.Drawing.Point(131, 427);
			this.m_OK.MinimumSize = new global::System.Drawing.Size(60, 25);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new global::System.Drawing.Size(60, 25);
			this.m_OK.TabIndex = 2;
			this.m_OK.Text = "OK";
			this.m_Cancel.Anchor = (global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right);
			this.m_Cancel.Location = new global::System.Drawing.Point(197, 427);
			this.m_Cancel.MinimumSize = new global::System.Drawing.Size(70, 25);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new global::System.Drawing.Size(70, 25);
			this.m_Cancel.TabIndex = 3;
			this.m_Cancel.Text = "Cancel";
			this.m_Nailed.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
			this.m_Nailed.ImageIndex = 0;
			this.m_Nailed.ImageList = this.m_FormImages;
			this.m_Nailed.Location = new global::System.Drawing.Point(245, 5);
			this.m_Nailed.Name = "m_Nailed";
			this.m_Nailed.Size = new global::System.Drawing.Size(24, 24);
			this.m_Nailed.TabIndex = 4;
			this.m_FormImages.ImageStream = (global::System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("m_FormImages.ImageStream");
			this.m_FormImages.TransparentColor = global::System.Drawing.Color.Transparent;
			this.m_FormImages.Images.SetKeyName(0, "");
			this.m_FormImages.Images.SetKeyName(1, "");
			this.m_grRobotAxes.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.m_grRobotAxes.Location = new global::System.Drawing.Point(0, 0);
			this.m_grRobotAxes.Name = "m_grRobotAxes";
			this.m_grRobotAxes.Size = new global::System.Drawing.Size(266, 169);
			this.m_grRobotAxes.TabIndex = 5;
			this.m_grRobotAxes.TabStop = false;
			this.m_grRobotAxes.Text = "Robot axes";
			this.m_grExternalAxes.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.m_grExternalAxes.Location = new global::System.Drawing.Point(0, 0);
			this.m_grExternalAxes.Name = "m_grExternalAxes";
			this.m_grExternalAxes.Size = new global::System.Drawing.Size(266, 165);
			this.m_grExternalAxes.TabIndex = 6;
			this.m_grExternalAxes.TabStop = false;
			this.m_grExternalAxes.Text = "External axes";
			this.m_lbActiveProcess.AutoSize = true;
			this.m_lbActiveProcess.Location = new global::System.Drawing.Point(5, 11);
			this.m_lbActiveProcess.Name = "m_lbActiveProcess";
			this.m_lbActiveProcess.Size = new global::System.Drawing.Size(66, 20);
			this.m_lbActiveProcess.TabIndex = 7;
			this.m_lbActiveProcess.Text = "Process";
			this.m_Present.Anchor = (global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right);
			this.m_Present.Location = new global::System.Drawing.Point(54, 427);
			this.m_Present.MinimumSize = new global::System.Drawing.Size(75, 25);
			this.m_Present.Name = "m_Present";
			this.m_Present.Size = new global::System.Drawing.Size(75, 25);
			this.m_Present.TabIndex = 11;
			this.m_Present.Text = "Present";
			this.m_FineTune.Anchor = (global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left);
			this.m_FineTune.AutoSize = true;
			this.m_FineTune.Location = new global::System.Drawing.Point(3, 397);
			this.m_FineTune.Name = "m_FineTune";
			this.m_FineTune.Size = new global::System.Drawing.Size(106, 24);
			this.m_FineTune.TabIndex = 12;
			this.m_FineTune.Text = "Fine Tune";
			this.m_FineTune.UseVisualStyleBackColor = true;
			this.m_FineTune.CheckedChanged += new global::System.EventHandler(this.m_FineTune_CheckedChanged);
			this.tiUndoEnd.Interval = 1000;
			this.tiUndoEnd.Tick += new global::System.EventHandler(this.tiUndoEnd_Tick);
			this.splitContainer1.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right);
			this.splitContainer1.Location = new global::System.Drawing.Point(3, 60);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = global::System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.m_grRobotAxes);
			this.splitContainer1.Panel2.Controls.Add(this.m_grExternalAxes);
			this.splitContainer1.Size = new global::System.Drawing.Size(266, 338);
			this.splitContainer1.SplitterDistance = 169;
			this.splitContainer1.TabIndex = 13;
			base.AutoScroll = true;
			base.Controls.Add(this.splitContainer1);
			base.Controls.Add(this.m_FineTune);
			base.Controls.Add(this.m_Present);
			base.Controls.Add(this.m_lbActiveProcess);
			base.Controls.Add(this.m_Nailed);
			base.Controls.Add(this.m_Cancel);
			base.Controls.Add(this.m_OK);
			base.Controls.Add(this.m_ActiveProcess);
			base.MaximumSize = new global::System.Drawing.Size(500, 500);
			base.MinimumSize = new global::System.Drawing.Size(200, 200);
			base.Name = "ucCreateAbsInst";
			base.Size = new global::System.Drawing.Size(272, 455);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Creates six robot and six external-axis sliders, each stacked one pixel over the one
		/// above it starting at y=16, and wires their value, mouse and focus events. Every slider
		/// starts with a null Tag; an external slider receives an ExtAxesMapping only when
		/// UpdateDataToUI assigns a logical axis to it.
		/// </summary>
		private void BuildControls()
		{
			// _blockEventFlag keeps handlers from starting undo groups or jogging while controls
			// are filled in code; it stays set until UpdateDataToUI clears it.
			this._blockEventFlag = true;
			base.SuspendLayout();
			UIHelper.DefineButton(this, this.m_Nailed, eInterfaceButtonType.Nail);
			this.m_lbActiveProcess.Text = UIHelper.TextProcess;
			this.m_grExternalAxes.Text = Resources.Label_ExternalAxes;
			this.m_grRobotAxes.Text = Resources.Label_RobotAxes;
			this.m_FineTune.Text = Resources.Label_FineTune;
			this.m_quantity = Quantity.Angle;
			int sliderLeft = 4;
			int sliderTop = 16;
			for (int i = 0; i < this.m_RobotAxes.Length; i++)
			{
				this.m_RobotAxes[i] = new SliderEx();
				this.m_RobotAxes[i].Name = "m_RobotAxes_" + i.ToString();
				this.m_RobotAxes[i].Tag = null;
				this.m_grRobotAxes.Controls.Add(this.m_RobotAxes[i]);
				this.m_RobotAxes[i].Location = new global::System.Drawing.Point(sliderLeft, sliderTop);
				this.m_RobotAxes[i].Width = this.m_grRobotAxes.ClientSize.Width - sliderLeft * 2;
				this.m_RobotAxes[i].Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				// Tab order restarts at 1 in each group box, since each box is its own container.
				this.m_RobotAxes[i].TabIndex = i + 1;
				// Tag is still null here, so SetSliderDeltas falls back to rotational step sizes.
				this.SetSliderDeltas(this.m_RobotAxes[i]);
				this.m_RobotAxes[i].FineTune = false;
				this.m_RobotAxes[i].AllowEdit = true;
				sliderTop += this.m_RobotAxes[i].Height - 1;
				this.m_RobotAxes[i].ValueChanged += this.m_RobotAxesValues_ValueChanged;
				this.m_RobotAxes[i].MouseDown += this.m_RobotAxesValues_MouseDown;
				this.m_RobotAxes[i].MouseUp += this.m_RobotAxesValues_MouseUp;
				this.m_RobotAxes[i].LostFocus += this.Control_LostFocus;
			}
			sliderTop = 16;
			for (int j = 0; j < this.m_ExtAxes.Length; j++)
			{
				this.m_ExtAxes[j] = new SliderEx();
				this.m_ExtAxes[j].Name = "m_ExtAxes_" + j.ToString();
				this.m_ExtAxes[j].Tag = null;
				this.m_grExternalAxes.Controls.Add(this.m_ExtAxes[j]);
				this.m_ExtAxes[j].Location = new global::System.Drawing.Point(sliderLeft, sliderTop);
				this.m_ExtAxes[j].Width = this.m_grExternalAxes.ClientSize.Width - sliderLeft * 2;
				this.m_ExtAxes[j].Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				this.m_ExtAxes[j].TabIndex = j + 1;
				this.m_ExtAxes[j].SmallDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._SmallDeltaRot), 0);
				this.m_ExtAxes[j].LargeDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._LargeDeltaRot), 0);
				this.SetSliderDeltas(this.m_ExtAxes[j]);
				this.m_ExtAxes[j].FineTune = false;
				this.m_ExtAxes[j].AllowEdit = true;
				sliderTop += this.m_ExtAxes[j].Height - 1;
				this.m_ExtAxes[j].ValueChanged += this.m_ExtAxes_ValueChanged;
				this.m_ExtAxes[j].MouseDown += this.m_ExtAxes_MouseDown;
				this.m_ExtAxes[j].MouseUp += this.m_ExtAxes_MouseUp;
				this.m_ExtAxes[j].LostFocus += this.Control_LostFocus;
			}
			UIHelper.DefineButton(this, this.m_Cancel, eInterfaceButtonType.Cancel);
			UIHelper.DefineButton(this, this.m_OK, eInterfaceButtonType.OK);
			UIHelper.DefineButton(this, this.m_Present, eInterfaceButtonType.Present);
			// Maps "MechanismName_UnitName" keys to the Mechanism objects of the external units
			// found by UpdateDataToUI; lookups by ExtAxesMapping.MechanismName expect that key.
			this.m_ExtAxesMechs = new Hashtable();
			// _RsProcesses holds Definition objects in the same order as the combo items, so a
			// combo index selects the matching Definition.
			this._RsProcesses = new ArrayList();
			this.m_FineTune.LostFocus += this.Control_LostFocus;
			this.m_Present.LostFocus += this.Control_LostFocus;
			this.m_Nailed.LostFocus += this.Control_LostFocus;
			this.m_ActiveProcess.LostFocus += this.Control_LostFocus;
			this.AutoScroll = true;
			// The scroll area is set 2 pixels larger than the built size in each direction, so the
			// content scrolls whenever the panel is at or below that size.
			global::System.Drawing.Size autoScrollMinSize = new global::System.Drawing.Size(this.Size.Width + 2, this.Size.Height + 2);
			this.AutoScrollMinSize = autoScrollMinSize;
			base.ResumeLayout();
		}

		/// <summary>
		/// True once UpdateDataToUI has found the task's TCP robot; InitControls clears it.
		/// </summary>
		public bool IsRobot
		{
			get
			{
				return this.m_RobotMech != null;
			}
		}

		/// <summary>
		/// Reading this records the combo index in _SelectedIndexLast, so the next UpdateDataToUI
		/// reselects the same entry. Callers must make sure a process is selected, as ApplyChanges
		/// does.
		/// </summary>
		public Definition SelectedInstDefinition
		{
			get
			{
				this._SelectedIndexLast = this.m_ActiveProcess.SelectedIndex;
				return (Definition)this._RsProcesses[this._SelectedIndexLast];
			}
		}

		public bool IsApplyEnabled
		{
			get
			{
				return this.m_OK.Enabled;
			}
		}

		/// <summary>
		/// Image index 1 marks the pinned state and 0 the unpinned one; m_Nailed_Click switches
		/// between them.
		/// </summary>
		public override bool NailedToForm
		{
			get
			{
				return this.m_Nailed.ImageIndex == 1;
			}
		}

		/// <summary>
		/// Rebuilds the panel from the active path item's task. It clears earlier state, walks the
		/// task's mechanical units to fill robot sliders from static limits and external sliders
		/// from current limits, then enables groups and buttons and reloads the process list.
		/// </summary>
		public override void UpdateDataToUI()
		{
			base.UpdateDataToUI();
			ItemListView itemListView = UIManager.PathView.ActiveView;
			RsTask rsTask = LgTask.GetRsTask(itemListView.ActivePathItem.PathProcedure);
			try
			{
				this._blockEventFlag = true;
				this.InitControls();
				// Replaces the undo record for this session; InitControls, called just above, has
				// already closed any earlier one.
				base.UndoEventData = new PathViewEventData(2, itemListView.TaskName + " " + base.Text);
				bool hasRobot = false;
				bool hasExternalAxes = false;
				// Indexed by logical axis minus 7, so logical axes 7 to 12 map to external sliders
				// 0 to 5.
				bool[] extAxisUsed = new bool[6];
				this.RobotAxesValues = default(RobotAxisValues);
				this.ExternalAxesValues = default(ExternalAxisValues);
				foreach (RsMechanicalUnit rsMechanicalUnit in RsIrc5Controller.FindMechanicalUnitsByTask(rsTask))
				{
					// The task's own robot is its TCP robot, whatever type its unit reports (the task
					// lists it as a Robot unit).
					bool isTcpRobot = rsMechanicalUnit.MechanicalUnitType == MechanicalUnitType.TcpRobot || rsMechanicalUnit.Mechanism == rsTask.Mechanism;
					if (isTcpRobot)
					{
						hasRobot = true;
						this.m_RobotMech = rsMechanicalUnit.Mechanism;
						double[] jointValues = this.m_RobotMech.GetJointValues();
						LgMech lgMech = new LgMech(this.m_RobotMech);
						this._Axes23Linked = lgMech.HasParallelArm;
						double[] minLimits;
						double[] maxLimits;
						this.m_RobotMech.GetStaticJointLimits(out minLimits, out maxLimits);
						// Static limits set the outer slider range; for parallel-arm robots
						// SetSliderLimitsRobot then gives axes 2 and 3 inner limits from
						// GetJointLimits.
						this.SetSliderLimitsRobot(this.m_RobotAxes, ref minLimits, ref maxLimits, ref jointValues);
						for (int i = 0; i < jointValues.Length; i++)
						{
							this.m_RobotAxes[i].Visible = true;
							int axisNumber = i + 1;
							// Each tooltip reads "unit: axis-number : mechanism", with axes
							// numbered from 1.
							this.m_ToolTip.SetToolTip(this.m_RobotAxes[i], string.Concat(new string[]
							{
								rsMechanicalUnit.Name,
								": ",
								axisNumber.ToString(),
								" : ",
								rsMechanicalUnit.Mechanism.Name
							}));
						}
					}
					else
					{
						// Only active units of type Single, and Robot-type units that are not the
						// task's own robot, count as external axes.
						bool isActiveExternalUnit = (rsMechanicalUnit.MechanicalUnitType == MechanicalUnitType.Single | rsMechanicalUnit.MechanicalUnitType == MechanicalUnitType.Robot) && rsMechanicalUnit.ActivationMode == MechanicalUnitActivationMode.Active;
						if (isActiveExternalUnit)
						{
							// Keying by mechanism plus unit name keeps two units on one mechanism
							// apart, while a unit seen again is skipped.
							string mechKey = rsMechanicalUnit.Mechanism.Name + "_" + rsMechanicalUnit.Name;
							bool isNewMech = !this.m_ExtAxesMechs.Contains(mechKey);
							if (isNewMech)
							{
								this.m_ExtAxesMechs.Add(mechKey, rsMechanicalUnit.Mechanism);
								hasExternalAxes = true;
								double[] extJointValues = rsMechanicalUnit.Mechanism.GetJointValues();
								double[] extMinLimits;
								double[] extMaxLimits;
								rsMechanicalUnit.Mechanism.GetJointLimits(out extMinLimits, out extMaxLimits);
								int[] mechanismJointIndex = rsMechanicalUnit.GetMechanismJointIndex();
								int[] logicalAxis = rsMechanicalUnit.GetLogicalAxis();
								JointType[] jointTypes = rsMechanicalUnit.Mechanism.GetJointTypes();
								string robotTypeName = string.Empty;
								bool isExternalAxisMech = rsMechanicalUnit.Mechanism.MechanismType == MechanismType.ExternalAxis;
								if (isExternalAxisMech)
								{
									// A robot type name is looked up only for ExternalAxis
									// mechanisms; for any other mechanism it stays empty.
									LgController lgController = new LgController((RsIrc5Controller)rsTask.Parent);
									bool hasController = lgController != null;
									if (hasController)
									{
										robotTypeName = lgController.GetRobotTypeName(rsMechanicalUnit.Name);
									}
								}
								// mechanismJointIndex, logicalAxis and jointTypes are read
								// together by j, so logicalAxis and jointTypes must be at least as
								// long as the index array.
								for (int j = 0; j < mechanismJointIndex.Length; j++)
								{
									ExtAxesMapping extAxesMapping = new ExtAxesMapping(rsMechanicalUnit.Name, mechKey, mechanismJointIndex[j], logicalAxis[j], jointTypes[j], robotTypeName);
									// A movable axis gets the slider at LogicalAxis-7; for
									// example, logical axis 9 uses slider 2. A fixed axis still
									// has its current value copied into ExternalAxesValues, so the
									// created target keeps it.
									bool canBeMoved = extAxesMapping.AxesCanBeMoved(ref extMinLimits, ref extMaxLimits);
									if (canBeMoved)
									{
										this.SetSliderLimitsExtAx(this.m_ExtAxes, extAxesMapping, ref extMinLimits, ref extMaxLimits, ref extJointValues);
										extAxisUsed[extAxesMapping.LogicalAxis - 7] = true;
										this.m_ToolTip.SetToolTip(this.m_ExtAxes[extAxesMapping.LogicalAxis - 7], extAxesMapping.InfoString);
									}
									else
									{
										this.SetExtAxesValues(extAxesMapping, ref extJointValues);
										Helper.OutputLogDebug("EditAxesValues", string.Concat(new string[]
										{
											"Not moving",
											j.ToString(),
											" jointIndex: ",
											mechanismJointIndex[j].ToString(),
											" logicalAxis: ",
											logicalAxis[j].ToString()
										}));
									}
								}
							}
						}
					}
				}
				// A group with no matching unit is disabled, and its sliders are reset to a hidden
				// ±pi range at zero.
				this.m_grRobotAxes.Enabled = hasRobot;
				bool robotAxesDisabled = !this.m_grRobotAxes.Enabled;
				if (robotAxesDisabled)
				{
					this.ResetSliders(this.m_RobotAxes);
				}
				this.m_grExternalAxes.Enabled = hasExternalAxes;
				bool externalAxesDisabled = !this.m_grExternalAxes.Enabled;
				if (externalAxesDisabled)
				{
					this.ResetSliders(this.m_ExtAxes);
				}
				// Runs after the group-level reset, so each external slider is shown only if some
				// unit claimed its logical axis; unclaimed sliders lose their Tag.
				this.EnableExtAxSliders(this.m_ExtAxes, extAxisUsed);
				// Cancel stays enabled in both branches so the panel can always be dismissed;
				// Present and OK need at least one axis group.
				bool anyAxesEnabled = this.m_grRobotAxes.Enabled | this.m_grExternalAxes.Enabled;
				if (anyAxesEnabled)
				{
					this.m_Present.Enabled = true;
					this.m_OK.Enabled = true;
					this.m_Cancel.Enabled = true;
				}
				else
				{
					this.m_Present.Enabled = false;
					this.m_OK.Enabled = false;
					this.m_Cancel.Enabled = true;
				}
				// Whether a robot was found is passed on to every Definition built from the task's
				// templates.
				bool robotFound = this.m_RobotMech != null;
				if (robotFound)
				{
					this.pvAddRsInstructionTemplates(rsTask, true);
				}
				else
				{
					this.pvAddRsInstructionTemplates(rsTask, false);
				}
				// Restores the previous process choice and falls back to the first entry when the
				// list got shorter. Setting SelectedIndex here starts no undo group, because
				// _blockEventFlag is still set.
				bool indexOutOfRange = this._SelectedIndexLast >= this.m_ActiveProcess.Items.Count;
				if (indexOutOfRange)
				{
					this._SelectedIndexLast = 0;
				}
				bool hasItems = this.m_ActiveProcess.Items.Count > 0;
				if (hasItems)
				{
					this.m_ActiveProcess.SelectedIndex = this._SelectedIndexLast;
				}
				// The counters and the block flag are reset last, so the next slider events start
				// a fresh drag cycle.
				this._RobotAxesValueChangeCount = 0;
				this._ExtAxesValueChangeCount = 0;
				this._blockEventFlag = false;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Deactivation drops the found mechanisms and closes any open undo group through
		/// InitControls.
		/// </summary>
		public override void DeactivateControl()
		{
			base.DeactivateControl();
			this.InitControls();
		}

		/// <summary>
		/// Builds the move only when a path item is active and a process is selected. Enabled
		/// sliders are converted from display units to SI. An external axis whose slider is
		/// disabled keeps the value set in UpdateDataToUI, either the reset default or the fixed
		/// value stored by SetExtAxesValues.
		/// </summary>
		public override void ApplyChanges()
		{
			base.ApplyChanges();
			bool nothingToCreate = UIManager.PathView.ActivePathItem == null || this.m_ActiveProcess.SelectedIndex < 0;
			if (!nothingToCreate)
			{
				bool hasRobot = this.m_RobotMech != null;
				if (hasRobot)
				{
					this.m_quantity = Quantity.Angle;
					this.RobotAxesValues.Rax_1 = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[0].Value);
					this.RobotAxesValues.Rax_2 = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[1].Value);
					this.RobotAxesValues.Rax_3 = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[2].Value);
					this.RobotAxesValues.Rax_4 = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[3].Value);
					this.RobotAxesValues.Rax_5 = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[4].Value);
					this.RobotAxesValues.Rax_6 = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[5].Value);
				}
				bool enabled = this.m_ExtAxes[0].Enabled;
				if (enabled)
				{
					this.ExternalAxesValues.Eax_a = this.ConvertedExtAxesSliderValue(0);
				}
				bool enabled2 = this.m_ExtAxes[1].Enabled;
				if (enabled2)
				{
					this.ExternalAxesValues.Eax_b = this.ConvertedExtAxesSliderValue(1);
				}
				bool enabled3 = this.m_ExtAxes[2].Enabled;
				if (enabled3)
				{
					this.ExternalAxesValues.Eax_c = this.ConvertedExtAxesSliderValue(2);
				}
				bool enabled4 = this.m_ExtAxes[3].Enabled;
				if (enabled4)
				{
					this.ExternalAxesValues.Eax_d = this.ConvertedExtAxesSliderValue(3);
				}
				bool enabled5 = this.m_ExtAxes[4].Enabled;
				if (enabled5)
				{
					this.ExternalAxesValues.Eax_e = this.ConvertedExtAxesSliderValue(4);
				}
				bool enabled6 = this.m_ExtAxes[5].Enabled;
				if (enabled6)
				{
					this.ExternalAxesValues.Eax_f = this.ConvertedExtAxesSliderValue(5);
				}
				bool addedTempInstruction = false;
				PathItem activePathItem = UIManager.PathView.ActivePathItem;
				int lastIndex = activePathItem.Index;
				Station station = (Station)Project.ActiveProject;
				RsTask activeTask = UIManager.PathView.ActiveTask;
				station.ActiveTask = activeTask;
				station.ActiveTask.ActivePathProcedure = activePathItem.PathProcedure;
				RsInstruction rsInstruction = null;
				// For ItemType 4, a copy of the procedure's first instruction is inserted ahead of
				// it, giving copy, original. The move then goes before the original (copy, move,
				// original), and removing position 0 takes out the copy, leaving move, original.
				// With an empty procedure, rsInstruction stays null and the move is appended.
				bool isProcedureItem = activePathItem.ItemType == 4;
				if (isProcedureItem)
				{
					bool hasInstructions = station.ActiveTask.ActivePathProcedure.Instructions.Count > 0;
					if (hasInstructions)
					{
						rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];
						RsInstruction instructionCopy = (RsInstruction)rsInstruction.Copy();
						station.ActiveTask.ActivePathProcedure.Instructions.Add(instructionCopy, rsInstruction);
						addedTempInstruction = true;
					}
				}
				else
				{
					// Otherwise, InstructionIndex picks the instruction the new move is inserted
					// before.
					rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[UIManager.PathView.ActivePathItem.InstructionIndex];
				}
				this.CreateAbsJointMove(station.ActiveTask, rsInstruction, ref lastIndex);
				bool removeTempInstruction = addedTempInstruction;
				if (removeTempInstruction)
				{
					RsInstruction tempInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];
					station.ActiveTask.ActivePathProcedure.Instructions.Remove(tempInstruction);
				}
				// CreateAbsJointMove advanced lastIndex by one, so the list is refreshed at one
				// past the active item's index.
				UIManager.PathView.ActiveView.RefreshItemList(lastIndex, false);
			}
		}

		/// <summary>
		/// Declares a joint target named from the configured prefix and fills it from
		/// RobotAxesValues (only when a robot exists) and from ExternalAxesValues. It then inserts
		/// a move built from the selected definition and template that names the target, before
		/// InstBefore or at the end when InstBefore is null. If the move has a tool argument, it is
		/// set to the task's active tool.
		/// </summary>
		private void CreateAbsJointMove(RsTask Task, RsInstruction InstBefore, ref int LastIndex)
		{
			LgTask lgTask = new LgTask(Task);
			RsJointTarget rsJointTarget = new RsJointTarget();
			rsJointTarget.Name = lgTask.GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);
			Task.DataDeclarations.Add(rsJointTarget);
			bool isRobot = this.IsRobot;
			if (isRobot)
			{
				rsJointTarget.SetRobotAxes(this.RobotAxesValues, true);
			}
			rsJointTarget.SetExternalAxes(this.ExternalAxesValues, true);
			Definition selectedInstDefinition = this.SelectedInstDefinition;
			RsMoveInstruction rsMoveInstruction = new RsMoveInstruction(Task, selectedInstDefinition.DefinitionName, selectedInstDefinition.TemplateName, rsJointTarget.Name);
			bool noInstBefore = InstBefore == null;
			if (noInstBefore)
			{
				Task.ActivePathProcedure.Instructions.Add(rsMoveInstruction);
			}
			else
			{
				Task.ActivePathProcedure.Instructions.Add(rsMoveInstruction, InstBefore);
			}
			RsInstructionArgument toolArgument = rsMoveInstruction.GetToolArgument();
			bool hasToolArgument = toolArgument != null;
			if (hasToolArgument)
			{
				toolArgument.Value = Task.ActiveTool.Name;
			}
			LastIndex++;
		}

		/// <summary>
		/// Stops the pending timer and closes the undo group at once, before the base handles the
		/// cancel.
		/// </summary>
		public override void m_Cancel_Click(object sender, EventArgs e)
		{
			this.tiUndoEnd.Stop();
			this.UndoEnd();
			base.m_Cancel_Click(sender, e);
		}

		public override void m_Nailed_Click(object sender, EventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				this.UndoStart(this.m_Nailed.Name);
			}
			bool isNailed = this.m_Nailed.ImageIndex == 1;
			if (isNailed)
			{
				this.m_Nailed.ImageIndex = 0;
			}
			else
			{
				this.m_Nailed.ImageIndex = 1;
			}
			base.m_Nailed_Click(sender, e);
		}

		private void m_ActiveProcess_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				this.UndoStart(this.m_ActiveProcess.Name);
			}
		}

		/// <summary>
		/// Resets the sliders to the mechanisms' present joint values; the setters block events, so
		/// this does not trigger another jog.
		/// </summary>
		public override void m_Present_Click(object sender, EventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				this.UndoStart(this.m_Present.Name);
				bool isRobot = this.IsRobot;
				if (isRobot)
				{
					this.SetRobotSlidersToPresent();
				}
				this.SetExtAxesSlidersToPresent();
			}
			base.m_Present_Click(sender, e);
		}

		/// <summary>
		/// Throttles live jogging during a drag. The robot moves when the counter is 0; while the
		/// left button is down each change raises the counter, which wraps to 0 after passing 5.
		/// Traced from MouseDown: change 1 moves (counter 1), changes 2 to 6 only count (6 wraps to
		/// 0), and change 7 moves again, so one move happens every six changes. Keyboard changes
		/// leave the counter at 0, so each one moves.
		/// </summary>
		private void m_RobotAxesValues_ValueChanged(object sender, EventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				Control control = (Control)sender;
				this.UndoStart(control.Name);
				bool firstChange = this._RobotAxesValueChangeCount == 0;
				if (firstChange)
				{
					this.MoveRobot(false);
				}
				bool leftMouseButtonDown = this._LeftMouseButtonDown;
				if (leftMouseButtonDown)
				{
					this._RobotAxesValueChangeCount++;
					bool countExceeded = this._RobotAxesValueChangeCount > 5;
					if (countExceeded)
					{
						this._RobotAxesValueChangeCount = 0;
					}
				}
			}
		}

		/// <summary>
		/// Starts a drag with the counter at 0, so the first value change moves at once.
		/// </summary>
		private void m_RobotAxesValues_MouseDown(object sender, MouseEventArgs e)
		{
			this._LeftMouseButtonDown = true;
			this._RobotAxesValueChangeCount = 0;
		}

		/// <summary>
		/// A counter above 1 at release means changes made after the last move were not applied, so
		/// the robot moves once more to the final slider values. A counter of 1 means the last
		/// change already moved.
		/// </summary>
		private void m_RobotAxesValues_MouseUp(object sender, MouseEventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				Control control = (Control)sender;
				this.UndoStart(control.Name);
				this._LeftMouseButtonDown = false;
				bool pendingMove = this._RobotAxesValueChangeCount > 1;
				if (pendingMove)
				{
					this.MoveRobot(false);
				}
				this._RobotAxesValueChangeCount = 0;
			}
		}

		/// <summary>
		/// Uses the same throttling as the robot sliders, but jogs only the mechanism named in the
		/// slider's ExtAxesMapping Tag, and opens an undo group only on changes that move.
		/// </summary>
		private void m_ExtAxes_ValueChanged(object sender, EventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				bool firstChange = this._ExtAxesValueChangeCount == 0;
				if (firstChange)
				{
					SliderEx sliderEx = (SliderEx)sender;
					ExtAxesMapping extAxesMapping = (ExtAxesMapping)sliderEx.Tag;
					this.UndoStart(sliderEx.Name);
					this.MoveExtAxMech(extAxesMapping, sliderEx.Value, false);
				}
				bool leftMouseButtonDown = this._LeftMouseButtonDown;
				if (leftMouseButtonDown)
				{
					this._ExtAxesValueChangeCount++;
					bool countExceeded = this._ExtAxesValueChangeCount > 5;
					if (countExceeded)
					{
						this._ExtAxesValueChangeCount = 0;
					}
				}
			}
		}

		private void m_ExtAxes_MouseDown(object sender, MouseEventArgs e)
		{
			this._LeftMouseButtonDown = true;
			this._ExtAxesValueChangeCount = 0;
		}

		/// <summary>
		/// Applies the final value once more if changes after the last move were skipped.
		/// </summary>
		private void m_ExtAxes_MouseUp(object sender, MouseEventArgs e)
		{
			this._LeftMouseButtonDown = false;
			bool pendingMove = this._ExtAxesValueChangeCount > 1;
			if (pendingMove)
			{
				SliderEx sliderEx = (SliderEx)sender;
				ExtAxesMapping extAxesMapping = (ExtAxesMapping)sliderEx.Tag;
				this.UndoStart(sliderEx.Name);
				this.MoveExtAxMech(extAxesMapping, sliderEx.Value, false);
			}
			this._ExtAxesValueChangeCount = 0;
		}

		/// <summary>
		/// Fills the combo and _RsProcesses together. Only non-private process definitions are
		/// scanned, and only templates that yield a valid joint-motion Definition with exactly one
		/// point are offered.
		/// </summary>
		private void pvAddRsInstructionTemplates(RsTask Task, bool IsRobot)
		{
			this._RsProcesses.Clear();
			this.m_ActiveProcess.Items.Clear();
			foreach (RsProcessDefinition rsProcessDefinition in Task.ProcessDefinitions)
			{
				bool isPrivate = ObjAttributes.RsProcessDefinitionIsPrivate(rsProcessDefinition);
				if (!isPrivate)
				{
					foreach (RsProcessTemplate rsProcessTemplate in rsProcessDefinition.ProcessTemplates)
					{
						Definition definition = new Definition(Task, rsProcessDefinition.Name, rsProcessTemplate.Name, MotionType.Joint, false, true, IsRobot);
						bool isSinglePoint = definition.Valid && definition.PointCount == 1;
						if (isSinglePoint)
						{
							this._RsProcesses.Add(definition);
							this.m_ActiveProcess.Items.Add(definition.FullName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets per-session state; an open undo group is closed at once rather than waiting for
		/// the timer.
		/// </summary>
		private void InitControls()
		{
			this.RobotAxesValues = default(RobotAxisValues);
			this.ExternalAxesValues = default(ExternalAxisValues);
			this.m_RobotMech = null;
			this.m_ExtAxesMechs.Clear();
			bool hasUndoData = base.UndoEventData != null;
			if (hasUndoData)
			{
				this.tiUndoEnd.Stop();
				this.UndoEnd();
				base.UndoEventData = null;
			}
			this._LastLostFocusControlName = string.Empty;
		}

		/// <summary>
		/// Converts slider Index to SI, using Length for prismatic joints and Angle otherwise. The
		/// slider must carry an ExtAxesMapping Tag, which every enabled slider has after
		/// UpdateDataToUI.
		/// </summary>
		private double ConvertedExtAxesSliderValue(int Index)
		{
			bool isPrismatic = ((ExtAxesMapping)this.m_ExtAxes[Index].Tag).JointType == JointType.Prismatic;
			if (isPrismatic)
			{
				this.m_quantity = Quantity.Length;
			}
			else
			{
				this.m_quantity = Quantity.Angle;
			}
			return this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_ExtAxes[Index].Value);
		}

		/// <summary>
		/// Writes a fixed external axis into its Eax field: logical axes 7 to 12 map to Eax_a
		/// through Eax_f, and any other axis number is ignored.
		/// </summary>
		private void SetExtAxesValues(ExtAxesMapping ExtAxMap, ref double[] Values)
		{
			bool isPrismatic = ExtAxMap.JointType == JointType.Prismatic;
			if (isPrismatic)
			{
				this.m_quantity = Quantity.Length;
			}
			else
			{
				this.m_quantity = Quantity.Angle;
			}
			switch (ExtAxMap.LogicalAxis)
			{
			case 7:
				this.ExternalAxesValues.Eax_a = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(Values[ExtAxMap.JointIndex]);
				break;
			case 8:
				this.ExternalAxesValues.Eax_b = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(Values[ExtAxMap.JointIndex]);
				break;
			case 9:
				this.ExternalAxesValues.Eax_c = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(Values[ExtAxMap.JointIndex]);
				break;
			case 10:
				this.ExternalAxesValues.Eax_d = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(Values[ExtAxMap.JointIndex]);
				break;
			case 11:
				this.ExternalAxesValues.Eax_e = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(Values[ExtAxMap.JointIndex]);
				break;
			case 12:
				this.ExternalAxesValues.Eax_f = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(Values[ExtAxMap.JointIndex]);
				break;
			}
		}

		/// <summary>
		/// Returns sliders to a ±pi range (−180 to 180 when degrees are shown) at zero and hides
		/// them.
		/// </summary>
		private void ResetSliders(SliderEx[] Slider)
		{
			this.m_quantity = Quantity.Angle;
			for (int i = 0; i < Slider.Length; i++)
			{
				Slider[i].OuterMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(global::System.Math.PI), 0);
				Slider[i].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(global::System.Math.PI), 0);
				Slider[i].OuterMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(-global::System.Math.PI), 0);
				Slider[i].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(-global::System.Math.PI), 0);
				Slider[i].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(0.0);
				Slider[i].Visible = false;
			}
		}

		/// <summary>
		/// Only as many sliders as the limit array has entries are set, so for a robot with fewer
		/// than six joints the remaining sliders are left as they were. For linked axes 2 and 3 the
		/// outer limits keep the static range, while the inner limits come from GetJointLimits;
		/// MoveRobot refreshes them after each jog.
		/// </summary>
		private void SetSliderLimitsRobot(SliderEx[] Slider, ref double[] Min, ref double[] Max, ref double[] Values)
		{
			this.m_quantity = Quantity.Angle;
			int count = global::System.Math.Min(Slider.Length, Min.Length);
			for (int i = 0; i < count; i++)
			{
				Slider[i].OuterMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[i]), 0);
				Slider[i].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[i]), 0);
				Slider[i].OuterMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[i]), 0);
				Slider[i].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[i]), 0);
				Slider[i].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[i]);
				Slider[i].Visible = true;
			}
			bool axes23Linked = this._Axes23Linked;
			if (axes23Linked)
			{
				double[] minLimits;
				double[] maxLimits;
				this.m_RobotMech.GetJointLimits(out minLimits, out maxLimits);
				this.m_RobotAxes[1].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimits[1]), 0);
				this.m_RobotAxes[2].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimits[2]), 0);
				this.m_RobotAxes[1].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimits[1]), 0);
				this.m_RobotAxes[2].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimits[2]), 0);
			}
		}

		/// <summary>
		/// Sets up slider LogicalAxis-7 for one external joint and stores the mapping in its Tag,
		/// which the event handlers and Present code read. Rotational limits at or beyond ±4pi
		/// (±720 degrees) are clamped to ±4pi when the current value lies inside that range;
		/// prismatic limits are used as they are.
		/// </summary>
		private void SetSliderLimitsExtAx(SliderEx[] Slider, ExtAxesMapping ExtAxMap, ref double[] Min, ref double[] Max, ref double[] Values)
		{
			int sliderIndex = ExtAxMap.LogicalAxis - 7;
			int jointIndex = ExtAxMap.JointIndex;
			Slider[sliderIndex].Tag = ExtAxMap;
			Slider[sliderIndex].Enabled = true;
			double maxLimit = Max[ExtAxMap.JointIndex];
			double minLimit = Min[ExtAxMap.JointIndex];
			bool isPrismatic = ExtAxMap.JointType == JointType.Prismatic;
			if (isPrismatic)
			{
				this.m_quantity = Quantity.Length;
			}
			else
			{
				this.m_quantity = Quantity.Angle;
				bool clampMax = maxLimit >= 4.0 * global::System.Math.PI && Values[jointIndex] <= 4.0 * global::System.Math.PI;
				if (clampMax)
				{
					maxLimit = 4.0 * global::System.Math.PI;
				}
				bool clampMin = minLimit <= -4.0 * global::System.Math.PI && Values[jointIndex] >= -4.0 * global::System.Math.PI;
				if (clampMin)
				{
					minLimit = -4.0 * global::System.Math.PI;
				}
			}
			// Deltas are set after the Tag is stored, so SetSliderDeltas uses this mapping's joint
			// type.
			this.SetSliderDeltas(Slider[sliderIndex]);
			Slider[sliderIndex].OuterMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimit), 0);
			Slider[sliderIndex].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimit), 0);
			Slider[sliderIndex].OuterMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimit), 0);
			Slider[sliderIndex].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimit), 0);
			Slider[sliderIndex].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[jointIndex]);
		}

		/// <summary>
		/// Untagged sliders, which include all robot sliders, use a rotational default mapping.
		/// Fine tune sets the fine step as the small delta and ten times it as the large delta;
		/// with degrees shown, rotational fine tune gives 1 and 10, and normal mode gives 5 and 45.
		/// </summary>
		private void SetSliderDeltas(SliderEx Slider)
		{
			ExtAxesMapping extAxesMapping = new ExtAxesMapping("Dummy", "Dummy", 0, 0, JointType.Rotational, string.Empty);
			bool hasMapping = Slider.Tag != null;
			if (hasMapping)
			{
				extAxesMapping = (ExtAxesMapping)Slider.Tag;
			}
			bool isPrismatic = extAxesMapping.JointType == JointType.Prismatic;
			if (isPrismatic)
			{
				this.m_quantity = Quantity.Length;
				bool fineTune = this.m_FineTune.Checked;
				if (fineTune)
				{
					Slider.SmallDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._FineTunePrism), 0);
					Slider.LargeDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(10.0 * this._FineTunePrism), 0);
				}
				else
				{
					Slider.SmallDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._SmallDeltaPrism), 0);
					Slider.LargeDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._LargeDeltaPrism), 0);
				}
			}
			else
			{
				this.m_quantity = Quantity.Angle;
				bool fineTune2 = this.m_FineTune.Checked;
				if (fineTune2)
				{
					Slider.SmallDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._FineTuneRot), 0);
					Slider.LargeDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(10.0 * this._FineTuneRot), 0);
				}
				else
				{
					Slider.SmallDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._SmallDeltaRot), 0);
					Slider.LargeDelta = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(this._LargeDeltaRot), 0);
				}
			}
		}

		/// <summary>
		/// For linked axes, the inner limits are first widened to the outer ones so the present
		/// values can be set outside the old inner range; afterwards they are read again from
		/// GetJointLimits.
		/// </summary>
		private void SetRobotSlidersToPresent()
		{
			this.m_quantity = Quantity.Angle;
			this._blockEventFlag = true;
			bool axes23Linked = this._Axes23Linked;
			if (axes23Linked)
			{
				this.m_RobotAxes[1].InnerMaxLimit = this.m_RobotAxes[1].OuterMaxLimit;
				this.m_RobotAxes[2].InnerMaxLimit = this.m_RobotAxes[2].OuterMaxLimit;
				this.m_RobotAxes[1].InnerMinLimit = this.m_RobotAxes[1].OuterMinLimit;
				this.m_RobotAxes[2].InnerMinLimit = this.m_RobotAxes[2].OuterMinLimit;
			}
			double[] jointValues = this.m_RobotMech.GetJointValues();
			for (int i = 0; i < global::System.Math.Min(this.m_RobotAxes.Length, jointValues.Length); i++)
			{
				this.m_RobotAxes[i].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(jointValues[i]);
			}
			bool axes23Linked2 = this._Axes23Linked;
			if (axes23Linked2)
			{
				double[] minLimits;
				double[] maxLimits;
				this.m_RobotMech.GetJointLimits(out minLimits, out maxLimits);
				this.m_RobotAxes[1].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimits[1]), 0);
				this.m_RobotAxes[2].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimits[2]), 0);
				this.m_RobotAxes[1].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimits[1]), 0);
				this.m_RobotAxes[2].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimits[2]), 0);
			}
			this._blockEventFlag = false;
		}

		/// <summary>
		/// Reads each enabled, tagged slider's present value from its mechanism at the mapping's
		/// joint index; untagged sliders are skipped.
		/// </summary>
		private void SetExtAxesSlidersToPresent()
		{
			this._blockEventFlag = true;
			for (int i = 0; i < this.m_ExtAxes.Length; i++)
			{
				bool isMapped = this.m_ExtAxes[i].Enabled && this.m_ExtAxes[i].Tag != null;
				if (isMapped)
				{
					ExtAxesMapping extAxesMapping = (ExtAxesMapping)this.m_ExtAxes[i].Tag;
					bool isPrismatic = extAxesMapping.JointType == JointType.Prismatic;
					if (isPrismatic)
					{
						this.m_quantity = Quantity.Length;
					}
					else
					{
						this.m_quantity = Quantity.Angle;
					}
					double[] jointValues = ((Mechanism)this.m_ExtAxesMechs[extAxesMapping.MechanismName]).GetJointValues();
					this.m_ExtAxes[i].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(jointValues[extAxesMapping.JointIndex]);
				}
			}
			this._blockEventFlag = false;
		}

		/// <summary>
		/// Sends all six robot slider values, converted to SI, to the mechanism; every caller in
		/// this class passes false for UpdateController. For linked axes, the inner limits of axes
		/// 2 and 3 are then read again.
		/// </summary>
		private void MoveRobot(bool UpdateController)
		{
			bool hasRobot = this.m_RobotMech != null;
			if (hasRobot)
			{
				this.m_quantity = Quantity.Angle;
				double[] jointValues = new double[6];
				for (int i = 0; i < this.m_RobotAxes.Length; i++)
				{
					jointValues[i] = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_RobotAxes[i].Value);
				}
				this.m_RobotMech.SetJointValues(jointValues, UpdateController);
				bool axes23Linked = this._Axes23Linked;
				if (axes23Linked)
				{
					double[] minLimits;
					double[] maxLimits;
					this.m_RobotMech.GetJointLimits(out minLimits, out maxLimits);
					this.m_RobotAxes[1].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimits[1]), 0);
					this.m_RobotAxes[1].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimits[1]), 0);
					this.m_RobotAxes[2].InnerMaxLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(maxLimits[2]), 0);
					this.m_RobotAxes[2].InnerMinLimit = global::System.Math.Round(this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(minLimits[2]), 0);
				}
			}
		}

		/// <summary>
		/// Reads the mechanism's current joint values, replaces only the mapped joint and writes
		/// them back through Helper.CleanJointValues, so the other joints of that mechanism keep
		/// their positions. Jogging also enables OK.
		/// </summary>
		private void MoveExtAxMech(ExtAxesMapping ExtAxMap, double SliderValue, bool UpdateController)
		{
			bool isPrismatic = ExtAxMap.JointType == JointType.Prismatic;
			if (isPrismatic)
			{
				this.m_quantity = Quantity.Length;
			}
			else
			{
				this.m_quantity = Quantity.Angle;
			}
			Mechanism mechanism = (Mechanism)this.m_ExtAxesMechs[ExtAxMap.MechanismName];
			double[] jointValues = mechanism.GetJointValues();
			jointValues[ExtAxMap.JointIndex] = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(SliderValue);
			mechanism.SetJointValues(Helper.CleanJointValues(jointValues), UpdateController);
			bool okDisabled = !this.m_OK.Enabled;
			if (okDisabled)
			{
				this.m_OK.Enabled = true;
			}
		}

		/// <summary>
		/// Enable is indexed like Slider, so it needs at least as many entries; both arrays used
		/// here have six.
		/// </summary>
		private void EnableExtAxSliders(SliderEx[] Slider, bool[] Enable)
		{
			for (int i = 0; i < Slider.Length; i++)
			{
				Slider[i].Enabled = Enable[i];
				Slider[i].Visible = Enable[i];
				bool isDisabled = !Slider[i].Enabled;
				if (isDisabled)
				{
					Slider[i].Tag = null;
				}
			}
		}

		/// <summary>
		/// Linear search by exact name; returns the first match, or null when none matches.
		/// </summary>
		private RsProcessDefinition FindProcessDefinition(RsTask Task, string ProcDefName)
		{
			for (int i = 0; i < Task.ProcessDefinitions.Count; i++)
			{
				bool nameMatches = Task.ProcessDefinitions[i].Name == ProcDefName;
				if (nameMatches)
				{
					return Task.ProcessDefinitions[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Linear search by exact template name; returns the first match, or null.
		/// </summary>
		private RsProcessTemplate FindProcessTemplate(RsProcessDefinition Process, string ProcTemplateName)
		{
			for (int i = 0; i < Process.ProcessTemplates.Count; i++)
			{
				bool nameMatches = Process.ProcessTemplates[i].Name == ProcTemplateName;
				if (nameMatches)
				{
					return Process.ProcessTemplates[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Recomputes step sizes for every slider, each by the joint type in its Tag.
		/// </summary>
		private void m_FineTune_CheckedChanged(object sender, EventArgs e)
		{
			bool eventsAllowed = !this._blockEventFlag;
			if (eventsAllowed)
			{
				this.UndoStart(this.m_FineTune.Name);
				for (int i = 0; i < this.m_RobotAxes.Length; i++)
				{
					this.SetSliderDeltas(this.m_RobotAxes[i]);
				}
				for (int j = 0; j < this.m_ExtAxes.Length; j++)
				{
					this.SetSliderDeltas(this.m_ExtAxes[j]);
				}
			}
		}

		/// <summary>
		/// When a control loses focus while an undo group is open (Action 0), records its name and
		/// restarts the one-second timer. The tick ends the group only if no later UndoStart has
		/// renamed it in the meantime.
		/// </summary>
		private void Control_LostFocus(object sender, EventArgs e)
		{
			bool undoInProgress;
			if (!this._blockEventFlag)
			{
				PathViewEventData undoEventData = base.UndoEventData;
				undoInProgress = undoEventData != null && undoEventData.Action == 0;
			}
			else
			{
				undoInProgress = false;
			}
			bool startTimer = undoInProgress;
			if (startTimer)
			{
				this.tiUndoEnd.Stop();
				Control control = (Control)sender;
				this._LastLostFocusControlName = control.Name;
				this.tiUndoEnd.Start();
			}
		}

		/// <summary>
		/// Cancels any pending end and tags the group with the control name. The start notice is
		/// sent only on entering Action 0, so repeated calls during a drag send just one.
		/// </summary>
		private void UndoStart(string ObjectName)
		{
			this.tiUndoEnd.Stop();
			bool noUndoData = base.UndoEventData == null;
			if (!noUndoData)
			{
				base.UndoEventData.ObjectName = ObjectName;
				bool notStarted = base.UndoEventData.Action != 0;
				if (notStarted)
				{
					base.UndoEventData.Action = 0;
					this.SendUndoHandler();
				}
			}
		}

		/// <summary>
		/// Sends the end notice only while a group is open, moving Action from 0 to 1; a second
		/// call does nothing.
		/// </summary>
		private void UndoEnd()
		{
			bool noUndoData = base.UndoEventData == null;
			if (!noUndoData)
			{
				bool started = base.UndoEventData.Action == 0;
				if (started)
				{
					base.UndoEventData.Action = 1;
					this.SendUndoHandler();
				}
			}
		}

		/// <summary>
		/// Fires once, since the timer is stopped first. If another control has since started the
		/// group, the names differ and the group stays open.
		/// </summary>
		private void tiUndoEnd_Tick(object sender, EventArgs e)
		{
			this.tiUndoEnd.Stop();
			bool sameControl = this._LastLostFocusControlName == base.UndoEventData.ObjectName;
			if (sameControl)
			{
				this.UndoEnd();
			}
		}

		private Label m_lbActiveProcess;

		private ComboBox m_ActiveProcess;

		private Button m_OK;

		private Button m_Cancel;

		private Button m_Nailed;

		private ImageList m_FormImages;

		/// <summary>
		/// Fixed at six each: m_RobotAxes[i] is robot joint i, and m_ExtAxes[i] is logical axis
		/// i+7.
		/// </summary>
		private SliderEx[] m_RobotAxes = new SliderEx[6];

		private SliderEx[] m_ExtAxes = new SliderEx[6];

		private GroupBox m_grExternalAxes;

		private GroupBox m_grRobotAxes;

		private global::System.ComponentModel.IContainer components;

		/// <summary>
		/// Joint values in SI units, filled by ApplyChanges and SetExtAxesValues and read by
		/// CreateAbsJointMove.
		/// </summary>
		public RobotAxisValues RobotAxesValues;

		public ExternalAxisValues ExternalAxesValues;

		public bool FormVisible;

		/// <summary>
		/// True for parallel-arm robots, whose axes 2 and 3 get separate inner limits.
		/// </summary>
		private bool _Axes23Linked;

		private const double cAXIS_NOT_USED = 9E+09;

		/// <summary>
		/// Shared by robot and external sliders; set on MouseDown and cleared on MouseUp.
		/// </summary>
		private bool _LeftMouseButtonDown;

		private int _RobotAxesValueChangeCount;

		private int _ExtAxesValueChangeCount;

		/// <summary>
		/// Unit selector reassigned before each conversion.
		/// </summary>
		private Quantity m_quantity = Quantity.Angle;

		private Hashtable m_ExtAxesMechs;

		private Button m_Present;

		private Mechanism m_RobotMech;

		private ToolTip m_ToolTip;

		private ArrayList _RsProcesses;

		/// <summary>
		/// Combo index restored on the next UpdateDataToUI.
		/// </summary>
		private int _SelectedIndexLast;

		private double _FineTunePrism;

		private double _SmallDeltaPrism;

		private double _LargeDeltaPrism;

		private double _FineTuneRot;

		private double _SmallDeltaRot;

		private CheckBox m_FineTune;

		private double _LargeDeltaRot;

		/// <summary>
		/// Name of the last control to lose focus while an undo group was open; compared in
		/// tiUndoEnd_Tick.
		/// </summary>
		private string _LastLostFocusControlName = string.Empty;

		private Timer tiUndoEnd;

		private SplitContainer splitContainer1;
	}
}
