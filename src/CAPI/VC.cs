/*
 * Connects the open station's controllers to their running virtual controllers and works on the
 * RAPID programs and data inside them. InitScanner pairs each station controller that has tasks
 * with a virtual controller found by a network scan, keyed by base directory, and stores the pairs
 * in the shared RsVirtControllers list. Later calls look controllers up there by controller index,
 * by base directory or by station controller. Most changes to a controller first pass a gate: a
 * ready-mode check, in some methods a stop of program execution, and a switch to Auto. The work is
 * then done through LgVcTask, or directly on RAPID data while holding mastership. Generic-data and
 * procedure searches skip modules that are encoded, no-view, read-only or view-only.
 */
using System;

namespace ProcessPac.CAPI
{
	/// <summary>
	/// Owns one PpRsVirtControllers instance for its lifetime. The constructor subscribes to that
	/// list's disconnect event and Dispose unsubscribes, so the subscription lasts until Dispose is
	/// called.
	/// </summary>
	public class VC : IDisposable
	{
		/// <summary>
		/// Handler shape for ControllerDisconnected: a sender object plus plain EventArgs.
		/// </summary>
		public delegate void VCEventHandler(object r, EventArgs e);

		/// <summary>
		/// Raised with a null sender and a new empty EventArgs each time the inner controller list
		/// reports a disconnect, so listeners cannot tell which controller went away.
		/// </summary>
		public event VCEventHandler ControllerDisconnected;

		/// <summary>
		/// Created the first time InitScanner needs it and reused by later calls. Dispose clears
		/// it, and the next InitScanner creates a new one.
		/// </summary>
		private ABB.Robotics.Controllers.Discovery.NetworkScanner scanner;

		/// <summary>
		/// Shared registry of paired station and virtual controllers, filled by InitScanner and
		/// read by almost every other method. Dispose sets it to null, so a call made after Dispose
		/// dereferences null.
		/// </summary>
		public PpRsVirtControllers RsVirtControllers;

		public VC()
		{
			RsVirtControllers = new PpRsVirtControllers();
			// The handler is attached only here and detached only in Dispose. Attaching it
			// anywhere else as well would forward each disconnect twice.
			RsVirtControllers.ControllerDisconnected += RsVirtControllerList_ControllerDisconnected;
		}

		public void Dispose()
		{
			// Detach first, so the list no longer holds a delegate that points back to this
			// instance while it is being torn down.
			if (RsVirtControllers != null)
			{
				RsVirtControllers.ControllerDisconnected -= RsVirtControllerList_ControllerDisconnected;
			}
			// Events are switched off before the list is disposed. Every step here checks for
			// null, so calling Dispose a second time does nothing harmful.
			ResetControls();
			RsVirtControllers?.Dispose();
			RsVirtControllers = null;
			scanner = null;
		}

		/// <summary>
		/// Switches off virtual-controller event handling in the list but keeps its entries.
		/// Dispose calls it, and so does InitScanner when it does not fully succeed.
		/// </summary>
		public void ResetControls()
		{
			if (RsVirtControllers != null)
			{
				RsVirtControllers.DeactivateVirtControllerEvents();
			}
		}

