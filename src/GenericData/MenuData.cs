namespace ProcessPac.GenericData
{
    /// <summary>
    /// The RAPID menudata record of a setup (Type 1) or service (Type 2) path:
    /// [path_proc, description, tasks, valid_station{8}, valid_position, allow_after_error,
    /// block_other_tasks, type, min_user_level, plc_code, image_file]. The description may carry
    /// a category in front of a '#'.
    /// </summary>
    public class MenuData : PpProgramManagerData
    {
        private const int cFieldCount = 11;

        /// <summary>
        /// 0 never, 1 safe position, 2 service position, 255 always.
        /// </summary>
        public byte ValidPosition = byte.MaxValue;
        public bool AllowAfterError;
        public bool BlockOtherTasks;
        public int Type = 1;
        public int MinUserLevel;

        public MenuData() { }

        /// <summary>
        /// Missing or unreadable fields keep their defaults.
        /// </summary>
        public MenuData(string Expression)
        {
            System.Collections.Generic.List<string> Fields = pvFields(Expression, cFieldCount);
            PathProcName = pvReadString(Fields[0]);
            Description = pvReadString(Fields[1]);
            TaskList = pvReadString(Fields[2]);
            if (Fields[3].Length > 0)
                ValidStation = pvReadStations(Fields[3]);
            if (Fields[4].Length > 0)
                ValidPosition = (byte)System.Math.Max(0, System.Math.Min(255, pvReadNum(Fields[4])));
            AllowAfterError = pvReadBool(Fields[5]);
            BlockOtherTasks = pvReadBool(Fields[6]);
            Type = pvReadNum(Fields[7]);
            MinUserLevel = pvReadNum(Fields[8]);
            PlcCode = pvReadNum(Fields[9]);
            ImageFileName = pvReadString(Fields[10]);
        }

        /// <summary>
        /// "Cat#Text" gives "Cat", "Text" and true; without '#' the category is empty, the whole
        /// description is returned and the result is false.
        /// </summary>
        public bool SplitCategoryAndDescription(out string Category, out string Description)
        {
            int Hash = this.Description.IndexOf('#');
            if (Hash < 0)
            {
                Category = string.Empty;
                Description = this.Description;
                return false;
            }
            Category = this.Description.Substring(0, Hash);
            Description = this.Description.Substring(Hash + 1);
            return true;
        }

        public override string ToString()
        {
            return "[" + pvWriteString(PathProcName) + "," + pvWriteString(Description) + "," + pvWriteString(TaskList) + ","
                + pvWriteStations() + "," + pvWriteNum(ValidPosition) + "," + pvWriteBool(AllowAfterError) + ","
                + pvWriteBool(BlockOtherTasks) + "," + pvWriteNum(Type) + "," + pvWriteNum(MinUserLevel) + ","
                + pvWriteNum(PlcCode) + "," + pvWriteString(ImageFileName) + "]";
        }
    }
}
