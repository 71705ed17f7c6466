using System;
using System.Collections.Generic;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.TreeViewNodeData;

namespace ProcessPac.PathImportExport
{
    #region PpProcedureDescription

    /// <summary>
    /// One procedure of a path file: its name, module and path type, and its instructions in path
    /// order. Serialized with the rest of PpXmlRapidDescription, so every field stays public.
    /// </summary>
    public class PpProcedureDescription
    {
        #region Public Fields

        public string ProcName = "";
        public string ModuleName = "Module1";
        public eNodeType PathType = eNodeType.ProcessPath;
        /// <summary>
        /// Set for a whole exported path; a path view section leaves it false.
        /// </summary>
        public bool IsCompletePath = false;
        public int SyncAsInlineDataSetting;
        public PpGenericDataDescription MenuDataDescription = null;
        public List<PpInstructionDescription> InstructionList = new List<PpInstructionDescription>();

        #endregion Public Fields

        public PpProcedureDescription() { }
        public PpProcedureDescription(string ProcName)
        {
            this.ProcName = ProcName;
        }

        public bool HasMenuDataDescription
        {
            get { return (MenuDataDescription != null); }
        }

        //--------------------------------------------------------
        // ApplyNewProcess
        //
        //--------------------------------------------------------
        public void ApplyNewProcess(Process NewProcess)
        {
            // Only moves to a robtarget take the definition of the new process; joint moves and
            // action instructions keep their own.
            foreach (PpInstructionDescription InstDescription in InstructionList)
            {
                if (InstDescription.IsMotionInstruction && (InstDescription.TargetData != null) && (InstDescription.TargetData.ToPoint != null))
                {
                    Definition NewDefinition = NewProcess.GetDefinitionByInstructionType(InstDescription.InstructionType);
                    if (NewDefinition != null)
                    {
                        InstDescription.ProcessDefinitionName = NewDefinition.DefinitionName;
                        InstDescription.ProcessTemplateName = NewDefinition.TemplateName;
                    }
                }
            }
        }

        //--------------------------------------------------------
        // ApplyOffsetAngleOnProcessSection
        //
        //--------------------------------------------------------
        public void ApplyOffsetAngleOnProcessSection(Vector3 Offset, Vector3 AngleXYS)
        {
            // Start, via and end targets take the new torch offset and angles; approach and depart
            // targets keep theirs, since they are placed relative to the process.
            foreach (PpInstructionDescription InstDescription in InstructionList)
            {
                if (pvIsProcessMotion(InstDescription))
                {
                    pvSetOffsetAngle(InstDescription.TargetData.ToPoint, Offset, AngleXYS);
                    pvSetOffsetAngle(InstDescription.TargetData.CircPoint, Offset, AngleXYS);
                    pvSetOffsetAngle(InstDescription.TargetData.ViaPoint, Offset, AngleXYS);
                }
            }
        }

        //--------------------------------------------------------
        // ApplyApproachPointSetings
        //
        //--------------------------------------------------------
        public void ApplyApproachPointSetings(Process Process, bool AddApproach, Vector3 ApproachOffset)
        {
            // With AddApproach false the approach of the file is kept as it is.
            if (!AddApproach)
                return;

            int StartIndex = pvFindMotionInstruction(32, false);
            if (StartIndex < 0)
                return;

            PpInstructionDescription Approach = pvCreateAppDepInstruction(Process.Approach, 8, InstructionList[StartIndex], ApproachOffset);
            if (Approach == null)
                return;

            // An approach already in front of the start is replaced, otherwise one is inserted.
            if ((StartIndex > 0) && pvIsMotionOfType(InstructionList[StartIndex - 1], 8))
                InstructionList[StartIndex - 1] = Approach;
            else
                InstructionList.Insert(StartIndex, Approach);
        }

        //--------------------------------------------------------
        // ApplyDepartPointSetings
        //
        //--------------------------------------------------------
        public void ApplyDepartPointSetings(Process Process, bool AddDepart, Vector3 DepartOffset)
        {
            if (!AddDepart)
                return;

            int EndIndex = pvFindMotionInstruction(128, true);
            if (EndIndex < 0)
                return;

            PpInstructionDescription Depart = pvCreateAppDepInstruction(Process.Depart, 16, InstructionList[EndIndex], DepartOffset);
            if (Depart == null)
                return;

            if ((EndIndex + 1 < InstructionList.Count) && pvIsMotionOfType(InstructionList[EndIndex + 1], 16))
                InstructionList[EndIndex + 1] = Depart;
            else
                InstructionList.Insert(EndIndex + 1, Depart);
        }

        #region Private Methods

        private static bool pvIsMotionOfType(PpInstructionDescription InstDescription, int InstructionType)
        {
            return (InstDescription.IsMotionInstruction && (InstDescription.InstructionType == InstructionType));
        }

        private static bool pvIsProcessMotion(PpInstructionDescription InstDescription)
        {
            if (!InstDescription.IsMotionInstruction || (InstDescription.TargetData == null))
                return false;

            return ((InstDescription.InstructionType == 32) || (InstDescription.InstructionType == 64) || (InstDescription.InstructionType == 128));
        }

