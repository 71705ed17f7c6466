#region

using System;
using System.Collections.Generic;
using System.IO;

using ABB.Robotics.Controllers;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.ObjectLogic;
using ProcessPac.ppSupport;

#endregion

namespace ProcessPac.CAPI
{
    /// <summary>
    /// One station controller and the virtual controller found for it: its motion tasks, its
    /// names and folders, and what UpdateControllerInfo read from it (production manager,
    /// MultiMove, robot types). Also switches the virtual controller to auto and stops it.
    /// </summary>
    public class PpRsControllerInfo
    {
        #region Fields

        /// <summary>
        /// RAPID identifiers are at most 32 characters long.
        /// </summary>
        private const int cRapidIdentifierLength = 32;
        private const string cProductionManagerProcedure = "ExecEngine";

        private readonly LgController _Controller;
        private readonly Dictionary<string, string> _RobotTypeNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private PpGenericDataDescription _DefaultPartAdv;

        /// <summary>
        /// Position in PpRsVirtControllers.List.
        /// </summary>
        public int ListIndex;

        /// <summary>
        /// Index of the controller in the station.
        /// </summary>
        public int ControllerIndex;

        public string SystemId = string.Empty;
        public string ShortName;
        public string BaseDirectory;
        public PpRsTaskInfoList TaskInfoList;
        public string RobotWarePath = string.Empty;
        public int MaximumIdentifierLength = cRapidIdentifierLength;

        #endregion

        public PpRsControllerInfo(LgController Controller, int ListIndex, int ControllerIndex)
        {
            _Controller = Controller;
            this.ListIndex = ListIndex;
            this.ControllerIndex = ControllerIndex;
            ShortName = Controller.ShortName();
            BaseDirectory = Controller.GetBaseDirectory();
            TaskInfoList = Controller.GetAllMotionTasks();
        }

        #region Properties

        public Controller VirtController { get; private set; }

        public bool HasProductionManager { get; private set; }

        /// <summary>
        /// True when the controller runs more than one robot task.
        /// </summary>
        public bool HasMultiMoveCoordinated { get; private set; }

        /// <summary>
        /// A copy of the default partadv data, so callers may change it.
        /// </summary>
        public PpGenericDataDescription DefaultPartAdv
        {
            get
            {
                if (_DefaultPartAdv == null)
                    _DefaultPartAdv = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("partadv");
                return _DefaultPartAdv.Clone();
            }
        }

        /// <summary>
        /// Shown over the controller's tab: the system folder.
        /// </summary>
        public string ToolTipText
        {
            get { return ShortName + "\r\n" + BaseDirectory; }
        }

        #endregion

        #region Tasks and mechanical units

        public PpRsTaskInfo FindPpRsTaskInfo(int TaskIndex)
        {
            foreach (PpRsTaskInfo TaskInfo in TaskInfoList)
            {
                if (TaskInfo.TaskIndex == TaskIndex)
                    return TaskInfo;
            }
            return null;
        }

        public PpRsTaskInfo FindPpRsTaskInfo(string TaskName)
        {
            foreach (PpRsTaskInfo TaskInfo in TaskInfoList)
            {
                if (TaskInfo.TaskName == TaskName)
                    return TaskInfo;
            }
            return null;
        }

        /// <summary>
        /// The robot model of a mechanical unit, as read by UpdateControllerInfo; empty when
        /// unknown.
        /// </summary>
        public string GetRobotTypeName(string MechanicalUnitName)
        {
            string TypeName;
            if (MechanicalUnitName != null && _RobotTypeNames.TryGetValue(MechanicalUnitName, out TypeName))
                return TypeName;
            return string.Empty;
        }

        #endregion

        #region Virtual controller

        public void VirtControllerAdd(Controller VirtController)
        {
            this.VirtController = VirtController;
        }

        public bool InReadyMode()
        {
            return VC.IsControllerInReadyMode(VirtController);
        }

        /// <summary>
        /// Checks that the virtual panel can be attached, which mode changes need.
        /// </summary>
        public bool TestAttachToVirtPanel()
        {
            try
            {
                VirtualPanel Panel = VirtualPanel.Attach(VirtController);
                Panel.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                Helper.OutputLog(ShortName + " VirtualPanel.Attach: ", ex);
                return false;
            }
        }

        /// <summary>
        /// Stops RAPID execution if it runs; true when execution is stopped afterwards.
        /// </summary>
        public bool StopProgramExecution()
        {
            try
            {
                if (VirtController.Rapid.ExecutionStatus == ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped)
                    return true;
                using (Mastership.Request(VirtController))
                {
                    VirtController.Rapid.Stop();
                }
                return VirtController.Rapid.ExecutionStatus == ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped;
            }
            catch (Exception ex)
            {
                Helper.OutputLog(ShortName + " StopProgramExecution: ", ex);
                return false;
            }
        }

