/*
 * Identifies one instruction template inside a RobotStudio process definition and process template
 * of a task, and records whether it could be found. Each constructor sets the definition and
 * template names, then resolves definition, template and the instruction template for a motion
 * type through LgTask, setting Valid only when every step finds something. Lookup exceptions are
 * logged and leave Valid false. The seven-argument constructor also checks the template's
 * arguments against the caller's target and tool requirements and, when they pass, fills the point
 * and work-object flags from the instruction's description. Instances sort by a display name built
 * like ToString.
 */
using System;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;
using ProcessPac.ObjectLogic;
using ProcessPac.TaskData;

namespace ProcessPac.InstTemplates
{
    public class Definition : IComparable
    {
        /// <summary>
        /// Public variable. Name of the RsProcessDefinition that contains this template
        /// </summary>
        public string DefinitionName;

        /// <summary>
        /// Public variable. Name of the RsProcessTemplate that contains this template.
        /// </summary>
        public string TemplateName;

        /// <summary>
        /// The MotionType used.
        /// </summary>
        public MotionType MotionType; // As decided for the template

        /// <summary>
        /// The instructionname used.
        /// </summary>
        public string InstructionName;

        /// <summary>
        /// Backs Valid; only the constructors set it.
        /// </summary>
        private bool _Valid;
        /// <summary>
        /// These flags and PointCount are filled only by UpdatePublicData, which runs only from the
        /// seven-argument constructor once validation passes; the other constructors leave them
        /// false and zero.
        /// </summary>
        public bool HasCircPoint;
        public bool HasToPoint;
        public bool HasViaPoint;
        public bool HasToJointPos;
        public int PointCount;

        public bool HasWorkObject;

        /// <summary>
        /// Creates a new instance of Definition class. Then FullName is "Move.Default."
        /// </summary>
        public Definition()
        {
            // Nothing is looked up here, so _Valid stays false and Valid reports false.
            DefinitionName = "Move";
            TemplateName = "Default";
            MotionType = MotionType.Joint;
            InstructionName = "";
        }

