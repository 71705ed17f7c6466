/*
 * Builds and maintains the argument grids of the process-properties editor. It fills a
 * DataGridView from an array of instruction argument data and picks a row layout per argument.
 * Each row gets a read-only name cell from GetValue, a value cell from one of the MakeGridCol1_*
 * methods, and a "..." button from MakeCol2 when the argument references data. The value combo's
 * Tag is a ComboBoxTagInfo built from the row position, the selected item's index and the
 * instruction type. modifyGenDataButton_Click reads that tag back to find the argument and open a
 * generic-data editor. The approach and depart check boxes gray out or restore their grids, mirror
 * their state onto the approach or depart offset, and mark the data as changed through
 * SetIsDataChanged and BeginEdit.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : PathViews.UCBase, IEditableObject
    {
        #region Private methods and event functions

        #region Event Handlers

        private void chkBoxAddApproach_CheckedChanged(object sender, EventArgs e)
        {
            // Returns with no effect at all while _blockEventFlag is set: no colour change, no
            // changed flag, no offset update.
            if (_blockEventFlag)
            {
                return;
            }
            this.SetIsDataChanged(true);
            // Unchecked grays the general-instructions grid and disables its panel; checked
            // restores the normal colours and re-enables the panel.
            if (this.chkBoxAddApproach.Checked == false)
            {
                this.SetGridBgColorToGray(dgrdvGeneralInstructions, tableLayoutPanel_GeneralInstructionsLeft_Child);
            }
            else
            {
                this.RestoreGridBgColor(dgrdvGeneralInstructions, tableLayoutPanel_GeneralInstructionsLeft_Child);
            }

            // On the first change IsDefaultApproachEnabled is turned on. The changed flag may be
            // cleared here, but the SetIsDataChanged(true) after this branch sets it again on
            // every path.
            if (this.IsDefaultApproachEnabled)
            {
                this.SetIsDataChanged(true);
            }
            else
            {
                this.SetIsDataChanged(false);
                this.IsDefaultApproachEnabled = true;
            }
            this.SetIsDataChanged(true);
            // Marks the arc data as virtual and opens an edit through IEditableObject.BeginEdit
            // before the offset is updated.
            this.IsVirtualArcData = true;
            this.BeginEdit();


            // isDepart is false, so the approach offset's Enabled follows the check box.
            SetOffsetEnableField(chkBoxAddApproach.Checked, false);
        }

        private void SetOffsetEnableField(bool status, bool isDepart)
        {
            // Does nothing until UpdatedProcessParameters exists, so toggling a check box before
            // the parameters are loaded changes no offset.
            if (UpdatedProcessParameters != null)
            {
                Update_ProcessParameters(status, isDepart);
            }
        }

        private void Update_ProcessParameters(bool status, bool isDepart)
        {
            // isDepart picks which offset gets the flag: false sets ApproachOffset.Enabled, true
            // sets DepartOffset.Enabled.
            if (isDepart == false)
            {
                UpdatedProcessParameters.ApproachOffset.Enabled = status;
            }
            else
            {
                UpdatedProcessParameters.DepartOffset.Enabled = status;
            }
        }

        private void RestoreGridBgColor(DataGridView grid, TableLayoutPanel parentPanel)
        {
            parentPanel.Enabled = true;
            // A single new style instance is stored in _cellStyle and assigned as the
            // DefaultCellStyle of every row, so all rows share that one object.
            this._cellStyle = new DataGridViewCellStyle
            {
                BackColor = SystemColors.Window,
                ForeColor = SystemColors.ControlText,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText
            };
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.DefaultCellStyle = this._cellStyle;
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    var t = row.Cells[i].GetType();
                    // Per-cell colours override the row default. A null value, or a blank or
                    // whitespace value in a text box cell, becomes LightGray. Everything else
                    // becomes White, including a combo cell holding an empty string, because the
                    // type test only applies to text box cells.
                    if (row.Cells[i].Value == null ||
                        ((row.Cells[i].Value.ToString().Trim() == string.Empty) && (t == typeof(DataGridViewTextBoxCell))))
                    {
                        row.Cells[i].Style.BackColor = Color.LightGray;
                    }
                    else
                    {
                        row.Cells[i].Style.BackColor = Color.White;
                    }
                }
            }
            grid.BackgroundColor = Color.White;
            grid.Refresh();
        }

        private void SetGridBgColorToGray(DataGridView grid, TableLayoutPanel parentPanel)
        {
            // Disables the parent panel so the grid can't be edited while its owning check box is
            // off.
            parentPanel.Enabled = false;
            grid.BackgroundColor = Color.Gray;
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.DefaultCellStyle.BackColor = Color.Gray;
                // Cell-level styles take precedence over the row default, so column 1 is painted
                // directly. Every row is expected to have at least two cells.
                row.Cells[1].Style.BackColor = Color.Gray;
                row.DefaultCellStyle.SelectionBackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Same sequence as the approach handler, applied to the depart grid and its right-hand
        /// panel. It finishes by passing isDepart true so that DepartOffset.Enabled follows the
        /// check box.
        /// </summary>
        private void chkBoxAddDepart_CheckedChanged(object sender, EventArgs e)
        {
            this.SetIsDataChanged(true);
            if (this.chkBoxAddDepart.Checked == false)
            {
                this.SetGridBgColorToGray(dgrdvDepartInstructions, tableLayoutPanel_GeneralInstructionsRight);
            }
            else
            {
                this.RestoreGridBgColor(dgrdvDepartInstructions, tableLayoutPanel_GeneralInstructionsRight);
            }

            // The first change turns IsDefaultDepartEnabled on. The flag is left as set in this
            // branch, because no final SetIsDataChanged(true) follows.
            if (this.IsDefaultDepartEnabled)
            {
                this.SetIsDataChanged(true);
            }
            else
            {
                this.SetIsDataChanged(false);
                this.IsDefaultDepartEnabled = true;
            }

            this.IsVirtualArcData = true;
            this.BeginEdit();
            SetOffsetEnableField(chkBoxAddDepart.Checked, true);
        }

        private void m_InstructionsAfter_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Tag holds the last trimmed text that was seen, so edits that only add or remove
                // surrounding whitespace don't mark the data as changed. Example: Tag "x" with
                // text "x " gives no change, while text "y" updates the Tag and sets the flag.
                if (this.m_InstructionsAfter.Tag == null ||
                    this.m_InstructionsAfter.Tag.ToString() != this.m_InstructionsAfter.Text.Trim())
                {
                    this.m_InstructionsAfter.Tag = this.m_InstructionsAfter.Text.Trim();
                    this.SetIsDataChanged(true);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, "ucProcessPropertiesm_InstructionsAfter_TextChanged", ex.Message);
            }
        }

        private void FillProcessInstList(int InstructionType, ComboBox cboInstructions, LgTarget.e_InstructionType InstrType)
        {
            // Resolves the process template through the application template's definition for this
            // instruction type. A null template adds nothing, because both GetTemplate calls are
            // null-conditional.
            var definition = this._applicationTemplate.GetDefinitionByInstructionType(InstructionType);
            var lgTask = new LgTask(this._refRsTask);
            RsProcessTemplate rsProcessTemplate = lgTask.GetRsProcessTemplate(definition.DefinitionName, definition.TemplateName);
            RsInstructionTemplate rsInstructionTemplate = rsProcessTemplate?.GetTemplate(MotionType.Joint);
            PpActiveMotionType item;
            if (rsInstructionTemplate != null)
            {
                item = new PpActiveMotionType(rsInstructionTemplate.Name, MotionType.Joint, InstrType);
                // The display name is the item's InstructionType, two spaces, and then the
                // template name. Joint is added before linear, and CheckIfComboboxContainsItem
                // keeps repeated calls from adding duplicates.
                item.InstructionName = item.InstructionType + "  " + item.InstructionName;
                if (!this.CheckIfComboboxContainsItem(item, cboInstructions))
                {
                    _ = cboInstructions.Items.Add(item);
                }
            }

            var template1 = rsProcessTemplate?.GetTemplate(MotionType.Linear);
            if (template1 != null)
            {
                var type = new PpActiveMotionType(template1.Name, MotionType.Linear, InstrType);
                type.InstructionName = type.InstructionType + "  " + type.InstructionName;
                if (!this.CheckIfComboboxContainsItem(type, cboInstructions))
                {
                    _ = cboInstructions.Items.Add(type);
                }
            }
        }

        private void modifyGenDataButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to the grid itself. Only clicks whose current cell is a
                // button cell are handled.
                if (sender != null)
                {
                    var dataGridView = (DataGridView)sender;
                    if (dataGridView.CurrentCell is DataGridViewButtonCell)
                    {
                        var index = (DataGridViewButtonCell)dataGridView.CurrentCell;
                        // The button Tag must be a boxed int, so the cast throws otherwise. That
                        // exception and any failed cast below end in the catch, which only writes
                        // a debug log.
                        var buttonTagInfo = (int)index.Tag;
                        var rowIndex = index.RowIndex;
                        // Column 1 of the clicked row holds the value combo. Its ComboBoxTagInfo
                        // supplies the instruction type and index used to pick the argument from
                        // GetArgDataArray.
                        var currentCell = (DataGridViewComboBoxCell)dataGridView.Rows[rowIndex].Cells[1];
                        var tag = (ComboBoxTagInfo)currentCell.Tag;
                        var argumentData = this.GetArgDataArray(tag.InstructionType)[tag.Index];
                        var currentValue = currentCell.Value.ToString();
                        var stringss = new Dictionary<string, string[]>();
                        // An empty selection shows a "no data selected" message. A name that isn't
                        // found as generic data of the argument's type shows a "not declared"
                        // message. Only a declared name opens the editor.
                        if (currentValue.Length > 0)
                        {
                            var lgTask = new LgTask(this._refRsTask);
                            var genericDataDeclaration = lgTask.FindGenericDataByTypeAndName(argumentData.DataType, currentValue);
                            if (genericDataDeclaration != null)
                            {
                                var refGenData = new PpGenericDataDescription(genericDataDeclaration);
                                var ceg = new ucEditGenericdata(lgTask, refGenData);
                                {
                                    // The edit dialog is modal. Nothing is changed unless it
                                    // returns OK.
                                    var frmBase = new FrmBase(ceg, ceg.ControlHeaderText, true, false, true);
                                    if (frmBase.ShowDialog(this) == DialogResult.OK)
                                    {
                                        this._widthGenDataPropertiesForm = ceg.Width;
                                        // The create-gen-data event is sent twice: once before the
                                        // declaration is updated from the edited copy, and again
                                        // with Action set to 1 afterwards. The process data group
                                        // is then refreshed with an empty dictionary.
                                        CreateGenDataEventData = new PathViewEventData(0, ControlHeaderText + " Modify: " + currentValue);
                                        SendCreateGenDataEvent();
                                        var modifyGenData = new LgGenericDataDeclaration(genericDataDeclaration);
                                        modifyGenData.UpdateRsData(ceg.RefGenData);
                                        CreateGenDataEventData.Action = 1;
                                        SendCreateGenDataEvent();
                                        RefreshProcessDataGroup(argumentData, stringss);
                                    }
                                }
                            }
                            else
                            {
                                string message = Resources.Tooltip_Data + " " + argumentData.DataType + " " + currentValue + " " + Resources.Tooltip_NotDeclaredInTheStation;
                                string tooltipModifydata = Resources.Tooltip_ModifyData;
                                _ = MessageBox.Show(message, UIHelper.TextApplicationName + " " + tooltipModifydata, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                        }
                        else
                        {
                            string parameterName = argumentData.ParameterName;
                            string resourcesNoDataSelected = Resources.Tooltip_NoDataSelected;
                            string textApplicationName = UIHelper.TextApplicationName;
                            string tooltipModifydata = Resources.Tooltip_ModifyData;
                            _ = MessageBox.Show(string.Concat(parameterName, " ", resourcesNoDataSelected), textApplicationName + " " + tooltipModifydata, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesmodify GenData Button from grid", ex.Message);
            }
        }

        private void cboRSProcessDefenitions_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            try
            {
                LoadRsTemplateInstructionNames();
                // Selects the last instruction name. For example, three items select index 2. Any
                // exception from loading or selecting is logged at debug level only.
                cboInstructionName.SelectedIndex = (cboInstructionName.Items.Count > 0 ? cboInstructionName.Items.Count - 1 : cboInstructionName.Items.Count);
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessProperties  - cboRSProcessDefenitions_SelectedIndexChanged", ex.Message);
            }
        }

        private void cboInstructionName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Throws when nothing is selected, which sends control to the catch so no grid
                // fill happens.
                _ = ((ComboBox)sender).SelectedItem.GetType();
                PpActiveMotionType instrName = (PpActiveMotionType)cboInstructionName.SelectedItem;
                PpInstructionArgumentData[] instrArgData = null;
                // Instructions edited earlier reuse their stored argument array, looked up by the
                // item's ToString. Otherwise null is passed on. Filling is skipped during the
                // initial load.
                if (_editedInstructions.Contains(instrName))
                {
                    instrArgData = this._editedInstructionArgumentList[instrName.ToString()];
                }

                if (!OnInitialLoad)
                {
                    this.FillGridWithInstructionParameters(instrName, true, instrArgData);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessProperties  - cbonstructionName_SelectedIndexChanged", ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the grid from the argument data of an instruction type. It also creates the
        /// process data group for the first data-referenced argument only.
        /// </summary>
        private void FillInstArgumentPanel(int InstructionType, DataGridView dataGrid)
        {
            var PpArgDataArray = this.GetArgDataArray(InstructionType);

            // Set after the first referenced argument is handled. Example: with arguments a (not
            // referenced), b and c (both referenced), CreateProcessDataGroup runs once, for b.
            bool HasRefenceData = false;
            try
            {
                dataGrid.Rows.Clear();

                dataGrid.RefreshEdit();

                if (PpArgDataArray == null) return;

                for (var i = 0; i < PpArgDataArray.Length; i++)
                {
                    var PpArgData = PpArgDataArray[i];
                    var newRow = new DataGridViewRow();
                    // Classification order matters. Switch comes first, then arguments that are
                    // not modifiable or were assigned at creation, then string and num by
                    // lower-cased BaseDataType, and anything else falls to the generic combo row.
                    if (PpArgData.DataType == "switch")
                    {
                        this.CreateGridRow_TypeSwitch(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (!PpArgData.ModifyEnabled || this.ArgumentAssignedWhenCreated(PpArgData))
                    {
                        var rsCell = new DataGridViewTextBoxCell();
                        this.GetValue(rsCell, PpArgData, newRow);

                        // Read-only rows show the value as plain gray text. The whole loop sits
                        // inside one try, so an exception here, for example from a null Value,
                        // stops the fill and leaves the rows added so far.
                        var cell2 = new DataGridViewTextBoxCell
                        {
                            Value = PpArgData.Value.ToString()
                        };
                        cell2.Style.BackColor = Color.LightGray;
                        _ = newRow.Cells.Add(cell2);
                        cell2.ReadOnly = true;

                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (PpArgData.BaseDataType.ToLower() == "string")
                    {
                        this.CreateGridRow_TypeString(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (PpArgData.BaseDataType.ToLower() == "num")
                    {
                        this.CreateGridRow_TypeNum(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else
                    {
                        this.CreateGridRow_TypeNone(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }

                    if (!PpArgData.IsDataReferenced || HasRefenceData)
                        continue;
                    this.CreateProcessDataGroup(PpArgData, null);
                    HasRefenceData = true;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesGrid Creation", ex.Message);
            }
        }

        private void MakeCol2(DataGridViewButtonCell modifyButton, int i, DataGridViewRow newRow,
            DataGridViewTextBoxCell cell1)
        {
            if (modifyButton != null)
            {
                // The button Tag is the argument's position in the array, which the click handler
                // casts back to int.
                modifyButton.Tag = i;
                modifyButton.Value = "...";
                _ = newRow.Cells.Add(modifyButton);
                modifyButton.ReadOnly = false;
                // The tooltip is built from the name cell's value, which is the parameter name set
                // by GetValue.
                modifyButton.ToolTipText = Resources.Tooltip_Modify + " " + cell1.Value.ToString() + " " + Resources.Tooltip_Data;
            }
        }

        private void GetValue(DataGridViewTextBoxCell cell1, PpInstructionArgumentData PpArgData,
            DataGridViewRow newRow)
        {
            // The name column shows the parameter name with its tooltip in dark gray text. A "#"
            // in the row header marks arguments that reference data.
            cell1.Value = PpArgData.ParameterName;
            cell1.ToolTipText = PpArgData.ToolTipText;
            cell1.Style.ForeColor = Color.FromArgb(64, 64, 64);
            _ = newRow.Cells.Add(cell1);
            if (PpArgData.IsDataReferenced)
            {
                newRow.HeaderCell.Value = "#";
                newRow.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }

            cell1.ReadOnly = true;
        }

        /// <summary>
        /// Uses the same row classification as the overload without a motion type, but creates no
        /// process data group. It ends by committing and refreshing dgrdvProcessInstructions,
        /// whatever grid was passed in.
        /// </summary>
        private void FillInstArgumentPanel(int InstructionType, DataGridView dataGrid,
            PpActiveMotionType activeMotionType)
        {
            var PpArgDataArray = this.GetArgDataArray(InstructionType);

            try
            {
                dataGrid.Rows.Clear();

                if (PpArgDataArray == null) return;

                for (var i = 0; i < PpArgDataArray.Length; i++)
                {
                    var PpArgData = PpArgDataArray[i];
                    var newRow = new DataGridViewRow();
                    if (PpArgData.DataType == "switch")
                    {
                        this.CreateGridRow_TypeSwitch(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (!PpArgData.ModifyEnabled || this.ArgumentAssignedWhenCreated(PpArgData))
                    {
                        var rsCell = new DataGridViewTextBoxCell();
                        this.GetValue(rsCell, PpArgData, newRow);

                        var cell2 = new DataGridViewTextBoxCell
                        {
                            Value = PpArgData.Value.ToString()
                        };
                        cell2.Style.BackColor = Color.LightGray;
                        _ = newRow.Cells.Add(cell2);
                        cell2.ReadOnly = true;

                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (PpArgData.BaseDataType.ToLower() == "string")
                    {
                        this.CreateGridRow_TypeString(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (PpArgData.BaseDataType.ToLower() == "num")
                    {
                        this.CreateGridRow_TypeNum(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else
                    {
                        this.CreateGridRow_TypeNone(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                }

                _ = this.dgrdvProcessInstructions.EndEdit();
                this.dgrdvProcessInstructions.Refresh();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesGrid Creation", ex.Message);
            }
        }

        /// <summary>
        /// Fallback layout: name cell, value combo and, for referenced data, a "..." button, giving
        /// two or three cells.
        /// </summary>
        private void CreateGridRow_TypeNone(int InstructionType, PpInstructionArgumentData argData,
            DataGridViewRow newRow, int i)
        {
            var datacell = new DataGridViewTextBoxCell();
            this.GetValue(datacell, argData, newRow);

            var cell1 = new DataGridViewComboBoxCell();
            this.MakeGridCol1_TypeNone(InstructionType, cell1, argData, i);
            _ = newRow.Cells.Add(cell1);
            if (argData.IsDataReferenced)
            {
                var modifyButton = new DataGridViewButtonCell();
                this.MakeCol2(modifyButton, i, newRow, datacell);
            }
        }

        /// <summary>
        /// Same three-cell layout as the generic row, with the num rules deciding the combo's items
        /// and initial selection.
        /// </summary>
        private void CreateGridRow_TypeNum(int InstructionType, PpInstructionArgumentData argData,
            DataGridViewRow newRow, int i)
        {
            var cell1 = new DataGridViewTextBoxCell();
            this.GetValue(cell1, argData, newRow);

            var cell2 = new DataGridViewComboBoxCell();
            this.MakeGridCol1_TypeNum(InstructionType, cell2, argData, i);
            _ = newRow.Cells.Add(cell2);
            if (!argData.IsDataReferenced) return;
            var modifyButton = new DataGridViewButtonCell();
            this.MakeCol2(modifyButton, i, newRow, cell1);

        }

        /// <summary>
        /// Name cell, then a string combo whose selection is also written back into the argument's
        /// Value.
        /// </summary>
        private void CreateGridRow_TypeString(int InstructionType, PpInstructionArgumentData argData,
            DataGridViewRow newRow, int i)
        {
            var datacell = new DataGridViewTextBoxCell();
            this.GetValue(datacell, argData, newRow);

            var cell1 = new DataGridViewComboBoxCell();
            this.MakeGridCol1_TypeString(InstructionType, cell1, argData, i);
            _ = newRow.Cells.Add(cell1);

            if (!argData.IsDataReferenced) return;
            var modifyButton = new DataGridViewButtonCell();
            this.MakeCol2(modifyButton, i, newRow, datacell);
        }

        /// <summary>
        /// Switch rows list a disabled and an enabled entry instead of data names. A button is
        /// added only if the argument is data-referenced.
        /// </summary>
        private void CreateGridRow_TypeSwitch(int InstructionType, PpInstructionArgumentData argData,
            DataGridViewRow newRow, int i)
        {
            var datacell = new DataGridViewTextBoxCell();
            this.GetValue(datacell, argData, newRow);

            var cell1 = new DataGridViewComboBoxCell();
            this.MakeGridCol1_TypeSwitch(InstructionType, cell1, argData, i);
            _ = newRow.Cells.Add(cell1);

            if (!argData.IsDataReferenced) return;
            var modifyButton = new DataGridViewButtonCell();
            this.MakeCol2(modifyButton, i, newRow, datacell);
        }

        private void MakeGridCol1_TypeNone(int InstructionType, DataGridViewComboBoxCell datacell, PpInstructionArgumentData argData, int i)
        {
            // The drop-down width follows the named instruction column, and falls back to 0 when
            // that column isn't present.
            datacell.DropDownWidth = this.dgrdvProcessInstructions.Columns["dataGridViewTextBoxColumn_InstrName"] != null ? this.dgrdvProcessInstructions.Columns["dataGridViewTextBoxColumn_InstrName"].Width : 0;
            datacell.FlatStyle = FlatStyle.Standard;
            datacell.ReadOnly = false;
            // Optional arguments start with a blank entry and list their value only when enabled.
            // Required arguments always list their value.
            if (argData.Optional)
            {
                _ = datacell.Items.Add(string.Empty);
                if (argData.Enabled)
                {
                    _ = datacell.Items.Add(argData.Value);
                }
            }
            else
            {
                _ = datacell.Items.Add(argData.Value);
            }

            if (argData.IsDataReferenced)
            {
                _ = datacell.Items.Add(Resources.CREATE_NEW_GEN_DATA);
            }

            // For referenced data, the create-new entry is last, so the entry before it is
            // selected. Example: ["", v, create] selects v, while ["", create] selects the blank.
            // Otherwise the last item is selected.
            if (argData.IsDataReferenced && datacell.Items.Count > 1)
            {
                datacell.Value = datacell.Items[datacell.Items.Count - 2];
            }
            else if (datacell.Items.Count > 0)
            {
                datacell.Value = datacell.Items[datacell.Items.Count - 1];
            }
            else
            {
                datacell.Value = string.Empty;
            }

            // Stores the row position, the selected item's index and the instruction type, which
            // the click handler uses to find the argument again.
            var ti = new ComboBoxTagInfo(i, datacell.Items.IndexOf(datacell.Value), InstructionType);
            datacell.Tag = ti;
        }

        private void MakeGridCol1_TypeNum(int InstructionType, DataGridViewComboBoxCell datacel2, PpInstructionArgumentData argData, int i)
        {
            datacel2.DropDownWidth = this.dgrdvProcessInstructions.Columns["dataGridViewTextBoxColumn_InstrName"] != null ? this.dgrdvProcessInstructions.Columns["dataGridViewTextBoxColumn_InstrName"].Width : 0;
            datacel2.FlatStyle = FlatStyle.Standard;
            datacel2.ReadOnly = false;
            // Builds the same item list as the generic combo.
            if (argData.Optional)
            {
                _ = datacel2.Items.Add(string.Empty);
                if (argData.Enabled)
                {
                    _ = datacel2.Items.Add(argData.Value);
                }
            }
            else
            {
                _ = datacel2.Items.Add(argData.Value);
            }

            // A referenced list always has at least two items here, the blank or the value plus
            // the create-new entry, so Count - 2 selects the entry just before create-new.
            // Example: ["", v, create] selects v.
            if (argData.IsDataReferenced)
            {
                _ = datacel2.Items.Add(Resources.CREATE_NEW_GEN_DATA);
                datacel2.Value = datacel2.Items[datacel2.Items.Count - 2];
            }
            else
            {
                datacel2.Value = datacel2.Items[datacel2.Items.Count - 1];
            }

            var ti = new ComboBoxTagInfo(i, datacel2.Items.IndexOf(datacel2.Value), InstructionType);
            datacel2.Tag = ti;
        }

        private void MakeGridCol1_TypeString(int instructionType, DataGridViewComboBoxCell datacel2, PpInstructionArgumentData argData, int i)
        {
            // Unlike the num and generic combos, the width comes from column index 1 of the
            // instruction grid.
            datacel2.DropDownWidth = this.dgrdvProcessInstructions.Columns[1].Width;
            datacel2.FlatStyle = FlatStyle.Standard;
            datacel2.ReadOnly = false;

            if (argData.Optional)
            {
                _ = datacel2.Items.Add(string.Empty);
            }

            // The value is listed whenever the argument is enabled, whether optional or not, and
            // the last item is selected.
            if (argData.Enabled)
            {
                _ = datacel2.Items.Add(argData.Value.ToString());
            }

            datacel2.Value = datacel2.Items[datacel2.Items.Count - 1];

            var ti = new ComboBoxTagInfo(i, datacel2.Items.IndexOf(datacel2.Value), instructionType);
            datacel2.Tag = ti;
            // Overwrites the argument's Value with the selection. Example: an optional, disabled
            // argument gives [""], so its Value becomes an empty string.
            argData.Value = datacel2.Value.ToString();
        }

        private void MakeGridCol1_TypeSwitch(int instructionType, DataGridViewComboBoxCell datacell, PpInstructionArgumentData argData, int i)
        {
            datacell.ReadOnly = false;
            datacell.DropDownWidth = this.dgrdvProcessInstructions.Columns[1].Width;
            datacell.FlatStyle = FlatStyle.Standard;
            datacell.ValueType = typeof(string);

            // Index 0 is the disabled text and index 1 is the enabled text, both taken from
            // resources.
            _ = datacell.Items.Add(Resources.FUNCTION_DISABLED.ToString(CultureInfo.InvariantCulture));
            _ = datacell.Items.Add(Resources.FUNCTION_ENABLED.ToString(CultureInfo.InvariantCulture));

            if (argData.Enabled)
            {
                datacell.Value = datacell.Items[datacell.Items.IndexOf(Resources.FUNCTION_ENABLED.ToString(CultureInfo.InvariantCulture))];
            }
            else
            {
                datacell.Value = datacell.Items[datacell.Items.IndexOf(Resources.FUNCTION_DISABLED.ToString(CultureInfo.InvariantCulture))];
            }

            // The switch's Value is replaced by the selected display text, so afterwards it
            // reflects Enabled rather than the earlier value.
            argData.Value = datacell.Value.ToString();

            // ListFilled is set because the two switch entries are already complete.
            var ti = new ComboBoxTagInfo(i, datacell.Items.IndexOf(datacell.Value), instructionType)
            {
                ListFilled = true
            };
            datacell.Tag = ti;
        }

        /// <summary>
        /// Fills the grid from an array supplied by the caller, such as the stored edits of an
        /// instruction. A null array leaves the grid empty, and no process data group is created.
        /// </summary>
        private void FillInstArgumentPanel(int InstructionType, DataGridView dataGrid,
            PpInstructionArgumentData[] InstructionArgumentDatas)
        {
            try
            {
                dataGrid.Rows.Clear();

                dataGrid.RefreshEdit();

                if (InstructionArgumentDatas == null) return;

                for (var i = 0; i < InstructionArgumentDatas.Length; i++)
                {
                    var PpArgData = InstructionArgumentDatas[i];
                    var newRow = new DataGridViewRow();

                    // Uses the same classification as the other overloads, so a given argument
                    // gets the same row layout whichever overload builds it.
                    if (PpArgData.DataType == "switch")
                    {
                        this.CreateGridRow_TypeSwitch(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (!PpArgData.ModifyEnabled || this.ArgumentAssignedWhenCreated(PpArgData))
                    {
                        var rsCell = new DataGridViewTextBoxCell();
                        this.GetValue(rsCell, PpArgData, newRow);

                        var cell2 = new DataGridViewTextBoxCell
                        {
                            Value = PpArgData.Value.ToString()
                        };
                        cell2.Style.BackColor = Color.LightGray;
                        _ = newRow.Cells.Add(cell2);
                        cell2.ReadOnly = true;

                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (PpArgData.BaseDataType.ToLower() == "string")
                    {
                        this.CreateGridRow_TypeString(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else if (PpArgData.BaseDataType.ToLower() == "num")
                    {
                        this.CreateGridRow_TypeNum(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                    else
                    {
                        this.CreateGridRow_TypeNone(InstructionType, PpArgData, newRow, i);
                        _ = dataGrid.Rows.Add(newRow);
                        dataGrid.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesGrid Creation", ex.Message);
            }
        }

        /// <summary>
        /// Adds to the combo cell the names of all data matching the argument's type, apart from
        /// its current value, in alphabetical order.
        /// </summary>
        private void FillArgumentList(DataGridViewComboBoxCell cb, PpInstructionArgumentData argumentData)
        {
            // The ComboBox is never shown. Its Sorted property only orders the collected names.
            var cbProc = new ComboBox
            {
                Sorted = true,
                DropDownStyle = ComboBoxStyle.DropDownList
            };

            var tmpValue = argumentData.Value;
            // Tool data comes from the task's RsToolData declarations. Every other type is listed
            // through LgTask.GetDataNamesByTypeName, whose entries are DictionaryEntry values
            // holding the name.
            if (argumentData.DataType == "tooldata")
            {
                foreach (var rsDataDeclaration in _refRsTask.FindDataDeclarationsByType(typeof(RsToolData)))
                {

                    if (tmpValue != rsDataDeclaration.Name)
                    {
                        _ = cbProc.Items.Add(rsDataDeclaration.Name.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            else
            {
                var lgTask = new LgTask(_refRsTask);
                var nameByTypeName = lgTask.GetDataNamesByTypeName(argumentData.DataType, true, argumentData.IsDataReferenced);

                foreach (var item in nameByTypeName)
                {
                    if (tmpValue != ((DictionaryEntry)item).Value.ToString())
                    {
                        _ = cbProc.Items.Add(((DictionaryEntry)item).Value.ToString());
                    }
                }
            }

            // Names already in the cell are skipped, and the rest are appended after the existing
            // items. Example: current tool0, items [tool0], declarations tool2, tool0, tool1 give
            // [tool0, tool1, tool2].
            for (var n = 0; n < cbProc.Items.Count; n++)
            {
                if (!cb.Items.Contains((string)cbProc.Items[n]))
                {
                    _ = cb.Items.Add(cbProc.Items[n].ToString());
                }
            }
        }

        #endregion
    }
}
