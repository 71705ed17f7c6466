// Stand-in for the host's asynchronous controller service (RobotStudio.Services.RobApi): the
// connection a station controller hands out, with the controller's mode and motors state, the
// virtual panel, and RAPID symbol search, task state and build errors, all on the same in-memory
// virtual controller as stubs/Controllers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ABB.Robotics.Controllers;
using Module = ABB.Robotics.Controllers.RapidDomain.Module;
using SymbolTypes = ABB.Robotics.Controllers.RapidDomain.SymbolTypes;
using ABB.Robotics.RobotStudio.Stations;

namespace RobotStudio.Services.RobApi
{
    public enum RobControllerOperatingMode { Auto, Manual, ManualFullSpeed }

    public enum RobControllerState { MotorOff, MotorOn }

    public enum RobTaskState { Empty, Loaded, Ready }

    [Flags]
    public enum RobSymbolType { None = 0, Data = 1, Procedure = 2, Function = 4, Trap = 8, Parameter = 16 }

    public enum RobSymbolSearchMethod { IncludePartialNameMatches }

    public enum RobClassificationKey { None, ReadSystemProcedures }

    public class RobSymbolSearchProperties
    {
        /// <summary>"/RAPID" (the controller), "/RAPID/task", "/RAPID/task/#SYS" or a routine's Url (its parameters).</summary>
        public string BlockUrl { get; set; } = "/RAPID";
        public RobClassificationKey ClassificationKey { get; set; }
        public bool Recursive { get; set; }
        public RobSymbolSearchMethod SearchMethod { get; set; }
        public RobSymbolType SymbolTypes { get; set; } = RobSymbolType.Data;
    }

    /// <summary>A RAPID symbol, the same symbol (same Url) whichever search found it.</summary>
    public class RobSymbol
    {
        internal RobSymbol(string url, string name)
        {
            Url = url;
            Name = name;
        }

        public string Url { get; }
        public string Name { get; }

        public override bool Equals(object obj) => obj is RobSymbol s && string.Equals(s.Url, Url, StringComparison.OrdinalIgnoreCase);
        public override int GetHashCode() => Url.ToUpperInvariant().GetHashCode();
        public override string ToString() => Url;
    }

    public class RobSymbolParameter : RobSymbol
    {
        internal RobSymbolParameter(string routineUrl, RapidParam p)
            : base(routineUrl + "/" + p.Name, p.Name)
        {
            DataType = p.DataType;
            Required = p.Required;
            NumDimensions = p.Dims;
            ParameterNum = p.Num;
            AltParameterNum = p.AltNum;
        }

        public string DataType { get; }
        public bool Required { get; }
        public int NumDimensions { get; }
        public int ParameterNum { get; }
        public int AltParameterNum { get; }
    }

    public class RobElogMessage
    {
        internal RobElogMessage(int number, string title)
        {
            Number = number;
            Title = title;
        }

        public int Number { get; }
        public string Title { get; }
    }

    public class RobBuildError
    {
        internal RobBuildError(string taskName, string moduleName, string text)
        {
            TaskName = taskName;
            ModuleName = moduleName;
            ElogMsg = new RobElogMessage(30, text);
        }

        public string TaskName { get; }
        public string ModuleName { get; }
        public RobElogMessage ElogMsg { get; }
    }

    /// <summary>The connection of one station controller to its virtual controller.</summary>
    public class RobControllerConnection
    {
        readonly RsIrc5Controller _rs;

        public RobControllerConnection(RsIrc5Controller controller)
        {
            _rs = controller;
            Controller = new RobController(this);
            Rapid = new RobRapid(this);
            VcPanel = new RobVcPanel(this);
        }

        internal VirtualController Vc => VirtualControllerStore.Get(_rs);
        public string SystemId => _rs.SystemId;
        public RobControllerConnection RobConnection => this;
        public RobController Controller { get; }
        public RobRapid Rapid { get; }
        public RobVcPanel VcPanel { get; }
    }

    public class RobController
    {
        readonly RobControllerConnection _conn;

        internal RobController(RobControllerConnection conn)
        {
            _conn = conn;
        }

        public Task<RobControllerOperatingMode> GetOperatingMode()
        {
            switch (_conn.Vc.Mode)
            {
                case ControllerOperatingMode.Auto: return Task.FromResult(RobControllerOperatingMode.Auto);
                case ControllerOperatingMode.ManualFullSpeed: return Task.FromResult(RobControllerOperatingMode.ManualFullSpeed);
                default: return Task.FromResult(RobControllerOperatingMode.Manual);
            }
        }

        public Task<RobControllerState> GetControllerState()
        {
            return Task.FromResult(_conn.Vc.MotorsOn ? RobControllerState.MotorOn : RobControllerState.MotorOff);
        }

        public Task SetControllerState(RobControllerState state)
        {
            _conn.Vc.SetMotors(state == RobControllerState.MotorOn);
            return Task.FromResult(0);
        }
    }