        /// <summary>
        /// Creates a new instance of Definition class.
        /// 
        /// As Definition name is "Robot/WeldTask/WeldMotion" the TemplateName is 
        /// expected to be e.g. "_WeldTask_0" or "Default".
        /// </summary>
        /// <param name="Task"></param>
        /// <param name="DefinitionName"></param>
        /// <param name="TemplateName"></param>
        public Definition(RsTask Task, string DefinitionName, string TemplateName, MotionType MotionType, bool NeedRobTarget, bool NeedJointTarget, bool IsRobot)
        {
            // Starts invalid so any early exit or exception below leaves the instance marked
            // invalid.
            _Valid = false;
            try
            {
                this.DefinitionName = DefinitionName;
                this.TemplateName = TemplateName;

                // The lookups are nested, so a null at any level leaves _Valid false without
                // logging anything.
                RsProcessDefinition rsProcessDefinition = LgTask.GetRsProcessDefinition(Task, this.DefinitionName);
                if (rsProcessDefinition != null)
                {
                    RsProcessTemplate rsProcessTemplate = LgTask.GetRsProcessTemplate(rsProcessDefinition, this.TemplateName);
                    if (rsProcessTemplate != null)
                    {
                        // Unlike pvCheckDefinitionTemplateValid, this uses the caller's motion
                        // type rather than the template's active one; when no template is found,
                        // MotionType keeps its default value.
                        this.MotionType = MotionType;
                        RsInstructionTemplate rsInstructionTemplate = rsProcessTemplate.GetTemplate(this.MotionType);
                        if (rsInstructionTemplate != null)
                        {
                            // InstructionName is recorded even if the argument check below then
                            // fails.
                            InstructionName = rsInstructionTemplate.Name;
                            if (IsValidInstruction(Task, rsInstructionTemplate, NeedRobTarget, NeedJointTarget, IsRobot))
                            {
                                _Valid = true;
                                // Point and work-object flags are gathered only after the
                                // instruction is known to fit the caller's requirements.
                                UpdatePublicData(Task, rsInstructionTemplate);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // FullName here reflects whatever names had been set before the exception.
                Helper.OutputLog(LogMessageSeverity.Warning, Task.Name + " " + FullName, ex.Message);
                _Valid = false;
            }
        }

        /// <summary>
        /// Derives both names from a process name and an instruction type: PpProcessName "Weld"
        /// with ARCMO_2_PROC_START gives DefinitionName "Weld_2" and TemplateName "_ProcStart". Any
        /// unlisted type is treated as Air, giving "Weld_0" and "_Air".
        /// </summary>
        public Definition(RsTask Task, string PpProcessName, int InstructionType)
        {
            DefinitionName = PpProcessName;
            switch (InstructionType)
            {
                case (int)InstructionTypes.ARCMO_0_AIR:
                    DefinitionName += "_0";
                    TemplateName = "_Air";
                    break;
                case (int)InstructionTypes.ARCMO_1_Approach:
                    DefinitionName += "_1";
                    TemplateName = "_Approach";
                    break;
                case (int)InstructionTypes.ARCMO_2_PROC_START:
                    DefinitionName += "_2";
                    TemplateName = "_ProcStart";
                    break;
                case (int)InstructionTypes.ARCMO_3_PROC_VIA:
                    DefinitionName += "_3";
                    TemplateName = "_ProcVia";
                    break;
                case (int)InstructionTypes.ARCMO_4_PROC_END:
                    DefinitionName += "_4";
                    TemplateName = "_ProcEnd";
                    break;
                case (int)InstructionTypes.ARCMO_5_DEPART:
                    DefinitionName += "_5";
                    TemplateName = "_Depart";
                    break;
                default:
                    DefinitionName += "_0";
                    TemplateName = "_Air";
                    break;
            }
            _Valid = false;
            try
            {
                _Valid = pvCheckDefinitionTemplateValid(Task);
            }
            catch (Exception ex)
            {
                // Failures here are only logged at debug level, whereas the other constructors log
                // a warning.
                Helper.OutputLogDebug(ex);
                _Valid = false;
            }
        }

        /// <summary>
        /// Creates a new instance of Definition. FullName is e.g. "Robot/WeldTask/WeldMotion._WeldTask_0._Air".
        /// </summary>
        /// <param name="Task"></param>
        /// <param name="DefinitionName">e.g. "Robot/WeldTask/WeldMotion"</param>
        /// <param name="TemplateName">e.g. "_WeldTask_0" or "Default"</param>
        public Definition(RsTask Task, string DefinitionName, string TemplateName)
        {
            this.DefinitionName = DefinitionName;
            this.TemplateName = TemplateName;

            _Valid = false;
            try
            {
                _Valid = pvCheckDefinitionTemplateValid(Task);
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Warning, Task.Name + " " + FullName, ex.Message);
                _Valid = false;
            }
        }

        /// <summary>
        /// Resolves definition, then template, then the instruction template for the template's
        /// active motion type, overwriting MotionType and InstructionName along the way. A missing
        /// definition or template returns false silently, while a missing instruction template is
        /// logged as an error.
        /// </summary>
        private bool pvCheckDefinitionTemplateValid(RsTask Task)
        {
            RsProcessDefinition rsProcessDefinition = LgTask.GetRsProcessDefinition(Task, DefinitionName);
            if (rsProcessDefinition == null) return false;

            RsProcessTemplate rsProcessTemplate = LgTask.GetRsProcessTemplate(rsProcessDefinition, TemplateName);
            if (rsProcessTemplate == null) return false;

            MotionType = rsProcessTemplate.ActiveMotionType;

            RsInstructionTemplate rsInstructionTemplate = rsProcessTemplate.GetTemplate(MotionType);
            if (rsInstructionTemplate == null)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Task.Name + " " + DefinitionName + " " + TemplateName,
                    Properties.Resources.OUTPUT_MissingTemplateFor + ": " + MotionType.ToString());
                return false;
            }
            InstructionName = rsInstructionTemplate.Name;

            return true;
        }

        /// <summary>
        /// A template named "default" in any letter case shows only the instruction name; otherwise
        /// the text is DefinitionName, TemplateName and InstructionName joined with ". ", which
        /// differs from FullName's plain "." separator.
        /// </summary>
        public override string ToString()
        {
            if (TemplateName.ToLower() == "default") {
                return InstructionName;
            } else {
                return DefinitionName + ". " +
                TemplateName + ". " +
                InstructionName;
            }
        }

        /// <summary>
        /// Builds the same text as ToString for both sides, except that a default template becomes
        /// "AAAAA" followed by its instruction name, so default entries share a prefix and are
        /// ordered among themselves by instruction name. The result comes from string CompareTo.
        /// Any argument that is not a Definition, null included, throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Definition)
            {
                Definition temp = (Definition)obj;
                string otherFullName = string.Empty;
                if (temp.TemplateName.ToLower() == "default") {
                    otherFullName = "AAAAA" + temp.InstructionName;
                } else {
                    otherFullName = temp.DefinitionName + ". " + temp.TemplateName + ". " + temp.InstructionName;
                }
                string thisFullName = string.Empty;
                if (TemplateName.ToLower() == "default") {
                    thisFullName = "AAAAA" + InstructionName;
                } else {
                    thisFullName = DefinitionName + ". " + TemplateName + ". " + InstructionName;
                }
                return thisFullName.CompareTo(otherFullName);
            }
            throw new ArgumentException("object is not a Definition");
        }

