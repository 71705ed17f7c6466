using System;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.InstTemplates;
using ProcessPac.RobotConfigurationTools;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Builds the instructions of a seam from a process template: approach, process start, via
    /// and end moves, depart. Also copies instruction arguments and names seams.
    /// </summary>
    public static class LgPathHelper
    {
        #region Private Variables

        /// <summary>
        /// A circle point made by CreateWeldInstruction, waiting for the end point of its circular
        /// move.
        /// </summary>
        private static RsTarget _CircTarget = null;

        #endregion

        #region Weld instructions

        /// <summary>
        /// Creates the target on RefFrame (with the torch Offset and AngleXYS) and the process move
        /// of InstructionType (32 start, 64 via, 128 end) after InstBefore, or at the end of the
        /// active path when InstBefore is null. A target marked IsCircTarget only becomes the circle
        /// point of the next circular move, and InstBefore is returned. A start gets SeamName and,
        /// with a non-zero AppDepOffset, an approach in front; an end gets a depart behind. With
        /// AddActionInstructions the template's action instructions before the seam go in front of
        /// the start. LastIndex counts every item added. Returns the last instruction added.
        /// </summary>
        public static RsInstruction CreateWeldInstruction(int InstructionType, Process Process, RsInstruction InstBefore,
            Matrix4 RefFrame, Vector3 Offset, Vector3 AngleXYS, int TargetMotionType, bool IsCircTarget, bool AddActionInstructions,
            ref int LastIndex, string SeamName, Vector3 AppDepOffset, RobotConfiguration ConfigSetting)
        {
            RsPathProcedure Path = pvGetPath(InstBefore);
            Definition ProcDefinition = Process.GetDefinitionByInstructionType(InstructionType);
            if ((Path == null) || (ProcDefinition == null))
            {
                Helper.OutputLog(LogMessageSeverity.Error, "CreateWeldInstruction: ", Process.Name + " " + InstructionType.ToString());
                return InstBefore;
            }

            RsTask Task = LgTask.GetRsTask(Path);
            LgTask lgTask = new LgTask(Task);
            RsTarget Target = lgTask.CreateTarget(RefFrame, Offset, AngleXYS, ConfigSetting, InstructionType);

            if (IsCircTarget)
            {
                _CircTarget = Target;
                LastIndex++;
                return InstBefore;
            }

            string ToolName = Task.ActiveTool.Name;
            string WObjName = Target.WorkObject.Name;
            RsInstruction Before = InstBefore;

            if (InstructionType == 32)
            {
                if (AddActionInstructions && (Process.ArcProcessProperties != null))
                    Before = pvAddActionInstructions(Task, Path, Process.ArcProcessProperties.ActionInstructionsBefore, Before, SeamName, ref LastIndex);

                if (!pvIsZero(AppDepOffset))
                {
                    RsTarget ApproachTarget = lgTask.CreateTarget(RefFrame, Offset + AppDepOffset, AngleXYS, ConfigSetting, 8);
                    Before = pvInsert(Path, pvCreateMoveInstruction(Task, Process.Approach, Process.Name, WObjName, ApproachTarget, ToolName), Before);
                    LastIndex++;
                }
            }

            RsMoveInstruction MoveInstruction;
            if ((TargetMotionType == (int)MotionType.Circular) && (_CircTarget != null))
                MoveInstruction = new RsMoveInstruction(Task, ProcDefinition.DefinitionName, ProcDefinition.TemplateName, WObjName, _CircTarget.Name, Target.Name, ToolName);
            else if (TargetMotionType == (int)MotionType.Circular)
                MoveInstruction = new RsMoveInstruction(Task, ProcDefinition.DefinitionName, ProcDefinition.TemplateName, MotionType.Linear, WObjName, Target.Name, ToolName);
            else
                MoveInstruction = new RsMoveInstruction(Task, ProcDefinition.DefinitionName, ProcDefinition.TemplateName, (MotionType)TargetMotionType, WObjName, Target.Name, ToolName);
            _CircTarget = null;

            Before = pvInsert(Path, MoveInstruction, Before);
            LastIndex++;

            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(MoveInstruction);
            lgMoveInstruction.StoredProcessTemplateName = Process.Name;
            if (InstructionType == 32)
                lgMoveInstruction.SetSeamName(SeamName);

            if ((InstructionType == 128) && !pvIsZero(AppDepOffset))
            {
                RsTarget DepartTarget = lgTask.CreateTarget(RefFrame, Offset + AppDepOffset, AngleXYS, ConfigSetting, 16);
                Before = pvInsert(Path, pvCreateMoveInstruction(Task, Process.Depart, Process.Name, WObjName, DepartTarget, ToolName), Before);
                LastIndex++;
            }

            return Before;
        }

        /// <summary>
        /// Puts an approach move ApproachDist from the target of the process move at
        /// InstructionIndex in front of it, with the approach template of that move's process.
        /// </summary>
        public static void AddApproachInstruction(RsPathProcedure Path, int InstructionIndex, double ApproachDist)
        {
            RsMoveInstruction ProcessInstruction = Path.Instructions[InstructionIndex] as RsMoveInstruction;
            RsMoveInstruction Approach = pvCreateAppDepInstruction(Path, ProcessInstruction, ApproachDist, 8);
            if (Approach == null)
                return;

            if (InstructionIndex > 0)
            {
                Path.Instructions.Add(Approach, Path.Instructions[InstructionIndex - 1]);
            }
            else
            {
                // Instructions go in after another one only, so the first instruction is moved
                // behind the approach as a copy.
                Path.Instructions.Add(Approach, ProcessInstruction);
                RsInstruction ProcessCopy = (RsInstruction)ProcessInstruction.Copy();
                Path.Instructions.Add(ProcessCopy, Approach);
                Path.Instructions.Remove(ProcessInstruction);
            }
        }

        /// <summary>
        /// Puts a depart move DepartDist from the target of the process move at InstructionIndex
        /// behind it.
        /// </summary>
        public static void AddDepartInstruction(RsPathProcedure Path, int InstructionIndex, double DepartDist)
        {
            RsMoveInstruction ProcessInstruction = Path.Instructions[InstructionIndex] as RsMoveInstruction;
            RsMoveInstruction Depart = pvCreateAppDepInstruction(Path, ProcessInstruction, DepartDist, 16);
            if (Depart == null)
                return;

            Path.Instructions.Add(Depart, ProcessInstruction);
        }

        #endregion

        #region Instruction arguments

        /// <summary>
        /// Copies the arguments ToInst shares with FromInst (same name and data type). Points, tool
        /// and work object are left, since the constructor of ToInst set them. An argument disabled
        /// in FromInst is disabled in ToInst where it is optional.
        /// </summary>
        public static void CopyInstructionArg(RsTask Task, RsMoveInstruction FromInst, RsMoveInstruction ToInst)
        {
            RsInstructionDescription FromDescription = LgTask.GetRsInstructionDescription(Task, FromInst.Name);
            RsInstructionDescription ToDescription = LgTask.GetRsInstructionDescription(Task, ToInst.Name);
            if ((FromDescription == null) || (ToDescription == null))
                return;

            foreach (RsInstructionArgument FromArg in FromInst.InstructionArguments)
            {
                string DataType = LgInstruction.GetDataDeclarationArgumentType(FromDescription, FromArg);
                if (!pvCopyDataType(DataType))
                    continue;

                RsInstructionArgument ToArg = LgInstruction.GetInstructionArgument(ToInst, FromArg.Name);
                if ((ToArg == null) || (LgInstruction.GetDataDeclarationArgumentType(ToDescription, ToArg) != DataType))
                    continue;

                if (FromArg.Enabled)
                {
                    ToArg.Enabled = true;
                    if (DataType.ToLower() != "switch")
                        ToArg.Value = FromArg.Value;
                }
                else if (LgInstruction.GetDataDeclarationArgumentOptional(ToDescription, ToArg))
                {
                    ToArg.Enabled = false;
                    ToArg.Value = string.Empty;
                }
            }
        }

        #endregion

        #region Seam names

        /// <summary>
        /// The name for a seam at instruction Index: the seam name prefix (after the path name when
        /// the task asks for it) and the number of process starts before Index plus one, raised
        /// while a seam of the path already has that name.
        /// </summary>
        public static string GetSeamNameNextSeam(RsPathProcedure Path, int Index)
        {
            int SeamNr = 1;
            for (int n = 0; (n < Index) && (n < Path.Instructions.Count); n++)
            {
                if (pvIsProcessStart(Path.Instructions[n]))
                    SeamNr++;
            }

            string SeamName = pvSeamName(Path, SeamNr);
            while (pvSeamNameUsed(Path, SeamName))
            {
                SeamNr++;
                SeamName = pvSeamName(Path, SeamNr);
            }
            return SeamName;
        }

        /// <summary>
        /// Names the seams of the path in order: 1, 2, ... after the seam name prefix.
        /// </summary>
        public static void AutoSetSeamName(RsPathProcedure Path)
        {
            int SeamNr = 0;
            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                if (pvIsProcessStart(Path.Instructions[n]))
                {
                    SeamNr++;
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]);
                    lgMoveInstruction.SetSeamName(pvSeamName(Path, SeamNr));
                }
            }
        }

        #endregion

        #region Private Methods

        private static RsPathProcedure pvGetPath(RsInstruction InstBefore)
        {
            if (InstBefore != null)
                return InstBefore.Parent as RsPathProcedure;

            Station Station = Project.ActiveProject as Station;
            if ((Station == null) || (Station.ActiveTask == null))
                return null;
            return Station.ActiveTask.ActivePathProcedure;
        }

        private static RsInstruction pvInsert(RsPathProcedure Path, RsInstruction Instruction, RsInstruction Before)
        {
            if (Before != null)
                Path.Instructions.Add(Instruction, Before);
            else
                Path.Instructions.Add(Instruction);
            return Instruction;
        }

        private static bool pvIsZero(Vector3 Vector)
        {
            return Vector.AlmostEquals(new Vector3(0, 0, 0));
        }

        /// <summary>
        /// An approach or depart move with the template's motion type; a circular template moves
        /// linearly, as there is one point only. The process name goes on the target, since the
        /// move is not in a path yet and cannot find its target.
        /// </summary>
        private static RsMoveInstruction pvCreateMoveInstruction(RsTask Task, Definition Definition, string ProcessName, string WObjName, RsTarget Target, string ToolName)
        {
            MotionType AppDepMotionType = Definition.MotionType;
            if (AppDepMotionType == MotionType.Circular)
                AppDepMotionType = MotionType.Linear;

            RsMoveInstruction Instruction = new RsMoveInstruction(Task, Definition.DefinitionName, Definition.TemplateName, AppDepMotionType, WObjName, Target.Name, ToolName);
            new LgTarget(Target).StoredProcessTemplateName = ProcessName;
            return Instruction;
        }

        private static RsMoveInstruction pvCreateAppDepInstruction(RsPathProcedure Path, RsMoveInstruction ProcessInstruction, double Distance, int InstructionType)
        {
            if (ProcessInstruction == null)
                return null;

            LgMoveInstruction lgProcessInstruction = new LgMoveInstruction(ProcessInstruction);
            if (!lgProcessInstruction.HasToPoint)
                return null;

            Process Process = lgProcessInstruction.PpProcess();
            if (Process == null)
                return null;

            Definition AppDepDefinition = Process.GetDefinitionByInstructionType(InstructionType);
            RsTask Task = LgTask.GetRsTask(Path);
            RsTarget Target = new LgTask(Task).CreateOffsetTarget(lgProcessInstruction.ToPoint.RobTarget.Name, Distance, InstructionType);
            if ((Target == null) || (AppDepDefinition == null))
                return null;

            return pvCreateMoveInstruction(Task, AppDepDefinition, Process.Name, lgProcessInstruction.WObjName, Target, lgProcessInstruction.ToolName);
        }

        private static RsInstruction pvAddActionInstructions(RsTask Task, RsPathProcedure Path, PpActionInstructions ActionInstructions, RsInstruction Before, string SeamName, ref int LastIndex)
        {
            for (int i = 0; i < ActionInstructions.Count; i++)
            {
                LgActionInstruction lgActionInstruction = new LgActionInstruction(Task, ActionInstructions[i]);
                if (lgActionInstruction.ActionInstruction == null)
                    continue;

                lgActionInstruction.SetArgumentValueByArgName("Tool", Task.ActiveTool.Name);
                lgActionInstruction.SetArgumentValueByArgName("Wobj", Task.ActiveWorkObject.Name);
                RsInstructionArgument SeamNameArg = lgActionInstruction.GetInstructionArgumentByArgName("SeamName");
                if ((SeamNameArg != null) && !SeamNameArg.Enabled)
                    lgActionInstruction.SetSeamName(SeamName);

                Before = pvInsert(Path, lgActionInstruction.ActionInstruction, Before);
                LastIndex++;
            }
            return Before;
        }

        /// <summary>
        /// Points, tool and work object are never copied, and neither is an argument whose type
        /// the description does not give.
        /// </summary>
        private static bool pvCopyDataType(string DataType)
        {
            switch (DataType.ToLower())
            {
                case "":
                case "tooldata":
                case "wobjdata":
                case "robtarget":
                case "jointtarget":
                    return false;
                default:
                    return true;
            }
        }

        private static bool pvIsProcessStart(RsInstruction Instruction)
        {
            if (!new LgInstruction(Instruction).IsPpMoveInstruction)
                return false;
            return (new LgMoveInstruction((RsMoveInstruction)Instruction).InstructionType == 32);
        }

        private static string pvSeamName(RsPathProcedure Path, int SeamNr)
        {
            LgTask lgTask = new LgTask(LgTask.GetRsTask(Path));
            string PathPart = lgTask.SeamNameAddPathName ? Path.Name + "_" : string.Empty;
            return PathPart + lgTask.SeamNamePrefix + SeamNr.ToString();
        }

        private static bool pvSeamNameUsed(RsPathProcedure Path, string SeamName)
        {
            for (int n = 0; n < Path.Instructions.Count; n++)
            {
                if (pvIsProcessStart(Path.Instructions[n]))
                {
                    if (new LgMoveInstruction((RsMoveInstruction)Path.Instructions[n]).GetSeamName(true) == SeamName)
                        return true;
                }
            }
            return false;
        }

        #endregion
    }
}
