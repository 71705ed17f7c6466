// Stand-in for the host's simulator (ABB.Robotics.RobotStudio.Stations.Simulator): a plain engine. On start it runs,
// in steps of Resolution ms (at real-time speed) on a background thread, the entry routine of every task of the simulated controllers,
// read from the controller stand-in's modules: each statement moves the program pointer (ProgramPositionChanged, which
// the controller's task passes on as MotionPointerChanged); statements of a routine that is a path procedure of the
// station run that procedure's instructions (moves through the Mechanism and the QualeLia interpolator, I/O
// instructions); calls of other routines are followed. Joint samples and I/O changes go to the data recorder's sinks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ABB.Robotics.Controllers;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.Math;
using QualeLia.AdditionalTools;
using Tasks = System.Threading.Tasks;

namespace ABB.Robotics.RobotStudio.Stations
{
    public class SimulationConfiguration
    {
        /// <summary>The objects (controllers) that run in a simulation.</summary>
        public List<ProjectObject> SimulatedObjects { get; } = new List<ProjectObject>();
    }

    public static class Simulator
    {
        private const int MaxCallDepth = 16;
        private static volatile bool _stop;
        private static Tasks.Task _run = Tasks.Task.FromResult(0);

        public static SimulationConfiguration ActiveConfiguration { get; set; } = new SimulationConfiguration();
        public static DataRecorder DataRecorder { get; } = new DataRecorder();
        /// <summary>Recording for the simulation viewer (kept only).</summary>
        public static bool RecordingEnabled { get; set; }
        /// <summary>Length of one simulation step in ms.</summary>
        public static double Resolution { get; set; } = 24;
        /// <summary>Simulated time of the present run in ms (from 0 at start).</summary>
        public static double CurrentTime { get; private set; }
        public static SimulationState State { get; private set; }

        /// <summary>Raised on the thread that started the simulation (its synchronisation context).</summary>
        public static event EventHandler StateChanged;
        /// <summary>The program pointer of a task moved (sender: the RsTask; on the simulation thread).</summary>
        internal static event EventHandler<ProgramPositionEventArgs> ProgramPositionChanged;

        /// <summary>Starts the run and returns; StateChanged tells Running now and Stopped when the programs end or stop.</summary>
        public static Tasks.Task StartAsync()
        {
            if (State != SimulationState.Stopped) return Tasks.Task.FromResult(0);
            SynchronizationContext context = SynchronizationContext.Current;
            List<RsTask> tasks = ActiveConfiguration.SimulatedObjects.OfType<RsIrc5Controller>().SelectMany(c => c.Tasks)
                .Where(t => t.Mechanism != null && (VirtualControllerStore.Get((RsIrc5Controller)t.Parent).FindTask(t.Name)?.Enabled ?? false)).ToList();
            _stop = false;
            CurrentTime = 0;
            State = SimulationState.Running;
            StateChanged?.Invoke(null, EventArgs.Empty);
            _run = Tasks.Task.Run(() => pvRun(tasks, context));
            return Tasks.Task.FromResult(0);
        }

        public static Tasks.Task StopAsync()
        {
            _stop = true;
            return _run;
        }

        private static void pvRun(List<RsTask> tasks, SynchronizationContext context)
        {
            var controllers = tasks.Select(t => t.Parent).OfType<RsIrc5Controller>().Distinct().Select(VirtualControllerStore.Get).ToList();
            try
            {
                controllers.ForEach(c => c.SetExecution(ExecutionStatus.Running));
                List<IEnumerator<bool>> runners = tasks.Select(t => new TaskRun(t).Steps().GetEnumerator()).ToList();
                while (runners.Count > 0 && !_stop)
                {
                    CurrentTime += Resolution;
                    runners.RemoveAll(r => !r.MoveNext());
                    Thread.Sleep((int)Resolution);
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage("Simulation stopped: " + ex.Message, "Simulation", LogMessageSeverity.Error));
            }
            finally
            {
                controllers.ForEach(c => c.SetExecution(ExecutionStatus.Stopped));
                State = SimulationState.Stopped;
                if (context == null) StateChanged?.Invoke(null, EventArgs.Empty);
                else context.Post(_ => StateChanged?.Invoke(null, EventArgs.Empty), null);
            }
        }