		/// <summary>
		/// Walks station.Irc5Controllers in order and returns the RobApi connection of the first
		/// controller whose connection SystemId equals the argument. It returns null when nothing
		/// matches, or when the `as` cast finds another connection type. The direct cast of
		/// ActiveProject assumes the active project is a Station and throws otherwise.
		/// </summary>
		private RobotStudio.Services.RobApi.RobControllerConnection GetControllerConnection(string SystemId)
		{
			ABB.Robotics.RobotStudio.Stations.Station station = (ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
			for (int i = 0; i < station.Irc5Controllers.Count; i++)
			{
				ProcessPac.ObjectLogic.LgController lgController = new ProcessPac.ObjectLogic.LgController(station.Irc5Controllers[i]);
				if (lgController.RsController.ControllerConnection.SystemId == SystemId)
				{
					return lgController.RsController.ControllerConnection.RobConnection as RobotStudio.Services.RobApi.RobControllerConnection;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the list of controller pairs and connects to them. Returns true only if the scan
		/// found at least one virtual controller, no exception was thrown, and every matched
		/// controller was connected at Normal run level. Scanned controllers that match no listed
		/// controller are ignored and do not cause failure. Events are turned on at the end only on
		/// success.
		/// </summary>
		public bool InitScanner()
		{
			// Events stay off while entries are added and connections are made, and are turned on
			// again only at the very end.
			RsVirtControllers.DeactivateVirtControllerEvents();
			ABB.Robotics.RobotStudio.Stations.Station station = (ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
			// num counts only the controllers that were kept, so it is a dense position in List,
			// while i is the position in station.Irc5Controllers. Example: if controller 0 has no
			// tasks and controller 1 has two, controller 1 is stored with num 0 and i 1.
			int num = 0;
			for (int i = 0; i < station.Irc5Controllers.Count; i++)
			{
				ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController(station.Irc5Controllers[i]);
				controller.ControllerIndex = i;
				PpRsControllerInfo pvRsController = new PpRsControllerInfo(controller, num, i);
				// A controller with no task info is left out entirely and never gets a virtual
				// controller.
				if (pvRsController.TaskInfoList.Count > 0)
				{
					// The SystemId is copied onto the entry so that later lookups by SystemId can
					// find it.
					pvRsController.SystemId = controller.RsController.SystemId;
					RsVirtControllers.List.Add(pvRsController);
					num++;
					GetControllerConnection(pvRsController.SystemId);
				}
			}
			bool result = true;
			try
			{
				if (scanner == null)
				{
					scanner = new ABB.Robotics.Controllers.Discovery.NetworkScanner();
				}
				scanner.Scan();
				// Only virtual controllers are asked for. Real controllers seen on the network are
				// left out.
				ABB.Robotics.Controllers.ControllerInfo[] controllers = scanner.GetControllers(ABB.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
				// An empty scan counts as failure. In that case events stay off even though
				// station controllers were added to the list.
				if (controllers.Length != 0)
				{
					for (int j = 0; j < controllers.Length; j++)
					{
						// A scanned controller is used only if it is non-null, has a base
						// directory, and that directory's full path matches a listed station
						// controller.
						if (!(controllers[j] == null) && !(controllers[j].BaseDirectory == null) && RsVirtControllers.ContainsRsController(controllers[j].BaseDirectory.FullName))
						{
							PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(controllers[j].BaseDirectory.FullName);
							ABB.Robotics.Controllers.Controller controller2 = ABB.Robotics.Controllers.Controller.Connect(controllers[j], ABB.Robotics.Controllers.ConnectionType.Standalone, true);
							// The first matched controller that is not connected or not at Normal
							// run level ends the loop and fails the whole scan. It is not added,
							// but controllers attached before it keep their virtual controller.
							if (IsControllerInReadyMode(controller2))
							{
								pvRsControllerInfo.VirtControllerAdd(controller2);
							}
							else
							{
								result = false;
								break;
							}
						}
					}
				}
				else
				{
					result = false;
				}
			}
			catch (Exception ex)
			{
				Helper.OutputLog(Properties.Resources.OUTPUT_InitAWPP, ex);
				result = false;
			}
			// Events are activated only when the list is non-empty and every step succeeded.
			// Otherwise they are reset to off.
			if (RsVirtControllers.List.Count > 0 && result)
			{
				RsVirtControllers.ActivateVirtControllerEvents();
			}
			else
			{
				ResetControls();
			}
			return result;
		}

		/// <summary>
		/// True only for a non-null controller that is connected and at Normal run level. If
		/// reading these properties throws, the method logs at debug level and returns false.
		/// </summary>
		public static bool IsControllerInReadyMode(ABB.Robotics.Controllers.Controller Cont)
		{
			bool result = false;
			try
			{
				if (Cont == null)
				{
					return false;
				}
				if (!Cont.Connected)
				{
					return false;
				}
				if (Cont.RunLevel != ABB.Robotics.Controllers.Level.Normal)
				{
					return false;
				}
				result = true;
			}
			catch (Exception ex)
			{
				Helper.OutputLogDebug("Init IsControllerInReadyMode ", ex);
			}
			return result;
		}

		/// <summary>
		/// Prepares each listed controller in a fixed order: ready check, virtual-panel attach
		/// test, stop of execution, switch to Auto, then an info refresh. If any of the first four
		/// steps fails, the method returns false at once and the remaining controllers are not
		/// processed. A failed refresh only shows a warning. An empty list returns false.
		/// </summary>
		public bool UpdateControllerInfo()
		{
			bool result = true;
			if (RsVirtControllers.List.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				try
				{
					PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.List[i];
					if (!pvRsControllerInfo.InReadyMode())
					{
						// The user is told to restart, and the method stops here without touching
						// any later controller.
						System.Windows.Forms.MessageBox.Show(pvRsControllerInfo.ShortName + ": " + Properties.Resources.MSG_UnableToConnectToVirtualController + "\r\n" + Properties.Resources.MSG_RestartRobotStudio, UIHelper.TextApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						return false;
					}
					if (!pvRsControllerInfo.TestAttachToVirtPanel())
					{
						return false;
					}
					if (!pvRsControllerInfo.StopProgramExecution())
					{
						return false;
					}
					if (!pvRsControllerInfo.ForceControllerToAutoMode(false))
					{
						return false;
					}
					// Waits one second and handles pending Windows messages before the info is
					// read after the mode change. This blocks the calling thread for one second
					// per controller.
					System.Threading.Thread.Sleep(1000);
					System.Windows.Forms.Application.DoEvents();
					// A failed refresh warns the user but leaves result unchanged, so the method
					// can still return true.
					if (!pvRsControllerInfo.UpdateControllerInfo())
					{
						System.Windows.Forms.MessageBox.Show(pvRsControllerInfo.ShortName + ": " + Properties.Resources.MSG_UnableToReadAllControllerInfo + "\r\n" + Properties.Resources.MSG_SomeFunctionsMayNotWorkCorrectly, UIHelper.TextApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					}
				}
				catch (Exception ex)
				{
					Helper.OutputLog("AWPP UpdateControllerInfo ", ex);
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Forwards the list's disconnect event to this class's own subscribers, with a null
		/// sender.
		/// </summary>
		private void RsVirtControllerList_ControllerDisconnected(object r, EventArgs e)
		{
			EventArgs args = new EventArgs();
			if (this.ControllerDisconnected != null)
			{
				this.ControllerDisconnected(null, args);
			}
		}

		/// <summary>
		/// Finds the virtual controller by the task's controller index and resets the program
		/// pointer of the RAPID task with the same name, switching the controller to Auto first if
		/// needed. A controller that is not found means nothing happens. Whether mastership is
		/// needed decides which of the two paths below runs.
		/// </summary>
		public void ResetProgramPointer(string SystemPath, ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			ProcessPac.ObjectLogic.LgTask lgTask = new ProcessPac.ObjectLogic.LgTask(RsTask);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(lgTask.ControllerIndex);
			if (virtController != null)
			{
				try
				{
					// If mastership is already held, it is not requested again, and the early
					// return keeps the second path from running.
					if (virtController.Rapid.IsMaster)
					{
						if (virtController.OperatingMode != ABB.Robotics.Controllers.ControllerOperatingMode.Auto)
						{
							SetOperatingModeAuto(virtController);
						}
						FindTaskByName(virtController, RsTask.Name).ResetProgramPointer();
						return;
					}
					// Mastership is held only for the using block and is released when it ends,
					// even if the reset throws.
					using (ABB.Robotics.Controllers.Mastership.Request(virtController))
					{
						if (virtController.OperatingMode != ABB.Robotics.Controllers.ControllerOperatingMode.Auto)
						{
							SetOperatingModeAuto(virtController);
						}
						FindTaskByName(virtController, RsTask.Name).ResetProgramPointer();
					}
				}
				catch (Exception exc)
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Warning, virtController.Name + " " + Properties.Resources.OUTPUT_CouldNotGetMastership + ": ", exc.Message);
				}
			}
		}

		/// <summary>
		/// Attaches a virtual panel to ask for Auto mode. A timeout is logged as a warning and the
		/// panel is disposed afterwards. Only TimeoutException is caught here; other exceptions
		/// reach the caller, which in ResetProgramPointer is its catch block.
		/// </summary>
		private void SetOperatingModeAuto(ABB.Robotics.Controllers.Controller aController)
		{
			ABB.Robotics.Controllers.VirtualPanel virtualPanel = ABB.Robotics.Controllers.VirtualPanel.Attach(aController);
			try
			{
				virtualPanel.ChangeMode(ABB.Robotics.Controllers.ControllerOperatingMode.Auto);
			}
			catch (ABB.Robotics.TimeoutException ex)
			{
				Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Warning, aController.Name + " " + Properties.Resources.OUTPUT_CouldNotGoToAuto + ": ", ex.Message);
			}
			virtualPanel.Dispose();
		}

		/// <summary>
		/// Makes sure every task of each listed virtual controller has a usable program. If a task
		/// has no main procedure, the saved program file in HOME is loaded, and if that fails an
		/// empty program is loaded instead. Missing calibration or process-data modules are then
		/// added, and the entry point is set to main. Nothing runs unless the active project is a
		/// Station.
		/// </summary>
		public void LoadDefaultModulesInVc()
		{
			if (!(ABB.Robotics.RobotStudio.Project.ActiveProject is ABB.Robotics.RobotStudio.Stations.Station station))
			{
				return;
			}
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.List[i];
				GetControllerConnection(pvRsControllerInfo.SystemId);
				if (!pvRsControllerInfo.InReadyMode())
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, Properties.Resources.OUTPUT_FailedToLoadPrograms, Properties.Resources.OUTPUT_NotAbleToFindVirtController);
					// break rather than continue: one controller that fails this gate, or the stop
					// or Auto gates below, stops processing for every controller after it.
					break;
				}
				if (!pvRsControllerInfo.StopProgramExecution())
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, pvRsControllerInfo.VirtController.Name + " " + Properties.Resources.OUTPUT_FailedToLoadPrograms, Properties.Resources.OUTPUT_ControllerNoIn + ": " + ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped);
					break;
				}
				if (!pvRsControllerInfo.ForceControllerToAutoMode())
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, pvRsControllerInfo.VirtController.Name + " " + Properties.Resources.OUTPUT_FailedToLoadPrograms, Properties.Resources.OUTPUT_ControllerNoIn + ": " + ABB.Robotics.Controllers.ControllerOperatingMode.Auto);
					break;
				}
				// An exception in any task is logged for that controller and skips its remaining
				// tasks, but the outer loop carries on with the next controller.
				try
				{
					PpRsTaskInfoList taskInfoList = pvRsControllerInfo.TaskInfoList;
					for (int j = 0; j < taskInfoList.Count; j++)
					{
						PpRsTaskInfo pvRsTaskInfo = taskInfoList[j];
						LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, pvRsTaskInfo.TaskName);
						ProcessPac.ObjectLogic.LgTask lgTask = new ProcessPac.ObjectLogic.LgTask(pvRsTaskInfo.RsData);
						if (lgVcTask.VcTask != null)
						{
							// Module and program names follow '<station>_<task>'. Example: station
							// Cell1 and task T_ROB1 give Cell1_T_ROB1, loaded from
							// <BaseDirectory>\HOME\Cell1_T_ROB1 followed by cBackSlash and
							// Cell1_T_ROB1.pgf.
							string moduleName = station.Name + "_" + pvRsTaskInfo.TaskName;
							string text = pvRsControllerInfo.BaseDirectory + "\\HOME\\" + moduleName;
							PpModuleInfoList moduleInfoList = lgVcTask.GetModuleInfoList();
							// A leftover mPpTempSim module is removed before the task is checked
							// for main.
							if (moduleInfoList.Contains("mPpTempSim"))
							{
								lgVcTask.RemovePpTempSimulationModule(moduleName);
							}
							// Short-circuit order matters here. The file load is tried only when
							// main is missing, and the empty program below is loaded only when
							// that load also fails.
							if (!lgVcTask.ContainsProcedure("main", false, true) && !lgVcTask.LoadProgramFromFile(text + ppSupport.AppSettings.cBackSlash + moduleName + ".pgf", false))
							{
								// The main module is always included. The calibration module is
								// added only if the task lacks it. The process-data module is
								// added only if its name differs from the calibration module's and
								// the task lacks it, so the same module is never listed twice.
								PpModuleInfoList ModuleInfoList = new PpModuleInfoList
								{
									lgTask.VcMainModuleInfo
								};
								if (!moduleInfoList.Contains(lgTask.VcCalibDataModuleName))
								{
									ModuleInfoList.Add(lgTask.VcCalibDataModuleInfo);
								}
								if (lgTask.VcCalibDataModuleName != lgTask.VcProcDataModuleName && !moduleInfoList.Contains(lgTask.VcProcDataModuleName))
								{
									ModuleInfoList.Add(lgTask.VcProcessDataModuleInfo);
								}
								lgVcTask.LoadEmptyProgram(moduleName, ModuleInfoList, false);
							}
							// The module list is read again because the load above may have
							// changed it. This second pass adds data modules that are still
							// missing, for example when main already existed but the calibration
							// module did not.
							moduleInfoList = lgVcTask.GetModuleInfoList();
							PpModuleInfoList ModuleInfoList2 = new PpModuleInfoList();
							if (!moduleInfoList.Contains(lgTask.VcCalibDataModuleName))
							{
								ModuleInfoList2.Add(lgTask.VcCalibDataModuleInfo);
							}
							if (lgTask.VcCalibDataModuleName != lgTask.VcProcDataModuleName && !moduleInfoList.Contains(lgTask.VcProcDataModuleName))
							{
								ModuleInfoList2.Add(lgTask.VcProcessDataModuleInfo);
							}
							// A load happens only when something is missing, so a task that
							// already has both modules is left as it is.
							if (ModuleInfoList2.Count > 0)
							{
								lgVcTask.LoadEmptyProgram(moduleName, ModuleInfoList2, false);
							}
							// The entry point is set on the station-side task, whether or not a
							// program had to be loaded.
							lgTask.Task.EntryPoint = "main";
						}
					}
				}
				catch (Exception exc)
				{
					Helper.OutputLog(pvRsControllerInfo.VirtController.Name + " " + Properties.Resources.OUTPUT_FailedToLoadDefaultProgram + ": ", exc);
				}
			}
		}

