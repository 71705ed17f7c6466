// Stand-in for the robot controller SDK's RAPID domain: the tasks of a virtual controller with their
// modules held as RAPID text in memory, loading and saving modules and programs (.mod/.sys/.pgf) to
// real files, execution state, symbol search over the modules' declarations and routines, and
// RAPID data read and written by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ABB.Robotics.Controllers.RapidDomain
{
    public enum ExecutionStatus { Running, Stopped }

    public enum RapidLoadMode { Add, Replace }

    public enum SymbolSearchMethod { Block, Scope }

    [Flags]
    public enum SymbolTypes
    {
        None = 0, Constant = 1, Variable = 2, Persistent = 4, Function = 8, Procedure = 16, Trap = 32,
        RapidData = Constant | Variable | Persistent, Routine = Function | Procedure | Trap
    }

    /// <summary>The RAPID part of one controller connection.</summary>
    public class Rapid
    {
        readonly Controller _c;

        internal Rapid(Controller c)
        {
            _c = c;
        }

        public bool IsMaster => _c.HeldMasterships > 0;
        public ExecutionStatus ExecutionStatus => _c.Vc.Execution;
        public Task[] GetTasks() => _c.Vc.Tasks;
        public Task GetTask(string name) => _c.Vc.FindTask(name);

        /// <summary>Global data: the first task that declares it (not LOCAL) is used.</summary>
        public RapidData GetRapidData(string name)
        {
            foreach (Task t in GetTasks())
            {
                RapidData d = t.FindData(name);
                if (d != null)
                    return d;
            }
            throw new GeneralException("RAPID symbol not found: " + name);
        }

        /// <summary>Starts the enabled tasks at their entry routine (auto mode, motors on, mastership).</summary>
        public void Start()
        {
            VirtualController vc = _c.Vc;
            vc.RequireMaster();
            if (vc.Mode != ControllerOperatingMode.Auto || !vc.MotorsOn)
                throw new GeneralException(_c.Name + ": start needs auto mode and motors on");
            foreach (Task t in GetTasks().Where(t => t.Enabled && t.FindRoutine(t.EntryPoint) == null))
                throw new GeneralException(t.Name + ": entry routine " + t.EntryPoint + " not found");
            // Only the status changes, and no RAPID code runs in this stub, whereas a controller
            // goes on to execute the enabled tasks' programs.
            vc.SetExecution(ExecutionStatus.Running);
        }

        public void Stop()
        {
            _c.Vc.SetExecution(ExecutionStatus.Stopped);
        }
    }

    /// <summary>A RAPID task: its modules as text, the loaded program's name and entry routine.</summary>
    public class Task
    {
        internal readonly VirtualController Vc;
        readonly List<Module> _modules = new List<Module>();
        bool _enabled = true;

        internal Task(VirtualController vc, string name)
        {
            Vc = vc;
            Name = name;
            _modules.Add(new Module(this, VirtualController.BaseText));
        }

        public string Name { get; }
        public string ProgramName { get; private set; } = string.Empty;
        public string EntryPoint { get; set; } = "main";

        /// <summary>Raised when the simulator moves this task's program pointer (on the simulation thread).</summary>
        public event EventHandler<ABB.Robotics.RobotStudio.Stations.ProgramPositionEventArgs> MotionPointerChanged
        {
            add
            {
                if (_motionPointerChanged == null) ABB.Robotics.RobotStudio.Stations.Simulator.ProgramPositionChanged += pvProgramPositionChanged;
                _motionPointerChanged += value;
            }
            remove
            {
                _motionPointerChanged -= value;
                if (_motionPointerChanged == null) ABB.Robotics.RobotStudio.Stations.Simulator.ProgramPositionChanged -= pvProgramPositionChanged;
            }
        }
        EventHandler<ABB.Robotics.RobotStudio.Stations.ProgramPositionEventArgs> _motionPointerChanged;

        void pvProgramPositionChanged(object sender, ABB.Robotics.RobotStudio.Stations.ProgramPositionEventArgs e)
        {
            if (e.Task != null && e.Task.Parent == Vc.Rs && e.Task.Name == Name) _motionPointerChanged?.Invoke(this, e);
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                Vc.RequireMaster();
                _enabled = value;
            }
        }

        public Module[] GetModules() => _modules.ToArray();

        public Module GetModule(string name) => _modules.FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

        internal void AddModule(Module m) => _modules.Add(m);

        internal bool RemoveModule(Module m) => _modules.Remove(m);

        internal RapidData FindData(string name)
        {
            foreach (Module m in _modules)
                if (m.Decls.Any(d => !d.Local && (d.Kind & SymbolTypes.RapidData) != 0 && d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
                    return new RapidData(m, name);
            return null;
        }

        internal RapidDecl FindRoutine(string name)
        {
            return _modules.SelectMany(m => m.Decls).FirstOrDefault(d => d.Kind == SymbolTypes.Procedure && d.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public RapidData GetRapidData(string name)
        {
            return FindData(name) ?? throw new GeneralException(Name + ": RAPID symbol not found: " + name);
        }

        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string nameRegex)
        {
            return SearchRapidSymbol(properties, string.Empty, nameRegex);
        }

        /// <summary>The task's modules; a Scope search also sees the controller's own routines.</summary>
        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string dataType, string nameRegex)
        {
            var modules = properties.SearchMethod == SymbolSearchMethod.Scope ? _modules.Concat(new[] { Vc.BuiltIn }) : _modules;
            return Module.Search(modules, properties, dataType, nameRegex);
        }

        void pvCheckWrite()
        {
            Vc.RequireMaster();
            if (Vc.Execution == ExecutionStatus.Running)
                throw new GeneralException(Name + ": RAPID is executing");
        }

        /// <summary>Deletes the program: every module that is not a system module.</summary>
        public void DeleteProgram()
        {
            pvCheckWrite();
            _modules.RemoveAll(m => !m.IsSystem);
            ProgramName = string.Empty;
        }

        public void LoadModuleFromFile(string fileName, RapidLoadMode mode)
        {
            pvCheckWrite();
            pvLoad(new[] { Module.Read(this, fileName) }, mode);
        }

        /// <summary>Loads the modules a .pgf file lists; each replaces (Replace) or must not clash with
        /// (Add) a module of the same name. The program takes the file's name and entry routine.</summary>
        public void LoadProgramFromFile(string fileName, RapidLoadMode mode)
        {
            pvCheckWrite();
            string file = Module.LocalPath(fileName);
            if (!File.Exists(file))
                throw new GeneralException("Program file not found: " + fileName);
            var doc = new XmlDocument();
            doc.Load(file);
            XmlElement program = doc.DocumentElement;
            if (program == null || program.Name != "Program")
                throw new GeneralException("Not a program file: " + fileName);
            string dir = Path.GetDirectoryName(file);
            var loaded = new List<Module>();
            foreach (XmlNode node in program.SelectNodes("Module"))
            {
                string name = node.InnerText.Trim();
                string path = Path.Combine(dir, Module.LocalPath(name));
                loaded.Add(Module.Read(this, File.Exists(path) ? path : Path.Combine(dir, "\\" + name)));
            }
            pvLoad(loaded, mode);
            ProgramName = Path.GetFileNameWithoutExtension(file);
            string entry = program.GetAttribute("entry");
            if (entry.Length > 0)
                EntryPoint = entry;
            Vc.Log.Write(20, Name + ": program " + ProgramName + " loaded");
        }

        void pvLoad(IEnumerable<Module> modules, RapidLoadMode mode)
        {
            foreach (Module m in modules)
            {
                Module old = GetModule(m.Name);
                if (old != null && mode == RapidLoadMode.Add)
                    throw new GeneralException(Name + ": module " + m.Name + " is already loaded");
                if (old != null)
                    _modules[_modules.IndexOf(old)] = m;
                else
                    _modules.Add(m);
            }
        }

        /// <summary>Writes &lt;folder&gt;/&lt;program name&gt;.pgf and a file for each program module.</summary>
        public void SaveProgramToFile(string folder)
        {
            string dir = Module.LocalPath(folder);
            Directory.CreateDirectory(dir);
            string name = ProgramName.Length > 0 ? ProgramName : Name;
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");
            sb.AppendLine("<Program entry=\"" + EntryPoint + "\">");
            foreach (Module m in _modules.Where(m => !m.IsSystem))
            {
                m.SaveToFile(dir);
                sb.AppendLine("  <Module>" + m.Name + ".mod</Module>");
            }
            sb.AppendLine("</Program>");
            File.WriteAllText(Path.Combine(dir, name + ".pgf"), sb.ToString(), Encoding.GetEncoding("ISO-8859-1"));
        }

        /// <summary>Sets the program pointer to the entry routine, which must exist.</summary>
        public void ResetProgramPointer()
        {
            pvCheckWrite();
            // The pointer is not moved anywhere: this stub only checks that the entry routine
            // exists, whereas the SDK sets the task's program pointer to that routine.
            if (FindRoutine(EntryPoint) == null)
                throw new GeneralException(Name + ": entry routine " + EntryPoint + " not found");
        }
    }

    /// <summary>One RAPID module, held as its text (MODULE ... ENDMODULE).</summary>
    public class Module
    {
        internal readonly Task Owner;
        RapidModuleText _parsed;
        string _text;

        internal Module(Task owner, string text)
        {
            Owner = owner;
            Text = text;
            if (Name.Length == 0)
                throw new GeneralException("Not a RAPID module: " + string.Join("; ", _parsed.Errors));
        }

        internal string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                _parsed = RapidText.Parse(value);
            }
        }

        internal List<RapidDecl> Decls => _parsed.Decls;
        internal List<string> Errors => _parsed.Errors;

        public string Name => _parsed.Name;
        public bool IsSystem => _parsed.Attributes.Contains("SYSMODULE");
        public bool IsNoView => _parsed.Attributes.Contains("NOVIEW");
        public bool IsReadOnly => _parsed.Attributes.Contains("READONLY");
        public bool IsViewOnly => _parsed.Attributes.Contains("VIEWONLY");
        /// <summary>The stand-in holds every module as plain text.</summary>
        public bool IsEncoded => false;

        /// <summary>The path with the code's backslashes turned into this system's separator.</summary>
        internal static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        internal static Module Read(Task owner, string fileName)
        {
            string file = File.Exists(fileName) ? fileName : LocalPath(fileName);
            if (!File.Exists(file))
                throw new GeneralException("Module file not found: " + fileName);
            return new Module(owner, RapidText.StripFileHeader(File.ReadAllText(file)));
        }

        public void Delete()
        {
            Owner.Vc.RequireMaster();
            if (!Owner.RemoveModule(this))
                throw new GeneralException("Module " + Name + " is not loaded");
        }

        /// <summary>Writes &lt;folder&gt;/&lt;name&gt;.mod (.sys for a system module): the module text as it is, so
        /// the rows of a program position are the lines of the file.</summary>
        public void SaveToFile(string folder)
        {
            string dir = LocalPath(folder);
            File.WriteAllText(Path.Combine(dir, Name + (IsSystem ? ".sys" : ".mod")), _text);
        }

        public RapidData GetRapidData(string name)
        {
            if (!Decls.Any(d => (d.Kind & SymbolTypes.RapidData) != 0 && d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
                throw new GeneralException(Name + ": RAPID symbol not found: " + name);
            return new RapidData(this, name);
        }

        /// <summary>The declarations and routines of this module.</summary>
        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string dataType, string nameRegex)
        {
            return Search(new[] { this }, properties, dataType, nameRegex);
        }

        /// <summary>Symbols of the given types, LOCAL or global as asked, of the data type (empty: any)
        /// and whose whole name matches the pattern (empty: any), ignoring case.</summary>
        internal static RapidSymbol[] Search(IEnumerable<Module> modules, RapidSymbolSearchProperties p, string dataType, string nameRegex)
        {
            var rx = string.IsNullOrEmpty(nameRegex) ? null : new Regex("^(?:" + nameRegex + ")$", RegexOptions.IgnoreCase);
            return modules.SelectMany(m => m.Decls)
                .Where(d => (d.Kind & p.Types) != 0 && (d.Local ? p.LocalSymbols : p.GlobalSymbols)
                    && (string.IsNullOrEmpty(dataType) || d.DataType.Equals(dataType, StringComparison.OrdinalIgnoreCase))
                    && (rx == null || rx.IsMatch(d.Name)))
                .Select(d => new RapidSymbol(d.Name, d.Kind)).ToArray();
        }
    }

    public class RapidSymbol
    {
        internal RapidSymbol(string name, SymbolTypes type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public SymbolTypes Type { get; }
    }

    public class RapidSymbolSearchProperties
    {
        public SymbolSearchMethod SearchMethod { get; set; } = SymbolSearchMethod.Block;
        public SymbolTypes Types { get; set; } = SymbolTypes.RapidData;
        /// <summary>
        /// This stub's search never reads this value, so the declarations of every module searched
        /// are returned whatever it is, whereas the SDK uses it to decide whether blocks below the
        /// searched one are searched too.
        /// </summary>
        public bool Recursive { get; set; } = true;
        public bool GlobalSymbols { get; set; } = true;
        public bool LocalSymbols { get; set; } = true;
        /// <summary>Kept for the callers; the stand-in does not track where symbols are used.</summary>
        public bool InUse { get; set; }

        public static RapidSymbolSearchProperties CreateDefault() => new RapidSymbolSearchProperties();

        public static RapidSymbolSearchProperties CreateDefaultForRoutine(bool inUse)
        {
            return new RapidSymbolSearchProperties { Types = SymbolTypes.Routine, InUse = inUse };
        }
    }

    /// <summary>Row and column span in a module's text.</summary>
    public class TextRange
    {
        public TextRange(int startRow, int startColumn, int endRow, int endColumn)
        {
            StartRow = startRow;
            StartColumn = startColumn;
            EndRow = endRow;
            EndColumn = endColumn;
        }

        public int StartRow { get; }
        public int StartColumn { get; }
        public int EndRow { get; }
        public int EndColumn { get; }
    }

    /// <summary>A RAPID value; ToString gives its RAPID literal.</summary>
    public interface IRapidData
    {
    }

    public struct Num : IRapidData
    {
        public Num(double value)
        {
            Value = value;
        }

        public double Value { get; set; }
        public override string ToString() => Value.ToString("R", CultureInfo.InvariantCulture);
    }

    public struct Bool : IRapidData
    {
        public Bool(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }
        public bool ToBoolean() => Value;
        public override string ToString() => Value ? "TRUE" : "FALSE";
    }

    /// <summary>Any other RAPID value (string, record, array), held as its literal.</summary>
    public class RapidValue : IRapidData
    {
        readonly string _literal;

        public RapidValue(string literal)
        {
            _literal = literal;
        }

        public override string ToString() => _literal;
    }

    /// <summary>A declared data of a module, read and written through the module's text.</summary>
    public class RapidData
    {
        readonly Module _module;

        internal RapidData(Module module, string name)
        {
            _module = module;
            Name = name;
        }

        public string Name { get; }

        RapidDecl Decl => _module.Decls.FirstOrDefault(d => (d.Kind & SymbolTypes.RapidData) != 0 && d.Name.Equals(Name, StringComparison.OrdinalIgnoreCase))
            ?? throw new GeneralException("RAPID symbol no longer exists: " + Name);

        public bool IsTaskPers => Decl.TaskPers;

        public string StringValue
        {
            get
            {
                RapidDecl d = Decl;
                if (d.Value != null)
                    return d.Value;
                switch (d.Dims > 0 ? "" : d.DataType.ToLowerInvariant())
                {
                    case "num": case "dnum": return "0";
                    case "bool": return "FALSE";
                    case "string": return "\"\"";
                    // A record, or an array of any type, declared without a value gives an empty
                    // string in this stub, whereas on a controller such data starts with zeroed
                    // fields and StringValue shows them as a full literal.
                    default: return string.Empty;
                }
            }
        }

        public IRapidData Value
        {
            get { return pvValue(StringValue, Decl.Dims); }
            set { pvWrite(value.ToString()); }
        }

        /// <summary>Element index (from 0) of an array.</summary>
        public IRapidData ReadItem(int index)
        {
            List<string> items = pvItems(index);
            return pvValue(items[index], Decl.Dims - 1);
        }

        public void WriteItem(IRapidData value, int index)
        {
            List<string> items = pvItems(index);
            items[index] = value.ToString();
            pvWrite("[" + string.Join(",", items) + "]");
        }

        List<string> pvItems(int index)
        {
            if (Decl.Dims == 0)
                throw new GeneralException(Name + " is not an array");
            List<string> items = RapidText.SplitAggregate(StringValue);
            if (index < 0 || index >= items.Count)
                throw new GeneralException(Name + ": index " + index + " is outside the array");
            return items;
        }

        IRapidData pvValue(string literal, int dims)
        {
            if (dims == 0)
                switch (Decl.DataType.ToLowerInvariant())
                {
                    case "num":
                    case "dnum":
                        return new Num(double.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture));
                    case "bool":
                        return new Bool(literal.Trim().Equals("TRUE", StringComparison.OrdinalIgnoreCase));
                }
            // Every type except num, dnum and bool comes back as a RapidValue holding its literal,
            // whereas the SDK gives its own structs, such as Pos or RobTarget, for those types.
            return new RapidValue(literal);
        }

        void pvWrite(string literal)
        {
            RapidDecl d = Decl;
            if (d.Kind == SymbolTypes.Constant)
                throw new GeneralException(Name + " is a constant");
            _module.Owner.Vc.RequireMaster();
            // Every write, VAR data included, rewrites the declaration's value in the module text,
            // so a later save or read carries it, whereas on a controller a variable's written
            // value is held in memory and not stored in its declaration.
            _module.Text = RapidText.SetValue(_module.Text, d, literal);
        }
    }
}
