/*
 * Creates RAPID data declarations in one robot task, or brings an existing declaration into line
 * with a PpGenericDataDescription. UpdateGenericData edits a declaration found by type and name,
 * or hands undeclared data to CreateNew. CreateNewDefaultData takes the first application-default
 * description for a type and also ends in CreateNew. The three CreateNew overloads all lead into
 * the four-argument form. That form builds either a robtarget with a hidden target or a generic
 * declaration tagged with its module sync setting, and logs each creation.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.OtherForms;
using ProcessPac.PathImportExport;
using ProcessPac.Properties;
using ProcessPac.ppSupport;
using System;

namespace ProcessPac.GenericData {
  internal class CreateGenericData {
    /// <summary>
    /// Wraps the task given to the constructor. Every lookup, name check and declaration add goes
    /// through it, so an instance works on that one task only.
    /// </summary>
    private LgTask _LgTask;

    public CreateGenericData(RsTask Task) {
      _LgTask = new LgTask(Task);
    }

    /// <summary>
    /// Update existing generic data if necessary
    /// Variable has been created so just sync it to the correct part of the controller if so configured.
    /// </summary>
    public bool UpdateGenericData(PpGenericDataDescription GenericDataDescription, bool IsSystemModule) {
      // Only existing declarations are edited here. Undeclared data drops to the else branch at
      // the end, which creates it.
      if (_LgTask.DataDeclared(GenericDataDescription.DataName, GenericDataDescription.DataType, false, true)) {
        bool DataChanged = false;
        // Update the existing data to the correct spec if needed
        RsGenericDataDeclaration mGenericDataDeclaration = _LgTask.FindGenericDataByTypeAndName(GenericDataDescription.DataType, GenericDataDescription.DataName);
        if (mGenericDataDeclaration != null) {
          // The LgGenericDataDeclaration wrapper carries the sync-to-module setting alongside the
          // declaration. The edits below go through it.
          LgGenericDataDeclaration mDataTypeDeclaration = new LgGenericDataDeclaration(mGenericDataDeclaration);
          // 1st priority set the module as the default for the robot
          if (mDataTypeDeclaration.GenericDataDeclaration.ModuleName != GenericDataDescription.ModuleName) {
            DataChanged = true;
            mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.DefinedModule;
            mDataTypeDeclaration.GenericDataDeclaration.ModuleName = GenericDataDescription.ModuleName;
          }
          // 2nd priority set the module if it is in the program module or ProcessData Module (our standard)
          if (GenericDataDescription.ModuleName == _LgTask.VcProcDataModuleName) {
            DataChanged = true;
            mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule;
            mDataTypeDeclaration.GenericDataDeclaration.ModuleName = GenericDataDescription.ModuleName;
          }
          if (GenericDataDescription.ModuleName == _LgTask.VcCalibDataModuleName) {
            DataChanged = true;
            mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule;
            mDataTypeDeclaration.GenericDataDeclaration.ModuleName = GenericDataDescription.ModuleName;
          }

          // Compared as an int because the description keeps the storage type as an int; it is
          // cast back to RapidStorageType on assignment.
          if ((int)mGenericDataDeclaration.StorageType != GenericDataDescription.RapidStorageType) {
            DataChanged = true;
            mDataTypeDeclaration.GenericDataDeclaration.StorageType = (RapidStorageType)GenericDataDescription.RapidStorageType;
          }

          // The storage type tested here is the one possibly just updated above, so an expression
          // is never written into data that is now a Variable.
          if ((mDataTypeDeclaration.GenericDataDeclaration.InitialExpression != GenericDataDescription.Expression) && (mDataTypeDeclaration.GenericDataDeclaration.StorageType != RapidStorageType.Variable)) {
            DataChanged = true;
            mDataTypeDeclaration.GenericDataDeclaration.InitialExpression = GenericDataDescription.Expression;
          }

          // Label for the log line only: ProgramData or ProcessData when the wrapper syncs there,
          // otherwise the declaration's own module name.
          string ModuleName = mDataTypeDeclaration.GenericDataDeclaration.ModuleName;
          if (mDataTypeDeclaration.SyncToProgramModule) {
            ModuleName = "ProgramData";
          } else if (mDataTypeDeclaration.SyncToProcDataModule) {
            ModuleName = "ProcessData";
          }

          if (DataChanged) {
            Helper.OutputLog(LogMessageSeverity.Information, _LgTask.Task.Name, Resources.OUTPUT_Updated + ": " + ModuleName + " " + mGenericDataDeclaration.StorageType + " " + GenericDataDescription.DataType + " " + GenericDataDescription.DataName + ":=" + GenericDataDescription.Expression);
          }
          return true;
        } else {
          // The data is declared but was not found by type and name, so this reports failure
          // without creating anything.
          return false;
        }
      } else {
        // Robot and joint targets are not created by this path and still count as success. Other
        // types get a sync setting derived from their module name before creation.
        if ((GenericDataDescription.DataType.ToLower() != "robtarget") && (GenericDataDescription.DataType.ToLower() != "jointtarget")) {
          // Configure the end of the module setting only if it has not been set acording to global settings
          if (GenericDataDescription.ModuleName == _LgTask.VcProcDataModuleName) {
            GenericDataDescription.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule;
          } else if (GenericDataDescription.ModuleName == _LgTask.VcCalibDataModuleName) {
            GenericDataDescription.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule;
          } else {
            GenericDataDescription.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.DefinedModule;
          }
          // Passing false means an invalid name is handled quietly by the error branch of
          // CreateNew rather than through a UserMessage.
          return CreateNew(GenericDataDescription, false);
        } else {
          return true;
        }
      }
    }

    public bool CreateNewDefaultData(string DataType, string DataName) {
      // Returns false when the application defaults hold no description of this type. Otherwise
      // the first default of that type is renamed and created, and an invalid name is shown to the
      // user.
      if (AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType(DataType)) {
        PpGenericDataDescription mGenericData = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(DataType);
        mGenericData.DataName = DataName;
        return this.CreateNew(mGenericData, true);
      }
      return false;
    }

    /// <summary>
    /// Plain creation with no name list, so the program-module rename step in the full overload is
    /// skipped.
    /// </summary>
    public bool CreateNew(PpGenericDataDescription GenericData, bool ShowUserMessage) {
      return CreateNew(GenericData, ShowUserMessage, null, false);
    }

    /// <summary>
    /// Passes CreateNewProgramData as true, which enables the rename step whenever RapidNames is
    /// not null and the data syncs to the program module.
    /// </summary>
    public bool CreateNew(PpGenericDataDescription GenericData, bool ShowUserMessage, PpAllRapidNames RapidNames) {
      return CreateNew(GenericData, ShowUserMessage, RapidNames, true);
    }

    public bool CreateNew(PpGenericDataDescription GenericData, bool ShowUserMessage, PpAllRapidNames RapidNames, bool CreateNewProgramData) {
      string NewName;
      // Name reconciliation against RapidNames runs before the validity check. A name already in
      // the list means the data exists, so the call succeeds at once. An invalid name is swapped
      // for an auto-created one, and the list records the mapping so later references use the new
      // name. GenericData.DataName is changed in place, so the caller's object carries the new
      // name.
      if (CreateNewProgramData && RapidNames != null && GenericData.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProgramModule) {
        if (RapidNames.NameHasBeenDefined(GenericData.DataName)) {
          // If the name has already been defined then there is nothing to do as the Data already existed and just needs to be moved to the right place
          return true;
        } else if (!_LgTask.Task.IsValidRapidNameInTaskScope(GenericData.DataName)) {
          // If the RobotTargetName is not a valid name then replace it with a valid name, e.g. replace a robtarget in ProcessData with one in ProgData
          // this needs to be done afer the seach for existing data - e.g. search all of ProcessData then all of Program data
          NewName = RapidNames.AutoCreateRapidDataName(_LgTask.Task, GenericData.DataName);
          RapidNames.UpdateRapidList(GenericData.DataName, NewName);
          GenericData.DataName = NewName;
        }
      }

      // Empty or invalid names fall through to the error branch at the end. A name made valid by
      // the rename step above passes here.
      if ((!string.IsNullOrEmpty(GenericData.DataName)) && (_LgTask.Task.IsValidRapidNameInTaskScope(GenericData.DataName))) {
        try {
          if (GenericData.DataType.ToLower() == "robtarget") {
            // RapidQualifier.Task is not a valid creation routine so need to create this a particular way
            RsRobTarget mRapidData = new RsRobTarget();
            mRapidData.Name = GenericData.DataName;
            mRapidData.StorageType = (RapidStorageType)GenericData.RapidStorageType;
            // The declaration is added to the task before the RsTarget is built on it. The target
            // sits on wobj0 with its frame, name and visibility turned off.
            _LgTask.Task.DataDeclarations.Add(mRapidData);
            RsTarget mRapidTarget = new RsTarget(_LgTask.FindWorkObject("wobj0"), mRapidData);
            mRapidTarget.Name = mRapidData.Name;
            mRapidTarget.ShowReferenceFrame = false;
            mRapidTarget.ShowName = false;
            mRapidTarget.Visible = false;
            _LgTask.Task.Targets.Add(mRapidTarget);
            // Robtargets are logged as ProgramData whatever ModuleName the description carries.
            Helper.OutputLog(LogMessageSeverity.Information, _LgTask.Task.Name, Resources.OUTPUT_Created + ": ProgramData " + mRapidData.StorageType.ToString() + "  " + mRapidData.TypeDisplayName + "  " + mRapidData.Name + ";");
            return true;
          } else {
            // all other data types can be created as a generic data declaration
            string RapidDeclaration;
            RsGenericDataDeclaration mRapidData;
            // A positive ArrayLength makes a one-dimensional array; zero or less gives a scalar.
            // For example, ArrayLength 3 and name p give an array of three with log text p{3}.
            if (GenericData.ArrayLength > 0) {
              mRapidData = new RsGenericDataDeclaration(GenericData.DataName, GenericData.DataType, new int[] { GenericData.ArrayLength });
              RapidDeclaration = mRapidData.Name + "{" + GenericData.ArrayLength.ToString() + "}";
            } else {
              mRapidData = new RsGenericDataDeclaration(GenericData.DataName, GenericData.DataType);
              RapidDeclaration = mRapidData.Name;
            }
            // An empty expression leaves the declaration's initial value untouched and switches
            // the log line below to the form without :=.
            if (GenericData.Expression != string.Empty) {
              mRapidData.InitialExpression = GenericData.Expression;
            }
            // We can only sync data to the Global or USER modules
            mRapidData.StorageType = (RapidStorageType)GenericData.RapidStorageType;
            mRapidData.Synchronize = true;
            mRapidData.ModuleName = GenericData.ModuleName;
            _LgTask.Task.DataDeclarations.Add(mRapidData);
            // Now squirrel away the VC information
            LgGenericDataDeclaration mDataTypeDeclaration = new LgGenericDataDeclaration(mRapidData);
            // 1st priority set the module as the default for the robot
            if (GenericData.SyncToProgramModule) {
              mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProgramModule;
            } else if (GenericData.SyncToProcDataModule) {
              mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule;
            } else if (GenericData.SyncToCalibDataModule) {
              mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule;
            } else {
              mDataTypeDeclaration.SyncToModuleSetting = (int)LgGenericDataDeclaration.eSyncToModuleSetting.DefinedModule;
            }
            string ModuleName = mDataTypeDeclaration.GenericDataDeclaration.ModuleName;
            if (mDataTypeDeclaration.SyncToProgramModule) {
              ModuleName = "ProgramData";
            } else if (mDataTypeDeclaration.SyncToProcDataModule) {
              ModuleName = "ProcessData";
            }

            if (GenericData.Expression != string.Empty) {
              Helper.OutputLog(LogMessageSeverity.Information, _LgTask.Task.Name, Resources.OUTPUT_Created + ": " + ModuleName + " " + mRapidData.StorageType + "  " + mRapidData.DataType + "  " + RapidDeclaration + " := " + mRapidData.InitialExpression + ";");
            } else {
              Helper.OutputLog(LogMessageSeverity.Information, _LgTask.Task.Name, Resources.OUTPUT_Created + ": " + ModuleName + " " + mRapidData.StorageType + "  " + mRapidData.DataType + "  " + RapidDeclaration + ";");
            }
            return true;
          }
        } catch (Exception ex) {
          // Any exception while creating or adding the data is logged as a warning and turned into
          // false, so callers see a failure result instead of an exception.
          Helper.OutputLog(LogMessageSeverity.Warning, Resources.OUTPUT_CreateGenericData, ex.Message);
          return false;
        }
      } else {
        // Interactive callers get an InvalidRapidName UserMessage. Quiet callers get an error log
        // unless data of this type and name is already found.
        if (ShowUserMessage) {
          new UserMessage(string.Format("{0} (type: {1})", GenericData.DataName, GenericData.DataType), UserMessage.eType.InvalidRapidName);
        } else {
          if ((!string.IsNullOrEmpty(GenericData.DataName)) && (_LgTask.FindGenericDataByTypeAndName(GenericData.DataType, GenericData.DataName) != null)) {
            _LgTask.FindGenericDataByTypeAndName(GenericData.DataType, GenericData.DataName);
          } else {
            Helper.OutputLog(LogMessageSeverity.Error, _LgTask.Task.Name, Resources.MSG_Data + ": " + GenericData.DataName + " " + Resources.MSG_PresentButDifferentType);
          }
        }
        // Every empty or invalid name returns false, including when matching data already exists.
        return false;
      }
    }
  }
}
