using System;

namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// One logged sample of a robot task's joint values at a simulation time. The joint values and
    /// limits are kept in radians as the mechanism hands them over; ToString shows degrees.
    /// </summary>
    public class SimulationMotionLogItem
    {
        public double TimeStamp;
        public string TaskName;
        public int Index;
        public double ProcessTimeStamp;
        public bool ProcessOn;
        public int ProcessCount;
        private double[] _JointValues;
        private double[] _LowerLimits;
        private double[] _UpperLimits;

        /// <summary>
        /// A joint closer to one of its limits than this share of its range counts as near the
        /// limit.
        /// </summary>
        private const double cNearLimitShare = 0.02;

        /// <summary>
        /// The arrays are copied, so later changes of the mechanism's arrays do not reach the log.
        /// Missing limits leave the limit check out.
        /// </summary>
        public SimulationMotionLogItem(double TimeStamp, string TaskName, double[] JointValues, double[] LowerLimits, double[] UpperLimits)
        {
            this.TimeStamp = TimeStamp;
            this.TaskName = TaskName;
            this.Index = -1;
            _JointValues = JointValues == null ? new double[0] : (double[])JointValues.Clone();
            _LowerLimits = LowerLimits == null ? new double[0] : (double[])LowerLimits.Clone();
            _UpperLimits = UpperLimits == null ? new double[0] : (double[])UpperLimits.Clone();
        }

        public int NumberOfAxes
        {
            get { return _JointValues.Length; }
        }

        /// <summary>
        /// Radians, one entry per joint, as a copy.
        /// </summary>
        public double[] GetJointValues()
        {
            return (double[])_JointValues.Clone();
        }

        /// <summary>
        /// One-based numbers of the joints near a limit, e.g. "3 5"; empty when none is.
        /// </summary>
        public string JointsNearLimit
        {
            get
            {
                string result = string.Empty;
                int count = Math.Min(_JointValues.Length, Math.Min(_LowerLimits.Length, _UpperLimits.Length));
                for (int i = 0; i < count; i++)
                {
                    double range = _UpperLimits[i] - _LowerLimits[i];
                    if (range <= 0)
                        continue;
                    if (_JointValues[i] - _LowerLimits[i] < range * cNearLimitShare ||
                        _UpperLimits[i] - _JointValues[i] < range * cNearLimitShare)
                    {
                        result += (result.Length > 0 ? " " : "") + (i + 1).ToString();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// For example "[1.250] T_ROB1 ( Joint: 0.000  30.000 ... )", with the process time after
        /// the time stamp while the process is on, and the joints near a limit at the end.
        /// </summary>
        public override string ToString()
        {
            string str2 = "  ";
            string text = "[" + this.TimeStamp.ToString("0.000") + "] ";
            if (this.ProcessOn)
                text += "(" + this.ProcessTimeStamp.ToString("0.000") + ") ";
            text += this.TaskName + " ( Joint:";
            for (int i = 0; i < _JointValues.Length; i++)
                text += str2 + (_JointValues[i] * 180.0 / Math.PI).ToString("0.000");
            text += " )";
            string nearLimit = this.JointsNearLimit;
            if (nearLimit.Length > 0)
                text += " ! J " + nearLimit;
            return text;
        }
    }
}
