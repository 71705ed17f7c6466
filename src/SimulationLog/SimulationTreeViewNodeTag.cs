namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// Tag of a node in the simulation log tree. Group nodes keep DataIndex -1; a leaf names the
    /// task and time stamp to jump to and its index in the list it was made from.
    /// </summary>
    public class SimulationTreeViewNodeTag
    {
        public string TaskName;
        public string ParentNodeName;
        public string NodeName;
        public int DataIndex;
        public double TimeStamp;

        public SimulationTreeViewNodeTag()
            : this(string.Empty, string.Empty, string.Empty, -1, SimulationLogHelper.Negative_Time_Stamp)
        {
        }

        public SimulationTreeViewNodeTag(string NodeName)
            : this(string.Empty, string.Empty, NodeName, -1, SimulationLogHelper.Negative_Time_Stamp)
        {
        }

        public SimulationTreeViewNodeTag(string TaskName, string ParentNodeName, string NodeName)
            : this(TaskName, ParentNodeName, NodeName, -1, SimulationLogHelper.Negative_Time_Stamp)
        {
        }

        public SimulationTreeViewNodeTag(string TaskName, string ParentNodeName, string NodeName, int DataIndex, double TimeStamp)
        {
            this.TaskName = TaskName;
            this.ParentNodeName = ParentNodeName;
            this.NodeName = NodeName;
            this.DataIndex = DataIndex;
            this.TimeStamp = TimeStamp;
        }
    }
}
