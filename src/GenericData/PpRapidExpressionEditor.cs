using System.Collections.Generic;
using System.Text;

using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.ppSupport;

namespace ProcessPac.GenericData
{
    /// <summary>
    /// Splits a RAPID data expression such as [["a",1],TRUE] into its atomic components, lets
    /// them be changed one by one and builds the expression again. Component names come from the
    /// record descriptors in the settings (for example "main_arc.voltage"); records without a
    /// descriptor get position names ("2.1" is the first value of the second component).
    /// </summary>
    public class PpRapidExpressionEditor
    {
        #region Expression tree

        private class Node
        {
            public List<Node> Children;
            public PpRapidDataComponent Component;
        }

        #endregion

        private readonly string _DataName;
        private readonly string _DataType;
        private readonly Node _Root;
        private readonly List<PpRapidDataComponent> _Components = new List<PpRapidDataComponent>();

        public PpRapidExpressionEditor(string DataName, string DataType, string Expression)
        {
            _DataName = DataName ?? string.Empty;
            _DataType = DataType ?? string.Empty;
            string Text = (Expression ?? string.Empty).Trim();
            int Pos = 0;
            _Root = pvParse(Text, ref Pos);
            // Text left over means the expression did not parse; it is then kept as one value.
            if (_Root == null || Pos < Text.Length)
                _Root = new Node { Component = new PpRapidDataComponent(string.Empty, Text, pvGuessType(Text), null) };
            pvAddComponents(_Root, string.Empty, null, pvFindRecord(_DataType), false);
        }

        public PpRapidExpressionEditor(RsGenericDataDeclaration GenericData)
            : this(GenericData.Name, GenericData.DataType, GenericData.InitialExpression)
        {
        }

        /// <summary>
        /// The RAPID data type of the edited data.
        /// </summary>
        public new string GetType
        {
            get { return _DataType; }
        }

        public int ComponentCount
        {
            get { return _Components.Count; }
        }

        /// <summary>
        /// Null when Index is outside the component list.
        /// </summary>
        public PpRapidDataComponent GetDataComponent(int Index)
        {
            if (Index < 0 || Index >= _Components.Count)
                return null;
            return _Components[Index];
        }

