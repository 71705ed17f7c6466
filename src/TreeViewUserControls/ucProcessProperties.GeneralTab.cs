/*
 * Edits the arc process parameters shown on the general and process tabs, imports a weld case from
 * an XML file and saves the current parameters as XML. Grid, numeric and text change handlers turn
 * each user edit into a write on UpdatedProcessParameters, the working copy. Before writing, the
 * handlers set IsVirtualArcData and call BeginEdit, and they record that something changed through
 * SetIsDataChanged or _isDataChanged. While a case is being imported, the shared _blockEventFlag
 * makes several handlers return at once. The back colour follows the environment theme, which is
 * applied once at construction and again on every ThemeChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio;
using ProcessPac.Common;
using ProcessPac.InstTemplates;
using ProcessPac.Properties;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : UCBase, IEditableObject
    {      
        private int _widthGenDataPropertiesForm = 1000;
        private DataGridViewCellStyle _cellStyle = new DataGridViewCellStyle();
        /// <summary>
        /// Holds the folder of the last case file chosen for import; stays empty until a file is
        /// picked.
        /// </summary>
        private string caseFile = string.Empty;

        public ucProcessProperties()
        {
            try
            {                              
                // InitializeComponent must run first, because every later step reads controls it
                // creates, such as the grids' Parent and Columns.
                InitializeComponent();
                BuildControls();
                // EditOnEnter opens a cell for editing as soon as it gets focus, so users do not
                // have to click twice or press F2.
                dgrdvProcessInstructions.EditMode = DataGridViewEditMode.EditOnEnter;
                dgrdvGeneralInstructions.EditMode = DataGridViewEditMode.EditOnEnter;
                //Resize widht of DataGridView
                int colCount = dgrdvGeneralInstructions.Columns.Count;
                // The grid takes its parent's width here. The column loop below divides this
                // number, so it must be set first.
                dgrdvGeneralInstructions.Width = dgrdvGeneralInstructions.Parent.Width;
                btnCancel.Text = Resources.COMMAND_BUTTON_TEXT_CLOSE;
                btnOk.Text = Resources.COMMAND_BUTTON_TEXT_OK;
                //resize each column with half of the total grid width
                while (colCount > 0)
                {
                    // Columns are sized from last to first, each to half the grid width. For an
                    // 800-pixel grid with two columns, each column gets 400 and together they fill
                    // it exactly. With more than two columns the total is wider than the grid.
                    dgrdvGeneralInstructions.Columns[colCount - 1].Width = dgrdvGeneralInstructions.Width / 2;
                    colCount--;
                }
                // contain list of motion, binary, event, dynamic intruction
                _editedInstructions = new List<PpActiveMotionType>();

                // contain list of motion, binary, event, dynamic intruction argument
                _editedInstructionArgumentList = new Dictionary<String, PpInstructionArgumentData[]>();

                // Subscribing here means a theme switch made after the control is built still
                // recolours it.
                UIEnvironment.VisualStyle.ThemeChanged += VisualStyle_ThemeChanged;     
                // The control starts out unchanged, so setting values during construction does not
                // count as a user edit.
                SetIsDataChanged(false);
                SetThemedBackColor();
            }
            catch (Exception e)
            {
                // A failure anywhere in construction is only logged, so the control can exist only
                // partly set up, for example without the theme handler attached.
                Logger.AddMessage(new LogMessage(Resources.Help_Software_Name + e.Message, Resources.MSG_ProcessTemplatesProperties, LogMessageSeverity.Error));
            }
        }
        /// <summary>
        /// Re-applies the theme colour each time the environment theme changes.
        /// </summary>
        void VisualStyle_ThemeChanged(object sender, EventArgs e)
        {
            SetThemedBackColor();
        }
        

        /// <summary>
        /// Panel3Dark is the starting colour, so any theme not listed in the switch gets the dark
        /// panel colour.
        /// </summary>
        private void SetThemedBackColor()
        {
            Color themeColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.Panel3Dark);
            switch (UIEnvironment.VisualStyle.Theme)
            {
                case Theme.Dark:
                    themeColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.Panel3Dark);
                    break;
                case Theme.Light:
                    themeColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.Panel3Light);
                    break;
                case Theme.Office2007Black:
                    themeColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.Office2007Black);
                    break;
            }
            SetTheme(themeColor);
      }

        /// <summary>
        /// One colour is applied to the control itself, to its two layout panels and to the three
        /// tab pages, so their backgrounds look like one surface.
        /// </summary>
        private void SetTheme(Color themeColor)
        {
            BackColor = themeColor;
            tableLayoutPanel_ProcessDefenition.BackColor = themeColor;
            tableLayoutPanel4.BackColor = themeColor;
            tabPageGeneralData.BackColor = themeColor;
            tabPageProcessData.BackColor = themeColor;
            tabPage_GeneralInstructions.BackColor = themeColor;
        }

        /// <summary>
        /// Loads the template instruction names for the process tab and then shows lblHash. If
        /// loading throws, the label stays as it was and the error goes only to the debug log.
        /// </summary>
        private void SetProcessTab()
        {
            try
            {
                LoadRsTemplateInstructionNames();
                lblHash.Visible = true;
            }
            catch (Exception e)
            {
                Helper.OutputLogDebug("UcProcessProperties SetProcessTab", e.Message);
            }
        }

        #region Event

        #region Import

        /// <summary>
        /// Lets the user pick a case XML file and loads it into the working copy. The reset in
        /// finally also runs when the dialog is cancelled or the read throws.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting this flag stops the change handlers from treating the control updates
                // during import as user edits. It is cleared when the import ends, whether the
                // dialog returns OK, is cancelled or an exception occurs.
                _blockEventFlag = true;

                ShellOpenFileDialog dlgFileOpen = new ShellOpenFileDialog();
                SetOpenFileDialogProperties(dlgFileOpen);

                if (dlgFileOpen.ShowDialog() == DialogResult.OK)
                {
                    // This is set before the case is read, so the rest of the edit knows the
                    // parameters now come from a case.
                    IsVirtualArcData = true;
                    ReadVirtualArcCase(dlgFileOpen.FileName);
                    // BeginEdit comes after ReadVirtualArcCase, so any editing state it prepares
                    // already sees the imported parameters.
                    BeginEdit();
                    _blockEventFlag = false;
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage(PROCESS_TEMPLATE_CASE + ex.Message, Resources.VIRTUALARC_MSG, LogMessageSeverity.Error));
            }
            finally
            {
                _blockEventFlag = false;
            }
        }

        /// <summary>
        /// Sets up the dialog for one .xml file, starting in the configured cases folder. The cases
        /// folder and the user project folder are offered as quick places.
        /// </summary>
        private static void SetOpenFileDialogProperties(ShellOpenFileDialog openFileDialog)
        {
            openFileDialog.Title = Resources.FileDialogHeader_ImportVACases;
            string dirVirtualArcosesCases = AppSettings.cVirtualArcCasesDirectory;
            openFileDialog.InitialDirectory = dirVirtualArcosesCases;
            openFileDialog.DefaultExt = "xml";
            openFileDialog.SetFilter("(*.xml)|*.xml");
            openFileDialog.MultiSelect = false;

            List<string> paths = new List<string>(3);
            paths.Add(dirVirtualArcosesCases);
            paths.Add(AppConfiguration.UserProjectDirectory);

            openFileDialog.SetPlaces(paths.ToArray());
        }

        /// <summary>
        /// Loads a case file into a fresh working copy, or resets the stored parameters when no
        /// file name is given or the read fails.
        /// </summary>
        private void ReadVirtualArcCase(string resultFileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(resultFileName))
                {
                    // The folder is stored before the file is parsed, so caseFile is updated even
                    // if the read then fails.
                    caseFile = Path.GetDirectoryName(resultFileName);
                    // The working copy is filled only when the read reports success and returns an
                    // object. If the read succeeds but returns null, nothing changes and nothing
                    // is logged.
                    if (ReadVirtualArcResultFile(resultFileName, out ArcProcessParameters virtualArcParameters))
                    {
                        if (virtualArcParameters != null)
                        {
                            // The loaded parameters are copied through the constructor, and the
                            // copy is the one that gets edited.
                            UpdatedProcessParameters = new ArcProcessParameters(virtualArcParameters);
                            UpdatedProcessParameters.Enabled = true;
                            UpdateArcProcessParametersControls(UpdatedProcessParameters);
                            // The field is set directly, not through SetIsDataChanged, so only the
                            // flag is updated on this path.
                            _isDataChanged = true;
                            // A case with a blank name is logged under the process definition
                            // document name instead.
                            if (!string.IsNullOrEmpty(UpdatedProcessParameters.Name.Trim()))
                            {
                                Helper.OutputLog(LogMessageSeverity.Information, Resources.OUTPUT_LoadedVirtualArcCase + " :", UpdatedProcessParameters.Name);
                            }
                            else
                            {
                                Helper.OutputLog(LogMessageSeverity.Information, Resources.OUTPUT_LoadedVirtualArcCase + " :", _processProperties.ProcessDefinitionDocumentName);
                            }
                        }
                    }
                    else
                    {
                        // When the read fails, the stored parameters are replaced with new
                        // defaults, enabled, and the case file link is cleared. The controls are
                        // then refreshed from those defaults.
                        _processProperties.ProcessParameters = new ArcProcessParameters();
                        _processProperties.VirtualArcCaseFile = null;
                        _processProperties.ProcessParameters.Enabled = true;
                        UpdateArcProcessParametersControls(_processProperties.ProcessParameters);
                    }
                }
                else
                {
                    // An empty file name ends up in the same state as a failed read: enabled
                    // default parameters and no case file.
                    _processProperties.ProcessParameters = new ArcProcessParameters();
                    _processProperties.VirtualArcCaseFile = null;
                    _processProperties.ProcessParameters.Enabled = true;
                    UpdateArcProcessParametersControls(_processProperties.ProcessParameters);
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage(PROCESS_TEMPLATE_CASE + ex.Message, Resources.VIRTUALARC_MSG, LogMessageSeverity.Error));
            }
        }
        #endregion

        #region Save As
        /// <summary>
        /// Writes the process parameters to an XML file chosen by the user, after checking for a
        /// read-only target and asking before an existing file is overwritten.
        /// </summary>
        private void btnSaveAs_Click(object sender, EventArgs e)
        { 
            ShellSaveFileDialog SaveFileDialog = new ShellSaveFileDialog();
            SetSaveAsFileDialogProperties(SaveFileDialog);

            bool saveFile = true;
            // Cancelling leaves without touching any parameters or files.
            if (SaveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                saveFile = false;
                return;
            }
            else
            { 
                // An existing read-only file is refused with a message, and the user has to run
                // Save As again to pick another name.
                if (File.Exists(SaveFileDialog.FileName) && (File.GetAttributes(SaveFileDialog.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("{0} {1} {2}", SaveFileDialog.FileName, Resources.MSG_MayBeReadOnlyOrOpenByOtherApplication, Resources.MSG_SelectAnotherFile), Resources.Help_Software_Name, MessageBoxButtons.OK);
                    saveFile = false;
                }
                else if (File.Exists(SaveFileDialog.FileName))
                {
                    // Answering No to the replace question stops the save. Answering Yes lets the
                    // serializer overwrite the file.
                    if (System.Windows.Forms.MessageBox.Show(string.Format("{0} {1} \r\n {2}", SaveFileDialog.FileName, Resources.MSG_AlreadyExists, Resources.MSG_DoYouWantToReplaceIt), Resources.Help_Software_Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        saveFile = false;
                    }
                }
            }
            if (saveFile)
            {
                ArcProcessParameters rsTemplateController = new ArcProcessParameters();
                string fileName = SaveFileDialog.FileName;
          
                // Without a working copy, the stored parameters are written as they are.
                if (UpdatedProcessParameters != null)
                {
                    // The robot configuration, process, object configuration and simulation data
                    // are taken from the working copy.
                    _processProperties.ProcessParameters.RobotConfiguration = UpdatedProcessParameters.RobotConfiguration;                    
                    _processProperties.ProcessParameters.Process = UpdatedProcessParameters.Process;
                    _processProperties.ProcessParameters.ObjectConfiguration = UpdatedProcessParameters.ObjectConfiguration;
                    _processProperties.ProcessParameters.SimulationData = UpdatedProcessParameters.SimulationData;
                }

                // From here on rsTemplateController and _processProperties.ProcessParameters are
                // the same object, so the new instance created above is discarded. The name set on
                // the next line therefore also renames the stored parameters.
                rsTemplateController = _processProperties.ProcessParameters;
                
                // The file name without its extension becomes the parameter set's Name. Saving as
                // "fillet_5mm.xml" gives the name "fillet_5mm".
                rsTemplateController.Name = Path.GetFileNameWithoutExtension(fileName);
                try
                {
                    XmlSerializer arcParamXmlSer = new XmlSerializer(typeof(ArcProcessParameters));
                    // The using block closes the writer even if serialization throws.
                    using (StreamWriter destination = new StreamWriter(fileName))
                    {
                        arcParamXmlSer.Serialize(destination, rsTemplateController);
                    }
                }
                catch (Exception ex)
                {
                    // A failed save is only logged. The rename done above stays in place even
                    // though nothing was written.
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name, "Save As of : " + SaveFileDialog.FileName + "failed!" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sets the title and the .xml filter. When there is no active project, or it has no file
        /// info, the project folder stays an empty string.
        /// </summary>
        private static void SetSaveAsFileDialogProperties(ShellSaveFileDialog fileSave)
        {
            fileSave.Title = Resources.FileDialogHeader_SaveAsTemplateCases;
            fileSave.DefaultExt = "xml";
            fileSave.SetFilter("(*.xml)|*.xml");

            List<string> paths = new List<string>(5);

            string activeProjectDir = "";

            if (Project.ActiveProject != null && Project.ActiveProject.FileInfo != null)
            {
                activeProjectDir = Project.ActiveProject.FileInfo.DirectoryName;
            }

            paths.Add(activeProjectDir);
            paths.Add(AppConfiguration.UserProjectDirectory);
          
        }

        #endregion

        #region General
        /// <summary>
        /// Refreshes the general tab: it reloads the approach and depart instruction names, then
        /// sets both check boxes and grid colours from the working copy if there is one, otherwise
        /// from the stored parameters. It does nothing while an import has the event flag set.
        /// </summary>
        private void SetGeneralTab()
        {
            try
            {
                if (_blockEventFlag)
                {
                    return;
                }
                LoadGeneralApproachTempateInstructionNames();
                LoadGeneralDepartTempateInstructionNames();
                if (UpdatedProcessParameters != null)
                {
                    EnableDisableApproach(UpdatedProcessParameters);
                    EnableDisableDepart(UpdatedProcessParameters);
                }
                else
                {
                    EnableDisableDepart(_processProperties.ProcessParameters);
                    EnableDisableApproach(_processProperties.ProcessParameters);
                   
                    // OnInitialLoad is cleared only on the branch with no working copy.
                    OnInitialLoad = false;
                }
            }

            catch (Exception e)
            {
                Helper.OutputLog(LogMessageSeverity.Error, "UcProcessProperties SetGeneralTab", e.Message);
            }
        }        
        /// <summary>
        /// Sets the approach check box from ApproachOffset.Enabled and shows the general
        /// instruction grid in normal colours, or grey when approach is disabled. The parameters
        /// must not be null here.
        /// </summary>
        private void EnableDisableApproach(ArcProcessParameters processParameters)
        {
            if (processParameters.ApproachOffset.Enabled)
            {
                chkBoxAddApproach.Checked = true;
                RestoreGridBgColor(dgrdvGeneralInstructions, tableLayoutPanel_GeneralInstructionsLeft_Child);
            }
            else
            {
                chkBoxAddApproach.Checked = false;
                SetGridBgColorToGray(dgrdvGeneralInstructions, tableLayoutPanel_GeneralInstructionsLeft_Child);
            }
        }
        /// <summary>
        /// Does the same for the depart grid and check box as EnableDisableApproach does for
        /// approach, but does nothing when the parameters are null.
        /// </summary>
        private void EnableDisableDepart(ArcProcessParameters processParameters)
        {
            if (processParameters != null)
            {

                if (processParameters.DepartOffset.Enabled)
                {
                    chkBoxAddDepart.Checked = true;

                    RestoreGridBgColor(dgrdvDepartInstructions, tableLayoutPanel_GeneralInstructionsRight);
                }
                else
                {
                    chkBoxAddDepart.Checked = false;

                    SetGridBgColorToGray(dgrdvDepartInstructions, tableLayoutPanel_GeneralInstructionsRight);
                }
            }
        }
        #endregion

        #region ArcProcess
        /// <summary>
        /// Handle the cell value event, save the modified data in process panel
        /// </summary>      
        private void dgrdvArcProcess_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The sender is the grid that raised the event. The handler works on its current
                // cell, not on the row and column passed in the event arguments.
                DataGridView dgRsTemplateArcPro = (DataGridView)sender;
                if (dgRsTemplateArcPro.CurrentCell != null)
                {
                    DataGridViewCell currentCell = dgRsTemplateArcPro.CurrentCell;
                    int celIndex = currentCell.ColumnIndex;
                    int rowIndex = currentCell.RowIndex;

                    // The label cell to the left of the edited cell gives the parameter name, so
                    // each row is a name/value pair. Editing the value next to "Material" writes
                    // Process.Material. This reads column index minus one and calls
                    // Value.ToString() without a null check.
                    string cellContent = dgRsTemplateArcPro.Rows[rowIndex].Cells[(celIndex - 1)].Value.ToString();
                    object currentCellValue = currentCell.Value;
                    IsVirtualArcData = true;
                    // The change is marked before the switch, so an edit in a row whose label
                    // matches no case is still counted as a change, even though nothing is
                    // written.
                    SetIsDataChanged(true);

                    BeginEdit();
                    
                    switch (cellContent)
                    {
                        case "GasType":
                            // A null cell value is stored as an empty string, not as null. The
                            // same rule applies to every text field in this switch.
                            UpdatedProcessParameters.Process.GasType = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                            break;
                        case "Material":
                            UpdatedProcessParameters.Process.Material = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                            break;
                        case "Mode":
                            UpdatedProcessParameters.Process.Mode = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                            break;
                        case "Type":
                            UpdatedProcessParameters.Process.Type = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                            break;
                        case "WireSize":
                            double wireSize;
                            // The cell is converted to a number through the helper, and whatever
                            // it returns in wireSize is stored.
                            Helper.ConvertCellValueToDouble(currentCell, out wireSize);
                            UpdatedProcessParameters.Process.WireSize = wireSize;
                            break;
                        case "WireStandard":
                            UpdatedProcessParameters.Process.WireStandard = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                            break;
                        case "WireType":
                            UpdatedProcessParameters.Process.WireType = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties dgrdvArcProcess_CellValueChanged", ex.Message);
            }
        }
        #endregion

        #region ObjectConfiguration
        /// <summary>
        /// Applies an edited value from the object configuration grid to
        /// UpdatedProcessParameters.ObjectConfiguration, using the label in the cell to its left.
        /// </summary>
        private void dgrdvObjConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgRsTemplateOb = (DataGridView)sender;
                if (dgRsTemplateOb.CurrentCell != null)
                {
                    DataGridViewCell currentCell = dgRsTemplateOb.CurrentCell;
                    int celIndex = currentCell.ColumnIndex;
                    int rowIndex = currentCell.RowIndex;
                    // Column 0 holds the labels, so edits there are ignored. Only cells with a
                    // label to their left get mapped.
                    if (celIndex > 0)
                    {
                        // The label is trimmed, so extra spaces around a label such as "Plate 1
                        // thickness" still match. Labels are matched exactly, including case and
                        // inner spaces.
                        string cellContent = dgRsTemplateOb.Rows[rowIndex].Cells[(celIndex - 1)].Value.ToString().Trim();
                        object currentCellValue = currentCell.Value;
                        IsVirtualArcData = true;
                        SetIsDataChanged(true);
                        BeginEdit();
                        switch (cellContent)
                        {
                            case "Joint":
                                UpdatedProcessParameters.ObjectConfiguration.Joint = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                                break;
                            case "Weld Position":
                                UpdatedProcessParameters.ObjectConfiguration.WeldPosition = currentCellValue != null ? currentCellValue.ToString() : string.Empty;
                                break;
                            case "Plate 1 thickness":
                                double plate1Thickness;
                                Helper.ConvertCellValueToDouble(currentCell, out plate1Thickness);
                                UpdatedProcessParameters.ObjectConfiguration.Plate1Thickness = plate1Thickness;
                                break;
                            case "Plate 2 thickness":
                                double plate2Thickness;
                                Helper.ConvertCellValueToDouble(currentCell, out plate2Thickness);
                                UpdatedProcessParameters.ObjectConfiguration.Plate2Thickness = plate2Thickness;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties dgrdvObjConfig_CellValueChanged", ex.Message);
            }
        }
        #endregion

        #region SimulationData 
        /// <summary>
        /// Applies an edited value from the simulation data grid to
        /// UpdatedProcessParameters.SimulationData. Every field here is numeric and goes through
        /// the helper conversion.
        /// </summary>
        private void dgrdvSimulationData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgRsTemplateSD = (DataGridView)sender;
                if (dgRsTemplateSD.CurrentCell != null)
                {
                    DataGridViewCell currentCell = dgRsTemplateSD.CurrentCell;
                    int celIndex = currentCell.ColumnIndex;
                    int rowIndex = currentCell.RowIndex;
                    if (celIndex > 0)
                    {
                        // The lookup works as in the object configuration grid: a trimmed label
                        // from the column to the left, and column 0 is skipped by the check above.
                        string cellContent = dgRsTemplateSD.Rows[rowIndex].Cells[(celIndex - 1)].Value.ToString().Trim();
                        IsVirtualArcData = true;
                        SetIsDataChanged(true);
                        BeginEdit();
                        switch (cellContent)
                        {
                            case "Current":
                                double current;
                                Helper.ConvertCellValueToDouble(currentCell, out current);
                                UpdatedProcessParameters.SimulationData.Current = current;                                
                                break;
                            case "Depth":
                                double depth;
                                Helper.ConvertCellValueToDouble(currentCell, out depth);
                                UpdatedProcessParameters.SimulationData.Depth = depth;                                
                                break;
                            case "Leg":
                                double leg;
                                Helper.ConvertCellValueToDouble(currentCell, out leg);
                                UpdatedProcessParameters.SimulationData.Leg = leg;                                
                                break;
                            case "Throat":
                                double throat;
                                Helper.ConvertCellValueToDouble(currentCell, out throat);
                                UpdatedProcessParameters.SimulationData.Throat = throat;                                
                                break;
                            case "Voltage":
                                double voltage;
                                Helper.ConvertCellValueToDouble(currentCell, out voltage);
                                UpdatedProcessParameters.SimulationData.Voltage = voltage;                           
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties dgrdvSimulationData_CellValueChanged", ex.Message);
            }
        }
        #endregion

        #region RobotConfiguration
        /// <summary>
        /// Switches the tool position editor between the TCP offset input (index 0) and the torch
        /// extension/offset input (any other index). It swaps which control sits in the shared
        /// layout cell.
        /// </summary>
        private void comboBox_ToolPositionOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                IsVirtualArcData = true;
                BeginEdit();

                // Index 0 shows the offset control and enables TcpPosition on the working copy.
                if (comboBox_ToolPositionOptions.SelectedIndex == 0)
                {
                    // The Contains check makes the swap happen only once. Selecting the same mode
                    // again leaves the controls and the Enable flags as they are.
                    if (tableLayoutPanel1_Child_ToolPositionAngle.Controls.Contains(numericUpDown_Torch))
                    {
                        Control p = numericUpDown_Torch.Parent;
                        p.Controls.Remove(numericUpDown_Torch);
                        p.Controls.Add(numericUpDown_Offset);
                        UpdatedProcessParameters.RobotConfiguration.TcpPosition.Enable = true;
                    }

                }
                else
                {
                    if (tableLayoutPanel1_Child_ToolPositionAngle.Controls.Contains(numericUpDown_Offset))
                    {
                        Control p = numericUpDown_Offset.Parent;
                        p.Controls.Remove(numericUpDown_Offset);
                        p.Controls.Add(numericUpDown_Torch);

                        ArcRobotConfiguration rsTemplateRobotConfiguration = new ArcRobotConfiguration();
                        // Extension and offset are read from the working copy if there is one,
                        // otherwise from the stored parameters. They are converted from SI into
                        // the active length unit for display.
                        rsTemplateRobotConfiguration = UpdatedProcessParameters != null ? UpdatedProcessParameters.RobotConfiguration : _processProperties.ProcessParameters.RobotConfiguration;
                        // The extension (index 0) and the offset (index 1) are pushed into the
                        // torch control here.
                        numericUpDown_Torch[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(rsTemplateRobotConfiguration.ElectrodePosition.Extension);
                        numericUpDown_Torch[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(rsTemplateRobotConfiguration.ElectrodePosition.Offset);

                        // ElectrodePosition is enabled only when a working copy exists. Without
                        // one, the stored parameters keep their Enable value.
                        if (UpdatedProcessParameters != null)
                           UpdatedProcessParameters.RobotConfiguration.ElectrodePosition.Enable = true;
                    }

                }
                SetIsDataChanged(true);
                // Refreshing the group box repaints it after the control swap.
                grpBox_ToolPosition.Refresh();
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties comboBox_ToolPositionOptions_SelectedIndexChanged", ex.Message);
            }
        }

        /// <summary>
        /// Routes value changes from the numeric arrays to the handler for each one, chosen by the
        /// control's Name. This one method handles several controls.
        /// </summary>
        private void numericUpDown_Offset_ValueChanged_1(object sender, EventArgs e)
        {
            // During an import the controls are filled by code, so their changes are ignored here.
            if (_blockEventFlag)
            {
                return;
            }

            if (sender != null)
            {
                try
                {
                    NumericTextBoxArray numTxt = (NumericTextBoxArray)sender;
                    string name = numTxt.Name;
                    // The change is marked before the name is matched, so even an unknown sender
                    // name counts as a change.
                    SetIsDataChanged(true);
                    switch (name)
                    {
                        case "numericUpDown_Offset":
                            HasNumericUpDown_OffsetDataChanged(numTxt);
                            break;
                        case "numericUpDown_Angle":
                            HasNumericUpDown_AngleDataChanged(numTxt);
                            break;
                        case "numericUpDown_Torch":
                            HasNumericUpDown_TorchDataChanged(numTxt);
                            break;
                        case "numericUpDown_ApproachOffset":
                            HasNumericUpDown_ApproachOffset(numTxt);
                            break;
                        case "numericUpDown_DepartOffset":
                            HasNumericUpDown_DepartOffset(numTxt);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties numericUpDown_Offset_ValueChanged_1", ex.Message);
                }

            }

        }
        #endregion


        /// <summary>
        /// Copies power source name and manufacturer edits into
        /// UpdatedProcessParameters.PowerSource, but only when the trimmed text differs from the
        /// last accepted value kept in the box's Tag.
        /// </summary>
        private void txtPowerSourceName_TextChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag)
                return;

            if (sender != null)
            {
                try
                {
                    TextBox txtBox = (TextBox)sender;
                    string cellName = txtBox.Name;

                    // The Tag holds the last accepted trimmed text. A null Tag compares as empty,
                    // so the first non-blank text always counts as a change.
                    string data = txtBox.Tag != null ? ((TextBox)sender).Tag.ToString().Trim() : string.Empty;
                    switch (cellName)
                    {
                        case "txtPowerSourceName":
                            // The comparison uses trimmed text. If the Tag holds "Fronius" and the
                            // text becomes "Fronius ", nothing is written. The value that is
                            // written keeps the untrimmed text.
                            if (txtBox.Text.Trim() != data)
                            {
                                _isDataChanged = true;
                                txtBox.Tag = null;
                                txtBox.Tag = txtBox.Text.Trim();
                                IsVirtualArcData = true;
                                BeginEdit();
                                UpdatedProcessParameters.PowerSource.Name = txtBox.Text;
                            }
                            break;
                        case "txtPowerSourceManufacturer":
                            if (txtBox.Text.Trim() != data)
                            {
                                _isDataChanged = true;
                                txtBox.Tag = null;
                                txtBox.Tag = txtBox.Text.Trim();
                                IsVirtualArcData = true;
                                BeginEdit();
                                UpdatedProcessParameters.PowerSource.Manufacturer = txtBox.Text;
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties txtPowerSourceName_TextChanged", ex.Message);
                }
            }
            // Each pass that gets past the early return clears the event flag, including passes
            // where nothing changed.
            _blockEventFlag = false;
        }

        #endregion

        #region Data Change

        /// <summary>
        /// Copies the torch array's extension (index 0) and offset (index 1) into ElectrodePosition
        /// in SI units, but only for elements whose value has changed since the last write.
        /// </summary>
        private void HasNumericUpDown_TorchDataChanged(NumericTextBoxArray controlNumTxt)
        {
            try
            {
                if (controlNumTxt != null)
                {
                    double processPositionDataX = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[0].Value);
                    double processPositionDataY = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[1].Value);
                    // BeginEdit is called only when no working copy exists yet. Existing edits
                    // keep the working copy they already have.
                    if (UpdatedProcessParameters == null)
                    {
                        IsVirtualArcData = true;
                        BeginEdit();
                    }
                    // Each element's Tag keeps the ConvertFromSI result from its last write, and
                    // Equals compares it with the current value. On the first event the Tag is
                    // null, so the value is always written. When the value is unchanged, the write
                    // is skipped.
                    if (!processPositionDataX.Equals(controlNumTxt[0].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[0].Tag = processPositionDataX;
                        // The stored value is read back from numericUpDown_Torch and converted to
                        // SI. That is the same control as controlNumTxt when this method is
                        // reached through the name dispatch.
                        UpdatedProcessParameters.RobotConfiguration.ElectrodePosition.Extension = numericUpDown_Torch[0] != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Torch[0].Value) : 0;
                    }

                    if (!processPositionDataY.Equals(controlNumTxt[1].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[1].Tag = processPositionDataY;
                        UpdatedProcessParameters.RobotConfiguration.ElectrodePosition.Offset = numericUpDown_Torch[1] != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(numericUpDown_Torch[1].Value) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties HasNumericUpDown_TorchDataChanged", ex.Message);
            }
        }
        /// <summary>
        /// Applies x, y and z from the approach offset array to ApproachOffset.Offset in SI units.
        /// Each axis is written only when its converted value differs from the one kept in that
        /// element's Tag.
        /// </summary>
        private void HasNumericUpDown_ApproachOffset(NumericTextBoxArray controlNumTxt)
        {
            try
            {
                if (controlNumTxt != null)
                {
                    double processPositionDataX = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[0].Value);
                    double processPositionDataY = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[1].Value);
                    double processPositionDataZ = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[2].Value);
                    if (UpdatedProcessParameters == null)
                    {
                        IsVirtualArcData = true;
                        BeginEdit();
                    }
                    if (!processPositionDataX.Equals(controlNumTxt[0].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[0].Tag = processPositionDataX;
                        // Each axis is compared and written on its own, so changing only z leaves
                        // x and y as they are. A missing element or working copy stores 0.
                        UpdatedProcessParameters.ApproachOffset.Offset.x = controlNumTxt[0] != null && UpdatedProcessParameters != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(controlNumTxt[0].Value) : 0;
                    }

                    if (!processPositionDataY.Equals(controlNumTxt[1].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[1].Tag = processPositionDataY;
                        _ = _processProperties.ProcessParameters.ApproachOffset.Offset;
                        UpdatedProcessParameters.ApproachOffset.Offset.y = controlNumTxt[1] != null && UpdatedProcessParameters != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(controlNumTxt[1].Value) : 0;
                    }

                    if (!processPositionDataZ.Equals(controlNumTxt[2].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[2].Tag = processPositionDataZ;
                        UpdatedProcessParameters.ApproachOffset.Offset.z = controlNumTxt[2] != null && UpdatedProcessParameters != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(controlNumTxt[2].Value) : 0;
                    }

                  
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties HasNumericUpDown_AngleDataChanged", ex.Message);
            }
        }
        /// <summary>
        /// Does for the depart offset array and DepartOffset.Offset what the approach method does:
        /// per-axis change detection through each element's Tag, and values stored in SI units.
        /// </summary>
        private void HasNumericUpDown_DepartOffset(NumericTextBoxArray controlNumTxt)
        {
            try
            {
                if (controlNumTxt != null)
                {
                    double processPositionDataX = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[0].Value);
                    double processPositionDataY = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[1].Value);
                    double processPositionDataZ = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(controlNumTxt[2].Value);
                    if (UpdatedProcessParameters == null)
                    {
                        IsVirtualArcData = true;
                        BeginEdit();
                    }
                    if (!processPositionDataX.Equals(controlNumTxt[0].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[0].Tag = processPositionDataX;
                        // The value shown in the active length unit is converted back to SI before
                        // it is stored. With millimetres active, a display value of 5 is stored as
                        // 0.005.
                        UpdatedProcessParameters.DepartOffset.Offset.x = controlNumTxt[0] != null && UpdatedProcessParameters != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(controlNumTxt[0].Value) : 0;
                    }

                    if (!processPositionDataY.Equals(controlNumTxt[1].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[1].Tag = processPositionDataY;
                        UpdatedProcessParameters.DepartOffset.Offset.y = controlNumTxt[1] != null && UpdatedProcessParameters != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(controlNumTxt[1].Value) : 0;
                    }

                    if (!processPositionDataZ.Equals(controlNumTxt[2].Tag))
                    {
                        _isDataChanged = true;
                        controlNumTxt[2].Tag = processPositionDataZ;
                        UpdatedProcessParameters.DepartOffset.Offset.z = controlNumTxt[2] != null && UpdatedProcessParameters != null ? Quantity.Length.ActiveMeasuringUnit.ConvertToSI(controlNumTxt[2].Value) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name + "UcProcessProperties HasNumericUpDown_DepartOffset", ex.Message);
            }
        }

        #endregion
    }
}
