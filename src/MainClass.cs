using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac;
using ProcessPac.CAPI;
using ProcessPac.OtherForms;
using ProcessPac.OtherControls;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.TreeViewNodeData;


namespace ProcessPac
{
	[Serializable]
	public partial class MainClass : HostedAddInBase
	{
		private const string cLicenseIdArcWeld = "ArcWeld_PowerPac";
		private const string cLicenseVersionNumber = "5.61";

		public const string cTopMenuArcWeldAppName = "TOPMENU_ARCWELD_APPNAME";
		private const string cTopMenuArcWeldHelp = "TOPMENU_ARCWELD_HELP";
		private const string cTopMenuAboutArcWeld = "TOPMENU_ABOUT_ARCWELD";

		public static RibbonTab RibbonTab = null;
		public const string cRibbonTabNameOfPP = "Ribbon_Tab_ArcWeld";
		private const string cRibbonGroupGeneral = "Ribbon_Group_General";
		private const string cRibbonGeneralHelp = "Ribbon_General_Help";
		private const string cRibbonGeneralHelpContents = "Ribbon_General_Help_Contents";
		private const string cRibbonGeneralHelpAbout = "Ribbon_General_Help_About";

		private const string cRibbonGroupCreate = "Ribbon_Group_Create";
		private const string cRibbonCreatePartProgram = "Ribbon_Create_Part";
		private const string cRibbonCreateProcessPath = "Ribbon_Create_ProcessPath";
		private const string cRibbonCreateSetUpPath = "Ribbon_Create_SetupPath";
		private const string cRibbonCreateServicePath = "Ribbon_Create_ServicePath";

		private const string cRibbonGroupVC = "Ribbon_Group_VC";
		private const string cRibbonVCSaveProgram = "Ribbon_VC_SaveProgram";
		private const string cRibbonVCSaveAsProgram = "Ribbon_VC_SaveAsProgram";
		private const string cRibbonVCOptions = "Ribbon_VC_Options";

		private const string cRibbonGroupTask = "Ribbon_Group_Task";
		private const string cRibbonVCEmptyVC = "Ribbon_VC_EmptyVC";
		private const string cRibbonTaskDataManager = "Ribbon_Task_DM";
		private const string cRibbonTaskVirtualArc = "Ribbon_Task_VirtualArc";

		private const string cRibbonGroupUtility = "Ribbon_Group_Utility";
		// Form ID in AddInManager2.xml must match what is used in code
		public static ToolWindow m_BrowserToolWindow = null;
		private const string cIdPathViewForm = "ARCWELD_PATH_VIEW_FORM";
		public static ToolWindow m_PathViewToolWindow = null;

		//System commands to the host application
		private static CommandBarButton m_createPartBtn = null;
		private static CommandBarButton m_createPartWithSettingsBtn = null;
		private static CommandBarButton m_createProcessPathBtn = null;
		private static CommandBarButton m_createSetupBtn = null;
		private static CommandBarButton m_createSetupWithSettingsBtn = null;
		private static CommandBarButton m_createServiceBtn = null;
		private static CommandBarButton m_createServiceWithSettingsBtn = null;
		private static CommandBarButton m_createPathFileBtn = null;

		public CommandBarButton btnFreeHandMove = null;
		public CommandBarButton btnFreeHandRotate = null;
		public CommandBarButton btnUtilityToolViewTop = null;
		public CommandBarButton btnUtilityToolViewRight = null;
		public CommandBarButton btnUtilityToolViewFront = null;
		public CommandBarButton btnFreeHandJogJoint = null;
		public CommandBarButton btnFreeHandJogLinear = null;
		public CommandBarButton btnFreeHandJogReorient = null;
		public CommandBarComboBox cmbFreeHandReference = null;

		private static RibbonGroup RibbonGroupTask = null;


		public static AppSettings AppSettings = null;
		public static VC myVc = null;

		private static System.Windows.Forms.Timer tiInitMyVc;
		private static System.Windows.Forms.Timer closeAWPP;
		private static bool _LicenseInfoDisplayed = false;
		private static string _ExpirationDate = string.Empty;

		private static bool _AWPP_Loading = false;
		private static bool _AWPP_UnLoading = false;
		private static bool isDataManagerWindowOpen = false;
		/// <summary>
		/// Captured when the object is created and read again in OnLoad.
		/// </summary>
		public IDictionary EnvironmentVariables = System.Environment.GetEnvironmentVariables();
		public static bool IsDataManagerWindowOpen
		{
			get { return isDataManagerWindowOpen; }
			set { isDataManagerWindowOpen = value; }
		}

		#region Virtual Arc		
		public enum eVirtualArcAction { Non, Starting, LoadingCase, Running };
		#endregion	

		#region HostedAddInBase Overrides
		public override void OnLoad()
		{
			//Makes sure any logger output is put under the ProcessTab name
			if (!Logger.CategoryCaptions.ContainsKey(UIHelper.TextApplicationName))
			{
				Logger.CategoryCaptions.Add(UIHelper.TextApplicationName, UIHelper.TextApplicationName);
			}

			Helper.OutputLog(LogMessageSeverity.Information,
				Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": ",
				Properties.Resources.ARC_WELD_POWERPAC_LOADED);

			EnvironmentVariables = System.Environment.GetEnvironmentVariables();
		}//End of OnLoad

