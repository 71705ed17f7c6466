/*
 * Static lookups over two structures: a tree whose node Tags hold NodeBase data, and a Panel whose
 * Controls are all cast to PathItem. FindPathBefore resolves which path procedure comes ahead of
 * the selected tree node. It tries the part's configured predecessor, the previous sibling path,
 * the path's first procedure call and the home path in turn. The Panel helpers scan forward or
 * backward from an index for process start or end items, motion items, path call boundaries or
 * process template names. They report no match with -1, null or an empty string.
 */
using System;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.TreeViewNodeData;

namespace ProcessPac.ppUserControls
{
    class ListViewHelper
    {

        /// <summary>
        /// Returns the path procedure preceding the selected node, or null when none can be
        /// resolved.
        /// </summary>
        public static RsPathProcedure FindPathBefore(LgTask lgTask, TreeNode SelectedNode) 
        {
            RsPathProcedure PathBeforeProc = null;
            NodeBase SelectedNodeData = (NodeBase)SelectedNode.Tag;
            // For a part cycle node the predecessor is the part's PathBeforeName, with the home
            // path as fallback.
            if (SelectedNodeData.NodeType == eNodeType.PartCycle)
            {
                RsPathProcedure pathProc = lgTask.FindPartProcedure(SelectedNode.Text, false);
                if (pathProc != null)
                {
                    LgPartProcedure Var = new LgPartProcedure(pathProc);
                    PathBeforeProc = lgTask.FindPathProcedure(Var.PathBeforeName);
                }
                    
                if (PathBeforeProc == null)              // If SearchPath is nothing, try to find GoHomePath
                {   if (lgTask.GoHomePathName != string.Empty)
                        PathBeforeProc = lgTask.GoHomePath;
                }
            }
            else 
            {
                TreeNode SelectedPath = SelectedNode;
                // A process section is resolved through its parent path node, so the rest of this
                // branch works at the path level.
                if (SelectedNodeData.NodeType == eNodeType.ProcessSection)
                    SelectedPath = SelectedNode.Parent;

                NodeBase PathNodeData = (NodeBase)SelectedPath.Tag;
                // The first path under a part has no sibling before it, so the part's
                // PathBeforeName is used. Later paths take the previous sibling's procedure; for
                // example, selecting the third path looks up the procedure named by the second
                // path node's text.
                if (PathNodeData.NodeType == eNodeType.ProcessPath && SelectedPath.Index == 0)
                {
                    TreeNode PartNode = SelectedPath.Parent;
                    RsPathProcedure pathProc = lgTask.FindPartProcedure(PartNode.Text, false);
                    if (pathProc != null)
                    {
                        LgPartProcedure Var = new LgPartProcedure(pathProc);
                        PathBeforeProc = lgTask.FindPathProcedure(Var.PathBeforeName);
                    }
                }
                else if (PathNodeData.NodeType == eNodeType.ProcessPath)
                {
                    TreeNode PriorSectionNode = SelectedPath.Parent.Nodes[SelectedPath.Index -1];
                    PathBeforeProc = lgTask.FindPathProcedure(PriorSectionNode.Text);
                }

                if (PathBeforeProc == null)              // If SearchPath is nothing, try to find the first call in the Path.
                {
                    RsPathProcedure pathProc = lgTask.FindPathProcedure(SelectedPath.Text);
                    if (pathProc != null)
                    {
                        LgPath Var = new LgPath(pathProc);
                        string FirstProc = Var.FindFirstPathProcCall();
                        if (FirstProc != string.Empty)
                            PathBeforeProc = lgTask.FindPathProcedure(FirstProc);
                    }

                    if (PathBeforeProc == null)              // If SearchPath is nothing, try to find GoHomePath
                    {
                        // The name check keeps the home path from being returned as its own
                        // predecessor.
                        if (lgTask.GoHomePathName != string.Empty && SelectedPath.Text != lgTask.GoHomePathName)
                            PathBeforeProc = lgTask.GoHomePath;
                    }
                }        // End if SearchPath == null. Try to find "Go Home Path"
 
            }

            return PathBeforeProc;
        }


        /// <summary>
        /// Walks backward from ItemIndex inclusive to the nearest path call item, or returns -1 if
        /// there is none. ItemIndex is not range-checked and must be below the control count.
        /// </summary>
        public static int ItemIndexForPathOfStart(Panel ItemList, int ItemIndex)
        {
            for (int ix = ItemIndex; ix >= 0; ix--)
            {
                if (((PathItem)ItemList.Controls[ix]).ItemType == PathItem.EItemType.ProcessPathProcCall)
                    return ix;
            }
            return -1;
        }


