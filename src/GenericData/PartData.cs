namespace ProcessPac.GenericData
{
    /// <summary>
    /// The RAPID partdata record of a part cycle:
    /// [path_proc, description, tasks, valid_station{8}, plc_code, image_file, adv_part].
    /// A dynamic part names its procedure as "url@procedure".
    /// </summary>
    public class PartData : PpProgramManagerData
    {
        private const int cFieldCount = 7;

        /// <summary>
        /// Name of the partadv data used with the part, or empty.
        /// </summary>
        public string AdvPart = string.Empty;

        public PartData() { }

        /// <summary>
        /// Missing or unreadable fields keep their defaults.
        /// </summary>
        public PartData(string Expression)
        {
            System.Collections.Generic.List<string> Fields = pvFields(Expression, cFieldCount);
            PathProcName = pvReadString(Fields[0]);
            Description = pvReadString(Fields[1]);
            TaskList = pvReadString(Fields[2]);
            if (Fields[3].Length > 0)
                ValidStation = pvReadStations(Fields[3]);
            PlcCode = pvReadNum(Fields[4]);
            ImageFileName = pvReadString(Fields[5]);
            AdvPart = pvReadString(Fields[6]);
        }

        public bool IsDynamic
        {
            get { return PathProcName.IndexOf('@') >= 0; }
        }

        /// <summary>
        /// Splits PathProcName at the first '@'; false when it has none.
        /// </summary>
        public bool SplitPartNameAndUrl(out string PartName, out string Url)
        {
            return SplitPartNameAndUrl(PathProcName, out PartName, out Url);
        }

        /// <summary>
        /// "a@b" gives "a" and "b" and true; a text without '@' gives an empty first part, the
        /// whole text as second part and false.
        /// </summary>
        public static bool SplitPartNameAndUrl(string PathProcName, out string PartName, out string Url)
        {
            string Text = PathProcName ?? string.Empty;
            int At = Text.IndexOf('@');
            if (At < 0)
            {
                PartName = string.Empty;
                Url = Text;
                return false;
            }
            PartName = Text.Substring(0, At);
            Url = Text.Substring(At + 1);
            return true;
        }

        public override string ToString()
        {
            return "[" + pvWriteString(PathProcName) + "," + pvWriteString(Description) + "," + pvWriteString(TaskList) + ","
                + pvWriteStations() + "," + pvWriteNum(PlcCode) + "," + pvWriteString(ImageFileName) + "," + pvWriteString(AdvPart) + "]";
        }
    }
}
