/*
 * Handles the browser's popup-menu actions that open, close and create paths in the process tree.
 * Opening a path installs a ucPathView in the path tool window when needed. On a controller with a
 * production manager, opening a part, setup or service cycle also opens the same-named cycle in
 * each other task listed in that cycle's partdata or menudata. The create commands collect
 * settings from a property control, either shown as a modal dialog or applied directly. They then
 * work inside an undo step, building procedures, generic data and tree nodes through pvCreatePart,
 * pvCreatePathProcedure and pvCreateSetupOrServicePathFromMenuData, and repeat the creation for
 * every other task chosen in the control.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

using ProcessPac;
using ProcessPac.Properties;
using ProcessPac.TreeViewNodeData;
using ProcessPac.TreeViewUserControls;
using ProcessPac.ObjectLogic;
using ProcessPac.GenericData;
using ProcessPac.ppSupport;


namespace ProcessPac.PathViews
{
    public partial class PpBrowser : System.Windows.Forms.UserControl
    {
        #region PathView Pop Up Menu Events
        /// <summary>
        /// Opens the selected tree node in the path view inside one undo step. The empty catch
        /// discards any exception from the try block, while finally still ends the undo step
        /// started here, so start and end calls always stay paired.
        /// </summary>
        private void pvOpenSelectedNode()
        {
            // Returns before SelectedNode is read when no process tree is active; nothing is
            // opened and no undo step starts.
            if (m_ActiveProcTree == null) return;

            // The selected node's Tag must be a NodeBase; its RsData is passed to LgTask, which is
            // used below for the task name and for procedure and data lookups.
            ProcessPac.TreeViewNodeData.NodeBase nbOpen = (ProcessPac.TreeViewNodeData.NodeBase)m_ActiveProcTree.SelectedNode.Tag;
            ProcessPac.ObjectLogic.LgTask open_lstask = new ProcessPac.ObjectLogic.LgTask(nbOpen.RsData);
            // The undo text has the form "<task name> <localized open-path label>: <node text>"
            // and is used for both UndoStepStart and UndoStepEnd.
            string UndoText = ((ProjectObject)open_lstask.Task).Name + " " + ProcessPac.Properties.Resources.BROWSER_POPUPMENU_OPEN_PATH + ": " + nbOpen.NodeText;
            UndoStepStart(UndoText);
            try
            {
                // The tool window can hold another control, so its Name is compared with
                // "PathView". A fresh ucPathView is installed only when the name differs, and its
                // UserModify event is wired to this browser.
                if (((Window)MainClass.m_PathViewToolWindow).Control.Name != "PathView")
                {
                    this.m_PathView = new ucPathView();
                    ((Window)MainClass.m_PathViewToolWindow).Control = (Control)m_PathView;
                    m_PathView.UserModify += new ucPathView.PathViewEventHandler(m_PathView_UserModify);
                    // DoEvents lets the window process pending messages from the control swap
                    // before any path is opened into the new view.
                    Application.DoEvents();
                }
                // Each open adds one subscription to OnTargetAddedOrDeleted; mnuPathClose_Click
                // removes one subscription again.
                if(m_PathView != null)
                    m_PathView.OnTargetAddedOrDeleted += new ProcessPac.PathViews.ucPathView.TargetAddedOrDeleted(m_PathView_OnTargetAddedOrDeleted);
                // Linked-task opening happens only when the controller info for this node reports
                // a production manager; otherwise only the selected node itself is opened after
                // this block.
                if ((MainClass.myVc.RsVirtControllers.FindRsControllerInfo(nbOpen.ControllerIndex)).HasProductionManager)
                {
                    if (nbOpen.NodeType == eNodeType.PartCycle)
                    {                        
                        // leta efter partdata parameter i procedure.
                        ABB.Robotics.RobotStudio.Stations.RsPathProcedure PartProcedure = open_lstask.FindPartProcedure(nbOpen.NodeText, false);
                        // A part cycle node's text is used as the part procedure name; when that
                        // procedure, its partdata name or the partdata declaration is missing, no
                        // other task is opened.
                        if (PartProcedure != null)
                        {
                            ProcessPac.ObjectLogic.LgPartProcedure LgPartProcedure = new ProcessPac.ObjectLogic.LgPartProcedure(PartProcedure);
                            if(LgPartProcedure.PartDataName != String.Empty)
                            {
                                ABB.Robotics.RobotStudio.Stations.RsGenericDataDeclaration PartDataData = open_lstask.FindGenericDataByTypeAndName("partdata", LgPartProcedure.PartDataName);
                                if (PartDataData != null)
                                {
                                    // The partdata is parsed from the declaration's initial
                                    // expression, and its task list decides which other tasks
                                    // receive the same part cycle in the view.
                                    ProcessPac.GenericData.PartData PartData = new ProcessPac.GenericData.PartData(PartDataData.InitialExpression);
                                    // The controller is taken from the active station using the
                                    // same ControllerIndex that the production-manager check used.
                                    RsIrc5Controller rcontroller = ((ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[nbOpen.ControllerIndex];

                                    //PartData TaskList
                                    for (int iTask = 0; iTask < rcontroller.Tasks.Count; iTask++)
                                    {
                                        ABB.Robotics.RobotStudio.Stations.RsTask rsTask = rcontroller.Tasks[iTask];
                                        // The task that owns the selected node is skipped here
                                        // because the selected node is opened after this block.
                                        if(rsTask.Name != open_lstask.Task.Name)
                                        {
                                            // Example: the selected part cycle "Part_1" is in
                                            // T_ROB1 and the task list names T_ROB2. The T_ROB2
                                            // part cycle node with text "Part_1" is looked up and
                                            // opened, unless it is already open.
                                            if(PartData.TaskListContains(rsTask.Name) == true)
                                            {
                                                ProcessPac.ObjectLogic.LgTask lsTask = new ProcessPac.ObjectLogic.LgTask(rsTask);
                                                TreeNode pnode = GetPartCycleNodeByName(lsTask.ControllerIndex, lsTask.TaskIndex, nbOpen.NodeText);
                                                // Checking IsPathOpen before OpenPath keeps a path
                                                // that is already open from being opened a second
                                                // time in the view.
                                                if (pnode != null)
                                                    if(IsPathOpen(pnode) == false)
                                                        m_PathView.OpenPath(pnode);
                                            }
                                        }
                                    }
                                }
                            }
                        }                        
                    }
                    else if(nbOpen.NodeType == eNodeType.SetupCycle || nbOpen.NodeType == eNodeType.ServiceCycle)
                    {
                        // leta efter meny data parameter i procedure.
                        ABB.Robotics.RobotStudio.Stations.RsPathProcedure Procedure = open_lstask.FindPathProcedure(nbOpen.NodeText);
                        // A setup or service cycle's node text names a path procedure; without
                        // that procedure, only the selected node is opened.
                        if(Procedure != null)
                        {
                            ProcessPac.ObjectLogic.LgPath LgPath = new ProcessPac.ObjectLogic.LgPath(Procedure);
                            string SearchName = string.Empty;
                            // The node type picks which name to read: ServiceDataName for a
                            // service cycle, SetupDataName for a setup cycle. An empty name stops
                            // the linked-task search.
                            if (nbOpen.NodeType == eNodeType.ServiceCycle)
                                SearchName = LgPath.ServiceDataName;
                            else
                                SearchName = LgPath.SetupDataName;

                            if(SearchName != String.Empty)
                            {
                                ABB.Robotics.RobotStudio.Stations.RsGenericDataDeclaration MenuDataData = open_lstask.FindGenericDataByTypeAndName("menudata", SearchName);
                                if (MenuDataData != null)
                                {
                                    // The menudata is parsed from the declaration's initial
                                    // expression; its task list plays the same role as the
                                    // partdata task list above.
                                    ProcessPac.GenericData.MenuData MenuData = new ProcessPac.GenericData.MenuData(MenuDataData.InitialExpression);
                                    RsIrc5Controller rcontroller = ((ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[nbOpen.ControllerIndex];

                                    //MenuData TaskList
                                    for (int iTask = 0; iTask < rcontroller.Tasks.Count; iTask++)
                                    {
                                        ABB.Robotics.RobotStudio.Stations.RsTask rsTask = rcontroller.Tasks[iTask];
                                        if (rsTask.Name != open_lstask.Task.Name)
                                        {
                                            if (MenuData.TaskListContains(rsTask.Name) == true)
                                            {
                                                ProcessPac.ObjectLogic.LgTask lsTask = new ProcessPac.ObjectLogic.LgTask(rsTask);
                                                // The other task's node is looked up by the selected
                                                // node's type and the same node text.
                                                TreeNode pnode = GetSetupOrServiceNodeByName(lsTask.ControllerIndex, lsTask.TaskIndex, nbOpen.NodeType, nbOpen.NodeText);
                                                if (pnode != null)
                                                    if (IsPathOpen(pnode) == false)
                                                        m_PathView.OpenPath(pnode);
                                            }
                                        }
                                    }
                                }
                            }
                        }  
                    }
                                        
                }
                // The selected node is opened last, after any linked nodes. The window is then
                // unlocked, made visible and activated.
                m_PathView.OpenPath(m_ActiveProcTree.SelectedNode);
                ((Window)MainClass.m_PathViewToolWindow).VisibleLocked = false;
                ((Window)MainClass.m_PathViewToolWindow).Visible = true;
                pvActivateWindow(MainClass.m_PathViewToolWindow);
                m_PathView.Visible = true;
            }
            catch
            { }
            finally
            {
                UndoStepEnd(UndoText, false);
            }                       
        }

        /// <summary>
        /// Called by the path view when a target is added or deleted; the data manager UI is
        /// refreshed only when the data manager control exists.
        /// </summary>
        void m_PathView_OnTargetAddedOrDeleted(object sender, EventArgs e)
        {
            if (this.ucDataManager != null)
                this.ucDataManager.UpdateDataToUI();
        }

        /// <summary>
        /// Makes the given tool window the active environment window. A failure, for example from
        /// the cast to Window, is written to the debug log and not rethrown, so callers carry on.
        /// </summary>
        private static void pvActivateWindow(ToolWindow w)
        {
            try
            {
                Window.ActiveWindow = (ABB.Robotics.RobotStudio.Environment.Window)w;
            }
            catch (System.Exception e)
            {
                Helper.OutputLogDebug("pvActivateWindow", e.Message);
            }
            return;
        }

        /// <summary>
        /// Closes the selected node's path in the view and removes one OnTargetAddedOrDeleted
        /// subscription, matching the one added when the node was opened.
        /// </summary>
        private void mnuPathClose_Click(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            this.m_Menu.MenuItems.Clear();
            TreeNode TreeNode;
            TreeNode = m_ActiveProcTree.SelectedNode;
            m_PathView.ClosePath(TreeNode);
            m_PathView.OnTargetAddedOrDeleted -= new ProcessPac.PathViews.ucPathView.TargetAddedOrDeleted(m_PathView_OnTargetAddedOrDeleted);
        }

        /// <summary>
        /// The menu command always shows the part properties dialog.
        /// </summary>
        private void mnuCreatePart_Click(object sender, System.EventArgs e)
        {
            this.CreatePartProgram(true);
        }
        
        /// <summary>
        /// Creates a part cycle in the selected node's task and optionally in other tasks. When
        /// showDialog is false, ApplyChanges commits the control's prefilled values and the result
        /// is treated as OK.
        /// </summary>
        public void CreatePartProgram(bool showDialog)
        {
            if (m_ActiveProcTree == null) return;
            this.m_Menu.MenuItems.Clear();
            TreeNode TreeNode;
            TreeNode = m_ActiveProcTree.SelectedNode;

            // With no selection, the tree's top node is selected and used instead; its Tag must
            // still be a NodeBase.
            if (TreeNode == null)
            {
                m_ActiveProcTree.SelectedNode = m_ActiveProcTree.TopNode;
                TreeNode = m_ActiveProcTree.SelectedNode;
            }
            
            ProcessPac.TreeViewNodeData.NodeBase nb = (ProcessPac.TreeViewNodeData.NodeBase)TreeNode.Tag;
            // The task comes from the active station through the node's controller and task
            // indices.
            ProcessPac.ObjectLogic.LgTask lstask = new ProcessPac.ObjectLogic.LgTask(((ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);            
            ProcessPac.TreeViewUserControls.ucPartProperties FUC = new ProcessPac.TreeViewUserControls.ucPartProperties();
            FUC.ControlHeaderText = ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_PART + ": " + lstask.Task.Name;

            TreeNode ptnode;
            // ptnode is the task's PartCycles node. It is passed to pvCreatePart as the list that
            // receives the new part node.
            ptnode = GetPartCyclesNode(nb.ControllerIndex, nb.TaskIndex);
            string InitialPartName = string.Empty;

            // When a part cycle is selected, its name prefills the control and becomes
            // InitialPartName, so the new part is inserted just after it. Otherwise
            // InitialPartName stays empty and the new node is appended at the end.
            if (nb.NodeType == eNodeType.PartCycle)
            {
                InitialPartName = TreeNode.Text;
                FUC.InitRsObjects(lstask, TreeNode.Text);                 
            }
            else
            {
                // With existing parts, the last part's name seeds the control; with no parts the
                // seed is "Part_".
                if (ptnode.Nodes.Count > 0)
                {                   
                    TreeNode tLastNode = ptnode.Nodes[ptnode.Nodes.Count - 1];
                    FUC.InitRsObjects(lstask, tLastNode.Text);                                    
                }
                else
                    FUC.InitRsObjects(lstask, "Part_");        
            }

            // IsOverridden starts false, and the four inline flags are read from attributes on the
            // task. ApplyTaskLevelSettings is called after the flags are set so that the control
            // works from these task values.
            FUC.IsOverridden = false;
            FUC.IsAirJointAsInline = ProcessPac.ppSupport.ObjAttributes.ReadBool(lstask.Task, "isAirJointAsInline");
            FUC.IsAppDepAsInline = ProcessPac.ppSupport.ObjAttributes.ReadBool(lstask.Task, "isAppDepAsInline");
            FUC.IsProcessAsInline = ProcessPac.ppSupport.ObjAttributes.ReadBool(lstask.Task, "isProcessAsInline");
            FUC.IsSearchAsInline = ProcessPac.ppSupport.ObjAttributes.ReadBool(lstask.Task, "isSearchAsInline");

            FUC.ApplyTaskLevelSettings();

            FrmBase ufrm = new FrmBase(FUC, true, false, true);                    

            DialogResult dialogresult = DialogResult.Cancel;
            // A non-dialog call skips the form entirely.
            if (showDialog == true)
            {
                dialogresult = ufrm.ShowDialog((IWin32Window)UIEnvironment.MainWindow);
            }
            else
            {
                FUC.ApplyChanges();
                dialogresult = DialogResult.OK;
            }

            // Any result other than OK returns before an undo step starts, so nothing is created.
            if (dialogresult != DialogResult.OK)
                return;

            // The undo text uses FUC.PartName, the name after any edits made in the dialog.
            string UndoText = ((ProjectObject)lstask.Task).Name + " " + ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_PART + ": " + FUC.PartName;
            UndoStepStart(UndoText);

            // The part is created in the selected task first; a null result means no part was
            // created there.
            TreeNode createdTreeNode = pvCreatePart(ptnode, InitialPartName, FUC.PartName, FUC.PathBeforeName, FUC.PathList, FUC.PathAfterName, FUC.ModuleName,
                    FUC.PartDataDataDescription, FUC.IncludePartData);

            // When the own task's part could not be created, for example when partdata had no
            // module to go into, no other task is handled and no attributes are written. The undo
            // step still ends.
            if (createdTreeNode != null)
            {
                // Hantera create in other tasks
                if (FUC.SelectedOtherTasksCount > 0)
                {
                    // For each other task index on the same controller, that task's PartCycles
                    // node receives the same part with identical settings. The five attributes are
                    // then written on the new part procedure, found by the created node's text.
                    int[] tanslist = FUC.SelectedOtherTasksIndexList;
                    for (int i = 0; i < tanslist.Length; i++)
                    {
                        TreeNode tansnode = FindFirstTreeNodeWithType(nb.ControllerIndex,
                            tanslist[i], ProcessPac.TreeViewNodeData.eNodeType.PartCycles);

                        TreeNode createdTreeNode2 = pvCreatePart(tansnode, InitialPartName, FUC.PartName, FUC.PathBeforeName, FUC.PathList, FUC.PathAfterName, FUC.ModuleName,
                    FUC.PartDataDataDescription, FUC.IncludePartData);

                        ABB.Robotics.RobotStudio.Stations.RsPathProcedure Procedure1 = new ProcessPac.ObjectLogic.LgTask(Helper.GetStation().Irc5Controllers[nb.ControllerIndex].Tasks[tanslist[i]]).FindPartProcedure(createdTreeNode2.Text, false);
                        ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure1, "isOverriden", FUC.IsOverridden);
                        ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure1, "isAirJointAsInline", FUC.IsAirJointAsInline);
                        ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure1, "isAppDepAsInline", FUC.IsAppDepAsInline);
                        ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure1, "isProcessAsInline", FUC.IsProcessAsInline);
                        ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure1, "isSearchAsInline", FUC.IsSearchAsInline);
                    }
                }

                // The attributes are written after pvCreatePart because the part procedure is only
                // certain to exist once that call has returned.
                this.m_ActiveProcTree.SelectedNode = createdTreeNode;
                ABB.Robotics.RobotStudio.Stations.RsPathProcedure Procedure = lstask.FindPartProcedure(createdTreeNode.Text, false);
                ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure, "isOverriden", FUC.IsOverridden);
                ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure, "isAirJointAsInline", FUC.IsAirJointAsInline);
                ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure, "isAppDepAsInline", FUC.IsAppDepAsInline);
                ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure, "isProcessAsInline", FUC.IsProcessAsInline);
                ProcessPac.ppSupport.ObjAttributes.WriteBool(Procedure, "isSearchAsInline", FUC.IsSearchAsInline);
            }

            UndoStepEnd(UndoText, false);
        }
	
        /// <summary>
        /// Gets or creates the part procedure PartName in ModuleName, sets its partdata and
        /// before/after links, creates one path procedure for each entry in PathList under a new
        /// tree node, places that node in the part list and saves the list. Returns null only when
        /// partdata is requested but no declaration can be created.
        /// </summary>
        private TreeNode pvCreatePart(
            TreeNode PartCyclesNode, 
            string nameOfPartBeforeInThePartList,
            string PartName,
            string PathBeforeName,
            string[] PathList,
            string PathAfterName,
            string ModuleName,
            PpGenericDataDescription PartDataDescription,
            bool IncludePartData)
        {
            ProcessPac.TreeViewNodeData.NodeBase nb = (ProcessPac.TreeViewNodeData.NodeBase)PartCyclesNode.Tag;
            ABB.Robotics.RobotStudio.Stations.Station station = Helper.GetStation();
            bool bDeletePartProcedureFirst = false;

            ProcessPac.ObjectLogic.LgTask lstask = new ProcessPac.ObjectLogic.LgTask(station.Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);
            // The true argument lets FindPartProcedure create the procedure when none exists, as
            // the recreate step below relies on.
            ABB.Robotics.RobotStudio.Stations.RsPathProcedure partprocedure = lstask.FindPartProcedure(PartName, ModuleName, true);
            ProcessPac.ObjectLogic.LgPartProcedure sppp = new ProcessPac.ObjectLogic.LgPartProcedure(partprocedure);
            // The PartCycles root is found by node type for the same controller and task; the
            // removal below searches it.
            TreeNode PartCyclesRootNode = FindFirstTreeNodeWithType(nb.ControllerIndex, nb.TaskIndex, ProcessPac.TreeViewNodeData.eNodeType.PartCycles);

            // When PartName is not a valid name in the task scope, any existing part with that
            // name is replaced instead of reused.
            if (lstask.Task.IsValidRapidNameInTaskScope(PartName) == false)
            {
                bDeletePartProcedureFirst = true;
            }

            if(bDeletePartProcedureFirst == true)
            {
                // Every node under the PartCycles root whose text equals PartName is removed. When
                // a part procedure was found, it is removed from the task and created again first.
                foreach (TreeNode tn in PartCyclesRootNode.Nodes)
                {                    
                    if(tn != null)
                    {
                        if (tn.Text == PartName)
                        {
                            if (partprocedure != null)
                            {
                                // The path is closed in the view before its procedure is removed,
                                // so the view no longer holds the removed procedure.
                                if (this.PathView != null)
                                    this.PathView.ClosePath(tn);

                                lstask.Task.PathProcedures.Remove(partprocedure);
                                // Recreates the part procedure after removal; the part data,
                                // attributes and node below go to the new one.
                                partprocedure = lstask.FindPartProcedure(PartName, ModuleName, true);
                                sppp = new ProcessPac.ObjectLogic.LgPartProcedure(partprocedure);
                            }

                            tn.Remove();
                        }
                    }
                }
                m_ActiveProcTree.Refresh();
            }

            // create part data
            TreeNode createdTreeNode = null;
            // With IncludePartData, an existing partdata declaration with the description's name
            // is updated in the module; otherwise a new one is created. If creation fails, the
            // method returns null before anything is added to the tree.
            if (IncludePartData == true)
            {
                ProcessPac.ObjectLogic.LgGenericDataDeclaration genericData;
                genericData = new ProcessPac.ObjectLogic.LgGenericDataDeclaration(lstask.Task, "partdata", PartDataDescription.DataName);
                if (genericData.GenericDataDeclaration != null)
                {
                    genericData.UpdateRsData(PartDataDescription, ModuleName);
                }
                else
                {
                    genericData = new ProcessPac.ObjectLogic.LgGenericDataDeclaration(lstask.Task, PartDataDescription, ModuleName, true);
                    if (genericData.GenericDataDeclaration == null && IncludePartData == true)
                    {
                        return createdTreeNode; // Error No RAPID module exists
                    }
                }
                if (genericData.GenericDataDeclaration != null && IncludePartData == true)
                {
                    sppp.PartDataName = genericData.GenericDataDeclaration.Name;
                }
                else
                {
                    // Without a declaration, or with partdata excluded, PartDataName is set empty,
                    // which clears any earlier link.
                    sppp.PartDataName = string.Empty;
                }
            }
            else
                sppp.PartDataName = string.Empty;

            // attributes
            if(PathBeforeName != string.Empty)
                sppp.PathBeforeName = PathBeforeName;
            if(PathAfterName != string.Empty)
                sppp.PathAfterName = PathAfterName;
            
            // The node data takes PathViewListIndex from the PartCycles node, so the new part
            // shares that list index.
            ProcessPac.TreeViewNodeData.NodePartCycle npprogram =
                    new ProcessPac.TreeViewNodeData.NodePartCycle(nb.ControllerIndex, nb.TaskIndex, nb.PathViewListIndex, partprocedure);

            npprogram.NodeText = PartName;
            createdTreeNode = new TreeNode(npprogram.NodeText, npprogram.ImageIndex, npprogram.ImageIndex);
            createdTreeNode.Tag = npprogram;
            createdTreeNode.EnsureVisible();

            #region Create program procedures in part procedure
            RsPathProcedure pp = null;
            // Each PathList entry becomes a path procedure under the new part node in ModuleName.
            // When replacing, a procedure with the same name is removed from the task before it is
            // created again.
            for (int i = 0; i < PathList.Length; i++)
            {
                if (bDeletePartProcedureFirst == true)
                {
                    foreach (RsPathProcedure _pp in lstask.Task.PathProcedures)
                    {
                        if (_pp.Name == PathList[i])
                        {
                            pp = _pp;
                            if (lstask.Task.PathProcedures.Count == 0)
                                break;
                        }
                    }
                    if (pp != null)
                        lstask.Task.PathProcedures.Remove(pp);
                }
                pvCreatePathProcedure(lstask.Task, PathList[i], createdTreeNode, npprogram.NodeType, npprogram.ControllerIndex, npprogram.TaskIndex, npprogram.PathViewListIndex , true, ModuleName);
            }
            #endregion

            // Position new "Part" TreeNode in "Part list"
            TreeNode torder = null;
            // Example: the parts are A, B, C and InitialPartName is B. B has index 1, which is
            // below 2, so the new node goes to index 2, giving A, B, new, C. If C were named,
            // index 2 is not below 2, so Add appends it at the same end position.
            if (nameOfPartBeforeInThePartList != string.Empty)
            {
                for (int i = 0; i < PartCyclesNode.Nodes.Count; i++)
                {
                    if (PartCyclesNode.Nodes[i].Text == nameOfPartBeforeInThePartList)
                    {
                        torder = PartCyclesNode.Nodes[i];
                        break;
                    }
                }
            }
            if (torder != null && (torder.Index < PartCyclesNode.Nodes.Count - 1))
                PartCyclesNode.Nodes.Insert(torder.Index + 1, createdTreeNode);
            else
                PartCyclesNode.Nodes.Add(createdTreeNode);

            // Saving after the node is placed stores the new part and its position in the part
            // list.
            lstask.SavePartCycles(PartCyclesNode);

            return createdTreeNode;
        }

        /// <summary>
        /// CreateProcessPath selects the created node on success. Label editing is then turned on,
        /// an edit is begun on the selected node and ended with cancel set to true, and label
        /// editing is turned off again.
        /// </summary>
        private void mnuCreateProcessPath_Click(System.Object sender, System.EventArgs e)
        {
            CreateProcessPath();            
            m_ActiveProcTree.LabelEdit = true;
            m_ActiveProcTree.SelectedNode.BeginEdit();
            m_ActiveProcTree.SelectedNode.EndEdit(true);
            m_ActiveProcTree.LabelEdit = false;
        }

        /// <summary>
        /// Creates one process path procedure under the selected part cycle, or under the part
        /// cycle that owns the selected child node, without any dialog. Nothing happens when the
        /// selected node's trimmed text fails IsValidNewPathName.
        /// </summary>
        public void CreateProcessPath()
        {
            if (m_ActiveProcTree == null) return;

            TreeNode tn = m_ActiveProcTree.SelectedNode;

            ProcessPac.TreeViewNodeData.NodeBase nb = this.SelectedBrowserNode;
            ABB.Robotics.RobotStudio.Stations.RsTask rsTask = SelectedRsTask;
            ProcessPac.ObjectLogic.LgTask lsTask = this.SelectedLgTask;
            if (lsTask.IsValidNewPathName(ProcessPac.Properties.Resources.ErrorHeader_CreatePath, tn.Text.Trim()))
            {
                this.m_Menu.MenuItems.Clear();
                TreeNode TreeNode;
                TreeNode = m_ActiveProcTree.SelectedNode;

                string _PathName;
                TreeNode parentTreeNode = null;
                // With a part cycle selected, the path name derives from that cycle's text and its
                // parent is the PartCycles node. Otherwise the selected node is a child of a part
                // cycle, so both come from one level higher.
                if (nb.NodeType == eNodeType.PartCycle)
                {
                    parentTreeNode = TreeNode.Parent;
                    _PathName = lsTask.GetPathValidName(TreeNode.Text);
                }
                else
                {
                    parentTreeNode = TreeNode.Parent.Parent;
                    _PathName = lsTask.GetPathValidName(TreeNode.Parent.Text);
                }

                string UndoText = ((ProjectObject)rsTask).Name + " " + ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_PROCESS_PATH + ": " + _PathName;
                UndoStepStart(UndoText);
                // The false flag and empty module name differ from pvCreatePart, which passes true
                // and its module.
                TreeNode createdTreeNode = pvCreatePathProcedure(
                    rsTask,                    
                    _PathName, 
                    this.m_ActiveProcTree.SelectedNode, 
                    nb.NodeType, 
                    nb.ControllerIndex, 
                    nb.TaskIndex, 
                    nb.PathViewListIndex,
                    false,
                    string.Empty);

                // SavePartCycles is given the PartCycles node, which holds the part whose program
                // list just changed.
                lsTask.SavePartCycles(parentTreeNode); // Force new program to be saved.

                this.m_ActiveProcTree.SelectedNode = createdTreeNode;
                UndoStepEnd(UndoText, false);
            }
        }

        private void mnuCreateSetupPath_Click(System.Object sender, System.EventArgs e)
        {           
            CreateSetupPath(true);  
        }

        /// <summary>
        /// Creates a setup path from the path properties control, optionally in other tasks, inside
        /// one undo step. When showDialog is false, ApplyChanges commits the prefilled values.
        /// </summary>
        public void CreateSetupPath(bool showDialog)
        {
            if (m_ActiveProcTree == null) return;
            this.m_Menu.MenuItems.Clear();
            TreeNode TreeNode;
            TreeNode = this.m_ActiveProcTree.SelectedNode;

            // When the selection is neither a setup cycle nor the setup cycles list, the task's
            // SetupCycles node becomes the anchor.
            if (this.SelectedBrowserNode.NodeType != eNodeType.SetupCycle && this.SelectedBrowserNode.NodeType != eNodeType.SetupCycles)
            {
                TreeNode = GetSetupCyclesNode(SelectedBrowserNode.ControllerIndex, SelectedBrowserNode.TaskIndex);
            }

            ProcessPac.TreeViewNodeData.NodeBase nb = TreeNode.Tag as ProcessPac.TreeViewNodeData.NodeBase;

            ProcessPac.ObjectLogic.LgTask lstask = new ProcessPac.ObjectLogic.LgTask(Helper.GetStation().Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);

            ProcessPac.TreeViewNodeData.eNodeType setupCycleNodeType = eNodeType.SetupCycle;
            
            string finalPathName;
            // A selected setup cycle's text seeds the proposed name; otherwise GetValidPathName
            // proposes one without a base name.
            if (nb.NodeType == setupCycleNodeType)
                finalPathName = lstask.GetValidPathName(nb.NodeText);
            else
                finalPathName = lstask.GetValidPathName();

            ProcessPac.TreeViewUserControls.ucPathProperties FUC = new ProcessPac.TreeViewUserControls.ucPathProperties();
            FUC.ControlHeaderText = ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_SETUP_PATH + ": " + lstask.Task.Name;

            FUC.InitRsObjects(lstask, finalPathName, setupCycleNodeType);
            FrmBase ufrm = new FrmBase(FUC, true, false, true);                            

            DialogResult dialogresult = DialogResult.Cancel;
            if(showDialog == true)
            {
                dialogresult = ufrm.ShowDialog((IWin32Window)UIEnvironment.MainWindow);
            }
            else
            {
                FUC.ApplyChanges();
                dialogresult = DialogResult.OK;
            }

            // Cancel returns before any undo step starts.
            if (dialogresult != DialogResult.OK)
                return;

            string UndoText = ((ProjectObject)lstask.Task).Name + " " + ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_SETUP_PATH + ": " + FUC.PathName;
            UndoStepStart(UndoText);

            // create path
            TreeNode createdTreeNode = pvCreateSetupOrServicePathFromMenuData(TreeNode, FUC.PathName, FUC.ModuleName,
                    FUC.MenuDataDescription, FUC.IncludeMenuData, setupCycleNodeType);

            // Add to other tasks
            if (FUC.SelectedOtherTasksCount > 0)
            {
                int[] tanslist = FUC.SelectedOtherTasksIndexList;
                for (int i = 0; i < tanslist.Length; i++)
                {
                    TreeNode tansnode = FindFirstTreeNodeWithType(nb.ControllerIndex,
                        tanslist[i], ProcessPac.TreeViewNodeData.eNodeType.SetupCycles);

                    TreeNode tansnodewithSelection = null;
                    bool bfoundPath = false;
                    // In each other task, the setup cycle with the same text as the selected one
                    // becomes the anchor. Example: "Setup_A" is selected and T_ROB2 has "Setup_A",
                    // so that node is used; if no match exists, or a list node was selected,
                    // T_ROB2's SetupCycles node is used.
                    if (nb.NodeType == eNodeType.SetupCycle)
                    {
                        for (int j = 0; j < tansnode.Nodes.Count; j++)
                        {
                            if(TreeNode.Text == tansnode.Nodes[j].Text)
                            {
                                tansnodewithSelection = tansnode.Nodes[j];
                                bfoundPath = true;
                                break;
                            }
                        }                        
                    } 
                    if(bfoundPath == false)
                        tansnodewithSelection = tansnode;   

                    pvCreateSetupOrServicePathFromMenuData(tansnodewithSelection, FUC.PathName, FUC.ModuleName,
                        FUC.MenuDataDescription, FUC.IncludeMenuData, setupCycleNodeType);
                }
            }

            // The own task's created node ends up selected, not a node from another task.
            this.m_ActiveProcTree.SelectedNode = createdTreeNode;
            UndoStepEnd(UndoText, false);
        }
	
        private void mnuCreateServicePath_Click(System.Object sender, System.EventArgs e)
        {          
            CreateServicePath(true);
        }

        /// <summary>
        /// Same flow as CreateSetupPath, with service cycle node types, the ServiceCycles list and
        /// the service localized label.
        /// </summary>
        public void CreateServicePath(bool showDialog)
        {
            if (m_ActiveProcTree == null) return;

            this.m_Menu.MenuItems.Clear();
            TreeNode TreeNode;
            TreeNode = this.m_ActiveProcTree.SelectedNode;

            // Any selection other than a service cycle or the service cycles list is replaced by
            // the task's ServiceCycles node.
            if (this.SelectedBrowserNode.NodeType != eNodeType.ServiceCycle && this.SelectedBrowserNode.NodeType != eNodeType.ServiceCycles)
            {
                TreeNode = GetServiceCyclesNode(SelectedBrowserNode.ControllerIndex, SelectedBrowserNode.TaskIndex);
            }

            ProcessPac.TreeViewNodeData.NodeBase nb = TreeNode.Tag as ProcessPac.TreeViewNodeData.NodeBase;

            ProcessPac.ObjectLogic.LgTask lstask = new ProcessPac.ObjectLogic.LgTask(Helper.GetStation().Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);
            ProcessPac.TreeViewNodeData.eNodeType serviceCycleNodeType = eNodeType.ServiceCycle;
            string finalPathName;
            if (nb.NodeType == serviceCycleNodeType)
                finalPathName = lstask.GetValidPathName(nb.NodeText);
            else
                finalPathName = lstask.GetValidPathName();

            ProcessPac.TreeViewUserControls.ucPathProperties FUC = new ProcessPac.TreeViewUserControls.ucPathProperties();
            FUC.ControlHeaderText = ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_SERVICE_PATH + ": " + lstask.Task.Name;

            FUC.InitRsObjects(lstask, finalPathName, serviceCycleNodeType);
            FrmBase ufrm = new FrmBase(FUC, true, false, true);

            DialogResult dialogresult = DialogResult.Cancel;
            if (showDialog == true)
            {
                dialogresult = ufrm.ShowDialog((IWin32Window)UIEnvironment.MainWindow);
            }
            else
            {
                FUC.ApplyChanges();
                dialogresult = DialogResult.OK;
            }

            if (dialogresult != DialogResult.OK)
                return;

            string UndoText = ((ProjectObject)lstask.Task).Name + " " + ProcessPac.Properties.Resources.BROWSER_POPUPMENU_CREATE_SERVICE_PATH + ": " + FUC.PathName;
            UndoStepStart(UndoText);

            // create path
            TreeNode createdTreeNode = pvCreateSetupOrServicePathFromMenuData(TreeNode, FUC.PathName, FUC.ModuleName,
                    FUC.MenuDataDescription, FUC.IncludeMenuData, serviceCycleNodeType);

            // Add to other tasks
            if (FUC.SelectedOtherTasksCount > 0)
            {
                int[] tanslist = FUC.SelectedOtherTasksIndexList;
                for (int i = 0; i < tanslist.Length; i++)
                {
                    TreeNode tansnode = FindFirstTreeNodeWithType(nb.ControllerIndex,
                        tanslist[i], ProcessPac.TreeViewNodeData.eNodeType.ServiceCycles);

                    TreeNode tansnodewithSelection = null;
                    bool bfoundPath = false;
                    // A same-text service cycle in the other task becomes the anchor only when a
                    // service cycle was selected.
                    if (nb.NodeType == eNodeType.ServiceCycle)
                    {
                        for (int j = 0; j < tansnode.Nodes.Count; j++)
                        {
                            if (TreeNode.Text == tansnode.Nodes[j].Text)
                            {
                                tansnodewithSelection = tansnode.Nodes[j];
                                bfoundPath = true;
                                break;
                            }
                        }
                    }
                    if (bfoundPath == false)
                        tansnodewithSelection = tansnode;
                   
                    pvCreateSetupOrServicePathFromMenuData(tansnodewithSelection, FUC.PathName, FUC.ModuleName,
                        FUC.MenuDataDescription, FUC.IncludeMenuData, serviceCycleNodeType);
                }
            }

            m_ActiveProcTree.SelectedNode = createdTreeNode;
            UndoStepEnd(UndoText, false);
        }

        /// <summary>
        /// Creates a path procedure anchored at SelectedTreeNode and links it to menudata. The
        /// anchor node's type goes to pvCreatePathProcedure; NewNodeType only chooses whether the
        /// link is stored as setup or service data.
        /// </summary>
        private TreeNode pvCreateSetupOrServicePathFromMenuData(
            TreeNode SelectedTreeNode,            
            string PathName,
            string ModuleName,
            PpGenericDataDescription MenuDataDescription, 
            bool IncludeMenuData,            
            ProcessPac.TreeViewNodeData.eNodeType NewNodeType)
        {
            ProcessPac.TreeViewNodeData.NodeBase nb = (ProcessPac.TreeViewNodeData.NodeBase)SelectedTreeNode.Tag;
            ProcessPac.ObjectLogic.LgTask lstask = new ProcessPac.ObjectLogic.LgTask(
                ((ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);

            // create path
            TreeNode createdTreeNode = pvCreatePathProcedure(
                lstask.Task,
                PathName, 
                SelectedTreeNode, 
                nb.NodeType, 
                nb.ControllerIndex, 
                nb.TaskIndex, 
                nb.PathViewListIndex,
                false,
                ModuleName);
            
            ABB.Robotics.RobotStudio.Stations.RsPathProcedure PathProcedure;
            // When the procedure cannot be found by name after creation, the created node is
            // returned with no data link written.
            PathProcedure = lstask.FindPathProcedure(PathName);
            if (PathProcedure != null)
            {
                ProcessPac.ObjectLogic.LgPath lsp = new ProcessPac.ObjectLogic.LgPath(PathProcedure);
                string genDataName = string.Empty;
                if (IncludeMenuData == true)
                {
                    ProcessPac.ObjectLogic.LgGenericDataDeclaration genericData;
                    // First a new menudata declaration is attempted; when that yields none, an
                    // existing declaration with the description's name is looked up.
                    genericData = new ProcessPac.ObjectLogic.LgGenericDataDeclaration(lstask.Task, MenuDataDescription, ModuleName, false);
                    if (genericData.GenericDataDeclaration == null)
                    {
                        genericData = new ProcessPac.ObjectLogic.LgGenericDataDeclaration(lstask.Task, "menudata", MenuDataDescription.DataName);
                    }
                    if (genericData.GenericDataDeclaration != null)
                    {
                        genDataName = genericData.GenericDataDeclaration.Name;
                    }
                }
                // genDataName stays empty when menudata is excluded or no declaration was found,
                // so the setup or service link is then cleared.
                if (NewNodeType == ProcessPac.TreeViewNodeData.eNodeType.SetupCycle)
                {
                    lsp.SetupDataName = genDataName;
                }
                else
                {
                    lsp.ServiceDataName = genDataName;
                }
                return createdTreeNode;
            }
            return createdTreeNode;
        }

        /// <summary>
        /// Clears the popup menu and calls SyncProgramToVC with false.
        /// </summary>
        private void mnuSyncToVC_Click(object sender, System.EventArgs e)
        {
            this.m_Menu.MenuItems.Clear();
            this.SyncProgramToVC(false);
        }

        #endregion

    }
}
