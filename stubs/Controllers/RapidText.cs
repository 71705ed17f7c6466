// Stand-in for the robot controller's RAPID program memory: reads and edits RAPID module text
// (MODULE ... ENDMODULE with VAR/PERS/CONST declarations and PROC/FUNC/TRAP routines) for the
// virtual controller of stubs/Controllers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ABB.Robotics.Controllers.RapidDomain;

namespace ABB.Robotics.Controllers
{
    /// <summary>One routine parameter: alternatives (a | b) share ParameterNum.</summary>
    internal sealed class RapidParam
    {
        public string Name, DataType;
        public bool Required;
        public int Dims, Num, AltNum;
    }

    /// <summary>A module-level declaration or routine, with its place in the module text.</summary>
    internal sealed class RapidDecl
    {
        public SymbolTypes Kind;
        public string Name, DataType = string.Empty, Value;
        public bool Local, TaskPers;
        public int Dims, Start, End, ValueStart = -1, ValueEnd = -1;
        public List<RapidParam> Params = new List<RapidParam>();
    }

    /// <summary>The parsed shape of one module's text.</summary>
    internal sealed class RapidModuleText
    {
        public string Name = string.Empty;
        public List<string> Attributes = new List<string>();
        public List<RapidDecl> Decls = new List<RapidDecl>();
        public List<string> Errors = new List<string>();
        public int HeaderEnd, EndModule = -1;
    }

    internal static class RapidText
    {
        const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        static readonly Regex ModuleRx = new Regex(@"\G\s*MODULE\s+(\w+)[ \t]*(\(([^)]*)\))?", Opt);
        static readonly Regex RoutineRx = new Regex(@"\G(LOCAL\s+)?(PROC|TRAP|FUNC|RECORD)\s+(\w+)(\s+(\w+))?", Opt);
        static readonly Regex DataRx = new Regex(@"^((LOCAL|TASK)\s+)*(VAR|PERS|CONST)\s+(\w+)\s+(\w+)\s*(\{([^}]*)\})?\s*(:=(.*))?$", Opt);