        /// <summary>
        /// Only the first start-process item met in the search direction is used, counting
        /// ItemIndex itself. Its resolved template name wins; when PpProcess returns null, the name
        /// stored on the move instruction is returned instead.
        /// </summary>
        public static string GetProcessTemplateNameByIndex(Panel ItemList, int ItemIndex, bool SearchForward)
        {
            if (ItemIndex >= 0 && ItemIndex < ItemList.Controls.Count)
            {
                if (SearchForward)
                {
                    for (int ix = ItemIndex; ix < ItemList.Controls.Count; ix++)
                    {
                        PathItem pitem = (PathItem)ItemList.Controls[ix];
                        if (pitem.InstructionType == MoveType.eStartProcess)
                        {
                            LgMoveInstruction lgMoveInstr = pitem.GetLgMoveInstruction;
                            InstTemplates.Process PpProcess = lgMoveInstr.PpProcess();
                            if (PpProcess != null)
                                return PpProcess.Name;
                            return lgMoveInstr.StoredProcessTemplateName;
                        }
                    }
                }
                else
                {
                    for (int ix = ItemIndex; ix >= 0; ix--)
                    {
                        PathItem pitem = (PathItem)ItemList.Controls[ix];
                        if (pitem.InstructionType == MoveType.eStartProcess)
                        {
                            LgMoveInstruction lgMoveInstr = pitem.GetLgMoveInstruction;
                            InstTemplates.Process PpProcess = lgMoveInstr.PpProcess();
                            if (PpProcess != null)
                                return PpProcess.Name;
                            return lgMoveInstr.StoredProcessTemplateName;
                        }
                    }
                }

            }
            return string.Empty;
        }

        /// <summary>
        /// Same scan as GetProcessTemplateNameByIndex, but returns the name stored on the item's
        /// target without resolving a template.
        /// </summary>
        public static string StoredProcessTemplateNameByIndex(Panel ItemList, int ItemIndex, bool SearchForward)
        {
            if (ItemIndex >= 0 && ItemIndex < ItemList.Controls.Count)
            {
                if (SearchForward)
                {
                    for (int ix = ItemIndex; ix < ItemList.Controls.Count; ix++)
                    {
                        PathItem pitem = (PathItem)ItemList.Controls[ix];
                        if (pitem.InstructionType == MoveType.eStartProcess)
                        {
                            return pitem.LgTarget.StoredProcessTemplateName;
                        }
                    }
                }
                else
                {
                    for (int ix = ItemIndex; ix >= 0; ix--)
                    {
                        PathItem pitem = (PathItem)ItemList.Controls[ix];
                        if (pitem.InstructionType == MoveType.eStartProcess)
                        {
                            return pitem.LgTarget.StoredProcessTemplateName;
                        }
                    }
                }

            }
            return string.Empty;
        }

        /// <summary>
        /// Bounds-checked access that returns null instead of throwing for an index outside the
        /// panel.
        /// </summary>
        public static PathItem PathItemByIndex(Panel ItemList, int ItemIndex)
        {
            if (ItemIndex >= 0 && ItemIndex < ItemList.Controls.Count)
            {
                return ((PathItem)ItemList.Controls[ItemIndex]);
            }
            return null;
        }



