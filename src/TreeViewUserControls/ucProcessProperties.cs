/*
 * Runs an editing session for the argument values of arc-process instructions shown in grids,
 * following the IEditableObject BeginEdit, EndEdit and CancelEdit cycle. BeginEdit snapshots the
 * six per-type argument arrays and reads the changed cell according to whichever mode flag is set.
 * It passes the motion type, parameter name and new text to Update_editedInstructionArgumentList,
 * which stores the array returned by HandleChangestoInstructionArgumentData. EndEdit moves the
 * collected arrays into the per-type fields, while CancelEdit restores the snapshot references.
 * Both clear the mode flags and remove the asterisk that BeginEdit appends to the window caption.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.GenericData;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using View = ABB.Robotics.RobotStudio.Environment.View;
using Process = ProcessPac.InstTemplates.Process;

namespace ProcessPac.TreeViewUserControls
{
    /// <summary>
    /// Sets the properties of the arc process selected in the tree view.
    /// </summary>
    public partial class ucProcessProperties : UCBase, IEditableObject
    {
        private RsTask _refRsTask;
        private const string PROCESS_TEMPLATE_CASE = "Process Template Case";
        private LgTask m_refLgTask;
        /// <summary>
        /// The three string dictionaries are exposed through the seamData, weldeData and weaveData
        /// properties; this code only stores them.
        /// </summary>
        private Dictionary<string, string> _seamdata;
        private Dictionary<string, string> _weldedata;
        private Dictionary<string, string> _weavedata;
        private ArcProcessProperties _processProperties;
        /// <summary>
        /// There is one argument array per instruction type. EndEdit replaces each of these with
        /// the edited array for that type, and CancelEdit puts back the matching backup.
        /// </summary>
        private PpInstructionArgumentData[] _airInstructionArgumentDatas;
        private PpInstructionArgumentData[] _approachInstructionArgumentDatas;
        private PpInstructionArgumentData[] _procStartInstructionArgumentDatas;
        private PpInstructionArgumentData[] _procViaInstructionArgumentDatas;
        private PpInstructionArgumentData[] _procEndInstructionArgumentDatas;
        private PpInstructionArgumentData[] _departInstructionArgumentDatas;
        /// <summary>
        /// The mode flags IsVirtualArcData, IsprocessData, IsApproachData and IsDepartData select
        /// which grid BeginEdit reads. They are tested in that order, so the first one that is true
        /// decides, and EndEdit and CancelEdit reset all four.
        /// </summary>
        private bool _isVirtualArcData;
        private bool _isprocessData;
        /// <summary>
        /// The backups hold the array references taken at the start of BeginEdit, so they point to
        /// the same arrays rather than to copies. CancelEdit assigns them back, and EndEdit sets
        /// them to null once a change is committed.
        /// </summary>
        private PpInstructionArgumentData[] _airInstructionArgumentDatasBackup;
        private PpInstructionArgumentData[] _approachInstructionArgumentDatasBackup;
        private PpInstructionArgumentData[] _procStartInstructionArgumentDatasBackup;
        private PpInstructionArgumentData[] _procViaInstructionArgumentDatasBackup;
        private PpInstructionArgumentData[] _procEndInstructionArgumentDatasBackup;
        private PpInstructionArgumentData[] _departInstructionArgumentDatasBackup;
        /// <summary>
        /// Set in BeginEdit in virtual-arc mode from the current process parameters, only when it
        /// is still null. EndEdit and CancelEdit reset it to null.
        /// </summary>
        private ArcProcessParameters _updatedProcessParameters;
        private bool _onInitialLoad;
        private bool _isDataChanged;
        private Dictionary<string, PpActiveMotionType> _approachInstructionsList;
        private Dictionary<string, PpActiveMotionType> _departInstructionsList;
        private PpGenericDataDescription _mrefGenData;
        private PpRapidExpressionEditor _mStationDataExpressionEditor;
        /// <summary>
        /// Motion types touched during the session. EndEdit applies the edited arrays only when
        /// this list has as many entries as _editedInstructionArgumentList.
        /// </summary>
        private List<PpActiveMotionType> _editedInstructions;
        /// <summary>
        /// Edited argument arrays keyed per instruction. Approach and Depart entries use the
        /// instruction type followed by the instruction name, for example "Approach" + "X" gives
        /// "ApproachX". All other types use the motion type's ToString().
        /// </summary>
        private Dictionary<string, PpInstructionArgumentData[]> _editedInstructionArgumentList;
        private Process _applicationTemplate;
        /// <summary>
        /// A pending parameter name and value that BeginEdit applies to every instruction in
        /// cboInstructionName. After use it is reset to default.
        /// </summary>
        private KeyValuePair<string, string> _changedProcessDataValue;
        private bool _isApproachData;
        private bool _isDepartData;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel_ProcessDefenition;
        private TabControl tabControl_ProcessDefenition;
        private TabPage tabPageGeneralData;
        private TableLayoutPanel tableLayoutPanel_GeneralData;
        private TableLayoutPanel tableLayoutPanel_GeneralDataLeft;
        private GroupBox grpBoxSimulationData;
        private DataGridView dgrdvSimulationData;
        private GroupBox grpBoxArcProcess;
        private DataGridView dgrdvArcProcess;
        private GroupBox grpBox_ObjConfig;
        private DataGridView dgrdvObjConfig;
        private TabPage tabPageProcessData;
        private TableLayoutPanel tableLayoutPanel_ProcessData;
        private ComboBox DISCARD;
        private TabPage tabPage_GeneralInstructions;
        private TableLayoutPanel tableLayoutPanel_GeneralInstructions;
        private ComboBox cboApproachDepartPosition;
        private Timer tiUpdateData;
        private ToolTip m_ToolTip;
        private TableLayoutPanel tableLayoutPanel_GeneralInstructionsRight;
        private GroupBox grpBoxApproachDepart;
        private TableLayoutPanel tableLayoutPanel_GeneralInstructionsLeft_Child;
        private TableLayoutPanel tableLayoutPanel_GeneralDataRight;
        private GroupBox grpBox_ToolPosition;
        private TableLayoutPanel TblLytPnl_ToolPosition;
        private TableLayoutPanel tableLayoutPanel_Child_ToolPosition;
        private ComboBox comboBox_ToolPositionOptions;
        private Panel panelToolPositionTorch;
        private TableLayoutPanel tableLayoutPanel_ToolOffset;
        private TableLayoutPanel tableLayoutPanel1_Child_ToolPositionAngle;
        private GroupBox grpBox_PowerSource;
        private TableLayoutPanel tableLayoutPanel_PowerSource;
        private TextBox txtPowerSourceManufacturer;
        private Label lblPowerSourceName;
        private Label lblPowerSourceManufacturer;
        private TextBox txtPowerSourceName;
        private ToolTip m_FixedToolTip;
        private GroupBox m_grInstructionsAfter;
        private TextBox m_InstructionsAfter;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBox_ProcessInstruction;
        private TableLayoutPanel tableLayoutPanel_ProcessDataRight;
        /// <summary>
        /// Its items are cast to PpActiveMotionType in BeginEdit, both singly as SelectedItem and
        /// all together when a pending process-data value is spread.
        /// </summary>
        private ComboBox cboInstructionName;
        /// <summary>
        /// Process-instruction grid. BeginEdit takes the parameter name from the column just left
        /// of the current cell.
        /// </summary>
        private DataGridView dgrdvProcessInstructions;
        private ComboBox cboRSProcessDefenitions;
        private TableLayoutPanel tableLayoutPanel4;
        private Button btnUpdate;
        private Button btnOk;
        private Button btnCancel;
        private TableLayoutPanel tableLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel3;
        private NumericTextBoxArray numericUpDown_Torch;
        private NumericTextBoxArray numericUpDown_Angle;
        private NumericTextBoxArray numericUpDown_ApproachOffset;
        private NumericTextBoxArray numericUpDown_DepartOffset;
        private TableLayoutPanel tableLayoutPanel9;
        private TableLayoutPanel tableLayoutPanel10;
        private TableLayoutPanel tableLayoutPanel12;
        /// <summary>
        /// Its items are KeyValuePair&lt;string, PpActiveMotionType&gt;, and BeginEdit uses the
        /// pair's Value as the approach motion type.
        /// </summary>
        private ComboBox cboGeneralInstructionNames;
        private Label lblApproachInstruction;
        /// <summary>
        /// Approach grid, read by BeginEdit the same way as the process grid, column to the left
        /// for the name.
        /// </summary>
        private DataGridView dgrdvGeneralInstructions;
        private GroupBox groupBox2;
        private DataGridView dgrdvDepartInstructions;
        private TableLayoutPanel tableLayoutPanel13;
        /// <summary>
        /// Holds the same KeyValuePair items as the approach combo, but for depart instructions.
        /// </summary>
        private ComboBox cboDepartInstructionNames;
        private Label lblDepartInstruction;
        private CheckBox chkBoxAddDepart;
        private CheckBox chkBoxAddApproach;
        private TableLayoutPanel tableLayoutPanelApproachOutermost;
        private TableLayoutPanel tableLayoutPanelDepartOutermost;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_ParameterName;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_GenaralInstr;
        private Button btnImport;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column5;
        private Button btnSaveCaseAs;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private NumericTextBoxArray numericUpDown_Offset;
        private Label lblProcessDefenitionsName;
        private TextBox txtDescription;
        private TableLayoutPanel tableLayoutPanel14;
        private Label label1;
        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tableLayoutPanel8;
        private Label lblProcessDataType;
        private Label lblProcessDataName;
        private DataGridView dgrvProcessData;
        private TableLayoutPanel tableLayoutPanel6;
        private Label lblProcessDefenitions;
        private Button btnSaveAs;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_ParamName;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_InstrName;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_Btn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblVirtualArcCases;
        private Label lblCaseName;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private Label lblHash;

        /// <summary>
        /// Gets or sets a flag indicating whether the default approach is enabled.
        /// </summary>
        public bool IsDefaultApproachEnabled { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the default depart is enabled.
        /// </summary>
        public bool IsDefaultDepartEnabled { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the default approach and depart data are loaded.
        /// </summary>
        public bool IsDefaultApproachDepartLoaded { get; private set; }
        /// <summary>
        /// Gets or sets a flag indicating whether the initial load for approach is completed.
        /// </summary>
        public bool IsInitialLoadApproach { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the initial load for depart is completed.
        /// </summary>
        public bool IsInitialLoadDepart { get; set; }

        /// <summary>
        /// Selects the virtual-arc branch of BeginEdit, which only seeds UpdatedProcessParameters
        /// and records no argument change.
        /// </summary>
        public bool IsVirtualArcData { get { return _isVirtualArcData; } set { _isVirtualArcData = value; } }
        /// <summary>
        /// Selects the process-data branch of BeginEdit. That branch also clears this flag itself
        /// after spreading a pending value to all instructions.
        /// </summary>
        public bool IsprocessData { get { return _isprocessData; } set { _isprocessData = value; } }
        /// <summary>
        /// Gets or sets updated the process parameters.
        /// </summary>
        /// <value>The updated process parameters.</value>
        public ProcessPac.InstTemplates.ArcProcessParameters UpdatedProcessParameters { get => _updatedProcessParameters; set => _updatedProcessParameters = value; }
        public bool OnInitialLoad { get => _onInitialLoad; set => _onInitialLoad = value; }
        /// <summary>
        /// Set to true by BeginEdit whenever an argument update is recorded. EndEdit commits
        /// nothing while it is false.
        /// </summary>
        public bool IsDataChanged { get => _isDataChanged; set => _isDataChanged = value; }



        /// <summary>
        /// These properties expose the per-type argument arrays that BeginEdit backs up and EndEdit
        /// replaces.
        /// </summary>
        public PpInstructionArgumentData[] _DepartInstructionArgumentDatas { get => _departInstructionArgumentDatas; set => _departInstructionArgumentDatas = value; }
        public PpInstructionArgumentData[] _ProcEndInstructionArgumentDatas { get => _procEndInstructionArgumentDatas; set => _procEndInstructionArgumentDatas = value; }
        public PpInstructionArgumentData[] _ProcViaInstructionArgumentDatas { get => _procViaInstructionArgumentDatas; set => _procViaInstructionArgumentDatas = value; }
        public PpInstructionArgumentData[] _AirInstructionArgumentDatas { get => _airInstructionArgumentDatas; set => _airInstructionArgumentDatas = value; }
        public PpInstructionArgumentData[] _ApproachInstructionArgumentDatas { get => _approachInstructionArgumentDatas; set => _approachInstructionArgumentDatas = value; }
        public PpInstructionArgumentData[] _ProcStartInstructionArgumentDatas { get => _procStartInstructionArgumentDatas; set => _procStartInstructionArgumentDatas = value; }
        internal Dictionary<string, PpActiveMotionType> ApproachInstructionsList { get => _approachInstructionsList; set => _approachInstructionsList = value; }
        internal Dictionary<string, PpActiveMotionType> DepartInstructionsList { get => _departInstructionsList; set => _departInstructionsList = value; }

        public Dictionary<string, string> weldeData
        {
            get => _weldedata;
            set => _weldedata = value;
        }
        public Dictionary<string, string> weaveData
        {
            get => _weavedata;
            set => _weavedata = value;
        }
        public Dictionary<string, string> seamData
        {
            get => _seamdata;
            set => _seamdata = value;
        }

        public RsTask RefRsTask { get => _refRsTask; set => _refRsTask = value; }

        /// <summary>
        /// Gets or sets the application template.
        /// </summary>
        /// <value>The application template.</value>
        public Process ApplicationTemplate { get => _applicationTemplate; set => _applicationTemplate = value; }

        /// <summary>
        /// Gets or sets the ref lg task.
        /// </summary>
        /// <value>The ref lg task.</value>
        public LgTask RefLgTask
        {
            get => m_refLgTask;
            set
            {
                m_refLgTask = value;
                // When no generic data description is assigned, the setter only stores the task.
                if (_mrefGenData == null)
                    return;
                RsIrc5Controller rsController = (RsIrc5Controller)m_refLgTask.Task.Parent;
            }
        }
        /// <summary>
        /// Sets the ref gen data.
        /// </summary>
        /// <value>The ref gen data.</value>
        public PpGenericDataDescription RefGenData
        {
            get => _mrefGenData;
            set
            {
                // Assigning null stores null but leaves any earlier expression editor in place.
                _mrefGenData = value;
                if (_mrefGenData == null)
                    return;

                // A new expression editor is built from the description's data name, data type and
                // expression each time a non-null value is assigned.
                _mStationDataExpressionEditor = new PpRapidExpressionEditor(_mrefGenData.DataName, _mrefGenData.DataType, _mrefGenData.Expression);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is approach data.
        /// </summary>
        /// <value><c>true</c> if this instance is approach data; otherwise, <c>false</c>.</value>
        public bool IsApproachData
        {
            get => _isApproachData;
            set
            {
                _isApproachData = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is depart data.
        /// </summary>
        /// <value><c>true</c> if this instance is depart data; otherwise, <c>false</c>.</value>
        public bool IsDepartData { get => _isDepartData; set => _isDepartData = value; }
        public string CaseFile { get => caseFile; set => caseFile = value; }

        #region Process data validations and Field Property Setup and data load from db

        /// <summary>
        /// Begins the edit.
        /// </summary>
        public void BeginEdit()
        {
            try
            {
                // The snapshot is taken on every BeginEdit call, not only the first one. A second
                // call before EndEdit or CancelEdit therefore overwrites the earlier backup.
                _airInstructionArgumentDatasBackup = _AirInstructionArgumentDatas;
                _approachInstructionArgumentDatasBackup = _ApproachInstructionArgumentDatas;
                _procStartInstructionArgumentDatasBackup = _ProcStartInstructionArgumentDatas;
                _procViaInstructionArgumentDatasBackup = _ProcViaInstructionArgumentDatas;
                _procEndInstructionArgumentDatasBackup = _ProcEndInstructionArgumentDatas;
                _departInstructionArgumentDatasBackup = _DepartInstructionArgumentDatas;
                // selMotionType stays null in virtual-arc mode and when the process-data branch
                // uses a pending value. That sends control to the "apply to all instructions" path
                // below, or to no update at all.
                PpActiveMotionType selMotionType = null;
                string cellValue = string.Empty;
                int lCellIndex;
                object cellParamName = default;
                KeyValuePair<string, string> defaultKeyvaluePair = default;
                // Virtual-arc mode builds UpdatedProcessParameters once from
                // _processProperties.ProcessParameters, when both allow it. No motion type is
                // chosen, so no argument array changes in this mode.
                if (IsVirtualArcData)
                {
                    if (UpdatedProcessParameters == null)
                    {
                        if (_processProperties.ProcessParameters != null)
                            UpdatedProcessParameters = new ArcProcessParameters(_processProperties.ProcessParameters);
                    }
                }
                else if (IsprocessData)
                {
                    // A non-null key means a value was queued for all process instructions. Every
                    // combo item is marked edited, and the queued pair replaces the cell lookup.
                    if (_changedProcessDataValue.Key != null)
                    {
                        // Contains guards against duplicates, so each motion type appears once in
                        // _editedInstructions however often it is edited.
                        foreach (var item in cboInstructionName.Items)
                        {
                            if (!_editedInstructions.Contains(item))
                                _editedInstructions.Add((PpActiveMotionType)item);
                        }
                        cellParamName = _changedProcessDataValue.Key;
                        cellValue = _changedProcessDataValue.Value;
                    }
                    else
                    {
                        // Only the selected process instruction is marked edited. Its parameter
                        // name and value come from the current cell of the process grid.
                        if (!_editedInstructions.Contains((PpActiveMotionType)cboInstructionName.SelectedItem))
                            _editedInstructions.Add((PpActiveMotionType)cboInstructionName.SelectedItem);

                        selMotionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                        cellValue = dgrdvProcessInstructions.CurrentCell != null && dgrdvProcessInstructions.CurrentCell.Value != null ? dgrdvProcessInstructions.CurrentCell.Value.ToString() : string.Empty;
                        // The parameter name sits one column to the left of the edited value. For
                        // example, an edit in column 2 gives index 1, and the name is read from
                        // column 1 of the current row.
                        lCellIndex = dgrdvProcessInstructions.CurrentCell.ColumnIndex - 1;

                        cellParamName = dgrdvProcessInstructions.CurrentRow != null ? dgrdvProcessInstructions.CurrentRow.Cells[lCellIndex].Value : null;
                    }
                }
                else if (IsApproachData)
                {
                    // The selected combo entry is a key/value pair, and only its motion type is
                    // used. A null Value skips the edited-list entry and the update below.
                    selMotionType = ((KeyValuePair<string, PpActiveMotionType>)cboGeneralInstructionNames.SelectedItem).Value;
                    if (selMotionType != null && !_editedInstructions.Contains(selMotionType))
                        _editedInstructions.Add(selMotionType);

                    cellValue = dgrdvGeneralInstructions.CurrentCell != null && dgrdvGeneralInstructions.CurrentCell.Value != null ? dgrdvGeneralInstructions.CurrentCell.Value.ToString() : string.Empty;
                    // With no current cell the index falls back to 0, the first column. An edit in
                    // column 0 gives -1, and then the guard on the next line makes the parameter
                    // name null.
                    lCellIndex = (dgrdvGeneralInstructions.CurrentCell != null) ? dgrdvGeneralInstructions.CurrentCell.ColumnIndex - 1 : 0;
                    // A null parameter name lets HandleChangestoInstructionArgumentData return the
                    // array unchanged.
                    cellParamName = dgrdvGeneralInstructions.CurrentRow != null && lCellIndex > -1 ? dgrdvGeneralInstructions.CurrentRow.Cells[lCellIndex].Value : null;
                }
                else if (IsDepartData)
                {
                    // Depart mirrors the approach branch, using the depart combo and grid.
                    selMotionType = ((KeyValuePair<string, PpActiveMotionType>)cboDepartInstructionNames.SelectedItem).Value;
                    if (selMotionType != null && !_editedInstructions.Contains(selMotionType))
                        _editedInstructions.Add(selMotionType);

                    cellValue = dgrdvDepartInstructions.CurrentCell != null && dgrdvDepartInstructions.CurrentCell.Value != null ? dgrdvDepartInstructions.CurrentCell.Value.ToString() : string.Empty;
                    lCellIndex = (dgrdvDepartInstructions.CurrentCell != null) ? dgrdvDepartInstructions.CurrentCell.ColumnIndex - 1 : 0;
                    cellParamName = dgrdvDepartInstructions.CurrentRow != null && lCellIndex > -1 ? dgrdvDepartInstructions.CurrentRow.Cells[lCellIndex].Value : null;
                }

                // A single motion type is updated when one was chosen. Otherwise a queued
                // process-data pair, if present, is applied to every instruction in
                // cboInstructionName.
                if (selMotionType != null)
                {
                    Update_editedInstructionArgumentList(selMotionType, cellParamName, cellValue);
                    _isDataChanged = true;
                }
                else if (!_changedProcessDataValue.Equals(defaultKeyvaluePair))
                {
                    // Each instruction gets the same parameter name and value, so a parameter
                    // shared by several process instructions changes in all of them in one edit.
                    foreach (PpActiveMotionType item in cboInstructionName.Items.Cast<object>().ToList())
                    {
                        selMotionType = item;
                        Update_editedInstructionArgumentList(selMotionType, cellParamName, cellValue);
                    }
                    // Clearing the pair and IsprocessData stops the next BeginEdit from applying
                    // the same value again.
                    _changedProcessDataValue = default;
                    _isDataChanged = true;
                    IsprocessData = false;
                }

                // The caption is marked only when a window is active and a header text is known.
                if (Window.ActiveWindow != null && ControlHeaderText != null)
                {
                    Window.ActiveWindow = ParentObject as Window;
                    // The EndsWith check adds the asterisk once. Repeated edits leave "Name*" as
                    // it is rather than producing "Name**".
                    if (!ControlHeaderText.EndsWith("*") && _isDataChanged)
                    {
                        UcDataChanged = true;
                        Window.ActiveWindow.Caption = ControlHeaderText + "*";
                    }
                }
            }
            catch (System.IndexOutOfRangeException ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, "UcprocessProperties Begin edit", ex.Message);
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, "UcprocessProperties Begin edit", ex.Message);
            }
        }

        /// <summary>
        /// Stores the array returned by HandleChangestoInstructionArgumentData under the
        /// instruction's key. In every branch the key ends up mapped to this latest array, whether
        /// it was new, replaced or the dictionary was empty.
        /// </summary>
        private void Update_editedInstructionArgumentList(PpActiveMotionType selMotionType, object cellParamName, string cellValue)
        {
            // The returned array may be the one already stored for this key. It is then edited in
            // place and stored again under the same key.
            PpInstructionArgumentData[] editedArgumentData = HandleChangestoInstructionArgumentData(selMotionType, cellParamName, cellValue);
            string combinedinstInstrucName = null;
            // Approach and Depart entries include the instruction name in the key, so different
            // approach or depart instructions keep separate entries. Other types are keyed only by
            // the motion type's string form.
            if (selMotionType.InstructionType == LgTarget.e_InstructionType.Approach || selMotionType.InstructionType == LgTarget.e_InstructionType.Depart)
            {
                combinedinstInstrucName = selMotionType.InstructionType + selMotionType.InstructionName;

                // Remove followed by Add replaces an existing entry, which gives the same result
                // as assigning through the indexer.
                if (_editedInstructionArgumentList.Count > 0)
                {
                    if (!_editedInstructionArgumentList.ContainsKey(combinedinstInstrucName))
                        _editedInstructionArgumentList.Add(combinedinstInstrucName, editedArgumentData);
                    else
                    {
                        _editedInstructionArgumentList.Remove(combinedinstInstrucName);
                        _editedInstructionArgumentList.Add(combinedinstInstrucName, editedArgumentData);
                    }
                }
                else
                {
                    if (!_editedInstructionArgumentList.ContainsKey(combinedinstInstrucName))
                        _editedInstructionArgumentList.Add(combinedinstInstrucName, editedArgumentData);
                }
            }
            else
            {
                // This branch covers ProcStart, ProcVia, ProcEnd, Air and any other non-approach,
                // non-depart type, keyed by selMotionType.ToString().
                if (_editedInstructionArgumentList.Count > 0)
                {
                    if (!_editedInstructionArgumentList.ContainsKey(selMotionType.ToString()))
                        _editedInstructionArgumentList.Add(selMotionType.ToString(), editedArgumentData);
                    else
                    {
                        _editedInstructionArgumentList.Remove(selMotionType.ToString());
                        _editedInstructionArgumentList.Add(selMotionType.ToString(), editedArgumentData);
                    }
                }
                else
                {
                    if (!_editedInstructionArgumentList.ContainsKey(selMotionType.ToString()))
                        _editedInstructionArgumentList.Add(selMotionType.ToString(), editedArgumentData);
                }
            }

        }

        /// <summary>
        /// Finds the argument array for the motion type and sets the argument whose ParameterName
        /// equals cellParamName. It prefers the array already edited this session and otherwise
        /// uses GetArgDataArray for the instruction type's numeric value. The array is returned
        /// even when nothing changed.
        /// </summary>
        private PpInstructionArgumentData[] HandleChangestoInstructionArgumentData(PpActiveMotionType selMotionType, object cellParamName, string cellValue)
        {
            PpInstructionArgumentData[] toChangeArgumentData = null;
            // With a null dictionary no array is looked up, and the method returns null.
            if (_editedInstructionArgumentList != null)
            {
                // The lookup key follows the same rule as Update_editedInstructionArgumentList, so
                // a second edit of the same instruction builds on the first.
                if (!(selMotionType.InstructionType == LgTarget.e_InstructionType.Approach || selMotionType.InstructionType == LgTarget.e_InstructionType.Depart))
                {
                    if (_editedInstructionArgumentList.ContainsKey(selMotionType.ToString()))
                        _editedInstructionArgumentList.TryGetValue(selMotionType.ToString(), out toChangeArgumentData);
                    else
                        toChangeArgumentData = GetArgDataArray((int)selMotionType.InstructionType);
                }
                else
                {
                    string instInstrucName = selMotionType.InstructionType + selMotionType.InstructionName;
                    if (_editedInstructionArgumentList.ContainsKey(instInstrucName))
                        _editedInstructionArgumentList.TryGetValue(instInstrucName, out toChangeArgumentData);
                    else
                        toChangeArgumentData = GetArgDataArray((int)selMotionType.InstructionType);
                }
            }
            // Nothing is changed when no array was found or no parameter name is known. The array,
            // or null, is still returned.
            if (toChangeArgumentData != null && cellParamName != null)
            {
                foreach (var argData in toChangeArgumentData)
                {
                    // cellParamName is an object, so the match holds only when it is a string with
                    // the same text as ParameterName.
                    if (argData.ParameterName.Equals(cellParamName))
                    {
                        // Non-empty text is normalised by base type: num values go through
                        // Helper.RapidNumValue with the argument's InitValue, and string values
                        // through Helper.RapidStringValue. Empty text is stored as it is.
                        if (cellValue.Length > 0)
                        {
                            if (argData.BaseDataType.Equals("num"))
                                cellValue = Helper.RapidNumValue(cellValue, argData.InitValue, false);
                            else if (argData.BaseDataType.Equals("string"))
                                cellValue = Helper.RapidStringValue(cellValue);
                        }
                        // An argument is updated and flagged Modified only when the normalised
                        // text differs from its current Value.
                        if (cellValue != argData.Value)
                        {
                            argData.Value = cellValue;
                            argData.Modified = true;
                            // Optional arguments are enabled only while they hold non-blank text,
                            // so clearing one to "" or to spaces disables it. Required arguments
                            // are always enabled.
                            if (argData.Optional && argData.Value.Length > 0 && !string.IsNullOrEmpty(argData.Value.Trim()))
                                argData.Enabled = true;
                            else if (argData.Optional)
                                argData.Enabled = false;
                            else
                                argData.Enabled = true;
                            // The loop stops after the first argument that actually changes. An
                            // argument with the same name and the same value does not stop the
                            // search.
                            break;
                        }
                    }
                }
            }

            return toChangeArgumentData;
        }

        /// <summary>
        /// Cancel the changes
        /// </summary>
        public void CancelEdit()
        {
            try
            {
                // The references saved by the last BeginEdit are restored to all six per-type
                // arrays.
                _AirInstructionArgumentDatas = _airInstructionArgumentDatasBackup;
                _ApproachInstructionArgumentDatas = _approachInstructionArgumentDatasBackup;
                _ProcStartInstructionArgumentDatas = _procStartInstructionArgumentDatasBackup;
                _ProcViaInstructionArgumentDatas = _procViaInstructionArgumentDatasBackup;
                _ProcEndInstructionArgumentDatas = _procEndInstructionArgumentDatasBackup;
                _DepartInstructionArgumentDatas = _departInstructionArgumentDatasBackup;
                // Fresh collections drop every edited instruction and array, so the next session
                // starts with an empty state.
                _editedInstructions = new List<PpActiveMotionType>();
                _editedInstructionArgumentList = new Dictionary<string, PpInstructionArgumentData[]>();
                _isDataChanged = false;
                UcDataChanged = false;

                // All four mode flags and UpdatedProcessParameters are reset, so the next
                // BeginEdit depends only on the flags set after this call.
                IsVirtualArcData = false;
                IsApproachData = false;
                IsDepartData = false;
                IsprocessData = false;
                UpdatedProcessParameters = null;

                // Unlike EndEdit, the caption is touched only when a parent object exists.
                if (ParentObject != null)
                {
                    Window.ActiveWindow = ParentObject as Window;
                    if (Window.ActiveWindow != null)
                    {
                        var headertext = Window.ActiveWindow.Caption;
                        // Remove(IndexOf('*')) cuts the caption at its first asterisk. For
                        // example, "Process*" becomes "Process".
                        if (headertext.EndsWith("*"))
                            Window.ActiveWindow.Caption = headertext.Remove(headertext.IndexOf('*'));
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("UcprocessProperties Cancel edit", ex.Message);
            }
        }

        /// <summary>
        /// End the changes
        /// </summary>
        public void EndEdit()
        {
            try
            {
                // With no recorded change, EndEdit does nothing. The flags, backups and edited
                // collections are left as they are.
                if (_isDataChanged)
                {
                    // Dropping the backups makes the edit final, so a CancelEdit after this point
                    // restores null references.
                    _airInstructionArgumentDatasBackup = null;
                    _approachInstructionArgumentDatasBackup = null;
                    _procStartInstructionArgumentDatasBackup = null;
                    _procViaInstructionArgumentDatasBackup = null;
                    _procEndInstructionArgumentDatasBackup = null;
                    _departInstructionArgumentDatasBackup = null;
                    // The arrays are copied into the per-type fields only when every edited motion
                    // type has a matching dictionary entry by count. Otherwise the fields keep
                    // their values, while the flags below are still reset.
                    if (_editedInstructions.Count == _editedInstructionArgumentList.Count)
                    {
                        foreach (var item in _editedInstructions)
                        {
                            // For each edited type the per-type field is replaced by the stored
                            // array. If several edited items share a type, the last one in the
                            // list wins.
                            switch (item.InstructionType)
                            {
                                case LgTarget.e_InstructionType.ProcStart:
                                    _ProcStartInstructionArgumentDatas = null;
                                    // Non-approach and non-depart items are looked up by their
                                    // ToString(), the key used when they were stored.
                                    _ProcStartInstructionArgumentDatas = _editedInstructionArgumentList[item.ToString()];
                                    break;
                                case LgTarget.e_InstructionType.ProcVia:
                                    _ProcViaInstructionArgumentDatas = null;
                                    _ProcViaInstructionArgumentDatas = _editedInstructionArgumentList[item.ToString()];
                                    break;
                                case LgTarget.e_InstructionType.ProcEnd:
                                    _ProcEndInstructionArgumentDatas = null;
                                    _ProcEndInstructionArgumentDatas = _editedInstructionArgumentList[item.ToString()];
                                    break;
                                case LgTarget.e_InstructionType.Air:
                                    _AirInstructionArgumentDatas = null;
                                    _AirInstructionArgumentDatas = _editedInstructionArgumentList[item.ToString()];
                                    break;
                                case LgTarget.e_InstructionType.Approach:
                                    _ApproachInstructionArgumentDatas = null;
                                    // For approach and depart items, the key is built from the
                                    // type name followed by the item's string form.
                                    string instInstrucName = LgTarget.e_InstructionType.Approach.ToString() + item;
                                    _ApproachInstructionArgumentDatas = _editedInstructionArgumentList[instInstrucName];
                                    break;
                                case LgTarget.e_InstructionType.Depart:
                                    _DepartInstructionArgumentDatas = null;
                                    instInstrucName = LgTarget.e_InstructionType.Depart.ToString() + item;
                                    _DepartInstructionArgumentDatas = _editedInstructionArgumentList[instInstrucName];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // The edited list and dictionary are not cleared here, so entries from this
                    // session remain for later edits.
                    _isDataChanged = false;
                    UcDataChanged = false;
                    IsVirtualArcData = false;
                    IsApproachData = false;
                    IsDepartData = false;
                    IsprocessData = false;
                    UpdatedProcessParameters = null;

                    // The active window is set from ParentObject, and the caption asterisk is
                    // removed as in CancelEdit.
                    Window.ActiveWindow = ParentObject as Window;
                    if (Window.ActiveWindow != null)
                    {
                        var headertext = Window.ActiveWindow.Caption;
                        // For example, "Weld case*" becomes "Weld case". Text from the first
                        // asterisk onward is removed.
                        if (headertext.EndsWith("*"))
                            Window.ActiveWindow.Caption = headertext.Remove(headertext.IndexOf('*'));
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("UcprocessProperties End edit", ex.Message);
            }
        }
        #endregion
    }
}