		public override bool OnActivate()
		{
			try
			{
				// Reset on each activation so the licence warning or expiry lookup below happens
				// once per activation.
				_LicenseInfoDisplayed = false;

				//Check if license is found...
				if (!pvLicenseValid(cLicenseIdArcWeld, cLicenseVersionNumber))
				{
					return false;
				}

				closeAWPP = new System.Windows.Forms.Timer();
				closeAWPP.Enabled = false;
				closeAWPP.Tick += new EventHandler(closeAWPP_Tick);

				tiInitMyVc = new System.Windows.Forms.Timer();
				tiInitMyVc.Interval = 10000;
				tiInitMyVc.Enabled = false;
				tiInitMyVc.Tick += new EventHandler(tiInitMyVc_Tick);

				// Short-circuits, so the tab windows are created only after the ribbon was added.
				// If either step fails, setup is skipped, yet OnActivate still returns true. Only
				// a failed licence check or an exception that escapes gives false.
				if (pvAddProcessPacRibbon() && pvAddProcessPacTabWindows())
				{
					AppSettings = new AppSettings();

					pvInitProcessToolMenu();
					Project.ActiveProjectChanged += Project_ActiveProjectChanged;//Requires a few seconds to completely activate.
					UIEnvironment.ActiveRibbonTabChanged += UIEnvironment_ActiveRibbonTabChanged;
					AddUIEnvironmentUpdateEvent();
					// Set after the events are hooked. While it is true, cmd_ExecuteCommand
					// ignores commands and CanActivate refuses.
					_AWPP_Loading = true;
					// Paired with UndoStepEnd in the finally block, so the undo step is closed
					// even when loading throws.
					Helper.UndoStepStart(UIHelper.TextApplicationName + " Load", false);

					Helper.StartProgressBar();
					try
					{
						AppSettings.LoadAppSettings();

						//========================================
						//Create the VC object
						if (myVc == null)
						{
							myVc = new VC();
							myVc.ControllerDisconnected += new VC.VCEventHandler(myVc_ControllerDisconnected);
						}

						//Try to scan for VCs already active
						if (myVc.RsVirtControllers.List.Count == 0)
						{
							myVc.InitScanner();
						}

						if (myVc.UpdateControllerInfo())
						{
							myVc.LoadDefaultModulesInVc();

							PpBrowser path_new = new PpBrowser();
							UIManager.Browser = path_new;
							path_new.Name = cTopMenuArcWeldAppName;
							// The control's Name is the marker later checks use to tell the real
							// browser from the EmptyControl placeholder.
							m_BrowserToolWindow.Control = path_new;
							m_BrowserToolWindow.VisibleLocked = false;
							m_BrowserToolWindow.Visible = true;
							path_new.FormIsActive = true;
							Helper.SetWindowActive(m_BrowserToolWindow);

							// Keeps the output window from jumping forward on errors while the tab
							// is loaded. It is set back to true in pvCloseProcessPac.
							Options.SetValue("RobotStudio", "OutputWindow.ActivateOnError", false);

							m_BrowserToolWindow.VisibleChanged += m_BrowserToolWindow_VisibleChanged;
							m_PathViewToolWindow.VisibleChanged += m_PathViewToolWindow_VisibleChanged;

							//Must be last
							UIManager.LoadWindowConfiguration();
						}
						else
						{
							//Current VC is not responding then rebuild whole Arc Weld PowerPac
							pvAWPPResetAll();
						}

						// Reached on both the success and the reset path, so the tab is selected
						// either way.
						UIEnvironment.ActiveRibbonTab = RibbonTab;
					}
					catch (Exception ex)
					{
						Helper.OutputLog(Properties.Resources.TOPMENU_ARCWELD_APPNAME, ex);
						pvAWPPResetAll();
					}
					finally
					{
						Helper.StopProgressBar();
						Helper.UndoStepEnd(true);
					}
				}//End of If

				_AWPP_Loading = false;
				return true;
			}//End of Try
			catch
			{
				try
				{
					//Revert the Ribbon changes done
					pvCloseProcessPac(false, true);

					//Revert ProcessTab
					if (RibbonTab != null)
					{
						// Removes the tab by its id rather than through RibbonTab, so the lookup
						// goes by the name the tab was registered under.
						UIEnvironment.RibbonTabs.Remove(UIEnvironment.RibbonTabs[cRibbonTabNameOfPP]);
					}

					RibbonTab = null;

					//Clean up the VC object
					myVc = null;

					Helper.OutputLog(LogMessageSeverity.Error,
						Properties.Resources.TOPMENU_ARCWELD_APPNAME,
						Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": Failed to activate");

				}//End of Try
				catch (Exception ex)
				{
					Helper.OutputLog(Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": Failed to activate", ex);
				}//End of Catch

				return false;
			}//End of Catch
		}//End of OnActivate

		//-----

		public override bool OnDeactivate()
		{
			try
			{
				_AWPP_UnLoading = true;

				if (m_BrowserToolWindow != null)
				{
					// Closing is done only when the real browser is loaded, so a tab that never
					// finished loading is left alone.
					if (m_BrowserToolWindow.Control.Name == cTopMenuArcWeldAppName)
					{
						pvCloseProcessPac(true, true);
					}
				}

				_AWPP_UnLoading = false;

				//Addded to close the quick access toolbar buttons in v2.9.11 and above
				pvCloseRSQuickAccessToolBar();

				// added for version B to close the QuickTool window if the PP form is active and
				// not closed correctly to avoid crashes when starting a new RS
				foreach (object itm in Application.OpenForms)
				{
					if (itm != null)
					{
						if (itm is ProcessPac.PathViews.FrmBase)
						{
							ProcessPac.PathViews.FrmBase f = (ProcessPac.PathViews.FrmBase)itm;
							if (f.Text.Contains("Tool"))
							{
								f.Close();
								// Leaves as soon as the first matching form is closed. Only one
								// such window is expected, and leaving right after Close also
								// stops enumerating OpenForms once it has changed.
								return true; //only one window is open, as soon as one is found, last one.
							}
						}
					}
				}

				return true;
			}//End of Try
			catch
			{
				Helper.OutputLog(LogMessageSeverity.Error,
						Properties.Resources.TOPMENU_ARCWELD_APPNAME,
						Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": Failed to deactivate");
				return false;
			}//End of Catch
		}//End of OnDeactivate

		//-----