        /// <summary>The text with comments and the inside of strings blanked, same length.</summary>
        public static string Clean(string text)
        {
            var sb = new StringBuilder(text);
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] == '!')
                    for (; i < sb.Length && sb[i] != '\n'; i++) sb[i] = ' ';
                else if (sb[i] == '"')
                    for (i++; i < sb.Length && sb[i] != '\n'; i++)
                    {
                        if (sb[i] == '"' && (i + 1 >= sb.Length || sb[i + 1] != '"')) break;
                        if (sb[i] == '"') sb[i++] = ' ';
                        sb[i] = ' ';
                    }
            }
            return sb.ToString();
        }

        /// <summary>Removes the %%% file header that module files start with.</summary>
        public static string StripFileHeader(string text)
        {
            var m = Regex.Match(text, @"^\s*%%%.*?%%%[ \t]*\r?\n?", RegexOptions.Singleline);
            return m.Success ? text.Substring(m.Length) : text;
        }

        public static RapidModuleText Parse(string text)
        {
            var r = new RapidModuleText();
            string c = Clean(text);
            var mm = ModuleRx.Match(c);
            if (!mm.Success)
            {
                r.Errors.Add("MODULE expected");
                return r;
            }
            r.Name = mm.Groups[1].Value;
            if (mm.Groups[3].Success)
                r.Attributes.AddRange(mm.Groups[3].Value.Split(',').Select(a => a.Trim().ToUpperInvariant()).Where(a => a.Length > 0));
            int pos = r.HeaderEnd = mm.Index + mm.Length;
            while (true)
            {
                while (pos < c.Length && char.IsWhiteSpace(c[pos])) pos++;
                if (pos >= c.Length)
                {
                    r.Errors.Add("ENDMODULE missing in " + r.Name);
                    return r;
                }
                if (IsWord(c, pos, "ENDMODULE"))
                {
                    r.EndModule = pos;
                    return r;
                }
                var rm = RoutineRx.Match(c, pos);
                if (rm.Success)
                {
                    string kw = rm.Groups[2].Value.ToUpperInvariant();
                    var end = new Regex(@"\bEND" + kw + @"\b", RegexOptions.IgnoreCase).Match(c, pos);
                    if (!end.Success)
                    {
                        r.Errors.Add(kw + " " + rm.Groups[3].Value + " has no END" + kw);
                        return r;
                    }
                    if (kw != "RECORD")
                    {
                        bool func = kw == "FUNC";
                        var d = new RapidDecl
                        {
                            Kind = kw == "PROC" ? SymbolTypes.Procedure : func ? SymbolTypes.Function : SymbolTypes.Trap,
                            Local = rm.Groups[1].Success,
                            Name = func ? rm.Groups[5].Value : rm.Groups[3].Value,
                            DataType = func ? rm.Groups[3].Value : string.Empty,
                            Start = pos,
                            End = end.Index + end.Length
                        };
                        var nameGroup = func ? rm.Groups[5] : rm.Groups[3];
                        int after = nameGroup.Index + nameGroup.Length;
                        int open = c.IndexOf('(', after);
                        int close = open < 0 ? -1 : c.IndexOf(')', open);
                        if (kw != "TRAP" && close > 0 && c.Substring(after, open - after).Trim().Length == 0)
                            d.Params = ParseParams(c.Substring(open + 1, close - open - 1));
                        r.Decls.Add(d);
                    }
                    pos = end.Index + end.Length;
                    continue;
                }
                int semi = c.IndexOf(';', pos);
                if (semi < 0)
                {
                    r.Errors.Add("';' missing in " + r.Name);
                    return r;
                }
                var dm = DataRx.Match(c.Substring(pos, semi - pos).TrimEnd());
                if (!dm.Success)
                    r.Errors.Add("Unknown statement in " + r.Name + ": " + text.Substring(pos, semi - pos).Trim());
                else
                {
                    var d = new RapidDecl
                    {
                        Kind = Kind(dm.Groups[3].Value),
                        DataType = dm.Groups[4].Value,
                        Name = dm.Groups[5].Value,
                        Dims = dm.Groups[6].Success ? dm.Groups[7].Value.Split(',').Length : 0,
                        Start = pos,
                        End = semi + 1
                    };
                    foreach (Capture cap in dm.Groups[2].Captures)
                    {
                        if (cap.Value.Equals("LOCAL", StringComparison.OrdinalIgnoreCase)) d.Local = true;
                        else d.TaskPers = true;
                    }
                    if (dm.Groups[9].Success)
                    {
                        string v = dm.Groups[9].Value;
                        d.ValueStart = pos + dm.Groups[9].Index + (v.Length - v.TrimStart().Length);
                        d.ValueEnd = pos + dm.Groups[9].Index + v.TrimEnd().Length;
                        d.Value = text.Substring(d.ValueStart, d.ValueEnd - d.ValueStart);
                    }
                    r.Decls.Add(d);
                }
                pos = semi + 1;
            }
        }

        static SymbolTypes Kind(string kw)
        {
            switch (kw.ToUpperInvariant())
            {
                case "CONST": return SymbolTypes.Constant;
                case "PERS": return SymbolTypes.Persistent;
                default: return SymbolTypes.Variable;
            }
        }

        static bool IsWord(string c, int pos, string word)
        {
            return string.Compare(c, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (pos + word.Length >= c.Length || !char.IsLetterOrDigit(c[pos + word.Length]) && c[pos + word.Length] != '_');
        }

        /// <summary>Parameters as "\switch Conc, robtarget ToPoint, \num V | \num T, PERS tooldata Tool{*}".</summary>
        static List<RapidParam> ParseParams(string list)
        {
            var ps = new List<RapidParam>();
            string[] groups = list.Split(',');
            for (int g = 0; g < groups.Length; g++)
            {
                string[] alts = groups[g].Split('|');
                for (int a = 0; a < alts.Length; a++)
                {
                    string s = alts[a].Trim();
                    if (s.Length == 0) continue;
                    var p = new RapidParam { Num = g + 1, AltNum = alts.Length > 1 ? a + 1 : 0, Required = !s.StartsWith("\\") };
                    int brace = s.IndexOf('{');
                    if (brace >= 0)
                    {
                        p.Dims = s.Substring(brace).Count(ch => ch == '*');
                        s = s.Substring(0, brace);
                    }
                    string[] w = s.TrimStart('\\').Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    p.Name = w[w.Length - 1];
                    p.DataType = w.Length > 1 ? w[w.Length - 2] : string.Empty;
                    ps.Add(p);
                }
            }
            return ps;
        }

        /// <summary>Adds the declaration or routine, or replaces the one of the same name.</summary>
        public static string Put(string moduleText, string name, string declText, bool routine)
        {
            var m = Parse(moduleText);
            if (m.EndModule < 0)
                throw new GeneralException("Module text is not valid: " + string.Join("; ", m.Errors));
            var old = m.Decls.FirstOrDefault(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (old != null)
                return moduleText.Substring(0, old.Start) + declText.Trim() + moduleText.Substring(old.End);
            int at = m.EndModule;
            if (!routine)
            {
                var lastData = m.Decls.LastOrDefault(d => (d.Kind & SymbolTypes.RapidData) != 0);
                at = lastData != null ? lastData.End : m.HeaderEnd;
            }
            string nl = Environment.NewLine;
            string head = moduleText.Substring(0, at).TrimEnd(' ', '\t');
            if (!head.EndsWith("\n")) head += nl;
            return head + "  " + declText.Trim() + nl + Regex.Replace(moduleText.Substring(at), @"^[ \t]*\r?\n", "");
        }

        /// <summary>The module text with the value of the declaration set to the literal.</summary>
        public static string SetValue(string moduleText, RapidDecl d, string literal)
        {
            if (d.ValueStart >= 0)
                return moduleText.Substring(0, d.ValueStart) + literal + moduleText.Substring(d.ValueEnd);
            int semi = d.End - 1;
            return moduleText.Substring(0, semi).TrimEnd() + " := " + literal + moduleText.Substring(semi);
        }

        /// <summary>The items of an array or record literal "[a,[b,c],"d,e"]", each trimmed.</summary>
        public static List<string> SplitAggregate(string literal)
        {
            string s = literal.Trim();
            if (s.Length < 2 || s[0] != '[' || s[s.Length - 1] != ']')
                throw new GeneralException("Not an array value: " + literal);
            string c = Clean(s);
            var items = new List<string>();
            int depth = 0, start = 1;
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (c[i] == '[') depth++;
                else if (c[i] == ']') depth--;
                else if (c[i] == ',' && depth == 0)
                {
                    items.Add(s.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            if (s.Length > 2) items.Add(s.Substring(start, s.Length - 1 - start).Trim());
            return items;
        }
    }
}
