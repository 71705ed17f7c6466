/*
 * Handles user actions on the procedure tree: context-menu commands (delete path, toggle
 * visibility, rename, task and part properties), label edits, opening nodes by double-click or
 * Return, mouse selection, and drag-and-drop moves of path procedures. Most handlers read the
 * controller and task indices from the NodeBase stored in the node's Tag to reach the RsTask,
 * usually through an LgTask wrapper. Changes are wrapped in a named UndoStepStart/UndoStepEnd
 * pair, and the task's part cycles are saved from the PartCycles root node found by
 * FindFirstTreeNodeWithType. Mouse handlers share _MouseIsDown, and drag handlers share
 * _DragActive and _DropDestNode.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

using ProcessPac.ObjectLogic;
using ProcessPac.OtherForms;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using ProcessPac.TreeViewNodeData;
using ProcessPac.TreeViewUserControls;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Linq;
using RapidDataType = ABB.Robotics.RobotStudio.Stations.RapidDataType;

namespace ProcessPac.PathViews
{
    public partial class PpBrowser : System.Windows.Forms.UserControl
    {
        #region RefreshModelTree

        /// <summary>
        /// Deletes the selected path procedure after a Yes/No confirmation. If the user answers No,
        /// nothing changes and no undo step is opened.
        /// </summary>
        private void mnuRemovePathNode_Click(object sender, System.EventArgs e)
        {
            // Clears the context menu's items before acting, as the other menu handlers here also
            // do.
            m_Menu.MenuItems.Clear();
            TreeNode ActiveNode = m_ActiveProcTree.SelectedNode;
            NodeBase nodeBase = (NodeBase)ActiveNode.Tag;
            string pathProcName = nodeBase.NodeText;
            UserMessage pathMsg = new UserMessage(pathProcName, UserMessage.eType.DeletePath);
            if (pathMsg.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // Wraps the RsTask at the node's controller and task index in an LgTask.
                LgTask logTask = new LgTask(((Station)Project.ActiveProject).Irc5Controllers[nodeBase.ControllerIndex].Tasks[nodeBase.TaskIndex]);
                // The PartCycles root is found before the tree is changed; it is used at the end
                // to save the part cycles.
                TreeNode partParentNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.PartCycles);
                // Selection moves to the parent first, and the removal below calls
                // SelectedNode.Nodes.Remove. The removal therefore depends on this step having
                // made the parent the selected node.
                m_ActiveProcTree.SelectedNode = ActiveNode.Parent;
                ShowActiveNodeInStation();
                string undoStepName = logTask.Task.Name + " " + "Delete Path" + ": " + nodeBase.NodeText;
                UndoStepStart(undoStepName);
                m_ActiveProcTree.SelectedNode.Nodes.Remove(ActiveNode);
                // Removes the call instruction keyed by the procedure name, then the procedure
                // itself.
                logTask.RemoveProcCallInstructionPrivateKey(pathProcName);
                logTask.RemovePathProcedure(pathProcName, false);
                m_ActiveProcTree.Refresh();
                // Scans the remaining path procedures for instructions whose display name, with
                // trailing spaces trimmed, equals the deleted procedure's name, and removes each
                // such call.
                foreach (RsPathProcedure rsPathProcedure in logTask.Task.PathProcedures)
                {
                    if (rsPathProcedure.Instructions != null)
                    {
                        for (int i = 0; i < rsPathProcedure.Instructions.Count; i++)
                        {
                            if (rsPathProcedure.Instructions[i].DisplayName.TrimEnd().Equals(pathProcName))
                            {
                                rsPathProcedure.Instructions.Remove(rsPathProcedure.Instructions[i]);
                                // Steps back after a removal so the element that shifted into
                                // index i is still checked. For example, with matches at 2 and 3,
                                // removing 2 moves the old 3 to index 2, and the decrement makes
                                // the loop test index 2 again.
                                i--;
                                // One warning is logged for each removed call.
                                Helper.OutputLog(LogMessageSeverity.Warning, Resources.Ribbon_Tab_ArcWeld, "The Procedure Call: " + pathProcName + " is deleted from Paths where it has been used"); // Here - make a note for the user
                            }
                        }
                    }
                }
                // Views are refreshed only when a PathView exists.
                if (PathView != null)
                {
                    PathView.RefreshAllViews();
                }
                // The go-home path is validated, then the changed tree is saved under the root
                // found before the deletion.
                logTask.ValidateGoHomepath();
                logTask.SavePartCycles(partParentNode);
                UndoStepEnd(undoStepName, false);
            }
        }

        /// <summary>
        /// Flips the selected path's visibility inside an undo step. If the path is visible and not
        /// open, SelectPath gets false as its second argument; if it is not visible and not open,
        /// it gets true. If the path is open, only the tree node is updated.
        /// </summary>
        private void mnuShowPath_Click(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            NodePath nodePath = (NodePath)m_ActiveProcTree.SelectedNode.Tag;
            RsTask rsTask = ((Station)Project.ActiveProject).Irc5Controllers[nodePath.ControllerIndex].Tasks[nodePath.TaskIndex];
            string undoStepName = rsTask.Name + " " + "Set Visible" + ": " + nodePath.NodeText;
            UndoStepStart(undoStepName);
            if (nodePath.LgPath.IsPathVisible && !nodePath.PathIsOpen)
            {
                nodePath.SelectPath(false, false);
            }
            else if (!nodePath.PathIsOpen)
            {
                nodePath.SelectPath(false, true);
            }
            nodePath.UpdateTreeNode(m_ActiveProcTree.SelectedNode, false);
            UndoStepEnd(undoStepName, false);
            m_Menu.MenuItems.Clear();
        }

        /// <summary>
        /// Turns on LabelEdit and starts editing the selected node. ActiveProcTree_AfterLabelEdit
        /// turns LabelEdit off again, so labels can be edited only through this menu entry.
        /// </summary>
        private void mnuRenameNode_Click(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            NodeBase nodeBase = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
            m_ActiveProcTree.LabelEdit = true;
            m_ActiveProcTree.SelectedNode.BeginEdit();
            m_Menu.MenuItems.Clear();
        }

        /// <summary>
        /// Applies a finished label edit according to the node type. In WinForms, e.Label is null
        /// when the edit is cancelled or the text is left unchanged; in that case the edit is
        /// cancelled and nothing is saved.
        /// </summary>
        private void ActiveProcTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            // Resets LabelEdit at once so that later clicks do not start another edit.
            m_ActiveProcTree.LabelEdit = false;
            if (!(e.Label is null))
            {
                NodeBase nodeBase = (NodeBase)e.Node.Tag;
                LgTask logTask = new LgTask(((Station)Project.ActiveProject).Irc5Controllers[nodeBase.ControllerIndex].Tasks[nodeBase.TaskIndex]);
                // The undo step name holds both the old text and the new label.
                string undoStepName = logTask.Task.Name + " " + Resources.BROWSER_POPUPMENU_RENAME + ": " + e.Node.Text + " - " + e.Label;
                UndoStepStart(undoStepName);
                TreeNode rootNode;
                switch (nodeBase.NodeType)
                {
                    // A part cycle rename is always accepted. The procedure takes the new name and
                    // a module name of "m" plus that name, so "Door" gives module "mDoor". Each
                    // child path's module name is then reset through SetDefaultModuleName.
                    case eNodeType.PartCycle:
                        e.Node.EndEdit(false);
                        e.Node.Text = e.Label;
                        nodeBase.NodeText = e.Label;
                        NodePartCycle nodePartCycle = (NodePartCycle)e.Node.Tag;
                        nodePartCycle.LgPartCycleProc.Path.Name = nodePartCycle.NodeText;
                        nodePartCycle.LgPartCycleProc.Path.ModuleName = "m" + nodePartCycle.NodeText;
                        for (int i = 0; i < e.Node.Nodes.Count; i++)
                        {
                            TreeNode node = e.Node.Nodes[i];
                            logTask.SetDefaultModuleName(node);
                        }
                        break;
                    // A process template keeps the new label only if Process.Rename succeeds;
                    // otherwise CancelEdit restores the old text.
                    case eNodeType.ProcessTemplate:
                        NodeProcess nodeProcess = (NodeProcess)e.Node.Tag;
                        if (nodeProcess.Process.Rename(logTask.Task, e.Label))
                        {
                            e.Node.EndEdit(false);
                            e.Node.Text = e.Label;
                            nodeProcess.NodeText = e.Label;
                        }
                        else
                        {
                            e.CancelEdit = true;
                        }
                        break;
                    case eNodeType.ProcessPath:
                    case eNodeType.ServiceCycle:
                    case eNodeType.SetupCycle:
                        // RenamePath takes the new name first and the current name second; on
                        // failure the edit is cancelled.
                        if (logTask.RenamePath(e.Label, nodeBase.NodeText))
                        {
                            e.Node.EndEdit(false);
                            e.Node.Text = e.Label;
                            nodeBase.NodeText = e.Label;
                        }
                        else
                        {
                            e.CancelEdit = true;
                        }
                        break;
                    case eNodeType.ProcessSection:
                        // Section name cannot changed by user
                        e.CancelEdit = true;
                        break;
                    // Other node types change only the tree text and NodeText, without touching
                    // station data.
                    default:
                        e.Node.EndEdit(false);
                        e.Node.Text = e.Label;
                        nodeBase.NodeText = e.Label;
                        break;
                }
                // Part cycles are saved and the undo step is closed for every non-null label,
                // including the cases where a type-specific rename cancelled the edit.
                rootNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.PartCycles);
                logTask.SavePartCycles(rootNode);
                UndoStepEnd(undoStepName, false);
            }
            else
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Opens or shows properties for the selected node according to its type. Container nodes
        /// such as ServiceCycles and ToolTemplates do nothing, and a part cycle opens only when it
        /// has child paths.
        /// </summary>
        private void m_ActiveProcTree_DoubleClick(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            if (m_ActiveProcTree.SelectedNode is null) return;
            switch ((m_ActiveProcTree.SelectedNode.Tag as NodeBase).NodeType)
            {
                case eNodeType.ServiceCycles:
                case eNodeType.SetupCycles:
                case eNodeType.SearchSequence:
                case eNodeType.ToolTemplates:
                    break;
                case eNodeType.PartCycle:
                    if (m_ActiveProcTree.SelectedNode.Nodes.Count <= 0)
                    {
                        break;
                    }
                    pvOpenSelectedNode();
                    break;
                case eNodeType.ProcessPath:
                case eNodeType.ProcessSection:
                case eNodeType.ServiceCycle:
                case eNodeType.SetupCycle:
                    pvOpenSelectedNode();
                    break;
                case eNodeType.ProcessTemplate:
                    ShowProcessProperties();
                    break;
                case eNodeType.ToolTemplate:
                    ShowToolProperties();
                    break;
                default:
                    break;
            }
        }

        

        private void m_ActiveProcTree_GotFocus(object sender, System.EventArgs e)
        {

        }

        private void m_ActiveProcTree_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// With either mouse button, selects the node under the cursor so that the context menu and
        /// dragging act on it. _MouseIsDown is set only when a node was hit, so MouseUp reacts only
        /// to presses that started on a node. Exceptions here are caught and ignored.
        /// </summary>
        private void m_ActiveProcTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right || e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                try
                {
                    TreeNode ActiveNode = m_ActiveProcTree.GetNodeAt(e.X, e.Y);
                    if (ActiveNode != null)
                    {
                        m_ActiveProcTree.SelectedNode = ActiveNode;
                        _MouseIsDown = true;
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// A right-button release shows m_Menu at the cursor. A left-button release clears
        /// _DragActive, which resets the state used by DragEnter. _MouseIsDown is always cleared
        /// after either case.
        /// </summary>
        private void m_ActiveProcTree_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (_MouseIsDown)
            {
                if (e.Button == MouseButtons.Right)
                {
                    m_Menu.Show(m_ActiveProcTree, new Point(e.X, e.Y));
                }
                else if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    _DragActive = false;

                }
                _MouseIsDown = false;
            }
        }

        /// <summary>
        /// Pressing Return applies the same per-type dispatch as double-click, using the
        /// SelectedNodeType property.
        /// </summary>
        private void m_ActiveProcTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (m_ActiveProcTree == null) return;
                if (m_ActiveProcTree.SelectedNode is null) return;
                switch (this.SelectedNodeType)
                {
                    case eNodeType.ServiceCycles:
                    case eNodeType.SetupCycles:
                    case eNodeType.SearchSequence:
                    case eNodeType.ToolTemplates:
                        break;
                    case eNodeType.PartCycle:
                        if (m_ActiveProcTree.SelectedNode.Nodes.Count <= 0)
                        {
                            break;
                        }
                        pvOpenSelectedNode();
                        break;
                    case eNodeType.ProcessPath:
                    case eNodeType.ProcessSection:
                    case eNodeType.ServiceCycle:
                    case eNodeType.SetupCycle:
                        pvOpenSelectedNode();
                        break;
                    case eNodeType.ProcessTemplate:
                        ShowProcessProperties();
                        break;
                    case eNodeType.ToolTemplate:
                        ShowToolProperties();
                        break;
                    default:
                        break;
                }
            }
        }

        
        /// <summary>
        /// Updates the ribbon commands for the new selection's node type and shows the node in the
        /// station. This depends on SelectedNode being set, which it is after a selection.
        /// </summary>
        private void m_ActiveProcTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            MainClass.UpdateRibbonCmdByBrowser((m_ActiveProcTree.SelectedNode.Tag as NodeBase).NodeType);
            ShowActiveNodeInStation();
        }

        /// <summary>
        /// Only path procedure nodes start a drag, with the Move effect. The dragged item is the
        /// TreeNode itself, which is why DragOver and DragDrop look for the
        /// "System.Windows.Forms.TreeNode" data format.
        /// </summary>
        private void m_ActiveProcTree_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            NodeBase nodeBase = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
            if (nodeBase.IsPathProcedure)
            {
                DoDragDrop(e.Item, System.Windows.Forms.DragDropEffects.Move);
            }
        }

        /// <summary>
        /// _DragActive is set on every entry and is cleared only by a left-button MouseUp. The
        /// first entry for a path procedure allows Move, while any later entry before that reset
        /// sets None.
        /// </summary>
        private void m_ActiveProcTree_DragEnter(object sender, DragEventArgs e)
        {
            NodeBase nodeBase = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
            if (nodeBase.IsPathProcedure && !_DragActive)
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (_DragActive)
            {
                e.Effect = DragDropEffects.None;
            }
            _DragActive = true;
        }

        /// <summary>
        /// Updates the drop effect and the target highlight as the cursor moves.
        /// </summary>
        private void m_ActiveProcTree_DragOver(object sender, DragEventArgs e)
        {
            // Check that there is a TreeNode being dragged
            if (!e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Get the node underneath the item being dragged
            Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
            TreeNode tnOver = ((TreeView)sender).GetNodeAt(pt);
            if (tnOver == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // _DropDestNode tracks the node under the cursor. When the cursor moves to a different
            // node, the previous one gets the default back color back, so only one node is
            // highlighted.
            if (_DropDestNode == null)
            {
                _DropDestNode = tnOver;
            }
            else if (!tnOver.Equals(_DropDestNode))
            {
                _DropDestNode.BackColor = AppSettings.TreeNodeDefaultBackColor;
                _DropDestNode = tnOver;
            }

            NodeBase nodeBaseDest = (NodeBase)tnOver.Tag;
            NodeBase nodeBaseSource = (NodeBase)((TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode")).Tag;
            // A drop is allowed only when the source accepts the destination type and both nodes
            // belong to the same task; only then is the target shown in LightBlue.
            if (nodeBaseSource.ValidDropDestinationNode(nodeBaseDest)
              && (nodeBaseSource.IsSameTask(nodeBaseDest)))
            {
                NodeBase dragNode = (NodeBase)tnOver.Tag;
                e.Effect = DragDropEffects.Move;

                _DropDestNode.BackColor = System.Drawing.Color.LightBlue;

            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves a dragged path procedure to a new position in the same task's tree. A new TreeNode
        /// and NodePath are built around the same RsPathProcedure, and the source node is removed
        /// afterwards. Dropping a node onto itself does nothing.
        /// </summary>
        private void m_ActiveProcTree_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Check that there is a TreeNode being dragged
            if (!e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                Helper.OutputLogDebug("Failed to drop item");
                return;
            }

            // The dragged match selected tree node
            TreeNode nodeSource = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
            NodeBase nodeSourceTag = (NodeBase)nodeSource.Tag;

            // Get the destination node
            Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
            TreeNode nodeDest = ((TreeView)sender).GetNodeAt(pt);
            NodeBase nodeDestTag = (NodeBase)nodeDest.Tag;
            if (!nodeSource.Equals(nodeDest))
            {
                Helper.OutputLogDebug("Programing", nodeSourceTag.NodeText + " dropped on: " + nodeDestTag.NodeText.ToString());

                if (nodeSourceTag.IsPathProcedure)
                {
                    RsTask rsTask = ((Station)Project.ActiveProject).Irc5Controllers[nodeDestTag.ControllerIndex].Tasks[nodeDestTag.TaskIndex];
                    string undoStepName = rsTask.Name + " " + "Move Path" + ": " + nodeSourceTag.NodeText;
                    UndoStepStart(undoStepName);
                    TreeNode nodeNew = new System.Windows.Forms.TreeNode(nodeSourceTag.NodeText);
                    RsPathProcedure rsPathProcedure = ((NodePath)nodeSource.Tag).LgPath.Path;
                    // ProcessPath is the type used for part cycle and process path destinations.
                    // Setup and service destinations below switch it to SetupCycle or
                    // ServiceCycle.
                    eNodeType eNodeNewType = eNodeType.ProcessPath;
                    // Dropping on a part cycle inserts the path as its first child. When the part
                    // cycle has no children, Add is used, which gives the same position.
                    if (nodeDestTag.NodeType == eNodeType.PartCycle)
                    {
                        if (nodeDest.Nodes.Count > 0)
                        {
                            nodeDest.Nodes.Insert(0, nodeNew);
                        }
                        else
                        {
                            nodeDest.Nodes.Add(nodeNew);
                        }
                        nodeDest.Expand();
                    }
                    else if (nodeDestTag.NodeType == eNodeType.ProcessPath)
                    {
                        nodeDest.Parent.Nodes.Insert(nodeDest.Index + 1, nodeNew);
                        nodeDest.Parent.Expand();
                    }
                    else if (nodeDestTag.NodeType == eNodeType.SetupCycles)
                    {
                        if (nodeDest.Nodes.Count > 0)
                        {
                            nodeDest.Nodes.Insert(0, nodeNew);
                        }
                        else
                        {
                            nodeDest.Nodes.Add(nodeNew);
                        }
                        nodeDest.Expand();
                        eNodeNewType = eNodeType.SetupCycle;
                    }
                    else if (nodeDestTag.NodeType == eNodeType.SetupCycle)
                    {
                        nodeDest.Parent.Nodes.Add(nodeNew);
                        nodeDest.Parent.Expand();
                        eNodeNewType = eNodeType.SetupCycle;
                    }
                    else if (nodeDestTag.NodeType == eNodeType.ServiceCycles)
                    {
                        if (nodeDest.Nodes.Count > 0)
                        {
                            nodeDest.Nodes.Insert(0, nodeNew);
                        }
                        else
                        {
                            nodeDest.Nodes.Add(nodeNew);
                        }
                        nodeDest.Expand();
                        eNodeNewType = eNodeType.ServiceCycle;
                    }
                    else if (nodeDestTag.NodeType == eNodeType.ServiceCycle)
                    {
                        nodeDest.Parent.Nodes.Add(nodeNew);
                        nodeDest.Parent.Expand();
                        eNodeNewType = eNodeType.ServiceCycle;
                    }
                    // The NodePath takes the destination's controller, task and path view list
                    // index. Only the tree node and its type change; the underlying procedure
                    // object is reused.
                    NodePath nodePath = new NodePath(eNodeNewType, nodeDestTag.ControllerIndex, nodeDestTag.TaskIndex, nodeDestTag.PathViewListIndex, rsPathProcedure);
                    nodePath.NodeText = rsPathProcedure.Name;
                    nodePath.UpdateTreeNode(nodeNew, true);
                    nodeNew.Tag = nodePath;
                    LgTask logTask = new LgTask(rsTask);
                    // The module name is reset for the new position before the source node is
                    // removed and the part cycles are saved.
                    logTask.SetDefaultModuleName(nodeNew);
                    nodeSource.Parent.Nodes.Remove(nodeSource);
                    logTask.ValidateGoHomepath();
                    TreeNode rootNode = FindFirstTreeNodeWithType(nodeDestTag.ControllerIndex, nodeDestTag.TaskIndex, eNodeType.PartCycles);
                    logTask.SavePartCycles(rootNode);
                    UndoStepEnd(undoStepName, false);
                }
            }

        }

        /// <summary>
        /// Shows the task properties dialog. It loads four bool attributes from the RsTask into the
        /// control, shows a modal FrmBase, and writes the values back only on OK. The attribute
        /// keys must stay identical between the read and write calls.
        /// </summary>
        private void mnuShowTaskProperties_Click(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            m_Menu.MenuItems.Clear();
            RsTask rsTask = SelectedRsTask;
            ucTaskProperties ucTaskProperties = new ucTaskProperties(rsTask);
            ucTaskProperties.IsAirJointAsInline = ObjAttributes.ReadBool(rsTask, "isAirJointAsInline");
            ucTaskProperties.IsAppDepAsInline = ObjAttributes.ReadBool(rsTask, "isAppDepAsInline");
            ucTaskProperties.IsProcessAsInline = ObjAttributes.ReadBool(rsTask, "isProcessAsInline");
            ucTaskProperties.IsSearchAsInline = ObjAttributes.ReadBool(rsTask, "isSearchAsInline");
            ucTaskProperties.ControlHeaderText = Resources.BROWSER_POPUPMENU_PROPERTIES;
            ucTaskProperties.UpdateDataToUI();
            var frmBase = new FrmBase(ucTaskProperties, true, false, true) { ShowIcon = false, Height = 512 };
            if (frmBase.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
            {
                ObjAttributes.WriteBool(rsTask, "isAirJointAsInline", ucTaskProperties.IsAirJointAsInline);
                ObjAttributes.WriteBool(rsTask, "isAppDepAsInline", ucTaskProperties.IsAppDepAsInline);
                ObjAttributes.WriteBool(rsTask, "isProcessAsInline", ucTaskProperties.IsProcessAsInline);
                ObjAttributes.WriteBool(rsTask, "isSearchAsInline", ucTaskProperties.IsSearchAsInline);
            }
        }

        /// <summary>
        /// Edits a part's properties. If the task has no path procedure named after the part, one
        /// is first created in its own undo step. After OK, the changes are applied in a second
        /// undo step: part data, part name, before and after paths, module name, and child path
        /// names.
        /// </summary>
        private void mnuShowPartProperties_Click(object sender, System.EventArgs e)
        {
            if (m_ActiveProcTree == null) return;
            m_Menu.MenuItems.Clear();
            TreeNode partNode = m_ActiveProcTree.SelectedNode;
            TreeNode rootNode = partNode.Parent;
            NodeBase nodeBase = (NodeBase)partNode.Tag;
            LgTask logTask = new LgTask(((Station)Project.ActiveProject).Irc5Controllers[nodeBase.ControllerIndex].Tasks[nodeBase.TaskIndex]);
            string undoStepName = logTask.Task.Name + " Modify " + Resources.BROWSER_POPUPMENU_PROPERTIES + ": " + partNode.Text;
            if (logTask.Task.PathProcedures.All(proc => proc.Name != nodeBase.NodeText))
            {
                UndoStepStart(undoStepName);
                // FindPartProcedure with true creates the part procedure. On failure, an error is
                // logged, the undo step is closed, and the handler returns before showing any
                // dialog.
                if (logTask.FindPartProcedure(nodeBase.NodeText, true) == null)
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_PartProcedureCreationProblem, Resources.OUTPUT_NotAbleToCreatePartProcedure + ": " + nodeBase.NodeText);
                    UndoStepEnd(undoStepName, false);
                    return;
                }
                UndoStepEnd(undoStepName, false);
            }
            ucPartProperties ucPartProperties = new ucPartProperties();
            RsPathProcedure rsPartProcedure = logTask.FindPartProcedure(partNode.Text, false);
            // The key "isOverriden" is spelled this way in both the read and the write, so the
            // stored attribute must match it.
            ucPartProperties.IsOverridden = ObjAttributes.ReadBool(rsPartProcedure, "isOverriden");
            ucPartProperties.IsAirJointAsInline = ObjAttributes.ReadBool(rsPartProcedure, "isAirJointAsInline");
            ucPartProperties.IsAppDepAsInline = ObjAttributes.ReadBool(rsPartProcedure, "isAppDepAsInline");
            ucPartProperties.IsProcessAsInline = ObjAttributes.ReadBool(rsPartProcedure, "isProcessAsInline");
            ucPartProperties.IsSearchAsInline = ObjAttributes.ReadBool(rsPartProcedure, "isSearchAsInline");
            ucPartProperties.ControlHeaderText = Resources.BROWSER_POPUPMENU_PROPERTIES + ": " + logTask.Task.Name + ": " + nodeBase.NodeText;
            // The control raises CreateGenData to open and close its own undo steps. The handler
            // is detached and the control disposed at the end, whether the dialog was confirmed or
            // not.
            ucPartProperties.CreateGenData += new UCBase.CommonUCEventGenData(PartProertiesCtrl_CreateAdvPartData);
            FrmBase frmBase = new FrmBase(ucPartProperties, true, false, true);
            // The dialog is shown only if InitRsObjects succeeds for this task and part node.
            if (ucPartProperties.InitRsObjects(logTask, partNode) && frmBase.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
            {
                try
                {
                    ObjAttributes.WriteBool(rsPartProcedure, "isOverriden", ucPartProperties.IsOverridden);
                    ObjAttributes.WriteBool(rsPartProcedure, "isAirJointAsInline", ucPartProperties.IsAirJointAsInline);
                    ObjAttributes.WriteBool(rsPartProcedure, "isAppDepAsInline", ucPartProperties.IsAppDepAsInline);
                    ObjAttributes.WriteBool(rsPartProcedure, "isProcessAsInline", ucPartProperties.IsProcessAsInline);
                    ObjAttributes.WriteBool(rsPartProcedure, "isSearchAsInline", ucPartProperties.IsSearchAsInline);
                    RsPathProcedure rsPathProcedure = logTask.FindPartProcedure(nodeBase.NodeText, false);
                    if (rsPathProcedure != null)
                    {
                        LgPartProcedure logPartProcedure = new LgPartProcedure(rsPathProcedure);
                        if (ucPartProperties.PartName != partNode.Text) undoStepName = undoStepName + ": " + ucPartProperties.PartName;
                        UndoStepStart(undoStepName);
                        string partDataName = logPartProcedure.PartDataName;
                        // An empty part data name falls back to the task's default name, derived
                        // from the part procedure's name.
                        if (partDataName == String.Empty) partDataName = logTask.DefaultPartDataName(logPartProcedure.Path.Name);
                        // Looks up an existing partdata declaration by name.
                        // GenericDataDeclaration is null when none is found, and then a new
                        // declaration is created from the control's description and module.
                        LgGenericDataDeclaration logGenericDataDeclaration = new LgGenericDataDeclaration(logTask.Task, "partdata", partDataName);
                        if (logGenericDataDeclaration.GenericDataDeclaration is object)
                        {
                            logGenericDataDeclaration.UpdateRsData(ucPartProperties.PartDataDataDescription, ucPartProperties.ModuleName);
                        }
                        else
                        {
                            logGenericDataDeclaration = new LgGenericDataDeclaration(logTask.Task, ucPartProperties.PartDataDataDescription, ucPartProperties.ModuleName, true);
                            // If creating the declaration fails while part data is requested, the
                            // undo step is closed and the handler returns; the finally block still
                            // runs.
                            if (logGenericDataDeclaration.GenericDataDeclaration is null && ucPartProperties.IncludePartData)
                            {
                                UndoStepEnd(undoStepName, false);
                                return;
                            }
                        }
                        // When IncludePartData is off, PartDataName is cleared even if a
                        // declaration exists.
                        if (ucPartProperties.IncludePartData && logGenericDataDeclaration.GenericDataDeclaration is object)
                        {
                            logPartProcedure.PartDataName = logGenericDataDeclaration.GenericDataDeclaration.Name;
                        }
                        else
                        {
                            logPartProcedure.PartDataName = String.Empty;
                        }


                        // The part is renamed only when the name differs and IsValidPathName
                        // accepts it. The tree text, NodeText and procedure name are then set
                        // together.
                        if (ucPartProperties.PartName != nodeBase.NodeText && logTask.IsValidPathName("Modify PartName", ucPartProperties.PartName))
                        {
                            partNode.Text = ucPartProperties.PartName;
                            nodeBase.NodeText = partNode.Text;
                            logPartProcedure.Path.Name = partNode.Text;
                        }
                        logPartProcedure.UpdatePathBeforeName(ucPartProperties.PathBeforeName);
                        logPartProcedure.UpdatePathAfterName(ucPartProperties.PathAfterName);

                        // On a module change, each child path that can be found by its current
                        // tree text gets its sync references updated to the new module. It is then
                        // renamed to the PathList entry at the same index.
                        if (logPartProcedure.Path.ModuleName != ucPartProperties.ModuleName)
                        {
                            logPartProcedure.Path.ModuleName = ucPartProperties.ModuleName;
                            for (int i = 0; i < partNode.Nodes.Count; i++)
                            {
                                RsPathProcedure rsProcPath = logTask.FindPathProcedure(partNode.Nodes[i].Text);
                                if (rsProcPath != null)
                                {
                                    LgPath logPath = new LgPath(rsProcPath);
                                    logPath.UpdateSyncReferences(ucPartProperties.ModuleName, -1);
                                    logTask.RenamePath(ucPartProperties.PathList[i], partNode.Nodes[i].Text);
                                }
                            }

                        }
                        // PathList is expected to be index-aligned with partNode.Nodes. Each child
                        // whose text differs from its entry is renamed in the task, the tree text
                        // and the tag's NodeText.
                        for (int i = 0; i < partNode.Nodes.Count; i++)
                        {
                            string nodeText = partNode.Nodes[i].Text;
                            string newPathProcName = ucPartProperties.PathList[i];
                            if (nodeText != newPathProcName)
                            {
                                logTask.RenamePath(newPathProcName, nodeText);
                                partNode.Nodes[i].Text = newPathProcName;
                                (partNode.Nodes[i].Tag as NodeBase).NodeText = newPathProcName;
                            }
                        }
                        logTask.SavePartCycles(rootNode);
                    }
                }
                catch (Exception exc)
                {
                    // On an exception, the error is logged, the change data is flagged as undone
                    // with a program tree refresh, and a delayed refresh is requested through
                    // pvActivateRefresh.
                    Helper.OutputLog(Resources.OUTPUT_AWPPModifyTaskProperties + ":", exc);
                    _ObjectChangedDatas.Undone = true;
                    _ObjectChangedDatas.RefreshProgTree = true;
                    pvActivateRefresh(2000);
                }
                finally
                {
                    // Closes the undo step when _UndoActive is still set, including after an
                    // exception.
                    if (_UndoActive) UndoStepEnd(undoStepName, false);
                }
            }
            ucPartProperties.CreateGenData -= new UCBase.CommonUCEventGenData(PartProertiesCtrl_CreateAdvPartData);
            ucPartProperties.Dispose();
        }

        /// <summary>
        /// An Action of 0 opens an undo step with the event's name; any other value closes it.
        /// </summary>
        private void PartProertiesCtrl_CreateAdvPartData(object r, PathViewEventData e)
        {
            if (e.Action == 0)
            {
                UndoStepStart(e.UndoStepName);
            }
            else
            {
                UndoStepEnd(e.UndoStepName, false);
            }
        }
        #endregion

    }

}
