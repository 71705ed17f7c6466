// Stand-in for the host's RAPID procedures and instructions (ABB.Robotics.RobotStudio.Stations):
// path procedures, move and action instructions with their arguments, the instruction descriptions
// (parameters) and templates (argument values), and the process definitions that pick a move
// instruction template per motion type.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ABB.Robotics.RobotStudio.Stations
{
    /// <summary>The add-in stores motion types as numbers and reads Linear as 1 and Circular as 2.</summary>
    public enum MotionType
    {
        None = 0,
        Linear = 1,
        Circular = 2,
        Joint = 4,
        Arc = 8,
        Robtarget = 16,
        Jointtarget = 32
    }

    /// <summary>Which point of a move instruction a parameter is.</summary>
    public enum RsPointType
    {
        None,
        NotApplicable,
        Missing,
        Cartesian,
        ToPoint,
        ViaPoint,
        CirPoint,
        CircPoint = CirPoint,
        ToJointPos,
        OpenPoint,
        NestedRobTarget
    }

    public enum ParameterAccessMode
    {
        Input,
        Optional,
        InputOutput,
        Var,
        Variable = Var,
        Persistent,
        ByReference,
        Output
    }

    /// <summary>A range of a curve parameter.</summary>
    public class ParameterRange
    {
        public double Start { get; set; }
        public double End { get; set; }
    }

    /// <summary>A RAPID procedure made of instructions.</summary>
    public class RsPathProcedure : ProjectObject
    {
        private string _moduleName = RsTask.DefaultModuleName;

        public RsPathProcedure(string name)
        {
            Name = name;
            Instructions = new ProjectObjectCollection<RsInstruction>(this);
        }

        public ProjectObjectCollection<RsInstruction> Instructions { get; }

        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                if (_moduleName == value)
                    return;
                _moduleName = value;
                RaiseChanged(ProjectObjectChangeType.ModifiedNative);
            }
        }

        public bool Synchronize { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool ShowName { get; set; }
    }

    /// <summary>An argument of an instruction or template: the parameter's name, a value, and whether it is used.</summary>
    public class RsInstructionArgument : ProjectObject
    {
        private string _value = string.Empty;

        public RsInstructionArgument(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Value
        {
            get { return _value; }
            set { _value = value ?? string.Empty; }
        }

        public bool Enabled { get; set; } = true;

        /// <summary>The description's parameter this argument is for (when known).</summary>
        internal RsInstructionParameter Parameter { get; set; }
    }

    public class RsInstructionArgumentCollection : ProjectObjectCollection<RsInstructionArgument>
    {
        internal RsInstructionArgumentCollection(ProjectObject owner) : base(owner) { }
    }

    /// <summary>An instruction of a procedure.</summary>
    public abstract class RsInstruction : ProjectObject
    {
        protected RsInstruction()
        {
            InstructionArguments = new RsInstructionArgumentCollection(this);
        }

        public RsInstructionArgumentCollection InstructionArguments { get; }

        /// <summary>The instruction as RAPID shows it, e.g. "MoveL Target_10".</summary>
        public override string DisplayName
        {
            get
            {
                RsInstructionArgument first = InstructionArguments.FirstOrDefault(a => a.Enabled && a.Parameter != null && !a.Parameter.Optional);
                return first == null ? Name : Name + " " + first.Value;
            }
        }

        public abstract RsInstruction Copy();

        /// <summary>One argument per parameter of the description, with the template's values.</summary>
        internal void BuildArguments(RsInstructionDescription description, RsInstructionTemplate template)
        {
            List<RsInstructionParameter> parameters = description.AllParameters;
            for (int i = 0; i < parameters.Count; i++)
            {
                RsInstructionParameter p = parameters[i];
                RsInstructionArgument source = template?.InstructionArguments[p.Name];
                if (source == null && template != null && i < template.InstructionArguments.Count && template.InstructionArguments.Count == parameters.Count)
                    source = template.InstructionArguments[i];
                RsInstructionArgument arg = new RsInstructionArgument(p.Name, source?.Value ?? string.Empty)
                {
                    Enabled = source?.Enabled ?? !p.Optional,
                    Parameter = p
                };
                InstructionArguments.Add(arg);
            }
        }

        protected void CopyArgumentsTo(RsInstruction copy)
        {
            foreach (RsInstructionArgument a in InstructionArguments)
                copy.InstructionArguments.Add(new RsInstructionArgument(a.Name, a.Value) { Enabled = a.Enabled, Parameter = a.Parameter });
        }

        protected RsInstructionArgument FindArgument(Func<RsInstructionParameter, bool> match)
        {
            return InstructionArguments.FirstOrDefault(a => a.Parameter != null && match(a.Parameter));
        }

        internal static RsTask TaskOf(RsTask task)
        {
            return task ?? throw new ArgumentNullException(nameof(task));
        }
    }

    /// <summary>A move instruction made from a process definition's template for a motion type.</summary>
    public class RsMoveInstruction : RsInstruction
    {
        private readonly RsTask _task;

        /// <summary>A move to a robtarget with the template of the motion type.</summary>
        public RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName, MotionType motionType,
            string workObjectName, string toPointName, string toolName)
            : this(task, processDefinitionName, processTemplateName, new[] { motionType })
        {
            pvSetPoints(workObjectName, null, toPointName, toolName, null);
        }

        /// <summary>A circular move through cirPoint to toPoint.</summary>
        public RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName,
            string workObjectName, string cirPointName, string toPointName, string toolName)
            : this(task, processDefinitionName, processTemplateName, new[] { MotionType.Circular })
        {
            pvSetPoints(workObjectName, cirPointName, toPointName, toolName, null);
        }

        /// <summary>A move to a jointtarget.</summary>
        public RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName, string toJointPosName)
            : this(task, processDefinitionName, processTemplateName, new[] { MotionType.Jointtarget, MotionType.Joint })
        {
            pvSetPoints(null, null, null, null, toJointPosName);
        }

        private RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName, MotionType[] motionTypes)
        {
            _task = TaskOf(task);
            ProcessDefinitionName = processDefinitionName;
            ProcessTemplateName = processTemplateName;
            RsProcessTemplate processTemplate = GetProcessTemplate();
            if (processTemplate == null)
                throw new ArgumentException("No process template " + processDefinitionName + "/" + processTemplateName + " in task " + task.Name + ".");
            RsInstructionTemplate template = motionTypes.Select(processTemplate.GetTemplate).FirstOrDefault(t => t != null);
            if (template == null)
                throw new ArgumentException("The process template " + processDefinitionName + "/" + processTemplateName + " has no template for " + motionTypes[0] + ".");
            RsMoveInstructionDescription description = task.InstructionDescriptions[template.Name] as RsMoveInstructionDescription;
            if (description == null)
                throw new ArgumentException("No move instruction description " + template.Name + " in task " + task.Name + ".");
            Name = description.Name;
            BuildArguments(description, template);
        }

        private RsMoveInstruction(RsMoveInstruction source)
        {
            _task = source._task;
            Name = source.Name;
            ProcessDefinitionName = source.ProcessDefinitionName;
            ProcessTemplateName = source.ProcessTemplateName;
            Color = source.Color;
            Thickness = source.Thickness;
            source.CopyArgumentsTo(this);
        }

        public string ProcessDefinitionName { get; }
        public string ProcessTemplateName { get; }

        /// <summary>Colour and thickness of the path segment drawn for the instruction.</summary>
        public Color Color { get; set; } = Color.Yellow;
        public double Thickness { get; set; } = 1;

        public RsProcessTemplate GetProcessTemplate()
        {
            RsTask task = (Parent?.Parent as RsTask) ?? _task;
            return task.ProcessDefinitions[ProcessDefinitionName]?.ProcessTemplates[ProcessTemplateName];
        }

        public RsInstructionArgument GetToPointArgument() { return FindArgument(p => p.PointType == RsPointType.ToPoint); }
        public RsInstructionArgument GetCirPointArgument() { return FindArgument(p => p.PointType == RsPointType.CirPoint); }
        public RsInstructionArgument GetViaPointArgument() { return FindArgument(p => p.PointType == RsPointType.ViaPoint); }
        public RsInstructionArgument GetToJointPosArgument() { return FindArgument(p => p.PointType == RsPointType.ToJointPos); }
        public RsInstructionArgument GetToolArgument() { return FindArgument(p => p.DataType == "tooldata"); }
        public RsInstructionArgument GetWObjArgument() { return FindArgument(p => p.DataType == "wobjdata"); }

        public override RsInstruction Copy()
        {
            return new RsMoveInstruction(this);
        }

        private void pvSetPoints(string wobj, string cirPoint, string toPoint, string tool, string toJointPos)
        {
            pvSet(GetWObjArgument(), wobj);
            pvSet(GetCirPointArgument(), cirPoint);
            pvSet(GetToPointArgument(), toPoint);
            pvSet(GetToolArgument(), tool);
            pvSet(GetToJointPosArgument(), toJointPos);
        }

        private static void pvSet(RsInstructionArgument arg, string value)
        {
            if (arg == null || value == null)
                return;
            arg.Value = value;
            arg.Enabled = true;
        }
    }

    /// <summary>An action instruction (procedure call, I/O, ...) made from an action description's template.</summary>
    public class RsActionInstruction : RsInstruction
    {
        public RsActionInstruction(RsTask task, string descriptionName, string templateName)
        {
            RsActionInstructionDescription description = TaskOf(task).InstructionDescriptions[descriptionName] as RsActionInstructionDescription;
            if (description == null)
                throw new ArgumentException("No action instruction description " + descriptionName + " in task " + task.Name + ".");
            RsInstructionTemplate template = description.InstructionTemplates[templateName];
            if (template == null)
                throw new ArgumentException("The instruction " + descriptionName + " has no template " + templateName + ".");
            Name = description.Name;
            InstructionTemplateName = template.Name;
            BuildArguments(description, template);
        }

        private RsActionInstruction(RsActionInstruction source)
        {
            Name = source.Name;
            InstructionTemplateName = source.InstructionTemplateName;
            source.CopyArgumentsTo(this);
        }

        public string InstructionTemplateName { get; }

        public override RsInstruction Copy()
        {
            return new RsActionInstruction(this);
        }
    }

    /// <summary>Argument values for an instruction: one argument per parameter of its description.</summary>
    public class RsInstructionTemplate : ProjectObject
    {
        public RsInstructionTemplate()
        {
            InstructionArguments = new RsInstructionArgumentCollection(this);
        }

        public RsInstructionArgumentCollection InstructionArguments { get; }
    }

    public class RsInstructionParameter
    {
        internal RsInstructionParameter(string name, string dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }
        public string DataType { get; }
        public bool Optional { get; internal set; }
        public ParameterAccessMode AccessMode { get; internal set; } = ParameterAccessMode.Input;
        public RsPointType PointType { get; internal set; } = RsPointType.NotApplicable;
        /// <summary>Number of array dimensions (0: not an array).</summary>
        public int Dimensions { get; internal set; }
        /// <summary>Whether the argument names program data that a sync writes along with the instruction.</summary>
        public bool SyncReferencedData { get; internal set; }
    }

    /// <summary>Parameters of which one is given (alternatives, like \V | \T).</summary>
    public class RsInstructionParameterGroup
    {
        internal RsInstructionParameterGroup(bool optional)
        {
            Optional = optional;
        }

        public bool Optional { get; }

        public List<RsInstructionParameter> InstructionParameters { get; } = new List<RsInstructionParameter>();
    }

    /// <summary>What an instruction takes: its parameter groups.</summary>
    public abstract class RsInstructionDescription : ProjectObject
    {
        public List<RsInstructionParameterGroup> InstructionParameterGroups { get; } = new List<RsInstructionParameterGroup>();

        public string InformationText { get; set; } = string.Empty;

        public RsInstructionParameter FindInstructionParameter(string name)
        {
            return AllParameters.FirstOrDefault(p => RsRapid.SameName(p.Name, name));
        }

        internal List<RsInstructionParameter> AllParameters
        {
            get { return InstructionParameterGroups.SelectMany(g => g.InstructionParameters).ToList(); }
        }
    }

    public class RsMoveInstructionDescription : RsInstructionDescription
    {
        internal RsMoveInstructionDescription(string name, MotionType motionType)
        {
            Name = name;
            MotionType = motionType;
        }

        public MotionType MotionType { get; }
    }

    public class RsActionInstructionDescription : RsInstructionDescription
    {
        public RsActionInstructionDescription(string name)
        {
            Name = name;
            InstructionTemplates = new ProjectObjectCollection<RsInstructionTemplate>(this);
        }

        public ProjectObjectCollection<RsInstructionTemplate> InstructionTemplates { get; }
    }

    /// <summary>A process: the move instruction used for each motion type, with its process templates.</summary>
    public class RsProcessDefinition : ProjectObject
    {
        public RsProcessDefinition(string linearInstructionName, string jointInstructionName, string circularInstructionName)
        {
            LinearInstructionName = linearInstructionName ?? string.Empty;
            JointInstructionName = jointInstructionName ?? string.Empty;
            CircularInstructionName = circularInstructionName ?? string.Empty;
            ProcessTemplates = new ProjectObjectCollection<RsProcessTemplate>(this);
        }

        public string LinearInstructionName { get; }
        public string JointInstructionName { get; }
        public string CircularInstructionName { get; }

        public ProjectObjectCollection<RsProcessTemplate> ProcessTemplates { get; }
    }

    /// <summary>Instruction templates of a process, one per motion type (the template's name is the move instruction's).</summary>
    public class RsProcessTemplate : ProjectObject
    {
        private readonly Dictionary<MotionType, RsInstructionTemplate> _templates = new Dictionary<MotionType, RsInstructionTemplate>();

        public RsProcessTemplate(RsInstructionTemplate linearTemplate, RsInstructionTemplate jointTemplate, RsInstructionTemplate circularTemplate)
        {
            SetTemplate(MotionType.Linear, linearTemplate);
            SetTemplate(MotionType.Joint, jointTemplate);
            SetTemplate(MotionType.Circular, circularTemplate);
            ActiveMotionType = linearTemplate != null ? MotionType.Linear : jointTemplate != null ? MotionType.Joint : MotionType.Circular;
        }

        public MotionType ActiveMotionType { get; set; }

        /// <summary>The template for the motion type, or null.</summary>
        public RsInstructionTemplate GetTemplate(MotionType motionType)
        {
            RsInstructionTemplate t;
            return _templates.TryGetValue(motionType, out t) ? t : null;
        }

        internal void SetTemplate(MotionType motionType, RsInstructionTemplate template)
        {
            if (template == null)
                return;
            _templates[motionType] = template;
            template.Parent = this;
        }
    }
}