        private static void pvSetOffsetAngle(PpTargetDescription Target, Vector3 Offset, Vector3 AngleXYS)
        {
            if (Target == null)
                return;

            Target.Offset = Offset;
            Target.AngleXYS = AngleXYS;
        }

        /// <summary>
        /// Index of the first (or, with FromEnd, the last) move of the given type, -1 if none.
        /// </summary>
        private int pvFindMotionInstruction(int InstructionType, bool FromEnd)
        {
            if (FromEnd)
            {
                for (int i = InstructionList.Count - 1; i >= 0; i--)
                    if (pvIsMotionOfType(InstructionList[i], InstructionType))
                        return i;
            }
            else
            {
                for (int i = 0; i < InstructionList.Count; i++)
                    if (pvIsMotionOfType(InstructionList[i], InstructionType))
                        return i;
            }
            return -1;
        }

        /// <summary>
        /// The approach or depart target shares the reference frame and angles of the process
        /// target; its offset is the process offset plus AppDepOffset. Null when the process
        /// target or the definition is missing.
        /// </summary>
        private static PpInstructionDescription pvCreateAppDepInstruction(Definition Definition, int InstructionType, PpInstructionDescription ProcessInstruction, Vector3 AppDepOffset)
        {
            if ((Definition == null) || (ProcessInstruction.TargetData == null) || (ProcessInstruction.TargetData.ToPoint == null))
                return null;

            PpTargetDescription ProcessTarget = ProcessInstruction.TargetData.ToPoint;
            PpTargetDescription Target = new PpTargetDescription(new ReferenceFrameData(ProcessTarget.RefFrame.Matrix));
            Target.Offset = ProcessTarget.Offset + AppDepOffset;
            Target.AngleXYS = ProcessTarget.AngleXYS;
            Target.Cf1 = ProcessTarget.Cf1;
            Target.Cf4 = ProcessTarget.Cf4;
            Target.Cf6 = ProcessTarget.Cf6;
            Target.Cfx = ProcessTarget.Cfx;
            Target.ExternalAxis = ProcessTarget.ExternalAxis;
            Target.SyncToModuleSetting = ProcessTarget.SyncToModuleSetting;
            Target.RapidStorageType = ProcessTarget.RapidStorageType;

            // A circular template cannot move to a single point, so that case moves linearly.
            MotionType AppDepMotionType = Definition.MotionType;
            if (AppDepMotionType == MotionType.Circular)
                AppDepMotionType = MotionType.Linear;

            PpInstructionDescription AppDep = new PpInstructionDescription(InstructionType, Definition.DefinitionName, Definition.TemplateName);
            AppDep.TargetData = new PpTargetData(Target, (int)AppDepMotionType, ProcessInstruction.TargetData.ToolName, ProcessInstruction.TargetData.WorkObjectName);
            return AppDep;
        }

        #endregion Private Methods
    }
    #endregion PpProcedureDescription

    #region PpInstructionDescription

    /// <summary>
    /// One instruction of a path file. A move carries its process definition and template and its
    /// targets in TargetData; an action instruction carries its description and template name in
    /// the same two name fields and no TargetData.
    /// </summary>
    public class PpInstructionDescription
    {
        #region Public Fields

        public int InstructionType = 1;
        public string ProcessDefinitionName = "";
        public string ProcessTemplateName = "";
        public bool IsMotionInstruction = true;
        public bool IsPathProcedureCall = false;
        public PpTargetData TargetData = null;
        public List<PpArgumentDecription> Arguments = new List<PpArgumentDecription>();

        #endregion Public Fields

        public PpInstructionDescription() { }

        /// <summary>
        /// A move instruction.
        /// </summary>
        public PpInstructionDescription(int InstructionType, string ProcessDefinitionName, string ProcessTemplateName)
        {
            this.InstructionType = InstructionType;
            this.ProcessDefinitionName = ProcessDefinitionName;
            this.ProcessTemplateName = ProcessTemplateName;
            this.IsMotionInstruction = true;
        }

        /// <summary>
        /// An action instruction, or a call of a path procedure.
        /// </summary>
        public PpInstructionDescription(int InstructionType, string InstructionName, string TemplateName, bool IsPathProcedureCall)
        {
            this.InstructionType = InstructionType;
            this.ProcessDefinitionName = InstructionName;
            this.ProcessTemplateName = TemplateName;
            this.IsMotionInstruction = false;
            this.IsPathProcedureCall = IsPathProcedureCall;
        }
    }
    #endregion PpInstructionDescription

    #region PpArgumentDecription

    /// <summary>
    /// One enabled argument of an instruction: its RAPID data type, parameter name and value.
    /// </summary>
    public class PpArgumentDecription
    {
        public string DataType = "";
        public string ArgumentName = "";
        public string ArgumentValue = "";

        public PpArgumentDecription() { }
        public PpArgumentDecription(string DataType, string ArgumentName, string ArgumentValue)
        {
            this.DataType = DataType;
            this.ArgumentName = ArgumentName;
            this.ArgumentValue = ArgumentValue;
        }
    }
    #endregion PpArgumentDecription
}
