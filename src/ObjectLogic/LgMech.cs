/*
 * Derives arm, wrist and tool configuration values for a mechanism from its present pose, from a
 * joint target or from given configuration data. MechData and HasParallelArm both compare the
 * range of the second joint between the static and the current joint limits. When the ranges
 * differ, MechData supplies per-model geometry, and the arm value is then computed from joint
 * angles through LgPpMechData.ElbowUpInfront instead of from the cfx value. Only mechanisms of
 * type Mechanical are evaluated; all others get default results.
 */
using System;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.RobotConfigurationTools;

namespace ProcessPac.ObjectLogic
{
    public class LgMech
    {
        #region LgMech properties and functions

        //*************  Refs **************
        public Mechanism Mechanism;
        public LgMech(Mechanism Mechanism)
        {
            this.Mechanism = Mechanism;
        }
        public LgPpMechData MechData
        {
            get
            {
                // Equal second-joint ranges give the cfx-based default. Otherwise the model name
                // selects four numbers, passed as OffsetAxis_2, LengthAxis_2, OffsetAxis_3 and
                // LengthAxis_3.
                if (Mechanism.MechanismType == MechanismType.Mechanical)
                {
                    double[] JointLowerLimitsStatic, JointUpperLimitsStatic, JointLowerLimits, JointUpperLimits;

                    Mechanism.GetStaticJointLimits(out JointLowerLimitsStatic, out JointUpperLimitsStatic);
                    Mechanism.GetJointLimits(out JointLowerLimits, out JointUpperLimits);

                    double RemainAxis_2 = JointUpperLimitsStatic[1] - JointLowerLimitsStatic[1];
                    double RemainAxis_3 = JointUpperLimits[1] - JointLowerLimits[1];

                    if (RemainAxis_2 == RemainAxis_3)
                        return new LgPpMechData(); // UsesCfx = true
                    else
                    {
                        switch (Mechanism.ModelName)
                        {
                            case "IRB1400H_5_128__01":
                                return new LgPpMechData(-150, 450, 120, 720);

                            case "IRB1400_5_144__01":
                            case "IRB1410_5_144__01":
                                return new LgPpMechData(150, 600, 120, 720);

                            case "IRB2400L_7_180__01":
                                return new LgPpMechData(100, 855, 150, 870);

                            case "IRB2400_10_150__01":
                            case "IRB2400_16_150__01":
                                return new LgPpMechData(100, 705, 135, 755);
                            // Unknown models are logged as a warning and fall back to 100, 855,
                            // 150, 870, the same numbers as one of the listed models.
                            default:
                                Helper.OutputLog(LogMessageSeverity.Warning, "Mechanism data not found", Mechanism.ModelName);
                                return new LgPpMechData(100, 855, 150, 870);

                        }
                    }
                }
                else
                {
                    return new LgPpMechData();
                }
            }
        }

