/*
 * Part of the process-properties control: it sets up the fixed labels and grids, gathers the RAPID
 * data declarations that instruction arguments point to, rebuilds a template's stored argument
 * list, reads an arc process result file, and fills and reacts to the approach and depart
 * instruction combo boxes. The per-template argument arrays are reached through GetArgDataArray
 * and shared by the data-collection and lookup methods, while _refRsTask, _applicationTemplate and
 * _processProperties supply the task, template definitions and saved selections. FillInstList
 * fills ApproachInstructionsList and DepartInstructionsList and binds them, and the selection
 * handlers then load the grid for the chosen entry. The handlers use the initial-load flags and
 * IsDefaultApproachDepartLoaded to tell a user's change from the control's own selection, so those
 * flags must be set in step with loading.
 */
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ABB.Robotics;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.TreeViewUserControls
{
  public partial class ucProcessProperties : UCBase, IEditableObject
  {
    #region Methods

    /// <summary>
    /// Fills the control's fixed captions, unit labels and read-only label cells in the grids, with
    /// _blockEventFlag raised until the last step. The unit suffixes are appended to the labels'
    /// current text, so running this a second time on the same control appends a second suffix.
    /// </summary>
    private void BuildControls()
    {
      _blockEventFlag = true;
      txtDescription.Text = Properties.Resources.Label_Description;

      try
      {
        // Tooltip set-up is the only guarded step; a failure here is logged as an error and the
        // remaining captions are still filled.
        m_FixedToolTip.RemoveAll();
        m_FixedToolTip.SetToolTip(cboRSProcessDefenitions, Properties.Resources.Tooltip_BaseRSProcessDefinitions);
      }
      catch (Exception ex)
      {
        Logger.AddMessage(new LogMessage(PROCESS_TEMPLATE_CASE + ex.Message, Properties.Resources.VIRTUALARC_MSG, LogMessageSeverity.Error));
      }

      // The active length unit's display name goes in brackets after each offset label, so the
      // shown numbers read in the unit RobotStudio is currently using.
      numericUpDown_ApproachOffset.LabelText = string.Format("{0} ( {1} ) ", numericUpDown_ApproachOffset.LabelText, Quantity.Length.ActiveMeasuringUnit.DisplayName);
      numericUpDown_DepartOffset.LabelText = string.Format("{0} ( {1} )", numericUpDown_DepartOffset.LabelText, Quantity.Length.ActiveMeasuringUnit.DisplayName);
      numericUpDown_Offset.LabelText = numericUpDown_Offset.LabelText + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
      tableLayoutPanel3.Visible = false;
      numericUpDown_Torch.LabelText = numericUpDown_Torch.LabelText + "(" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
      comboBox_ToolPositionOptions.Items.Add(Properties.Resources.OffsetType_PositionInTargetReference);
      comboBox_ToolPositionOptions.Items.Add(Properties.Resources.OffsetType_PositionAsStickout);

      // Each grid is cleared and refilled with a fixed row count, and the label indices below must
      // stay within that count: five simulation rows (0 to 4), four object-configuration rows (0
      // to 3) and seven arc-process rows (0 to 6).
      dgrdvSimulationData.Rows.Clear();
      dgrdvSimulationData.Rows.Add(5);
      UpdateDataGridView(dgrdvSimulationData[0, 0], Properties.Resources.Simulation_Voltage);
      UpdateDataGridView(dgrdvSimulationData[0, 1], Properties.Resources.Simulation_Current);
      UpdateDataGridView(dgrdvSimulationData[0, 2], Properties.Resources.Simulation_Throat);
      UpdateDataGridView(dgrdvSimulationData[0, 3], Properties.Resources.Simulation_Leg);
      UpdateDataGridView(dgrdvSimulationData[0, 4], Properties.Resources.Simulation_Depth);
      grpBox_ObjConfig.Text = string.Empty;
      grpBox_ObjConfig.Text = Properties.Resources.Template_ObjectConfiguration;
      dgrdvObjConfig.Rows.Clear();
      dgrdvObjConfig.Rows.Add(4);
      UpdateDataGridView(dgrdvObjConfig[0, 0], Properties.Resources.ObjectConfiguration_Joint);
      UpdateDataGridView(dgrdvObjConfig[0, 1], Properties.Resources.ObjectConfiguration_Position);
      UpdateDataGridView(dgrdvObjConfig[0, 2], Properties.Resources.ObjectConfiguration_Plate_1_thickness);
      UpdateDataGridView(dgrdvObjConfig[0, 3], Properties.Resources.ObjectConfiguration_Plate_2_thickness);
      grpBoxArcProcess.Text = Properties.Resources.Template_ArcProcess;
      dgrdvArcProcess.Rows.Clear();
      dgrdvArcProcess.Rows.Add(7);
      UpdateDataGridView(dgrdvArcProcess[0, 0], Properties.Resources.ArcProcess_Type);
      UpdateDataGridView(dgrdvArcProcess[0, 1], Properties.Resources.ArcProcess_Mode);
      UpdateDataGridView(dgrdvArcProcess[0, 2], Properties.Resources.ArcProcess_Material);
      UpdateDataGridView(dgrdvArcProcess[0, 3], Properties.Resources.ArcProcess_WireType);
      UpdateDataGridView(dgrdvArcProcess[0, 4], Properties.Resources.ArcProcess_WireSize);
      UpdateDataGridView(dgrdvArcProcess[0, 5], Properties.Resources.ArcProcess_WireStandard);
      UpdateDataGridView(dgrdvArcProcess[0, 6], Properties.Resources.ArcProcess_GasType);
      grpBox_PowerSource.Text = Properties.Resources.Template_PowerSource;
      m_grInstructionsAfter.Text = Properties.Resources.Label_ActionInstructionsAfter;
      // The process-instructions grid is only emptied here; its rows are added elsewhere once an
      // instruction is chosen.
      dgrdvProcessInstructions.Rows.Clear();
      UIHelper.DefineButton(this, btnOk, eInterfaceButtonType.OK);
      UIHelper.DefineButton(this, btnCancel, eInterfaceButtonType.Cancel);

      // Cleared only when every step above has finished.
      _blockEventFlag = false; // The BuildControls function is ready
    }

    /// <summary>
    /// Appends a one-cell row to the arc-process grid whose only cell is a read-only grey label
    /// holding the given text.
    /// </summary>
    private void AddNewRow(string parameter)
    {
      DataGridViewRow newRow = new DataGridViewRow();
      DataGridViewCell param1 = new DataGridViewTextBoxCell();
      UpdateDataGridView(param1, parameter);
      newRow.Cells.Add(param1);
      dgrdvArcProcess.Rows.Add(newRow);
    }

    /// <summary> Update Data Grid View </summary>
    /// <param name="Label">Label</param>
    private void UpdateDataGridView(DataGridViewCell Cell, string Label)
    {
      // A null cell is ignored, so a label index beyond the rows that were added writes nothing
      // and raises no error.
      if (Cell != null)
      {
        Cell.Value = Label;
        Cell.ReadOnly = true;
        // Labels are shown read-only in dark grey (RGB 64,64,64) so they stand apart from the
        // editable value cells.
        Cell.Style.ForeColor = Color.FromArgb(64, 64, 64);
      }
    }

    /// <summary> Add all Rapid datas used by MoveInstructions or ActionInstructions to the GenScanRapidDatas </summary>
    private void AddUsedGenericRapidDatasFromMoveInst(RsTask Task, PpGenericDataDescriptions genericRapidDatas, int InstructionType)
    {
      try
      {
        // This cast throws InvalidCastException when the task's parent is not an IRC5 controller;
        // here the catch block logs it.
        RsIrc5Controller Controller = (RsIrc5Controller)Task.Parent;
        LgTask lgTask = new LgTask(Task);

        // GetArgDataArray maps the template type to its cached argument array and falls back to
        // the air list for unknown types, so an unmatched type collects the air instruction's
        // data.
        PpInstructionArgumentData[] ppInstructionArgumentDatas = GetArgDataArray(InstructionType);
        if (ppInstructionArgumentDatas == null)
        {
          return;
        }
        for (int i = 0; i < ppInstructionArgumentDatas.Length; i++)
        {
          PpInstructionArgumentData ppInstructionArgumentData = ppInstructionArgumentDatas[i];
          // Only arguments that can be modified and that refer to a named data declaration are
          // looked up; literal values and fixed arguments are skipped.
          if (ppInstructionArgumentData.ModifyEnabled && ppInstructionArgumentData.IsDataReferenced)
          {
            // The declaration is looked up in the task by its RAPID data type and the argument's
            // value, which holds the data name.
            RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericData(ppInstructionArgumentData.DataType, ppInstructionArgumentData.Value);
            if (rsGenericDataDeclaration != null)
            {
              PpGenericDataDescription genericRapidData = new PpGenericDataDescription(rsGenericDataDeclaration);
              // Duplicates are left out using the collection's own Contains test, so the same
              // declaration used by several arguments is listed once.
              if (!genericRapidDatas.Contains(genericRapidData))
              {
                genericRapidDatas.List.Add(genericRapidData);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are only written to the debug log, so declarations added before the failure stay
        // in the list and the caller gets no signal.
        Helper.OutputLogDebug("UcprocessProperties AddUsedGenericRapidDatasFromMoveInst", ex.Message);
      }
    }

    /// <summary>
    /// Returns the first declaration in the task that an enabled, modifiable, data-referencing
    /// argument of the given template points to and whose base data type matches DataType without
    /// regard to case, or null when none matches, the array is null, or an error occurs.
    /// </summary>
    internal RsGenericDataDeclaration GetGenDataUsedInInstruction(RsTask Task, int InstructionType, string DataType)
    {
      try
      {
        LgTask lgTask = new LgTask(Task);

        PpInstructionArgumentData[] ppInstructionArgumentDatas = GetArgDataArray(InstructionType);

        if (ppInstructionArgumentDatas != null)
        {
          for (int i = 0; i < ppInstructionArgumentDatas.Length; i++)
          {
            PpInstructionArgumentData ppInstructionArgumentData = ppInstructionArgumentDatas[i];
            // Unlike the collection methods, this also requires the argument to be Enabled and
            // compares BaseDataType, not DataType, against the requested type; a null DataType
            // makes ToLower throw, which ends in the catch and a null result.
            if (ppInstructionArgumentData.ModifyEnabled && ppInstructionArgumentData.IsDataReferenced &&
                ppInstructionArgumentData.Enabled && ppInstructionArgumentData.BaseDataType.ToLower() == DataType.ToLower())
            {
              RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericData(ppInstructionArgumentData.DataType, ppInstructionArgumentData.Value);
              if (rsGenericDataDeclaration != null)
              {
                return rsGenericDataDeclaration;
              }
            }
          }
        }

        return null;
      }
      catch (Exception ex)
      {
        Helper.OutputLogDebug("UcprocessProperties AddUsedGenericRapidDatasFromMoveInst", ex.Message);
      }
      return null;
    }

    /// <summary> Add all Rapid datas used by an ActionInstruction to the GenScanRapidDatas </summary>
    private void AddUsedGenericRapidDatasFromActionInst(RsTask Task, PpGenericDataDescriptions genericRapidDatas, LgActionInstruction lgActionInst)
    {
      RsIrc5Controller Controller = (RsIrc5Controller)Task.Parent;
      LgTask lgTask = new LgTask(Task);

      PpInstructionArgumentData[] ppInstructionArgumentDatas = lgActionInst.GetPpInstructionArgumentDatas();
      if (ppInstructionArgumentDatas == null)
      {
        return;
      }
      for (int i = 0; i < ppInstructionArgumentDatas.Length; i++)
      {
        PpInstructionArgumentData ppInstructionArgumentData = ppInstructionArgumentDatas[i];
        if (ppInstructionArgumentData.ModifyEnabled && ppInstructionArgumentData.IsDataReferenced)
        {
          RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericData(ppInstructionArgumentData.DataType, ppInstructionArgumentData.Value);
          if (rsGenericDataDeclaration != null)
          {
            PpGenericDataDescription genericRapidData = new PpGenericDataDescription(rsGenericDataDeclaration);
            // The sync flag is set before the Contains test, so whether that test sees it depends
            // on how the description compares entries.
            genericRapidData.SyncToProgramModule = false;
            if (!genericRapidDatas.Contains(genericRapidData))
            {
              genericRapidDatas.List.Add(genericRapidData);
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the stored common argument list for one template type from the grid's argument
    /// array and pushes the chosen motion type into the application template definition and the
    /// RobotStudio process template. Errors are written to the debug log.
    /// </summary>
    private void UpdateInstructionArgumentDatas(RsTask Task, int InstructionType, PpActiveMotionType selectedValue, PpInstructionArgumentData[] InstructionArgumentDatas)
    {
      try
      {
        PpRsProcessTemplateCommonData rsProcessTemplateCommonData = _processProperties.GetCommonProcessTemplateData(InstructionType);
        // The list is emptied first so it ends up holding only the arguments that currently carry
        // a value.
        rsProcessTemplateCommonData.ArgumentList.Clear();
        PpActiveMotionType actionType = GetActiveMotionType(InstructionType, selectedValue);
        rsProcessTemplateCommonData.ActiveMotionType = actionType.MotionType;
        if (actionType != null)
        {
          _applicationTemplate.GetDefinitionByInstructionType(InstructionType).MotionType = rsProcessTemplateCommonData.ActiveMotionType;
          _applicationTemplate.UpdateRsProcessTemplate(Task, InstructionType, InstructionArgumentDatas, rsProcessTemplateCommonData.ActiveMotionType);
        }
        foreach (PpInstructionArgumentData instructionArgumentData in InstructionArgumentDatas)
        {
          // Switch arguments carry no value in the instruction, so a switch is stored with an
          // empty value when its grid value is set and left out otherwise; for example a switch
          // whose Value is " " is dropped, while a non-switch argument with Value " " is kept as "
          // ".
          if (instructionArgumentData.DataType.ToLower() == "switch")
          {
            if (!string.IsNullOrEmpty(instructionArgumentData.Value) && !string.IsNullOrWhiteSpace(instructionArgumentData.Value))
            {
              rsProcessTemplateCommonData.ArgumentList.Add(new PpCommonInstructionArgument(instructionArgumentData.ParameterName, ""));
            }
          }
          else if (!string.IsNullOrEmpty(instructionArgumentData.Value))
          {
            rsProcessTemplateCommonData.ArgumentList.Add(new PpCommonInstructionArgument(instructionArgumentData.ParameterName, instructionArgumentData.Value));
          }
        }
      }
      catch (Exception ex)
      {
        Helper.OutputLogDebug("UcprocessProperties Update Instruction Argument Datas", ex.Message);
      }
    }

    /// <summary>
    /// Reads an arc process parameter file and returns true with the parsed parameters, or false
    /// with null after logging a warning. The whole file is first deserialised as
    /// ArcProcessParameters; if that fails for any reason, the file is read again node by node and
    /// only the recognised element attributes are copied onto a fresh default instance.
    /// </summary>
    private bool ReadVirtualArcResultFile(string fileName, out ArcProcessParameters processParameters)
    {
      ArcProcessParameters newResult = null;
      newResult = new ArcProcessParameters();
      TextReader txtReader = null;
      try
      {
        try
        {
          XmlSerializer deserializer = new XmlSerializer(typeof(ArcProcessParameters));
          using (StreamReader sr = new StreamReader(fileName))
          {
            newResult = (ArcProcessParameters)deserializer.Deserialize(sr);
          }
        }
        catch (Exception)
        {
          // Any deserialisation failure, whether a missing file or a different XML layout, only
          // switches to the manual reader below; errors from the manual reader reach the outer
          // catch.
          newResult = null;
        }
        if (newResult == null)
        {
          newResult = new ArcProcessParameters(); ;
          txtReader = new StreamReader(fileName);
          XmlTextReader rdr = new XmlTextReader(txtReader);
          // With no resolver, the reader does not fetch external resources such as DTDs or
          // entities referenced by the file.
          rdr.XmlResolver = null;
          // The first node is read before the loop, so the loop starts matching from the second
          // node onward.
          rdr.Read();


          while (rdr.Read())
          {
            // MoveToContent skips whitespace, comments and processing instructions, so only
            // element nodes reach the name switch; element names are matched case-sensitively and
            // unknown ones are ignored.
            rdr.MoveToContent();
            if (rdr.NodeType == XmlNodeType.Element)
            {
              switch (rdr.Name)
              {
                case "Template":
                  {
                    string attName = rdr.GetAttribute("Name");
                    // Each attribute is copied only when present, so a missing attribute keeps the
                    // default from the new ArcProcessParameters instance.
                    if (attName != null)
                    {
                      newResult.Name = attName;
                    }
                    string attVersion = rdr.GetAttribute("Version");
                    if (attVersion != null)
                    {
                      newResult.Version = attVersion;
                    }
                    break;
                  }
                case "PowerSource":
                  {
                    string attName = rdr.GetAttribute("Name");
                    if (attName != null)
                    {
                      newResult.PowerSource.Name = attName;
                    }
                    string attMan = rdr.GetAttribute("Manufacturer");
                    if (attMan != null)
                    {
                      newResult.PowerSource.Manufacturer = attMan;
                    }
                    break;
                  }
                case "Process":
                  {
                    string attName = rdr.GetAttribute("Type");
                    if (attName != null)
                    {
                      newResult.Process.Type = attName;
                    }
                    string attMode = rdr.GetAttribute("Mode");
                    if (attMode != null)
                    {
                      newResult.Process.Mode = attMode;
                    }
                    string attMaterial = rdr.GetAttribute("Material");
                    if (attMaterial != null)
                    {
                      newResult.Process.Material = attMaterial;
                    }
                    string attWireType = rdr.GetAttribute("WireType");
                    if (attWireType != null)
                    {
                      newResult.Process.WireType = attWireType;
                    }
                    string attWireSize = rdr.GetAttribute("WireSize");
                    if (attWireSize != null)
                    {
                      // Lengths in the file are divided by 1000 before storing, for example
                      // WireSize="1.2" becomes 0.0012; plate thickness, electrode extension,
                      // throat, leg and depth are scaled the same way.
                      newResult.Process.WireSize = (Helper.ConvertToDouble(attWireSize, 1.2) / 1000.0);
                    }
                    string attWireStandard = rdr.GetAttribute("WireStandard");
                    if (attWireStandard != null)
                    {
                      newResult.Process.WireStandard = attWireStandard;
                    }
                    string attGasType = rdr.GetAttribute("GasType");
                    if (attGasType != null)
                    {
                      newResult.Process.GasType = attGasType;
                    }
                    break;
                  }
                case "ObjectConfig":
                  {
                    string attJoint = rdr.GetAttribute("Joint");
                    if (attJoint != null)
                    {
                      newResult.ObjectConfiguration.Joint = attJoint;
                    }
                    string attWeldPos = rdr.GetAttribute("WeldPos");
                    if (attWeldPos != null)
                    {
                      newResult.ObjectConfiguration.WeldPosition = attWeldPos;
                    }
                    string attP1Thickness = rdr.GetAttribute("Plate1Thickness");
                    if (attP1Thickness != null)
                    {
                      newResult.ObjectConfiguration.Plate1Thickness = (Helper.ConvertToDouble(attP1Thickness, 5) / 1000.0);
                    }
                    string attP2Thickness = rdr.GetAttribute("Plate2Thickness");
                    if (attP2Thickness != null)
                    {
                      newResult.ObjectConfiguration.Plate2Thickness = (Helper.ConvertToDouble(attP2Thickness, 5) / 1000.0);
                    }
                    break;
                  }
                case "RobotConfig":
                  {
                    ArcRobotConfiguration arcRobotConfiguration0;
                    arcRobotConfiguration0 = newResult.RobotConfiguration;
                    // The electrode position is enabled whenever a RobotConfig element is present,
                    // even if it has no EE attribute.
                    arcRobotConfiguration0.ElectrodePosition.Enable = true;
                    string attVoltage = rdr.GetAttribute("Voltage");
                    if (attVoltage != null)
                    {
                      arcRobotConfiguration0.Voltage = Helper.ConvertToFloat(attVoltage, 0f);
                    }
                    string attWeldSpeed = rdr.GetAttribute("WeldSpeed");
                    if (attWeldSpeed != null)
                    {
                      arcRobotConfiguration0.WeldSpeed = Helper.ConvertToFloat(attWeldSpeed, 10.0f);
                    }
                    string attWireFeedSpeed = rdr.GetAttribute("WireFeedSpeed");
                    if (attWireFeedSpeed != null)
                    {
                      arcRobotConfiguration0.WireSpeed = Helper.ConvertToFloat(attWireFeedSpeed, 10.0f);
                    }
                    string attEE = rdr.GetAttribute("EE");
                    if (attEE != null)
                    {
                      arcRobotConfiguration0.ElectrodePosition.Extension = (Helper.ConvertToDouble(attEE, 10) / 1000.0);
                    }
                    string attTorchAngle = rdr.GetAttribute("TorchAngle");
                    if (attTorchAngle != null)
                    {
                      // Degrees become radians with the sign flipped for the torch angle: a value
                      // of 45 gives -π/4, about -0.785, while the push/drag angle below keeps its
                      // sign, so 45 gives about 0.785.
                      arcRobotConfiguration0.TorchAngle.Value.x = Math.PI * (-1 * Helper.ConvertToDouble(attTorchAngle, 45) / 180);
                    }
                    string attPushDragAngle = rdr.GetAttribute("PushDragAngle");
                    if (attPushDragAngle != null)
                    {
                      arcRobotConfiguration0.TorchAngle.Value.y = Math.PI * (Helper.ConvertToDouble(attPushDragAngle, 45) / 180);
                    }
                    break;
                  }
                case "Simulation":
                  {
                    string attVoltage = rdr.GetAttribute("Voltage");
                    if (attVoltage != null)
                    {
                      // Voltage and current are stored as read, with no unit scaling.
                      newResult.SimulationData.Voltage = Helper.ConvertToDouble(attVoltage, 25.0);
                    }
                    string attCurrent = rdr.GetAttribute("Current");
                    if (attCurrent != null)
                    {
                      newResult.SimulationData.Current = Helper.ConvertToDouble(attCurrent, 200.0);
                    }
                    string attThroat = rdr.GetAttribute("Throat");
                    if (attThroat != null)
                    {
                      newResult.SimulationData.Throat = (Helper.ConvertToDouble(attThroat, 5) / 1000.0);
                    }
                    string attLeg = rdr.GetAttribute("Leg");
                    if (attLeg != null)
                    {
                      newResult.SimulationData.Leg = (Helper.ConvertToDouble(attLeg, 5) / 1000.0);
                    }
                    string attDepth = rdr.GetAttribute("Depth");
                    if (attDepth != null)
                    {
                      newResult.SimulationData.Depth = (Helper.ConvertToDouble(attDepth, 5) / 1000.0);
                    }
                    break;
                  }
              }
            }
          }
        }
        processParameters = newResult;
        return true;
      }
      catch (Exception ex)
      {
        Helper.OutputLog(LogMessageSeverity.Warning, "ReadVirtualArcResultFile: ", ex.Message);
        processParameters = null;
        return false;
      }
      finally
      {
        // Only the fallback path opens txtReader; closing it closes the stream the XmlTextReader
        // was reading. The first path closes its own StreamReader through the using block.
        if (txtReader != null)
        {
          txtReader.Close();
        }
      }
    }

    /// <summary> Are any of the arguments assigned when the instruction is created </summary>
    private bool ArgumentAssignedWhenCreated(PpInstructionArgumentData argData)
    {
      // Returns true for arguments whose value is filled in when the instruction is created: any
      // target, tool, work object, sync identifier or identno argument, plus the string argument
      // named SeamName. Matching is exact and case-sensitive, and a null argument gives false.
      bool assigned = false;
      if (argData != null)
      {
        if (argData.DataType == "robtarget" || argData.DataType == "jointtarget" || argData.DataType == "tooldata"
            || argData.DataType == "wobjdata" || argData.DataType == "syncident" || argData.DataType == "identno")
        {
          assigned = true;
        }
        if (argData.DataType == "string" && argData.ParameterName == "SeamName")
        {
          assigned = true;
        }
      }
      return assigned;
    }

    /// <summary>
    /// Builds a sorted, list-only combo box with the names of task data the argument could refer
    /// to, or returns null for a null argument. The box is not placed on any form, so the caller
    /// must add it to a container.
    /// </summary>
    private ComboBox FillArgumentList(PpInstructionArgumentData argumentData)
    {
      ComboBox res = new ComboBox();
      ComboBox cboArgs = new ComboBox();
      res.Sorted = true;
      res.DropDownStyle = ComboBoxStyle.DropDownList;
      if (argumentData != null)
      {
        // A null Value is treated as empty so the comparisons below stay valid.
        string currentValue = argumentData.Value != null ? argumentData.Value : string.Empty;
        if (argumentData.DataType == "tooldata")
        {
          // Tool data is listed straight from the task's tool declarations; the current value is
          // left out in this branch and is never added back.
          foreach (RsDataDeclaration toolData in _refRsTask.FindDataDeclarationsByType(typeof(RsToolData)))
          {
            if (currentValue != toolData.Name && !res.Items.Contains(toolData.Name))
            {
              res.Items.Add(toolData.Name);
            }
          }
        }
        else
        {
          LgTask lgTask = new LgTask(_refRsTask);
          foreach (DictionaryEntry dataEntry in lgTask.GetDataNamesByTypeName(argumentData.DataType, true, argumentData.IsDataReferenced))
          {
            // For other types, the current value is added once, right after the first other name
            // is added; if the task has no other name of that type, the list stays empty and does
            // not contain the current value either.
            if (dataEntry.Value.ToString() != currentValue && !res.Items.Contains(dataEntry.Value))
            {
              res.Items.Add(dataEntry.Value);
              if (!res.Items.Contains(currentValue))
              {
                res.Items.Add(currentValue);
              }
            }
          }
        }
        return res;
      }
      return null;
    }

    /// <summary>
    /// Returns the cached argument array field for the given template type. Unknown types fall back
    /// to the air array, and the result may be null, which callers check. Because the field's array
    /// itself is returned, changes made through it change the cached array.
    /// </summary>
    private PpInstructionArgumentData[] GetArgDataArray(int instructionType)
    {
      PpInstructionArgumentData[] ppInstructionArgumentDatas;
      switch (instructionType)
      {
        case (int)PpProcessTemplateType.AirDefinition:
          ppInstructionArgumentDatas = _AirInstructionArgumentDatas;
          break;

        case (int)PpProcessTemplateType.ApproachDefinition:
          ppInstructionArgumentDatas = _ApproachInstructionArgumentDatas;
          break;

        case (int)PpProcessTemplateType.ProcStartDefinition:
          ppInstructionArgumentDatas = _ProcStartInstructionArgumentDatas;
          break;

        case (int)PpProcessTemplateType.ProcViaDefinition:
          ppInstructionArgumentDatas = _ProcViaInstructionArgumentDatas;
          break;

        case (int)PpProcessTemplateType.ProcEndDefinition:
          ppInstructionArgumentDatas = _ProcEndInstructionArgumentDatas;
          break;

        case (int)PpProcessTemplateType.DepartDefinition:
          ppInstructionArgumentDatas = _DepartInstructionArgumentDatas;
          break;

        default:
          ppInstructionArgumentDatas = _AirInstructionArgumentDatas;
          break;
      }
      return ppInstructionArgumentDatas;
    }

    /// <summary>
    /// Pairs with ResumeLayoutAll; only this control's own layout is suspended.
    /// </summary>
    private void SuspendLayoutAll()
    {
      SuspendLayout();
    }

    private void ResumeLayoutAll()
    {
      // Passing true performs any pending layout right away when layout resumes.
      ResumeLayout(true);
    }

    /// <summary>
    /// Every template type, including unknown ones, returns the selected value unchanged, so the
    /// result is selectedValue, and null when it is null.
    /// </summary>
    private PpActiveMotionType GetActiveMotionType(int InstructionType, PpActiveMotionType selectedValue)
    {
      if (selectedValue != null)
      {
        switch (InstructionType)
        {
          case (int)PpProcessTemplateType.AirDefinition:
            {
              return selectedValue;
            }
          case (int)PpProcessTemplateType.ApproachDefinition:
            {
              return selectedValue;
            }
          case (int)PpProcessTemplateType.ProcStartDefinition:
            {
              return selectedValue;
            }
          case (int)PpProcessTemplateType.ProcViaDefinition:
            {
              return selectedValue;
            }
          case (int)PpProcessTemplateType.ProcEndDefinition:
            {
              return selectedValue;
            }
          case (int)PpProcessTemplateType.DepartDefinition:
            {
              return selectedValue;
            }
          default:
            {
              return selectedValue;
            }
        }
      }
      return null;
    }

    /// <summary>
    /// Adds the robtarget and jointtarget move instructions of the template linked to the given
    /// type to the combo box, in that order, skipping templates that do not exist and entries the
    /// box already holds.
    /// </summary>
    private void FillInstList(int InstructionType, ComboBox cboInstructions)
    {
      Definition selectedTemplateDef = _applicationTemplate.GetDefinitionByInstructionType(InstructionType);
      LgTask task = new LgTask(_refRsTask);
      // The process template is found in the task by the definition's name and template name, so
      // the definition must be registered for this instruction type before the call.
      RsProcessTemplate selectedRsProcessTemplate = task.GetRsProcessTemplate(selectedTemplateDef.DefinitionName, selectedTemplateDef.TemplateName);
      RsInstructionTemplate robTargetTemplate = selectedRsProcessTemplate.GetTemplate(MotionType.Robtarget);
      if (robTargetTemplate != null)
      {
        PpActiveMotionType activeMotionRobTarget = new PpActiveMotionType(robTargetTemplate.Name, MotionType.Robtarget);
        if (!CheckIfComboboxContainsItem(activeMotionRobTarget, cboInstructions))
        {
          cboInstructions.Items.Add(activeMotionRobTarget);
        }
      }
      RsInstructionTemplate jointTargetTemplate = selectedRsProcessTemplate.GetTemplate(MotionType.Jointtarget);
      if (jointTargetTemplate != null)
      {
        PpActiveMotionType activeMotionJointTgt = new PpActiveMotionType(jointTargetTemplate.Name, MotionType.Jointtarget);
        if (!CheckIfComboboxContainsItem(activeMotionJointTgt, cboInstructions))
        {
          cboInstructions.Items.Add(activeMotionJointTgt);
        }
      }
    }

    /// <summary>
    /// Adds the template's robtarget and jointtarget instructions, tagged with InstrType, to the
    /// approach or depart dictionary, rebinds a combo box only when its dictionary gained an entry,
    /// and then restores the saved approach and depart selections while default loading is not yet
    /// finished.
    /// </summary>
    private void FillInstList(int InstructionType, ComboBox cboInstructions, LgTarget.e_InstructionType InstrType)
    {
      bool isNewDataAppended = false;
      bool isNewDepartDataAppended = false;
      Definition selectedTemplateDef = _applicationTemplate.GetDefinitionByInstructionType(InstructionType);
      LgTask task = new LgTask(_refRsTask);
      RsProcessTemplate selectedRsProcessTemplate = task.GetRsProcessTemplate(selectedTemplateDef.DefinitionName, selectedTemplateDef.TemplateName);
      RsInstructionTemplate robTargetTemplate = selectedRsProcessTemplate.GetTemplate(MotionType.Robtarget);
      if (robTargetTemplate != null)
      {
        PpActiveMotionType activeMotionRobTarget = new PpActiveMotionType(robTargetTemplate.Name, MotionType.Robtarget, InstrType);
        // Entries tagged Approach go to ApproachInstructionsList and Depart to
        // DepartInstructionsList; any other tag adds nothing.
        if (activeMotionRobTarget.InstructionType.Equals(LgTarget.e_InstructionType.Approach))
        {
          isNewDataAppended = AddGeneralInstructionsIntoComboBox(isNewDataAppended, activeMotionRobTarget, ApproachInstructionsList);
        }
        else if (activeMotionRobTarget.InstructionType.Equals(LgTarget.e_InstructionType.Depart))
        {
          isNewDepartDataAppended = AddGeneralInstructionsIntoComboBox(isNewDepartDataAppended, activeMotionRobTarget, DepartInstructionsList);
        }
      }

      RsInstructionTemplate jointTargetTemplate = selectedRsProcessTemplate.GetTemplate(MotionType.Jointtarget);
      if (jointTargetTemplate != null)
      {
        PpActiveMotionType activeMotionJointTgt = new PpActiveMotionType(jointTargetTemplate.Name, MotionType.Jointtarget, InstrType);
        if (activeMotionJointTgt.InstructionType.Equals(LgTarget.e_InstructionType.Approach))
        {
          isNewDataAppended = AddGeneralInstructionsIntoComboBox(isNewDataAppended, activeMotionJointTgt, ApproachInstructionsList);
        }
        else if (activeMotionJointTgt.InstructionType.Equals(LgTarget.e_InstructionType.Depart))
        {
          isNewDepartDataAppended = AddGeneralInstructionsIntoComboBox(isNewDepartDataAppended, activeMotionJointTgt, DepartInstructionsList);
        }
      }
      if (ApproachInstructionsList != null)
      {
        if (isNewDataAppended)
        {
          // A BindingSource over the dictionary shows each pair's key and uses the
          // PpActiveMotionType as the value. Approach entries bind to the combo box passed in,
          // depart entries always to cboDepartInstructionNames.
          cboInstructions.DataSource = new BindingSource(ApproachInstructionsList, null);
          cboInstructions.DisplayMember = "Key";
          cboInstructions.ValueMember = "Value";
        }
      }
      if (DepartInstructionsList != null)
      {
        if (isNewDepartDataAppended)
        {
          cboDepartInstructionNames.DataSource = new BindingSource(DepartInstructionsList, null);
          cboDepartInstructionNames.DisplayMember = "Key";
          cboDepartInstructionNames.ValueMember = "Value";
        }
      }
      // Restoring selections only runs before the defaults are marked loaded and when an approach
      // motion type was saved.
      if (!IsDefaultApproachDepartLoaded && _processProperties.ProcessParameters.ApproachOffset.SelectedMotionType != null)
      {
        var currentAppMotionType = _processProperties.ProcessParameters.ApproachOffset.SelectedMotionType;
        var currentDepMotionType = _processProperties.ProcessParameters.DepartOffset.SelectedMotionType;
        var currentApp = new KeyValuePair<string, PpActiveMotionType>(_processProperties.ProcessParameters.ApproachOffset.SelectedMotionType.InstructionName, currentAppMotionType);
        var currentDep = new KeyValuePair<string, PpActiveMotionType>(_processProperties.ProcessParameters.DepartOffset.SelectedMotionType.InstructionName, currentDepMotionType);
        foreach (object itemDepObj in cboDepartInstructionNames.Items)
        {
          // Each item is a KeyValuePair whose ToString is "[key, value]", so the key test is a
          // substring match; the cast value's text must then equal the saved instruction name
          // exactly before the index is selected.
          if (itemDepObj.ToString().Contains(currentDep.Key))
          {
            KeyValuePair<string, PpActiveMotionType> _item = (KeyValuePair<string, PpActiveMotionType>)itemDepObj;
            if (_item.Value.ToString() == currentDep.Value.InstructionName)
            {
              var index = cboDepartInstructionNames.Items.IndexOf(itemDepObj);
              // Setting SelectedIndex raises the SelectedIndexChanged handlers below, which use
              // IsDefaultApproachDepartLoaded to keep this restored selection from counting as a
              // user change.
              cboDepartInstructionNames.SelectedIndex = index;
              break;
            }
          }
        }
        // The approach selection is restored in cboGeneralInstructionNames, whatever combo box was
        // passed in.
        foreach (object itemAppObj in cboGeneralInstructionNames.Items)
        {
          if (itemAppObj.ToString().Contains(currentApp.Key))
          {
            KeyValuePair<string, PpActiveMotionType> _item = (KeyValuePair<string, PpActiveMotionType>)itemAppObj;
            if (_item.Value.ToString() == currentApp.Value.InstructionName)
            {
              var index = cboGeneralInstructionNames.Items.IndexOf(itemAppObj);
              cboGeneralInstructionNames.SelectedIndex = index;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds the instruction to the dictionary under "&lt;InstructionType&gt;
    /// &lt;InstructionName&gt;" with two spaces, for example "Approach  MoveL", unless it is
    /// already present. It returns true when added and otherwise the incoming flag, so once a
    /// caller's flag is true it stays true across calls.
    /// </summary>
    private bool AddGeneralInstructionsIntoComboBox(bool isNewDataAdded, PpActiveMotionType newInstruction, Dictionary<string, PpActiveMotionType> instructionList)
    {
      if (!CheckIfComboboxContainsGeneralInstructionItem(newInstruction, instructionList))
      {
        // A null dictionary adds nothing and leaves the flag as passed in.
        if (instructionList != null)
        {
          if (!instructionList.ContainsKey(newInstruction.InstructionType.ToString() + "  " + newInstruction.InstructionName))
          {
            instructionList.Add(newInstruction.InstructionType.ToString() + "  " + newInstruction.InstructionName, newInstruction);
            isNewDataAdded = true;
          }
        }
      }
      return isNewDataAdded;
    }

    /// <summary>
    /// Loads the grid for the new approach instruction, then decides whether the change counts as
    /// an edit. The first event only sets IsInitialLoadApproach, events before the defaults are
    /// loaded clear the changed state, and any later change marks the data changed and starts an
    /// edit.
    /// </summary>
    private void cboGeneralInstructionNames_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        if (sender != null)
        {
          LoadGeneralGridInstructions(sender);
          //Initially Indendify if ucetsprops data is loaded. Otherwise user changes will be treat as unchanged.
          if (!IsInitialLoadApproach)
          {
            IsInitialLoadApproach = true;
            return;
          }
          if (!IsDefaultApproachDepartLoaded)
          {
            SetIsDataChanged(false);
            return;
          }
          SetIsDataChanged(true);
          BeginEdit();
        }
      }
      catch (Exception ex)
      {
        // A combo box with no selected item makes the unboxing cast in LoadGeneralGridInstructions
        // throw NullReferenceException, which ends here in the debug log.
        Helper.OutputLogDebug("ucProcessPropertiescboGeneralInstructionNames_SelectedIndexChanged", ex.Message);
      }
    }

    /// <summary>
    /// Outside the initial load, marks depart data as the part being edited, clears the approach
    /// and process flags, and starts an edit.
    /// </summary>
    private void cboDepartInstructionNames_SelectedValueChanged(object sender, EventArgs e)
    {
      if (!OnInitialLoad)
      {
        IsprocessData = false;
        IsDepartData = true;
        IsApproachData = false;
        BeginEdit();
      }
    }

    /// <summary>
    /// Same as the depart handler, but marks approach data as the part being edited.
    /// </summary>
    private void cboGeneralInstructionNames_SelectedValueChanged(object sender, EventArgs e)
    {
      if (!OnInitialLoad)
      {
        IsprocessData = false;
        IsDepartData = false;
        IsApproachData = true;
        BeginEdit();
      }
    }

    /// <summary>
    /// Depart version of the approach handler; here the first event also clears the changed state
    /// before setting IsInitialLoadDepart.
    /// </summary>
    private void cboDepartInstructionNames_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        if (sender != null)
        {
          LoadGeneralGridInstructions(sender);
          if (!IsInitialLoadDepart)
          {
            SetIsDataChanged(false);
            IsInitialLoadDepart = true;
            return;
          }
          if (!IsDefaultApproachDepartLoaded)
          {
            SetIsDataChanged(false);
            return;
          }
          SetIsDataChanged(true);
          BeginEdit();
        }
      }
      catch (Exception ex)
      {
        Helper.OutputLogDebug("ucProcessPropertiescboDepartInstructionNames_SelectedIndexChanged", ex.Message);
      }
    }

    /// <summary>
    /// Fills the grid with the argument values for the selected combo box entry: the saved edited
    /// array when that motion type has been edited, otherwise the defaults that
    /// FillGridWithInstructionParameters looks up itself.
    /// </summary>
    private void LoadGeneralGridInstructions(object sender)
    {
      var selectedInstruction = (KeyValuePair<string, PpActiveMotionType>)((ComboBox)sender).SelectedItem;
      PpInstructionArgumentData[] ppInstructionArgumentDatas = null;
      PpActiveMotionType motionType = selectedInstruction.Value;
      // This key joins type and name with no separator, for example "ApproachMoveL", unlike the
      // two-space key used for the combo box dictionaries, so the two cannot be swapped.
      string motionMapKey = motionType.InstructionType.ToString() + motionType.InstructionName;
      if (_editedInstructions.Contains(motionType))
      {
        ppInstructionArgumentDatas = _editedInstructionArgumentList[motionMapKey];
      }

      // An edited instruction whose stored array is null falls through to the default fill.
      if (ppInstructionArgumentDatas != null)
      {
        FillGridWithInstructionParameters(motionType, false, ppInstructionArgumentDatas);
        return;
      }
      FillGridWithInstructionParameters(motionType, false);
    }

    #endregion Methods
  }
}
