using System.Collections.Generic;

namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// The signals to log while a simulation runs. Stored as XML under the system's HOME folder,
    /// so the class and its list stay public with parameterless constructors.
    /// </summary>
    public class SimulationIoSubscribtions
    {
        public List<IoSubscribtionSignal> List = new List<IoSubscribtionSignal>();

        public SimulationIoSubscribtions()
        {
        }

        /// <summary>
        /// The first signal with exactly this name, or null.
        /// </summary>
        public IoSubscribtionSignal GetSignalByName(string SignalName)
        {
            if (SignalName == null)
                return null;
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].SignalName == SignalName)
                    return List[i];
            }
            return null;
        }
    }

    /// <summary>
    /// One subscribed signal of a task. A process signal marks the process on and off in the motion
    /// log; any other signal is only listed as an I/O event.
    /// </summary>
    public class IoSubscribtionSignal
    {
        public string TaskName;
        public string SignalName;
        public bool IsProcessSignal;

        public IoSubscribtionSignal()
        {
            TaskName = string.Empty;
            SignalName = string.Empty;
        }

        public IoSubscribtionSignal(string TaskName, string SignalName, bool IsProcessSignal)
        {
            this.TaskName = TaskName;
            this.SignalName = SignalName;
            this.IsProcessSignal = IsProcessSignal;
        }

        public IoSubscribtionSignal Copy()
        {
            return new IoSubscribtionSignal(TaskName, SignalName, IsProcessSignal);
        }
    }
}