        public Boolean HasParallelArm
        {
            get
            {
                // Uses the same second-joint range test as MechData, so it is true exactly when
                // MechData returns model numbers rather than the cfx default.
                if (Mechanism.MechanismType == MechanismType.Mechanical)
                {
                    double[] JointLowerLimitsStatic, JointUpperLimitsStatic, JointLowerLimits, JointUpperLimits;

                    Mechanism.GetStaticJointLimits(out JointLowerLimitsStatic, out JointUpperLimitsStatic);
                    Mechanism.GetJointLimits(out JointLowerLimits, out JointUpperLimits);

                    double RemainAxis_2 = JointUpperLimitsStatic[1] - JointLowerLimitsStatic[1];
                    double RemainAxis_3 = JointUpperLimits[1] - JointLowerLimits[1];

                    if (RemainAxis_2 == RemainAxis_3)
                        return false;
                    else
                        return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public ProcessPac.RobotConfigurationTools.RobotConfiguration GetConfigSetting()
        {
            // Passes GetPresentConfiguration as true, so the result describes the mechanism's
            // current configuration; the overloads below evaluate a joint target or
            // caller-supplied configuration data instead.
            RsJointTarget JointTarget = null;
            return CalcConfigSetting(new ConfigurationData(), JointTarget, true);
        }

        public ProcessPac.RobotConfigurationTools.RobotConfiguration GetConfigSetting(ABB.Robotics.RobotStudio.Stations.RsJointTarget JointTarget)
        {
            return CalcConfigSetting(new ConfigurationData(), JointTarget, false);
        }
        public ProcessPac.RobotConfigurationTools.RobotConfiguration GetConfigSetting(ABB.Robotics.RobotStudio.Stations.ConfigurationData Config)
        {
            RsJointTarget JointTarget = null;
            return CalcConfigSetting(Config, JointTarget, false);
        }
        private ProcessPac.RobotConfigurationTools.RobotConfiguration CalcConfigSetting(ABB.Robotics.RobotStudio.Stations.ConfigurationData Config, ABB.Robotics.RobotStudio.Stations.RsJointTarget JointTarget, bool GetPresentConfiguration)
        {
            ProcessPac.RobotConfigurationTools.RobotConfiguration Configuration = new ProcessPac.RobotConfigurationTools.RobotConfiguration();

            if (Mechanism.MechanismType != MechanismType.Mechanical)
                return Configuration;

            // Joint values come from Config unless a joint target is given; in that case the
            // target's robot axes replace them, and Config is recomputed from those axes.
            double[] JointValues = Config.GetJointValues();
            if (JointTarget != null)
            {
                JointValues = JointTarget.GetRobotAxes(true).GetAxisValues();
                Config = Mechanism.GetConfiguration(JointValues);
            }

            // An empty set of joint values falls back to the mechanism's current joint values.
            if (JointValues.Length == 0)
                JointValues = Mechanism.GetJointValues();

            // This runs after the joint-target step, so when true the current configuration
            // overrides any Config derived above.
            if (GetPresentConfiguration)
            {
                Config = Mechanism.GetConfiguration();
            }

            LgPpMechData PpMechData = MechData;

            if (PpMechData.UsesCfx)
            {
                // With cfx, each pair of values maps to one arm value: 0-1 gives 1, 2-3 gives 2,
                // 4-5 gives -2 and 6-7 gives -1. Any other cfx value leaves ArmConfig as the new
                // RobotConfiguration had it.
                switch (Config.Cfx)
                {
                    case 0:
                    case 1:
                        { Configuration.ArmConfig = 1; break; }
                    case 2:
                    case 3:
                        { Configuration.ArmConfig = 2; break; }
                    case 4:
                    case 5:
                        { Configuration.ArmConfig = -2; break; }
                    case 6:
                    case 7:
                        { Configuration.ArmConfig = -1; break; }
                }
            }
            else
            {
                // Without cfx, the joint values at indexes 1 and 2 decide between 1 and -2 through
                // the model geometry.
                if (PpMechData.ElbowUpInfront(JointValues[1], JointValues[2]))
                    Configuration.ArmConfig = 1;
                else
                    Configuration.ArmConfig = -2;
            }
            // The wrist sign follows the joint value at index 4, and zero counts as positive,
            // giving 1; JointValues must therefore hold at least five entries.
            if (JointValues[4] >= 0)
                Configuration.WristConfig = 1;
            else
                Configuration.WristConfig = -1;

            // Cf6 of 0 or -1 gives 0, anything below -1 gives -1, and anything above 0 gives 1;
            // for example Cf6 = -3 gives -1 and Cf6 = 2 gives 1.
            if ((Config.Cf6 == 0) || (Config.Cf6 == -1))
                Configuration.ToolConfig = 0;
            else if (Config.Cf6 < -1)
                Configuration.ToolConfig = -1;
            else
                Configuration.ToolConfig = 1;
            return Configuration;
        }


        #endregion
    }
}
