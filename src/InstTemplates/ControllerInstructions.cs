/*
 * Builds, for one RAPID task, a lookup of the procedures and data symbols found in the
 * controller's RAPID tree, and uses it to import instruction description XML files into the task.
 * The constructor fills two hashtables from controller symbol searches, labelling each procedure a
 * move or action instruction from its parameter types, and then writes the lookup to a CSV file.
 * The import methods only take files whose base name is a key in that lookup; they delete any
 * existing description of that name and pass the file to the task's process definition import. The
 * lookup is built once per instance, so later RAPID changes are seen only by a new instance.
 */
using System;
using System.Collections;
using System.IO;
using ProcessPac.ObjectLogic;
using ProcessPac.Properties;
using ABB.Robotics.RobotStudio.Stations;
using RobotStudio.Services.RobApi;
using System.Collections.Generic;
using System.Linq;
using ABB.Robotics.RobotStudio;

namespace ProcessPac.InstTemplates
{
    class ControllerInstructions
    {
        private RsTask _Task;
        /// <summary>
        /// Maps each procedure name, lowercased, to cMoveInstruction or cActionInstruction. The
        /// import methods lowercase file names before looking them up, so keys must stay lowercase.
        /// </summary>
        private Hashtable _VcInstructionList = new Hashtable();
        /// <summary>
        /// Maps each lowercased data symbol name to cRecordType. In this class it is read only by
        /// the CSV writer.
        /// </summary>
        private Hashtable _VcRecordList = new Hashtable();
        private const string cActionInstruction = "ActionInstruction";
        private const string cMoveInstruction = "MoveInstruction";
        private const string cRecordType = "RecordType";
        /// <summary>
        /// Set to true here, so every construction rewrites the CSV file.
        /// </summary>
        private bool CreateSymbolList = true;

        public ControllerInstructions(RsTask Task)
        {
            //Save task instance reference
            _Task = Task;

            //Load list of instructions in VC
            FillVcInstructionList();

            // Runs after FillVcInstructionList, so the CSV reflects the lookup that was just built
            // rather than empty tables.
            if (CreateSymbolList)
                ListAllControllerInstructions();

        }