		public override bool CanActivate(out string reason)
		{
			try
			{
				int x = IntPtr.Size;

				if (Helper.GetStation() == null)
				{
					reason = Properties.Resources.MSG_StationRequired;
					return false;
				}

				//Must still be loading and unloading
				//new startup takes longer than 30 sec
				//moved after Station check
				if (_AWPP_Loading | _AWPP_UnLoading)
				{
					reason = Properties.Resources.MSG_AWPPIsLoadingUnloading;
					return false;
				}

				//================================================================
				//2020-12-29 pvlicensevalid causes crash on OnDeactivate with RS 2020.3.0 
				//but works great with 2020.1.0
				//It was the nested closeAWPP.Interval/stop and the Virtus controller upgrade part of the application
				bool AllStarted = AllControllersStarted();
				bool pvlicensevalid = true;
				//================================================================

				if (AllStarted && pvlicensevalid)
				{
					//Everything is loaded
					reason = string.Empty;
					return true;
				}
				else
				{
					//Loading
					if (!AllStarted)
					{
						reason = Properties.Resources.MSG_ControllerNotReady;
						return false;
					}
					//No license
					else
					{
						reason = Properties.Resources.MSG_LicenseNotFound;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				reason = ex.Message;
				return false;
			}
		}//End of CanActivate

		public override bool CanDeactivate(out string reason)
		{
			reason = string.Empty;
			return true;
		}//End of CanDeactivate

		#endregion

		#region Project Events
		private void stn_Closed(object sender, EventArgs e)
		{
			Station stn = (Station)sender;
			if (stn != null)
			{
				// Unsubscribes before closing down, so this handler runs at most once for a given
				// station.
				stn.Closed -= stn_Closed;
				pvCloseProcessPac(false, false);
				base.Deactivate();
			}
		}//End of stn_Closed
		#endregion

		#region private methods, etc
		private static bool pvLicenseValid(string Feature, string Version)
		{
			bool theLicenseFound = false;
			LicenseInformation licInfo = new LicenseInformation();

			try
			{
				theLicenseFound = LicenseValidator.IsValidLicenseAvailable(Feature);
				// The licence details are read only on the first check after a reset. Later calls
				// just return whether the licence is available.
				if (theLicenseFound && !_LicenseInfoDisplayed)
				{
					LicenseValidator.GetLicenseInformation(Feature, ref licInfo);
					_ExpirationDate = licInfo.ExpirationDate.ToShortDateString();
				}
				else if (!_LicenseInfoDisplayed)
				{
					Helper.OutputLog(LogMessageSeverity.Warning, Properties.Resources.OUTPUT_ArcWeldLicenseCheck + ":",
						Properties.Resources.OUTPUT_DidNOTFindLicense + ": " + Feature + " " + Version);
				}

				// Set even when no licence was found, so the warning is logged only once until the
				// flag is reset.
				_LicenseInfoDisplayed = true;
				return theLicenseFound;
			}
			catch (Exception ex)
			{
				Helper.OutputLog(ex);
				return theLicenseFound;
			}
		}//End of pvLicenseValid

		//-----

		private static void LicenseRelease(string Feature, string Version)
		{
			try
			{
				_ExpirationDate = string.Empty;
				Helper.OutputLogDebug("LicenseRelease", "Released " + Feature + " " + Version);
			}
			catch (Exception ex)
			{
				Helper.OutputLog(ex);
			}
		}//End of LicenseRelease

		/// <summary>
		/// If the active station comtains any IRC5 controllers, it will check all of them
		/// if they are running an AWSPP VC
		/// </summary>
		/// <returns>True if 1 active system and VC was found</returns>
		private static bool AllControllersStarted()
		{
			bool bAllRunning = false;

			// With no IRC5 controllers in the station, AllRsControllersStarted returns false.
			// Activation is then refused with the controller-not-ready reason.
			if (AllRsControllersStarted() && !_AWPP_Loading && !_AWPP_UnLoading)
			{
				try
				{
					//Casting the active project to Station (current active station on startup) 
					Station stn = (Station)Project.ActiveProject;
					if (myVc == null)
					{
						myVc = new VC();
						myVc.ControllerDisconnected += new VC.VCEventHandler(myVc_ControllerDisconnected);
					}

					//If the scanner has not been executed or number of controllers changed
					if (stn.Irc5Controllers.Count != myVc.RsVirtControllers.List.Count)
					{
						bAllRunning = myVc.InitScanner();
					}
					else
					{
						//Controller count in both RS and in the VC list is equal.
						//We assume everything is working fine.
						bAllRunning = true;
					}
				}
				catch (Exception ex)
				{
					Helper.OutputLog("AWPP Start-Up Problem: ", ex);
					bAllRunning = false;
				}
			}//End of If

			return bAllRunning;
		}//End of AllControllersStarted

		private static bool AllRsControllersStarted()
		{
			//Nothing to do here
			if (_AWPP_Loading | _AWPP_UnLoading) { return false; }

			//assume all RS controllers ready to proceed
			bool bAllRunning = false;

			//Check there is an active station...
			if (Project.ActiveProject is Station)
			{
				//Casting the active project to Station (current active station on startup)
				Station stn = (Station)Project.ActiveProject;

				//No need to go further if there are NO RS controllers running.
				if (stn.Irc5Controllers.Count > 0)
				{
					// Starts true and turns false at the first controller whose state is not
					// Started, so every controller must be Started.
					bAllRunning = true;
					for (int i = 0; i < stn.Irc5Controllers.Count; i++)
					{
						Convert.ToInt32(stn.Irc5Controllers[i].SystemState).CompareTo(Convert.ToInt32(SystemState.Started));
						if (!stn.Irc5Controllers[i].SystemState.Equals(SystemState.Started))
						{
							bAllRunning = false;
							break;
						}
					}//End of For
				}//end of if start
			}//end of if active

			return bAllRunning;
		}//End of AllRsControllersStarted
		#endregion

		#region Private Methods
		private void pvInitProcessToolMenu()
		{
			if (Project.ActiveProject != null)
			{
				Station stn = (Station)Project.ActiveProject;
				if (stn != null)
				{
					stn.Closed += new EventHandler(stn_Closed);

					//Active appication delay
					tiInitMyVc.Interval = 10000;
					tiInitMyVc.Enabled = true;
					tiInitMyVc.Start();
				}
			}
		}//End of pvInitProcessToolMenu
		#endregion

		#region GallaryFunction
		/// <summary>
		/// Clean the gallary menu to avoid the menu expansive groth @ multiple taks instances.
		/// </summary>
		/// <param name="gallery">The gallery to clean</param>
		private void CleanGalleryButtons(CommandBarGalleryPopup gallery)
		{
			// Walks backwards so removing an item does not shift the items still to be visited.
			// Only controls with a non-empty Tag are removed.
			for (int i = gallery.GalleryControls.Count - 1; i >= 0; i--)
			{
				CommandBarControl cbc = gallery.GalleryControls[i];

				if (cbc.Tag != null && !string.IsNullOrEmpty(cbc.Tag.ToString()))
				{
					gallery.GalleryControls.Remove(cbc);
				}
			}//End of For
		}//End of CleanGalleryButtons
		#endregion
	
		#region Update CmdUI

		/// <summary>
		/// Create Process Path is enabled only when a part or process path node is selected.
		/// </summary>
		public static void UpdateRibbonCmdByBrowser(eNodeType nodeType)
		{
			switch (nodeType)
			{
				case eNodeType.ProcessPath:
				case eNodeType.PartCycle:
					m_createProcessPathBtn.DefaultEnabled = true;
					break;

				default:
					m_createProcessPathBtn.DefaultEnabled = false;
					break;
			}
		}//End of UpdateRibbonCmdByBrowser

		public static void RemoveCmdExecuteUpdateEvent()
		{
			// Nothing to unhook when the ribbon was never created.
			if (RibbonTab == null) { return; }

			//Remove handlers from controls in ribbon groups
			foreach (RibbonGroup grp in RibbonTab.Groups)
			{
				foreach (CommandBarControl ctrl in grp.Controls)
				{
					if (ctrl is CommandBarButton)
					{
						CommandBarButton cmd = ctrl as CommandBarButton;
						cmd.UpdateCommandUI -= new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
						cmd.ExecuteCommand -= new ExecuteCommandEventHandler(cmd_ExecuteCommand);
					}
					else if (ctrl is CommandBarPopup)
					{
						CommandBarPopup cbp = ctrl as CommandBarPopup;
						if (cbp != null)
						{
							foreach (CommandBarControl sub in cbp.Controls)
							{
								CommandBarButton cmd = sub as CommandBarButton;
								cmd.UpdateCommandUI -= new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
								cmd.ExecuteCommand -= new ExecuteCommandEventHandler(cmd_ExecuteCommand);
							}
						}
					}
				}
			}
		}//End of RemoveCmdExecuteUpdateEvent
		#endregion

		#region Init of IRWinForms

		/// <summary>
		/// Adds the ProcessPac ribbon tab with its groups and the command buttons that
		/// cmd_ExecuteCommand handles.
		/// </summary>
		/// <returns>false when the ribbon could not be created</returns>
		private static bool pvAddProcessPacRibbon()
		{
			bool result = true;
			try
			{
				RibbonTab = new RibbonTab(cRibbonTabNameOfPP, Properties.Resources.Ribbon_Tab_ArcWeld);
				UIEnvironment.RibbonTabs.Add(RibbonTab);
				RibbonControlLayout[] large = new RibbonControlLayout[] { RibbonControlLayout.Large };
				RibbonControlLayout[] small = new RibbonControlLayout[] { RibbonControlLayout.Small };

				//Create
				RibbonGroup groupCreate = new RibbonGroup(cRibbonGroupCreate, Properties.Resources.Ribbon_Group_Create);
				RibbonTab.Groups.Add(groupCreate);
				m_createPartBtn = pvNewRibbonButton(cRibbonCreatePartProgram, Properties.Resources.Ribbon_Create_Part, Properties.Resources.Ribbon_Create_Part_Help, Properties.Resources.Rbn_Create_PartProgram_32);
				m_createProcessPathBtn = pvNewRibbonButton(cRibbonCreateProcessPath, Properties.Resources.Ribbon_Create_ProcessPath, Properties.Resources.Ribbon_Create_ProcessPath_Help, Properties.Resources.Rbn_Create_ProcessPath_32);
				m_createSetupBtn = pvNewRibbonButton(cRibbonCreateSetUpPath, Properties.Resources.Ribbon_Create_SetupPath, Properties.Resources.Ribbon_Create_SetupPath_Help, Properties.Resources.Rbn_Create_SetupPath_32);
				m_createServiceBtn = pvNewRibbonButton(cRibbonCreateServicePath, Properties.Resources.Ribbon_Create_ServicePath, Properties.Resources.Ribbon_Create_ServicePath_Help, Properties.Resources.Rbn_Create_ServicePath_32);
				AddCmdBarBtnIntoGroup(m_createPartBtn, groupCreate, large);
				AddCmdBarBtnIntoGroup(m_createProcessPathBtn, groupCreate, large);
				AddCmdBarBtnIntoGroup(m_createSetupBtn, groupCreate, large);
				AddCmdBarBtnIntoGroup(m_createServiceBtn, groupCreate, large);

				// The commands that open a form first carry "..." after their caption.
				CommandBarGalleryPopup galleryCreate = new CommandBarGalleryPopup("Ribbon_Create", Properties.Resources.Ribbon_Group_Create);
				galleryCreate.Image = Properties.Resources.Rbn_Create_32;
				m_createPartWithSettingsBtn = pvNewRibbonButton("CreatePartWithSettings", Properties.Resources.Ribbon_Create_Part + "...", Properties.Resources.Ribbon_Create_Part_WithSettings_Help, Properties.Resources.Rbn_Create_PartProgram_16);
				m_createSetupWithSettingsBtn = pvNewRibbonButton("CreateSetupWithSettings", Properties.Resources.Ribbon_Create_SetupPath + "...", Properties.Resources.Ribbon_Create_Setup_WithSettings_Help, Properties.Resources.Rbn_Create_SetupPath_16);
				m_createServiceWithSettingsBtn = pvNewRibbonButton("CreateServiceWithSettings", Properties.Resources.Ribbon_Create_ServicePath + "...", Properties.Resources.Ribbon_Create_Service_WithSettings_Help, Properties.Resources.Rbn_Create_ServicePath_16);
				m_createPathFileBtn = pvNewRibbonButton("Create_Path_Section", Properties.Resources.WeldTemp_PathFromEdges + "...", Properties.Resources.RibbonCreatePathSectionHelp, Properties.Resources.Rbn_Create_PathSection_16);
				AddCmdBarBtnIntoCmdGallery(m_createPartWithSettingsBtn, galleryCreate);
				AddCmdBarBtnIntoCmdGallery(m_createSetupWithSettingsBtn, galleryCreate);
				AddCmdBarBtnIntoCmdGallery(m_createServiceWithSettingsBtn, galleryCreate);
				AddCmdBarBtnIntoCmdGallery(m_createPathFileBtn, galleryCreate);
				AddCmdBarGalleryPopupIntoGroup(galleryCreate, groupCreate, large);

				//Virtual controller
				RibbonGroup groupVC = new RibbonGroup(cRibbonGroupVC, Properties.Resources.Ribbon_Group_VC);
				RibbonTab.Groups.Add(groupVC);
				AddCmdBarBtnIntoGroup(pvNewRibbonButton(cRibbonVCSaveProgram, Properties.Resources.Ribbon_VC_SaveProgram, Properties.Resources.Ribbon_VC_SaveProgram_Help, Properties.Resources.Rbn_VC_SaveProgram_32), groupVC, large);
				AddCmdBarBtnIntoGroup(pvNewRibbonButton(cRibbonVCSaveAsProgram, Properties.Resources.Ribbon_VC_SaveProgram + "...", Properties.Resources.Ribbon_VC_SaveAsProgram_Help, Properties.Resources.Rbn_VC_SaveProgram_16), groupVC, small);
				AddCmdBarBtnIntoGroup(pvNewRibbonButton(cRibbonVCOptions, Properties.Resources.Ribbon_VC_Options, Properties.Resources.Ribbon_VC_Options_Help, Properties.Resources.Rbn_VC_Options_16), groupVC, small);

				//Task
				RibbonGroupTask = new RibbonGroup(cRibbonGroupTask, Properties.Resources.Ribbon_Group_Task);
				RibbonTab.Groups.Add(RibbonGroupTask);
				AddCmdBarBtnIntoGroup(pvNewRibbonButton(cRibbonVCEmptyVC, Properties.Resources.Ribbon_VC_EmptyVC, Properties.Resources.Ribbon_VC_EmptyVC_Help, Properties.Resources.Rbn_VC_EmptyVC_32), RibbonGroupTask, large);
				AddCmdBarBtnIntoGroup(pvNewRibbonButton(cRibbonTaskDataManager, Properties.Resources.Ribbon_Task_DM, Properties.Resources.Ribbon_Task_DM_Help, Properties.Resources.Rbn_Task_DataManager_32), RibbonGroupTask, large);

				//Synchronize
				RibbonGroup groupSync = new RibbonGroup("Ribbon_Group_Syncronize", Properties.Resources.Ribbon_Group_Syncronize);
				RibbonTab.Groups.Add(groupSync);
				AddCmdBarBtnIntoGroup(pvNewRibbonButton("SychronizeToVC", Properties.Resources.Menu_Synchronize_To_VC, Properties.Resources.Ribbon_Sync_SyncToVC_Help, Properties.Resources.Rbn_Sync_SyncToVC_32), groupSync, large);

				//Help
				RibbonGroup groupGeneral = new RibbonGroup(cRibbonGroupGeneral, Properties.Resources.Ribbon_Group_Help);
				RibbonTab.Groups.Add(groupGeneral);
				CommandBarPopup popupHelp = new CommandBarPopup(cRibbonGeneralHelp, Properties.Resources.Ribbon_General_Help);
				popupHelp.Image = Properties.Resources.Rbn_General_Help_32;
				AddCmdBarBtnIntoCmdBarPopup(pvNewRibbonButton(cRibbonGeneralHelpContents, Properties.Resources.Ribbon_General_Help_Contents, Properties.Resources.Ribbon_General_Help_Contents, Properties.Resources.Rbn_General_HelpBook_16), popupHelp);
				AddCmdBarBtnIntoCmdBarPopup(pvNewRibbonButton(cRibbonGeneralHelpAbout, Properties.Resources.Ribbon_General_Help_About, Properties.Resources.Ribbon_General_Help_About, Properties.Resources.Rbn_General_16), popupHelp);
				groupGeneral.Controls.Add(popupHelp);
				groupGeneral.SetControlLayout(popupHelp, large);
			}//End of Try
			catch (Exception ex)
			{
				Logger.AddMessage(new LogMessage("AWPP StartUp Problem: " + ex.Message,
												Properties.Resources.TOPMENU_ARCWELD_APPNAME, LogMessageSeverity.Error));

				result = false;
			}
			return result;
		}//End of pvAddProcessPacRibbon

		private static CommandBarButton pvNewRibbonButton(string id, string caption, string helpText, Image image)
		{
			CommandBarButton cmdBarBtn = new CommandBarButton(id, caption);
			cmdBarBtn.HelpText = helpText;
			cmdBarBtn.Image = image;
			return cmdBarBtn;
		}//End of pvNewRibbonButton

		/// <summary>
		/// Add the ProcessPac tab window(s) to RobotStudio at the prefered default location
		/// </summary>
		/// <returns></returns>
		private static bool pvAddProcessPacTabWindows()
		{
			bool result = true;
			try
			{
				//Create a Tabbed Window using the current tab's id.
				//The tooltip is set to the tab's name.
				m_BrowserToolWindow = new ToolWindow(cTopMenuArcWeldAppName, new EmptyControl(), Properties.Resources.TOPMENU_ARCWELD_APPNAME);

				//Add the tab window to RobotStudio's Element Browser.
				if (!Helper.AddToToolWindowAsTabbed("ElementBrowser", m_BrowserToolWindow))
				{
					if (!Helper.AddToToolWindowAsTabbed("ObjectBrowser", m_BrowserToolWindow))
					{
						//Add as a new Dockable window
						Helper.RemoveWindowsByID(m_BrowserToolWindow.Id);
						// Any window with the same id is removed first, so docking does not leave
						// a duplicate.
						UIEnvironment.Windows.AddDocked(m_BrowserToolWindow, DockStyle.Left);
					}
				}

				// Hidden and locked until OnActivate assigns the real browser, and shown only with
				// this add-in's ribbon tab.
				m_BrowserToolWindow.Visible = false;
				m_BrowserToolWindow.VisibleLocked = true;
				m_BrowserToolWindow.DefaultTabVisibility = false;
				m_BrowserToolWindow.SetTabVisibility(cRibbonTabNameOfPP, true);

				//============================================================================================================

				//Create a Tabbed Window using the current tab's id.
				//The tooltip is set to the tab's name.
				m_PathViewToolWindow = new ToolWindow(cIdPathViewForm, new EmptyControl(), Properties.Resources.ARCWELD_PATH_VIEW_FORM);

				//Add the tab window to RobotStudio's Output window.
				if (!Helper.AddToToolWindowAsTabbed("Output", m_PathViewToolWindow))
				{
					//Add as a new Dockable window
					Helper.RemoveWindowsByID(m_PathViewToolWindow.Id);
					UIEnvironment.Windows.AddDocked(m_PathViewToolWindow, DockStyle.Bottom);
				}

				// Same rule as the browser window: hidden, locked and tied to this add-in's tab
				// until a path view is assigned.
				m_PathViewToolWindow.Visible = false;
				m_PathViewToolWindow.VisibleLocked = true;
				m_PathViewToolWindow.DefaultTabVisibility = false;
				m_PathViewToolWindow.SetTabVisibility(cRibbonTabNameOfPP, true);
			}//End of Try
			catch (Exception ex)
			{
				Logger.AddMessage(new LogMessage("AWPP StartUp Problem: " + ex.Message,
												Properties.Resources.TOPMENU_ARCWELD_APPNAME, LogMessageSeverity.Error));

				result = false;
			}
			return result;
		}//End of pvAddProcessPacTabWindows

		/// <summary>
		/// Adds a Command Update event handler
		/// </summary>
		private static void AddUIEnvironmentUpdateEvent()
		{
			// The flag keeps the handlers from being attached twice across repeated activations.
			if (!UIEnvironmentUpdateEventAdded)
			{
				UIEnvironment.ExecutedCommand += new ExecutedCommandEventHandler(UIEnvironment_ExecutedCommand);
				UIEnvironment.UpdateCommandUI += new UpdateCommandUIEventHandler(UIEnvironment_UpdateCommandUI);
				UIEnvironment.TrackCommandBarControl += new TrackCommandBarControlEventHandler(UIEnvironment_TrackCommandBarControl);
				UIEnvironmentUpdateEventAdded = true;
				UIEnvironment.Exiting += UIEnvironment_Exiting;
			}
		}//End of pvAddUIEnvironmentUpdateEvent

		private static void UIEnvironment_Exiting(object sender, CancelEventArgs e)
		{
			try
			{
				// Errors from saving the layout are swallowed so they cannot hold up the host
				// while it exits.
				UIManager.SaveWindowConfiguration();
			}
			catch (Exception ex)
			{
				//There was a problem with one or more of the windows
				//ignore
			}
		}

		/// <summary>
		/// Removes the current CommandBarBtn Update event handler
		/// </summary>
		private static void RemoveUIEnvironmentUpdateEvent()
		{
			if (UIEnvironmentUpdateEventAdded)
			{
				UIEnvironment.ExecutedCommand -= new ExecutedCommandEventHandler(UIEnvironment_ExecutedCommand);
				UIEnvironment.UpdateCommandUI -= new UpdateCommandUIEventHandler(UIEnvironment_UpdateCommandUI);
				UIEnvironment.TrackCommandBarControl -= new TrackCommandBarControlEventHandler(UIEnvironment_TrackCommandBarControl);
				UIEnvironmentUpdateEventAdded = false;
			}
		}//End of pvAddCmdBarBtnUpdateEvent

		private static bool UIEnvironmentUpdateEventAdded = false;

		/// <summary>
		/// Help method to add a command bar button into ribbon group
		/// </summary>
		/// <param name="cmdBarBtn">the Command Bar Button to add</param>
		/// <param name="rbnGroup">the group to add into</param>
		private static void AddCmdBarBtnIntoGroup(CommandBarButton cmdBarBtn, RibbonGroup rbnGroup, RibbonControlLayout[] ribbonControlLayout)
		{
			// A null button or group is skipped without error. Handlers are attached only when the
			// button was added.
			if (cmdBarBtn != null && rbnGroup != null)
			{
				cmdBarBtn.DefaultEnabled = true;
				rbnGroup.Controls.Add(cmdBarBtn);
				rbnGroup.SetControlLayout(cmdBarBtn, ribbonControlLayout);

				cmdBarBtn.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
				cmdBarBtn.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);
			}
		}//End of AddCmdBarBtnIntoGroup


		/// <summary>
		/// Help method to add a command bar button into command bar popup
		/// </summary>
		/// <param name="cmdBarBtn">the Command Bar Button to add</param>
		/// <param name="cmdBarPopup">the CommandBarPopup to add into</param>
		private static void AddCmdBarBtnIntoCmdBarPopup(CommandBarButton cmdBarBtn, CommandBarPopup cmdBarPopup)
		{
			if (cmdBarBtn != null && cmdBarPopup != null)
			{
				cmdBarBtn.DefaultEnabled = true;
				cmdBarPopup.Controls.Add(cmdBarBtn);
				cmdBarBtn.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
				cmdBarBtn.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);
			}
		}//End of AddCmdBarBtnIntoCmdBarPopup

