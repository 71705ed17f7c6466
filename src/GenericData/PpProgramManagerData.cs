using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ProcessPac.GenericData
{
    /// <summary>
    /// The fields partdata and menudata share: the path procedure, a description, the tasks
    /// (names joined with ':'), the eight stations the data is valid on, a PLC code and an image
    /// file. Derived classes read and write their record as RAPID text.
    /// </summary>
    public abstract class PpProgramManagerData
    {
        public const int cStationCount = 8;

        public string PathProcName = string.Empty;
        public string Description = string.Empty;
        public string TaskList = string.Empty;
        public bool[] ValidStation = pvAllStations();
        public int PlcCode;
        public string ImageFileName = string.Empty;

        /// <summary>
        /// Case is ignored, as for RAPID names.
        /// </summary>
        public bool TaskListContains(string TaskName)
        {
            foreach (string Name in TaskList.Split(':'))
            {
                if (string.Compare(Name.Trim(), TaskName, true) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The stations as the masked text box shows them, 1 for valid and 0 for not, for
        /// example "1,1,0,0,0,0,0,0".
        /// </summary>
        public string ValidStationAsText
        {
            get
            {
                string[] Flags = new string[cStationCount];
                for (int i = 0; i < cStationCount; i++)
                    Flags[i] = ValidStation[i] ? "1" : "0";
                return string.Join(",", Flags);
            }
        }

        /// <summary>
        /// Takes the digits of the text in order; a digit other than 0 marks the station valid,
        /// and stations without a digit are not valid.
        /// </summary>
        public void UpdateValidStation(string Text)
        {
            ValidStation = new bool[cStationCount];
            int Station = 0;
            foreach (char c in Text ?? string.Empty)
            {
                if (Station >= cStationCount)
                    break;
                if (char.IsDigit(c))
                    ValidStation[Station++] = c != '0';
            }
        }

        #region Record text helpers

        protected static List<string> pvFields(string Expression, int Count)
        {
            List<string> Fields = PpRapidExpressionEditor.SplitRecord(Expression);
            while (Fields.Count < Count)
                Fields.Add(string.Empty);
            return Fields;
        }

        protected static string pvReadString(string Field)
        {
            string Text = Field.Trim();
            if (Text.Length >= 2 && Text.StartsWith("\"") && Text.EndsWith("\""))
                Text = Text.Substring(1, Text.Length - 2).Replace("\"\"", "\"");
            return Text;
        }

        protected static string pvWriteString(string Value)
        {
            return "\"" + (Value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        protected static int pvReadNum(string Field)
        {
            double Value;
            if (double.TryParse(Field.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out Value))
                return (int)Value;
            return 0;
        }

        protected static string pvWriteNum(int Value)
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        protected static bool pvReadBool(string Field)
        {
            return string.Compare(Field.Trim(), "TRUE", true) == 0;
        }

        protected static string pvWriteBool(bool Value)
        {
            return Value ? "TRUE" : "FALSE";
        }

        protected static bool[] pvReadStations(string Field)
        {
            bool[] Stations = new bool[cStationCount];
            List<string> Flags = PpRapidExpressionEditor.SplitRecord(Field);
            for (int i = 0; i < cStationCount && i < Flags.Count; i++)
                Stations[i] = pvReadBool(Flags[i]);
            return Stations;
        }

        protected string pvWriteStations()
        {
            StringBuilder Text = new StringBuilder("[");
            for (int i = 0; i < cStationCount; i++)
            {
                if (i > 0)
                    Text.Append(',');
                Text.Append(pvWriteBool(i < ValidStation.Length && ValidStation[i]));
            }
            return Text.Append(']').ToString();
        }

        private static bool[] pvAllStations()
        {
            bool[] Stations = new bool[cStationCount];
            for (int i = 0; i < cStationCount; i++)
                Stations[i] = true;
            return Stations;
        }

        #endregion
    }
}
