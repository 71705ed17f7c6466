/*
 * Part of the browser control whose tab pages carry a controller index in their Tag, each holding
 * a tree view whose top-level nodes are task nodes tagged with the Robot node type. The task nodes
 * hold children for templates and for part, setup and service cycles. FindFirstTreeNodeWithType
 * finds a tab by its Tag, then a task node by TaskIndex, then a child by node type, and the name
 * lookups scan that child's own children by text. pvAddRobotNode and pvAddExAxesNode build the
 * task subtrees; the first also loads application templates and imports the default process
 * template when the task lacks it. The options and save commands wrap their changes in undo steps,
 * and tab switches update m_ActiveProcTree, which ShowOptionsForms reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using ABB.Robotics.Math;
using ProcessPac.PathViews;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ppSupport = ProcessPac.ppSupport;
using Project = ABB.Robotics.RobotStudio.Project;
using TreeViewForms = ProcessPac.TreeViewForms;
using TreeViewNodeData = ProcessPac.TreeViewNodeData;

namespace ProcessPac.PathViews
{
	public partial class PpBrowser : UserControl
	{
		public void ShowOptionsForms()
		{
			// With no active tree there is no node to read a controller index from, so the options
			// dialog is not shown at all.
			if (m_ActiveProcTree == null) return;

			// The first top-level node of the active tree must carry a NodeBase Tag; its
			// ControllerIndex selects which station controller the options dialog edits.
			TreeViewNodeData.NodeBase nBase= (TreeViewNodeData.NodeBase)m_ActiveProcTree.Nodes[0].Tag;
			ObjectLogic.LgController LgController= new ObjectLogic.LgController(((Station)Project.ActiveProject).Irc5Controllers[nBase.ControllerIndex]);
			TreeViewForms.ucOptions uc= new TreeViewForms.ucOptions(LgController);
			FrmBase Frm= new FrmBase(uc, true, false, true);
			// The dialog is modal on the main window, and nothing is written to the controller
			// unless the user confirms with OK.
			if (Frm.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
			{
				// The undo step is named after the controller, so all writes below can be undone
				// as one step.
				string Name= "Options " + LgController.ShortName();
				UndoStepStart(Name);
				LgController.RealControllerMode= uc.RealControllerMode;
				// The two production manager values are written only when the dialog reports that
				// it offers them; otherwise only RealControllerMode changes.
				if (uc.HasProdManagerMsgBoxes == true)
				{
					LgController.SetNumValue(string.Empty, string.Empty, "nPmVcExecMode", uc.PmVcExecMode);
					LgController.SetNumValue("T_ROB1", string.Empty, "pmAutoReplyDelay", uc.PmAutoReplyDelay);
				}
				// UndoStepEnd uses the same Name passed to UndoStepStart, which pairs the two
				// calls.
				UndoStepEnd(Name, false);
			}
		}

                public void SaveAsProgramInVC()
                {
                        // Saving is refused while an undo or redo is running and while the menu
                        // system is inactive, so neither can trigger it.
                        if (_UndoActive == true)
                                return;
						
						if (_MenuSystemActive == false)
								return;

                        // With no virtual controller object there is nothing to save, and no undo
                        // step or progress bar is started.
                        if (MainClass.myVc!=null) {
						        string Name=ProcessPac.Properties.Resources.TOPMENU_ARCWELD_APPNAME + " Save As Program to VC";
						        UndoStepStart(Name);
                                // The undo step and progress bar start before the folder dialog,
                                // so every exit below must end both.
                                Helper.StartProgressBar();
                                //Select a folder for saving the program RAPID files
                                if (folderBrowserDialog1.ShowDialog() == DialogResult.Cancel)
                                {
                                        // A cancelled folder choice ends the undo step and stops
                                        // the progress bar before returning, leaving nothing open.
                                        UndoStepEnd(Name, false);
                                        Helper.StopProgressBar();
                                        return;
                                }
								
								// Program names are set on all tasks first; the save runs only
								// when that succeeds, and a failure is logged as an error.
								if (MainClass.myVc.SetProgramNameAllTasks())
								{
									MainClass.myVc.SaveAsProgramInAllMotionTasks(folderBrowserDialog1.SelectedPath);
								}
								else
									Helper.OutputLog(LogMessageSeverity.Error, Properties.Resources.TOPMENU_ARCWELD_APPNAME, Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": Failed to Save Program in VC");
						
								// Reached after success and after a logged failure alike, so the
								// undo step and progress bar are always closed.
								UndoStepEnd(Name, false);
                                Helper.StopProgressBar();
                        }
                }

                public void SaveProgramInVC()
                {
                        // Same guards as SaveAsProgramInVC: no save during undo activity or while
                        // the menu system is inactive.
                        if (_UndoActive == true)
                                return;
						
						if (_MenuSystemActive == false)
								return;

                        if (MainClass.myVc!=null) {
						        string Name=ProcessPac.Properties.Resources.TOPMENU_ARCWELD_APPNAME + " Save Program to VC";
						        UndoStepStart(Name);
                                Helper.StartProgressBar();
								
								// Differs from SaveAsProgramInVC only in asking no folder and
								// calling SaveProgramInAllMotionTasks without a path.
								if (MainClass.myVc.SetProgramNameAllTasks())
								{
									MainClass.myVc.SaveProgramInAllMotionTasks();
								}
								else
									Helper.OutputLog(LogMessageSeverity.Error, Properties.Resources.TOPMENU_ARCWELD_APPNAME, Properties.Resources.TOPMENU_ARCWELD_APPNAME + ": Failed to Save Program in VC");
						
						        // Ends the undo step and stops the progress bar whether or not the
						        // save ran.
						        UndoStepEnd(Name, false);
                                Helper.StopProgressBar();
						}
				}

		public TreeNode GetTemplateNode(int ControllerIndex, int TaskIndex, TreeViewNodeData.eNodeType NodeType)
		{
			// Tasks built by pvAddExAxesNode have no Templates node, so for them this returns null
			// before GetNodeByNodeType is reached.
			TreeNode Templates= GetTemplatesNode(ControllerIndex, TaskIndex);
			if (Templates == null)
				return null;
			return GetNodeByNodeType(Templates, NodeType);
		}

		public TreeNode GetTemplatesNode(int ControllerIndex, int TaskIndex)
		{
			return FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.Templates);
		}

		public TreeNode GetPartCycleNodeByName(int ControllerIndex, int TaskIndex, string PartName)
		{
			// Part names are matched by exact, case-sensitive node text among the direct children
			// of the PartCycles node; the first match wins.
			TreeNode PartCycles= FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.PartCycles);
			if (PartCycles != null)
			{
				for (int i=0; i<PartCycles.Nodes.Count; i++)
				{
					if (PartCycles.Nodes[i].Text == PartName)
						return PartCycles.Nodes[i];
				}
			}
			return null;
		}

		public TreeNode GetPartCyclesNode(int ControllerIndex, int TaskIndex)
		{
			return FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.PartCycles);
		}

		public TreeNode GetSetupCyclesNode(int ControllerIndex, int TaskIndex)
		{
			return FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.SetupCycles);
		}

		public TreeNode GetServiceCyclesNode(int ControllerIndex, int TaskIndex)
		{
			return FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.ServiceCycles);
		}

		public TreeNode GetSetupOrServiceNodeByName(int ControllerIndex, int TaskIndex, TreeViewNodeData.eNodeType NodeType, string PathName)
		{
			TreeNode SnSNode= null;
			// Only the singular types SetupCycle and ServiceCycle select a parent; any other
			// NodeType leaves SnSNode null and the method returns null.
			if (NodeType == TreeViewNodeData.eNodeType.SetupCycle)
				SnSNode= FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.SetupCycles);
			else if (NodeType == TreeViewNodeData.eNodeType.ServiceCycle)
				SnSNode= FindFirstTreeNodeWithType(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.ServiceCycles);
			
			if (SnSNode == null)
				return null;
			
			// Only direct children are compared, by exact node text, and the first match is
			// returned.
			foreach (TreeNode node in SnSNode.Nodes)
			{
				if (node.Text == PathName)
					return node;
			}
			return null;
		}

		public InstTemplates.Process PpApplicationTemplateByName(int ControllerIndex, int TaskIndex, string applicationTemplateName)
		{
			TreeNode ProcTemplates= GetTemplateNode(ControllerIndex, TaskIndex, TreeViewNodeData.eNodeType.ProcessTemplates);
			// A missing process templates node, or one with no children, yields null.
			if (ProcTemplates == null || ProcTemplates.Nodes.Count == 0)
				return null;
			// PTNode starts at the first child, so when no template has the requested name the
			// first one listed is returned instead of null.
			TreeNode PTNode= ProcTemplates.Nodes[0];
			foreach (TreeNode node in ProcTemplates.Nodes)
			{
				if (node.Text == applicationTemplateName)
				{
					PTNode= node;
					break;
				}
			}
			
			// The Tag is cast to NodeProcess, so every child of the process templates node must
			// carry that type or null.
			TreeViewNodeData.NodeProcess Nproc= (TreeViewNodeData.NodeProcess)PTNode.Tag;
			if (Nproc == null)
				return null;
			return Nproc.Process;
		}

		/// <summary>
		/// Every child of ParentNode must carry a NodeBase Tag. ParentNode must not be null, so
		/// GetTemplateNode returns null itself when GetTemplatesNode found nothing.
		/// </summary>
		private TreeNode GetNodeByNodeType(TreeNode ParentNode, TreeViewNodeData.eNodeType NodeType)
		{
			// Only direct children are checked, in tree order, and the first with a matching type
			// wins.
			foreach (TreeNode node in ParentNode.Nodes)
			{
				if (((TreeViewNodeData.NodeBase)node.Tag).NodeType == NodeType)
					return node;
			}
			return null;
		}

		/// <summary>
		/// Each tab's Tag must hold a boxed int and each tab's first control must be a TreeView.
		/// Example: controller 1, task 0, PartCycles finds the tab tagged 1, its first Robot node
		/// with TaskIndex 0, then that node's child tagged PartCycles.
		/// </summary>
		private TreeNode FindFirstTreeNodeWithType(int ControllerIndex, int TaskIndex, TreeViewNodeData.eNodeType NodeType)
		{
			TabPage tp= null;
			TreeNode TaskNode= null;
			
			//Find the TreeView node associate with the controller with this index
			for (int i=0; i<tabContrl.TabPages.Count; i++)
			{
				tp= tabContrl.TabPages[i];
				// The loop stops at the tab whose Tag equals the controller index; with no tabs tp
				// stays null and the method returns null.
				if ((int)tp.Tag == ControllerIndex)
					break;
			}
			if (tp != null)
			{
				TreeView tv = (TreeView)tp.Controls[0];
				for (int i=0; i<tv.Nodes.Count; i++)
				{
					TreeViewNodeData.NodeBase nb= (TreeViewNodeData.NodeBase)tv.Nodes[i].Tag;
					// Only Robot nodes are task nodes; pvAddRobotNode and pvAddExAxesNode both tag
					// their task node with this type.
					if (nb.NodeType == TreeViewNodeData.eNodeType.Robot && nb.TaskIndex == TaskIndex)
					{
						TaskNode= tv.Nodes[i];
						break;
					}
				}
			}
			if (TaskNode != null)
			{
				for (int i=0; i<TaskNode.Nodes.Count; i++)
				{
					// Each child of the task node needs a NodeBase Tag; a child without one makes
					// the cast fail.
					if (((TreeViewNodeData.NodeBase)(TaskNode.Nodes[i].Tag)).NodeType == NodeType)
						return TaskNode.Nodes[i];
				}
			}
			return null;
		}

		private void CleanUpUsedForms()
		{
		}

		private void HideModalForms()
		{
		}

		/// <summary>
		/// Disposes the designer components container, which owns the image list, tooltip and both
		/// timers, before the base control cleans up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// True when parentNode is any ancestor of childNode, not only its direct parent, compared
		/// by reference. A node is not its own child. Example: for A with child B with child C,
		/// asking (A, C) checks C.Parent = B, moves to B, then finds B.Parent = A and returns true.
		/// </summary>
		private bool pvIsNodeAChildNode(TreeNode parentNode, TreeNode childNode)
		{
			if (childNode == null)
				return false;
			while (childNode.Parent != null)
			{
				if ((object)parentNode == (object)childNode.Parent)
					return true;
				childNode= childNode.Parent;
			}
			return false;
		}

		private void RestoreVisibility()
		{
			// With no station there are no controllers to walk, so nothing is restored.
			Station UsedStation= Helper.GetStation();

			if (UsedStation == null)
			    return;

            // Every task of every controller in the station is wrapped in an LgTask and restored,
            // whether or not it appears in the tree.
            for (int c= 0; c < UsedStation.Irc5Controllers.Count; c++)
	        {
		        RsIrc5Controller Cont = UsedStation.Irc5Controllers[c];
		        for (int t= 0; t < Cont.Tasks.Count; t++)
		        {
                    ObjectLogic.LgTask MyTask= new ProcessPac.ObjectLogic.LgTask(Cont.Tasks[t]);
                    MyTask.RestoreVisibility();
		        }
	        }
		}

		/// <summary>
		/// Designer-built layout: a tab control anchored on all four sides above a menu strip
		/// docked at the bottom, an image list loaded from the resources, and a refresh timer with
		/// a 500 ms interval. The tab control's index change handler is wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PpBrowser));
			this.tabContrl = new System.Windows.Forms.TabControl();
			this.Contrl1 = new System.Windows.Forms.TabPage();
			this.ilNodes = new System.Windows.Forms.ImageList(this.components);
			this.m_Menu = new System.Windows.Forms.ContextMenu();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tiDataChangeSupervision = new System.Windows.Forms.Timer(this.components);
			this.tiDoRefreshOperations = new System.Windows.Forms.Timer(this.components);
            this.m_MenuStrip = new System.Windows.Forms.MenuStrip();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tabContrl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabContrl
            // 
            this.tabContrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabContrl.Controls.Add(this.Contrl1);
            this.tabContrl.Location = new System.Drawing.Point(0, 0);
            this.tabContrl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.tabContrl.Name = "tabContrl";
            this.tabContrl.SelectedIndex = 0;
            this.tabContrl.Size = new System.Drawing.Size(312, 509);
            this.tabContrl.TabIndex = 0;
            this.tabContrl.SelectedIndexChanged += new System.EventHandler(this.tabContrl_SelectedIndexChanged);
            // 
            // Contrl1
            // 
            this.Contrl1.Location = new System.Drawing.Point(4, 22);
            this.Contrl1.Name = "Contrl1";
            this.Contrl1.Size = new System.Drawing.Size(304, 483);
            this.Contrl1.TabIndex = 0;
            this.Contrl1.Text = "Controller1";
            // 
            // ilNodes
            // 
            this.ilNodes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilNodes.ImageStream")));
            this.ilNodes.TransparentColor = System.Drawing.Color.Transparent;
            this.ilNodes.Images.SetKeyName(0, "");
            this.ilNodes.Images.SetKeyName(1, "");
            this.ilNodes.Images.SetKeyName(2, "");
            this.ilNodes.Images.SetKeyName(3, "");
            this.ilNodes.Images.SetKeyName(4, "");
            this.ilNodes.Images.SetKeyName(5, "");
            this.ilNodes.Images.SetKeyName(6, "");
            this.ilNodes.Images.SetKeyName(7, "");
            this.ilNodes.Images.SetKeyName(8, "");
            this.ilNodes.Images.SetKeyName(9, "");
            this.ilNodes.Images.SetKeyName(10, "");
            this.ilNodes.Images.SetKeyName(11, "");
            this.ilNodes.Images.SetKeyName(12, "");
            this.ilNodes.Images.SetKeyName(13, "");
            this.ilNodes.Images.SetKeyName(14, "");
            this.ilNodes.Images.SetKeyName(15, "");
            this.ilNodes.Images.SetKeyName(16, "");
            this.ilNodes.Images.SetKeyName(17, "");
            this.ilNodes.Images.SetKeyName(18, "");
            this.ilNodes.Images.SetKeyName(19, "");
            this.ilNodes.Images.SetKeyName(20, "");
            this.ilNodes.Images.SetKeyName(21, "");
            this.ilNodes.Images.SetKeyName(22, "");
            this.ilNodes.Images.SetKeyName(23, "");
            this.ilNodes.Images.SetKeyName(24, "");
            this.ilNodes.Images.SetKeyName(25, "");
            this.ilNodes.Images.SetKeyName(26, "");
            this.ilNodes.Images.SetKeyName(27, "");
            // 
            // tiDoRefreshOperations
            // 
            this.tiDoRefreshOperations.Interval = 500;
            // 
            // m_MenuStrip
            // 
            this.m_MenuStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_MenuStrip.Location = new System.Drawing.Point(0, 512);
            this.m_MenuStrip.Name = "m_MenuStrip";
            this.m_MenuStrip.Size = new System.Drawing.Size(312, 24);
            this.m_MenuStrip.TabIndex = 1;
            this.m_MenuStrip.Text = "menuStrip1";
            // 
            // PpBrowser
            // 
            this.Controls.Add(this.tabContrl);
            this.Controls.Add(this.m_MenuStrip);
            this.Name = "PpBrowser";
            this.Size = new System.Drawing.Size(312, 536);
            this.tabContrl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void tabContrl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clears the path view lists before switching, so entries from the previously shown
			// controller do not stay listed.
			if (m_PathView != null)
				m_PathView.ItemListsClear();

            SetActiveProcTree(tabContrl.SelectedIndex);
		}

		private void SetActiveProcTree(int TabIndex)
		{
			// An out-of-range index, including -1 when no tab is selected, or the tab of a
			// controller with no tasks, which holds no tree view, leaves no active tree.
			// ShowOptionsForms then does nothing.
			if (TabIndex >= 0 && TabIndex < tabContrl.TabPages.Count && tabContrl.TabPages[TabIndex].Controls.Count > 0)
			{
				// The tab's first control is taken as its tree view, the same assumption
				// FindFirstTreeNodeWithType makes.
				m_ActiveProcTree= (TreeView)(tabContrl.TabPages[TabIndex].Controls[0]);
				// Selection resets to the tree's top visible node before ShowActiveNodeInStation
				// runs.
				m_ActiveProcTree.SelectedNode= m_ActiveProcTree.TopNode;
			    ShowActiveNodeInStation();
			}
			else
				m_ActiveProcTree= null;
		}

        /// <summary>
        /// Only Robot top-level nodes are walked. EnsureVisible expands each parent and scrolls the
        /// node into view, so afterwards all part, setup and service cycle nodes and the process
        /// paths under part cycles are expanded to, and the tree is left scrolled toward the last
        /// one.
        /// </summary>
        private void ShowPathNodes(TreeView TreeObj)
        {
            //Show all path nodes
            for (int t = 0; t < TreeObj.Nodes.Count; t++)
            {
                if (NodeType(TreeObj.Nodes[t]) == TreeViewNodeData.eNodeType.Robot)
                {
                    TreeNode TaskNode = TreeObj.Nodes[t];
                    for (int i = 0; i < TaskNode.Nodes.Count; i++)
                    {
                        // Children of other types, such as Templates, are skipped; within each
                        // cycle group only children of the matching singular type are made
                        // visible.
                        if (NodeType(TaskNode.Nodes[i]) == TreeViewNodeData.eNodeType.PartCycles)
                        {
                            TreeNode PartCycles = TaskNode.Nodes[i];
                            for (int p = 0; p < PartCycles.Nodes.Count; p++)
                            {
                                if (NodeType(PartCycles.Nodes[p]) == TreeViewNodeData.eNodeType.PartCycle)
                                {
                                    TreeNode PPart = PartCycles.Nodes[p];
                                    PPart.EnsureVisible();
                                    for (int pp = 0; pp < PPart.Nodes.Count; pp++)
                                    {
                                        if (NodeType(PPart.Nodes[pp]) == TreeViewNodeData.eNodeType.ProcessPath)
                                        {
                                            PPart.Nodes[pp].EnsureVisible();
                                        }
                                    }
                                }
                            }
                        }
                        else if (NodeType(TaskNode.Nodes[i]) == TreeViewNodeData.eNodeType.SetupCycles)
                        {
                            TreeNode SetupProcs = TaskNode.Nodes[i];
                            for (int p = 0; p < SetupProcs.Nodes.Count; p++)
                            {
                                if (NodeType(SetupProcs.Nodes[p]) == TreeViewNodeData.eNodeType.SetupCycle)
                                {
                                    SetupProcs.Nodes[p].EnsureVisible();
                                }
                            }
                        }
                        else if (NodeType(TaskNode.Nodes[i]) == TreeViewNodeData.eNodeType.ServiceCycles)
                        {
                            TreeNode ServiceProcs = TaskNode.Nodes[i];
                            for (int p = 0; p < ServiceProcs.Nodes.Count; p++)
                            {
                                if (NodeType(ServiceProcs.Nodes[p]) == TreeViewNodeData.eNodeType.ServiceCycle)
                                {
                                    ServiceProcs.Nodes[p].EnsureVisible();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every node passed in must carry a NodeBase Tag; a null Tag or one of another type makes
        /// the cast or member access throw.
        /// </summary>
        private TreeViewNodeData.eNodeType NodeType(TreeNode Node)
        {
            return ((TreeViewNodeData.NodeBase)Node.Tag).NodeType;
        }

        #region Add Controller Node procedures
        /// <summary>
        /// Builds one task subtree: the task node, a Templates node with process, geometry, search
        /// and tool template groups, then the part, setup and service cycle groups, and adds it to
        /// tv last.
        /// </summary>
        private void pvAddRobotNode(TreeView tv, int ContrIndex, int TaskIndex, int PathViewListIndex)
        {
            Station UsedStation = (Station)(Project.ActiveProject);
            RsTask TaskObj = UsedStation.Irc5Controllers[ContrIndex].Tasks[TaskIndex];
            ProcessPac.ObjectLogic.LgTask MyTask = new ObjectLogic.LgTask(TaskObj);

            CAPI.PpRsControllerInfo RsCont = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ContrIndex);
            // When the virtual controller or its task info cannot be found, the method returns
            // before touching the task or adding any node.
            if (RsCont == null)
                return;

            CAPI.PpRsTaskInfo TaskInfo = RsCont.FindPpRsTaskInfo(TaskIndex);
            if (TaskInfo == null)
                return;

            MyTask.ValidateGoHomepath();
            MyTask.StorePathProceduresCount(); //To avoid loading procedures from the template only.

            //Filling in the TreeView directly (avoid parsing other ways)
            TreeViewNodeData.NodeBase tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.Robot, ContrIndex, TaskIndex, PathViewListIndex);
            // Node text is the task name followed by its mechanism name in parentheses.
            tb.NodeText = ((ProjectObject)TaskObj).Name + " (" + ((ProjectObject)(TaskObj.Mechanism)).Name + ")";
            TreeNode TaskNode = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            TaskNode.Tag = tb;

            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.Templates, ContrIndex, TaskIndex, PathViewListIndex);
            TreeNode Templates = new TreeNode(Properties.Resources.BROWSER_TEMPLATES, tb.ImageIndex, tb.ImageIndex);
            Templates.Tag = tb;
            TaskNode.Nodes.Add(Templates);

            //Application templates
            TreeViewNodeData.NodeProcesses tb2 = new TreeViewNodeData.NodeProcesses(ContrIndex, TaskIndex, PathViewListIndex, 0);
            tb2.NodeText = Properties.Resources.BROWSER_PROCESS_TEMPLATES;
            TreeNode PTemplates = new TreeNode(tb2.NodeText, tb2.ImageIndex, tb2.ImageIndex);
            PTemplates.Tag = tb2;
            // Templates are loaded into PTemplates before it is attached; if the default template
            // cannot be provided, the group stays empty.
            pvLoadApplicationTemplates(PTemplates, ContrIndex, TaskIndex, PathViewListIndex, TaskInfo);
            Templates.Nodes.Add(PTemplates);

            //Geometry templates
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.GeometryTemplates, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_GEOMETRY_TEMPLATES;
            TreeNode GeoTemplates = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            GeoTemplates.Tag = tb;
            AddGeometryTemplates(GeoTemplates, ContrIndex, TaskIndex, PathViewListIndex);
            Templates.Nodes.Add(GeoTemplates);

            //Search templates
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.SearchTemplates, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_SEARCH_TEMPLATES;
            TreeNode STemplates = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            STemplates.Tag = tb;
            pvAddSearchTemplatesNodes(STemplates, ContrIndex, TaskIndex, PathViewListIndex);
            Templates.Nodes.Add(STemplates);

            //Tool templates
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.ToolTemplates, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_TOOL_PROPERTIES;
            TreeNode ToolTemplates = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            ToolTemplates.Tag = tb;
            AddToolTemplates(ToolTemplates, ContrIndex, TaskIndex, PathViewListIndex);
            Templates.Nodes.Add(ToolTemplates);

            //Part cycles
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.PartCycles, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_PART_CYCLES;
            TreeNode Proc = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            Proc.Tag = tb;
            // Part cycles come from the task's saved data; when none are saved the group node is
            // still added, empty.
            ProcessPac.ObjectLogic.PpPartCycles PProcs = MyTask.SavedPartCycles;
            if (PProcs != null)
            {
                AddPartCycles(PProcs.Cycles, Proc, ContrIndex, TaskIndex, PathViewListIndex);
            }
            // The part, setup and service groups hang directly under the task node, where
            // FindFirstTreeNodeWithType looks for them.
            TaskNode.Nodes.Add(Proc);

            //Setup cycles
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.SetupCycles, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_SETUP_PROCEDURES;
            TreeNode Setup = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            Setup.Tag = tb;
            AddSetupCycles(Setup, ContrIndex, TaskIndex, PathViewListIndex);
            TaskNode.Nodes.Add(Setup);

            //Service cycles
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.ServiceCycles, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_SERVICE_PROCEDURES;
            TreeNode Service = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            Service.Tag = tb;
            AddServiceCycles(Service, ContrIndex, TaskIndex, PathViewListIndex);
            TaskNode.Nodes.Add(Service);

            //Add the task node to the TreeView.
            tv.Nodes.Add(TaskNode);
        }

        /// <summary>
        /// Builds a task subtree without the Templates branch, so template lookups return null for
        /// these tasks; it holds only the part, setup and service cycle groups.
        /// </summary>
        private void pvAddExAxesNode(TreeView tv, int ContrIndex, int TaskIndex, int PathViewListIndex)
        {
            Station UsedStation = (Station)(Project.ActiveProject);
            RsTask TaskObj = UsedStation.Irc5Controllers[ContrIndex].Tasks[TaskIndex];
            ProcessPac.ObjectLogic.LgTask MyTask = new ObjectLogic.LgTask(TaskObj);
            MyTask.StorePathProceduresCount(); //To avoid loading procedures from the template only.

            MyTask.ValidateGoHomepath();

            // _AddedPathProcedures is replaced by an empty table each time this method runs.
            _AddedPathProcedures = new Hashtable();

            //Filling in the TreeView directly (avoid parseing other ways)
            TreeViewNodeData.NodeBase tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.Robot, ContrIndex, TaskIndex, PathViewListIndex);
            // Node text is the task name followed by MechUnitsAsText in parentheses instead of a
            // single mechanism name.
            tb.NodeText = ((ProjectObject)TaskObj).Name + " (" + MyTask.MechUnitsAsText + ")";
            TreeNode TaskNode = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            TaskNode.Tag = tb;

            //Part cycles
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.PartCycles, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_PART_CYCLES;
            TreeNode Proc = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            Proc.Tag = tb;
            ProcessPac.ObjectLogic.PpPartCycles PProcs = MyTask.SavedPartCycles;
            if (PProcs != null)
            {
                AddPartCycles(PProcs.Cycles, Proc, ContrIndex, TaskIndex, PathViewListIndex);
            }
            TaskNode.Nodes.Add(Proc);

            //Setup cycles
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.SetupCycles, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_SETUP_PROCEDURES;
            TreeNode Setup = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            Setup.Tag = tb;
            AddSetupCycles(Setup, ContrIndex, TaskIndex, PathViewListIndex);
            TaskNode.Nodes.Add(Setup);

            //Service cycles
            tb = new TreeViewNodeData.NodeBase(TreeViewNodeData.eNodeType.ServiceCycles, ContrIndex, TaskIndex, PathViewListIndex);
            tb.NodeText = Properties.Resources.BROWSER_SERVICE_PROCEDURES;
            TreeNode Service = new TreeNode(tb.NodeText, tb.ImageIndex, tb.ImageIndex);
            Service.Tag = tb;
            AddServiceCycles(Service, ContrIndex, TaskIndex, PathViewListIndex);
            TaskNode.Nodes.Add(Service);

            //Add the task node to the TreeView.
            tv.Nodes.Add(TaskNode);
        }

        private void pvLoadApplicationTemplates(TreeNode Templates, int ControllerIndex, int TaskIndex, int PathViewListIndex, CAPI.PpRsTaskInfo TaskInfo)
        {
            // Wraps the same station task as the caller, looked up again from the active project
            // by controller and task index.
            ProcessPac.ObjectLogic.LgTask MyTask = new ObjectLogic.LgTask((RsTask)(((Station)Project.ActiveProject).Irc5Controllers[ControllerIndex].Tasks[TaskIndex]));

            //Find the process templates for the application.
            ArrayList procNameList = MyTask.GetNamesForAllPpApplicationTemplates();

            bool templateFound;
            // When the default process template is missing and cannot be imported and validated,
            // no application template node is added.
            if (!pvLoadDefaultProcessTemplates(MyTask, procNameList, TaskInfo, out templateFound)) return;
            // After a successful import the default template is now in the task, so the names are
            // read again.
            if (templateFound) procNameList = MyTask.GetNamesForAllPpApplicationTemplates();
            // ArrayList.Sort orders the names with the default string comparer.
            procNameList.Sort();
            // The default template is added first, ahead of the sorted names, and only if it is
            // valid.
            InstTemplates.Process proc = new InstTemplates.Process(MyTask.Task, ppSupport.AppSettings.Global.DefaultProcessTemplate);
            if (proc.Valid)
                pvAddApplicationTemplateNode(Templates, ControllerIndex, TaskIndex, PathViewListIndex, proc);
            for (int i = 0; i < procNameList.Count; i++)
            {
                // The default is skipped here so it appears once. Example: with default D and
                // sorted names C, D, W, the nodes become D, C, W.
                if ((string)procNameList[i] == ppSupport.AppSettings.Global.DefaultProcessTemplate)
                    continue;
                InstTemplates.Process p = new InstTemplates.Process(MyTask.Task, (string)procNameList[i]);
                // Templates that are not valid are left out of the tree without any message.
                if (p.Valid)
                    pvAddApplicationTemplateNode(Templates, ControllerIndex, TaskIndex, PathViewListIndex, p);
            }
        }

        /// <summary>
        /// Returns true when the default template is already present or was imported and validated;
        /// TemplateAddedAndValid is true only for a fresh import.
        /// </summary>
        private bool pvLoadDefaultProcessTemplates(ObjectLogic.LgTask LgTask, ArrayList PpProcessesList, CAPI.PpRsTaskInfo TaskInfo, out bool TemplateAddedAndValid)
        {
            TemplateAddedAndValid = false;
            if (!PpProcessesList.Contains(ppSupport.AppSettings.Global.DefaultProcessTemplate))
            {
                // Any leftover copy of the default template is deleted before importing, so the
                // import starts from none.
                LgTask.DeleteApplicationTempate(ppSupport.AppSettings.Global.DefaultProcessTemplate);
                // The definitions file is the default template name plus .xml inside
                // cProcTemplateRsProcDefDirectory.
                if (LgTask.ImportRsProcessDefinitions(ppSupport.AppSettings.cProcTemplateRsProcDefDirectory + "\\" +
                    ppSupport.AppSettings.Global.DefaultProcessTemplate + ".xml", false))
                {
                    InstTemplates.Process proc = new InstTemplates.Process(LgTask.Task, ppSupport.AppSettings.Global.DefaultProcessTemplate);
                    // Init runs only on a valid process, and Validate only after Init succeeds.
                    if (proc.Valid && proc.Init(LgTask.Task))
                    {
                        if (proc.Validate(LgTask.Task))
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ((ProjectObject)LgTask.Task).Name + " " + Properties.Resources.OUTPUT_ImportedProcessTemplate + ":", ppSupport.AppSettings.Global.DefaultProcessTemplate);
                            TemplateAddedAndValid = true;
                        }
                        else
                        {
                            // A failed validation passes proc.ErrorMessage to a UserMessage; the
                            // flag stays false, so the template is then removed.
                            new OtherForms.UserMessage(((ProjectObject)LgTask.Task).Name + " " + Properties.Resources.OUTPUT_ImportingDefaultProcessTemplate, proc.ErrorMessage);
                        }
                    }
                }
                // Reached after a failed import, a failed Init or a failed Validate; the partial
                // template is deleted and false is returned.
                if (!TemplateAddedAndValid)
                {
                    //If we failed to import and load a version of the default process template we must delete
                    //the process from the program.
                    LgTask.DeleteApplicationTempate(ppSupport.AppSettings.Global.DefaultProcessTemplate);
                    return false;
                }
            }
            return true;
        }

        #endregion


    }
}
