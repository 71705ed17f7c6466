namespace ProcessPac.CAPI
{
    /// <summary>
    /// The application of a motion task: a process robot runs the add-in's weld process templates,
    /// any other task is a plain motion task. PpRsControllerInfo.UpdateControllerInfo sets it.
    /// </summary>
    public class PpRobotProcess
    {
        public enum ProcessType
        {
            None = 0,
            Process = 1
        }

        public ProcessType Type = ProcessType.None;

        /// <summary>
        /// True when parts of this task may use partadv data.
        /// </summary>
        public bool HasPartAdvData;

        public PpRobotProcess() { }

        public PpRobotProcess(ProcessType Type, bool HasPartAdvData)
        {
            this.Type = Type;
            this.HasPartAdvData = HasPartAdvData;
        }

        /// <summary>
        /// Folder of the application's own templates under a template directory; plain motion
        /// tasks use the common folder.
        /// </summary>
        public string ApplicationDirectoryName
        {
            get { return Type == ProcessType.Process ? "Process" : "Common"; }
        }

        public override string ToString()
        {
            return Type == ProcessType.Process ? "Process" : "No process";
        }
    }
}