        /// <summary>
        /// Sets the value of the component with this name (case is ignored); false when no
        /// component has the name.
        /// </summary>
        public bool UpdateComponentValue(string ComponentName, string Value)
        {
            foreach (PpRapidDataComponent Component in _Components)
            {
                if (string.Compare(Component.ComponentName, ComponentName, true) == 0)
                {
                    Component.ComponentValue = Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The expression built from the current component values.
        /// </summary>
        public string Expression
        {
            get
            {
                StringBuilder Text = new StringBuilder();
                pvWrite(_Root, Text);
                return Text.ToString();
            }
        }

        /// <summary>
        /// The top-level fields of a record expression as text, for example [1,[2,3],"a"] gives
        /// 1, [2,3] and "a". An expression that is not a record gives an empty list.
        /// </summary>
        internal static List<string> SplitRecord(string Expression)
        {
            List<string> Fields = new List<string>();
            string Text = (Expression ?? string.Empty).Trim();
            int Pos = 0;
            Node Root = pvParse(Text, ref Pos);
            if (Root == null || Root.Children == null || Pos < Text.Length)
                return Fields;
            foreach (Node Child in Root.Children)
            {
                StringBuilder Field = new StringBuilder();
                pvWrite(Child, Field);
                Fields.Add(Field.ToString());
            }
            return Fields;
        }

        #region Private helpers

        private static PpRapidRecordDescriptor pvFindRecord(string DataType)
        {
            if (string.IsNullOrEmpty(DataType) || AppSettings.RapidRecordDescriptors == null)
                return null;
            return AppSettings.RapidRecordDescriptors.GetRapidRecordDescriptor(DataType);
        }

        private static string pvJoin(string Name, string Part)
        {
            return Name.Length == 0 ? Part : Name + "." + Part;
        }

        private void pvAddComponents(Node Node, string Name, PpRapidComponentDescriptor Descriptor, PpRapidRecordDescriptor Record, bool IsArray)
        {
            if (Node.Children == null)
            {
                string Value = Node.Component.ComponentValue;
                DataType Type = (Descriptor != null && string.IsNullOrEmpty(Descriptor.RecordType)) ? Descriptor.AtomicDataType : pvGuessType(Value);
                Node.Component = new PpRapidDataComponent(Name.Length == 0 ? _DataName : Name, Value, Type, Descriptor);
                _Components.Add(Node.Component);
                return;
            }

            for (int i = 0; i < Node.Children.Count; i++)
            {
                Node Child = Node.Children[i];
                if (IsArray)
                {
                    // Elements of an array share the array's description.
                    pvAddComponents(Child, Name + "{" + (i + 1) + "}", Descriptor, Record, false);
                }
                else if (Record != null)
                {
                    PpRapidComponentDescriptor ChildDescriptor = Record.GetComponent(i);
                    string ChildName = pvJoin(Name, ChildDescriptor != null ? ChildDescriptor.Name : (i + 1).ToString());
                    PpRapidRecordDescriptor ChildRecord = ChildDescriptor != null ? pvFindRecord(ChildDescriptor.RecordType) : null;
                    bool ChildIsArray = ChildDescriptor != null && ChildDescriptor.ArrayLength > 0 && Child.Children != null;
                    pvAddComponents(Child, ChildName, ChildDescriptor, ChildRecord, ChildIsArray);
                }
                else
                {
                    pvAddComponents(Child, pvJoin(Name, (i + 1).ToString()), null, null, false);
                }
            }
        }

        private static DataType pvGuessType(string Value)
        {
            string Text = (Value ?? string.Empty).Trim();
            if (Text.StartsWith("\""))
                return DataType.STRING;
            if (string.Compare(Text, "TRUE", true) == 0 || string.Compare(Text, "FALSE", true) == 0)
                return DataType.BOOL;
            return DataType.NUM;
        }

        private static void pvWrite(Node Node, StringBuilder Text)
        {
            if (Node.Children == null)
            {
                Text.Append(Node.Component.ComponentValue);
                return;
            }
            Text.Append('[');
            for (int i = 0; i < Node.Children.Count; i++)
            {
                if (i > 0)
                    Text.Append(',');
                pvWrite(Node.Children[i], Text);
            }
            Text.Append(']');
        }

        /// <summary>
        /// Reads one aggregate or atomic value from Pos. Returns null on a syntax error.
        /// </summary>
        private static Node pvParse(string Text, ref int Pos)
        {
            pvSkipBlanks(Text, ref Pos);
            if (Pos < Text.Length && Text[Pos] == '[')
            {
                Pos++;
                Node Aggregate = new Node { Children = new List<Node>() };
                pvSkipBlanks(Text, ref Pos);
                if (Pos < Text.Length && Text[Pos] == ']')
                {
                    Pos++;
                    return Aggregate;
                }
                while (true)
                {
                    Node Child = pvParse(Text, ref Pos);
                    if (Child == null)
                        return null;
                    Aggregate.Children.Add(Child);
                    pvSkipBlanks(Text, ref Pos);
                    if (Pos >= Text.Length)
                        return null;
                    if (Text[Pos] == ']')
                    {
                        Pos++;
                        return Aggregate;
                    }
                    if (Text[Pos] != ',')
                        return null;
                    Pos++;
                }
            }

            // An atomic value runs to the next ',' or ']' outside strings and parentheses.
            int Start = Pos;
            int Depth = 0;
            while (Pos < Text.Length)
            {
                char c = Text[Pos];
                if (c == '"')
                {
                    Pos++;
                    while (Pos < Text.Length)
                    {
                        if (Text[Pos] == '"')
                        {
                            // A doubled quote is a quote inside the string.
                            if (Pos + 1 < Text.Length && Text[Pos + 1] == '"')
                                Pos++;
                            else
                                break;
                        }
                        Pos++;
                    }
                }
                else if (c == '(')
                    Depth++;
                else if (c == ')')
                    Depth--;
                else if (Depth == 0 && (c == ',' || c == ']' || c == '['))
                    break;
                Pos++;
            }
            if (Pos > Text.Length)
                return null;
            string Value = Text.Substring(Start, System.Math.Min(Pos, Text.Length) - Start).Trim();
            return new Node { Component = new PpRapidDataComponent(string.Empty, Value, DataType.NUM, null) };
        }

        private static void pvSkipBlanks(string Text, ref int Pos)
        {
            while (Pos < Text.Length && char.IsWhiteSpace(Text[Pos]))
                Pos++;
        }

        #endregion
    }
}