		/// <summary>
		/// Replaces the task's program with an empty one named '&lt;station&gt;_&lt;task&gt;'. It
		/// holds the main module, plus the calibration and process-data modules only when the task
		/// currently has them as non-system modules. It does nothing when the controller is missing
		/// or not ready, logs when execution cannot be stopped, and does nothing when Auto cannot
		/// be reached.
		/// </summary>
		public void LoadEmtyProgramInTask(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, bool UnloadProgramFirst)
		{
			// Assumes the task's parent is an Irc5 controller whose parent is the station; these
			// casts throw otherwise.
			ABB.Robotics.RobotStudio.Stations.Station station = (ABB.Robotics.RobotStudio.Stations.Station)RsTask.Parent.Parent;
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(controller.ControllerIndex);
			if (pvRsControllerInfo == null || !pvRsControllerInfo.InReadyMode())
			{
				return;
			}
			if (!pvRsControllerInfo.StopProgramExecution())
			{
				Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, pvRsControllerInfo.VirtController.Name + " " + Properties.Resources.OUTPUT_FailedToLoadPrograms, Properties.Resources.OUTPUT_ControllerNoIn + ": " + ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped);
				return;
			}
			if (pvRsControllerInfo.ForceControllerToAutoMode())
			{
				LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, RsTask.Name);
				ProcessPac.ObjectLogic.LgTask task = new ProcessPac.ObjectLogic.LgTask(RsTask);
				PpModuleInfoList m = lgVcTask.GetModuleInfoList();
				PpModuleInfoList ModuleInfoList = new PpModuleInfoList();
				ModuleInfoList.Add(task.VcMainModuleInfo);
				// Unlike LoadDefaultModulesInVc, a data module is carried over only if it already
				// exists and is not a system module.
				ppModuleInfo byModuleName = m.GetByModuleName(task.VcCalibDataModuleName);
				if (byModuleName != null && !byModuleName.IsSystem)
				{
					ModuleInfoList.Add(task.VcCalibDataModuleInfo);
				}
				// When calibration and process data share one module name, it is added only once.
				if (task.VcCalibDataModuleName != task.VcProcDataModuleName)
				{
					byModuleName = m.GetByModuleName(task.VcProcDataModuleName);
					if (byModuleName != null && !byModuleName.IsSystem)
					{
						ModuleInfoList.Add(task.VcProcessDataModuleInfo);
					}
				}
				string progName = station.Name + "_" + task.Task.Name;
				lgVcTask.LoadEmptyProgram(progName, ModuleInfoList, true);
			}
		}

		/// <summary>
		/// Loads
		/// &lt;BaseDirectory&gt;\HOME\&lt;station&gt;_&lt;task&gt;\&lt;station&gt;_&lt;task&gt;.pgf
		/// into the task and returns the result of the load. Example: station Cell1 and task T_ROB2
		/// give ...\HOME\Cell1_T_ROB2\Cell1_T_ROB2.pgf. Returns false when the controller is not
		/// found, is not ready, or cannot be switched to Auto. Unlike LoadEmtyProgramInTask, it
		/// does not stop execution first.
		/// </summary>
		public bool LoadSavedProgramInTask(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, bool UnloadProgramFirst)
		{
			ABB.Robotics.RobotStudio.Stations.Station station = (ABB.Robotics.RobotStudio.Stations.Station)RsTask.Parent.Parent;
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(controller.ControllerIndex);
			if (pvRsControllerInfo != null && pvRsControllerInfo.InReadyMode() && pvRsControllerInfo.ForceControllerToAutoMode())
			{
				LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, RsTask.Name);
				string progName = station.Name + "_" + RsTask.Name;
				string fileName = controller.GetBaseDirectory() + "\\HOME\\" + progName + "\\" + progName + ".pgf";
				return lgVcTask.LoadProgramFromFile(fileName, false);
			}
			return false;
		}

		/// <summary>
		/// For each listed controller, sets every task's entry point to main and removes the
		/// temporary simulation module named '&lt;station&gt;_&lt;task&gt;'. A null or not-ready
		/// entry ends the whole loop. A controller that cannot reach Auto is skipped without a log.
		/// Nothing runs unless the active project is a Station.
		/// </summary>
		public void RemoveAllTempSimulationModules()
		{
			ABB.Robotics.RobotStudio.Project activeProject = ABB.Robotics.RobotStudio.Project.ActiveProject;
			if (!(activeProject is ABB.Robotics.RobotStudio.Stations.Station station))
			{
				return;
			}
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.List[i];
				if (pvRsControllerInfo == null || !pvRsControllerInfo.InReadyMode())
				{
					break;
				}
				if (!pvRsControllerInfo.ForceControllerToAutoMode())
				{
					continue;
				}
				for (int j = 0; j < pvRsControllerInfo.TaskInfoList.Count; j++)
				{
					// The station-side entry point is set before the virtual task is checked, so
					// it changes even when no matching virtual task exists.
					new ProcessPac.ObjectLogic.LgTask(pvRsControllerInfo.TaskInfoList[j].RsData).Task.EntryPoint = "main";
					LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, pvRsControllerInfo.TaskInfoList[j].TaskName);
					if (lgVcTask.VcTask != null)
					{
						string progName = station.Name + "_" + pvRsControllerInfo.TaskInfoList[j].TaskName;
						lgVcTask.RemovePpTempSimulationModule(progName);
					}
				}
			}
		}

		/// <summary>
		/// Does the same as RemoveAllTempSimulationModules, but for one task. It returns without
		/// doing anything unless the task sits under an Irc5 controller inside a Station. The
		/// controller entry is looked up by the station controller object, not by index.
		/// </summary>
		public void SetEntryPointToMain(ABB.Robotics.RobotStudio.Stations.RsTask rsTask)
		{
			if (!(rsTask.Parent is ABB.Robotics.RobotStudio.Stations.RsIrc5Controller) || !(rsTask.Parent.Parent is ABB.Robotics.RobotStudio.Stations.Station))
			{
				return;
			}
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)rsTask.Parent);
			if (pvRsControllerInfo != null && pvRsControllerInfo.InReadyMode() && pvRsControllerInfo.ForceControllerToAutoMode())
			{
				ProcessPac.ObjectLogic.LgTask lgTask = new ProcessPac.ObjectLogic.LgTask(rsTask);
				lgTask.Task.EntryPoint = "main";
				LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, lgTask.Task.Name);
				if (lgVcTask.VcTask != null)
				{
					string progName = rsTask.Parent.Parent.Name + "_" + lgTask.Task.Name;
					lgVcTask.RemovePpTempSimulationModule(progName);
				}
			}
		}

		/// <summary>
		/// Sets the program name of every task to '&lt;station&gt;_&lt;task&gt;'. Returns true if
		/// at least one task was renamed, and false when there is no station, no controllers, or
		/// every attempt failed. A controller that is null, not ready, or for which
		/// AllTasksNotExecuting is false ends the loop. A controller that cannot reach Auto is
		/// skipped.
		/// </summary>
		public bool SetProgramNameAllTasks()
		{
			ABB.Robotics.RobotStudio.Stations.Station station = Helper.GetStation();
			if (station == null)
			{
				return false;
			}
			bool result = false;
			foreach (PpRsControllerInfo item in RsVirtControllers)
			{
				if (item == null || !item.InReadyMode() || !item.AllTasksNotExecuting())
				{
					break;
				}
				if (!item.ForceControllerToAutoMode())
				{
					continue;
				}
				foreach (PpRsTaskInfo item2 in item.TaskInfoList)
				{
					new ProcessPac.ObjectLogic.LgTask(item2.RsData).Task.EntryPoint = "main";
					LgVcTask lgVcTask = new LgVcTask(item.VirtController, item2.TaskName);
					if (lgVcTask.VcTask != null)
					{
						string text = station.Name + "_" + item2.TaskName;
						// A failed rename is logged at Information level and does not reset a true
						// result from an earlier task.
						if (lgVcTask.SetProgramName(text))
						{
							result = true;
						}
						else
						{
							Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, item.ShortName + " " + item2.TaskName, Properties.Resources.OUTPUT_FailedToSetProgramName + " " + text);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Saves each task in TaskInfoList to
		/// &lt;BaseDirectory&gt;\HOME\&lt;station&gt;_&lt;task&gt; under the module name
		/// '&lt;station&gt;_&lt;task&gt;', logging two information lines for each success. A
		/// SaveProgram call that returns false produces no log here. A null or not-ready entry ends
		/// the loop, and a controller that cannot reach Auto is skipped with a warning.
		/// </summary>
		public void SaveProgramInAllMotionTasks()
		{
			ABB.Robotics.RobotStudio.Project activeProject = ABB.Robotics.RobotStudio.Project.ActiveProject;
			if (!(activeProject is ABB.Robotics.RobotStudio.Stations.Station station))
			{
				return;
			}
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.List[i];
				if (pvRsControllerInfo == null || !pvRsControllerInfo.InReadyMode())
				{
					break;
				}
				if (!pvRsControllerInfo.ForceControllerToAutoMode())
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Warning, Properties.Resources.OUTPUT_FailedToSavePrograms, Properties.Resources.OUTPUT_ControllerNotInAutoMode);
					continue;
				}
				for (int j = 0; j < pvRsControllerInfo.TaskInfoList.Count; j++)
				{
					LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, pvRsControllerInfo.TaskInfoList[j].TaskName);
					if (lgVcTask.VcTask != null)
					{
						string moduleName = station.Name + "_" + pvRsControllerInfo.TaskInfoList[j].TaskName;
						// Example: BaseDirectory C:\VC1, station Cell1 and task T_ROB1 give
						// C:\VC1\HOME\Cell1_T_ROB1.
						string fileName = pvRsControllerInfo.BaseDirectory + "\\HOME\\" + moduleName;
						if (lgVcTask.SaveProgram(fileName, moduleName))
						{
							Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, pvRsControllerInfo.ShortName + " " + pvRsControllerInfo.TaskInfoList[j].TaskName, Properties.Resources.OUTPUT_SavedProgram + ": " + moduleName);
							Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, Properties.Resources.OUTPUT_SavedProgram + ": " + moduleName, "Saved at: " + fileName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like SaveProgramInAllMotionTasks, except that every task is saved to the same Path
		/// argument. Only the module name, '&lt;station&gt;_&lt;task&gt;', differs from one task to
		/// the next.
		/// </summary>
		public void SaveAsProgramInAllMotionTasks(string Path)
		{
			ABB.Robotics.RobotStudio.Project activeProject = ABB.Robotics.RobotStudio.Project.ActiveProject;
			if (!(activeProject is ABB.Robotics.RobotStudio.Stations.Station station))
			{
				return;
			}
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.List[i];
				if (pvRsControllerInfo == null || !pvRsControllerInfo.InReadyMode())
				{
					break;
				}
				if (!pvRsControllerInfo.ForceControllerToAutoMode())
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Warning, Properties.Resources.OUTPUT_FailedToSavePrograms, Properties.Resources.OUTPUT_ControllerNotInAutoMode);
					continue;
				}
				for (int j = 0; j < pvRsControllerInfo.TaskInfoList.Count; j++)
				{
					LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, pvRsControllerInfo.TaskInfoList[j].TaskName);
					if (lgVcTask.VcTask != null)
					{
						string moduleName = station.Name + "_" + pvRsControllerInfo.TaskInfoList[j].TaskName;
						string fileName = Path;
						if (lgVcTask.SaveProgram(fileName, moduleName))
						{
							Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, pvRsControllerInfo.ShortName + " " + pvRsControllerInfo.TaskInfoList[j].TaskName, Properties.Resources.OUTPUT_SavedProgram + ": " + moduleName);
							Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, Properties.Resources.OUTPUT_SavedProgram + ": " + moduleName, "Saved at: " + fileName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false only when a ready controller fails to switch to Auto, which also stops the
		/// loop. A controller that is not ready stops the loop but leaves the result true. An empty
		/// list returns true.
		/// </summary>
		public bool ForceAllControllersToAutoMode()
		{
			bool result = true;
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.List[i];
				if (!pvRsControllerInfo.InReadyMode())
				{
					break;
				}
				if (!pvRsControllerInfo.ForceControllerToAutoMode())
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, Properties.Resources.OUTPUT_Controller + ": " + pvRsControllerInfo.ShortName, " " + Properties.Resources.OUTPUT_ForceControllerToAutoModeFailed);
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Enables or disables the RAPID task with the same name. A missing or not-ready controller
		/// means a silent return. A failed switch to Auto or a failed SetEnable is logged as an
		/// error. A missing virtual task is not logged.
		/// </summary>
		public void SetEnabled(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, bool Enabled)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(controller.ControllerIndex);
			if (pvRsControllerInfo != null && pvRsControllerInfo.InReadyMode())
			{
				if (pvRsControllerInfo.ForceControllerToAutoMode())
				{
					LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, RsTask.Name);
					if (lgVcTask.VcTask != null && !lgVcTask.SetEnable(Enabled))
					{
						Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, pvRsControllerInfo.ShortName + " " + Properties.Resources.OUTPUT_FailedToEnableTask + ": " + RsTask.Name, Properties.Resources.OUTPUT_UnknownProblem);
					}
				}
				else
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, pvRsControllerInfo.ShortName + " " + Properties.Resources.OUTPUT_FailedToEnableTask + ": " + RsTask.Name, Properties.Resources.OUTPUT_ForceControllerToAutoModeFailed);
				}
			}
		}

		/// <summary>
		/// Looks the controller up by base directory, not by index, and needs neither ready mode
		/// nor Auto. Returns false when the controller or task is missing, which callers cannot
		/// tell apart from a disabled task.
		/// </summary>
		public bool IsEnabled(ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController != null)
			{
				ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
				if (task != null)
				{
					return task.Enabled;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares module names exactly, with case mattering, against all of the task's modules.
		/// When CheckSystemModulesOnly is set, only system modules count. Encoded or hidden modules
		/// are not filtered out, and Auto mode is not required.
		/// </summary>
		public bool ContainsModule(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string ModuleName, bool CheckSystemModulesOnly)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController == null)
			{
				return false;
			}
			ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
			if (task == null)
			{
				return false;
			}
			ABB.Robotics.Controllers.RapidDomain.Module[] modules = task.GetModules();
			foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
			{
				if (CheckSystemModulesOnly)
				{
					if (module.IsSystem && module.Name == ModuleName)
					{
						return true;
					}
				}
				else if (module.Name == ModuleName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the named module and returns true only if a later ContainsModule check, over all
		/// module kinds, no longer finds it. A controller that is not found or not ready returns
		/// false. A failed switch to Auto is logged but removal is still attempted.
		/// </summary>
		public bool RemoveModule(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string ModuleName)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(controller.ControllerIndex);
			if (pvRsControllerInfo == null || !pvRsControllerInfo.InReadyMode())
			{
				return false;
			}
			if (!pvRsControllerInfo.ForceControllerToAutoMode())
			{
				Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, pvRsControllerInfo.ShortName + " " + RsTask.Name + " " + Properties.Resources.MSG_FailedToRemoveModule + ": " + ModuleName, Properties.Resources.MSG_ControllerNotInAutoMode);
			}
			LgVcTask lgVcTask = new LgVcTask(pvRsControllerInfo.VirtController, RsTask.Name);
			if (lgVcTask.VcTask != null)
			{
				lgVcTask.RemoveModule(ModuleName);
				// Success is checked by reading the task's modules again, not taken from the
				// RemoveModule call.
				return !ContainsModule(RsTask, ModuleName, false);
			}
			return false;
		}

		/// <summary>
		/// Passes the work to SearchTaskForProcName, so the match ignores case and only non-system,
		/// viewable modules are searched. Returns false when the controller or task is missing.
		/// </summary>
		public bool ContainsProcedure(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string ProcedureName)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController == null)
			{
				return false;
			}
			ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
			if (task == null)
			{
				return false;
			}
			return SearchTaskForProcName(task, ProcedureName);
		}

		/// <summary>
		/// Returns a filled description for the first data symbol of the given type and name in the
		/// task, or null when the controller, task or symbol is not found. See pvGetGenericData for
		/// the search order.
		/// </summary>
		public ProcessPac.ObjectLogic.PpGenericDataDescription GetGenericDatasInTask(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string DataTypeName, string DataName)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController == null)
			{
				return null;
			}
			ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
			if (task == null)
			{
				return null;
			}
			return pvGetGenericData(task, RsTask, DataTypeName, DataName);
		}

		/// <summary>
		/// Copies the values of all generic data types in the virtual task into the station task.
		/// It does nothing when the controller or task is missing.
		/// </summary>
		public void UpdateGenericDatasInTask(ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController == null)
			{
				return;
			}
			ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
			if (task != null)
			{
				UpdateGenericDatas(task, RsTask);
			}
		}

		/// <summary>
		/// Copies one data item, chosen by type, name and storage kind, into the station task.
		/// Returns false when the controller or task is missing or no update succeeded.
		/// </summary>
		public bool UpdateGenericDataInTask(string SystemPath, ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string DataType, string DataName, ABB.Robotics.RobotStudio.Stations.RapidStorageType StorageType)
		{
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController == null)
			{
				return false;
			}
			ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
			if (task == null)
			{
				return false;
			}
			return UpdateGenericData(task, RsTask, DataType, DataName, StorageType);
		}

		/// <summary>
		/// Reads a num by controller index. On any exception in pvReadNum, it returns false and
		/// Value is 0.
		/// </summary>
		public bool GetNumValue(int ControllerIndex, string TaskName, string ModuleName, string VarName, out double Value)
		{
			return pvReadNum(RsVirtControllers.GetVirtController(ControllerIndex), TaskName, ModuleName, VarName, out Value);
		}

		/// <summary>
		/// The scope depends on which names are non-empty. A module name means task plus module,
		/// and then the task name is needed too. A task name alone means task scope. With neither,
		/// the whole controller is searched. Only the empty string counts as not given, so a null
		/// name takes the narrower branch. Example: ("T_ROB1", "", "reg1") reads reg1 at task
		/// scope.
		/// </summary>
		private static bool pvReadNum(ABB.Robotics.Controllers.Controller VirtcController, string TaskName, string ModuleName, string VarName, out double Value)
		{
			bool result = false;
			Value = 0.0;
			try
			{
				ABB.Robotics.Controllers.RapidDomain.Num num = new ABB.Robotics.Controllers.RapidDomain.Num(0.0);
				ABB.Robotics.Controllers.RapidDomain.RapidData rapidData;
				if (ModuleName != string.Empty)
				{
					rapidData = VirtcController.Rapid.GetTask(TaskName).GetModule(ModuleName).GetRapidData(VarName);
				}
				else if (TaskName != string.Empty)
				{
					rapidData = VirtcController.Rapid.GetTask(TaskName).GetRapidData(VarName);
				}
				else
				{
					rapidData = VirtcController.Rapid.GetRapidData(VarName);
				}
				// If the data is not a num, num keeps its 0.0 start value. The method then returns
				// true with Value 0.
				if (rapidData.Value is ABB.Robotics.Controllers.RapidDomain.Num)
				{
					num = (ABB.Robotics.Controllers.RapidDomain.Num)rapidData.Value;
				}
				Value = num.Value;
				result = true;
			}
			catch (Exception ex)
			{
				Helper.OutputLogDebug(TaskName + ": " + ModuleName + " " + Properties.Resources.OUTPUT_Read + ": " + VarName + " " + Properties.Resources.OUTPUT_FAILED, ex);
			}
			return result;
		}

		/// <summary>
		/// Writes a num only when the controller is found, ready and can be switched to Auto. An
		/// Auto failure is logged, while a missing or not-ready controller returns without a log.
		/// </summary>
		public void SetNumValue(int ControllerIndex, string TaskName, string ModuleName, string VarName, double Value)
		{
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(ControllerIndex);
			if (pvRsControllerInfo != null && pvRsControllerInfo.InReadyMode())
			{
				if (pvRsControllerInfo.ForceControllerToAutoMode())
				{
					pvWritedNum(pvRsControllerInfo.VirtController, TaskName, ModuleName, VarName, Value);
				}
				else
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, TaskName + " " + Properties.Resources.OUTPUT_SetNumValueFailed, Properties.Resources.OUTPUT_ControllerNotInAutoMode);
				}
			}
		}

		/// <summary>
		/// Writes Value only if the existing data is a num; any other type is left unchanged
		/// without a log. The two branches do the same work; they differ only in whether mastership
		/// is requested for the write. Only GeneralException is caught here, so other exceptions
		/// reach the caller.
		/// </summary>
		private static void pvWritedNum(ABB.Robotics.Controllers.Controller VirtcController, string TaskName, string ModuleName, string VarName, double Value)
		{
			try
			{
				if (VirtcController.Rapid.IsMaster)
				{
					ABB.Robotics.Controllers.RapidDomain.Num num = new ABB.Robotics.Controllers.RapidDomain.Num(Value);
					ABB.Robotics.Controllers.RapidDomain.RapidData rapidData;
					if (ModuleName != string.Empty)
					{
						rapidData = VirtcController.Rapid.GetTask(TaskName).GetModule(ModuleName).GetRapidData(VarName);
					}
					else if (TaskName != string.Empty)
					{
						rapidData = VirtcController.Rapid.GetTask(TaskName).GetRapidData(VarName);
					}
					else
					{
						rapidData = VirtcController.Rapid.GetRapidData(VarName);
					}
					if (rapidData.Value is ABB.Robotics.Controllers.RapidDomain.Num)
					{
						rapidData.Value = num;
					}
				}
				else
				{
					// Mastership is released when the using block ends.
					using (ABB.Robotics.Controllers.Mastership.Request(VirtcController))
					{
						ABB.Robotics.Controllers.RapidDomain.Num num2 = new ABB.Robotics.Controllers.RapidDomain.Num(Value);
						ABB.Robotics.Controllers.RapidDomain.RapidData rapidData2;
						if (ModuleName != string.Empty)
						{
							rapidData2 = VirtcController.Rapid.GetTask(TaskName).GetModule(ModuleName).GetRapidData(VarName);
						}
						else if (TaskName != string.Empty)
						{
							rapidData2 = VirtcController.Rapid.GetTask(TaskName).GetRapidData(VarName);
						}
						else
						{
							rapidData2 = VirtcController.Rapid.GetRapidData(VarName);
						}
						if (rapidData2.Value is ABB.Robotics.Controllers.RapidDomain.Num)
						{
							rapidData2.Value = num2;
						}
					}
				}
			}
			catch (ABB.Robotics.GeneralException ex)
			{
				Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, TaskName + ": " + ModuleName + " " + Properties.Resources.OUTPUT_Write + ": " + VarName + " " + Properties.Resources.OUTPUT_FAILED, ex.Message);
			}
		}

		/// <summary>
		/// Reads four controller-wide bool arrays at the task's position and returns them in a new
		/// PpArcWeldBlocking. Each read that fails returns false. If the controller is not found,
		/// the object is returned as constructed. No ready or Auto check is made for reading.
		/// </summary>
		public PpArcWeldBlocking GetAwBlockingSetting(ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			int awTaskIndex = GetAwTaskIndex(RsTask.Name);
			PpArcWeldBlocking ppArcWeldBlocking = new PpArcWeldBlocking();
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.ControllerIndex);
			if (virtController != null)
			{
				// Example: task T_ROB2 gives index 1, so item 1 of each array is read.
				ppArcWeldBlocking.BlockAll = pvReadIndexFromBoolArray(virtController, string.Empty, string.Empty, "BlockAllInt", awTaskIndex);
				ppArcWeldBlocking.BlockWelding = pvReadIndexFromBoolArray(virtController, string.Empty, string.Empty, "BlockWeldingInt", awTaskIndex);
				ppArcWeldBlocking.BlockWeaving = pvReadIndexFromBoolArray(virtController, string.Empty, string.Empty, "BlockWeavingInt", awTaskIndex);
				ppArcWeldBlocking.BlockTracking = pvReadIndexFromBoolArray(virtController, string.Empty, string.Empty, "BlockTrackingInt", awTaskIndex);
			}
			return ppArcWeldBlocking;
		}

		/// <summary>
		/// Uses the same scope rules as pvReadNum. The item at ArrayIndex is cast to Bool, so a
		/// non-bool element or an index out of range throws, is logged, and gives false.
		/// </summary>
		private static bool pvReadIndexFromBoolArray(ABB.Robotics.Controllers.Controller VirtcController, string TaskName, string ModuleName, string VarName, int ArrayIndex)
		{
			bool result = false;
			try
			{
				ABB.Robotics.Controllers.RapidDomain.RapidData rapidData;
				if (ModuleName != string.Empty)
				{
					rapidData = VirtcController.Rapid.GetTask(TaskName).GetModule(ModuleName).GetRapidData(VarName);
				}
				else if (TaskName != string.Empty)
				{
					rapidData = VirtcController.Rapid.GetTask(TaskName).GetRapidData(VarName);
				}
				else
				{
					rapidData = VirtcController.Rapid.GetRapidData(VarName);
				}
				ABB.Robotics.Controllers.RapidDomain.Bool boolean = default(ABB.Robotics.Controllers.RapidDomain.Bool);
				boolean = (ABB.Robotics.Controllers.RapidDomain.Bool)rapidData.ReadItem(ArrayIndex);
				result = boolean.ToBoolean();
			}
			catch (Exception ex)
			{
				Helper.OutputLog(TaskName + ": " + ModuleName + " " + Properties.Resources.OUTPUT_Read + " " + VarName + " " + Properties.Resources.OUTPUT_FAILED + ": ", ex);
			}
			return result;
		}

		/// <summary>
		/// Writes the four block flags at the task's position, needing a ready controller that can
		/// be switched to Auto. Each write is separate, so one failed write does not stop the
		/// others.
		/// </summary>
		public void SetAwBlockingSetting(ABB.Robotics.RobotStudio.Stations.RsTask RsTask, PpArcWeldBlocking BlockSetting)
		{
			int awTaskIndex = GetAwTaskIndex(RsTask.Name);
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			PpRsControllerInfo pvRsControllerInfo = RsVirtControllers.FindRsControllerInfo(controller.ControllerIndex);
			if (pvRsControllerInfo != null && pvRsControllerInfo.InReadyMode())
			{
				if (pvRsControllerInfo.ForceControllerToAutoMode())
				{
					pvWriteIndexToBoolArray(pvRsControllerInfo.VirtController, string.Empty, string.Empty, "BlockAllInt", BlockSetting.BlockAll, awTaskIndex);
					pvWriteIndexToBoolArray(pvRsControllerInfo.VirtController, string.Empty, string.Empty, "BlockWeldingInt", BlockSetting.BlockWelding, awTaskIndex);
					pvWriteIndexToBoolArray(pvRsControllerInfo.VirtController, string.Empty, string.Empty, "BlockWeavingInt", BlockSetting.BlockWeaving, awTaskIndex);
					pvWriteIndexToBoolArray(pvRsControllerInfo.VirtController, string.Empty, string.Empty, "BlockTrackingInt", BlockSetting.BlockTracking, awTaskIndex);
				}
				else
				{
					Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Error, RsTask.Name + " " + Properties.Resources.OUTPUT_SetAwBlockingSettingFailed, Properties.Resources.OUTPUT_ControllerNotInAutoMode);
				}
			}
		}

		/// <summary>
		/// Uses the same scope and mastership pattern as pvWritedNum, but does not check the
		/// existing type before WriteItem, and every exception is caught and logged.
		/// </summary>
		private static void pvWriteIndexToBoolArray(ABB.Robotics.Controllers.Controller VirtcController, string TaskName, string ModuleName, string VarName, bool BoolValue, int ArrayIndex)
		{
			try
			{
				if (VirtcController.Rapid.IsMaster)
				{
					ABB.Robotics.Controllers.RapidDomain.Bool value = new ABB.Robotics.Controllers.RapidDomain.Bool(BoolValue);
					ABB.Robotics.Controllers.RapidDomain.RapidData rapidData;
					if (ModuleName != string.Empty)
					{
						rapidData = VirtcController.Rapid.GetTask(TaskName).GetModule(ModuleName).GetRapidData(VarName);
					}
					else if (TaskName != string.Empty)
					{
						rapidData = VirtcController.Rapid.GetTask(TaskName).GetRapidData(VarName);
					}
					else
					{
						rapidData = VirtcController.Rapid.GetRapidData(VarName);
					}
					rapidData.WriteItem(value, ArrayIndex);
				}
				else
				{
					using (ABB.Robotics.Controllers.Mastership.Request(VirtcController))
					{
						ABB.Robotics.Controllers.RapidDomain.Bool value2 = new ABB.Robotics.Controllers.RapidDomain.Bool(BoolValue);
						ABB.Robotics.Controllers.RapidDomain.RapidData rapidData2;
						if (ModuleName != string.Empty)
						{
							rapidData2 = VirtcController.Rapid.GetTask(TaskName).GetModule(ModuleName).GetRapidData(VarName);
						}
						else if (TaskName != string.Empty)
						{
							rapidData2 = VirtcController.Rapid.GetTask(TaskName).GetRapidData(VarName);
						}
						else
						{
							rapidData2 = VirtcController.Rapid.GetRapidData(VarName);
						}
						rapidData2.WriteItem(value2, ArrayIndex);
					}
				}
			}
			catch (Exception ex)
			{
				Helper.OutputLog(TaskName + ": " + ModuleName + " " + Properties.Resources.OUTPUT_Write + " " + VarName + " " + Properties.Resources.OUTPUT_FAILED + ": ", ex);
			}
		}

		/// <summary>
		/// Maps T_ROB2, T_ROB3 and T_ROB4 to 1, 2 and 3. Every other name, including T_ROB1, a
		/// differently cased name or an unknown name, maps to 0.
		/// </summary>
		public static int GetAwTaskIndex(string TaskName)
		{
			return TaskName switch
			{
				"T_ROB2" => 1, 
				"T_ROB3" => 2, 
				"T_ROB4" => 3, 
				_ => 0, 
			};
		}

		/// <summary>
		/// Lists every module of the task with its name and IsSystem flag. The third flag is false
		/// for encoded, no-view, read-only or view-only modules and true for all others. The list
		/// is empty when the controller or task is missing.
		/// </summary>
		public PpModuleInfoList GetModuleList(ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			PpModuleInfoList ppModuleInfoList = new PpModuleInfoList();
			ProcessPac.ObjectLogic.LgController controller = new ProcessPac.ObjectLogic.LgController((ABB.Robotics.RobotStudio.Stations.RsIrc5Controller)RsTask.Parent);
			ABB.Robotics.Controllers.Controller virtController = RsVirtControllers.GetVirtController(controller.GetBaseDirectory());
			if (virtController != null)
			{
				ABB.Robotics.Controllers.RapidDomain.Task task = FindTaskByName(virtController, RsTask.Name);
				if (task != null)
				{
					ABB.Robotics.Controllers.RapidDomain.Module[] modules = task.GetModules();
					foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
					{
						if (module.IsEncoded || module.IsNoView || module.IsReadOnly || module.IsViewOnly)
						{
							ppModuleInfoList.Add(new ppModuleInfo(module.Name, module.IsSystem, false));
						}
						else
						{
							ppModuleInfoList.Add(new ppModuleInfo(module.Name, module.IsSystem, true));
						}
					}
				}
			}
			return ppModuleInfoList;
		}

		/// <summary>
		/// Linear search with an exact match, where case matters. Returns the first task with the
		/// name, or null. Controller must not be null.
		/// </summary>
		public static ABB.Robotics.Controllers.RapidDomain.Task FindTaskByName(ABB.Robotics.Controllers.Controller Controller, string TaskName)
		{
			ABB.Robotics.Controllers.RapidDomain.Task[] tasks = Controller.Rapid.GetTasks();
			for (int i = 0; i < tasks.Length; i++)
			{
				if (tasks[i].Name == TaskName)
				{
					return tasks[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Scans the modules in order and, within each module, searches constants, then
		/// persistents, then variables. It returns the first symbol whose name exactly equals
		/// DataName. The storage code is set by the pass (0, 2 or 3), so a persistent found here is
		/// always stored as 2. Returns null if nothing matches.
		/// </summary>
		private ProcessPac.ObjectLogic.PpGenericDataDescription pvGetGenericData(ABB.Robotics.Controllers.RapidDomain.Task Task, ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string DataType, string DataName)
		{
			ABB.Robotics.Controllers.RapidDomain.Module[] modules = Task.GetModules();
			foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
			{
				if (module.IsEncoded || module.IsNoView || module.IsReadOnly || module.IsViewOnly)
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rapidSymbolSearchProperties = new ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties();
				rapidSymbolSearchProperties.SearchMethod = ABB.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Block;
				rapidSymbolSearchProperties.GlobalSymbols = true;
				rapidSymbolSearchProperties.Recursive = false;
				int num = 0;
				// Three passes over the same module; j picks the symbol kind and the storage code
				// that goes with it.
				for (int j = 0; j < 3; j++)
				{
					switch (j)
					{
					case 0:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Constant;
						num = 0;
						break;
					case 1:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
						num = 2;
						break;
					case 2:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Variable;
						num = 3;
						break;
					}
					ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] rapidSymbolsInModule = GetRapidSymbolsInModule(module, rapidSymbolSearchProperties, DataType);
					if (rapidSymbolsInModule == null)
					{
						continue;
					}
					ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array = rapidSymbolsInModule;
					foreach (ABB.Robotics.Controllers.RapidDomain.RapidSymbol rapidSymbol in array)
					{
						if (!(rapidSymbol.Name != DataName))
						{
							try
							{
								ABB.Robotics.Controllers.RapidDomain.RapidData rapidData = module.GetRapidData(rapidSymbol.Name);
								ProcessPac.ObjectLogic.PpGenericDataDescription ppGenericDataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(DataType);
								ppGenericDataDescription.DataName = DataName;
								ppGenericDataDescription.RapidStorageType = num;
								// Variables are read through GetRapidDataStringValue, so an
								// unreadable value becomes an empty string instead of ending the
								// search.
								if (num == 3)
								{
									ppGenericDataDescription.Expression = GetRapidDataStringValue(rapidData);
								}
								else
								{
									// For constants and persistents, a failed read throws, is
									// logged at debug level, and the search goes on with the next
									// symbol.
									ppGenericDataDescription.Expression = rapidData.StringValue;
								}
								ppGenericDataDescription.ModuleName = module.Name;
								return ppGenericDataDescription;
							}
							catch (Exception ex)
							{
								Helper.OutputLogDebug(Task.Name + " UpdateGenericData Error: ", ex);
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the data's StringValue, or an empty string if reading it throws.
		/// </summary>
		private string GetRapidDataStringValue(ABB.Robotics.Controllers.RapidDomain.RapidData rd)
		{
			string result = string.Empty;
			try
			{
				result = rd.StringValue;
				return result;
			}
			catch
			{
				return result;
			}
		}

		/// <summary>
		/// Maps StorageType to a symbol kind: Constant, Persistent or TaskPersistent, Variable, and
		/// Persistent for any other value. Each module symbol named DataName is passed to
		/// CreateGenericData.UpdateGenericData. Returns true if at least one update succeeded, so a
		/// name found in several modules is updated several times.
		/// </summary>
		private bool UpdateGenericData(ABB.Robotics.Controllers.RapidDomain.Task Task, ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string DataType, string DataName, ABB.Robotics.RobotStudio.Stations.RapidStorageType StorageType)
		{
			bool result = false;
			ProcessPac.GenericData.CreateGenericData createGenericData = new ProcessPac.GenericData.CreateGenericData(RsTask);
			ABB.Robotics.Controllers.RapidDomain.Module[] modules = Task.GetModules();
			foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
			{
				if (module.IsEncoded || module.IsNoView || module.IsReadOnly || module.IsViewOnly)
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rapidSymbolSearchProperties = new ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties();
				rapidSymbolSearchProperties.SearchMethod = ABB.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Block;
				rapidSymbolSearchProperties.GlobalSymbols = true;
				rapidSymbolSearchProperties.Recursive = false;
				switch (StorageType)
				{
				case ABB.Robotics.RobotStudio.Stations.RapidStorageType.Constant:
					rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Constant;
					break;
				case ABB.Robotics.RobotStudio.Stations.RapidStorageType.Persistent:
				case ABB.Robotics.RobotStudio.Stations.RapidStorageType.TaskPersistent:
					rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
					break;
				case ABB.Robotics.RobotStudio.Stations.RapidStorageType.Variable:
					rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Variable;
					break;
				default:
					rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
					break;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] rapidSymbolsInModule = GetRapidSymbolsInModule(module, rapidSymbolSearchProperties, DataType);
				if (rapidSymbolsInModule == null)
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array = rapidSymbolsInModule;
				foreach (ABB.Robotics.Controllers.RapidDomain.RapidSymbol rapidSymbol in array)
				{
					if (rapidSymbol.Name == DataName)
					{
						try
						{
							ABB.Robotics.Controllers.RapidDomain.RapidData rapidData = module.GetRapidData(rapidSymbol.Name);
							ProcessPac.ObjectLogic.PpGenericDataDescription ppGenericDataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(DataType);
							if (rapidSymbolSearchProperties.Types == ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent)
							{
								if (rapidData.IsTaskPers)
								{
									ppGenericDataDescription.RapidStorageType = 2;
								}
								else
								{
									ppGenericDataDescription.RapidStorageType = 1;
								}
							}
							ppGenericDataDescription.DataName = DataName;
							ppGenericDataDescription.RapidStorageType = (int)StorageType;
							ppGenericDataDescription.Expression = rapidData.StringValue;
							ppGenericDataDescription.ModuleName = module.Name;
							if (createGenericData.UpdateGenericData(ppGenericDataDescription, module.IsSystem))
							{
								result = true;
							}
							else
							{
								// A rejected update is logged at Information level and does not
								// change result.
								Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, Properties.Resources.OUTPUT_FailedToUpdated + ": " + Task.Name + " ", module.Name + " " + ppGenericDataDescription.DataType + " " + rapidSymbol.Name.ToString() + ":=" + rapidData.StringValue.ToString());
							}
						}
						catch (Exception ex)
						{
							Helper.OutputLogDebug(Task.Name + " UpdateGenericData Error: ", ex);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Calls UpdateGenericDatasPerType once for each distinct data type in the default list,
		/// comparing in lower case. robtarget and jointtarget are put in first, so they are never
		/// processed here. Example: types num, Num and robtarget lead to one call, for num.
		/// </summary>
		private void UpdateGenericDatas(ABB.Robotics.Controllers.RapidDomain.Task Task, ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			arrayList.Add("robtarget");
			arrayList.Add("jointtarget");
			for (int i = 0; i < ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.List.Count; i++)
			{
				ProcessPac.ObjectLogic.PpGenericDataDescription ppGenericDataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.List[i];
				if (!arrayList.Contains(ppGenericDataDescription.DataType.ToLower()))
				{
					UpdateGenericDatasPerType(Task, RsTask, ppGenericDataDescription.DataType);
					arrayList.Add(ppGenericDataDescription.DataType.ToLower());
				}
			}
		}

		/// <summary>
		/// For every viewable module except LINKEDM, sends each constant, persistent and variable
		/// of DataType to the station task. One description object is reused for a whole module and
		/// overwritten before each update, so each UpdateGenericData call gets the values of the
		/// current symbol.
		/// </summary>
		private void UpdateGenericDatasPerType(ABB.Robotics.Controllers.RapidDomain.Task Task, ABB.Robotics.RobotStudio.Stations.RsTask RsTask, string DataType)
		{
			ABB.Robotics.Controllers.RapidDomain.Module[] modules = Task.GetModules();
			foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
			{
				if (module.IsEncoded || module.IsNoView || module.IsReadOnly || module.IsViewOnly || module.Name == "LINKEDM")
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rapidSymbolSearchProperties = new ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties();
				rapidSymbolSearchProperties.SearchMethod = ABB.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Block;
				rapidSymbolSearchProperties.GlobalSymbols = true;
				rapidSymbolSearchProperties.Recursive = false;
				ProcessPac.GenericData.CreateGenericData createGenericData = new ProcessPac.GenericData.CreateGenericData(RsTask);
				ProcessPac.ObjectLogic.PpGenericDataDescription ppGenericDataDescription = ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(DataType);
				// Storage codes used here: 0 constant, 1 persistent, 2 task persistent, 3
				// variable. The persistent pass starts at 2, and that value is replaced for each
				// symbol below.
				for (int j = 0; j < 3; j++)
				{
					switch (j)
					{
					case 0:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Constant;
						ppGenericDataDescription.RapidStorageType = 0;
						break;
					case 1:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
						ppGenericDataDescription.RapidStorageType = 2;
						break;
					case 2:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Variable;
						ppGenericDataDescription.RapidStorageType = 3;
						break;
					}
					ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] rapidSymbolsInModule = GetRapidSymbolsInModule(module, rapidSymbolSearchProperties, DataType);
					if (rapidSymbolsInModule == null)
					{
						continue;
					}
					ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array = rapidSymbolsInModule;
					foreach (ABB.Robotics.Controllers.RapidDomain.RapidSymbol rapidSymbol in array)
					{
						try
						{
							ABB.Robotics.Controllers.RapidDomain.RapidData rapidData = module.GetRapidData(rapidSymbol.Name);
							// Persistents are split by IsTaskPers: 2 for a task persistent, 1 for
							// any other.
							if (rapidSymbolSearchProperties.Types == ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent)
							{
								if (rapidData.IsTaskPers)
								{
									ppGenericDataDescription.RapidStorageType = 2;
								}
								else
								{
									ppGenericDataDescription.RapidStorageType = 1;
								}
							}
							ppGenericDataDescription.DataName = rapidSymbol.Name;
							ppGenericDataDescription.Expression = rapidData.StringValue;
							ppGenericDataDescription.ModuleName = module.Name;
							// A rejected update is logged; an exception for one symbol is logged
							// at debug level and the loop goes on.
							if (!createGenericData.UpdateGenericData(ppGenericDataDescription, module.IsSystem))
							{
								Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, Properties.Resources.OUTPUT_FailedToUpdated + ": " + Task.Name + " ", module.Name + " " + ppGenericDataDescription.DataType + " " + rapidSymbol.Name.ToString() + ":=" + rapidData.StringValue.ToString());
							}
						}
						catch (Exception ex)
						{
							Helper.OutputLogDebug(Task.Name + " UpdateGenericData Error: ", ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Drives the search from the default list entries marked CanBeModifed, using each entry's
		/// own storage code to choose the symbol kind (0 constant, 1 or 2 persistent, 3 variable,
		/// other persistent). It writes the found values straight into those shared list entries,
		/// not into copies.
		/// </summary>
		private void UpdateGenericDatasXX(ABB.Robotics.Controllers.RapidDomain.Task Task, ABB.Robotics.RobotStudio.Stations.RsTask RsTask)
		{
			ABB.Robotics.Controllers.RapidDomain.Module[] modules = Task.GetModules();
			foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
			{
				if (module.IsEncoded || module.IsNoView || module.IsReadOnly || module.IsViewOnly)
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rapidSymbolSearchProperties = new ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties();
				rapidSymbolSearchProperties.SearchMethod = ABB.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Block;
				rapidSymbolSearchProperties.GlobalSymbols = true;
				rapidSymbolSearchProperties.Recursive = false;
				ProcessPac.GenericData.CreateGenericData createGenericData = new ProcessPac.GenericData.CreateGenericData(RsTask);
				foreach (ProcessPac.ObjectLogic.PpGenericDataDescription item in ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.List)
				{
					if (!item.CanBeModifed)
					{
						continue;
					}
					switch (item.RapidStorageType)
					{
					case 0:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Constant;
						break;
					case 1:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
						break;
					case 2:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
						break;
					case 3:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Variable;
						break;
					default:
						rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent;
						break;
					}
					ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] rapidSymbolsInModule = GetRapidSymbolsInModule(module, rapidSymbolSearchProperties, item.DataType);
					if (rapidSymbolsInModule == null)
					{
						continue;
					}
					ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array = rapidSymbolsInModule;
					foreach (ABB.Robotics.Controllers.RapidDomain.RapidSymbol rapidSymbol in array)
					{
						try
						{
							ABB.Robotics.Controllers.RapidDomain.RapidData rapidData = module.GetRapidData(rapidSymbol.Name);
							if (rapidSymbolSearchProperties.Types == ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Persistent)
							{
								if (rapidData.IsTaskPers)
								{
									item.RapidStorageType = 2;
								}
								else
								{
									item.RapidStorageType = 1;
								}
							}
							item.DataName = rapidSymbol.Name;
							item.Expression = rapidData.StringValue;
							item.ModuleName = module.Name;
							if (!createGenericData.UpdateGenericData(item, module.IsSystem))
							{
								Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, Properties.Resources.OUTPUT_FailedToUpdated + ": " + Task.Name + " ", module.Name + " " + item.DataType + " " + rapidSymbol.Name.ToString() + ":=" + rapidData.StringValue.ToString());
							}
						}
						catch (Exception ex)
						{
							Helper.OutputLogDebug(Task.Name + " UpdateGenericData Error: ", ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Matches procedure names, ignoring case, over the non-system, viewable modules of the
		/// task. It logs every procedure it finds at Information level and keeps scanning after a
		/// match, so the log always covers all such modules.
		/// </summary>
		private bool SearchTaskForProcName(ABB.Robotics.Controllers.RapidDomain.Task Task, string ProcedureName)
		{
			bool result = false;
			ABB.Robotics.Controllers.RapidDomain.Module[] modules = Task.GetModules();
			foreach (ABB.Robotics.Controllers.RapidDomain.Module module in modules)
			{
				if (module.IsEncoded || module.IsNoView || module.IsReadOnly || module.IsViewOnly || module.IsSystem)
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rapidSymbolSearchProperties = new ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties();
				rapidSymbolSearchProperties.SearchMethod = ABB.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Block;
				rapidSymbolSearchProperties.GlobalSymbols = true;
				rapidSymbolSearchProperties.Recursive = false;
				rapidSymbolSearchProperties.Types = ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Procedure;
				// An empty DataType is passed as the type filter, leaving the search to the
				// Procedure symbol kind set above.
				ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] rapidSymbolsInModule = GetRapidSymbolsInModule(module, rapidSymbolSearchProperties, string.Empty);
				if (rapidSymbolsInModule == null)
				{
					continue;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array = rapidSymbolsInModule;
				foreach (ABB.Robotics.Controllers.RapidDomain.RapidSymbol rapidSymbol in array)
				{
					try
					{
						Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Information, Properties.Resources.OUTPUT_Found + ": " + Task.Name + " ", module.Name + " " + rapidSymbol.Name.ToString());
						if (rapidSymbol.Name.ToLower() == ProcedureName.ToLower())
						{
							result = true;
						}
					}
					catch (Exception ex)
					{
						Helper.OutputLogDebug(Task.Name + " SearchTaskForProcName Error: ", ex);
					}
				}
			}
			return result;
		}

		private void GetArcProc(ABB.Robotics.Controllers.RapidDomain.Task Task)
		{
		}

		private void SearchInstructionsInMMC(ABB.Robotics.Controllers.Controller Cont)
		{
		}

		/// <summary>
		/// Searches routines in task scope whose names match the pattern arc.* and logs the
		/// procedures among them at debug level. Any failure, for the whole search or for one
		/// symbol, is logged at debug level and not rethrown.
		/// </summary>
		private void SearchInstructions(ABB.Robotics.Controllers.RapidDomain.Task Task)
		{
			try
			{
				ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rapidSymbolSearchProperties = ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties.CreateDefaultForRoutine(false);
				rapidSymbolSearchProperties.GlobalSymbols = true;
				rapidSymbolSearchProperties.SearchMethod = ABB.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Scope;
				string pattern = "arc.*";
				ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array = Task.SearchRapidSymbol(rapidSymbolSearchProperties, pattern);
				if (array == null)
				{
					return;
				}
				ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] array2 = array;
				foreach (ABB.Robotics.Controllers.RapidDomain.RapidSymbol rapidSymbol in array2)
				{
					try
					{
						if (rapidSymbol.Type == ABB.Robotics.Controllers.RapidDomain.SymbolTypes.Procedure)
						{
							Helper.OutputLogDebug("SearchInstructions", "Name: " + rapidSymbol.Name + " Type: " + rapidSymbol.Type.ToString());
						}
					}
					catch (Exception ex)
					{
						Helper.OutputLogDebug(Task.Name + " SearchInstructions ", ex);
					}
				}
			}
			catch (Exception ex2)
			{
				Helper.OutputLogDebug(Task.Name + " SearchInstructions ", ex2);
			}
		}

		/// <summary>
		/// Calls SearchRapidSymbol with DataType as the type filter and an empty name pattern. Any
		/// exception becomes null, which every caller here treats as no symbols and skips that
		/// module or pass.
		/// </summary>
		public static ABB.Robotics.Controllers.RapidDomain.RapidSymbol[] GetRapidSymbolsInModule(ABB.Robotics.Controllers.RapidDomain.Module Module, ABB.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties SearchProperties, string DataType)
		{
			try
			{
				return Module.SearchRapidSymbol(SearchProperties, DataType, string.Empty);
			}
			catch
			{
				return null;
			}
		}
	}
}
