using ABB.Robotics.Controllers.EventLogDomain;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// A controller event log message, stamped with the time of the last recorded motion.
    /// </summary>
    public class SimulationEventLogItem
    {
        public double TimeStamp;
        public int Number;
        public string Title;

        public SimulationEventLogItem(double TimeStamp, EventLogMessage Message)
        {
            this.TimeStamp = TimeStamp;
            if (Message != null)
            {
                this.Number = Message.Number;
                this.Title = Message.Title;
            }
            else
            {
                this.Title = string.Empty;
            }
        }

        public override string ToString()
        {
            return "[" + this.TimeStamp.ToString("0.000") + "] " + this.Number.ToString() + " " + this.Title;
        }
    }

    /// <summary>
    /// A collision (or near miss) between two objects of a collision set.
    /// </summary>
    public class SimulationCollisionItem
    {
        public double TimeStamp;
        public string CollisionSetName;
        public string FirstPartName;
        public string SecondPartName;
        public CollisionType CollisionEvent;

        public SimulationCollisionItem(double TimeStamp, string CollisionSetName, string FirstPartName, string SecondPartName, CollisionType CollisionEvent)
        {
            this.TimeStamp = TimeStamp;
            this.CollisionSetName = CollisionSetName;
            this.FirstPartName = FirstPartName;
            this.SecondPartName = SecondPartName;
            this.CollisionEvent = CollisionEvent;
        }

        public override string ToString()
        {
            return "[" + this.TimeStamp.ToString("0.000") + "] " + this.CollisionEvent.ToString() + ": " + this.CollisionSetName + " ( " + this.FirstPartName + " - " + this.SecondPartName + " )";
        }
    }

    /// <summary>
    /// A change of a subscribed I/O signal.
    /// </summary>
    public class SimulationIoEventItem
    {
        public double TimeStamp;
        public string TaskName;
        public string SignalName;
        public double Value;

        public SimulationIoEventItem(double TimeStamp, string TaskName, string SignalName, double Value)
        {
            this.TimeStamp = TimeStamp;
            this.TaskName = TaskName;
            this.SignalName = SignalName;
            this.Value = Value;
        }

        public override string ToString()
        {
            return "[" + this.TimeStamp.ToString("0.000") + "] " + this.TaskName + ": " + this.SignalName + " = " + this.Value.ToString();
        }
    }

    /// <summary>
    /// A change of a subscribed process signal: a value other than 0 switches the process on, 0
    /// switches it off. An on event gets the length of its process window from the matching off
    /// event through SetTotalTime.
    /// </summary>
    public class SimulationProcessEventItem
    {
        public double TimeStamp;
        public string TaskName;
        public string SignalName;
        public double Value;
        public double TotalTime;

        public SimulationProcessEventItem(double TimeStamp, string TaskName, string SignalName, double Value)
        {
            this.TimeStamp = TimeStamp;
            this.TaskName = TaskName;
            this.SignalName = SignalName;
            this.Value = Value;
            this.TotalTime = 0.0;
        }

        public bool ProcessOn
        {
            get { return this.Value != 0.0; }
        }

        /// <summary>
        /// For example an on event at 4.000 and its off event at 6.500 give 2.500.
        /// </summary>
        public void SetTotalTime(SimulationProcessEventItem OffEvent)
        {
            if (OffEvent != null)
                this.TotalTime = OffEvent.TimeStamp - this.TimeStamp;
        }

        public override string ToString()
        {
            string text = "[" + this.TimeStamp.ToString("0.000") + "] " + this.TaskName + ": " + this.SignalName + (this.ProcessOn ? " On" : " Off");
            if (this.ProcessOn && this.TotalTime > 0)
                text += " ( " + this.TotalTime.ToString("0.000") + " )";
            return text;
        }
    }

    /// <summary>
    /// A move of a task's motion pointer to a place in a RAPID module. The instruction name is
    /// filled in later from the saved module text.
    /// </summary>
    public class SimulationProgramPositionItem
    {
        public double TimeStamp;
        public string TaskName;
        public string ModuleName;
        public string RoutineName;
        public int BeginRow;
        public string InstructionName;

        public SimulationProgramPositionItem(double TimeStamp, string TaskName, ProgramPosition Position)
        {
            this.TimeStamp = TimeStamp;
            this.TaskName = TaskName;
            this.ModuleName = string.Empty;
            this.RoutineName = string.Empty;
            this.InstructionName = string.Empty;
            if (Position != null)
            {
                this.ModuleName = Position.Module ?? string.Empty;
                this.RoutineName = Position.Routine ?? string.Empty;
                this.BeginRow = Position.BeginRow;
            }
        }

        public override string ToString()
        {
            string text = "[" + this.TimeStamp.ToString("0.000") + "] " + this.TaskName + ": " + this.ModuleName + "/" + this.RoutineName + " " + this.BeginRow.ToString();
            if (!string.IsNullOrEmpty(this.InstructionName))
                text += " " + this.InstructionName;
            return text;
        }
    }
}
