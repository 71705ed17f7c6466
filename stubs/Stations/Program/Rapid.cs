// Stand-in for the host's RAPID services of a task: name rules, the RAPID text of instructions,
// procedures and data declarations, and the sync of that text to the controller stand-in
// (stubs/Controllers/VirtualControllerStore).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ABB.Robotics.Controllers;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    internal static class RsRapid
    {
        /// <summary>The value RAPID uses for an external axis that is not there.</summary>
        public const double NoAxisValue = 9E9;
        public const double NoAxisLimit = 8.9E9;
        public static readonly ExternalAxisValues NoExternalAxes = ExternalAxisValues.From(Enumerable.Repeat(NoAxisValue, 6).ToArray());

        private static readonly Regex NameRx = new Regex("^[A-Za-z][A-Za-z0-9_]{0,31}$");

        private static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ALIAS", "AND", "BACKWARD", "CASE", "CONNECT", "CONST", "DEFAULT", "DIV", "DO", "ELSE", "ELSEIF", "ENDFOR",
            "ENDFUNC", "ENDIF", "ENDMODULE", "ENDPROC", "ENDRECORD", "ENDTEST", "ENDTRAP", "ENDWHILE", "ERROR", "EXIT",
            "FALSE", "FOR", "FROM", "FUNC", "GOTO", "IF", "INOUT", "LOCAL", "MOD", "MODULE", "NOSTEPIN", "NOT", "NOVIEW",
            "OR", "PERS", "PROC", "RAISE", "READONLY", "RECORD", "RETRY", "RETURN", "STEP", "SYSMODULE", "TEST", "THEN",
            "TO", "TRAP", "TRUE", "TRYNEXT", "UNDO", "VAR", "VIEWONLY", "WHILE", "WITH", "XOR"
        };

        /// <summary>A RAPID identifier: a letter, then letters, digits or '_', at most 32 characters, not a reserved word.</summary>
        public static bool IsValidName(string name)
        {
            return name != null && NameRx.IsMatch(name) && !Reserved.Contains(name);
        }

        /// <summary>RAPID names are compared without case.</summary>
        public static bool SameName(string a, string b)
        {
            return string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        public static IEnumerable<RsInstructionArgument> ArgumentsNaming(RsTask task, string name)
        {
            return task.PathProcedures.SelectMany(p => p.Instructions).SelectMany(i => i.InstructionArguments)
                .Where(a => SameName(a.Value, name)).ToList();
        }

        /// <summary>The global frame of the flange of the task's mechanism (the world when there is none).</summary>
        public static Matrix4 FlangeOf(RsTask task)
        {
            Mechanism m = task?.Mechanism;
            if (m == null)
                return Matrix4.Identity;
            Flange[] flanges = m.GetFlanges();
            return flanges.Length > 0 ? flanges[0].GlobalMatrix : m.Transform.GlobalMatrix;
        }

        #region Values
        public static string Num(double v)
        {
            if (System.Math.Abs(v) >= NoAxisLimit)
                return "9E+09";
            double r = System.Math.Round(v, 6);
            return (r == 0 ? 0.0 : r).ToString("0.######", CultureInfo.InvariantCulture);
        }

        public static string List(params double[] values)
        {
            return "[" + string.Join(",", values.Select(Num)) + "]";
        }

        /// <summary>A position in mm.</summary>
        public static string Pos(Vector3 p)
        {
            return List(p.x * 1000.0, p.y * 1000.0, p.z * 1000.0);
        }

        public static string Bool(bool b)
        {
            return b ? "TRUE" : "FALSE";
        }
        #endregion

        #region Program text
        /// <summary>The instruction as a RAPID line, e.g. "MoveL \Conc, p10, v1000, z50, tool0\WObj:=wobj0;".</summary>
        public static string InstructionText(RsInstruction instruction)
        {
            StringBuilder sb = new StringBuilder(instruction.Name);
            RsPathProcedure procedure = instruction.Parent as RsPathProcedure;
            RsTask task = procedure?.Parent as RsTask;
            bool any = false;
            foreach (RsInstructionArgument a in instruction.InstructionArguments)
            {
                if (!a.Enabled)
                    continue;
                string value = a.Value;
                RsDataDeclaration inline = task?.FindDataDeclarationFromModuleScope(value, procedure.ModuleName);
                if (inline != null && inline.IsInline && a.Parameter != null && a.Parameter.SyncReferencedData)
                    value = inline.RapidValue;
                bool optional = a.Parameter != null && a.Parameter.Optional;
                if (optional)
                {
                    sb.Append(any ? "\\" : " \\").Append(a.Name);
                    if (a.Parameter.DataType != "switch" && value.Length > 0)
                        sb.Append(":=").Append(value);
                }
                else
                {
                    sb.Append(any ? ", " : " ").Append(value);
                }
                any = true;
            }
            return sb.Append(';').ToString();
        }

        public static string ProcedureText(RsPathProcedure procedure)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("PROC ").Append(procedure.Name).Append("()\n");
            foreach (RsInstruction i in procedure.Instructions)
                sb.Append("    ").Append(InstructionText(i)).Append('\n');
            return sb.Append("ENDPROC").ToString();
        }

        /// <summary>The declaration, e.g. "CONST robtarget p10:=[...];" or "VAR num n{3};".</summary>
        public static string DeclarationText(RsDataDeclaration data)
        {
            string storage;
            switch (data.StorageType)
            {
                case RapidStorageType.Constant: storage = "CONST"; break;
                case RapidStorageType.Persistent: storage = "PERS"; break;
                case RapidStorageType.TaskPersistent: storage = "TASK PERS"; break;
                default: storage = "VAR"; break;
            }
            string dims = string.Empty;
            RsGenericDataDeclaration generic = data as RsGenericDataDeclaration;
            if (generic != null && generic.Dimensions.Length > 0)
                dims = "{" + string.Join(",", generic.Dimensions) + "}";
            string value = data.RapidValue;
            return storage + " " + data.DataType + " " + data.Name + dims + (string.IsNullOrEmpty(value) ? string.Empty : ":=" + value) + ";";
        }
        #endregion
    }

    /// <summary>Sync of procedures and data to the controller stand-in, by "module/name".</summary>
    internal static class RsRapidSync
    {
        private static void pvSplit(string id, out string module, out string name)
        {
            int i = (id ?? string.Empty).LastIndexOf('/');
            module = i < 0 ? string.Empty : id.Substring(0, i);
            name = i < 0 ? id ?? string.Empty : id.Substring(i + 1);
        }

        private static string pvModule(string module)
        {
            return string.IsNullOrEmpty(module) ? RsTask.DefaultModuleName : module;
        }

        public static bool SyncPathProcedure(RsTask task, string id, List<SyncLogMessage> messages)
        {
            string module, name;
            pvSplit(id, out module, out name);
            RsPathProcedure procedure = task.FindPathProcedureFromModuleScope(name, module);
            if (procedure == null)
            {
                messages?.Add(new SyncLogMessage(LogEntrySeverity.Error, "ObjectNotFound", id));
                return false;
            }
            module = pvModule(procedure.ModuleName);
            if (procedure.Synchronize)
            {
                VirtualControllerStore.WriteRoutine(task, module, procedure.Name, RsRapid.ProcedureText(procedure));
                messages?.Add(new SyncLogMessage(LogEntrySeverity.Information, "RoutineSynchronized", module, procedure.Name));
            }

            HashSet<RsDataDeclaration> done = new HashSet<RsDataDeclaration>();
            foreach (RsInstructionArgument arg in procedure.Instructions.SelectMany(i => i.InstructionArguments))
            {
                if (!arg.Enabled || arg.Parameter == null || !arg.Parameter.SyncReferencedData)
                    continue;
                RsDataDeclaration data = task.FindDataDeclarationFromModuleScope(arg.Value, module);
                if (data != null && data.Synchronize && done.Add(data) && !data.IsInline)
                    pvWriteData(task, data, module, messages);
            }
            return true;
        }

        public static bool SyncData(RsTask task, string id, List<SyncLogMessage> messages)
        {
            string module, name;
            pvSplit(id, out module, out name);
            RsDataDeclaration data = task.FindDataDeclarationFromModuleScope(name, module);
            if (data == null)
            {
                messages?.Add(new SyncLogMessage(LogEntrySeverity.Error, "ObjectNotFound", id));
                return false;
            }
            if (!data.Synchronize)
            {
                messages?.Add(new SyncLogMessage(LogEntrySeverity.Warning, "NotMarkedForSynchronization", id));
                return false;
            }
            pvWriteData(task, data, module, messages);
            return true;
        }

        private static void pvWriteData(RsTask task, RsDataDeclaration data, string fallbackModule, List<SyncLogMessage> messages)
        {
            string module = pvModule(string.IsNullOrEmpty(data.ModuleName) ? fallbackModule : data.ModuleName);
            VirtualControllerStore.WriteData(task, module, data.Name, RsRapid.DeclarationText(data));
            messages?.Add(new SyncLogMessage(LogEntrySeverity.Information, "DataSynchronized", module, data.Name));
        }
    }
}
