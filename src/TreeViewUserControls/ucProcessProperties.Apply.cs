/*
 * Fills the instruction combos of the process properties panel from the process template and
 * writes the panel back when the user applies. ApplyChanges wraps ApplyProcessChanges in one undo
 * step; the Get helpers copy grid and numeric-array values straight into the objects already held
 * by _processProperties, after which welddata components, generic data descriptions and
 * after-instructions are rebuilt and the template is saved to file and to the station. The OK and
 * Update handlers call ApplyChanges first and skip their later steps if it throws.
 * DeactivateControl nulls the task, template and properties, so loading and applying need them set
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using static ABB.Robotics.RobotStudio.Quantity;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.GenericData;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties
    {
        /// <summary>
        /// Loads the ProcStart, ProcVia and ProcEnd argument arrays and passes the same
        /// cboInstructionName to FillProcessInstList for each type in that order, then selects the
        /// first ProcStart entry; if the combo holds no ProcStart entry the selection is left
        /// unchanged.
        /// </summary>
        private void LoadRsTemplateInstructionNames()
        {
            _ProcStartInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.ProcStart);
            FillProcessInstList((int)LgTarget.e_InstructionType.ProcStart, cboInstructionName, LgTarget.e_InstructionType.ProcStart);

            _ProcViaInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.ProcVia);
            FillProcessInstList((int)LgTarget.e_InstructionType.ProcVia, cboInstructionName, LgTarget.e_InstructionType.ProcVia);

            _ProcEndInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.ProcEnd);
            FillProcessInstList((int)LgTarget.e_InstructionType.ProcEnd, cboInstructionName, LgTarget.e_InstructionType.ProcEnd);

            // The foreach casts every item, so all items of cboInstructionName must be
            // PpActiveMotionType; returning at the first match keeps the earliest ProcStart entry
            // selected even when several exist.
            foreach (PpActiveMotionType ppMotiontType in cboInstructionName.Items)
            {
                if (ppMotiontType.InstructionType == LgTarget.e_InstructionType.ProcStart)
                {
                    cboInstructionName.SelectedIndex = cboInstructionName.Items.IndexOf(ppMotiontType);
                    return;
                }
            }
        }

        /// <summary>
        /// Loads the Approach argument array and fills cboGeneralInstructionNames; the apply code
        /// later unboxes that combo's selection as KeyValuePair&lt;string, PpActiveMotionType&gt;,
        /// so its items must be of that type.
        /// </summary>
        private void LoadGeneralApproachTempateInstructionNames()
        {
            _ApproachInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Approach);
            FillInstList((int)LgTarget.e_InstructionType.Approach, cboGeneralInstructionNames, LgTarget.e_InstructionType.Approach);
        }

        /// <summary>
        /// Depart counterpart of the approach loader: fills cboDepartInstructionNames, whose
        /// selection GetDepartValues and ApplyProcessChanges also unbox as KeyValuePair&lt;string,
        /// PpActiveMotionType&gt;.
        /// </summary>
        private void LoadGeneralDepartTempateInstructionNames()
        {
            _DepartInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Depart);
            FillInstList((int)LgTarget.e_InstructionType.Depart, cboDepartInstructionNames, LgTarget.e_InstructionType.Depart);
        }

        /// <summary>
        /// Adds the name without extension of each .xml file directly inside directoryName;
        /// subdirectories are not searched and a missing directory adds nothing. The extension test
        /// ignores case, so Weld.XML adds Weld while notes.txt is skipped.
        /// </summary>
        private void AddProcessDefinitionDocuments(string directoryName)
        {
            if (!Directory.Exists(directoryName)) return;

            string[] fileNames = Directory.GetFiles(directoryName);

            for (int idx = 0; idx < fileNames.Length; idx++)
            {
                if (fileNames[idx] == null) continue;
                if (Path.GetExtension(fileNames[idx]).ToLower() != ".xml") continue;
                string fileName = Path.GetFileNameWithoutExtension(fileNames[idx]);

                bool foundDup = false;
                // Names already in the combo are skipped; the comparison is exact and
                // case-sensitive, so Weld and weld from two directories are both added. Every
                // existing item is cast to string, so the combo must hold only strings.
                for (int idd = 0; idd < cboRSProcessDefenitions.Items.Count; idd++)
                {
                    if (fileName == (string)cboRSProcessDefenitions.Items[idd])
                    {
                        foundDup = true;
                        break;
                    }
                }
                if (!foundDup && fileName != null)
                {
                    cboRSProcessDefenitions.Items.Add(fileName);
                }
            }
        }

        /// <summary>
        /// Apply changes to Process application object
        /// </summary>
        public override void ApplyChanges()
        {
            // The undo step takes its name from the public ApplicationTemplate property, and a
            // null property gives an empty step name. The changed flag is cleared only when every
            // apply step succeeds.
            try
            {
                string stepName = ApplicationTemplate != null ? ApplicationTemplate.Name : string.Empty;
                UIManager.Browser.UndoStepStart(stepName);
                ApplyProcessChanges();
                UIManager.Browser.UndoStepEnd(stepName, false);
                SetIsDataChanged(false);
            }
            catch (Exception ex)
            {
                // On failure the undo step opened above is still ended before the exception is
                // rethrown to the button handlers; the changed flag stays set, so a later Cancel
                // still prompts.
                Helper.OutputLogDebug("ucProcessPropertiesApply Changes", ex.Message);
                string stepName = ApplicationTemplate != null ? ApplicationTemplate.Name : string.Empty;
                UIManager.Browser.UndoStepEnd(stepName, false);
                throw;
            }
        }

        /// <summary>
        /// Copies every panel value into the process properties, writes weld_speed, voltage,
        /// wirefeed and current into the welddata used by ProcStart, rebuilds the generic data
        /// list, writes the template file, then stores the result on the station. Any exception is
        /// logged and passed on to the caller; a failure part way leaves earlier steps applied.
        /// </summary>
        private void ApplyProcessChanges()
        {
            try
            {
                // Enabled is forced to true here, so the welddata block further down runs on every
                // apply.
                _processProperties.ProcessParameters.Enabled = true;
                _processProperties.Description = txtDescription.Text;

                // With no process definition selected, the previously stored document name is
                // kept.
                if (cboRSProcessDefenitions.SelectedIndex >= 0)
                {
                    _processProperties.ProcessDefinitionDocumentName = cboRSProcessDefenitions.SelectedItem.ToString();
                }

                // Approach offset
                ArcApproachOffset approachoffset = GetApproachValues();

                // Depart offset
                ArcDepartOffset departoffset = GetDepartValues();

                // Robot Config
                ArcRobotConfiguration robotconfiguration = GetRobotConfigValues();

                // Simulate Data
                ArcSimulationData simulationdata = GetSimulationData();

                // Obj Config
                ArcObjectConfiguration objectconfiguration = GetObjConfig();

                // Arc process
                ArcProcess arcProcess = GetArcProcess();

                // Powersoruce
                PowerSource powersource = _processProperties.ProcessParameters.PowerSource;
                // The Get helpers above have already written the panel values into the objects
                // held by ProcessParameters; the power source is edited the same way, in place,
                // with surrounding spaces trimmed from both fields.
                powersource.Name = txtPowerSourceName.Text.Trim();
                powersource.Manufacturer = txtPowerSourceManufacturer.Text.Trim();

                // Unless both the approach and depart combos have a selection, only the process
                // instruction is passed on, and UpdateAllInstructionArguments then skips stored
                // Air, Approach and Depart edits because those cases need a non-null approach or
                // depart instruction.
                PpActiveMotionType selectedProcessInstruction = null;

                if (!(cboGeneralInstructionNames.SelectedItem != null && cboDepartInstructionNames.SelectedItem != null))
                {
                    selectedProcessInstruction = (PpActiveMotionType)cboInstructionName.SelectedItem;
                    UpdateAllInstructionArguments(null, null, selectedProcessInstruction);
                }
                else
                {
                    // Unboxing the selected item to KeyValuePair<string, PpActiveMotionType>
                    // throws if the combo holds anything else; the exception reaches the catch
                    // below and aborts the apply.
                    PpActiveMotionType selectedApproachInstruction = ((KeyValuePair<string, PpActiveMotionType>)cboGeneralInstructionNames.SelectedItem).Value;
                    PpActiveMotionType selectedDepartInstruction = ((KeyValuePair<string, PpActiveMotionType>)cboDepartInstructionNames.SelectedItem).Value;
                    selectedProcessInstruction = (PpActiveMotionType)cboInstructionName.SelectedItem;

                    UpdateAllInstructionArguments(selectedApproachInstruction, selectedDepartInstruction, selectedProcessInstruction);
                }

                if (_processProperties.ProcessParameters.Enabled)
                {
                    // Finds the welddata declaration used by the ProcStart instruction; when there
                    // is none, no weld values are written and the apply carries on.
                    RsGenericDataDeclaration genData = GetGenDataUsedInInstruction(_refRsTask, (int)LgTarget.e_InstructionType.ProcStart, "welddata");
                    if (genData != null)
                    {
                        // All edits go through one editor over the declaration's expression and
                        // are written back once at the end; a component that cannot be set only
                        // logs an error, and the remaining components are still tried.
                        PpRapidExpressionEditor expressionEditor = new PpRapidExpressionEditor(genData);
                        // Weld speed and voltage go to both the working component and its org_
                        // counterpart with one decimal, so the pair stays equal; a WeldSpeed of 10
                        // is written as 10.0 twice.
                        if (!expressionEditor.UpdateComponentValue("weld_speed", robotconfiguration.WeldSpeed.ToString("0.0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".weld_speed=", robotconfiguration.WeldSpeed.ToString("0.0"));
                        if (!expressionEditor.UpdateComponentValue("org_weld_speed", robotconfiguration.WeldSpeed.ToString("0.0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".org_weld_speed=", robotconfiguration.WeldSpeed.ToString("0.0"));
                        if (!expressionEditor.UpdateComponentValue("main_arc.voltage", robotconfiguration.Voltage.ToString("0.0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".main_arc.voltage=", robotconfiguration.Voltage.ToString("0.0"));
                        if (!expressionEditor.UpdateComponentValue("org_arc.voltage", robotconfiguration.Voltage.ToString("0.0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".org_arc.voltage=", robotconfiguration.Voltage.ToString("0.0"));
                        // Wire speed is divided by 60, multiplied by 1000 and written rounded to a
                        // whole number: a WireSpeed of 6.0 becomes 6.0 / 60 * 1000 = 100 and is
                        // written as 100.
                        float wirespeed = (float)(robotconfiguration.WireSpeed / 60 * 1000);
                        if (!expressionEditor.UpdateComponentValue("main_arc.wirefeed", wirespeed.ToString("0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".main_arc.wirefeed=", wirespeed.ToString("0"));
                        if (!expressionEditor.UpdateComponentValue("org_arc.wirefeed", wirespeed.ToString("0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".org_arc.wirefeed=", wirespeed.ToString("0"));
                        // Setting the main arc and org arc current in the welddata 
                        if (!expressionEditor.UpdateComponentValue("main_arc.current", simulationdata.Current.ToString("0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".main_arc.current=", simulationdata.Current.ToString("0"));
                        // Current comes from the simulation grid rather than the robot
                        // configuration and is rounded to a whole number, so a Current of 180.6 is
                        // written as 181 to both arcs.
                        if (!expressionEditor.UpdateComponentValue("org_arc.current", simulationdata.Current.ToString("0")))
                            Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_FailedToSet + " " + genData.Name + ".org_arc.current=", simulationdata.Current.ToString("0"));
                        // Assigning InitialExpression only after all component edits updates the
                        // declaration in a single step.
                        genData.InitialExpression = expressionEditor.Expression;
                    }
                }

                // The description list is cleared and rebuilt from scratch on each apply, first
                // from the move instructions of types Air, Approach, ProcStart, ProcVia, ProcEnd
                // and Depart in that order, then from each valid after-instruction.
                PpGenericDataDescriptions genDataDescriptions = _processProperties.GenericDataDescriptions;
                genDataDescriptions.List.Clear();
                AddUsedGenericRapidDatasFromMoveInst(_refRsTask, genDataDescriptions, (int)LgTarget.e_InstructionType.Air);
                AddUsedGenericRapidDatasFromMoveInst(_refRsTask, genDataDescriptions, (int)LgTarget.e_InstructionType.Approach);
                AddUsedGenericRapidDatasFromMoveInst(_refRsTask, genDataDescriptions, (int)LgTarget.e_InstructionType.ProcStart);
                AddUsedGenericRapidDatasFromMoveInst(_refRsTask, genDataDescriptions, (int)LgTarget.e_InstructionType.ProcVia);
                AddUsedGenericRapidDatasFromMoveInst(_refRsTask, genDataDescriptions, (int)LgTarget.e_InstructionType.ProcEnd);
                AddUsedGenericRapidDatasFromMoveInst(_refRsTask, genDataDescriptions, (int)LgTarget.e_InstructionType.Depart);

                // After-instructions are rebuilt from the text box, one per line; a line is kept
                // only when LgActionInstruction recognises an action instruction in it, otherwise
                // it is logged as an error and left out of the stored list.
                PpActionInstructions instructionsAfter = _processProperties.ActionInstructionsAfter;
                instructionsAfter.Clear();
                foreach (String line in m_InstructionsAfter.Lines)
                {
                    LgActionInstruction lgAction = new LgActionInstruction(_refRsTask, new PpRapidInstruction(line));
                    if (lgAction.ActionInstruction != null)
                    {
                        AddUsedGenericRapidDatasFromActionInst(_refRsTask, genDataDescriptions, lgAction);
                        // A fresh PpRapidInstruction is built from the line for storage, separate
                        // from the one handed to LgActionInstruction.
                        instructionsAfter.Add(new PpRapidInstruction(line));
                    }
                    else
                    {
                        Helper.OutputLog(LogMessageSeverity.Error, "", string.Format("@Instruction: {0}" + Resources.MSG_NotValidActionInstruction, line));
                    }
                }

                // The stored version is overwritten with this fixed value on every apply, whatever
                // the loaded template carried.
                _processProperties.Version = "5.61";
                // The parent of _refRsTask must be an RsIrc5Controller; the cast throws otherwise
                // and aborts the apply.
                LgController lgcontroller = new LgController((RsIrc5Controller)_refRsTask.Parent);
                // The file goes to INTERNAL\RS\ProcessTemplates under the controller base
                // directory, named after the properties: a Name of Fillet gives
                // ...\INTERNAL\RS\ProcessTemplates\Fillet.xml. The path always ends in .xml, so
                // the length test below always passes.
                String fileName = Path.Combine(lgcontroller.GetBaseDirectory(), "INTERNAL\\RS\\ProcessTemplates") + @"\" + _processProperties.Name + ".xml";
                // The case file is cleared while the template file is saved and rebuilt from
                // caseFile just before the station save.
                _processProperties.VirtualArcCaseFile = null;

                if (fileName.Length > 0)
                {
                    _applicationTemplate.Save(_refRsTask, fileName);
                }
                _processProperties.VirtualArcCaseFile = new ArcVirtualArcCaseFile(caseFile);
                // Externally supplied parameters win over the stored ones: their robot
                // configuration, already edited by GetRobotConfigValues, and their name replace
                // the stored values before the station save.
                if (UpdatedProcessParameters != null)
                {
                    _processProperties.ProcessParameters.RobotConfiguration = UpdatedProcessParameters.RobotConfiguration;
                    _processProperties.ProcessParameters.Name = UpdatedProcessParameters.Name;
                }
                // The station save comes last, so if the file save throws this step is not
                // reached.
                _applicationTemplate.SaveToStationObject(_refRsTask, _processProperties);
            }
            catch (Exception ex)
            {
                // The exception is logged here and rethrown, so ApplyChanges logs it a second time
                // and ends its undo step.
                Helper.OutputLogDebug("ucProcessPropertiesApplyProcess Changes", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Release the references held by the control and end pending grid edits
        /// </summary>
        public override void DeactivateControl()
        {
            // After this the load and apply methods have no task, template or properties to work
            // on until those fields are set again. If any call throws, the later EndEdit calls and
            // the clearing of Instance are skipped and the error is only logged.
            try
            {
                this._refRsTask = null;
                this._applicationTemplate = null;
                this._processProperties = null;
                UpdatedProcessParameters = null;
                this.dgrdvSimulationData.EndEdit();
                this.dgrdvArcProcess.EndEdit();
                this.dgrdvObjConfig.EndEdit();
                this.dgrdvGeneralInstructions.EndEdit();
                this.dgrdvProcessInstructions.EndEdit();
                this.dgrvProcessData.EndEdit();
                this.dgrdvDepartInstructions.EndEdit();

                Instance = null;
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesDeactivateControl", ex.Message);
            }
        }

        /// <summary>
        ///reference to this control
        /// </summary>
        public static ucProcessProperties Instance;

        /// <summary>
        /// OK button handler
        /// </summary>
        /// <param name="sender">The recipient of the OK button press</param>
        /// <param name="e">Unused event</param>
        public override void m_OK_Click(object sender, EventArgs e)
        {
            // ApplyChanges runs first; if it throws, EndEdit and SendOKPressed are skipped and the
            // error is only logged, so no OK notification is sent for a failed apply.
            try
            {
                ApplyChanges();
                EndEdit();
                SendOKPressed();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesOk Click", ex.Message);
            }
        }

        private void ucProcessProperties_GotFocus(object sender, EventArgs e)
        {
            // Logs an information entry on every focus gain and changes no state.
            Helper.OutputLog(LogMessageSeverity.Information, "ucProcessProperties_GotFocus", "");
        }

        /// <summary>
        ///Update Button Event Handler
        /// </summary>
        /// <param name="sender">The recipient of the Update button press</param>
        /// <param name="e">Unused event</param>
        private new void m_btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                ApplyChanges();
                m_Apply_Click(sender, e);
                EndEdit();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesUpdate Click", ex.Message);
            }
        }

        /// <summary>
        /// Selection index changed event handler
        /// For the process defintion tabcontrol
        /// </summary>
        /// <param name="sender">The tab control whose selection changed</param>
        /// <param name="e">Unused event</param>
        private void tabControl_ProcessDefenition_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a TabControl leaves the name empty; a TabControl with no
                // selected tab throws here and the error is only logged.
                string selectTabName = sender is TabControl ? ((TabControl)sender).SelectedTab.Name : string.Empty;

                if (selectTabName != null && selectTabName.Equals(Resources.TabPageName_ucProcessProperties))
                {
                    // Selecting the process tab marks the data as not virtual-arc before
                    // SetProcessTab runs; every other tab sets IsVirtualArcData to true and hides
                    // lblHash.
                    IsVirtualArcData = false;
                    SetProcessTab();
                }
                else if (selectTabName != null && selectTabName.Equals(Resources.TabPageName2_ucProcessProperties))
                {
                    lblHash.Visible = false;
                    IsVirtualArcData = true;
                    if (!IsDefaultApproachDepartLoaded)
                    {
                        IsDefaultApproachDepartLoaded = false;
                    }
                    // SetGeneralTab runs while IsDefaultApproachDepartLoaded still has its earlier
                    // value; it becomes true only afterwards, so the first visit to this tab sees
                    // false and later visits see true.
                    SetGeneralTab();
                    IsDefaultApproachDepartLoaded = true;
                }
                else
                {
                    lblHash.Visible = false;
                    IsVirtualArcData = true;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessProperties  - tabControl_ProcessDefenition_SelectedIndexChanged", ex.Message);
            }
        }

        public override void m_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // HandleCancelClick returns true when the user chose to keep the unsaved edits;
                // the cancel stops there and the panel stays as it is.
                if (HandleCancelClick(sender, e))
                {
                    return;
                }
                base.m_Cancel_Click(sender, e);
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesCancel Click", ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when there are unsaved changes and the user answers No. With no
        /// changes it returns false without asking; on Yes it clears both changed flags and runs
        /// the base cancel itself before returning false.
        /// </summary>
        public bool HandleCancelClick(object sender, EventArgs e)
        {
            if (_isDataChanged)
            {
                DialogResult result = MessageBox.Show(Resources.MSG_CancelClick, Resources.MESSAGEBOX_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.Yes == result)
                {
                    UcDataChanged = false;
                    SetIsDataChanged(false);
                    base.m_Cancel_Click(sender, e);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private void btnSaveAs_Click_1(object sender, EventArgs e)
        {
            try
            {
                // The default directory is HOME\RS\ProcessTemplates under the controller base
                // directory; AppSettings.cProcTemplateDirectory is passed by ref, so the browser
                // call can change that setting.
                LgController lgcontroller = new LgController((RsIrc5Controller)_refRsTask.Parent);
                String defaultDirectory = Path.Combine(lgcontroller.GetBaseDirectory(), "HOME\\RS\\ProcessTemplates");
                String inSelectedDirectory = AppSettings.cProcTemplateDirectory;
                String fileName = PpBrowser.GetUserSelectedFileName(Resources.BROWSER_POPUPMENU_SAVE_PROC_TMPL_FORM, _processProperties.Name, ref inSelectedDirectory, defaultDirectory, "ProcessDefinitions (*.xml)|*.xml");
                // An empty name saves nothing. The template is saved as it stands: the apply steps
                // are not run first, so this handler does not copy panel edits made since the last
                // apply into the properties.
                if (fileName.Length > 0)
                {
                    _applicationTemplate.Save(_refRsTask, fileName);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, a failure here is logged at Error severity instead of
                // through the debug log.
                Helper.OutputLog(LogMessageSeverity.Error, "ucProcessPropertiesbtnSaveAs_Click", ex.Message);
            }
        }

        #region Private helper methods
        /// <summary>
        /// To update All instruction arguments
        /// </summary>
        private void UpdateAllInstructionArguments(PpActiveMotionType selectedApproachInstruction, PpActiveMotionType selectedDepartInstruction, PpActiveMotionType selectedProcessInstruction)
        {
            // Two modes: when instructions were recorded as edited, only their stored argument
            // arrays are written; otherwise only the current Approach and Depart arrays from
            // GetArgDataArray are written and the process instruction is unused. Exceptions are
            // logged and swallowed, so ApplyProcessChanges carries on with the welddata step.
            try
            {
                // _editedInstructionArgumentList is read whenever _editedInstructions has entries,
                // so it must not be null then.
                if (_editedInstructions != null && _editedInstructions.Count > 0)
                {
                    //Update the list of instructions which are edited (not by selecting another instruction from the combobox).
                    foreach (PpActiveMotionType ppMotionType in _editedInstructions)
                    {
                        switch (ppMotionType.InstructionType)
                        {
                            // Air edits are keyed by the motion type's ToString() alone and
                            // written using the selected approach instruction, so they are skipped
                            // when no approach instruction is passed.
                            case LgTarget.e_InstructionType.Air:
                                {
                                    if (_editedInstructionArgumentList.ContainsKey(ppMotionType.ToString()) && selectedApproachInstruction != null)
                                    {
                                        PpInstructionArgumentData[] values = _editedInstructionArgumentList[ppMotionType.ToString()];
                                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Air, selectedApproachInstruction, values);
                                    }
                                    break;
                                }
                            case LgTarget.e_InstructionType.Approach:
                                {
                                    // Approach and Depart keys carry the instruction type name in
                                    // front: a motion type whose ToString() is X is looked up as
                                    // ApproachX here and DepartX below, so the same motion type
                                    // can hold separate approach and depart arrays.
                                    string key = LgTarget.e_InstructionType.Approach.ToString() + ppMotionType.ToString();
                                    if (_editedInstructionArgumentList.ContainsKey(key) && selectedApproachInstruction != null)
                                    {
                                        PpInstructionArgumentData[] values = _editedInstructionArgumentList[key];
                                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Approach, selectedApproachInstruction, values);
                                    }
                                    break;
                                }
                            case LgTarget.e_InstructionType.ProcStart:
                                {
                                    // The three process types share the unprefixed key and the
                                    // selected process instruction; an edited type with no stored
                                    // array is skipped.
                                    if (_editedInstructionArgumentList.ContainsKey(ppMotionType.ToString()) && selectedProcessInstruction != null)
                                    {
                                        PpInstructionArgumentData[] values = _editedInstructionArgumentList[ppMotionType.ToString()];
                                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.ProcStart, selectedProcessInstruction, values);
                                    }
                                    break;
                                }
                            case LgTarget.e_InstructionType.ProcEnd:
                                {
                                    if (_editedInstructionArgumentList.ContainsKey(ppMotionType.ToString()) && selectedProcessInstruction != null)
                                    {
                                        PpInstructionArgumentData[] values = _editedInstructionArgumentList[ppMotionType.ToString()];
                                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.ProcEnd, selectedProcessInstruction, values);
                                    }
                                    break;
                                }
                            case LgTarget.e_InstructionType.ProcVia:
                                {
                                    if (_editedInstructionArgumentList.ContainsKey(ppMotionType.ToString()) && selectedProcessInstruction != null)
                                    {
                                        PpInstructionArgumentData[] values = _editedInstructionArgumentList[ppMotionType.ToString()];
                                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.ProcVia, selectedProcessInstruction, values);
                                    }
                                    break;
                                }
                            case LgTarget.e_InstructionType.Depart:
                                {
                                    string key = LgTarget.e_InstructionType.Depart.ToString() + ppMotionType.ToString();
                                    if (_editedInstructionArgumentList.ContainsKey(key) && selectedDepartInstruction != null)
                                    {
                                        PpInstructionArgumentData[] values = _editedInstructionArgumentList[key];
                                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Depart, selectedDepartInstruction, values);
                                    }
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // Without recorded edits, the current approach and depart arrays are written
                    // for whichever of the two instructions was passed.
                    if (selectedApproachInstruction != null)
                    {
                        PpInstructionArgumentData[] apparr = GetArgDataArray((int)LgTarget.e_InstructionType.Approach);
                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Approach, selectedApproachInstruction, apparr);
                    }
                    if (selectedDepartInstruction != null)
                    {
                        PpInstructionArgumentData[] depparr = GetArgDataArray((int)LgTarget.e_InstructionType.Depart);
                        UpdateInstructionArgumentDatas(_refRsTask, (int)LgTarget.e_InstructionType.Depart, selectedDepartInstruction, depparr);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("ucProcessPropertiesUpdateAllInstructionArguments", ex.Message);
            }
        }

        /// <summary>
        /// Copies column 1 of the arc process grid into the stored ArcProcess in place, one row per
        /// field: 0 Type, 1 Mode, 2 Material, 3 WireType, 4 WireSize, 5 WireStandard, 6 GasType.
        /// Returns null, reading nothing, when ProcessParameters or its Process is missing.
        /// </summary>
        private ArcProcess GetArcProcess()
        {
            ArcProcess arcProcess = null;
            if (_processProperties.ProcessParameters != null && _processProperties.ProcessParameters.Process != null)
            {
                arcProcess = _processProperties.ProcessParameters.Process;
            }

            if (arcProcess != null && dgrdvArcProcess != null)
            {
                // The DataGridView indexer is [column, row]; string fields take the cell Value
                // cast to string, so a cell holding another type throws. WireSize goes through
                // GetLengthDoubleData, so it is stored in SI and an unreadable cell falls back to
                // the current value.
                arcProcess.Type = dgrdvArcProcess[1, 0] != null ? (string)dgrdvArcProcess[1, 0].Value : null;
                arcProcess.Mode = dgrdvArcProcess[1, 1] != null ? (string)dgrdvArcProcess[1, 1].Value : null;
                arcProcess.Material = dgrdvArcProcess[1, 2] != null ? (string)dgrdvArcProcess[1, 2].Value : null;
                arcProcess.WireType = dgrdvArcProcess[1, 3] != null ? (string)dgrdvArcProcess[1, 3].Value : null;
                arcProcess.WireSize = dgrdvArcProcess[1, 4] != null ? GetLengthDoubleData(dgrdvArcProcess[1, 4], arcProcess.WireSize) : 0;
                arcProcess.WireStandard = dgrdvArcProcess[1, 5] != null ? (string)dgrdvArcProcess[1, 5].Value : null;
                arcProcess.GasType = dgrdvArcProcess[1, 5] != null ? (string)dgrdvArcProcess[1, 6].Value : null;
            }

            return arcProcess;
        }
        /// <summary>
        /// Same pattern for the object configuration grid: row 0 Joint, row 1 WeldPosition, rows 2
        /// and 3 the two plate thicknesses converted to SI with the current values as fallback;
        /// returns null and reads nothing when no configuration is stored.
        /// </summary>
        private ArcObjectConfiguration GetObjConfig()
        {
            ArcObjectConfiguration arcConfiguration = null;
            if (_processProperties.ProcessParameters != null && _processProperties.ProcessParameters.ObjectConfiguration != null)
            {
                arcConfiguration = _processProperties.ProcessParameters.ObjectConfiguration;
            }

            if (arcConfiguration != null && dgrdvObjConfig != null)
            {
                arcConfiguration.Joint = dgrdvObjConfig[1, 0] != null ? (string)dgrdvObjConfig[1, 0].Value : null;
                arcConfiguration.WeldPosition = dgrdvObjConfig[1, 1] != null ? (string)dgrdvObjConfig[1, 1].Value : null;
                arcConfiguration.Plate1Thickness = dgrdvObjConfig[1, 2] != null ? GetLengthDoubleData(dgrdvObjConfig[1, 2], arcConfiguration.Plate1Thickness) : 0;
                arcConfiguration.Plate2Thickness = dgrdvObjConfig[1, 3] != null ? GetLengthDoubleData(dgrdvObjConfig[1, 3], arcConfiguration.Plate2Thickness) : 0;
            }

            return arcConfiguration;
        }
        /// <summary>
        /// Rows 0 and 1 (Voltage, Current) go through Helper.ReadCellAsDouble with the current
        /// value as second argument and are not unit-converted; rows 2 to 4 (Throat, Leg, Depth)
        /// are lengths converted to SI. Returns null without reading when nothing is stored.
        /// </summary>
        private ArcSimulationData GetSimulationData()
        {
            ArcSimulationData simulationdata = null;
            if (_processProperties.ProcessParameters != null && _processProperties.ProcessParameters.SimulationData != null)
            {
                simulationdata = _processProperties.ProcessParameters.SimulationData;
            }

            if (simulationdata != null && dgrdvSimulationData != null)
            {
                simulationdata.Voltage = dgrdvSimulationData[1, 0] != null ? Helper.ReadCellAsDouble(dgrdvSimulationData[1, 0], simulationdata.Voltage) : 0;
                simulationdata.Current = dgrdvSimulationData[1, 1] != null ? Helper.ReadCellAsDouble(dgrdvSimulationData[1, 1], simulationdata.Current) : 0;
                simulationdata.Throat = dgrdvSimulationData[1, 2] != null ? GetLengthDoubleData(dgrdvSimulationData[1, 2], simulationdata.Throat) : 0;
                simulationdata.Leg = dgrdvSimulationData[1, 3] != null ? GetLengthDoubleData(dgrdvSimulationData[1, 3], simulationdata.Leg) : 0;
                simulationdata.Depth = dgrdvSimulationData[1, 4] != null ? GetLengthDoubleData(dgrdvSimulationData[1, 4], simulationdata.Depth) : 0;
            }

            return simulationdata;
        }
        /// <summary>
        /// Uses the externally updated configuration if there is one, otherwise the stored one,
        /// or a fresh object when none is stored.
        /// Index 0 of the tool option combo enables the TCP position; any other index enables the
        /// electrode position.
        /// </summary>
        private ArcRobotConfiguration GetRobotConfigValues()
        {
            // A new configuration made here is returned for the welddata values but is not
            // attached to ProcessParameters by this method.
            ArcRobotConfiguration configuration = _processProperties.ProcessParameters != null && _processProperties.ProcessParameters.RobotConfiguration != null ? _processProperties.ProcessParameters.RobotConfiguration : new ArcRobotConfiguration();

            if (UpdatedProcessParameters != null && UpdatedProcessParameters.RobotConfiguration != null)
            {
                configuration = UpdatedProcessParameters.RobotConfiguration;
            }

            if (configuration != null)
            {
                // Any index other than 0, including -1 when nothing is selected, enables the
                // electrode position and disables the TCP position.
                if (comboBox_ToolPositionOptions.SelectedIndex == 0)
                {
                    configuration.TcpPosition.Enable = true;
                    configuration.ElectrodePosition.Enable = false;
                }
                else
                {
                    configuration.TcpPosition.Enable = false;
                    configuration.ElectrodePosition.Enable = true;
                }

                // Numeric boxes show values in the active display unit and are stored in SI: with
                // millimetres active, an entry of 10 is stored as 0.01 metres.
                configuration.TcpPosition.Value.x = numericUpDown_Offset[0] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Offset[0].Value) : 0;
                configuration.TcpPosition.Value.y = numericUpDown_Offset[1] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Offset[1].Value) : 0;
                configuration.TcpPosition.Value.z = numericUpDown_Offset[2] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Offset[2].Value) : 0;

                configuration.ElectrodePosition.Extension = numericUpDown_Torch[0] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Torch[0].Value) : 0;
                configuration.ElectrodePosition.Offset = numericUpDown_Torch[1] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Torch[1].Value) : 0;

                // Angles convert the same way: with degrees active, an entry of 90 is stored as
                // about 1.5708 radians.
                configuration.TorchAngle.Value.x = numericUpDown_Angle[0] != null ? Angle.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Angle[0].Value) : 0;
                configuration.TorchAngle.Value.y = numericUpDown_Angle[1] != null ? Angle.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Angle[1].Value) : 0;
                configuration.TorchAngle.Value.z = numericUpDown_Angle[2] != null ? Angle.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Angle[2].Value) : 0;
            }

            return configuration;
        }
        /// <summary>
        /// Writes the depart checkbox and the three offset boxes into the stored DepartOffset in
        /// place; returns null and reads nothing when no offset is stored. The selected motion type
        /// is replaced only when the depart combo has a selection; otherwise the stored one is
        /// kept.
        /// </summary>
        private ArcDepartOffset GetDepartValues()
        {
            ArcDepartOffset departoffset = _processProperties.ProcessParameters != null && _processProperties.ProcessParameters.DepartOffset != null ? _processProperties.ProcessParameters.DepartOffset : null;
            if (departoffset != null)
            {
                departoffset.Enabled = chkBoxAddDepart.Checked;
                departoffset.Offset.x = numericUpDown_DepartOffset[0] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_DepartOffset[0].Value) : 0;
                departoffset.Offset.y = numericUpDown_DepartOffset[1] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_DepartOffset[1].Value) : 0;
                departoffset.Offset.z = numericUpDown_DepartOffset[0] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_DepartOffset[2].Value) : 0;
                if (cboDepartInstructionNames.SelectedItem != null)
                    departoffset.SelectedMotionType = ((KeyValuePair<string, PpActiveMotionType>)cboDepartInstructionNames.SelectedItem).Value;
            }

            return departoffset;
        }
        /// <summary>
        /// Approach counterpart of GetDepartValues with the same rules: in-place update, null when
        /// nothing is stored, motion type kept when the combo has no selection.
        /// </summary>
        private ArcApproachOffset GetApproachValues()
        {
            ArcApproachOffset approachoffset = _processProperties.ProcessParameters != null && _processProperties.ProcessParameters.ApproachOffset != null ? _processProperties.ProcessParameters.ApproachOffset : null;
            if (approachoffset != null)
            {
                approachoffset.Enabled = chkBoxAddApproach.Checked;
                approachoffset.Offset.x = numericUpDown_ApproachOffset[0] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_ApproachOffset[0].Value) : 0;
                approachoffset.Offset.y = numericUpDown_ApproachOffset[1] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_ApproachOffset[1].Value) : 0;
                approachoffset.Offset.z = numericUpDown_ApproachOffset[2] != null ? Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_ApproachOffset[2].Value) : 0;
                if (cboGeneralInstructionNames.SelectedItem != null)
                    approachoffset.SelectedMotionType = ((KeyValuePair<string, PpActiveMotionType>)cboGeneralInstructionNames.SelectedItem).Value;
            }

            return approachoffset;
        }

        /// <summary>
        /// Returns the cell value converted from the active length unit to SI when it parses.
        /// Otherwise the cell is reset to the fallback shown in display units and the fallback is
        /// returned unchanged: with millimetres active and a fallback of 0.002, an unreadable entry
        /// shows 2 again and 0.002 is kept.
        /// </summary>
        private double GetLengthDoubleData(DataGridViewCell cell, double defaultValue)
        {
            double lenVal;
            if (Helper.ConvertCellValueToDouble(cell, out lenVal))
            {
                return Length.ActiveMeasuringUnit.ConvertToSI(lenVal);
            }
            cell.Value = Length.ActiveMeasuringUnit.ConvertFromSI(defaultValue);
            return defaultValue;
        }
        #endregion Private helper methods
    }
}
