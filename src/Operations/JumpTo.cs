/*
 * Moves the robots of a RobotStudio station to the path items chosen in the active item list view,
 * and keeps the other robots in the station in step with it. Before the active robot moves, the
 * code moves the view whose mechanism carries the active path and the view whose unit moves the
 * user frame object. After it, every other open view that holds an item with the same sync
 * identity is moved too. PerformOperation walks the selection with a pause that depends on the
 * speed and returns a status code, while JumpToIndex and MoveObject handle a single index.
 * JumpToHelper.JumpToItem moves one item's mechanisms: track and gantry external axes first, then
 * the robot. PerformOperation leaves ErrorMessage, MoveCompleteForAllRobots and ItemIndex set on
 * the instance for the caller to read afterwards.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;
using ProcessPac.RobotConfigurationTools;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ProcessPac.Operations
{
    public class JumpTo
    {
        private const double cAXIS_NOT_USED = 9E9;

        /// <summary>
        /// Set by PerformOperation before it returns 2, and by MoveObject when it returns false. It
        /// is not cleared at the start of a call, and the active-view failure text is appended with
        /// +=, so it can follow a sync-view failure message from the same item.
        /// </summary>
        public string ErrorMessage = string.Empty;
        /// <summary>
        /// Reset to false when PerformOperation starts, then overwritten for each item that is
        /// moved, so it reports the outcome for the last item processed.
        /// </summary>
        public bool MoveCompleteForAllRobots = false;
        /// <summary>
        /// Holds the loop index of the item in progress and keeps it after a return, so the caller
        /// can see where a stop, failure or exception happened.
        /// </summary>
        public int ItemIndex = 0;

        /// <summary>
        /// All methods read ActiveView and the view list from this at call time, so switching the
        /// active view between calls changes what they operate on.
        /// </summary>
        private PathItemLists _ItemLists = null;

        public JumpTo(PathItemLists ItemLists)
        {
            _ItemLists = ItemLists;
        }

        /// <summary>
        /// Same as the three-argument overload with updateController set to true.
        /// </summary>
        public async Task<int> PerformOperation(int JumpToSpeed, bool AllowStopOperation)
        {
            return await PerformOperation(JumpToSpeed, AllowStopOperation, true);
        }
        /// <summary>
        /// For each Selected or Marked target or move instruction in the selection range, moves the
        /// robots in order: the moved-by view, then the object view, then the active view, then the
        /// other sync views. Each successful item is followed by a redraw and a pause before the
        /// next one.
        /// </summary>
        public async Task<int> PerformOperation(int JumpToSpeed, bool AllowStopOperation, bool updateController)
        {
            try
            {
                //Method returns: 0=completed, 1=StopOperationClicked, 2=failed to move, 3=Error

                int WaitTime = AppSettings.Global.JumpToWaitTime;
                // WaitTime is scaled from the global setting by speed. With a setting of 200 ms:
                // speed 0 gives 2000, speed 1 gives 1000, speed 3 gives 100 (integer division),
                // speed 4 gives 1, and speed 2 or any other value keeps 200.
                if(JumpToSpeed == 0)
                {
                    WaitTime = AppSettings.Global.JumpToWaitTime * 10;
                }
                else if (JumpToSpeed == 1)
                {
                    WaitTime = AppSettings.Global.JumpToWaitTime * 5;
                }
                else if (JumpToSpeed == 3)
                {
                    WaitTime = AppSettings.Global.JumpToWaitTime / 2;
                }
                else if(JumpToSpeed == 4)
                {
                    WaitTime = 1;
                }

                // Both bounds are inclusive indexes into pnItemList.Controls. Every item between
                // them is visited, but only Selected or Marked ones are moved. If min is greater
                // than max the loop does not run and 0 is returned.
                int startIndex = _ItemLists.ActiveView.SelectedIndexMin;
                int endIndex = _ItemLists.ActiveView.SelectedIndexMax;


                MoveCompleteForAllRobots = false;
                for (int i = startIndex; i <= endIndex; i++)
                {
                    ItemIndex = i;
                    // Remembers the index of the view that moves the user frame object so the sync
                    // loop below does not move that view a second time.
                    int IndexViewThatOpensObject = -1;
                    // The direct cast requires every control in the panel to be a PathItem; any
                    // other control throws, and the catch turns that into return value 3.
                    PathItem pathItem = (PathItem)_ItemLists.ActiveView.pnItemList.Controls[i];
                    // Items that are neither a target nor a move instruction are skipped without
                    // affecting the result.
                    if((pathItem.ItemType & (PathItem.cTARGET | PathItem.cMOVE_INSTRUCTION)) != 0)
                    {
                        if ((pathItem.Selected | pathItem.Marked))
                        {
                            string MovedByMechUnitTaskName = string.Empty;
                            // When the active path is carried by another mechanical unit, that
                            // unit's task is moved to its matching sync item first, so the carrier
                            // is in place before the active robot moves. The result of that move
                            // is not checked. Its task name is recorded so the sync loop skips the
                            // view.
                            if((_ItemLists.ActiveView.MovedByMechUnit != null) && (pathItem.SyncMoveData.SyncIdentName != string.Empty))
                            {
                                ItemListView movedByPathView = _ItemLists.GetMovedByItemView(_ItemLists.ActiveView.MovedByMechUnit.ParentTaskName);
                                if (movedByPathView != null)
                                {
                                    PathItem movedByItem = movedByPathView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                    if (movedByItem != null)
                                    {
                                        MovedByMechUnitTaskName = movedByPathView.TaskName;
                                        await movedByItem.JumpTo(false, updateController); 
                                    }
                                }
                                else
                                {
                                    // A missing carrier view is only logged, and the operation
                                    // goes on with the other robots.
                                    Helper.OutputLog(LogMessageSeverity.Warning, "Task: " + _ItemLists.ActiveView.MovedByMechUnit.ParentTaskName, "Is NOT open");
                                }
                            }

                            // A user frame moved by another mechanical unit requires the view that
                            // moves the object to be open; otherwise the call fails with 2. If
                            // that view is the active view, nothing extra is moved here. If the
                            // view has no item with the same sync identity, there is no move and
                            // no failure.
                            if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
                            {
                                ItemListView moveObjectView = _ItemLists.GetObjectItemView(pathItem.SyncMoveData.UfMechUnitName);
                                if (moveObjectView != null)
                                {
                                    if (!_ItemLists.IsActiveView(moveObjectView.PathViewListIndex))
                                    {
                                        IndexViewThatOpensObject = moveObjectView.PathViewListIndex;
                                        PathItem pathObejctItem = moveObjectView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                        if (pathObejctItem != null && !await pathObejctItem.JumpTo(false, updateController))
                                        {
                                            ErrorMessage = moveObjectView.TaskName + ": " + pathObejctItem.ItemNameWithID + " : " + Properties.Resources.MSG_FailedToMoveObjectRobot + " " + pathItem.SyncMoveData.UfMechUnitName;
                                            return 2;
                                        }
                                    }
                                }
                                else
                                {
                                    ErrorMessage = pathItem.SyncMoveData.UfMechUnitName + ": " + Properties.Resources.OUTPUT_PathThatMovesObjectNotOpen + " " + pathItem.SyncMoveData.UfMechUnitName ;
                                    return 2;
                                }
                            }

                            // The active robot moves here, after the carrier and object robots.
                            // Its result decides MoveCompleteForAllRobots unless the retry below
                            // replaces it.
                            bool moveCompleteThisView = await pathItem.JumpTo(false, updateController);
                            MoveCompleteForAllRobots = moveCompleteThisView;
                            bool MoveCompleteForOtherRobots = false;

                            //if sync is present
                            if (pathItem.SyncMoveData.SyncIdentName != string.Empty)
                            {
                                //Move other active paths to items with same sync identity
                                for (int j = 0; j < _ItemLists.List.Count; j++)
                                {
                                    // Each view in the list is checked. Views without open nodes,
                                    // the active view, the object view and the carrier view are
                                    // excluded, so each robot is moved at most once per item.
                                    ItemListView pathView = _ItemLists.List[j];
                                    int pathViewListIndex = pathView.PathViewListIndex;
                                    if (pathView.HasOpenNodes && !_ItemLists.IsActiveView(pathViewListIndex) && (pathViewListIndex != IndexViewThatOpensObject) && pathView.TaskName != MovedByMechUnitTaskName)
                                    {
                                        PathItem pathItemToJumpTo = pathView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                        if (pathItemToJumpTo != null)
                                        {
                                            if (await pathItemToJumpTo.JumpTo(false, updateController))
                                            {
                                                MoveCompleteForOtherRobots = true;
                                            }
                                            else
                                            {
                                                // The first failing sync view stops the loop and
                                                // records its message, but does not end the method.
                                                // The return value is still decided by the active
                                                // robot's result below.
                                                ErrorMessage = pathView.TaskName + " : " + pathItemToJumpTo.ItemNameWithID + " : " + Properties.Resources.MSG_JUMP_TO_FAILED + "\r\n";
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // StopOperation is a global flag, so it can be set elsewhere while the
                            // awaits run. It is tested only after every robot for the current item
                            // has moved, and it ends the run only when the caller allows stopping.
                            if (AppSettings.StopOperation & AllowStopOperation)
                            {
                                return 1; //Stop operation
                            }
                            else if (!MoveCompleteForAllRobots & MoveCompleteForOtherRobots)
                            {
                                // A second try for the active robot, made only when its first move
                                // failed and at least one sync view reached its item. Its result
                                // replaces MoveCompleteForAllRobots.
                                bool jumpBackComplete = await pathItem.JumpTo(false, updateController);
                                MoveCompleteForAllRobots = jumpBackComplete;
                            }

                            if(MoveCompleteForAllRobots)
                            {
                                // Redraws the station and processes pending Windows messages so
                                // each position becomes visible before the next item.
                                GraphicControl.UpdateAll();
                                System.Windows.Forms.Application.DoEvents();

                                // No pause after the item at endIndex. If that last index is not
                                // Selected or Marked, the last moved item is still followed by a
                                // pause.
                                if (i < endIndex)
                                {
                                    // Thread.Sleep blocks the calling thread for WaitTime
                                    // milliseconds instead of yielding to the awaiting caller.
                                    Thread.Sleep(WaitTime);
                                }
                            }
                            else
                            {
                                // Appended rather than assigned, so the message keeps any
                                // sync-view failure text recorded for this item by the loop above.
                                ErrorMessage += _ItemLists.ActiveView.TaskName + " : " + pathItem.ItemNameWithID + " : " + Properties.Resources.MSG_JUMP_TO_FAILED;
                                return 2; //failed to move
                            }
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run with 3. It is logged, but ErrorMessage is not
                // set for it.
                Helper.OutputLog("JumpTo error: ", ex);
                return 3; //Error
            }
        }

        /// <summary>
        /// Defaults: move the robot, do not restrict the move to the object, move the other sync
        /// views, and update the controller.
        /// </summary>
        public async Task<bool> JumpToIndex(int PathItemIndex)
        {
            return await JumpToIndex(PathItemIndex, true, false, true, true);
        }
        public async Task<bool> JumpToIndex(int PathItemIndex, bool MoveRobot, bool MoveObjectOnly, bool MoveOtherViews)
        {
            return await JumpToIndex(PathItemIndex, MoveRobot, MoveObjectOnly, MoveOtherViews, true);
        }
        /// <summary>
        /// Moves the robots for a single item, following the same order as PerformOperation.
        /// Failures of the carrier, object or sync views are only logged. The result reflects only
        /// the active item's move, or is true when neither MoveRobot nor MoveObjectOnly is set. An
        /// out-of-range index or an item that is not a target or move instruction returns false
        /// with nothing moved.
        /// </summary>
        public async Task<bool> JumpToIndex(int PathItemIndex, bool MoveRobot, bool MoveObjectOnly, bool MoveOtherViews, bool updateController)
        {
            bool result = false;
            //pnItemList.Controls is Order by Id
            if (0 <= PathItemIndex && PathItemIndex < _ItemLists.ActiveView.pnItemList.Controls.Count)
            {
                PathItem pathItem = (PathItem)_ItemLists.ActiveView.pnItemList.Controls[PathItemIndex];
                if ((pathItem.ItemType & (PathItem.cTARGET | PathItem.cMOVE_INSTRUCTION)) != 0)
                {
                    string MovedByMechUnitTaskName = string.Empty;
                    // The carrier view is moved whatever MoveRobot and MoveObjectOnly are set to,
                    // and its result is ignored.
                    if ((_ItemLists.ActiveView.MovedByMechUnit != null) && (pathItem.SyncMoveData.SyncIdentName != string.Empty))
                    {
                        ItemListView movedByPathView = _ItemLists.GetMovedByItemView(_ItemLists.ActiveView.MovedByMechUnit.ParentTaskName);
                        if (movedByPathView != null)
                        {
                            PathItem movedByItem = movedByPathView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                            if (movedByItem != null)
                            {
                                MovedByMechUnitTaskName = movedByPathView.TaskName;
                                await movedByItem.JumpTo(false, updateController);
                            }
                        }
                        else
                        {
                            Helper.OutputLog(LogMessageSeverity.Warning, "Task: " + _ItemLists.ActiveView.MovedByMechUnit.ParentTaskName, "Is NOT open");
                        }
                    }

                    int IndexViewThatOpensObject = -1;
                    //if active view has uf then jump on all views except view that opens uframe
                    if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
                    {
                        ItemListView moveObjectView = _ItemLists.GetObjectItemView(pathItem.SyncMoveData.UfMechUnitName);
                        if (moveObjectView != null)
                        {
                            // The object view is moved only when one of the two move flags is set.
                            // Otherwise IndexViewThatOpensObject stays -1, so the sync loop may
                            // move that view instead if it has a matching sync item.
                            if ((MoveRobot | MoveObjectOnly) && !_ItemLists.IsActiveView(moveObjectView.PathViewListIndex))
                            {
                                IndexViewThatOpensObject = moveObjectView.PathViewListIndex;
                                PathItem pathObejctItem = moveObjectView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                if (pathObejctItem != null && !await pathObejctItem.JumpTo(false, updateController))
                                {
                                    Helper.OutputLog(LogMessageSeverity.Error, "JumpTo", Properties.Resources.OUTPUT_FailedToMoveObjectRobot + ": " + moveObjectView.TaskName);
                                }
                            }
                        }
                        else
                        {
                            Helper.OutputLog(LogMessageSeverity.Warning, "JumpTo", Properties.Resources.OUTPUT_PathThatMovesObjectNotOpen + ": " + pathItem.SyncMoveData.UfMechUnitName);
                        }
                    }
                    
                    if (MoveRobot | MoveObjectOnly)
                    {
                        // MoveObjectOnly is passed through as the first argument of
                        // PathItem.JumpTo. MoveObject passes true in that position for the same
                        // item.
                        result = await pathItem.JumpTo(MoveObjectOnly, updateController);
                    }
                    else
                    {
                        result = true;
                    }

                    //if sync is present
                    if (MoveOtherViews && pathItem.SyncMoveData.SyncIdentName != string.Empty)
                    {
                        //Move other active paths to items with same sync identity
                        for (int j = 0; j < _ItemLists.List.Count; j++)
                        {
                            ItemListView pathView = _ItemLists.List[j];
                            if (  pathView.HasOpenNodes && !_ItemLists.IsActiveView(pathView.PathViewListIndex) && pathView.PathViewListIndex != IndexViewThatOpensObject && pathView.TaskName != MovedByMechUnitTaskName)
                            {
                                PathItem pathItemToJumpTo = pathView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);

                                if (pathItemToJumpTo != null && !await pathItemToJumpTo.JumpTo(false, updateController))
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, "JumpTo", Properties.Resources.OUTPUT_FailedToMoveToolRobot + " " + pathView.TaskName);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public async Task<bool> MoveObject(int PathItemIndex)
        {
            return await MoveObject(PathItemIndex, true);
        }
        /// <summary>
        /// Moves the active item with JumpTo(true), then the robot that moves its user frame
        /// object. PathItemIndex must be a valid index into the active view's controls, because it
        /// is used without the range check that JumpToIndex makes.
        /// </summary>
        public async Task<bool> MoveObject(int PathItemIndex, bool updateController)
        {
            //Activative path can only become uframe path
            bool result = true;
            //pnItemList.Controls is Order by Id
            PathItem pathItem = (PathItem)_ItemLists.ActiveView.pnItemList.Controls[PathItemIndex];
            // Same carrier step as in the other methods: the carrier's matching item is moved
            // first and its result is ignored.
            if (_ItemLists.ActiveView.MovedByMechUnit != null && pathItem.SyncMoveData.SyncIdentName != string.Empty)
            {
                ItemListView movedByPathView = _ItemLists.GetMovedByItemView(_ItemLists.ActiveView.MovedByMechUnit.ParentTaskName);
                if (movedByPathView != null)
                {
                    PathItem movedByItem = movedByPathView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                    if (movedByItem != null)
                    {
                        await movedByItem.JumpTo(false, updateController);
                    }
                }
                else
                {
                    Helper.OutputLog(LogMessageSeverity.Warning, "Task: " + _ItemLists.ActiveView.MovedByMechUnit.ParentTaskName, "Is NOT open");
                }
            }
            // If the first move fails, false is returned and ErrorMessage is left unchanged.
            if (!await pathItem.JumpTo(true, updateController))
            {
                return false;
            }
            else
            {
                if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
                {
                    ItemListView moveObjectView = _ItemLists.GetObjectItemView(pathItem.SyncMoveData.UfMechUnitName);
                    if (moveObjectView != null)
                    {
                        // When the object view is another view, its matching item must exist and
                        // its move must succeed. Either failure sets ErrorMessage and makes the
                        // result false without returning early.
                        if (!_ItemLists.IsActiveView(moveObjectView.PathViewListIndex))
                        {
                            ItemListView itemListViewMovesObject = moveObjectView;
                            PathItem pathObejctItem = itemListViewMovesObject.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                            if (pathObejctItem != null)
                            {
                                if (!await pathObejctItem.JumpTo(false, updateController))
                                {
                                    ErrorMessage = Properties.Resources.OUTPUT_FailedToMoveObjectRobot;
                                    result = false;
                                }

                            }
                            else
                            {
                                ErrorMessage = Properties.Resources.MSG_ItemThatMovesTheObjectCouldNotBeFound;
                                result = false;
                            }
                        }
                        else
                        {
                            result = await pathItem.JumpTo(true, updateController); //jump to updates uf axes so set it back again
                        }
                    }
                    else
                    {
                        // A user frame unit with no open view that moves it makes the result
                        // false, even though the active item itself was moved.
                        ErrorMessage = Properties.Resources.OUTPUT_PathThatMovesObjectNotOpen;
                        result = false;
                    }
                }
            }
            return result;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Static helpers that move one path item's mechanisms: track and gantry external axes first,
    /// then the robot arm through a target jump, inverse kinematics or direct joint values.
    /// </summary>
    class JumpToHelper
    {
        /// <summary>
        /// Marks an external axis slot that holds no value. MoveAllExtAxesMechs compares against it
        /// before writing a joint.
        /// </summary>
        private const double cAXIS_NOT_USED = 9E9;
        /// <summary>
        /// Chooses the move by item kind. Circular and via targets jump to the target, ordinary
        /// targets solve the move instruction, and joint targets set joint values. With
        /// MoveExtAxesOnly set, only the external axes are moved and the robot and configuration
        /// are left alone. Any exception is logged and returns false.
        /// </summary>
        public static async Task<bool> JumpToItem(PathItem Item, bool MoveExtAxesOnly, bool updateController)
        {
            try
            {
                bool JumpToResult = true;

                // The task is looked up from the item's procedure. Both its mechanism and its
                // mechanical units are used for the moves below.
                RsTask task = LgTask.GetRsTask(Item.PathProcedure);

                // Circular and via targets are tested first, so they take the JumpToAsync route
                // and never reach the move-instruction route of the next branch.
                if (Item.IsCircTarget || Item.IsViaTarget)
                {
                    ExternalAxisValues cExtAxesValues = Item.LgTarget.Target.RobTarget.GetExternalAxes(true);
                    // The external axes result is the return value only when MoveExtAxesOnly is
                    // set or a robot route below keeps it. The solution and config-setting routes
                    // overwrite it.
                    JumpToResult = MoveAllExtAxesMechs(task, cExtAxesValues, updateController);
                    
                    if (!MoveExtAxesOnly)
                    {
                        if (Item.LgTarget.HasSolution)
                        {
                            JumpToResult = await Item.LgTarget.Target.JumpToAsync(Item.Tool, updateController);
                            if (JumpToResult && (int)Item.LgTarget.Target.RobTarget.ConfigurationStatus <= 1)
                            {
                                Item.LgTarget.SetConfiguration(ConfigurationStatus.Valid);
                            }
                        }
                        else if (Item.LgTarget.HasConfigSetting)
                        {
                            // With no stored solution but a configuration setting, a reach check
                            // searches for solutions and updates the item. The jump is tried only
                            // if a solution is found.
                            SelectConfiguration selConfig = new SelectConfiguration(Item);
                            await selConfig.DoCheckReach(Item, searchSolutions: true, updateItem: true);
                            if (selConfig.HasSolutions)
                            {
                                JumpToResult = await Item.LgTarget.Target.JumpToAsync(Item.Tool, updateController);
                            }
                            else
                            {
                                JumpToResult = false;
                            }
                        }
                        else if (await Item.LgTarget.Target.JumpToAsync(Item.Tool, updateController))
                        {
                            ConfigurationData cnf = task.Mechanism.GetConfiguration();
                            new SelectConfiguration(Item, cnf, true);
                            Item.LgTarget.SetConfiguration(ConfigurationStatus.Valid);
                            // A target whose reference frame is zero gets its reference matrix set
                            // from the inverse of the target.
                            if (Item.LgTarget.ReferenceFrameIsZerro)
                            {
                                Item.LgTarget.SetRefMatrixInvertOfTarget();
                            }
                        }
                        else
                        {
                            JumpToResult = false;
                        }

                        // Any failed route, including a failed external axes move that no robot
                        // route replaced, leaves the item marked Invalid.
                        if (!JumpToResult)
                        {
                            Item.LgTarget.SetConfiguration(ConfigurationStatus.Invalid);
                        }
                    }
                }
                else if ((Item.ItemType & PathItem.cTARGET) != 0)
                {
                    ExternalAxisValues cExtAxesValues = Item.LgTarget.Target.RobTarget.GetExternalAxes(true);
                    JumpToResult = MoveAllExtAxesMechs(task, cExtAxesValues, updateController);

                    if (!MoveExtAxesOnly)
                    {
                        // An ordinary target that already has a solution is reached by inverse
                        // kinematics of its move instruction. Without a solution, it goes through
                        // the same reach check or plain jump as circular targets.
                        if (!Item.LgTarget.HasSolution)
                        {
                            if (Item.LgTarget.HasConfigSetting)
                            {
                                var selConfig = new SelectConfiguration(Item);
                                await selConfig.DoCheckReach(Item, searchSolutions: true, updateItem: true);
                                if (selConfig.HasSolutions)
                                {
                                    // The direct cast throws if the instruction at
                                    // InstructionIndex is not a move instruction, which ends in
                                    // the outer catch and returns false. The null check covers
                                    // only a null entry, in which case the external axes result is
                                    // kept.
                                    RsMoveInstruction itemMoveInstruction = (RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex];
                                    if (itemMoveInstruction != null)
                                    {
                                        JumpToResult = JumpToMoveInstruction(task, itemMoveInstruction, updateController);
                                    }
                                }
                                else
                                {
                                    JumpToResult = false;
                                }
                            }
                            else if (await Item.LgTarget.Target.JumpToAsync(Item.Tool, updateController))
                            {
                                ConfigurationData cnf = task.Mechanism.GetConfiguration();
                                new SelectConfiguration(Item, cnf, true);
                                Item.LgTarget.SetConfiguration(ConfigurationStatus.Valid);
                                if (Item.LgTarget.ReferenceFrameIsZerro)
                                {
                                    Item.LgTarget.SetRefMatrixInvertOfTarget();
                                }
                            }
                            else
                            {
                                JumpToResult = false;
                            }
                        }
                        else
                        {
                            RsMoveInstruction itemMoveInstruction = (RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex];
                            if (itemMoveInstruction != null)
                            {
                                JumpToResult = JumpToMoveInstruction(task, itemMoveInstruction, updateController);
                            }

                            if (JumpToResult && (int)Item.LgTarget.Target.RobTarget.ConfigurationStatus <= 1)
                            {
                                Item.LgTarget.SetConfiguration(ConfigurationStatus.Valid);
                            }
                        }
                        if (!JumpToResult)
                        {
                            Item.LgTarget.SetConfiguration(ConfigurationStatus.Invalid);
                        }
                    }
                }
                else if ((Item.ItemType & PathItem.cJOINT_TARGET) != 0)
                {
                    // Joint targets carry their own external axes. The robot axes are written
                    // directly, and only when the task's mechanism type is RobotArmtoolEquip; for
                    // any other type the external axes result is returned.
                    ExternalAxisValues cExtAxesValues = Item.JointTarget.GetExternalAxes(true);
                    JumpToResult = MoveAllExtAxesMechs(task, cExtAxesValues, updateController);

                    if (!MoveExtAxesOnly)
                    {
                        if (task.Mechanism.MechanismType == MechanismType.RobotArmtoolEquip) //RobotTool
                        {
                            RobotAxisValues rAxes = Item.JointTarget.GetRobotAxes(true);
                            JumpToResult = task.Mechanism.SetJointValues(rAxes.GetAxisValues(), true);
                        }
                    }
                }

                // The program pointer is shown only after a successful full move, not after an
                // external-axes-only move.
                if (JumpToResult && !MoveExtAxesOnly)
                {
                    Item.ShowProgPointer = true;
                }
                
                return JumpToResult;

            }
            catch (Exception ex)
            {
                Helper.OutputLog(Item.ItemNameWithID + " : " + Properties.Resources.MSG_JUMP_TO_FAILED + " : " , ex);      
                return false;
            }
        }


        /// <summary>
        /// For each active track or gantry unit of the task, copies the matching values from the
        /// target's external axis array into the unit's joints. Joints that get no value keep their
        /// current position. Units of other types and inactive units are ignored, so a task without
        /// any returns true.
        /// </summary>
        private static bool MoveAllExtAxesMechs(RsTask Task, ExternalAxisValues ExtAxesValues, bool updateController)
        {
            //ExternalAxes not in Controller order
            var mechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
            bool results = true;
            // This array is indexed by logical axis minus 7, not by controller order.
            double[] ExtAxesValueArray = ExtAxesValues.GetAxisValues();

            foreach (RsMechanicalUnit mechUnit in mechUnits)
            {
                if (mechUnit.MechanicalUnitType == MechanicalUnitType.RailtrackGantry || mechUnit.MechanicalUnitType == MechanicalUnitType.TrackGantry)
                {
                    if(mechUnit.ActivationMode == MechanicalUnitActivationMode.Active)
                    {
                        int[] MechanismIndexOfJoints = mechUnit.GetMechanismJointIndex();
                        int[] LogicalAxis = mechUnit.GetLogicalAxis();
                        // Starts from the mechanism's current joints so that joints without a
                        // logical axis above 6, or with no value, stay where they are.
                        double[] MechJointValues = mechUnit.Mechanism.GetJointValues(); ;
                        for (int i = 0; i < MechanismIndexOfJoints.Length; i++)
                        {
                            // Logical axes 1 to 6 belong to the robot and are skipped. For
                            // example, LogicalAxis[i] = 8 with MechanismIndexOfJoints[i] = 0
                            // copies ExtAxesValueArray[1] into MechJointValues[0].
                            if (LogicalAxis[i] > 6)
                            {
                                // The not-used marker produces a warning and leaves the joint
                                // unchanged. A NaN value is also skipped, but without a warning.
                                if(ExtAxesValueArray[LogicalAxis[i] - 7] != cAXIS_NOT_USED)
                                {
                                    double jointValue = ExtAxesValueArray[LogicalAxis[i] - 7];
                                    if (!double.IsNaN(jointValue))
                                    {
                                        MechJointValues[MechanismIndexOfJoints[i]] = jointValue;
                                    }
                                }
                                else
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, "JumpTo", mechUnit.Mechanism.Name + " LogicalAxis: " + LogicalAxis[i].ToString() + " " + Properties.Resources.OUTPUT_HasNoValue);
                                }
                            }
                        }

                        try
                        {
                            // A false return from SetJointValues marks the whole result as failed,
                            // but the remaining units are still processed.
                            if (!mechUnit.Mechanism.SetJointValues(MechJointValues, updateController))
                            {
                                results = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception from one unit is only logged at debug level and does
                            // not change the result.
                            Helper.OutputLogDebug(ex);
                        }
                    }
                    
                }
            }
            return results;
        }

        /// <summary>
        /// Solves inverse kinematics for the instruction's ToPoint with its ToolData on the task's
        /// mechanism and applies the joints only when a solution is found. Otherwise it returns
        /// false and nothing is moved.
        /// </summary>
        private static bool JumpToMoveInstruction(RsTask Task, RsMoveInstruction MoveInstruction, bool UpdateController)
        {
            bool JumpResult = false;
            LgMoveInstruction cLgITem = new LgMoveInstruction(MoveInstruction);
            var cTarget = cLgITem.ToPoint;
            var cWorkpiece = cLgITem.ToolData;

            if (Task.Mechanism.CalculateInverseKinematics(cTarget, cWorkpiece, true, out double[] jointValues))
            {
                JumpResult = Task.Mechanism.SetJointValues(jointValues, UpdateController);
            }
            return JumpResult;
        }

    }
}
