using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks; 

using ProcessPac.GenericData;
using ProcessPac.PathImportExport;
using ProcessPac.OtherForms;
using ProcessPac.TreeViewNodeData;
using ProcessPac.RobotConfigurationTools;
using ProcessPac.ppSupport;
using ProcessPac.InstTemplates;
using ProcessPac.CAPI;

using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;


namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Holds no state of its own besides Task and ErrorMessage, so several LgTask objects built on
    /// the same RsTask read and write the same stored attributes and collections.
    /// </summary>
    public class LgTask
    {
        // Rapid Attribute Keys  ***************************************
        private const string cKeyGoHomePathName = "ppKeyGoHomePathName";
        /// <summary>
        /// Attribute keys on the task object; values saved under one of these strings are only
        /// found again while the string stays the same, otherwise the reads below get their
        /// fallback argument.
        /// </summary>
        private const string cKeyNoOfPathProcedures = "ppKeyNoOfPathProcedures";
        /// <summary>
        /// Main, process data, calibration data, setup and service module names each have their own
        /// key, with fallbacks taken from AppSettings.Global.VcSettings in the matching properties.
        /// </summary>
        private const string cKeyVcMainModuleName = "ppKeyVcMainModuleName";
        private const string cKeyVcProcDataModuleName = "ppKeyVcProcDataModuleName";
        private const string cKeyVcCalibDataModuleName = "ppKeyVcCalibDataModuleName";
        private const string cKeyVcSetupModuleName = "ppKeyVcSetupModuleName";
        private const string cKeyVcServiceModuleName = "ppKeyVcServiceModuleName";

        // View Port Keys **********************************************
        private const string cKeyControllerIndex = "ppKeyControllerIndex";
        /// <summary>
        /// Controller and task indexes are stored so that HasProductionManager,
        /// GetDefaultPartAdvData and GetPpRsTaskInfo can look up controller information by number.
        /// </summary>
        private const string cKeyTaskIndex = "ppKeyTaskIndex";
        /// <summary>
        /// The path view list index also selects the fallback path colour in DefaultColor.
        /// </summary>
        private const string cKeyPathViewListIndex = "ppKeyPathViewListIndex";
        /// <summary>
        /// The colour is stored as an ARGB int and turned back into a Color by Color.FromArgb in
        /// PathColor.
        /// </summary>
        private const string cKeyPathColor = "ppKeyPathColor";
      
        /// <summary>
        /// Prefix used by GetTargetName when it makes new robtarget names; falls back to the global
        /// target prefix.
        /// </summary>
        private const string cKeyDefaultTargetPrefix = "ppKeyDefaultTargetPrefix";

        /// <summary>
        /// The seam prefix falls back to a resource string and the add-path-name flag falls back to
        /// true.
        /// </summary>
        private const string cKeySeamNamePrefix = "ppKeySeamNamePrefix";
        private const string cKeySeamNameAddPathName = "ppKeySeamNameAddPathName";
        /// <summary>
        /// Holds the XML text that SavePartCycles writes and SavedPartCycles reads back.
        /// </summary>
        private const string cKeyPartCyclesData = "KeyPartCyclesData";
        /// <summary>
        /// Read and written as an int by SyncAsInlineDataSetting, with 0 when nothing has been
        /// stored.
        /// </summary>
        private const string cKeySyncAsInlineDataSetting = "ppKeySyncAsInlineDataSetting";
        /// <summary>
        /// A plain bool flag, false until something sets DefaultTemplatesInstalled.
        /// </summary>
        private const string cKeyDefaultTemplatesInstalled = "ppKeyDefaultTemplatesInstalled";


        // **********
        public RsTask Task;
        /// <summary>
        /// Three message slots; in this class only ActionInstructionValid writes to it, and only to
        /// index 1, leaving a reason for its false result.
        /// </summary>
        public string[] ErrorMessage = new string[3] { String.Empty, String.Empty , String.Empty };
        public LgTask(RsTask Task)
        {
            // Keeps the given task as is; a null task makes every instance member that touches
            // Task throw.
            this.Task = Task;
        }
        /// <summary>
        /// Casts the active project to Station without a check, so this only works while a station
        /// is open; the two indexes pick a controller and one of its tasks.
        /// </summary>
        public LgTask(int ContrIndex, int TaskIndex)
        {
            // The cast throws InvalidCastException when the active project is not a Station.
            Station station = (Station)Project.ActiveProject;
            Task = station.Irc5Controllers[ContrIndex].Tasks[TaskIndex];
        }
        public LgTask(PpRsData RsData)
        {
            // Unlike the index constructor, this one checks the project type first and leaves Task
            // null when it is not a station.
            Project activeProject = Project.ActiveProject;
            if (activeProject is Station)
            {
                Station station = (Station)activeProject;
                // With a station but no controllers, Task also stays null because no branch
                // assigns it.
                if (station.Irc5Controllers.Count > 0)
                {
                    // The controller and task numbers come from the PpRsData record, so they must
                    // be valid for the current station.
                    Task = station.Irc5Controllers[RsData.ControllerIndex].Tasks[RsData.TaskIndex];
                }
            }
            else
            {
                Task = null;
            }
        }
   
        // Properties *****************************************************
        public int SyncAsInlineDataSetting
        {
            get
            {
                // Reads the stored int, 0 when nothing has been written for this task.
                return ObjAttributes.ReadInt(Task, cKeySyncAsInlineDataSetting, 0);
            }
            set
            {
                // Stored on the task object, so the value stays with the station rather than with
                // this wrapper.
                ObjAttributes.WriteInt(Task, cKeySyncAsInlineDataSetting, value);
            }

        }

        public int MaxRapidNameLength
        {
            get
            {
                // Looks up the controller that owns this task in the program's virtual controller
                // list to get its identifier length limit.
                PpRsControllerInfo info = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)Task.Parent);
                if (info != null)
                {
                    // The limit comes from the controller's own information when it is known.
                    return info.MaximumIdentifierLength;
                }
                // With no controller information the limit falls back to 32 characters, which
                // every name check and trimming step in this class then uses.
                return 32;
            }
        }

        public bool PpProcessValidNewName(string NewName)
        {
            //To make sure that no other ProcDef can have same name
            if (NewName.Length < 1)
            {
                // An empty name is rejected at once, before any lookup.
                return false;
            }         
          
            // A process uses definitions named after it with suffixes _0 to _5, the same six
            // suffixes DeleteApplicationTempate removes; the name is free only when none of these
            // six exists, e.g. "Weld" fails if "Weld_3" is already a definition.
            if (FindProcessDefinition(NewName + "_0") != null)
            {
                return false;
            }
            if (FindProcessDefinition(NewName + "_1") != null)
            {
                return false;
            }
            if (FindProcessDefinition(NewName + "_2") != null)
            {
                return false;
            }
            if (FindProcessDefinition(NewName + "_3") != null)
            {
                return false;
            }
            if (FindProcessDefinition(NewName + "_4") != null)
            {
                return false;
            }
            if (FindProcessDefinition(NewName + "_5") != null)
            {
                return false;
            }
            // Reached only when all six suffixed definition names are unused.
            return true;
        }

        public PpModuleInfoList GetUsedModuleList() 
        {
            // Lists the module of every path procedure that has one; a module used by several
            // procedures is added once per procedure, since no duplicate check is made here.
            PpModuleInfoList ModuleList = new PpModuleInfoList();
            for (int i = 0; i < Task.PathProcedures.Count; i++)
            {
                RsPathProcedure Procedure = Task.PathProcedures[i];
                // Procedures with an empty module name are left out of the list.
                if (Procedure.ModuleName != string.Empty)
                {
                    ModuleList.Add(new ppModuleInfo(Procedure.ModuleName, false, true));
                }
            }
            return ModuleList;
        }
        public void RestoreVisibility()
        {
            for (int i = 0; i < Task.PathProcedures.Count; i++)
            {
                // Shows each procedure and then lets LgPath restore the visibility of what belongs
                // to it.
                Task.PathProcedures[i].Visible = true;
                LgPath Path = new LgPath(Task.PathProcedures[i]);
                Path.RestoreVisibility();
            }
        }

        public void SetDefaultModuleName(TreeNode Node)
        {
            // Assumes the node's Tag holds a NodePath; any other Tag makes the cast throw.
            NodePath Path = (NodePath)Node.Tag;
         
            if (Path.NodeType == eNodeType.ProcessPath)
            {
                // A process path is put into a module named "m" plus the text of its parent node,
                // e.g. parent "Part1" gives module "mPart1".
                Path.LgPath.Path.ModuleName = "m" + Node.Parent.Text;
            }
            else if (Path.NodeType == eNodeType.SetupCycle) 
            {
                // Setup and service cycles move to their configured modules, but only when that
                // module name is not empty; otherwise the current module stays.
                string ModuleName = VcSetupModuleName;
                if (ModuleName != string.Empty)
                {
                    Path.LgPath.Path.ModuleName = ModuleName;
                }
            }
            else if (Path.NodeType == eNodeType.ServiceCycle) 
            {
                string ModuleName = VcServiceModuleName;
                if (ModuleName != string.Empty)
                {
                    Path.LgPath.Path.ModuleName = ModuleName;
                }
            }
            // Applied for every node type, including ones that changed nothing above.
            Path.LgPath.UpdatePath();
        }

        public string MechUnitsAsText
        {
            get
            {
                // Builds one string from the names of the robot and positioner units in this task,
                // joined with no separator, e.g. units ROB1 and STN1 give "ROB1STN1".
                string ReAssignTaskMechan = string.Empty;

                foreach (RsMechanicalUnit Unit in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
                {

                    // Units of any other mechanical type are skipped.
                    if (Unit.MechanicalUnitType == MechanicalUnitType.Robot ||
                        Unit.MechanicalUnitType == MechanicalUnitType.Positioner)
                    {
                        ReAssignTaskMechan += Unit.Name;
                    }
                }

                return ReAssignTaskMechan;
            }
        }
        public RsMechanicalUnit GetMechUnitByName(string MechUnitName)
        {
            // Exact, case-sensitive name match among the units of this task; null when none
            // matches.
            foreach (RsMechanicalUnit Unit in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
            {

                if (Unit.Name == MechUnitName)
                {
                    return Unit;
                }
            }
            return null;
        }
        public bool SetMechanicalUnitActivationMode(PpActiveMechUnits ActiveMechUnits)
        {
            // Deactivate
            bool MechanicalUnitActivationModeOk = true;
            // The units are read once so both passes below work on the same array.
            RsMechanicalUnit[] Units = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
    
            foreach (RsMechanicalUnit Unit in Units)
            {
                // First pass: every unit that may be deactivated, is active now and is not in the
                // wanted list is switched off; all deactivations happen before any activation.
                if (Unit.DeactivationAllowed && Unit.ActivationMode == MechanicalUnitActivationMode.Active)
                {
                    if (!ActiveMechUnits.Contains(Unit.Name))
                    {
                        Unit.ActivationMode = MechanicalUnitActivationMode.Inactive;
                    }
                }
            }

            // Activate
            foreach (RsMechanicalUnit Unit in Units)
            {
                // Second pass: units that may be deactivated, are inactive and are wanted are
                // switched on; units that may not be deactivated are never touched by either pass.
                if (Unit.DeactivationAllowed && Unit.ActivationMode == MechanicalUnitActivationMode.Inactive) // In case its not allowed to deactivate
                {
                    if (ActiveMechUnits.Contains(Unit.Name))
                    {
                        Unit.ActivationMode = MechanicalUnitActivationMode.Active;
                        // The mode is read back after setting it, and a unit that did not become
                        // active is reported to the user and makes the method return false, while
                        // the loop goes on with the other units.
                        if (Unit.ActivationMode != MechanicalUnitActivationMode.Active)
                        {
                            MechanicalUnitActivationModeOk = false;
                            string[] Data = new string[] { Unit.Mechanism.Name, Properties.Resources.OUTPUT_NotAbleToActivate + ": " + Unit.Name  };
                            new UserMessage(Properties.Resources.OUTPUT_MechanismActivationError, Data);
                        }
                    }
                }
            }
            return MechanicalUnitActivationModeOk;
        }
        public ArrayList GetMechUnitsThatCanBeActivated()
        {
            // Collects the names of units whose activation may be changed, in the order the
            // controller lookup returns them.
            ArrayList MechUnitsThatCanBeActivated = new ArrayList();
            RsMechanicalUnit[] Units = RsIrc5Controller.FindMechanicalUnitsByTask(Task);

            foreach (RsMechanicalUnit Unit in Units)
            {
                if (Unit.DeactivationAllowed)
                {
                    MechUnitsThatCanBeActivated.Add(Unit.Name);
                }
            }
            return MechUnitsThatCanBeActivated;
        }

        public void UpdateModuleNameForAllCalibData()
        {
            // Only runs when a calibration module name is set; an empty name leaves all data where
            // it is.
            string ModuleName = VcCalibDataModuleName;
            if (ModuleName != string.Empty)
            {
                foreach (RsToolData Data in Task.FindDataDeclarationsByType(typeof(RsToolData)))
                {
                    // Tool data that already sits in module "base", in any letter case, keeps its
                    // module; every other tool data declaration moves into the calibration module.
                    if (Data.ModuleName.ToLower() != "base")
                    {
                        Data.ModuleName = ModuleName;
                    }
                }
                foreach (RsWorkObject Data in Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
                {
                    // Work objects follow the same rule as tool data.
                    if (Data.ModuleName.ToLower() != "base")
                    {
                        Data.ModuleName = ModuleName;
                    }
                }
            }
        }

        // ************************************************************************
        public ArrayList GetNamesForAllPpApplicationTemplates()
        {
            // Collects process names derived from the definition names, each once, and only for
            // processes that build as valid.
            ArrayList List = new ArrayList();

            foreach (RsProcessDefinition ProcessDefinition in Task.ProcessDefinitions)
            {
                // Definitions whose name yields no process name are skipped.
                string Name = Process.GetProcessName(ProcessDefinition.Name);
                if (!String.IsNullOrEmpty(Name))
                {
                    // The duplicate check uses the derived name, so the several definitions of one
                    // process are checked as one process only once.
                    if (!List.Contains(Name))
                    {
                        // if valid process def arctools add to list
                        Process temp = new Process(ProcessDefinition);
                        if (temp.Valid)
                        {
                            List.Add(temp.Name);
                        }
                    }
                }
            }
            return List;
        }

        // Import from RS file General ---------------------------------------------------------------
        public void ImportAllRsProcessDefinitionsFromDir(string DirectoryName)
        {
            // A missing directory makes the import do nothing.
            if (!Directory.Exists(DirectoryName))
            {
                return;
            }

            // Every XML file in the directory is one definition document, named by its file name
            // without the extension.
            foreach (string File in Directory.GetFiles(DirectoryName, "*.xml"))
            {
                string DocumentName = Path.GetFileNameWithoutExtension(File);
                // Definitions already in the task are skipped, so a second call over the same
                // directory imports nothing new.
                if (!Task.ProcessDefinitions.Contains(DocumentName))
                {
                    // Imports with validation but without fetching missing move instruction
                    // descriptions, so a definition whose move instructions are absent is rolled
                    // back and not logged as imported.
                    if (ImportRsProcessDefinitions(File, true, false))
                    {
                        Helper.OutputLog(LogMessageSeverity.Information, Task.Name + " " + Properties.Resources.OUTPUT_ImportedProcessDefinition, DocumentName);
                    }
                }
            }

        }
        public bool ImportRsProcessDefinitions(string FileName, bool Validate)
        {
            // Same as the three-argument form with missing move instruction descriptions not
            // imported.
            return ImportRsProcessDefinitions(FileName, Validate, false);
        }
        public bool ImportRsProcessDefinitions(string FileName, bool Validate, bool ImportInstructionDescriptionIfMissing)
        {
            // The definition is expected to carry the file name without extension, and the checks
            // below look it up under that name.
            string ProcessDefinitionName = Path.GetFileNameWithoutExtension(FileName);

            // Delete if already exist
            DeleteProcessDefinition(ProcessDefinitionName);

            // Import
            bool Result = true;
            try 
            {
                Task.ImportProcessDefinitions(FileName);

                if (Validate) 
                {
                    // After the import the definition must be found under the file's base name; if
                    // not, the import is reported as failed.
                    RsProcessDefinition Definition = FindProcessDefinition(ProcessDefinitionName);
                    if (Definition == null)
                    {
                        Helper.OutputLog(LogMessageSeverity.Error, Task.Name + " " + Properties.Resources.OUTPUT_ImportRsProcessDefinitions + ": " + ProcessDefinitionName, Properties.Resources.OUTPUT_FAILED);
                        return false;
                    }

                    // A definition with no process templates is accepted as is, returning before
                    // the checks on move instructions.
                    if (Definition.ProcessTemplates.Count == 0)
                    {
                        return true;
                    }

                    // Now check MoveInstructios
                    RsProcessTemplate ProcessTemplate = Definition.ProcessTemplates[0]; 

                    RsInstructionTemplate ArcTemp = ProcessTemplate.GetTemplate(MotionType.Arc);
                    if (ArcTemp != null)
                    {
                        // The helper returns true at once when the description exists, tries an
                        // import only when allowed, and returns false otherwise.
                        if (!ImportMoveInstructionIfNotPresent(ArcTemp.Name, ImportInstructionDescriptionIfMissing))
                        {
                            // The error is logged only when an import was tried, since otherwise a
                            // missing description is expected.
                            if (ImportInstructionDescriptionIfMissing)
                            {
                                Helper.OutputLog(LogMessageSeverity.Error, Task.Name + " " + Properties.Resources.OUTPUT_ImportRsProcessDefinitions + ": " + ProcessDefinitionName, Properties.Resources.OUTPUT_FAILED + ", " + Properties.Resources.OUTPUT_Instruction + ": " + ArcTemp.Name + " " + Properties.Resources.OUTPUT_Missing);
                            }
                            // All three motion types are checked even after a failure, so every
                            // missing instruction is logged in one call.
                            Result = false;
                        }
                    }
                    RsInstructionTemplate LinearTemp = ProcessTemplate.GetTemplate(MotionType.Linear);
                    if (LinearTemp != null)
                    {
                        if (!ImportMoveInstructionIfNotPresent(LinearTemp.Name, ImportInstructionDescriptionIfMissing))
                        {
                            if (ImportInstructionDescriptionIfMissing)
                            {
                                Helper.OutputLog(LogMessageSeverity.Error, Task.Name + " " + Properties.Resources.OUTPUT_ImportRsProcessDefinitions + ": " + ProcessDefinitionName, Properties.Resources.OUTPUT_FAILED + ", " + Properties.Resources.OUTPUT_Instruction + ": " + LinearTemp.Name + " " + Properties.Resources.OUTPUT_Missing);
                            }
                            Result = false;
                        }
                    }
                    RsInstructionTemplate JoinTemp = ProcessTemplate.GetTemplate(MotionType.Joint);
                    if (JoinTemp != null)
                    {
                        if (!ImportMoveInstructionIfNotPresent(JoinTemp.Name, ImportInstructionDescriptionIfMissing))
                        {
                            if (ImportInstructionDescriptionIfMissing)
                            {
                                Helper.OutputLog(LogMessageSeverity.Error, Task.Name + " " + Properties.Resources.OUTPUT_ImportRsProcessDefinitions + ": " + ProcessDefinitionName, Properties.Resources.OUTPUT_FAILED + ", " + Properties.Resources.OUTPUT_Instruction + ": " + JoinTemp.Name + " " + Properties.Resources.OUTPUT_Missing);
                            }
                            Result = false;
                        }
                    }
                }
            }
            catch (Exception Error)
            {
                // Any exception from the import or the checks is logged and turns into a false
                // result.
                Helper.OutputLog(Task.Name + " " + Properties.Resources.OUTPUT_ImportRsProcessDefinitions + ": " + ProcessDefinitionName, Error);
                Result = false;
            }

            if (!Result)
            {
                // On any failure the definition is removed again, so no half-checked definition
                // stays in the task.
                DeleteProcessDefinition(ProcessDefinitionName);
            }
    
            return Result;
        }
        public bool ImportMoveInstructionIfNotPresent(string InstName, bool ImportInstructionDescriptionIfMissing)
        {
            // A description that is already present counts as success without touching the disk.
            if (GetRsMoveInstructionDescription(InstName) == null)
            {
                if (!ImportInstructionDescriptionIfMissing)
                {
                    // Missing and not allowed to import means failure.
                    return false;
                }

                // Try Controller Dir
                LgController Controller = new LgController((RsIrc5Controller)Task.Parent);
                // First place searched: the controller's base directory under
                // HOME\RS\MoveInstructionDescriptions, with the file named after the instruction
                // plus ".xml".
                string FileToImport = Path.Combine(Controller.GetBaseDirectory(), @"HOME\RS\MoveInstructionDescriptions\" + InstName + ".xml");

                if (!File.Exists(FileToImport))
                {
                    // Try Template Directory Common first
                    FileToImport = AppSettings.cMoveInstructionDirectory + @"\Common\" + InstName + ".xml";
                    if (!File.Exists(FileToImport))
                    {
                        // Try Template Directory for this application
                        PpRsTaskInfo info = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)Task.Parent).FindPpRsTaskInfo(Task.Name);
                        FileToImport = AppSettings.cMoveInstructionDirectory + @"\" + info.RobotProcess.ApplicationDirectoryName + @"\" + InstName + ".xml";
                        if (!File.Exists(FileToImport))
                        {
                            // An empty name marks that no file was found in any of the three
                            // places.
                            FileToImport = string.Empty;
                        }
                    }
                }

                if (string.IsNullOrEmpty(FileToImport))
                {
                    return false;
                }

                ControllerInstructions ControllerInst = new ControllerInstructions(Task);
                // The found file is handed to ControllerInstructions, and its result becomes the
                // result of this method.
                return ControllerInst.ReImportMoveInstructionDescription(FileToImport, true);
            }
            return true;
        }
        // Import from proprietary PP_Templates --------------------------------------------------
        // Both adds appltemp to PC and Controller subscription list and copy over RsType to Controller Dir
        public void ImportAllProcessPacProcessFromDir(string DirectoryName)
        {
            if (!Directory.Exists(DirectoryName))
            {
                return;
            }

            foreach (string File in Directory.GetFiles(DirectoryName, "*.xml"))
            {
                // The file name without extension is taken as the process name.
                string ProcessName = Path.GetFileNameWithoutExtension(File);
                ArcProcessProperties Temp = new ArcProcessProperties(File);
                // When the properties name no folder for the RobotStudio definitions, a folder
                // "RSTemplates" next to the properties file is used.
                if (Temp.DirectoryNameRobotStudioProcessDefinition.Length == 0)
                {
                    Temp.DirectoryNameRobotStudioProcessDefinition = Path.Combine(Path.GetDirectoryName(File), "RSTemplates");
                }
                Process PpProcess = new Process(ProcessName);
                // Only processes that do not already initialise against this task are imported, so
                // existing ones are left as they are.
                if (!PpProcess.Init(Task))
                {
                    // Imports without the message for missing data and with the message for
                    // argument name mismatches; the process is logged only when the import returns
                    // a process.
                    if (ImportPpApplicationTemplateFile(Temp, true, false) != null)
                    {
                        Helper.OutputLog(LogMessageSeverity.Information, Task.Name + " " + Properties.Resources.OUTPUT_ImportedProcessTemplate + ":", ProcessName);
                    }
                }
            }

        }
        public Process ImportPpApplicationTemplateFile(ArcProcessProperties Properties)
        {
            // Shows both kinds of validation messages.
            return ImportPpApplicationTemplateFile(Properties, true, true);
        }
        public Process ImportPpApplicationTemplateFile(ArcProcessProperties Properties, bool ShowMessageIfMissmatch, bool  ShowMessageifMissing)
        {
            Process Process = null;
            // Wraps the task's parent controller to find its base directory for the file search
            // below.
            LgController Controller = new LgController((RsIrc5Controller)Task.Parent);

            // Find file ......................................................................
            string File = Properties.DirectoryNameRobotStudioProcessDefinition + @"\" + Properties.ProcessDefinitionDocumentName + ".xml";
            if (!System.IO.File.Exists(File))
            {
                File = Path.Combine(Controller.GetBaseDirectory(), "INTERNAL\\RS\\ProcessTemplates\\RSTemplates") + @"\" + Properties.ProcessDefinitionDocumentName + ".xml";
                if (!System.IO.File.Exists(File))
                {
                    // Check if ProcessTemplate Directory has RSTemplateINfo in Controller
                    File = Path.Combine(Controller.GetBaseDirectory(), "HOME\\RS\\ProcessTemplates\\RSTemplates") + @"\" + Properties.ProcessDefinitionDocumentName + ".xml";
                    if (!System.IO.File.Exists(File))
                    {
                        // Use Common source directory
                        File = AppSettings.cProcTemplateRsProcDefDirectory + @"\" + Properties.ProcessDefinitionDocumentName + ".xml";
                    }
                }
            }

            // Delete if already existing
            DeleteApplicationTempate(Properties.Name);
            DeleteApplicationTempate(Properties.ProcessDefinitionDocumentName);

            // Import
            System.IO.TextReader reader = null;
            try
            {
                // Create a new TextReader
                reader = new StreamReader(File);
                // The XML reader gets no resolver, so no external resources are fetched while the
                // definitions are read.
                XmlTextReader xmlreader = new XmlTextReader(reader);
                xmlreader.XmlResolver = null;

                Task.ImportProcessDefinitions(xmlreader);
                // The reader is closed as soon as the import is done; the catch block closes it
                // when an exception comes first.
                reader.Close();

                // This constructor will read old and new type Names
                // Init will set ok later
                Process = new Process(Task, Properties.ProcessDefinitionDocumentName);

                // A process that cannot be built from the imported definitions ends the import
                // with null, and the imported definitions stay in the task.
                if (!Process.Valid) 
                {
                    return null;
                }

                // Rename incase of mismatch in name
                if (Properties.Name != Properties.ProcessDefinitionDocumentName)
                {
                    // When the document name differs from the wanted process name, the process is
                    // renamed to the wanted name so later lookups by Properties.Name find it.
                    Process.Rename(Task, Properties.Name);
                }

                // Save additional data to obj
                Process.SaveToStationObject(Task, Properties);

                // Populate programdata list
                Process.ArcProcessProperties.CreateGenericDataInList(Task);

                // Now check if it contains all expected content, and map
                if (Process.Init(Task))
                {
                    // Validation runs only when Init succeeds; when Init fails the process is
                    // returned without this check.
                    if (!Process.Validate(Task))
                    {
                        // The message shown depends on the third error line: one text means data
                        // is missing from the station, another means argument names do not match;
                        // each message has its own switch from the caller.
                        if (ShowMessageifMissing && Process.ErrorMessage[2] == "Not present in the Station")
                        {
                            new UserMessage(ProcessPac.Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, Process.ErrorMessage);
                        }
                        else if (ShowMessageIfMissmatch && Process.ErrorMessage[2].Contains("Has argument name miss match"))
                        {
                            new UserMessage(ProcessPac.Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, Process.ErrorMessage);
                        }

                        // Remove from list if not correct as it will affect subsequent loads
                        DeleteApplicationTempate(Properties.Name);                        
                        Process = null;                        
                    }
                   
                }
            }
            catch (Exception Error)
            {
                if (reader != null)
                {
                    reader.Close();
                }
                // Exceptions anywhere in the import are logged against the task and give null.
                Helper.OutputLog(Task.Name + " " + ProcessPac.Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, Error);
                Process = null;
            }

            return Process;
        }
   
        // Delete ---------------------------------------------------
        public void DeleteApplicationTempate(string ProcessName)
        {
            // Removes the six suffixed definitions _0 to _5 that make up one process; the same
            // suffixes are checked by PpProcessValidNewName.
            DeleteProcessDefinition(ProcessName + "_0");
            DeleteProcessDefinition(ProcessName + "_1");
            DeleteProcessDefinition(ProcessName + "_2");
            DeleteProcessDefinition(ProcessName + "_3");
            DeleteProcessDefinition(ProcessName + "_4");
            DeleteProcessDefinition(ProcessName + "_5");
        }
        public void DeleteProcessDefinition(string DefinitionName)
        {
            bool Result;
            // Repeats the single delete until it finds nothing more, so several definitions under
            // the same name are all removed; an exception also ends the loop.
            do {
                Result = DeleteOneProcessDefinition(DefinitionName);
            } while(Result);
        }
        private bool DeleteOneProcessDefinition(string DefinitionName)
        {
            try
            {
                // Removes the first definition found under the name and reports whether one was
                // removed.
                if (Task.ProcessDefinitions.Contains(DefinitionName))
                {
                    RsProcessDefinition Def = Task.ProcessDefinitions[DefinitionName];
                    Task.ProcessDefinitions.Remove(Def);
                    return true;
                }
                return false;
            }
            catch
            {
                // This can occur through a bug in RS incrementing LiVe Version...
                return false;
            }
        }

        // Create ----------------------------------------------------------------------------------------
        public RsTarget CreateTarget(LgTargetMath TargetMatrixData, RobotConfiguration ConfigSetting, int InstructionType, int SearchType) 
        {
            // Creates the RAPID robtarget declaration first, so its name is taken in the task
            // before the station target is built on it.
            RsRobTarget Target = new RsRobTarget();
            Target.Name = GetTargetName();
            Task.DataDeclarations.Add(Target);

            // The new target is placed in the task's active work object and takes the same name as
            // the declaration.
            RsTarget NewTargetObj = new RsTarget(Task.ActiveWorkObject, Target);
            NewTargetObj.Name = Target.Name;
            // External axes are set from the current joint values of the active mechanical units,
            // so the target records where those units stand now.
            NewTargetObj.RobTarget.SetExternalAxes(GetPresentExtAxValues(Task.GetExternalAxisJointValues()), true);
            NewTargetObj.ShowReferenceFrame = true;

            // The LgTarget wrapper applies the instruction type, configuration and matrix data to
            // the new target; the search type is set on it afterwards.
            LgTarget TargetObj = new LgTarget(NewTargetObj, InstructionType, ConfigSetting, TargetMatrixData);
            TargetObj.SearchType = SearchType;
            // The target is added to the task's target list last, after all its data is set.
            Task.Targets.Add(NewTargetObj);

            return NewTargetObj;
        }
        public RsTarget CreateTarget(LgTargetMath TargetMatrixData, RobotConfiguration ConfigSetting, int InstructionType)
        {
            // Same steps as the overload above, without setting a search type.
            RsRobTarget Target = new RsRobTarget();
            Target.Name = GetTargetName();
            Task.DataDeclarations.Add(Target);

            // Create a target
            RsTarget NewTargetObj = new RsTarget(Task.ActiveWorkObject, Target);
            NewTargetObj.Name = Target.Name;
            NewTargetObj.RobTarget.SetExternalAxes(GetPresentExtAxValues(Task.GetExternalAxisJointValues()), true);
            NewTargetObj.ShowReferenceFrame = true;

            LgTarget TargetObj = new LgTarget(NewTargetObj, InstructionType, ConfigSetting, TargetMatrixData);
            Task.Targets.Add(NewTargetObj);

            return NewTargetObj;
        }
        public RsTarget CreateTarget(ABB.Robotics.Math.Matrix4 RefFrame, ABB.Robotics.Math.Vector3 Offset, ABB.Robotics.Math.Vector3 AngleXYS, RobotConfiguration ConfigSetting, int InstructionType)
        {
            // Create RoboTarget
            RsRobTarget Target = new RsRobTarget();
            // Same steps again, but LgTarget places the target from a reference frame, an offset
            // vector and three angles instead of a matrix object.
            Target.Name = GetTargetName();
            Task.DataDeclarations.Add(Target);

            // Create a target
            RsTarget NewTargetObj = new RsTarget(Task.ActiveWorkObject, Target);
            NewTargetObj.Name = Target.Name;
            NewTargetObj.RobTarget.SetExternalAxes(GetPresentExtAxValues(Task.GetExternalAxisJointValues()), true);
            NewTargetObj.ShowReferenceFrame = true;

            LgTarget TargetObj = new LgTarget(NewTargetObj, InstructionType, ConfigSetting, RefFrame, Offset, AngleXYS);
            Task.Targets.Add(NewTargetObj);

            return NewTargetObj;
        }
        public RsTarget CreateTarget(PpTargetDescription TargetDescription, int InstructionType, string WorkObjectName, ABB.Robotics.Math.Matrix4 Reference, PpAllRapidNames RapidNames, bool IsProcessSection, RobotConfiguration ConfigSetting, bool CreateNewProgramData, bool RestoreConfigSetting)
        {
            // Get selected workobject
            RsWorkObject WorkObject = FindWorkObject(WorkObjectName);
            // An unknown or empty work object name falls back to the task's active work object.
            if (WorkObject == null)
            {
                WorkObject = Task.ActiveWorkObject;
            }

            // Look for an existing target with target defined in section
            RsTarget Target = null;
            string NewName = "";
            // A named description with a name list first reuses the target of that name on the
            // work object. Otherwise it tries to keep the requested name.
            if (TargetDescription.TargetName.Length > 0 && RapidNames != null)
            {
                // When the name list already maps this description name to a RAPID name, a target
                // of that RAPID name in the work object is reused; NewName keeps the mapped name
                // even when no such target exists.
                if (RapidNames.NameHasBeenDefined(TargetDescription.TargetName, out NewName))
                {
                    // When the name has been defined before, the target made for it on the work
                    // object is taken.
                    RsTarget[] TargetArray = Task.FindTargetsByWorkObject(WorkObject).Where(t => t.RobTarget.Name == NewName).ToArray();
                    if (TargetArray.Length > 0)
                    {
                        Target = TargetArray[0];
                    }
                }
                if (Target == null)
                {
                    // Data synced to the part module (setting 2) is always created new; the
                    // requested name is kept only if it is valid in the task scope.
                    if (CreateNewProgramData && TargetDescription.SyncToModuleSetting == 2 /*Part*/)
                    {
                        // Create it if part, also max part declPart module
                        // Check if valid and if so use in name
                        if (Task.IsValidRapidNameInTaskScope(TargetDescription.TargetName))
                        {
                            NewName = TargetDescription.TargetName;
                        }
                    }
                    else
                    {
                        // First check if there is a target of that name in the station
                        RsTarget[] TargetArray = Task.FindTargetsByWorkObject(WorkObject).Where(t => t.RobTarget.Name == TargetDescription.TargetName).ToArray();
                        if (TargetArray.Length > 0)
                        {
                            // If same use target but check if data is thesame
                            LgTarget TargetFromDes = new LgTarget(TargetArray[0]);
                            if (TargetFromDes.SyncToModuleSetting == TargetDescription.SyncToModuleSetting && TargetFromDes.InstructionType == InstructionType)
                            {
                                Target = TargetArray[0];
                                // A reused target is recorded in the name list so later lookups of
                                // the same description name find it.
                                RapidNames.UpdateRapidList(TargetDescription.TargetName, Target.Name);
                            }
                        }
                        else
                        {
                            // Check if valid and if so use in name
                            if (Task.IsValidRapidNameInTaskScope(TargetDescription.TargetName))
                            {
                                NewName = TargetDescription.TargetName;
                            }
                        }
                    }
                }
            }

            // Check if this is OK

            if (Target == null)
            {                    
                // Create a new one
                if (NewName == "" && RapidNames != null)
                {
                    // This means that valid RapidName is needed from now on
                    NewName = RapidNames.AutoCreateTargetName(Task);
                }
                else if (NewName == "")
                {
                    // Use default astual data create if for CreateJumpData etc.
                    NewName = GetTargetName();
                }

                // As in the simpler overloads, the declaration is added to the task before the
                // station target is built on it.
                RsRobTarget RobTarget = new RsRobTarget();
                RobTarget.Name = NewName;
                Task.DataDeclarations.Add(RobTarget);

                Target = new RsTarget(WorkObject, RobTarget);
                Target.Name = RobTarget.Name;

                // Process section targets take the current external axis values and a fresh
                // configuration instead of the values in the description.
                if (IsProcessSection)
                {
                    // Set to present
                    Target.RobTarget.SetExternalAxes(GetPresentExtAxValues(Task.GetExternalAxisJointValues()), true);

                    // Reset RobConfigdata, something is wrong when it is not done, it takes over the next values
                    Target.RobTarget.ConfigurationData = new ConfigurationData();
                }
                else
                {
                    // External axis
                    Target.RobTarget.SetExternalAxes(TargetDescription.ExternalAxis.Values, TargetDescription.ExternalAxis.InSiUnit);

                    // Config data
                    Target.RobTarget.ConfigurationData = TargetDescription.Config;
                }

                Target.ShowReferenceFrame = true;
                // The storage type is cast straight from the int in the description to
                // RapidStorageType.
                RobTarget.StorageType = (RapidStorageType)TargetDescription.RapidStorageType;

                if (RapidNames != null)
                {
                    // Use RapidNames to avoid creation of new duplicates for the same target in multiple processes
                    RapidNames.UpdateRapidList(TargetDescription.TargetName, Target.Name);
                }
                LgTarget LgTarget = new LgTarget(Target);
                // LgTarget applies the rest of the description: instruction type, position against
                // the reference frame and configuration.
                LgTarget.ApplyTargetDescription(TargetDescription, InstructionType, Reference, ConfigSetting, RestoreConfigSetting);

                Task.Targets.Add(Target);

                // Add to log if required
                Helper.OutputLog(LogMessageSeverity.Information, Task.Name, Properties.Resources.OUTPUT_Created + ": " + Target.RobTarget.ModuleName + " " + Target.RobTarget.StorageType.ToString() + "  robtarget  " + Target.RobTarget.Name + ";");
            }
            return Target;
        }
        public RsJointTarget CreateJointTarget(PpJointTargetDescription JointTargetDescription, int InstructionType, PpAllRapidNames RapidNames, bool CreateNewProgramData)
        {
            RsJointTarget JointTarget = null;

            // Look for an existing target with target defined in section
            string NewName = "";
            if (JointTargetDescription.TargetName.Length > 0 && RapidNames != null)
            {
                // Same reuse rules as for robtargets: a name already mapped in the list is looked
                // up among the task's joint targets.
                if (RapidNames.NameHasBeenDefined(JointTargetDescription.TargetName, out NewName))
                {
                    JointTarget = FindJointTargetByName(NewName);
                }

                // Part-module data with no existing target gets the requested name if it is valid
                // in the task scope.
                if (CreateNewProgramData && JointTarget == null && JointTargetDescription.SyncToModuleSetting == 2 /*Part*/)
                {
                    // Create it if part, also max part declPart module
                    // Check if valid and if so use in name
                    if (Task.IsValidRapidNameInTaskScope(JointTargetDescription.TargetName))
                    {
                        NewName = JointTargetDescription.TargetName;
                    }
                }
                else if (JointTarget == null)
                {
                    // First check if there is a jointtarget in the station
                    RsJointTarget JointTargetFromStation = FindJointTargetByName(JointTargetDescription.TargetName);
                    // An existing joint target of the requested name is reused only when its sync
                    // setting and instruction type match.
                    if (JointTargetFromStation != null)
                    {
                        // If same use target but check if data is thesame
                        LgPpJointTarget DescriptionTarget = new LgPpJointTarget(JointTargetFromStation);
                        if (DescriptionTarget.SyncToModuleSetting == JointTargetDescription.SyncToModuleSetting && DescriptionTarget.InstructionType == InstructionType)
                        {
                            JointTarget = JointTargetFromStation;
                            RapidNames.UpdateRapidList(JointTargetDescription.TargetName, JointTarget.Name);
                        }
                    }
                    else
                    {
                        // Check if valid and if so use in name
                        if (Task.IsValidRapidNameInTaskScope(JointTargetDescription.TargetName))
                        {
                            NewName = JointTargetDescription.TargetName;
                        }
                    }
                }
            }

            if (JointTarget == null)
            {
                // Create a new one
                if (NewName == "" && RapidNames != null)
                {
                    // This means that valid RapidName is needed from now on
                    NewName = RapidNames.AutoCreateRapidDataName(Task, AppSettings.Global.CreateDefaults.JointTargetPrefix);
                }
                else if (NewName == "")
                {
                    // Use default actual data create if for CreateJumpData etc.
                    NewName = GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);
                }

                JointTarget = new RsJointTarget();
                JointTarget.Name = NewName;
                // The declaration is added to the task before its values are set.
                Task.DataDeclarations.Add(JointTarget);

                if (RapidNames != null)
                {
                    // Use RapidNames to avoid creation of new duplicates for the same target in multiple processes
                    RapidNames.UpdateRapidList(JointTargetDescription.TargetName, JointTarget.Name);
                }

                // External axes can be set to zero, robot jointvalues must be set by calling SetMechanismJointValues after target is created
                if (JointTargetDescription.HasRobotAxisValues)
                {
                    JointTarget.SetRobotAxes(JointTargetDescription.RobotAxis.Values, JointTargetDescription.RobotAxis.InSiUnit);
                }
                JointTarget.SetExternalAxes(JointTargetDescription.ExternalAxis.Values, JointTargetDescription.ExternalAxis.InSiUnit);
                JointTarget.StorageType = (RapidStorageType)JointTargetDescription.RapidStorageType;

                // Set Part
                LgPpJointTarget JointTargetUpdate = new LgPpJointTarget(JointTarget);
                JointTargetUpdate.InstructionType = InstructionType;
                JointTargetUpdate.SyncToModuleSetting = JointTargetDescription.SyncToModuleSetting;
            }
            return JointTarget;
        }
        public RsTarget CreateOffsetTarget(string RefRobTargetName, double ApproachDist, int InstructionType)
        {
            // The reference declaration is found by exact, case-sensitive name; when none or a
            // non-robtarget matches, the cast gives null.
            RsRobTarget RefRobTarget = Task.DataDeclarations.FirstOrDefault(x => string.Compare(x.Name, RefRobTargetName, StringComparison.Ordinal) == 0) as  RsRobTarget;

            // Get ref target
            RsTarget[] TargetArray = Task.FindTargetsByRobTarget(RefRobTarget);
            // The new target is made only when a station target uses the reference declaration;
            // otherwise null is returned.
            if (TargetArray.Length > 0)    // Should be max 1 anyway
            {
                // Create RoboTarget
                RsRobTarget NewRobTarget = new RsRobTarget();
                NewRobTarget.Name = GetTargetName();
                Task.DataDeclarations.Add(NewRobTarget); 
              
                // Create a target
                RsTarget NewTargetObj = new RsTarget(TargetArray[0].WorkObject, NewRobTarget);
                NewTargetObj.Name = NewRobTarget.Name;
                NewTargetObj.RobTarget.SetExternalAxes(TargetArray[0].RobTarget.GetExternalAxes(false), false);
                NewTargetObj.ShowReferenceFrame = true;

                LgTarget RefTargetObj = new LgTarget(TargetArray[0]);
                // The configuration is taken from the reference target, and SetAppDepPoint places
                // the new target at the approach distance from the reference.
                LgTarget TargetObj = new LgTarget(NewTargetObj, InstructionType, RefTargetObj.ConfigSetting);
                TargetObj.SetAppDepPoint(TargetArray[0], ApproachDist, false);

                Task.Targets.Add(NewTargetObj);

                return NewTargetObj;
            }
            return null;
        }

        public ExternalAxisValues GetPresentExtAxValues(double[] PresentExternalAxesValues)
        {
            ExternalAxisValues AxesValues = new ExternalAxisValues();
            // The six task values fill axes a to f only when exactly six come in; any other length
            // leaves the ExternalAxisValues fields as they are after construction.
            if (PresentExternalAxesValues.Length == 6)
            {
                AxesValues.Eax_a = PresentExternalAxesValues[0];
                AxesValues.Eax_b = PresentExternalAxesValues[1];
                AxesValues.Eax_c = PresentExternalAxesValues[2];
                AxesValues.Eax_d = PresentExternalAxesValues[3];
                AxesValues.Eax_e = PresentExternalAxesValues[4];
                AxesValues.Eax_f = PresentExternalAxesValues[5];
            }

            // The values are then overwritten with the live joint values of each active robot and
            // positioner unit in this task.
            foreach (RsMechanicalUnit Unit in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
            {
                if (Unit.MechanicalUnitType == MechanicalUnitType.Robot ||
                    Unit.MechanicalUnitType == MechanicalUnitType.Positioner)
                {
                    /*  This set will change depending on active robots. If there is more than 6 mech units inactive, there will be some incorrect values */
                    if (Unit.ActivationMode == MechanicalUnitActivationMode.Active)
                    {
                        double[] MechUnitJointValues = Unit.Mechanism.GetJointValues();
                        // The joint index picks each joint's value out of the mechanism's value
                        // array and the logical axis says which external axis field gets it; e.g.
                        // a positioner with joint indexes {0,1} and logical axes A and B writes
                        // its joints 0 and 1 into Eax_a and Eax_b.
                        int[] MechJointIndex = Unit.GetMechanismJointIndex();
                        int[] LogicAxes = Unit.GetLogicalAxis();
                        Unit.Mechanism.GetJointTypes();

                        // Both arrays are indexed with the same i, so the unit must report one
                        // logical axis per joint index.
                        for (int i = 0; i < MechJointIndex.Length; i++)
                        {
                            MapToExternalAxesValues(ref AxesValues, LogicAxes[i], MechUnitJointValues[MechJointIndex[i]]);
                        }
                    }
                }
            }
            return AxesValues;
        }
        private void MapToExternalAxesValues(ref ExternalAxisValues ExtAxValues, int LogicalAxis, double Value)
        {
            // Joints without a logical axis, and logical axes outside A to F, leave every field
            // unchanged.
            if (LogicalAxis != (int)LogicalAxes.NoAxis)
            {
                switch (LogicalAxis)
                {
                    case (int)LogicalAxes.A:
                        ExtAxValues.Eax_a = Value;
                        break;
                    case (int)LogicalAxes.B:
                        ExtAxValues.Eax_b = Value;
                        break;
                    case (int)LogicalAxes.C:
                        ExtAxValues.Eax_c = Value;
                        break;
                    case (int)LogicalAxes.D:
                        ExtAxValues.Eax_d = Value;
                        break;
                    case (int)LogicalAxes.E:
                        ExtAxValues.Eax_e = Value;
                        break;
                    case (int)LogicalAxes.F:
                        ExtAxValues.Eax_f = Value;
                        break;
                }
            }
        }
     
        // ActionInstructions --------------------------------------------
        public bool ActionInstructionValid(string ActionInstructionName)
        {
            // A description that does not exist, or is not an action instruction, is invalid.
            RsActionInstructionDescription Description = GetRsActionInstructionDescription(Task, ActionInstructionName);
            if (Description == null)
            {
                return false;
            }
           
            CreateGenericData GenDataFromAtrlFile  = new CreateGenericData(Task);

            // Each parameter is checked against the argument of the same name in every template of
            // the description; templates without that argument are skipped.
            for (int j = 0; j < Description.InstructionParameterGroups.Count; j++)
            {
                RsInstructionParameterGroup Group = Description.InstructionParameterGroups[j];

                for (int i = 0; i < Group.InstructionParameters.Count; i++)
                {
                    RsInstructionParameter Parameter = Group.InstructionParameters[i];

                    for (int k = 0; k < Description.InstructionTemplates.Count; k++)
                    {
                        RsInstructionArgument Argument = Description.InstructionTemplates[k].InstructionArguments[Parameter.Name];
                        if (Argument != null)
                        {
                            // First check if this is correctly mapped ----------------------------------------------
                            if ( CheckIfModifyEnable(Parameter.DataType) && Argument.Enabled && Parameter.DataType != "switch" && Parameter.DataType != "tooldata")
                            {
                                LgTask TaskLg = new LgTask(Task);
    
                                // Clean VC of not known instructiondatas :-)
                                if (Argument.Value.Length == 0 && Parameter.DataType != "num" && Parameter.DataType != "string")
                                {
                                    string ValueName = TaskLg.FindFirstDataByTypeName(Parameter.DataType, true, Parameter.SyncReferencedData);
                                    if (ValueName != string.Empty)
                                    {
                                        Argument.Value = ValueName; 
                                    }
                                    else if (Parameter.SyncReferencedData && AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType(Parameter.DataType))
                                    {
                                        PpGenericDataDescription Data = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(Parameter.DataType);
                                        if (GenDataFromAtrlFile.CreateNew(Data, true))
                                        {
                                            Argument.Value = Data.DataName; 
                                        }
                                        else
                                        {
                                            ErrorMessage[1] = Properties.Resources.ERRORMSG_MissingDataType + ": " + Parameter.DataType;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // With no data and no default available, the instruction
                                        // is invalid and ErrorMessage[1] names the missing type.
                                        ErrorMessage[1] = Properties.Resources.ERRORMSG_VCIsMissingDataOfType + ": " + Parameter.DataType;
                                        return false;
                                    }
                                }
                                else if (Parameter.SyncReferencedData)
                                {
                                    // Should be created from taskdata file                                   
                                    if (Argument.Value.Length > 0 && !TaskLg.IsGenericDataPresent(Parameter.DataType, Argument.Value, true, true))
                                    {
                                        if (!GenDataFromAtrlFile.CreateNewDefaultData(Parameter.DataType, Argument.Value))
                                        {
                                            ErrorMessage[1] = Properties.Resources.MSG_FailedToCreate + ": " + Parameter.DataType + " " + Argument.Value;
                                            return false;
                                        }
                                    }
                                }
                                else if (Parameter.DataType != "num" && Parameter.DataType != "string")
                                {
                                    // Should be created in VC
                                    if (Argument.Value.Length > 0 && !TaskLg.IsGenericDataPresent(Parameter.DataType, Argument.Value, true, false))
                                    {
                                        ErrorMessage[1]  = Parameter.DataType + " " + Argument.Value + " " + Properties.Resources.MSG_NotDeclaredInTheVC;
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when every argument passed; arguments filled in above stay changed in the
            // description.
            return true;
        }
        private bool CheckIfModifyEnable(string DataType)
        {
            // Target and work object types are compared in lower case and excluded from editing;
            // all other types may be edited.
            string LowerDataType = DataType.ToLower();
            if (LowerDataType == "jointtarget" || 
                LowerDataType == "robtarget" ||
                LowerDataType == "wobjdata")
            {
                return false;
            }
            return true;
        }

        // Path Procedures -----------------------------------------------
        public bool RenamePath(string NewName, string OldName)
        {
            bool Result = false;
            // Renaming to the same name returns false without any change.
            if (OldName != NewName)
            {
                RsPathProcedure Exist = FindPathProcedure(OldName);
                if (Exist != null)
                {
                    // The new name must pass IsValidPathName, which logs under the rename header
                    // when it fails.
                    if (IsValidPathName(Properties.Resources.ErrorHeader_RenamePath, NewName))
                    {
                        Exist.Name = NewName;
                        // A renamed home path keeps its role because the stored home path name is
                        // changed with it.
                        if (OldName == GoHomePathName)
                        {
                            GoHomePathName = NewName;
                        }
                        Result = true;
                    }
                }
            }
            return Result;
        }
        public void RemoveProcCallInstructionPrivateKey(string ProcedureName)
        {
            // Only action instruction descriptions that are path procedure calls have their
            // private key removed.
            if (Task.InstructionDescriptions.Contains(ProcedureName) && Task.InstructionDescriptions[ProcedureName] is RsActionInstructionDescription)
            {
                LgActionInstructionDescription Inst = new LgActionInstructionDescription((RsActionInstructionDescription)Task.InstructionDescriptions[ProcedureName]);
                if (Inst.IsPathProcedureCall)
                {
                    Inst.RemovePrivateKey();
                }
            }
        }
        public void RemovePrivateKeyIfProcCallInstructionsNotUsed()
        {
            // Each procedure call description has its private key removed when a path procedure of
            // that name exists and set when none does, so the key follows whether the called
            // procedure exists.
            for (int i = 0; i < Task.InstructionDescriptions.Count; i++)
            {
                if (Task.InstructionDescriptions[i] is RsActionInstructionDescription)
                {
                    LgActionInstructionDescription Inst = new LgActionInstructionDescription((RsActionInstructionDescription)Task.InstructionDescriptions[i]);
                    if (Inst.IsPathProcedureCall)
                    {
                        if (Task.PathProcedures.Any(proc => proc.Name == Inst.ActionInstructionDescription.Name))
                        {
                            Inst.RemovePrivateKey();
                        }
                        else
                        {
                            Inst.SetPrivateKey();
                        }
                    }
                }
            }
        }

        public bool IsValidPathName(string ErrorHeader, string NewName)
        {
            // Check if valid
            if (NewName.Length == 0)
            {
                return pvErrorMessage(ErrorHeader, Properties.Resources.MSG_Invalid, Properties.Resources.MSG_NoName);
            }
            // A name equal to the length limit is accepted here; e.g. with a limit of 32, 32
            // characters pass and 33 fail.
            if (NewName.Length > MaxRapidNameLength)
            {
                return pvErrorMessage(ErrorHeader, NewName + " " + Properties.Resources.MSG_Invalid + ",", string.Format(Properties.Resources.MSG_NameHasMoreThan_I, MaxRapidNameLength.ToString()));
            }
            // The path name comparison is case-sensitive, so a name differing only in case is not
            // caught here but may still be rejected by the task scope check below.
            if (Task.PathProcedures.Any(proc => proc.Name == NewName))
            {
                return pvErrorMessage(ErrorHeader, NewName + " " + Properties.Resources.MSG_Invalid + ",", Properties.Resources.MSG_NameUsed);
            }
            if (Task.IsValidRapidNameInTaskScope(NewName))
            {
                return true;
            }
            // Any name the task scope check rejects ends up here, with an unknown reason logged.
            return pvErrorMessage(ErrorHeader, NewName + " " + Properties.Resources.MSG_Invalid + ",", Properties.Resources.MSG_UnknownReason);
        }

        public bool IsValidNewPathName(string ErrorHeader, string NewName)
        {
            // Check if valid
            if (NewName.Length == 0)
            {
                return pvErrorMessage(ErrorHeader, Properties.Resources.MSG_Invalid, Properties.Resources.MSG_NoName);
            }
            // Unlike IsValidPathName, a name as long as the limit is rejected here, so a new name
            // must be at least one character shorter; with a limit of 32 only names up to 31 pass.
            if (NewName.Length >= MaxRapidNameLength)
            {
                return pvErrorMessage(ErrorHeader, NewName + " " + Properties.Resources.MSG_Invalid + ", ", string.Format(Properties.Resources.MSG_NameAlreadyHas_I, MaxRapidNameLength.ToString()));
            }
            return true;
        }
        public void DeleteInstructionDescription(string DescriptionName)
        {
            bool Result;
            // Repeats the single delete until no description of that name is left or an exception
            // stops it.
            do
            {
                Result = DeleteOneInstructionDescription(DescriptionName);
            } while (Result);
        }
        private bool DeleteOneInstructionDescription(string DescriptionName)
        {
            try
            {
                if (Task.InstructionDescriptions.Contains(DescriptionName))
                {
                    RsInstructionDescription InstructionDesc = Task.InstructionDescriptions[DescriptionName];
                    Task.InstructionDescriptions.Remove(InstructionDesc);
                    return true;
                }
                return false;
            }
            catch
            {
                // This can occur through a bug in RS incrementing LiVe Version...
                return false;
            }
        }

        // Seam Names ---------------------------------------------------
        public bool SeamNameAddPathName
        {
            get
            {
                // Defaults to true when nothing is stored.
                return ObjAttributes.ReadBool(Task, cKeySeamNameAddPathName, true);
            }
            set
            {
                ObjAttributes.WriteBool(Task, cKeySeamNameAddPathName, value);
            }
        }
        public string SeamNamePrefix
        {
            get
            {
                // Falls back to a resource string when no prefix is stored.
                return ObjAttributes.ReadString(Task, cKeySeamNamePrefix, Properties.Resources.DEFAULT_WELD_PRE_FIX);
            }
            set
            {
                ObjAttributes.WriteString(Task, cKeySeamNamePrefix, value);
            }
        }

        // Parts, cycles and paths ----------------------------------------
        public string GetValidPartCycleName(TreeNode CyclesNode)
        {
            // Numbering starts after the number of existing part nodes, e.g. three part nodes make
            // the first try the prefix plus 4, then 5 and so on until a name is free.
            int i = CyclesNode.Nodes.Count;
            string PreFix = AppSettings.Global.CreateDefaults.PartPrefix;
            string NewName;

            do
            {
                i++;
                NewName = PreFix + i.ToString();
            }
            while (!IsValidPartCycleName(CyclesNode, Task, NewName));

            return NewName;
        }
        private bool IsValidPartCycleName(TreeNode CyclesNode, RsTask Task, string Name)
        {
            // A name is used when any sibling node carries exactly that text.
            bool NameUse = false;
            for (int i = 0; i < CyclesNode.Nodes.Count; i++)
            {
                if (CyclesNode.Nodes[i].Text == Name)
                {
                    NameUse = true;
                    break;
                }
            }
            // The name must also be a valid RAPID name that is free in the task scope.
            if (  Task.IsValidRapidNameInTaskScope(Name) && !NameUse)
            {
                return true;
            }
            return false;
        }
        
        //returns true if part name is in use.
        public bool IsValidPartName(string PartName, PpAllRapidNames RapidNames, int PathProcedureCount)
        {
            // Returns true only when the part name is free and so are all path names derived from
            // it; either check failing gives false.
            if (IsNotValidPathName(RapidNames, PartName))
            {
                return false;
            }

            if (PathProcedureNamesNotValid(RapidNames, PartName, PathProcedureCount))
            {
                return false;
            }
            return true;
        }
        
        // finds unused part and path name in Station
        public string GetValidPartName(string InitialName, PpAllRapidNames RapidNames, int PathProcedureCount)
        {
            int i;
            // The base name and the start number come from Helper.RemoveIndexNumber, and counting
            // goes on from that number plus one.
            string PartName = Helper.RemoveIndexNumber(InitialName, out i);
            string PathName;
            int MaxLength = MaxRapidNameLength;

            do
            {
                i++;
                // Each try is trimmed to the length limit, keeping the end so the number survives.
                PathName = Helper.TrimStringLengthKeepEnd(PartName + i.ToString(), MaxLength, true);
            }
            while (IsNotValidPathName(RapidNames, PathName) || PathProcedureNamesNotValid(RapidNames, PathName, PathProcedureCount));
            return PathName;
        }
        private bool IsNotValidPathName(PpAllRapidNames RapidNames, string NewPathName)
        {
            // Check if name is valid for RAPID, valid characters and not reserved word
            // Remove added part name, Part_001_Path_001, to find index
            if (!Task.IsValidRapidNameInTaskScope(NewPathName))
            {
                // Names that are not valid or not free in the task scope are rejected first.
                return true;
            }

            if (Task.PathProcedures.Any(proc => proc.Name == NewPathName))
            {
                return true;
            }

            // If RapidNames is used then dont check datanames (not faster if we dont update the list) 
            if (RapidNames != null)
            {
                // With a name list the result depends on that list only, without asking again for
                // data names in the task.
                return RapidNames.ListContains(NewPathName);
            }
            return false;
        }
        private bool PathProcedureNamesNotValid(PpAllRapidNames RapidNames, string NewPartName, int PathProcedureCount)
        {
            int MaxLength = MaxRapidNameLength;
            for (int i = 0; i < PathProcedureCount; i++)
            {
                int Number = i + 1;
                // Path names are the part name plus "_Pth_" and a number from 1; e.g. part "P1"
                // with a count of 2 checks "P1_Pth_1" and "P1_Pth_2", each trimmed to the limit
                // with the end kept.
                string NewPathName = Helper.TrimStringLengthKeepEnd(NewPartName + "_Pth_" + Number.ToString(), MaxLength, true);
                if (!Task.IsValidRapidNameInTaskScope(NewPathName))
                {
                    return true;
                }
                // If RapidNames is used then dont check datanames (not faster if we dont update the list) 
                if (RapidNames != null && RapidNames.ListContains(NewPathName))
                {
                    return true;
                }
                // Any derived name that already names a path procedure makes the part name
                // unusable.
                if (Task.PathProcedures.Any(proc => proc.Name == NewPathName))
                {
                    return true;
                }

            }
            return false;
        }
        
        // finds unused path name for a new path
        public string GetValidPathName()
        {
            // Starts from the global path prefix.
            string PathPrefix = AppSettings.Global.CreateDefaults.PathPrefix;
            return GetValidPathName(PathPrefix);
        }
        public string GetPathValidName(string partName)
        {
            // New names for a part's paths are built as the part name plus "_Pth_" and a number,
            // e.g. "Part1_Pth_1" when free.
            string PathPre = partName + "_Pth_";
            return GetValidPathName(PathPre);
        }
        // Finds unused path name in Task by starting from the incoming string and adding increasing numbers
        public string GetValidPathName(string InitialName)
        {  
            string NewPathName;
            
            int RemovedNumber = 0;
            string PathPre = AppSettings.Global.CreateDefaults.PathPrefix;
            // An empty start name falls back to the global path prefix with the counter at 0, so
            // the first try is the prefix plus 1.
            if (InitialName.Length > 0)
            {
                PathPre = Helper.RemoveIndexNumber(InitialName, out RemovedNumber);
            }
            int MaxLength = MaxRapidNameLength;       

            bool IsInTaskScope = false;
            bool HasPathName = true;
            // Counts up until the name is valid in the task scope and no path procedure has it;
            // unlike GetValidPartName, the name list is not consulted.
            do
            {
                RemovedNumber++;
                NewPathName = Helper.TrimStringLengthKeepEnd( PathPre + RemovedNumber.ToString(), MaxLength, true);
                IsInTaskScope = Task.IsValidRapidNameInTaskScope(NewPathName);

                HasPathName = Task.PathProcedures.Any(proc => proc.Name == NewPathName);
            }
            while (!IsInTaskScope || HasPathName);

            return NewPathName;
        }

        public string GetValidGenericDataName(string DataType, string PreFix)
        {
            // The start number is one more than the count of existing data of that type, compared
            // in lower case; e.g. two existing data of the type make the first try the prefix plus
            // 3.
            int Index = 1;
            foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
            {
                if (Data.DataType.ToLower() == DataType.ToLower())
                {
                    Index++;
                }
            }

            // Find unique name
            return GetValidRapidName(PreFix, string.Empty, Index); 
        }
        public string GetValidRapidName(string PreFix, string InitialName)
        {
            int Index;
            // Counting continues from the number found at the end of the start name plus one.
            string BaseName = Helper.RemoveIndexNumber(InitialName, out Index); 
            // Find unique name
            return GetValidRapidName(PreFix, BaseName, Index + 1);
        }
        public string GetValidRapidName(string PreFix, string InitialName, int InitIndex)
        {
            int Index = InitIndex;
            string Name = string.Empty;
            // Counts tries so the loop cannot run without end when no valid name is found.
            int Secure  = 0;
            int MaxLength = MaxRapidNameLength;
            do 
            {
                Secure++;
                // From the 10000th try on, names switch to "Default" plus a number restarting at
                // 1.
                if (Secure >= 10000)
                {
                    if (Secure == 10000)
                    {
                        Index = 1;
                    }
                    Name = Helper.TrimStringLengthKeepEnd("Default" + Index.ToString(), MaxLength, true);
                }
                else if (PreFix.Length > 0)
                {
                    // With a prefix, only the rest of the name is trimmed, to the limit minus the
                    // prefix length, so the prefix always stays whole.
                    Name = PreFix + Helper.TrimStringLengthKeepEnd(InitialName + Index.ToString(), MaxLength - PreFix.Length, false);  
                }
                else
                {
                    Name = Helper.TrimStringLengthKeepEnd(InitialName + Index.ToString(), MaxLength, true);
                }
                Index++;  
            }
            while (!Task.IsValidRapidNameInTaskScope(Name) && Secure < 20000);
            return Name;
        }

        // Attributes from Project Datafile -------------------------------------
        public int ControllerIndex
        {
            get
            {
                // Defaults to 0 when nothing is stored, so an unset task points at the first
                // controller.
                return ObjAttributes.ReadInt(Task, LgTask.cKeyControllerIndex, 0); 
            }
            set 
            {
                ObjAttributes.WriteInt(Task, LgTask.cKeyControllerIndex, value);
            }
        }
        public int TaskIndex
        {
            get
            {
                // Defaults to 0, the first task of the controller.
                return ObjAttributes.ReadInt(Task, LgTask.cKeyTaskIndex, 0); 
            }
            set 
            {
                ObjAttributes.WriteInt(Task, LgTask.cKeyTaskIndex, value);
            }
        }  
        public bool DefaultTemplatesInstalled
        {
            get
            {
                return ObjAttributes.ReadBool(Task, cKeyDefaultTemplatesInstalled, false);
            }
            set
            {
                ObjAttributes.WriteBool(Task, cKeyDefaultTemplatesInstalled, value);
            }
        }
        public int PathViewListIndex
        {
            get
            {
                // Defaults to 0; the value also picks the fallback path colour.
                return ObjAttributes.ReadInt(Task, LgTask.cKeyPathViewListIndex, 0); 
            }
            set 
            {
                ObjAttributes.WriteInt(Task, LgTask.cKeyPathViewListIndex, value);
            }
        }
        public Color PathColor
        {
            get
            {
                // Without a stored colour the default follows the path view list index through
                // DefaultColor.
                return Color.FromArgb(ObjAttributes.ReadInt(Task, LgTask.cKeyPathColor, DefaultColor(PathViewListIndex)));
            }
            set
            {
                // Setting the colour stores it and pushes it to every path procedure of the task,
                // so existing paths change at once.
                ObjAttributes.WriteInt(Task, LgTask.cKeyPathColor, value.ToArgb());
                for (int i = 0; i < Task.PathProcedures.Count; i++)
                {
                    LgPath Path = new LgPath(Task.PathProcedures[i]);
                    Path.Color = value;
                }
            } 
        }
        private int DefaultColor(int ListIndex)
        {
            // Indexes 0 to 4 have their own colours; any other index, including negative ones,
            // gets LightCyan.
            switch (ListIndex)
            {
                case 0:     return Color.Cyan.ToArgb(); 
                case 1:     return Color.Wheat.ToArgb(); 
                case 2:     return Color.Yellow.ToArgb(); 
                case 3:     return Color.LightGreen.ToArgb(); 
                case 4:     return Color.Violet.ToArgb(); 
            }
            return Color.LightCyan.ToArgb(); 
        }

        public ppModuleInfo VcMainModuleInfo 
        {
            get
            { 
               // Describes the main module: a procedure named "main", with the task name as
               // comment.
               ppModuleInfo Info = new ppModuleInfo(VcMainModuleName, false, true);
               Info.ProcedureInfo.ProcedureName = "main";
               Info.Comment = Task.Name;

                PpRsControllerInfo info = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)Task.Parent);
                // Add code for mainloop

                if (info != null)
                {
                    // With a production manager, main runs "ExecEngine".
                    if (info.HasProductionManager)
                    {
                        // will execute Mainloop  procedure defined in RS
                        Info.ProcedureInfo.List.Add("ExecEngine");
                    }
                    else
                    {
                        // Add to enable PP run
                        // Break will not work.
                        Info.ProcedureInfo.List.Add("WaitTime 0.01");
                    }
                }
                else
                {
                    Info.ProcedureInfo.List.Add("WaitTime 0.01");
                }
                return Info;
            } 
        }
        public ppModuleInfo VcProcessDataModuleInfo
        {
            get
            {
                // Built fresh on every read from the stored process data module name.
                return new ppModuleInfo(VcProcDataModuleName, false, true);
            }
        }
        public ppModuleInfo VcCalibDataModuleInfo
        {
            get
            {
                return new ppModuleInfo(VcCalibDataModuleName, false, true);
            }
        }
        public string VcMainModuleName
        {
            get
            {
                // Falls back to the global default main module name when none is stored for this
                // task.
                return ObjAttributes.ReadString(Task, LgTask.cKeyVcMainModuleName, AppSettings.Global.VcSettings.DefaultMainModuleName);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyVcMainModuleName, value); 
            }
        }
        public string VcProcDataModuleName
        {
            get
            {
                return ObjAttributes.ReadString(Task, LgTask.cKeyVcProcDataModuleName, AppSettings.Global.VcSettings.DefaultProcDataModuleName);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyVcProcDataModuleName, value);
            }
        }
        public string VcCalibDataModuleName
        {
            get
            {
                return ObjAttributes.ReadString(Task, LgTask.cKeyVcCalibDataModuleName, AppSettings.Global.VcSettings.DefaultCalibDataModuleName);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyVcCalibDataModuleName, value);
            }
        }
        public string VcSetupModuleName
        {
            get
            {
                return ObjAttributes.ReadString(Task, LgTask.cKeyVcSetupModuleName, AppSettings.Global.VcSettings.DefaultSetupModuleName);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyVcSetupModuleName, value);
            }
        }
        public string DefaultTargetPrefix
        {
            get
            {
                return ObjAttributes.ReadString(Task, LgTask.cKeyDefaultTargetPrefix, AppSettings.Global.CreateDefaults.TargetPrefix);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyDefaultTargetPrefix, value);
            }
        }
        public string VcServiceModuleName
        {
            get
            {
                return ObjAttributes.ReadString(Task, LgTask.cKeyVcServiceModuleName, AppSettings.Global.VcSettings.DefaultServiceModuleName);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyVcServiceModuleName, value);
            }
        }
        public string GoHomePathName
        {
            get
            {
                // Empty when no home path has been chosen.
                return ObjAttributes.ReadString(Task, LgTask.cKeyGoHomePathName, string.Empty);
            }
            set
            {
                ObjAttributes.WriteString(Task, LgTask.cKeyGoHomePathName, value);
            }
        }
        public RsPathProcedure GoHomePath
        {
            get
            {
                string PathName = GoHomePathName;
                // Returns null when the stored name is empty or no path procedure has it.
                return FindPathProcedure(PathName);
            }
        }

        public void ValidateGoHomepath()
        {
            // Clears the stored home path when that path no longer exists or is no longer a
            // service cycle; an empty name is left alone.
            string PathName = GoHomePathName;
            if (PathName != String.Empty)
            {
                RsPathProcedure Path = FindPathProcedure(PathName);
                if (Path != null)
                {
                    LgPath LgPath = new LgPath(Path);
                    if (LgPath.PathType != eNodeType.ServiceCycle)
                    {
                        GoHomePathName = string.Empty;
                    }
                }
                else
                {
                    GoHomePathName = string.Empty;
                }
            }
        }

        public void StorePathProceduresCount()
        {
            // Stores the current path count so the two checks below can compare against it later.
            ObjAttributes.WriteInt(Task, cKeyNoOfPathProcedures, Task.PathProcedures.Count); 
        }
        public bool PathProcedureAdded()
        {
            // Compares only counts: with 5 stored and 6 now it reports an addition, but one
            // addition plus one removal between calls shows no change; before anything is stored
            // the count reads 0, so any path counts as added.
            int storedCount = ObjAttributes.ReadInt(Task, cKeyNoOfPathProcedures, 0);
            if (storedCount < Task.PathProcedures.Count)
            {
                return true;
            }
            return false;
        }
        public bool PathProcedureRemoved()
        {
            // Reports a removal only when fewer paths exist than were stored.
            int storedCount = ObjAttributes.ReadInt(Task, cKeyNoOfPathProcedures, 0);
            if (storedCount > Task.PathProcedures.Count)
            {
                return true;
            }
            return false;
        }
           
        // ** Find -----------------------------------------------------------
        public RsProcessDefinition FindProcessDefinition(string ProcDefName)
        {
            // Exact name lookup; null when absent.
            if (Task.ProcessDefinitions.Contains(ProcDefName))
            {
                return Task.ProcessDefinitions[ProcDefName];
            }
            return null;
        }
        
        // Validations 
        public bool IsValidRapidName(string ErrorHeader, string DataTypeName, string DataName)
        {
            // Logs a failure instead of showing a message box.
            return IsValidRapidName(ErrorHeader, DataTypeName, DataName, false);
        }
        public bool IsValidRapidName(string ErrorHeader, string DataTypeName, string DataName, bool ShowMessageBox)
        {
            // Check if invalid name --------
            if (DataName.Length == 0)
            {
                return pvErrorMessage(ErrorHeader, Properties.Resources.MSG_Invalid, Properties.Resources.MSG_NoName);
            }
            if (DataName.Length > MaxRapidNameLength)
            {
                return pvErrorMessage(ErrorHeader, DataName + " " + Properties.Resources.MSG_Invalid + ",", string.Format(Properties.Resources.MSG_NameHasMoreThan_I, MaxRapidNameLength.ToString()));
            }

            // First check task declared data
            if (DataTypeName != string.Empty && IsGenericDataPresent(DataTypeName, DataName, false, true))
            {
                return true;
            }

            // Check the name is valid and not used            
            bool NotUsed = Task.PathProcedures.All(proc => proc.Name != DataName);
            if (Task.IsValidRapidNameInTaskScope(DataName) && NotUsed)
            {
                return true;
            }
            
            // With a message box requested, the user sees the message and nothing is logged.
            if (ShowMessageBox)
            {
                string[] Data = new string[] { DataName + " " + Properties.Resources.MSG_Invalid, Properties.Resources.MSG_NameUsed };
                new UserMessage(Task.Name, Data);
                return false;
            }
            return pvErrorMessage(ErrorHeader, DataName + " " + Properties.Resources.MSG_Invalid + ",", Properties.Resources.MSG_NameUsed);
        }
        private bool pvErrorMessage(string Header_a , string Header_b, string Message)
        {
            // Always returns false so callers can return its result directly; an empty first
            // header skips the log line.
            if (Header_a != "")
            {
                Helper.OutputLog(LogMessageSeverity.Error, Task.Name + ": " + Header_a + ": " + Header_b, Message);
            }
            return false;
        } 
        public string GetTargetName()
        {
            return GetTargetName(DefaultTargetPrefix);
        }
        private string GetTargetName(string Prefix)
        {
            // Starts at the number of station targets plus one, e.g. four targets give the prefix
            // plus 5, and counts up until the name is valid in the task scope.
            int i = Task.Targets.Count;
            i++;
            string NewTargetName = Prefix + i.ToString();
            while (!Task.IsValidRapidNameInTaskScope(NewTargetName))
            {
                i++;
                NewTargetName = Prefix + i.ToString();
            }
            return NewTargetName;
        }
        public RsJointTarget FindJointTargetByName(string Name)
        {
            // Jointtarget
            foreach (RsJointTarget Data in Task.FindDataDeclarationsByType(typeof(RsJointTarget)))
            {
                if (Data.Name == Name)
                {
                    return Data;
                }
            }
            return null;
        }
        public string GetJointTargetName(string Prefix)
        {
            // Starts at the joint target count plus one with an underscore between prefix and
            // number, e.g. a prefix "jt" and two joint targets give "jt_3" first.
            int i = Task.FindDataDeclarationsByType(typeof(RsJointTarget)).Length;
            i++;
            string NewName = Prefix + "_" + i.ToString();
            while (!Task.IsValidRapidNameInTaskScope(NewName))
            {
                i++;
                NewName = Prefix + "_" + i.ToString();
            }
            return NewName;
        }
        public RsWorkObject FindWorkObject(string WorkObjectName)
        {
            foreach (RsWorkObject Data in Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                // Work object and tool data names are matched without regard to case.
                if (Data.Name.ToLower() == WorkObjectName.ToLower())
                {
                    return Data;
                }
            }
            return null;
        }

        public RsToolData FindToolData(string ToolDataName)
        {
            foreach (RsToolData Data in Task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                if (Data.Name.ToLower() == ToolDataName.ToLower())
                {
                    return Data;
                }
            }
            return null;
        }
        public void RemovePathProcedure(string PathName, bool RemoveData)
        {
            RsPathProcedure Proc = FindPathProcedure(PathName);
            if (Proc != null)
            {
                // Maps each target name used by the path to its kind, so the right removal runs
                // after the path is gone.
                Hashtable FoundRobTargets = new Hashtable();

                if (RemoveData)
                {
                    // Find target in instructions
                    for (int i = 0; i < Proc.Instructions.Count; i++)
                    {
                        if (Proc.Instructions[i] is RsMoveInstruction)
                        {
                            LgMoveInstruction MoveInst = new LgMoveInstruction((RsMoveInstruction)Proc.Instructions[i]);
                            // A move to a joint position records one joint target; other moves
                            // record their circle, via and to points as robtargets.
                            if (MoveInst.HasJointPos)
                            {
                                if (!FoundRobTargets.ContainsKey(MoveInst.JointPosName))
                                {
                                    FoundRobTargets.Add(MoveInst.JointPosName, "JointTargetName");
                                }
                            }
                            else
                            {
                                if (MoveInst.HasCircPoint && !FoundRobTargets.ContainsKey(MoveInst.CircPointName))
                                {
                                    FoundRobTargets.Add(MoveInst.CircPointName, "RobTargetName");
                                }
                                if (MoveInst.HasViaPoint && !FoundRobTargets.ContainsKey(MoveInst.ViaPointName))
                                {
                                    FoundRobTargets.Add(MoveInst.ViaPointName, "RobTargetName");
                                }
                                if (!FoundRobTargets.ContainsKey(MoveInst.ToPointName))
                                {
                                    FoundRobTargets.Add(MoveInst.ToPointName, "RobTargetName");
                                }
                            }
                        }
                    }
                }

                // The path is removed before the remaining paths are scanned, so its own moves do
                // not keep its targets alive.
                Task.PathProcedures.Remove(Proc);

                // Remove all unused robtargets and jointtargets
                if (RemoveData)
                {
                    // A target that a move of another path still uses is kept.
                    foreach (RsPathProcedure OtherProc in Task.PathProcedures)
                        foreach (RsMoveInstruction OtherMove in OtherProc.Instructions.OfType<RsMoveInstruction>())
                        {
                            LgMoveInstruction OtherInst = new LgMoveInstruction(OtherMove);
                            foreach (string UsedName in new[] { OtherInst.JointPosName, OtherInst.CircPointName, OtherInst.ViaPointName, OtherInst.ToPointName })
                                FoundRobTargets.Remove(UsedName);
                        }
                    IDictionaryEnumerator enumerator = FoundRobTargets.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // The stored kind picks the removal method for each remaining name.
                        switch ((string)enumerator.Value)
                        {
                            case "RobTargetName":
                                RemoveTarget((string)enumerator.Key);
                                break;
                            case "JointTargetName":
                                RemoveJointTarget((string)enumerator.Key);
                                break;
                        } 
                    }
                }
            }
        }
        public void RemoveTarget(string RobTargetName)
        {
            // The declaration is found by name, and its station target by the declaration.
            RsRobTarget RefRob = Task.DataDeclarations.FirstOrDefault(x => x.Name.CompareTo(RobTargetName) == 0) as RsRobTarget;
          
            RsTarget[] TargetArray = Task.FindTargetsByRobTarget(RefRob);
            if (TargetArray.Length > 0)
            {
                // Both the declaration and the station target are removed only when the name found
                // in module scope is a robtarget.
                if (Task.FindDataDeclarationFromModuleScope(TargetArray[0].RobTarget.Name, "") != null)
                {
                    // Remove Data from Task
                    RsDataDeclaration Data = Task.FindDataDeclarationFromModuleScope(TargetArray[0].RobTarget.Name, "");
                    if (Data.TypeDisplayName.ToLower() == "robtarget")
                    {
                        Task.DataDeclarations.Remove(Data);
                        Task.Targets.Remove(TargetArray[0]);
                    }
                }
            }
        }
        public void RemoveJointTarget(string JointTargetName)
        {
            if (Task.FindDataDeclarationFromModuleScope(JointTargetName, "") != null)
            {
                // Remove Data from Task
                RsDataDeclaration Data = Task.FindDataDeclarationFromModuleScope(JointTargetName, "");
                // Only a declaration whose type name is jointtarget is removed, so a name shared
                // with other data is left alone.
                if (Data.TypeDisplayName.ToLower() == "jointtarget")
                {
                    Task.DataDeclarations.Remove(Data);
                }
            }
        }
        public RsPathProcedure FindPathProcedure(string PathName)
        {
            // Exact, case-sensitive name match; null when absent.
            if (Task.PathProcedures.Any(proc => proc.Name == PathName))
            {
                return Task.PathProcedures.FirstOrDefault(proc => proc.Name == PathName);
            }
            return null;
        }

        public string GetModuleNameOfPath(string pathName)
        {
            RsPathProcedure path = FindPathProcedure(pathName);
            if (path == null)
            {
                // An unknown path gives an empty module name.
                return string.Empty;
            }
            return path.ModuleName;
        }

        public bool DataDeclared(string DataName, string DataTypeName, bool SearchController, bool SearchStation)
        {
            // Keys are lower-case names, so the final lookup ignores case, e.g. "Tool1" on the
            // controller matches a query for "tool1".
            Hashtable FoundData = new Hashtable();

            if (SearchController)
            {
                // Controller used to check and also we need rapif storage and module name
                string[] CtrDataList = Helper.GetDataNamesByDataType(Task, DataTypeName);
                if (CtrDataList.Length > 0)
                {
                    for (int i = 0; i < CtrDataList.Length; i++)
                    {
                        if (!FoundData.ContainsKey(CtrDataList[i].ToLower()))
                        {
                            FoundData.Add(CtrDataList[i].ToLower(), CtrDataList[i]);
                        }
                    }
                }
            }

            // Station declarations of the type are added only when their lower-case name is not
            // already there.
            if (SearchStation)
            {
                // Scan task in station
                foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
                {
                    if (Data.DataType.ToLower() == DataTypeName.ToLower())
                    {
                        // Add not replace
                        if (!FoundData.ContainsKey(Data.Name.ToLower()))
                        {
                            FoundData.Add(Data.Name.ToLower(), Data.Name);
                        }
                    }
                }
            }

            // Now look if data was found
            return FoundData.ContainsKey(DataName.ToLower());
        }

        public void ListAllGenericData()
        {
            // Writes one debug line per generic data declaration with its module, storage type,
            // name and initial value.
            foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
            {
                Helper.OutputLogDebug(Task.Name, Data.ModuleName + " " + Data.StorageType.ToString() + " " + Data.Name + ":=" + Data.InitialExpression);
            }
        }
        public RsGenericDataDeclaration FindGenericData(string DataType, string DataName)
        {
            // Null or empty names return null without a lookup.
            if (String.IsNullOrEmpty(DataName))
            {
                return null;
            }

            // Looks the name up from module scope with an empty module, then accepts it only if it
            // is generic data of the wanted type, compared in lower case.
            if (Task.FindDataDeclarationFromModuleScope(DataName, "") != null)
            {
                RsGenericDataDeclaration Data = Task.FindDataDeclarationFromModuleScope(DataName, "") as RsGenericDataDeclaration;
               
                // compare name sonce robtargets and jointtargets can mix since case sensitive
                if (Data != null && Data.DataType.ToLower() == DataType.ToLower())
                {
                    return Data;
                }
            }
            return null;
        }

        public RsGenericDataDeclaration FindGenericDataByTypeAndName(string DataType, string DataName)
        {
            if (String.IsNullOrEmpty(DataName))
            {
                return null;
            }

            if (Task.FindDataDeclarationFromModuleScope(DataName, "") != null)
            {
                RsGenericDataDeclaration Data = Task.FindDataDeclarationFromModuleScope(DataName, "") as RsGenericDataDeclaration;

                // compare name since robtargets and jointtargets can mix since case sensitive
                if (Data != null && Data.DataType.ToLower() == DataType.ToLower())
                {
                    return Data;
                }
            }
            return null;
        }

        public string FindFirstDataByTypeName(string DataTypeName, bool SearchController, bool SearchStation)
        {

            // Controller data is searched first, so its first name wins over station data of the
            // same type.
            if (SearchController)
            {
                // Controller used to check and also we need rapif storage and module name
                string[] CtrDataList = Helper.GetDataNamesByDataType(Task, DataTypeName);
                if (CtrDataList.Length > 0)
                {
                    return CtrDataList[0];
                }
            }

            if (SearchStation)
            {
                // Scan task in station
                foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
                {
                    if (Data.DataType.ToLower() == DataTypeName.ToLower())
                    {
                        return Data.Name;
                    }
                }
            }

            // Empty when no data of that type is found in the searched places.
            return string.Empty;
        }
        public bool ShouldDataBeSynchronized(string DataTypeName, string DataName, bool RealControllerMode, Hashtable UpdatedData)
        {
            // IN realcontrollermode: only if changed but real VC syncdata from real VC
            // IN Vituell mode synronize all datatypes that are changed in controller

            if (RealControllerMode)
            {
                // If variable is changed not much of a difference if this happens before or after complete syncronization so to save time
                // the first description occurence has 

                string Key = DataTypeName.ToLower() + DataName.ToLower();
                if (UpdatedData.Contains(Key))
                {
                    return (bool)UpdatedData[Key];
                }

                string[] CtrDataList = Helper.GetDataNamesByDataType(Task, DataTypeName);
                if (CtrDataList.Length > 0)
                {
                    for (int i = 0; i < CtrDataList.Length; i++)
                    {
                        // Data that already exists on the real controller is not synced; this is
                        // logged once and cached as false.
                        if (CtrDataList[i].ToLower() == DataName.ToLower())
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, Task.Name + " " + DataTypeName + " " + DataName, Properties.Resources.OUTPUT_NOTSyncronized);
                            UpdatedData.Add(Key, false);
                            return false;
                        }
                    }
                }

                // Data not on the controller is cached as true and will be synced.
                UpdatedData.Add(Key, true);
            }
            return true;
        }
        public bool IsGenericDataPresent(string DataTypeName, string DataName, bool SearchController, bool SearchStation)
        {
            // Controller names are compared without regard to case; station declarations must
            // match both type and name, also without regard to case.
            if (SearchController)
            {
                // Controller used to check and also we need rapif storage and module name
                string[] CtrDataList = Helper.GetDataNamesByDataType(Task, DataTypeName);
                if (CtrDataList.Length > 0)
                {
                    for (int i = 0; i < CtrDataList.Length; i++)
                    {
                        if (CtrDataList[i].ToLower() == DataName.ToLower())
                        {
                            return true;
                        }
                    }
                }
            }

            if (SearchStation)
            {
                // Scan task in station
                foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
                {
                    if (Data.DataType.ToLower() == DataTypeName.ToLower() && Data.Name.ToLower() == DataName.ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public Hashtable GetDataNamesByTypeName(string DataTypeName, bool SearchController, bool SearchStation)
        {
            // Maps lower-case name to name as written; controller data comes first, so its
            // spelling wins when both places hold the same name.
            Hashtable List = new Hashtable();
            if (SearchController)
            {
                // Controller used to check and also we need rapif storage and module name
                string[] CtrDataList = Helper.GetDataNamesByDataType(Task, DataTypeName);
                if (CtrDataList.Length > 0)
                {
                    for (int i = 0; i < CtrDataList.Length; i++)
                    {
                        if (!List.ContainsKey(CtrDataList[i].ToLower()))
                        {
                            List.Add(CtrDataList[i].ToLower(), CtrDataList[i]);
                        }

                    }
                }
            }

            if (SearchStation)
            {

                // Robtargets are taken from the station targets, joint targets from all joint
                // target declarations, and other types from generic data whose type matches
                // without regard to case.
                if (DataTypeName.ToLower() == "robtarget")
                {
                    for (int i = 0; i < Task.Targets.Count; i++)
                    {
                        if (!List.ContainsKey(Task.Targets[i].Name.ToLower()))
                        {
                            List.Add(Task.Targets[i].Name.ToLower(), Task.Targets[i].Name);
                        }
                    }
                }
                else if (DataTypeName.ToLower() == "jointtarget")
                {
                    // Add all jointtargets here not problem yet if all are not used
                    foreach (RsJointTarget Joint in Task.FindDataDeclarationsByType(typeof(RsJointTarget)))
                    {
                        if (!List.ContainsKey(Joint.Name.ToLower()))
                        {
                            List.Add(Joint.Name.ToLower(), Joint.Name);
                        }
                    }
                }
                else
                {
                    // Scan task in station
                    foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
                    {
                        if (Data.DataType.ToLower() == DataTypeName.ToLower())
                        {
                            if (!List.ContainsKey(Data.Name.ToLower()))
                            {
                                List.Add(Data.Name.ToLower(), Data.Name);
                            }
                        }
                    }
                }
            }

            return List;
        }
        public ArrayList GetDataNamesByTypeAsSortedList(string DataTypeName, bool SearchController, bool SearchStation, string ExcludeFromList)
        {
            Hashtable List = new Hashtable();

            if (SearchController)
            {
                // Controller used to check and also we need rapif storage and module name
                string[] CtrDataList = Helper.GetDataNamesByDataType(Task, DataTypeName);
                if (CtrDataList.Length > 0)
                {
                    for (int i = 0; i < CtrDataList.Length; i++)
                    {
                        if (!List.ContainsKey(CtrDataList[i].ToLower()))
                        {
                            List.Add(CtrDataList[i].ToLower(), CtrDataList[i]);
                        }

                    }
                }
            }

            if (SearchStation)
            {
                if (DataTypeName.ToLower() == "robtarget")
                {
                    for (int i = 0; i < Task.Targets.Count; i++)
                    {
                        if (!List.ContainsKey(Task.Targets[i].Name.ToLower()))
                        {
                            List.Add(Task.Targets[i].Name.ToLower(), Task.Targets[i].Name);
                        }
                    }
                }
                else if (DataTypeName.ToLower() == "jointtarget")
                {
                    // Add all jointtargets here not problem yet if all are not used
                    foreach (RsJointTarget Joint in Task.FindDataDeclarationsByType(typeof(RsJointTarget)))
                    {
                        if (!List.ContainsKey(Joint.Name.ToLower()))
                        {
                            List.Add(Joint.Name.ToLower(), Joint.Name);
                        }
                    }
                }
                else
                {
                    // Scan task in station
                    foreach (RsGenericDataDeclaration Data in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
                    {
                        if (Data.DataType.ToLower() == DataTypeName.ToLower() && !List.ContainsKey(Data.Name.ToLower()))
                        {
                            List.Add(Data.Name.ToLower(), Data.Name);
                        }
                    }
                }
            }
            // Create the list
            ArrayList SortedList = new ArrayList();
            IDictionaryEnumerator Enumerator = List.GetEnumerator();
            while (Enumerator.MoveNext())
            {
                string Name = (string)Enumerator.Value;
                // The excluded name is compared exactly as written, so a different case is still
                // listed.
                if (ExcludeFromList != Name)
                {
                    SortedList.Add(Name);
                }
            }
            // ArrayList.Sort uses the default string comparer, so the list comes out in
            // culture-aware alphabetical order.
            SortedList.Sort();

            return SortedList;
        }

        // ActionInstructions ------------------------------------------------
        public PpActionInstructionTemplates ActionInstructionTemplates
        {
            get
            {
                PpActionInstructionTemplates List = new PpActionInstructionTemplates();
                // One entry per template of each action instruction description, leaving out
                // procedure call descriptions.
                for (int i = 0; i < Task.InstructionDescriptions.Count; i++)
                {
                    if (Task.InstructionDescriptions[i] is RsActionInstructionDescription)
                    {
                        LgActionInstructionDescription Desc = new LgActionInstructionDescription((RsActionInstructionDescription)Task.InstructionDescriptions[i]);
                        if (!Desc.IsPathProcedureCall)
                        {
                            for (int j = 0; j < Desc.ActionInstructionDescription.InstructionTemplates.Count; j++)
                            {
                                List.Add(new PpActionInstructionTemplate(Desc.ActionInstructionDescription.Name, Desc.ActionInstructionDescription.InstructionTemplates[j].Name));
                            }
                        }
                    }
                }
                return List;
            }
        }
        public RsActionInstruction CreateActionInstruction(PpActionInstructionTemplate Template)
        {
            return CreateActionInstruction(Template.DescriptionName, Template.TemplateName);
        }
        public RsActionInstruction CreateActionInstruction(string DescriptionName, string TemplateName)
        {
            // Just to prevent any errors
            try
            {
                if (Task.InstructionDescriptions.Contains(DescriptionName))
                {
                    // The description must exist and have the named template; a non-action
                    // description with that name fails the cast and ends in the catch, giving
                    // null.
                    if (GetActionInstructionTemplate((RsActionInstructionDescription)Task.InstructionDescriptions[DescriptionName], TemplateName) != null)
                    {
                        return new RsActionInstruction(Task, DescriptionName, TemplateName);
                    }
                }
                return null;
            }
            catch 
            {
                // If this occured a restart migth correct it,
                // Maybee sometimes RS Dont inject Ordinal Number
                return null;
            }
        }

        public static RsInstructionTemplate GetActionInstructionTemplate(RsActionInstructionDescription ActionInstructionDescription, string TemplateName)
        {
            // Just to prevent any errors
            for (int i = 0; i < ActionInstructionDescription.InstructionTemplates.Count; i++)
            {
                // Exact name match; the first template with that name wins.
                if (ActionInstructionDescription.InstructionTemplates[i].Name == TemplateName)
                {
                    return ActionInstructionDescription.InstructionTemplates[i];
                }
            }
            return null;
        }

        public PpInstructionArgumentData[] GetPpMoveInstructionArgumentDatas(string DefinitionName, string TemplateName, MotionType MotionType) 
        {   
            if (!Task.ProcessDefinitions.Contains(DefinitionName))
            {
                return null;
            }

            // The template for the motion type is looked up in the named process template of the
            // definition.
            RsInstructionTemplate Template = GetRsInstructionTemplate(Task.ProcessDefinitions[DefinitionName], TemplateName, MotionType);
            if (Template == null)
            {
                return null;
            }
            RsMoveInstructionDescription InstDec = GetRsMoveInstructionDescription(Template.Name);
            if (InstDec != null)
            {
                int Dummy1;
                RsInstructionParameter Dummy2;
                // A move template passes the fixed instruction type 256 and false for action
                // instruction; the problem outputs are not used.
                return GetPpInstructionArgumentDatas(Template.InstructionArguments, InstDec, 256, false, out Dummy1, out Dummy2);
            }
            return null;
        }
        public RsProcessTemplate GetRsProcessTemplate(string ProcessDefinitionName, string ProcessTemplateName)
        {
            // Just to prevent any errors
            try
            {
                if (Task.ProcessDefinitions.Contains(ProcessDefinitionName))
                {
                    return GetRsProcessTemplate(Task.ProcessDefinitions[ProcessDefinitionName], ProcessTemplateName);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public static RsProcessTemplate GetRsProcessTemplate(RsProcessDefinition ProcessDefinition, string ProcessTemplateName)
        {
            // Just to prevent any errors
            for (int i = 0; i < ProcessDefinition.ProcessTemplates.Count; i++)
            {
                // Exact name match; null when no process template has the name.
                if (ProcessDefinition.ProcessTemplates[i].Name == ProcessTemplateName)
                {
                    return ProcessDefinition.ProcessTemplates[i];
                }
            }
            return null;
        }
        public RsInstructionTemplate GetRsMoveInstructionTemplate(string ProcessDefinitionName, string ProcessTemplateName, MotionType MotionType)
        {
            // Just to prevent any errors
            try
            {
                if (Task.ProcessDefinitions.Contains(ProcessDefinitionName))
                {
                    RsInstructionTemplate Template = GetRsInstructionTemplate(Task.ProcessDefinitions[ProcessDefinitionName], ProcessTemplateName, MotionType);
                    if (Template != null)
                    {
                        return Template;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public static RsInstructionTemplate GetRsInstructionTemplate(RsProcessDefinition ProcessDefintion, string ProcessTemplateName, MotionType MotionType)
        {
            // Just to prevent any errors
            for (int i = 0; i < ProcessDefintion.ProcessTemplates.Count; i++)
            {
                if (ProcessDefintion.ProcessTemplates[i].Name == ProcessTemplateName)
                {
                    // The first process template with the name decides; its template for the
                    // motion type may itself be null.
                    return ProcessDefintion.ProcessTemplates[i].GetTemplate(MotionType);
                }
            }
            return null;
        }

        public static RsInstructionTemplate GetRsInstructionTemplateAnyMotionType(RsProcessTemplate procTemplate, MotionType defaultMt)
        {
            // Falls back from the wanted motion type to arc, then linear, then joint, and returns
            // null only when none exists.
            RsInstructionTemplate template = procTemplate.GetTemplate(defaultMt);

            if (template == null)
            {
                template = procTemplate.GetTemplate(MotionType.Arc);
                if (template == null)
                {
                    template = procTemplate.GetTemplate(MotionType.Linear);
                    if (template == null)
                    {
                        template = procTemplate.GetTemplate(MotionType.Joint);
                    }
                }
            }
            return template;
        }

        // RapidDefinitions *************************************************
        public static RsProcessDefinition GetRsProcessDefinition(RsTask Task, string Name)
        {
            // Just to prevent any errors
            try
            {
                if (Task.ProcessDefinitions.Contains(Name))
                {
                    return Task.ProcessDefinitions[Name];
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public RsMoveInstructionDescription GetRsMoveInstructionDescription(string InstName)
        {
            return GetRsMoveInstructionDescription(Task, InstName);
        }

        public static RsInstructionDescription GetRsInstructionDescription(RsTask Task, string InstName)
        {
            // Just to prevent any errors
            try
            {
                if (Task.InstructionDescriptions.Contains(InstName))
                {
                    return Task.InstructionDescriptions[InstName];
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public static RsMoveInstructionDescription GetRsMoveInstructionDescription(RsTask Task, string InstName)
        {
            // Just to prevent any errors
            RsInstructionDescription RsInstDesc = GetRsInstructionDescription(Task, InstName);
            // Null when the name is absent or belongs to another kind of description.
            if (RsInstDesc is RsMoveInstructionDescription)
            {
                return (RsMoveInstructionDescription)RsInstDesc;
            }
            return null;
        }

        public static RsActionInstructionDescription GetRsActionInstructionDescription(RsTask Task, string InstName)
        {
            // Just to prevent any errors
            RsInstructionDescription RsInstDesc = GetRsInstructionDescription(Task, InstName);
            if (RsInstDesc is RsActionInstructionDescription)
            {
                return (RsActionInstructionDescription)RsInstDesc;
            }
            return null;
        }

        public static PpInstructionArgumentData[] GetPpInstructionArgumentDatas(RsInstructionArgumentCollection InstructionArguments,RsInstructionDescription InstDec, int instructionType, bool isActionInstruction, out int problemIndex, out RsInstructionParameter probelmParam)
        {
            // Lays the description's parameters, group after group, onto the template's arguments
            // by running position, so argument n pairs with the nth parameter overall.
            problemIndex = -1;
            probelmParam = null;
            PpInstructionArgumentData[] PpData = new PpInstructionArgumentData[InstructionArguments.Count];

            int Ordinal = 0;
            for (int j = 0; j < InstDec.InstructionParameterGroups.Count; j++)
            {
                RsInstructionParameterGroup Group = InstDec.InstructionParameterGroups[j];

                for (int i = 0; i < Group.InstructionParameters.Count; i++)
                {
                    RsInstructionParameter Parameter = Group.InstructionParameters[i];

                    // More parameters than arguments stops at the first extra one and reports its
                    // position and parameter; e.g. 3 arguments and groups of 2 and 2 parameters
                    // stop at position 3.
                    if (Ordinal >= PpData.Length)
                    {
                        problemIndex = Ordinal;
                        probelmParam = Parameter;
                        return null;
                    }

                    // Each entry also records its group size and its place within the group.
                    PpData[Ordinal] = new PpInstructionArgumentData(instructionType, isActionInstruction, Ordinal, Parameter.Name, Parameter.DataType, Parameter.Optional, Parameter.SyncReferencedData, Parameter.AccessMode, Parameter.Dimensions, Group.InstructionParameters.Count, i, InstructionArguments[Ordinal].Enabled, InstructionArguments[Ordinal].Value, Parameter.PointType);
                    Ordinal++;
                }
            }
            // Fewer parameters than arguments also gives null, but without setting the problem
            // outputs.
            if (Ordinal == PpData.Length)
            {
                return PpData;
            }
            return null;
        }
        public static RsTask GetRsTask(RsInstruction inst)
        {
            // Just to prevent any errors
            try
            {
                if (inst == null)
                {
                    return null;
                }
                if (inst.Parent == null)
                {
                    return null;
                }
                // An instruction's parent is its procedure, whose parent is expected to be the
                // task; anything else gives null.
                return inst.Parent.Parent as RsTask;
            }
            catch
            {
                return null;
            }
        }
        public static RsTask GetRsTask(RsPathProcedure path)
        {
            // Just to prevent any errors
            try
            {
                if (path == null)
                {
                    return null;
                }
                return path.Parent as RsTask;
            }
            catch
            {
                return null;
            }
        }

        // ActionInstructions **********************************************
        public PpInstructionArgumentData[] GetPpActionInstructionArgumentDatas(PpActionInstructionTemplate Template)
        {
            RsActionInstructionDescription InstDec = GetRsActionInstructionDescription(Task, Template.DescriptionName);

            if (InstDec == null)
            {
                return null;
            }

            RsInstructionTemplate InstTemp = GetActionInstructionTemplate(InstDec, Template.TemplateName);
            if (InstTemp == null)
            {
                return null;
            }

            int Dummy1;
            RsInstructionParameter Dummy2;
            // Action instructions pass the same fixed type value as move instructions, with true
            // for action instruction.
            return GetPpInstructionArgumentDatas(InstTemp.InstructionArguments, InstDec, 256, true, out Dummy1, out Dummy2);
        }

        // ***********************************************
        public bool HasProductionManager
        {
            get
            {
                // Uses the stored controller index, not the parent of Task.
                return MainClass.myVc.RsVirtControllers.HasProductionManager(ControllerIndex);
            }
        } 
        public PpGenericDataDescription GetDefaultPartAdvData
        {
            get
            {
                PpRsControllerInfo info = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ControllerIndex);
                if (info != null)
                {
                    return info.DefaultPartAdv;
                }
                // Without controller information the first "partadv" default from the
                // application's default data is copied.
                return AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("partadv");
            }
        }
        public PpRsTaskInfo GetPpRsTaskInfo 
        {
            get
            {
                // Uses the stored controller and task indexes rather than Task itself.
                return MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ControllerIndex).FindPpRsTaskInfo(TaskIndex);
            }
        }
        // Syncronization

        public async Task<bool> SyncPartProcedureToVC(TreeNode PartNode, bool UpdateSyncRefOnly, int SyncAsInlineDataSetting)
        {
            PpObjectsToSyncronize SyncObjectList = new PpObjectsToSyncronize();
            // The bool result of building the list is not checked; an unknown part still runs the
            // sync with an empty list.
            SyncPartProcedureToVC(PartNode, SyncObjectList);
            return await SyncronizeObjectList(SyncObjectList, UpdateSyncRefOnly, SyncAsInlineDataSetting);
        }

        public bool SyncPartProcedureToVC(TreeNode PartNode, PpObjectsToSyncronize SyncObjectList)
        {
            bool Result = true;
            // Make sure PartNode is updated to control all changes in path manually and updates the reference
            RsPathProcedure Part = FindPartProcedure(PartNode.Text, true);
            if (Part != null)
            {
                LgPartProcedure Path = new LgPartProcedure(Part);
               
                if (Path.Path.Instructions.Count > 0)
                {
                    // The part procedure is emptied from the end and then rebuilt from the node,
                    // so manual edits in it are replaced.
                    for (int i = Path.Path.Instructions.Count - 1; i >= 0; i--)
                    {
                        RsInstruction Inst = Path.Path.Instructions[i];
                        Path.Path.Instructions.Remove(Inst);
                    }
                }

                // Add paths from node to part procedure
                string PathBeforeName = Path.PathBeforeName;                
                if (PathBeforeName != string.Empty)
                {
                    // Each call uses an existing action instruction description with a "default"
                    // template and otherwise creates a new procedure call description for the
                    // name.
                    RsActionInstruction PathCall = CreateActionInstruction(PathBeforeName, "default");
                    if (PathCall == null)
                    {
                        PathCall = CreateProcedureCallInstruction(PathBeforeName);
                    }
                    if (PathCall != null)
                    {
                        Path.Path.Instructions.Add(PathCall);
                    }
                    // Paths run before and after the part keep their own modules because no module
                    // name is passed.
                    AddSinglePathProcedureSyncList(PathBeforeName, string.Empty, SyncObjectList);
                }

                for (int i = 0; i < PartNode.Nodes.Count; i++)
                {
                    TreeNode Node = PartNode.Nodes[i];
                    RsActionInstruction PathCall = CreateActionInstruction(Node.Text, "default");
                    if (PathCall == null)
                    {
                        PathCall = CreateProcedureCallInstruction(Node.Text);
                    }
                    if (PathCall != null)
                    {
                        Path.Path.Instructions.Add(PathCall);
                    }
                    // Each path of the part is moved into the part procedure's module before it is
                    // added to the sync list.
                    AddSinglePathProcedureSyncList(Node.Text, Path.Path.ModuleName, SyncObjectList);
                }

                string PathAfterName = Path.PathAfterName;
                if (PathAfterName != string.Empty)
                {
                    RsActionInstruction PathCall = CreateActionInstruction(PathAfterName, "default");
                    if (PathCall == null)
                    {
                        PathCall = CreateProcedureCallInstruction(PathAfterName);
                    }
                    if (PathCall != null)
                    {
                        Path.Path.Instructions.Add(PathCall);
                    }
                    // When the before and after paths are the same, it is added to the list only
                    // once.
                    if (PathAfterName != PathBeforeName)
                    {
                        // Dont do it more then once
                        AddSinglePathProcedureSyncList(PathAfterName, string.Empty, SyncObjectList);
                    }
                }

                // add DataName to List
                string PartDataName = Path.PartDataName;
                // Part data is handled only with a production manager and a part data name set.
                if (!String.IsNullOrEmpty(PartDataName) && HasProductionManager)
                {
                    // Try find is DataDeclaration is available and discard the rest
                    LgController Controller = new LgController((RsIrc5Controller)Task.Parent);
                    Hashtable DataIsUpdated = new Hashtable();

                    RsGenericDataDeclaration Data = FindGenericDataByTypeAndName("partdata", PartDataName);
                    if (Data != null)
                    {
                        LgGenericDataDeclaration PDData = new LgGenericDataDeclaration(Data);

                        // The sync setting decides the module: the part's local module or the
                        // process data module; other settings leave the module unchanged.
                        switch (PDData.SyncToModuleSetting)
                        {
                            case (int)SyncMode.LocalModule:         PDData.GenericDataDeclaration.ModuleName = Path.Path.ModuleName;break;
                            case (int)SyncMode.ProcessDataModule:   PDData.GenericDataDeclaration.ModuleName = VcProcDataModuleName; break;
                        }

                        // Also check if PartAdvData is used
                        PartData PartDataObject = new PartData(Data.InitialExpression);

                        if (PartDataObject.AdvPart.Length > 0)
                        {
                            RsGenericDataDeclaration AdvData = FindGenericDataByTypeAndName("partadv", PartDataObject.AdvPart);
                            if (AdvData != null)
                            {
                                LgGenericDataDeclaration PAData = new LgGenericDataDeclaration(AdvData);
                                switch (PAData.SyncToModuleSetting)
                                {
                                    case (int)SyncMode.LocalModule:         PAData.GenericDataDeclaration.ModuleName = Path.Path.ModuleName; break;
                                    case (int)SyncMode.ProcessDataModule:   PAData.GenericDataDeclaration.ModuleName = VcProcDataModuleName; break;
                                }
                                // Both data share one cache, so each type and name pair is looked
                                // up on a real controller only once per call.
                                if (ShouldDataBeSynchronized("partadv", PartDataObject.AdvPart, Controller.RealControllerMode, DataIsUpdated))
                                {
                                    PAData.GenericDataDeclaration.Synchronize = true;
                                    SyncObjectList.AddSyncObject(PAData.GenericDataDeclaration);
                                }
                                else
                                {
                                    PAData.GenericDataDeclaration.Synchronize = false;
                                }
                            }
                        }

                        if (ShouldDataBeSynchronized("partdata", PartDataName, Controller.RealControllerMode, DataIsUpdated))
                        {
                            PDData.GenericDataDeclaration.Synchronize = true;
                            SyncObjectList.AddSyncObject(PDData.GenericDataDeclaration);
                        }
                        else
                        {
                            PDData.GenericDataDeclaration.Synchronize = false;
                        }
                    }
                }
                // Add part procedure (not the paths)
                SyncObjectList.AddSyncObject(Path.Path, false);
            }
            else
            {
                Result = false;
            }
            return Result;
        }
        public async Task<bool> SyncSetupOrServiceProcedureToVC(TreeNode PathNode, bool UpdateSyncRefOnly, int SyncAsInlineDataSetting)
        {
            PpObjectsToSyncronize SyncObjectList = new PpObjectsToSyncronize();
            SyncSetupOrServiceProcedureToVC(PathNode, SyncObjectList);

            return await SyncronizeObjectList(SyncObjectList, UpdateSyncRefOnly, SyncAsInlineDataSetting);
        }
        public bool SyncSetupOrServiceProcedureToVC(TreeNode PathNode, PpObjectsToSyncronize SyncObjectList)
        {
            // The result is true whether or not the path is found, since no branch sets it false.
            bool Result = true;

            RsPathProcedure Part = FindPathProcedure(PathNode.Text);
            if (Part != null)
            {
                // Find controller mode to validate that there are no dublettes
                LgController Controller = new LgController((RsIrc5Controller)Task.Parent);
                Hashtable DataIsUpdated = new Hashtable();

                // Add menudata
                LgPath Path = new LgPath(Part);
                // Setup and service menu data are handled the same way as part data: module by
                // sync setting, then synced only when ShouldDataBeSynchronized allows.
                string PartDataName = Path.SetupDataName;
                if (!String.IsNullOrEmpty(PartDataName) && HasProductionManager)
                {
                    RsGenericDataDeclaration Data = FindGenericDataByTypeAndName("menudata", PartDataName);
                    if (Data != null)
                    {
                        LgGenericDataDeclaration MenuData = new LgGenericDataDeclaration(Data);
                        switch (MenuData.SyncToModuleSetting)
                        {
                            case (int)SyncMode.LocalModule:         MenuData.GenericDataDeclaration.ModuleName = Path.Path.ModuleName;  break;
                            case (int)SyncMode.ProcessDataModule:   MenuData.GenericDataDeclaration.ModuleName = VcProcDataModuleName;  break;
                        }
                        if (ShouldDataBeSynchronized("menudata", PartDataName, Controller.RealControllerMode, DataIsUpdated))
                        {
                            MenuData.GenericDataDeclaration.Synchronize = true;
                            SyncObjectList.AddSyncObject(MenuData.GenericDataDeclaration);
                        }
                        else
                        {
                            MenuData.GenericDataDeclaration.Synchronize = false;
                        }
                    }
                }

                // Add Service MenuData if used
                string ServiceDataName = Path.ServiceDataName;
                if (!String.IsNullOrEmpty(ServiceDataName) && HasProductionManager)
                {
                    RsGenericDataDeclaration Data = FindGenericDataByTypeAndName("menudata", ServiceDataName);
                    if (Data != null)
                    {
                        LgGenericDataDeclaration MenuData = new LgGenericDataDeclaration(Data);
                        switch (MenuData.SyncToModuleSetting)
                        {
                            case (int)SyncMode.LocalModule:         MenuData.GenericDataDeclaration.ModuleName = Path.Path.ModuleName;  break;
                            case (int)SyncMode.ProcessDataModule:   MenuData.GenericDataDeclaration.ModuleName = VcProcDataModuleName;  break;
                        }

                        if (ShouldDataBeSynchronized("menudata", ServiceDataName, Controller.RealControllerMode, DataIsUpdated))
                        {
                            MenuData.GenericDataDeclaration.Synchronize = true;
                            SyncObjectList.AddSyncObject(MenuData.GenericDataDeclaration);
                        }
                        else
                        {
                            MenuData.GenericDataDeclaration.Synchronize = false;
                        }
                    }
                }


                // Add Paths used on this path
                ArrayList ProcCallArray = Path.FindPathProcCalls();
                // Only procedures called directly from this path are added, each before the path
                // itself.
                if (ProcCallArray.Count > 0)
                {
                    for (int i = 0; i < ProcCallArray.Count; i++)
                    {
                        RsPathProcedure TempPart = FindPathProcedure((string)ProcCallArray[i]);
                        if (TempPart != null)
                        {
                            SyncObjectList.AddSyncObject(TempPart, true);
                        }
                    }
                }

                // Add part procedure last
                SyncObjectList.AddSyncObject(Part, true);
            }
            return Result;
        }

        public async Task<bool> SyncSinglePathProcedureToVC(string PathName, string ModuleName, bool UpdateSyncRefOnly, int SyncAsInlineDataSetting)
        {
            // An unknown path name returns false and syncs nothing.
            RsPathProcedure Path = FindPathProcedure(PathName);
            if (Path != null)
            {
               
                PpObjectsToSyncronize SyncObjectList = new PpObjectsToSyncronize();
                AddSinglePathProcedureSyncList(PathName, ModuleName, SyncObjectList);

                return await SyncronizeObjectList(SyncObjectList, UpdateSyncRefOnly, SyncAsInlineDataSetting);     
            }
            return false;
        }
        public void AddSinglePathProcedureSyncList(string PathName, string ModuleName, PpObjectsToSyncronize SyncObjectList)
        {
            RsPathProcedure Path = FindPathProcedure(PathName);
            if (Path != null)
            {
                // Also sync the targets used in the path **NO LONGER DONE**, just make sure no target is created outside the module
                LgPath LgPath = new LgPath(Path);

                // An empty module name leaves the path in its current module.
                if (ModuleName != string.Empty)
                {
                    LgPath.Path.ModuleName = ModuleName;
                }

                // Directly called paths are added before the path, so they reach the controller
                // first.
                ArrayList ProcCallArray = LgPath.FindPathProcCalls();

                for (int i = 0; i < ProcCallArray.Count; i++)
                {
                    RsPathProcedure TempPart = FindPathProcedure((string)ProcCallArray[i]);
                    if (TempPart != null)
                    {
                        // Add path
                        SyncObjectList.AddSyncObject(TempPart, true);
                    }
                }

                // Add left over
                SyncObjectList.AddSyncObject(Path, true);
            }
        }
        public async Task<bool> SyncronizeObjectList(PpObjectsToSyncronize SyncObjectList, bool UpdateSyncRefOnly, int SyncAsInlineDataSetting)
        {
            // Only failures to sync path procedures make the result false; data failures are
            // logged but do not change it.
            bool totResult = true;

            // Controller used to check and also we need rapif storage and module name
            LgController Controller = new LgController((RsIrc5Controller)Task.Parent);
            Hashtable  DataIsUpdated = new Hashtable();

            // Set Syncronized Property first that is used when doing the sync in next lines
            for (int i = 0; i < SyncObjectList.List.Count; i++)
            {
                PpSyncObject SyncObject = SyncObjectList.List[i];
                if (SyncObject.IsPathProcedure)
                {
                    if (Task.PathProcedures.Any(proc => proc.Name == SyncObject.ObjectName))
                    {
                        RsPathProcedure Path = Task.PathProcedures.FirstOrDefault(proc => proc.Name == SyncObject.ObjectName);

                        LgPath LgPath = new LgPath(Path);
                        LgPath.Path.Synchronize = true;
                        if (SyncObject.UpdateSyncRef)
                        {
                            LgPath.UpdateSyncReferences(Controller.RealControllerMode, DataIsUpdated, SyncAsInlineDataSetting);
                        }
                    }
                }
            }

            // When only references are wanted, the method stops after the first pass.
            if (UpdateSyncRefOnly)
            {
                return true;
            }

            // Sync data
            int Ordinal = 0;
            // The second pass syncs each entry in list order, so called paths and data added
            // earlier go before the procedures that use them.
            while (Ordinal < SyncObjectList.List.Count)
            {
                PpSyncObject SyncObject = SyncObjectList.List[Ordinal];
                List<SyncLogMessage> Messages;
                if (SyncObject.IsPathProcedure)
                {
                    // Update using normal task to ensure that subscription is used
                    try
                    {
                        Messages = new List<SyncLogMessage>();
                        // A false result from the path sync is logged with an unknown reason, and
                        // the returned messages are logged in either case.
                        if (!await Task.SyncPathProcedureAsync(SyncObject.PathProcedureId, SyncDirection.ToController, Messages))
                        {
                            totResult = false;
                            Helper.OutputLog(LogMessageSeverity.Error, Task.Name + ": " + SyncObject.ModuleName + " " + Properties.Resources.Menu_Synchronize_To_VC + " : " + SyncObject.ObjectName + " " + Properties.Resources.OUTPUT_FAILED + ": ", "Unknown reason");
                        }
                        Helper.CreateSyncToVcLogMessage2(Task.Name + ": " + SyncObject.ModuleName + ": " + SyncObject.ObjectName, Messages, false);
                        Helper.OutputLog(LogMessageSeverity.Information, Task.Name + ": " + SyncObject.ModuleName + " " + Properties.Resources.Menu_Synchronize_To_VC, SyncObject.ObjectName);
                    }
                    catch (Exception Error)
                    {
                        totResult = false;
                        Helper.OutputLog(Task.Name + ": " + SyncObject.ModuleName + " " + Properties.Resources.Menu_Synchronize_To_VC + " : " + SyncObject.ObjectName + " " + Properties.Resources.OUTPUT_FAILED + ": ", Error);
                    }
                }
                else
                {
                    // Update using normal task to ensure that subscription is used
                    try
                    {
                        Messages = new List<SyncLogMessage>();
                        // Data entries also pass their stored id to SyncDataAsync; its messages
                        // are logged, and exceptions are logged without changing the result.
                        await Task.SyncDataAsync(SyncObject.PathProcedureId, SyncDirection.ToController, Messages);
                        Helper.CreateSyncToVcLogMessage(Task.Name + ": " + SyncObject.ModuleName, Messages, false);
                    }
                    catch (Exception Error)
                    {
                        Helper.OutputLog(Task.Name + ": " + SyncObject.ModuleName + " " + Properties.Resources.Menu_Synchronize_To_VC + " " + Properties.Resources.OUTPUT_FAILED + ": ", Error);
                    }
                }
                Ordinal++;
            }
            return totResult;
        }

        public RsActionInstruction GetProcedureCallInstruction(string ProcedureCallName)
        {
            // We need to create new procedure calls at times.
            // if its a realy spec case we need always to create.
            // Just to prevent any errors
            RsActionInstruction NewActionInstruction = CreateActionInstruction(ProcedureCallName, "default");

            //Add new Instruction if it has all ready been defined
            if (NewActionInstruction == null)
            {
                NewActionInstruction = CreateProcedureCallInstruction(ProcedureCallName);
            }
            return NewActionInstruction;
        }

        public RsActionInstruction CreateProcedureCallInstruction(string ProcedureCallName)
        {
            // Just to prevent any errors
            try
            {
                // The new description takes the procedure's name, the information text "PROC" and
                // one template named "default", so CreateActionInstruction can find it next time.
                RsActionInstructionDescription NewActionInstructionDesc = new RsActionInstructionDescription(ProcedureCallName);

                NewActionInstructionDesc.InformationText = "PROC";
           
                RsInstructionTemplate NewInstructionTemplate = new RsInstructionTemplate();
                NewInstructionTemplate.Name = "default";
                NewActionInstructionDesc.InstructionTemplates.Add(NewInstructionTemplate);

                Task.InstructionDescriptions.Add(NewActionInstructionDesc);

                // Add private attribute
                LgActionInstructionDescription Desc = new LgActionInstructionDescription(NewActionInstructionDesc);
                // The private key marks it as a procedure call description, which
                // RemovePrivateKeyIfProcCallInstructionsNotUsed later sets or removes.
                Desc.SetPrivateKey();

                return new RsActionInstruction(Task, ProcedureCallName, "default");

            }
            catch (Exception Error)
            { 
                // If this ocured a restart migth correct it,
                // Maybee sometimes RS Dont inject Ordinal Number
                Helper.OutputLog(Properties.Resources.OUTPUT_CreationOfProcCall + ": " + ProcedureCallName + " " + Properties.Resources.OUTPUT_FAILED + ": ", Error);
                // Any exception, e.g. when adding the description fails, is logged and gives null.
                return null;
            }
        }
        // Create
        public RsPathProcedure FindPartProcedure(string PartName, bool AutoCreate)
        {
            // The part name is trimmed to one less than the limit so the "m" prefix fits; with a
            // limit of 32, a 40-character name becomes "m" plus 31 characters.
            string ModuleName = "m" + Helper.TrimStringLengthKeepEnd(PartName, MaxRapidNameLength - 1, false);
            return FindPartProcedure(PartName, ModuleName, AutoCreate);
        }
        public RsPathProcedure FindPartProcedure(string PartName, string ModuleName,bool AutoCreate)
        {
            // An existing procedure is returned as is, whatever its module.
            RsPathProcedure Path = FindPathProcedure(PartName);
            if (Path != null)
            {
                return Path;
            }

            if (AutoCreate)
            {
                // Create new procedure
                if (Task.IsValidRapidNameInTaskScope(PartName))
                {
                    try
                    {
                        Path = new RsPathProcedure(PartName);
                        Task.PathProcedures.Add(Path);                        
                        Path.ModuleName = ModuleName;

                        // Set part type
                        LgPartProcedure LgPath = new LgPartProcedure(Path);
                        // New procedures are marked as part cycles.
                        LgPath.PathType = eNodeType.PartCycle;

                        // Assume create procedure starts with datadeclarations
                        if (FindGenericDataByTypeAndName("partdata", DefaultPartDataName(PartName)) != null)
                        {
                            // Set only is partdata exist 
                            LgPath.PartDataName = DefaultPartDataName(PartName);
                        }

                        return Path;
                    }
                    catch (Exception Error)
                    {
                        // If this ocured a restart migth correct it,
                        // Maybee sometimes RS Dont inject Ordinal Number
                        Helper.OutputLog(Properties.Resources.OUTPUT_CreationOf + ": " + PartName + " " + Properties.Resources.OUTPUT_FAILED + ": ", Error);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        public string DefaultPartDataName(string PartName)
        {
            // "pd_" takes three characters, so the part name is trimmed to the limit minus three,
            // keeping the total within the limit.
            return "pd_" + Helper.TrimStringLengthKeepEnd(PartName, MaxRapidNameLength - 3, false);
        }
        public string DefaultMenuDataName(string PathName, int MenuDataType)
        {
            // "md" plus the type number, e.g. type 1 gives "md1" plus the path name trimmed to the
            // limit minus three.
            return "md" + MenuDataType.ToString() + Helper.TrimStringLengthKeepEnd(PathName, MaxRapidNameLength - 3, false);
        }

        // Save PartsCycles -------------------------------------------------------------------------------
        public void SavePartCycles(TreeNode PartCyclesNode)
        {
            // A null node does nothing and keeps the saved cycles as they were.
            if(PartCyclesNode == null)
            { 
                return;
            }
            try
            {
                // Convert all data to formatted xml string
                PpCycles Cycles = new PpCycles();
                // Each child node is one part named by its text, and its children's texts are the
                // part's path names in tree order.
                for (int i = 0; i < PartCyclesNode.Nodes.Count; i++)
                {
                    TreeNode PartNode = PartCyclesNode.Nodes[i];

                    PpCycleProcNames Names = new PpCycleProcNames();
                    for (int k = 0; k < PartNode.Nodes.Count; k++)
                    {
                        Names.Add(PartNode.Nodes[k].Text);
                    }

                    PpCycle Cycle = new PpCycle(Names);
                    Cycle.PartName = PartNode.Text;
                    Cycles.Add(Cycle);
                }

                PpPartCycles PartCycles = new PpPartCycles(Cycles);
                PartCycles.TaskName = Task.Name;
 
                // Serialize info
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(PpPartCycles));
                StringBuilder sb = new StringBuilder();
                // The cycles are serialized to an XML string and stored as one string attribute on
                // the task.
                xs.Serialize(new StringWriter(sb), PartCycles);

                ObjAttributes.WriteString(Task, cKeyPartCyclesData , sb.ToString());
            }
            catch(Exception Error)
            {
                // Errors are logged and leave the stored value unchanged.
                Helper.OutputLog("SavePartCycles", Error);
            }
        }
        
        public PpPartCycles SavedPartCycles
        {
            get
            {
                try
                {
                    string Cycles = ObjAttributes.ReadString(Task, LgTask.cKeyPartCyclesData, string.Empty);
                    // Returns null when nothing has been saved.
                    if (Cycles != string.Empty)
                    {
                        System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(PpPartCycles));
                        // Deserializes the XML that SavePartCycles wrote; text that does not parse
                        // is logged and gives null.
                        return (PpPartCycles)xs.Deserialize(new StringReader(Cycles));
                    }
                    return null;
                }
                catch (Exception Error)
                {
                    Helper.OutputLog("SavedPartCycles", Error);
                    return null;
                }
            }  
        }
    }
}
