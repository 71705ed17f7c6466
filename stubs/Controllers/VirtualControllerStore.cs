// Stand-in for the virtual robot controllers that the host runs for each controller of the station:
// keeps one in-memory controller per RsIrc5Controller (operating mode, execution state, mastership,
// event log, and the RAPID tasks with their modules as text). The host's sync calls WriteRoutine
// and WriteData to put what it synchronises into the task's module text.
using System;
using System.Collections.Generic;
using System.Linq;
using ABB.Robotics.Controllers;
using ABB.Robotics.Controllers.EventLogDomain;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.RobotStudio.Stations;

namespace ABB.Robotics.Controllers
{
    /// <summary>The state of one virtual controller, shared by all connections to it.</summary>
    internal sealed class VirtualController
    {
        /// <summary>The controller's own routines and predefined data, seen from every task (not part of any task's program).</summary>
        internal const string BuiltInText = @"MODULE BUILTIN (SYSMODULE, NOVIEW)
  PROC MoveL(robtarget ToPoint, speeddata Speed, zonedata Zone, PERS tooldata Tool, \PERS wobjdata WObj)
  ENDPROC
  PROC MoveJ(robtarget ToPoint, speeddata Speed, zonedata Zone, PERS tooldata Tool, \PERS wobjdata WObj)
  ENDPROC
  PROC MoveC(robtarget CircPoint, robtarget ToPoint, speeddata Speed, zonedata Zone, PERS tooldata Tool, \PERS wobjdata WObj)
  ENDPROC
  PROC MoveAbsJ(jointtarget ToJointPos, speeddata Speed, zonedata Zone, PERS tooldata Tool, \PERS wobjdata WObj)
  ENDPROC
";

        /// <summary>The controller's predefined speed and zone data, seen from every task like its routines.</summary>
        static string PredefinedData()
        {
            var ci = System.Globalization.CultureInfo.InvariantCulture;
            var sb = new System.Text.StringBuilder();
            foreach (int v in new[] { 5, 10, 20, 30, 40, 50, 60, 80, 100, 150, 200, 300, 400, 500, 600, 800, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000 })
                sb.AppendLine(string.Format(ci, "  CONST speeddata v{0} := [{0},{1},5000,1000];", v, System.Math.Min(v * 5, 500)));
            sb.AppendLine("  CONST speeddata vmax := [7000,500,5000,1000];");
            sb.AppendLine("  CONST zonedata fine := [TRUE,0,0,0,0,0,0];");
            foreach (int z in new[] { 0, 1, 5, 10, 15, 20, 30, 40, 50, 60, 80, 100, 150, 200 })
                sb.AppendLine(string.Format(ci, "  CONST zonedata z{0} := [FALSE,{0},{1},{1},{2},{1},{2}];", z, z * 1.5, z * 0.15));
            return sb.AppendLine("ENDMODULE").ToString();
        }
        /// <summary>The system module every task starts with.</summary>
        internal const string BaseText = @"MODULE BASE (SYSMODULE, NOSTEPIN, VIEWONLY)
  PERS tooldata tool0 := [TRUE,[[0,0,0],[1,0,0,0]],[0.001,[0,0,0.001],[1,0,0,0],0,0,0]];
  PERS wobjdata wobj0 := [FALSE,TRUE,"""",[[0,0,0],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];
  PERS loaddata load0 := [0.001,[0,0,0.001],[1,0,0,0],0,0,0];
ENDMODULE
";
        public readonly RsIrc5Controller Rs;
        public readonly EventLog Log = new EventLog();
        public readonly Module BuiltIn;
        public ControllerOperatingMode Mode = ControllerOperatingMode.Auto;
        public ExecutionStatus Execution = ExecutionStatus.Stopped;
        public bool MotorsOn;
        public int Masters;
        readonly List<Task> _tasks = new List<Task>();

        public VirtualController(RsIrc5Controller rs)
        {
            Rs = rs;
            BuiltIn = new Module(null, BuiltInText + PredefinedData());
        }

        /// <summary>One task for each task of the station's controller, in its order.</summary>
        public Task[] Tasks
        {
            get
            {
                var names = new List<string>();
                foreach (RsTask t in Rs.Tasks)
                {
                    names.Add(t.Name);
                    if (!_tasks.Any(v => v.Name == t.Name))
                        _tasks.Add(new Task(this, t.Name));
                }
                _tasks.RemoveAll(v => !names.Contains(v.Name));
                return _tasks.OrderBy(v => names.IndexOf(v.Name)).ToArray();
            }
        }

        public Task FindTask(string name)
        {
            return Tasks.FirstOrDefault(t => t.Name == name);
        }

        public void RequireMaster()
        {
            if (Masters <= 0)
                throw new GeneralException(Rs.Name + ": the operation needs mastership on RAPID");
        }

        public void SetMode(ControllerOperatingMode mode)
        {
            if (Mode == mode)
                return;
            Mode = mode;
            if (mode != ControllerOperatingMode.Auto && Execution == ExecutionStatus.Running)
                SetExecution(ExecutionStatus.Stopped);
            Log.Write(10, "Operating mode changed to " + mode);
        }

        public void SetExecution(ExecutionStatus status)
        {
            if (Execution == status)
                return;
            Execution = status;
            Log.Write(status == ExecutionStatus.Running ? 11 : 12, "Program " + (status == ExecutionStatus.Running ? "started" : "stopped"));
        }

        public void SetMotors(bool on)
        {
            if (MotorsOn == on)
                return;
            MotorsOn = on;
            Log.Write(on ? 13 : 14, on ? "Motors on" : "Motors off");
        }
    }

    internal static class VirtualControllerStore
    {
        static readonly Dictionary<RsIrc5Controller, VirtualController> _controllers = new Dictionary<RsIrc5Controller, VirtualController>();

        internal static VirtualController Get(RsIrc5Controller rs)
        {
            lock (_controllers)
            {
                if (!_controllers.TryGetValue(rs, out VirtualController vc))
                    _controllers.Add(rs, vc = new VirtualController(rs));
                return vc;
            }
        }

        /// <summary>Adds or replaces routine routineName in the module (made if missing). The text is the
        /// whole routine (PROC ... ENDPROC) or only its body.</summary>
        public static void WriteRoutine(RsTask task, string moduleName, string routineName, string routineText)
        {
            string text = routineText.Trim();
            if (!System.Text.RegularExpressions.Regex.IsMatch(text, @"^(LOCAL\s+)?(PROC|FUNC|TRAP)\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                text = "PROC " + routineName + "()" + Environment.NewLine + text + Environment.NewLine + "ENDPROC";
            pvWrite(task, moduleName, routineName, text, true);
        }

        /// <summary>Adds or replaces the declaration of dataName in the module (made if missing).</summary>
        public static void WriteData(RsTask task, string moduleName, string dataName, string declarationText)
        {
            string text = declarationText.Trim();
            pvWrite(task, moduleName, dataName, text.EndsWith(";") ? text : text + ";", false);
        }

        static void pvWrite(RsTask task, string moduleName, string name, string text, bool routine)
        {
            var rs = task.Parent as RsIrc5Controller ?? throw new GeneralException(task.Name + " belongs to no controller");
            Task vcTask = Get(rs).FindTask(task.Name) ?? throw new GeneralException(rs.Name + " has no task " + task.Name);
            Module module = vcTask.GetModule(moduleName);
            if (module == null)
                vcTask.AddModule(module = new Module(vcTask, "MODULE " + moduleName + Environment.NewLine + "ENDMODULE" + Environment.NewLine));
            module.Text = RapidText.Put(module.Text, name, text, routine);
        }
    }
}
