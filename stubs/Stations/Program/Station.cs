// Stand-in for the host's station and its robot controllers, tasks and mechanical units
// (ABB.Robotics.RobotStudio.Stations): a plain in-memory model that the example and the tests build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    /// <summary>A station: the project that holds the controllers and the graphic components.</summary>
    public class Station : Project
    {
        private RsTask _activeTask;

        public Station()
        {
            Name = "Station";
            Irc5Controllers = new ProjectObjectCollection<RsIrc5Controller>(this);
            GraphicComponents = new ProjectObjectCollection<GraphicComponent>(this);
            BuiltInDataRecorderSignals = new BuiltInDataRecorderSignals(this);
        }

        public static Station ActiveStation
        {
            get { return ActiveProject as Station; }
        }

        public event EventHandler Closed;

        public ProjectObjectCollection<RsIrc5Controller> Irc5Controllers { get; }

        public ProjectObjectCollection<GraphicComponent> GraphicComponents { get; }

        /// <summary>The signals the data recorder can record from the station's controllers.</summary>
        public BuiltInDataRecorderSignals BuiltInDataRecorderSignals { get; }

        /// <summary>The user coordinate system of the station's views.</summary>
        public RsFrame UCS { get; set; } = new RsFrame(null);

        /// <summary>The task the user works in; until one is set, the first task of the station.</summary>
        public RsTask ActiveTask
        {
            get
            {
                if (_activeTask != null && _activeTask.Parent is RsIrc5Controller c && Irc5Controllers.Contains(c))
                    return _activeTask;
                return Irc5Controllers.SelectMany(ctrl => ctrl.Tasks).FirstOrDefault();
            }
            set
            {
                if (ReferenceEquals(_activeTask, value))
                    return;
                _activeTask = value;
                RaiseChanged(ProjectObjectChangeType.Modified);
            }
        }

        public GraphicComponent[] FindGraphicComponentsByType(Type type)
        {
            return GraphicComponents.Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>Closes the station, as the host does when the user closes it.</summary>
        public void Close()
        {
            Closed?.Invoke(this, EventArgs.Empty);
            if (ReferenceEquals(ActiveProject, this))
                ActiveProject = null;
        }
    }

    public class BuiltInDataRecorderSignals
    {
        internal BuiltInDataRecorderSignals(Station station)
        {
            ControllerSignals = new BuiltInControllerSourceSignals(station);
        }

        public BuiltInControllerSourceSignals ControllerSignals { get; }
    }

    public enum SystemState
    {
        Stopped,
        Starting,
        Started,
        Stopping
    }

    /// <summary>A robot controller of the station, with its system folder on disk and its tasks.</summary>
    public class RsIrc5Controller : ProjectObject
    {
        private global::RobotStudio.Services.RobApi.RobControllerConnection _connection;

        public RsIrc5Controller(string name)
        {
            Name = name;
            SystemId = Guid.NewGuid().ToString();
            SystemPath = Path.Combine(Path.GetTempPath(), "VirtualSystems", SystemId, name);
            Directory.CreateDirectory(Path.Combine(SystemPath, "HOME"));
            // The system's internal folder: its option registry (a system without options) and the
            // folders the add-in keeps its templates in.
            Directory.CreateDirectory(Path.Combine(SystemPath, "INTERNAL", "RS", "ProcessTemplates"));
            File.WriteAllText(Path.Combine(SystemPath, "INTERNAL", "option_registry.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<OPTIONS>\n</OPTIONS>\n");
            Tasks = new ProjectObjectCollection<RsTask>(this);
        }

        public string SystemId { get; }

        /// <summary>The folder of the controller's system (it holds HOME).</summary>
        public string SystemPath { get; }

        public SystemState SystemState { get; set; } = SystemState.Started;

        public ProjectObjectCollection<RsTask> Tasks { get; }

        /// <summary>The connection to the controller stand-in (one per controller).</summary>
        public global::RobotStudio.Services.RobApi.RobControllerConnection ControllerConnection
        {
            get { return _connection ?? (_connection = new global::RobotStudio.Services.RobApi.RobControllerConnection(this)); }
        }

        public RsMechanicalUnit[] FindMechanicalUnitsByMechanism(Mechanism mechanism)
        {
            return Tasks.SelectMany(t => t.MechanicalUnits).Where(u => ReferenceEquals(u.Mechanism, mechanism)).ToArray();
        }

        public static RsMechanicalUnit[] FindMechanicalUnitsByTask(RsTask task)
        {
            return task == null ? new RsMechanicalUnit[0] : task.MechanicalUnits.ToArray();
        }
    }

    /// <summary>
    /// A mechanical unit that a task moves: joints of its mechanism (GetMechanismJointIndex, 0-based)
    /// and the RAPID logical axis of each (robot 1..6, external axes 7..12 = eax_a..eax_f).
    /// </summary>
    public class RsMechanicalUnit : ProjectObject
    {
        private readonly int[] _jointIndex;
        private readonly int[] _logicalAxis;
        private MechanicalUnitActivationMode _activationMode = MechanicalUnitActivationMode.Active;

        public RsMechanicalUnit(string name, Mechanism mechanism, MechanicalUnitType type, int[] mechanismJointIndex, int[] logicalAxis)
        {
            if (mechanismJointIndex.Length != logicalAxis.Length)
                throw new ArgumentException("One logical axis per joint is needed.");
            Name = name;
            Mechanism = mechanism;
            MechanicalUnitType = type;
            _jointIndex = (int[])mechanismJointIndex.Clone();
            _logicalAxis = (int[])logicalAxis.Clone();
            DeactivationAllowed = type != MechanicalUnitType.Robot;
        }

        public Mechanism Mechanism { get; }

        public MechanicalUnitType MechanicalUnitType { get; }

        public bool DeactivationAllowed { get; set; }

        public MechanicalUnitActivationMode ActivationMode
        {
            get { return _activationMode; }
            set
            {
                if (value != MechanicalUnitActivationMode.Active && !DeactivationAllowed)
                    throw new InvalidOperationException("The mechanical unit " + Name + " can not be deactivated.");
                if (_activationMode == value)
                    return;
                _activationMode = value;
                RaiseChanged(ProjectObjectChangeType.Modified);
            }
        }

        public int[] GetMechanismJointIndex()
        {
            return (int[])_jointIndex.Clone();
        }

        public int[] GetLogicalAxis()
        {
            return (int[])_logicalAxis.Clone();
        }

        /// <summary>The unit's joints (1-based numbers) that move.</summary>
        public int[] GetActiveJoints()
        {
            return Enumerable.Range(1, _jointIndex.Length).ToArray();
        }
    }
}
