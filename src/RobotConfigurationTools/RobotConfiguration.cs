/*
 * Holds a robot configuration as three integers (arm, wrist, tool) and moves it to and from a
 * ProjectObject's attributes through ObjAttributes. ReadRobotConfiguration falls back to 1, 1 and
 * 0 for the three values, the same values the parameterless constructor sets.
 * WriteRobotConfiguration stores all three under the same keys it reads. The nested enums give
 * names to integer values such as those the fields carry.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ppSupport;

namespace ProcessPac.RobotConfigurationTools
{
    public class RobotConfiguration
    {
        public int ArmConfig;
        public int WristConfig;
        public int ToolConfig;
        private const string cKeyArmConfig = "ppArmConfig";
        private const string cKeyWristConfig = "ppWristConfig";
        private const string cKeyToolConfig = "ppToolConfig";

        public RobotConfiguration()
        {
            this.ArmConfig = 1;
            this.WristConfig = 1;
            this.ToolConfig = 0;
        }

        public RobotConfiguration(int ArmConfig, int WristConfig, int ToolConfig)
        {
            this.ArmConfig = ArmConfig;
            this.WristConfig = WristConfig;
            this.ToolConfig = ToolConfig;
        }

        /// <summary>
        /// All three fields are ints, so the copy is fully independent and changing it leaves the
        /// source untouched.
        /// </summary>
        public RobotConfiguration Copy()
        {
            return new RobotConfiguration(this.ArmConfig, this.WristConfig, this.ToolConfig);
        }

        public static RobotConfiguration ReadRobotConfiguration(ProjectObject po)
        {
            return new RobotConfiguration()
            {
                ArmConfig = ObjAttributes.ReadInt(po, "ppArmConfig", 1),
                WristConfig = ObjAttributes.ReadInt(po, "ppWristConfig", 1),
                ToolConfig = ObjAttributes.ReadInt(po, "ppToolConfig", 0)
            };
        }

        public static void WriteRobotConfiguration(RobotConfiguration ConfigSetting, ProjectObject po)
        {
            ObjAttributes.WriteInt(po, "ppArmConfig", ConfigSetting.ArmConfig);
            ObjAttributes.WriteInt(po, "ppWristConfig", ConfigSetting.WristConfig);
            ObjAttributes.WriteInt(po, "ppToolConfig", ConfigSetting.ToolConfig);
        }

        /// <summary>
        /// Reads ppArmConfig with 999 as the fallback, so the result is false whenever ReadInt
        /// yields 999, as fallback or as a stored value; only the arm key is consulted.
        /// </summary>
        public static bool HasConfigSetting(ProjectObject po)
        {
            int num = 999;
            return num != ObjAttributes.ReadInt(po, "ppArmConfig", num);
        }

        /// <summary>
        /// Every arm value is nonzero: the sign separates in front from behind, and magnitude 1 or
        /// 2 separates elbow up from elbow down.
        /// </summary>
        public enum eArm
        {
            ElbowUpInfront = 1,
            ElbowDownInfront = 2,
            ElbowUpBehind = -1,
            ElbowDownBehind = -2,
        }

        public enum eWrist
        {
            Positive = 1,
            Negative = -1,
        }

        public enum eTool
        {
            Positive = 1,
            Neutral = 0,
            Negative = -1,
        }
    }
}
