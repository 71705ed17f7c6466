using ABB.Robotics.RobotStudio.Stations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// The motion log of one task during a simulation: the robot's joint values (filled by the
    /// simulation log viewer) and the joint values of the task's other mechanisms (external axes),
    /// which this class records itself from their JointValuesChanged events.
    /// </summary>
    public class SimulationTask
    {
        public List<SimulationMotionLogItem> MotionItemList = new List<SimulationMotionLogItem>();
        public ArrayList ExtAxesMotionLog = new ArrayList();
        public double StartTimeStampLast = SimulationLogHelper.Negative_Time_Stamp;
        public double SimulationStartTimeStamp = SimulationLogHelper.Negative_Time_Stamp;

        private RsTask _Task;
        private List<Mechanism> _ExtAxesMechanisms = new List<Mechanism>();
        private List<ExtAxesSample> _ExtAxesSamples = new List<ExtAxesSample>();
        private int _CurrentIndex = -1;
        private bool _Jumping;

        /// <summary>
        /// A raw external axes sample: absolute simulation time and all joint values in radians.
        /// </summary>
        private class ExtAxesSample
        {
            public double Time;
            public Mechanism Mechanism;
            public double[] JointValues;
        }

        public SimulationTask(RsTask Task)
        {
            _Task = Task;
            ActivateEvents();
        }

        public RsTask Task
        {
            get { return _Task; }
        }

        public bool HasExtAxesMotionLog
        {
            get { return ExtAxesMotionLog.Count > 0; }
        }

        /// <summary>
        /// Index in MotionItemList of the position last jumped to, -1 before the first jump.
        /// </summary>
        public int CurrentIndex
        {
            get { return _CurrentIndex; }
        }

        #region Events

        private void ActivateEvents()
        {
            if (_Task == null)
                return;
            foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(_Task))
            {
                Mechanism mech = unit.Mechanism;
                if (mech == null || mech == _Task.Mechanism || _ExtAxesMechanisms.Contains(mech))
                    continue;
                _ExtAxesMechanisms.Add(mech);
                mech.JointValuesChanged += new EventHandler(ExtAxesMechanism_JointValuesChanged);
            }
        }

        public void DeactivateEvents()
        {
            foreach (Mechanism mech in _ExtAxesMechanisms)
            {
                mech.JointValuesChanged -= new EventHandler(ExtAxesMechanism_JointValuesChanged);
            }
            _ExtAxesMechanisms.Clear();
        }

        /// <summary>
        /// Jumps made by this class move the mechanisms too; those are not recorded.
        /// </summary>
        private void ExtAxesMechanism_JointValuesChanged(object sender, EventArgs e)
        {
            if (_Jumping)
                return;
            Mechanism mech = sender as Mechanism;
            if (mech == null)
                return;
            ExtAxesSample sample = new ExtAxesSample();
            sample.Time = Simulator.CurrentTime / 1000.0;
            sample.Mechanism = mech;
            sample.JointValues = mech.GetJointValues();
            _ExtAxesSamples.Add(sample);
        }

        #endregion

        #region Log

        /// <summary>
        /// Puts the motion items in time order and numbers them by position, and rebuilds the
        /// external axes log with time stamps relative to the simulation start (a sample before the
        /// start gets 0).
        /// </summary>
        public void UpdateMotionLog()
        {
            List<SimulationMotionLogItem> sorted = new List<SimulationMotionLogItem>(MotionItemList);
            // A stable sort keeps samples with the same time stamp in the order they came in.
            for (int i = 1; i < sorted.Count; i++)
            {
                SimulationMotionLogItem item = sorted[i];
                int j = i - 1;
                while (j >= 0 && sorted[j].TimeStamp > item.TimeStamp)
                {
                    sorted[j + 1] = sorted[j];
                    j--;
                }
                sorted[j + 1] = item;
            }
            MotionItemList.Clear();
            MotionItemList.AddRange(sorted);
            for (int i = 0; i < MotionItemList.Count; i++)
                MotionItemList[i].Index = i;

            double start = pvStartTime();
            ExtAxesMotionLog.Clear();
            foreach (ExtAxesSample sample in _ExtAxesSamples)
            {
                double time = Math.Round(sample.Time - start, 3);
                if (time < 0)
                    time = 0;
                ExtAxesMotionLog.Add(new SimulationExtAxesMotionLogItem(time, _Task.Name, sample.Mechanism.Name, sample.JointValues));
            }
            _CurrentIndex = -1;
        }

        private double pvStartTime()
        {
            if (SimulationStartTimeStamp >= 0)
                return SimulationStartTimeStamp;
            if (StartTimeStampLast >= 0)
                return StartTimeStampLast;
            if (_ExtAxesSamples.Count > 0)
                return _ExtAxesSamples[0].Time;
            return 0.0;
        }

        /// <summary>
        /// Adds one node per external axes position under Node, leaving out a position that equals
        /// the one shown before it for the same mechanism.
        /// </summary>
        public void ShowExtAxesMotionLogItems(TreeNode Node)
        {
            Dictionary<string, SimulationExtAxesMotionLogItem> lastShown = new Dictionary<string, SimulationExtAxesMotionLogItem>();
            for (int i = 0; i < ExtAxesMotionLog.Count; i++)
            {
                SimulationExtAxesMotionLogItem item = (SimulationExtAxesMotionLogItem)ExtAxesMotionLog[i];
                SimulationExtAxesMotionLogItem last;
                if (lastShown.TryGetValue(item.MechName, out last) && last.JointValuesEqual(item))
                    continue;
                lastShown[item.MechName] = item;
                TreeNode itemNode = new TreeNode(item.ToString());
                itemNode.Tag = new SimulationTreeViewNodeTag(_Task.Name, Node.Name, Node.Name, i, item.TimeStamp);
                Node.Nodes.Add(itemNode);
            }
        }

        #endregion

        #region JumpTo

        /// <summary>
        /// Index of the last motion item at or before TimeStamp; 0 when TimeStamp lies before the
        /// first item, -1 when the log is empty.
        /// </summary>
        public int GetMotionIndex(double TimeStamp)
        {
            if (MotionItemList.Count == 0)
                return -1;
            int index = 0;
            for (int i = 0; i < MotionItemList.Count; i++)
            {
                if (MotionItemList[i].TimeStamp <= TimeStamp)
                    index = i;
                else
                    break;
            }
            return index;
        }

        /// <summary>
        /// Moves the robot to the logged motion item and the external axes to their last logged
        /// position at or before its time. Returns false when Index is outside the log.
        /// </summary>
        public bool JumpToIndex(int Index)
        {
            if (Index < 0 || Index >= MotionItemList.Count)
                return false;
            _CurrentIndex = Index;
            pvJump(MotionItemList[Index].GetJointValues(), MotionItemList[Index].TimeStamp);
            return true;
        }

        /// <summary>
        /// Jumps to the last motion item at or before TimeStamp. A task without a robot motion log
        /// only moves its external axes.
        /// </summary>
        public void JumpToTime(double TimeStamp)
        {
            int index = GetMotionIndex(TimeStamp);
            if (index >= 0)
                JumpToIndex(index);
            else
                pvJump(null, TimeStamp);
        }

        private void pvJump(double[] RobotJointValues, double TimeStamp)
        {
            _Jumping = true;
            try
            {
                if (RobotJointValues != null && _Task.Mechanism != null)
                {
                    _Task.Mechanism.SetJointValues(RobotJointValues, false);
                }
                double start = pvStartTime();
                Dictionary<Mechanism, double[]> extValues = new Dictionary<Mechanism, double[]>();
                foreach (ExtAxesSample sample in _ExtAxesSamples)
                {
                    if (Math.Round(sample.Time - start, 3) <= TimeStamp)
                        extValues[sample.Mechanism] = sample.JointValues;
                }
                foreach (KeyValuePair<Mechanism, double[]> pair in extValues)
                {
                    pair.Key.SetJointValues(pair.Value, false);
                }
            }
            finally
            {
                _Jumping = false;
            }
        }

        #endregion
    }
}