		/// <summary>
		/// Help method to add a command bar button into command bar gallery
		/// </summary>
		/// <param name="cmdBarBtn"></param>
		/// <param name="cmdBarGalleryPopup"></param>
		private static void AddCmdBarBtnIntoCmdGallery(CommandBarButton cmdBarBtn, CommandBarGalleryPopup cmdBarGalleryPopup)
		{
			if (cmdBarBtn != null && cmdBarGalleryPopup != null)
			{
				cmdBarBtn.DefaultEnabled = true;
				cmdBarGalleryPopup.GalleryControls.Add(cmdBarBtn);
				cmdBarBtn.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
				cmdBarBtn.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);
			}
		}//End of AddCmdBarBtnIntoCmdGallery

		/// <summary>
		/// Help method to add a command bar gallery popup into ribbon group
		/// </summary>
		/// <param name="cmdBarGalleryPopup">the CommandBarGalleryPopup to add</param>
		/// <param name="rbnGroup">the group to add into</param>
		private static void AddCmdBarGalleryPopupIntoGroup(CommandBarGalleryPopup cmdBarGalleryPopup, RibbonGroup rbnGroup, RibbonControlLayout[] ribbonControlLayout)
		{
			if (cmdBarGalleryPopup != null && rbnGroup != null)
			{
				rbnGroup.Controls.Add(cmdBarGalleryPopup);
				rbnGroup.SetControlLayout(cmdBarGalleryPopup, ribbonControlLayout);
			}
		}//End of AddCmdBarGalleryPopupIntoGroup