        /// <summary>
        /// Removes the temporary simulation module from the task with this index, as
        /// LgVcTask.RemovePpTempSimulationModule does, under the program name
        /// "&lt;station&gt;_&lt;task&gt;".
        /// </summary>
        public void RemovePpTempSimulationModule(int TaskIndex)
        {
            PpRsTaskInfo TaskInfo = FindPpRsTaskInfo(TaskIndex);
            Station Station = Helper.GetStation();
            if (TaskInfo == null || VirtController == null || Station == null)
                return;
            LgVcTask VcTask = new LgVcTask(VirtController, TaskInfo.TaskName);
            if (VcTask.VcTask != null)
                VcTask.RemovePpTempSimulationModule(Station.Name + "_" + TaskInfo.TaskName);
        }

        public bool AllTasksNotExecuting()
        {
            try
            {
                return VirtController.Rapid.ExecutionStatus == ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped;
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug(ShortName + " AllTasksNotExecuting: ", ex);
                return false;
            }
        }

        public bool ForceControllerToAutoMode()
        {
            return ForceControllerToAutoMode(true);
        }

        /// <summary>
        /// Switches the virtual controller to auto through its virtual panel. A failure is
        /// logged only when LogFailure is set.
        /// </summary>
        public bool ForceControllerToAutoMode(bool LogFailure)
        {
            try
            {
                if (VirtController.OperatingMode == ControllerOperatingMode.Auto)
                    return true;
                VirtualPanel Panel = VirtualPanel.Attach(VirtController);
                try
                {
                    Panel.ChangeMode(ControllerOperatingMode.Auto);
                }
                finally
                {
                    Panel.Dispose();
                }
                return VirtController.OperatingMode == ControllerOperatingMode.Auto;
            }
            catch (Exception ex)
            {
                if (LogFailure)
                    Helper.OutputLog(ShortName + " " + Properties.Resources.OUTPUT_ForceControllerToAutoModeFailed + ": ", ex);
                return false;
            }
        }

        /// <summary>
        /// Reads what the add-in needs to know about the controller. False when some of it could
        /// not be read; what was read is kept.
        /// </summary>
        public bool UpdateControllerInfo()
        {
            bool Result = true;
            int RobotTasks = 0;
            HasProductionManager = false;
            _RobotTypeNames.Clear();
            _DefaultPartAdv = null;

            for (int i = 0; i < TaskInfoList.Count; i++)
            {
                PpRsTaskInfo TaskInfo = TaskInfoList[i];
                try
                {
                    RsTask Task = _Controller.RsController.Tasks[TaskInfo.TaskIndex];
                    foreach (RsMechanicalUnit MechUnit in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
                    {
                        if (MechUnit.Mechanism != null)
                            _RobotTypeNames[MechUnit.Name] = MechUnit.Mechanism.ModelName;
                    }

                    LgVcTask VcTask = new LgVcTask(VirtController, TaskInfo.TaskName);
                    if (VcTask.VcTask != null && VcTask.ContainsProcedure(cProductionManagerProcedure, true, true))
                        HasProductionManager = true;

                    if (TaskInfo.MechanismType == MechanismType.SerialKinematic)
                        RobotTasks++;
                }
                catch (Exception ex)
                {
                    Helper.OutputLog(ShortName + " " + TaskInfo.TaskName + " UpdateControllerInfo: ", ex);
                    Result = false;
                }
            }
            HasMultiMoveCoordinated = RobotTasks > 1;

            // Robots run the weld process; partadv data needs the production manager and a
            // default partadv description.
            bool PartAdv = HasProductionManager && AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType("partadv");
            foreach (PpRsTaskInfo TaskInfo in TaskInfoList)
            {
                PpRobotProcess.ProcessType Type = TaskInfo.MechanismType == MechanismType.SerialKinematic ? PpRobotProcess.ProcessType.Process : PpRobotProcess.ProcessType.None;
                TaskInfo.RobotProcess = new PpRobotProcess(Type, PartAdv);
            }

            // The RobotWare folder is the one holding the vcbin folder the option registry names.
            RobotWarePath = string.Empty;
            if (File.Exists(Path.Combine(BaseDirectory, "INTERNAL\\option_registry.xml")))
            {
                _Controller.UpdateVcImageFileDirectoryList();
                PpVcImageFileDirectory VcBin = _Controller.GetVcImageFileDirectory("vcbin");
                if (VcBin != null)
                    RobotWarePath = Path.GetDirectoryName(VcBin.Path);
            }

            return Result;
        }

        #endregion
    }
}
