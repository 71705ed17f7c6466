// Stand-in for the host's RAPID task of a robot controller (ABB.Robotics.RobotStudio.Stations.RsTask):
// its path procedures, data, targets, instruction descriptions and process definitions, name checks,
// and the sync of procedures and data to the controller stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace ABB.Robotics.RobotStudio.Stations
{
    public class RsTask : ProjectObject
    {
        internal const string DefaultModuleName = "Module1";

        private Mechanism _mechanism;
        private RsPathProcedure _activePathProcedure;
        private RsToolData _activeTool;
        private RsWorkObject _activeWorkObject;

        /// <summary>A task with tool0 and wobj0 (system data of module BASE, not synced) and the built-in move instructions and process definitions.</summary>
        public RsTask(string name)
        {
            Name = name;
            PathProcedures = new ProjectObjectCollection<RsPathProcedure>(this);
            DataDeclarations = new ProjectObjectCollection<RsDataDeclaration>(this);
            Targets = new ProjectObjectCollection<RsTarget>(this);
            ProcessDefinitions = new ProjectObjectCollection<RsProcessDefinition>(this);
            InstructionDescriptions = new ProjectObjectCollection<RsInstructionDescription>(this);
            MechanicalUnits = new ProjectObjectCollection<RsMechanicalUnit>(this);
            DataDeclarations.Removed = d =>
            {
                foreach (RsTarget t in FindTargetsByRobTarget(d as RsRobTarget))
                    Targets.Remove(t);
            };

            RsToolData tool0 = new RsToolData { Name = "tool0", ModuleName = "BASE", Synchronize = false };
            RsWorkObject wobj0 = new RsWorkObject { Name = "wobj0", ModuleName = "BASE", Synchronize = false };
            DataDeclarations.Add(tool0);
            DataDeclarations.Add(wobj0);
            _activeTool = tool0;
            _activeWorkObject = wobj0;
            using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(ProcessDefinitionDocument.BuiltIn)))
                ImportProcessDefinitions(reader);
        }

        /// <summary>
        /// The mechanism the task moves. Setting it replaces its mechanical unit (a robot's: ROB_n, logical axes 1..6).
        /// </summary>
        public Mechanism Mechanism
        {
            get { return _mechanism; }
            set
            {
                if (ReferenceEquals(_mechanism, value))
                    return;
                foreach (RsMechanicalUnit old in MechanicalUnits.Where(u => _mechanism != null && ReferenceEquals(u.Mechanism, _mechanism)).ToList())
                    MechanicalUnits.Remove(old);
                _mechanism = value;
                if (value != null && !MechanicalUnits.Any(u => ReferenceEquals(u.Mechanism, value)))
                {
                    int joints = value.GetJointValues().Length;
                    string digits = new string(Name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
                    bool robot = value.MechanismType == MechanismType.Robot;
                    MechanicalUnits.Insert(0, new RsMechanicalUnit((robot ? "ROB_" : "M_") + (digits.Length > 0 ? digits : "1"), value,
                        robot ? MechanicalUnitType.Robot : MechanicalUnitType.ExternalAxis,
                        Enumerable.Range(0, joints).ToArray(), Enumerable.Range(robot ? 1 : 7, joints).ToArray()));
                }
                RaiseChanged(ProjectObjectChangeType.Modified);
            }
        }

        /// <summary>The mechanical units the task moves (the robot's is added with Mechanism; add external axes here).</summary>
        public ProjectObjectCollection<RsMechanicalUnit> MechanicalUnits { get; }

        public ProjectObjectCollection<RsPathProcedure> PathProcedures { get; }
        public ProjectObjectCollection<RsDataDeclaration> DataDeclarations { get; }
        public ProjectObjectCollection<RsTarget> Targets { get; }
        public ProjectObjectCollection<RsProcessDefinition> ProcessDefinitions { get; }
        public ProjectObjectCollection<RsInstructionDescription> InstructionDescriptions { get; }

        /// <summary>The routine the program starts in.</summary>
        public string EntryPoint { get; set; } = "main";

        public RsPathProcedure ActivePathProcedure
        {
            get { return _activePathProcedure != null && PathProcedures.Contains(_activePathProcedure) ? _activePathProcedure : null; }
            set { _activePathProcedure = value; RaiseChanged(ProjectObjectChangeType.Modified); }
        }

        public RsToolData ActiveTool
        {
            get { return _activeTool != null && DataDeclarations.Contains(_activeTool) ? _activeTool : null; }
            set { _activeTool = value; RaiseChanged(ProjectObjectChangeType.Modified); }
        }

        public RsWorkObject ActiveWorkObject
        {
            get { return _activeWorkObject != null && DataDeclarations.Contains(_activeWorkObject) ? _activeWorkObject : null; }
            set { _activeWorkObject = value; RaiseChanged(ProjectObjectChangeType.Modified); }
        }

        #region Look-ups
        /// <summary>The declaration of that name seen from a module: the module's own first, then any other (RAPID scope).</summary>
        public RsDataDeclaration FindDataDeclarationFromModuleScope(string name, string moduleName)
        {
            return FindInScope(DataDeclarations, name, moduleName, d => d.ModuleName);
        }

        public RsPathProcedure FindPathProcedureFromModuleScope(string name, string moduleName)
        {
            return FindInScope(PathProcedures, name, moduleName, p => p.ModuleName);
        }

        private static T FindInScope<T>(IEnumerable<T> items, string name, string moduleName, Func<T, string> module) where T : ProjectObject
        {
            var named = items.Where(i => RsRapid.SameName(i.Name, name)).ToList();
            return named.FirstOrDefault(i => RsRapid.SameName(module(i), moduleName)) ?? named.FirstOrDefault();
        }

        public RsDataDeclaration[] FindDataDeclarationsByType(Type type)
        {
            return DataDeclarations.Where(type.IsInstanceOfType).ToArray();
        }

        public RsTarget[] FindTargetsByRobTarget(RsRobTarget robTarget)
        {
            return Targets.Where(t => robTarget != null && ReferenceEquals(t.RobTarget, robTarget)).ToArray();
        }

        public RsTarget[] FindTargetsByWorkObject(RsWorkObject workObject)
        {
            return Targets.Where(t => workObject != null && ReferenceEquals(t.WorkObject, workObject)).ToArray();
        }

        /// <summary>True when the name is a RAPID identifier that nothing in the task uses yet.</summary>
        public bool IsValidRapidNameInTaskScope(string name)
        {
            return RsRapid.IsValidName(name) && FindNameUser(name) == null;
        }

        internal ProjectObject FindNameUser(string name)
        {
            return DataDeclarations.Cast<ProjectObject>().Concat(PathProcedures).Concat(InstructionDescriptions)
                .FirstOrDefault(o => RsRapid.SameName(o.Name, name));
        }

        /// <summary>The present values of external axes a..f (SI) from the task's active external units; 9E9 where there is none.</summary>
        public double[] GetExternalAxisJointValues()
        {
            double[] values = Enumerable.Repeat(RsRapid.NoAxisValue, 6).ToArray();
            foreach (RsMechanicalUnit unit in MechanicalUnits)
            {
                if (unit.ActivationMode != MechanicalUnitActivationMode.Active || unit.Mechanism == null)
                    continue;
                double[] joints = unit.Mechanism.GetJointValues();
                int[] index = unit.GetMechanismJointIndex(), logical = unit.GetLogicalAxis();
                for (int i = 0; i < index.Length; i++)
                    if (logical[i] >= 7 && logical[i] <= 12 && index[i] < joints.Length)
                        values[logical[i] - 7] = joints[index[i]];
            }
            return values;
        }

        /// <summary>True when external axis slot (0 = eax_a) is a prismatic joint (values in m / mm), else rotational.</summary>
        internal bool IsLinearExternalAxis(int slot)
        {
            foreach (RsMechanicalUnit unit in MechanicalUnits)
            {
                int[] index = unit.GetMechanismJointIndex(), logical = unit.GetLogicalAxis();
                for (int i = 0; i < logical.Length; i++)
                    if (logical[i] == slot + 7 && unit.Mechanism != null)
                    {
                        JointType[] types = unit.Mechanism.GetJointTypes();
                        return index[i] < types.Length && types[index[i]] == JointType.Prismatic;
                    }
            }
            return false;
        }
        #endregion

        #region Process definitions
        /// <summary>Imports the instruction descriptions and process definitions of a file (see ProcessDefinitionDocument).</summary>
        public void ImportProcessDefinitions(string fileName)
        {
            XmlReaderSettings settings = new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit };
            using (XmlReader reader = XmlReader.Create(fileName, settings))
                ImportProcessDefinitions(reader);
        }

        public void ImportProcessDefinitions(XmlReader reader)
        {
            ProcessDefinitionDocument.Import(this, reader);
        }
        #endregion

        #region Sync to the controller
        /// <summary>Writes the procedure "module/name" and the data its instructions use (those marked Synchronize) to the controller.</summary>
        public Task<bool> SyncPathProcedureAsync(string id, SyncDirection direction, List<SyncLogMessage> messages)
        {
            return Task.FromResult(RsRapidSync.SyncPathProcedure(this, id, messages));
        }

        /// <summary>Writes the declaration "module/name" to the controller.</summary>
        public Task<bool> SyncDataAsync(string id, SyncDirection direction, List<SyncLogMessage> messages)
        {
            return Task.FromResult(RsRapidSync.SyncData(this, id, messages));
        }
        #endregion
    }

    public class SyncLogMessage
    {
        internal SyncLogMessage(LogEntrySeverity severity, string id, params string[] arguments)
        {
            Severity = severity;
            Id = id;
            StringArguments = new List<string>(arguments);
        }

        public string Id { get; }
        public LogEntrySeverity Severity { get; }
        public List<string> StringArguments { get; }

        public override string ToString()
        {
            return Id + " " + string.Join(" ", StringArguments);
        }
    }
}
