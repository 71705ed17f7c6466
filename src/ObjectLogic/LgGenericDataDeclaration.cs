/*
 * LgGenericDataDeclaration wraps an RsGenericDataDeclaration in a task, and each constructor
 * either creates a new declaration from a PpGenericDataDescription, looks one up by type and name,
 * or wraps a given one. The module the data belongs to is kept as an integer attribute on the
 * declaration. When that attribute is absent, it is resolved through older boolean attributes and
 * then the AppSettings description for the data type. UpdateRsData applies an edited description
 * and picks the target module from that setting. SyncDataToVc pushes the single declaration to the
 * controller. PpGenericDataDescriptions and PpGenericDataDescriptionList hold descriptions and
 * look them up by data type.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;
using ProcessPac.ppSupport;
using ProcessPac.Properties;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Operation logic for ln class ProcessPac.ObjectLogic.LgGenericDataDeclaration
    /// </summary>
    class LgGenericDataDeclaration : IHasSyncToModuleSetting
    {
        /// <summary>
        /// The create constructor sets this to null when creation fails. Members other than
        /// SyncDataToVc read it without a null check.
        /// </summary>
        public RsGenericDataDeclaration GenericDataDeclaration;

        /// <summary>
        /// Owning task wrapper. It is used for name validation, ProcData and CalibData module
        /// names, and the task name in log output.
        /// </summary>
        LgTask _LgTask;  
    
        // attribute keys
        const string cKeySyncToModuleSetting = "ppKeySyncToModuleSetting";
        /// <summary>
        /// Older boolean keys. They are read only when the integer key cKeySyncToModuleSetting is
        /// absent (read as -1), and nothing in this class writes them.
        /// </summary>
        const string cKeySyncToProgramModule = "ppKeySyncToProgramModule";
        const string cKeySyncToProcDataModule = "ppKeySyncToProcDataModule";


        // current instance is not valid for this GenericDataDeclaration
        public LgGenericDataDeclaration()
        { 
        }

        /// <summary>
        /// Init logic
        /// </summary>
        /// <param name="GenericDataDeclaration"></param>
        public LgGenericDataDeclaration(RsGenericDataDeclaration GenericDataDeclaration)
        {
            this.GenericDataDeclaration = GenericDataDeclaration;
            // The parent is cast to RsTask, so a declaration whose parent is some other type
            // throws InvalidCastException here.
            _LgTask = new LgTask((RsTask)GenericDataDeclaration.Parent);
        }
 
        /// <summary>
        /// Create new data
        /// </summary>
        /// <param name="Task"></param>
        /// <param name="DataDescription"></param>
        /// <param name="ModuleName"></param>
        /// <param name="ShowUserMessage"></param>
        public LgGenericDataDeclaration(RsTask Task, PpGenericDataDescription DataDescription, string ModuleName, bool ShowUserMessage)
        {

            _LgTask = new LgTask(Task);

            // Creation must succeed first, because the SyncToModuleSetting setter below writes an
            // attribute onto GenericDataDeclaration.
            if (pvCreateNewDataInstance(DataDescription) == true)
            {
                _LgTask.Task.DataDeclarations.Add(GenericDataDeclaration);

                string DatModuleName = ModuleName;
                // An empty module name falls back to Module1. A null name is not caught and passes
                // through unchanged.
                if (ModuleName == string.Empty) DatModuleName = "Module1";

                // Program module wins over ProcData when both flags are set. In the ProgramModule
                // and DefinedModule branches, DatModuleName stays as passed in or Module1.
                if (DataDescription.SyncToProgramModule == true)
                {
                    this.SyncToModuleSetting = (int)eSyncToModuleSetting.ProgramModule;
                }
                else if (DataDescription.SyncToProcDataModule == true)
                {
                    SyncToModuleSetting = (int)eSyncToModuleSetting.ProcDataModule;
                    // As in UpdateRsData, falls back to the default ProcData name if
                    // the task returns an empty name.
                    DatModuleName = _LgTask.VcProcDataModuleName;
                    if (DatModuleName == string.Empty)
                        DatModuleName = ppSupport.AppSettings.Global.VcSettings.DefaultProcDataModuleName;
                }
                else
                {
                    SyncToModuleSetting = (int)eSyncToModuleSetting.DefinedModule;
                }

                GenericDataDeclaration.ModuleName = DatModuleName;

                string DatStr = DataDescription.DataName;
                // Example: DataName t1 with ArrayLength 5 is logged as t1{5}. The braces exist
                // only in the log text, since the array size was already set in
                // pvCreateNewDataInstance.
                if (DataDescription.ArrayLength > 0)
                    DatStr = DataDescription.DataName + "{" + DataDescription.ArrayLength.ToString() + "}";


                // This branch logs InitialExpression, which pvCreateNewDataInstance copied from
                // DataDescription.Expression.
                if (DataDescription.Expression != string.Empty)
                    Helper.OutputLog(LogMessageSeverity.Information, _LgTask.Task.Name, Resources.OUTPUT_CreatedData + ": " +
                        GenericDataDeclaration.ModuleName + " " + GenericDataDeclaration.StorageType.ToString() + "  " + GenericDataDeclaration.DataType +
                        "  " + DatStr + " := " + GenericDataDeclaration.InitialExpression + ";");
                else
                    Helper.OutputLog(LogMessageSeverity.Information, _LgTask.Task.Name, Resources.OUTPUT_CreatedData + ": " +
                        GenericDataDeclaration.ModuleName + " " + GenericDataDeclaration.StorageType.ToString() + "  " + GenericDataDeclaration.DataType +
                        "  " + DatStr + ";");
            }
            else
            {
                //  Der angegebene name ist reserviert, der Datentyp konnte nicht erstellt wereden
                GenericDataDeclaration = null;
                // GenericDataDeclaration is already null by this point, so callers must check it
                // whether or not a message is shown.
                if (ShowUserMessage == true)
                    new ProcessPac.OtherForms.UserMessage(DataDescription.DataName,
                        ProcessPac.OtherForms.UserMessage.eType.InvalidRapidName);
            }
        }

        /// <summary>
        /// Init logic with filename for an existing data 
        /// </summary>
        /// <param name="Task"></param>
        /// <param name="DataType"></param>
        /// <param name="DataName"></param>
        public LgGenericDataDeclaration(RsTask Task, string DataType, string DataName)
        {
            _LgTask = new LgTask(Task);

            // The other members need GenericDataDeclaration to be non-null, so the lookup result
            // has to be checked before using this instance.
            GenericDataDeclaration = _LgTask.FindGenericDataByTypeAndName(DataType, DataName);
        }


        /// <summary>
        /// Synchronize GenericDataDeclaration to Program Module?
        /// </summary>
        public bool SyncToProgramModule
        {
            get
            {
                // The fallback value comes from the AppSettings description for the same DataType,
                // used only when neither attribute is stored.
                bool Settings = false;

                // Look up in AppSettings for this DataType
                PpGenericDataDescription DataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                if (DataDescription != null)
                    Settings = DataDescription.SyncToProgramModule;

                int iSyncToModuleSetting = ppSupport.ObjAttributes.ReadInt(GenericDataDeclaration, cKeySyncToModuleSetting, -1);
                // Precedence is the integer setting first, then the legacy boolean key, then the
                // AppSettings default. Example: a stored setting of 3 (ProcDataModule) returns
                // false here even if the legacy key says true.
                if (iSyncToModuleSetting == -1) // No settings jet for SyncToModuleSetting, try with the obsolete ppKeySyncToProgramModule value
                    return (ppSupport.ObjAttributes.ReadBool(GenericDataDeclaration, cKeySyncToProgramModule, Settings));
                else if (iSyncToModuleSetting == (int)eSyncToModuleSetting.ProgramModule)
                    return (true);
                else
                    return (false);
            }
        }

        /// <summary>
        /// Synchronize GenericDataDeclaration to ProcData module?
        /// </summary>
        public bool SyncToProcDataModule
        {
            get
            {
                bool Settings = false;
                // Look up in AppSettings for this DataType
                PpGenericDataDescription DataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                if (DataDescription != null)
                    Settings = DataDescription.SyncToProcDataModule;

                int iSyncToModuleSetting = ppSupport.ObjAttributes.ReadInt(GenericDataDeclaration, cKeySyncToModuleSetting, -1);
                // Same precedence as SyncToProgramModule, but with the ProcData legacy key and the
                // value 3.
                if (iSyncToModuleSetting == -1) // No settings jet for SyncToModuleSetting, try with the obsolete ppKeySyncToProcDataModule value
                    return (ppSupport.ObjAttributes.ReadBool(GenericDataDeclaration, cKeySyncToProcDataModule, Settings));
                else if (iSyncToModuleSetting == (int)eSyncToModuleSetting.ProcDataModule)
                    return (true);
                else
                    return (false);

            }
        }

        /// <summary>
        /// Specify if the current GenericDataDeclaration is of ProgramManager kind
        /// </summary>
        public bool IsProgramManagerData
        {
            get
            {
                // Does Data Belong to the ProgramModule?
                PpGenericDataDescription DataDescription = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                // The result is false when the AppSettings lookup yields null; otherwise it is
                // that description's flag.
                return (DataDescription != null && DataDescription.IsProgramManagerData);
            }
        }

        /// <summary>
        /// Commit changes, Sync mainpulator program variable as specified
        /// </summary>
        /// <param name="DataDescription"></param>
        public void UpdateRsData(PpGenericDataDescription DataDescription)
        {
            // Takes the module name carried by the description itself.
            this.UpdateRsData(DataDescription, DataDescription.ModuleName);
        }


        /// <summary>
        /// Update logic
        /// </summary>
        /// <param name="DataDescription"></param>
        /// <param name="ModuleName"></param>
        public void UpdateRsData(PpGenericDataDescription DataDescription, string ModuleName)
        {
            // A new name that fails IsValidRapidNameInTaskScope is skipped silently, and the rest
            // of the update still runs.
            if (DataDescription.DataName != GenericDataDeclaration.Name)
            {
                // Changing name...
                if (_LgTask.Task.IsValidRapidNameInTaskScope(DataDescription.DataName) == true)
                    GenericDataDeclaration.Name = DataDescription.DataName;
            }

            // An empty expression leaves the existing initial value unchanged, so this method
            // cannot clear it.
            if (DataDescription.Expression != string.Empty)
                GenericDataDeclaration.InitialExpression = DataDescription.Expression;

            string DatModuleName = ModuleName;
            if (ModuleName == string.Empty) DatModuleName = "Module1";

            // The setting is written first, so the branches below read back through the getter the
            // integer the description carries.
            SyncToModuleSetting = DataDescription.SyncToModuleSetting;

            // Only ProcData (3) and CalibData (4) override the module name. Example: setting 4
            // with an empty VcCalibDataModuleName takes DefaultCalibDataModuleName from the global
            // VC settings.
            if (SyncToModuleSetting == (int)eSyncToModuleSetting.ProcDataModule) 
            {
                DatModuleName = _LgTask.VcProcDataModuleName;
                if (DatModuleName == string.Empty)
                    DatModuleName = ppSupport.AppSettings.Global.VcSettings.DefaultProcDataModuleName;
            }
            else if (SyncToModuleSetting == (int)eSyncToModuleSetting.CalibDataModule) 
            {
                DatModuleName = _LgTask.VcCalibDataModuleName;
                if (DatModuleName == string.Empty)
                    DatModuleName = ppSupport.AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
            }
            

            GenericDataDeclaration.ModuleName = DatModuleName;

            // The description's numeric storage type is cast straight to RapidStorageType, so both
            // must use matching values.
            GenericDataDeclaration.StorageType = (ABB.Robotics.RobotStudio.Stations.RapidStorageType)DataDescription.RapidStorageType;
        }

        /// <summary>
        /// Force synchronization to the virtual RobotController
        /// </summary>
        public async Task SyncDataToVc()
        {
            // sync the current var
            if (GenericDataDeclaration != null)
            {
                // This cast sits outside the try, so a parent of another type throws to the caller
                // instead of being logged.
                RsIrc5Controller RsCntrl = (ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)_LgTask.Task.Parent;

                try
                {
                    // Marks the declaration for synchronization before requesting a
                    // PC-to-controller transfer of the single item named module/name.
                    GenericDataDeclaration.Synchronize = true;
                    System.Collections.Generic.List<SyncLogMessage> messages = new System.Collections.Generic.List<SyncLogMessage>();
                    // Example: data p10 in Module1 is requested as Module1/p10. The messages list
                    // collects the sync log reported on the next line.
                    await _LgTask.Task.SyncDataAsync(GenericDataDeclaration.ModuleName + "/" + GenericDataDeclaration.Name,
                        ABB.Robotics.RobotStudio.Stations.SyncDirection.PcToController, messages);

                    Helper.CreateSyncToVcLogMessage(_LgTask.Task.Name + ": " + GenericDataDeclaration.ModuleName, messages, false);

                }
                catch (Exception ex)
                {
                    // Failures are logged, not rethrown, so the caller's await completes normally.
                    Helper.OutputLog(_LgTask.Task.Name + ": " + GenericDataDeclaration.ModuleName + " " + Resources.Menu_Synchronize_To_VC + " Failed: ", ex);
                }
                finally
                {
                    // Runs on both the success and the failure path.
                    Helper.OutputLogDebug("SyncDataToVc", "Not able to ReleaseMastership Path: " + GenericDataDeclaration.Name);
                }
            }
            else
                Helper.OutputLog(LogMessageSeverity.Error, _LgTask.Task.Name, Resources.Menu_Synchronize_To_VC + " Failed");
        }

        /// <summary>
        /// Returns false without logging when the name is not valid in task scope. If construction
        /// or configuration throws, it logs and returns false, and GenericDataDeclaration may still
        /// point at the partly configured object until the caller sets it to null.
        /// </summary>
        bool pvCreateNewDataInstance(PpGenericDataDescription DataDescription)
        {
            int[] DatArray;

            if (_LgTask.Task.IsValidRapidNameInTaskScope(DataDescription.DataName) == true)
            {

                try
                {
                    if (DataDescription.ArrayLength > 0)
                    {
                        // A one-element size array gives a single-dimension array of ArrayLength
                        // elements. A zero or negative length takes the scalar constructor.
                        DatArray = new int[1];
                        DatArray[0] = DataDescription.ArrayLength;
                        GenericDataDeclaration = new RsGenericDataDeclaration(DataDescription.DataName, DataDescription.DataType, DatArray);
                    }
                    else
                        GenericDataDeclaration = new RsGenericDataDeclaration(DataDescription.DataName, DataDescription.DataType);
                
                    if (DataDescription.Expression != string.Empty)
                        GenericDataDeclaration.InitialExpression = DataDescription.Expression;
               
                    GenericDataDeclaration.StorageType = (RapidStorageType)DataDescription.RapidStorageType;
     
                    // Set at creation so the new data is included when synchronizing.
                    GenericDataDeclaration.Synchronize = true;
                    return (true);
                }
                catch (Exception ex)
                {
                    Helper.OutputLog("Create GenericDataDeclaration: ", ex);
                    return (false);
                }
            }
            return (false);
        }


        /// <summary>
        /// Is SyncToModuleSetting specified?
        ///    1 - Synchronize to defined module
        ///    2 - Synchronize to Program module
        ///    3 - Synchronize to ProcData module
        ///    4 - Synchronize to CalibData module
        /// </summary>
        public int SyncToModuleSetting
        {
            // Resolution order: the stored attribute first. Otherwise the value is derived from
            // SyncToProgramModule and SyncToProcDataModule, which re-read the same attribute
            // (still -1) and fall back to the legacy keys and AppSettings. The derived value is
            // never written back; only the setter stores it.
            get
            {
                // Is SyncToModuleSetting Specified?
                int Settings = ppSupport.ObjAttributes.ReadInt(GenericDataDeclaration, cKeySyncToModuleSetting, -1);
                if(Settings != -1)
                    return (Settings);
                
                // SyncToModuleSetting Not Specified, look up in AppSettings for specified "DataType"
                PpGenericDataDescription DataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                // Program module takes precedence over ProcData here. CalibDataModule (4) is never
                // derived and can only come from a stored value.
                if (DataDescription != null)
                {
                    if (SyncToProgramModule == true)
                        Settings = (int)eSyncToModuleSetting.ProgramModule;
                    else if (SyncToProcDataModule == true)
                        Settings = (int)eSyncToModuleSetting.ProcDataModule;
                    else
                        Settings = (int)eSyncToModuleSetting.DefinedModule;
                }
                else
                    Settings = (int)eSyncToModuleSetting.DefinedModule;


                return (Settings);
            }

            set
            {
                // No range check, so any integer is stored. Values outside 1 to 4 match no branch
                // in UpdateRsData, so the given module name is used.
                ppSupport.ObjAttributes.WriteInt(GenericDataDeclaration, cKeySyncToModuleSetting, value);
            }
        }

        /// <summary>
        /// These numbers are the values stored in the attribute, so renumbering changes the meaning
        /// of attributes already written.
        /// </summary>
        public enum eSyncToModuleSetting
        {
            DefinedModule = 1,
            ProgramModule = 2,
            ProcDataModule = 3,
            CalibDataModule = 4
        }
    }


    #region class PpGenericDataDescriptions

    /// <summary>
    /// Collection of PpGenericDataDescription
    /// </summary>
    public class PpGenericDataDescriptions
    {
        /// <summary>
        /// Public, and left null by the parameterless constructor. Every method here iterates it
        /// and throws if it was never set.
        /// </summary>
        public PpGenericDataDescriptionList List;

        public PpGenericDataDescriptions()
        {
        }

        public PpGenericDataDescriptions(PpGenericDataDescriptionList List)
        {
            this.List = List;
        }

        /// <summary>
        /// Check if current RapidData set contains the specified "GenericData"
        /// </summary>
        /// <param name="GenericData"></param>
        /// <returns></returns>
        public bool Contains(PpGenericDataDescription GenericData)
        {
            for (int cnt = 0; cnt < List.Count; cnt++)
            {
                PpGenericDataDescription DatNode = List[cnt];
                // Matches both type and name case-insensitively through ToLower. A null DataType
                // or DataName on either side throws.
                if (DatNode.DataType.ToLower() == GenericData.DataType.ToLower() && DatNode.DataName.ToLower() == GenericData.DataName.ToLower())
                {
                    return (true);
                }
            }
            return (false);
        }
        /// <summary>
        /// Check if current RapidData set contains the specified "DataType"
        /// </summary>
        /// <param name="DataType"></param>
        /// <returns></returns>
        public bool ContainsDataType(string DataType)
        {
            for (int cnt = 0; cnt < List.Count; cnt++)
            {
                if (List[cnt].DataType.ToLower() == DataType.ToLower())
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Get A collection of know DataTypes 
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSortedListOfKnownDataTypes()
        {
            ArrayList TypesList = new ArrayList();
            for (int cnt = 0; cnt < List.Count; cnt++)
            {
                PpGenericDataDescription DatDes = List[cnt];
                // Duplicates are removed case-sensitively, so num and NUM both appear, even though
                // the type lookups in this class ignore case.
                if (TypesList.Contains(DatDes.DataType) == false)
                    TypesList.Add(DatDes.DataType);
            }
            // Strings are sorted with the default comparer, which is culture-sensitive.
            TypesList.Sort();
            return (TypesList);
        }

        /// <summary>
        /// Get the first found PpGenericDataDescriptions clone, matching the specified "DataType" 
        /// Any attributes will be zero/empty.
        /// </summary>
        /// <param name="DataType"></param>
        /// <returns></returns>
        public PpGenericDataDescription CopyFirstGenericDataByDataType(string DataType)
        {
            for (int cnt = 0; cnt < List.Count; cnt++)
            {
                PpGenericDataDescription DatDes = List[cnt];
                if (DatDes.DataType.ToLower() == DataType.ToLower())
                {
                    // Only the first match counts; later entries of the same type are ignored.
                    return (DatDes.Clone());
                }
            }
            // When no type matches, a new description with that DataType and the name UnknownData
            // is returned instead of null.
            return (new PpGenericDataDescription(false, true, 3, DataType, "UnknownData", string.Empty, 0));
        }
    }

    #endregion


    #region class PpGenericDataDescriptionList

    /// <summary>
    /// Collection of PpGenericDataDescription
    /// </summary>
    public class PpGenericDataDescriptionList : ICollection
    {
        /// <summary>
        /// Only Add inserts, and it takes a PpGenericDataDescription, so the indexer cast holds for
        /// every element.
        /// </summary>
        ArrayList _List = new ArrayList();

        public PpGenericDataDescription this[int index]
        {
            get { return ((PpGenericDataDescription)(_List[index])); }
        }

        public void CopyTo(Array a, int index)
        {
            _List.CopyTo(a, index);
        }

        public int Count
        {
            get { return (_List.Count); }
        }

        public object SyncRoot
        {
            get { return (this); }
        }

        public bool IsSynchronized
        {
            get { return (false); }
        }

        public IEnumerator GetEnumerator()
        {
            return (_List.GetEnumerator());
        }

        /// <summary>
        /// Add a PpGenericDataDescription to the collection
        /// </summary>
        /// <param name="newPpGenericData"></param>
        public void Add(PpGenericDataDescription newPpGenericData)
        {
            _List.Add(newPpGenericData);
        }

        /// <summary>
        /// Remove a PpGenericDataDescription from the collection
        /// </summary>
        /// <param name="deletedPpGenericData"></param>
        public void Remove(PpGenericDataDescription deletedPpGenericData)
        {
            // Removes only the first matching entry and does nothing when there is no match.
            _List.Remove(deletedPpGenericData);
        }

        /// <summary>
        /// Clear collection
        /// </summary>
        public void Clear()
        {
            _List.Clear();
        }
        /// <summary>
        /// Sort the PpGenericDataDescriptions by DataType
        /// </summary>
        public void Sort()
        {
            // ArrayList.Sort needs the elements to implement IComparable and throws
            // InvalidOperationException when comparing two that do not.
            _List.Sort();
        }

        /// <summary>
        /// Is GenericData type contained in collection?
        /// </summary>
        /// <param name="GenericData"></param>
        /// <returns></returns>
        public bool Contains(PpGenericDataDescription GenericData)
        {
            for (int cnt = 0; cnt < _List.Count; cnt++)
            {
                PpGenericDataDescription DatNode = (PpGenericDataDescription)_List[cnt];
                // Unlike PpGenericDataDescriptions.Contains, this compares DataType only,
                // case-sensitively, and ignores the name.
                if (GenericData.DataType == DatNode.DataType)
                {
                    return (true);
                }
            }
            return (false);
        }
    }

    #endregion


}
