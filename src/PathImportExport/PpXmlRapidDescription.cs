/*
 * Builds an in-memory description of RAPID path procedures for export and import: named procedures
 * holding move and action instruction descriptions, plus optional part, path and process-section
 * headers and the generic data the instructions refer to. Instructions come in from a whole path
 * procedure (AddPath), from a range selected in a path list view (AddPathViewItems), or from raw
 * frames (AddLinInstruction, AddCircInstruction). Each of these appends to a
 * PpProcedureDescription held in ProcedureDescriptions. Move and action instructions pass through
 * AddMoveInstruction or AddActionInstruction, which filter their arguments and add referenced
 * generic data declarations to the shared GenericDataDescriptions list. Query methods then walk
 * ProcedureDescriptions and the two called-procedure lists to check templates against a task,
 * report paths to create, and collect tool and work object names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;
using ProcessPac.OtherForms;
using ProcessPac.TreeViewNodeData;
using ProcessPac.Properties;

namespace ProcessPac.PathImportExport
{
    #region PpXmlRapidDescription

    /// <summary>
    /// Public data holder whose fields are filled by its constructors and Add methods and then read
    /// field by field; FileType is derived from which of the three header fields is non-null.
    /// </summary>
    public class PpXmlRapidDescription
    {
        #region Public Fields

        /// <summary>
        /// Set to 1 by both constructors and not changed anywhere else in this class.
        /// </summary>
        public int FileVersion;
        public string Description = "";
        public string StationName = "";
        public string ControllerName = "";
        public string TaskName = "";
        /// <summary>
        /// Keeps the default of 2 unless the export-control constructor copies a different value.
        /// </summary>
        public int MechanismType = 2;
        /// <summary>
        /// MotionTypeFirstProcessSegment inspects procedures only when this equals 4.
        /// </summary>
        public int ReferenceType;
        public string ReferenceName;
        /// <summary>
        /// Reference frame that AddPath(RsPathProcedure) and AddPathViewItems pass on when
        /// converting targets; it can only be written, through the Reference property, so it must
        /// be assigned before those calls if a specific frame is wanted.
        /// </summary>
        private Matrix4 _Reference;
        /// <summary>
        /// Header fields: null means that section is absent, and FileType tests them in the order
        /// part, path, process section.
        /// </summary>
        public PpPartDescription PartDescription = null;
        public PpPathDescription PathDescription = null;
        public PpProcessSectionDescription ProcessSectionDescription = null;
        /// <summary>
        /// Created lazily by AddMoveInstruction or AddActionInstruction when the first referenced
        /// generic data declaration is found; stays null if no instruction references one.
        /// </summary>
        public PpGenericDataDescriptions GenericDataDescriptions = null;
        /// <summary>
        /// Main procedure list; the Add methods create it on first use, so it is null until
        /// something has been added.
        /// </summary>
        public PpProcedureDescriptions ProcedureDescriptions = null;
        /// <summary>
        /// Filled by the export-control constructor with one name-only procedure per included path;
        /// read together with the main list by AllTemplatesPresent, ServicePathsToCreate and the
        /// name-collection methods.
        /// </summary>
        public PpProcedureDescriptions CalledProcedureDescriptionsA = null;
        /// <summary>
        /// Not filled anywhere in this class, but every query that walks
        /// CalledProcedureDescriptionsA also walks this list when it is non-null.
        /// </summary>
        public PpProcedureDescriptions CalledProcedureDescriptionsB = null;

        #endregion Public Fields

        /// <summary>
        /// Leaves every description list and header null, so the Apply methods must not be called
        /// until ProcedureDescriptions has been created.
        /// </summary>
        public PpXmlRapidDescription()
        {
            FileVersion = 1;
        }

        /// <summary>
        /// Copies the header settings and section descriptions from the export control;
        /// ProcedureDescriptions stays null and is filled later by the Add methods.
        /// </summary>
        public PpXmlRapidDescription(ucExportPath ExportPath)
        {
            FileVersion = 1;
            Description = ExportPath.Description;
            StationName = ExportPath.StationName;
            ControllerName = ExportPath.ControllerName;
            TaskName = ExportPath.TaskName;
            MechanismType = ExportPath.MechanismType;
            ReferenceType = ExportPath.ReferenceType;
            ReferenceName = ExportPath.ReferenceName;
            // Assigned through the write-only Reference property, which stores into _Reference.
            Reference = ExportPath.Reference;
            PartDescription = ExportPath.PartDescription;
            PathDescription = ExportPath.PathDescription;
            ProcessSectionDescription = ExportPath.ProcessSectionDescription;
            // Each entry is cast to string, so IncludedPaths must return path names; with no
            // entries CalledProcedureDescriptionsA stays null.
            ArrayList Paths = ExportPath.IncludedPaths();
            if (Paths.Count > 0)
            {
                CalledProcedureDescriptionsA = new PpProcedureDescriptions();
                for (int p = 0; p < Paths.Count; p++)
                {
                    CalledProcedureDescriptionsA.Add(new PpProcedureDescription((string)Paths[p]));
                }
            }
        }

        /// <summary>
        /// Write-only property; the stored frame is read only inside this class.
        /// </summary>
        public Matrix4 Reference
        {
            set
            { _Reference = value; }
        }

        //--------------------------------------------------------
        // FileType
        //
        //--------------------------------------------------------
        public int FileType
        {
            get
            {
                // Checked in priority order, so a description with both a part and a path header
                // reports 4; with no header at all the result is 2.
                if (PartDescription != null)
                    return 4;
                else if (PathDescription != null)
                    return 3;
                else if (ProcessSectionDescription != null)
                    return 1;
                else
                    return 2;
            }
        }

        //--------------------------------------------------------
        // MotionTypeFirstProcessSegment
        //
        //--------------------------------------------------------
        public int MotionTypeFirstProcessSegment
        {
            get
            {
                // Returned unchanged when ProcedureDescriptions is null or empty, when
                // ReferenceType is not 4, or when no matching instruction follows a type-32
                // instruction.
                int MotionType = 1;

                // The null test comes first, so Count is only read on an existing list.
                if ((ProcedureDescriptions != null) && (ReferenceType == 4) && (ProcedureDescriptions.Count > 0))
                {
                    PpProcedureDescription ProcDescription = ProcedureDescriptions[0];
                    bool FoundProcess = false;
                    // Only the first procedure is scanned, and only motion instructions count. A
                    // type-32 instruction sets the flag, and the next type-64 or type-128
                    // instruction after it supplies the result. Example: types [64, 32, 128]
                    // return the motion type of the 128 instruction, because the leading 64 comes
                    // before the flag is set.
                    foreach (PpInstructionDescription InstDescription in ProcDescription.InstructionList)
                        if (InstDescription.IsMotionInstruction)
                        {
                            if (InstDescription.InstructionType == 32)
                                FoundProcess = true;
                            else if (FoundProcess && ((InstDescription.InstructionType == 64) || (InstDescription.InstructionType == 128)))
                            {
                                MotionType = InstDescription.TargetData.MotionType;
                                break;
                            }
                        }
                }

                return MotionType;
            }
        }

        //--------------------------------------------------------
        //ApplyNewProcess
        //
        //--------------------------------------------------------
        public void ApplyNewProcess(Process NewProcess)
        {
            // Forwards the new process to every procedure in the main list only; the
            // called-procedure lists are untouched. ProcedureDescriptions must be non-null,
            // because foreach over null throws NullReferenceException.
            foreach (PpProcedureDescription ProDescription in ProcedureDescriptions)
            {
                ProDescription.ApplyNewProcess(NewProcess);
            }
        }

        //--------------------------------------------------------
        // ApplyOffsetAngleOnProcessSection
        //
        //--------------------------------------------------------
        public void ApplyOffsetAngleOnProcessSection(Vector3 Offset, Vector3 AngleXYS)
        {
            // Forwards offset and angles to each main procedure, which does the per-instruction
            // work; the same non-null precondition on ProcedureDescriptions applies.
            foreach (PpProcedureDescription ProDescription in ProcedureDescriptions)
            {
                ProDescription.ApplyOffsetAngleOnProcessSection(Offset, AngleXYS);
            }
        }

        //--------------------------------------------------------
        // ApplyApproachPointSetings
        //
        //--------------------------------------------------------
        public void ApplyApproachPointSetings(Process Process, bool AddApproach, Vector3 ApproachOffset)
        {
            // Per-procedure forwarding of the approach settings; the called-procedure lists are
            // not changed.
            foreach (PpProcedureDescription ProDescription in ProcedureDescriptions)
            {
                ProDescription.ApplyApproachPointSetings(Process, AddApproach, ApproachOffset);
            }
        }

        //--------------------------------------------------------
        // ApplyDepartPointSetings
        //
        //--------------------------------------------------------
        public void ApplyDepartPointSetings(Process Process, bool AddDepart, Vector3 DepartOffset)
        {
            // Per-procedure forwarding of the depart settings; same precondition and scope as the
            // approach variant.
            foreach (PpProcedureDescription ProDescription in ProcedureDescriptions)
            {
                ProDescription.ApplyDepartPointSetings(Process, AddDepart, DepartOffset);
            }
        }

        //--------------------------------------------------------
        // AllTemplatesPresent
        //
        //--------------------------------------------------------
        public bool AllTemplatesPresent(RsTask Task, ArrayList MissingTemplates)
        {
            // All three lists are checked even after a failure, so MissingTemplates collects every
            // missing entry from every list rather than stopping at the first.
            bool RetValue = true;

            if (ProcedureDescriptions != null)
            {
                if (!TemplatesPresent(Task, MissingTemplates, ProcedureDescriptions))
                    RetValue = false;
            }
            if (CalledProcedureDescriptionsA != null)
            {
                if (!TemplatesPresent(Task, MissingTemplates, CalledProcedureDescriptionsA))
                    RetValue = false;
            }
            if (CalledProcedureDescriptionsB != null)
            {
                if (!TemplatesPresent(Task, MissingTemplates, CalledProcedureDescriptionsB))
                    RetValue = false;
            }

            return RetValue;
        }
        /// <summary>
        /// For each instruction in each procedure, decides whether the task can supply its
        /// template, appending a readable entry to MissingTemplates for each one it cannot.
        /// </summary>
        private bool TemplatesPresent(RsTask Task, ArrayList MissingTemplates, PpProcedureDescriptions ProcDescriptions)
        {
            bool RetValue = true;
            // Overwritten for each instruction before use, so the label always matches the branch
            // that the instruction took.
            string InstructionTypeText = "";

            foreach (PpProcedureDescription ProcDescription in ProcDescriptions)
            {
                foreach (PpInstructionDescription InstDescription in ProcDescription.InstructionList)
                {
                    bool Found = false;

                    // Motion instructions need a process definition with the instruction's
                    // definition name, then a template whose name matches exactly with
                    // case-sensitive ==; a missing definition leaves Found false.
                    if (InstDescription.IsMotionInstruction)
                    {
                        InstructionTypeText = "Process definition: ";
                        if (Task.ProcessDefinitions.Contains(InstDescription.ProcessDefinitionName))
                        {
                            RsProcessDefinition ProcessDefinition = Task.ProcessDefinitions[InstDescription.ProcessDefinitionName];

                            for (int t = 0; t < ProcessDefinition.ProcessTemplates.Count; t++)
                                if (ProcessDefinition.ProcessTemplates[t].Name == InstDescription.ProcessTemplateName)
                                {
                                    Found = true;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        InstructionTypeText = "Action instruction: ";
                        // Path procedure calls are accepted without any lookup in the task.
                        if (InstDescription.IsPathProcedureCall)
                        {
                            Found = true;
                        }
                        else if (Task.InstructionDescriptions.Contains(InstDescription.ProcessDefinitionName) && (Task.InstructionDescriptions[InstDescription.ProcessDefinitionName] is RsActionInstructionDescription))
                        {
                            // The name must exist among the task's instruction descriptions and be
                            // an RsActionInstructionDescription; any other description type leaves
                            // Found false and the instruction is reported.
                            RsActionInstructionDescription ProcessDefinition = ((RsActionInstructionDescription)Task.InstructionDescriptions[InstDescription.ProcessDefinitionName]);

                            for (int t = 0; t < ProcessDefinition.InstructionTemplates.Count; t++)
                                if (ProcessDefinition.InstructionTemplates[t].Name == InstDescription.ProcessTemplateName)
                                {
                                    Found = true;
                                    break;
                                }
                        }
                    }

                    // Entries read "label + definition : template". Duplicates are not filtered,
                    // so two instructions using the same missing template produce two entries.
                    if (!Found)
                    {
                        RetValue = false;
                        MissingTemplates.Add(InstructionTypeText + InstDescription.ProcessDefinitionName + " : " + InstDescription.ProcessTemplateName);
                    }
                }
            }

            return RetValue;
        }

        //--------------------------------------------------------
        // ServicePathsToCreate
        //
        //--------------------------------------------------------
        public bool ServicePathsToCreate(RsTask Task, ArrayList MissingPaths)
        {
            // The count is recorded so the result reflects only names added by this call, not
            // entries the caller already placed in MissingPaths.
            LgTask LgTask = new LgTask(Task);
            int MissingPathsCountBefore = MissingPaths.Count;

            if ((CalledProcedureDescriptionsA != null) && (CalledProcedureDescriptionsA.Count > 0))
            {
                foreach (PpProcedureDescription PathDescription in CalledProcedureDescriptionsA)
                {
                    // Only procedures marked IsCompletePath are considered; each name that
                    // LgTask.IsValidPathName accepts with an empty first argument is added to
                    // MissingPaths.
                    if (PathDescription.IsCompletePath)
                    {
                        if (LgTask.IsValidPathName("", PathDescription.ProcName))
                            MissingPaths.Add(PathDescription.ProcName);

                        // For part files, a complete path named as the part's before-path or
                        // after-path that already exists in its module logs a warning when its
                        // path type is not ServiceCycle. This only logs; MissingPaths is not
                        // changed. PartDescription is non-null here, because FileType 4 requires
                        // it.
                        if (FileType == 4)
                        {
                            if ((PathDescription.ProcName == this.PartDescription.PathBeforeName) || (PathDescription.ProcName == this.PartDescription.PathAfterName))
                            {
                                if (Task.FindPathProcedureFromModuleScope(PathDescription.ProcName, PathDescription.ModuleName) != null)
                                {
                                    RsPathProcedure foundPath = Task.FindPathProcedureFromModuleScope(PathDescription.ProcName, PathDescription.ModuleName);
                                    if (foundPath != null)
                                    {
                                        if (new LgPath(foundPath).PathType != eNodeType.ServiceCycle)
                                        {
                                            if (PathDescription.ProcName == this.PartDescription.PathBeforeName)
                                                Helper.OutputLog(LogMessageSeverity.Warning, Resources.MSG_ImportProblem + ": ", PathDescription.ProcName + " " + Resources.MSG_PartProgram_PathBefore);
                                            else
                                                Helper.OutputLog(LogMessageSeverity.Warning, Resources.MSG_ImportProblem + ": ", PathDescription.ProcName + " " + Resources.MSG_PartProgram_PathAfter);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The B list gets the same completeness and name check but no part before/after check.
            if ((CalledProcedureDescriptionsB != null) && (CalledProcedureDescriptionsB.Count > 0))
            {
                foreach (PpProcedureDescription PathDescription in CalledProcedureDescriptionsB)
                    if (PathDescription.IsCompletePath)
                        if (LgTask.IsValidPathName("", PathDescription.ProcName))
                            MissingPaths.Add(PathDescription.ProcName);
            }

            // True only if at least one name was appended during this call.
            if (MissingPathsCountBefore < MissingPaths.Count)
                return true;

            return false;
        }

        //--------------------------------------------------------
        // AddLinInstruction
        //
        //--------------------------------------------------------
        public void AddLinInstruction(string ToolName, string WobjName, Matrix4 ToPointRCS, int InstructionType)
        {
            // Creating the process-section header here makes FileType return 1 unless a part or
            // path header is also set.
            if (ProcessSectionDescription == null)
                ProcessSectionDescription = new PpProcessSectionDescription();

            PpInstructionDescription InstructionDescription;
            PpTargetDescription TargetDataToFrame;

            // On first use, creates the list with one unnamed procedure; every line and circle
            // instruction added this way goes into procedure index 0.
            if (ProcedureDescriptions == null)
            {
                this.ProcedureDescriptions = new PpProcedureDescriptions();
                PpProcedureDescription ProcedureDescription = new PpProcedureDescription();
                this.ProcedureDescriptions.Add(ProcedureDescription);
            }

            PpProcedureDescription ProcedureDescriptionLin = ProcedureDescriptions[0];


            InstructionDescription = new PpInstructionDescription();
            InstructionDescription.InstructionType = InstructionType;

            // The target is built from the bare frame, and PpTargetData receives motion type 1. No
            // process definition or template name is set on the instruction, only its type.
            TargetDataToFrame = new PpTargetDescription(new ReferenceFrameData(ToPointRCS));
            InstructionDescription.TargetData = new PpTargetData(TargetDataToFrame, 1, ToolName, WobjName);

            ProcedureDescriptionLin.InstructionList.Add(InstructionDescription);
        }



        //--------------------------------------------------------
        // UsedToolName();
        //
        //--------------------------------------------------------
        public string UsedToolName()
        {
            // Searches only the main procedures and returns a name only when exactly one distinct
            // name was found. Example: tools "t1" and "t2" give string.Empty, as does no tool at
            // all.
            ArrayList ToolNames = UsedToolNames(false);
            if (ToolNames.Count == 1)
                return (string)ToolNames[0];

            return string.Empty;
        }
        /// <summary>
        /// Searches the main list and both called-procedure lists.
        /// </summary>
        public ArrayList UsedToolNames()
        {
            return UsedToolNames(true);
        }
        public ArrayList UsedToolNames(bool SearchAll)
        {
            ArrayList ToolNames = new ArrayList();

            // Names are kept in first-seen order: main procedures first, then list A, then list B.
            if (ProcedureDescriptions != null)
                GetToolNames(this.ProcedureDescriptions, ToolNames);
            if (SearchAll)
            {
                if (this.CalledProcedureDescriptionsA != null)
                    GetToolNames(this.CalledProcedureDescriptionsA, ToolNames);
                if (this.CalledProcedureDescriptionsB != null)
                    GetToolNames(this.CalledProcedureDescriptionsB, ToolNames);
            }

            return ToolNames;
        }
        /// <summary>
        /// Motion instructions contribute their target's non-empty ToolName, and arguments whose
        /// type is "tooldata" in any letter case contribute their value. ArrayList.Contains uses
        /// string equality, so "Tool1" and "tool1" are both kept.
        /// </summary>
        private void GetToolNames(PpProcedureDescriptions ProcDescriptions, ArrayList ToolNames)
        {
            foreach (PpProcedureDescription ProcedureDescription in ProcDescriptions)
                foreach (PpInstructionDescription InstDescription in ProcedureDescription.InstructionList)
                {
                    // Search in motion instructions
                    if (InstDescription.IsMotionInstruction)
                        if ((!ToolNames.Contains(InstDescription.TargetData.ToolName)) && (InstDescription.TargetData.ToolName != ""))
                            ToolNames.Add(InstDescription.TargetData.ToolName);

                    // Search in serving instructions
                    if (InstDescription.Arguments.Count > 0)
                        foreach (PpArgumentDecription ArgumentDescription in InstDescription.Arguments)
                            if (ArgumentDescription.DataType.ToLower() == "tooldata")
                                if (!ToolNames.Contains(ArgumentDescription.ArgumentValue))
                                    ToolNames.Add(ArgumentDescription.ArgumentValue);
                }
        }

        //--------------------------------------------------------
        // UsedWorkObjectName();
        //
        //--------------------------------------------------------
        public string UsedWorkObjectName()
        {
            // Same rule as UsedToolName: exactly one distinct work object name in the main
            // procedures gives that name; zero or several give string.Empty.
            ArrayList WorkObjectNames = UsedWorkObjectNames(false);
            if (WorkObjectNames.Count == 1)
                return (string)WorkObjectNames[0];

            return string.Empty;
        }
        /// <summary>
        /// Covers the main list and both called-procedure lists.
        /// </summary>
        public ArrayList UsedWorkObjectNames()
        {
            return UsedWorkObjectNames(true);
        }
        /// <summary>
        /// Same traversal and ordering as UsedToolNames, applied to work object names.
        /// </summary>
        public ArrayList UsedWorkObjectNames(bool SearchAll)
        {
            ArrayList WorkObjectNames = new ArrayList();

            if (ProcedureDescriptions != null)
                GetWorkObjectNames(this.ProcedureDescriptions, WorkObjectNames);
            if (SearchAll)
            {
                if (this.CalledProcedureDescriptionsA != null)
                    GetWorkObjectNames(this.CalledProcedureDescriptionsA, WorkObjectNames);
                if (this.CalledProcedureDescriptionsB != null)
                    GetWorkObjectNames(this.CalledProcedureDescriptionsB, WorkObjectNames);
            }

            return WorkObjectNames;
        }
        /// <summary>
        /// Motion targets contribute a non-empty WorkObjectName, and "wobjdata" arguments
        /// (case-insensitive type) contribute their value; repeated names are skipped with a
        /// case-sensitive comparison.
        /// </summary>
        private void GetWorkObjectNames(PpProcedureDescriptions ProcDescriptions, ArrayList WorkObjectNames)
        {
            foreach (PpProcedureDescription ProcedureDescription in ProcDescriptions)
                foreach (PpInstructionDescription InstDescription in ProcedureDescription.InstructionList)
                {
                    // Search in motion instructions
                    if (InstDescription.IsMotionInstruction)
                        if ((!WorkObjectNames.Contains(InstDescription.TargetData.WorkObjectName)) && (InstDescription.TargetData.WorkObjectName != ""))
                            WorkObjectNames.Add(InstDescription.TargetData.WorkObjectName);

                    // Search in serving instructions
                    if (InstDescription.Arguments.Count > 0)
                        foreach (PpArgumentDecription ArgumentDescription in InstDescription.Arguments)
                            if (ArgumentDescription.DataType.ToLower() == "wobjdata")
                                if (!WorkObjectNames.Contains(ArgumentDescription.ArgumentValue))
                                    WorkObjectNames.Add(ArgumentDescription.ArgumentValue);
                }
        }

        //-------------------------------------------------------------------
        // AddPath
        //
        //-------------------------------------------------------------------
        public void AddPath(RsPathProcedure PathProcedure)
        {
            // Appends a procedure named after the path, then fills it using the stored _Reference
            // frame.
            if (ProcedureDescriptions == null)
                ProcedureDescriptions = new PpProcedureDescriptions();

            PpProcedureDescription ProcedureDescription = new PpProcedureDescription(PathProcedure.Name);

            ProcedureDescriptions.Add(ProcedureDescription);

            AddPath(ProcedureDescription, PathProcedure, _Reference);

        }
        /// <summary>
        /// Marking the procedure complete is what makes ServicePathsToCreate consider it later.
        /// </summary>
        public void AddPath(PpProcedureDescription ProcedureDescription, RsPathProcedure PathProcedure, Matrix4 Reference)
        {
            ProcedureDescription.IsCompletePath = true;

            // The task is resolved from the path procedure, so the generic data lookups in the Add
            // helpers search the path's own task.
            LgTask LgTask = new LgTask(LgTask.GetRsTask(PathProcedure));
            LgPath LgPath = new LgPath(PathProcedure);
            ProcedureDescription.ModuleName = LgPath.Path.ModuleName;
            ProcedureDescription.PathType = LgPath.PathType;
            ProcedureDescription.SyncAsInlineDataSetting = LgPath.SyncAsInlineDataSetting;
            // Walks the instructions in path order. Move instructions are validated first, action
            // instructions are always passed on, and instructions of any other kind are ignored.
            for (int k = 0; k < LgPath.Path.Instructions.Count; k++)
            {
                if (LgPath.Path.Instructions[k] is RsMoveInstruction)
                {
                    LgMoveInstruction LgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)LgPath.Path.Instructions[k]);
                    bool AddInstruction = true;
                    // A cartesian move needs a valid to-point, plus a valid circle point if it has
                    // one or otherwise a valid via point if it has one. A joint move needs a valid
                    // joint target and a valid via point if present. A move with neither a
                    // to-point nor a joint position is dropped. Dropped moves give no message.
                    if (LgMoveInstruction.HasToPoint)
                    {
                        if (LgMoveInstruction.ToPointValid)
                        {
                            if (LgMoveInstruction.HasCircPoint)
                            {
                                if (!LgMoveInstruction.CirclePointValid())
                                    AddInstruction = false;
                            }
                            else if (LgMoveInstruction.HasViaPoint)
                            {
                                if (!LgMoveInstruction.ViaPointValid())
                                    AddInstruction = false;
                            }
                        }
                        else
                            AddInstruction = false;
                    }
                    else if (LgMoveInstruction.HasJointPos)
                    {
                        if (LgMoveInstruction.JointTargetValid)
                        {
                            if (LgMoveInstruction.HasViaPoint)
                            {
                                if (!LgMoveInstruction.ViaPointValid())
                                    AddInstruction = false;
                            }
                        }
                        else
                            AddInstruction = false;
                    }
                    else
                        AddInstruction = false;

                    if (AddInstruction)
                        AddMoveInstruction(LgTask, ProcedureDescription, LgMoveInstruction, Reference, false);
                }
                else if (LgPath.Path.Instructions[k] is RsActionInstruction)
                {
                    // IsProcessSection is passed as false here, so multimove instructions are not
                    // filtered when exporting a whole path.
                    LgActionInstruction LgActionInstruction = new LgActionInstruction((RsActionInstruction)LgPath.Path.Instructions[k]);
                    AddActionInstruction(LgTask, ProcedureDescription, LgActionInstruction, false);
                }
            }
        }

        //--------------------------------------------------------
        // AddPathViewItems
        //
        //--------------------------------------------------------
        public bool AddPathViewItems(ppUserControls.ItemListView View)
        {
            // Returns false when the process bounds around the active item cannot be found; in
            // that case ProcedureDescriptions may have been created while nothing was added to it.
            if (ProcedureDescriptions == null)
                ProcedureDescriptions = new PpProcedureDescriptions();

            LgTask LgTask = new LgTask(View.RsData);

            PpProcedureDescription ProcedureDescription = new PpProcedureDescription();
            // By default the exported range is the view's selected index span, inclusive at both
            // ends.
            int StartIndex = View.SelectedIndexMin;
            int StopIndex = View.SelectedIndexMax;

            // With no range selected and an active item of instruction type 32, the range is
            // widened to the start and end items of the process around the active item. Either
            // lookup returning null aborts the call.
            if ((!View.RangeSelected) && (View.ActivePathItem.InstructionType == 32))
            {
                PathItem StartItem = View.GetStartOfProcessItem(View.ActivePathItem.Index, true);
                if (StartItem == null)
                    return false;

                StartIndex = StartItem.Index;

                PathItem StopItem = View.GetEndOfProcessItem(View.ActivePathItem.Index, true);
                if (StopItem == null)
                    return false;

                StopIndex = StopItem.Index;
            }

            // Read once before the loop, so the process-section header must already be set for
            // process-section filtering to apply to this export.
            bool IsProcessSection = (ProcessSectionDescription != null);

            // Indices without an item and items flagged PriorPath are skipped.
            for (int k = StartIndex; k <= StopIndex; k++)
            {
                PathItem Item = View.GetPathItemByIndex(k);
                if (Item != null)
                    if (!Item.PriorPath)
                    {
                        // Rows for circle, via and via-joint targets are skipped;
                        // AddMoveInstruction reads those points from the move instruction itself.
                        if ((Item.IsMotionInst) && (!Item.IsCircTarget) && (!Item.IsViaTarget) && (!Item.IsViaJointPos))
                        {
                            LgMoveInstruction LgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex]);
                            AddMoveInstruction(LgTask, ProcedureDescription, LgMoveInstruction, _Reference, IsProcessSection);
                        }
                        else if (Item.ItemType >= 8)
                        {

                            // Items with ItemType 8 or higher are cast to action instructions
                            // through the instruction index on their path procedure.
                            LgActionInstruction LgActionInstruction = new LgActionInstruction((RsActionInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex]);

                            AddActionInstruction(LgTask, ProcedureDescription, LgActionInstruction, IsProcessSection);
                        }
                    }
            }

            // The procedure is unnamed and is appended even when no item in the range produced an
            // instruction.
            this.ProcedureDescriptions.Add(ProcedureDescription);

            return true;
        }

        //--------------------------------------------------------
        // AddMoveInstruction
        //
        // NOTE! Do not change the EnableX() without testing the GUI!
        //--------------------------------------------------------
        private void AddMoveInstruction(LgTask lgTask,
                                        PpProcedureDescription ProcDescription,
                                        LgMoveInstruction lgMoveInstruction,
                                        Matrix4 Reference,
                                        bool IsProcessSection)
        {
            // EnableMotionTarget only decides whether arguments are copied; the instruction and
            // its target are still added. EnableExtraInfo blocks syncident arguments during
            // process-section export.
            bool EnableMotionTarget = true;
            bool EnableExtraInfo = !IsProcessSection;

            // A null argument array shows a user message and returns early, so the instruction is
            // not added to the procedure at all.
            PpInstructionArgumentData[] ppInstructionArgumentDatas = lgMoveInstruction.GetPpInstructionArgumentDatas();
            if (ppInstructionArgumentDatas == null)
            {
                new UserMessage("Export problem", lgMoveInstruction.ErrorMessage);
                return;
            }

            PpInstructionDescription InstructionDescription = new PpInstructionDescription(lgMoveInstruction.InstructionType,
                                                                                           lgMoveInstruction.MoveInstruction.ProcessDefinitionName,
                                                                                           lgMoveInstruction.MoveInstruction.ProcessTemplateName);

            // Cartesian branch; a null to-point leaves TargetData unset, but the instruction is
            // still appended at the end of the method.
            if (lgMoveInstruction.HasToPoint)
            {
                // ToPoint
                RsTarget ToRsTarget = lgMoveInstruction.ToPoint;
                if (ToRsTarget != null)
                {
                    // In process-section export, a to-target that is itself a process-section or
                    // approach/depart target suppresses all argument copying for this instruction.
                    if (IsProcessSection)
                    {
                        ProcessPac.ObjectLogic.LgTarget lgTarget = new ProcessPac.ObjectLogic.LgTarget(ToRsTarget);
                        if (lgTarget.IsProcessSection || lgTarget.IsApproachDepart)
                            EnableMotionTarget = false;
                    }
                    
                    // Targets are expressed against the given reference frame; circle and via
                    // points below use the same frame.
                    PpTargetDescription ToTarget = new PpTargetDescription(ToRsTarget, Reference);
                    InstructionDescription.TargetData = new PpTargetData(ToTarget,
                                                                         (int)lgMoveInstruction.MotionType,
                                                                         lgMoveInstruction.ToolName,
                                                                         lgMoveInstruction.WObjName);

                    // The circle and via checks are independent, so an instruction that reports
                    // both gets both points.
                    if (lgMoveInstruction.HasCircPoint)
                    {
                        // CircPoint
                        RsTarget CircRsTarget = lgMoveInstruction.CircPoint;
                        if (CircRsTarget != null)
                        {
                            PpTargetDescription CircPoint = new PpTargetDescription(CircRsTarget, Reference);
                            InstructionDescription.TargetData.CircPoint = CircPoint;
                        }
                    }
                    if (lgMoveInstruction.HasViaPoint)
                    {
                        // Viapoint
                        RsTarget ViaRsTarget = lgMoveInstruction.ViaPoint;
                        if (ViaRsTarget != null)
                        {
                            PpTargetDescription ViaPoint = new PpTargetDescription(ViaRsTarget, Reference);
                            InstructionDescription.TargetData.ViaPoint = ViaPoint;
                        }
                    }
                }
            }
            else if (lgMoveInstruction.HasJointPos)
            {
                // Joint branch: a tool name is recorded only when the instruction carries
                // tooldata, and that same flag is passed to both joint target descriptions.
                RsJointTarget JointRsTarget = lgMoveInstruction.JointTarget;
                if (JointRsTarget != null)
                {
                    bool ToolDataActive = false;
                    string ToolName = "";
                    if (lgMoveInstruction.HasToolData())
                    {
                        ToolName = lgMoveInstruction.ToolName;
                        ToolDataActive = true;
                    }
                    string wObjName = "";
                    if (lgMoveInstruction.HasWobjData())
                        wObjName = lgMoveInstruction.WObjName;

                    InstructionDescription.TargetData = new PpTargetData(new PpJointTargetDescription(JointRsTarget, ToolDataActive), (int)lgMoveInstruction.MotionType, ToolName, wObjName);

                    if (lgMoveInstruction.HasViaPoint)
                    {
                        // Via joint position
                        RsJointTarget JointViaRsTarget = lgMoveInstruction.ViaJointTarget;
                        if (JointViaRsTarget != null)
                        {
                            InstructionDescription.TargetData.ViaJointPoint = new PpJointTargetDescription(JointViaRsTarget, ToolDataActive);
                        }
                    }
                }
            }

            // Argument filtering runs only when motion targets are enabled; each argument must be
            // Enabled and must not be a point argument.
            if (EnableMotionTarget)
            {
                for (int k = 0; k < ppInstructionArgumentDatas.Length; k++)
                { 
                    PpInstructionArgumentData ppInstructionArgumentData = ppInstructionArgumentDatas[k];
                    if (ppInstructionArgumentData.Enabled)
                    {
                        // Point arguments are skipped, and tooldata and wobjdata are excluded
                        // because the tool and work object already live in TargetData.
                        if (ppInstructionArgumentData.PointType == RsPointType.None)
                        { 

                            // add arguments to instruction
                            if (ppInstructionArgumentData.DataType != "tooldata" &&
                                ppInstructionArgumentData.DataType != "wobjdata")
                            {
                                // Switch arguments are recorded with an empty value regardless of
                                // what the instruction holds.
                                if (ppInstructionArgumentData.DataType.ToLower() == "switch")
                                {
                                    // The value of a switch is ignored
                                    InstructionDescription.Arguments.Add(new PpArgumentDecription(ppInstructionArgumentData.DataType,
                                                                                                  ppInstructionArgumentData.ParameterName,
                                                                                                  ""));
                                }

                                // syncident values are kept only outside process-section export
                                // and when non-empty; every other type needs a non-empty value to
                                // be kept.
                                if (ppInstructionArgumentData.DataType.ToLower() == "syncident")
                                {
                                    if ((EnableExtraInfo) && (ppInstructionArgumentData.Value.Length > 0))
                                        InstructionDescription.Arguments.Add(new PpArgumentDecription(ppInstructionArgumentData.DataType,
                                                                                                  ppInstructionArgumentData.ParameterName,
                                                                                                  ppInstructionArgumentData.Value));
                                }
                                else if (ppInstructionArgumentData.Value.Length > 0)
                                {
                                    InstructionDescription.Arguments.Add(new PpArgumentDecription(ppInstructionArgumentData.DataType,
                                                                                                  ppInstructionArgumentData.ParameterName,
                                                                                                  ppInstructionArgumentData.Value));
                                }



                                // Modifiable data references are looked up as generic data in the
                                // task. Each found declaration is added to the shared list once,
                                // and the Contains test prevents repeats across instructions and
                                // procedures.
                                if (ppInstructionArgumentData.ModifyEnabled && ppInstructionArgumentData.IsDataReferenced)
                                {
                                    // check if generic data-argument

                                    RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericData(ppInstructionArgumentData.DataType, ppInstructionArgumentData.Value);
                                    if (rsGenericDataDeclaration != null)
                                    {
                                        PpGenericDataDescription ppGenericDataDescription = new PpGenericDataDescription(rsGenericDataDeclaration);
                                        if (GenericDataDescriptions == null)
                                            GenericDataDescriptions = new PpGenericDataDescriptions(new PpGenericDataDescriptionList());

                                        if (!GenericDataDescriptions.Contains(ppGenericDataDescription))
                                            GenericDataDescriptions.List.Add(ppGenericDataDescription);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Appended last, so instruction order in the description matches the order of the
            // calls.
            ProcDescription.InstructionList.Add(InstructionDescription);
        }

        //--------------------------------------------------------
        // AddActionInstruction
        //
        //--------------------------------------------------------
        private void AddActionInstruction(LgTask lgTask, PpProcedureDescription ProcDescription, LgActionInstruction lgActionInstruction, bool IsProcessSection)
        {
            // During process-section export, instructions whose name matches the multimove list
            // are dropped before any other work.
            if (IsProcessSection && pvIsMultiMoveInstruction(lgActionInstruction.ActionInstruction.Name))
            {
                return;
            }

            // As with moves, a null argument array shows a message and the instruction is not
            // added.
            PpInstructionArgumentData[] ppInstructionArgumentDatas = lgActionInstruction.GetPpInstructionArgumentDatas();
            if (ppInstructionArgumentDatas == null)
            {
                new UserMessage("Export problem", lgActionInstruction.ErrorMessage);
                return;
            }

            PpInstructionDescription InstructionDescription;

            
            // The final flag marks path procedure calls; TemplatesPresent later reads it through
            // IsPathProcedureCall and accepts those instructions without a template lookup.
            if (lgActionInstruction.IsPathProcedureCall)
                InstructionDescription = new PpInstructionDescription(lgActionInstruction.InstructionType, lgActionInstruction.ActionInstruction.Name, lgActionInstruction.ActionInstruction.InstructionTemplateName, true);
            else
                InstructionDescription = new PpInstructionDescription(lgActionInstruction.InstructionType, lgActionInstruction.ActionInstruction.Name, lgActionInstruction.ActionInstruction.InstructionTemplateName, false);


            for (int k = 0; k < ppInstructionArgumentDatas.Length; k++)
            {
                PpInstructionArgumentData ppInstructionArgumentData = ppInstructionArgumentDatas[k];
                // Unlike the move path, tooldata and wobjdata arguments are kept here; these are
                // what GetToolNames and GetWorkObjectNames read from serving instructions.
                if (ppInstructionArgumentData.Enabled)
                {

                    if (ppInstructionArgumentData.DataType.ToLower() == "switch")
                    {
                        // The value of a switch is ignored
                        InstructionDescription.Arguments.Add(new PpArgumentDecription(ppInstructionArgumentData.DataType,
                                                                                      ppInstructionArgumentData.ParameterName,
                                                                                      ""));
                    }
                    else if (ppInstructionArgumentData.Value.Length > 0)
                    {
                        InstructionDescription.Arguments.Add(new PpArgumentDecription(ppInstructionArgumentData.DataType,
                                                                                      ppInstructionArgumentData.ParameterName,
                                                                                      ppInstructionArgumentData.Value));
                    }

                    // Same generic data collection as for moves, adding into the same shared
                    // GenericDataDescriptions list.
                    if (ppInstructionArgumentData.ModifyEnabled && ppInstructionArgumentData.IsDataReferenced)
                    {
                        // check if generic data-argument

                        RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericData(ppInstructionArgumentData.DataType, ppInstructionArgumentData.Value);
                        if (rsGenericDataDeclaration != null)
                        {
                            PpGenericDataDescription ppGenericDataDescription = new PpGenericDataDescription(rsGenericDataDeclaration);
                            if (GenericDataDescriptions == null)
                                GenericDataDescriptions = new PpGenericDataDescriptions(new PpGenericDataDescriptionList());

                            if (!GenericDataDescriptions.Contains(ppGenericDataDescription))
                                GenericDataDescriptions.List.Add(ppGenericDataDescription);
                        }
                    }
                }
            }

            // Appended after all of its arguments have been collected.
            ProcDescription.InstructionList.Add(InstructionDescription);
        }



        //--------------------------------------------------------
        // AddCircInstruction
        //
        //--------------------------------------------------------
        public void AddCircInstruction(string ToolName, string WobjName, Matrix4 CircPointRCS, Matrix4 ToPointRCS, int InstructionType)
        {
            // Like AddLinInstruction, this ensures a process-section header and a single procedure
            // at index 0.
            if (ProcessSectionDescription == null)
                ProcessSectionDescription = new PpProcessSectionDescription();

            PpInstructionDescription InstructionDescription;
            PpTargetDescription TargetDataCircFrame, TargetDataToFrame;

            if (ProcedureDescriptions == null)
            {
                this.ProcedureDescriptions = new PpProcedureDescriptions();
                PpProcedureDescription ProcedureDescription = new PpProcedureDescription();
                this.ProcedureDescriptions.Add(ProcedureDescription);
            }
            PpProcedureDescription ProcedureDescriptionCirc = ProcedureDescriptions[0];

            InstructionDescription = new PpInstructionDescription();
            InstructionDescription.InstructionType = InstructionType;

            TargetDataCircFrame = new PpTargetDescription(new ReferenceFrameData(CircPointRCS));
            TargetDataToFrame   = new PpTargetDescription(new ReferenceFrameData(ToPointRCS));
            // This PpTargetData overload takes the circle and to frames and no motion type
            // argument.
            InstructionDescription.TargetData = new PpTargetData(TargetDataCircFrame, TargetDataToFrame, ToolName, WobjName);

            ProcedureDescriptionCirc.InstructionList.Add(InstructionDescription);
        }

        //--------------------------------------------------------
        // pvIsMultiMoveInstruction
        //
        //--------------------------------------------------------
        private bool pvIsMultiMoveInstruction(string InstructionName)
        {
            // Case-insensitive linear search of the global default multimove instruction names; an
            // empty list never matches.
            for (int k = 0; k < AppSettings.Global.DefaultMultiMoveInstructions.Count; k++)
                if (AppSettings.Global.DefaultMultiMoveInstructions[k].ToLower() == InstructionName.ToLower())
                    return true;

            return false;
        }
    }
    #endregion PpXmlRapidDescription

    #region PpPartDescription

    /// <summary>
    /// Part header read by FileType and by ServicePathsToCreate, which compares called path names
    /// with PathBeforeName and PathAfterName.
    /// </summary>
    public class PpPartDescription
    {
        #region Public Fields

        public int SyncAsInlineDataSetting;
        public string PartName = "";
        public eNodeType PathType = eNodeType.PartCycle;
        /// <summary>
        /// Defaults to "Module1" unless it is overwritten.
        /// </summary>
        public string ModuleName = "Module1";
        public string PathBeforeName = "";
        public string PathAfterName = "";
        public PpCycle PartCycle;
        public PpGenericDataDescription PartDataDescription;
        public PpGenericDataDescription AdvPartDataDescription;

        #endregion Public Fields

        public PpPartDescription() { }
        /// <summary>
        /// PartCycle must be non-null, because its PartName is read immediately.
        /// </summary>
        public PpPartDescription(PpCycle PartCycle)
        {
            this.PartCycle = PartCycle;
            this.PartName = PartCycle.PartName;
        }
    }
    #endregion PpPartDescription

    #region PpPathDescription

    /// <summary>
    /// Path header; its presence makes FileType return 3 unless a part header is also set.
    /// </summary>
    public class PpPathDescription
    {
        #region Public Fields

        public string PathName = "";
        public eNodeType PathType = eNodeType.PartCycle;
        public string ModuleName = "Module1";
        public int SyncAsInlineDataSetting;
        public PpGenericDataDescription MenuDataDescription;

        #endregion Public Fields

        public PpPathDescription() { }
        public PpPathDescription(string PathName)
        {
            this.PathName = PathName;
        }
    }
    #endregion PpPathDescription

    #region PpProcessSectionDescription

    /// <summary>
    /// Process-section header created by the constructor or lazily by AddLinInstruction and
    /// AddCircInstruction; the null offsets mean no approach or depart is included.
    /// </summary>
    public class PpProcessSectionDescription
    {
        #region Public Fields

        public string PpProcessName = "";
        public string ToolName = "";
        public string WorkObjectName = "";
        /// <summary>
        /// Defaults to 1; nothing in this class updates it.
        /// </summary>
        public int MotionTypeFirstSegment = 1;
        public int NumberOfProcessInstructons = 2;
        public TargetFrameData ApproachOffset = null;
        public TargetFrameData DepartOffset = null;

        #endregion Public Fields

        public PpProcessSectionDescription() { }
        public PpProcessSectionDescription(string PpProcessName)
        {
            this.PpProcessName = PpProcessName;
        }

        /// <summary>
        /// True exactly when ApproachOffset is non-null.
        /// </summary>
        public bool IncludesApproach
        {
            get
            {
                if (ApproachOffset != null)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// True exactly when DepartOffset is non-null.
        /// </summary>
        public bool IncludesDepat
        {
            get
            {
                if (DepartOffset != null)
                    return true;
                else
                    return false;
            }
        }
    }
    #endregion PpProcessSectionDescription

    #region PpSelectedPaths
    /// <summary>
    /// Typed wrapper around an ArrayList; implementing ICollection with GetEnumerator is what lets
    /// the foreach loops in the description class walk it.
    /// </summary>
    public class PpProcedureDescriptions : System.Collections.ICollection
    {
        private ArrayList List = new ArrayList();

        #region Public Properties

        public PpProcedureDescription this[int index]
        {
            // Read-only indexer that casts the stored entry; an index outside 0..Count-1 throws
            // from ArrayList.
            get { return (PpProcedureDescription)List[index]; }
        }

        public void CopyTo(Array a, int index)
        {
            List.CopyTo(a, index);
        }
        public int Count
        {
            get { return List.Count; }
        }

        public object SyncRoot
        {
            // SyncRoot returns the wrapper itself and IsSynchronized reports false; the class does
            // no locking.
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        #endregion Public Properties

        #region Public Methods
        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        /// <summary>
        /// Case-insensitive name match; every stored ProcName and the argument must be non-null, or
        /// ToLower throws.
        /// </summary>
        public bool ContainsProcName(string ProcName)
        {
            for (int k = 0; k < Count; k++)
                if (this[k].ProcName.ToLower() == ProcName.ToLower())
                    return true;

            return false;
        }
        public void Add(PpProcedureDescription ProcedureDescription)
        {
            List.Add(ProcedureDescription);
        }
        /// <summary>
        /// Insert and RemoveAt pass straight to ArrayList and follow its index range rules.
        /// </summary>
        public void Insert(int Index, PpProcedureDescription ProcedureDescription)
        {
            List.Insert(Index, ProcedureDescription);
        }
        public void RemoveAt(int Index)
        {
            List.RemoveAt(Index);
        }

        #endregion Public Methods
    }
    #endregion PpSelectedPaths
}
