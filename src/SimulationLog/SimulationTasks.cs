using ABB.Robotics.RobotStudio.Stations;
using System.Collections;

namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// The tasks logged during a simulation. All logs share the simulation time, so a jump moves
    /// every task to the same time. The main task is the one with the longest motion log; the play
    /// slider runs over its indices.
    /// </summary>
    public class SimulationTasks
    {
        public ArrayList TaskList = new ArrayList();
        private double _CurrentTime;
        private bool _Jumped;

        public SimulationTasks()
        {
        }

        /// <summary>
        /// A task that is already in the list is replaced, and the old entry stops recording.
        /// </summary>
        public void AddSimulationTask(SimulationTask Task)
        {
            for (int i = 0; i < TaskList.Count; i++)
            {
                SimulationTask oldTask = (SimulationTask)TaskList[i];
                if (oldTask.Task == Task.Task)
                {
                    oldTask.DeactivateEvents();
                    TaskList[i] = Task;
                    return;
                }
            }
            TaskList.Add(Task);
        }

        public SimulationTask GetSimulationTaskByMechanism(Mechanism Mechanism)
        {
            for (int i = 0; i < TaskList.Count; i++)
            {
                SimulationTask task = (SimulationTask)TaskList[i];
                if (task.Task != null && task.Task.Mechanism == Mechanism)
                    return task;
            }
            return null;
        }

        public void UpdateMotionLog()
        {
            for (int i = 0; i < TaskList.Count; i++)
            {
                ((SimulationTask)TaskList[i]).UpdateMotionLog();
            }
            _Jumped = false;
        }

        /// <summary>
        /// Length of the longest motion log.
        /// </summary>
        public int MaxMotionItemIndex
        {
            get
            {
                int max = 0;
                for (int i = 0; i < TaskList.Count; i++)
                {
                    int count = ((SimulationTask)TaskList[i]).MotionItemList.Count;
                    if (count > max)
                        max = count;
                }
                return max;
            }
        }

        /// <summary>
        /// The highest motion index any task was last jumped to, -1 before the first jump.
        /// </summary>
        public int LargestMotionItemIndex
        {
            get
            {
                int largest = -1;
                for (int i = 0; i < TaskList.Count; i++)
                {
                    int index = ((SimulationTask)TaskList[i]).CurrentIndex;
                    if (index > largest)
                        largest = index;
                }
                return largest;
            }
        }

        private SimulationTask pvMainTask
        {
            get
            {
                SimulationTask main = null;
                for (int i = 0; i < TaskList.Count; i++)
                {
                    SimulationTask task = (SimulationTask)TaskList[i];
                    if (main == null || task.MotionItemList.Count > main.MotionItemList.Count)
                        main = task;
                }
                return main;
            }
        }

        /// <summary>
        /// Index in the main task's log of the last item at or before TimeStamp, 0 when there is
        /// none.
        /// </summary>
        public int GetMainMotionIndex(double TimeStamp)
        {
            SimulationTask main = pvMainTask;
            if (main == null)
                return 0;
            int index = main.GetMotionIndex(TimeStamp);
            return index < 0 ? 0 : index;
        }

        /// <summary>
        /// Jumps the named task, then every other task, to the logged position at TimeStamp.
        /// </summary>
        public void JumpTo(string TaskName, double TimeStamp)
        {
            _CurrentTime = TimeStamp;
            _Jumped = true;
            for (int i = 0; i < TaskList.Count; i++)
            {
                SimulationTask task = (SimulationTask)TaskList[i];
                if (task.Task != null && task.Task.Name == TaskName)
                    task.JumpToTime(TimeStamp);
            }
            for (int i = 0; i < TaskList.Count; i++)
            {
                SimulationTask task = (SimulationTask)TaskList[i];
                if (task.Task == null || task.Task.Name != TaskName)
                    task.JumpToTime(TimeStamp);
            }
        }

        /// <summary>
        /// Jumps the main task to Index (kept inside its log) and the others to that item's time.
        /// </summary>
        public void JumpToIndex(int Index)
        {
            SimulationTask main = pvMainTask;
            if (main == null || main.MotionItemList.Count == 0)
                return;
            if (Index < 0)
                Index = 0;
            if (Index >= main.MotionItemList.Count)
                Index = main.MotionItemList.Count - 1;
            pvJumpAll(main.MotionItemList[Index].TimeStamp);
        }

        /// <summary>
        /// Jumps all tasks to the next logged time after the current one. Returns true when the
        /// last logged time has been reached (or nothing is logged).
        /// </summary>
        public bool JumpToNext()
        {
            double current;
            bool started = pvCurrentTime(out current);
            double next = double.MaxValue;
            for (int i = 0; i < TaskList.Count; i++)
            {
                foreach (SimulationMotionLogItem item in ((SimulationTask)TaskList[i]).MotionItemList)
                {
                    if ((!started || item.TimeStamp > current) && item.TimeStamp < next)
                        next = item.TimeStamp;
                }
            }
            if (next == double.MaxValue)
                return true;
            pvJumpAll(next);
            for (int i = 0; i < TaskList.Count; i++)
            {
                foreach (SimulationMotionLogItem item in ((SimulationTask)TaskList[i]).MotionItemList)
                {
                    if (item.TimeStamp > next)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Jumps all tasks to the logged time before the current one. Returns true when the first
        /// logged time has been reached (or nothing is logged).
        /// </summary>
        public bool JumpToPrev()
        {
            double current;
            if (!pvCurrentTime(out current))
                return true;
            double prev = double.MinValue;
            for (int i = 0; i < TaskList.Count; i++)
            {
                foreach (SimulationMotionLogItem item in ((SimulationTask)TaskList[i]).MotionItemList)
                {
                    if (item.TimeStamp < current && item.TimeStamp > prev)
                        prev = item.TimeStamp;
                }
            }
            if (prev == double.MinValue)
                return true;
            pvJumpAll(prev);
            for (int i = 0; i < TaskList.Count; i++)
            {
                foreach (SimulationMotionLogItem item in ((SimulationTask)TaskList[i]).MotionItemList)
                {
                    if (item.TimeStamp < prev)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The time of the last jump; false before the first jump.
        /// </summary>
        private bool pvCurrentTime(out double Time)
        {
            Time = _CurrentTime;
            return _Jumped;
        }

        private void pvJumpAll(double TimeStamp)
        {
            _CurrentTime = TimeStamp;
            _Jumped = true;
            for (int i = 0; i < TaskList.Count; i++)
            {
                ((SimulationTask)TaskList[i]).JumpToTime(TimeStamp);
            }
        }
    }
}