    public class RobVcPanel
    {
        readonly RobControllerConnection _conn;

        internal RobVcPanel(RobControllerConnection conn)
        {
            _conn = conn;
        }

        public Task SetOperatingMode(RobControllerOperatingMode mode)
        {
            _conn.Vc.SetMode(mode == RobControllerOperatingMode.Auto ? ControllerOperatingMode.Auto
                : mode == RobControllerOperatingMode.ManualFullSpeed ? ControllerOperatingMode.ManualFullSpeed : ControllerOperatingMode.ManualReducedSpeed);
            return Task.FromResult(0);
        }
    }

    public class RobRapid
    {
        readonly RobControllerConnection _conn;

        internal RobRapid(RobControllerConnection conn)
        {
            _conn = conn;
        }

        /// <summary>Symbols of the block: the controller's own routines for "/RAPID", ".../#SYS" or
        /// ReadSystemProcedures; a task's modules for "/RAPID/task" (all tasks when "/RAPID" is
        /// searched recursively); the parameters of a routine for its Url.</summary>
        public Task<RobSymbol[]> SearchSymbols(RobSymbolSearchProperties properties)
        {
            VirtualController vc = _conn.Vc;
            string[] path = (properties.BlockUrl ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var found = new List<RobSymbol>();
            if (path.Length == 0 || !path[0].Equals("RAPID", StringComparison.OrdinalIgnoreCase))
                return Task.FromResult(found.ToArray());
            if ((properties.SymbolTypes & RobSymbolType.Parameter) != 0)
                return Task.FromResult(pvParameters(vc, path));
            if (path.Length == 1 || path.Length == 3 && path[2] == "#SYS" || properties.ClassificationKey == RobClassificationKey.ReadSystemProcedures)
                found.AddRange(pvSymbols("/RAPID", vc.BuiltIn, properties.SymbolTypes));
            foreach (ABB.Robotics.Controllers.RapidDomain.Task t in vc.Tasks)
                if (path.Length == 1 && properties.Recursive || path.Length == 2 && path[1] == t.Name)
                    foreach (Module m in t.GetModules())
                        found.AddRange(pvSymbols("/RAPID/" + t.Name + "/" + m.Name, m, properties.SymbolTypes));
            return Task.FromResult(found.ToArray());
        }

        static IEnumerable<RobSymbol> pvSymbols(string moduleUrl, Module m, RobSymbolType types)
        {
            return m.Decls.Where(d => (types & pvType(d.Kind)) != 0)
                .Select(d => new RobSymbol(moduleUrl + "/" + d.Name, d.Name));
        }

        static RobSymbolType pvType(SymbolTypes kind)
        {
            switch (kind)
            {
                case SymbolTypes.Procedure: return RobSymbolType.Procedure;
                case SymbolTypes.Function: return RobSymbolType.Function;
                case SymbolTypes.Trap: return RobSymbolType.Trap;
                default: return RobSymbolType.Data;
            }
        }

        /// <summary>Parameters of the routine at "/RAPID/name" (the controller's own) or "/RAPID/task/module/name".</summary>
        static RobSymbol[] pvParameters(VirtualController vc, string[] path)
        {
            Module m = null;
            if (path.Length == 2)
                m = vc.BuiltIn;
            else if (path.Length == 4)
                m = vc.FindTask(path[1])?.GetModule(path[2]);
            RapidDecl routine = m?.Decls.FirstOrDefault(d => (d.Kind & SymbolTypes.Routine) != 0 && d.Name.Equals(path[path.Length - 1], StringComparison.OrdinalIgnoreCase));
            string url = "/" + string.Join("/", path);
            return routine == null ? new RobSymbol[0] : routine.Params.Select(p => (RobSymbol)new RobSymbolParameter(url, p)).ToArray();
        }

        /// <summary>Ready when the task has program modules and all of them build; Empty without any.</summary>
        public Task<RobTaskState> GetTaskState(string taskName)
        {
            var task = _conn.Vc.FindTask(taskName) ?? throw new ABB.Robotics.GeneralException("No task " + taskName);
            if (!task.GetModules().Any(m => !m.IsSystem))
                return Task.FromResult(RobTaskState.Empty);
            return Task.FromResult(pvErrors(task).Length == 0 ? RobTaskState.Ready : RobTaskState.Loaded);
        }

        public Task<RobBuildError[]> GetLastBuildErrors(string taskName)
        {
            var task = _conn.Vc.FindTask(taskName) ?? throw new ABB.Robotics.GeneralException("No task " + taskName);
            return Task.FromResult(pvErrors(task));
        }

        static RobBuildError[] pvErrors(ABB.Robotics.Controllers.RapidDomain.Task task)
        {
            return task.GetModules().SelectMany(m => m.Errors.Select(e => new RobBuildError(task.Name, m.Name, e))).ToArray();
        }
    }
}
