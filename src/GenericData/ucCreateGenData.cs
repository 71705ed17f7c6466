/*
 * A WinForms user control that collects a name, storage type and initial expression for new RAPID
 * data and creates that data in one or more tasks of the same IRC5 controller. The full
 * constructor stores the task and the instruction argument, then UpdateDataToUI loads a default
 * PpGenericDataDescription into _GenericData and fills the controls. The task group holds one
 * checkbox per controller task. For the data type tasks, the checked boxes themselves form the
 * array value; for other types, they pick which tasks receive the data. ApplyChanges copies the
 * edited name and storage type back into _GenericData, and CreateData then calls
 * CreateGenericData.CreateNew for each checked task.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.OtherForms;
using ProcessPac.PathViews;
using ProcessPac.Properties;
using ProcessPac.ppSupport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ProcessPac.GenericData {
  public class ucCreateGenData : UCBase {

    private Label m_lbDataName;
    private Container components = null;

    private RsTask _Task;
    private LgTask m_refLgTask;
    private string m_headerText;
    private string m_initName;
    /// <summary>
    /// Its DataType picks the default description and whether the task-list mode is used. Its
    /// AccessMode limits the storage types offered.
    /// </summary>
    private PpInstructionArgumentData m_refInstArgData;
    private GroupBox m_grTaskList;
    private TextBox m_tbDataName;
    private ComboBox m_cmbStorageType;
    private TextBox m_tbExpression;
    /// <summary>
    /// The description edited by this control. CreateData reuses this one object for every checked
    /// task.
    /// </summary>
    private PpGenericDataDescription _GenericData;
    /// <summary>
    /// Module that receives non-tasks data in CreateData, replacing the module taken from the
    /// defaults.
    /// </summary>
    private string _ProgramModuleName = "Module1";
    
    public string DataName {
      get { return _GenericData.DataName; }
    }

    /// <summary>
    /// Leaves the task, argument and description null. Only the full constructor sets up what
    /// UpdateDataToUI and CreateData read.
    /// </summary>
    public ucCreateGenData() {
      InitializeComponent();
    }

    public ucCreateGenData(RsTask Task, string Header, PpInstructionArgumentData InstructionArgumentData, string InitialName, Point StartLocation) {
      InitializeComponent();
      BuildControls();
      m_refInstArgData = InstructionArgumentData;
      _Task = Task;
      m_refLgTask = new LgTask(_Task);
      m_headerText = Header;
      m_initName = InitialName;
      // Runs last because it reads the argument, task and initial name assigned just above.
      UpdateDataToUI();
    }

    private void BuildControls() {
      m_lbDataName.Text = Resources.NAME;
    }

    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        _Task = null;
        if(components != null) {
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
    private void InitializeComponent() {
      this.m_lbDataName = new System.Windows.Forms.Label();
      this.m_grTaskList = new System.Windows.Forms.GroupBox();
      this.m_tbDataName = new System.Windows.Forms.TextBox();
      this.m_cmbStorageType = new System.Windows.Forms.ComboBox();
      this.m_tbExpression = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // m_lbDataName
      // 
      this.m_lbDataName.AutoSize = true;
      this.m_lbDataName.Location = new System.Drawing.Point(5, 4);
      this.m_lbDataName.Name = "m_lbDataName";
      this.m_lbDataName.Size = new System.Drawing.Size(35, 13);
      this.m_lbDataName.TabIndex = 3;
      this.m_lbDataName.Text = "Name";
      // 
      // m_grTaskList
      // 
      this.m_grTaskList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_grTaskList.Location = new System.Drawing.Point(5, 112);
      this.m_grTaskList.Name = "m_grTaskList";
      this.m_grTaskList.Size = new System.Drawing.Size(304, 165);
      this.m_grTaskList.TabIndex = 4;
      this.m_grTaskList.TabStop = false;
      this.m_grTaskList.Text = "Task List";
      // 
      // m_tbDataName
      // 
      this.m_tbDataName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_tbDataName.Location = new System.Drawing.Point(5, 25);
      this.m_tbDataName.Name = "m_tbDataName";
      this.m_tbDataName.Size = new System.Drawing.Size(304, 20);
      this.m_tbDataName.TabIndex = 5;
      this.m_tbDataName.Text = "Name";
      // 
      // m_cmbStorageType
      // 
      this.m_cmbStorageType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cmbStorageType.FormattingEnabled = true;
      this.m_cmbStorageType.Location = new System.Drawing.Point(5, 51);
      this.m_cmbStorageType.Name = "m_cmbStorageType";
      this.m_cmbStorageType.Size = new System.Drawing.Size(304, 21);
      this.m_cmbStorageType.TabIndex = 6;
      // 
      // m_tbExpression
      // 
      this.m_tbExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_tbExpression.Location = new System.Drawing.Point(5, 78);
      this.m_tbExpression.Name = "m_tbExpression";
      this.m_tbExpression.Size = new System.Drawing.Size(304, 20);
      this.m_tbExpression.TabIndex = 7;
      // 
      // ucCreateGenData
      // 
      this.Controls.Add(this.m_tbExpression);
      this.Controls.Add(this.m_cmbStorageType);
      this.Controls.Add(this.m_tbDataName);
      this.Controls.Add(this.m_grTaskList);
      this.Controls.Add(this.m_lbDataName);
      this.MinimumSize = new System.Drawing.Size(300, 280);
      this.Name = "UCCreateGenData";
      this.Size = new System.Drawing.Size(312, 280);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    /// <summary>
    /// Returns true only when creation succeeded in this control's own task. Name and storage type
    /// come from _GenericData, so ApplyChanges must have run for edits in the name box and combo
    /// box to take effect.
    /// </summary>
    public bool CreateData() {
      bool DataHasChanged = false;
      RsIrc5Controller mController = (RsIrc5Controller)_Task.Parent;
      if (m_refInstArgData.DataType.ToLower() == "tasks") {
        _GenericData.Expression = m_tbExpression.Text;
        // ArrayLength always matches the number of checked boxes, so at least two tasks must be
        // checked. With only the control's own task checked, no data is created and an
        // InvalidTaskListCount message is raised.
        if (_GenericData.ArrayLength > 1) {
          for (int i = 0; i < m_grTaskList.Controls.Count; i++) {
            CheckBox mCb = (CheckBox)m_grTaskList.Controls[i];
            if (mCb.Checked) {
              // The checkbox Tag holds the task's index in the controller's Tasks list, set in
              // TasksFillDataList.
              RsTask mUpdateTask = mController.Tasks[(int)mCb.Tag];
              CreateGenericData mCreateData = new CreateGenericData(mUpdateTask);
              if (mCreateData.CreateNew(_GenericData, true)) {
                if (_Task.Name == mUpdateTask.Name) {
                  DataHasChanged = true;
                }
              }
            }
          }
        } else {
          new UserMessage(_GenericData.DataName, UserMessage.eType.InvalidTaskListCount);
        }
      } else {
        for (int i = 0; i < m_grTaskList.Controls.Count; i++) {
          CheckBox mCb = (CheckBox)m_grTaskList.Controls[i];
          if (mCb.Checked) {
            RsTask mUpdateTask = mController.Tasks[(int)mCb.Tag];
            CreateGenericData mCreateData = new CreateGenericData(mUpdateTask);
            // ModuleName is overwritten on the shared description before each create, so every
            // checked task gets the data in the same module.
            _GenericData.ModuleName = _ProgramModuleName;
            if (mCreateData.CreateNew(_GenericData, true)) {
              if (_Task.Name == mUpdateTask.Name) {
                DataHasChanged = true;
              }
            }
          }
        }
      }
      return DataHasChanged;
    }

    public override void UpdateDataToUI() {
      base.UpdateDataToUI();

      ControlHeaderText = m_headerText + " " + m_refInstArgData.DataType;

      // ToLower makes the tasks check case-insensitive, while the partadv check below must match
      // exactly.
      if (m_refInstArgData.DataType.ToLower() == "tasks") {
        m_grTaskList.Text = Resources.GROUP_TaskList;
        TasksFillDataList(true);
        // The default description is then overwritten with an expression and array length taken
        // from the checkboxes, which are all checked at this point.
        _GenericData = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(m_refInstArgData.DataType);
        _GenericData.Expression = CreateTaskListExpression();
        _GenericData.ArrayLength = TaskListArrayLength();
      } else {
        m_grTaskList.Text = Resources.GROUP_CreateInTasks;
        TasksFillDataList(false);
        new CreateGenericData(m_refLgTask.Task);
        if (m_refInstArgData.DataType == "partadv") {
          _GenericData = m_refLgTask.GetDefaultPartAdvData;
        } else {
          _GenericData = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(m_refInstArgData.DataType);
        }
      }

      // This indicates that there is an initial name that is being created from a selected target
      // This item will be saved and then when the window returns to the ListBox for targets,
      // The new item will be selected and idealy moved to.
      if (m_initName != string.Empty) {
        // A supplied initial name is turned into a valid RAPID name. Otherwise, the default
        // description's name is made valid for this data type.
        _GenericData.DataName = m_refLgTask.GetValidRapidName(string.Empty, m_initName, 1);
      } else {
        _GenericData.DataName = m_refLgTask.GetValidGenericDataName(m_refInstArgData.DataType, _GenericData.DataName);
      }
      m_tbDataName.Text = _GenericData.DataName;
      m_tbExpression.Text = _GenericData.Expression;
      m_tbDataName.Focus();

      FillStorageTypeList(m_cmbStorageType, m_refInstArgData.AccessMode);
      // The description's storage type is selected only when AccessMode offers it; otherwise the
      // first offered entry is selected.
      if (m_cmbStorageType.Items.Contains((RapidStorageType)_GenericData.RapidStorageType)) {
        m_cmbStorageType.SelectedItem = (RapidStorageType)_GenericData.RapidStorageType;
      } else {
        m_cmbStorageType.SelectedIndex = 0;
      }
      LayoutArgControls();
    }

    public override void ApplyChanges() {
      base.ApplyChanges();
      try {
        // Exceptions are swallowed. If the storage-type cast throws, the name assignment after it
        // is skipped too.
        _GenericData.RapidStorageType = (int)m_cmbStorageType.SelectedItem;
        _GenericData.DataName = m_tbDataName.Text;
      } catch (Exception) {
      }
    }

    /// <summary>
    /// Offers four storage types for in-out arguments, three for input or optional arguments, and
    /// two for output arguments; any other mode leaves the list empty. The order matters because
    /// UpdateDataToUI falls back to the first entry.
    /// </summary>
    private void FillStorageTypeList(ComboBox Cb, ParameterAccessMode AccessMode) {
      Cb.Items.Clear();
      switch (AccessMode) {
        case ParameterAccessMode.InputOutput:
          Cb.Items.Add((RapidStorageType)0);
          Cb.Items.Add((RapidStorageType)3);
          Cb.Items.Add((RapidStorageType)1);
          Cb.Items.Add((RapidStorageType)2);
          break;
        case ParameterAccessMode.Input:
        case ParameterAccessMode.Optional:
          Cb.Items.Add((RapidStorageType)3);
          Cb.Items.Add((RapidStorageType)1);
          Cb.Items.Add((RapidStorageType)2);
          break;
        case ParameterAccessMode.Output:
          Cb.Items.Add((RapidStorageType)1);
          Cb.Items.Add((RapidStorageType)2);
          break;
      }
    }

    private void TasksFillDataList(bool CreateTaskList) {
      m_grTaskList.Controls.Clear();
      m_grTaskList.Tag = CreateTaskList;
      RsIrc5Controller mController = (RsIrc5Controller)_Task.Parent;
      for (int i = 0; i < mController.Tasks.Count; i++) {
        RsTask mTask = mController.Tasks[i];
        CheckBox mCb = new CheckBox();
        // Stores the task index that CreateData uses to find this task again.
        mCb.Tag = i;
        mCb.Text = mTask.Name;// Just use a REF
        // The control's own task is always checked and cannot be unchecked. Other tasks start
        // checked only in task-list mode.
        if (_Task.Name == mTask.Name) {
          mCb.Enabled = false;
          mCb.Checked = true;
        } else {
          mCb.Checked = CreateTaskList;
        }
        this.m_grTaskList.Controls.Add(mCb);
        if (CreateTaskList) {
          // Only task-list mode reacts to checkbox changes, because only there do the checked
          // tasks form the value.
          mCb.CheckedChanged += new EventHandler(taskList_CheckedChanged);
        }
      }
    }

    private void taskList_CheckedChanged(object sender, EventArgs e) {
      m_tbExpression.Text = CreateTaskListExpression();
      _GenericData.ArrayLength = TaskListArrayLength();
    }

    private int TaskListArrayLength() {
      int ReturnVal = 0;
      for (int i = 0; i < m_grTaskList.Controls.Count; i++) {
        if (((CheckBox)m_grTaskList.Controls[i]).Checked) {
          ReturnVal++;
        }
      }
      return ReturnVal;
    }

    /// <summary>
    /// Builds a nested array literal from the checked task names in list order. For example, tasks
    /// A and B checked give [["A"],["B"]], and no checked box gives []. A length of 1 means only
    /// the opening bracket is present, so the first entry gets no comma.
    /// </summary>
    private string CreateTaskListExpression() {
      char mQuote = '\"';
      string mExpression = "[";
      for (int i = 0; i < m_grTaskList.Controls.Count; i++) {
        CheckBox mCb = (CheckBox)m_grTaskList.Controls[i];
        if (mCb.Checked) {
          if (mExpression.Length == 1) {
            mExpression += "[" + mQuote + mCb.Text + mQuote + "]";
          } else {
            mExpression += ",[" + mQuote + mCb.Text + mQuote + "]";
          }
        }
      }
      mExpression += "]";
      return mExpression;
    }

    private void LayoutArgControls() {
      int HorGap = 4;
      // Checkboxes are stacked from y = 12 at the group's inner width. For example, three boxes 24
      // high end at 84, so the group becomes 88 high.
      int VertGap = 3 * HorGap;
      if (m_grTaskList.Controls.Count > 0) {
        for (int i = 0; i < m_grTaskList.Controls.Count; i++) {
          m_grTaskList.Controls[i].Location = new Point(HorGap, VertGap);
          m_grTaskList.Controls[i].Width = m_grTaskList.Width - 2 * HorGap;
          VertGap += m_grTaskList.Controls[i].Height;
        }
        m_grTaskList.Height = VertGap + HorGap;
        VertGap = m_grTaskList.Top + m_grTaskList.Height + HorGap;

        m_grTaskList.Visible = true;
        m_tbExpression.Enabled = false;//still show the array
      } else {
        VertGap = m_tbExpression.Top + m_tbExpression.Height + HorGap;
        m_grTaskList.Visible = false;
        // Without a task list, the expression stays editable only when it is empty and the type is
        // not syncident.
        if ((m_tbExpression.Text != string.Empty) || (_GenericData.DataType.ToLower() == "syncident")) {
          m_tbExpression.Enabled = false;
        } else {
          m_tbExpression.Enabled = true;
        }
      }
    }
  }
}