        /// <summary>
        /// Searches backward from the item just before StartIndex, so StartIndex 0 always gives
        /// null. Instructions are returned unless ExcludeCircPoints skips circular targets.
        /// Commands or clauses count only when TargetItemOnly is false, and other item types are
        /// passed over.
        /// </summary>
        public static PathItem GetPriorMotionItem(Panel ItemList, int StartIndex, bool TargetItemOnly, bool SamePathOnly, bool ExcludeCircPoints)
        {
            if (StartIndex > 0 && StartIndex < ItemList.Controls.Count)
            {
                for (int ix = StartIndex - 1; ix >= 0; ix--)
                {
                    PathItem pitem = (PathItem)ItemList.Controls[ix];
                    // A path call marks the edge of the current path, so with SamePathOnly the
                    // search ends empty there.
                    if (SamePathOnly && pitem.ItemType == PathItem.EItemType.ProcessPathProcCall)
                        return null;

                    if (pitem.ItemType == PathItem.EItemType.Instruction)
                    {
                        if (!ExcludeCircPoints || !pitem.IsCircTarget)
                          return pitem;
                    }
                    if (!TargetItemOnly && pitem.ItemType == PathItem.EItemType.CmdOrClause)
                    {
                        return pitem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 unless the item at StartIndex lies in a process section, and rejects
        /// StartIndex 0. The scan includes StartIndex and stops at the first start-process item. It
        /// returns that item's Index, or its RelatedIndex when IncludeApproach is set and
        /// RelatedIndex is not -1.
        /// </summary>
        public static int IndexStartProcess(Panel ItemList, int StartIndex, bool IncludeApproach)
        {
            if (StartIndex > 0 && StartIndex < ItemList.Controls.Count)
            {
                if (((PathItem)ItemList.Controls[StartIndex]).IsProcessSection)
                {
                    for (int ix = StartIndex; ix >= 0; ix--)
                    {
                        PathItem pitem = (PathItem)ItemList.Controls[ix];
                        if (pitem.InstructionType == MoveType.eStartProcess)
                        {
                            // SubPath has -1 if not depending on main path approaches and depart.
                            // Main path has -1 if at start or end move, so subpath must exclude that.
                            if (IncludeApproach && pitem.RelatedIndex != -1)
                            {
                                return pitem.RelatedIndex;
                            }
                            else
                            {
                                return pitem.Index;
                            }
                        }
                    }
                }

            }
            return -1;
        }

        /// <summary>
        /// Mirror of IndexStartProcess that scans forward for the first end-process item that is
        /// not a circular target. IncludeDepart selects its RelatedIndex when that is not -1.
        /// </summary>
        public static int IndexEndProcess(Panel ItemList, int StartIndex, bool IncludeDepart)
        {
            if (StartIndex > 0 && StartIndex < ItemList.Controls.Count)
            {
                if (((PathItem)ItemList.Controls[StartIndex]).IsProcessSection)
                {
                    for (int ix = StartIndex; ix < ItemList.Controls.Count; ix++)
                    {
                        PathItem pitem = (PathItem)ItemList.Controls[ix];
                        if (!pitem.IsCircTarget && pitem.InstructionType == MoveType.eEndProcess)
                        {
                            if (IncludeDepart && pitem.RelatedIndex != -1)
                            {
                                return pitem.RelatedIndex;
                            }
                            else
                            {
                                return pitem.Index;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Forward search that includes StartIndex itself; the last panel index is not accepted as
        /// a start. With SamePathOnly, a path call at or after StartIndex ends the search with
        /// null.
        /// </summary>
        public static PathItem GetMotionItem(Panel ItemList, int StartIndex, bool TargetItemOnly, bool SamePathOnly)
        {
            if (StartIndex >= 0 && StartIndex < ItemList.Controls.Count - 1)
            {
                for (int ix = StartIndex; ix < ItemList.Controls.Count; ix++)
                {
                    PathItem pitem = (PathItem)ItemList.Controls[ix];
                    if (pitem.ItemType == PathItem.EItemType.ProcessPathProcCall & SamePathOnly)
                        return null;

                    if (pitem.ItemType == PathItem.EItemType.Instruction)
                    {
                        return pitem;
                    }
                    if (pitem.ItemType == PathItem.EItemType.CmdOrClause && !TargetItemOnly)
                    {
                        return pitem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts after StartIndex, so the last index cannot have a next item. Unlike
        /// GetMotionItem, it always stops at a path call, with no flag to cross it.
        /// </summary>
        public static PathItem GetNextMotionItem(Panel ItemList, int StartIndex, bool TargetItemOnly)
        {
            if (StartIndex >= 0 && StartIndex < ItemList.Controls.Count - 1)
            {
                for (int ix = StartIndex + 1; ix < ItemList.Controls.Count; ix++)
                {
                    PathItem pitem = (PathItem)ItemList.Controls[ix];
                    if (pitem.ItemType == PathItem.EItemType.ProcessPathProcCall)
                        return null;

                    if (pitem.ItemType == PathItem.EItemType.Instruction)
                    {
                        return pitem;
                    }
                    if (pitem.ItemType == PathItem.EItemType.CmdOrClause && !TargetItemOnly)
                    {
                        return pitem;
                    }
                }
            }
            return null;
        }
    }
}
