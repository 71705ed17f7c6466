/*
 * Wraps one RobotStudio path procedure together with its owning task, and stores per-path settings
 * as attributes on the path itself through ObjAttributes: status, type, visibility, color, menu
 * data names and process section count. Most editing methods replace an instruction the same way:
 * they build a new RsMoveInstruction, insert it next to the old one and then remove whatever still
 * sits at the old index, so a one-for-one swap leaves the instruction count unchanged. VerifyPath
 * may first flip a reversed path and then corrects the numeric instruction types of neighbouring
 * moves. UpdatePath recomputes color, thickness, the lowest configuration status and the process
 * section list. SetVisibilityMode applies configured visibility and repairs bad circle and via
 * points on the way. Import inserts file-described instructions in file order after a given
 * instruction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Math;
using ProcessPac.GenericData;
using ProcessPac.InstTemplates;
using ProcessPac.ppSupport;
using ProcessPac.PathImportExport;
using ProcessPac.TreeViewNodeData;
using ProcessPac.RobotConfigurationTools;
using ProcessPac.ppUserControls;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Class used to access the different RsPathProcedure properties and methods
    /// </summary>
    public class LgPath
    {
        #region Private Variables
        /// <summary>
        /// Attribute keys under which this class saves its per-path values on the RsPathProcedure;
        /// a renamed key would make reads fall back to their defaults for values saved under the
        /// old key.
        /// </summary>
        private const string cKeyPathStatus =           "ppKeyPathStatus";
        private const string cKeyPathType =             "ppKeyPathType";
        private const string cKeyProcSectionsCount =    "ppKeyProcSectionsCount";
        private const string cKeyShowPath =             "ppKeyShowPath";
        private const string cKeyPathColor =            "ppKeyPathColor";
        private const string cKeySetupDataName =        "ppKeySetupDataName";
        private const string cKeyServiceDataName =      "ppKeyServiceDataName";
        private const string cKeySyncAsInlineDataSetting =   "ppKeySyncAsInlineDataSetting";
        
        /// <summary>
        /// Task that owns _path, re-derived by the Path setter through LgTask.GetRsTask;
        /// instruction constructors and description lookups all use it, so the path should only be
        /// changed through the Path property.
        /// </summary>
        private RsTask _Task;
        private RsPathProcedure _path;
        #endregion

        #region Public Properties and Variables
        /// <summary>
        /// Filled by UpdatePath with a ProcessSectionInfo for each to-point target of type 128 it
        /// meets and cleared at the start of every UpdatePath call; it lives only in this object
        /// and is not written to the path.
        /// </summary>
        public ArrayList ProcessSectionInfoList;
        #endregion

        public LgPath(RsPathProcedure Path)
        {
            // Assigning through the property rather than _path is what also resolves _Task.
            this.Path = Path;
            ProcessSectionInfoList = new ArrayList();
        }

        public LgPath(NodePath PathNode)
        {
            // Looks the procedure up by the node's text among the procedures of the task wrapped
            // from the node's RsData; the Path setter then derives _Task from whatever was found.
            LgTask lgTask = new LgTask(PathNode.RsData);
            Path = lgTask.FindPathProcedure(PathNode.NodeText);
            ProcessSectionInfoList = new ArrayList();
        }

        #region Public Properties and Variables

        public RsPathProcedure Path
        {
            get
            {
                return _path;
            }
            set
            {
                // Setting the path re-derives the owning task at once, keeping _Task and _path in
                // step.
                _path = value;
                _Task = LgTask.GetRsTask(_path);
            }
        }

        public int SyncAsInlineDataSetting
        {
            // Inline-data mode passed on to instruction sync updates; reads 0 until something has
            // been stored. UpdateSyncReferences reads it when given -1 and overwrites it with any
            // other value.
            get { return ObjAttributes.ReadInt(Path, cKeySyncAsInlineDataSetting, 0); }
            set { ObjAttributes.WriteInt(Path, cKeySyncAsInlineDataSetting, value); }
        }

        /// <summary>
        /// Sets/gets the path type (SetupCycle or ServiceCycle)
        /// </summary>
        public eNodeType PathType
        {
            // A path without the attribute reports the value 14 cast to eNodeType;
            // HasValidMenuDataName and SetMenuDataName use this to choose between the setup and
            // service names.
            get { return (eNodeType)ObjAttributes.ReadInt(Path, cKeyPathType, 14); }
            set { ObjAttributes.WriteInt(Path, cKeyPathType, (int)value); }
        }

        /// <summary>
        /// Sets/gets the associated generic SetupData object
        /// </summary>
        public string SetupDataName
        {
            // Empty when never set, which HasValidMenuDataName accepts as valid.
            get { return ObjAttributes.ReadString(Path, cKeySetupDataName, string.Empty); }
            set { ObjAttributes.WriteString(Path, cKeySetupDataName, value); }
        }

        /// <summary>
        /// Sets/gets the associated generic ServiceData object
        /// </summary>
        public string ServiceDataName
        {
            get { return ObjAttributes.ReadString(Path, cKeyServiceDataName, string.Empty); }
            set { ObjAttributes.WriteString(Path, cKeyServiceDataName, value); }
        }

        /// <summary>
        /// Check if the menu dataitem has valid naming convention
        /// </summary>
        public bool HasValidMenuDataName()
        {
            // The name is taken according to the path type; for any type other than SetupCycle or
            // ServiceCycle it stays empty and the method returns true.
            string MenuDataName = string.Empty;
            if (PathType == eNodeType.SetupCycle)
                MenuDataName = SetupDataName;
            else if (PathType == eNodeType.ServiceCycle)
                MenuDataName = ServiceDataName;


            if (MenuDataName != string.Empty)
            {
                // Names of one to three characters fail outright because there would be nothing
                // left to compare after the first three characters.
                if (MenuDataName.Length < 4)    // no dot
                    return false;

                // Drops the first three characters and requires the path name to end with the
                // rest. For example "mnuWeld_A" gives "Weld_A", so a path named "P_Weld_A" passes
                // and one named "P_Weld_B" fails.
                string CheckName = MenuDataName.Substring(3, MenuDataName.Length - 3);
                if (!Path.Name.EndsWith(CheckName))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a new/updates the menu generic data
        /// </summary>
        public void SetMenuDataName(int MenuDataType)
        {
            try
            {
                if (Path != null)
                {
                    LgTask lgTask = new LgTask(_Task);

                    RsGenericDataDeclaration GenericDataObj;
                    // MenuDataType 1 selects the setup name and any other value the service name,
                    // both for finding the declaration here and for storing the new name below.
                    if (MenuDataType == 1)
                        GenericDataObj = lgTask.FindGenericDataByTypeAndName("menudata", SetupDataName);
                    else
                        GenericDataObj = lgTask.FindGenericDataByTypeAndName("menudata", ServiceDataName);

                    // Nothing is renamed or stored unless a menudata declaration with the
                    // currently stored name is found in the task.
                    if (GenericDataObj != null)
                    {
                        // The default name is built from the path name and menu type and is
                        // applied only when RAPID accepts it in the task scope; otherwise the old
                        // name and expression stay untouched.
                        string DefaultName = lgTask.DefaultMenuDataName(Path.Name, MenuDataType);
                        if (lgTask.Task.IsValidRapidNameInTaskScope(DefaultName))
                        {
                            // Renames the declaration and records the same name on the path, so
                            // SetupDataName or ServiceDataName keeps pointing at it.
                            GenericDataObj.Name = DefaultName;
                            if (MenuDataType == 1)
                                SetupDataName = DefaultName;
                            else
                                ServiceDataName = DefaultName;

                            // Parses the initial expression into MenuData, sets its path procedure
                            // name to this path and writes the text back, so the data refers to
                            // the renamed path.
                            MenuData Data = new MenuData(GenericDataObj.InitialExpression);
                            Data.PathProcName = Path.Name;
                            GenericDataObj.InitialExpression = Data.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged; steps completed before the exception, such as the
                // rename, are kept.
                Helper.OutputLog("SetServiceDataName: ", ex);
            }
        }

        public bool PathValid
        {
            get
            {
                // True only when the path is still listed among its task's path procedures; a null
                // path, a null task or an exception during the lookup all give false.
                bool valid = false;
                try
                {
                    if (Path != null)
                        if (_Task != null)
                            if (_Task.PathProcedures.Contains(Path))
                                valid = true;
                }
                catch { }
                return valid;
            }
        }

        /// <summary>
        /// Sets/gets the validity status of the path configuration information
        /// </summary>
        public ConfigurationStatus PathStatus
        {
            get
            {
                // For a path no longer in its task, Unknown is returned without reading the
                // attribute, and the setter below drops the write.
                if (PathValid)
                    return (ConfigurationStatus)ObjAttributes.ReadInt(Path, cKeyPathStatus, (int)ConfigurationStatus.Unknown);
                else
                    return ConfigurationStatus.Unknown;
            }
            set
            {
                if (PathValid)
                    ObjAttributes.WriteInt(Path, cKeyPathStatus, (int)value);
            }
        }

        public string GetSeamNameNextSeam(int Index)
        {
            return LgPathHelper.GetSeamNameNextSeam(Path, Index);
        }
        public void AutoSetSeamNames()
        {
            LgPathHelper.AutoSetSeamName(Path);
        }

        /// <summary>
        /// Returns the number of process sections in the path
        /// </summary>
        public int ProcSectionsCount
        {
            // Read-only here; within this class only UpdatePath writes the attribute, so the count
            // reflects the instructions as of the last UpdatePath call.
            get { return ObjAttributes.ReadInt(Path, cKeyProcSectionsCount, 0); }
        }

        /// <summary>
        /// Sets the path visibility settings as when a path has been opened
        /// </summary>
        public void SetVisibleAsPathOpen()
        {
            // Mode numbers are resolved into concrete visibility flags by the global visibility
            // settings inside SetVisibilityMode; 3 is the mode applied on opening.
            SetVisibilityMode(3);
        }

        /// <summary>
        /// Sets the path visibility settings as when a path has been closed
        /// </summary>
        public void SetVisibleAsPathClose(bool PathSelected)
        {
            // Chooses mode 1 or 2 from the stored visibility flag, the same pair the IsPathVisible
            // setter applies, so closing shows the path as the user last set it.
            if (IsPathVisible)
                SetVisibilityMode(1);
            else
                SetVisibilityMode(2);
        }

        /// <summary>
        /// Sets the path visibility settings as path sequence mode
        /// </summary>
        public void RestoreVisibility()
        {
            SetVisibilityMode(0);
        }

        /// <summary>
        /// Sets/gets the visible property
        /// </summary>
        public bool IsPathVisible
        {
            get
            {
                bool DefaultValue = false;
                // A path whose flag was never stored reads as hidden.
                return ObjAttributes.ReadBool(Path, cKeyShowPath, DefaultValue);
            }
            set
            {
                // The flag is saved before the mode is applied, so a later SetVisibleAsPathClose
                // picks the same mode.
                ObjAttributes.WriteBool(Path, cKeyShowPath, value);
                if (value == true)
                    SetVisibilityMode(1);
                else
                    SetVisibilityMode(2);
            }
        }

        /// <summary>
        /// Sets/gets the path color
        /// </summary>
        public Color Color
        {
            get
            {
                Color DefaultColor = Color.Yellow;
                // Colors are stored as ARGB integers; a path without the attribute reads as
                // yellow.
                return Color.FromArgb(ObjAttributes.ReadInt(Path, cKeyPathColor, DefaultColor.ToArgb()));
            }
            set
            {
                ObjAttributes.WriteInt(Path, cKeyPathColor, value.ToArgb());
                // UpdatePath repaints every pp move with the new color; as a side effect it also
                // recomputes the status, the section count and ProcessSectionInfoList.
                UpdatePath();
            }
        }


        public void SelectPath(bool Select)
        {
            if (Select)
                Selection.SelectedObjects.Add(Path);
            else
                Selection.SelectedObjects.Remove(Path);
        }
        #endregion

        #region Path Methodes

        #region Instruction Manipulation

        /// <summary>
        /// Runs from the last instruction to the first so that removing one never shifts the
        /// indices still to visit. Only pp move instructions are checked. A move whose process
        /// template cannot be read is removed. Otherwise the first invalid point among circle, via,
        /// to-point and joint target removes it, and each removal logs a warning naming the path
        /// and the index.
        /// </summary>
        public void RemoveInvalidInstructions()
        {
            if (Path.Instructions.Count > 0)
            {
                for (int n = Path.Instructions.Count - 1; n >= 0; n--)
                {
                    LgInstruction lgInstruction = new LgInstruction(Path.Instructions[n]);
                    if (lgInstruction.IsPpMoveInstruction)
                    {
                        if (ProcTemplateValid((RsMoveInstruction)Path.Instructions[n]))
                        {
                            // Stops later checks once this instruction is gone;
                            // Path.Instructions[n] would then refer to a different instruction,
                            // and that one would be removed instead.
                            bool HasErasedInstruction = false;
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            if (lgMoveInstruction.HasCircPoint && !lgMoveInstruction.CirclePointValid())
                            {
                                Helper.OutputLog(LogMessageSeverity.Warning, Path.Name + " " + Properties.Resources.OUTPUT_InstructionIndex + ": " + n.ToString(), Properties.Resources.OUTPUT_RemovedCirclePointNOTValid);
                                Path.Instructions.Remove(Path.Instructions[n]);
                                HasErasedInstruction = true;
                            }
                            if (lgMoveInstruction.HasViaPoint && !HasErasedInstruction)
                                if (!lgMoveInstruction.ViaPointValid())
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, Path.Name + " " + Properties.Resources.OUTPUT_InstructionIndex + ": " + n.ToString(), Properties.Resources.OUTPUT_RemovedViaPointNOTValid);
                                    Path.Instructions.Remove(Path.Instructions[n]);
                                    HasErasedInstruction = true;
                                }
                            // A joint target is only checked when the move has no to-point,
                            // because of the else branch.
                            if (lgMoveInstruction.HasToPoint && !HasErasedInstruction)
                            {
                                if (!lgMoveInstruction.ToPointValid)
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, Path.Name + " " + Properties.Resources.OUTPUT_InstructionIndex + ": " + n.ToString(), Properties.Resources.OUTPUT_RemovedToPointNOTValid);
                                    Path.Instructions.Remove(Path.Instructions[n]);
                                }
                            }
                            else if (lgMoveInstruction.HasJointPos && !HasErasedInstruction && !lgMoveInstruction.JointTargetValid)
                            {
                                Helper.OutputLog(LogMessageSeverity.Warning, Path.Name + " " + Properties.Resources.OUTPUT_InstructionIndex + ": " + n.ToString(), Properties.Resources.OUTPUT_RemovedJointTargetNOTValid);
                                Path.Instructions.Remove(Path.Instructions[n]);
                            }
                        }
                        else
                        {
                            Helper.OutputLog(LogMessageSeverity.Warning, Path.Name + " " + Properties.Resources.OUTPUT_InstructionIndex + ": " + n.ToString(), Properties.Resources.OUTPUT_RemovedTemplateNOTValid);
                            Path.Instructions.Remove(Path.Instructions[n]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any exception from GetProcessTemplate counts as an invalid template; the template
        /// returned on success is not used.
        /// </summary>
        private bool ProcTemplateValid(RsMoveInstruction MoveInstruction)
        {
            bool IsValid = true;
            try
            {
                MoveInstruction.GetProcessTemplate();
            }
            catch
            {
                IsValid = false;
            }
            return IsValid;
        }

        public void ApplyPpProcessTmpl(Process PpApplicationTempl, int StartIndex, int EndIndex, bool ApplyNewProcess)
        {
            // Both indices are inclusive. Each pp move in the range gets the template name stored
            // even when the template has no definition for its instruction type; such a move is
            // only left unreplaced. Replacement is one-for-one, so later indices in the loop stay
            // valid.
            for (int n = StartIndex; n <= EndIndex; n++)
            {
                LgInstruction lgInstruction = new LgInstruction(Path.Instructions[n]);
                if (lgInstruction.IsPpMoveInstruction)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                    lgMoveInstruction.StoredProcessTemplateName = PpApplicationTempl.Name;
                    Definition NewInstructionDefinition = PpApplicationTempl.GetDefinitionByInstructionType(lgMoveInstruction.InstructionType);
                    if (NewInstructionDefinition != null)
                        ChangeRsInstructionTemplate(n, NewInstructionDefinition, ApplyNewProcess);
                }
            }
        }
        
        /// <summary>
        /// The replacement comes from CopyWithNewInstTemplate, and a null result leaves the path
        /// unchanged. After the insert, whatever sits at InstructionIndex is removed; that is the
        /// old instruction as long as the new one is placed after it.
        /// </summary>
        public void ChangeRsInstructionTemplate(int InstructionIndex, Definition NewInstructionDefinition, bool ApplyNewProcess)
        {
            LgInstruction lgInstruction = new LgInstruction(Path.Instructions[InstructionIndex]);
            if (lgInstruction.IsPpMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];

                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(FromInst);
                RsMoveInstruction ToInst = lgMoveInstruction.CopyWithNewInstTemplate(NewInstructionDefinition, ApplyNewProcess);
                if (ToInst != null)
                {
                    // add the new instruction
                    Path.Instructions.Add(ToInst, (RsInstruction)FromInst);
                    // remove the old instruction
                    RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                    Path.Instructions.Remove(InstrToRemove);
                }
            }
        }

        /// <summary>
        /// Rebuilds the move with the given definition and template but keeps only the work object,
        /// points and tool of the old instruction, with no call to CopyInstructionArg. The motion
        /// type comes from the task's instruction description looked up by the old instruction
        /// name. A missing description returns before anything is changed.
        /// </summary>
        public void ApplyNewProcess(Definition Definition, int InstructionIndex)
        {
            LgInstruction lgInstruction = new LgInstruction(Path.Instructions[InstructionIndex]);
            if (lgInstruction.IsPpMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                RsMoveInstructionDescription MoveDesription = (RsMoveInstructionDescription)_Task.InstructionDescriptions[FromInst.Name];
                if (MoveDesription == null)
                    return;

                // create the new instruction
                RsMoveInstruction ToInst = null; 
                // Circular moves use the constructor that takes a circle point and no motion type;
                // every other motion type keeps its own.
                if (MoveDesription.MotionType == MotionType.Circular)
                    ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName, FromInst.GetWObjArgument().Value, FromInst.GetCirPointArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);
                else
                    ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName, MoveDesription.MotionType, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);
                
                // add the new instruction
                Path.Instructions.Add(ToInst, FromInst);
                // remove the old instruction
                RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                Path.Instructions.Remove(InstrToRemove);
            }
        }

        /// <summary>
        /// Writes the new type onto the old instruction's wrapper first and then asks that wrapper
        /// for a replacement of this type. If none comes back, the type write is the only change.
        /// Callers must wrap Path.Instructions[InstructionIndex] again afterwards, as VerifyPath
        /// and ReversePath do, because the old object has been removed from the path.
        /// </summary>
        public void ChangeInstructionType(int InstructionIndex, int NewInstructionType)
        {
            LgInstruction lgInstruction = new LgInstruction(Path.Instructions[InstructionIndex]);
            if (lgInstruction.IsPpMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[InstructionIndex]);
                lgMoveInstruction.InstructionType = NewInstructionType;
                RsMoveInstruction ToInst = lgMoveInstruction.MoveInstructionAsType(NewInstructionType);
                if (ToInst != null)
                {
                    // add the new instruction
                    Path.Instructions.Add(ToInst, (RsInstruction)FromInst);
                    // remove the old instruction
                    RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                    Path.Instructions.Remove(InstrToRemove);
                }
            }
        }

        /// <summary>
        /// Takes the work object, points and tool by name from the wrapper, and a circular move
        /// keeps its circle point; other arguments are not carried over.
        /// </summary>
        public void ConvertProcessInstToAir(Definition Definition, int InstructionIndex)
        {
            LgInstruction lgInstruction = new LgInstruction(Path.Instructions[InstructionIndex]);
            if (lgInstruction.IsPpMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(FromInst);

                // define new instruction 
                RsMoveInstruction ToInst;
                if (lgMoveInstruction.MotionType == MotionType.Circular)        // circ
                    ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName,
                        lgMoveInstruction.WObjName, lgMoveInstruction.CircPointName, lgMoveInstruction.ToPointName, lgMoveInstruction.ToolName);
                else
                    ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName, lgMoveInstruction.MotionType,
                        lgMoveInstruction.WObjName, lgMoveInstruction.ToPointName, lgMoveInstruction.ToolName);

                // create the new instruction
                Path.Instructions.Add(ToInst, (RsInstruction)FromInst);

                // set the instruction type as air
                LgMoveInstruction lgMoveInstruction2 = new LgMoveInstruction(ToInst);
                // The type is written only after the new move is in the path, and this is done
                // before the old one is removed.
                lgMoveInstruction2.InstructionType = 1;

                // remove the inst
                RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                Path.Instructions.Remove(InstrToRemove);
            }
        }

        /// <summary>
        /// Unlike ConvertProcessInstToAir, this copies the remaining arguments with
        /// CopyInstructionArg. It also lets LgTarget.ConvertToAirInstruction change the to-point
        /// target rather than writing a type on the instruction. The motion type comes from the
        /// task description of the old instruction's name.
        /// </summary>
        public void ConvertApproachOrDepartToAir(Definition Definition, int InstructionIndex)
        {
            LgInstruction lgInstruction = new LgInstruction(Path.Instructions[InstructionIndex]);
            if (lgInstruction.IsPpMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                RsMoveInstructionDescription MoveDesription = (RsMoveInstructionDescription)_Task.InstructionDescriptions[FromInst.Name];

                // define new instruction 
                RsMoveInstruction ToInst;
                ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName, MoveDesription.MotionType, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

                // copy inst arguments
                LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

                // create the new instruction
                Path.Instructions.Add(ToInst, (RsInstruction)FromInst);

                // set the instruction has air
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(ToInst);
                LgTarget lgTarget = new LgTarget(lgMoveInstruction.ToPoint);
                lgTarget.ConvertToAirInstruction();

                // remove the inst
                RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                Path.Instructions.Remove(InstrToRemove);

            }
        }


        /// <summary>
        /// Accepts any RsMoveInstruction, not only pp moves. The replacement keeps the motion type,
        /// work object, to-point, tool and copied arguments. NextTarget is handed to
        /// ConvertToApproachInstruction on the to-point target that the new move names.
        /// </summary>
        public void ConvertAirToApproach(Definition Definition, int InstructionIndex, RsTarget NextTarget)
        {
            if (Path.Instructions[InstructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                RsMoveInstructionDescription MoveDesription = (RsMoveInstructionDescription)_Task.InstructionDescriptions[FromInst.Name];
            
                // define new instruction 
                RsMoveInstruction ToInst;
                ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName, MoveDesription.MotionType, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

                // copy inst arguments
                LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

                // create the new instruction
                Path.Instructions.Add(ToInst, (RsInstruction)FromInst);

                // set the instruction has Process
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(ToInst);
                LgTarget lgTarget = new LgTarget(lgMoveInstruction.ToPoint);
                lgTarget.ConvertToApproachInstruction(NextTarget);

                // remove the inst
                RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                Path.Instructions.Remove(InstrToRemove);
            }
        }

        /// <summary>
        /// Same steps as ConvertAirToApproach, but passes the prior target to
        /// ConvertToDepartInstruction.
        /// </summary>
        public void ConvertAirToDepart(Definition Definition, int InstructionIndex, RsTarget PriorTarget)
        {
            if (Path.Instructions[InstructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                RsMoveInstructionDescription MoveDesription = (RsMoveInstructionDescription)_Task.InstructionDescriptions[FromInst.Name];

                // define new instruction 
                RsMoveInstruction ToInst;
                ToInst = new RsMoveInstruction(_Task, Definition.DefinitionName, Definition.TemplateName, MoveDesription.MotionType, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

                // copy inst arguments
                LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

                // create the new instruction
                Path.Instructions.Add(ToInst, (RsInstruction)FromInst);

                // set the instruction has Process
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(ToInst);
                LgTarget lgTarget = new LgTarget(lgMoveInstruction.ToPoint);
                lgTarget.ConvertToDepartInstruction(PriorTarget);

                // remove the inst
                RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
                Path.Instructions.Remove(InstrToRemove);
            }
        }
    
        // convert from joint to linear
        public void ConvertJointToLinear(int InstructionIndex)
        {
            // Keeps the definition, template, work object, to-point, tool and copied arguments;
            // only the motion type becomes linear.
            RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
            RsMoveInstruction ToInst;
            ToInst = new RsMoveInstruction(_Task, FromInst.ProcessDefinitionName, FromInst.ProcessTemplateName, MotionType.Linear, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

            // copy inst arguments
            LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

            // create the new instruction
            Path.Instructions.Add(ToInst, FromInst);

            // set shoulder config
            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(FromInst);
            // The to-point target is read from the old instruction, which names the same target as
            // the new one. A Both status on it is lowered to MeOrUnknown, and any other status
            // stays.
            RsTarget lgTarget = lgMoveInstruction.ToPoint;
            if (lgTarget.RobTarget.ConfigurationStatus == ConfigurationStatus.Both)
                lgTarget.RobTarget.ConfigurationStatus = ConfigurationStatus.MeOrUnknown;

            // remove the inst
            RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
            Path.Instructions.Remove(InstrToRemove);
        }

        // convert from linear to joint
        public void ConvertLinearToJoint(int InstructionIndex)
        {
            // Same steps as ConvertJointToLinear with MotionType.Joint, including lowering a Both
            // status on the to-point target.
            RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
            RsMoveInstruction ToInst;
            ToInst = new RsMoveInstruction(_Task, FromInst.ProcessDefinitionName, FromInst.ProcessTemplateName, MotionType.Joint, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

            // copy inst arguments
            LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

            // create the new instruction
            Path.Instructions.Add(ToInst, FromInst);

            // set shoulder config
            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(FromInst);
            RsTarget lgTarget = lgMoveInstruction.ToPoint;
            if (lgTarget.RobTarget.ConfigurationStatus == ConfigurationStatus.Both)
                lgTarget.RobTarget.ConfigurationStatus = ConfigurationStatus.MeOrUnknown;

            // remove the inst
            RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
            Path.Instructions.Remove(InstrToRemove);

        }

        // convert from linear to circular
        public void ConvertLinearToCircular(int InstructionIndex)
        {

            // Also needs a move at InstructionIndex + 1. The first move's to-point becomes the
            // circle point and the second's to-point the end point. The definition, template, work
            // object, tool and other arguments come from the second move. For example, L p10 at
            // index 4 and L p20 at index 5 become one circular move via p10 to p20 at index 4.
            RsMoveInstruction FromInst1 = (RsMoveInstruction)Path.Instructions[InstructionIndex];
            RsMoveInstruction FromInst2 = (RsMoveInstruction)Path.Instructions[InstructionIndex + 1];

            RsMoveInstruction ToInst;
            ToInst = new RsMoveInstruction(_Task, FromInst2.ProcessDefinitionName, FromInst2.ProcessTemplateName, FromInst2.GetWObjArgument().Value, FromInst1.GetToPointArgument().Value, FromInst2.GetToPointArgument().Value, FromInst2.GetToolArgument().Value);

            // copy inst arguments
            LgPathHelper.CopyInstructionArg(_Task, FromInst2, ToInst);

            // create the new instruction
            Path.Instructions.Add(ToInst, FromInst2);

            // remove the old 2 instruction
            RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
            // Removing the first old move lets the second slide down to InstructionIndex, which is
            // why the same index is read again for the second removal.
            Path.Instructions.Remove(InstrToRemove);
            RsInstruction InstrToRemove2 = (RsInstruction)Path.Instructions[InstructionIndex];
            Path.Instructions.Remove(InstrToRemove2);
        }

        // convert from circular to linear
       public void ConvertCircularToLinear(int InstructionIndex)
        {
            // Splits one circular move into two linear moves. The circle point becomes the first
            // target and the end point the second, and both share the old definition, template,
            // work object, tool and copied arguments. For example, C via p10 to p20 at index 4
            // becomes L p10 at 4 and L p20 at 5, so the path grows by one instruction.
            RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];

            RsMoveInstruction ToInst;
            RsMoveInstruction ToInst2;
            ToInst = new RsMoveInstruction(_Task, FromInst.ProcessDefinitionName, FromInst.ProcessTemplateName, MotionType.Linear, FromInst.GetWObjArgument().Value, FromInst.GetCirPointArgument().Value, FromInst.GetToolArgument().Value);
            ToInst2 = new RsMoveInstruction(_Task, FromInst.ProcessDefinitionName, FromInst.ProcessTemplateName, MotionType.Linear, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);


            // copy inst arguments
            LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);
            LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst2);

            // create the new instruction
            Path.Instructions.Add(ToInst, FromInst);
            // The second insert is placed relative to the first new move rather than the old one,
            // which keeps the two new moves in order.
            Path.Instructions.Add(ToInst2, ToInst);

            // remove the old instruction
            RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
            Path.Instructions.Remove(InstrToRemove);
        }

        // convert from Via to linear
        public void ConvertBadViaToLinear(int InstructionIndex)
        {
            RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
            RsMoveInstruction ToInst;
            // The replacement always uses the "Move" definition and "Default" template instead of
            // the old ones; the via point is dropped and the move goes straight to its to-point.
            ToInst = new RsMoveInstruction(_Task, "Move", "Default", MotionType.Linear, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

            // copy inst arguments
            LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

            // create the new instruction
            Path.Instructions.Add(ToInst, (RsInstruction)FromInst);

            // set the instruction type
            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(ToInst);
            // Only type 2 is changed, to 1; every other type stays as copied.
            if (lgMoveInstruction.InstructionType == 2)
                lgMoveInstruction.InstructionType = 1;

            // remove the inst
            RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
            Path.Instructions.Remove(InstrToRemove);
        }

        // convert from circ to linear
        public void ConvertBadCircularToLinear(int InstructionIndex)
        {
            RsMoveInstruction FromInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
            RsMoveInstruction ToInst;
            // Drops the circle point but keeps the old definition and template, moving linearly to
            // the former end point. SetVisibilityMode calls this when a circle point is invalid.
            ToInst = new RsMoveInstruction(_Task, FromInst.ProcessDefinitionName, FromInst.ProcessTemplateName, MotionType.Linear, FromInst.GetWObjArgument().Value, FromInst.GetToPointArgument().Value, FromInst.GetToolArgument().Value);

            // copy inst arguments
            LgPathHelper.CopyInstructionArg(_Task, FromInst, ToInst);

            // create the new instruction
            Path.Instructions.Add(ToInst, (RsInstruction)FromInst);

            // remove the inst
            RsInstruction InstrToRemove = (RsInstruction)Path.Instructions[InstructionIndex];
            Path.Instructions.Remove(InstrToRemove);
        }


        public void SetSyncIdent(int StartIndex, int EndIndex, float StartIdent, float IdentIncrement)
        {
            // Acts only when StartIndex holds SyncMoveOn and EndIndex holds SyncMoveOff; any other
            // pair leaves the path unchanged.
            if(Path.Instructions[StartIndex].Name != "SyncMoveOn")
                return;
            if (Path.Instructions[EndIndex].Name != "SyncMoveOff")
                return;

            // Walks back from StartIndex to the nearest move instruction and sets its zone to
            // fine, so motion stops before the synchronized part; if no move is found, nothing is
            // set.
            for (int n = StartIndex; n >= 0; n--)
            {
                RsInstruction rsInst = Path.Instructions[n];
                if (rsInst is RsMoveInstruction)
                {
                    LgMoveInstruction lgMoveInstr = new LgMoveInstruction((RsMoveInstruction)rsInst);
                    lgMoveInstr.SetArgumentValueByArgName("Zone", "fine");
                    break;
                }
            }

            LgMoveInstruction lgMoveInstruction = null;
            // Numbers every move between the two indices. A negative StartIdent restarts the
            // numbering at 10. For example, StartIdent 10 and increment 10 over three moves give
            // 10, 20 and 30.
            float IdentNo = StartIdent;
            if (IdentNo < 0)
                IdentNo = 10;

            for (int n = StartIndex; n <= EndIndex; n++)
            {
                if (Path.Instructions[n] is RsMoveInstruction)
                {
                    lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                    lgMoveInstruction.IdentNo = IdentNo;
                    IdentNo += IdentIncrement;
                }
            }
            // The last numbered move also gets a fine zone, so the moves on both sides of the
            // section boundary are fine.
            if (lgMoveInstruction != null)
                lgMoveInstruction.SetArgumentValueByArgName("Zone", "fine");
        }

        /// <summary>
        /// Pairs the moves of the two ranges in order, first with first, and makes each pair agree
        /// on a fine zone: if either member has "fine", the other gets it too. A move at the last
        /// index of the first range is set to fine before it is paired. The result is always true,
        /// and an invalid first range only skips the work.
        /// </summary>
        public bool CheckMultiMoveSection(int StartIndex1, int EndIndex1, RsPathProcedure Path2, int StartIndex2, int EndIndex2)
        {
            int FirstIndex2 = StartIndex2;
            if (StartIndex1 >= 0 && StartIndex1 <= EndIndex1 && EndIndex1 < Path.Instructions.Count)
            {
                for (int n = StartIndex1; n <= EndIndex1; n++)
                {
                    if (Path.Instructions[n] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgMoveInstruction1 = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                        if(n == EndIndex1)
                            lgMoveInstruction1.SetArgumentValueByArgName("Zone", "fine");

                        if (FirstIndex2 <= EndIndex2)
                        {
                            for (int m = FirstIndex2; m <= EndIndex2; m++)
                            {
                                if (Path2.Instructions[m] is RsMoveInstruction)
                                {
                                    LgMoveInstruction lgMoveInstruction2 = new LgMoveInstruction((RsMoveInstruction)Path2.Instructions[m]);
                                    if (lgMoveInstruction1.GetArgumentValueByArgName("Zone") == "fine")
                                        lgMoveInstruction2.SetArgumentValueByArgName("Zone", "fine");
                                    else if (lgMoveInstruction2.GetArgumentValueByArgName("Zone") == "fine")
                                        lgMoveInstruction1.SetArgumentValueByArgName("Zone", "fine");

                                    // The next move of the first path resumes the search after the
                                    // move just paired. For example, moves at 2, 3 and 5 in path
                                    // one and at 7 and 8 in path two pair 2 with 7 and 3 with 8;
                                    // move 5 finds no partner because FirstIndex2 becomes 9.
                                    FirstIndex2 = m + 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        public RsPathProcedure GetSectonAsNewPath(string PathName, int StartIndex, int EndIndex)
        {
            // The new procedure is only built here and is not added to any task or module. Each
            // move in the inclusive range is copied as a simple instruction with zone fine and
            // speed v1000, and other instructions are skipped. An invalid range yields an empty
            // procedure.
            RsPathProcedure NewPath = new RsPathProcedure(PathName);
            if (StartIndex >= 0 && StartIndex <= EndIndex && EndIndex < Path.Instructions.Count)
            {
                for (int n = StartIndex; n <= EndIndex; n++)
                {
                    if (Path.Instructions[n] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                        LgMoveInstruction lgSimplMoveInstruction = new LgMoveInstruction(lgMoveInstruction.GetAsSimpleInst());

                        lgSimplMoveInstruction.SetArgumentValueByArgName("Zone", "fine");
                        lgSimplMoveInstruction.SetArgumentValueByArgName("Speed", "v1000");

                        NewPath.Instructions.Add(lgSimplMoveInstruction.MoveInstruction);
                    }
                }
            }

            return NewPath;
        }

        public void AddPathItem(PathItem Item, bool AsSimpleInst)
        {
            // Appends at the end of the path and ignores non-motion items. With AsSimpleInst
            // false, the item's own instruction object is added rather than a simplified copy.
            if(Item.IsMotionInst)
            {
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex]);
                if (AsSimpleInst)
                {
                    LgMoveInstruction lgSimplMoveInstruction = new LgMoveInstruction(lgMoveInstruction.GetAsSimpleInst());
                    Path.Instructions.Add(lgSimplMoveInstruction.MoveInstruction);
                }
                else
                    Path.Instructions.Add(lgMoveInstruction.MoveInstruction);
            }
        }

        #endregion

        #region Path Verification and Sorting

        public void UpdatePath()
        {
            try
            {
                // The section list is rebuilt from scratch on every call; procSectionInfo starts
                // as an empty record.
                ProcessSectionInfoList.Clear();
                ProcessSectionInfo procSectionInfo = new ProcessSectionInfo();

                if (Path != null)
                {
                    LgTask lgTask = new LgTask(_Task);

                    // Starts at Both and keeps the lowest status, by the enum's numeric order,
                    // over all valid to, circle and via targets. A path without such targets
                    // therefore records Both.
                    ConfigurationStatus LowestStatus = ConfigurationStatus.Both;
                    int ProcSectionsCount = 0;
                    // The color is read once and applied to every move below.
                    Color PathColor = Color;
                    for (int n = 0; n < Path.Instructions.Count; n++)
                    {
                        LgInstruction lgInstruction = new LgInstruction(Path.Instructions[n]);
                        if (lgInstruction.IsPpMoveInstruction)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            // Default thickness unless the to-point target turns out to be of type
                            // 64 or 128.
                            double ThicknessValue = ProcessPac.ppSupport.AppSettings.Global.VisibilitySettings.PathThicknessDefault;
                            if (lgMoveInstruction.HasToPoint)
                            {
                                LgTarget lgTarget;
                                if (lgMoveInstruction.HasCircPoint)
                                {
                                    if (lgMoveInstruction.CirclePointValid())
                                    {
                                        LgTarget lgCircTarget = new LgTarget(lgMoveInstruction.CircPoint);
                                        // Each valid target is moved into the path's module before
                                        // its status is read.
                                        lgCircTarget.Target.RobTarget.ModuleName = Path.ModuleName;
                                        if (LowestStatus > lgCircTarget.Target.RobTarget.ConfigurationStatus)
                                            LowestStatus = lgCircTarget.Target.RobTarget.ConfigurationStatus;
                                    }
                                }
                                else if (lgMoveInstruction.HasViaPoint)
                                {
                                    if (lgMoveInstruction.ViaPointValid())
                                    {
                                        LgTarget lgViaTarget = new LgTarget(lgMoveInstruction.ViaPoint);
                                        lgViaTarget.Target.RobTarget.ModuleName = Path.ModuleName;
                                        if (LowestStatus > lgViaTarget.Target.RobTarget.ConfigurationStatus)
                                            LowestStatus = lgViaTarget.Target.RobTarget.ConfigurationStatus;
                                    }
                                }

                                lgTarget = new LgTarget(lgMoveInstruction.ToPoint);
                                // A move whose to-point target cannot be resolved is skipped
                                // entirely, including its color and thickness, but any circle or
                                // via status read above still counts.
                                if (lgTarget.Target == null)
                                    continue;

                                lgTarget.Target.RobTarget.ModuleName = Path.ModuleName;
                                if (LowestStatus > lgTarget.Target.RobTarget.ConfigurationStatus)
                                    LowestStatus = lgTarget.Target.RobTarget.ConfigurationStatus;

                                // The to-point target's type drives the section list: 32 counts a
                                // section and starts a record, 64 lowers that record's status, and
                                // 128 lowers it once more and adds it to the list.
                                if (lgTarget.InstructionType == 32)
                                {
                                    ProcSectionsCount++;
                                    // A record is created only while a path view with an active
                                    // view exists. Otherwise the previous record, or the empty one
                                    // from the start, is the one updated and added at 128.
                                    if (UIManager.PathView != null)
                                        if (UIManager.PathView.ActiveView != null)
                                        {
                                            string ActiveViewPath = UIManager.PathView.ActiveView.ActivePathItem.PathProcedure.Name;
                                            // Without a SeamName argument, the name is built from
                                            // the active view's path name, the task's seam prefix
                                            // and the running count. For example, active path
                                            // "P1", prefix "Seam" and the third section give
                                            // "P1_Seam3".
                                            string SeamName = lgMoveInstruction.GetArgumentValueByArgName("SeamName");
                                            if (SeamName != string.Empty)
                                                procSectionInfo = new ProcessSectionInfo(SeamName, lgTarget.Target.RobTarget.ConfigurationStatus);
                                            else
                                                procSectionInfo = new ProcessSectionInfo(ActiveViewPath + "_" + lgTask.SeamNamePrefix + ProcSectionsCount.ToString(), lgTarget.Target.RobTarget.ConfigurationStatus);
                                        }
                                }
                                else if (lgTarget.InstructionType == 64)
                                {
                                    // The record ends up with the lowest status seen from its
                                    // starting target to its ending target.
                                    if (procSectionInfo.ConfigurationStatus > lgTarget.Target.RobTarget.ConfigurationStatus)
                                        procSectionInfo.ConfigurationStatus = lgTarget.Target.RobTarget.ConfigurationStatus;
                                }
                                else if (lgTarget.InstructionType == 128)
                                {
                                    if (procSectionInfo.ConfigurationStatus > lgTarget.Target.RobTarget.ConfigurationStatus)
                                        procSectionInfo.ConfigurationStatus = lgTarget.Target.RobTarget.ConfigurationStatus;
                                    ProcessSectionInfoList.Add(procSectionInfo);
                                }

                                if (lgTarget.InstructionType == 64 || lgTarget.InstructionType == 128)
                                {
                                    ThicknessValue = ProcessPac.ppSupport.AppSettings.Global.VisibilitySettings.PathThicknessProcess;
                                }
                            }
                            else if (lgMoveInstruction.HasJointPos)
                            {
                                // Joint-target moves are only moved into the path's module and do
                                // not affect LowestStatus.
                                if (lgMoveInstruction.JointTargetValid)
                                {
                                    lgMoveInstruction.JointTarget.ModuleName = Path.ModuleName;
                                    if (lgMoveInstruction.HasViaPoint)
                                    {
                                        RsJointTarget ViaJointTarget = lgMoveInstruction.ViaJointTarget;
                                        if (ViaJointTarget != null)
                                            ViaJointTarget.ModuleName = Path.ModuleName;
                                    }
                                }
                            }

                            // Color and thickness go on every pp move that reaches this point,
                            // including joint-target moves.
                            lgMoveInstruction.MoveInstruction.Color = PathColor;
                            lgMoveInstruction.MoveInstruction.Thickness = ThicknessValue;
                        }
                    }
                    // Both attributes are written only when the loop finishes without an
                    // exception; PathStatus and ProcSectionsCount read them back.
                    ObjAttributes.WriteInt(Path, cKeyPathStatus, (int)LowestStatus);
                    ObjAttributes.WriteInt(Path, cKeyProcSectionsCount, ProcSectionsCount);
                    procSectionInfo = new ProcessSectionInfo();
                }
            }
            catch (Exception ex)
            {
                // On failure, ProcessSectionInfoList stays partly filled and the stored attributes
                // keep their previous values.
                Helper.OutputLog(ex);
            }
        }

        public void UpdateSyncReferences(string NewModuleName, int SyncAsInlineDataSetting)
        {
            // Moves the path to NewModuleName, then updates references with a fresh table outside
            // real-controller mode.
            Path.ModuleName = NewModuleName;
            Hashtable UpdatedData = new Hashtable();
            bool RealControllerMode = false;    // not in real controller mode
            UpdateSyncReferences(RealControllerMode, UpdatedData, SyncAsInlineDataSetting);
        }

        public void UpdateSyncReferences(bool RealControllerMode, Hashtable UpdatedData, int SyncAsInlineDataSetting)
        {
            try
            {
                if (Path != null)
                {
                    // A setting of -1 means use the stored setting; any other value is used and
                    // also stored for later calls that pass -1.
                    int InlineDataSetting = SyncAsInlineDataSetting;
                    if (SyncAsInlineDataSetting == -1)
                        InlineDataSetting = this.SyncAsInlineDataSetting;
                    else
                        this.SyncAsInlineDataSetting = InlineDataSetting;

                    LgTask lgTask = new LgTask(_Task);

                    // Every instruction that is not a move is cast to RsActionInstruction. The
                    // same UpdatedData table is passed to every instruction, so all of them work
                    // on one shared table.
                    for (int n = 0; n < Path.Instructions.Count; n++)
                    {
                        if (Path.Instructions[n] is RsMoveInstruction)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            lgMoveInstruction.UpdateSyncReferences(Path.ModuleName, RealControllerMode, UpdatedData, InlineDataSetting);
                        }
                        else
                        {
                            LgActionInstruction lgActionInstruction = new LgActionInstruction((RsActionInstruction)Path.Instructions[n]);
                            lgActionInstruction.UpdateSyncReferences(Path.ModuleName, RealControllerMode, UpdatedData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("UpdateSyncReferences: ", ex);
            }
        }

        /// <summary>
        /// Needs both a path and a task. A path detected as reversed is flipped first. The loop
        /// then walks the moves in order, compares each with the previous move and sometimes the
        /// one before that, and rewrites types until neighbours fit, recoloring every move on the
        /// way. For example, types 1, 64, 64, 1 become 1, 32, 64, 128.
        /// </summary>
        public void VerifyPath()
        {
            if (Path == null)
                return;

            if (_Task == null)
                return;

            if (PathHasBeenReversed(Path))
            {
                ReversePath(Path);
            }

            Color DefaultColor = Color;
            // Wrappers and indices of the previous and second-previous moves; non-move
            // instructions do not advance them. AirIndex holds the index of the latest non-move
            // instruction.
            LgMoveInstruction lgMoveInstr_Prev = null;
            int PrevIndex = -1;
            LgMoveInstruction lgMoveInstr_PrevPrev = null;
            int PrevPrevIndex = -1;
            int AirIndex = -1;
            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                if (Path.Instructions[n] is RsMoveInstruction)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                    double ThicknessValue = ProcessPac.ppSupport.AppSettings.Global.VisibilitySettings.PathThicknessDefault;
                    if (lgMoveInstruction.HasToPoint)
                    {
                        // A 16 directly after a non-move instruction becomes 1. At n = 0, AirIndex
                        // is -1, which equals n - 1, so a 16 at the start of the path is reset as
                        // well.
                        if (AirIndex == n - 1 && lgMoveInstruction.InstructionType == 16)
                        {
                            ChangeInstructionType(n, 1);
                            // ChangeInstructionType replaces the object at n, so the wrapper must
                            // be rebuilt; the old wrapper would point at a removed instruction.
                            lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                        }
                        // Masks are sums of types: 96 is 32 + 64, 192 is 64 + 128, 104 is 8 + 32 +
                        // 64 and 80 is 16 + 64. This first group fixes the current move. A 64 or
                        // 128 needs a previous 32 or 64: a 64 becomes 32 and a 128 becomes 1. A 16
                        // needs a previous 128, otherwise it becomes 1.
                        if (lgMoveInstr_Prev != null)
                        {
                            // Corrects the instruction type to ends and starts
                            if (lgMoveInstruction.InstructionType == 64 && (lgMoveInstr_Prev.InstructionType & 96) == 0)
                            {
                                ChangeInstructionType(n, 32);
                                lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            }
                            else if (lgMoveInstruction.InstructionType == 128 && (lgMoveInstr_Prev.InstructionType & 96) == 0)
                            {
                                ChangeInstructionType(n, 1);
                                lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            }
                            else if (lgMoveInstruction.InstructionType == 16 && (lgMoveInstr_Prev.InstructionType & 128) == 0)
                            {
                                ChangeInstructionType(n, 1);
                                lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            }

                            // This group fixes the previous move. An 8 must be followed by 32,
                            // otherwise it becomes 1. A 32 must be followed by 64 or 128,
                            // otherwise it becomes 1. A 64 followed by neither 64 nor 128 becomes
                            // 128.
                            if (lgMoveInstr_Prev.InstructionType == 8 && (lgMoveInstruction.InstructionType & 32) == 0)
                            {
                                ChangeInstructionType(PrevIndex, 1);
                                lgMoveInstr_Prev = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[PrevIndex]);
                            }
                            else if (lgMoveInstr_Prev.InstructionType == 32 && (lgMoveInstruction.InstructionType & 192) == 0)
                            {
                                ChangeInstructionType(PrevIndex, 1);
                                lgMoveInstr_Prev = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[PrevIndex]);
                                // When a 32 is reset, an 8 directly before it loses its partner
                                // and is reset as well.
                                if(lgMoveInstr_PrevPrev != null)
                                    if (lgMoveInstr_PrevPrev.InstructionType == 8)
                                    {
                                        ChangeInstructionType(PrevPrevIndex, 1);
                                        lgMoveInstr_PrevPrev = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[PrevPrevIndex]);
                                    }
                            }
                            else if (lgMoveInstr_Prev.InstructionType == 64 && (lgMoveInstruction.InstructionType & 192) == 0)
                            {
                                ChangeInstructionType(PrevIndex, 128);
                                lgMoveInstr_Prev = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[PrevIndex]);
                            }
                            else if (n == Path.Instructions.Count - 1)
                            {
                                // Reached only when none of the previous-move fixes applied and
                                // this move is the path's last instruction. Here a 64 becomes 128,
                                // a 32 becomes 1 together with a preceding 8, and an 8 becomes 1.
                                if ((lgMoveInstruction.InstructionType & 104) != 0)
                                {
                                    if (lgMoveInstruction.InstructionType == 64)
                                    {
                                        ChangeInstructionType(n, 128);
                                        lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                                    }
                                    else if (lgMoveInstruction.InstructionType == 32)
                                    {
                                        ChangeInstructionType(n, 1);
                                        lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                                        if (lgMoveInstr_Prev.InstructionType == 8)
                                            ChangeInstructionType(PrevIndex, 1);
                                    }
                                    else if (lgMoveInstruction.InstructionType == 8)
                                    {
                                        ChangeInstructionType(n, 1);
                                        lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                                    }
                                }
                            }

                        }
                        else if ((lgMoveInstruction.InstructionType & 80) != 0)
                        {
                            // For the first move of the path, types 16 and 64 are reset to 1; all
                            // other types are left as they are.
                            ChangeInstructionType(n, 1);
                            lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                        }

                        // Process thickness applies to moves of type 64 or 128 after the
                        // corrections above; every other move gets the default thickness.
                        if ((lgMoveInstruction.InstructionType & 192) != 0)
                        {
                            ThicknessValue = ProcessPac.ppSupport.AppSettings.Global.VisibilitySettings.PathThicknessProcess;
                        }

                    }
                    lgMoveInstruction.MoveInstruction.Color = DefaultColor;
                    lgMoveInstruction.MoveInstruction.Thickness = ThicknessValue;

                    // The history shifts only after the current move's type has settled; PrevPrev
                    // starts to advance once a previous move exists.
                    PrevPrevIndex = PrevIndex;
                    PrevIndex = n;
                    if(lgMoveInstr_Prev != null)
                        lgMoveInstr_PrevPrev = lgMoveInstr_Prev;
                    lgMoveInstr_Prev = lgMoveInstruction;
                }
                else
                {
                    // A non-move instruction right after an 8 turns that 8 into 1, and its index
                    // is remembered for the 16 check above.
                    AirIndex = n;
                    if (lgMoveInstr_Prev != null)
                        if (lgMoveInstr_Prev.InstructionType == 8)
                        {
                            // make it airmove
                            ChangeInstructionType(PrevIndex, 1);
                            lgMoveInstr_Prev = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[PrevIndex]);
                        }
                }
            }
        }

        public string FindFirstPathProcCall()
        {
            // Looks only at the leading run of action instructions and stops at the first other
            // instruction; an empty path, or a run without a call, gives an empty string.
            if (Path.Instructions.Count == 0)
                return string.Empty;

            string FirstProcName = string.Empty;

            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                if (!(Path.Instructions[n] is RsActionInstruction))
                    break;

                LgActionInstruction lgActionInstruction = new LgActionInstruction((RsActionInstruction)Path.Instructions[n]);
                if (lgActionInstruction.IsPathProcedureCall)
                    FirstProcName = lgActionInstruction.ActionInstruction.Name;
            }

            return FirstProcName;
        }

        public ArrayList FindPathProcCalls()
        {
            return FindPathProcCalls(false);
        }

        /// <summary>
        /// Collects distinct called procedure names from action instructions in path order. With
        /// IncludeCallsByArgumentValue, non-call actions that have arguments can add the name
        /// GetProcCallsByArgumentValue reports, unless that name is empty or already listed.
        /// </summary>
        public ArrayList FindPathProcCalls(bool IncludeCallsByArgumentValue)
        {
            ArrayList ArrayList = new ArrayList();

            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                if (Path.Instructions[n] is RsActionInstruction)
                {

                    LgActionInstruction lgActionInstr = new LgActionInstruction((RsActionInstruction)Path.Instructions[n]);
                    if (lgActionInstr.IsPathProcedureCall)
                    {
                        if (!ArrayList.Contains(lgActionInstr.ActionInstruction.Name))
                            ArrayList.Add(lgActionInstr.ActionInstruction.Name);
                    }

                    else if (IncludeCallsByArgumentValue)
                        if (Path.Instructions[n].InstructionArguments.Count > 0)
                        {
                            string CalledProde = lgActionInstr.GetProcCallsByArgumentValue();
                            if (CalledProde != string.Empty)
                                if (!ArrayList.Contains(CalledProde))
                                    ArrayList.Add(CalledProde);
                        }
                }
            }

            return ArrayList;
        }


        #endregion

        #region Import/export

        // creates instructions from an import file
        public RsInstruction AddInstructionsFromPathFile(PpProcedureDescription ProcDescription, string ToolName, string WorkObjectName,
            Matrix4 Reference, PpAllRapidNames RapidNames, RsInstruction InstructionBefore, ref int LastIndex,
            bool CreateNewProgramData, bool RestoreConfigSetting)
        {
            // Imports as a normal path part: IsProcessSection is false and no configuration
            // setting is passed.
            return AddInstructionsFromPathFile(ProcDescription, ToolName, WorkObjectName, Reference, RapidNames, InstructionBefore, ref LastIndex, false, null, CreateNewProgramData, RestoreConfigSetting);
        }

        /// <summary>
        /// Inserts the described instructions in file order, each after the one before, starting
        /// after InstructionBefore or at the end of the path when it is null. Returns the last
        /// inserted instruction, or InstructionBefore unchanged when nothing was added. LastIndex
        /// grows by one per instruction plus one per circle or via point attached.
        /// </summary>
        public RsInstruction AddInstructionsFromPathFile(PpProcedureDescription ProcDescription, string ToolName, string WorkObjectName,
            Matrix4 Reference, PpAllRapidNames RapidNames, RsInstruction InstructionBefore, ref int LastIndex, bool IsProcessSection, RobotConfiguration ConfigSetting,
            bool CreateNewProgramData, bool RestoreConfigSetting)
        {
            LgTask lgTask = new LgTask((RsTask)Path.Parent);

            for (int n = 0; n < ProcDescription.InstructionList.Count; n++)
            {
                PpInstructionDescription FileInstance = ProcDescription.InstructionList[n];
                if (FileInstance.IsMotionInstruction)
                {
                    // A non-empty ToolName replaces every file tool except tool0, compared
                    // case-insensitively. The result must exist in the task, otherwise the task's
                    // active tool is used. For example, ToolName "tA" over file tool "tB" gives tA
                    // if it is defined and the active tool if not, while a file tool0 is kept if
                    // defined.
                    string FileToolName = FileInstance.TargetData.ToolName;
                    if (ToolName != "" && FileToolName.ToLower() != "tool0" )
                        FileToolName = ToolName;
                    RsToolData ToolData = lgTask.FindToolData(FileToolName);
                    if (ToolData != null)
                        FileToolName = ToolData.Name;
                    else
                        FileToolName = lgTask.Task.ActiveTool.Name;

                    // Work objects follow the same rule: wobj0 is kept, and the active work object
                    // is the fallback.
                    string FileWorkObjectName = FileInstance.TargetData.WorkObjectName;
                    if (WorkObjectName != "" && FileWorkObjectName.ToLower() != "wobj0" )
                        FileWorkObjectName = WorkObjectName;
                    RsWorkObject WorkData = lgTask.FindWorkObject(FileWorkObjectName);
                    if (WorkData != null)
                        FileWorkObjectName = WorkData.Name;
                    else
                        FileWorkObjectName = lgTask.Task.ActiveWorkObject.Name;

                    RsMoveInstruction NewInst = null;
                    if (FileInstance.TargetData.ToPoint != null)
                    {
                        // Targets are created from the file point with the resolved work object,
                        // Reference, RapidNames and the configuration options passed through; the
                        // to-point is needed by both the circular and the linear branch.
                        RsTarget RsTarget = lgTask.CreateTarget(FileInstance.TargetData.ToPoint, FileInstance.InstructionType,
                            FileWorkObjectName, Reference, RapidNames, IsProcessSection, ConfigSetting, CreateNewProgramData, RestoreConfigSetting);

                        // A circle point makes a circular move whose work object comes from the
                        // created to-point target; LastIndex counts both the instruction and the
                        // circle point.
                        if (FileInstance.TargetData.CircPoint != null)
                        {
                            RsTarget RsCircTarget = lgTask.CreateTarget(FileInstance.TargetData.CircPoint, FileInstance.InstructionType,
                                FileWorkObjectName, Reference, RapidNames, IsProcessSection, ConfigSetting, CreateNewProgramData, RestoreConfigSetting);

                            NewInst = new RsMoveInstruction(lgTask.Task, FileInstance.ProcessDefinitionName,
                                FileInstance.ProcessTemplateName, RsTarget.WorkObject.Name, RsCircTarget.Name,
                                RsTarget.Name, FileToolName);
                            if (InstructionBefore != null)
                                Path.Instructions.Add(NewInst, InstructionBefore);
                            else
                                Path.Instructions.Add(NewInst);
                            // Each new instruction becomes the anchor for the next insert, which
                            // keeps the file order and is what the method returns at the end.
                            InstructionBefore = NewInst;
                            LastIndex++;
                            LastIndex++;
                        }
                        else
                        {
                            NewInst = new RsMoveInstruction(lgTask.Task, FileInstance.ProcessDefinitionName,
                                FileInstance.ProcessTemplateName, (MotionType)FileInstance.TargetData.MotionType,
                                RsTarget.WorkObject.Name, RsTarget.Name, FileToolName);
                            if (InstructionBefore != null)
                                Path.Instructions.Add(NewInst, InstructionBefore);
                            else
                                Path.Instructions.Add(NewInst);
                            InstructionBefore = NewInst;
                            LastIndex++;
                            // LastIndex counts the via point only when the new move has a via
                            // argument to take it.
                            if (FileInstance.TargetData.ViaPoint != null)
                            {
                                RsTarget Target = lgTask.CreateTarget(FileInstance.TargetData.ViaPoint, FileInstance.InstructionType,
                                    FileWorkObjectName, Reference, RapidNames, IsProcessSection, ConfigSetting, CreateNewProgramData, RestoreConfigSetting);
                                RsInstructionArgument ViaArg = NewInst.GetViaPointArgument();
                                if (ViaArg != null)
                                {
                                    ViaArg.Value = Target.Name;
                                    LastIndex++;
                                }
                            }
                        }

                        if(NewInst != null)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(NewInst);
                            // For process sections, the arguments are left as created. Otherwise,
                            // enabled optional arguments other than tool and work object are first
                            // disabled and cleared, and then every file argument is set by name.
                            if (!IsProcessSection)
                            {
                                PpInstructionArgumentData[] ppInstructionDatas = lgMoveInstruction.GetPpInstructionArgumentDatas();
                                if (ppInstructionDatas != null)
                                {
                                    for (int m = 0; m < ppInstructionDatas.Length; m++)
                                    {
                                        PpInstructionArgumentData ppInstructionData = ppInstructionDatas[m];
                                        if (ppInstructionData.Optional && ppInstructionData.Enabled)
                                        {
                                            // tooldata and wobjdata arguments are kept, so the
                                            // tool and work object resolved above survive the
                                            // reset.
                                            if (ppInstructionData.DataType.ToLower() != "tooldata" && ppInstructionData.DataType.ToLower() != "wobjdata")
                                            {
                                                RsInstructionArgument rsInstructionArgument = lgMoveInstruction.MoveInstruction.InstructionArguments[ppInstructionData.ParameterName];
                                                if (rsInstructionArgument != null)
                                                {
                                                    if (rsInstructionArgument.Enabled)
                                                    {
                                                        rsInstructionArgument.Enabled = false;
                                                        rsInstructionArgument.Value = "";
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }


                                for (int m = 0; m < FileInstance.Arguments.Count; m++)
                                {
                                    PpArgumentDecription Argument = FileInstance.Arguments[m];
                                    string LocalName = "";
                                    // Prefers the local name RapidNames has recorded for the file
                                    // value, so imported references point at data as it is named
                                    // in this station.
                                    if (RapidNames.NameHasBeenDefined(Argument.ArgumentValue, out LocalName))
                                        lgMoveInstruction.SetArgumentValueByArgName(Argument.ArgumentName, LocalName);
                                    else
                                        lgMoveInstruction.SetArgumentValueByArgName(Argument.ArgumentName, Argument.ArgumentValue);
                                }
                            }
                        }
                    }

                    // Instruction without to point
                    else if (FileInstance.TargetData.ToJointPoint != null)
                    {
                        // Joint targets are created without a work object or Reference. The
                        // resolved tool and work object are written onto the instruction's
                        // arguments below, but only when those arguments are enabled.
                        RsJointTarget RsJointTarget = lgTask.CreateJointTarget(FileInstance.TargetData.ToJointPoint, FileInstance.InstructionType, RapidNames, CreateNewProgramData);

                        NewInst = new RsMoveInstruction(lgTask.Task, FileInstance.ProcessDefinitionName, FileInstance.ProcessTemplateName, RsJointTarget.Name);
                        if (InstructionBefore != null)
                            Path.Instructions.Add(NewInst, InstructionBefore);
                        else
                            Path.Instructions.Add(NewInst);
                        InstructionBefore = NewInst;
                        LastIndex++;
                        if (FileInstance.TargetData.ViaJointPoint != null)
                        {
                            RsJointTarget JointTarget = lgTask.CreateJointTarget(FileInstance.TargetData.ViaJointPoint, FileInstance.InstructionType, RapidNames, CreateNewProgramData);
                            RsInstructionArgument ViaArg = NewInst.GetViaPointArgument();
                            if (ViaArg != null)
                            {
                                ViaArg.Value = JointTarget.Name;
                                LastIndex++;
                            }
                        }

                        if (NewInst != null)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(NewInst);
                            RsInstructionArgument ToolArg = lgMoveInstruction.MoveInstruction.GetToolArgument();
                            if (ToolArg != null)
                                if (ToolArg.Enabled)
                                    ToolArg.Value = FileToolName;
                            RsInstructionArgument WorkArg = lgMoveInstruction.MoveInstruction.GetWObjArgument();
                            if (WorkArg != null)
                                if (WorkArg.Enabled)
                                    WorkArg.Value = FileWorkObjectName;

                            if (!IsProcessSection)
                            {
                                PpInstructionArgumentData[] ppInstructionDatas = lgMoveInstruction.GetPpInstructionArgumentDatas();
                                if (ppInstructionDatas != null)
                                {
                                    for (int m = 0; m < ppInstructionDatas.Length; m++)
                                    {
                                        PpInstructionArgumentData ppInstructionData = ppInstructionDatas[m];
                                        if (ppInstructionData.Optional && ppInstructionData.Enabled)
                                        {
                                            if (ppInstructionData.DataType.ToLower() != "tooldata" && ppInstructionData.DataType.ToLower() != "wobjdata")
                                            {
                                                RsInstructionArgument rsInstructionArgument = lgMoveInstruction.MoveInstruction.InstructionArguments[ppInstructionData.ParameterName];
                                                if (rsInstructionArgument != null)
                                                {
                                                    if (rsInstructionArgument.Enabled)
                                                    {
                                                        rsInstructionArgument.Enabled = false;
                                                        rsInstructionArgument.Value = "";
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }


                                for (int m = 0; m < FileInstance.Arguments.Count; m++)
                                {
                                    PpArgumentDecription Argument = FileInstance.Arguments[m];
                                    string LocalName = "";
                                    if (RapidNames.NameHasBeenDefined(Argument.ArgumentValue, out LocalName))
                                        lgMoveInstruction.SetArgumentValueByArgName(Argument.ArgumentName, LocalName);
                                    else
                                        lgMoveInstruction.SetArgumentValueByArgName(Argument.ArgumentName, Argument.ArgumentValue);
                                }
                            }
                        }
                    }
                }

                // general instruction
                else
                {
                    RsActionInstruction NewActionInst;
                    // Procedure calls come from the task's call instruction for the named
                    // procedure, and other actions are created from definition and template. A
                    // null result skips the item without changing LastIndex or the anchor.
                    if (FileInstance.IsPathProcedureCall)
                        NewActionInst = lgTask.GetProcedureCallInstruction(FileInstance.ProcessDefinitionName);
                    else
                        NewActionInst = lgTask.CreateActionInstruction(FileInstance.ProcessDefinitionName, FileInstance.ProcessTemplateName);

                    if (NewActionInst != null)
                    {
                        if (InstructionBefore != null)
                            Path.Instructions.Add(NewActionInst, InstructionBefore);
                        else
                            Path.Instructions.Add(NewActionInst);
                        InstructionBefore = NewActionInst;

                        LastIndex++;
                        LgActionInstruction lgActionInstruction = new LgActionInstruction(NewActionInst);

                        // Action instructions are always reset this way, including inside process
                        // sections.
                        PpInstructionArgumentData[] ppInstructionDatas = lgActionInstruction.GetPpInstructionArgumentDatas();
                        if (ppInstructionDatas != null)
                        {
                            for (int m = 0; m < ppInstructionDatas.Length; m++)
                            {
                                PpInstructionArgumentData ppInstructionData = ppInstructionDatas[m];
                                if (ppInstructionData.Optional && ppInstructionData.Enabled)
                                {
                                    if (ppInstructionData.DataType.ToLower() != "tooldata" && ppInstructionData.DataType.ToLower() != "wobjdata")
                                    {
                                        RsInstructionArgument rsInstructionArgument = lgActionInstruction.ActionInstruction.InstructionArguments[ppInstructionData.ParameterName];
                                        if (rsInstructionArgument != null)
                                        {
                                            if (rsInstructionArgument.Enabled)
                                            {
                                                rsInstructionArgument.Enabled = false;
                                                rsInstructionArgument.Value = "";
                                            }
                                        }
                                    }

                                }
                            }
                        }

                        for (int m = 0; m < FileInstance.Arguments.Count; m++)
                        {
                            PpArgumentDecription Argument = FileInstance.Arguments[m];
                            // tool0 and wobj0 arguments are swapped for a non-empty ToolName or
                            // WorkObjectName without checking the task; all other values go
                            // through RapidNames.
                            if (Argument.DataType.ToLower() == "tooldata" && ToolName != "" && Argument.ArgumentValue.ToLower() == "tool0")
                                lgActionInstruction.SetArgumentValueByArgName(Argument.ArgumentName, ToolName);
                            else if (Argument.DataType.ToLower() == "wobjdata" && WorkObjectName != "" && Argument.ArgumentValue.ToLower() == "wobj0")
                                lgActionInstruction.SetArgumentValueByArgName(Argument.ArgumentName, WorkObjectName);
                            else
                            {
                                string LocalName = "";
                                if (RapidNames.NameHasBeenDefined(Argument.ArgumentValue, out LocalName))
                                    lgActionInstruction.SetArgumentValueByArgName(Argument.ArgumentName, LocalName);
                                else
                                    lgActionInstruction.SetArgumentValueByArgName(Argument.ArgumentName, Argument.ArgumentValue);
                            }
                        }
                    }
                }
            }
            return InstructionBefore;
        }
  
        #endregion

        #endregion

        #region Private Mehods

        /// <summary>
        /// Reverses the direction of each pp move of type 8, 16, 32, 64 or 128 before replacing it
        /// with its paired type: 8 and 16 swap, 32 and 128 swap, and 64 keeps its type. Other types
        /// are untouched. Replacement is one-for-one, so n stays valid.
        /// </summary>
        public void ReversePath(RsPathProcedure Path)
        {
            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                LgInstruction lgInstruction = new LgInstruction(Path.Instructions[n]);
                if (lgInstruction.IsPpMoveInstruction)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)this.Path.Instructions[n]);
                    switch (lgMoveInstruction.InstructionType)
                    {
                        case 8:
                            lgMoveInstruction.ReversePathDirection();
                            ChangeInstructionType(n, 16);
                            break;
                        case 32:
                            lgMoveInstruction.ReversePathDirection();
                            ChangeInstructionType(n, 128);
                            break;
                        case 64:
                            lgMoveInstruction.ReversePathDirection();
                            break;
                        case 128:
                            lgMoveInstruction.ReversePathDirection();
                            ChangeInstructionType(n, 32);
                            break;
                        case 16:
                            lgMoveInstruction.ReversePathDirection();
                            ChangeInstructionType(n, 8);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Decides from the first 128 that has a pp move before it: the path counts as reversed
        /// when that previous move has neither bit 32 nor bit 64. For example, types 1, 128, 64, 32
        /// return true at index 1. A path with no such 128 gives false.
        /// </summary>
        private bool PathHasBeenReversed(RsPathProcedure Path)
        {
            LgMoveInstruction lgMoveInstr_Prev = null;
            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                LgInstruction lgInstruction = new LgInstruction(this.Path.Instructions[n]);
                if (lgInstruction.IsPpMoveInstruction)
                {
                    LgMoveInstruction lgMoveInstr = new LgMoveInstruction((RsMoveInstruction)this.Path.Instructions[n]);
                    if (lgMoveInstr_Prev != null)
                    {
                        if (lgMoveInstr.InstructionType == 128)
                        {
                            if ((lgMoveInstr_Prev.InstructionType & 96) != 0)
                                return false;
                            else
                                return true;
                        }
                    }
                    lgMoveInstr_Prev = lgMoveInstr;
                }
            }
            return false;
        }

        // Set path visible or not properties
        private void SetVisibilityMode(int ViewMode)
        {
            try
            {
                // Loads the setting for the mode and applies path visibility and name display;
                // per-target settings are then chosen by each move's instruction type.
                PpVisibilitySetting PathVis = ProcessPac.ppSupport.AppSettings.Global.VisibilitySettings.GetSetting(ViewMode);
                Path.Visible = PathVis.ShowPath;
                Path.ShowName = PathVis.ShowPathName;

                // update targets visibility
                if (Path.Instructions.Count > 0)
                {

                    for (int n = 0; n < Path.Instructions.Count; n++)
                    {
                        if (Path.Instructions[n] is RsMoveInstruction)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                            PpTargetVisibilitySetting TargetVis = PathVis.GetTargetVisibilitySetting(lgMoveInstruction.InstructionType); // filter to get instructions and targets
                            if (lgMoveInstruction.HasToPoint)
                            {

                                LgTarget lgTarget = new LgTarget(lgMoveInstruction.ToPoint);
                                // An unresolvable to-point is logged with the path and index, and
                                // the move is skipped.
                                if (lgTarget.Target == null)
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, _Task.Name + " " + Path.Name, Properties.Resources.OUTPUT_InstructionIndex + n.ToString() + " " + Properties.Resources.OUTPUT_IsNOTValidToPointName + ": " + lgMoveInstruction.ToPointName);
                                    continue;
                                }
                                
                                lgTarget.Target.ShowName = TargetVis.ShowTargetName;
                                lgTarget.Target.Visible = TargetVis.ShowTarget;
                                lgTarget.Target.ShowReferenceFrame = TargetVis.ShowTargetReference;
                                if (lgMoveInstruction.HasCircPoint)
                                {
                                    // An invalid circle point is repaired by turning the move into
                                    // a linear one, so applying a visibility mode can change the
                                    // path's instructions; the to-point's settings were already
                                    // applied above.
                                    if (!lgMoveInstruction.CirclePointValid())
                                    {
                                        ConvertBadCircularToLinear(n);
                                        lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                                    }
                                    else
                                    {
                                        LgTarget lgCircTarget = new LgTarget(lgMoveInstruction.CircPoint);
                                        lgCircTarget.Target.ShowName = TargetVis.ShowTargetName;
                                        lgCircTarget.Target.Visible = TargetVis.ShowTarget;
                                        lgCircTarget.Target.ShowReferenceFrame = TargetVis.ShowTargetReference;
                                    }
                                }
                                else if (lgMoveInstruction.HasViaPoint)
                                {
                                    // Invalid via points are repaired the same way through
                                    // ConvertBadViaToLinear, which uses its fixed definition and
                                    // template.
                                    if (!lgMoveInstruction.ViaPointValid())
                                    {
                                        ConvertBadViaToLinear(n);
                                        lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                                    }
                                    else
                                    {
                                        LgTarget lgViaTarget = new LgTarget(lgMoveInstruction.ViaPoint);
                                        lgViaTarget.Target.ShowName = TargetVis.ShowTargetName;
                                        lgViaTarget.Target.Visible = TargetVis.ShowTarget;
                                        lgViaTarget.Target.ShowReferenceFrame = TargetVis.ShowTargetReference;
                                    }
                                }

                            }
                            else if (lgMoveInstruction.HasJointPos)
                            {
                                // Joint targets only get the Visible flag; the name and frame
                                // settings are not applied to them.
                                if (lgMoveInstruction.JointTargetValid)
                                {
                                    lgMoveInstruction.JointTarget.Visible = TargetVis.ShowTarget;
                                    if (lgMoveInstruction.HasViaPoint)
                                    {
                                        RsJointTarget ViaJointTarget = lgMoveInstruction.ViaJointTarget;
                                        if (ViaJointTarget != null)
                                            ViaJointTarget.Visible = TargetVis.ShowTarget;
                                    }
                                }
                                else
                                    Helper.OutputLog(LogMessageSeverity.Warning, _Task.Name + " " + Path.Name, Properties.Resources.OUTPUT_InstructionIndex + n.ToString() + " " + Properties.Resources.OUTPUT_IsNOTValidJointPosName + ": " + lgMoveInstruction.JointPosName);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the update partway, and instructions already handled keep
                // their new settings.
                Helper.OutputLog("SetVisibilityMode: ", ex);
            }
        }

        // returns the named instruction argument
        private RsInstructionArgument GetInstructionArgument(RsMoveInstruction FromInst, string ArgName)
        {
            // Any exception from the argument indexer gives null instead.
            try
            {
                return FromInst.InstructionArguments[ArgName];
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