        /// <summary>The run of one task's program, one step per enumeration; a failed move or a missing target ends it.</summary>
        private sealed class TaskRun
        {
            private static readonly Regex ProcRx = new Regex(@"^\s*(LOCAL\s+)?PROC\s+(\w+)", RegexOptions.IgnoreCase);
            private static readonly Regex EndProcRx = new Regex(@"^\s*ENDPROC\b", RegexOptions.IgnoreCase);
            private static readonly Regex WordRx = new Regex(@"^\s*(\w+)\s*(.*?);?\s*$");
            private readonly RsTask _task;
            private readonly RsIrc5Controller _controller;
            private readonly Mechanism _mechanism;
            private readonly Module[] _modules;
            private bool _failed;

            public TaskRun(RsTask task)
            {
                _task = task;
                _controller = (RsIrc5Controller)task.Parent;
                _mechanism = task.Mechanism;
                _modules = VirtualControllerStore.Get(_controller).FindTask(task.Name)?.GetModules() ?? new Module[0];
            }

            private void Log(string text, LogMessageSeverity severity) =>
                Logger.AddMessage(new LogMessage(_task.Name + ": " + text, "Simulation", severity));

            public IEnumerable<bool> Steps()
            {
                if (!pvFindRoutine(_task.EntryPoint, out _, out _))
                {
                    Log("the entry routine " + _task.EntryPoint + " is not in the controller's program", LogMessageSeverity.Error);
                    return Enumerable.Empty<bool>();
                }
                return pvRoutine(_task.EntryPoint, 0);
            }

            /// <summary>The module and the statements (1-based row, column, text) of a PROC in the controller's modules.</summary>
            private bool pvFindRoutine(string name, out Module module, out List<Tuple<int, int, string>> statements)
            {
                foreach (Module m in _modules)
                {
                    string[] lines = m.Text.Replace("\r\n", "\n").Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        Match pm = ProcRx.Match(lines[i]);
                        if (!pm.Success || !pm.Groups[2].Value.Equals(name, StringComparison.OrdinalIgnoreCase)) continue;
                        statements = new List<Tuple<int, int, string>>();
                        for (int j = i + 1; j < lines.Length && !EndProcRx.IsMatch(lines[j]); j++)
                        {
                            string code = lines[j].Split('!')[0];
                            if (code.Trim().Length > 0)
                                statements.Add(Tuple.Create(j + 1, code.Length - code.TrimStart().Length + 1, code.Trim()));
                        }
                        module = m;
                        return true;
                    }
                }
                module = null; statements = null;
                return false;
            }

            private IEnumerable<bool> pvRoutine(string name, int depth)
            {
                Module module;
                List<Tuple<int, int, string>> statements;
                if (depth > MaxCallDepth || !pvFindRoutine(name, out module, out statements)) yield break;
                RsPathProcedure procedure = _task.PathProcedures.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                for (int i = 0; i < statements.Count; i++)
                {
                    var s = statements[i];
                    ProgramPositionChanged?.Invoke(_task, new ProgramPositionEventArgs(
                        new ProgramPosition(module.Name, name, s.Item1, s.Item2, s.Item1, s.Item2 + s.Item3.Length)) { Task = _task });
                    Match w = WordRx.Match(s.Item3);
                    string word = w.Groups[1].Value;
                    IEnumerable<bool> steps;
                    // The i-th statement of a routine that is also a station path procedure runs
                    // that procedure's i-th instruction, matched by position only, so the text of
                    // those lines is never read. Lines past the instruction count fall through to
                    // the text handling below. RobotStudio executes the line itself instead.
                    if (procedure != null && i < procedure.Instructions.Count)
                        steps = pvInstruction(procedure.Instructions[i], module.Name);
                    else if (pvFindRoutine(word, out _, out _))
                        steps = pvRoutine(word, depth + 1);
                    else
                        steps = pvAction(word, w.Groups[2].Value.Split(',').Select(a => a.Trim()).ToArray());
                    foreach (bool step in steps) { _failed |= !step; yield return true; }
                    if (_failed) yield break;
                }
            }

