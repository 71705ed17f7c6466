/*
 * Shows a user control with one tab per virtual controller, each holding a tree whose roots are
 * task nodes with templates, part cycles and setup or service paths, and keeps those trees in step
 * with the station's path procedures. The constructor calls AddControllerTabs, which builds each
 * tree through pvRefreshTreeView after importing instruction descriptions, process definitions and
 * templates from the controller's INTERNAL\RS folders. Later changes go through pvQuickRefresh,
 * which wraps the update in one undo step and hands each affected Robot node to
 * pvTreeViewQuickRefresh. That method renames, drops or adds path nodes and reconciles part cycles
 * with the data saved on the task. The selection properties read the active tree's selected node
 * and its NodeBase tag to reach the matching controller and task, and DeactivateControl detaches
 * timer and undo handlers and clears the shared lists and the active tree reference.
 */
namespace ProcessPac.PathViews
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using ABB.Robotics.Controllers.EventLogDomain;
    using ABB.Robotics.RobotStudio;
    using ABB.Robotics.RobotStudio.Environment;
    using ABB.Robotics.RobotStudio.Stations;
    using ABB.Robotics.RobotStudio.Stations.Forms;
    using ProcessPac;
    using ProcessPac.CAPI;
    using ProcessPac.InstTemplates;
    using ProcessPac.ObjectLogic;
    using ProcessPac.ppSupport;
    using ProcessPac.ppUserControls;
    using ProcessPac.Properties;
    using ProcessPac.TreeViewNodeData;
    using ProcessPac.TreeViewUserControls;

    public partial class PpBrowser : UserControl
    {
        // the control which holds the tab pages
        private TabControl tabContrl;

        private TabPage Contrl1;

        /// <summary>
        /// Image list shared by every controller tree; pvRefreshTreeView assigns it to each
        /// TreeView it fills, so all trees use the same node images.
        /// </summary>
        private ImageList ilNodes;

        private IContainer components;
        /// <summary>
        /// Path view that shows opened paths per task; it may be null, so the refresh code tests it
        /// before use, and each task's ItemListView is reached through the node's
        /// PathViewListIndex.
        /// </summary>
        private ucPathView m_PathView;
        /// <summary>
        /// Tree of the active controller tab; the selection properties return null or default
        /// values while it is null, and DeactivateControl sets it back to null.
        /// </summary>
        public TreeView m_ActiveProcTree;
        /// <summary>
        /// Context menu for the trees; AddControllerTabs empties its items and the constructor
        /// hooks its Popup event afterwards.
        /// </summary>
        private ContextMenu m_Menu;

        /// <summary>
        /// AddControllerTabs removes all tooltips from this component while building tabs; each tab
        /// page carries its own ToolTipText instead.
        /// </summary>
        private ToolTip m_ToolTip;

        private ucEditGenDataList ucDataManager;
        private ucProcessProperties ucPro;
        private DocumentWindow dw;
        private const string cNodeTextTmpls = "BROWSER_TEMPLATES";
        private const string cNodeTextProcessTmpls = "BROWSER_PROCESS_TEMPLATES";
        private const string cNodeTextGeometryTmpls = "BROWSER_GEOMETRY_TEMPLATES";
        private const string cNodeTextSearchTmpls = "BROWSER_SEARCH_TEMPLATES";
        private const string cNodeTextToolTmpls = "BROWSER_TOOL_PROPERTIES";
        private const string cNodeTextPartCycles = "BROWSER_PART_CYCLES";
        private const string cNodeTextSetupProcedures = "BROWSER_SETUP_PROCEDURES";
        private const string cNodeTextSeviceProcedures = "BROWSER_SERVICE_PROCEDURES";
        private const string cPopUpMenuProerties = "BROWSER_POPUPMENU_PROPERTIES";
        private const string cPopUpMenuRefresh = "BROWSER_POPUPMENU_REFRESH";
        private const string cPopUpMenuImportProcessTmpl = "BROWSER_POPUPMENU_IMPORT_PROC_TMPL";
        private const string cPopUpMenuSaveProcessTmpl = "BROWSER_POPUPMENU_SAVE_PROC_TMPL";
        private const string cPopUpMenuImportActionInstruction = "BROWSER_POPUPMENU_IMPORT_ACTION_INSTRUCTION";
        private const string cPopUpMenuImportMoveInstruction = "BROWSER_POPUPMENU_IMPORT_MOVE_INSTRUCTION";
        private const string cPopUpMenuImportProcessDefinition = "BROWSER_POPUPMENU_IMPORT_PROCESS_DEFINITION";
        private const string cPopUpMenuLoadEmptyProgram = "BROWSER_POPUPMENU_LOAD_EMPTY_PROGRAM_IN_VC";
        private const string cPopUpMenuEditGenData = "BROWSER_EDIT_GEN_DATA";
        private const string cPopUpMenuSetMainAsEntryPoint = "BROWSER_POPUPMENU_SET_ENTRY_POINT_TO_MAIN";
        private const string cPopUpMenuCopyProcessTmpl = "BROWSER_POPUPMENU_COPY_PROC_TMPL";
        private const string cPopUpMenuCreatePart = "BROWSER_POPUPMENU_CREATE_PART";
        private const string cPopUpMenuCreateProcessPath = "BROWSER_POPUPMENU_CREATE_PROCESS_PATH";
        private const string cPopUpMenuCreateSetupPath = "BROWSER_POPUPMENU_CREATE_SETUP_PATH";
        private const string cPopUpMenuCreateServicePath = "BROWSER_POPUPMENU_CREATE_SERVICE_PATH";
        private const string cPopUpMenuOpenPath = "BROWSER_POPUPMENU_OPEN_PATH";
        private const string cPopUpMenuClosePath = "BROWSER_POPUPMENU_CLOSE_PATH";
        private const string cPopUpMenuRename = "BROWSER_POPUPMENU_RENAME";
        private const string cPopUpMenuDelete = "BROWSER_POPUPMENU_DELETE";
        private const string cPopUpMenuShowPath = "BROWSER_POPUPMENU_SHOW_PATH";
        private const string cPopUpMenuHidePath = "BROWSER_POPUPMENU_HIDE_PATH";
        private const string cPopUpMenuPathVisible = "BROWSER_POPUPMENU_PATH_VISIBLE";
        private const string cPopUpMenuExecute = "BROWSER_POPUPMENU_EXECUTE";
        private const string cPopUpMenuSyncToVC = "Menu_Synchronize_To_VC";
        private const string cPopUpMenuSetAsEntryPoint = "BROWSER_POPUPMENU_SET_AS_ENTRY_POINT";
        private const string cMenuExportPart = "PTH_MENU_EXPORT_PART";
        private const string cMenuImportPart = "PTH_MENU_IMPORT_PART";
        private const string cMenuExportPath = "PTH_MENU_EXPORT_PATH";
        private const string cMenuImportPath = "PTH_MENU_IMPORT_PATH";
        private bool _DataSupervisionActive;
        /// <summary>
        /// Timers whose Tick handlers DeactivateControl detaches when the control is finalized.
        /// </summary>
        private Timer tiDoRefreshOperations;
        private Timer tiDataChangeSupervision;

        public bool FormIsActive;

        private bool _DragActive;

        private TreeNode _DropDestNode;

        /// <summary>
        /// Holds one label slot per station controller; pvRefreshTreeView clears a controller's
        /// slot and initialises one entry per task by index.
        /// </summary>
        public PpSyncIdentLabelList SyncIdentLabelList;

        private bool _MouseIsDown;

        private string _ActiveUndoStepName = string.Empty;
        private bool _UndoActive;
        /// <summary>
        /// Recreated empty by AddControllerTabs and cleared by DeactivateControl.
        /// </summary>
        private ArrayList _SelectedPathNodes;
        private bool _MenuSystemActive = true;
        private MenuStrip m_MenuStrip;

        /// <summary>
        /// Entries carry a controller and task index; pvQuickRefresh refreshes only the Robot nodes
        /// whose indices match an entry when saved part cycle data is not used.
        /// </summary>
        private PpObjectChangedDatas _ObjectChangedDatas = new PpObjectChangedDatas();

        /// <summary>
        /// Used as a set of procedure names (values are empty strings) already placed in the tree
        /// during one task's refresh pass; a name missing from it marks a procedure that still
        /// needs a node.
        /// </summary>
        private Hashtable _AddedPathProcedures;
        private FolderBrowserDialog folderBrowserDialog1;

        private string _lastUsedImportDirectory = string.Empty;
        private string _lastUsedExportDirectory = string.Empty;


        /// <summary> This property gets and sets the value for the PathView.
        /// The PathView is ucPathView which is the CAD like part of the PathBrowser. </summary>
        public ucPathView PathView
        {
            get
            {
                return this.m_PathView;
            }
            set
            {
                m_PathView = value;
            }
        }
        /// <summary>
        /// This property provides an read only access to the current selected treenode in the PathBrorser.
        /// If not any tree node is selected then null is the returned value.
        ///  </summary>
        public TreeNode SelectedTreeNode
        {
            get
            {
                if (this.m_ActiveProcTree == null)
                    return null;
                return m_ActiveProcTree.SelectedNode;
            }
        }

        /// <summary>
        /// This property provides an read only access to the current selected NodeBase object in the PathBrorser.
        /// Instead of using the SelectTreeNode to recieve the selected node and then get its Tag as a NodeBase then
        /// it is more convenient to use this SelectedBrowserNode property within the PathBrowser code.
        /// The property checks that the tag object actually is of NodeBase type but any other treat is not made for the
        /// tag object.
        /// If not any tree node is selected then null is the returned value.
        /// </summary>
        public NodeBase SelectedBrowserNode
        {
            get
            {
                if (this.m_ActiveProcTree == null)
                    return null;
                if (m_ActiveProcTree.SelectedNode == null)
                    return null;
                return (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
            }
        }
        /// <summary>
        /// This property provides an read only access to the NodeType for the current selected NodeBase object
        /// in the PathBrorser.
        /// If not any tree node is selected then eNodeType.Robot is the returned value.
        /// </summary>
        public eNodeType SelectedNodeType
        {
            get
            {
                // Robot doubles as the no-selection value, so a caller cannot tell an empty
                // selection from a selected Robot node by this result alone.
                if (SelectedBrowserNode == null)
                    return eNodeType.Robot;
                return SelectedBrowserNode.NodeType;
            }
        }
        /// <summary>
        /// This property provides an read only access to the RsControllerIndex for the NodeBase object
        /// the selected node is referring to in the PathBrorser.
        /// If not any tree node is selected then -1 is the returned value.
        /// </summary>
        public int SelectedControllerIndex
        {
            get
            {
                // The -1 returned with no selection is not a valid controller index, so callers
                // that index controller lists with it need to test for it first.
                if (SelectedBrowserNode == null)
                    return -1;
                return SelectedBrowserNode.ControllerIndex;
            }
        }
        /// <summary>
        /// This property provides an read only access to the RsTask index for the NodeBase object
        /// the selected node is referring to in the PathBrorser.
        /// If not any tree node is selected then -1 is the returned value.
        /// </summary>
        public int SelectedTaskIndex
        {
            get
            {
                if (SelectedBrowserNode == null)
                    return -1;
                return SelectedBrowserNode.TaskIndex;
            }
        }
        /// <summary>
        ///  This property provides an read only access to the LgController for the NodeBase object
        /// the selected node is referring to in the PathBrorser.
        ///  </summary>
        public LgController SelectedLgController
        {
            get
            {
                if (SelectedBrowserNode == null)
                    return null;
                // A new LgController wrapper is built on every read around the station controller
                // at SelectedControllerIndex, so two reads give two separate wrapper objects.
                return new LgController(Helper.GetStation().Irc5Controllers[SelectedControllerIndex]);
            }
        }        

        /// <summary>
        /// This property provides an read only access to the RsTask for the NodeBase object
        /// the selected node is referring to in the PathBrorser.
        /// If not any tree node is selected then null is the returned value.
        /// </summary>
        public RsTask SelectedRsTask
        {
            get
            {
                if (SelectedBrowserNode == null)
                    return null;
                // Goes through the active project cast to Station and indexes the controller, then
                // the task, by the selected node's indices.
                return ((Station)Project.ActiveProject).Irc5Controllers[SelectedControllerIndex].Tasks[SelectedTaskIndex];
            }
        }

        /// <summary>
        /// This property provides an read only access to the LgTask for the NodeBase object
        /// the selected node is referring to in the PathBrorser.
        /// If not any tree node is selected then null is the returned value.
        /// </summary>

        public LgTask SelectedLgTask
        {
            get
            {
                // SelectedRsTask is evaluated twice here, once for the null test and once to wrap
                // it, so the lookup runs twice per read and a new LgTask is built each time.
                if (SelectedRsTask == null)
                    return null;
                return new LgTask(SelectedRsTask);
            }
        }

        public PpBrowser()
        {
            InitializeComponent();
            // The tab control fills the control's width and its height less the menu strip; for
            // example a 300-pixel-high control with a 24-pixel strip gives a 276-pixel-high tab
            // control.
            tabContrl.Size = new Size(this.Width, this.Height - m_MenuStrip.Height);
            // Tabs and trees must exist before the selected node can be read below.
            AddControllerTabs();
            if (m_ActiveProcTree != null && m_ActiveProcTree.SelectedNode != null)
            {
                // The back color of the node selected after building is stored in AppSettings as
                // the default tree node back color.
                AppSettings.TreeNodeDefaultBackColor = m_ActiveProcTree.SelectedNode.BackColor;
            }
            // Popup is hooked after AddControllerTabs, which clears the menu's items before the
            // trees are built.
            m_Menu.Popup += new EventHandler(m_Menu_Popup);
        }

        /// <summary>
        /// Builds one tab page with a tree view for each virtual controller.
        /// </summary>
        private void AddControllerTabs()
        {
            // Change supervision is initialised and the shared collections are recreated before
            // any tree is built, because pvRefreshTreeView clears and refills _AddedPathProcedures
            // for every task.
            InitObjectChangeSupervision();
            _SelectedPathNodes = new ArrayList();
            _AddedPathProcedures = new Hashtable();
            // Existing tabs and menu items are dropped so the tabs are rebuilt from scratch on
            // each call.
            tabContrl.TabPages.Clear();
            tabContrl.ShowToolTips = true;
            m_Menu.MenuItems.Clear();
            Station station = Helper.GetStation();
            // Without a station the method stops here, leaving no tabs, an empty menu and the tab
            // control's Enabled state untouched.
            if ((object)station == null)
                return;
            // Sized by the station's controller count, while the tabs below follow the virtual
            // controller list.
            SyncIdentLabelList = new PpSyncIdentLabelList(station.Irc5Controllers.Count);
            // Tabs are added in the order of the virtual controller list; pvQuickRefresh relies on
            // this by using the list index as the tab index.
            foreach (PpRsControllerInfo RsControllerInfo in MainClass.myVc.RsVirtControllers.List)
            {
                TabPage tp = new TabPage(RsControllerInfo.ShortName);
                tp.BorderStyle = BorderStyle.None;
                m_ToolTip.RemoveAll();
                tp.ToolTipText = RsControllerInfo.ToolTipText;
                tp.Location = new Point(0, 0);
                tp.Size = new Size(tabContrl.ClientRectangle.Width, tabContrl.ClientRectangle.Height);
                tp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                // The tab's Tag keeps the controller index so a tab can be mapped back to its
                // controller.
                tp.Tag = RsControllerInfo.ControllerIndex;
                tabContrl.TabPages.Add(tp);
                TreeView tv = new TreeView();
                // The tree name encodes the controller index, e.g. ControllerIndex_2 for
                // controller 2.
                tv.Name = "ControllerIndex_" + RsControllerInfo.ControllerIndex.ToString();
                // Only when the controller has at least one task is the tree wired up and placed
                // on the tab; otherwise the tab stays empty, which pvQuickRefresh detects through
                // Controls.Count.
                if (pvRefreshTreeView(RsControllerInfo, tv))
                {
                    tv.Location = new Point(0, 0);
                    tv.BorderStyle = BorderStyle.None;
                    tv.Size = new Size(tp.ClientRectangle.Width, tp.ClientRectangle.Height);
                    tv.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    // Keeps the selected node highlighted while the tree does not have focus.
                    tv.HideSelection = false;
                    // Every tree gets the same handlers, so one handler set serves all controller
                    // tabs.
                    tv.AfterLabelEdit += new NodeLabelEditEventHandler(ActiveProcTree_AfterLabelEdit);
                    tv.MouseDown += new MouseEventHandler(m_ActiveProcTree_MouseDown);
                    tv.MouseUp += new MouseEventHandler(m_ActiveProcTree_MouseUp);
                    tv.AfterSelect += new TreeViewEventHandler(m_ActiveProcTree_AfterSelect);
                    tv.KeyDown += new KeyEventHandler(m_ActiveProcTree_KeyDown);
                    tv.ItemDrag += new ItemDragEventHandler(m_ActiveProcTree_ItemDrag);
                    tv.DragEnter += new DragEventHandler(m_ActiveProcTree_DragEnter);
                    tv.DragDrop += new DragEventHandler(m_ActiveProcTree_DragDrop);
                    tv.DragOver += new DragEventHandler(m_ActiveProcTree_DragOver);
                    // Without AllowDrop the tree raises no DragEnter, DragOver or DragDrop events,
                    // and the drag handlers above would never run.
                    tv.AllowDrop = true;
                    tv.GotFocus += new EventHandler(m_ActiveProcTree_GotFocus);
                    tv.DoubleClick += new EventHandler(m_ActiveProcTree_DoubleClick);
                    tp.Controls.Add(tv);
                    // Collapsing everything and then expanding the first root leaves only that
                    // root's first level visible.
                    tv.CollapseAll();
                    tv.Nodes[0].Expand();
                }
            }
            // Assigning an unchanged SelectedIndex raises no SelectedIndexChanged event, so when
            // the first tab is already selected its tree is activated directly with
            // SetActiveProcTree(0).
            if (tabContrl.SelectedIndex == 0)
                SetActiveProcTree(0);
            else
                tabContrl.SelectedIndex = 0;
            // The tab control is enabled only on the path that reached this point, i.e. when a
            // station exists.
            tabContrl.Enabled = true;
        }

        /// <summary>
        /// This method refresh the TreeViews, activation the pathBrowser latest version
        /// </summary>
        /// <param name="RsControllerInfo"></param>
        /// <param name="tv"></param>
        /// <returns></returns>

        private bool pvRefreshTreeView(PpRsControllerInfo RsControllerInfo, TreeView tv)
        {
            // The station controller is looked up by the info's ControllerIndex; the label slot
            // and the tree are cleared before tasks are added so a repeated call does not
            // duplicate nodes.
            RsIrc5Controller controller = Helper.GetStation().Irc5Controllers[RsControllerInfo.ControllerIndex];
            SyncIdentLabelList.ClearLabelList(RsControllerInfo.ControllerIndex);
            tv.Nodes.Clear();
            foreach (PpRsTaskInfo RsTaskInfo in RsControllerInfo.TaskInfoList)
            {
                RsTask task = controller.Tasks[RsTaskInfo.TaskIndex];
                LgTask lgTask = new LgTask(task);

                // Runs before any import or node creation so the task's state is adjusted first.
                lgTask.RemovePrivateKeyIfProcCallInstructionsNotUsed();
                SyncIdentLabelList.InitLabelList(RsControllerInfo.ControllerIndex, RsTaskInfo.TaskIndex);
                // The name set is emptied per task because procedure names are only tracked within
                // one task.
                _AddedPathProcedures.Clear();
                // The LgTask is given its path view, controller and task indices before the
                // imports below run through this wrapper.
                lgTask.PathViewListIndex = RsTaskInfo.PathViewIndex;
                lgTask.ControllerIndex = RsControllerInfo.ControllerIndex;
                lgTask.TaskIndex = RsTaskInfo.TaskIndex;

                LgController lgController = new LgController(controller);
                
                //Template Instruction Import
                ControllerInstructions ins = new ControllerInstructions(task);
                // Action instruction descriptions are read from a subfolder of the controller base
                // directory, e.g. <base>\INTERNAL\RS\ActionInstructionDescriptions.
                ins.ImportAllActionInstructionsFromDir(System.IO.Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\ActionInstructionDescriptions"));
                // The move instruction import takes an extra argument array; an empty one is
                // passed.
                string[] extraArgs = new string[0];
                ins.ImportAllMoveInstructionsFromDir(System.IO.Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\MoveInstructionDescriptions"), extraArgs);
                
                // and also imports the process definitions
                lgTask.ImportAllRsProcessDefinitionsFromDir(System.IO.Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\ProcessDefinitions"));
                // Search templates are imported with the same process definition import as the
                // ProcessDefinitions folder, while process templates use a separate import.
                lgTask.ImportAllRsProcessDefinitionsFromDir(System.IO.Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\SearchTemplates"));
                lgTask.ImportAllProcessPacProcessFromDir(System.IO.Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\ProcessTemplates"));

                // Assigned per task but with the same shared list each time.
                tv.ImageList = ilNodes;
                // Serial-kinematic tasks get a node from pvAddRobotNode and mechanical tasks one
                // from pvAddExAxesNode; any other mechanism type adds no root node for that task.
                if (RsTaskInfo.MechanismType == MechanismType.SerialKinematic)
                {
                    pvAddRobotNode(tv, RsControllerInfo.ControllerIndex, RsTaskInfo.TaskIndex, RsTaskInfo.PathViewIndex);
                }
                else if (RsTaskInfo.MechanismType == MechanismType.Mechanical)
                {
                    pvAddExAxesNode(tv, RsControllerInfo.ControllerIndex, RsTaskInfo.TaskIndex, RsTaskInfo.PathViewIndex);
                }
            }

            // True means the controller had tasks and path nodes were shown; false tells
            // AddControllerTabs not to wire up or attach this tree.
            if (RsControllerInfo.TaskInfoList.Count > 0)
            {
                ShowPathNodes(tv);
                return true;
            }
            return false;
        }
        /// <summary>
        /// This common function should be called from all change operations.
        /// After a change is done then it calls this function to refresh
        /// the entire presenation whit updated information.
        /// Note! Sometimes the only change that also cause a Synch To VC operations.
        /// </summary>
        /// <param name="UseSavedPartCyclesData"></param>
        private void pvQuickRefresh(bool UseSavedPartCyclesData)
        {
            // Set when any task refresh reports that part cycle data was rebound; passed to
            // UndoStepEnd so the step can clear the undo buffer.
            bool ClearUndoBuffer = false;
            string UndoStepName = UIHelper.TextApplicationName + " Refresh ALL";
            // The whole refresh forms one undo step named after the application; the finally block
            // ends it even after the early return or a caught exception.
            UndoStepStart(UndoStepName, true);
            try
            {
                HideModalForms();
                for (int cIndex = 0; cIndex < MainClass.myVc.RsVirtControllers.List.Count; cIndex++)
                {
                    // Tabs without a tree, left empty by AddControllerTabs when a controller had
                    // no tasks, are skipped.
                    if (this.tabContrl.TabPages[cIndex].Controls.Count == 0)
                        continue;
                    TreeView tv = (TreeView)this.tabContrl.TabPages[cIndex].Controls[0];
                    for (int rIndex = 0; rIndex < tv.Nodes.Count; ++rIndex)
                    {
                        NodeBase nb = (NodeBase)tv.Nodes[rIndex].Tag;
                        // Only Robot root nodes are refreshed; other root node types are passed
                        // over.
                        if (nb.NodeType == eNodeType.Robot)
                        {
                            // With saved part cycle data every Robot node is refreshed; otherwise
                            // only nodes matching a change entry, e.g. an entry for controller 1,
                            // task 0 refreshes only that task's node.
                            if (UseSavedPartCyclesData)
                            {
                                bool clear = false;
                                pvTreeViewQuickRefresh(tv.Nodes[rIndex], true, out clear);
                                if (clear)
                                {
                                    ClearUndoBuffer = true;
                                }
                            }
                            else
                            {
                                // The loop stops at the first matching entry, so a task with
                                // several change entries is refreshed once.
                                for (int i = 0; i < _ObjectChangedDatas.List.Count; i++)
                                {
                                    if (_ObjectChangedDatas.List[i].ControllerIndex == nb.ControllerIndex && _ObjectChangedDatas.List[i].TaskIndex == nb.TaskIndex)
                                    {
                                        bool clear = false;
                                        pvTreeViewQuickRefresh(tv.Nodes[rIndex], false, out clear);
                                        if (clear == false)
                                            break;
                                        ClearUndoBuffer = true;
                                        break;
                                    }
                                }
                            };
                        };
                    };
                };
                return;
            }
            catch (System.Exception e)
            {
                // Errors are logged and the loop is abandoned, but the undo step is still closed
                // in finally.
                Helper.OutputLog("Refresh error (pvQuickRefresh)" , e);
            }
            finally
            {
                UndoStepEnd(UndoStepName, ClearUndoBuffer);
            }
        }

        /// <summary>
        /// This method refresh a selected tree view when there are changes made that affact this view.
        /// The refresh is a kind of update which is only updating the data to latest.
        /// </summary>
        /// <param name="TaskNode">The node to refresh.</param>
        /// <param name="UseSavedPartCyclesData"></param>
        /// <param name="ClearUndoBuffer"></param>

        private void pvTreeViewQuickRefresh(TreeNode TaskNode, bool UseSavedPartCyclesData, out bool ClearUndoBuffer)
        {
            // The out value is set first so it has a value even when an exception is caught below;
            // it becomes true only when a missing part cycle is rebound to a found procedure.
            ClearUndoBuffer = false;
            try
            {
                NodeBase TaskNb = (NodeBase)TaskNode.Tag;
                LgTask lgTask = new LgTask(TaskNb.RsData);
        
                lgTask.RemovePrivateKeyIfProcCallInstructionsNotUsed();
                // Starts an empty name set for this task; the children handled below add every
                // name they place.
                _AddedPathProcedures.Clear();

                // When the path view has open nodes for this task, it is refreshed if its open
                // paths are still valid and closed otherwise, before the tree below is changed.
                if (m_PathView != null && m_PathView.ItemLists.List[TaskNb.PathViewListIndex].HasOpenNodes == true)
                {
                    ItemListView ilv = m_PathView.ItemLists.List[TaskNb.PathViewListIndex];
                    if (ilv.OpenPathsValid == true)
                        ilv.RefreshItemList(false);
                    else
                        m_PathView.CloseView(TaskNb.PathViewListIndex,false,0);
                };
                // Each task child is handled by its node type: Templates, PartCycles, or
                // ServiceCycles and SetupCycles; children of other types are left as they are.
                for (int TaskNodeIndex = 0; TaskNodeIndex < TaskNode.Nodes.Count; ++TaskNodeIndex)
                {
                    NodeBase nb = (NodeBase)TaskNode.Nodes[TaskNodeIndex].Tag;
                    if (nb.NodeType == eNodeType.Templates)
                    {
                        for (int templateNodeIndex = 0; templateNodeIndex < TaskNode.Nodes[TaskNodeIndex].Nodes.Count; ++templateNodeIndex)
                        {
                            // Only the ToolTemplates child of the Templates node is rebuilt during
                            // a quick refresh.
                            if (((NodeBase)TaskNode.Nodes[TaskNodeIndex].Nodes[templateNodeIndex].Tag).NodeType == eNodeType.ToolTemplates)
                            {
                                AddToolTemplates(TaskNode.Nodes[TaskNodeIndex].Nodes[templateNodeIndex], TaskNb.ControllerIndex,
                                                 TaskNb.TaskIndex, TaskNb.PathViewListIndex);
                            };
                        };
                    }
                    else if (nb.NodeType == eNodeType.PartCycles)
                    {
                        // Marks that the part cycles subtree differs from the saved data; when
                        // set, SavePartCycles writes the current subtree back at the end.
                        bool treeViewStructureChange = false;
                        TreeNode PartCyclesNode = TaskNode.Nodes[TaskNodeIndex];
                        for (int partIndex = 0; partIndex < PartCyclesNode.Nodes.Count; ++partIndex)
                        {
                            TreeNode PartNode = PartCyclesNode.Nodes[partIndex];
                            NodePartCycle PartData = (NodePartCycle)PartNode.Tag;
                            if (PartData.LgPartCycleProc.PathValid == true)
                            {
                                // A procedure renamed elsewhere gets its new name copied into the
                                // node text and the node data.
                                if (PartData.NodeText != PartData.LgPartCycleProc.Path.Name)
                                {
                                    // Mod name
                                    PartNode.Text = PartData.LgPartCycleProc.Path.Name;
                                    PartData.NodeText = PartNode.Text;
                                    LgPartProcedure LgPartProc = new LgPartProcedure(PartData.LgPartCycleProc.Path);
                                    // The part data name is reset through LgPartProcedure after
                                    // the rename.
                                    LgPartProc.SetPartDataName();
                                    treeViewStructureChange = true;
                                }
                            }
                            else
                            {
                                // PartCycle is missing
                                RsPathProcedure pp = lgTask.FindPartProcedure(PartNode.Text,false);
                                if (pp != null)
                                {
                                    PartData.LgPartCycleProc = new LgPath(pp);
                                    ClearUndoBuffer = true;
                                };
                            };
                            // The validity test is repeated because the branch above may have just
                            // rebound the part procedure.
                            if (PartData.LgPartCycleProc.PathValid == true)
                            {
                                ArrayList PartPathIndexToBeDeleted = new ArrayList();

                                if (_AddedPathProcedures.Contains(PartNode.Text) == false)
                                {
                                    // Both the part name and its path names are recorded so the
                                    // service and setup pass does not treat them as unplaced.
                                    _AddedPathProcedures.Add(PartNode.Text, string.Empty);
                                };
                                for (int pathIndex = 0; pathIndex < PartNode.Nodes.Count; ++pathIndex)
                                {
                                    TreeNode PathNode = PartNode.Nodes[pathIndex];
                                    NodePath PathData = (NodePath)PathNode.Tag;
                                    if (PathData.LgPath.PathValid == true)
                                    {
                                        if (PathData.NodeText != PathData.LgPath.Path.Name)
                                        {
                                            PathNode.Text = PathData.LgPath.Path.Name;
                                            PathData.NodeText = PathNode.Text;
                                            treeViewStructureChange = true;
                                        };
                                        if (_AddedPathProcedures.Contains(PathNode.Text) == false)
                                        {
                                            _AddedPathProcedures.Add(PathNode.Text, string.Empty);
                                        };
                                    }
                                    else
                                    {
                                        // Invalid path nodes are collected rather than removed
                                        // here, since removing inside the index loop would shift
                                        // later nodes and skip one.
                                        PartPathIndexToBeDeleted.Add(PathNode);
                                    };
                                };
                                if (PartPathIndexToBeDeleted.Count > 0)
                                {
                                    treeViewStructureChange = true;
                                    for (int PathNodeIndex = 0; PathNodeIndex < PartPathIndexToBeDeleted.Count; ++PathNodeIndex)
                                    {
                                        // Removal happens after the scan, one collected node at a
                                        // time.
                                        PartNode.Nodes.Remove((TreeNode)PartPathIndexToBeDeleted[PathNodeIndex]);
                                    };
                                };
                            }
                            else
                            {
                                // A part whose procedure is still missing stays in the tree but
                                // counts as a structure change, so the subtree is saved again.
                                treeViewStructureChange = true;
                            };
                        };
                        if (UseSavedPartCyclesData)
                        {
                            PpPartCycles SavedPartCycles = lgTask.SavedPartCycles;
                            // Saved data is applied only if every part and path name in it still
                            // resolves in the task; otherwise the current tree is kept and marked
                            // for saving.
                            if (pvSavedPartCyclesValid(SavedPartCycles, lgTask))
                            {
                                if (pvPartCyclesInAccordance(SavedPartCycles, PartCyclesNode) == false)
                                {
                                    // If the path view's selected node lies under the part cycles
                                    // node, that view is closed first because the subtree is about
                                    // to be cleared.
                                    if (m_PathView != null && pvIsNodeAChildNode(PartCyclesNode, m_PathView.ItemLists.List[TaskNb.PathViewListIndex].SelectedBrowserNode))
                                    {
                                        m_PathView.CloseView(TaskNb.PathViewListIndex,false,0);
                                    };
                                    _AddedPathProcedures.Clear();
                                    // The name set and the subtree are emptied, then the subtree
                                    // is rebuilt from the saved cycles.
                                    PartCyclesNode.Nodes.Clear();
                                    if (SavedPartCycles != null)
                                        AddPartCycles(SavedPartCycles.Cycles, PartCyclesNode, TaskNb.ControllerIndex, TaskNb.TaskIndex, TaskNb.PathViewListIndex);
                                };
                            }
                            else
                            {
                                treeViewStructureChange = true;
                            };
                        };
                        if (treeViewStructureChange)
                        {
                            // The current part cycles subtree is written back to the task only
                            // when something changed.
                            lgTask.SavePartCycles(PartCyclesNode);
                        };
                    }
                    else if (nb.NodeType == eNodeType.ServiceCycles || nb.NodeType == eNodeType.SetupCycles)
                    {
                        TreeNode ServiceCyclesNode = TaskNode.Nodes[TaskNodeIndex];
                        ArrayList ServicePathIndexToBeDeleted = new ArrayList();
                        for (int pathIndex = 0; pathIndex < ServiceCyclesNode.Nodes.Count; ++pathIndex)
                        {
                            TreeNode PathNode = ServiceCyclesNode.Nodes[pathIndex];
                            NodePath PathData = (NodePath)PathNode.Tag;
                            if (PathData.LgPath.PathValid == true)
                            {
                                if (PathData.NodeText != PathData.LgPath.Path.Name)
                                {
                                    PathNode.Text = PathData.LgPath.Path.Name;
                                    PathData.NodeText = PathNode.Text;
                                    // After a rename, setup paths pass 1 and service paths pass 2
                                    // to SetMenuDataName.
                                    if (nb.NodeType == eNodeType.SetupCycles)
                                        PathData.LgPath.SetMenuDataName(1);
                                    else
                                        PathData.LgPath.SetMenuDataName(2);
                                }
                                if (_AddedPathProcedures.Contains(PathNode.Text) == false)
                                {
                                    _AddedPathProcedures.Add(PathNode.Text, string.Empty);
                                };
                            }
                            else
                            {
                                // Invalid paths are collected and removed after the scan, as in
                                // the part cycles branch.
                                ServicePathIndexToBeDeleted.Add(PathNode);
                            } ;
                        } ;
                        if (ServicePathIndexToBeDeleted.Count > 0)
                        {
                            for (int PathNodeIndex = 0; PathNodeIndex < ServicePathIndexToBeDeleted.Count; ++PathNodeIndex)
                            {
                                
                                // Each removed path node also triggers a scan of every path
                                // procedure for instructions that call it.
                                ServiceCyclesNode.Nodes.Remove((TreeNode)ServicePathIndexToBeDeleted[PathNodeIndex]);
                                foreach (RsPathProcedure RsPathProc in lgTask.Task.PathProcedures)
                                {
                                    for (int pathIndex = 0; pathIndex < ServicePathIndexToBeDeleted.Count; ++pathIndex)
                                    {
                                        if (RsPathProc.Instructions != null)
                                        {
                                            for (int instIndex = 0; instIndex < RsPathProc.Instructions.Count; instIndex++)
                                            {
                                                // An instruction matches when its display name, with
                                                // trailing spaces trimmed, equals the removed path's
                                                // display name; each match is logged as a warning
                                                // and removed.
                                                if (RsPathProc.Instructions[instIndex].DisplayName.TrimEnd().Equals(((NodePath)((TreeNode)ServicePathIndexToBeDeleted[pathIndex]).Tag).LgPath.Path.DisplayName))
                                                {
                                                    //deleted log message only goes out when the service path is deleted
                                                    Helper.OutputLog(LogMessageSeverity.Warning, Resources.Ribbon_Tab_ArcWeld, RsPathProc.Instructions[instIndex].DisplayName + " is deleted from Paths where it has been used");
                                                    RsPathProc.Instructions.Remove(RsPathProc.Instructions[instIndex]);
                                                    // Stepping the index back keeps the instruction that
                                                    // moved into the freed position from being skipped.
                                                    instIndex--;
                                                }
                                            }
                                        }
                                    }
                                }
                                
                            }
                            // Open views are refreshed once after removals so they no longer show
                            // the deleted calls.
                            if (this.PathView != null)
                                this.PathView.RefreshAllViews();
                        }
                        // Equal counts skip the search; e.g. with 5 task procedures and 3 recorded
                        // names, all 5 are checked and the 2 unrecorded ones are considered for
                        // new nodes.
                        if (_AddedPathProcedures.Count != lgTask.Task.PathProcedures.Count)
                        {
                            for (int procIndex = 0; procIndex < lgTask.Task.PathProcedures.Count; ++procIndex)
                            {
                                // Names recorded by earlier sibling nodes, such as part and part
                                // path names, count as placed, so the order of the task node's
                                // children decides which procedures are treated as unplaced here.
                                if (_AddedPathProcedures.Contains(lgTask.Task.PathProcedures[procIndex].Name) == false)
                                {
                                    RsPathProcedure RsPathProc = (RsPathProcedure)lgTask.Task.PathProcedures[procIndex];
                                    NodePath nbPath = new NodePath(nb.ControllerIndex, nb.TaskIndex, nb.PathViewListIndex, RsPathProc);
                                    if (nb.NodeType == eNodeType.SetupCycles)
                                    {
                                        // Under the setup node only procedures whose path type is
                                        // SetupCycle get a node.
                                        if (nbPath.LgPath.PathType == eNodeType.SetupCycle)
                                        {
                                            TreeNode tnPath = new TreeNode(nbPath.NodeText);
                                            nbPath.UpdateTreeNode(tnPath, true);
                                            tnPath.Tag = nbPath;
                                            ServiceCyclesNode.Nodes.Add(tnPath);
                                            _AddedPathProcedures.Add(tnPath.Text, string.Empty);
                                        };
                                    }
                                    else
                                    {
                                        // Under the service node every remaining procedure gets a
                                        // node; its ServiceDataName is emptied first when its menu
                                        // data name is not valid.
                                        if (nbPath.LgPath.HasValidMenuDataName() == false)
                                            nbPath.LgPath.ServiceDataName = string.Empty;
                                        TreeNode tnPath = new TreeNode(nbPath.NodeText);
                                        nbPath.UpdateTreeNode(tnPath, true);
                                        tnPath.Tag = nbPath;
                                        ServiceCyclesNode.Nodes.Add(tnPath);
                                        _AddedPathProcedures.Add(tnPath.Text, string.Empty);

                                    };

                                };
                            };
                        };
                    };
                };
            }
            catch (System.Exception e)
            {
                // Errors go to the debug log with the message only; ClearUndoBuffer keeps whatever
                // value it had reached.
                Helper.OutputLogDebug("Refresh error (pvTreeViewQuickRefresh)", e.Message);
            }
        }
        /// <summary>
        /// Checks that saved part cycle data fits the task: null data is invalid, each cycle's part
        /// name must resolve to a part procedure and each of its procedure names to a path
        /// procedure. One unresolved name makes the whole set invalid, while an empty cycle list
        /// counts as valid.
        /// </summary>
        private bool pvSavedPartCyclesValid(PpPartCycles SavedPartCycles, LgTask lgTask)
        {
            if (SavedPartCycles == null)
                return false;	// Data is not valid 
            PpCycles Cycles = SavedPartCycles.Cycles;
            for (int CycleIndex = 0; CycleIndex < Cycles.Count; ++CycleIndex)
            {
                RsPathProcedure pp = lgTask.FindPartProcedure(Cycles[CycleIndex].PartName, false);
                if (pp == null)
                    return false;	// Data is not valid 

                PpCycleProcNames procNames = Cycles[CycleIndex].ProcNames;
                for (int IndexProcNames = 0; IndexProcNames < procNames.Count; ++IndexProcNames)
                {
                    string procName = procNames[IndexProcNames];
                    RsPathProcedure pa = lgTask.FindPathProcedure(procName);
                    if (pa == null)
                        return false;	// Data is not valid 
                };
            };
            return true;
        }

        /// <summary>
        /// Compares saved cycles to the part cycles subtree by position: same number of part nodes,
        /// and for each part the same child count and child texts in the same order. For example,
        /// saved P1 with a, b matches a P1 node with children a, b but not b, a; part node texts
        /// themselves are not compared.
        /// </summary>
        private bool pvPartCyclesInAccordance(PpPartCycles SavedPartCycles, TreeNode PartCyclesNode)
        {
            if (SavedPartCycles == null)
                return false;
            if (PartCyclesNode.Nodes.Count != SavedPartCycles.Cycles.Count)
                return false;
            for (int i = 0; i < SavedPartCycles.Cycles.Count; ++i)
            {
                TreeNode partNode = PartCyclesNode.Nodes[i];
                PpCycle cycle = SavedPartCycles.Cycles[i];
                if (partNode.Nodes.Count != cycle.ProcNames.Count)
                    return false;
                if (cycle.ProcNames.Count > 0)
                {
                    for (int IndexProcNames = 0; IndexProcNames < cycle.ProcNames.Count; ++IndexProcNames)
                    {
                        if (partNode.Nodes[IndexProcNames].Text != cycle.ProcNames[IndexProcNames])
                            return false;
                    };
                };
            };
            return true;
        }

        /// <summary> This method will be called at the time RobotPath Browser shall be finalized
        /// All resources including eventhandlers shall be deallocated within this method </summary>
        public void DeactivateControl()
        {
            // Forms and visibility are restored first, then data supervision is stopped and timer
            // and undo handlers are detached so they no longer reach this control.
            CleanUpUsedForms();
            RestoreVisibility();
            DeactDataChangeSupervision();
            tiDataChangeSupervision.Tick -= tiDataChangeSupervision_Tick;
            tiDoRefreshOperations.Tick -= tiDoRefreshOperations_Tick;
            Project.UndoContext.Redone -= UndoContext_Redone;
            Project.UndoContext.Undone -= UndoContext_Undone;
            if (_ObjectChangedDatas != null)
            {
                // The shared lists are emptied but kept, so later reads see empty lists.
                _ObjectChangedDatas.Clear();
            }
            if (_SelectedPathNodes != null)
            {
                _SelectedPathNodes.Clear();
            }
            // With no active tree the selection properties return null, -1 or Robot afterwards.
            this.m_ActiveProcTree = null;
        }

        /// <summary>
        /// Will return true if the RsData object refers to a TreeNode tree item that
        /// has any Process Templates otherwise false.
        /// In here within the PathBrowser code we benefit from this method since we want to
        /// know it we can use the IsCPI or not for the CurrentExecution.
        /// </summary>
        /// <param name="RsData">The valid object for this search. Use LgTask.RsData.</param>
        /// <returns>True if templates found.</returns>
        public bool HasProcessTemplates(PpRsData RsData)
        {
            bool retVal = false;
            // The process templates node is found by controller and task index; true needs both
            // the node and at least one child template under it.
            TreeNode ProcessTemplates = GetTemplateNode(RsData.ControllerIndex, RsData.TaskIndex, eNodeType.ProcessTemplates);
            if (ProcessTemplates != null)
            {
                if (ProcessTemplates.Nodes.Count > 0)
                {
                    retVal = true;
                };
            };
            return retVal;
        }


        /// <summary>
        /// Will return true if the RsData object refers to a TreeNode tree item that
        /// has any Search Templates otherwise false.
        /// </summary>
        /// <param name="RsData">The valid object for this search. Use LgTask.RsData.</param>
        /// <returns>True if templates found.</returns>
        public bool HasSearchTemplates(PpRsData RsData)
        {
            // The first Templates node of the task is located and its SearchTemplates child
            // examined; true only when that child exists and holds at least one node.
            TreeNode tnTemplates = this.FindFirstTreeNodeWithType(RsData.ControllerIndex, RsData.TaskIndex, eNodeType.Templates);
            TreeNode tnProcessTemplates = GetNodeByNodeType(tnTemplates, eNodeType.SearchTemplates);
            if (tnProcessTemplates != null && tnProcessTemplates.Nodes.Count > 0)
                return true;
            return false;
        }
    }
}