        /// <summary>
        /// Writes one "label,name" row per lookup entry: move instructions first, then action
        /// instructions, then records.
        /// </summary>
        public void ListAllControllerInstructions()
        {
            char slash = '\\';
            RsIrc5Controller Ctrl = _Task.Parent as RsIrc5Controller;
            if (!Directory.Exists(Path.Combine(Ctrl.SystemPath, "temp")))
                Directory.CreateDirectory(Path.Combine(Ctrl.SystemPath, "temp"));

            // For a task named T_ROB1, the file is temp\Instructions_T_ROB1.csv under the
            // controller's system path.
            String _SaveFile = Path.Combine(Ctrl.SystemPath, "temp" + slash + "Instructions_" + _Task.Name + ".csv");
            Helper.DeleteFile(_SaveFile);
            using (StreamWriter output = new StreamWriter(_SaveFile))
            {
                // Hashtable enumeration order is not sorted, so rows within a group do not follow
                // name order. Two passes over the same enumerator place every move row before any
                // action row.
                IDictionaryEnumerator ie = _VcInstructionList.GetEnumerator();
                while (ie.MoveNext())
                {
                    if (ie.Value.ToString() == cMoveInstruction)
                    {
                        output.WriteLine(ie.Value.ToString() + "," + ie.Key.ToString());
                    }
                }

                // Rewinds to before the first entry, so the second pass sees the whole table
                // again.
                ie.Reset();
                while (ie.MoveNext())
                {
                    if (ie.Value.ToString() == cActionInstruction)
                    {
                        output.WriteLine(ie.Value.ToString() + "," + ie.Key.ToString());
                    }
                }

                // Every value in this table is cRecordType, so as filled here the check passes for
                // each entry.
                ie = _VcRecordList.GetEnumerator();
                while (ie.MoveNext())
                {
                    if (ie.Value.ToString() == cRecordType)
                    {
                        output.WriteLine(ie.Value.ToString() + "," + ie.Key.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Imports each *.xml file in the directory whose base name is not yet a description in the
        /// task and whose lowercased name is in the lookup. The lookup's label is not checked here,
        /// so a name labelled as a move instruction also goes through ReImportActionInstruction.
        /// </summary>
        public void ImportAllActionInstructionsFromDir(string DirectoryName)
        {
            if (Directory.Exists(DirectoryName))
            {
                string[] fileEntries = Directory.GetFiles(DirectoryName, "*.xml");
                foreach (string fileName in fileEntries)
                {
                    string InstructionName = Path.GetFileNameWithoutExtension(fileName);
                    // InstructionDescriptions.Contains receives the file name with its own casing,
                    // while the lookup is queried in lowercase.
                    if (!_Task.InstructionDescriptions.Contains(InstructionName) && _VcInstructionList.ContainsKey(InstructionName.ToLowerInvariant()))
                        ReImportActionInstruction(fileName, false);
                }
            }

        }

        /// <summary>
        /// Returns true only when the file imports without an exception and the task then reports
        /// the instruction as a valid action instruction. Names missing from the lookup return
        /// false before anything in the task is touched.
        /// </summary>
        public bool ReImportActionInstruction(String Filename, bool _showOutputMesg)
        {
            string FilePureName = Path.GetFileNameWithoutExtension(Filename);

            if (!_VcInstructionList.Contains(FilePureName.ToLower()))
            {
                if (_showOutputMesg)
                    Helper.OutputLog(LogMessageSeverity.Error, _Task.Name, Resources.OUTPUT_ActionInstruction + ": " + FilePureName +
                        " " + Resources.OUPUT_NotFoundInVC);
                return false;
            }

            bool IsImported = false;
            //Delete Instruction from station
            LgTask _sTask = new LgTask(_Task);
            // The old description is removed before the import. If the import then fails, the task
            // is left without a description of that name.
            _sTask.DeleteInstructionDescription(FilePureName);

            // Import and Update description
            if (ImportProcessDefinitionDocumentFromFile(Filename) == true && _sTask.ActionInstructionValid(FilePureName))
            {
                Helper.OutputLog(LogMessageSeverity.Information, _Task.Name, Resources.OUTPUT_ImportedActionInstruction + ": " + FilePureName);
                IsImported = true;
            }
            return IsImported;
        }

        /// <summary>
        /// Same selection as the action variant, plus a text filter that drops files whose
        /// informationText matches any of the given exclusion strings.
        /// </summary>
        public void ImportAllMoveInstructionsFromDir(String DirectoryName, string[] ExcludeInstructionOfType)
        {
            if (Directory.Exists(DirectoryName))
            {
                string[] fileEntries = Directory.GetFiles(DirectoryName, "*.xml");
                foreach (string fileName in fileEntries)
                {
                    string InstructionName = Path.GetFileNameWithoutExtension(fileName);
                    // Because of the && order, IsFileIncluded opens a file only for names the task
                    // does not already describe.
                    if (!_Task.InstructionDescriptions.Contains(InstructionName) && IsFileIncluded(fileName, ExcludeInstructionOfType) && _VcInstructionList.Contains(InstructionName.ToLower()))
                        ReImportMoveInstructionDescription(fileName, false);
                }
            }

        }

        /// <summary>
        /// Scans the XML as plain text rather than parsing it. An empty exclusion array includes
        /// the file without opening it.
        /// </summary>
        private bool IsFileIncluded(string Filename, string[] ExcludeInstructionOfType)
        {
            //look into file and find line informationText="ExcludeInstructionOfType"
            bool IsIncluded = true;
            if (ExcludeInstructionOfType.Length == 0)
            {
                return IsIncluded;
            }
            try
            {
                using (StreamReader sr = new StreamReader(Filename))
                {
                    string line;
                    // Read each file line-by-line Until info Text is found or parameter group starts (indicates Text have been passed without finding informationText=)
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Matching is by substring. For example, with exclusions {"Arc"}, a line
                        // informationText="ArcL" excludes the file.
                        if (line.Contains("informationText="))
                        {
                            for (int i = 0; i < ExcludeInstructionOfType.Length; i++)
                            {
                                if (line.Contains(ExcludeInstructionOfType[i]))
                                {
                                    IsIncluded = false;
                                    break;
                                }
                            }
                            // The scan stops at the first informationText line whether or not
                            // anything matched.
                            break;
                        }
                        else if (line.Contains("InstructionParameterGroups"))
                        {
                            //InstructionParameterGroup tag found which indicates that we have passed Information text field without finding it, so exit function
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any read error marks the file as excluded, so an unreadable file is skipped
                // rather than imported.
                IsIncluded = false;
            }
            return IsIncluded;
        }

        /// <summary>
        /// Chooses what to do from the lookup's label. Move and action labels both import the file,
        /// and any other case only deletes the existing description. Returns true only when the
        /// import call does not throw.
        /// </summary>
        public bool ReImportMoveInstructionDescription(String Filename, bool _showOutputMesg)
        {
            LgTask _sTask = new LgTask(_Task);

            //Get filename without file extension
            String InstructionName = System.IO.Path.GetFileNameWithoutExtension(Filename);

            bool isImported = false;
            // Check if it is a Move Instruction-
            switch (_VcInstructionList[InstructionName.ToLower()] as string)
            {
                case cMoveInstruction:
                    _sTask.DeleteInstructionDescription(InstructionName);
                    if (ImportProcessDefinitionDocumentFromFile(Filename) == true)
                    {
                        Helper.OutputLog(LogMessageSeverity.Information, _Task.Name, Resources.OUTPUT_ImportedMoveInstruction + ": " + InstructionName);
                        isImported = true;
                    }
                    break;
                // An action-labelled name is still imported as a move description, after a
                // warning.
                case cActionInstruction:
                    Helper.OutputLog(LogMessageSeverity.Warning, _Task.Name, "Instruction: "
                        + InstructionName + " " + Resources.OUTPUT_MightNotBeAMoveInstruction);
                    _sTask.DeleteInstructionDescription(InstructionName);
                    if (ImportProcessDefinitionDocumentFromFile(Filename) == true)
                    {
                        Helper.OutputLog(LogMessageSeverity.Information, _Task.Name, Resources.OUTPUT_ImportedMoveInstruction + ": " + InstructionName);
                        isImported = true;
                    }
                    break;
                default:
                    if (_showOutputMesg)
                    {
                        Helper.OutputLog(LogMessageSeverity.Error, _Task.Name, "Instruction: "
                            + InstructionName + " " + Resources.OUTPUT_IsNotDeclaredAsAnInstructionInVC);
                    }
                    //Delete anyway
                    _sTask.DeleteInstructionDescription(InstructionName);
                    break;
            }
            return isImported;
        }

        /// <summary>
        /// Rebuilds both tables from scratch. With no task, or with a parent that is not an IRC5
        /// controller, the tables stay empty, and every later import finds no name.
        /// </summary>
        private void FillVcInstructionList()
        {
            if (_Task == null)
                return;
            _VcInstructionList.Clear();
            _VcRecordList.Clear();

            RsIrc5Controller Ctrl = _Task.Parent as RsIrc5Controller;
            if (Ctrl == null)
                return;

            List<RobSymbol[]> moveInstructions, actionInstructions, dataRecords;
            // Passing false makes GetMoveAndActionRoutines sort procedures by parameter pattern
            // instead of labelling them all as action instructions.
            GetMoveAndActionRoutines(Ctrl, _Task.Name, out moveInstructions, out actionInstructions, false);
            GetRecords(Ctrl, _Task.Name, out dataRecords);

            // Move entries go in first, so if a name occurs in both lists it keeps the move label.
            // The Contains check also stops Hashtable.Add from throwing when different symbols
            // share a lowercased name.
            foreach (var t in moveInstructions)
            {
                // Element 0 of each array is the procedure symbol itself. The remaining elements
                // are its parameters.
                if (!_VcInstructionList.Contains(t[0].Name.ToLower()))
                    _VcInstructionList.Add(t[0].Name.ToLower(), cMoveInstruction);
            }

            foreach (var t in actionInstructions)
            {
                if (!_VcInstructionList.Contains(t[0].Name.ToLower()))
                    _VcInstructionList.Add(t[0].Name.ToLower(), cActionInstruction);
            }

            foreach (var t in dataRecords)
            {
                if (!_VcRecordList.Contains(t[0].Name.ToLower()))
                    _VcRecordList.Add(t[0].Name.ToLower(), cRecordType);
            }
        }

        /// <summary>
        /// Turns any exception from the task's import into a logged warning and a false result, so
        /// one bad file does not stop a directory import.
        /// </summary>
        private bool ImportProcessDefinitionDocumentFromFile(string FileName)
        {
            try
            {
                _Task.ImportProcessDefinitions(FileName);
                return true;
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Warning, _Task.Name + " ImportInstructionDescriptionFile: ", ex.Message);
                return false;
            }
        }

        /// <summary> Collects the procedures defined in the controller and sorts them
        /// into move and action instructions (each routine with its parameters).
        /// </summary>
        static void GetMoveAndActionRoutines(RsIrc5Controller irc5Ctrl, string taskName, out List<RobSymbol[]> moveInstructions, out List<RobSymbol[]> actionInstructions, bool useAllInstructionsAsActionInstructions)
        {
            // Runs six blocking symbol searches, merges them, then runs one parameter search per
            // procedure. The cost grows with the number of procedures found.
            RobControllerConnection rConn = irc5Ctrl.ControllerConnection.RobConnection as RobControllerConnection;
            RobSymbolSearchProperties search = new RobSymbolSearchProperties
            {
                BlockUrl = string.Format("/RAPID/{0}", taskName),
                Recursive = true,
                SearchMethod = RobSymbolSearchMethod.IncludePartialNameMatches,
                SymbolTypes = RobSymbolType.Procedure
            };

            // Finds procedures anywhere below the task's block, because Recursive is set.
            RobSymbol[] sExtMoveL = rConn.Rapid.SearchSymbols(search).Result;

            // Search the whole RAPID tree
            search.BlockUrl = "/RAPID";
            RobSymbol[] sSysPub = rConn.Rapid.SearchSymbols(search).Result;

            // The following results might include symbols that are not supported by RobotStudio and rapid server.
            // Those symbols will cause an error when you try to call GetSymbolParameters and thus they will not be processed properly at all.
            search.ClassificationKey = RobClassificationKey.ReadSystemProcedures;
            // The classification key set here stays in force for the next two searches as well,
            // until it is reset to None below.
            RobSymbol[] sSysRead = rConn.Rapid.SearchSymbols(search).Result;

            search.BlockUrl = string.Format("/RAPID/{0}", taskName);
            RobSymbol[] sTaskPub = rConn.Rapid.SearchSymbols(search).Result;

            // Turns the block into /RAPID/<task>/#SYS, still searched with the system-procedure
            // classification.
            search.BlockUrl = search.BlockUrl + "/#SYS";     // #SYS
            RobSymbol[] sTaskSys = rConn.Rapid.SearchSymbols(search).Result;

            search.ClassificationKey = RobClassificationKey.None;
            // Searches the same #SYS block again, now without a classification key.
            RobSymbol[] sTask = rConn.Rapid.SearchSymbols(search).Result;

            // Merged results pass through Distinct, which uses the symbol type's own equality, and
            // are then sorted by name. Sorting here decides which symbol's label wins when names
            // repeat.
            RobSymbol[] allSymbols = (from s in sExtMoveL.Concat(sSysPub).Concat(sSysRead).Concat(sTaskPub).Concat(sTaskSys).Concat(sTask).Distinct() 
            orderby s.Name select s).ToArray();

            moveInstructions = new List<RobSymbol[]>();
            actionInstructions = new List<RobSymbol[]>();
            for (int i = 0; i < allSymbols.Length; i++)
            {
                RobSymbolSearchProperties property = new RobSymbolSearchProperties
                {
                    BlockUrl = allSymbols[i].Url,
                    SymbolTypes = RobSymbolType.Parameter
                };

                // Two orderby clauses give a stable sort by ParameterNum, with AltParameterNum
                // breaking ties, because the last ordering becomes the primary key.
                RobSymbolParameter[] parameters = (from p in rConn.Rapid.SearchSymbols(property).Result.OfType<RobSymbolParameter>() orderby p.AltParameterNum orderby p.ParameterNum select p).ToArray();
                
                RobSymbol owner = allSymbols[i];

                // Each entry is laid out as [procedure, parameter 1, parameter 2, ...]. A
                // procedure with no parameters yields a one-element array.
                RobSymbol[] symbolAndParameters = new RobSymbol[parameters.Length + 1];
                symbolAndParameters.SetValue(owner, 0);
                for (int pn = 0; pn < parameters.Length; pn++)
                {
                    symbolAndParameters[pn + 1] = parameters[pn];
                }
                if (!useAllInstructionsAsActionInstructions)
                {
                    // MoveExtJ and ArcMoveExtJ are compared case-insensitively and treated as
                    // moves whatever their parameters are.
                    if (MayBeMoveInstruction(parameters) || string.Compare(allSymbols[i].Name, "MoveExtJ", true) == 0 || string.Compare(allSymbols[i].Name, "ArcMoveExtJ", true) == 0)
                    {
                        // Add MoveExtJ as MoveInstruction to get robot configurations working with it
                        moveInstructions.Add(symbolAndParameters);
                    }
                    else
                    {
                        actionInstructions.Add(symbolAndParameters);
                    }
                }
                else
                {
                    // With the flag set, every procedure is labelled an action instruction and no
                    // move list entries are produced.
                    actionInstructions.Add(symbolAndParameters);
                }
            }
        }

        /// <summary>
        /// Mirrors GetMoveAndActionRoutines but searches data symbols, and it never classifies
        /// them. Each entry still holds the symbol followed by any parameter symbols found under
        /// its URL.
        /// </summary>
        static void GetRecords(RsIrc5Controller irc5Ctrl, string taskName, out List<RobSymbol[]> dataRecords)
        {
            RobControllerConnection rConn = irc5Ctrl.ControllerConnection.RobConnection as RobControllerConnection;
            RobSymbolSearchProperties search = new RobSymbolSearchProperties
            {
                BlockUrl = string.Format("/RAPID/{0}", taskName),
                Recursive = true,
                SearchMethod = RobSymbolSearchMethod.IncludePartialNameMatches,
                SymbolTypes = RobSymbolType.Data
            };

            RobSymbol[] sExtMoveL = rConn.Rapid.SearchSymbols(search).Result;

            // Search the whole RAPID tree
            search.BlockUrl = "/RAPID";
            RobSymbol[] sSysPub = rConn.Rapid.SearchSymbols(search).Result;

            // The following results might include symbols that are not supported by RobotStudio and rapid server.
            // Those symbols will cause an error when you try to call GetSymbolParameters and thus they will not be processed properly at all.
            search.ClassificationKey = RobClassificationKey.ReadSystemProcedures;
            RobSymbol[] sSysRead = rConn.Rapid.SearchSymbols(search).Result;

            search.BlockUrl = string.Format("/RAPID/{0}", taskName);
            RobSymbol[] sTaskPub = rConn.Rapid.SearchSymbols(search).Result;


            // As above, the system-procedure classification key carries over to this search and to
            // the task-level one before it.
            search.BlockUrl += "/#SYS";    // #SYS
            RobSymbol[] sTaskSys = rConn.Rapid.SearchSymbols(search).Result;

            search.ClassificationKey = RobClassificationKey.None;
            RobSymbol[] sTask = rConn.Rapid.SearchSymbols(search).Result;

            RobSymbol[] allSymbols =
                (from s in sExtMoveL.Concat(sSysPub).Concat(sSysRead).Concat(sTaskPub).Concat(sTaskSys).Concat(sTask).Distinct()
                 orderby s.Name select s).ToArray();
            
            dataRecords = new List<RobSymbol[]>();

            for (int i = 0; i < allSymbols.Length; i++)
            {
                RobSymbolSearchProperties property = new RobSymbolSearchProperties
                {
                    BlockUrl = allSymbols[i].Url,
                    SymbolTypes = RobSymbolType.Parameter
                };

                // Sorted by ParameterNum first and then by AltParameterNum, for the same reason as
                // in the procedure search.
                RobSymbolParameter[] parameters = (from p in rConn.Rapid.SearchSymbols(property).Result.OfType<RobSymbolParameter>() orderby p.AltParameterNum orderby p.ParameterNum select p).ToArray();

                // Add other qualified records
                RobSymbol owner = allSymbols[i];
                RobSymbol[] symbolAndParameters = new RobSymbol[parameters.Length + 1];
                symbolAndParameters.SetValue(owner, 0);
                for (int pn = 0; pn < parameters.Length; pn++)
                {
                    symbolAndParameters[pn + 1] = parameters[pn];
                }
                dataRecords.Add(symbolAndParameters);
            }
        }

        /// <summary>
        /// Checks if RapidSymbolParameter can belong to Move Instruction 
        /// </summary>
        /// <param name="parameters">Rapid parameters with which to analyze the instruction</param>
        static bool MayBeMoveInstruction(IEnumerable<RobSymbolParameter> parameters)
        {
            bool bRobTarget = false;
            bool bJointTarget = false;
            bool bWObj = false;
            bool bTooldata = false;
            bool bPoseResult = false;
            // Only scalar parameters are checked, so an array of robtarget or tooldata does not
            // count.
            foreach (RobSymbolParameter param in parameters.Where(p => p.NumDimensions == 0))
            {
                // A wobjdata parameter counts whether it is required or optional.
                if (string.Compare("wobjdata", param.DataType, true) == 0)
                {
                    bWObj = true;
                }
                else if (param.Required)
                {
                    if (string.Compare("robtarget", param.DataType, true) == 0)
                    {
                        bRobTarget = true;
                    }
                    if (string.Compare("jointtarget", param.DataType, true) == 0)
                    {
                        bJointTarget = true;
                    }
                    if (string.Compare("tooldata", param.DataType, true) == 0)
                    {
                        bTooldata = true;
                    }
                }
                else
                {
                    // Only an optional pose parameter named Result, compared case-insensitively,
                    // rules out a move instruction.
                    if (string.Compare("pose", param.DataType, true) == 0)
                    {
                        if (string.Compare("Result", param.Name, true) == 0)
                            bPoseResult = true;
                    }
                }
            }

            // Example trace: required robtarget and tooldata plus an optional wobjdata give true.
            // Required jointtarget and tooldata with no wobjdata also give true through the else
            // branch. A required robtarget without any wobjdata gives false.
            if (bRobTarget)
            {
                return bWObj && bTooldata && !bPoseResult;
            }
            else
            {
                return bJointTarget && bTooldata && !bPoseResult;
            }
        }
    }
}
