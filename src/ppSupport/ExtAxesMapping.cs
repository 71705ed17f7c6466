/*
 * Describes one mechanism joint mapped to a logical external axis number, and decides whether that
 * axis has enough travel to be moved. All fields are set through the single constructor.
 * InfoString joins the mechanism, joint index, mechanical unit and LogicalAxisName into one
 * display line.
 */
using System;


using ProcessPac.ppSupport;

using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ppSupport
{
    public class ExtAxesMapping
    {
        /// <summary>
        /// Read only by the robot-type check in AxesCanBeMoved.
        /// </summary>
        private string _RobotTypeName = string.Empty;

        public string MechanicalUnitName;
        public string MechanismName;
        public int JointIndex;
        public int LogicalAxis;
        public JointType JointType;



        public ExtAxesMapping(string MechanicalUnitName, string MechanismName, int JointIndex, int LogicalAxis, JointType JointType, string RobotTypeName)
        {
            this.MechanicalUnitName = MechanicalUnitName;
            this.MechanismName = MechanismName;
            this.JointIndex = JointIndex;
            this.LogicalAxis = LogicalAxis;
            this.JointType = JointType;
            this._RobotTypeName = RobotTypeName;
        }


        public string InfoString
        {
            get
            {
                return this.MechanismName + "  J" + this.JointIndex.ToString() + "  :   " + this.MechanicalUnitName + "  " + this.LogicalAxisName;
            }
        }

        /// <summary>
        /// Returns false for logical axes outside 7–12, and for axis 10 when the robot type name
        /// equals the literal below. Otherwise it compares the limit span at JointIndex with a
        /// threshold: 0.001 for prismatic joints, and 1/(360/2π) ≈ 0.01745 for all others. Example:
        /// a revolute span of 0.01 returns false, while 0.02 returns true. JointIndex must be a
        /// valid index into both arrays. The arrays are passed by ref but are only read.
        /// </summary>
        public bool AxesCanBeMoved(ref double[] Min, ref double[] Max)
        {



            if (_RobotTypeName == "ROB2_660_180_RC" && LogicalAxis == 10)
                return false;



            if (LogicalAxis < 7 || LogicalAxis > 12)
                return false;

            if (this.JointType == JointType.Prismatic)
            {

                if (Math.Abs(Max[JointIndex] - Min[JointIndex]) >= 0.001)
                    return true;
            }
            else
            {
                if (Math.Abs(Max[JointIndex] - Min[JointIndex]) >= (1 / (360 / (2 * Math.PI))))
                    return true;
            }

            return false;

        }



        /// <summary>
        /// Axes 7 to 12 map to ExtAx_a through ExtAx_f. Any other number yields ExtAx_X.
        /// </summary>
        public string LogicalAxisName
        {
            get
            {

                switch (LogicalAxis)
                {
                    case 7:
                        return "ExtAx_a";
                    case 8:
                        return "ExtAx_b";
                    case 9:
                        return "ExtAx_c";
                    case 10:
                        return "ExtAx_d";
                    case 11:
                        return "ExtAx_e";
                    case 12:
                        return "ExtAx_f";
                    default:
                        return "ExtAx_X";
                }

            }
        }
    }

}