        /// <summary>
        /// True only when every lookup in the constructor succeeded and, for the seven-argument
        /// constructor, the argument check also passed.
        /// </summary>
        public bool Valid { get { return _Valid; } }

        /// <summary>
        /// "Robot/WeldTask/WeldMotion._WeldTask_0._Air"
        /// </summary>
        public string FullName { get { return DefinitionName + "." + TemplateName + "." + InstructionName; } }

        /// <summary>
        /// Updates the public variables in this class.
        /// </summary>
        /// <param name="Task"></param>
        /// <param name="InstTmpl"></param>
        private void UpdatePublicData(RsTask Task, RsInstructionTemplate InstTmpl)
        {
            // Reads the task's description for the instruction by name; only move instruction
            // descriptions contribute flags.
            RsInstructionDescription rsInstructionDescription = Task.InstructionDescriptions[InstTmpl.Name];
            if (rsInstructionDescription is RsMoveInstructionDescription)
            {
                RsMoveInstructionDescription rsMoveInstructionDescription = (RsMoveInstructionDescription)rsInstructionDescription;
                for (int i = 0; i < rsMoveInstructionDescription.InstructionParameterGroups.Count; i++)
                {
                    for (int j = 0; j < rsMoveInstructionDescription.InstructionParameterGroups[i].InstructionParameters.Count; j++)
                    {
                        RsInstructionParameter rsInstructionParameter = rsMoveInstructionDescription.InstructionParameterGroups[i].InstructionParameters[j];
                        // Each parameter with one of the four handled point types adds one to
                        // PointCount; e.g. a CircPoint and a ToPoint parameter give PointCount 2
                        // with HasCircPoint and HasToPoint set. Any other point type is neither
                        // counted nor flagged.
                        if (rsInstructionParameter.PointType != RsPointType.None)
                        {
                            switch (rsInstructionParameter.PointType)
                            {
                                case RsPointType.CircPoint:
                                    PointCount++;
                                    HasCircPoint = true;
                                    break;
                                case RsPointType.ViaPoint:
                                    PointCount++;
                                    HasViaPoint = true;
                                    break;
                                case RsPointType.ToPoint:
                                    PointCount++;
                                    HasToPoint = true;
                                    break;
                                case RsPointType.ToJointPos:
                                    PointCount++;
                                    HasToJointPos = true;
                                    break;
                            }
                        }
                        else if (rsInstructionParameter.DataType.ToLower() == "wobjdata") {
                            // Only parameters without a point type are tested for the wobjdata
                            // type, and the comparison ignores letter case.
                            HasWorkObject = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the arguments present in the template, matching each by name to a
        /// parameter of the task's instruction description and noting robtarget, jointtarget and
        /// tooldata types, compared case-insensitively. A required target type that no argument
        /// carries fails the check. Tooldata must be present exactly when IsRobot is true. A
        /// missing description also fails.
        /// </summary>
        private bool IsValidInstruction(RsTask Task, RsInstructionTemplate InstTmpl, bool NeedRobTarget, bool NeedJointTarget, bool IsRobot)
        {
            bool _HasRobTargetInArgument = false;
            bool _HasJointTargetInArgument = false;
            bool _HasToolDataInArgument = false;

            RsInstructionDescription rsInstructionDescription = Task.InstructionDescriptions[InstTmpl.Name];
            if (rsInstructionDescription != null)
            {
                for (int i = 0; i < InstTmpl.InstructionArguments.Count; i++)
                {
                    RsInstructionParameter rsInstructionParameter = rsInstructionDescription.FindInstructionParameter(InstTmpl.InstructionArguments[i].Name);

                    if (rsInstructionParameter.DataType.ToLower() == "robtarget") {
                        _HasRobTargetInArgument = true;
                    } else if (rsInstructionParameter.DataType.ToLower() == "jointtarget") {
                        _HasJointTargetInArgument = true;
                    } else if (rsInstructionParameter.DataType.ToLower() == "tooldata") {
                        _HasToolDataInArgument = true;
                    }
                }

                if (NeedRobTarget == true && _HasRobTargetInArgument == false) {
                    return false;
                }
                if (NeedJointTarget == true && _HasJointTargetInArgument == false) {
                    return false;
                }
                // E.g. IsRobot false with a tooldata argument returns false, as does IsRobot true
                // without one.
                if ((IsRobot == true && _HasToolDataInArgument == false) ||
                    (IsRobot == false && _HasToolDataInArgument == true)) {
                    return false;
                }
                return true;
            } else { return false; }
        }
    }
}
