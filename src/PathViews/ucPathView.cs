/*
 * Hosts the path editing view: up to five ItemListView path lists sit under a command bar toolbar
 * and share one reusable context menu. List events refresh the toolbar enable state, the station
 * selection, the tool indicator and any open editor panels. Those panels are created lazily and
 * hosted in pooled tool windows, which two mirrored dictionaries map to and from their panels.
 * Long operations (check reach, jump to, move to, simulate) go through StartOperation, which
 * switches the toolbar to stop-only mode and runs the work on a 100 ms timer tick. Model changes
 * are wrapped in UndoStepStart/UndoStepEnd pairs, which raise UserModify so a listener can group
 * undo steps. The control also imports and exports path sections as XML and writes CAD shape
 * modules.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ABB.Robotics.Math;
using System.Threading.Tasks;
using ProcessPac.CAPI;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.ppSupport;
using ProcessPac.SimulationLog;
using ProcessPac.TreeViewForms;
using ProcessPac.TreeViewNodeData;
using ProcessPac.RobotConfigurationTools;
using ProcessPac.PathImportExport;
using ProcessPac.EditForms;
using ProcessPac.OtherForms;
using ProcessPac.PathLists;
using ProcessPac.ppUserControls;
using System.IO;
using ProcessPac.Common;
using ProcessPac.OtherControls;

namespace ProcessPac.PathViews
{
    public class ucPathView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Container that owns the designer image list, the two timers and the tooltip; Dispose
        /// releases it after CleanUpUIResource has run.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The designer-created list. It sits at position 0 of ItemLists.List and is the only list
        /// wired to the MoveConvert and DeleteProc events.
        /// </summary>
        private ppUserControls.ItemListView m_ItemView;

        /// <summary>
        /// Holds all five path lists, one of which is active at a time. BuildControls creates it,
        /// and the constructor runs BuildControls before anything reads it, so it is never null
        /// once construction completes.
        /// </summary>
        public PathItemLists ItemLists;

        /// <summary>
        /// One context menu serves every popup. Each menu handler clears its items before acting,
        /// and ItemView_ShowMenu clears it before building a new set.
        /// </summary>
        private ContextMenu m_Menu;
        /// <summary>
        /// Built in InitToolStrip. Many methods look up buttons in its CommandBar by string id, so
        /// those ids must match the ones registered in the ToolBarAdd methods exactly, or the casts
        /// and lookups fail.
        /// </summary>
        private ToolBarControl m_ToolStrip;
        /// <summary>
        /// Hidden docked window that FindNextUnusedTW uses as the tab anchor for every tool window
        /// it creates; CleanUpUIResource removes it.
        /// </summary>
        ToolWindow m_twBlankWindow = null;

        /// <summary>
        /// Editor and create panels below are created on first use, wired once through
        /// pvInitializeNewUC and then reused; a panel whose field stays null has simply never been
        /// shown.
        /// </summary>
        ucSetRobotConfig m_ucSetRobConfForm;
        ucEditInst m_ucEditInst;
        ProcessPac.ModifyUserControls.ucEditTarget m_ucEditTarget;
        ucEditAxesValues m_ucEditAxesValues;
        ProcessPac.CreateForms.ucAddWeld m_ucCreateWeld;
		ProcessPac.CreateForms.ucCreateProcInst m_ucCreateProcInst;
		ProcessPac.CreateForms.ucCreateAirInst m_ucCreateAirInst;
		ProcessPac.CreateForms.ucCreateAbsInst m_ucCreateAbsInst;
		ProcessPac.CreateForms.ucCreateActionInst m_ucCreateActionInst;
		ProcessPac.CreateForms.ucCreateProcCall m_ucCreateProcCall;
		ProcessPac.CreateUserControls.ucCreateSearch m_ucCreateSearch;
        ProcessPac.CreateForms.ucCreateMultiMoveSection m_ucCreateMultiMoveSection;
        ProcessPac.CreateForms.ucImportPathSection m_ucImportPathSection;
        ucItemInfo m_ucItemInfo;

        /// <summary>
        /// Range modifier panels. HideModalUC closes these on any click in a path list, so they
        /// stay open only until the user interacts with the list again.
        /// </summary>
        private ProcessPac.ModifyUserControls.ucModifyRcsPos m_ucModifyRcsPos;
        private ProcessPac.ModifyUserControls.ucModifyRcsRot m_ucModifyRcsRot;
        ucModifyOffset m_ucModifyOffset;
        private ProcessPac.ModifyUserControls.ucModifyStickOut m_ucModifyStickOut;
        private ProcessPac.ModifyUserControls.ucModifyExtAxes m_ucModifyExtAxes;
        private ProcessPac.ModifyUserControls.ucConvertToProcess m_ucConvertToProcess;
        PathViews.UserControls.Edit.ucOptimizeTargets m_ucOptimizeTargets;

        /// <summary>
        /// Static counter shared by every instance, so each generated tool window id is unique in
        /// the process and the host never receives two windows with the same id.
        /// </summary>
        static int _toolWindowID;
        /// <summary>
        /// Records why tool windows are being shown or hidden. When it is TabChange,
        /// ToolWindow_VisibleChanged treats a hide as temporary instead of closing the panel.
        /// </summary>
        eToolWindowShownHiddenOperator _ToolWindowShowHideType;
        /// <summary>
        /// Pool of every tool window this control has created. A window that is not a key of
        /// _toolWindowToUserControl is free, and FindNextUnusedTW hands it out again instead of
        /// creating a new one.
        /// </summary>
        readonly List<ToolWindow> _allCreatedToolWindows = new List<ToolWindow>();
		/// <summary>
		/// These two dictionaries mirror each other: a pair exists exactly while a panel is hosted
		/// in that window. SetOpenUC and pvInitializeNewUC add to both, and SetCloseUC removes from
		/// both, so the two must be changed together.
		/// </summary>
		readonly Dictionary<ToolWindow, UCBase> _toolWindowToUserControl = new Dictionary<ToolWindow, UCBase>();
        readonly Dictionary<UCBase, ToolWindow> _userControlToToolWindow = new Dictionary<UCBase, ToolWindow>();
        /// <summary>
        /// Approach/depart distances in SI metres; ItemView_ShowMenu converts each one for display
        /// with ConvertFromSI. The menu item position doubles as the array index in
        /// mnuConnector_Click, so the menu order must match this order. With millimetres active,
        /// 0.075 shows as 75.
        /// </summary>
        readonly double[] _AppDepOffsetArray = new double[] { 0.01, 0.02, 0.03, 0.04, 0.05, 0.075, 0.1, 0.15, 0.20 };
        /// <summary>
        /// Cleared while lists are filled or cleared, so Layout events do not run ItemLists.Show in
        /// the middle of an update; it is set back to true once the update is done.
        /// </summary>
        bool _EnableReSize = true;

        /// <summary>
        /// Graphic marker placed at the active target's global frame. It is null whenever no marker
        /// is shown, and ToolIndicatorShow creates it lazily.
        /// </summary>
        IndicatorObject m_ToolIndicator;

        /// <summary>
        /// Wraps the arm, wrist and tool configuration buttons. UpdateToolBar asks it to update or
        /// disable them, because these buttons are never added to the command bar's own control
        /// list.
        /// </summary>
        ToolBarConfigSetting m_ActiveConfigSetting;

        /// <summary>
        /// Derived in PathView_VisibleChanged from the main path view tool window's visibility, not
        /// from this control's own Visible.
        /// </summary>
        public bool ISClosedByUser { get; set; }
        public bool SetControlEnabled
        {
            set
            {
                Enabled = value ;
            }
        }
        public int IndexSelectedItem { get; set; }

        /// <summary>
        /// Index of the controller whose paths are open, or -1 when none has been opened. OpenPath
        /// keeps every open view on a single controller.
        /// </summary>
        public int ControllerIndex { get; private set; }

        /// <summary>
        /// True when any of the lists has open nodes. If inspecting the lists throws, it reports
        /// true.
        /// </summary>
        public bool PathViewActive
        {
            get
            {
                try
                {
                    if (ItemLists != null)
                    {
                        for (int i = 0; i < ItemLists.List.Count; i++)
                        {
                            if (ItemLists.List[i].HasOpenNodes)
                                return true;
                        }
                    }
                    return false;
                }
                catch
                {
                    // On failure the view counts as active rather than idle.
                    return true;
                }
            }
        }

        /// <summary>
        /// Toolbar header showing "procedure -&gt;  item" for the active item; UpdateToolBar
        /// rebuilds its caption on every refresh.
        /// </summary>
        readonly CommandBarHeader m_SelectedObjectName = new CommandBarHeader("SelectedObjectName");
        private ImageList il_ToolBar;
        /// <summary>
        /// Last directories used by the import and export dialogs, kept for this instance so the
        /// next dialog opens where the previous one left off.
        /// </summary>
        private string _lastUsedImportDirectory = "";
        private string _lastUsedExportDirectory = "";
        public static bool MouseButtenRightPressed = false;

        /// <summary>
        /// Name of the undo step opened when a simulation starts. The step is closed under this
        /// same name either in Simulator_StateChanged when the simulator stops, or in a finally
        /// block when starting fails.
        /// </summary>
        private string undoNameLastSimulation;
        public bool UndoActive = false;
        /// <summary>
        /// Created the first time a simulation log starts, then reused by every later log for this
        /// control.
        /// </summary>
        Guid _SimulationIoGuid = Guid.Empty;

        ToolTip m_PathViewToolTip;

        CommandBarComboBox m_MoveToSpeed;

        /// <summary>
        /// True while a long operation runs; UpdateToolBar(true) sets it. List click handlers check
        /// it and stop the operation instead of acting on the click.
        /// </summary>
        bool _StopButtonActive;

        /// <summary>
        /// Timers created in BuildControls; both stop themselves first thing on each tick, so each
        /// Start gives exactly one tick.
        /// </summary>
        Timer _StartOperationTimer = null;
        Timer _StartSimulationTimer = null;
        /// <summary>
        /// Two-stage flag for _StartSimulationTimer_Tick: the first tick only arms a second tick,
        /// and the second tick restarts the simulation.
        /// </summary>
        bool _RetrySimulationNextTick;
        /// <summary>
        /// Starts true to match the checked default of the Use_Log button set in
        /// ToolBarAddSimulationSettingTools.
        /// </summary>
        bool _SimulationLogEnabled = true;
        /// <summary>
        /// Command id stored by StartOperation and dispatched by _StartOperationTimer_Tick.
        /// </summary>
        string _StartOperationId;
        ucSimulationResult _SimulationResultLog = null;
        /// <summary>
        /// Passed to Simulator.RecordingEnabled when a simulation starts; it starts false, like the
        /// unchecked Use_Viewer button.
        /// </summary>
        bool _SimulationViewerEnabled;
        bool _AutoJumpToEnabled;
        /// <summary>
        /// The call order matters. InitializeComponent creates m_ItemView, m_Menu and the image
        /// list. BuildControls creates ItemLists, the four extra lists, the timers and the tooltip.
        /// InitToolStrip needs that tooltip and image list. ItemLists.Show uses the toolbar height
        /// to lay the lists out below it.
        /// </summary>
        public ucPathView()
        {
            InitializeComponent();
            m_Menu.MenuItems.Clear ();

            BuildControls();
            InitToolStrip();
            
            ItemLists.Show(m_ToolStrip.Height, this.Width);
            // -1 marks that no path has been opened yet, so OpenPath accepts paths from any
            // controller.
            ControllerIndex = -1;
            // The toolbar stays disabled until UpdateToolBar enables it for a valid active item.
            m_ToolStrip.Enabled = false;
            this.Layout += new LayoutEventHandler(PathView_Layout);
            this.VisibleChanged += new EventHandler(PathView_VisibleChanged);
            m_ItemView.MoveConvert += new ItemListView.PathViewMoveConvert(pathItem_MoveClick);
        }

        /// <summary>
        /// Sets ISClosedByUser from the visibility of the main path view tool window; hiding that
        /// window is what counts as a close by the user.
        /// </summary>
        void PathView_VisibleChanged(object sender, EventArgs e)
        {
            if (MainClass.m_PathViewToolWindow.Visible == true)
                ISClosedByUser = false;
            else
                ISClosedByUser = true;
            
            if (Visible)
                Helper.OutputLogDebug("PathView", "To Visible");
            else
                Helper.OutputLogDebug("PathView", "To Invisible");
        }

		/// <summary>
		/// Tears down every hosted panel. It removes the tool indicator, then removes each mapped
		/// tool window from the UI and disposes its panel, then removes the blank anchor window,
		/// and finally empties both maps. Dispose and DeactivateControl both call it.
		/// </summary>
		void CleanUpUIResource()
		{
            ToolIndicatorRemove();

			foreach (KeyValuePair<ToolWindow, UCBase> pair in _toolWindowToUserControl)
			{
                ToolWindow tw = pair.Key;

                Helper.RemoveWindowsByObject(tw);

                if ( _toolWindowToUserControl.ContainsKey(tw))
                {
                    UCBase uc = _toolWindowToUserControl[tw];
                    if ( uc != null)
                        uc.Dispose() ;
                }
			}
            // The anchor window is removed separately because it never appears as a key in the
            // map.
            Helper.RemoveWindowsByObject(m_twBlankWindow);

			_toolWindowToUserControl.Clear();
			_userControlToToolWindow.Clear();
		}

        /// <summary>
        /// Central refresh after the active item changes. With a valid active item it syncs the
        /// mechanical unit mode and the station selection, refreshes the open editors, the config
        /// panel, the tool indicator, the station's active data and the toolbar. Without one it
        /// disables the toolbar and closes every panel. Exceptions are logged instead of thrown.
        /// </summary>
        public void UpdatePathViewUc()
        {
            try
            {
                // Only create panels close here, because their insertion point was the previously
                // active item.
                HideUCs(null, true);

                if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null && ItemLists.ActiveView.ActivePathItem.IsValid)
                {
                    PathItem pi = ItemLists.ActiveView.ActivePathItem;

                    if (Project.ActiveProject != null)
                    {
                        // These two steps touch station state, so they run only while a project is
                        // open.
                        pi.SetMechanicalUnitActivationMode();
                        pvAddToStationSelectionCollection();
                    }

                    UpdateOpenedEditUC();

                    if (m_ucSetRobConfForm != null && m_ucSetRobConfForm.UserControlVisibleFlag)
                    {
                        // Solution search in the configuration panel runs only for a single item,
                        // not for a range.
                        m_ucSetRobConfForm.SearchSolutions = (!RangeSelected);
                        m_ucSetRobConfForm.UpdateDataToUI();
                    }

                    ToolIndicatorShow();
                    // UpdateStnActiveData writes to the station, so it needs an active project.
                    if (Project.ActiveProject != null)
                        UpdateStnActiveData();

                    UpdateToolBar(false);
                }
                else
                {
                    DisableToolBar();
                    // Passing false closes edit panels as well, since there is no longer a valid
                    // item to edit.
                    HideUCs(null, false);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("Update Pathview Windows: ", ex);
            }
        }

        /// <summary>
        /// Relays out the lists on every layout pass unless a fill or close has suspended resizing.
        /// </summary>
        void PathView_Layout(object sender, LayoutEventArgs e)
        {
            if (_EnableReSize)
                ItemLists.Show(m_ToolStrip.Height, this.Width);

        }

        /// <summary>
        /// Toolbar toggle between a linear and a joint move for the active motion instruction,
        /// provided the matching process template exists. Approach and depart items may always
        /// convert; other items convert only when RelatedIndex is -1. After converting, the caption
        /// names the next available conversion: a linear approach with a joint template becomes
        /// joint and the caption reads "MoveJ-&gt;MoveL".
        /// </summary>
        void MoveConvert()
        {
            CommandBar cb = m_ToolStrip.CommandBar;
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
            if (pi.IsMotionInst)
            {
                if (pi.IsApproachOrDepart)
                {
                    if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear && pi.HasJointProcTemplate)
                    {
                        ModifyConvertToJointMove();
                        UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveJ->MoveL");
                    }
                    else if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint && pi.HasLinearProcTemplate)
                    {
                        ModifyConvertToLinearMove();
                        UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveL->MoveJ");
                    }
                }
                else
                {
                    // RelatedIndex -1 means the item is not paired with an approach or depart
                    // partner, so converting it cannot leave a partner pointing at the wrong
                    // motion type.
                    if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear && pi.HasJointProcTemplate && pi.RelatedIndex == -1)
                    {
                        ModifyConvertToJointMove();
                        UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveJ->MoveL");
                    }
                    else if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint && pi.HasLinearProcTemplate && pi.RelatedIndex == -1)
                    {
                        ModifyConvertToLinearMove();
                        UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveL->MoveJ");
                    }
                }
            }
        }

        /// <summary>
        /// Handler for m_ItemView.MoveConvert. It only relabels the button to describe the
        /// conversion a click would perform for the current motion type, and converts nothing.
        /// </summary>
        void pathItem_MoveClick(object r, EventArgs e)
        {
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
              
            if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear && pi.HasJointProcTemplate)
                UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveL->MoveJ");
            else if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint && pi.HasLinearProcTemplate)
                UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveJ->MoveL");

        }

        /// <summary>
        /// The id must name a top-level button of the toolbar, not a button inside a popup, because
        /// the lookup is a direct cast on the command bar's controls.
        /// </summary>
        void UpdateCommandBarButton(string id, string ChangeButtonCaption)
        {
            CommandBarButton cbb = (CommandBarButton)m_ToolStrip.CommandBar.Controls[id];
            cbb.Caption = ChangeButtonCaption;
        }

        #region Event handling
        /// <summary>
        /// UserModify carries undo start and end requests as well as changes forwarded from the
        /// panels; the subscriber is responsible for grouping them into undo steps.
        /// </summary>
        public delegate void PathViewEventHandler(object r, PathViewEventData e);
        public event PathViewEventHandler UserModify;

        public delegate void TargetAddedOrDeleted(object r, System.EventArgs e);
        /// <summary>
        /// Raised after targets are deleted, and in HideUCs once for each create panel that is
        /// closed.
        /// </summary>
        public event TargetAddedOrDeleted OnTargetAddedOrDeleted;
        #endregion

        public ItemListView  ActiveView
        {
            get { return ItemLists.ActiveView; }
        }

        /// <summary>
        /// False when there is no active view, so callers can test it without checking for null
        /// first.
        /// </summary>
        bool RangeSelected
        {
            get
            {
                if (ActiveView == null)
                    return false;
                else
                return ActiveView.RangeSelected;
            }
        }

        /// <summary>
        /// Null when there is no active view or no active item.
        /// </summary>
        public PathItem  ActivePathItem
        {
            get
            {
                if (ActiveView == null)
                    return null;
                else
                return ActiveView.ActivePathItem;
            }
        }

        /// <summary>
        /// Indexes the station's controllers and tasks with the active view's indexes; it throws if
        /// there is no active view.
        /// </summary>
        public ABB.Robotics.RobotStudio.Stations.RsTask  ActiveTask
        {
            get { return Helper.GetStation().Irc5Controllers[ActiveView.ControllerIndex].Tasks[ActiveView.TaskIndex]; }
        }

        #region Component Designer code
        /// <summary>
        /// Designer code. The image list is loaded from resources, and the numeric image indexes
        /// used later (5, 8, 9 and 24) refer to entries in this stream.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = (new System.ComponentModel.Container());
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPathView));
            this.m_Menu = new System.Windows.Forms.ContextMenu();
            this.m_ItemView = new ProcessPac.ppUserControls.ItemListView();
            this.il_ToolBar = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            this.m_ItemView.ActiveIndex = -1;
            this.m_ItemView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_ItemView.IsActive = false;
            this.m_ItemView.Location = new System.Drawing.Point(3, 52);
            this.m_ItemView.Name = "ItemView_0";
            this.m_ItemView.Size = new System.Drawing.Size(618, 56);
            this.m_ItemView.TabIndex = 9;
            this.m_ItemView.TaskName = "";
            // 
            // il_ToolBar
            // 
            this.il_ToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_ToolBar.ImageStream")));
            this.il_ToolBar.TransparentColor = System.Drawing.Color.Transparent;
            this.il_ToolBar.Images.SetKeyName(0, "");
            this.il_ToolBar.Images.SetKeyName(1, "");
            this.il_ToolBar.Images.SetKeyName(2, "");
            this.il_ToolBar.Images.SetKeyName(3, "");
            this.il_ToolBar.Images.SetKeyName(4, "");
            this.il_ToolBar.Images.SetKeyName(5, "");
            this.il_ToolBar.Images.SetKeyName(6, "");
            this.il_ToolBar.Images.SetKeyName(7, "");
            this.il_ToolBar.Images.SetKeyName(8, "");
            this.il_ToolBar.Images.SetKeyName(9, "");
            this.il_ToolBar.Images.SetKeyName(10, "");
            this.il_ToolBar.Images.SetKeyName(11, "");
            this.il_ToolBar.Images.SetKeyName(12, "");
            this.il_ToolBar.Images.SetKeyName(13, "");
            this.il_ToolBar.Images.SetKeyName(14, "");
            this.il_ToolBar.Images.SetKeyName(15, "");
            this.il_ToolBar.Images.SetKeyName(16, "");
            this.il_ToolBar.Images.SetKeyName(17, "");
            this.il_ToolBar.Images.SetKeyName(18, "");
            this.il_ToolBar.Images.SetKeyName(19, "");
            this.il_ToolBar.Images.SetKeyName(20, "");
            this.il_ToolBar.Images.SetKeyName(21, "");
            this.il_ToolBar.Images.SetKeyName(22, "");
            this.il_ToolBar.Images.SetKeyName(23, "");
            this.il_ToolBar.Images.SetKeyName(24, "");
            this.il_ToolBar.Images.SetKeyName(25, "");
            this.il_ToolBar.Images.SetKeyName(26, "");
            this.il_ToolBar.Images.SetKeyName(27, "");
            this.il_ToolBar.Images.SetKeyName(28, "");
            this.il_ToolBar.Images.SetKeyName(29, "");
            // 
            // PathView
            // 
            this.Controls.Add(this.m_ItemView);
            this.Name = "PathView";
            this.Size = new System.Drawing.Size(624, 136);
            this.ResumeLayout(false);

        }
        #endregion
        #region DLL Controls
        /// <summary>
        /// Builds the runtime parts: the two timers, ItemLists with its five lists, the move-speed
        /// combo, the tooltip and the blank anchor window. Layout is suspended throughout and
        /// resumed at the end.
        /// </summary>
        private void BuildControls()
        {
			this.SuspendLayout();

			// A 100 ms timer that the tick handler stops, so each StartOperation gets one delayed
			// tick and the long operation starts only after the message loop has repainted the
			// toolbar.
			_StartOperationTimer = new Timer(components);
			_StartOperationTimer.Enabled = false;
			_StartOperationTimer.Stop();
			_StartOperationTimer.Interval = 100;
			_StartOperationTimer.Tick += new System.EventHandler(this._StartOperationTimer_Tick);
			// A 2000 ms timer used to restart a simulation in _StartSimulationTimer_Tick.
			_StartSimulationTimer = new Timer(components);
			_StartSimulationTimer.Enabled = false;
			_StartSimulationTimer.Stop();
			_StartSimulationTimer.Interval = 2000;
			_StartSimulationTimer.Tick += new System.EventHandler(this._StartSimulationTimer_Tick);

            ItemLists = new PathItemLists();

            // The designer list is wired to the same handlers as the other four lists, plus
            // DeleteProc, which only this list carries.
            m_ItemView.SetViewActive += new ItemListView.ItemListViewEventHandler(ItemView_SetViewActive);
            m_ItemView.ReActivateView += new ItemListView.ItemListViewEventHandler(ItemView_ReActivateView);
            m_ItemView.ShowMenu += new ItemListView.ItemListItemClickEventHandler(ItemView_ShowMenu);
            m_ItemView.TargetSelected += new ItemListView.ItemListViewEventHandler(ItemView_TargetSelected);
            m_ItemView.ItemDoubleClick += new ItemListView.ItemListViewEventHandler(ItemView_ItemDoubleClick);
            m_ItemView.AnyClick += new ItemListView.ItemListViewEventHandler(ItemView_AnyClick);
            m_ItemView.UpdateToolbar += new ItemListView.ItemListViewEventHandler(ItemView_UpdateToolbar);
            m_ItemView.DeleteProc += new ItemListView.ItemListViewEventHandler(M_ItemView_KeyDown);
            // The designer list goes in first, so the positions in ItemLists.List follow creation
            // order: 0 for m_ItemView, then 1 to 4 from the loop.
            ItemLists.List.Add(this.m_ItemView);
            // With i running from 1 to 4, there are five lists in total.
            for (int i = 1; i <= 4; i++)
            {
                ItemListView temp = new ItemListView(i);
                temp.Name = "ItemView_" + i.ToString();
                this.Controls.Add(temp);
                temp.Anchor = this.m_ItemView.Anchor;
                temp.Size = m_ItemView.Size;
                temp.SetViewActive += new ItemListView.ItemListViewEventHandler(ItemView_SetViewActive);
                temp.ReActivateView += new ItemListView.ItemListViewEventHandler(ItemView_ReActivateView);
                temp.ShowMenu += new ItemListView.ItemListItemClickEventHandler(ItemView_ShowMenu);
                temp.TargetSelected += new ItemListView.ItemListViewEventHandler(ItemView_TargetSelected);
                temp.ItemDoubleClick += new ItemListView.ItemListViewEventHandler(ItemView_ItemDoubleClick);
                temp.AnyClick += new ItemListView.ItemListViewEventHandler(ItemView_AnyClick);
                temp.UpdateToolbar += new ItemListView.ItemListViewEventHandler(ItemView_UpdateToolbar);
                // The anchor copied above is replaced by Left|Top; ItemLists.Show sets the actual
                // positions.
                temp.Anchor = (AnchorStyles.Left | AnchorStyles.Top);
                ItemLists.List.Add(temp);      
            }

            m_MoveToSpeed = new CommandBarComboBox("MoveToSpeed");
            m_PathViewToolTip = new ToolTip();
            // The tooltip is registered with components, so it is disposed together with the
            // timers.
            this.m_PathViewToolTip = new System.Windows.Forms.ToolTip(this.components);
        
			// Hidden window docked to the right. VisibleLocked is set after it is added, and it
			// serves as the anchor passed to AddTabbed for every pooled window.
			m_twBlankWindow = new ToolWindow("PathViewBlankWindow", new EmptyControl(), "Blank");
			m_twBlankWindow.Visible = false;
			UIEnvironment.Windows.AddDocked(m_twBlankWindow, System.Windows.Forms.DockStyle.Right);
			m_twBlankWindow.VisibleLocked = true;
             
            this.ResumeLayout(true);
        }

        /// <summary>
        /// CleanUpUIResource runs whether or not disposing is true, before the component container
        /// is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			CleanUpUIResource();
			if (disposing && (components != null)) 
            {
				components.Dispose();
			}
			base.Dispose(disposing);
        }

        #region ToolStrip
        /// <summary>
        /// Builds the toolbar. The order of calls defines the order of the groups left to right,
        /// with a separator after each group except between Create and Edit. The toolbar is docked
        /// at the top with an initial height of 24.
        /// </summary>
        void InitToolStrip()
        {
            m_PathViewToolTip.RemoveAll();
            m_PathViewToolTip.AutomaticDelay = 500;
            m_PathViewToolTip.Active = true;
            m_ToolStrip = new ToolBarControl();
            CommandBar cb = m_ToolStrip.CommandBar;
            ToolBarAddViewCenter(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddCreateTools(cb);
            ToolBarAddEditTools(cb);       
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddMoveConvert(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddConfigTools(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddExecTools(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddSimulationSettingTools(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddSimTools(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddMoveSpeedTool(cb);
            cb.Controls.Add(new CommandBarSeparator());
            ToolBarAddSelectedObjectName(cb);
            cb.Controls.Add(new CommandBarSeparator());

            this.Controls.Add(this.m_ToolStrip);
            m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            m_ToolStrip.Size = new System.Drawing.Size(this.ClientRectangle.Width, 24);
            m_ToolStrip.Dock = DockStyle.Top;

        }

        /// <summary>
        /// Button that centers graphic views on the active target or, failing that, on the tool; it
        /// is handled by SetViewCenterToTarget_ActiveTool.
        /// </summary>
        void ToolBarAddViewCenter(CommandBar cb)
        {
            AddCommandBarButtonById(cb, "PathView_Toolbar_SetViewCenter", "PathView_Toolbar_SetViewCenter_Help", "ViewViewCenter");
        }

        /// <summary>
        /// Create popup. Every entry opens a panel, hence bringUpDialg is true and adds "..." to
        /// each caption; image 9 is used for Weld and Import, image 8 for the others.
        /// </summary>
        void ToolBarAddCreateTools(CommandBar cb)
        {
            CommandBarPopup cbp = new CommandBarPopup("PathView_Create",Properties.Resources.PathView_Create);
            cbp.HelpText = Properties.Resources.PathView_Create_ToolTip;
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_Weld",9,true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_Weld_Instruction",8,true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_Air_Instruction", 8, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_AbsJoint_Instruction", 8, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_Action_Instruction", 8, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_Procedure_Call", 8, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Create_Search_Instruction", 8, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Import_PathSection", 9, true);
            cb.Controls.Add(cbp);
        }

        /// <summary>
        /// Edit popup entries have no image (-1) and each opens an editor panel.
        /// </summary>
        void ToolBarAddEditTools(CommandBar cb)
        {
            CommandBarPopup cbp = new CommandBarPopup("PathView_Edit", Properties.Resources.PathView_Edit);
            cbp.HelpText = Properties.Resources.PathView_Edit_Tooltip;
            AddCommandBarPopUpButtonById(cbp, "PathView_Edit_Instruction",-1, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Edit_Target", -1, true);
            AddCommandBarPopUpButtonById(cbp, "PathView_Edit_JointTarget", -1, true);
            cb.Controls.Add(cbp);
        }

        /// <summary>
        /// Convert button with an empty image id. MoveConvert and pathItem_MoveClick rewrite its
        /// caption to describe the next conversion.
        /// </summary>
        void ToolBarAddMoveConvert(CommandBar cb)
        {
            AddCommandBarButtonById(cb, "PathView_Convert_To_MoveL_MoveJ", "PathView_Convert_MoveJ_MoveL_Help","");
        }

        /// <summary>
        /// Config popup. Check runs directly through StartOperation, so its caption gets no "...";
        /// Set opens a panel. The three arm, wrist and tool buttons are created without being added
        /// to the toolbar and are handed to ToolBarConfigSetting with the image list.
        /// </summary>
        void ToolBarAddConfigTools(CommandBar cb)
        {
            CommandBarPopup cbp = new CommandBarPopup("PathView_Edit_Config", Properties.Resources.PathView_Edit_Config);
            cbp.HelpText = Properties.Resources.PathView_Edit_Config_ToolTip;

            AddCommandBarPopUpButtonById(cbp, "PathView_Edit_Config_Check", 24, false);
            AddCommandBarPopUpButtonById(cbp, "PathView_Edit_Config_Set", 5, true);
            cb.Controls.Add(cbp);
            CommandBarButton cb1 = AddCommandBarButtonById("PathView_Button_Edit_Config_Arm");
            CommandBarButton cb2 = AddCommandBarButtonById("PathView_Button_Edit_Config_Wrist");
            CommandBarButton cb3 = AddCommandBarButtonById("PathView_Button_Edit_Config_Tool");
            m_ActiveConfigSetting = new ToolBarConfigSetting(il_ToolBar, cb1, cb2, cb3);
        }

        /// <summary>
        /// Jump To and Move To buttons, both dispatched through StartOperation.
        /// </summary>
        void ToolBarAddExecTools(CommandBar cb)
        {
            AddCommandBarButtonById(cb, "PathView_Button_Execute_JumpTo", "PathView_Button_Execute_JumpTo_Help", "JumpToTarget");
            AddCommandBarButtonById(cb, "PathView_Button_Execute_MoveTo", "PathView_Button_Execute_MoveTo_Help", "MoveToMoveInstruction");
        }

        /// <summary>
        /// Simulate starts through StartOperation; Stop calls StopOperation directly.
        /// </summary>
        void ToolBarAddSimTools(CommandBar cb)
        {
            AddCommandBarButtonById(cb, "PathView_Button_Execute_Simulate", "PathView_Button_Execute_Simulate_Help", "MoveAlongPathProcedure");
            AddCommandBarButtonById(cb, "PathView_Button_Execute_Stop", "PathView_Button_Execute_Stop_Help", "SimulationStop");
        }

        /// <summary>
        /// Checkbox-style settings. Their checked defaults match the field defaults,
        /// _SimulationLogEnabled true and _SimulationViewerEnabled false, which the Switch methods
        /// toggle.
        /// </summary>
        void ToolBarAddSimulationSettingTools(CommandBar cb)
        {
            CommandBarPopup cbp = new CommandBarPopup("PathView_Simulation_Setting", Properties.Resources.PathView_Simulation_Setting);
            cbp.HelpText = Properties.Resources.PathView_Simulation_Setting_ToolTip;
            CommandBarButton cmdUseLog = AddCommandBarPopUpButtonById(cbp, "PathView_Simulation_Setting_Use_Log", -1, false);
            CommandBarButton cmdUseViewer = AddCommandBarPopUpButtonById(cbp, "PathView_Simulation_Setting_Use_Viewer", -1, false);
            cmdUseLog.DefaultChecked = true;
            cmdUseViewer.DefaultChecked = false;
            cb.Controls.Add(cbp);
        }

        /// <summary>
        /// Five speeds from index 0 (slowest) to 4 (fastest), defaulting to 2 (normal). The
        /// selected index is passed straight to the JumpTo and MoveTo operations, so item order is
        /// significant.
        /// </summary>
        void ToolBarAddMoveSpeedTool(CommandBar cb)
        {
            m_MoveToSpeed.Width = 75;
            CommandBarComboBoxItem gFixed = new CommandBarComboBoxItem(Properties.Resources.Speed_Slowest);
            m_MoveToSpeed.Items.Add(gFixed);
            CommandBarComboBoxItem gVariable = new CommandBarComboBoxItem(Properties.Resources.Speed_Slow);
            m_MoveToSpeed.Items.Add(gVariable);
            CommandBarComboBoxItem gVariable1 = new CommandBarComboBoxItem(Properties.Resources.Speed_Normal);
            m_MoveToSpeed.Items.Add(gVariable1);
            CommandBarComboBoxItem gVariable2 = new CommandBarComboBoxItem(Properties.Resources.Speed_Fast);
            m_MoveToSpeed.Items.Add(gVariable2);
            CommandBarComboBoxItem gVariable3 = new CommandBarComboBoxItem(Properties.Resources.Speed_Fastest);
            m_MoveToSpeed.Items.Add(gVariable3);
            m_MoveToSpeed.SelectedIndex = 2;
            m_MoveToSpeed.Caption = "MoveToSpeed";
            m_MoveToSpeed.HelpText = Properties.Resources.Tooltip_MoveToSpeedControl;
            cb.Controls.Add(m_MoveToSpeed);
        }

        void ToolBarAddSelectedObjectName(CommandBar cb)
        {
            m_SelectedObjectName.HelpText = Properties.Resources.Tooltip_SelectObjectName;
            cb.Controls.Add(m_SelectedObjectName);
        }

        /// <summary>
        /// Creates a popup entry whose caption comes from resources by id, with "..." when it opens
        /// a dialog; ImageIndex -1 means no image. Both handlers are attached, so a click reaches
        /// cmd_ExecuteCommand under this id.
        /// </summary>
        CommandBarButton AddCommandBarPopUpButtonById(CommandBarPopup PopUp, string Id, int ImageIndex, bool bringUpDialg)
        {
            string CaptionTxt = Properties.Resources.ResourceManager.GetString(Id);
            if (bringUpDialg)
                CaptionTxt += "...";
            CommandBarButton cmdButton = new CommandBarButton(Id, CaptionTxt);
            if (ImageIndex != -1)
            {
                Bitmap img = (Bitmap)il_ToolBar.Images[ImageIndex];
                cmdButton.Image = img;
            }
            cmdButton.DefaultEnabled = true;
            cmdButton.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);
            cmdButton.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            PopUp.Controls.Add(cmdButton);
            return cmdButton;
        }

        /// <summary>
        /// Only the UI update handler is attached, so these buttons do not route clicks through
        /// cmd_ExecuteCommand.
        /// </summary>
        CommandBarButton AddCommandBarButtonById(string Id)
        {
            CommandBarButton cmdButton = new CommandBarButton(Id, Properties.Resources.ResourceManager.GetString(Id));
            cmdButton.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            return cmdButton;
        }

        /// <summary>
        /// Caption, image and help text are all looked up in resources by name; the button is added
        /// to the given bar and also returned.
        /// </summary>
        CommandBarButton AddCommandBarButtonById(CommandBar cb, string Id, string HelpId, string ImageId)
        {
            CommandBarButton cmdButton = new CommandBarButton(Id, Properties.Resources.ResourceManager.GetString(Id));
            cmdButton.Image = (Bitmap)Properties.Resources.ResourceManager.GetObject(ImageId);
            cmdButton.HelpText = Properties.Resources.ResourceManager.GetString(HelpId);
            cmdButton.DefaultEnabled = true;
            cmdButton.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);
            cmdButton.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            cb.Controls.Add(cmdButton);
            return cmdButton;
        }

        /// <summary>
        /// Routes every toolbar click by button id. Long operations go through StartOperation,
        /// which defers them to a timer tick, while Stop acts at once.
        /// </summary>
        private void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            switch (e.Id)
            {
                case "PathView_Toolbar_SetViewCenter":
                    SetViewCenterToTarget_ActiveTool();
                	break;
                case "PathView_Convert_To_MoveL_MoveJ":
                    MoveConvert();
                    break;
                case "PathView_Edit_Instruction":
                    ShowEditInst();
                    break;
                case "PathView_Edit_Target":
                    ShowEditTarget();
                    break;
                case "PathView_Edit_JointTarget":
                    ShowEditAxesValues();
                    break;
                case "PathView_Create_Weld":
                    ShowCreateWeld();
                    break;
                case "PathView_Create_Weld_Instruction":
                    ShowCreateProcInst();
                    break;
                case "PathView_Create_Air_Instruction":
                    ShowCreateAirInst();
                    break;
                case "PathView_Create_AbsJoint_Instruction":
                    ShowCreateAbsInst();
                    break;
                case "PathView_Create_Search_Instruction":
                    ShowCreateSearch();
                    break;
                case "PathView_Create_Action_Instruction":
                    ShowCreateActionInst();
                    break;
                case "PathView_Create_Procedure_Call":
                    ShowCreateProcCall();
                    break;
                case "PathView_Import_PathSection":
                    ImportProcessSection();
                    break;
                // Opens the configuration panel and sets solution search only for a single item.
                // For a single item it also refreshes the target and info panels and moves the
                // tool indicator to the target.
                case "PathView_Edit_Config_Set":
                    ShowSetRobotConfigForm();
                    m_ucSetRobConfForm.SearchSolutions = (!RangeSelected);
                    m_ucSetRobConfForm.UpdateDataToUI();
                    if (RangeSelected == false)
                    {
                        if (m_ucEditTarget != null && m_ucEditTarget.UserControlVisibleFlag)
                            m_ucEditTarget.UpdateDataToUI();
                        if (m_ucItemInfo != null && m_ucItemInfo.UserControlVisibleFlag)
                            m_ucItemInfo.UpdateDataToUI();
                        ToolIndicatorShow();
                    }
                    break;
                // These four ids share StartOperation, which stores the id and dispatches it on
                // the next timer tick.
                case "PathView_Edit_Config_Check":
                case "PathView_Button_Execute_JumpTo":
                case "PathView_Button_Execute_MoveTo":
                case "PathView_Button_Execute_Simulate":
                    StartOperation(e.Id);
                    break;
                case "PathView_Button_Execute_Stop":
                    StopOperation();
                    break;
                case "PathView_Simulation_Setting_Use_Log":
                    SwitchSimulationLogEnable(sender as CommandBarButton);
                    break;
                case "PathView_Simulation_Setting_Use_Viewer":
                    SwitchSimulationViewerEnable(sender as CommandBarButton);
                    break;
                case "PathView_Simulation_Setting_Use_AutoJumpTo":
                    SwitchAutoJumpToEnable(sender as CommandBarButton);
                    break;
            }
        }

        /// <summary>
        /// Enable state is read from DefaultEnabled on each UI update, so the enable helpers and
        /// DisableToolBar work by writing DefaultEnabled.
        /// </summary>
        private static void cmd_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            e.Enabled = (sender as CommandBarButton).DefaultEnabled;
        }

        #region Toolstrip Support
        /// <summary>
        /// Ignored while an operation runs, so the stop-only toolbar stays in place. A range
        /// selection is first pushed to the station selection.
        /// </summary>
        void ItemView_UpdateToolbar(object r, EventArgs e)
        {
            if (_StopButtonActive == false)
            {
                if (RangeSelected)
                    pvAddToStationSelectionCollection();
                UpdateOpenedEditUC();
                UpdateToolBar(false);
            }
        }

        /// <summary>
        /// Clears DefaultEnabled on top-level buttons and on buttons one level inside popups; the
        /// combo box and the header are not CommandBarButtons and are skipped. Finally the whole
        /// strip is disabled.
        /// </summary>
        void DisableToolBar()
        {
            for (int i = 0; i < m_ToolStrip.CommandBar.Controls.Count; i++)
            {
                if (m_ToolStrip.CommandBar.Controls[i] is ABB.Robotics.RobotStudio.Environment.CommandBarButton)
                {
                    CommandBarButton cb = (CommandBarButton)m_ToolStrip.CommandBar.Controls[i];
                    cb.DefaultEnabled = false;
                }
                else if (m_ToolStrip.CommandBar.Controls[i] is CommandBarPopup)
                {
                    CommandBarPopup PopUp = (CommandBarPopup)m_ToolStrip.CommandBar.Controls[i];
                    for (int j = 0; j < PopUp.Controls.Count; j++)
                    {
                        if ((PopUp.Controls[j] is CommandBarButton))
                        {
                            CommandBarButton cb = (CommandBarButton)PopUp.Controls[j];
                            cb.DefaultEnabled = false;
                        }
                    }
                }
            }
            m_ToolStrip.Enabled = false;
        }

        /// <summary>
        /// Two modes. With true, everything except view center and Stop is disabled and the running
        /// flag is set. With false, the enable state is recomputed from the active view and item.
        /// It returns early without a station, and any exception stops the update silently, leaving
        /// whatever state was already set.
        /// </summary>
        void UpdateToolBar(bool ShowStopButtonOnly)
        {
            Station stn = (Station)Project.ActiveProject;

            if (stn == null)
                return;
            try
            {
                m_ToolStrip.Enabled = true;
                if (ShowStopButtonOnly == true)
                {
                    SetEnableComandBarButtonById("PathView_Toolbar_SetViewCenter", true);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", false);
                    SetEnableComandBarButtonById("PathView_Create", "PathView_Import_PathSection", false);
                    SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Instruction", false);
                    SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Target", false);
                    SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", false);
                    SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", false);
                    SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", false);
                    m_ActiveConfigSetting.DisableControl();
                    SetEnableComandBarButtonById("PathView_Button_Execute_JumpTo", false);
                    SetEnableComandBarButtonById("PathView_Button_Execute_MoveTo", false);
                    SetEnableComandBarButtonById("PathView_Button_Execute_Simulate", false);
                    SetEnableComandBarButtonById("PathView_Simulation_Setting", "PathView_Simulation_Setting_Use_Log", false);
                    SetEnableComandBarButtonById("PathView_Simulation_Setting", "PathView_Simulation_Setting_Use_Viewer", false);
                    _StopButtonActive = true;
                    // StopOperation sets this shared flag, so it is cleared here to let the new
                    // operation start unstopped.
                    AppSettings.StopOperation = false;
                    UpdateStopBtn(true);
                    m_ToolStrip.Refresh();
                }
                else
                {
                    // Looked up for the mechanism type below; with no active view this throws and
                    // the catch ends the update.
                    RsTask task = stn.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];
                    SetEnableComandBarButtonById("PathView_Toolbar_SetViewCenter", true);

                    m_ActiveConfigSetting.UpdateControl(ItemLists.ActiveView);
                    // Simulate and its settings need at least one open view.
                    if (ItemLists.HasOpenViews)
                    {
                        SetEnableComandBarButtonById("PathView_Button_Execute_Simulate", true);
                        SetEnableComandBarButtonById("PathView_Simulation_Setting", "PathView_Simulation_Setting_Use_Log", true);
                        SetEnableComandBarButtonById("PathView_Simulation_Setting", "PathView_Simulation_Setting_Use_Viewer", true);
                    }
                    else
                    {
                        SetEnableComandBarButtonById("PathView_Button_Execute_Simulate", false);
                        SetEnableComandBarButtonById("PathView_Simulation_Setting", "PathView_Simulation_Setting_Use_Log", false);
                        SetEnableComandBarButtonById("PathView_Simulation_Setting", "PathView_Simulation_Setting_Use_Viewer", false);
                    }
                    _StopButtonActive = false;
                    UpdateStopBtn(false);
                    
                    // When the browser node text equals the procedure name (case and surrounding
                    // spaces ignored), the caption shows "procedure ->  item"; otherwise the node
                    // text is put in front. For example node "Main", procedure "Path_10" and item
                    // "T20" give "Main -> Path_10 ->  T20".
                    if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null)
                    {
                        if (ItemLists.ActiveView.SelectedBrowserNode != null && ItemLists.ActiveView.ActivePathItem != null &&
                            ItemLists.ActiveView.ActivePathItem.PathProcedure != null)
                        {
                            if (ItemLists.ActiveView.SelectedBrowserNode.Text.Trim().ToLower().Equals(ItemLists.ActiveView.ActivePathItem.PathProcedure.DisplayName.Trim().ToLower()))
                            {
                                m_SelectedObjectName.Caption = ItemLists.ActiveView.ActivePathItem.PathProcedure.DisplayName + " ->  " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
                            }
                            else
                            {
                                m_SelectedObjectName.Caption = ItemLists.ActiveView.SelectedBrowserNode.Text + " -> " + ItemLists.ActiveView.ActivePathItem.PathProcedure.DisplayName + " ->  " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
                            }
                        }
                        else if (ItemLists.ActiveView.ActivePathItem != null && ItemLists.ActiveView.ActivePathItem.PathProcedure != null)
                        {
                            m_SelectedObjectName.Caption = ItemLists.ActiveView.ActivePathItem.PathProcedure.DisplayName + " ->  " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
                        }
                        else
                        {
                            m_SelectedObjectName.Caption = ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
                        }
                        m_SelectedObjectName.Caption.Replace('\r', ' ');
                        m_SelectedObjectName.Caption.Replace('\n', ' ');
                    }

					// Ranges and selections that reach into a prior path disable every create,
					// edit and convert entry but keep Jump To. Check and Move To stay on only when
					// no prior-path item is included, and Set config is always off for these
					// selections.
					if (RangeSelected || ItemLists.ActiveView.SelectionIncludesItemFromPriorPath)
					{
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", false);
						SetEnableComandBarButtonById("PathView_Create", "PathView_Import_PathSection", false);
						SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Instruction", false);
						SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Target", false);
						SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", false);
						SetEnableComandBarButtonById("PathView_Convert_To_MoveL_MoveJ", false);
						SetEnableComandBarButtonById("PathView_Button_Execute_JumpTo", true);
						if (ItemLists.ActiveView.SelectionIncludesItemFromPriorPath)
						{
							SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", false);
							SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", false);
							SetEnableComandBarButtonById("PathView_Button_Execute_MoveTo", false);
						}
						else
						{
							SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", true);
							SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", false);
							SetEnableComandBarButtonById("PathView_Button_Execute_MoveTo", true);
						}
					}
					else
					{
						// A single item needs a Cartesian or joint target before Jump To and Move
						// To are allowed; the MoveL/MoveJ toggle is also off inside process
						// sections.
						if (ItemLists.ActiveView.ActivePathItem.HasTarget || ItemLists.ActiveView.ActivePathItem.HasJointTarget)
						{
							SetEnableComandBarButtonById("PathView_Button_Execute_JumpTo", true);
							SetEnableComandBarButtonById("PathView_Button_Execute_MoveTo", true);
							if (ItemLists.ActiveView.ActivePathItem.IsProcessSection)
							{
								SetEnableComandBarButtonById("PathView_Convert_To_MoveL_MoveJ", false);
							}
							else
							{
								SetEnableComandBarButtonById("PathView_Convert_To_MoveL_MoveJ", true);
							}
						}
						else
						{
							SetEnableComandBarButtonById("PathView_Button_Execute_JumpTo", false);
							SetEnableComandBarButtonById("PathView_Button_Execute_MoveTo", false);
							SetEnableComandBarButtonById("PathView_Convert_To_MoveL_MoveJ", false);
						}
						// For robot tasks the create options depend on where the item sits. After
						// a circle or via point nothing may be inserted. Where everything but
						// process can be added, the weld and search entries depend on the
						// available templates. Otherwise, inside a process, only weld and action
						// instructions are possible.
						if (task.Mechanism.MechanismType == MechanismType.Robot)
						{
							if (ItemLists.ActiveView.ActiveItemIsCircOrViaTarget)
							{
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Import_PathSection", false);
							}
							else if (ItemLists.ActiveView.AllButProcCanbeAdded)
							{
								PpBrowser br = (PpBrowser)(MainClass.m_BrowserToolWindow.Control);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", br.HasProcessTemplates(ItemLists.ActiveView.RsData));
								// A weld instruction can be inserted only after an existing weld
								// item.
								if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)InstructionType.Weld)
									SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", true);
								else
									SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", br.HasSearchTemplates(ItemLists.ActiveView.RsData));
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", true);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", true);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", true);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", true);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Import_PathSection", true);
							}
							else
							{
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", false);
								// After an approach item neither a weld nor an action instruction
								// may be inserted. After a weld item an action is allowed only
								// where the view offers a depart.
								if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)InstructionType.Approach)
								{
									SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
									SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", false);
								}
								else
								{
									SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", true);
									if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)InstructionType.Weld)
									{
										if (ItemLists.ActiveView.ShowAddDepartInstructionMenu)
											SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", true);
										else
											SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", false);
									}
									else
										SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", true);
								}
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Import_PathSection", false);
							}
							// Procedure calls have no instruction editor.
							if (ItemLists.ActiveView.ActivePathItem.ItemType != (int)ProcessPac.PathItemType.ProcedureCall)
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Instruction", true);
							else
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Instruction", false);
							// A Cartesian target enables configuration and both target editors; a
							// joint-only target enables just the axes editor; items from a prior
							// path enable none of them.
							if (ItemLists.ActiveView.ActivePathItem.HasTarget && !ItemLists.ActiveView.ActivePathItem.PriorPath)
							{
								SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", true);
								SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", true);
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Target", true);
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", true);
							}
							else if (ItemLists.ActiveView.ActivePathItem.HasJointTarget && !ItemLists.ActiveView.ActivePathItem.PriorPath)
							{
								// edit is possible only when the joint target is available
								SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", false);
								SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", false);
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Target", false);
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", true);
							}
							else
							{
								SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", false);
								SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", false);
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Target", false);
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", false);
							}
						}
						else
						{
							// Non-robot tasks can only get absolute-joint, action and
							// procedure-call instructions, and only for a single item outside a
							// prior path.
							if (RangeSelected || ItemLists.ActiveView.ItemFromPriorPath)
							{
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", false);
							}
							else
							{
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Weld_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Air_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_AbsJoint_Instruction", true);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Search_Instruction", false);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Action_Instruction", true);
								SetEnableComandBarButtonById("PathView_Create", "PathView_Create_Procedure_Call", true);
							}
							if (ItemLists.ActiveView.ActivePathItem.ItemType != (int)ProcessPac.PathItemType.ProcedureCall)
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Instruction", true);
							else
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Instruction", false);
							// Non-robot items never get the Cartesian target editor or
							// configuration tools; the joint editor depends only on having a joint
							// target in the current path.
							SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_Target", false);
							if (ItemLists.ActiveView.ActivePathItem.HasJointTarget && !ItemLists.ActiveView.ActivePathItem.PriorPath)
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", true);
							else
								SetEnableComandBarButtonById("PathView_Edit", "PathView_Edit_JointTarget", false);
							SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Check", false);
							SetEnableComandBarButtonById("PathView_Edit_Config", "PathView_Edit_Config_Set", false);
						}
					}
                }
            }
            catch
            {
                // Any failure leaves the toolbar as far as it was updated.
                return;
            }
        }

        private void UpdateStopBtn(bool stopBtnShow)
        {
            SetEnableComandBarButtonById("PathView_Button_Execute_Stop", stopBtnShow);
        }

        /// <summary>
        /// Id must be a top-level button of the toolbar; popup children need the overload with
        /// PopUpId.
        /// </summary>
        private void SetEnableComandBarButtonById(string Id, bool Enable)
        {
            CommandBarButton cb = (CommandBarButton)m_ToolStrip.CommandBar.Controls[Id];
            cb.DefaultEnabled = Enable;
        }

        /// <summary>
        /// Looks up the popup first and then the button inside it; both ids must exist or the
        /// lookup fails.
        /// </summary>
        private void SetEnableComandBarButtonById(string PopUpId, string Id, bool Enable)
        {
            CommandBarPopup cbp = (CommandBarPopup)m_ToolStrip.CommandBar.Controls[PopUpId];
            CommandBarButton cb = (CommandBarButton)cbp.Controls[Id];
            cb.DefaultEnabled = Enable;
        }
        #endregion
        #endregion
        #endregion
        #region PathItemList Events
        /// <summary>
        /// Makes the clicked list the active one, found by its PathViewListIndex, and refreshes
        /// everything. Ignored while an operation runs.
        /// </summary>
        private void ItemView_SetViewActive(object r, EventArgs e)
        {
			if (_StopButtonActive)
				return;
			ItemListView curView = (ItemListView)r;
			ItemLists.ActivateList(curView.PathViewListIndex);
			UpdatePathViewUc();
        }

        /// <summary>
        /// Re-pushes the current item or range to the station selection without changing the active
        /// list.
        /// </summary>
        private void ItemView_ReActivateView(object r, EventArgs e)
        {
			if (_StopButtonActive)
				return;
            pvAddToStationSelectionCollection();
        }

        /// <summary>
        /// Builds the context menu from the requested action: a close menu on the list header, the
        /// approach/depart distance list, Jump To only for prior-path motion items, a shorter menu
        /// for procedure calls, or the full create/modify/config menu.
        /// </summary>
        private void ItemView_ShowMenu(object r, PathLists.PathItemEventData e)
        {
			
			m_Menu.MenuItems.Clear();
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
            if ( e.Action == (int)Common.eMenuAction.CloseView)
            {
                ItemListView itemView = (ItemListView)r;
                m_Menu.MenuItems.Add(Properties.Resources.PathView_Close_Path + ": " + itemView.TaskName, new EventHandler(mnuClosePath));
                // "Close all" is offered only when more than one view is open.
                if ( ItemLists.OpenViewCount > 1 ) m_Menu.MenuItems.Add(Properties.Resources.PathView_Close_Path_All, new EventHandler(mnuCloseAll));
                // The menu is shown on the clicked list, so mnuClosePath can recover that list
                // from SourceControl.
                m_Menu.Show(itemView, e.MousePosition);
            }
            else if (e.Action == (int)Common.eMenuAction.AddAppDepOffset)
            {
                string text1;
                if (pi.InstructionType == (int)InstructionType.Approach)
                    text1 = Properties.Resources.PathView_Edit_Approach_Distance + ": ";
                else
                    text1 = Properties.Resources.PathView_Edit_Depart_Distance + ": ";

                // One entry per distance, converted to the active length unit and followed by the
                // unit name. For example 0.02 with millimetres active reads "…: 20 mm".
                for (int i = 0; i < _AppDepOffsetArray.Length; i++)
                {
                    m_Menu.MenuItems.Add(text1 + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(_AppDepOffsetArray[i]) + " " + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName, new EventHandler(mnuConnector_Click));
                }
                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
            }
            else if (ItemLists.ActiveView.ItemFromPriorPath && pi.IsMotionInst)
            {
                m_Menu.MenuItems.Add(Properties.Resources.PathView_Menu_JumpTo, new EventHandler(mnuJumpTo_Click));
                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
            }
            else if (ItemLists.ActiveView.ActivePathItem.ItemType == (int)PathItemType.ProcedureCall)
            {
                ShowCreateMenu();

                // Sync is offered only for a single item whose procedure has instructions.
                if (RangeSelected == false && pi.PathProcedure.Instructions.Count > 0)
                    m_Menu.MenuItems.Add(Properties.Resources.Menu_Synchronize_To_VC, new EventHandler(mnuMenuSyncToVC_Click));

                // Only procedures whose name begins exactly with "Cad_" offer CAD shape export.
                if (ItemLists.ActiveView.ActivePathItem.PathProcedure.Name.IndexOf("Cad_") == 0)
					m_Menu.MenuItems.Add("Export as CAD Shape", new EventHandler(mnuExportAsCadShape_Click));

                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
            }
            else
            {
                ShowCreateMenu();
                ShowModifyMenu();
                ShowConfigMenu();
                if (pi.ItemType == (int)PathItemType.Joint)
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Menu_JumpTo, new EventHandler(mnuJumpTo_Click));
                else if (pi.ItemType == (int)PathItemType.Cartesian)
                {
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Menu_JumpTo, new EventHandler(mnuJumpTo_Click));
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Menu_MoveTo, new EventHandler(mnuMoveTo_Click));
                    // A reference frame can be used as UCS only for a single Cartesian item.
                    if (RangeSelected == false)
                        m_Menu.MenuItems.Add(Properties.Resources.PathView_Set_RCS_As_UCS, new EventHandler(mnuSetTargetRefAsUCS_Click));
                }

                // A range offers export and select. A single item offers info, and export when it
                // is a process instruction or an ordinary instruction outside a process section
                // that is not an approach or depart.
                if ( RangeSelected )
                {
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Export_PathSection + "...", new EventHandler(mnuExportPathSection_Click));
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Select_Instructions, new EventHandler(mnuSelectInstruction_Click));
                }
                else
                {
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Show_ItemInfo, new EventHandler(mnuShowItemInfo_Click));
                    if (pi.InstructionType == (int)InstructionType.Process)
                        m_Menu.MenuItems.Add(Properties.Resources.PathView_Export_PathSection + "...", new EventHandler(mnuExportPathSection_Click));
                    else if (pi.IsProcessSection == false && pi.InstructionType != (int)InstructionType.Approach && pi.InstructionType != (int)InstructionType.Depart)
                        m_Menu.MenuItems.Add(Properties.Resources.PathView_Export_PathSection + "...", new EventHandler(mnuExportPathSection_Click));
                }

                // Delete is offered only when the view says the selection can be deleted.
                if (ItemLists.ActiveView.SelectionCanBeDeleted)
                    m_Menu.MenuItems.Add(Properties.Resources.PathView_Delete_Item, new EventHandler(mnuDeleteItem_Click));

                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
            }
        }

        /// <summary>
        /// Any click during an operation stops it; otherwise it closes the range modifier panels
        /// opened from the modify menu.
        /// </summary>
        private void ItemView_AnyClick(object r, EventArgs e)
        {
			if (_StopButtonActive)
			{
				StopOperation();
				return;
			}

            HideModalUC();
        }

        /// <summary>
        /// Stops a running operation, or opens the instruction editor if it is not already showing.
        /// </summary>
        private void ItemView_ItemDoubleClick(object r, EventArgs e)
        {
			if (_StopButtonActive)
			{
				StopOperation();
				return;
			}

            if (m_ucEditInst == null || !m_ucEditInst.UserControlVisibleFlag)
                ShowEditInst();
        }
        /// <summary>
        /// Wired only to the first list's DeleteProc event. It deletes the current selection after
        /// confirmation, with no running-operation check.
        /// </summary>
        public void M_ItemView_KeyDown(object sender, EventArgs e)
        {
            DeletePathItem();
        }
        private void ItemView_TargetSelected(object r, EventArgs e)
        {
			if (_StopButtonActive)
			{
				StopOperation();
				return;
			}

            UpdatePathViewUc();
        }
        #endregion
        #region When App is opened by Browser 
        /// <summary>
        /// Opens the browser node's path in the list slot named by the node, inside an appendable
        /// undo step. Only one controller may be open at once: a path from another controller
        /// triggers a warning and closes all views first. The node's Tag must be a NodeBase, and
        /// resizing is suspended while the list fills.
        /// </summary>
        public void OpenPath(TreeNode SelectedNode)
        {
            _EnableReSize = false;
            NodeBase nd = (NodeBase)SelectedNode.Tag;
            if (ControllerIndex != -1 && ControllerIndex != nd.ControllerIndex)
            {
                Helper.OutputLog(LogMessageSeverity.Warning, UIHelper.TextApplicationName, Properties.Resources.OUTPUT_OnlyPathFromTheSameControllerCanBeOpenedAtTheSameTime);
                CloseAllViews(false);
            }
            ControllerIndex = nd.ControllerIndex;
            RsTask task = ((Station)Project.ActiveProject).Irc5Controllers[nd.ControllerIndex].Tasks[nd.TaskIndex];
            string undoName = UIHelper.TextApplicationName + " " + Properties.Resources.BROWSER_POPUPMENU_OPEN_PATH;
            UndoStepStart(undoName, true);
            ItemLists.List[nd.PathViewListIndex].FillItemList(SelectedNode);
            ItemLists.ActivateList(nd.PathViewListIndex);
            UpdatePathViewUc();
            _EnableReSize = true;
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Mode 2 asks per task whether to reset a temporary entry point, as handled in CloseView.
        /// </summary>
        public void ClosePath(TreeNode SelectedNode)
        {
            string undoName = UIHelper.TextApplicationName + "  Close Path";
            UndoStepStart(undoName, true);
            NodeBase nd = (NodeBase)SelectedNode.Tag;
            CloseView(nd.PathViewListIndex, true, 2);
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Releases every hosted panel and window through CleanUpUIResource.
        /// </summary>
        public void DeactivateControl()
        {
            CleanUpUIResource();
        }
        #endregion
        #region ClosePath Support
        /// <summary>
        /// Refreshes every list inside one appendable undo step.
        /// </summary>
        public void RefreshAllViews()
        {
            string undoName = UIHelper.TextApplicationName + " Refresh all Path Views";
            UndoStepStart(undoName, true);
            ItemLists.RefreshAll();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Stops any running operation. If any view set a temporary entry point, it asks once: Yes
        /// resets all of them without further prompts (mode 1), No leaves them (mode 0). Each open
        /// list is then closed inside one undo step, which the finally block force-ends even after
        /// an error.
        /// </summary>
        public void CloseAllViews(bool UpdateStationGrapichs)
        {
			if (_StopButtonActive )
			{
				StopOperation();
			}

          string undoName = UIHelper.TextApplicationName + ": Close All PathView";
          try
          {
                int entryPointMode = 0;
                if (ItemLists.TempEntryPointSet)
                {
                    UserMessage um = new UserMessage(Properties.Resources.MSG_TEXT_ALL_OPEN_TASKS, UserMessage.eType.ResetEntryPoint);
                    if (um.ShowDeleteMessageYesNo(System.Windows.Forms.MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        entryPointMode = 1;
                }

                UndoStepStart(undoName, true);
                for (int i = 0; i < ItemLists.List.Count; i++)
                {
                    if (ItemLists.List[i].HasOpenNodes)
                        CloseView(i, UpdateStationGrapichs, entryPointMode);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("CloseAllViews", ex);
            }
            finally
            {
                UndoStepEnd(undoName, true);
            }
        }

        /// <summary>
        /// EntryPointMode 0 leaves entry points alone, 1 resets them to main without asking, and 2
        /// asks per task. It only acts on a list with open nodes. An entry point is reset only
        /// while the task's virtual controller is in ready mode. On error it ends the undo step if
        /// one was started, then logs.
        /// </summary>
        public void CloseView(int PathViewListIndex, bool UpdateStationGrapichs, int EntryPointMode)
        {
            string undoName = string.Empty;
            try
            {
				if (_StopButtonActive )
				{
					StopOperation();
				}

                ItemListView itemView = ItemLists.List[PathViewListIndex];

                if (itemView.HasOpenNodes)
                {
                   undoName = UIHelper.TextApplicationName + " Close PathView";
                   UndoStepStart(undoName, true);
                   _EnableReSize = false;

                   // The indicator belongs to the active list's item, so it goes only when that
                   // list closes.
                   if (itemView.IsActive)
                       ToolIndicatorRemove();
                    itemView.Clear(UpdateStationGrapichs, true);
                    // Relays out the remaining lists before the refresh picks the new active item.
                    ItemLists.Show();
                    UpdatePathViewUc();
                    _EnableReSize = true;
                    if (EntryPointMode > 0 && itemView.TempEntryPointSet)
                    {
                        // A null Task skips the reset.
                        LgTask tk = new LgTask(itemView.RsData);
                        if (tk.Task != null)
                        {
                            if (MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)(tk.Task.Parent)).InReadyMode())
                            {
                                if (EntryPointMode == 1)
                                    MainClass.myVc.SetEntryPointToMain(tk.Task);
                                else
                                {
                                    UserMessage um = new UserMessage(tk.Task.Name, UserMessage.eType.ResetEntryPoint);
                                    if (um.ShowDeleteMessageYesNo(System.Windows.Forms.MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                        MainClass.myVc.SetEntryPointToMain(tk.Task);
                                }
                            }
                        }
                    }
                    UndoStepEnd(undoName);
                }
            }
            catch (Exception ex)
            {
                if (undoName != string.Empty)
                    UndoStepEnd(undoName);
                Helper.OutputLog("CloseView", ex);
            }
        }

        /// <summary>
        /// Clears the menu and closes all views without updating station graphics; any error is
        /// swallowed.
        /// </summary>
        void mnuCloseAll(object sender, EventArgs e)
        {
            try
            {
                m_Menu.MenuItems.Clear();
                CloseAllViews(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The list comes from the menu's SourceControl, the list the close menu was shown on,
        /// which may differ from the active list.
        /// </summary>
        private void mnuClosePath(object sender, EventArgs e)
        {
            try
            {
                ItemListView iLV = (ItemListView)m_Menu.SourceControl;
                CloseView(iLV.PathViewListIndex, true, 2);
                m_Menu.MenuItems.Clear();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Only relays out the lists; their content stays as it is.
        /// </summary>
        public void ItemListsClear()
        {
            ItemLists.Show();
        }
        /// <summary>
        /// A panel's Cancel button closes it through the same path as any other close.
        /// </summary>
        private void UserControl_CanceledPressed(object r, EventArgs e)
        {
            try
            {
                SetCloseUC(r as UCBase);
            }
            catch (Exception)
            {
            }
        }

		private void PvSetVisibleFlagFromVisibleChangeEvent(ToolWindow tw, bool twVisible)
		{
			if (_toolWindowToUserControl.ContainsKey(tw))
			{
				UCBase uc = _toolWindowToUserControl[tw];

				if (uc == null)
					return;
				if (_ToolWindowShowHideType == eToolWindowShownHiddenOperator.TabChange)
					return;
				if (twVisible == false)
				{
					uc.UserControlVisibleFlag = false;
				}
				else
				{
					uc.UserControlVisibleFlag = true;
					uc.Visible = (true);
				}
			}
		}

        /// <summary>
        /// During a tab change a hide or show is only temporary and the panel keeps its open state.
        /// Otherwise the panel follows the window, and hiding the window closes the panel and frees
        /// the window for reuse.
        /// </summary>
        private void ToolWindow_VisibleChanged(object r, EventArgs e)
        {
			ToolWindow tw = r as ToolWindow;
			if (tw != null && _toolWindowToUserControl.ContainsKey(tw))
			{
				UCBase uc = _toolWindowToUserControl[tw];

				if (uc == null)
					return;
				if (_ToolWindowShowHideType == eToolWindowShownHiddenOperator.TabChange)
				{
					uc.TemporaryShowOrHideControl(tw.Visible);
				}
				else
				{
					uc.UserControlVisibleFlag = tw.Visible;
					uc.Visible = (tw.Visible);

					if (tw.Visible == false)
						SetCloseUC(uc);
				}
			}
        }

		#region Events
		/// <summary>
		/// Forwards a panel's change unchanged to UserModify listeners, with this control as
		/// sender.
		/// </summary>
		private void UndoUserModify_EventHandler(object r, PathViewEventData e)
		{
			UserModify?.Invoke(this, e);
		}

		/// <summary>
		/// Turns a panel's start or end request into this control's undo calls, keeping its step
		/// name.
		/// </summary>
		private void UndoStartEnd_EventHandler(object r, PathViewEventData e)
		{
			if (e.Action == (int)Common.eUndoAction.StartUndo)
				UndoStepStart(e.UndoStepName);
			else
				UndoStepEnd(e.UndoStepName);
		}
		#endregion
		#region Tool Window Handling

		/// <summary>
		/// Hides or restores the windows of panels flagged as visible without clearing that flag,
		/// so they can come back. The mode is set before visibility changes so that
		/// ToolWindow_VisibleChanged sees it while the windows toggle.
		/// </summary>
		public void TemporaryShowOrHideOpenedWindows(bool switchToShow)
		{
			var uci = _toolWindowToUserControl.GetEnumerator();
			if (switchToShow)
			{
				_ToolWindowShowHideType = eToolWindowShownHiddenOperator.CreateCancelButton;
				while (uci.MoveNext())
				{
					ToolWindow tw = uci.Current.Key;
					UCBase uc = uci.Current.Value;
					if (uc != null && uc.UserControlVisibleFlag)
					{
						tw.Visible = true;
						uc.Visible = true;
						uc.TemporaryShowOrHideControl(true);
					}
				}
			}
			else
			{
				_ToolWindowShowHideType = eToolWindowShownHiddenOperator.TabChange;
				while (uci.MoveNext())
				{
					ToolWindow tw = uci.Current.Key;
					UCBase uc = uci.Current.Value;
					if (uc != null && uc.UserControlVisibleFlag)
					{
						tw.Visible = false;
						uc.TemporaryShowOrHideControl(false);
					}
				}
			}
		}

        /// <summary>
        /// Reuses the first pooled window that no panel holds, after emptying its client control.
        /// Otherwise it creates a window with a new unique id, tabbed onto the blank anchor,
        /// visible on one ribbon tab and hidden by default elsewhere, and adds it to the pool.
        /// </summary>
        ToolWindow FindNextUnusedTW()
        {
			foreach (ToolWindow tw in _allCreatedToolWindows)
			{
				if (!_toolWindowToUserControl.ContainsKey(tw))
				{
                    if (tw.Control != null)
                        tw.Control.Controls.Clear();
					return tw;
				}
			}
            ToolWindow ret = new ToolWindow(FindNextUniqueTwID(), new EmptyControl());
			if (!UIEnvironment.Windows.Contains(ret))
			{
				UIEnvironment.Windows.AddTabbed(ret, m_twBlankWindow);
				ret.SetTabVisibility("Ribbon_Tab_ArcWeld", true);
				ret.DefaultTabVisibility = false;
				ret.VisibleLocked = true;
			}

			_allCreatedToolWindows.Add(ret);
            return ret;

        }

        /// <summary>
        /// Increments the shared counter first, so the first id is "PathView_ToolWindow_ID1".
        /// </summary>
        private string FindNextUniqueTwID()
        {
            _toolWindowID++;
            return "PathView_ToolWindow_ID" + _toolWindowID;
        }

        #endregion
        #region Show and Hide UserControls
        /// <summary>
        /// Closes every hosted panel except ucToKeep; with onlyHideCreateWindow, only create-type
        /// panels. Matches are collected first and closed afterwards, because SetCloseUC removes
        /// entries from the dictionary being enumerated. OnTargetAddedOrDeleted is raised once per
        /// panel collected.
        /// </summary>
        void HideUCs(UCBase ucToKeep, bool onlyHideCreateWindow)
        {
            var uci = _userControlToToolWindow.GetEnumerator();
            List<UCBase> ucToClose = new List<UCBase>();

            while (uci.MoveNext())
            {
                UCBase uc = uci.Current.Key;
                ToolWindow tw = uci.Current.Value;
                if (uc != null && uc != ucToKeep)
                {
                    if (!onlyHideCreateWindow || uc.UserControlType == eUserControlType.CreateTarget || uc.UserControlType == eUserControlType.CreateInstruction)
                    {
                        ucToClose.Add(uc);
                        if (OnTargetAddedOrDeleted != null)
                            OnTargetAddedOrDeleted(this, new EventArgs());
                    }
                    continue;
                }
            }
            foreach (UCBase uc in ucToClose)
                SetCloseUC(uc);
        }

        /// <summary>
        /// Refreshes every visible panel that is not a create panel and copies each panel's Text
        /// into its window caption, since the text can change with the active item.
        /// </summary>
        void UpdateOpenedEditUC()
        {
			var uci = _userControlToToolWindow.GetEnumerator();
			while (uci.MoveNext())
			{
				UCBase key = uci.Current.Key;
				if (key != null && key.UserControlVisibleFlag && key.UserControlType != eUserControlType.CreateTarget && key.UserControlType != eUserControlType.CreateInstruction)
				{
					key.UpdateDataToUI();
					if (_userControlToToolWindow.ContainsKey(key))
						_userControlToToolWindow[key].Caption = key.Text;
				}
			}
        }

        /// <summary>
        /// Lets visible panels release their state before a simulation starts; their visible flags
        /// are left untouched.
        /// </summary>
        void DeactivateOpenedUC()
        {
			var uci = _userControlToToolWindow.GetEnumerator();
			while (uci.MoveNext())
			{
				UCBase key = uci.Current.Key;
				if (key != null && key.UserControlVisibleFlag)
				{
					key.DeactivateControl();
				}
			}
        }

        /// <summary>
        /// True only when the panel currently holds a tool window; a null panel counts as not
        /// opened.
        /// </summary>
        bool IsUCOpened(UCBase uc)
        {
            bool hwndOpened = false;

           if (uc != null)
               if (_userControlToToolWindow.ContainsKey(uc))
                   hwndOpened = true;

            return hwndOpened;
        }

        /// <summary>
        /// If the panel is not yet mapped, it takes a free pooled window and both maps are updated.
        /// The window is then shown and activated, the panel sized to it and refreshed, and the
        /// caption set from the panel's Text. A null panel does nothing, and errors are swallowed.
        /// </summary>
        public void SetOpenUC(UCBase uc)
        {
            try
            {
                if (uc == null)
                    return;

                ToolWindow tw;
                if (_userControlToToolWindow.ContainsKey(uc))
                {
                    tw = _userControlToToolWindow[uc];
                }
                else
                {
                    tw = FindUsedTWInUIEnvironment(uc);
                    _userControlToToolWindow.Add(uc, tw);
                    _toolWindowToUserControl.Add(tw, uc);
                }

                tw.Visible = (true);
                tw.ActiveTab = (true);
                uc.Enabled = (true);
                uc.UserControlVisibleFlag = true;
                uc.Visible = (true);
                uc.Size = tw.Control.Size;
                uc.UpdateDataToUI(); ;
                tw.Caption = uc.Text;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unmaps the panel in both directions, hides its window, deactivates the panel and clears
        /// its visible flag; the window stays in the pool. Because the forward entry is removed
        /// before the window is hidden, a re-entrant call from ToolWindow_VisibleChanged finds no
        /// window and only deactivates.
        /// </summary>
        public void SetCloseUC(UCBase uc)
        {
            try
            {
                if (uc == null)
                    return;

                ToolWindow tw = null;
                if (_userControlToToolWindow.ContainsKey(uc))
                {
                    tw = _userControlToToolWindow[uc];
                    _userControlToToolWindow.Remove(uc);
                }

                if (tw != null)
                {
                    tw.Visible = (false);
                    if (_toolWindowToUserControl.ContainsKey(tw))
                        _toolWindowToUserControl.Remove(tw);
                }
                uc.DeactivateControl();
                uc.UserControlVisibleFlag = false;

                // The mode returns to Others, so the next visibility change is treated as a real
                // close again.
                _ToolWindowShowHideType = eToolWindowShownHiddenOperator.Others;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs once per panel when it is created. It takes a pooled window, subscribes to the
        /// window's visibility and to the panel's Cancel, and records the pair in both maps if it
        /// is not already there.
        /// </summary>
        void pvInitializeNewUC(UCBase uc)
        {
            ToolWindow tw = FindUsedTWInUIEnvironment(uc);

            tw.VisibleChanged += new EventHandler(ToolWindow_VisibleChanged);
            uc.CancelPressed += new EventHandler(UserControl_CanceledPressed);

            if (_userControlToToolWindow.ContainsKey(uc) == false)
                _userControlToToolWindow.Add(uc, tw);

            if (_toolWindowToUserControl.ContainsKey(tw) == false)
                _toolWindowToUserControl.Add(tw, uc);

        }

        /// <summary>
        /// Docks the panel to fill the pooled window's client control and returns that window.
        /// </summary>
        ToolWindow FindUsedTWInUIEnvironment(UCBase uc)
        {
            ToolWindow tw = FindNextUnusedTW();

            tw.Control.Controls.Add(uc);
            uc.Dock = DockStyle.Fill;
            return tw;
        }
        #endregion
        #region Operations on Menu Items
        /// <summary>
        /// Closes the range modifiers and the multi-move panel; a null panel is simply ignored by
        /// SetCloseUC.
        /// </summary>
        void HideModalUC()
        {
            ModifyRcsPos_Hide();
            ModifyRcsRot_Hide();
            ModifyOffset_Hide();
            ModifyStickOut_Hide();
            ModifyExtAxes_Hide();
            ConvertToProcess_Hide();
            CreateMultiMoveSection_Hide();
        }

        /// <summary>
        /// The clicked item's position selects the distance in _AppDepOffsetArray, and the undo
        /// name shows the raw SI value, for example "… To: 0.05".
        /// </summary>
        void mnuConnector_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem mi = (MenuItem)sender;
                string undoName = ItemLists.ActiveView.TaskName + " Set App-Dep Distance: " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID + " To: " + _AppDepOffsetArray[mi.Index];
                UndoStepStart(undoName, false);
                ItemLists.ActiveView.ActivePathItem.LgTarget.SetAppDepPoint(_AppDepOffsetArray[mi.Index], true);
                m_Menu.MenuItems.Clear();
                ItemLists.ActiveView.ActiveIndex = ItemLists.ActiveView.ActiveIndex;
                UpdatePathViewUc();
                UndoStepEnd(undoName);
            }
            catch (Exception)
            {
            }

        }

        private void mnuDeleteItem_Click(object sender, EventArgs e)
        {
            DeletePathItem();
        }

        /// <summary>
        /// Asks for confirmation and then deletes within one undo step. Items are walked from last
        /// to first so earlier instruction indexes stay valid while later ones are removed. Prior
        /// and next path items, procedure calls, and circle and via points (they belong to their
        /// owning move) are skipped. Named targets are removed from the task. The list refreshes
        /// from the item before the range, or the view closes if that refresh fails.
        /// </summary>
        public void DeletePathItem()
        {
            try
            {
                LgTask tc = new LgTask(ItemLists.ActiveView.ControllerIndex, ItemLists.ActiveView.TaskIndex);
                m_Menu.MenuItems.Clear();
                string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Delete_Item + ": ";
                UserMessage um;
                bool DeleteWarning = false;

                int beginId = ItemLists.ActiveView.SelectedIndexMin;
                int endId = ItemLists.ActiveView.SelectedIndexMax;

                if (RangeSelected)
                {
                    // Undo names use 1-based positions, so indexes 3 to 6 read "4 - 7".
                    undoName += (beginId + 1).ToString() + " - " + (endId + 1).ToString();
                    um = new UserMessage(string.Empty, UserMessage.eType.DeleteItemRange);
                }
                else
                {
                    undoName += ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
                    um = new UserMessage(ItemLists.ActiveView.ActivePathItem.ItemNameWithID, UserMessage.eType.DeleteActionItem);
                }

                if (DeleteWarning)
                {
                    if (um.ShowDeleteMessageYesNoCancel(System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Cancel)
                        return;
                }
                else
                {
                    if (um.ShowDeleteMessageYesNo(System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                        return;
                }
                UndoStepStart(undoName);
                Hashtable pathTable = new Hashtable();
                int last_deleted = -1;

                for (int i = endId; i >= beginId; i--)
                {
                    PathItem pi = ItemLists.ActiveView.GetPathItemByIndex(i);

                    if (pi != null)
                    {
                        if (pi.Selected || pi.Marked)
                        {
                            if (!pi.PriorPath && !pi.NextPath)
                            {
                                if (pi.ItemType == (int)PathItemType.ProcedureCall)
                                {
                                    // Resetting last_deleted means an item after a procedure call
                                    // is never taken for a duplicate, even when its instruction
                                    // index matches the last one removed.
                                    last_deleted = -1;
                                    continue;
                                }
                                if (pi.IsCircTarget || pi.IsViaTarget || pi.IsViaJointPos)
                                {
                                    continue;
                                }
                                RsPathProcedure pr = pi.PathProcedure;
                                // Several list items can map to one instruction; last_deleted
                                // ensures that instruction is removed only once.
                                if (last_deleted != pi.InstructionIndex)
                                {
                                    RsInstruction ri = pr.Instructions[pi.InstructionIndex];
                                    pr.Instructions.Remove(ri);
                                    last_deleted = pi.InstructionIndex; 
                                    // Items with an empty name have no stored target to remove.
                                    if (pi.ItemName != "")
                                    {
                                        if (pi.HasJointTarget)
                                        {
                                            tc.RemoveJointTarget(pi.ItemName);
                                        }
                                        else
                                        {
                                            tc.RemoveTarget(pi.ItemName);
                                        }
                                        if (OnTargetAddedOrDeleted != null)
                                            OnTargetAddedOrDeleted(this, new EventArgs());
                                    }
                                }
                            }
                        }
                    }
                }

                // Refreshes from just before the first deleted position; a false result closes the
                // whole view.
                if (ItemLists.ActiveView.RefreshItemList(beginId - 1, false))
                {
                    ItemLists.ActiveView.UpdatePathCoordinateSystem(beginId - 1);
                    UpdatePathViewUc();
                }
                else
                    CloseView(ItemLists.ActiveView.PathViewListIndex, false, 0);

                UndoStepEnd(undoName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The menu entry follows the same deferred path as the Move To button.
        /// </summary>
        private void mnuMoveTo_Click(object sender, EventArgs e)
        {
            try
            {
                m_Menu.MenuItems.Clear();
                StartOperation("PathView_Button_Execute_MoveTo");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The menu entry follows the same deferred path as the Jump To button.
        /// </summary>
        private void mnuJumpTo_Click(object sender, EventArgs e)
        {
            try
            {
                m_Menu.MenuItems.Clear();
                StartOperation("PathView_Button_Execute_JumpTo");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Syncs one path procedure to the virtual controller. The path's stored inline-data
        /// setting seeds the dialog; the undo step opens only after OK, so Cancel leaves no step
        /// behind. The dialog's real-controller and sync-reference options are copied to the
        /// controller wrapper before the await, and a failed sync is logged as an error.
        /// </summary>
        async void mnuMenuSyncToVC_Click(object sender, EventArgs e)
        {
            try
            {
                m_Menu.MenuItems.Clear();
                LgTask tk = new LgTask(ItemLists.ActiveView.RsData);
                string pathName = ItemLists.ActiveView.ActivePathItem.PathProcedure.Name;
                RsPathProcedure path = tk.FindPathProcedure(pathName);
                int syncAsInlineDataSetting = 0;
                if (path != null)
                {
                    LgPath lgPath = new LgPath(path);
                    syncAsInlineDataSetting = lgPath.SyncAsInlineDataSetting;
                }

                LgController lgController = new LgController((RsIrc5Controller)tk.Task.Parent);
                ucSyncToVC ucDlg = new ucSyncToVC(tk.Task.Name + " Synchronize: " + pathName, lgController, syncAsInlineDataSetting, false);
                FrmBase dlg = new FrmBase(ucDlg, true, false, true);
                if (dlg.ShowDialog(UIEnvironment.MainWindow) != DialogResult.OK)
                    return;

                string undoName = tk.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC + " " + pathName;
                UndoStepStart(undoName, false);
                lgController.RealControllerMode = ucDlg.RealControllerMode;
                bool updateSyncRefOnly = ucDlg.UpdateSyncRefOnly;
                lgController.UpdateSyncRefOnly = updateSyncRefOnly;
                syncAsInlineDataSetting = ucDlg.SyncAsInlineDataSetting;
                ArrayList errorList = new ArrayList();
                bool syncResult = await tk.SyncSinglePathProcedureToVC(pathName, string.Empty, updateSyncRefOnly, syncAsInlineDataSetting);

                if (!syncResult)
                    Helper.OutputLog(LogMessageSeverity.Error, tk.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC + ":", pathName + " " + Properties.Resources.OUTPUT_FAILED);

                UndoStepEnd(undoName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the procedure's moves as a module file named after the procedure under the
        /// controller's HOME\CwCadShapes folder, replacing any existing file. Nothing is written
        /// when there are no move instructions. On error the writer is closed and the exception
        /// logged.
        /// </summary>
        private void mnuExportAsCadShape_Click(object sender, EventArgs e)
        {
            TextWriter twrite = null;
            try
            {
                RsPathProcedure pr = ItemLists.ActiveView.ActivePathItem.PathProcedure;
                ArrayList alCadShape = GetCadShapeData(pr);
                if (alCadShape.Count == 0)
                    return;

                LgController tc = new LgController((RsIrc5Controller)pr.Parent.Parent);
                string path = Path.Combine(tc.GetBaseDirectory(), @"HOME\CwCadShapes");
                Helper.CreateDir(path);
                string shapeFile = Path.Combine(path, pr.Name + ".mod");
                Helper.DeleteFile(shapeFile);
                twrite = new StreamWriter(shapeFile);

                twrite.WriteLine("%%%");
                twrite.WriteLine("  VERSION:1");
                twrite.WriteLine("  LANGUAGE:ENGLISH");
                twrite.WriteLine("%%%");
                twrite.WriteLine("");
                twrite.WriteLine("MODULE " + pr.Name);
                // The array size equals the number of entries: two linear moves and one circular
                // move give "Shape{4}".
                twrite.WriteLine("CONST pthpos Shape{" + alCadShape.Count + "}:=[");

                for (int i = 0; i < alCadShape.Count; i++)
                {
                    string temp = (string)alCadShape[i];
                    twrite.WriteLine(temp);
                }
                twrite.WriteLine("");
                twrite.WriteLine("LOCAL PROC CopyCadShape(INOUT pthpos CadShape{*}, INOUT num LastIndex)");
                twrite.WriteLine("  LastIndex:=Dim(Shape,1);");
                twrite.WriteLine("  FOR i FROM 1 TO Dim(Shape,1) DO");
                twrite.WriteLine("    CadShape{i}:=Shape{i};");
                twrite.WriteLine("  ENDFOR");
                twrite.WriteLine("ENDPROC");
                twrite.WriteLine("ENDMODULE");
                twrite.WriteLine("");
                twrite.Close();
                Helper.OutputLog(LogMessageSeverity.Information, "mnuExportAsCadShape_Click", pr.Name);
            }
            catch (Exception ex)
            {
                if (twrite != null)
                    twrite.Close();
                Helper.OutputLog("mnuExportAsCadShape_Click", ex);
            }
        }

        /// <summary>
        /// Marker codes: straight points get 5 before any circle, 1 after, 9 when last; circular
        /// moves get 6 for the first circle, 2 after, 10 when last. Z is always written as 0. The
        /// last move closes the array.
        /// </summary>
        ArrayList GetCadShapeData(RsPathProcedure Path)
        {
            // Only move instructions produce entries, and a circular move produces two: its circle
            // point, then its end point. Once a circle has been seen, later straight points get
            // marker 1. A circular move that is both last and the first circle gets 6, because
            // that test comes first. Any exception returns the entries collected so far.
            ArrayList alCadShape = new ArrayList();
            try
            {
                bool circFound = false;
                int PtMarker = 5;
                for (int i = 0; i < Path.Instructions.Count; i++)
                {
                    if (Path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction tui = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        if (tui.HasCircPoint)
                        {
                            string txtComma = (i == Path.Instructions.Count - 1) ? "]];" : "],";
                            if (!circFound)
                                PtMarker = 6;
                            else if (i == Path.Instructions.Count - 1)
                            {
                                PtMarker = 10;
                                txtComma = "]];";
                            }
                            else
                                PtMarker = 2;

                            circFound = true;
                            // Only x and y are written, scaled by 1000 with three decimals, so a
                            // translation x of 0.1 prints as "100.000".
                            Vector3 circAt = tui.CircPoint.RobTarget.Frame.Matrix.Translation.Multiply(1000.0);
                            // The circle point always ends with "]," because the end point that
                            // follows carries the closing text.
                            string pt = "[[" + circAt.x.ToString("0.000") + "," + circAt.y.ToString("0.000") + ",0]," + PtMarker + "],";
                            alCadShape.Add(pt);
                            Vector3 target = tui.ToPoint.RobTarget.Frame.Matrix.Translation.Multiply(1000.0);
                            pt = "[[" + target.x.ToString("0.000") + "," + target.y.ToString("0.000") + ",0]," + PtMarker + txtComma;
                            alCadShape.Add(pt);
                        }
                        else
                        {
                            string txtComma = (i == Path.Instructions.Count - 1) ? "]];" : "],";
                            if (!circFound && i != Path.Instructions.Count - 1)
                                PtMarker = 5;
                            else if (i == Path.Instructions.Count - 1)
                            {
                                PtMarker = 9;
                                txtComma = "]];";
                            }
                            else
                                PtMarker = 1;

                            Vector3 target = tui.ToPoint.RobTarget.Frame.Matrix.Translation.Multiply(1000.0);
                            string pt = "[[" + target.x.ToString("0.000") + "," + target.y.ToString("0.000") + ",0]," + PtMarker + txtComma;
                            alCadShape.Add(pt);
                        }
                    }
                }
            }
            catch
            {
            }
            return alCadShape;
        }
        /// <summary>
        /// Recomputes the circle point of the active item inside an undo step, then refreshes the
        /// view.
        /// </summary>
        void AdjustCirclePoint()
        {
            m_Menu.MenuItems.Clear();
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Adjust_CircPoint + ": " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);
            ItemLists.ActiveView.AdjustCirclePoint(ItemLists.ActiveView.ActiveIndex);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }


        /// <summary>
        /// Builds the Create submenu under the same placement rules as the toolbar, and adds
        /// approach/depart entries when the view allows them. The submenu is attached only when it
        /// has entries.
        /// </summary>
        void ShowCreateMenu()
        {
            MenuItem mnuCreate = new MenuItem(Properties.Resources.PathView_Create);
            RsTask task = Helper.GetStation().Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];
            if (task.Mechanism.MechanismType == MechanismType.Robot && RangeSelected == false)
            {
               if (ItemLists.ActiveView.AllButProcCanbeAdded && !ItemLists.ActiveView.ActiveItemIsCircOrViaTarget)
                    {
                        PpBrowser br = (PpBrowser)(MainClass.m_BrowserToolWindow.Control);
                        if (br.HasProcessTemplates(ItemLists.ActiveView.RsData))
                            AddToCreateMenu(mnuCreate, "PathView_Create_Weld", true);
                        if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)InstructionType.Weld)
                            AddToCreateMenu(mnuCreate, "PathView_Create_Weld_Instruction", false);
                        AddToCreateMenu(mnuCreate, "PathView_Create_Air_Instruction",true );
                        AddToCreateMenu(mnuCreate, "PathView_Create_AbsJoint_Instruction",true  );
                        AddToCreateMenu(mnuCreate, "PathView_Create_Action_Instruction", true);
						AddToCreateMenu(mnuCreate, "PathView_Create_Procedure_Call", true);
						if (br.HasSearchTemplates(ItemLists.ActiveView.RsData))
						AddToCreateMenu(mnuCreate, "PathView_Create_Search_Instruction", true);
						AddToCreateMenu(mnuCreate, "PathView_Import_PathSection", true);
                    }
                    else if (!ItemLists.ActiveView.ActiveItemIsCircOrViaTarget && ItemLists.ActiveView.ActivePathItem.InstructionType != (int)InstructionType.Approach)
                    {
                        AddToCreateMenu(mnuCreate, "PathView_Create_Weld_Instruction", true);
                        if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)InstructionType.Weld)
                        {
                            if (ItemLists.ActiveView.ShowAddDepartInstructionMenu)
                                AddToCreateMenu(mnuCreate, "PathView_Create_Action_Instruction",true );
                        }
                        else
                            AddToCreateMenu(mnuCreate, "PathView_Create_Action_Instruction", true);
                    }
					if (ItemLists.ActiveView.ShowAddApproachInstructionMenu)
						AddToCreateMenu(mnuCreate, "PathView_Create_Approach_Instruction", false);
					if (ItemLists.ActiveView.ShowAddDepartInstructionMenu)
						AddToCreateMenu(mnuCreate, "PathView_Create_Depart_Instruction", false);
                }
            else
            {
                if (RangeSelected == false)
                {
                    AddToCreateMenu(mnuCreate, "PathView_Create_AbsJoint_Instruction", true);
                    AddToCreateMenu(mnuCreate, "PathView_Create_Action_Instruction", true);
                    AddToCreateMenu(mnuCreate, "PathView_Create_Procedure_Call", true);
                    AddToCreateMenu(mnuCreate, "PathView_Import_PathSection", true);
                }
            }
            if (mnuCreate.MenuItems.Count > 0)
                m_Menu.MenuItems.Add(mnuCreate);
        }

        /// <summary>
        /// The menu item's Name carries the id that mnuCreateMenu_Click switches on; "..." is added
        /// when the entry opens a panel.
        /// </summary>
        void AddToCreateMenu(MenuItem CreateMenu,string Id, bool bringUpDialg)
        {
            string CaptionTxt = Properties.Resources.ResourceManager.GetString(Id);
            if (bringUpDialg)
                CaptionTxt += "...";
            MenuItem mnu = new MenuItem(CaptionTxt);
            mnu.Name = Id;
            mnu.Click += new EventHandler(mnuCreateMenu_Click);
            CreateMenu.MenuItems.Add(mnu);
        }

        /// <summary>
        /// Clears the menu first, then dispatches by the clicked item's Name; errors are logged.
        /// </summary>
        private void mnuCreateMenu_Click(object sender, EventArgs e)
        {
            try
            {
                string id = ((MenuItem)sender).Name;
                m_Menu.MenuItems.Clear();
                switch (id)
                {
                    case "PathView_Create_Weld":
                        ShowCreateWeld();
                        break;
					case "PathView_Create_Weld_Instruction":
						ShowCreateProcInst();
                        break;
                    case "PathView_Create_Air_Instruction":
						ShowCreateAirInst();
                        break;
					case "PathView_Create_AbsJoint_Instruction":
						ShowCreateAbsInst();
                        break;
					case "PathView_Create_Action_Instruction":
						ShowCreateActionInst();
                        break;
					case "PathView_Create_Search_Instruction":
						ShowCreateSearch();
                        break;
					case "PathView_Create_Procedure_Call":
						ShowCreateProcCall();
                        break;
                    case "PathView_Create_Approach_Instruction":
                        CreateApproachInst();
						break;
					case "PathView_Create_Depart_Instruction":
						CreateDepartInst();
						break;
					case "PathView_Import_PathSection":
						ImportProcessSection();
						break;
                   default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("mnuCreateMenu_Click", ex);
                return;
            }
        }

        /// <summary>
        /// Builds the Edit submenu. A range gets conversions, offset and axis modifiers, multi-move
        /// entries and optimize. A single motion item gets editors and conversions that depend on
        /// its type, process membership and pairing. The submenu is attached only when it has
        /// entries.
        /// </summary>
        void ShowModifyMenu()
        {
            MenuItem mnu = new MenuItem(Properties.Resources.PathView_Edit);
            RsTask task = Helper.GetStation().Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];
            if (RangeSelected)
            {
                if (ItemLists.ActiveView.SelectionCanBeConvertedToCircular)
                    AddToModifyMenu(mnu, "PathView_Convert_Linear_To_Circular", false);
                if (ItemLists.ActiveView.SelectionCanBeConvertedToLinear)
                    AddToModifyMenu(mnu, "PathView_Convert_Circular_To_Linear", false);
                if (ItemLists.ActiveView.SelectionCanBeConvertedToProcess)
                    AddToModifyMenu(mnu, "PathView_Convert_Air_To_Weld", true);
                AddToModifyMenu(mnu, "PathView_Edit_RCS_Pos", true);
                AddToModifyMenu(mnu, "PathView_Edit_RCS_Rot", true);
                AddToModifyMenu(mnu, "PathView_Edit_Offset", true);
                AddToModifyMenu(mnu, "PathView_Edit_StickOut", true);
                AddToModifyMenu(mnu, "PathView_Edit_ExternalAxes", true);
                // An existing multi-move section offers resequence and check; otherwise creation
                // is offered only when no multi-move instructions are present.
                if (ItemLists.ActiveView.IsMultiMoveSection)
                {
                    AddToModifyMenu(mnu, "PathView_Resequence_MultiMove", false);
                    AddToModifyMenu(mnu, "PathView_Check_MultiMove", false);
                }
                else if (ItemLists.ActiveView.HasMultiMoveInstructions == false)
                    AddToModifyMenu(mnu, "PathView_Create_MultiMove", true);
                AddToModifyMenu(mnu, "PathView_Optimize_SelectedTargets", true);
            }
            else
            {
                PathItem pi = ItemLists.ActiveView.ActivePathItem;

                AddToModifyMenu(mnu, "PathView_Edit_Instruction", true);
                if (pi.IsMotionInst)
                {
                    if (pi.ItemType == (int)PathItemType.Cartesian)
                        AddToModifyMenu(mnu, "PathView_Edit_Target", true);
                    if (pi.ItemType == (int)PathItemType.Cartesian || pi.ItemType == (int)PathItemType.Joint)
                        AddToModifyMenu(mnu, "PathView_Edit_JointTarget", true);
                    if (pi.IsProcessSection)
                    {
                        if (pi.InstructionType == (int)InstructionType.Process)
                            AddToModifyMenu(mnu, "PathView_Convert_Weld_To_Air", false);
                        if (pi.IsCircTarget)
                            AddToModifyMenu(mnu, "PathView_Adjust_CircPoint", false);
                        AddToModifyMenu(mnu, "PathView_Edit_StickOut", true);
                    }
                    if (pi.IsApproachOrDepart)
                    {
                        if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear && pi.HasJointProcTemplate)
                            AddToModifyMenu(mnu, "PathView_Convert_Linear_To_Joint", false);
                        else if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint && pi.HasLinearProcTemplate)
                            AddToModifyMenu(mnu, "PathView_Convert_Joint_To_Linear", false);
                        AddToModifyMenu(mnu, "PathView_Convert_AppDep_To_Air", false);
                    }
                    else
                    {
                        if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear && pi.HasJointProcTemplate && pi.RelatedIndex == -1)
                            AddToModifyMenu(mnu, "PathView_Convert_Linear_To_Joint", false);
                        else if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint && pi.HasLinearProcTemplate && pi.RelatedIndex == -1)
                            AddToModifyMenu(mnu, "PathView_Convert_Joint_To_Linear", false);
                    }
                    if (ItemLists.ActiveView.SelectionCanBeConvertedToApproach)
                        AddToModifyMenu(mnu, "PathView_Convert_Air_To_Approach", false);
                    if (ItemLists.ActiveView.SelectionCanBeConvertedToDepart)
                        AddToModifyMenu(mnu, "PathView_Convert_Air_To_Depart", false);
                    if (ItemLists.ActiveView.SelectionCanBeConvertedToProcVia)
                        AddToModifyMenu(mnu, "PathView_Convert_To_Via", false);
                    if (pi.ItemType == (int)PathItemType.Cartesian && pi.InstructionType == (int)InstructionType.Move)
                        AddToModifyMenu(mnu, "PathView_Optimize_SelectedTargets", true);
                }
            }

            if (mnu.MenuItems.Count > 0)
                m_Menu.MenuItems.Add(mnu);
        }

        /// <summary>
        /// Same pattern as AddToCreateMenu but dispatching to mnuModifyMenu_Click.
        /// </summary>
        void AddToModifyMenu(MenuItem Menu, string Id, bool bringUpDialg)
        {
            string CaptionTxt = Properties.Resources.ResourceManager.GetString(Id);
            if (bringUpDialg)
                CaptionTxt += "...";
            MenuItem mnu = new MenuItem(CaptionTxt);
            mnu.Name = Id;
            mnu.Click += new EventHandler(mnuModifyMenu_Click);
            Menu.MenuItems.Add(mnu);
        }

        void AddToModifyMenu(MenuItem Menu, string Id, bool bringUpDialg, string ItemText)
        {
            if (bringUpDialg)
                ItemText += "...";
            MenuItem mnu = new MenuItem(ItemText);
            mnu.Name = Id;
            mnu.Click += new EventHandler(mnuModifyMenu_Click);
            Menu.MenuItems.Add(mnu);
        }

        /// <summary>
        /// Clears the menu and dispatches by item Name. The two motion conversions relabel the
        /// toolbar toggle the same way MoveConvert does. Errors are swallowed.
        /// </summary>
        private void mnuModifyMenu_Click(object sender, EventArgs e)
        {
            try
            {
                string id = ((MenuItem)sender).Name;
                m_Menu.MenuItems.Clear();
                switch (id)
                {
                    case "PathView_Edit_Instruction":
                        ShowEditInst();
                        break;
                    case "PathView_Edit_Target":
                        ShowEditTarget();
                        break;
                    case "PathView_Edit_JointTarget":
                        ShowEditAxesValues();
                        break;
                    case "PathView_Edit_RCS_Pos":
                        ShowModifyRcsPos();
                        break;
                    case "PathView_Edit_RCS_Rot":
                        ShowModifyRcsRot();
                        break;
                    case "PathView_Edit_Offset":
                        ShowModifyOffset();
                        break;
                    case "PathView_Edit_StickOut":
                        ShowModifyStickOut();
                        break;
                    case "PathView_Edit_ExternalAxes":
                        ShowModifyExtAxes();
                        break;
                    case "PathView_Create_MultiMove":
                        ShowMenuCreateMultiMove();
                        break;
                    case "PathView_Convert_Air_To_Weld":
                        ShowConvertToProcess();
                        break;
                    case "PathView_Convert_Weld_To_Air":
                        ModifyRemoveProcess();
                        break;
                    case "PathView_Adjust_CircPoint":
                        AdjustCirclePoint();
                        break;
                    case "PathView_Check_MultiMove":
                        ModifyCheckMultiMove();
                        break;
                    case "PathView_Resequence_MultiMove":
                        ModifyReSquenceMultiMove();
                        break;
                    case "PathView_Convert_Linear_To_Circular":
                        ModifyConvertLinToCirc();
                        break;
                    case "PathView_Convert_Circular_To_Linear":
                        ModifyConvertCircToLin();
                        break;
                    case "PathView_Convert_Linear_To_Joint":
                        ModifyConvertToJointMove();
                        UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveJ->MoveL");
                        break;
                    case "PathView_Convert_Joint_To_Linear":
                        ModifyConvertToLinearMove();
                        UpdateCommandBarButton("PathView_Convert_To_MoveL_MoveJ", "MoveL->MoveJ");
                        break;
                    case "PathView_Convert_AppDep_To_Air":
                        ModifyConvertToAirInst();
                        break;
                    case "PathView_Convert_Air_To_Approach":
                        ModifyConvertToAppInst();
                        break;
                    case "PathView_Convert_Air_To_Depart":
                        ModifyConvertToDepInst();
                        break;
                    case "PathView_Convert_To_Via":
                        ModifyConvertToProcVia();
                        break;
                    case "PathView_Interpolate_ExternalAxes":
                        ModifyInterpolateExtAxes();
                        break;
                    case "PathView_Optimize_SelectedTargets":
                        ShowOptimizeTargets();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both configuration entries are always added, so this submenu always appears.
        /// </summary>
        void ShowConfigMenu()
        {
            MenuItem mnu = new MenuItem(Properties.Resources.PathView_Edit_Config);
            AddToConfigMenu(mnu, "PathView_Edit_Config_Check", false);
            AddToConfigMenu(mnu, "PathView_Edit_Config_Set", true);
            if (mnu.MenuItems.Count > 0)
                m_Menu.MenuItems.Add(mnu);
        }

        void AddToConfigMenu(MenuItem Menu, string Id, bool bringUpDialg)
        {
            string CaptionTxt = Properties.Resources.ResourceManager.GetString(Id);
            if (bringUpDialg)
                CaptionTxt += "...";
            MenuItem mnu = new MenuItem(CaptionTxt);
            mnu.Name = Id;
            mnu.Click += new EventHandler(mnuConfigMenu_Click);
            Menu.MenuItems.Add(mnu);
        }

        /// <summary>
        /// Create panels close before either configuration action runs.
        /// </summary>
        private void mnuConfigMenu_Click(object sender, EventArgs e)
        {
            try
            {
                string id = ((MenuItem)sender).Name;
                m_Menu.MenuItems.Clear();
                HideUCs(null, true);
                switch (id)
                {
                    case "PathView_Edit_Config_Check":
                        StartOperation("PathView_Edit_Config_Check");
                        break;
                    case "PathView_Edit_Config_Set":
                        ShowSetRobotConfigForm();
                        m_ucSetRobConfForm.SearchSolutions = (!RangeSelected);
                        m_ucSetRobConfForm.UpdateDataToUI();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With no active view the panel closes. It is created once, when an item is active, and
        /// opened only while an item is active.
        /// </summary>
        void ShowSetRobotConfigForm()
        {
            if (ItemLists.ActiveView == null)
            {
                SetCloseUC(m_ucSetRobConfForm);
                return;
            }
            if (m_ucSetRobConfForm == null && ItemLists.ActiveView.ActivePathItem != null)
            {
                m_ucSetRobConfForm = new RobotConfigurationTools.ucSetRobotConfig(Properties.Resources.PathView_Edit_Config_Set);
                m_ucSetRobConfForm.ApplyPressed += new EventHandler(m_SetRobConfForm_ApplyPressed);
                m_ucSetRobConfForm.UndoHandler += new UCBase.CommonUCEventUndo(UndoUserModify_EventHandler);
                pvInitializeNewUC(m_ucSetRobConfForm);
            }
            if (ItemLists.ActiveView.ActivePathItem != null)
                SetOpenUC(m_ucSetRobConfForm);
        }

        /// <summary>
        /// Applies the panel's configuration inside an undo step named after the task and the panel
        /// text, then refreshes.
        /// </summary>
        void m_SetRobConfForm_ApplyPressed(object r, EventArgs e)
        {
            try
            {
                string undoName = ItemLists.ActiveView.TaskName + " " + m_ucSetRobConfForm.Text;
                UndoStepStart(undoName);
                m_ucSetRobConfForm.ApplyChanges();
                UpdatePathViewUc();
                UndoStepEnd(undoName);
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Other Functions
        /// <summary>
        /// Inserts an approach before the active item's instruction in its procedure and refreshes
        /// the list from that item, all inside one undo step.
        /// </summary>
        void CreateApproachInst()
        {
            m_Menu.MenuItems.Clear();
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
            int itemIndex = pi.Index;
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Create_Approach_Instruction + ": " + pi.ItemNameWithID;
            UndoStepStart(undoName);
            LgPathHelper.AddApproachInstruction(pi.PathProcedure, pi.InstructionIndex, 0.05);
            ItemLists.ActiveView.RefreshItemList(itemIndex, false);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Same as CreateApproachInst, inserting a depart for the active item's instruction.
        /// </summary>
        void CreateDepartInst()
        {
            m_Menu.MenuItems.Clear();
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
            int itemIndex = pi.Index;
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Create_Depart_Instruction + ": " + pi.ItemNameWithID;
            UndoStepStart(undoName);
            int pidx = pi.InstructionIndex;
            LgPathHelper.AddDepartInstruction(pi.PathProcedure, pidx, 0.05);
			ItemLists.ActiveView.RefreshItemList(itemIndex, false);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }


		/// <summary>
		/// Each ShowCreate method closes the other create panels, creates its own panel once, and
		/// opens it.
		/// </summary>
		void ShowCreateWeld()
		{
			HideUCs(m_ucCreateWeld, true);
			if (m_ucCreateWeld == null)
			{
				m_ucCreateWeld = new ProcessPac.CreateForms.ucAddWeld();
				pvInitializeNewUC(m_ucCreateWeld);
			}
			SetOpenUC(m_ucCreateWeld);
		}

		void ShowCreateProcInst()
		{
			HideUCs(m_ucCreateProcInst, true);
			if (m_ucCreateProcInst == null)
			{
				m_ucCreateProcInst = new ProcessPac.CreateForms.ucCreateProcInst();
				pvInitializeNewUC(m_ucCreateProcInst);
			}
			SetOpenUC(m_ucCreateProcInst);
		}

		void ShowCreateAirInst()
		{
			HideUCs(m_ucCreateAirInst, true);
			if (m_ucCreateAirInst == null)
			{
				m_ucCreateAirInst = new ProcessPac.CreateForms.ucCreateAirInst();
				// The air panel forwards its changes to UserModify, while the absolute-joint and
				// action panels below send explicit start/end requests through
				// UndoStartEnd_EventHandler.
				m_ucCreateAirInst.UndoHandler += new UCBase.CommonUCEventUndo(UndoUserModify_EventHandler);
                pvInitializeNewUC(m_ucCreateAirInst);
			}
			SetOpenUC(m_ucCreateAirInst);
		}

		void ShowCreateAbsInst()
		{
			HideUCs(m_ucCreateAbsInst, true);
			if (m_ucCreateAbsInst == null)
			{
				m_ucCreateAbsInst = new ProcessPac.CreateForms.ucCreateAbsInst();
				m_ucCreateAbsInst.UndoHandler += new UCBase.CommonUCEventUndo(UndoStartEnd_EventHandler);
				pvInitializeNewUC(m_ucCreateAbsInst);
			}
			SetOpenUC(m_ucCreateAbsInst);
		}

		void ShowCreateActionInst()
		{
			HideUCs(m_ucCreateActionInst, true);
			if (m_ucCreateActionInst == null)
			{
				m_ucCreateActionInst = new ProcessPac.CreateForms.ucCreateActionInst();
				m_ucCreateActionInst.CreateGenData += new UCBase.CommonUCEventGenData(UndoStartEnd_EventHandler);
				pvInitializeNewUC(m_ucCreateActionInst);
			}
			SetOpenUC(m_ucCreateActionInst);
		}

		void ShowCreateProcCall()
		{
			HideUCs(m_ucCreateProcCall, true);
			if (m_ucCreateProcCall == null)
			{
				m_ucCreateProcCall = new ProcessPac.CreateForms.ucCreateProcCall();
				pvInitializeNewUC(m_ucCreateProcCall);
			}
			SetOpenUC(m_ucCreateProcCall);
		}

		void ShowCreateSearch()
		{
			HideUCs(m_ucCreateSearch, true);
			if (m_ucCreateSearch == null)
			{
				m_ucCreateSearch = new ProcessPac.CreateUserControls.ucCreateSearch();
				pvInitializeNewUC(m_ucCreateSearch);
			}
			SetOpenUC(m_ucCreateSearch);
		}

		/// <summary>
		/// Replaces the station selection with the instructions of selected or marked motion items
		/// in the range, skipping circle and via points. The selection listener is detached during
		/// the update so these additions do not move the active item. A single selection only
		/// clears the selection.
		/// </summary>
		private void mnuSelectInstruction_Click(object sender, System.EventArgs e)
        {
            string undoName = "Select Instructions in PathView";

            try
            {
                m_Menu.MenuItems.Clear();
                if (ActiveView == null || ActivePathItem == null)
                    return;

                UndoStepStart(undoName);

                Station stn = (Station)Project.ActiveProject;

                Selection.SelectedObjects.ObjectAdded -= new SelectionEventHandler(Selection_ObjectAdded);
                Selection.SelectedObjects.Clear();

                if (ActivePathItem.IsValid && RangeSelected)
                {
                    for (int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++)
                    {
                        PathItem item = (PathItem)ItemLists.ActiveView.pnItemList.Controls[i]; 
                        if (item.Selected == true || item.Marked == true)
                        {
                            if (item.IsMotionInst && !item.IsCircTarget && !item.IsViaTarget && !item.IsViaJointPos)
                                Selection.SelectedObjects.Add(item.PathProcedure.Instructions[item.InstructionIndex]) ;
                        }
                    }
                }

                Selection.SelectedObjects.ObjectAdded += new SelectionEventHandler(Selection_ObjectAdded);
                UndoStepEnd(undoName);
            }
            catch (Exception ex)
            {
                UndoStepEnd(undoName, true);
                Helper.OutputLog(undoName + ": ", ex); 
            }
        }

		/// <summary>
		/// Export flow: validate the selection; for a process section ask whether to save as a
		/// template (Yes) or as a plain path with its reference system (No), or stop (Cancel);
		/// choose a file; confirm the options dialog; build the description including called
		/// procedures; save. Failures are reported through UserMessage.
		/// </summary>
		private void mnuExportPathSection_Click(object sender, System.EventArgs e)
		{
            try
            {
                m_Menu.MenuItems.Clear();
				LgTask tk = new LgTask(ItemLists.ActiveView.RsData);
				LgController ctrl = new LgController((RsIrc5Controller)tk.Task.Parent);
                LgPath lgPath = new LgPath(ItemLists.ActiveView.ActivePathItem.PathProcedure);
                ucExportPath ucDlg = new ucExportPath();
				ucDlg.IsExportFromBrowser = false;
				ucDlg.UpdateDataToUI();
				if (!ucDlg.IsExportingPathValid)
				{
					string[] msgParams = new string[] { Properties.Resources.MSG_FailedToExport, ucDlg.ErrorMessage };
					UserMessage um = new UserMessage(tk.Task.Name + " " + Properties.Resources.PathView_Export_PathSection, msgParams);
					return;
				}
				if (ucDlg.IsProcessSection)
                {
					string text = Properties.Resources.MSG_SavePathAsTemplate;
					string caption = Properties.Resources.PathView_Export_PathSection;
					DialogResult result = MessageBox.Show(text, caption,
						 System.Windows.Forms.MessageBoxButtons.YesNoCancel,
						 System.Windows.Forms.MessageBoxIcon.Question);

					if (result == DialogResult.Yes)
					{
						ucDlg.RefCoordSystemEnable = false;
					}  
					else if (result == DialogResult.Cancel)
					{
						return;
					}  
					else
					{
						ucDlg.IsProcessSection = false;
						ucDlg.RefCoordSystemEnable = true;
					}
				}

				ucDlg.SetInitialDescriptionText();

				string infoFilesPath = Path.Combine(ctrl.GetBaseDirectory(), "HOME");
				string filePatchName = PpBrowser.GetUserSelectedFileName(Properties.Resources.PathView_Export_PathSection,
					ucDlg.InitialFileName, ref _lastUsedExportDirectory, infoFilesPath, "Path file (*.xml)|*.xml");

				if (string.IsNullOrEmpty(filePatchName))
					return;

				ucDlg.FilePath = Path.GetDirectoryName(filePatchName);
				ucDlg.FileName = Path.GetFileName(filePatchName);
				FrmBase dlg = new FrmBase(ucDlg, true, false, true);
				if (dlg.ShowDialog(UIEnvironment.MainWindow) != DialogResult.OK)
					return;

				PpXmlRapidDescription ppXmlRapidDescription = new PpXmlRapidDescription(ucDlg);
				if (ucDlg.IsProcessSection)
				{
					ppXmlRapidDescription.ProcessSectionDescription = ucDlg.ProcessSectionDescription;
				}
				if (ppXmlRapidDescription.AddPathViewItems(ItemLists.ActiveView) == false)
				{
					string[] msgParams = new string[] { Properties.Resources.MSG_FailedToExport, Properties.Resources.MSG_InvalidRangeSelected };
					UserMessage um = new UserMessage(tk.Task.Name + " " + Properties.Resources.PathView_Export_PathSection, msgParams);
					return;
				}
				if (ppXmlRapidDescription.CalledProcedureDescriptionsA != null)
				{
					// Every called procedure found in the task is added with this same matrix
					// built from two zero vectors.
					Matrix4 pathMatrix = new Matrix4(new Vector3(), new Vector3());
					foreach (PpProcedureDescription Item in ppXmlRapidDescription.CalledProcedureDescriptionsA)
					{
						RsPathProcedure rsPath = tk.FindPathProcedure(Item.ProcName);
						if (rsPath != null)
						{
							ppXmlRapidDescription.AddPath(Item, rsPath, pathMatrix);
						}
					}
				}

				PpPathFile ppPath = new PpPathFile(ppXmlRapidDescription);
                ppPath.Save(filePatchName);
            }
            catch ( Exception ex )
            {
				string[] msgParams = new string[] { Properties.Resources.MSG_FailedToExport, ex.Message };
				UserMessage um = new UserMessage(Properties.Resources.PathView_Export_PathSection, msgParams);
			}
		}

        /// <summary>
        /// Accepts a whole-file or section file of version 1 or later whose mechanism type matches
        /// the active task, and hands it to ShowImportPathSection. Anything else, or an exception,
        /// produces a "not a valid file" message. The chosen folder is remembered for the next
        /// import.
        /// </summary>
        private void ImportProcessSection()
        {
            try
            {
                m_Menu.MenuItems.Clear();
				LgTask tk = new LgTask(ItemLists.ActiveView.RsData);
				LgController ctrl = new LgController((RsIrc5Controller)tk.Task.Parent);
                ShellOpenFileDialog dlgOld = new ShellOpenFileDialog();
				string infoFilesPath = Path.Combine(ctrl.GetBaseDirectory(), "HOME");
				PpBrowser.pvAddDirectoriesForSelectFilePath(dlgOld, Properties.Resources.PathView_Import_PathSection,
					_lastUsedImportDirectory, infoFilesPath, "Path file (*.xml)|*.xml");
				if (dlgOld.ShowDialog() != DialogResult.OK)
					return;

				_lastUsedImportDirectory = Path.GetDirectoryName(dlgOld.FileName);
				PpPathFile PpPath = new PpPathFile();
				PpPath.Import(dlgOld.FileName);
				if (PpPath != null && PpPath.XmlRapidDescription.ProcedureDescriptions != null)
				{
					if ((PpPath.FileType == (int)EPpProcFileType.File || PpPath.FileType == (int)EPpProcFileType.Section) && PpPath.XmlRapidDescription.FileVersion >= 1)
					{
						if (PpPath.XmlRapidDescription.MechanismType != (int)tk.Task.Mechanism.MechanismType)
						{
							string[] msgParams = new string[] { Properties.Resources.MSG_NotAbleToImport, Properties.Resources.MSG_SelectedFileNotAValidFile };
							UserMessage um = new UserMessage(tk.Task.Name + " " + Properties.Resources.PathView_Import_PathSection, msgParams);
						}
						else
							ShowImportPathSection(PpPath); ;
					}
					else
					{
						string[] msgParams = new string[] { Properties.Resources.MSG_NotAbleToImport, Properties.Resources.MSG_SelectedFileNotAValidFile };
						UserMessage um = new UserMessage(tk.Task.Name + " " + Properties.Resources.PathView_Import_PathSection, msgParams);
					}
				}
				else
				{
					string[] msgParams = new string[] { Properties.Resources.MSG_NotAbleToImport, Properties.Resources.MSG_SelectedFileNotAValidFile };
					UserMessage um = new UserMessage(tk.Task.Name + " " + Properties.Resources.PathView_Import_PathSection, msgParams);
				}

            }
			catch (Exception ex)
			{
				string[] msgParams = new string[] { Properties.Resources.MSG_NotAbleToImport, Properties.Resources.MSG_SelectedFileNotAValidFile, ex.Message };
				UserMessage um = new UserMessage(Properties.Resources.PathView_Import_PathSection, msgParams);
			}
		}

        /// <summary>
        /// The view and file are handed to the panel before SetOpenUC refreshes its UI.
        /// </summary>
        void ShowImportPathSection(PpPathFile PpPath)
        {
            HideUCs(m_ucImportPathSection, true);
            if (m_ucImportPathSection == null)
            {
                m_ucImportPathSection = new ProcessPac.CreateForms.ucImportPathSection();
                pvInitializeNewUC(m_ucImportPathSection);
            }
            m_ucImportPathSection.ActivateControl(ItemLists.ActiveView, PpPath);
            SetOpenUC(m_ucImportPathSection);
        }

        /// <summary>
        /// Opens the instruction editor for the active item, creating and wiring it once. With no
        /// active view it closes the editor; errors are logged under the step name.
        /// </summary>
        void ShowEditInst()
        {
            string undoName = "";
            if (ItemLists.ActiveView != null)
                undoName += ItemLists.ActiveView.TaskName;
            undoName += " Show Form: Edit Inst";

            try
            {
                if (ActiveView == null)
                    SetCloseUC(m_ucEditInst); 
                else 
                {
                    if (m_ucEditInst == null && ActivePathItem != null)
                    {
						m_ucEditInst = new ProcessPac.EditForms.ucEditInst();
						m_ucEditInst.CreateGenData += new UCBase.CommonUCEventGenData(UndoStartEnd_EventHandler);
						m_ucEditInst.UndoHandler += new UCBase.CommonUCEventUndo(UndoUserModify_EventHandler);
						pvInitializeNewUC(m_ucEditInst);
                    }
                    if (ActivePathItem != null)
                        SetOpenUC(m_ucEditInst);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(undoName + ": ", ex);
            }
        }

        /// <summary>
        /// Same pattern as ShowEditInst for the Cartesian target editor.
        /// </summary>
        void ShowEditTarget()
        {
            string undoName = "";
            if (ItemLists.ActiveView != null)
                undoName += ItemLists.ActiveView.TaskName;
            undoName += " Show Form: Edit Target";

            try
            {
                if (ItemLists.ActiveView == null)
                    SetCloseUC(m_ucEditTarget);
                else
                {
                    if (m_ucEditTarget == null && ItemLists.ActiveView.ActivePathItem != null)
                    {
                        m_ucEditTarget = new ProcessPac.ModifyUserControls.ucEditTarget();
                        pvInitializeNewUC(m_ucEditTarget);
                    }
                    if (ItemLists.ActiveView.ActivePathItem != null)
                        SetOpenUC(m_ucEditTarget);
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(undoName, ex);
            }
        }

        /// <summary>
        /// Same pattern for the axes editor; its UpdateToolIndicator event moves the tool indicator
        /// to the edited position.
        /// </summary>
        void ShowEditAxesValues()
        {
            if (ItemLists.ActiveView == null)
            {
                SetCloseUC(m_ucEditAxesValues);
                return;
            }
            if (m_ucEditAxesValues == null && ItemLists.ActiveView.ActivePathItem != null)
            {
                m_ucEditAxesValues = new ucEditAxesValues();
                m_ucEditAxesValues.UpdateToolIndicator += new ucEditAxesValues.FormEditAxesValuesEventHandler(m_EditAxesValues_UpdateToolIndicator);
                m_ucEditAxesValues.UndoHandler += new UCBase.CommonUCEventUndo(UndoStartEnd_EventHandler);
                pvInitializeNewUC(m_ucEditAxesValues);
            }
            if (ItemLists.ActiveView.ActivePathItem != null)
                SetOpenUC(m_ucEditAxesValues);
        }

        void m_EditAxesValues_UpdateToolIndicator(object r, EventArgs e)
        {
            ToolIndicatorShow();
        }

        /// <summary>
        /// The modifier Show methods create their panel once and open it; the paired Hide methods
        /// close it through SetCloseUC.
        /// </summary>
        void ShowModifyRcsPos()
        {
            if (m_ucModifyRcsPos == null)
            {
                m_ucModifyRcsPos = new ProcessPac.ModifyUserControls.ucModifyRcsPos();
                pvInitializeNewUC(m_ucModifyRcsPos);
            }
            SetOpenUC(m_ucModifyRcsPos);
        }

        void ModifyRcsPos_Hide()
        {
            SetCloseUC(m_ucModifyRcsPos);
        }

        void ShowModifyRcsRot()
        {
            if (m_ucModifyRcsRot == null)
            {
                m_ucModifyRcsRot = new ProcessPac.ModifyUserControls.ucModifyRcsRot();
                pvInitializeNewUC(m_ucModifyRcsRot);
            }
            SetOpenUC(m_ucModifyRcsRot);
        }

        void ModifyRcsRot_Hide()
        {
            SetCloseUC(m_ucModifyRcsRot);
        }

        void ShowModifyOffset()
        {
            if (m_ucModifyOffset == null)
            {
                m_ucModifyOffset = new ProcessPac.EditForms.ucModifyOffset();
                pvInitializeNewUC(m_ucModifyOffset);
            }
            SetOpenUC(m_ucModifyOffset);
        }

        void ModifyOffset_Hide()
        {
            SetCloseUC(m_ucModifyOffset);
        }

        void ShowModifyStickOut()
        {
            if (m_ucModifyStickOut == null)
            {
                m_ucModifyStickOut = new ProcessPac.ModifyUserControls.ucModifyStickOut();
                pvInitializeNewUC(m_ucModifyStickOut);
            }
            SetOpenUC(m_ucModifyStickOut);
        }

        void ModifyStickOut_Hide()
        {
            SetCloseUC(m_ucModifyStickOut);
        }

        void ShowModifyExtAxes()
        {
            if (m_ucModifyExtAxes == null)
            {
                m_ucModifyExtAxes = new ProcessPac.ModifyUserControls.ucModifyExtAxes();
                pvInitializeNewUC(m_ucModifyExtAxes);
            }
            SetOpenUC(m_ucModifyExtAxes);
        }

        void ModifyExtAxes_Hide()
        {
            SetCloseUC(m_ucModifyExtAxes);
        }

        void ShowMenuCreateMultiMove()
        {
            if (m_ucCreateMultiMoveSection == null)
            {
                m_ucCreateMultiMoveSection = new ProcessPac.CreateForms.ucCreateMultiMoveSection();
				m_ucCreateMultiMoveSection.CreateGenData += new UCBase.CommonUCEventGenData(UndoStartEnd_EventHandler);
                pvInitializeNewUC(m_ucCreateMultiMoveSection);
            }
            SetOpenUC(m_ucCreateMultiMoveSection);
        }

        void CreateMultiMoveSection_Hide()
        {
            SetCloseUC(m_ucCreateMultiMoveSection);
        }

        /// <summary>
        /// Converts only the active instruction and redraws its list item, without a full refresh;
        /// the calling code updates the toolbar caption.
        /// </summary>
        void ModifyConvertToJointMove()
        {
            m_Menu.MenuItems.Clear();
            LgPath lgPath = new LgPath(ItemLists.ActiveView.ActivePathItem.PathProcedure);
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_Linear_To_Joint  + ": " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);
            lgPath.ConvertLinearToJoint(ItemLists.ActiveView.ActivePathItem.InstructionIndex);
            ItemLists.ActiveView.ActivePathItem.UpdateMotionItem(false, false);
            UndoStepEnd(undoName);
        }

        void ModifyConvertToLinearMove()
        {
            m_Menu.MenuItems.Clear();
            LgPath lgPath = new LgPath(ItemLists.ActiveView.ActivePathItem.PathProcedure);
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_Joint_To_Linear + ": " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);
            lgPath.ConvertJointToLinear(ItemLists.ActiveView.ActivePathItem.InstructionIndex);
            ItemLists.ActiveView.ActivePathItem.UpdateMotionItem(false, false);
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Uses the first and last items of the range. Converting the circular move to linear
        /// splits it into separate instructions, so the list is told an instruction was added at
        /// the last item. Both items are redrawn and the coordinate system is updated from the
        /// first. In this file a true first argument to UpdateMotionItem is used for circle point
        /// items.
        /// </summary>
        void ModifyConvertCircToLin()
        {
            m_Menu.MenuItems.Clear();
            PathItem pi1 = (PathItem)ItemLists.ActiveView.pnItemList.Controls[ItemLists.ActiveView.SelectedIndexMin];
            PathItem pi2 = (PathItem)ItemLists.ActiveView.pnItemList.Controls[ItemLists.ActiveView.SelectedIndexMax];
            LgPath lgPath = new LgPath(pi1.PathProcedure);

            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_Circular_To_Linear  + ": " + pi1.ItemNameWithID;
            UndoStepStart(undoName);
            lgPath.ConvertCircularToLinear(pi1.InstructionIndex);
            pi1.UpdateMotionItem(false, false);
            ItemLists.ActiveView.InstructionAddedToPath(pi2.Index);
            pi2.UpdateMotionItem(false, false);
            ItemLists.ActiveView.UpdatePathCoordinateSystem(pi1.Index);

            UndoStepEnd(undoName);
        }

        /// <summary>
        /// The reverse of ModifyConvertCircToLin: two linear moves merge into one circular move
        /// with the first item as its circle point, so the list is told an instruction was removed
        /// at the last item.
        /// </summary>
        void ModifyConvertLinToCirc()
        {
            m_Menu.MenuItems.Clear();

            PathItem pi1 = (PathItem)ItemLists.ActiveView.pnItemList.Controls[ItemLists.ActiveView.SelectedIndexMin];
            PathItem pi2 = (PathItem)ItemLists.ActiveView.pnItemList.Controls[ItemLists.ActiveView.SelectedIndexMax];
            LgPath lgPath = new LgPath(pi1.PathProcedure);

            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_Linear_To_Circular + ": " + pi1.ItemNameWithID;
            UndoStepStart(undoName);
            lgPath.ConvertLinearToCircular(pi1.InstructionIndex);
            pi1.UpdateMotionItem(true, false);
            ItemLists.ActiveView.InstructionRemovedFromPath(pi2.Index);
            pi2.UpdateMotionItem(false, false);
            ItemLists.ActiveView.UpdatePathCoordinateSystem(pi1.Index);

            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Retypes the instruction as via. When the item is circular, the item before it (its
        /// circle point) is redrawn too.
        /// </summary>
        void ModifyConvertToProcVia()
        {
            m_Menu.MenuItems.Clear();
            PathItem pi = ItemLists.ActiveView.ActivePathItem;

            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_To_Via + ": " + pi.ItemNameWithID;
            UndoStepStart(undoName);
            LgPath lgPath = new LgPath(pi.PathProcedure);
            lgPath.ChangeInstructionType(pi.InstructionIndex, (int)InstructionType.Via);
            pi.UpdateMotionItem(false, false);
            if (pi.MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Circular)
            {
                PathItem pi1 = ItemLists.ActiveView.GetPathItemByIndex(pi.Index - 1);
                if (pi1 != null)
                    pi1.UpdateMotionItem(true, false);
            }
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Unpairs the item and its partner on both sides, picks the process definition by whether
        /// the item is an approach, and converts the instruction to that process's air form.
        /// </summary>
        void ModifyConvertToAirInst()
        {
            m_Menu.MenuItems.Clear();
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_AppDep_To_Air + ":  " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);

            PathItem pi = ItemLists.ActiveView.ActivePathItem;

            PathItem rItem = null;
            if (pi.RelatedIndex != -1)
                rItem = ItemLists.ActiveView.GetPathItemByIndex(pi.RelatedIndex);
            if (rItem != null)
                rItem.RelatedIndex = -1;
            pi.RelatedIndex = -1;

            bool IsApp = false;
            if (pi.InstructionType == (int)InstructionType.Approach)
                IsApp = true;
            Process ppDef = ItemLists.ActiveView.GetPpProcessDefinitionByIndex(pi.Index, IsApp);
            LgPath lgPath = new LgPath(pi.PathProcedure);
            lgPath.ConvertApproachOrDepartToAir(ppDef.Air, pi.InstructionIndex);
            pi.UpdateMotionItem(false, false);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Converts every motion item from the process start to its end to air. A circle point item
        /// precedes its owning move, so it is remembered and redrawn once that move has been
        /// converted.
        /// </summary>
        void ModifyRemoveProcess()
        {
            string undoName = ItemLists.ActiveView.TaskName + " Remove Process:  " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);

            m_Menu.MenuItems.Clear();
            PathItem cpi = ItemLists.ActiveView.ActivePathItem;
            Process ppDef = ItemLists.ActiveView.GetPpProcessDefinitionByIndex(cpi.Index, true);
            PathItem spi = ItemLists.ActiveView.GetStartOfProcessItem(cpi.Index, true);
            PathItem epi = ItemLists.ActiveView.GetEndOfProcessItem(cpi.Index, true);
            LgPath lgPath = new LgPath(cpi.PathProcedure);
            PathItem ciItem = null;
            for (int i = spi.Index; i <= epi.Index; i++)
            {
                PathItem pi = ItemLists.ActiveView.GetPathItemByIndex(i);
                if (pi.IsMotionInst)
                {
                    if (pi.IsCircTarget)
                        ciItem = ItemLists.ActiveView.GetPathItemByIndex(i);
                    else
                    {
                        lgPath.ConvertProcessInstToAir(ppDef.Air, pi.InstructionIndex);

                        if (ciItem != null)
                        {
                            ciItem.UpdateMotionItem(true, false);
                            ciItem.PositionControls();
                        }

                        pi.UpdateMotionItem(false, false);
                        pi.PositionControls();
                        ciItem = null;
                    }
                }
            }

            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Turns the active air item into an approach to the next item's target and pairs the two
        /// through RelatedIndex in both directions. Without a next item only the redraw happens.
        /// </summary>
        void ModifyConvertToAppInst()
        {
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_Air_To_Approach + ": " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);

            m_Menu.MenuItems.Clear();
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
            PathItem target = ItemLists.ActiveView.GetPathItemByIndex(pi.Index+1);
            if (target != null)
            {
                Process ppDef = ItemLists.ActiveView.GetPpProcessDefinitionByIndex(pi.Index, true);
                LgPath lgPath = new LgPath(pi.PathProcedure);
                lgPath.ConvertAirToApproach(ppDef.Approach, pi.InstructionIndex, target.LgTarget.Target);
                pi.LgTarget.ReferenceTarget = target.LgTarget.Target;
                pi.RelatedIndex = target.Index;
                target.RelatedIndex = pi.Index;
            }
            pi.UpdateMotionItem(false, false);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// The depart version pairs the item with the previous item's target instead of the next.
        /// </summary>
        void ModifyConvertToDepInst()
        {
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Convert_Air_To_Depart + ": " + ItemLists.ActiveView.ActivePathItem.ItemNameWithID;
            UndoStepStart(undoName);

            m_Menu.MenuItems.Clear();
            PathItem pi = ItemLists.ActiveView.ActivePathItem;
            PathItem target = ItemLists.ActiveView.GetPathItemByIndex(pi.Index - 1);
            if (target != null)
            {
                Process ppDef = ItemLists.ActiveView.GetPpProcessDefinitionByIndex(pi.Index, false);
                LgPath lgPath = new LgPath(pi.PathProcedure);
                lgPath.ConvertAirToDepart(ppDef.Depart, pi.InstructionIndex, target.LgTarget.Target);
                pi.LgTarget.ReferenceTarget = target.LgTarget.Target;
                pi.RelatedIndex = target.Index;
                target.RelatedIndex = pi.Index;
            }
            pi.UpdateMotionItem(false, false);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// The undo step ends only after the asynchronous interpolation has finished; the view
        /// refreshes only on success.
        /// </summary>
        async void ModifyInterpolateExtAxes()
        {
            string undoName = ItemLists.ActiveView.TaskName + Properties.Resources.PathView_Interpolate_ExternalAxes +
                ": " + ItemLists.ActiveView.SelectedIndexMin + " - " + ItemLists.ActiveView.SelectedIndexMax;
            UndoStepStart(undoName);
            if (await ItemLists.InterpolateExternalAxes(ItemLists.IndexActiveView, ItemLists.ActiveView.SelectedIndexMin, ItemLists.ActiveView.SelectedIndexMax))
                UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Resets the sync identifiers between the instructions at the two ends of the range, then
        /// refreshes from the first position.
        /// </summary>
        void ModifyReSquenceMultiMove()
        {
            string undoName = ItemLists.ActiveView.TaskName + Properties.Resources.PathView_Resequence_MultiMove 
                + ": " + ItemLists.ActiveView.SelectedIndexMin + " - " + ItemLists.ActiveView.SelectedIndexMax;
            UndoStepStart(undoName);
            int sel_idx = ItemLists.ActiveView.SelectedIndexMin; 
            PathItem pi = ItemLists.ActiveView.GetPathItemByIndex(ItemLists.ActiveView.SelectedIndexMin);
			int idx_begin = pi.InstructionIndex;
			PathItem pi1 = ItemLists.ActiveView.GetPathItemByIndex(ItemLists.ActiveView.SelectedIndexMax);
			int idx_end = pi1.InstructionIndex;
			LgPath lgPath = new LgPath(pi.PathProcedure);
            lgPath.SetSyncIdent(idx_begin, idx_end, 10, 10);
            ItemLists.ActiveView.RefreshItemList(sel_idx, false);
            UpdatePathViewUc();
            UndoStepEnd(undoName);
        }

        /// <summary>
        /// Takes the first motion item after the range start and the last before its end. For every
        /// other open list it finds the items with matching sync data and checks that section
        /// against the active one, then refreshes both lists. Nothing happens when either end is
        /// missing.
        /// </summary>
        void ModifyCheckMultiMove()
        {
            int selIdx1 = ItemLists.ActiveView.SelectedIndexMin;

            PathItem pi1 = ItemLists.ActiveView.GetNextMotionPathItemByIndex(ItemLists.ActiveView.SelectedIndexMin, false);
            PathItem pi2 = ItemLists.ActiveView.GetPriorMotionPathItemByIndex(ItemLists.ActiveView.SelectedIndexMax, false, true, true);
            if (pi1 != null && pi2 != null)
            {
                string undoName = ItemLists.ActiveView.TaskName + " " +
                    Properties.Resources.PathView_Check_MultiMove + ": " + pi1 + " - " + pi2;
                UndoStepStart(undoName);
                int idx_begin = pi1.InstructionIndex;
                int idx_end = pi2.InstructionIndex;
                for (int i = 0; i < ItemLists.List.Count; i++)
                {
                    if (ItemLists.List[i].HasOpenNodes && !ItemLists.IsActiveView(i))
                    {
                        ItemListView iLV = ItemLists.List[i];
                        PathItem pi3 = iLV.GetPathItemBySyncIdentAndIdentNo(0, pi1.SyncMoveData);
                        PathItem pi4 = iLV.GetPathItemBySyncIdentAndIdentNo(0, pi2.SyncMoveData);
                        if (pi3 != null && pi4 != null)
                        {
                            int idx_mu_begin = pi3.InstructionIndex;
                            int idx_mu_end = pi4.InstructionIndex;
                            LgPath lgPath = new LgPath(pi1.PathProcedure);
                            lgPath.CheckMultiMoveSection(idx_begin, idx_end, pi3.PathProcedure, idx_mu_begin, idx_mu_end);
                            iLV.RefreshItemList(pi3.Index, false);
                        }
                    }
                }
                ItemLists.ActiveView.RefreshItemList(selIdx1, false);
                UpdatePathViewUc();
                UndoStepEnd(undoName);
            }
        }

        void ShowOptimizeTargets()
        {
            if (m_ucOptimizeTargets == null)
            {
                m_ucOptimizeTargets = new ProcessPac.PathViews.UserControls.Edit.ucOptimizeTargets();
                pvInitializeNewUC(m_ucOptimizeTargets);
            }
            SetOpenUC(m_ucOptimizeTargets);
        }

        void OptimizeTargets_Hide()
        {
            SetCloseUC(m_ucOptimizeTargets);
        }
        void ShowConvertToProcess()
        {
            if (m_ucConvertToProcess == null)
            {
                m_ucConvertToProcess = new ProcessPac.ModifyUserControls.ucConvertToProcess();
                pvInitializeNewUC(m_ucConvertToProcess);
            }
            SetOpenUC(m_ucConvertToProcess);
        }

        void ConvertToProcess_Hide()
        {
            SetCloseUC(m_ucConvertToProcess);
        }

        /// <summary>
        /// Sets the station UCS to the active target's reference frame.
        /// </summary>
        private void mnuSetTargetRefAsUCS_Click(object sender, EventArgs e)
        {
            try
            {
                m_Menu.MenuItems.Clear();
                if (ActiveView != null && ActivePathItem != null)
                {
                    if (ActivePathItem.HasTarget)
                        Helper.GetStation().UCS = ActivePathItem.LgTarget.Target.ReferenceFrame;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same lazy open pattern as the editors, for the item information panel.
        /// </summary>
        void ShowItemInfo()
        {
            if (ItemLists.ActiveView == null)
            {
                SetCloseUC(m_ucItemInfo);
                return;
            }
            if (m_ucItemInfo == null && ItemLists.ActiveView.ActivePathItem != null)
            {
                m_ucItemInfo = new OtherForms.ucItemInfo();
                pvInitializeNewUC(m_ucItemInfo);
            }
            if (ItemLists.ActiveView.ActivePathItem != null)
                SetOpenUC(m_ucItemInfo);
        }

        private void mnuShowItemInfo_Click(object sender, EventArgs e)
        {
            try
            {
                m_Menu.MenuItems.Clear();
                ShowItemInfo();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the station selection with the active item's object: every target in a range,
        /// otherwise the Cartesian target, the joint target or the called procedure, in that order
        /// of priority. The selection listener is detached meanwhile so these additions do not
        /// trigger Selection_ObjectAdded.
        /// </summary>
        void pvAddToStationSelectionCollection()
        {
            Station stn = (Station)Project.ActiveProject;
            Selection.SelectedObjects.ObjectAdded -= new SelectionEventHandler(Selection_ObjectAdded);
            Selection.SelectedObjects.Clear();

            if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null)
            {
                PathItem ActivePi = ItemLists.ActiveView.ActivePathItem;
                if (ActivePi.IsValid)
                {
                    if (RangeSelected)
                    {
                        for (int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++)
                        {
                            PathItem item = (PathItem)ItemLists.ActiveView.pnItemList.Controls[i];
                            if (item.Selected == true || item.Marked == true)
                            {
                                if (item.HasTarget)
                                    Selection.SelectedObjects.Add(item.LgTarget.Target);
                            }
                        }
                    }
                    else if (ActivePi.HasTarget)
                        Selection.SelectedObjects.Add(ActivePi.LgTarget.Target);
                    else if (ActivePi.HasJointTarget)
                        Selection.SelectedObjects.Add(ActivePi.JointTarget);
                    else if (ActivePi.ItemType == (int)PathItemType.ProcedureCall)
                        Selection.SelectedObjects.Add(ActivePi.PathProcedure);
                }

            }
            Selection.SelectedObjects.ObjectAdded += new SelectionEventHandler(Selection_ObjectAdded);
        }

        /// <summary>
        /// Makes the active item's task and procedure the station's active ones, and for a motion
        /// item with a target also its work object and tool, inside an appendable undo step named
        /// "UpdateStation". A procedure without a task leaves the station unchanged.
        /// </summary>
        void UpdateStnActiveData()
        {
            RsTask task = ProcessPac.ObjectLogic.LgTask.GetRsTask(ItemLists.ActiveView.ActivePathItem.PathProcedure);
            if (task == null)
                return;

            string undoName = "UpdateStation";
            UndoStepStart(undoName, true);

            try
            {
                Station stn = (Station)Project.ActiveProject;
                stn.ActiveTask = task;
                stn.ActiveTask.ActivePathProcedure = ItemLists.ActiveView.ActivePathItem.PathProcedure;
                if (ItemLists.ActiveView.ActivePathItem.IsMotionInst && ItemLists.ActiveView.ActivePathItem.HasTarget)
                {
                    stn.ActiveTask.ActiveWorkObject = ItemLists.ActiveView.ActivePathItem.LgTarget.Target.WorkObject;
                    stn.ActiveTask.ActiveTool = ItemLists.ActiveView.ActivePathItem.Tool;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("UpdateStnActiveData", ex);
            }
            finally
            {
                UndoStepEnd(undoName);
            }
        }

        /// <summary>
        /// When the user selects exactly one target in the station, the matching item in the active
        /// list becomes active; -1 means the target is not in that list.
        /// </summary>
        private void Selection_ObjectAdded(object sender, SelectionEventArgs e)
        {
            if (ItemLists.ActiveView != null)
            {
                Station stn = (Station)Project.ActiveProject;
                if (Selection.SelectedObjects.Count == 1 && Selection.SelectedObjects.SingleSelectedObject is RsTarget)
                {
                    RsTarget t = (RsTarget)Selection.SelectedObjects.SingleSelectedObject;
                    int index = ItemLists.ActiveView.FindItemIndexByTarget(t);
                    if (index != -1)
                        ItemLists.ActiveView.ActiveIndex = index;
                }
            }

        }

        /// <summary>
        /// Creates the marker on first use and later only moves it; an item without a Cartesian
        /// target removes it.
        /// </summary>
        void ToolIndicatorShow()
        {
            if (ItemLists.ActiveView.ActivePathItem.HasTarget )
            {
                RsTarget t = ItemLists.ActiveView.ActivePathItem.LgTarget.Target;
                if (m_ToolIndicator == null)
                {
                    m_ToolIndicator = new IndicatorObject((int)IndicatorType.Tool, false, t.Transform.GlobalMatrix, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight, 5);
                }
                else
                    m_ToolIndicator.Position = t.Transform.GlobalMatrix;
            }
            else
                ToolIndicatorRemove();
        }

        void ToolIndicatorRemove()
        {
            if (m_ToolIndicator != null)
            {
                m_ToolIndicator.Remove();
                m_ToolIndicator = null;
            }
        }

        /// <summary>
        /// Centers the views on the active target when no operation runs; otherwise, for a robot
        /// task, on the active tool's frame. A non-robot task without a usable target leaves the
        /// view alone.
        /// </summary>
        void SetViewCenterToTarget_ActiveTool()
        {
            if (ItemLists.ActiveView == null)
                return;
            if (ItemLists.ActiveView.ActivePathItem == null)
                return;

            Station stn = (Station)Project.ActiveProject;
            RsTask task = stn.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];
            if (ItemLists.ActiveView.ActivePathItem.HasTarget && !_StopButtonActive)
            {
                Vector3 ViewCenter = ItemLists.ActiveView.ActivePathItem.LgTarget.Target.Transform.GlobalMatrix.Translation;
                SetViewCenter2(ViewCenter);
            }
            else if (task.Mechanism.MechanismType == MechanismType.Robot)
            {
                Vector3 ViewCenter = task.ActiveTool.Frame.GlobalMatrix.Translation;
                SetViewCenter2(ViewCenter);
            }
            else
                return;
        }

        /// <summary>
        /// Applies the new center to every graphic window that can take focus.
        /// </summary>
        void SetViewCenter2(Vector3 Position)
        {
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w.Control is GraphicControl)
                {
                    GraphicControl gc = (GraphicControl)w.Control;
                    if (gc.CanFocus)
                        gc.ViewCenter(Position, 0.15f);

                }
            }
        }
        #endregion
        #region Toolbar Button Pressed
        /// <summary>
        /// Panels are deactivated before a simulation. The stop-only toolbar sets the running flag,
        /// and the timer runs the work once the message loop has repainted.
        /// </summary>
        void StartOperation(string OperationId)
        {
            _StartOperationId = OperationId;
			if (_StartOperationId == "PathView_Button_Execute_Simulate")
				DeactivateOpenedUC();
            UpdateToolBar(true);
            ToolIndicatorRemove();
            _StartOperationTimer.Start();
        }

        /// <summary>
        /// A one-shot tick. If the running flag was cleared meanwhile the operation is dropped and
        /// the view refreshed instead.
        /// </summary>
        private void _StartOperationTimer_Tick(object sender, EventArgs e)
        {
            _StartOperationTimer.Stop();

            if (_StopButtonActive)
            {
                switch (_StartOperationId)
                {
                    case "PathView_Edit_Config_Check":
                        DoOperationCheckReach();
                        break;
                    case "PathView_Button_Execute_JumpTo":
                        DoOperationJumpToSelectedItems(true);
                        break;
                    case "PathView_Button_Execute_MoveTo":
                        DoOperationMoveToSelectedRange();
                        break;
                    case "PathView_Button_Execute_Simulate":
                        DoOperationSimulateOpenPaths();
                        break;
                    default:
                        break;
                }

            }
            else
                UpdatePathViewUc();
        }

        /// <summary>
        /// Sets the shared stop flag that the operations poll, and stops the simulator when it is
        /// not already stopped. The operations themselves clear the running flag once they notice.
        /// </summary>
        async void StopOperation()
        {
            try
            {
                AppSettings.StopOperation = true;
                if (Simulator.State != SimulationState.Stopped)
                    await Simulator.StopAsync();
            }
            catch { }
        }


        /// <summary>
        /// Visits each selected or marked item in the range, checking the stop flag first. Each
        /// item is jumped to and its reach updated, moving the carrying mechanism first when one is
        /// involved. The graphics repaint between items, with a 10 ms pause except after the last.
        /// A stop or a failed move leaves the failing item active; the finally block ends the undo
        /// step and restores the toolbar.
        /// </summary>
        async void DoOperationCheckReach()
        {
            int selIdx1 = ItemLists.ActiveView.SelectedIndexMin;
            int selIdx2 = ItemLists.ActiveView.SelectedIndexMax;
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Edit_Config_Check + ": " + ItemLists.ActiveView.SelectedRangeAsText; ;
            UndoStepStart(undoName);

            try
            {
                // -1 means the loop ran to the end without a stop or failure.
                int breakIdx = -1;
                for (int idx1 = selIdx1; idx1 <= selIdx2; idx1++)
                {
                    if (AppSettings.StopOperation )
                    {
                        breakIdx = idx1;
                        break;
                    }
                    PathItem pi1 = (PathItem)ItemLists.ActiveView.pnItemList.Controls[idx1];
                    if (pi1.Selected == true || pi1.Marked == true)
                    {
                        if (await pi1.JumpTo(true))
                        {
                            if (pi1.HasTarget)
                            {
                                if (pi1.SyncMoveData.UfMechUnitName != string.Empty || ItemLists.ActiveView.MovedByMechUnit != null)
                                {
                                    ProcessPac.Operations.JumpTo jt = new ProcessPac.Operations.JumpTo(ItemLists);

                                    if (await jt.MoveObject(pi1.Index))
                                        await UpdateReachCheck(pi1);
                                    else
                                    {
                                        string text = ItemLists.ActiveView.TaskName + ": " + pi1.ItemNameWithID + " : " + Properties.Resources.MSG_FailedToMoveObjectRobot;
                                        UserMessage um = new UserMessage(ItemLists.ActiveView, idx1, UserMessage.eType.CheckReachFailed, text);
                                        breakIdx = idx1;
                                        break;
                                    }
                                }
                                else
                                    await UpdateReachCheck(pi1);
                            }
                        }
                        else
                        {
							// A failed jump leaves the configuration undefined and hides the
							// program pointer for that item.
							pi1.LgTarget.SetConfiguration(ConfigurationStatus.Undefined);
                            pi1.ShowProgPointer = false;
                        }

                        ItemLists.ActiveView.ProgPointerEnsureVisible();
                        GraphicControl.ActiveGraphicControl.Update();
						System.Windows.Forms.Application.DoEvents();
						if (idx1 < ItemLists.ActiveView.SelectedIndexMax)
							System.Threading.Thread.Sleep(10);
                    }
                }

                if (breakIdx != -1)
                {
                    _StopButtonActive = false;
                    ItemLists.ActiveView.ClearProgPointer();
                    ItemLists.ActiveView.ActiveIndex = breakIdx;
                    return;
                }

                UpdatePathViewUc();
            }
            catch (Exception ex)
            {
                Helper.OutputLog(Properties.Resources.OUTPUT_AWPPCheckReach, ex);
            }
            finally
            {
                UndoStepEnd(undoName);
                UpdateToolBar(false);
            }
        }

        /// <summary>
        /// DoOperationCheckReach awaits this, so the status of one item is settled before the loop
        /// moves on.
        /// </summary>
        async Task UpdateReachCheck(PathItem Item)
        {
			if (await Item.CanReach())
            {
            	if (Item.LgTarget.HasConfigSetting)
				{
					if ( Item.LgTarget.Target.RobTarget.ConfigurationStatus == ConfigurationStatus.CannotReach)  
						Item.LgTarget.SetConfiguration(ConfigurationStatus.Undefined); 
					Item.ShowProgPointer = false;
				}
				else if (Item.LgTarget.Target.RobTarget.ConfigurationStatus <= ConfigurationStatus.Undefined)
				{
					if (Item.LgTarget.ReferenceFrameIsZerro)
						Item.LgTarget.SetRefMatrixInvertOfTarget();

					Item.LgTarget.SetConfiguration(ConfigurationStatus.Existing);
					if (Item.LgTarget.Target.RobTarget.ConfigurationData.GetJointValues().Length == 6)
					{
						new ProcessPac.RobotConfigurationTools.SelectConfiguration(Item, Item.LgTarget.Target.RobTarget.ConfigurationData, true);  // just save the configuration
						Item.LgTarget.SetConfiguration(ConfigurationStatus.Existing);
						Item.ShowProgPointer = false;
                    }
					else if (await Item.JumpTo(false)) // for 7th axis
                	{
                		ConfigurationData c = Helper.GetStation().Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex].Mechanism.GetConfiguration();
                    	new ProcessPac.RobotConfigurationTools.SelectConfiguration(Item, c, true);  // just save the configuration
                    	Item.LgTarget.SetConfiguration(ConfigurationStatus.Existing);
                    	Item.ShowProgPointer = true;
                	}
					else
					{
						ProcessPac.RobotConfigurationTools.SelectConfiguration sc = new ProcessPac.RobotConfigurationTools.SelectConfiguration(Item);
						await sc.DoCheckReach(Item, true, true);
						Item.LgTarget.SetConfiguration(ConfigurationStatus.Existing);
						Item.ShowProgPointer = true;
					}
				}
			}
			else
			{
				Item.LgTarget.SetConfiguration(ConfigurationStatus.CannotReach);
				Item.ShowProgPointer = false;
			}
        }

        /// <summary>
        /// Runs the jump with the selected speed. Results 1 and 2 stop at jt.ItemIndex, and 2 also
        /// reports the error. Result 3 does nothing. Any other result stops there when a stop was
        /// requested, and otherwise refreshes. The finally block ends the undo step and restores
        /// the toolbar.
        /// </summary>
        async void DoOperationJumpToSelectedItems(bool updateController)
        {
            ProcessPac.Operations.JumpTo jt = new ProcessPac.Operations.JumpTo(ItemLists);
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Menu_JumpTo + ": " + ItemLists.ActiveView.SelectedRangeAsText;
            UndoStepStart(undoName);

            try
            {
                switch (await jt.PerformOperation(m_MoveToSpeed.SelectedIndex, true, updateController))
                {
                    case 1:
                        _StopButtonActive = false;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = jt.ItemIndex;
                        break;
                    case 2:
                        UserMessage um = new UserMessage(ItemLists.ActiveView, jt.ItemIndex, UserMessage.eType.JumpToFailed, jt.ErrorMessage);
                        _StopButtonActive = false;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = jt.ItemIndex;
                        break;
                    case 3:
                        break;
                    default:
                        if (AppSettings.StopOperation)
                        {
                            _StopButtonActive = false;
                            ItemLists.ActiveView.ClearProgPointer();
                            ItemLists.ActiveView.ActiveIndex = jt.ItemIndex;
                            break;
                        }
                        UpdatePathViewUc(); ;
                        break;
                }
            }
            catch ( Exception ex )
            {

                Helper.OutputLog(Properties.Resources.OUTPUT_AWPPJumpTo, ex);
            }
            finally
            {
                UndoStepEnd(undoName);
                UpdateToolBar(false);
            }
        }


        /// <summary>
        /// Same result handling as DoOperationJumpToSelectedItems, for Move To at the selected
        /// speed.
        /// </summary>
        async void DoOperationMoveToSelectedRange()
        {
            string undoName = ItemLists.ActiveView.TaskName + " " + Properties.Resources.PathView_Menu_MoveTo + ": " + ItemLists.ActiveView.SelectedRangeAsText;
            try
            {
                ProcessPac.Operations.MoveTo moveTo = new ProcessPac.Operations.MoveTo(ItemLists, m_MoveToSpeed.SelectedIndex);
                UndoStepStart(undoName);
                switch (await moveTo.PerformOperation())
                {
                    case 1:
                        _StopButtonActive = false;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = moveTo.ItemIndex;
                        break;
                    case 2:
                        _StopButtonActive = false;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = moveTo.ItemIndex;
                        UserMessage um = new UserMessage(ItemLists.ActiveView, moveTo.ItemIndex, UserMessage.eType.MoveToFailed, moveTo.ErrorMessage);
                        break;
                    case 3:
                        break;
                    default:
                        if (AppSettings.StopOperation)
                        {
                            _StopButtonActive = false;
                            ItemLists.ActiveView.ClearProgPointer();
                            ItemLists.ActiveView.ActiveIndex = moveTo.ItemIndex;
                            break;
                        }
                        UpdatePathViewUc();
                        break;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(Properties.Resources.OUTPUT_AWPPMoveTo, ex);
            }
            finally
            {
                UndoStepEnd(undoName);
                UpdateToolBar(false);
            }
        }

        /// <summary>
        /// Forces every controller into Auto and simulates only the active one. Then, for each task
        /// of that controller with an open view, it jumps to the first motion, syncs the procedure
        /// and loads a temporary program calling it; tasks without a view are disabled. If every
        /// sync succeeds it starts the simulation. Once started, Simulator_StateChanged ends the
        /// undo step; otherwise the finally block does.
        /// </summary>
        async void DoOperationSimulateOpenPaths()
        {
			Station stn = (Station)Project.ActiveProject;
			bool totSyncResultOK = true;
            bool simulationStarted = false;
            // The state handler is removed before it is added again later, so at most one
            // subscription exists.
            Simulator.StateChanged -= new EventHandler(Simulator_StateChanged);
            Helper.StartProgressBar();
            //Make list of all objects in SimulatedObjects
            ArrayList allSimulatedObjects = new ArrayList();
            // A snapshot of the simulated objects, so the membership test below reflects the state
            // before this loop changes it.
            foreach (var item in Simulator.ActiveConfiguration.SimulatedObjects)
            {
                allSimulatedObjects.Add(item);
            }

            for (int i = 0; i < stn.Irc5Controllers.Count; i++)
            {
                RsIrc5Controller ctrl = stn.Irc5Controllers[i];
                PpRsControllerInfo ctrlInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo( ctrl);
                var conn = GetControllerConnection(ctrlInfo.SystemId);
				var controllerMode = await conn.Controller.GetOperatingMode();
                if (controllerMode != RobotStudio.Services.RobApi.RobControllerOperatingMode.Auto)
                {
					await conn.VcPanel.SetOperatingMode(RobotStudio.Services.RobApi.RobControllerOperatingMode.Auto);
                    controllerMode = await conn.Controller.GetOperatingMode();
                }
				if (controllerMode == RobotStudio.Services.RobApi.RobControllerOperatingMode.Auto)
                {
                    // Only the active view's controller takes part in the simulation; other
                    // controllers are removed from it.
                    bool isActiveController = ctrlInfo.ControllerIndex == ItemLists.ActiveView.ControllerIndex;
                    bool isSimulatingThisController = allSimulatedObjects.Contains(ctrl);
                    if (isActiveController && !isSimulatingThisController)
                        Simulator.ActiveConfiguration.SimulatedObjects.Add(ctrl);
                    else if (!isActiveController & isSimulatingThisController)
                        Simulator.ActiveConfiguration.SimulatedObjects.Remove(ctrl);
                }
                else
                {
                    Helper.OutputLog(LogMessageSeverity.Error, ctrlInfo.ShortName, Properties.Resources.OUTPUT_ForceControllerToAutoModeFailed);
                    Helper.StopProgressBar();
                    UpdateToolBar(false);
                    return;
                }
            }

            PpRsControllerInfo controllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo( stn.Irc5Controllers[ItemLists.ActiveView.ControllerIndex]);
            if (controllerInfo == null)
            {
                Helper.OutputLog(LogMessageSeverity.Error, UIHelper.TextApplicationName, Properties.Resources.OUTPUT_FailedToFindController);
                Helper.StopProgressBar();
                UpdateToolBar(false);
                return;
            }

            undoNameLastSimulation = "Simulate open paths: " + controllerInfo.ShortName;
            UndoStepStart(undoNameLastSimulation, true);

            try
            {
				var conn = GetControllerConnection(controllerInfo.SystemId);
				var controllerState = await conn.Controller.GetControllerState();
				// Motors are switched on when they are off, and the state is read again to
				// confirm.
				if (controllerState == RobotStudio.Services.RobApi.RobControllerState.MotorOff)
				{
					await conn.Controller.SetControllerState(RobotStudio.Services.RobApi.RobControllerState.MotorOn);
					controllerState = await conn.Controller.GetControllerState();
				}
				if (controllerState == RobotStudio.Services.RobApi.RobControllerState.MotorOn)
                {
                    string tasksDataName;
                    string tasksData = PathItemLists.GenerateTasksDataName(ItemLists, out tasksDataName);

                    for (int i = 0; i < controllerInfo.TaskInfoList.Count; i++)
                    {
                        // Stops before the next task when a stop was requested or an earlier sync
                        // failed.
                        if (AppSettings.StopOperation || !totSyncResultOK)
                        {
                            Helper.StopProgressBar();
                            UndoStepEnd(undoNameLastSimulation);
                            UpdateToolBar(false);
                            return;
                        }

                        PpRsTaskInfo taskInfo = controllerInfo.TaskInfoList[i];
                        LgVcTask lgVcTask = new LgVcTask(controllerInfo.VirtController, taskInfo.TaskName);
                        ProcessPac.ppUserControls.ItemListView view = ItemLists.FindOpenViewByTaskName(taskInfo.TaskName);
                        if (view != null)
                        {
                            PathItem firstMotionItem = view.GetMotionItemByIndex(0, false, false);
                            if (firstMotionItem != null)
                            {
                                // The second jump runs only after the first succeeded and the
                                // graphics have been updated.
                                if (await firstMotionItem.JumpTo(false))
                                {
                                    GraphicControl.UpdateAll();
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(10);
                                    if (await firstMotionItem.JumpTo(false))
                                        System.Threading.Thread.Sleep(10);
                                }
                                else
                                {
                                    Helper.OutputLog(LogMessageSeverity.Error, taskInfo.TaskName + " " + Properties.Resources.OUTPUT_JumpToFirstInstruction, Properties.Resources.OUTPUT_FAILED);
                                }
                            }

                            TreeNode node = view.SelectedBrowserNode;
                            NodeBase nb = (NodeBase)node.Tag;

							ProcessPac.ObjectLogic.LgTask lgTask = new ProcessPac.ObjectLogic.LgTask(taskInfo.RsData);
							ppModuleInfo moduleInfo = new ppModuleInfo("mPpTempSim", false, true);
							moduleInfo.ProcedureInfo.ProcedureName = "PpTempSim";

							bool syncResult = false;
							// Part-cycle nodes sync as part procedures and other nodes as setup or
							// service procedures. A process section node calls its parent
							// procedure. With coordinated multi-move, the call is wrapped in sync
							// waits.
							if ( nb.NodeType == eNodeType.PartCycle)
							{
								syncResult = await lgTask.SyncPartProcedureToVC(node, false, -1);
								if ( tasksData == string.Empty || !controllerInfo.HasMultiMoveCoordinated)
									moduleInfo.ProcedureInfo.List.Add(node.Text);
								else
									AddMultiMoveInstsIntoModule(moduleInfo, node.Text, tasksData, tasksDataName);
							}
							else
							{
								syncResult = await lgTask.SyncSetupOrServiceProcedureToVC(node, false, -1);
								if (tasksData == string.Empty || !controllerInfo.HasMultiMoveCoordinated)
								{
									if (nb.NodeType == eNodeType.ProcessSection)
										moduleInfo.ProcedureInfo.List.Add(node.Parent.Text);
									else
										moduleInfo.ProcedureInfo.List.Add(node.Text);
								}    
								else if (nb.NodeType == eNodeType.ProcessSection)
									AddMultiMoveInstsIntoModule(moduleInfo, node.Parent.Text, tasksData, tasksDataName);
								else
									AddMultiMoveInstsIntoModule(moduleInfo, node.Text, tasksData, tasksDataName);
							}

							// Build errors are logged only when the task is not ready after the
							// sync.
							if (await conn.Rapid.GetTaskState(lgTask.Task.Name) != RobotStudio.Services.RobApi.RobTaskState.Ready)  
							{
								var resultBuildErr = await conn.Rapid.GetLastBuildErrors(lgTask.Task.Name);
								if (resultBuildErr.Length != 0)
								{
									for (int j = 0; j < resultBuildErr.Length; j++)
									{
										Logger.AddMessage(new LogMessage(j.ToString() + " " + resultBuildErr[j].TaskName + " RobBuildErrorMsg: " + resultBuildErr[j].ModuleName + " ElogMsg.Number " + resultBuildErr[j].ElogMsg.Number.ToString(), "AWPP", LogMessageSeverity.Information));
									}
								}
							}

							// For example, station "Cell1" and task "T_ROB1" give "Cell1_T_ROB1".
							string tempStationName = ((ProjectObject)stn).Name + "_" + ((ProjectObject)lgTask.Task).Name;
                            if (syncResult)
							{
								if (lgVcTask.LoadTempSimProgram(tempStationName, moduleInfo))
								{
									lgVcTask.SetEnable(true);
									lgTask.Task.EntryPoint = "PpTempSim";
									System.Threading.Thread.Sleep(100);
									GraphicControl.ActiveGraphicControl.Update();
									System.Windows.Forms.Application.DoEvents();
								}
							}
							else
								totSyncResultOK = false;
						}
                        else
                        {
                            lgVcTask.SetEnable(false);
                            LgTask lgTask = new LgTask(taskInfo.RsData);
                            controllerInfo.RemovePpTempSimulationModule(taskInfo.TaskIndex);
                            System.Threading.Thread.Sleep(100);
                            GraphicControl.ActiveGraphicControl.Update();
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    if (totSyncResultOK)
                    {
                        // From here the toolbar is stop-only and the simulation log is started
                        // before the simulator.
                        UpdateToolBar(true);

						if (_SimulationLogEnabled)
                            StartSimulationLog();

						SimulationConfiguration config = new SimulationConfiguration();
						Simulator.StateChanged += new EventHandler(Simulator_StateChanged);
                        System.Threading.Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                        _RetrySimulationNextTick = false;
                        Simulator.RecordingEnabled = _SimulationViewerEnabled;
                        await Simulator.StartAsync();
                        simulationStarted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(Properties.Resources.OUTPUT_AWPPSimulateAllOpenPaths, ex);
            }
            finally
            {
                if (simulationStarted == false)
                {
                    Helper.StopProgressBar();
                    Simulator.StateChanged -= new EventHandler(Simulator_StateChanged);
                    UpdatePathViewUc();
                    UndoStepEnd(undoNameLastSimulation);
                }
            }
        }

		/// <summary>
		/// Returns the robot connection of the controller whose system id matches, or null when
		/// none matches.
		/// </summary>
		private RobotStudio.Services.RobApi.RobControllerConnection GetControllerConnection(string SystemId)
		{
			Station station = (Station)Project.ActiveProject;
			for (int i = 0; i < station.Irc5Controllers.Count; i++)
			{
				RsIrc5Controller srcController = station.Irc5Controllers[i];
				LgController lgController = new LgController(srcController);
				if (lgController.RsController.ControllerConnection.SystemId == SystemId)
					return (lgController.RsController.ControllerConnection.RobConnection as RobotStudio.Services.RobApi.RobControllerConnection);
			}
			return null;
		}

		/// <summary>
		/// Declares the tasks data and two sync identifiers, then wraps the call. For "Path_10"
		/// with tasks data named "tasks" the lines are "WaitSyncTask idPpTempStart,tasks",
		/// "Path_10" and "WaitSyncTask idPpTempEnd,tasks".
		/// </summary>
		void AddMultiMoveInstsIntoModule(ppModuleInfo moduleInfo, string pathProcName, string tasksData, string tasksDataName)
		{
			moduleInfo.ModuleGenericDatas.List.Add(tasksData);
			moduleInfo.ModuleGenericDatas.List.Add("VAR syncident idPpTempStart");
			moduleInfo.ModuleGenericDatas.List.Add("VAR syncident idPpTempEnd");
			moduleInfo.ProcedureInfo.List.Add("WaitSyncTask idPpTempStart," + tasksDataName);
			moduleInfo.ProcedureInfo.List.Add(pathProcName);
			moduleInfo.ProcedureInfo.List.Add("WaitSyncTask idPpTempEnd," + tasksDataName);
		}

        /// <summary>
        /// Flips the setting and mirrors it on the button's checked state when a button is given.
        /// </summary>
        void SwitchSimulationLogEnable(CommandBarButton cmdButtonSender)
        {
            _SimulationLogEnabled = !_SimulationLogEnabled;
            if (cmdButtonSender != null)
                cmdButtonSender.DefaultChecked = (_SimulationLogEnabled);
        }

        void SwitchSimulationViewerEnable(CommandBarButton cmdButtonSender)
        {
            _SimulationViewerEnabled = !_SimulationViewerEnabled;
            if (cmdButtonSender != null)
                cmdButtonSender.DefaultChecked = (_SimulationViewerEnabled);
        }

        void SwitchAutoJumpToEnable(CommandBarButton cmdButtonSender)
        {
            _AutoJumpToEnabled = !_AutoJumpToEnabled;
            if (cmdButtonSender != null)
                cmdButtonSender.DefaultChecked = (_AutoJumpToEnabled);
        }

        /// <summary>
        /// Builds the result log panel on the first robot task and re-targets it on later ones and
        /// later runs, with the play interval taken from the simulator resolution. All tasks of the
        /// controller are then logged.
        /// </summary>
        void StartSimulationLog()
        {
			Station stn = (Station)Project.ActiveProject;
			PpRsControllerInfo controllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(stn.Irc5Controllers[ItemLists.ActiveView.ControllerIndex]);
			for (int i = 0; i < controllerInfo.TaskInfoList.Count; i++)
			{
				PpRsTaskInfo taskInfo = controllerInfo.TaskInfoList[i];
				LgVcTask vcTask = new LgVcTask(controllerInfo.VirtController, taskInfo.TaskName);
                
                LgTask lgTask = new LgTask(taskInfo.RsData);
				if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot )
				{
                    if (_SimulationIoGuid == Guid.Empty)
                    {
                        _SimulationIoGuid = Guid.NewGuid();
                    }

                    if (_SimulationResultLog == null)
                    {
                        _SimulationResultLog = new ucSimulationResult(_SimulationIoGuid, (RsIrc5Controller)lgTask.Task.Parent, MainClass.myVc.RsVirtControllers.GetVirtController(lgTask.ControllerIndex));
                        _SimulationResultLog.UndoHandler += new UCBase.CommonUCEventUndo(UndoStartEnd_EventHandler);
                        pvInitializeNewUC(_SimulationResultLog);
                    }
                    else
                    {
                        _SimulationResultLog.SetController(_SimulationIoGuid, (RsIrc5Controller)lgTask.Task.Parent, MainClass.myVc.RsVirtControllers.GetVirtController(lgTask.ControllerIndex));
                    }
                    _SimulationResultLog.PlayInterval = (int)Simulator.Resolution;
                }
            }
            // StartLog is called for every task, including tasks without a robot, once the log
            // exists.
            if (_SimulationResultLog != null)
                for (int i = 0; i < controllerInfo.TaskInfoList.Count; i++)
                    _SimulationResultLog.StartLog(new LgTask(controllerInfo.TaskInfoList[i].RsData).Task);
		}

        /// <summary>
        /// Does nothing while the simulator is still running. The first tick arms a second tick 2 s
        /// later; the second restarts the simulation under the same undo step name. If the restart
        /// fails, the finally block ends the step.
        /// </summary>
        private async void _StartSimulationTimer_Tick(object sender, EventArgs e)
        {
            _StartSimulationTimer.Stop();
            bool simulationStarted = false;

            if (Simulator.State != SimulationState.Stopped )
                return;
            
            if (_RetrySimulationNextTick == false)
            {
                _RetrySimulationNextTick = true;
                _StartSimulationTimer.Interval = 2000;
                _StartSimulationTimer.Start();
            }
            else
            {
                try
                {
                    Helper.OutputLog(LogMessageSeverity.Information, Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": ", Properties.Resources.OUTPUT_SimulationReStarted );
                    DeactivateOpenedUC();
                    UpdateToolBar(true);

                    UndoStepStart(undoNameLastSimulation, true);

                    if (_SimulationLogEnabled)
                        StartSimulationLog();

					Simulator.StateChanged += new EventHandler(Simulator_StateChanged);
					System.Threading.Thread.Sleep(100);
					System.Windows.Forms.Application.DoEvents();
					await Simulator.StartAsync();

					simulationStarted = true;
                }
                catch (Exception ex)
                {
                    Helper.OutputLog(Properties.Resources.OUTPUT_AWPPSimulateAllOpenPaths, ex);
                }
                finally
                {
                    if (simulationStarted == false)
                    {
                        Helper.StopProgressBar();
                        Simulator.StateChanged -= new EventHandler(Simulator_StateChanged);
                        UpdatePathViewUc();
                        UndoStepEnd(undoNameLastSimulation);
                    }
                }
            }
        }

        /// <summary>
        /// Running stops the progress bar and enables Stop. Stopped unsubscribes, refreshes, shows
        /// the log when logging is enabled, and ends the simulation undo step. Any other state
        /// disables Stop.
        /// </summary>
        private void Simulator_StateChanged(object sender, EventArgs e)
        {
            switch (Simulator.State)
            {
                case SimulationState.Running:
                    Helper.StopProgressBar();
                    UpdateStopBtn(true);
                    break;
                case SimulationState.Stopped:
                    Simulator.StateChanged -= new EventHandler(Simulator_StateChanged);
                    UpdatePathViewUc();
                    if (_SimulationLogEnabled)
                    {
						_SimulationResultLog.ShowLog();
                        SetOpenUC(_SimulationResultLog);
                    }
                    UndoStepEnd(undoNameLastSimulation);
                    break;
                default:
                    UpdateStopBtn(false);
                    break;
            }
        }
        #endregion
        #region Undo Step

        /// <summary>
        /// The undo methods only raise UserModify and do nothing when it has no subscriber; the
        /// overloads add append-if-possible or force-end flags.
        /// </summary>
        public void UndoStepStart(string name)
        {
            PathViewEventData e = new PathViewEventData((int)Common.eUndoAction.StartUndo, name);
            if (UserModify != null)
                UserModify(this, e);
        }

        public void UndoStepStart(string name, bool AppendIfPossible)
        {
            PathViewEventData e = new PathViewEventData((int)Common.eUndoAction.StartUndo, name, AppendIfPossible);
            if (UserModify != null)
                UserModify(this, e);
        }
        
        public void UndoStepEnd(string Name)
        {
            PathViewEventData e = new PathViewEventData((int)Common.eUndoAction.EndUndo, Name);
            if (UserModify != null)
                UserModify(this, e);
        }

        public void UndoStepEnd(string Name, bool ForceEndUndoStep)
        {
            PathViewEventData e = new PathViewEventData((int)Common.eUndoAction.EndUndo, Name, false, ForceEndUndoStep);
            if (UserModify != null)
                UserModify(this, e);
        }
        #endregion Undo Step
    }
}
