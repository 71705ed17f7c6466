/*
 * Describes one robot task: its name, its controller, task and path view indexes, its mechanism
 * type and a process object. RsData pairs the controller and task indexes into a PpRsData on every
 * read. BaseFrameMoved is true once BaseFrameCoordinated holds a non-empty string.
 */
#region

using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

#endregion

namespace ProcessPac.CAPI
{
    public class PpRsTaskInfo
    {
        public string TaskName;
        public int PathViewIndex;
        public int ControllerIndex;
        public int TaskIndex;
        public MechanismType MechanismType;
        public PpRobotProcess RobotProcess;
        /// <summary>
        /// This initializer runs for both constructors, so BaseFrameMoved starts false; assigning
        /// null would make BaseFrameMoved throw on Length.
        /// </summary>
        public string BaseFrameCoordinated = string.Empty;

        public PpRsTaskInfo()
        {
            TaskName = string.Empty;
            PathViewIndex = 0;
            ControllerIndex = 0;
            TaskIndex = 0;
            MechanismType = MechanismType.Undefined;
            RobotProcess = new PpRobotProcess();
        }

        /// <summary>
        /// Task must not be null, because its Name is read.
        /// </summary>
        public PpRsTaskInfo(RsTask Task, int PathViewIndex, int ControllerIndex, int TaskIndex,
            MechanismType MechanismType)
        {
            TaskName = Task.Name;
            this.PathViewIndex = PathViewIndex;
            this.ControllerIndex = ControllerIndex;
            this.TaskIndex = TaskIndex;
            this.MechanismType = MechanismType;
            RobotProcess = new PpRobotProcess();
        }

        public PpRsData RsData
        {
            // Built anew on each read from the current ControllerIndex and TaskIndex, so it
            // reflects later changes to those fields.
            get { return new PpRsData(ControllerIndex, TaskIndex); }
        }

        public bool BaseFrameMoved
        {
            get { return BaseFrameCoordinated.Length > 0; }
        }
    }
}