		private void Project_ActiveProjectChanged(object sender, EventArgs e)
		{
			pvInitProcessToolMenu();
		}

		/// <summary>
		/// Keep track on the current active ribbon tab
		/// Used for ToolControl
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The Event Arguments</param>
		private static void UIEnvironment_ActiveRibbonTabChanged(object sender, EventArgs e)
		{
			//This is for the dockable windows from the RSPAO Apps
			//We have 2 docking windows Browser and PathView
			//We store them in MainClass
			//If we leave the AWPP Ribbon Tab then close them
			//If we return to the Ribbon Tab then check if form should be open

			if (UIEnvironment.ActiveRibbonTab.Id == cRibbonTabNameOfPP)
			{
				if (m_BrowserToolWindow != null)
				{
					if (m_BrowserToolWindow.Control.Name == cTopMenuArcWeldAppName)
					{
						m_BrowserToolWindow.Visible = true;
					}
				}

				if (m_PathViewToolWindow != null)
				{
					if (m_PathViewToolWindow.Control.Name == "PathView")
					{
						ucPathView pathViewControl = (ucPathView)m_PathViewToolWindow.Control;
						if (pathViewControl.PathViewActive)
						{
							if (!pathViewControl.ISClosedByUser)
							{
								m_PathViewToolWindow.Visible = true;
							}
						}
					}
				}
			}
			else if (UIEnvironment.ActiveRibbonTab.Id == "Modify")
			{
				// If Ribbon Tab is changed to ProgramEditor/Modify then we need to bring tool view forward if open.
				if (m_PathViewToolWindow != null)
				{
					if (m_PathViewToolWindow.Control.Name == "PathView")
					{
						ucPathView pathViewControl = (ucPathView)m_PathViewToolWindow.Control;
						if (pathViewControl.PathViewActive)
						{
							if (!pathViewControl.ISClosedByUser)
							{
								m_PathViewToolWindow.Visible = true;
								m_PathViewToolWindow.ActiveTab = true;
							}
						}
					}
				}
			}
			else
			{
				// Any tab other than this one and Modify hides both windows.
				if (m_BrowserToolWindow != null)
				{
					m_BrowserToolWindow.Visible = false;
				}

				if (m_PathViewToolWindow != null)
				{
					m_PathViewToolWindow.Visible = false;
				}
			}
		}//End of UIEnvironment_ActiveRibbonTabChanged

