/*
 * Rates each joint solution a robot mechanism can use to reach a target against a wanted arm,
 * wrist and tool configuration, and shows such a configuration on three ribbon buttons.
 * SelectConfiguration resolves the task and mechanism from a path item or a controller. It asks
 * the mechanism for every configuration that reaches the target, wraps each in a SolutionData that
 * scores itself, and keeps the index of the chosen one. Setting ConfigSetting rescores all
 * solutions and reselects the best, while setting IndexBestSolution works the other way and
 * derives the setting from the chosen solution. Results go back to the path item's target with a
 * configuration status, and ToolBarConfigSetting maps a RobotConfiguration to button images and
 * one shared enable flag.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using System.Windows.Forms;
using System.Threading.Tasks;

using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;

namespace ProcessPac.RobotConfigurationTools
{
    /// <summary>
    /// Helper Class for selecting the robot configuration, based on relative Joint Axis Angles
    /// </summary>
    public class SelectConfiguration
    {

        #region Variables

        /// <summary>
        /// Solutions found for the target, each with its rating against the configuration settings
        /// </summary>
        SolutionData[] _AllSolutions;

        /// <summary>
        /// Holds the configuration settings for the tools etc
        /// </summary>
        RobotConfiguration _ConfigSetting;

        /// <summary>
        /// Index of the solution that satisfies the configuration best
        /// </summary>
        int _IndexBestSolution;

        /// <summary>
        /// Mechanism on whiche calculations are done
        /// </summary>
        Mechanism _Mech;
        /// <summary>
        /// Task that supplies the mechanism and the active tool, which is passed to the solution
        /// search.
        /// </summary>
        RsTask _Task;

        /// <summary>
        /// Text "[Cf1,Cf4,Cf6,Cfx]" of each solution, at the same index as in the solution array.
        /// Only FillSolutionDataArray assigns it, so it stays null until that method runs.
        /// </summary>
        public string[] ConfigurationsAsText;

        /// <summary>
        /// Mechanism data handed to every SolutionData and to GetConfigSetting; it decides whether
        /// Cfx or the elbow test defines the arm state.
        /// </summary>
        LgPpMechData _MechData;
        /// <summary>
        /// Wrapper around _Mech; DoCheckReach reads the mechanism's present configuration through
        /// it.
        /// </summary>
        LgMech lgMech;
        #endregion

        /// <summary>
        /// Builds the selector for the given task of the active station's controller and starts
        /// filling the solutions for target. The cast requires the active project to be a Station.
        /// </summary>
        public SelectConfiguration(RsTarget target, int controllerIndex, int taskIndex)
        {
            _AllSolutions = new SolutionData[0];
            _IndexBestSolution = 0;

            Station station = (Station)Project.ActiveProject;
            _Task = station.Irc5Controllers[controllerIndex].Tasks[taskIndex];
            _Mech = _Task.Mechanism;
            lgMech = new LgMech(_Mech);
            _MechData = lgMech.MechData;
            // InitialiseSolutionData is async void and not awaited, so the solutions may still be
            // empty when the constructor returns. A caller that needs them at once can await
            // FillSolutionDataArray instead.
            InitialiseSolutionData(target);
        }

        /// <summary>
        /// Resolves the task and mechanism from the item's path procedure but searches no
        /// solutions. DoCheckReach or FillSolutionDataArray must run before the solution members
        /// return anything but their empty defaults.
        /// </summary>
        public SelectConfiguration(PathItem item)
        {
            _AllSolutions = new SolutionData[0];
            _IndexBestSolution = 0;

            _Task = LgTask.GetRsTask(item.PathProcedure);
            _Mech = _Task.Mechanism;
            lgMech = new LgMech(_Mech);
            _MechData = lgMech.MechData;
        }

        /// <summary>
        /// With searchSolutions the target is checked for reach and its configurations are
        /// searched. Without it, the mechanism's present joint configuration is taken as it is.
        /// updateItem decides whether the result is written to the item's target.
        /// </summary>
        public async Task DoCheckReach(PathItem item,bool  searchSolutions, bool updateItem)
        {
            if(searchSolutions)
            {
                await CheckCanReach(item,updateItem);
            }
            else
            {
                // Reads the pose the mechanism holds now, so the mechanism must already stand in
                // the wanted solution, for example after MoveMechToIndex.
                ConfigurationData configData = lgMech.Mechanism.GetConfiguration();
                RobotConfiguration Robotconfig = GetConfigSetting(lgMech.Mechanism, configData, _MechData);
                if (updateItem)
                {
                    // Marked ConfiguredByPlayer, which FillSolutionDataArray later honours by
                    // looking for this exact configuration first.
                    item.LgTarget.SetConfiguration(configData, Robotconfig, ConfigurationStatus.ConfiguredByPlayer);
                }
            }
        }

        /// <summary>
        /// Only a reachable target gets a solution search. An unreachable one is given an empty
        /// configuration with status -1.
        /// </summary>
        private async Task CheckCanReach(PathItem item,bool updateItem)
        {
            
            if(await item.CanReach())
            {
                await FillSolutionDataArray(item.LgTarget.Target);
                if (updateItem)
                {
                    // ConfigData is the chosen solution. ConfigStatus is ConfiguredBySystem when
                    // at least one solution was found; otherwise it is the -1 status and
                    // ConfigData is empty.
                    item.LgTarget.SetConfiguration(ConfigData, ConfigStatus);
                }
            }
            else
            {
                if (updateItem)
                {
                    // Same status value that ConfigStatus returns when there are no solutions.
                    item.LgTarget.SetConfiguration(new ConfigurationData(), (ConfigurationStatus)(-1));
                }
            }
        }

        private async void InitialiseSolutionData(RsTarget target)
        {
            await FillSolutionDataArray(target);
                    
        }

        /// <summary>
        /// Wraps one known configuration as the only solution, rated against the setting derived
        /// from that configuration itself, so index 0 is selected. With setItemToExecuted the item
        /// receives the configuration marked ConfiguredByPlayer.
        /// </summary>
        public SelectConfiguration (PathItem item, ConfigurationData configData,bool setItemToExecuted)
        {
            _Task = LgTask.GetRsTask(item.PathProcedure);
            _Mech = _Task.Mechanism;
            lgMech = new LgMech(_Mech);
            _MechData = lgMech.MechData;
            RobotConfiguration robotConfiguration = GetConfigSetting(lgMech.Mechanism, configData, _MechData);
           
                _AllSolutions = new SolutionData[1];
                _AllSolutions[0] = new SolutionData(configData, robotConfiguration, _MechData);

                _IndexBestSolution = 0;
            if(setItemToExecuted)
                item.SetConfiguration(configData,robotConfiguration ,ConfigurationStatus.ConfiguredByPlayer);
            
            
        }

        #region Public Methods and Properties

        /// <summary>
        /// Current selected robot configuration setting - Arm and Wrist state
        /// </summary>
        public RobotConfiguration ConfigSetting
        {
            // Rescores all solutions against the new setting and reselects the best rated one.
            // This replaces any choice made by the present-configuration match in
            // FillSolutionDataArray or by IndexBestSolution.
            set 
            {
                _ConfigSetting = value;

                if (_AllSolutions.Length != 0)
                {
                    for (int i = 0; i < _AllSolutions.Length; i++)
                    {
                        // Array elements are variables, so the struct's setter runs on the stored
                        // element and its rating changes in place rather than on a copy.
                        _AllSolutions[i].ConfigSetting = _ConfigSetting;
                    }

                    _IndexBestSolution = FindBestSolution();
                }
            }
            get
            {
                return _ConfigSetting;
            }
        }

        /// <summary>
        /// Allows to get the ConfigData for the given solution index
        /// </summary>
        public ConfigurationData GetRobotConfiguration(int Index)
        {
            // Index is expected to be non-negative. An index at or past the count gives a new,
            // empty ConfigurationData.
            if (Index < _AllSolutions.Length)
                return _AllSolutions[Index].ConfigData;
            return new ConfigurationData();
        }

        /// <summary>
        /// Flag the mechanism can reach the given robtarget
        /// </summary>
        public bool HasSolutions
        {
            get
            {
                if (_AllSolutions.Length != 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Number of config options available
        /// </summary>
        public int SolutionCount
        {
            get { return _AllSolutions.Length; }
        }

        /// <summary>
        /// Robtarget configuration status
        /// </summary>
        public ConfigurationStatus ConfigStatus
        {
            get
            {
                // Any found solution counts as configured by the system; with none, the status is
                // the enum value cast from -1.
                if (_AllSolutions.Length != 0)
                    return ConfigurationStatus.ConfiguredBySystem;
                return (ConfigurationStatus)(-1);
            }
        }

        /// <summary>
        /// Index of the configuraton that matches the Config settings best
        /// </summary>
        public int IndexBestSolution
        {
            // Works opposite to ConfigSetting: the chosen solution defines the setting, and
            // ratings are not recomputed. value must be a valid index, because the array access
            // throws otherwise.
            set
            {
                _IndexBestSolution = value;
                _ConfigSetting = GetConfigSetting(_Mech, _AllSolutions[_IndexBestSolution].ConfigData, _MechData);
            }
            get
            {
                return _IndexBestSolution;
            }
        }

        /// <summary>
        /// Moves the Mehcanism to the given configuration
        /// </summary>
        public RobotConfiguration MoveMechToIndex(int SolutionIndex)
        {
            return MoveMechByIndex(SolutionIndex);
        }

        /// <summary>
        /// Configuration data of the solution that matches the Config settings best
        /// </summary>
        public ConfigurationData ConfigData
        {
            get
            {
                // An empty array or an out-of-range index yields an empty ConfigurationData.
                if (_AllSolutions.Length != 0 && _IndexBestSolution < _AllSolutions.Length & _IndexBestSolution >= 0)
                    return _AllSolutions[_IndexBestSolution].ConfigData;
                else
                    return new ConfigurationData();
            }
        }

        /// <summary>
        /// Moves the Mehcanism to the given configuration
        /// </summary>
        private RobotConfiguration MoveMechByIndex(int Index)
        {
            // Stays a new RobotConfiguration when the index is out of range, the solution lacks
            // six joint values, or the move fails.
            RobotConfiguration Result = new RobotConfiguration();
            if (Index < _AllSolutions.Length && Index >= 0)
            {
                if (_AllSolutions.Length != 0)
                {
                    double[] joints = _AllSolutions[Index].ConfigData.GetJointValues();
                    if (joints.Length == 6)
                    {
                        // Moves the mechanism to the solution's six joint values. A false return
                        // is logged as a warning and the default result is returned.
                        if (_Mech.SetJointValues(joints, false))
                        {
                            // The setting comes from the configuration the mechanism reports after
                            // the move, not from the stored solution.
                            LgMech mech = new LgMech(_Mech);
                            Result = mech.  GetConfigSetting(_Mech.GetConfiguration());
                        }
                        else
                            Helper.OutputLog(LogMessageSeverity.Warning, "SelectConfiguration", "Failed to move Mechanism");
                    }
                }
            }
            return Result;
        }


        /// <summary>
        /// Gets all configurations with which the mechanism reaches the target and rates them
        /// against the config settings. Selects the target's present configuration if found,
        /// otherwise the best rated solution
        /// </summary>
        public async Task FillSolutionDataArray(RsTarget Target)
        {
            try
            {
                // The wanted setting is read from the target itself, so every solution is rated
                // against the target's own arm, wrist and tool setting.
                LgTarget PriorityTarget = new LgTarget(Target);

                _ConfigSetting = PriorityTarget.ConfigSetting;


                // Searched with the task's active tool. A null or empty result clears the
                // solutions, and HasSolutions then reports false.
                ConfigurationData[] Configurations = await _Mech.GetAllConfigurationsAsync(Target, _Task.ActiveTool, true);
                if (Configurations != null && Configurations.Length != 0)
                {
                    _AllSolutions = new SolutionData[Configurations.Length];
                    ConfigurationsAsText =new string[Configurations.Length]; 
                    for (int i = 0; i < Configurations.Length; i++)
                    {
                        // Each SolutionData computes its rating in its constructor, so the ratings
                        // are ready for FindBestSolution below.
                        _AllSolutions[i] = new SolutionData(Configurations[i], _ConfigSetting, _MechData);
                        ConfigurationsAsText[i] = GetConfigurationAsText(_AllSolutions[i]);
                    }
                    bool Result = false;
                    
                    // A target already configured by the user or the system keeps that
                    // configuration when it is among the solutions. Otherwise the best rated
                    // solution is chosen.
                    if (Target.RobTarget.ConfigurationStatus == ConfigurationStatus.ConfiguredByPlayer ||
                        Target.RobTarget.ConfigurationStatus == ConfigurationStatus.ConfiguredBySystem)
                    {
                        _IndexBestSolution = FindPresentSolution(Target.RobTarget.ConfigurationData,out Result);
                    }

                    if (!Result)
                    {
                        _IndexBestSolution = FindBestSolution();
                    }
                }
                else
                {
                    _AllSolutions = new SolutionData[0];
                    ConfigurationsAsText = new string[0];
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, including one from the asynchronous search, leaves both arrays
                // empty so HasSolutions reports false.
                _AllSolutions = new SolutionData[0];
                ConfigurationsAsText = new string[0];

                Helper.OutputLogDebug("GetAllSoulutions", ex);
            }
        }

        /// <summary>
        /// Returns the first solution whose Cf1, Cf4, Cf6 and Cfx all equal the present ones, and
        /// sets Result; joint values are not compared. Without a match Result is false and 0 is
        /// returned, which the caller then replaces with the best rated index.
        /// </summary>
        private int FindPresentSolution(ConfigurationData PresentConfData,out bool Result)
        {
            Result = false;
            if (_AllSolutions.Length != 0)
            {
                int Index = 0;
                for (int i = 0; i < _AllSolutions.Length; i++)
                {
                    if (_AllSolutions[i].ConfigData.Cf1 == PresentConfData.Cf1 &&
                        _AllSolutions[i].ConfigData.Cf4 == PresentConfData.Cf4 &&
                        _AllSolutions[i].ConfigData.Cf6 == PresentConfData.Cf6 &&
                        _AllSolutions[i].ConfigData.Cfx == PresentConfData.Cfx)
                    {
                        Index = i;
                        Result = true;
                        break;
                    }
                }

                return Index;
            }
            else
                return 0;
         
        }

        /// <summary>
        /// Finds Index of the solution best matched with the configuration settings
        /// </summary>
        private int FindBestSolution()
        {
            // Strict greater-than keeps the earliest of equal ratings, and index 0 is returned
            // when all ratings are 0 or the array is empty. For example, ratings 1115, 1118 and
            // 1118 give index 1.
            if (_AllSolutions.Length != 0)
            {
                int Rating = 0;
                int Index = 0;

                for (int i = 0; i < _AllSolutions.Length; i++)
                {
                    if (_AllSolutions[i].Rating > Rating)
                    {
                        Rating = _AllSolutions[i].Rating;
                        Index = i;
                    }
                }
                return Index;
            }
            else
                return 0;
        }
        #endregion

        #region Private Methods
        private string GetConfigurationAsText(SolutionData SolutionData)
        {
            return "[" + SolutionData.ConfigData.Cf1 + "," + SolutionData.ConfigData.Cf4 + "," + SolutionData.ConfigData.Cf6 + "," + SolutionData.ConfigData.Cfx + "]";
        }

        /// <summary>
        /// Derives the arm, wrist and tool state from a configuration, the states SolutionData
        /// rates against. With Cfx, pairs of values map to arm states: 0–1 to 1, 2–3 to 2, 4–5 to
        /// -2, 6–7 to -1, and other values leave ArmConfig as constructed. Without Cfx, the elbow
        /// test on the second and third joint values chooses between 1 and -2.
        /// </summary>
        private RobotConfiguration GetConfigSetting(Mechanism Mech, ConfigurationData Config, LgPpMechData MechData)
        {
            RobotConfiguration Result = new RobotConfiguration();
            
            double[] joints = Config.GetJointValues();
            if (MechData.UsesCfx)
            {
                switch (Config.Cfx)
                {
                    case 0:
                    case 1:
                        Result.ArmConfig = 1;
                        break;

                    case 2:
                    case 3:
                        Result.ArmConfig = 2;
                        break;

                    case 4:
                    case 5:
                        Result.ArmConfig = -2;
                        break;

                    case 6:
                    case 7:
                        Result.ArmConfig = -1;
                        break;
                }
            }
            else
            {
                if (joints.Length == 6)
                {
                    if (MechData.ElbowUpInfront(joints[1], joints[2]))
                    {
                        Result.ArmConfig = 1;
                    }
                    else
                    {
                        Result.ArmConfig = -2;
                    }
                }
                else
                {
                    Result.ArmConfig = 1;
                }
            }
            if (joints.Length == 6)
            {
                // The sign of the fifth joint value sets the wrist state, and zero counts as
                // positive.
                if (joints[4] >= 0)
                {
                    Result.WristConfig = 1;
                }
                else
                {
                    Result.WristConfig = -1;
                }
            }
            else
            {
                Result.WristConfig = 1;
                Helper.OutputLog(LogMessageSeverity.Warning, "SolutionData", "RobotConfiguration missing joint values");
            }
            // Cf6 of 0 or -1 gives tool state 0, -2 and below gives -1, and 1 and above gives 1.
            // For example, Cf6 = -3 gives -1.
            if (Config.Cf6 == 0 || Config.Cf6 == -1)
                Result.ToolConfig = 0;
            else if (Config.Cf6 < -1)
                Result.ToolConfig = -1;
            else
                Result.ToolConfig = 1;
            return Result;
        }
        #endregion

        #region Private class SolutionData
        /// <summary>
        /// Class holds solution data as well as rating of the solution
        /// </summary>
        private struct SolutionData
        {
            public ConfigurationData ConfigData;
            private LgPpMechData _MechData;
            private RobotConfiguration _ConfigSetting;
            /// <summary>
            /// Score of how well ConfigData fits _ConfigSetting. An arm match (1000) outweighs a
            /// wrist match (100), which outweighs Cf4 (12–15) plus Cf6 (up to 5), since 100+15+5 =
            /// 120 &lt; 1000 and 15+5 = 20 &lt; 100.
            /// </summary>
            public int Rating;

            public SolutionData(ConfigurationData ConfigData, RobotConfiguration ConfigSetting, LgPpMechData MechData)
            {
                this.ConfigData = ConfigData;
                _MechData = MechData;
                _ConfigSetting = ConfigSetting;
                Rating = 0;
                SetRating();
            }

            /// <summary>
            /// Write-only; each assignment recomputes Rating from zero.
            /// </summary>
            public RobotConfiguration ConfigSetting
            {
                set 
                {
                    _ConfigSetting = value;
                    SetRating();
                }
            }

            /// <summary>
            /// Example: Cfx 2 with ArmConfig 2 adds 1000, a fifth joint of -0.3 with WristConfig -1
            /// adds 100, Cf4 0 adds 15, and Cf6 -3 with ToolConfig -1 adds 3, for 1118.
            /// </summary>
            private void SetRating()
            {
                Rating = 0;
                double[] joints = ConfigData.GetJointValues();
                if (_MechData.UsesCfx)
                {
                    switch (ConfigData.Cfx)
                    {
                        case 0:
                        case 1:
                            if (_ConfigSetting.ArmConfig == 1)
                                Rating += 1000;
                            break;

                        case 2:
                        case 3:
                            if (_ConfigSetting.ArmConfig == 2)
                                Rating += 1000;
                            break;

                        case 4:
                        case 5:
                            if (_ConfigSetting.ArmConfig == -2)
                                Rating += 1000;
                            break;

                        case 6:
                        case 7:
                            if (_ConfigSetting.ArmConfig == -1)
                                Rating += 1000;
                            break;
                    }
                }
                else
                {
                    // Without six joint values no arm points are given. The wrist and Cf4 parts
                    // below are skipped as well, and a warning is logged.
                    if (joints.Length == 6)
                    {
                        if (_MechData.ElbowUpInfront(joints[1], joints[2]))
                        {
                            if (_ConfigSetting.ArmConfig == 1)
                                Rating += 1000;
                        }
                        else
                        {
                            if (_ConfigSetting.ArmConfig == -2)
                                Rating += 1000;
                        }
                    }
                }
                

                if (joints.Length == 6)
                {
                    
                    if (joints[4] >= 0 && _ConfigSetting.WristConfig == 1)
                    {
                        Rating += 100;
                    }
                    else if (joints[4] < 0 && _ConfigSetting.WristConfig == -1)
                    {
                        Rating += 100;
                    }
                    // Set rating for major axis value
                    if (ConfigData.Cf4 < 0)
                    {
                        // Cf4 closer to zero scores higher, from 15 at 0 or -1 down to 12 at 3 and
                        // above or -4 and below.
                        if (ConfigData.Cf4 <= -4)
                            Rating += 12;
                        else if (ConfigData.Cf4 == -3)
                            Rating += 13;
                        else if (ConfigData.Cf4 == -2)
                            Rating += 14;
                        else if (ConfigData.Cf4 == -1)
                            Rating += 15;
                    }
                    else
                    {
                        if (ConfigData.Cf4 >= 3)
                            Rating += 12;
                        else if (ConfigData.Cf4 == 2)
                            Rating += 13;
                        else if (ConfigData.Cf4 == 1)
                            Rating += 14;
                        else if (ConfigData.Cf4 == 0)
                            Rating += 15;
                    }
                }
                else
                {
                    Helper.OutputLog(LogMessageSeverity.Warning, "SolutionData",
                        Properties.Resources.OUTPUT_RobotConfigurationMissingJointValues + ": ( " + ConfigData.Cf1 + ", " + ConfigData.Cf4 + ", " + ConfigData.Cf6 + ", " + ConfigData.Cfx  + " )" );
                }
                // set Rating for major axis tool orientation
                if (_ConfigSetting.ToolConfig == 0)
                {
                    // For tool state 0, Cf6 nearest the 0/-1 pair scores most: 3 for 0/-1, then 2
                    // for 1/-2, 1 for 2/-3, and nothing beyond.
                    if (ConfigData.Cf6 == 0 || ConfigData.Cf6 == -1)
                        Rating += 3;
                    else if (ConfigData.Cf6 == 1 || ConfigData.Cf6 == -2)
                        Rating += 2;
                    else if (ConfigData.Cf6 == 2 || ConfigData.Cf6 == -3)
                        Rating += 1;
                }
                else if (_ConfigSetting.ToolConfig == -1)
                {
                    // For tool state -1, more negative Cf6 scores more, up to 5 below -4. Cf6 of
                    // -1 or 0 gets 1, and positive values get nothing.
                    if (ConfigData.Cf6 < -4)
                        Rating += 5;
                    else if(ConfigData.Cf6 < -3)
                        Rating += 4;
                    else if (ConfigData.Cf6 < -2)
                        Rating += 3;
                    else if (ConfigData.Cf6 < -1)
                        Rating += 2;
                    else if (ConfigData.Cf6 <= 0)
                        Rating += 1;
                }
                else if (_ConfigSetting.ToolConfig == 1)
                {
                    // Mirrors the -1 case: 5 above 4, down to 1 for 0 or 1, and nothing for
                    // negative Cf6.
                    if (ConfigData.Cf6 > 4)
                        Rating += 5;
                    else if (ConfigData.Cf6 > 3)
                        Rating += 4;
                    else if (ConfigData.Cf6 > 2)
                        Rating += 3;
                    else if (ConfigData.Cf6 > 1)
                        Rating += 2;
                    else if (ConfigData.Cf6 >= 0)
                        Rating += 1;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Collection Items corresponding the control on the ribbon bar. Takes care of image updates and
    /// enable/disable update
    /// </summary>
    public class ToolBarConfigSetting
    {
        /// <summary>
        /// Indexed directly by SelectImage up to 29, so the list needs at least 30 images.
        /// </summary>
        ImageList m_ImageList;
        CommandBarButton m_Arm;
        CommandBarButton m_Wrist;
        CommandBarButton m_Tool;
        private RobotConfiguration _ConfigSetting;

        /// <summary>
        /// All three buttons share one UpdateCommandUI handler, so they are enabled or disabled
        /// together through IsConfigurationButtonEnabled.
        /// </summary>
        public ToolBarConfigSetting(ImageList ImageList, CommandBarButton Arm, CommandBarButton Wrist, CommandBarButton Tool)
        {
            m_ImageList = ImageList;

            m_Arm = Arm;
            m_Arm.UpdateCommandUI += new UpdateCommandUIEventHandler(ConfigCmd_UpdateCommandUI);

            m_Wrist = Wrist;
            m_Wrist.UpdateCommandUI += new UpdateCommandUIEventHandler(ConfigCmd_UpdateCommandUI);

            m_Tool = Tool;
            m_Tool.UpdateCommandUI += new UpdateCommandUIEventHandler(ConfigCmd_UpdateCommandUI);

            _ConfigSetting = new RobotConfiguration();
            // 21 matches no arm case in SelectImage, so the arm button starts on the default
            // image.
            _ConfigSetting.ArmConfig = 21;

            SelectImage();
        }

        public bool IsConfigurationButtonEnabled{set;get;}

        void ConfigCmd_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            // The flag is read only here, when a button raises UpdateCommandUI.
            e.Enabled = IsConfigurationButtonEnabled;
        }

        /// <summary>
        /// Holds the configuration for the Mechanism
        /// Changing the data updates the control images accordingly
        /// </summary>
        public RobotConfiguration ConfigSetting
        {
            set 
            { 
                // Every assignment redraws all three images.
                _ConfigSetting = value;
                SelectImage();

            }
            get { return _ConfigSetting; }
        }

        /// <summary>
        /// Updates the enable state and the configuration images
        /// following from a new selection in the Pathlist
        /// </summary>
        /// <param name="View"></param>
        public void UpdateControl(ItemListView View)
        {
            // Only robtarget items enable the buttons and take over their target's setting. For
            // any other item the buttons are disabled and keep their last images.
            if (View.ActivePathItem.ItemType == PathItemType.Robtarget)
            {
                IsConfigurationButtonEnabled = true;
                _ConfigSetting = View.ActivePathItem.LgTarget.ConfigSetting;
                SelectImage();
            }
            else
                DisableControl();
        }

        /// <summary>
        /// Disables the buttons
        /// </summary>
        public void DisableControl()
        {
            // Images are left unchanged.
            IsConfigurationButtonEnabled = false;
        }

        /// <summary>
        /// selects the given image based on the arm configuraion
        /// </summary>
        private void SelectImage()
        {
            int ImageIndex;

            // Arm states 1, -1, 2 and -2 select images 24 down to 21. Any other value falls back
            // to the image for 1.
            switch (_ConfigSetting.ArmConfig)
            {
                case 1:
                    ImageIndex = 24;
                    break;

                case -1:
                    ImageIndex = 23;
                    break;

                case 2:
                    ImageIndex = 22;
                    break;

                case -2:
                    ImageIndex = 21;
                    break;

                default:
                    ImageIndex = 24;
                    break;
            }
            // The cast requires the list entry to be a Bitmap.
            System.Drawing.Bitmap Image = (System.Drawing.Bitmap)m_ImageList.Images[ImageIndex];
            m_Arm.Image = Image;

            // Wrist -1 selects 28; any other value selects 29.
            switch (_ConfigSetting.WristConfig)
            {
                case -1:
                    ImageIndex = 28;
                    break;

                case 1:
                    ImageIndex = 29;
                    break;

                default:
                    ImageIndex = 29;
                    break;
            }

            Image = (System.Drawing.Bitmap)m_ImageList.Images[ImageIndex];
            m_Wrist.Image = Image;

            // Tool states 1, 0 and -1 select 27, 26 and 25. Any other value uses the image for 1.
            switch (_ConfigSetting.ToolConfig)
            {
                case 1:
                    ImageIndex = 27;
                    break;

                case 0:
                    ImageIndex = 26;
                    break;

                case -1:
                    ImageIndex = 25;
                    break;

                default:
                    ImageIndex = 27;
                    break;
            }

            Image = (System.Drawing.Bitmap)m_ImageList.Images[ImageIndex];
            m_Tool.Image = Image;
        }
    }
}
