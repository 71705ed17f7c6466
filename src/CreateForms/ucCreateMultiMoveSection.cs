/*
 * Builds a RobotStudio path-view panel where the user sets the arguments of a SyncMoveOn and a
 * SyncMoveOff instruction, then wraps the selected range of path instructions between them.
 * UpdateDataToUI reads the argument data for both templates from the active task.
 * FillInstArgumentControl turns each argument into a value control plus a caption label inside its
 * group box, and AdjustInstArgumentControlLocation lays them out in two columns. Combo box events
 * write edits back into the two argument arrays and enable OK only while every required argument
 * has a value. ApplyChanges saves the controls, builds both instructions through the two
 * properties and inserts them around the selection. _blockEventFlag is held true while controls
 * are rebuilt so that layout and change handlers stay quiet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetEnv = ABB.Robotics.RobotStudio.Environment;
using NetStation = ABB.Robotics.RobotStudio.Stations;

using static ProcessPac.TreeViewUserControls.ucProcessProperties;

namespace ProcessPac.CreateForms
{
	/// <summary>
	/// Summary description for UCCreateMultiMoveSection.
	/// </summary>
	public class ucCreateMultiMoveSection : PathViews.UCBasePathViewOK
	{
		private System.Windows.Forms.Label m_lbInstruction;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_OK;
		private System.ComponentModel.Container components = null;

		private string _ModuleName = "module1";
		private System.Windows.Forms.Label m_Instruction;
		/// <summary>
		/// Height given to every argument row control; AdjustInstArgumentControlLocation sizes both
		/// columns to it.
		/// </summary>
		private int _ControlHeight = 20;
		/// <summary>
		/// Controller and task indices copied from the active view in UpdateDataToUI. Every later
		/// lookup of the RobotStudio task (the instruction properties, FillArgumentList, the
		/// create-data dialog) goes through these, so they must be set before those run.
		/// </summary>
		private int _ControllerIndex;
		private int _TaskIndex;
		/// <summary>
		/// Active path name; cb_SelectedIndexChanged passes it plus an underscore to the
		/// create-data control.
		/// </summary>
		private string _PathName;
	
		public bool FormVisible;
		/// <summary>
		/// Templates for the two instructions. Their ToString forms the summary text, and the task
		/// uses them to fetch argument data and to create the instructions.
		/// </summary>
		private ProcessPac.ObjectLogic.PpActionInstructionTemplate _TmplSyncMoveOn = 
			new ProcessPac.ObjectLogic.PpActionInstructionTemplate("SyncMoveOn", "Default");
		private ProcessPac.ObjectLogic.PpActionInstructionTemplate _TmplSyncMoveOff = 
			new ProcessPac.ObjectLogic.PpActionInstructionTemplate("SyncMoveOff", "Default");
		/// <summary>
		/// Argument data for the on template, filled by UpdateDataToUI. Index i matches value
		/// control i in the m_SyncMoveOn group, which is how the save and event code finds the data
		/// for a control.
		/// </summary>
		private ProcessPac.ppSupport.PpInstructionArgumentData[] InstArgDatasSyncMoveOn;
		private System.Windows.Forms.GroupBox m_SyncMoveOff;
		private System.Windows.Forms.GroupBox m_SyncMoveOn;
		/// <summary>
		/// Same pairing as InstArgDatasSyncMoveOn, for the m_SyncMoveOff group.
		/// </summary>
		private ProcessPac.ppSupport.PpInstructionArgumentData[] InstArgDatasSyncMoveOff;

		public ucCreateMultiMoveSection()
		{
			UserControlType = PathViews.eUserControlType.CreateInstruction; 
			ControlHeaderText = Properties.Resources.PathView_Create +
				" " + Properties.Resources.PathView_Create_MultiMove;
			// The designer controls must exist before BuildControls wires their handlers, so
			// InitializeComponent runs first.
			InitializeComponent();
			BuildControls();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_lbInstruction = new System.Windows.Forms.Label();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_Instruction = new System.Windows.Forms.Label();
            this.m_SyncMoveOff = new System.Windows.Forms.GroupBox();
            this.m_SyncMoveOn = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // m_lbInstruction
            // 
            this.m_lbInstruction.AutoSize = true;
            this.m_lbInstruction.Location = new System.Drawing.Point(5, 8);
            this.m_lbInstruction.Name = "m_lbInstruction";
            this.m_lbInstruction.Size = new System.Drawing.Size(144, 20);
            this.m_lbInstruction.TabIndex = 1;
            this.m_lbInstruction.Text = "Create Instructions";
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(223, 269);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(68, 30);
            this.m_Cancel.TabIndex = 4;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.AutoSize = true;
            this.m_OK.Location = new System.Drawing.Point(147, 269);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(60, 30);
            this.m_OK.TabIndex = 5;
            this.m_OK.Text = "OK";
            // 
            // m_Instruction
            // 
            this.m_Instruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Instruction.BackColor = System.Drawing.SystemColors.Window;
            this.m_Instruction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Instruction.Location = new System.Drawing.Point(3, 27);
            this.m_Instruction.Name = "m_Instruction";
            this.m_Instruction.Size = new System.Drawing.Size(288, 20);
            this.m_Instruction.TabIndex = 6;
            this.m_Instruction.Text = "SyncMoveOn";
            this.m_Instruction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SyncMoveOff
            // 
            this.m_SyncMoveOff.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_SyncMoveOff.Location = new System.Drawing.Point(3, 148);
            this.m_SyncMoveOff.Name = "m_SyncMoveOff";
            this.m_SyncMoveOff.Size = new System.Drawing.Size(289, 115);
            this.m_SyncMoveOff.TabIndex = 9;
            this.m_SyncMoveOff.TabStop = false;
            this.m_SyncMoveOff.Text = "SyncMoveOff";
            // 
            // m_SyncMoveOn
            // 
            this.m_SyncMoveOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_SyncMoveOn.Location = new System.Drawing.Point(3, 53);
            this.m_SyncMoveOn.Name = "m_SyncMoveOn";
            this.m_SyncMoveOn.Size = new System.Drawing.Size(289, 89);
            this.m_SyncMoveOn.TabIndex = 10;
            this.m_SyncMoveOn.TabStop = false;
            this.m_SyncMoveOn.Text = "SyncMoveOn";
            // 
            // ucCreateMultiMoveSection
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.m_SyncMoveOn);
            this.Controls.Add(this.m_SyncMoveOff);
            this.Controls.Add(this.m_Instruction);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_lbInstruction);
            this.MaximumSize = new System.Drawing.Size(500, 500);
            this.MinimumSize = new System.Drawing.Size(100, 100);
            this.Name = "ucCreateMultiMoveSection";
            this.Size = new System.Drawing.Size(295, 306);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void BuildControls()
		{
			// Stays true until UpdateDataToUI finishes, so layout events raised before any
			// argument controls exist do nothing.
			_blockEventFlag = true;

			m_lbInstruction.Text = Properties.Resources.Label_CreateInstructions;
			UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
			UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
					
			m_SyncMoveOn.Layout += new LayoutEventHandler(m_SyncMoveOn_Layout);
			m_SyncMoveOff.Layout += new LayoutEventHandler(m_SyncMoveOff_Layout);

			this.AutoScroll = true;
			// The minimum scroll area is two pixels beyond the designed size; at 295 x 306 it
			// becomes 297 x 308.
			Size s = new Size(this.Size.Width + 2, this.Size.Height + 2);
			this.AutoScrollMinSize = s; 
		}

		/// <summary>
		/// Relays group resizing to the column layout unless a rebuild is under way; the on-group
		/// handler below does the same.
		/// </summary>
		private void m_SyncMoveOff_Layout(object sender, LayoutEventArgs e)
		{
			if ( _blockEventFlag )
				return;

			AdjustInstArgumentControlLocation(m_SyncMoveOff);
		}

		private void m_SyncMoveOn_Layout(object sender, LayoutEventArgs e)
		{
			if ( _blockEventFlag )
				return;

			AdjustInstArgumentControlLocation(m_SyncMoveOn);
		}

		/// <summary>
		/// Expects the group's controls in the order FillInstArgumentControl adds them: first half
		/// value controls, second half caption labels for the same arguments. Row i puts label i +
		/// half in the left column and value control i in the right, each lineHalf wide. Example:
		/// with a client width of 288, lineHalf is (288 - 8) / 2 = 140, so labels start at x 4,
		/// values at x 144, and rows sit at y 16, 37, 58 when each control is 20 high.
		/// </summary>
		private void AdjustInstArgumentControlLocation(GroupBox Group)
		{
			// Suspending keeps each Size and Location change from starting another layout pass
			// until all rows are placed.
			Group.SuspendLayout();

			if (Group.Controls.Count > 0)
			{
				int gap = 4;
				int argTop = 16;
				int half = Group.Controls.Count / 2 ;
				int lineHalf = (Group.ClientSize.Width - 2 * gap) / 2;
				for (int i=0; i<half; i++)
				{
					Group.Controls[i].Size = new Size(lineHalf, _ControlHeight);
					Group.Controls[i + half].Size = Group.Controls[i].Size;
					Group.Controls[i].Location = new Point(gap + lineHalf, argTop);
					Group.Controls[i + half].Location = new Point(gap, argTop);
					argTop += Group.Controls[i].Height + 1;

					// The drop-down list is kept a little wider than the column-width box.
					if (Group.Controls[i] is ComboBox)
					{
						ComboBox cb = (ComboBox)Group.Controls[i];
						cb.DropDownWidth = cb.Width + 5;
					}
				}
			}

			Group.ResumeLayout();
		}

		public override void UpdateDataToUI()
		{
			base.UpdateDataToUI();

			ProcessPac.ppUserControls.ItemListView itemListView = UIManager.PathView.ActiveView;
			ProcessPac.ObjectLogic.LgTask.GetRsTask(itemListView.ActivePathItem.PathProcedure);

			// The flag is cleared only at the end, so an early return below leaves it set and OK
			// disabled.
			_blockEventFlag = true;
			m_SyncMoveOn.Controls.Clear();
			m_SyncMoveOff.Controls.Clear();
			m_OK.Enabled = false;

			_ControllerIndex = itemListView.ControllerIndex;
			_TaskIndex = itemListView.TaskIndex;
			ProcessPac.ObjectLogic.LgTask ppTask =
				new ProcessPac.ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Project.ActiveProject
				  as NetStation.Station).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);

			// An empty module name falls back to module1.
			if (itemListView.ActivePathItem.PathProcedure.ModuleName.Length > 0 )
				_ModuleName = itemListView.ActivePathItem.PathProcedure.ModuleName;
			else _ModuleName = "module1";
			_PathName = itemListView.ActivePathItem.PathProcedure.Name;

			m_Instruction.Text = _TmplSyncMoveOn.ToString() + " ... " + _TmplSyncMoveOff.ToString();

			// A null argument array stops the rebuild, leaving this group and the off group empty.
			InstArgDatasSyncMoveOn = ppTask.GetPpActionInstructionArgumentDatas(_TmplSyncMoveOn);
            if (InstArgDatasSyncMoveOn == null)
                return;

			FillInstArgumentControl(m_SyncMoveOn, InstArgDatasSyncMoveOn);
			// Called directly because the layout handlers are blocked during the rebuild.
			AdjustInstArgumentControlLocation(m_SyncMoveOn);

			InstArgDatasSyncMoveOff = ppTask.GetPpActionInstructionArgumentDatas(_TmplSyncMoveOff);
            if (InstArgDatasSyncMoveOff == null)
                return;

			FillInstArgumentControl(m_SyncMoveOff, InstArgDatasSyncMoveOff);
			AdjustInstArgumentControlLocation(m_SyncMoveOff);

			// OK starts enabled only when both argument sets already hold every required value.
			if (InstructionArgumentsComplete(InstArgDatasSyncMoveOn) && 
				InstructionArgumentsComplete(InstArgDatasSyncMoveOff))
			{
				m_OK.Enabled = true;
			}
			else
			{
				m_OK.Enabled = false;
			}

			_blockEventFlag = false;
		}

		/// <summary>
		/// Start and step passed to SetSyncIdent in ApplyChanges.
		/// </summary>
		public float IdentNoStart
		{ get { return 10;}}
		public float IdentNoIncrement
		{ get { return 10;}}

		/// <summary>
		/// Each read creates a new instruction from the template on the current task and copies in
		/// only the arguments flagged Modified, so ApplyChanges reads it once, after saving the
		/// controls. Needs InstArgDatasSyncMoveOn from UpdateDataToUI, and returns null if the task
		/// cannot create the instruction.
		/// </summary>
		public NetStation.RsActionInstruction SyncMoveOnInstruction
		{
			get
			{
				ProcessPac.ObjectLogic.LgTask ppTask =
					new ProcessPac.ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Project.ActiveProject
					  as NetStation.Station).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);

				NetStation.RsActionInstruction instr = ppTask.CreateActionInstruction(_TmplSyncMoveOn);
                if (instr == null)
                    return null;

				ProcessPac.ObjectLogic.LgInstruction lgInstr = new ProcessPac.ObjectLogic.LgInstruction(instr);
				for (int i = 0; i < InstArgDatasSyncMoveOn.Length ; i++)
				{
					ProcessPac.ppSupport.PpInstructionArgumentData instArgData = InstArgDatasSyncMoveOn[i];
					if (instArgData.Modified)
					{
						lgInstr.ModifyArgument(instArgData);
					}
				}
				return (NetStation.RsActionInstruction)lgInstr.Instruction;
			}

		}

		/// <summary>
		/// Works like SyncMoveOnInstruction for the off template, except that arguments are applied
		/// by parameter name through ModifyArgumentByParameterName.
		/// </summary>
		public NetStation.RsActionInstruction SyncMoveOffInstruction
		{
			get
			{
				ProcessPac.ObjectLogic.LgTask ppTask =
					new ProcessPac.ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Project.ActiveProject
					  as NetStation.Station).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);

				NetStation.RsActionInstruction instr = ppTask.CreateActionInstruction(_TmplSyncMoveOff);
                if (instr == null)
                    return null;

                ProcessPac.ObjectLogic.LgInstruction lgInstr = new ProcessPac.ObjectLogic.LgInstruction(instr);
				for (int i = 0; i < InstArgDatasSyncMoveOff.Length ; i++)
				{
					ProcessPac.ppSupport.PpInstructionArgumentData instArgData = InstArgDatasSyncMoveOff[i];
					if (instArgData.Modified)
					{
						lgInstr.ModifyArgumentByParameterName(instArgData);
					}
				}
				return (NetStation.RsActionInstruction)lgInstr.Instruction;
			}
		}


		/// <summary>
		/// Adds one value control per argument, then one caption label per argument, so control i
		/// and control i + n belong to argument i; the layout, save and event code all depend on
		/// this order. Switch arguments get a fixed Disabled/Enabled list, arguments that cannot be
		/// modified get a plain label, num and string arguments get an editable box, and all others
		/// get a fixed list whose other data names load on first focus.
		/// </summary>
		private void FillInstArgumentControl(GroupBox ArgList , ProcessPac.ppSupport.PpInstructionArgumentData[] ArgDatas)
		{
			// Create Instruction control at Runtime!!!
			ArgList.Controls.Clear();
            if (ArgDatas == null)
                return;

			for (int i=0; i< ArgDatas.Length; i++)
			{
				ProcessPac.ppSupport.PpInstructionArgumentData ArgData = ArgDatas[i];
				if (ArgData.DataType == "switch")
				{
					ComboBox cb = new ComboBox();
					cb.DropDownStyle = ComboBoxStyle.DropDownList;												
					ArgList.Controls.Add(cb);

					cb.Items.Add(Properties.Resources.FUNCTION_DISABLED);
					cb.Items.Add(Properties.Resources.FUNCTION_ENABLED);
					if (ArgData.Enabled)
						cb.SelectedIndex = 1;
					else
						cb.SelectedIndex = 0;
					// The switch value is stored as the selected index text, "0" or "1".
					ArgData.Value = cb.SelectedIndex.ToString();

					ComboBoxTagInfo tagInfo = new ComboBoxTagInfo(ArgList.Name, i, cb.SelectedIndex);
					// Marked filled so cb_Enter never appends data names to the switch list.
					tagInfo.ListFilled = true;
					tagInfo.LastSelectedIndex = cb.SelectedIndex;
					cb.Tag = tagInfo;

					cb.Enter += new EventHandler(cb_Enter);
					cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
				}
				else if (!ArgData.ModifyEnabled)
				{
					Label lb = new Label();
					lb.TextAlign = ContentAlignment.MiddleLeft;
					lb.BorderStyle = BorderStyle.FixedSingle;
					ArgList.Controls.Add(lb);
									
					lb.Text = ArgData.Value;
				}
				else if (ArgData.BaseDataType.ToLower() == "num" || ArgData.BaseDataType.ToLower() == "string")
				{
					ComboBox cb = new ComboBox();
					cb.DropDownStyle = ComboBoxStyle.DropDown;					
					ArgList.Controls.Add(cb);

					if (ArgData.Optional)
						cb.Items.Add(string.Empty);
					if (ArgData.Enabled)
						cb.Items.Add(ArgData.Value);
					// Selects the current value, or the empty entry when the argument is optional
					// but not enabled; with neither item the index is -1.
					cb.SelectedIndex = cb.Items.Count - 1;

					ComboBoxTagInfo tagInfo = new ComboBoxTagInfo(ArgList.Name, i, cb.SelectedIndex);
					cb.Tag = tagInfo;

					cb.Enter += new EventHandler(cb_Enter);
					cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
					cb.TextChanged += new EventHandler(cb_TextChanged);
				}
				else
				{
					ComboBox cb = new ComboBox();
					cb.DropDownStyle = ComboBoxStyle.DropDownList;
					ArgList.Controls.Add(cb);
								
					if (ArgData.Optional == true)
					{
						cb.Items.Add(string.Empty);
						if (ArgData.Enabled == true)
							cb.Items.Add(ArgData.Value);
						if (ArgData.IsDataReferenced)
							cb.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);
					}
					else
					{
						cb.Items.Add(ArgData.Value);
						if (ArgData.IsDataReferenced)
							cb.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);
					}
					// With the create-new entry last, Count - 2 selects the entry before it.
					// Example: optional, enabled and referenced gives empty, value, create-new, so
					// index 1, the current value.
					if (ArgData.IsDataReferenced)
						cb.SelectedIndex = cb.Items.Count - 2;
					else
						cb.SelectedIndex = cb.Items.Count - 1;

					ComboBoxTagInfo tagInfo = new ComboBoxTagInfo(ArgList.Name, i, cb.SelectedIndex);
					cb.Tag = tagInfo;

					cb.Enter += new EventHandler(cb_Enter);
					cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
				}
			}

			// Caption labels go after all value controls, forming the second half that the layout
			// puts in the left column.
			for (int i = 0; i < ArgDatas.Length; i++)
			{
				Label lb = new Label();
				lb.TextAlign = ContentAlignment.MiddleLeft;
				lb.BorderStyle = BorderStyle.FixedSingle;
				ArgList.Controls.Add(lb);
					
				lb.Text = ArgDatas[i].ParameterText;
			}
		}

		/// <summary>
		/// Any group not named m_SyncMoveOn maps to the off array.
		/// </summary>
		private ProcessPac.ppSupport.PpInstructionArgumentData[] GetInstructionArgumentDatas(GroupBox ArgList)
		{			
			if (ArgList.Name == "m_SyncMoveOn")
				return InstArgDatasSyncMoveOn;
			else
				return InstArgDatasSyncMoveOff;
		}

		/// <summary>
		/// Copies the value controls back into the group's argument array, setting Modified only
		/// where the value changed, so the instruction properties touch just those arguments. Only
		/// the first n controls are read, so caption labels are never visited, and label-only
		/// arguments fail the ComboBox test.
		/// </summary>
		private void SaveInstructionArgumentDatas(GroupBox ArgList)
		{
			ProcessPac.ppSupport.PpInstructionArgumentData[] EditInstArgData = 
				GetInstructionArgumentDatas(ArgList);
			for (int i=0; i<EditInstArgData.Length; i++)
			{
				if (ArgList.Controls[i] is ComboBox)
				{
					ComboBox cb = (ComboBox)ArgList.Controls[i];
					ComboBoxTagInfo info = (ComboBoxTagInfo)cb.Tag;

					ProcessPac.ppSupport.PpInstructionArgumentData instArgData = 
						EditInstArgData[i];
					if (cb.DropDownStyle == ComboBoxStyle.DropDown)
					{
						// In an editable box a selected list item wins; otherwise the typed text
						// is normalised by Helper for num or string types, and empty text clears
						// the value, which also disables the argument.
						string strValue = string.Empty;
						object s = cb.SelectedItem;
						if (s != null)
							strValue = s.ToString();
						else
						{
							strValue = cb.Text.Trim();
							if (strValue.Length > 0)
							{
								if (instArgData.BaseDataType == "num")
								{
									strValue = Helper.RapidNumValue(strValue, instArgData.InitValue, false);
								}
								else if (instArgData.BaseDataType == "string")
								{
									strValue = Helper.RapidStringValue(strValue);
								}
							}
							else
								strValue = string.Empty;
						}
						if (strValue != instArgData.Value)
						{
							instArgData.Value = strValue;
							instArgData.Modified = true;
							if (instArgData.Value.Length > 0)
								instArgData.Enabled = true;
							else
								instArgData.Enabled = false;
						}
					}
					else if (instArgData.DataType.ToLower() == "switch")
					{
						// Switch index 1 means enabled, so Enabled follows the stored "1".
						if (cb.SelectedIndex.ToString() != instArgData.Value)
						{
							instArgData.Value = cb.SelectedIndex.ToString();
							instArgData.Modified = true;
							if (instArgData.Value == "1")
								instArgData.Enabled = true;
							else
								instArgData.Enabled = false;
						}
					}
					else
					{
						// In a fixed list an empty entry can be stored as the value, but Enabled
						// is left as it was.
						object s = cb.SelectedItem;
						if (s != null)
						{
							if (s.ToString() != instArgData.Value)
							{
								instArgData.Value = s.ToString() ;
								instArgData.Modified = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills a list only the first time it gains focus, because FillArgumentList queries the
		/// task's data; ListFilled stops a second fill from adding duplicates.
		/// </summary>
		private void cb_Enter(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			GroupBox ArgList = (GroupBox)cb.Parent;
			ProcessPac.ppSupport.PpInstructionArgumentData[] EditInstArgData = 
				GetInstructionArgumentDatas(ArgList);
			ComboBoxTagInfo info = (ComboBoxTagInfo)cb.Tag;
			if (info.ListFilled == false)
			{
				ProcessPac.ppSupport.PpInstructionArgumentData instArgData = 
					EditInstArgData[info.Index];
				FillArgumentList(cb, instArgData);
				info.ListFilled = true;
			}
		}

		/// <summary>
		/// A required argument is one that is not optional and can be modified; the set is complete
		/// when none of them has an empty Value. An empty array counts as complete.
		/// </summary>
		private bool InstructionArgumentsComplete(ProcessPac.ppSupport.PpInstructionArgumentData[] ArgumentData)
		{
			bool complete = true;
			for (int i = 0; i < ArgumentData.Length ; i++)
			{
				ProcessPac.ppSupport.PpInstructionArgumentData InstArgData = ArgumentData[i] ;
				if ((!InstArgData.Optional) &&
					(InstArgData.ModifyEnabled) &&
					(InstArgData.Value == string.Empty))
				{					
					complete = false;
				}
			}
			return complete;
		}

		/// <summary>
		/// Appends data names of the argument's type from the current task, sorted through a hidden
		/// sorted ComboBox, after the items already in the list.
		/// </summary>
		private void FillArgumentList(ComboBox cb, ProcessPac.ppSupport.PpInstructionArgumentData ArgumentData)
		{
			ComboBox cbTemp = new ComboBox();
			cbTemp.Sorted = true;
			cbTemp.DropDownStyle = ComboBoxStyle.DropDownList;

			NetStation.RsTask rsTask = (ABB.Robotics.RobotStudio.Project.ActiveProject
				as NetStation.Station).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];

			// The name skipped so it is not listed twice: the typed text for editable boxes, or
			// the first item of a fixed list, which holds the current value when the argument is
			// not optional.
			string oldValue = cb.Text.Trim();
			if ((cb.DropDownStyle == ComboBoxStyle.DropDownList) && 
				(cb.Items.Count > 0))
				oldValue = (string)cb.Items[0];
			// tooldata names come from the task's RsToolData declarations; other types go through
			// LgTask.GetDataNamesByTypeName, whose dictionary values are the names.
			if (ArgumentData.DataType == "tooldata")
			{
				NetStation.RsDataDeclaration[] dataDeclarations = rsTask.FindDataDeclarationsByType (typeof(NetStation.RsToolData));
					
				foreach (NetStation.RsDataDeclaration declaration in dataDeclarations)
				{
					if (oldValue != declaration.Name)
						cbTemp.Items.Add(declaration.Name);
				}
			}
			else
			{
				ProcessPac.ObjectLogic.LgTask ppTask = new ProcessPac.ObjectLogic.LgTask(rsTask);
				System.Collections.IDictionaryEnumerator ItemList =
					ppTask.GetDataNamesByTypeName(ArgumentData.DataType, true, ArgumentData.IsDataReferenced).GetEnumerator();
				while (ItemList.MoveNext())
				{
					if (oldValue != (string)ItemList.Value)
						cbTemp.Items.Add((string)ItemList.Value);
				}
			}
			for (int i=0; i<cbTemp.Items.Count; i++)
			{
				cb.Items.Add((string)cbTemp.Items[i]);
			}
		}

		/// <summary>
		/// Handles a choice in any argument box. The flag and the temporary removal of this handler
		/// stop the index changes made here, and the resets in UpdateParameterGroup, from running
		/// this handler again.
		/// </summary>
		private void cb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_blockEventFlag)
			{
				_blockEventFlag = true;

				ComboBox cb = (ComboBox)sender;
				GroupBox ArgList = (GroupBox)cb.Parent;
				ProcessPac.ppSupport.PpInstructionArgumentData[] EditInstArgData = 
					GetInstructionArgumentDatas(ArgList);
				cb.SelectedIndexChanged -= new EventHandler(cb_SelectedIndexChanged);
				ComboBoxTagInfo info = (ComboBoxTagInfo)cb.Tag;
				ProcessPac.ppSupport.PpInstructionArgumentData instArgData = 
					EditInstArgData[info.Index];
				// Picking the create-new entry opens the data creation control in a modal dialog.
				// On success the new name is appended and selected; otherwise the selection at
				// LastSelectedIndex is restored.
				if ((cb.DropDownStyle == ComboBoxStyle.DropDownList) && 
					((string)cb.SelectedItem == Properties.Resources.CREATE_NEW_GEN_DATA))
				{
					NetStation.RsTask rsTask = (ABB.Robotics.RobotStudio.Project.ActiveProject
						as NetStation.Station).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];

					GenericData.ucCreateGenData ctrl = new GenericData.ucCreateGenData( rsTask, 
						Properties.Resources.CREATE_NEW_GEN_DATA, instArgData, _PathName + "_" , 
						new Point(MousePosition.X, MousePosition.Y));

					PathViews.FrmBase frmEdit = new PathViews.FrmBase(ctrl, ctrl.ControlHeaderText, true, false, true);

					if (frmEdit.ShowDialog(NetEnv.UIEnvironment.MainWindow) == DialogResult.OK)
					{
						// The create event is sent with Action 0 before CreateData and again with
						// Action 1 after it, whether or not creation succeeded.
						CreateGenDataEventData = new PathViews.PathViewEventData(0, ControlHeaderText + " Create: " + ctrl.DataName);
						SendCreateGenDataEvent();

						if (ctrl.CreateData())
						{
							cb.Items.Add(ctrl.DataName);
							cb.SelectedIndex = cb.Items.Count - 1;
						}
						else
						{
							cb.SelectedIndex = info.LastSelectedIndex;
						}
						CreateGenDataEventData.Action = 1;
						SendCreateGenDataEvent();
					}
					else
					{
						cb.SelectedIndex = info.LastSelectedIndex;
					}
				}

				// Only a real change made while the box has focus is saved, so index changes made
				// by code are not saved here.
				if ((cb.Focused) && (cb.SelectedIndex != info.LastSelectedIndex))
				{
					// Choosing an optional argument from a group of more than one resets the other
					// group members to their first entry.
					if ((instArgData.Optional) && 
						(instArgData.ParameterGroupCount > 1))
						UpdateParameterGroup(ArgList, instArgData);

					SaveInstructionArgumentDatas(ArgList);
				
					if (InstructionArgumentsComplete(InstArgDatasSyncMoveOn)&&
						InstructionArgumentsComplete(InstArgDatasSyncMoveOff))
					{
						m_OK.Enabled = true;
					}
					else
					{
						m_OK.Enabled = false;
					}
				}
				// Recorded on every call, so a later cancelled create-new can return to it.
				info.LastSelectedIndex = cb.SelectedIndex;
				cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);

				_blockEventFlag = false;
			}
		}

		/// <summary>
		/// Resets the other members of the argument's parameter group to index 0, the empty entry
		/// for optional lists, and updates their LastSelectedIndex because their own handler is
		/// blocked meanwhile. The group starts at ArgumentIndex - ParameterGroupIndex and spans
		/// ParameterGroupCount arguments, so ArgumentIndex must equal the control position and
		/// every member must be a ComboBox. Example: ArgumentIndex 5, ParameterGroupIndex 1 and
		/// count 3 reset controls 4 and 6.
		/// </summary>
		private void UpdateParameterGroup(GroupBox ArgList,
			ProcessPac.ppSupport.PpInstructionArgumentData InstArgData)
		{
			int startIndex = InstArgData.ArgumentIndex - InstArgData.ParameterGroupIndex;
			int endIndex = startIndex + InstArgData.ParameterGroupCount - 1;
			for (int i = startIndex ; i <= endIndex ; i++)
			{
				if (i != InstArgData.ArgumentIndex)
				{
					ComboBox cb = (ComboBox)ArgList.Controls[i];
					ComboBoxTagInfo tagInfo = (ComboBoxTagInfo)cb.Tag;
					cb.SelectedIndex = 0;
					tagInfo.LastSelectedIndex = cb.SelectedIndex;
				}
			}
		}

		/// <summary>
		/// Only editable num and string boxes subscribe. Each text change writes straight to the
		/// argument data and marks it Modified. num text passes through Helper.RapidNumValue and
		/// the result is written back into the box, while empty text clears and disables the
		/// argument.
		/// </summary>
		private void cb_TextChanged(object sender, EventArgs e)
		{
			if (!_blockEventFlag)
			{
				ComboBox cb = (ComboBox)sender;
				ComboBoxTagInfo info = (ComboBoxTagInfo)cb.Tag;
				GroupBox ArgList = (GroupBox)cb.Parent;
				ProcessPac.ppSupport.PpInstructionArgumentData[] EditInstArgData =
					GetInstructionArgumentDatas(ArgList);
				ProcessPac.ppSupport.PpInstructionArgumentData instArgData =
					EditInstArgData[info.Index];
				string newText = cb.Text.Trim();
				if (newText.Length > 0)
				{
					if (instArgData.BaseDataType == "num")
					{
						instArgData.Value = 
							Helper.RapidNumValue(newText, instArgData.InitValue, true);
						cb.Text = instArgData.Value;
					}
					else if (instArgData.BaseDataType == "string")
					{
						instArgData.Value = newText;
					}
				}
				else
					instArgData.Value = string.Empty;
				instArgData.Modified = true;
				instArgData.Enabled = (instArgData.Value.Length > 0);

				if (InstructionArgumentsComplete(InstArgDatasSyncMoveOn) &&
					InstructionArgumentsComplete(InstArgDatasSyncMoveOff))
				{
					m_OK.Enabled = true;
				}
				else
				{
					m_OK.Enabled = false;
				}
			}
		}
		/// <summary>
		/// Inserts SyncMoveOn before the first selected instruction and SyncMoveOff after the last,
		/// then numbers the pair through SetSyncIdent.
		/// </summary>
		public override void ApplyChanges()
		{
			base.ApplyChanges();
			if (UIManager.PathView.ActivePathItem == null)
				return;

			// Saved first so the instruction properties see the latest control values.
			SaveInstructionArgumentDatas(m_SyncMoveOn);
			SaveInstructionArgumentDatas(m_SyncMoveOff);

			bool CopyInstrFlag = false;

            ProcessPac.ppUserControls.PathItem selectedPathItemMin =
                UIManager.PathView.ActiveView.GetPathItemByIndex(UIManager.PathView.ActiveView.SelectedIndexMin);
            ProcessPac.ppUserControls.PathItem selectedPathItemMax =
                UIManager.PathView.ActiveView.GetPathItemByIndex(UIManager.PathView.ActiveView.SelectedIndexMax);

            int selectedNodeMinItemIndex = selectedPathItemMin.Index;
            int selectedNodeMinInstructionIndex = selectedPathItemMin.InstructionIndex;
            int selectedNodeMaxItemIndex = selectedPathItemMax.Index;
            int selectedNodeMaxInstructionIndex = selectedPathItemMax.InstructionIndex;


			NetStation.Station aStation = (ABB.Robotics.RobotStudio.Project.ActiveProject as NetStation.Station);
			NetStation.RsTask rsTask;
			rsTask = UIManager.PathView.ActiveTask;
			// The station's active task and path procedure are pointed at the path being edited
			// before the instructions are created.
			aStation.ActiveTask = rsTask;
			aStation.ActiveTask.ActivePathProcedure = UIManager.PathView.ActivePathItem.PathProcedure;

			NetStation.RsActionInstruction syncMoveOnInstr = SyncMoveOnInstruction;
            // A failed creation returns before the path is changed.
            if (syncMoveOnInstr == null)
                return;

            NetStation.RsActionInstruction syncMoveOffInstr = SyncMoveOffInstruction;
            if (syncMoveOffInstr == null)
                return;

			ProcessPac.ObjectLogic.LgPath lgPath = new ProcessPac.ObjectLogic.LgPath(selectedPathItemMin.PathProcedure);

			NetStation.RsInstruction nextInstr = null;
			// Add takes a reference instruction, and the index arithmetic here treats it as
			// inserting after that reference. At index 0 there is no predecessor, so a copy of the
			// first instruction A is added after A, SyncMoveOn goes after A, and the original at
			// index 0 is removed: [A, B] becomes [SyncMoveOn, A copy, B].
			if (selectedNodeMinInstructionIndex == 0)
			{
				nextInstr= lgPath.Path.Instructions[selectedNodeMinInstructionIndex];
				NetStation.RsInstruction dummyInstruction = 
					(NetStation.RsInstruction)nextInstr.Copy();
				lgPath.Path.Instructions.Add(dummyInstruction, nextInstr);
				CopyInstrFlag = true;
			}
			else
			{
				nextInstr = lgPath.Path.Instructions[selectedNodeMinInstructionIndex - 1];
			}
			lgPath.Path.Instructions.Add(syncMoveOnInstr, nextInstr);

			if (CopyInstrFlag)
			{
				NetStation.RsInstruction delInstr = lgPath.Path.Instructions[selectedNodeMinInstructionIndex];
				lgPath.Path.Instructions.Remove(delInstr);
			}

			// SyncMoveOn shifted the selection down by one, so this indexes the last selected
			// instruction, and SyncMoveOff goes after it. Example: a selection of 2..4 puts
			// SyncMoveOn at 2, the last selected instruction at 5 and SyncMoveOff at 6.
			selectedNodeMaxInstructionIndex++;
			nextInstr= lgPath.Path.Instructions[selectedNodeMaxInstructionIndex];
			lgPath.Path.Instructions.Add(syncMoveOffInstr, nextInstr);

			// This is now the index of SyncMoveOff, so SetSyncIdent gets the positions of both new
			// instructions.
			selectedNodeMaxInstructionIndex++;
            lgPath.SetSyncIdent(selectedNodeMinInstructionIndex, selectedNodeMaxInstructionIndex,
				IdentNoStart, IdentNoIncrement);

			// The plus 2 accounts for the two inserted instructions.
			UIManager.PathView.ActiveView.RefreshItemList(selectedNodeMaxItemIndex + 2, false);
		}
	}
}