		/// <summary>
		/// Event indicating the Visibility of the Browser window is changed
		/// If window is visible then activate it and show the form
		/// If window is not visible then deactivate the open form
		/// </summary>
		/// <param name="sender">The Tool Window</param>
		/// <param name="e">The Event Arguments</param>
		private static void m_BrowserToolWindow_VisibleChanged(object sender, EventArgs e)
		{
			// Only reacts while the real browser is loaded, not the EmptyControl placeholder.
			if (m_BrowserToolWindow.Control.Name != cTopMenuArcWeldAppName)
			{
				return;
			}
			Helper.OutputLogDebug("MainClassm_ProcessTabWindow_VisibleChanged: " + m_BrowserToolWindow.Visible.ToString());
			PpBrowser pathHandler = (PpBrowser)m_BrowserToolWindow.Control;
			if (m_BrowserToolWindow.Visible)
			{
				Helper.SetWindowActive(m_BrowserToolWindow);
				pathHandler.FormIsActive = true;
			}
			else
			{
				pathHandler.FormIsActive = false;
				//If PathViewForm is open we must close it 
				//since Browser is not visible anymore
				if (m_PathViewToolWindow.Control.Name == "PathView")
				{
					m_PathViewToolWindow.Visible = false;
				}
			}
		}//End of m_ProcessTabWindow_VisibleChanged

