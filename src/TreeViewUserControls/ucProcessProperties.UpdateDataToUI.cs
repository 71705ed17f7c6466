/*
 * Loads the application template's arc process properties into this control's widgets, and writes
 * torch angle and tool offset edits back into an edit copy. UpdateDataToUI is the entry point. It
 * blocks events and suspends layout, resets the combos and instruction lists, and normalises the
 * case name. It then fills the approach, depart, torch, simulation, object, process and power
 * source controls through UpdateArcProcessParametersControls, which finally snapshots the numeric
 * values into each control's Tag. The two change handlers compare against those Tags, and they
 * open an edit through BeginEdit when UpdatedProcessParameters is null. The template methods
 * refill the instruction combos and argument grids for a chosen motion type.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ppSupport = ProcessPac.ppSupport;
using ABB.Robotics.RobotStudio.Stations;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using PathViews = ProcessPac.PathViews;
using ObjectLogic = ProcessPac.ObjectLogic;
using InstTemplates = ProcessPac.InstTemplates;
using TreeViewUserControls = ProcessPac.TreeViewUserControls;
using System.Collections.Generic;
using ProcessPac.ppSupport;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : PathViews.UCBase, IEditableObject
    {
        /// <summary>
        /// Handles a change in the three torch angle boxes. Each axis is checked on its own, so
        /// only the axes whose value differs from the Tag snapshot are written into
        /// UpdatedProcessParameters.RobotConfiguration.TorchAngle, in SI units.
        /// </summary>
        void HasNumericUpDown_AngleDataChanged(NumericTextBoxArray controlNumTxt)
        {
            // Any exception is logged under this method's name and swallowed. Axes already written
            // before the failure stay written.
            try
            {
                // A null array means there is nothing to compare, and the handler does nothing.
                if (controlNumTxt != null)
                {
                    // These values are what get compared with the Tags. Each one is the box value
                    // passed through the Length unit's ConvertFromSI.
                    Double xangle = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[0].Value);
                    Double yangle = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[1].Value);
                    Double zangle = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[2].Value);

                    // The writes below dereference UpdatedProcessParameters. If it is still null
                    // after BeginEdit, the first changed axis throws, and the catch logs it.
                    if (UpdatedProcessParameters == null)
                    { IsVirtualArcData = true ; BeginEdit(); }

                    // Double.Equals(object) is true only when the Tag holds a boxed double of the
                    // same value. A null Tag, or a Tag of another numeric type, always counts as
                    // changed.
                    if (!xangle.Equals((controlNumTxt[0]).Tag))
                    {
                        // _isDataChanged is set before the write, so a failing write still leaves
                        // the control marked as changed.
                        _isDataChanged = true;
                        (controlNumTxt[0]).Tag = xangle;
                        // The stored value comes from numericUpDown_Angle rather than from
                        // controlNumTxt, converted back with the Angle unit. A missing box element
                        // stores 0.
                        this.UpdatedProcessParameters.RobotConfiguration.TorchAngle.Value.x = (null != (object)this.numericUpDown_Angle[0]) ? Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)this.numericUpDown_Angle[0].Value) : 0;
                    }

                    // The Y axis follows the same compare, re-tag and write sequence as X.
                    if (!yangle.Equals(controlNumTxt[1].Tag))
                    {
                        _isDataChanged = true;
                        (controlNumTxt[1]).Tag = yangle;
                        this.UpdatedProcessParameters.RobotConfiguration.TorchAngle.Value.y = (null != (object)this.numericUpDown_Angle[1]) ? Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)this.numericUpDown_Angle[1].Value) : 0;
                    }

                    // The Z axis follows the same compare, re-tag and write sequence.
                    if (!zangle.Equals(controlNumTxt[2].Tag))
                    {
                        _isDataChanged = true;
                        (controlNumTxt[2]).Tag = zangle;
                        this.UpdatedProcessParameters.RobotConfiguration.TorchAngle.Value.z = (null != (object)this.numericUpDown_Angle[2]) ? Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)this.numericUpDown_Angle[2].Value) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is the product name with the method name appended. Only ex.Message
                // is kept, without the stack trace.
                Helper.OutputLog(LogMessageSeverity.Error, Properties.Resources.Help_Software_Name + "UcProcessProperties HasNumericUpDown_AngleDataChanged", ex.Message);
            }
        }

        /// <summary>
        /// Handles a change in the three tool offset boxes. It mirrors the angle handler, but
        /// writes to RobotConfiguration.TcpPosition and uses the Length unit in both directions.
        /// </summary>
        void HasNumericUpDown_OffsetDataChanged(NumericTextBoxArray controlNumTxt)
        {
            try
            {
                if (controlNumTxt != null)
                {
                    // Display-unit values are used for the comparison with the Tags set by
                    // InitialiseTextValueBeforeChange.
                    Double xdistance = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[0].Value);
                    Double ydistance = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[1].Value);
                    Double zdistance = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[2].Value);

                    // Opens an edit copy on the first change after a load, because UpdateDataToUI
                    // resets UpdatedProcessParameters to null.
                    if (UpdatedProcessParameters == null)
                    { IsVirtualArcData = true; BeginEdit(); }

                    // When the value differs from the snapshot, the Tag takes the new value. A
                    // second identical event therefore does not write again.
                    if (!xdistance.Equals((controlNumTxt[0]).Tag))
                    {
                        _isDataChanged = true;
                        (controlNumTxt[0]).Tag = xdistance;
                        // Converts the shown offset back to SI. For example, 50 shown in
                        // millimetres becomes 0.05. A missing box element stores 0.
                        this.UpdatedProcessParameters.RobotConfiguration.TcpPosition.Value.x = (null != (object)this.numericUpDown_Offset[0]) ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI((double)this.numericUpDown_Offset[0].Value) : 0;
                    }

                    // The Y component is handled like X.
                    if (!ydistance.Equals(controlNumTxt[1].Tag))
                    {
                        _isDataChanged = true;
                        (controlNumTxt[1]).Tag = ydistance;
                        this.UpdatedProcessParameters.RobotConfiguration.TcpPosition.Value.y = (null != (object)this.numericUpDown_Offset[1]) ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI((double)this.numericUpDown_Offset[1].Value) : 0;
                    }

                    // The Z component is handled like X.
                    if (!zdistance.Equals(controlNumTxt[2].Tag))
                    {
                        _isDataChanged = true;
                        (controlNumTxt[2]).Tag = zdistance;
                        this.UpdatedProcessParameters.RobotConfiguration.TcpPosition.Value.z = (null != (object)this.numericUpDown_Offset[2]) ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI((double)this.numericUpDown_Offset[2].Value) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception. Components updated before the failure are not
                // rolled back.
                Helper.OutputLog(LogMessageSeverity.Error, Properties.Resources.Help_Software_Name + "UcProcessProperties HasNumericUpDown_OffsetDataChanged", ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds every control from _applicationTemplate.ArcProcessProperties. _blockEventFlag
        /// is set at the start and cleared only after the controls are filled and
        /// UpdatedProcessParameters is reset. An exception before the end skips those resets and
        /// ResumeLayoutAll, because the catch only logs.
        /// </summary>
        public override void UpdateDataToUI()
        {
            try
            {
                // The base refresh runs first, and then the static Instance points at this
                // control.
                base.UpdateDataToUI();
                ucProcessProperties.Instance = this;

                // The flag stays true for the whole programmatic fill, so handlers that check it
                // can tell these updates apart from user edits.
                _blockEventFlag = true;
                SuspendLayoutAll();

                // End Any open edit operations on the spreadsheets
                this.dgrdvSimulationData.EndEdit();
                // Committing pending cell edits first stops an open editor from pushing stale text
                // into cells that are about to be overwritten.
                this.dgrdvArcProcess.EndEdit();
                this.dgrdvObjConfig.EndEdit();

                // The newly constructed ArcProcessProperties is replaced straight away by the
                // template's own object. Later edits to _processProperties therefore act on the
                // template's data.
                UserControlType = PathViews.eUserControlType.EditTemplate;
                _processProperties = new InstTemplates.ArcProcessProperties();
                _processProperties = _applicationTemplate.ArcProcessProperties;

                //Update The dropdown combo box to contain an entry for both the RobotWorks ProcessDefinitions & RS ProcessDefinitions
                //First Reset the combo box to default status
                cboRSProcessDefenitions.Items.Clear();
                //Try to add the <referenced name from station> we can not use instance.Name as this only refers to a default instance name, 
                //which is set by the default value of the main instruction name
                cboRSProcessDefenitions.Items.Add(_processProperties.ProcessDefinitionDocumentName);
                // The instruction name combo is emptied here and refilled later by the template
                // methods.
                cboInstructionName.Items.Clear();

                //Clear any instruction lists 
                if (ApproachInstructionsList != null)
                { ApproachInstructionsList.Clear(); }

                // Both instruction lists are cleared if they exist, and are replaced by fresh
                // dictionaries further down.
                if (DepartInstructionsList != null)
                { DepartInstructionsList.Clear(); }

                cboGeneralInstructionNames.Refresh();                

                // The label first shows the document name. It is overwritten below when the
                // parameters carry a non-empty case name.
                lblCaseName.Text = _processProperties.ProcessDefinitionDocumentName;

                // The task's parent is cast to RsIrc5Controller. Any other parent type throws
                // InvalidCastException, which the outer catch logs.
                ObjectLogic.LgController rsController = new ObjectLogic.LgController( (RsIrc5Controller)this._refRsTask.Parent);

                //Try to add the RS Process Definition templates
                AddProcessDefinitionDocuments(System.IO.Path.Combine(rsController.GetBaseDirectory(), @"HOME\RS\ProcessTemplates\RSTemplates"));
                //Try to load the RS Process Definitions told of in settings
                AddProcessDefinitionDocuments(ppSupport.AppSettings.cProcTemplateRsProcDefDirectory);

                // A case name survives only when it is not "Default data" and a VirtualArcCaseFile
                // is set. For example, "Case A" with no case file becomes "".
                if (_processProperties.ProcessParameters != null)
                {
                    // The literal "Default data" is treated as no real case name.
                    if (_processProperties.ProcessParameters.Name == "Default data")
                    {
                        _processProperties.ProcessParameters.Name = "";
                    }
                    else if (_processProperties.VirtualArcCaseFile == null) 
                    {
                        _processProperties.ProcessParameters.Name = "";
                    }
                }
                //Attempt to load process data name
                if (_processProperties.ProcessParameters != null)
                {
                    // Only a non-empty name replaces the document name on the label.
                    if (!string.IsNullOrEmpty(_processProperties.ProcessParameters.Name))
                    {
                        lblCaseName.Text = string.Empty;
                        lblCaseName.Text = _processProperties.ProcessParameters.Name;
                    }

                    // The log line prefers the edit copy's name, then the loaded case name, then
                    // the document name.
                    if (UpdatedProcessParameters != null && !string.IsNullOrEmpty(UpdatedProcessParameters.Name.Trim()))
                    {
                        Helper.OutputLog(LogMessageSeverity.Information, Properties.Resources.OUTPUT_LoadedVirtualArcCase + " :", UpdatedProcessParameters.Name);                
                    }
                    else if (!string.IsNullOrEmpty(_processProperties.ProcessParameters.Name.Trim()))
                    {
                        Helper.OutputLog(LogMessageSeverity.Information, Properties.Resources.OUTPUT_LoadedVirtualArcCase + " :", _processProperties.ProcessParameters.Name);                
                    }
                    else
                    {
                        Helper.OutputLog( LogMessageSeverity.Information, Properties.Resources.OUTPUT_LoadedVirtualArcCase + " :", _processProperties.ProcessDefinitionDocumentName);                
                    }
                }

                // The description is taken as stored, with no null handling of its own.
                txtDescription.Text = _processProperties.Description;

                // The definitions label keeps its previous text when the document name is empty.
                if (_processProperties != null && !string.IsNullOrEmpty(_processProperties.ProcessDefinitionDocumentName))
                {
                    lblProcessDefenitions.Text = _processProperties.ProcessDefinitionDocumentName;
                }

                // Updates the controls from the data fed in
                UpdateArcProcessParametersControls(this._processProperties.ProcessParameters);

                // Tooltips from the previous load are removed before the tabs are rebuilt.
                m_ToolTip.RemoveAll();

                // New empty dictionaries are created before SetProcessTab and SetGeneralTab run.
                ApproachInstructionsList = new Dictionary<string, PpActiveMotionType>();
                DepartInstructionsList = new Dictionary<string, PpActiveMotionType>();

                SetProcessTab();
                SetGeneralTab();

                // The first tab is shown after every reload.
                tabControl_ProcessDefenition.SelectedIndex=0;

                // Set up dropdowns
                cboRSProcessDefenitions.SelectedIndex = 0;

                // Resetting the edit copy means the next change handler calls BeginEdit again,
                // working from the freshly loaded data.
                UpdatedProcessParameters = null;   
                _blockEventFlag = false;
                this.OnInitialLoad = false;
                this.lblHash.Visible = false;
                this.ResumeLayoutAll();

                // The full repaint happens only after layout has resumed.
                this.Refresh();
            }

            catch (Exception ex)
            {
                // The exception is logged, and the control is left as far as it had been filled.
                Helper.OutputLog(LogMessageSeverity.Error, Properties.Resources.Help_Software_Name, "UcProcessProperties Update data to UI" + ex.Message);
            }
        }

        /// <summary>
        /// Copies one ArcProcessParameters object into the controls of every tab, in this order:
        /// approach and depart, torch configuration, simulation, object configuration, process
        /// grid, power source, then case name. A null argument, or a lookup failure, throws at that
        /// step. The exception is logged here, and every later step is skipped.
        /// </summary>
        private void UpdateArcProcessParametersControls(InstTemplates.ArcProcessParameters processParameters)
        {
            try
            {
                #region Update Controls on Clean and Condition (1st ) Tab

                    #region First do the application tab
                    #region Approach Control
                    
                    InstTemplates.ArcApproachOffset arcApproach = new InstTemplates.ArcApproachOffset();
                    arcApproach = processParameters.ApproachOffset;
                    // A disabled approach ignores the stored offset and shows the default offset
                    // instead.
                    if (arcApproach.Enabled)
                    {
                        SetApproachValues(arcApproach);
                    }
                    else
                    {
                       GetValueSetApproachNotSelected();
                    }
                    #endregion

                    #region Depart Control
                    
                    InstTemplates.ArcDepartOffset arcDepart = new InstTemplates.ArcDepartOffset();
                    arcDepart = processParameters.DepartOffset;
                    // A disabled depart ignores the stored offset and shows the default offset
                    // instead, as on the approach side.
                    if (arcDepart.Enabled)
                    {
                        SetDepartValues(arcDepart);
                    }
                    else
                    {
                        SetDepartNotSelected();
                    }
                    #endregion
                    #endregion

                    #region Second do the torch configuration tab
                    //Update data in local display
                    InstTemplates.ArcRobotConfiguration robotConfiguration = new InstTemplates.ArcRobotConfiguration();
                    robotConfiguration = processParameters.RobotConfiguration;

                    #region Tool Offset Control
                    // TCP offsets are held in SI and shown in the active length unit.
                    this.numericUpDown_Offset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.TcpPosition.Value.x);
                    this.numericUpDown_Offset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.TcpPosition.Value.y);
                    this.numericUpDown_Offset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.TcpPosition.Value.z);
                    #endregion

                    #region Torch Angle Control
                    // Stick-out extension and offset use the length unit. The three torch angles
                    // use the angle unit.
                    this.numericUpDown_Torch[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.ElectrodePosition.Extension);
                    this.numericUpDown_Torch[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.ElectrodePosition.Offset);
                    this.numericUpDown_Angle[0].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.TorchAngle.Value.x);
                    this.numericUpDown_Angle[1].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.TorchAngle.Value.y);
                    this.numericUpDown_Angle[2].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(robotConfiguration.TorchAngle.Value.z);
                    #endregion
                    // The snapshot is taken only after every numeric box is filled, approach and
                    // depart included. The change handlers then see only later edits as
                    // differences.
                    InitialiseTextValueBeforeChange();

                    if (robotConfiguration.ElectrodePosition.Enable)
                    {
                        // The combo is selected by finding the resource text among its items. If
                        // that text is missing, IndexOf gives -1, and Items[-1] throws, which ends
                        // the rest of this method.
                        this.comboBox_ToolPositionOptions.SelectedItem = this.comboBox_ToolPositionOptions.Items[this.comboBox_ToolPositionOptions.Items.IndexOf(ProcessPac.Properties.Resources.OffsetType_PositionAsStickout)];
                    }
                    else
                    {
                        this.comboBox_ToolPositionOptions.SelectedItem = this.comboBox_ToolPositionOptions.Items[this.comboBox_ToolPositionOptions.Items.IndexOf(ProcessPac.Properties.Resources.OffsetType_PositionInTargetReference)];
                    }
                    #endregion

                    //Third do the Sim tab
                    #region Sim Data

                    InstTemplates.ArcSimulationData simdata = new InstTemplates.ArcSimulationData();
                    simdata = processParameters.SimulationData; 
                    // Simulation values fill the rows of dgrdvSimulationData.
                    SetArcSimulationData(simdata); 
                    #endregion

                    //Fourth do the Object Config
                    #region Object Config

                    InstTemplates.ArcObjectConfiguration objectConfiguration = new InstTemplates.ArcObjectConfiguration();
                    objectConfiguration = processParameters.ObjectConfiguration;
                    // Object values fill rows 0 to 3 of dgrdvObjConfig.
                    SetArcObjectConfiguration(objectConfiguration); 
                    #endregion

                    //Fifth do the Weld Process parameters
                    #region Weld Process parameters
                    InstTemplates.ArcProcess arcprocess = new InstTemplates.ArcProcess();
                    arcprocess = processParameters.Process;
                    // Process values replace rows 0 to 6 of dgrdvArcProcess.
                    SetArcProcess(arcprocess); 
                    #endregion


                    #region Powersource Settings

                    InstTemplates.PowerSource powersource = new InstTemplates.PowerSource();
                    powersource = processParameters.PowerSource;

                    txtPowerSourceName.Text = powersource.Name;
                    // Each power source text box keeps its loaded text in its Tag, so it can be
                    // compared later.
                    txtPowerSourceName.Tag = txtPowerSourceName.Text;

                    txtPowerSourceManufacturer.Text = powersource.Manufacturer;
                    txtPowerSourceManufacturer.Tag = txtPowerSourceManufacturer.Text;


                    #endregion

                    //Update the Case Name
                    if (!string.IsNullOrEmpty(processParameters.Name))
                    {
                        // The loaded case name wins over whatever UpdateDataToUI put on the label.
                        lblCaseName.Text = string.Empty;
                        lblCaseName.Text = processParameters.Name;
                    }

                    // This is to ensure that the controls are in sync
                    if (robotConfiguration.ElectrodePosition.Enable)
                    {
                        // The selection is set again by position. Index 1 is paired with stick-out
                        // (Enable true), and index 0 with the target reference position.
                        this.comboBox_ToolPositionOptions.SelectedIndex = 1;
                    }
                    else
                    {
                        this.comboBox_ToolPositionOptions.SelectedIndex = 0;
                    }  

                #endregion
 
            }
            catch (Exception ex)
            {
                // Logged under a fixed text. The caller is not told that filling stopped early.
                Helper.OutputLog(LogMessageSeverity.Error, Properties.Resources.Help_Software_Name, "UcProcessProperties controls on the 1st tab" + ex.Message);
            }
        }

        /// <summary>
        /// Stores the current Value of all fourteen numeric boxes in their Tags: three offset, two
        /// torch, three angle, three approach and three depart. These Tags are the baseline the
        /// change handlers compare against.
        /// </summary>
        private void InitialiseTextValueBeforeChange()
        {
            this.numericUpDown_Offset[0].Tag = this.numericUpDown_Offset[0].Value;
            this.numericUpDown_Offset[1].Tag = this.numericUpDown_Offset[1].Value;
            this.numericUpDown_Offset[2].Tag = this.numericUpDown_Offset[2].Value;
            this.numericUpDown_Torch[0].Tag = this.numericUpDown_Torch[0].Value;
            this.numericUpDown_Torch[1].Tag = this.numericUpDown_Torch[1].Value;
            this.numericUpDown_Angle[0].Tag = this.numericUpDown_Angle[0].Value;
            this.numericUpDown_Angle[1].Tag = this.numericUpDown_Angle[1].Value;
            this.numericUpDown_Angle[2].Tag = this.numericUpDown_Angle[2].Value;
            this.numericUpDown_ApproachOffset[0].Tag = this.numericUpDown_ApproachOffset[0].Value;
            this.numericUpDown_ApproachOffset[1].Tag = this.numericUpDown_ApproachOffset[1].Value;
            this.numericUpDown_ApproachOffset[2].Tag = this.numericUpDown_ApproachOffset[2].Value;
            this.numericUpDown_DepartOffset[0].Tag = this.numericUpDown_DepartOffset[0].Value;
            this.numericUpDown_DepartOffset[1].Tag = this.numericUpDown_DepartOffset[1].Value;
            this.numericUpDown_DepartOffset[2].Tag = this.numericUpDown_DepartOffset[2].Value;

        }

        /// <summary>
        /// Puts new DataGridViewTextBoxCell objects into column 1, rows 0 to 6, replacing whatever
        /// cell type was there before. The grid must already have at least seven rows, or the
        /// indexer throws.
        /// </summary>
        private void SetArcProcess(InstTemplates.ArcProcess arcProcess)
        {
            DataGridViewTextBoxCell dgvCell = new DataGridViewTextBoxCell();
            dgvCell.Value = arcProcess.Type;
            dgrdvArcProcess[1, 0] = dgvCell;

            dgvCell = new DataGridViewTextBoxCell();
            dgvCell.Value = arcProcess.Mode;
            dgrdvArcProcess[1, 1] = dgvCell;

            dgvCell = new DataGridViewTextBoxCell();
            dgvCell.Value = arcProcess.Material;
            dgrdvArcProcess[1, 2] = dgvCell;

            dgvCell = new DataGridViewTextBoxCell();
            dgvCell.Value = arcProcess.WireType;
            dgrdvArcProcess[1, 3] = dgvCell;

            dgvCell = new DataGridViewTextBoxCell();
            // Only wire size goes through unit conversion. The other rows are shown as stored.
            dgvCell.Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(arcProcess.WireSize);
            dgrdvArcProcess[1, 4] = dgvCell;

            dgvCell = new DataGridViewTextBoxCell();
            dgvCell.Value = arcProcess.WireStandard;
            dgrdvArcProcess[1, 5] = dgvCell;

            dgvCell = new DataGridViewTextBoxCell();
            dgvCell.Value = arcProcess.GasType;
            dgrdvArcProcess[1, 6] = dgvCell;

        }

        /// <summary>
        /// Sets the values of existing cells in column 1, rows 0 to 3. The two plate thicknesses
        /// are converted from SI to the active length unit.
        /// </summary>
        private void SetArcObjectConfiguration(InstTemplates.ArcObjectConfiguration objConf)
        {
            dgrdvObjConfig[1, 0].Value = objConf.Joint;
            dgrdvObjConfig[1, 1].Value = objConf.WeldPosition;
            dgrdvObjConfig[1, 2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(objConf.Plate1Thickness);
            dgrdvObjConfig[1, 3].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(objConf.Plate2Thickness);
        }

        /// <summary>
        /// Voltage and current are shown unconverted. Throat, leg and depth are converted from SI
        /// to the active length unit.
        /// </summary>
        private void SetArcSimulationData(InstTemplates.ArcSimulationData simdata)
        {
            dgrdvSimulationData[1, 0].Value = simdata.Voltage;
            dgrdvSimulationData[1, 1].Value = simdata.Current;
            dgrdvSimulationData[1, 2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(simdata.Throat);
            dgrdvSimulationData[1, 3].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(simdata.Leg);
            dgrdvSimulationData[1, 4].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(simdata.Depth);
        }

        /// <summary>
        /// Shows the default depart of (0, 0, 0.05) in SI length. With millimetres active, that
        /// reads 0, 0, 50.
        /// </summary>
        private void SetDepartNotSelected()
        {
            chkBoxAddDepart.Checked = false;
            this.numericUpDown_DepartOffset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0);
            this.numericUpDown_DepartOffset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0);
            this.numericUpDown_DepartOffset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0.05);

        }

        /// <summary>
        /// The offset is converted per axis. The check box then follows depart.Enabled, which is
        /// always true when the caller reaches this method.
        /// </summary>
        private void SetDepartValues(InstTemplates.ArcDepartOffset depart)
        {
            this.numericUpDown_DepartOffset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(depart.Offset.x);
            this.numericUpDown_DepartOffset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(depart.Offset.y);
            this.numericUpDown_DepartOffset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(depart.Offset.z);
            this.chkBoxAddDepart.Checked = depart.Enabled;
        }

        /// <summary>
        /// Shows the default approach of (0, 0, 0.05) in SI length, matching the default depart
        /// offset.
        /// </summary>
        private void GetValueSetApproachNotSelected()
        {
            chkBoxAddApproach.Checked = false;
            this.numericUpDown_ApproachOffset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0);
            this.numericUpDown_ApproachOffset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0);
            this.numericUpDown_ApproachOffset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(0.05);
        }

        /// <summary>
        /// Internal, so it can be reached from outside this control. It sets the three approach
        /// offset boxes and makes the check box follow approach.Enabled, whichever branch the
        /// caller took.
        /// </summary>
        internal void SetApproachValues(InstTemplates.ArcApproachOffset approach)
        {
            this.numericUpDown_ApproachOffset[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(approach.Offset.x);
            this.numericUpDown_ApproachOffset[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(approach.Offset.y);
            this.numericUpDown_ApproachOffset[2].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(approach.Offset.z);
            if (approach.Enabled)
            {
                this.chkBoxAddApproach.Checked = true;
            }
            else
            {
                this.chkBoxAddApproach.Checked = false;
            }

        }

        /// <summary>
        /// Updates all the connected rs templates
        /// </summary>
        /// <param name="selMotionType"></param>
        private void UpdategeneralRsTemplates(PpActiveMotionType selMotionType)
        {
            // Branches are chosen by substring match on the enum name and are not exclusive. Every
            // branch whose word appears in the name runs, and each fetches its own argument data
            // before refilling the widgets.
            if(selMotionType.InstructionType.ToString().Contains("Air"))
            {
                _AirInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.Air);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.Air, cboGeneralInstructionNames, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Air);
                FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.Air, dgrdvGeneralInstructions);
            }
            // The approach branch reuses the general combo and the general argument grid.
            if (selMotionType.InstructionType.ToString().Contains("Approach"))
            {
                _ApproachInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.Approach);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.Approach, cboGeneralInstructionNames, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Approach);
                FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.Approach, dgrdvGeneralInstructions);
            }
            // The depart branch refills the general combo, but fills its arguments into
            // dgrdvDepartInstructions.
            if (selMotionType.InstructionType.ToString().Contains("Depart"))
            {
                _DepartInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.Depart);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.Depart, cboGeneralInstructionNames, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Depart);
                FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.Depart, dgrdvDepartInstructions);
            }

            //Update the actioninstructions(aka Process action instructions) Regardless of if the instructions are edited
            InstTemplates.PpActionInstructions ActInstructions = _processProperties.ActionInstructionsAfter;
            // The after-action lines are copied every time, whichever motion branches ran.
            m_InstructionsAfter.Lines = ActInstructions.Lines();
        }

        /// <summary>
        /// Works like the overload above, but prefers the caller's argument data. That data is used
        /// only when it is non-null and _editedInstructions contains selMotionType. Otherwise the
        /// template's arguments are shown.
        /// </summary>
        private void UpdategeneralRsTemplates(PpActiveMotionType selMotionType, PpInstructionArgumentData[] instructionData)
        {
         
            if (selMotionType.InstructionType.ToString().Contains("Air"))
            {
                _AirInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.Air);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.Air, cboGeneralInstructionNames, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Air);
                   
                // For Air, the fallback passes the motion type itself to FillInstArgumentPanel,
                // rather than using the plain overload.
                if(instructionData != null && _editedInstructions.Contains(selMotionType))
                {
                    FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.Air, dgrdvGeneralInstructions, instructionData);
                }
                else
                {
                    FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.Air, dgrdvGeneralInstructions, selMotionType);
                }
            }

            if (selMotionType.InstructionType.ToString().Contains("Approach"))
            {
                _ApproachInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.Approach);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.Approach, cboGeneralInstructionNames, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Approach);
                // Approach takes the same edited-or-template decision through FillGeneralGrid,
                // using the general grid.
                FillGeneralGrid(selMotionType, instructionData, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Approach, ref dgrdvGeneralInstructions);
            }
            if (selMotionType.InstructionType.ToString().Contains("Depart"))
            {
                _DepartInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.Depart);
                // Here the depart branch fills cboDepartInstructionNames and
                // dgrdvDepartInstructions.
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.Depart, cboDepartInstructionNames, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Depart);
                FillGeneralGrid(selMotionType, instructionData, ProcessPac.ObjectLogic.LgTarget.e_InstructionType.Depart, ref dgrdvDepartInstructions);
            }

            //Update the actioninstructions(aka Process action instructions) Regardless of if the instructions are edited
            InstTemplates.PpActionInstructions ActInstructions = _processProperties.ActionInstructionsAfter;
            // The after-action lines are copied whether or not any branch matched.
            m_InstructionsAfter.Lines = ActInstructions.Lines();
        }

        /// <summary>
        /// Shows edited argument data when it is given and the motion type is in
        /// _editedInstructions. Otherwise it shows the template arguments for lGInstructionType.
        /// </summary>
        private void FillGeneralGrid(PpActiveMotionType selMotionType, PpInstructionArgumentData[] instructionData, ObjectLogic.LgTarget.e_InstructionType lGInstructionType, ref DataGridView dataGrid)
        {
            if (instructionData != null && _editedInstructions.Contains(selMotionType))
            {
                FillInstArgumentPanel((int)lGInstructionType, dataGrid, instructionData);
            }
            else
            {
                FillInstArgumentPanel((int)lGInstructionType, dataGrid);
            }
        }

        /// <summary>
        /// Refreshes the process instruction combo and grid for each name that contains Start, Via
        /// or End. In each matched branch, the combo's selected item is stamped with that
        /// instruction type and stored in the combo's Tag. With no selection, the cast and
        /// assignment throw, and nothing here catches it.
        /// </summary>
        private void UpdateProcessRsTemplates(PpActiveMotionType selMotionType, PpInstructionArgumentData[] instructionData)
        {
            if (selMotionType.InstructionType.ToString().Contains("Start"))
            {
                _ProcStartInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.ProcStart);
                FillProcessInstList((int)ObjectLogic.LgTarget.e_InstructionType.ProcStart, cboInstructionName, ObjectLogic.LgTarget.e_InstructionType.ProcStart);
                FillGeneralGrid(selMotionType, instructionData, ObjectLogic.LgTarget.e_InstructionType.ProcStart, ref dgrdvProcessInstructions);

                // Reads the item selected after the refill, not selMotionType, so the Tag reflects
                // the combo's own selection.
                PpActiveMotionType motionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                motionType.InstructionType = ObjectLogic.LgTarget.e_InstructionType.ProcStart;
                cboInstructionName.Tag = motionType;
            }
            // This branch handles names that contain Via, using ProcVia data.
            if (selMotionType.InstructionType.ToString().Contains("Via"))
            {
                _ProcViaInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.ProcVia);
                FillProcessInstList((int)ObjectLogic.LgTarget.e_InstructionType.ProcVia, cboInstructionName, ObjectLogic.LgTarget.e_InstructionType.ProcVia);
                FillGeneralGrid(selMotionType, instructionData, ObjectLogic.LgTarget.e_InstructionType.ProcVia, ref dgrdvProcessInstructions);

                PpActiveMotionType motionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                motionType.InstructionType = ObjectLogic.LgTarget.e_InstructionType.ProcVia;
                cboInstructionName.Tag = motionType;
            }
            // This branch handles names that contain End, using ProcEnd data.
            if (selMotionType.InstructionType.ToString().Contains("End"))
            {
                _ProcEndInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd);
                FillProcessInstList((int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd, cboInstructionName, ObjectLogic.LgTarget.e_InstructionType.ProcEnd);
                FillGeneralGrid(selMotionType, instructionData, ObjectLogic.LgTarget.e_InstructionType.ProcEnd, ref dgrdvProcessInstructions);

                PpActiveMotionType motionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                motionType.InstructionType = ObjectLogic.LgTarget.e_InstructionType.ProcEnd;
                cboInstructionName.Tag = motionType;
            }
        }

        /// <summary>
        /// Unlike the overload above, this version matches by exact enum value instead of
        /// substring. It fills the combo and grid with the plain FillInstList and
        /// FillInstArgumentPanel overloads, and never uses edited argument data.
        /// </summary>
        private void UpdateProcessRsTemplates(PpActiveMotionType selMotionType)
        {
            if (selMotionType.InstructionType == ObjectLogic.LgTarget.e_InstructionType.ProcStart)
            {
                _ProcStartInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.ProcStart);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.ProcStart, cboInstructionName);
                FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.ProcStart, dgrdvProcessInstructions);

                // The combo's selected item is stamped as ProcStart and stored in its Tag. This
                // throws when nothing is selected.
                PpActiveMotionType motionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                motionType.InstructionType = ObjectLogic.LgTarget.e_InstructionType.ProcStart;
                cboInstructionName.Tag = motionType;
            }
            // This branch handles ProcVia in the same way as ProcStart.
            if (selMotionType.InstructionType == ObjectLogic.LgTarget.e_InstructionType.ProcVia)
            {
                _ProcViaInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.ProcVia);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.ProcVia, cboInstructionName);
                FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.ProcVia, dgrdvProcessInstructions);

                PpActiveMotionType motionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                motionType.InstructionType = ObjectLogic.LgTarget.e_InstructionType.ProcVia;
                cboInstructionName.Tag = motionType;
            }
            // This branch handles ProcEnd in the same way, ending with the combo's Tag.
            if (selMotionType.InstructionType == ObjectLogic.LgTarget.e_InstructionType.ProcEnd)
            {
                _ProcEndInstructionArgumentDatas = _applicationTemplate.GetPpInstructionArgumentDatas(_refRsTask, (int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd);
                FillInstList((int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd, cboInstructionName);
                FillInstArgumentPanel((int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd, dgrdvProcessInstructions);

                PpActiveMotionType motionType = (PpActiveMotionType)cboInstructionName.SelectedItem;
                motionType.InstructionType = ObjectLogic.LgTarget.e_InstructionType.ProcEnd;
                cboInstructionName.Tag = motionType;
            }
        }
    }
}
