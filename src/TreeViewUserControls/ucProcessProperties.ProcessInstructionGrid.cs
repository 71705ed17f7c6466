/*
 * Drives the instruction-argument grids of the process properties control. It fills combo-box
 * cells with argument choices and reacts when the user picks a value, including a create-new-data
 * entry that opens a modal dialog. It tracks unsaved changes through the Save As and Update
 * buttons and loads the components of a referenced data declaration into the process data grid.
 * Each combo carries a ComboBoxTagInfo in its Tag; GetArgDataArray and the tag's Index pick the
 * PpInstructionArgumentData behind it. Process data then flows through CreateProcessDataGroup,
 * FetchSelectedProcessData and BuildSelectedProcessDataStuctureforGrid, which share
 * _mStationDataExpressionEditor, so Fetch must run before Build.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.GenericData;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using ProcessPac.TreeViewUserControls;
using Process = ProcessPac.InstTemplates.Process;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : UCBase, IEditableObject
    {
        /// <summary>
        /// Rebuilds a combo cell's items from one argument and picks its value. A "switch" gets a
        /// disabled/enabled pair chosen by Enabled. A string base type gets the current value only
        /// when Enabled. Num and all other types add the current value (optional ones only when
        /// Enabled) and, when data-referenced, a create-new entry. Optional arguments of other
        /// types also get a leading empty entry. Items are cleared first, so repeated calls never
        /// stack entries.
        /// </summary>
        private void FillDefaultArgumentList(DataGridViewComboBoxCell cb, PpInstructionArgumentData argData)
        {
            cb.Items.Clear();
            // DataType is compared case-sensitively, while the later BaseDataType checks
            // lower-case the value first, so "Num" and "num" both take the num branch.
            if (argData.DataType == "switch")
            {
                cb.Items.Add(Resources.FUNCTION_DISABLED);
                cb.Items.Add(Resources.FUNCTION_ENABLED);

                if (argData.Enabled)
                {
                    cb.Value = Resources.FUNCTION_ENABLED;
                }
                else
                {
                    cb.Value = Resources.FUNCTION_DISABLED;
                }

                // Writes the chosen display text back into the argument, so Value holds the
                // resource text for enabled or disabled rather than a boolean.
                argData.Value = cb.Value.ToString();
            }
            else if (argData.BaseDataType.ToLower() == "string")
            {
                if (argData.Enabled)
                {
                    cb.Items.Add(argData.Value.ToString());
                }

                // A string argument that is not Enabled leaves the list empty; the cell's Value is
                // then left as it was.
                if (cb.Items.Count > 0)
                {
                    cb.Value = cb.Items[cb.Items.Count - 1];
                }
            }
            else if (argData.BaseDataType.ToLower() == "num")
            {
                // An optional num argument contributes its current value only when Enabled. The
                // create-new entry still appears whenever the argument is data-referenced.
                if (argData.Optional)
                {
                    if (argData.Enabled)
                    {
                        cb.Items.Add(argData.Value.ToString());
                    }

                    if (argData.IsDataReferenced)
                    {
                        cb.Items.Add(Resources.CREATE_NEW_GEN_DATA);
                    }
                }
                else
                {
                    // Unlike the other branches, this adds the Value object itself rather than its
                    // string form.
                    cb.Items.Add(argData.Value);

                    if (argData.IsDataReferenced)
                    {
                        cb.Items.Add(Resources.CREATE_NEW_GEN_DATA);
                    }
                }

                // With a create-new entry present and at least two items, the item before it is
                // selected, so the create entry is not the default. Example: optional, enabled,
                // referenced gives [value, create], and index 0 is chosen. Optional, not enabled,
                // referenced gives [create] only; the count is 1, so the last item, the create
                // entry, is selected.
                if (argData.IsDataReferenced &&
                    cb.Items.Count > 1)
                {
                    cb.Value = cb.Items[cb.Items.Count - 2];
                }
                else if (cb.Items.Count > 0)
                {
                    cb.Value = cb.Items[cb.Items.Count - 1];
                }
            }
            else
            {
                // Optional arguments of other types always get an empty first entry, so the list
                // is never empty and the Count - 1 index below stays valid.
                if (argData.Optional)
                {
                    cb.Items.Add(string.Empty);

                    if (argData.Enabled)
                    {
                        cb.Items.Add(argData.Value.ToString());
                    }

                    if (argData.IsDataReferenced)
                    {
                        cb.Items.Add(Resources.CREATE_NEW_GEN_DATA);
                    }
                }
                else
                {
                    cb.Items.Add(argData.Value.ToString());

                    if (argData.IsDataReferenced)
                    {
                        cb.Items.Add(Resources.CREATE_NEW_GEN_DATA);
                    }
                }

                // Example: optional, not enabled, referenced gives [empty, create], and the empty
                // entry at index 0 is selected. Non-optional, referenced gives [value, create] and
                // selects the value. Non-optional, not referenced gives [value].
                if (argData.IsDataReferenced &&
                    cb.Items.Count > 1)
                {
                    cb.Value = cb.Items[cb.Items.Count - 2];
                }
                else
                {
                    cb.Value = cb.Items[cb.Items.Count - 1];
                }
            }
        }

        // Event(s)
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles selection changes in the process grid's combo editing control. It detaches
            // itself first so that SelectedIndex changes it makes itself do not re-enter it. It
            // reattaches only at the end of the DropDownList path. When Tag is null, the style is
            // not DropDownList or an exception occurs first, it stays detached until
            // EditingControlShowing attaches it again.
            try
            {
                ComboBox cb = (ComboBox) sender;
                cb.SelectedIndexChanged -= cb_SelectedIndexChanged;

                if (cb.Tag != null)
                {
                    // The tag was copied from the grid cell in EditingControlShowing;
                    // InstructionType picks the argument array and Index picks the argument within
                    // it.
                    var _cbTagInfo = (ComboBoxTagInfo) cb.Tag;

                    PpInstructionArgumentData[] _argDataArray = GetArgDataArray(_cbTagInfo.InstructionType);
                    PpInstructionArgumentData _argData = _argDataArray[_cbTagInfo.Index];

                    if (cb.DropDownStyle == ComboBoxStyle.DropDownList)
                    {
                        // The create-new entry is detected by SelectedItem here and by Text in the
                        // next branch; both branches open the same creation dialog.
                        if ((string) cb.SelectedItem == Resources.CREATE_NEW_GEN_DATA)
                        {
                            string argName = string.Empty;
                            int index = 0;
                            // When the user has not typed and a previous selection exists, that
                            // item's text, with its index number removed by
                            // Helper.RemoveIndexNumber, seeds the dialog's name. The index output
                            // is not used further here.
                            if (_cbTagInfo.TextChanged != true &&
                                _cbTagInfo.LastSelectedIndex != -1)
                            {
                                argName = Helper.RemoveIndexNumber(cb.Items[_cbTagInfo.LastSelectedIndex].ToString(), out index);
                            }

                            //Get the current mouse position.
                            var currentdataPos = new Point(MousePosition.X, MousePosition.Y);

                            //Fill mouse position.
                            ucCreateGenData _UcCreateGenData = new ucCreateGenData(_refRsTask, Resources.CREATE_NEW_GEN_DATA, _argData, argName, currentdataPos);

                            FrmBase frmCreateGenData = new FrmBase(_UcCreateGenData, _UcCreateGenData.ControlHeaderText, true, false, true);
                            // Only OK proceeds. The event is sent once with Action 0 before
                            // creation and once more with Action set to 1 afterwards, so listeners
                            // see a start and a completion whether or not CreateData succeeds.
                            if (frmCreateGenData.ShowDialog(UIEnvironment.MainWindow) ==
                                DialogResult.OK)
                            {
                                //Raise Create GenData Event.
                                CreateGenDataEventData = new PathViewEventData(0, ControlHeaderText + " Create: " + _UcCreateGenData.DataName);
                                SendCreateGenDataEvent();

                                // Any existing entry with the new name is removed before it is
                                // added again below, so the list ends with a single copy of that
                                // name.
                                if (cb.Items.Contains(_UcCreateGenData.DataName))
                                {
                                    cb.Items.Remove(_UcCreateGenData.DataName);
                                }

                                // A false result from CreateData restores the previous selection
                                // instead of adding the name.
                                if (_UcCreateGenData.CreateData())
                                {
                                    if (_UcCreateGenData.DataName != string.Empty)
                                    {
                                        cb.Items.Add(_UcCreateGenData.DataName.ToString());
                                        // Selecting the new item does not re-enter this handler
                                        // because it is detached. The name is also added to the
                                        // grid's current combo cell and set as its value. A
                                        // DataGridViewComboBoxCell's value must be one of its
                                        // items, or the grid raises DataError.
                                        cb.SelectedIndex = cb.Items.IndexOf(_UcCreateGenData.DataName.ToString());

                                        // Find the current cell and add the genData to the dropDown.
                                        if (dgrdvProcessInstructions.CurrentCell != null && dgrdvProcessInstructions.CurrentCell is DataGridViewComboBoxCell)
                                        {
                                            (dgrdvProcessInstructions.CurrentCell as DataGridViewComboBoxCell).Items.Add(_UcCreateGenData.DataName.ToString());
                                            (dgrdvProcessInstructions.CurrentCell as DataGridViewComboBoxCell).Value = (dgrdvProcessInstructions.CurrentCell as DataGridViewComboBoxCell).Items[(dgrdvProcessInstructions.CurrentCell as DataGridViewComboBoxCell).Items.IndexOf(_UcCreateGenData.DataName.ToString())];
                                        }
                                    }
                                }
                                else
                                {
                                    // Creation failed; the combo goes back to the index recorded
                                    // before the create entry was picked.
                                    cb.SelectedIndex = _cbTagInfo.LastSelectedIndex;
                                }

                                //Raise DataCreation completion event.
                                CreateGenDataEventData.Action = 1;
                                SendCreateGenDataEvent();




                            }
                            else
                            {
                                // The dialog was cancelled; restoring LastSelectedIndex keeps the
                                // create-new entry from staying selected.
                                cb.SelectedIndex = _cbTagInfo.LastSelectedIndex;
                            }
                        }
                        else if (cb.Text == Resources.CREATE_NEW_GEN_DATA)
                        {
                            string argName = string.Empty;
                            int index = 0;
                            if (!_cbTagInfo.TextChanged &&
                                _cbTagInfo.LastSelectedIndex != -1)
                            {
                                argName = Helper.RemoveIndexNumber(cb.Items[_cbTagInfo.LastSelectedIndex].ToString(), out index);
                            }

                            //Get the mouse position.
                            var currentdataPos = new Point(MousePosition.X, MousePosition.Y);

                            //Fill mouse position.
                            ucCreateGenData _UcCreateGenData = new ucCreateGenData(_refRsTask, Resources.CREATE_NEW_GEN_DATA, _argData, argName, currentdataPos);

                            FrmBase frmCreateGenData = new FrmBase(_UcCreateGenData, _UcCreateGenData.ControlHeaderText, true, false, true);
                            if (frmCreateGenData.ShowDialog(UIEnvironment.MainWindow) ==
                                DialogResult.OK)
                            {
                                //Raise CreateGenData event.
                                CreateGenDataEventData = new PathViewEventData(0, ControlHeaderText + " Create: " + _UcCreateGenData.DataName);
                                SendCreateGenDataEvent();

                                if (_UcCreateGenData.CreateData())
                                {
                                    if (_UcCreateGenData.DataName != string.Empty)
                                    {
                                        cb.Items.Add(_UcCreateGenData.DataName.ToString());
                                        // Count - 1 is the entry just appended.
                                        cb.SelectedIndex = cb.Items.Count - 1;
                                    }
                                }
                                else
                                {
                                    cb.SelectedIndex = _cbTagInfo.LastSelectedIndex;
                                }

                                //Raise DataCreation completion event.
                                CreateGenDataEventData.Action = 1;
                                SendCreateGenDataEvent();


                            }
                            else
                            {
                                cb.SelectedIndex = _cbTagInfo.LastSelectedIndex;
                            }
                        }

                        // A change counts as the user's only when the combo has focus and the
                        // index differs from the last recorded one; otherwise only the bookkeeping
                        // below runs.
                        if (cb.Focused && cb.SelectedIndex != _cbTagInfo.LastSelectedIndex)
                        {
                            SetIsDataChanged(true);
                            foreach (PpInstructionArgumentData argData in _argDataArray)
                            {
                                // If the current Arg Value is of GenData then update cb.SelectedItem(GenData Name) to GenData Tree.
                                int currentRow = (dgrdvProcessInstructions.CurrentCell != null) ? dgrdvProcessInstructions.CurrentCell.RowIndex : 0;
                                int curentColumn = (dgrdvProcessInstructions.CurrentCell != null) ? dgrdvProcessInstructions.CurrentCell.ColumnIndex : 0;
                                // The parameter name is read from the cell to the left of the
                                // edited one; while column 1 is being edited, that is column 0. It
                                // is matched against each argument's ParameterName.
                                String CurrentCellText = dgrdvProcessInstructions.Rows[currentRow].Cells[curentColumn - 1].Value.ToString();
                                if (argData.ParameterName.Equals(CurrentCellText))
                                {
                                    // For a data-referenced argument, a non-blank selection loads
                                    // that data into the process data grid, and a blank one only
                                    // empties the rows. The pair of parameter name and new value
                                    // is stored in _changedProcessDataValue and flagged with
                                    // IsprocessData for the edit begun next.
                                    if (argData.IsDataReferenced)
                                    {
                                        if (!string.IsNullOrEmpty(cb.SelectedItem.ToString().Trim()))
                                        {
                                            CreateProcessDataGroup(argData, cb.SelectedItem.ToString());
                                        }
                                        else
                                        {
                                            dgrvProcessData.Rows.Clear();
                                        }

                                        string changedValue = cb.SelectedItem.ToString();
                                        _changedProcessDataValue = new KeyValuePair<string, string>(argData.ParameterName, changedValue);
                                        IsprocessData = true;
                                        BeginEdit();
                                    }
                                    else
                                    {
                                        // A non-referenced argument has no process data, so the
                                        // grid and its labels are reset.
                                        ClearProcessData();
                                    }
                                }
                            }
                        }

                        // The current index becomes the baseline for the next change check and for
                        // the restore paths above, and TextChanged is reset for the next name
                        // seed.
                        _cbTagInfo.LastSelectedIndex = cb.SelectedIndex;
                        cb.SelectedText = cb.Items[cb.Items.IndexOf(cb.SelectedItem.ToString())].ToString();
                        cb.Update();
                        _cbTagInfo.TextChanged = false;

                        // Reattaching here ends the guarded section. UpdateDataMgr then refreshes
                        // the data list view so a newly created entry shows there.
                        cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                        _blockEventFlag = false;
                        UpdateDataMgr();

                        cb = FillArgumentList(_argData);
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are logged at debug level with their message only and are not rethrown,
                // so a failure leaves the combo and grid in whatever state they had reached.
                Helper.OutputLogDebug("ucProcessPropertiescb_SelectedIndexChanged , dropdowns inside grid", exp.Message);
            }
        }

        /// <summary>
        /// Empties the process data grid and puts the labels back to their resource texts for not
        /// applicable and process data.
        /// </summary>
        private void ClearProcessData()
        {
            dgrvProcessData.Rows.Clear();
            lblProcessDataName.Text = Resources.NOT_APPLICABLE;
            lblProcessDataType.Text = Resources.TEMPLATES_ProcessData;
        }

        /// <summary>
        /// Refreshes the shared ucEditGenDataList instance; when Instance is null, nothing happens.
        /// </summary>
        private void UpdateDataMgr()
        {
            ucEditGenDataList ucEditDataMgr = null;
            ucEditDataMgr = ucEditGenDataList.Instance;
            if (ucEditDataMgr != null)
            {
                ucEditDataMgr.UpdateDataToUI();
            }
        }

        /// <summary>
        /// Sends the process-template case and the general case to separate update methods, passing
        /// an explicit argument array.
        /// </summary>
        private void FillGridWithInstructionParameters(PpActiveMotionType selMotionType, bool isProcessTemplate, PpInstructionArgumentData[] data)
        {
            if (isProcessTemplate)
            {
                UpdateProcessRsTemplates(selMotionType, data);
            }
            else
            {
                UpdategeneralRsTemplates(selMotionType, data);
            }
        }

        /// <summary>
        /// Same routing as the overload above, without an explicit argument array.
        /// </summary>
        private void FillGridWithInstructionParameters(PpActiveMotionType selMotionType, bool isProcessTemplate)
        {
            if (isProcessTemplate)
            {
                UpdateProcessRsTemplates(selMotionType);
            }
            else
            {
                UpdategeneralRsTemplates(selMotionType);
            }
        }

        /// <summary>
        /// Passing false cancels the pending edit before the flag changes. The flag and the buttons
        /// always change together: a change enables Update and disables Save As, and no change does
        /// the reverse.
        /// </summary>
        public void SetIsDataChanged(bool flag)
        {
            if (!flag)
                CancelEdit();

            IsDataChanged = flag;
            if (IsDataChanged)
            {
                btnSaveAs.Enabled = false;
                btnUpdate.Enabled = true;
            }
            else
            {
                btnSaveAs.Enabled = true;
                btnUpdate.Enabled = false;
            }
        }

        /// <summary>
        /// Returns false at once for combos with zero or one item. Only items whose exact runtime
        /// type is PpActiveMotionType are compared. In the combo named "cboInstructionName", a name
        /// match is enough. In any other combo, name and type must both match and the type must not
        /// be None. Example: an existing {MoveL, None} against a new {MoveL, None} in another combo
        /// gives false.
        /// </summary>
        private bool CheckIfComboboxContainsItem(PpActiveMotionType newInstruction, ComboBox cboName)
        {
            if (cboName.Items.Count > 1)
            {
                foreach (object item in cboName.Items)
                {
                    if (item.GetType().Equals(typeof(PpActiveMotionType)))
                    {
                        PpActiveMotionType existingItem = (PpActiveMotionType) item;
                        if (cboName.Name.Equals("cboInstructionName"))
                        {
                            if (existingItem.InstructionName == newInstruction.InstructionName)
                                return true;
                        }
                        else
                        {
                            if (existingItem.InstructionName == newInstruction.InstructionName &&
                                existingItem.InstructionType == newInstruction.InstructionType)
                            {
                                if (existingItem.InstructionType != PpMotionInstructionType.None)
                                    return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The dictionary version of the check above: a null or empty dictionary gives false.
        /// Matching always needs the same name and type, and a type of None never counts as a
        /// match.
        /// </summary>
        private bool CheckIfComboboxContainsGeneralInstructionItem(PpActiveMotionType newInstruction, Dictionary<string, PpActiveMotionType> itemsList)
        {
            if (itemsList != null && itemsList.Count >= 1)
            {
                foreach (var item in itemsList)
                {
                    if (item.Value.GetType().Equals(typeof(PpActiveMotionType)))
                    {
                        PpActiveMotionType existingItem = (PpActiveMotionType) item.Value;
                        if (existingItem.InstructionName == newInstruction.InstructionName &&
                            existingItem.InstructionType == newInstruction.InstructionType)
                        {
                            if (existingItem.InstructionType !=
                                PpMotionInstructionType
                                    .None
                            )
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Any description edit marks the data as changed and opens an edit. Failures are logged as
        /// errors rather than debug messages.
        /// </summary>
        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            try
            {
                SetIsDataChanged(true);
                BeginEdit();
            }
            catch (Exception exp)
            {
                Helper.OutputLog(LogMessageSeverity.Error, "ucprocesspropertiestxtDescription_TextChanged", exp.Message);
            }
        }

        /// <summary>
        /// Prepares the combo editing control for column 1 of the process grid, and only while
        /// dgrdvArcProcess has a current cell. DataGridView reuses editing controls, so handlers
        /// are removed before being added to keep one subscription each. The cell's tag moves to
        /// the combo for cb_SelectedIndexChanged. Items from FillArgumentList are merged into the
        /// cell. The edit is then refreshed and ended.
        /// </summary>
        private void dgrdvProcessInstructions_EditingControlShowing(object sender,
            DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                if (dgrdvArcProcess.CurrentCell != null)
                {
                    if (((DataGridView) sender).CurrentCell.ColumnIndex == 1)
                    {
                        DataGridViewComboBoxCell currentcell =
                            ((DataGridView) sender).CurrentCell as DataGridViewComboBoxCell;
                        ComboBox cb = e.Control as ComboBox;

                        if (cb != null)
                        {
                            dgrdvProcessInstructions.BeginEdit(true);
                            cb.Tag = currentcell != null && currentcell.Tag != null ? currentcell.Tag : null;
                            cb.Enter -= ctrl_Enter;
                            cb.Enter += ctrl_Enter;
                            cb.SelectedIndexChanged -= cb_SelectedIndexChanged;
                            cb.SelectedIndexChanged += cb_SelectedIndexChanged;

                            // The tag's InstructionType and Index select the argument whose
                            // choices this cell shows.
                            ComboBoxTagInfo cbTag = currentcell != null ? (ComboBoxTagInfo) currentcell.Tag : null;
                            PpInstructionArgumentData _argData = GetArgDataArray(cbTag.InstructionType)[cbTag.Index];

                            // A cell holding exactly one item is refilled with the default list
                            // plus FillArgumentList's entries, and its tag is reassigned.
                            if ((currentcell != null && currentcell.Items.Count == 1) &&
                                currentcell.Tag != null)
                            {
                                cbTag = (ComboBoxTagInfo) currentcell.Tag;

                                _argData = GetArgDataArray(cbTag.InstructionType)[cbTag.Index];

                                DataGridViewComboBoxCell CellView = dgrdvProcessInstructions.CurrentCell != null
                                    ? (DataGridViewComboBoxCell) dgrdvProcessInstructions.CurrentCell
                                    : null;

                                if (CellView != null)
                                {
                                    // The selection is captured before the refill, because
                                    // FillDefaultArgumentList clears the items and picks its own
                                    // value; putting it back keeps what the user had selected.
                                    object lastSelectedItem = cb.SelectedItem;

                                    FillDefaultArgumentList(CellView, _argData);
                                    FillArgumentList(CellView, _argData);

                                    CellView.Tag = cbTag;
                                    CellView.Value = lastSelectedItem;
                                }
                            }

                            ComboBox genDataDropdown = new ComboBox();

                            genDataDropdown = FillArgumentList(_argData);

                            if (dgrdvProcessInstructions.CurrentCell != null)
                            {
                                DataGridViewComboBoxCell CellView =
                                    dgrdvProcessInstructions.CurrentCell as DataGridViewComboBoxCell;

                                // Only items the cell does not already hold are added, so showing
                                // the editor again does not duplicate choices.
                                foreach (object item in genDataDropdown.Items)
                                {
                                    if ((CellView != null && !CellView.Items.Contains(item)))
                                    {
                                        CellView.Items.Add(item);
                                    }
                                }
                            }

                            // Refreshing and then ending the edit closes the edit begun earlier,
                            // after the item list has been updated.
                            this.dgrdvProcessInstructions.RefreshEdit();
                            this.dgrdvProcessInstructions.EndEdit();
                            this.dgrdvProcessInstructions.Refresh();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessPropertiesdgrdvProcessInstructions_EditingControlShowing", exp.Message);
            }
        }

        /// <summary>
        /// Subscribed as the Enter handler of the grid combos; its body is empty, so entering a
        /// combo has no effect.
        /// </summary>
        private void ctrl_Enter(object sender, EventArgs e)
        {
        }

        private void dgrdvProcessInstructions_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A button cell in column 2 arms modifyGenDataButton_Click on the grid's Click
                // event. Removing before adding keeps a single subscription however often the cell
                // is entered. Any other column turns multi-select off.
                if (((DataGridView) sender).CurrentCell.ColumnIndex == 2)
                {
                    if (((DataGridView) sender).CurrentCell != null)
                    {
                        if (((DataGridView) sender).CurrentCell is DataGridViewButtonCell)
                        {
                            dgrdvProcessInstructions.Click -= modifyGenDataButton_Click;
                            dgrdvProcessInstructions.Click += modifyGenDataButton_Click;
                        }
                    }
                }
                else
                {
                    dgrdvProcessInstructions.MultiSelect = false;
                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvProcessInstructions_CellEnter", exp.Message);
            }
        }

        /// <summary>
        /// Having this handler attached stops the grid from showing its default DataError dialog;
        /// the exception text is only read into a local.
        /// </summary>
        private void dgrdvProcessInstructions_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string rtn = e.Exception.ToString();
        }

        private void dgrdvProcessInstructions_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Committing a dirty cell at once makes CellValueChanged fire on each combo pick
                // rather than only when the cell loses focus.
                if (dgrdvProcessInstructions.IsCurrentCellDirty)
                {

                    dgrdvProcessInstructions.CommitEdit(DataGridViewDataErrorContexts.Commit);

                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvProcessInstructions_CurrentCellDirtyStateChanged",
                    exp.Message);
            }
        }

        private void dgrdvProcessInstructions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Row index -1 is the header row, which holds no instruction data.
                if (e.RowIndex == -1)
                    return;

                // Flags the change as process data, opens an edit and repaints the grid.
                IsprocessData = true;
                BeginEdit();
                dgrdvProcessInstructions.Refresh();
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvProcessInstructions_CellValueChanged", exp.Message);
            }
        }

        private void dgrdvProcessInstructions_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Header clicks are ignored. The rest runs only while dgrdvArcProcess has a
                // current cell.
                if (e.RowIndex == -1) return;
                if (dgrdvArcProcess.CurrentCell != null && sender != null)
                {
                    dgrvProcessData.Rows.Clear();
                    DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell) dgrdvProcessInstructions.Rows[e.RowIndex].Cells[0];
                    PpActiveMotionType curType = (PpActiveMotionType) cboInstructionName.SelectedItem;
                    PpInstructionArgumentData[] argDataArr = null;
                    if (curType != null)
                    {
                        // Instructions edited in this session are read from
                        // _editedInstructionArgumentList under curType.ToString(); all others are
                        // fetched from the template by their numeric instruction type.
                        if (_editedInstructions.Contains(curType))
                        {
                            argDataArr = _editedInstructionArgumentList[curType.ToString()];
                        }
                        else
                        {
                            argDataArr = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask,(int)curType.InstructionType);
                        }
                    }
                    // Each argument whose ParameterName equals the row's column-0 text, trimmed
                    // and compared under the invariant culture, loads its process data. If several
                    // match, the last one loaded is what the grid shows.
                    if (cell != null && argDataArr != null)
                    {
                        foreach (PpInstructionArgumentData item in argDataArr)
                        {
                            if (item.ParameterName.Equals(cell.Value.ToString().Trim(), StringComparison.InvariantCulture))
                            {
                                CreateProcessDataGroup(item, null);
                            }
                        }
                    }
                }

                dgrdvProcessInstructions.Refresh();
            }
            catch (Exception ex)
            {
                Helper.OutputLog("ucProcessPropertiesdgrdvProcessInstructions_RowHeaderMouseClick", ex);
            }
        }




        /// <summary>
        /// Does what the row-header click does, but only for double-clicks in column 0, and it
        /// takes the name from the grid's current cell.
        /// </summary>
        private void dgrdvProcessInstructions_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex == -1) return;
                if (dgrdvArcProcess.CurrentCell != null && sender != null)
                {
                    if (e.ColumnIndex == 0)
                    {
                        dgrvProcessData.Rows.Clear();
                        DataGridViewTextBoxCell cell =
                            ((DataGridView) sender).CurrentCell as DataGridViewTextBoxCell;

                        PpActiveMotionType curType = (PpActiveMotionType) cboInstructionName.SelectedItem;

                        PpInstructionArgumentData[] argDataArr = null;

                        // Same source choice as in the row-header handler: the edited argument
                        // list if the instruction was edited, otherwise the template's list.
                        if (_editedInstructions.Contains(curType))
                        {
                            argDataArr = _editedInstructionArgumentList[curType.ToString()];
                        }
                        else
                        {
                            argDataArr = _applicationTemplate.GetPpInstructionArgumentDatas(
                                _refRsTask, (int) curType.InstructionType);
                        }
                        if (cell != null)
                        {
                            foreach (PpInstructionArgumentData item in
                                argDataArr)
                            {
                                if (item.ParameterName.Equals(cell.Value.ToString().Trim(),
                                    StringComparison.InvariantCulture))
                                {
                                    CreateProcessDataGroup(item, null);
                                }
                            }
                        }
                    }
                }

                dgrdvProcessInstructions.Refresh();
            }
            catch (Exception ex)
            {
                Helper.OutputLog("ucProcessPropertiesCell Content Double Click", ex);
            }
        }
        /// <summary>
        /// Sets the process data labels and, for a data-referenced argument, looks up the
        /// declaration and loads its components into the process data grid. A non-empty
        /// parameterName replaces item.Value as the data name to look up and show. A non-referenced
        /// argument only gets the literal not-applicable labels. The grid rows are not cleared
        /// here; callers clear them first where needed.
        /// </summary>
        private void CreateProcessDataGroup(PpInstructionArgumentData item, string parameterName)
        {
            var SelectedProcessData = new Dictionary<string, string[]>();
            RsGenericDataDeclaration genData = null;
            LgTask lgTask = null;
            if (item.IsDataReferenced)
            {
                lblProcessDataType.Text = string.Empty;
                lblProcessDataType.Text = item.DataType;

                lgTask = new LgTask(_refRsTask);
                // With no name given, the argument's own value is shown and looked up. An empty
                // value shows a prompt instead, and the lookup then uses the empty name.
                if (string.IsNullOrEmpty(parameterName))
                {
                    lblProcessDataName.Text = string.Empty;
                    if (item.Value != "")
                    {
                        lblProcessDataName.Text = item.Value;
                    }
                    else
                    {
                        lblProcessDataName.Text = "Please select a process data";
                    }
                    genData = lgTask.FindGenericDataByTypeAndName(item.DataType, item.Value);
                }
                else
                {
                    lblProcessDataName.Text = string.Empty;
                    lblProcessDataName.Text = parameterName;
                    genData = lgTask.FindGenericDataByTypeAndName(item.DataType, parameterName);
                }
            }
            else
            {
                lblProcessDataType.Text = string.Empty;
                lblProcessDataName.Text = string.Empty;
                lblProcessDataName.Text = "Not Applicable";
                lblProcessDataType.Text = "Process Data";
            }

            // When the lookup finds no declaration, or the argument is not data-referenced, the
            // grid is left as it is.
            if (genData != null)
            {
                FetchSelectedProcessData(genData, SelectedProcessData, lgTask);
                CreateandLoadProcessData(SelectedProcessData);
            }


        }


        /// <summary>
        /// Reloads the grid from the declaration named by item.Value into the caller's dictionary.
        /// The labels are set from the declaration's own type and name. When nothing is found, no
        /// state changes.
        /// </summary>
        private void RefreshProcessDataGroup(PpInstructionArgumentData item, Dictionary<string, string[]> selectedProcessData)
        {

            if (item.IsDataReferenced)
            {
                LgTask lgTask = new LgTask(_refRsTask);
                RsGenericDataDeclaration genData = lgTask.FindGenericDataByTypeAndName(item.DataType, item.Value);

                if (genData != null)
                {
                    FetchSelectedProcessData(genData, selectedProcessData, lgTask);
                    CreateandLoadProcessData(selectedProcessData);
                    lblProcessDataType.Text = genData.DataType;
                    lblProcessDataName.Text = genData.Name;
                }

            }


        }

        /// <summary>
        /// Sets RefGenData from the declaration, then builds the station-side editor from
        /// _mrefGenData's name, type and expression and stores it in a field. It asks
        /// MainClass.myVc for data of the same type and name in the task. When found, a second
        /// editor is made from that expression. Both feed the dictionary built next, which reads
        /// the station editor from the field.
        /// </summary>
        private void FetchSelectedProcessData(RsGenericDataDeclaration genData, Dictionary<string, string[]> SelectedProcessData, LgTask lgTask)
        {
            PpGenericDataDescription selectedProcessData = new PpGenericDataDescription(genData);
            PpRapidExpressionEditor _mVCDataExpressionEditor = null;
            RefGenData = selectedProcessData;
            _mStationDataExpressionEditor = new PpRapidExpressionEditor(_mrefGenData.DataName, _mrefGenData.DataType,
                _mrefGenData.Expression);

            PpGenericDataDescription genDataDescription = MainClass.myVc.GetGenericDatasInTask(lgTask.Task, selectedProcessData.DataType, selectedProcessData.DataName);

            if (genDataDescription != null)
            {
                _mVCDataExpressionEditor = new PpRapidExpressionEditor(_mrefGenData.DataName, _mrefGenData.DataType,
                    genDataDescription.Expression);
            }

            BuildSelectedProcessDataStuctureforGrid(SelectedProcessData, _mVCDataExpressionEditor);

        }

        private void BuildSelectedProcessDataStuctureforGrid(Dictionary<string, string[]> selectedProcessData, PpRapidExpressionEditor _mVCDataExpressionEditor)
        {
            // The station editor's components drive the loop. The second editor's components are
            // matched by index, not by name.
            for (int i = 0; i < _mStationDataExpressionEditor.ComponentCount; i++)
            {

                var args = new string[2];
                PpRapidDataComponent VCDataComp = null;
                PpRapidDataComponent stationDataComp = _mStationDataExpressionEditor.GetDataComponent(i);
                if (_mVCDataExpressionEditor != null)
                {
                    VCDataComp = (_mVCDataExpressionEditor.ComponentCount > 0 && _mVCDataExpressionEditor.GetDataComponent(i) != null) ? _mVCDataExpressionEditor.GetDataComponent(i) : null;
                }
                // Existing keys win, both from the caller's dictionary and from earlier duplicate
                // component names. Example: a station component named A with value "100" and a
                // matching second value "120" gives A → ["100", "120"]. Without the second editor,
                // it gives A → ["100", ""].
                if (!selectedProcessData.ContainsKey(stationDataComp.ComponentName))
                {
                    args[0] = stationDataComp.ComponentValue;
                    args[1] = (VCDataComp != null && VCDataComp.ComponentValue != null) ? VCDataComp.ComponentValue : string.Empty;
                    selectedProcessData.Add(stationDataComp.ComponentName, args);
                }
            }

        }

        /// <summary>
        /// Clicking a column-2 cell of the general grid arms the same data-modify click handler
        /// used by the process grid.
        /// </summary>
        private void dgrdvGeneralInstructions_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (((DataGridView) sender).CurrentCell.ColumnIndex == 2)
                {
                    // Removing before adding keeps one click handler on the grid no matter
                    // how often column 2 is clicked.
                    dgrdvGeneralInstructions.Click -= modifyGenDataButton_Click;
                    dgrdvGeneralInstructions.Click += modifyGenDataButton_Click;
                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvGeneralInstructions_CellClick", exp.Message);
            }
        }

        private void dgrdvGeneralInstructions_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgv = (DataGridView) sender;
                if (dgv.CurrentCell.EditType == typeof(DataGridViewComboBoxEditingControl))
                {
                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell) dgv.CurrentCell;
                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvGeneralInstructions_CellEnter", exp.Message);
            }
        }

        /// <summary>
        /// As with the process grid, attaching this handler stops the default DataError dialog from
        /// appearing.
        /// </summary>
        private void dgrdvGeneralInstructions_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string rtn = e.Exception.ToString();
        }

        private void dgrdvGeneralInstructions_EditingControlShowing(object sender,
            DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // Column 1 holds the argument combos and column 2 the button that opens data
                // modification; each gets its own setup.
                if (((DataGridView) sender).CurrentCell.ColumnIndex == 1)
                {
                    HandleEditingControlShowingForGeneralInstructions(sender, e);
                    this.dgrdvGeneralInstructions.RefreshEdit();
                }
                else if (((DataGridView) sender).CurrentCell.ColumnIndex == 2)
                {
                    Button energyPlottEditBtn = e.Control as Button;
                    if (energyPlottEditBtn != null)
                    {
                        // The handler is added to the button editing control each time it is
                        // shown, without first being removed.
                        energyPlottEditBtn.Click += modifyGenDataButton_Click;
                    }
                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvGeneralInstructions_EditingControlShowing",
                    exp.Message);
            }
        }

        private void dgrdvGeneralInstructions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex == -1)
                    return;

                // A change in the general grid counts as approach data only; the other three flags
                // are cleared before the edit begins. The process instructions grid is invalidated
                // so it repaints.
                IsDepartData = false;
                IsApproachData = true;
                IsprocessData = false;
                IsVirtualArcData = false;
                BeginEdit();
                dgrdvProcessInstructions.Invalidate();
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvGeneralInstructions_CellValueChanged", exp.Message);
            }
        }

        private void dgrdvGeneralInstructions_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Commits at once so CellValueChanged fires on each pick in the general grid.
                if (dgrdvGeneralInstructions.IsCurrentCellDirty)
                {
                    dgrdvGeneralInstructions.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvGeneralInstructions_CurrentCellDirtyStateChanged",
                    exp.Message);
            }
        }

        private void cbGeneral_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox) sender;
                // Removing and re-adding leaves the subscription count unchanged; the only lasting
                // effect is clearing _blockEventFlag.
                cb.SelectedIndexChanged -= cbGeneral_SelectedIndexChanged;
                cb.SelectedIndexChanged += cbGeneral_SelectedIndexChanged;

                _blockEventFlag = false;
            }
            catch (Exception exp)
            {
                Helper.OutputLogDebug("ucProcessPropertiescb_SelectedIndexChanged , dropdowns inside grid", exp.Message);
            }
        }

        private void HandleEditingControlShowingForGeneralInstructions(object sender,
            DataGridViewEditingControlShowingEventArgs e)
        {
            //This will allow us to, when we lose focus, populate the parameter that the last cell was held 
            //and process that data (if there was a 'legal' combo selected ) then move on and not lose data.
            DataGridViewComboBoxCell curCell = ((DataGridView) sender).CurrentCell as DataGridViewComboBoxCell;

            // Does what the process-grid setup does for column 1: it moves the cell tag to the
            // combo and wires the Enter and selection handlers. Unlike that setup, it does not
            // merge FillArgumentList items or end the edit.
            ComboBox cb = e.Control as ComboBox;
            if (cb != null)
            {
                cb.Tag = curCell != null ? curCell.Tag : null;
                ComboBoxTagInfo cbTag = (curCell != null && curCell.Tag != null) ? (ComboBoxTagInfo) curCell.Tag : null;
                PpInstructionArgumentData _argData = GetArgDataArray(cbTag.InstructionType)[cbTag.Index];

                cb.Enter -= ctrl_Enter;
                cb.Enter += ctrl_Enter;
                cb.SelectedIndexChanged += cbGeneral_SelectedIndexChanged;

                // A cell with exactly one item is refilled with its default and full argument
                // lists, keeping the selection the combo had before the refill.
                if ((curCell != null && curCell.Items.Count == 1) &&
                    curCell.Tag != null)
                {
                    cbTag = (ComboBoxTagInfo) curCell.Tag;

                    _argData = GetArgDataArray(cbTag.InstructionType)[cbTag.Index];

                    DataGridViewComboBoxCell CellView = curCell != null ? (DataGridViewComboBoxCell) curCell : null;

                    if (CellView != null)
                    {
                        object lastSelectedItem = cb.SelectedItem;

                        FillDefaultArgumentList(CellView, _argData);
                        FillArgumentList(CellView, _argData);

                        CellView.Tag = cbTag;
                        CellView.Value = lastSelectedItem;
                    }
                }


            }
        }
    }
}