            private IEnumerable<bool> pvInstruction(RsInstruction instruction, string module)
            {
                if (instruction is RsMoveInstruction move) return pvMove(move, module);
                return pvAction(instruction.Name, instruction.InstructionArguments.Where(a => a.Enabled).Select(a => a.Value).ToArray());
            }

            /// <summary>I/O instructions change a signal; WaitTime waits; anything else takes one step.</summary>
            private IEnumerable<bool> pvAction(string name, string[] args)
            {
                string signal = args.Length > 0 ? args[0] : string.Empty;
                double value;
                switch (name.ToUpperInvariant())
                {
                    case "SET": pvSignal(signal, 1); break;
                    case "RESET": pvSignal(signal, 0); break;
                    case "PULSEDO": pvSignal(signal, 1); yield return true; pvSignal(signal, 0); break;
                    case "SETDO": case "SETAO": case "SETGO":
                        if (args.Length > 1 && double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) pvSignal(signal, value);
                        break;
                    case "WAITTIME":
                        // WaitTime reads its last argument as seconds and yields until about that
                        // many Resolution steps have passed. For example, 0.1 s at 24 ms gives
                        // value*1000/Resolution of 4.17, so i runs 1 to 4, and the final yield
                        // makes 5 steps, 120 ms. An argument that is not a number takes one step.
                        if (args.Length > 0 && double.TryParse(args[args.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                            for (int i = 1; i < value * 1000 / Resolution; i++) yield return true;
                        break;
                }
                yield return true;
            }

            private void pvSignal(string name, double value)
            {
                if (name.Length == 0) return;
                var signal = new DataRecorderSignal(_controller.SystemId + "/IO/" + name, name);
                foreach (DataRecorderSinkBase sink in DataRecorder.Sinks.ToList()) sink.Post(CurrentTime / 1000.0, signal, value);
            }

            private T pvData<T>(RsInstructionArgument arg, string module) where T : RsDataDeclaration =>
                arg == null || !arg.Enabled || string.IsNullOrEmpty(arg.Value) ? null : _task.FindDataDeclarationFromModuleScope(arg.Value, module) as T;

            private RsTarget pvTarget(RsInstructionArgument arg, string wobj, string module)
            {
                RsRobTarget rt = pvData<RsRobTarget>(arg, module);
                RsTarget[] targets = _task.FindTargetsByRobTarget(rt);
                return targets.FirstOrDefault(t => t.WorkObject != null && t.WorkObject.Name.Equals(wobj, StringComparison.OrdinalIgnoreCase)) ?? targets.FirstOrDefault();
            }

            /// <summary>TCP speed in m/s from speeddata such as v1000 (mm/s); 1 m/s otherwise.</summary>
            private static double pvSpeed(RsInstruction instruction)
            {
                RsInstructionArgument arg = instruction.InstructionArguments["Speed"];
                Match m = Regex.Match(arg?.Value ?? string.Empty, @"^v(\d+(\.\d+)?)$", RegexOptions.IgnoreCase);
                return m.Success ? double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) / 1000.0 : 1.0;
            }

            private IEnumerable<bool> pvMove(RsMoveInstruction move, string module)
            {
                double speed = pvSpeed(move), step = speed * Resolution / 1000.0;
                RsToolData tool = pvData<RsToolData>(move.GetToolArgument(), module) ?? _task.ActiveTool;
                RsJointTarget jointTarget = pvData<RsJointTarget>(move.GetToJointPosArgument(), module);
                if (jointTarget != null)
                    return pvJointMove(jointTarget.GetRobotAxes(true).GetAxisValues().Take(_mechanism.GetJointValues().Length).ToArray(), step, move.Name);
                string wobj = move.GetWObjArgument() != null && move.GetWObjArgument().Enabled ? move.GetWObjArgument().Value : "wobj0";
                RsTarget target = pvTarget(move.GetToPointArgument(), wobj, module);
                if (target == null) return pvFail(move.Name + ": no target " + move.GetToPointArgument()?.Value);
                MotionType type = (_task.InstructionDescriptions[move.Name] as RsMoveInstructionDescription)?.MotionType ?? MotionType.Joint;
                if ((type == MotionType.Linear || type == MotionType.Circular) && tool != null && tool.RobotHold)
                {
                    Matrix4 start = tool.Frame.GlobalMatrix, end = target.Transform.GlobalMatrix;
                    RsTarget circ = type == MotionType.Circular ? pvTarget(move.GetCirPointArgument(), wobj, module) : null;
                    var ipo = circ == null ? new CKT_IPOMatrix(start, end, step, step * 2)
                        : new CKT_IPOMatrix(start, circ.Transform.GlobalMatrix, end, step, step * 2);
                    return pvPathMove(ipo, tool, move.Name + " " + target.Name);
                }
                double[] goal;
                if (!_mechanism.CalculateInverseKinematics(target, tool, true, out goal) && !_mechanism.CalculateInverseKinematics(target, tool, false, out goal))
                    return pvFail(move.Name + " " + target.Name + ": the target is out of reach");
                return pvJointMove(goal, step, move.Name);
            }

            private IEnumerable<bool> pvFail(string text)
            {
                Log(text, LogMessageSeverity.Error);
                yield return false;
            }

            private IEnumerable<bool> pvPathMove(CKT_IPOMatrix ipo, RsToolData tool, string what)
            {
                var solver = new CKT_KinSolver(_mechanism);
                for (int i = 1; i < ipo.Count; i++)
                {
                    CKT_KinResult r = solver.KinInverseAsync(tool, _mechanism.GetJointValues(), ipo.ExecuteStep(i)).Result;
                    if (r == null || r.OutsideLimits || !pvSet(r.Joints))
                    {
                        Log(what + ": the path leaves the robot's reach", LogMessageSeverity.Error);
                        yield return false;
                        yield break;
                    }
                    yield return true;
                }
            }

            /// <summary>Joints move together, linear joints at the TCP speed step and rotational ones at 1 rad/s.</summary>
            private IEnumerable<bool> pvJointMove(double[] goal, double step, string what)
            {
                double[] from = _mechanism.GetJointValues();
                if (goal.Length != from.Length) { Log(what + ": wrong number of joint values", LogMessageSeverity.Error); yield return false; yield break; }
                JointType[] types = _mechanism.GetJointTypes();
                double rotStep = Resolution / 1000.0;
                int n = System.Math.Max(1, (int)System.Math.Ceiling(from.Select((v, i) => System.Math.Abs(goal[i] - v) / (types[i] == JointType.Prismatic ? step : rotStep)).Max()));
                for (int k = 1; k <= n; k++)
                {
                    if (!pvSet(from.Select((v, i) => v + (goal[i] - v) * k / n).ToArray()))
                    {
                        Log(what + ": the joint values are outside the limits", LogMessageSeverity.Error);
                        yield return false;
                        yield break;
                    }
                    yield return true;
                }
            }

            /// <summary>Moves the mechanism and hands the joint samples of its units to the sinks.</summary>
            private bool pvSet(double[] joints)
            {
                if (!_mechanism.SetJointValues(joints, false)) return false;
                double time = CurrentTime / 1000.0;
                foreach (DataRecorderSinkBase sink in DataRecorder.Sinks.ToList())
                    foreach (DataRecorderSignal signal in sink.Signals.ToList())
                    {
                        if (signal.SystemId != _controller.SystemId) continue;
                        RsMechanicalUnit unit = _task.MechanicalUnits.FirstOrDefault(u => u.Name == signal.MechanicalUnitName && ReferenceEquals(u.Mechanism, _mechanism));
                        if (unit != null) sink.Post(time, signal, joints[unit.GetMechanismJointIndex()[signal.JointNumber - 1]]);
                    }
                return true;
            }
        }
    }
}
