/*
 * Builds an in-memory index of RAPID source files. A module reads its file line by line and splits
 * it into procedures between PROC and ENDPROC lines. Each line inside a procedure becomes an
 * InstructionLine through PpRapidHelper. Modules, procedures and instruction lines sit in
 * dictionaries keyed by module name, procedure name and 1-based file row, so a caller can go from
 * a module name and a row to the parsed instruction. Each InstructionLine carries an
 * InstructionDescription that classifies the instruction name and its motion type, plus
 * InstructionArgument values with text ranges.
 */
using System;
using ABB.Robotics.Controllers.RapidDomain;
using System.Collections;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using System.Collections.Generic;
using System.IO;

namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// Registry of parsed modules keyed by module name; lookups return null rather than throwing
    /// when a name is absent.
    /// </summary>
    internal class PpRapidModules
    {
        private Dictionary<string, PpRapidModule> _Modules = new Dictionary<string, PpRapidModule>();

        public PpRapidModules()
        {
        }

        public void AddModule(PpRapidModule Module)
        {
            // Dictionary.Add throws ArgumentException if a module with the same Name is already
            // registered.
            this._Modules.Add(Module.Name, Module);
        }

        public bool Contains(string ModuleName)
        {
            return this._Modules.Count > 0 && this._Modules.ContainsKey(ModuleName);
        }

        public PpRapidModule GetModule(string ModuleName)
        {
            PpRapidModule ppRapidModule = null;
            if (this._Modules.Count <= 0)
                return null;
            if (this._Modules.TryGetValue(ModuleName, out ppRapidModule))
                return ppRapidModule;
            return null;
        }
    }

    internal class PpRapidModule
    {
        public string Name;
        private Dictionary<string, PpRapidProcedure> _Procedures = new Dictionary<string, PpRapidProcedure>();

        /// <summary>
        /// Parses FileName during construction. The procedure being filled is held in a local that
        /// each PROC line replaces, and flag records whether the reader is between a PROC line and
        /// the next ENDPROC line.
        /// </summary>
        public PpRapidModule(string Name, string FileName)
        {
            this.Name = Name;
            try
            {
                using (StreamReader streamReader = new StreamReader(new FileStream(FileName, FileMode.Open)))
                {
                    string Line;
                    bool flag = false;
                    PpRapidProcedure ppRapidProcedure = new PpRapidProcedure();
                    // Rows are counted from 1, and this number becomes the StartRow key used to
                    // find instruction lines later.
                    for (int RowIndex = 1; (Line = streamReader.ReadLine()) != null; ++RowIndex)
                    {
                        // ENDPROC is tested first because it also contains the text PROC;
                        // reversing the order would open a new procedure on every ENDPROC line.
                        if (Line.IndexOf("ENDPROC") >= 0)
                        {
                            flag = false;
                        }
                        else
                        {
                            // Any other line containing PROC anywhere opens a procedure, named by
                            // the text that follows PROC.
                            if (Line.IndexOf("PROC") >= 0)
                            {
                                flag = true;
                                string procedureName = PpRapidHelper.GetProcedureName(Line);
                                ppRapidProcedure = new PpRapidProcedure(RowIndex, procedureName);
                                // A repeated procedure name makes Add throw; the catch below ends
                                // parsing, keeping procedures already added.
                                this._Procedures.Add(procedureName, ppRapidProcedure);
                            }
                            else if (flag)
                            {
                                // Lines outside a PROC/ENDPROC pair are skipped; lines inside are
                                // parsed, including the procedure's blank lines.
                                InstructionLine instructionLine = PpRapidHelper.GetInstructionLine(RowIndex, Line);
                                if (instructionLine != null)
                                    ppRapidProcedure.AddInstructionLine(instructionLine);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing file or any parse exception is logged, and the module keeps whatever
                // was read before the failure.
                Helper.OutputLog(nameof(PpRapidModule), ex);
            }
        }

        public bool Contains(string ProcedureName)
        {
            return this._Procedures.Count > 0 && this._Procedures.ContainsKey(ProcedureName);
        }

        public PpRapidProcedure GetProcedure(string ProcedureName)
        {
            PpRapidProcedure ppRapidProcedure = null;
            if (this._Procedures.Count <= 0)
                return null;
            if (this._Procedures.TryGetValue(ProcedureName, out ppRapidProcedure))
                return ppRapidProcedure;
            return null;
        }
    }

    /// <summary>
    /// One procedure with its first file row; its instruction lines are keyed by their own row
    /// number.
    /// </summary>
    internal class PpRapidProcedure
    {
        public int StartRow;
        public string Name;
        private Dictionary<int, InstructionLine> _InstructionLines = new Dictionary<int, InstructionLine>();

        public PpRapidProcedure()
        {
            this.StartRow = 0;
            this.Name = string.Empty;
        }

        public PpRapidProcedure(int StartRow, string Name)
        {
            this.StartRow = StartRow;
            this.Name = Name;
        }

        public void AddInstructionLine(InstructionLine InstructionLine)
        {
            // Rows are unique within one file read, so Add only throws if the same row is added
            // twice by hand.
            this._InstructionLines.Add(InstructionLine.StartRow, InstructionLine);
        }

        public InstructionLine GetInstructionLine(int StartRow)
        {
            InstructionLine instructionLine = null;
            if (this._InstructionLines.Count <= 0)
                return null;
            if (this._InstructionLines.TryGetValue(StartRow, out instructionLine))
                return instructionLine;
            return null;
        }
    }

    /// <summary>
    /// One parsed source line: the instruction's description, its arguments in source order, and
    /// the row it came from.
    /// </summary>
    internal class InstructionLine
    {
        public ArrayList ArgumentList = new ArrayList();
        public InstructionDescription InstDescription;
        public int StartRow;
        public bool HasToPoint;
        public bool HasCircPoint;

        public InstructionLine(int StartRow)
        {
            this.StartRow = StartRow;
        }
    }

    internal class InstructionDescription
    {
        public string InstructionName;
        public InstructionType InstructionType;
        public MotionType MotionType = MotionType.Linear;

        public InstructionDescription(string InstructionName)
        {
            this.InstructionName = InstructionName;
            // Classification runs once here from the name; later changes to InstructionName do not
            // update these fields.
            this.InstructionType = this.GetInstructionType;
            this.MotionType = this.GetMotionType;
        }

        public InstructionDescription(string InstructionName, InstructionType InstructionType)
        {
            this.InstructionName = InstructionName;
            // This path leaves MotionType at its field default, Linear, whatever the name is.
            this.InstructionType = InstructionType;
        }

        /// <summary>
        /// Maps known process instruction names to start, via, end or single-process types; every
        /// other name, including plain moves, counts as Air.
        /// </summary>
        private InstructionType GetInstructionType
        {
            get
            {
                switch (this.InstructionName)
                {
                    case "ArcLStart":
                    case "LsCutLStart":
                        return InstructionType.ProcStart;
                    case "ArcC":
                    case "ArcL":
                    case "LsCutC":
                    case "LsCutL":
                        return InstructionType.ProcVia;
                    case "ArcCEnd":
                    case "ArcLEnd":
                    case "LsCutCEnd":
                    case "LsCutLEnd":
                        return InstructionType.ProcEnd;
                    case "LsCutCadL":
                    case "LsCutHexL":
                    case "LsCutHoleL":
                    case "LsCutRectL":
                    case "LsCutSlotL":
                    case "LsWristCutHoleL":
                        return InstructionType.SingleProc;
                    default:
                        return InstructionType.Air;
                }
            }
        }

        private MotionType GetMotionType
        {
            get
            {
                switch (this.InstructionName)
                {
                    case "ArcC":
                    case "ArcCEnd":
                    case "LsCutC":
                    case "LsCutCEnd":
                    case "MoveC":
                        return MotionType.Circular;
                    case "MoveJ":
                        return MotionType.Joint;
                    default:
                        return MotionType.Linear;
                }
            }
        }

        /// <summary>
        /// Only the three process phases get their own text; SingleProc and Air both yield "Air".
        /// </summary>
        public string InstructionTypeAsText
        {
            get
            {
                switch (this.InstructionType)
                {
                    case InstructionType.ProcStart:
                        return "ProcStart";
                    case InstructionType.ProcVia:
                        return "ProcVia";
                    case InstructionType.ProcEnd:
                        return "ProcEnd";
                    default:
                        return "Air";
                }
            }
        }
    }

    /// <summary>
    /// A name and value pair cut from an instruction line; Name stays empty for positional
    /// arguments.
    /// </summary>
    internal class InstructionArgument
    {
        public string Name;
        public string Value;
        public TextRange Range;

        public InstructionArgument()
        {
        }

        public InstructionArgument(string Name, string Value, TextRange Range)
        {
            this.Name = Name;
            this.Range = Range;
            this.Value = Value;
        }
    }

    internal class PpRapidHelper
    {
        /// <summary>
        /// Skips spaces and tabs after PROC, then collects characters until the next space, tab or
        /// '('. For example "  PROC main()" yields "main". The text after the first PROC on the
        /// line is used.
        /// </summary>
        public static string GetProcedureName(string Line)
        {
            char ch1 = '\t';
            char ch2 = ' ';
            char ch3 = '(';
            string procedureName = string.Empty;
            int num1 = Line.IndexOf("PROC") + 4;
            bool flag = false;
            for (int index = num1; index < Line.Length; ++index)
            {
                char ch4 = Line[index];
                if ((ch4 == ch2 | ch4 == ch1 | ch4 == ch3) && flag)
                    break;
                if (ch4 != ch2 && ch4 != ch1)
                {
                    flag = true;
                    procedureName += ch4.ToString();
                }
            }
            return procedureName;
        }

        /// <summary>
        /// Splits one source line with a small state machine. While _name is false it reads the
        /// instruction name. Once _name is set, _value true means it is reading an optional
        /// argument name after '\', and false means it is reading an argument value. Each argument
        /// is added to ArgumentList when a delimiter closes it.
        /// </summary>
        public static InstructionLine GetInstructionLine(int Row, string Line)
        {
            char ch1 = '\t';
            char ch2 = ' ';
            char ch3 = '\\';
            char ch4 = ',';
            char ch5 = '"';
            char ch6 = ':';
            char ch7 = ';';
            char ch8 = '=';
            char ch9 = '[';
            char ch10 = ']';
            char[] chArray = new char[2] { ch1, ch2 };
            bool _name = false;
            bool _value = false;
            // Only trailing whitespace is trimmed, so indexes into str1 still match columns of the
            // original line.
            string str1 = Line.TrimEnd(chArray);
            string _name1 = string.Empty;
            string _value1 = string.Empty;
            string str2 = string.Empty;
            int _startCol = 0;
            // flag1 turns on at the first non-blank character, so leading indentation is not taken
            // into the name.
            bool flag1 = false;
            int num1 = 0;
            int num2 = 0;
            InstructionLine _line = new InstructionLine(Row);
            for (int index = 0; index < str1.Length; ++index)
            {
                char ch11 = str1[index];
                if (!_name)
                {
                    if (ch11 != ch2 && ch11 != ch1)
                        flag1 = true;
                    if (flag1)
                    {
                        if (ch11 == ch2)
                        {
                            // A space ends the name, and what follows is read as a value.
                            _name = true;
                            _value = false;
                            _line.InstDescription = new InstructionDescription(str2);
                            _startCol = 0;
                        }
                        else if (ch11 == ch3)
                        {
                            // A backslash right after the name starts an optional argument name.
                            _name = true;
                            _value = true;
                            _line.InstDescription = new InstructionDescription(str2);
                            _startCol = 0;
                        }
                        else if (index == str1.Length - 1)
                        {
                            // A name that runs to the end of the line takes its last character as
                            // well, and the line then has no arguments.
                            str2 += ch11.ToString();
                            _name = true;
                            _value = true;
                            _line.InstDescription = new InstructionDescription(str2);
                            _startCol = 0;
                        }
                        else
                            str2 += ch11.ToString();
                    }
                }
                else if (_value)
                {
                    // Colons and spaces are dropped here, so "\Speed:=" gives the name "Speed" and
                    // '=' switches to reading its value.
                    if (ch11 == ch8)
                    {
                        _value = false;
                        _value1 = string.Empty;
                        _startCol = 0;
                    }
                    else if (ch11 == ch3)
                    {
                        // A second backslash closes a switch argument with an empty value; its
                        // range is just the delimiter's index.
                        TextRange range = new TextRange(_line.StartRow, index, _line.StartRow, index);
                        InstructionArgument instructionArgument = new InstructionArgument(_name1, _value1, range);
                        _line.ArgumentList.Add(instructionArgument);
                        _value = true;
                        _name1 = string.Empty;
                        _value1 = string.Empty;
                        _startCol = 0;
                    }
                    else if (ch11 == ch4)
                    {
                        // A comma after an optional argument name closes it as a valueless
                        // argument and returns to value reading.
                        TextRange range = new TextRange(_line.StartRow, index, _line.StartRow, index);
                        InstructionArgument instructionArgument = new InstructionArgument(_name1, _value1, range);
                        _line.ArgumentList.Add(instructionArgument);
                        _value = false;
                        _name1 = string.Empty;
                        _value1 = string.Empty;
                        _startCol = 0;
                    }
                    else if (ch11 != ch2 && ch11 != ch6)
                        _name1 += ch11.ToString();
                }
                else
                {
                    // num2 tracks bracket depth so commas inside an aggregate such as [1,2,3] do
                    // not split the value.
                    if (ch11 == ch9)
                        ++num2;
                    // num1 becomes 1 at an opening quote and 2 at the closing one. The next
                    // non-quote character resets it to 0 and is then read as top-level text.
                    if (ch11 == ch5)
                        ++num1;
                    else if (num1 > 1)
                        num1 = 0;
                    if (num1 == 0 && num2 == 0)
                    {
                        // Start and end columns come from different bases. _startCol is the
                        // 1-based column of the first value character, and index is the 0-based
                        // index of the delimiter, which is the 1-based column of the last value
                        // character. In "MoveL p10,", "p10" gets columns 7 to 9. Only values
                        // closed by ',', ';' or '\' are added.
                        if (ch11 == ch4 | ch11 == ch7)
                        {
                            TextRange range = new TextRange(_line.StartRow, _startCol, _line.StartRow, index);
                            InstructionArgument instructionArgument = new InstructionArgument(_name1, _value1, range);
                            _line.ArgumentList.Add(instructionArgument);
                            _value1 = string.Empty;
                            _value = false;
                            _name1 = string.Empty;
                            _startCol = 0;
                        }
                        else if (ch11 == ch3)
                        {
                            // A backslash after a value closes it and starts the next optional
                            // argument name.
                            TextRange range = new TextRange(_line.StartRow, _startCol, _line.StartRow, index);
                            InstructionArgument instructionArgument = new InstructionArgument(_name1, _value1, range);
                            _line.ArgumentList.Add(instructionArgument);
                            _value1 = string.Empty;
                            _value = true;
                            _name1 = string.Empty;
                            _startCol = 0;
                        }
                        else if (ch11 != ch2)
                        {
                            if (_startCol == 0)
                                _startCol = index + 1;
                            _value1 += ch11.ToString();
                        }
                    }
                    else if (num1 > 0)
                    {
                        // Inside quotes every character, spaces and the quote marks included, is
                        // kept in the value.
                        if (_startCol == 0)
                            _startCol = index + 1;
                        _value1 += ch11.ToString();
                    }
                    else if (ch11 != ch2)
                    {
                        // Inside brackets but outside quotes, spaces are dropped while all other
                        // characters are kept.
                        if (_startCol == 0)
                            _startCol = index + 1;
                        _value1 += ch11.ToString();
                    }
                    // The depth is lowered after the character is handled, so the closing ']'
                    // stays in the value.
                    if (ch11 == ch10)
                        --num2;
                }
            }
            // A new InstructionLine is always returned; for a blank line InstDescription stays
            // null and ArgumentList stays empty.
            return _line;
        }
    }
}
