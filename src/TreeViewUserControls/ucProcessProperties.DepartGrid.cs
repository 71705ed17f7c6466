/*
 * Handles the events of the depart-instruction grid and fills the read-only process-data grid.
 * When an editing control is shown, the grid routes by column: a column 1 combo box takes the
 * cell's ComboBoxTagInfo and its argument data, and a column 2 button is wired to
 * modifyGenDataButton_Click. A combo cell holding a single item is refilled with the default and
 * argument lists, and its current selection is kept. A dirty cell is committed at once, so
 * CellValueChanged fires straight away; that handler marks depart data as the active kind and
 * calls BeginEdit. Every handler logs exceptions through Helper.OutputLogDebug instead of
 * rethrowing them.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using static ABB.Robotics.RobotStudio.Documents.DocumentLayout;
using ComboBox = System.Windows.Forms.ComboBox;
using MessageBox = System.Windows.Forms.MessageBox;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using System.Runtime.CompilerServices;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : UCBase, IEditableObject
    {

        #region DgrdvDepartInstructions
        private void cbDepart_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                {
                    var cb = (ComboBox)sender;
                    // The handler is detached and reattached on the same combo box, and the
                    // selection change then clears _blockEventFlag so later events are processed
                    // again.
                    cb.SelectedIndexChanged -= cbDepart_SelectedIndexChanged;
                    cb.SelectedIndexChanged += cbDepart_SelectedIndexChanged;
                    _blockEventFlag = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failing dropdown event does not
                // reach the grid.
                Helper.OutputLogDebug("ucProcessPropertiescbDepart_SelectedIndexChanged , dropdowns inside grid", ex.Message);
            }
        }
        private void HandleEditingControlShowingForDepartInstructions(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The as-cast yields null when the current cell is not a combo box cell.
            DataGridViewComboBoxCell cbCell = (((DataGridView)sender).CurrentCell as DataGridViewComboBoxCell);
            ComboBox cmb = (e.Control as ComboBox);
            if (cmb != null)
            {
                // The editing control takes the cell's tag, so it carries the same ComboBoxTagInfo
                // that identifies the instruction type and the argument index.
                cmb.Tag = cbCell != null ? cbCell.Tag : null;
                ComboBoxTagInfo cbinfo = (cbCell != null && cbCell.Tag != null) ? (ucProcessProperties.ComboBoxTagInfo)cbCell.Tag : null;
                // The argument is looked up by tag: GetArgDataArray picks the array for the
                // instruction type, and cbinfo.Index selects the entry within it.
                var arg = GetArgDataArray(cbinfo.InstructionType)[cbinfo.Index];
                // DataGridView reuses its editing controls, so ctrl_Enter is removed before it is
                // added to keep it from stacking up each time the control is shown.
                cmb.Enter -= ctrl_Enter;
                cmb.Enter += ctrl_Enter;
                cmb.SelectedIndexChanged += cbDepart_SelectedIndexChanged;
                // The list is only expanded when the cell holds a single item, for example one
                // stored value that still needs the default and argument choices added.
                if ((cbCell != null && cbCell.Items.Count == 1) && cbCell.Tag != null)
                {
                    cbinfo = (ucProcessProperties.ComboBoxTagInfo)cbCell.Tag;
                    arg = GetArgDataArray(cbinfo.InstructionType)[cbinfo.Index];
                    DataGridViewComboBoxCell s = cbCell != null ? cbCell : null;
                    if (s != null)
                    {
                        // The selection is captured before the refill and restored afterwards, so
                        // the user's value survives the rebuild; the tag is set again so the cell
                        // keeps its info.
                        var currentSelected = cmb.SelectedItem;
                        FillDefaultArgumentList(s, arg);
                        FillArgumentList(s, arg);
                        s.Tag = cbinfo;
                        s.Value = currentSelected;
                    }
                }
            }
        }

		private void dgrdvDepartInstructions_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				DataGridView dataGridView = (DataGridView)sender;
				// Only combo box cells are looked at here.
				if (dataGridView.CurrentCell.EditType == typeof(DataGridViewComboBoxEditingControl))
				{
					_ = dataGridView.CurrentCell;
				}
			}
			catch (Exception ex)
			{
				Helper.OutputLogDebug("ucProcessProperties dgrdvDepartInstructions_CellEnter", ex.Message);
			}
		}

		private void dgrdvDepartInstructions_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string name = e.Exception.ToString();
        }

        private void dgrdvDepartInstructions_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e
            )
        {
            try
            {
                {
                    // Column 1 holds the argument combo boxes and column 2 holds the edit buttons.
                    if (((DataGridView)sender).CurrentCell.ColumnIndex == 1)
                    {
                        HandleEditingControlShowingForDepartInstructions(sender, e);
                        // RefreshEdit redraws the editing control after its items may have been
                        // rebuilt.
                        dgrdvDepartInstructions.RefreshEdit();
                    }
                    else if (((DataGridView)sender).CurrentCell.ColumnIndex == 2)
                    {
                        Button b = e.Control as Button;
                        if (b != null)
                        {
                            b.Click += new EventHandler(modifyGenDataButton_Click);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvDepartInstructions_EditingControlShowing", ex.Message);
            }
        }
        private void dgrdvDepartInstructions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A row index of -1 is the header row, which holds no instruction data.
                if (e.RowIndex == -1)
                    return;
                // Exactly one of the four data flags is set, which marks the depart grid as the
                // source of the pending edit.
                IsDepartData = true;
                IsApproachData = false;
                IsprocessData = false;
                IsVirtualArcData = false;
                // BeginEdit is the IEditableObject entry point that starts the edit.
                BeginEdit();
                dgrdvDepartInstructions.Invalidate();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessProperties  dgrdvDepartInstructions_CellValueChanged", ex.Message);
            }
        }
        private void dgrdvDepartInstructions_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Committing as soon as the cell turns dirty makes a combo selection raise
                // CellValueChanged at once rather than when the cell loses focus.
                if (dgrdvDepartInstructions.IsCurrentCellDirty)
                {
                    dgrdvDepartInstructions.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessProperties dgrdvDepartInstructions_CurrentCellDirtyStateChanged", ex.Message);
            }
        }
		#endregion

		#region ProcessData
		/// <summary>
		/// The grid is rebuilt from the dictionary, one row per key with its key, first value and
		/// second value; null arrays are skipped and missing values become empty. For example,
		/// {"Speed": ["100"]} gives the row Speed | 100 | "".
		/// </summary>
		private void CreateandLoadProcessData(Dictionary<string, string[]> valueDictionary)
		{
			try
			{
				dgrvProcessData.Rows.Clear();
				foreach (KeyValuePair<string, string[]> item in valueDictionary)
				{
					string[] value = item.Value;
					if (value != null)
					{
						string value2 = ((value.Length >= 1) ? item.Value[0] : string.Empty);
						string value3 = ((value.Length >= 2) ? item.Value[1] : string.Empty);
						using (DataGridViewRow newRow = new DataGridViewRow())
						{
							CreateDataGridCell(item.Key, newRow);
							CreateDataGridCell(value2, newRow);
							CreateDataGridCell(value3, newRow);
							dgrvProcessData.Rows.Add(newRow);
						}
					}
				}
				dgrvProcessData.Refresh();
			}
			catch (Exception ex)
			{
				Helper.OutputLogDebug("ucProcessProperties CreateandLoadProcessData", ex.Message);
			}
		}
		/// <summary>
		/// A read-only dark-gray text cell is appended to the row, so the cell order in a row
		/// follows the call order.
		/// </summary>
		private void CreateDataGridCell(string stationvalue, DataGridViewRow newRow)
		{
			DataGridViewTextBoxCell newtext = new DataGridViewTextBoxCell();
			newtext.Value = stationvalue;
			newtext.Style.ForeColor = Color.FromArgb(64, 64, 64);
			newRow.Cells.Add(newtext);
			newtext.ReadOnly = true;
		}

		#endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
