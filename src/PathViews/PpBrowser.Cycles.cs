/*
 * Builds the part, setup and service cycle branches of the path browser tree from one task of the
 * active station's controller, creates new path procedure nodes, and fills the right-click menu
 * for the selected node. Part cycles come from a PpCycles list resolved through LgTask, while
 * setup and service cycles are picked from the task's PathProcedures by LgPath.PathType. The
 * shared dictionary _AddedPathProcedures records which procedure names already have a node. The
 * second pass of AddServiceCycles shows every unrecorded procedure as a service cycle, so it must
 * run after AddPartCycles and AddSetupCycles or their procedures would also appear there.
 * m_Menu_Popup clears and rebuilds the menu on each popup from the selected node's type and its
 * open and visible state.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.TreeViewNodeData;
using ProcessPac.ObjectLogic;
using ProcessPac.Common;
using ProcessPac.Properties;

namespace ProcessPac.PathViews
{
    public partial class PpBrowser : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// For each part cycle, looks up the part procedure by part name and builds a folder node
        /// with one child per listed process path. A part whose procedure is not found is skipped
        /// entirely, including its paths. A listed path that is missing, or whose type is not
        /// ProcessPath, is skipped without notice and is not recorded in _AddedPathProcedures.
        /// </summary>
        private void AddPartCycles(PpCycles partCycles, TreeNode PartCyclesNode, int ContrIndex, int TaskIndex, int PathViewListIndex)
        {
            // ContrIndex and TaskIndex index straight into the active station's controllers and
            // tasks, so they must be in range and the active project must be a Station, or the
            // indexer or cast throws.
            LgTask lgTask = new LgTask(((Station)Project.ActiveProject).Irc5Controllers[ContrIndex].Tasks[TaskIndex]);
            for (int i = 0; i < partCycles.Count; i++)
            {
                RsPathProcedure NamedPathProcedure = lgTask.FindPartProcedure(partCycles[i].PartName, true);
                if (NamedPathProcedure != null)
                {
                    // The guard keeps Add from throwing on a duplicate key when several part
                    // cycles share one procedure or the name was recorded earlier.
                    if (!_AddedPathProcedures.ContainsKey(NamedPathProcedure.Name))
                    {
                        // Recording the part procedure keeps the catch-all pass in
                        // AddServiceCycles from listing it again as a service cycle.
                        _AddedPathProcedures.Add(NamedPathProcedure.Name, NamedPathProcedure.Name);
                    }
                    // Add Part Cycle Folder
                    NodePartCycle UaFolderFolderNode = new NodePartCycle(ContrIndex, TaskIndex, PathViewListIndex, NamedPathProcedure);
                    // The folder is labelled with the part name from the cycle data, not with the
                    // procedure name.
                    UaFolderFolderNode.NodeText = partCycles[i].PartName;
                    // The same image index is passed for both the normal and the selected image,
                    // so the icon does not change on selection.
                    TreeNode node = new TreeNode(UaFolderFolderNode.NodeText, UaFolderFolderNode.ImageIndex, UaFolderFolderNode.ImageIndex);
                    node.Tag = UaFolderFolderNode;
                    // Add Paths
                    PpCycleProcNames partPaths = partCycles[i].ProcNames;
                    for (int j = 0; j < partPaths.Count; j++)
                    {
                        string pathName = partPaths[j];
                        RsPathProcedure pathProcedure = lgTask.FindPathProcedure(pathName);
                        if (pathProcedure != null)
                        {
                            LgPath lgPath = new LgPath(pathProcedure);
                            // Only ProcessPath procedures go under a part. Procedures of other
                            // types named here are left for the setup or service passes.
                            if (lgPath.PathType == eNodeType.ProcessPath)
                            {
                                // UpdatePath runs before NodePath is built because the NodePath is
                                // constructed from lgPath.Path.
                                lgPath.UpdatePath();
                                NodePath newPath = new NodePath(ContrIndex, TaskIndex, PathViewListIndex, lgPath.Path);
                                TreeNode pathTreeNode = new TreeNode(newPath.NodeText);
                                // UpdateTreeNode sets up the tree node's display from the NodePath
                                // before the node is tagged and attached.
                                newPath.UpdateTreeNode(pathTreeNode, true);
                                pathTreeNode.Tag = newPath;
                                node.Nodes.Add(pathTreeNode);
                                if (!_AddedPathProcedures.ContainsKey(pathProcedure.Name))
                                {
                                    // Here the key is the procedure name but the stored value is
                                    // lgPath.Path.Name, unlike the part entry above, which stores
                                    // the procedure name twice.
                                    _AddedPathProcedures.Add(pathProcedure.Name, lgPath.Path.Name);
                                }
                            }
                        }

                    }
                    // The folder is attached after its children are built, and it is attached even
                    // when none of its listed paths were found.
                    PartCyclesNode.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Walks every path procedure of the task and adds a node for each one whose LgPath type is
        /// SetupCycle, in the order of the task's collection.
        /// </summary>
        private void AddSetupCycles(TreeNode setupCyclesNode, int ContrIndex, int TaskIndex, int PathViewListIndex)
        {
            Project activeProject = Project.ActiveProject;
            RsTask task = ((Station)Project.ActiveProject).Irc5Controllers[ContrIndex].Tasks[TaskIndex];
            for (int i = 0; i < task.PathProcedures.Count; i++)
            {
                RsPathProcedure NamedPathProcedure = task.PathProcedures[i];
                LgPath lgPath = new LgPath(NamedPathProcedure);
                // The type is read from the procedure by LgPath, so a procedure shows up here only
                // if it has already been classified as a setup cycle.
                if (lgPath.PathType == eNodeType.SetupCycle)
                {
                    lgPath.UpdatePath();
                    NodePath NewPath = new NodePath(ContrIndex, TaskIndex, PathViewListIndex, lgPath.Path);
                    // When the path has no valid menu data name, SetupDataName is cleared to an
                    // empty string before the node text is built.
                    if (!NewPath.LgPath.HasValidMenuDataName())
                    {
                        NewPath.LgPath.SetupDataName = string.Empty;
                    }
                    TreeNode node = new TreeNode(NewPath.NodeText);
                    NewPath.UpdateTreeNode(node, true);
                    node.Tag = NewPath;
                    setupCyclesNode.Nodes.Add(node);
                    // Recording the name keeps the service-cycle catch-all pass from adding this
                    // setup procedure a second time.
                    if (!_AddedPathProcedures.ContainsKey(lgPath.Path.Name))
                    {
                        _AddedPathProcedures.Add(NamedPathProcedure.Name, NamedPathProcedure.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Runs two passes over the task's path procedures. The first adds procedures typed
        /// ServiceCycle and records them. The second adds every procedure still unrecorded as a
        /// service cycle. Example: with procedures A in a part cycle, B a setup cycle, C a service
        /// cycle and D unclassified, A and B are recorded by the earlier loaders, the first pass
        /// adds and records C, and the second pass adds D.
        /// </summary>
        private void AddServiceCycles(TreeNode serviceCyclesNode, int ContrIndex, int TaskIndex, int PathViewListIndex)
        {
            Project activeProject = Project.ActiveProject;
            RsTask task = ((Station)Project.ActiveProject).Irc5Controllers[ContrIndex].Tasks[TaskIndex];
            for (int i = 0; i < task.PathProcedures.Count; i++)
            {
                RsPathProcedure NamedPathProcedure = task.PathProcedures[i];
                LgPath lgPath = new LgPath(NamedPathProcedure);
                // Mirrors AddSetupCycles, except that the data name cleared below is
                // ServiceDataName.
                if (lgPath.PathType == eNodeType.ServiceCycle)
                {
                    lgPath.UpdatePath();
                    NodePath NewPath = new NodePath(ContrIndex, TaskIndex, PathViewListIndex, lgPath.Path);
                    if (!NewPath.LgPath.HasValidMenuDataName())
                    {
                        NewPath.LgPath.ServiceDataName = string.Empty;
                    }
                    TreeNode node = new TreeNode(NewPath.NodeText);
                    NewPath.UpdateTreeNode(node, true);
                    node.Tag = NewPath;
                    serviceCyclesNode.Nodes.Add(node);
                    if (!_AddedPathProcedures.ContainsKey(lgPath.Path.Name))
                    {
                        _AddedPathProcedures.Add(NamedPathProcedure.Name, NamedPathProcedure.Name);
                    }
                }
            }
            // Catch-all pass: any procedure not recorded by the part, setup or first service pass
            // is shown here, so nothing in the task is left out of the tree.
            for (int i = 0; i < task.PathProcedures.Count; i++)
            {
                RsPathProcedure NamedPathProcedure = task.PathProcedures[i];
                // These nodes are not added to _AddedPathProcedures, so the dictionary still holds
                // only the procedures that were classified by type.
                if (!_AddedPathProcedures.ContainsKey(NamedPathProcedure.Name))
                {
                    NodePath NewPath = new NodePath(ContrIndex, TaskIndex, PathViewListIndex, NamedPathProcedure);
                    // The type is forced to ServiceCycle before UpdatePath, so the path is
                    // refreshed as a service cycle whatever it was before.
                    NewPath.LgPath.PathType = eNodeType.ServiceCycle;
                    NewPath.LgPath.UpdatePath();
                    if (!NewPath.LgPath.HasValidMenuDataName())
                    {
                        NewPath.LgPath.ServiceDataName = string.Empty;
                    }
                    TreeNode node = new TreeNode(NewPath.NodeText);
                    NewPath.UpdateTreeNode(node, true);
                    node.Tag = NewPath;
                    serviceCyclesNode.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Creates a path procedure named PathName in Task, wraps it in a NodePath whose type is
        /// derived from NodeType, inserts the tree node next to or under SelectedNode, and sets the
        /// path color and module. Returns the new node, or null after logging if any step throws.
        /// </summary>
        private static TreeNode pvCreatePathProcedure(RsTask Task, string PathName, TreeNode SelectedNode, eNodeType NodeType, int ContrIndex, int TaskIndex, int PathViewListIndex, bool IsNewPartCycle, string ModuleName)
        {
            try
            {
                LgTask lgTask = new LgTask(Task);
                RsPathProcedure NamedPathProcedure = new RsPathProcedure(PathName);
                // The task collection is extended only when PathName is non-empty and no procedure
                // of that name is found in the scope of ModuleName. Otherwise the new
                // RsPathProcedure object is still used for the node below.
                if (PathName != string.Empty)
                {
                    if (Task.FindPathProcedureFromModuleScope(PathName, ModuleName) == null)
                    {
                        Task.PathProcedures.Add(NamedPathProcedure);
                    }
                }
                // Called after the optional Add, so it sees the collection with the new procedure
                // already in it.
                lgTask.StorePathProceduresCount();
                eNodeType pathType;
                // Maps a folder type or an item type onto the type of path to create. Example: a
                // request from the SetupCycles folder or from a SetupCycle node both give
                // SetupCycle, and any unlisted type falls back to ServiceCycle.
                switch (NodeType)
                {
                    case eNodeType.PartCycle:
                    case eNodeType.ProcessPath:
                        pathType = eNodeType.ProcessPath;
                        break;

                    case eNodeType.SetupCycles:
                    case eNodeType.SetupCycle:
                        pathType = eNodeType.SetupCycle;
                        break;

                    case eNodeType.ServiceCycles:
                    case eNodeType.ServiceCycle:
                        pathType = eNodeType.ServiceCycle;
                        break;

                    default:
                        pathType = eNodeType.ServiceCycle;
                        break;
                }
                NodePath NewPath = new NodePath(pathType, ContrIndex, TaskIndex, PathViewListIndex, NamedPathProcedure);
                // The node text is set to the procedure name, which is the PathName passed in.
                NewPath.NodeText = NamedPathProcedure.Name;
                TreeNode node = new TreeNode(NewPath.NodeText);
                NewPath.UpdateTreeNode(node, true);
                node.Tag = NewPath;

                // Placement rule: a new part cycle appends the node under SelectedNode; when a
                // PartCycle, SetupCycles or ServiceCycles folder is selected, the node goes first
                // among its children; otherwise it becomes the sibling right after the selected
                // path.
                if (IsNewPartCycle)
                {
                    SelectedNode.Nodes.Add(node);
                }
                else if (
                    NodeType == eNodeType.PartCycle ||
                    NodeType == eNodeType.SetupCycles ||
                    NodeType == eNodeType.ServiceCycles)
                {
                    // Inserting at index 0 puts the new path at the top of an existing list, and
                    // an empty folder simply receives it as its only child.
                    if (SelectedNode.Nodes.Count > 0)
                    {
                        SelectedNode.Nodes.Insert(0, node);
                    }
                    else
                    {
                        SelectedNode.Nodes.Add(node);
                    }
                }
                else
                {
                    // SelectedNode must have a parent here, because Parent is used without a null
                    // check.
                    SelectedNode.Parent.Nodes.Insert(SelectedNode.Index + 1, node);
                }
                // A second LgPath wraps the same procedure only to give it the task's path color.
                LgPath lgNewPath = new LgPath(NamedPathProcedure);
                lgNewPath.Color = lgTask.PathColor;

                // An empty ModuleName leaves the choice of module to LgTask, which is given the
                // new tree node; otherwise the procedure is placed in the named module.
                if (ModuleName == string.Empty)
                {
                    lgTask.SetDefaultModuleName(node);
                }
                else
                {
                    NamedPathProcedure.ModuleName = ModuleName;
                }

                return node;
            }
            catch (Exception ex)
            {
                // Any exception is logged with the software name as source and turns into a null
                // return, so callers must check for null. A node inserted before the failure stays
                // in the tree.
                Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name, string.Format("Create path procedure : {0}", ex.Message));
                return null;
            }
        }
        /// <summary>
        /// The menu items are cleared before the selected node is opened.
        /// </summary>
        private void mnuPathOpen_Click(object sender, System.EventArgs e)
        {
            m_Menu.MenuItems.Clear();
            pvOpenSelectedNode();
        }

        /// <summary>
        /// Rebuilds the context menu each time it pops up. With no active tree, or with the menu
        /// system inactive, it returns early and leaves the previous items in place.
        /// </summary>
        private void m_Menu_Popup(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null)
            {
                return;
            }
            if (!_MenuSystemActive)
            {
                return;
            }
            m_Menu.MenuItems.Clear();
            // Assumes a node is selected and that its Tag is a NodeBase; a null selection or
            // another Tag type throws here.
            NodeBase baseNode = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
            switch (baseNode.NodeType)
            {
                case eNodeType.Robot:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PROPERTIES + "...", new EventHandler(this.mnuShowTaskProperties_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_REFRESH, new EventHandler(this.mnuRefresh_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_IMPORT_ACTION_INSTRUCTION + "...", new EventHandler(mnuImportActionInstruction_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_IMPORT_MOVE_INSTRUCTION + "...", new EventHandler(this.mnuImportMoveInstruction_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_IMPORT_PROCESS_DEFINITION + "...", new EventHandler(this.mnuImportProcessDefinition_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.Menu_Synchronize_To_VC + "...", new EventHandler(this.mnuSyncToVC_Click)));
                    // The entry point is compared to the fixed name "PpTempSim", and only then is
                    // the command offered that sets the entry point to main.
                    if (new LgTask(baseNode.RsData).Task.EntryPoint == "PpTempSim")
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_SET_ENTRY_POINT_TO_MAIN + "...", new EventHandler(this.mnuSetMainAsEntryPoint_Click)));
                    }
                    break;

                case eNodeType.ProcessTemplates:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL + "...", new EventHandler(this.mnuImportProcessTmpl_Click)));
                    break;

                case eNodeType.ProcessTemplate:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PROPERTIES + "...", new EventHandler(mnuShowProcessProperties_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_COPY_PROC_TMPL, new EventHandler(this.mnuCopyProcessTmpl_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_SAVE_PROC_TMPL + "...", new EventHandler(this.mnuSaveProcessTmpl_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_DELETE, new EventHandler(this.mnuDeleteProcessTmpl_Click)));
                    break;

                case eNodeType.SearchTemplates:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL + "...", new EventHandler(this.mnuImportProcessTmpl_Click)));
                    break;

                case eNodeType.ToolTemplate:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PROPERTIES + "...", new EventHandler(mnuShowToolProperties_Click)));
                    break;

                case eNodeType.PartCycles:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_PART + "...", new EventHandler(this.mnuCreatePart_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PART + "...", new EventHandler(this.mnuImport_Part_Click)));
                    break;

                case eNodeType.PartCycle:
                    // An open part cycle offers only Close. A closed one offers Properties, then
                    // the create and import commands, then Delete last.
                    if (IsPathOpen(m_ActiveProcTree.SelectedNode))
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CLOSE_PATH, new EventHandler(this.mnuPathClose_Click)));
                    }
                    else
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PROPERTIES + "...", new EventHandler(this.mnuShowPartProperties_Click)));
                        // Open, Synchronize and Export are added only when the part has child
                        // paths, since there is nothing to open or export in an empty part.
                        if (m_ActiveProcTree.SelectedNode.Nodes.Count > 0)
                        {
                            m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_OPEN_PATH, new EventHandler(this.mnuPathOpen_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_PART + "...", new EventHandler(this.mnuCreatePart_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_PROCESS_PATH, new EventHandler(this.mnuCreateProcessPath_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.Menu_Synchronize_To_VC + "...", new EventHandler(this.mnuSyncToVC_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_EXPORT_PART + "...", new EventHandler(this.mnuExport_Part_Path_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PART + "...", new EventHandler(this.mnuImport_Part_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                        }
                        else
                        {
                            m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_PART + "...", new EventHandler(this.mnuCreatePart_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_PROCESS_PATH, new EventHandler(this.mnuCreateProcessPath_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PART + "...", new EventHandler(this.mnuImport_Part_Click)));
                            m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                        }
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_DELETE, new EventHandler(this.mnuRemovePartNode_Click)));
                    }
                    break;

                case eNodeType.SetupCycles:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_SETUP_PATH + "...", new EventHandler(this.mnuCreateSetupPath_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                    break;

                case eNodeType.ServiceCycles:
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_SERVICE_PATH + "...", new EventHandler(this.mnuCreateServicePath_Click)));
                    m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                    break;

                case eNodeType.ProcessPath:
                    // Path-level cases cast the Tag to NodePath to read PathIsOpen, and an open
                    // path offers only Close.
                    if (((NodePath)m_ActiveProcTree.SelectedNode.Tag).PathIsOpen)
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CLOSE_PATH, new EventHandler(this.mnuPathClose_Click)));
                    }
                    else
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_OPEN_PATH, new EventHandler(this.mnuPathOpen_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_PROCESS_PATH, new EventHandler(this.mnuCreateProcessPath_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.Menu_Synchronize_To_VC + "...", new EventHandler(this.mnuSyncToVC_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_EXPORT_PATH + "...", new EventHandler(this.mnuExport_Part_Path_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                    }
                    break;

                case eNodeType.SetupCycle:
                    if (((NodePath)m_ActiveProcTree.SelectedNode.Tag).PathIsOpen)
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CLOSE_PATH, new EventHandler(this.mnuPathClose_Click)));
                    }
                    else
                    {
                        // Setup and service paths share one properties handler and differ only in
                        // which create command they offer.
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PROPERTIES + "...", new EventHandler(this.mnuShowSetupOrServiceProperties_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_OPEN_PATH, new EventHandler(this.mnuPathOpen_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_SETUP_PATH + "...", new EventHandler(this.mnuCreateSetupPath_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.Menu_Synchronize_To_VC + "...", new EventHandler(this.mnuSyncToVC_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_EXPORT_PATH + "...", new EventHandler(this.mnuExport_Part_Path_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                    }
                    break;

                case eNodeType.ServiceCycle:
                    if (((NodePath)m_ActiveProcTree.SelectedNode.Tag).PathIsOpen)
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CLOSE_PATH, new EventHandler(this.mnuPathClose_Click)));
                    }
                    else
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PROPERTIES + "...", new EventHandler(this.mnuShowSetupOrServiceProperties_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_OPEN_PATH, new EventHandler(this.mnuPathOpen_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_CREATE_SERVICE_PATH + "...", new EventHandler(this.mnuCreateServicePath_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.Menu_Synchronize_To_VC + "...", new EventHandler(this.mnuSyncToVC_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_EXPORT_PATH + "...", new EventHandler(this.mnuExport_Part_Path_Click)));
                        m_Menu.MenuItems.Add(new MenuItem(Resources.PTH_MENU_IMPORT_PATH + "...", new EventHandler(this.mnuImport_Path_Click)));
                    }
                    break;

                case eNodeType.ProcessSection:
                    NodePath parentPathNode = (NodePath)m_ActiveProcTree.SelectedNode.Parent.Tag;
                    // A process section gets only an Open command, and only while its path is not
                    // already open.
                    if (!(IsPathOpen(m_ActiveProcTree.SelectedNode)))
                    {
                        m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_OPEN_PATH, new EventHandler(this.mnuPathOpen_Click)));
                    }
                    break;
            }
            // For any path procedure node, the items below are appended after the type-specific
            // ones and are offered only while the path is closed.
            if (baseNode.IsPathProcedure)
            {
                NodePath pathNode = (NodePath)m_ActiveProcTree.SelectedNode.Tag;
                // The visibility item is shown checked when the path is currently visible and
                // unchecked otherwise, and its handler is mnuShowPath_Click in both cases.
                if (pathNode.LgPath.IsPathVisible && !pathNode.PathIsOpen) //Show Path
                {
                    // Add returns the index of the new item, which is then used to attach the
                    // Click handler and set Checked.
                    int index = m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PATH_VISIBLE));
                    m_Menu.MenuItems[index].Click += new EventHandler(this.mnuShowPath_Click);
                    m_Menu.MenuItems[index].Checked = true;
                }
                else if (!pathNode.PathIsOpen)
                {
                    int index = m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_PATH_VISIBLE));
                    m_Menu.MenuItems[index].Click += new EventHandler(this.mnuShowPath_Click);
                    m_Menu.MenuItems[index].Checked = false;
                }
                if (!pathNode.PathIsOpen)
                {
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_DELETE, new EventHandler(this.mnuRemovePathNode_Click)));
                }
                // Rename is offered for process paths only, not for setup or service cycles, even
                // when label edit is allowed.
                if (pathNode.AllowLabelEdit && !(pathNode.PathIsOpen) && baseNode.NodeType == eNodeType.ProcessPath)
                {
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_RENAME, new EventHandler(this.mnuRenameNode_Click)));
                }
            }
            else
            {
                // Nodes that are not path procedures get Rename whenever their label is editable,
                // whatever their type.
                if (baseNode.AllowLabelEdit)
                {
                    m_Menu.MenuItems.Add(new MenuItem(Resources.BROWSER_POPUPMENU_RENAME, new EventHandler(this.mnuRenameNode_Click)));
                }
            }
        }
    }
}
