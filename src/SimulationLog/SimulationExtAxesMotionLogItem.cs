/*
 * Records one time-stamped sample of a mechanism's external axis positions for a task, keeping up
 * to six axis values in degrees. The constructor converts incoming radians to degrees, and
 * GetJointValues converts them back to a radians array of NumberOfAxes entries. JointValuesEqual
 * compares two samples axis by axis, so callers can tell whether positions changed. ToString
 * renders the timestamp and all six axis fields as three-decimal text.
 */
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using System;

namespace ProcessPac.SimulationLog
{
    public class SimulationExtAxesMotionLogItem
    {
        public string MechName;
        public double TimeStamp;
        public string TaskName;
        public double ProcessTimeStamp;
        public bool ProcessOn;
        public int ProcessCount;
        public double ExtAxis_1;
        public double ExtAxis_2;
        public double ExtAxis_3;
        public double ExtAxis_4;
        public double ExtAxis_5;
        public double ExtAxis_6;
        public int NumberOfAxes;

        /// <summary>
        /// Input values are radians and are converted to degrees. Up to six axes are filled
        /// here, while NumberOfAxes still
        /// records the full length. A null jv throws inside the try, and the exception is
        /// swallowed, so the item is left with default fields.
        /// </summary>
        public SimulationExtAxesMotionLogItem(
          double TimeStamp,
          string TaskName,
          string MechName,
          double[] jv)
        {
            try
            {
                this.NumberOfAxes = jv.Length;
                this.TimeStamp = TimeStamp;
                this.TaskName = TaskName;
                this.MechName = MechName;
                if (jv.Length > 0)
                    this.ExtAxis_1 = jv[0] * 180.0 / Math.PI;
                if (jv.Length > 1)
                    this.ExtAxis_2 = jv[1] * 180.0 / Math.PI;
                // Returning when two or fewer values exist skips the later checks. From three
                // values on, the third is converted directly and the others by their own checks.
                if (jv.Length <= 2)
                    return;
                this.ExtAxis_3 = jv[2] * 180.0 / Math.PI;
                if (jv.Length > 3)
                    this.ExtAxis_4 = jv[3] * 180.0 / Math.PI;
                if (jv.Length > 4)
                    this.ExtAxis_5 = jv[4] * 180.0 / Math.PI;
                if (jv.Length > 5)
                    this.ExtAxis_6 = jv[5] * 180.0 / Math.PI;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Compares stored degree values exactly, with no tolerance, and only for the first
        /// NumberOfAxes fields up to six. A differing axis count returns false at once, and a null
        /// Item throws NullReferenceException.
        /// </summary>
        public bool JointValuesEqual(SimulationExtAxesMotionLogItem Item)
        {
            bool flag = true;
            if (Item.NumberOfAxes != this.NumberOfAxes)
                return false;
            if (this.NumberOfAxes > 0 && Item.ExtAxis_1 != this.ExtAxis_1)
                return false;
            if (this.NumberOfAxes > 1 && Item.ExtAxis_2 != this.ExtAxis_2)
                return false;
            if (this.NumberOfAxes > 2 && Item.ExtAxis_3 != this.ExtAxis_3)
                return false;
            if (this.NumberOfAxes > 3 && Item.ExtAxis_4 != this.ExtAxis_4)
                return false;
            if (this.NumberOfAxes > 4 && Item.ExtAxis_5 != this.ExtAxis_5)
                return false;
            if (this.NumberOfAxes > 5 && Item.ExtAxis_6 != this.ExtAxis_6)
                return false;
            return flag;
        }

        /// <summary>
        /// Reverses the constructor's conversion back to radians. The array has NumberOfAxes
        /// entries, so any past the sixth stay 0; with two axes it holds ExtAxis_1 and ExtAxis_2
        /// only.
        /// </summary>
        public double[] GetJointValues()
        {
            double[] jv = new double[this.NumberOfAxes];
            if (this.NumberOfAxes > 0)
                jv[0] = this.ExtAxis_1 * Math.PI / 180.0;
            if (this.NumberOfAxes > 1)
                jv[1] = this.ExtAxis_2 * Math.PI / 180.0;
            if (this.NumberOfAxes > 2)
                jv[2] = this.ExtAxis_3 * Math.PI / 180.0;
            if (this.NumberOfAxes > 3)
                jv[3] = this.ExtAxis_4 * Math.PI / 180.0;
            if (this.NumberOfAxes > 4)
                jv[4] = this.ExtAxis_5 * Math.PI / 180.0;
            if (this.NumberOfAxes > 5)
                jv[5] = this.ExtAxis_6 * Math.PI / 180.0;
            return jv;
        }

        /// <summary>
        /// All six fields are printed whatever NumberOfAxes is, so unused axes show 0.000; a
        /// TimeStamp of 1.5 begins the text with "[1.500]".
        /// </summary>
        public override string ToString()
        {
            string str1 = "[" + this.TimeStamp.ToString("0.000") + "] ";
            string str2 = "  ";
            return str1 + str2 + this.MechName + " ( Joint: " + this.ExtAxis_1.ToString("0.000") + str2 + this.ExtAxis_2.ToString("0.000") + str2 + this.ExtAxis_3.ToString("0.000") + str2 + this.ExtAxis_4.ToString("0.000") + str2 + this.ExtAxis_5.ToString("0.000") + str2 + this.ExtAxis_6.ToString("0.000") + " )";
        }
    }
}