		/// <summary>
		/// Event indicating the Visibility of the Path View is changed
		/// If window is visible then activate it and show the form
		/// If window is not visible then deactivate the open form
		/// </summary>
		/// <param name="sender">The Tool Window</param>
		/// <param name="e">The Event Arguments</param>
		private static void m_PathViewToolWindow_VisibleChanged(object sender, EventArgs e)
		{
			if (m_PathViewToolWindow.Control.Name != "PathView")
			{
				return;
			}

			ucPathView pathViewControl = (ucPathView)m_PathViewToolWindow.Control;
			if (pathViewControl == null)
			{
				return;
			}

			Helper.OutputLogDebug("MainClassm_PathViewToolWindow_VisibleChanged: " + m_PathViewToolWindow.Visible.ToString());
			if (m_PathViewToolWindow.Visible == true)
			{
				//Event when PathView is becoming visible
				pathViewControl.TemporaryShowOrHideOpenedWindows(true);
				if (pathViewControl.PathViewActive)
				{
					//it needs to brought forward and always close 
					//to Browser when it's visible
					m_PathViewToolWindow.ActiveTab = true;
					pathViewControl.Visible = true;
				}
			}
			else
			{
				//When this window is closed, did we close the RS Tab?
				//If so we should not look if the child windows are to
				//be shown.
				//Only do this if it is the RS tab that is closed and not because we changed tab.
				if (UIEnvironment.ActiveRibbonTab.Id != cRibbonTabNameOfPP)
				{
					pathViewControl.TemporaryShowOrHideOpenedWindows(false);
					//Make sure we can't close the tab window when Path View is visible
					m_PathViewToolWindow.VisibleLocked = true;
				}
			}
		}//End of m_PathViewToolWindow_VisibleChanged

		#region Button clicks

		private static void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			if (_AWPP_Loading || _AWPP_UnLoading) { return; }
			switch (e.Id)
			{
				//The command bar ids correspond to the control ids in the addInManger.xml file.
				case cRibbonGeneralHelpContents:
					OtherForms.HelpTool.ShowHelp("CreateComponentGroup");
					Helper.OutputLogDebug("cTopMenuArcWeldHelp complete");
					break;

				case cRibbonGeneralHelpAbout:
					// _ExpirationDate is emptied by LicenseRelease. In that case the licence is
					// checked again; if none is found, a no-licence text is shown in its place.
					if (string.IsNullOrEmpty(_ExpirationDate))
					{
						if (!pvLicenseValid(cLicenseIdArcWeld, cLicenseVersionNumber))
						{
							_ExpirationDate = Properties.Resources.Help_NoLicensefound;
						}
					}

					OtherForms.AboutArcWeld _AboutArcWeld = new OtherForms.AboutArcWeld(Properties.Resources.Help_Software_Name, _ExpirationDate);
					_AboutArcWeld.ShowDialog(UIEnvironment.MainWindow);
					break;

				case cRibbonCreatePartProgram:
					UIManager.Browser.CreatePartProgram(false);
					break;

				case "CreatePartWithSettings":
					UIManager.Browser.CreatePartProgram(true);
					break;

				case cRibbonCreateProcessPath:
					UIManager.Browser.CreateProcessPath();
					break;

				case cRibbonCreateSetUpPath:
					UIManager.Browser.CreateSetupPath(false);
					break;

				case "CreateSetupWithSettings":
					UIManager.Browser.CreateSetupPath(true);
					break;

				case cRibbonCreateServicePath:
					UIManager.Browser.CreateServicePath(false);
					break;

				case "CreateServiceWithSettings":
					UIManager.Browser.CreateServicePath(true);
					break;

				case "Create_Path_Section":
					ToolControlServices.ShowToolControl(new PathFromEdge(), null, null);
					break;

				case cRibbonVCSaveProgram:
					UIManager.Browser.SaveProgramInVC();
					break;

				case cRibbonVCSaveAsProgram:
					UIManager.Browser.SaveAsProgramInVC();
					break;

				case cRibbonVCEmptyVC:
					UIManager.Browser.LoadEmptyProgram();
					break;

				case cRibbonTaskDataManager:
					// The flag mirrors whether the data manager opened. cmd_UpdateCommandUI uses
					// it to disable the button while the window is open.
					if (UIManager.Browser.OpenDataManager())
					{
						IsDataManagerWindowOpen = true;
					}
					else
					{
						IsDataManagerWindowOpen = false;
					}
					break;

				case cRibbonVCOptions:
					UIManager.Browser.ShowOptionsForms();
					break;

				case "SychronizeToVC":
					UIManager.Browser.SyncProgramToVC(false);
					break;
			}//End of switch
		}//End of cmd_ExecuteCommand

		/// <summary>
		/// Init the commandBarButton event which determines whether the button is enabled
		/// </summary>
		/// <param name="sender">The CommandBarButton</param>
		/// <param name="e">The Event Arguments</param>
		private static void cmd_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
		{
			switch (e.Id)
			{
				case cRibbonCreateProcessPath:
					// Without a browser the button keeps its current enabled state.
					if (UIManager.Browser == null)
					{
						break;
					}
					eNodeType nodeType = UIManager.Browser.SelectedNodeType;
					switch (nodeType)
					{
						case eNodeType.ProcessPath:
						case eNodeType.PartCycle:
							m_createProcessPathBtn.DefaultEnabled = true;
							break;

						default:
							m_createProcessPathBtn.DefaultEnabled = false;
							break;
					}
					break;

				case "SychronizeToVC":
					if (UIManager.Browser == null || UIManager.Browser.SelectedBrowserNode == null)
					{
						break;
					}
					// With no browser or no selected node, e.Enabled is left as it was. Otherwise
					// only these node types enable synchronisation.
					switch (UIManager.Browser.SelectedBrowserNode.NodeType)
					{
						case eNodeType.Robot:
						case eNodeType.PartCycle:
						case eNodeType.ProcessPath:
						case eNodeType.ServiceCycle:
						case eNodeType.SetupCycle:
							e.Enabled = true;
							break;

						default:
							e.Enabled = false;
							break;
					}
					break;

				case cRibbonTaskDataManager:
					e.Enabled = !isDataManagerWindowOpen;
					break;
			}//End of switch
		}//End of cmd_UpdateCommandUI
		#endregion

		#region UIEnvironment
		private static void UIEnvironment_ExecutedCommand(object sender, ExecutedCommandEventArgs e)
		{
		}//End of UIEnvironment_ExecutedCommand

		private static void UIEnvironment_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
		{
			// Disables these host commands for as long as this handler is attached, which is
			// between AddUIEnvironmentUpdateEvent and RemoveUIEnvironmentUpdateEvent.
			if (e.Id == "ControllerSyncToVC")	//Robot Controller -> Synchronize
			{
				e.Enabled = false;
			}
			if (e.Id == "ConfigurePath")	//Path project options
			{
				e.Enabled = false;
			}
		}//End of UIEnvironment_UpdateCommandUI


		private static void UIEnvironment_TrackCommandBarControl(object sender, TrackCommandBarControlEventArgs e)
		{
			// A reason is supplied only when the command is disabled.
			if (e.Id == "ControllerSyncToVC" && !e.Enabled)
			{
				e.DisabledReason = Properties.Resources.MSG_RS_SyncToVCDisabled;
			}

			if (e.Id == "ConfigurePath" && !e.Enabled)
			{
				e.DisabledReason = Properties.Resources.MSG_RS_ConfigurePathDisabled;
			}
		}//End of UIEnvironment_TrackCommandBarControl
		#endregion

		#region other Events

		private static void myVc_ControllerDisconnected(object r, EventArgs e)
		{
			// Closing is deferred by 1000 ms through a Windows Forms timer, so it runs later on
			// the UI thread rather than inside the disconnect notification.
			if (closeAWPP == null) { return; }
			closeAWPP.Interval = 1000;
			closeAWPP.Enabled = true;
			closeAWPP.Start();
		}//End of myVc_ControllerDisconnected

		private void closeAWPP_Tick(object sender, EventArgs e)
		{
			// The timer is stopped first, so one disconnect leads to a single close and reset, not
			// a repeating one.
			closeAWPP.Enabled = false;
			closeAWPP.Stop();
			pvCloseProcessPac(false, false);
			pvAWPPResetAll();
		}//End of closeAWPP_Tick

		private static void tiInitMyVc_Tick(object sender, EventArgs e)
		{
			//Init VC and give RS apps time
			tiInitMyVc.Stop();
		}//End of tiInitMyVc_Tick
		#endregion

		private static void pvCloseRSQuickAccessToolBar()
		{
			//Close all possible opened Ribbon buttons that doesn't required to Save the tree nodes
			for (int i = UIEnvironment.QuickAccessToolBar.Controls.Count - 1; i >= 0; i--)
			{
				CommandBarControl cbc = UIEnvironment.QuickAccessToolBar.Controls[i];

				switch (cbc.Id)
				{
					case cRibbonCreatePartProgram:          //This group only exists in AWPP
					case cRibbonCreateProcessPath:			//Create Process Path
					case cRibbonCreateSetUpPath:			//Create Setup Path
					case cRibbonCreateServicePath:          //This group only exists in AWPP
					case cRibbonVCSaveProgram:				//PGM
					case cRibbonVCEmptyVC:					//PGM
					case cRibbonVCOptions:					//PGM
					case cRibbonTaskDataManager:			//General
					case cRibbonGeneralHelpContents:		//Exists in AWPP at least
					case cRibbonGeneralHelpAbout:			//Exists in AWPP at least
					case cRibbonTaskVirtualArc:				//VA
						UIEnvironment.QuickAccessToolBar.Controls.Remove(cbc);
						break;
				}//End of Switch
			}//End of For
		}//End of pvCloseRSQuickAccessToolBar

		/// <summary>
		/// After the controls are reset, the 10000 ms init delay is restarted.
		/// </summary>
		private static void pvAWPPResetAll()
		{
			if (myVc != null)
			{
				myVc.ResetControls();
			}

			//Active appication delay
			tiInitMyVc.Interval = 10000;
			tiInitMyVc.Enabled = true;
			tiInitMyVc.Start();
		}//End of pvAWPPResetAll

		/// <summary>
		/// ShowProgressBar wraps the cleanup in the progress bar. RemoveSimulationModules also
		/// strips the temporary simulation modules from the VC.
		/// </summary>
		private void pvCloseProcessPac(bool ShowProgressBar, bool RemoveSimulationModules)
		{
			try
			{
				//We're closing so show the bar
				if (ShowProgressBar == true)
				{
					Helper.StartProgressBar();
				}

				//Remove Events from WorkWindow
				m_BrowserToolWindow.VisibleChanged -= m_BrowserToolWindow_VisibleChanged;
				m_PathViewToolWindow.VisibleChanged -= m_PathViewToolWindow_VisibleChanged;

				//Remove events from Host
				Project.ActiveProjectChanged -= Project_ActiveProjectChanged;
				UIEnvironment.ActiveRibbonTabChanged -= UIEnvironment_ActiveRibbonTabChanged;

				//Close all forms & cleanup
				if (m_PathViewToolWindow.Control.Name == "PathView")
				{
					Helper.OutputLogDebug("MainClasspvCloseProcessPac close path view");
					ucPathView path = (ucPathView)m_PathViewToolWindow.Control;

					if (path.PathViewActive)
					{
						path.CloseAllViews(false);
					}

					path.DeactivateControl();
					m_PathViewToolWindow.Control = new EmptyControl();
					m_PathViewToolWindow.Visible = false;
					m_PathViewToolWindow.VisibleLocked = true;
					Helper.RemoveWindowsByID(m_PathViewToolWindow.Id);
				}

				if (m_BrowserToolWindow.Control.Name == cTopMenuArcWeldAppName)
				{
					//1.5.2
					LicenseRelease(cLicenseIdArcWeld, cLicenseVersionNumber);

					((PpBrowser)m_BrowserToolWindow.Control).DeactivateControl();
					m_BrowserToolWindow.Control = new EmptyControl();
					m_BrowserToolWindow.Visible = false;
					m_BrowserToolWindow.VisibleLocked = true;
					Helper.RemoveWindowsByID(m_BrowserToolWindow.Id);
				}

				//Remove ProcessPacTab from RobotStudio.
				//Added feature in v1.9.16 to close down the whole ProcessPac if that button is pressed.
				//When opening a new RS it is no ProcessTab... and OnActivate gets confused

				if (RibbonTab != null && UIEnvironment.RibbonTabs.Contains(RibbonTab))
				{
					UIEnvironment.RibbonTabs.Remove(RibbonTab);
				}

				//We don't want to close the VC when PP is closing
				//since that will silence all signals
				RemoveUIEnvironmentUpdateEvent();
				RemoveCmdExecuteUpdateEvent();
				UIManager.ClearUCFromDocumentWindow();

				if (RemoveSimulationModules)
				{
					if (myVc != null)
					{
						myVc.RemoveAllTempSimulationModules();
					}
				}

				// Restores the setting that OnActivate turned off.
				Options.SetValue("RobotStudio", "OutputWindow.ActivateOnError", true);

				if (ShowProgressBar)
				{
					Helper.StopProgressBar();
				}
			}
			catch (Exception ex)
			{
				if (ShowProgressBar)
				{
					Helper.StopProgressBar();
				}
				Helper.OutputLog(Properties.Resources.TOPMENU_ARCWELD_APPNAME, ex);
			}
			finally
			{
				// Close the add-In
				Deactivate();
			}

		}//End of pvCloseProcessPac
		#endregion
	}//End of MainClass
}//End of namespace
