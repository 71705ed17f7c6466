/*
 * Steps the simulated robots through the selected range of path items one item at a time. For each
 * item it moves from the prior motion point to the item in small interpolated increments,
 * refreshing the graphics between increments rather than jumping straight to the target.
 * PerformOperation decides per item whether a lone robot moves, or whether the robot moves
 * together with a unit that carries its base frame or its work object. It then dispatches to one
 * of five stepping helpers, which drive JointMove or LinCircMove interpolators in lockstep. The
 * speed mode fixed at construction sets the step bounds, step caps, waits and refresh rate used by
 * every helper. Each helper polls the global stop flag, and at the final step writes the reached
 * joint values and configuration back into the target items.
 */
using System;
using System.Threading;
using System.Collections;
using ABB.Robotics.RobotStudio;
using System.Threading.Tasks;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using QualeLia.MultiMove.API;
using QualeLia.AdditionalTools;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;

namespace ProcessPac.Operations
{
    /// <summary>
    /// Holds the increment settings fixed at construction, plus per-run state (current item index,
    /// captured base-frame flag) that PerformOperation writes and the stepping helpers read.
    /// </summary>
    public class MoveTo
    {
        /// <summary>
        /// Position step bound handed to every LinCircMove. The constructor replaces this initial
        /// value with the settings value, and quarters it for speed modes 0 and 1.
        /// </summary>
        private double _MaxDistPos = 0.002;
        /// <summary>
        /// Orientation step bound handed to both JointMove and LinCircMove. The constructor
        /// replaces it the same way as _MaxDistPos.
        /// </summary>
        private double _MaxDistOri = 0.02;
        /// <summary>
        /// Milliseconds slept after each throttled graphics refresh inside the stepping loops, and
        /// after the last item of a run. The constructor always overwrites the initial 10.
        /// </summary>
        private int _IncrWaitTime = 10;
        /// <summary>
        /// Text of ToString followed by a colon and a space, usable as a prefix for log output.
        /// </summary>
        private string _name { get { return ToString() + ": "; } }

        CMM_SegmentList m_segmentlist1;
        CMM_SegmentList m_segmentlist2;

        /// <summary>
        /// Index of the item the loop is processing. Once the loop has started, it keeps the index
        /// where processing ended after PerformOperation returns, whether by finishing, cancelling
        /// or failing.
        /// </summary>
        public int ItemIndex;
        /// <summary>
        /// Path view index of the object view used by the most recent work-object synchronised
        /// move. It is set only in that branch.
        /// </summary>
        int objectViewPathViewListIndex;

        private CKT_QualeLia _MultiObject;
        /// <summary>
        /// Cap on joint interpolation steps, passed to JointMove and LinCircMove. It is doubled for
        /// speed modes 0 and 1.
        /// </summary>
        private int _MaxJointIncrements;
        /// <summary>
        /// Cap on linear interpolation steps, passed to LinCircMove. It is doubled for speed modes
        /// 0 and 1.
        /// </summary>
        private int _MaxLinIncrements;

        /// <summary>
        /// Emptied at the start of each PerformOperation call so a text from an earlier run does
        /// not remain.
        /// </summary>
        public string ErrorMessage;
        /// <summary>
        /// Copied from the active view before the item loop. SingleRobCircLinMove folds it into the
        /// flag it passes to LinCircMove.MoveToIndex.
        /// </summary>
        private bool _ToolRobotBaseFrameMoved;

        private PathItemLists _ItemLists;
        /// <summary>
        /// Speed mode from the caller: 0 normal, 1 slow, 3 fast and 4 single jump, per the
        /// constructor. Any other value keeps the plain settings values.
        /// </summary>
        private int _MoveToSpeed;
        /// <summary>
        /// Number of increments passed over between graphics refreshes. With 0, every increment
        /// after the first refreshes; with 2 (fast mode), every third does.
        /// </summary>
        private int _UpdateGraphicLimit;

        /// <summary>
        /// Loads the step settings, then adjusts them for the speed mode. Example with
        /// IncrementWaitTime 5 in the settings: mode 0 waits 100 ms per refresh and mode 1 waits 10
        /// ms, and both use quarter-size distance bounds and twice the step caps. Mode 4 waits 1
        /// ms. Mode 3 keeps the settings but refreshes only every third increment.
        /// </summary>
        public MoveTo(PathViews.PathItemLists ItemLists, int MoveToSpeed)
        {
            _MoveToSpeed = MoveToSpeed;
            _MaxDistPos = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxDistPos;
            _MaxDistOri = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxDistOri;
            _MaxJointIncrements = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxJointIncrements;
            _MaxLinIncrements = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxLinIncrements;
            _IncrWaitTime = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.IncrementWaitTime;
            _UpdateGraphicLimit = 0;
            if (_MoveToSpeed == 4) // Very Fast - single jump                                                                            
            {
                _IncrWaitTime = 1;
            }
            else if ((_MoveToSpeed == 0) || (_MoveToSpeed == 1)) // 0 = Normal speed/path sensitivity   1 = Slow speed/path sensitivity        
            {
                if (_MoveToSpeed == 0)
                {
                    _IncrWaitTime = 20 * ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.IncrementWaitTime;
                }
                else
                {
                    _IncrWaitTime = 2 * ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.IncrementWaitTime;
                }
                // These smaller bounds and larger caps reach every JointMove and LinCircMove this
                // instance builds, so the mode applies to all helpers alike.
                _MaxDistPos = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxDistPos / 4;
                _MaxDistOri = ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxDistOri / 4;
                _MaxJointIncrements = 2 * ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxJointIncrements;
                _MaxLinIncrements = 2 * ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.MaxLinIncrements;
            }
            else if (_MoveToSpeed == 3) // Fast                                                                                           
            {
                _UpdateGraphicLimit = 2;
            }

            _ItemLists = ItemLists;
            _MultiObject = new CKT_QualeLia();

            m_segmentlist1 = new CMM_SegmentList();
            m_segmentlist2 = new CMM_SegmentList();
        }

        /// <summary>
        /// Returns a PathItemResults value cast to int. Ok means the loop finished without a
        /// failing item. Uncompleted means a jump, reach check or interpolation step failed.
        /// OperationCanceled means the global stop flag was seen. Error means something threw. A
        /// helper's result is passed through unchanged, and the first result other than Ok ends the
        /// loop.
        /// </summary>
        public async Task<int> PerformOperation()
        {
            var ret = (int)PathItemResults.Ok;
            try
            {
                ErrorMessage = string.Empty;
                // get selected items
                ItemListView activeView = _ItemLists.ActiveView;
                // With no range selected, a circular target is not interpolated. JumpTo places the
                // robot at it directly, and the boolean from JumpToIndex alone decides between Ok
                // and Uncompleted.
                if (activeView.RangeSelected == false)
                {
                    //  if the target selected is a circtarget then there is no jump
                    //  select the first target for the robot so it can jump to a position that the circtarget will work from
                    if (activeView.ActivePathItem.IsCircTarget)
                    {
                        // goto first target 
                        JumpTo jumpObject = new JumpTo(_ItemLists);
                        if (await jumpObject.JumpToIndex(activeView.ActiveIndex))
                        {
                            return (int)PathItemResults.Ok;
                        }
                        else
                        {
                            return (int)PathItemResults.Uncompleted;  // switch back
                        }
                    }
                }

                // Stays true until a synchronised branch has jumped the tool robot to its first
                // start point. Only those branches clear it, so for a lone robot each item's start
                // point is checked by Reachable as a first item.
                bool firstItem = true;
                // The loop covers both ends of the selection inclusively, using positions in the
                // view's item list.
                int startIndex = activeView.SelectedIndexMin;
                int endIndex = activeView.SelectedIndexMax;

                // Captured once per run, so a change to the view during the run does not affect
                // the flag used by SingleRobCircLinMove.
                _ToolRobotBaseFrameMoved = activeView.BaseFrameMoved;

                for (int activeIndex = startIndex; activeIndex <= endIndex; activeIndex++)
                {
                    // The stop flag is polled before every item, as well as inside each helper's
                    // increments.
                    if (ProcessPac.ppSupport.AppSettings.StopOperation) { return (int)PathItemResults.OperationCanceled; }
                    ItemIndex = activeIndex;
                    // Reset for each item, so a branch that assigns no result leaves Ok and the
                    // loop moves on.
                    ret = (int)PathItemResults.Ok;
                    var segToolRob = new PathSegment();
                    var segObjRob = new PathSegment();
                    // The item is taken by position from the view's control list, so activeIndex
                    // must be a valid index into pnItemList.Controls.
                    segToolRob.To = (PathItem)activeView.pnItemList.Controls[activeIndex];
                    // Only items with one of the two lowest ItemType bits set that are not
                    // circular via-points are processed. All other items are skipped entirely,
                    // with no move, wait or refresh.
                    if (((segToolRob.To.ItemType & 3) != 0) && (segToolRob.To.IsCircTarget == false))
                    {
                        // Task that owns the target's procedure. Its RsTask is what the helpers
                        // query for joint values and configuration.
                        var taskToolRob = new LgTask(LgTask.GetRsTask(segToolRob.To.PathProcedure));
                        // Start is the nearest earlier motion item in this view. Null means there
                        // is nothing to interpolate from, so the robot just jumps to the target.
                        segToolRob.Start = activeView.GetPriorMotionPathItemByIndex(activeIndex, false, false, true);
                        if (segToolRob.Start == null)
                        {
                            // goto first target 
                            JumpTo jumpObject = new JumpTo(_ItemLists);
                            if (await jumpObject.JumpToIndex(segToolRob.To.Index))
                            {
                                segToolRob.To.ShowProgPointer = true;
                                if ((segToolRob.To.HasTarget) && (segToolRob.To.MotionType == (int)PathItemMotionTypes.Joint))
                                {
                                    segToolRob.To.LgTarget.SetConfiguration(ConfigurationStatus.Plus);   // this is the first target so Plus is ok for configdata
                                }
                            }
                            else
                            {
                                return (int)PathItemResults.Uncompleted;  // switch back
                            }
                        }
                        else
                        {
                            // Both ends of the segment must be reachable, with joint values known,
                            // before interpolating. Reachable may move a carrying unit or jump the
                            // robot to obtain those values.
                            if (!await Reachable(segToolRob.Start, firstItem)) { return (int)PathItemResults.Uncompleted; }
                            if (!await Reachable(segToolRob.To, false)) { return (int)PathItemResults.Uncompleted; }
                            ItemListView movedByView = null;
                            ItemListView objectView = null;
                            // Branch for a robot whose base frame is moved by another mechanical
                            // unit. That unit's view must be open so its matching synchronised
                            // item can be stepped alongside the robot.
                            if ((segToolRob.To.SyncMoveData.SyncMoveOn) && (activeView.BaseFrameMoved) && (activeView.MovedByMechUnit != null))
                            {
                                movedByView = _ItemLists.GetMovedByItemView(activeView.MovedByMechUnit.ParentTaskName);
                                if (movedByView != null)
                                {
                                    var segMovedByMech = new PathSegment();
                                    // The partner item is matched by the synchronised identifier
                                    // and number of the tool robot's target. No match ends the run
                                    // as Uncompleted.
                                    segMovedByMech.To = movedByView.GetPathItemBySyncIdentAndIdentNo((int)SyncIdentNameTypes.SyncIdentOBJECT, segToolRob.To.SyncMoveData);
                                    if (segMovedByMech.To == null) { return (int)PathItemResults.Uncompleted; }
                                    segMovedByMech.Start = movedByView.GetPriorMotionPathItemByIndex(segMovedByMech.To.Index, false, false, true);
                                    // When the carrying unit has no earlier motion point, it only
                                    // jumps to its target, and the tool robot is not moved in this
                                    // branch.
                                    if (segMovedByMech.Start == null)
                                    {
                                        if (!await segMovedByMech.To.JumpTo(false)) { return (int)PathItemResults.Uncompleted; }
                                    }
                                    else
                                    {
                                        if (!await Reachable(segMovedByMech.To, false)) { return (int)PathItemResults.Uncompleted; }
                                        if (!await Reachable(segMovedByMech.Start, false)) { return (int)PathItemResults.Uncompleted; }
                                        var taskObjMove = new LgTask(LgTask.GetRsTask(segMovedByMech.Start.PathProcedure));
                                        // The carrying unit is set back to its start first. The
                                        // tool robot is jumped to its own start only for the first
                                        // item, because later items begin where the previous one
                                        // ended.
                                        if (await segMovedByMech.Start.JumpTo(false))
                                        {
                                            if (firstItem)  // move both object and robot to first program point every thing is in sync                                                      
                                            {               // there is no need for a second move action 
                                                firstItem = false;
                                                if (!await segToolRob.Start.JumpTo(false)) { return (int)PathItemResults.Uncompleted; }    // move ToolRobot to position
                                                GraphicControl.UpdateAll();
                                                System.Windows.Forms.Application.DoEvents();
                                                Thread.Sleep(_IncrWaitTime);
                                            }

                                            segToolRob.To.SetMechanicalUnitActivationMode();            // switch on/off positioners as specified                                  

                                            // For a circular target, Circ is the via-point found
                                            // by the other flag combination. The helpers write its
                                            // joint values when the interpolator passes it.
                                            if (segToolRob.To.MotionType == (int)PathItemMotionTypes.Circular)
                                            {
                                                segToolRob.Circ = activeView.GetPriorMotionPathItemByIndex(segToolRob.To.Index, true, true, false);
                                            }

                                            // move the robot - use its configdata to align the joints
                                            if ((segMovedByMech.To.MotionType == (int)PathItemMotionTypes.Joint) && (segToolRob.To.MotionType == (int)PathItemMotionTypes.Joint))
                                            {
                                                ret = MultiRobJoint_Joint(taskObjMove.Task, segMovedByMech, taskToolRob.Task, segToolRob);
                                            }
                                            else if (segMovedByMech.To.MotionType == (int)PathItemMotionTypes.Joint)        // toolrob is not joint
                                            {
                                                // A carrying unit that moves other than by joint
                                                // gets no interpolation here, and ret keeps the
                                                // value set at the start of the item.
                                                ret = await MultiRobJoint_CircLinMove(taskObjMove.Task, segMovedByMech, taskToolRob.Task, segToolRob);

                                            }
                                        }
                                        else
                                        {
                                            return (int)PathItemResults.Uncompleted;  // switch back
                                        }
                                    }
                                }
                                else
                                {
                                    // Only a warning is logged here, and the item's processing
                                    // continues to the synchronisation and warning steps below.
                                    Helper.OutputLog(LogMessageSeverity.Warning, "Task: " + activeView.MovedByMechUnit.ParentTaskName, "Is NOT open");
                                }
                            }
                            else if ((segToolRob.To.SyncMoveData.SyncMoveOn) && (segToolRob.To.SyncMoveData.UfMechUnitName != string.Empty))
                            {
                                objectView = _ItemLists.GetObjectItemView(segToolRob.To.SyncMoveData.UfMechUnitName);
                                if (objectView == null)
                                {
                                    // A missing view for that unit stops the whole run.
                                    Helper.OutputLog(LogMessageSeverity.Error, "MoveTo", ProcessPac.Properties.Resources.OUTPUT_PathThatMovesObjectNotOpen);
                                    return (int)PathItemResults.Uncompleted; ;
                                }
                                // The partner unit is stepped only when its path sits in a
                                // different view from the robot's own path.
                                if (objectView.PathViewListIndex != activeView.PathViewListIndex)
                                {
                                    objectViewPathViewListIndex = objectView.PathViewListIndex;
                                    segObjRob.To = objectView.GetPathItemBySyncIdentAndIdentNo((int)SyncIdentNameTypes.SyncIdentOBJECT, segToolRob.To.SyncMoveData);
                                    if (segObjRob.To == null) { return (int)PathItemResults.Uncompleted; }
                                    segObjRob.Start = objectView.GetPriorMotionPathItemByIndex(segObjRob.To.Index, false, false, true);
                                    if (segObjRob.Start == null)
                                    {
                                        Helper.OutputLogDebug("objItemNotFound");
                                        // With no earlier point for the object unit, it just jumps
                                        // to its target and the tool robot is not interpolated.
                                        if (!await segObjRob.To.JumpTo(false)) { return (int)PathItemResults.Uncompleted; }
                                    }
                                    else
                                    {
                                        if (!await Reachable(segObjRob.To, false)) { return (int)PathItemResults.Uncompleted; }
                                        if (!await Reachable(segObjRob.Start, false)) { return (int)PathItemResults.Uncompleted; }
                                        var taskObjRob = new LgTask(LgTask.GetRsTask(segObjRob.Start.PathProcedure));
                                        // jump object
                                        if (await segObjRob.Start.JumpTo(false))
                                        {
                                            // jump robot
                                            if (firstItem)  // move both object and robot to first program point every thing is in sync 
                                            {               // there is no need for a second move action 
                                                firstItem = false;
                                                if (!await segToolRob.Start.JumpTo(false)) { return (int)PathItemResults.Uncompleted; }    // move ToolRobot to position
                                                GraphicControl.UpdateAll();
                                                System.Windows.Forms.Application.DoEvents();
                                                Thread.Sleep(_IncrWaitTime);
                                            }

                                            segToolRob.To.SetMechanicalUnitActivationMode();            // switch on/off positioners as specified                   

                                            if (segToolRob.To.MotionType == (int)PathItemMotionTypes.Circular)
                                            {
                                                segToolRob.Circ = activeView.GetPriorMotionPathItemByIndex(segToolRob.To.Index, true, true, false);
                                            }
                                            // if the ufobject moves the robot
                                            if ((segObjRob.To.MotionType == (int)PathItemMotionTypes.Joint) && (segToolRob.To.MotionType == (int)PathItemMotionTypes.Joint))
                                            {
                                                ret = MultiRobJoint_Joint(taskObjRob.Task, segObjRob, taskToolRob.Task, segToolRob);
                                            }
                                            else if (segObjRob.To.MotionType == (int)PathItemMotionTypes.Joint)      // toolrob is LIN or CIRC
                                            {
                                                ret = await MultiRobJoint_CircLinMove(taskObjRob.Task, segObjRob, taskToolRob.Task, segToolRob);
                                            }
                                            else if (segObjRob.To.MotionType == (int)PathItemMotionTypes.Linear)
                                            {
                                                // A linear object move is paired with a LinCircMove
                                                // for the tool segment, whatever the tool's own
                                                // motion type.
                                                ret = await MultiRobCircLin_CircLinMove(taskObjRob.Task, segObjRob, taskToolRob.Task, segToolRob);
                                            }
                                            else if (segObjRob.To.MotionType == (int)PathItemMotionTypes.Circular)
                                            {                                                                           // start is previous to item  
                                                segObjRob.Circ = objectView.GetPriorMotionPathItemByIndex(segObjRob.To.Index, true, true, false); // find corresponding linear point for to

                                                // Without a via-point the circular object segment
                                                // cannot be interpolated, so the item fails.
                                                if (segObjRob.Circ != null)
                                                {
                                                    ret = await MultiRobCircLin_CircLinMove(taskObjRob.Task, segObjRob, taskToolRob.Task, segToolRob);
                                                }
                                                else { ret = (int)PathItemResults.Uncompleted; }
                                            }
                                        }
                                        else
                                        {
                                            return (int)PathItemResults.Uncompleted;  // switch back
                                        }
                                    }

                                }
                            }
                            else // move single robot as normal
                            {
                                // The JumpTo object is handed to the helper, which first places
                                // the robot at the target index through it.
                                JumpTo jumpObject = new JumpTo(_ItemLists);
                                segToolRob.To.SetMechanicalUnitActivationMode();            // switch on/off positioners as specified                   
                                if (segToolRob.To.MotionType == (int)PathItemMotionTypes.Joint)
                                {
                                    ret = await SingleRobJointMove(taskToolRob.Task, segToolRob, jumpObject);
                                }
                                else if (segToolRob.To.MotionType == (int)PathItemMotionTypes.Linear)
                                {
                                    ret = await SingleRobCircLinMove(taskToolRob.Task, segToolRob, jumpObject);
                                }
                                else if (segToolRob.To.MotionType == (int)PathItemMotionTypes.Circular)
                                {
                                    segToolRob.Circ = activeView.GetPriorMotionPathItemByIndex(activeIndex, true, true, false);
                                    // A circular target without a preceding via-point fails the
                                    // item as Uncompleted.
                                    if (segToolRob.Circ != null)
                                    {
                                        ret = await SingleRobCircLinMove(taskToolRob.Task, segToolRob, jumpObject);
                                    }
                                    else { ret = (int)PathItemResults.Uncompleted; }
                                }
                            }
                            // After the move, every other open view that is not active and not a
                            // partner driven above gets its item with the same synchronised
                            // identifier jumped into place, so all synchronised tasks show the
                            // same program point. These jump results are not checked.
                            if ((segToolRob.To.SyncMoveData.SyncMoveOn) && (segToolRob.To.SyncMoveData.SyncIdentName != string.Empty))
                            {
                                for (int i = 0; i < _ItemLists.List.Count; i++)
                                {
                                    ItemListView itv = _ItemLists.List[i];
                                    int patViewListIndex = itv.PathViewListIndex;
                                    if (itv.HasOpenNodes && (_ItemLists.IsActiveView(patViewListIndex) == false) && (itv != movedByView) && (itv != objectView))
                                    {
                                        PathItem item = itv.GetPathItemBySyncIdentAndIdentNo((int)SyncIdentNameTypes.SyncIdentOBJECT, segToolRob.To.SyncMoveData);
                                        if (item != null)
                                        {
                                            await item.JumpTo(false);
                                        }
                                    }
                                }
                            }
                            // Only successful linear and circular moves are checked. The target's
                            // configuration is compared against the start point's joint values,
                            // and any mismatch message is logged as a warning.
                            if (ret == (int)PathItemResults.Ok)
                            {
                                if (segToolRob.To.MotionType == (int)PathItemMotionTypes.Linear ||
                                   segToolRob.To.MotionType == (int)PathItemMotionTypes.Circular)
                                {
                                    string msg = string.Empty;
                                    if (segToolRob.To.ShowConfigurationWarning(segToolRob.Start.JointValues, out msg))
                                    {
                                        Helper.OutputLog(LogMessageSeverity.Warning, taskToolRob.Task.Name + " ", msg);
                                    }                                
                                }
                            }

                            movedByView = null;                             // clear after operation
                            objectView = null;                              // clear after operation  
                        }
                        // A failed or cancelled item clears program pointers in every view and
                        // ends the loop. ret carries the reason out.
                        if (ret != (int)PathItemResults.Ok)
                        {
                            _ItemLists.ClearProgPointerAll();        // remove multiple indicators
                            break;
                        }
                        GraphicControl.UpdateAll();
                        System.Windows.Forms.Application.DoEvents();
                        // Between items the global jump wait applies. After the last item, or in
                        // single-jump mode, only the increment wait applies, giving the graphics
                        // time to repaint.
                        if ((activeIndex < endIndex) && (_MoveToSpeed != 4))
                        {
                            Thread.Sleep(ProcessPac.ppSupport.AppSettings.Global.JumpToWaitTime);
                        }
                        else
                        {
                            Thread.Sleep(_IncrWaitTime);  // give the graphics a chance to update
                        }
                    }
                }
            }
            catch { ret = (int)PathItemResults.Error; }
            return ret;
        }

        /// <summary>
        /// Moves a carrying unit and the tool robot together, both by joint interpolation. Both
        /// step counts are set to the larger one so that index i is always a matching pair. For
        /// example, 12 object steps and 20 tool steps both run as 20. Any exception is turned into
        /// Uncompleted.
        /// </summary>
        private int MultiRobJoint_Joint(RsTask TaskObjRob, PathSegment SegObjRobot, RsTask TaskToolRob, PathSegment SegToolRob)
        {
            try
            {
                var taskObjRob = new LgTask(TaskObjRob);
                var objJointMove = new JointMove(SegObjRobot, _MaxDistOri, false, _MaxJointIncrements);
                if (!objJointMove.DataValid) { return (int)PathItemResults.Uncompleted; }
                // The tool robot's JointMove is built from both segments, with the object segment
                // first.
                var toolJointMove = new JointMove(SegObjRobot, SegToolRob, _MaxDistOri, _MaxJointIncrements);
                if (!toolJointMove.DataValid) { return (int)PathItemResults.Uncompleted; }

                if (objJointMove.Count < toolJointMove.Count)
                {
                    objJointMove.Count = toolJointMove.Count;
                }
                else if (toolJointMove.Count < objJointMove.Count)
                {
                    toolJointMove.Count = objJointMove.Count;
                }
                int updateGraphicsCounter = 0;
                for (int i = 0; i < objJointMove.Count; i++)
                {
                    if (!objJointMove.JumpToIndex(i)) { return (int)PathItemResults.Uncompleted; }
                    if (!toolJointMove.JumpToIndex(i)) { return (int)PathItemResults.Uncompleted; }
                    // Final step: the reached joint values and configuration of each target item
                    // are stored through SelectConfiguration, and both program pointers are shown.
                    // The stop flag is not polled on this step.
                    if (i == toolJointMove.Count - 1)
                    {
                        SegObjRobot.To.ShowProgPointer = true;
                        SegToolRob.To.ShowProgPointer = true;
                        if (SegObjRobot.To.HasTarget)
                        {
                            ConfigurationData cfgData = TaskObjRob.Mechanism.GetConfiguration();
                            SegObjRobot.To.JointValues = TaskObjRob.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegObjRobot.To, cfgData, true);
                        }
                        if (SegToolRob.To.HasTarget)
                        {
                            ConfigurationData cfgData = TaskToolRob.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = TaskToolRob.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.To, cfgData, true);
                        }
                    }
                    else
                    {
                        if (ProcessPac.ppSupport.AppSettings.StopOperation) { return (int)PathItemResults.OperationCanceled; }
                        // Refresh throttling: with _UpdateGraphicLimit 0, every step from i=1
                        // refreshes. With 2, the counter exceeds the limit at i=3, 6, 9 and
                        // refreshes there. Speed mode 4 never refreshes during a move.
                        if ((i > 0) && (_MoveToSpeed != 4))
                        {
                            updateGraphicsCounter++;
                            if (updateGraphicsCounter > _UpdateGraphicLimit)
                            {
                                updateGraphicsCounter = 0;
                                GraphicControl.UpdateAll();
                                // Sleeping and then pumping window messages lets the repaint show
                                // before the next step is taken.
                                System.Threading.Thread.Sleep(_IncrWaitTime);
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                    }
                }
            }
            catch
            {
                return (int)PathItemResults.Uncompleted;
            }
            return (int)PathItemResults.Ok;
        }

        /// <summary>
        /// Joint move of the carrying unit paired with a linear or circular move of the tool robot,
        /// stepped together by index. Exceptions are not caught here; they reach PerformOperation's
        /// handler and become Error.
        /// </summary>
        private async Task<int> MultiRobJoint_CircLinMove(RsTask TaskObjRob, PathSegment SegObjRobot, RsTask TaskToolRob, PathSegment SegToolRob)
        {
            var taskObjRob = new LgTask(TaskObjRob);
            var objJointMove = new JointMove(SegObjRobot, _MaxDistOri, false, _MaxJointIncrements);
            var toolRob = new LinCircMove(SegToolRob, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);

            // On a tie the else branch runs and assigns the object count to the tool interpolator.
            if (objJointMove.Count < toolRob.IpmCount)
            {
                objJointMove.Count = toolRob.IpmCount;
            }
            else
            {
                toolRob.IpmCount = objJointMove.Count;
            }

            int updateGraphicsCounter = 0;
            bool singularityWarningGiven = false;
            for (int i = 0; i < objJointMove.Count; i++)
            {
                double[] jntVal;
                if (!objJointMove.JumpToIndex(i)) { return (int)PathItemResults.Uncompleted; }
                // The tool robot's MoveToIndex receives true as its second argument. The object
                // unit's LinCircMove in MultiRobCircLin_CircLinMove receives false.
                if (await toolRob.MoveToIndex(i, true))
                {
                    jntVal = TaskToolRob.Mechanism.GetJointValues();
                    // Axis 5 is element 4 of the zero-based joint array. Its absolute value
                    // falling below the configured limit triggers one warning per move, not one
                    // per step.
                    if ((!singularityWarningGiven) && (Math.Abs(jntVal[4]) < ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.LimitSingularityCheck_Axis5))
                    {
                        singularityWarningGiven = true;
                        Helper.OutputLog(LogMessageSeverity.Warning, TaskToolRob.Name + " : " + SegToolRob.To.ItemNameWithID, " " + ProcessPac.Properties.Resources.OUTPUT_Axis5CloseToSingulariityDuringMove);
                    }

                    // When the interpolator is on the circular via-point, that pose's joints and
                    // configuration are recorded into the via-point item, and its pointer is
                    // shown.
                    if (toolRob.AtCircPoint)
                    {
                        var cfg = TaskToolRob.Mechanism.GetConfiguration();
                        SegToolRob.Circ.JointValues = TaskToolRob.Mechanism.GetJointValues();
                        new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.Circ, cfg, true);
                        SegToolRob.Circ.ShowProgPointer = true;
                    }

                    // Here the stop flag is polled on every step, including the last, before the
                    // final values are written.
                    if (ProcessPac.ppSupport.AppSettings.StopOperation) { return (int)PathItemResults.OperationCanceled; }
                    // Final step: both target items take the reached joint values and
                    // configuration, where they have a target.
                    if (i == toolRob.IpmCount - 1)
                    {
                        SegObjRobot.To.ShowProgPointer = true;
                        SegToolRob.To.ShowProgPointer = true;
                        if (SegObjRobot.To.HasTarget)
                        {
                            ConfigurationData cfgData = TaskObjRob.Mechanism.GetConfiguration();
                            SegObjRobot.To.JointValues = TaskObjRob.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegObjRobot.To, cfgData, true);
                        }
                        if (SegToolRob.To.HasTarget)
                        {
                            ConfigurationData cfgData = TaskToolRob.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = TaskToolRob.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.To, cfgData, true);
                        }
                    }
                    else if ((i > 0) && (_MoveToSpeed != 4))
                    {
                        updateGraphicsCounter++;
                        if (updateGraphicsCounter > _UpdateGraphicLimit)
                        {
                            updateGraphicsCounter = 0;
                            GraphicControl.UpdateAll();
                            System.Threading.Thread.Sleep(_IncrWaitTime);
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
                else
                {
                    return (int)PathItemResults.Uncompleted;  // switch back
                }
            }
            return (int)PathItemResults.Ok;
        }

        /// <summary>
        /// Both units move along linear or circular segments with LinCircMove, stepped together by
        /// index. If either segment is invalid, nothing moves and Uncompleted is returned.
        /// </summary>
        private async Task<int> MultiRobCircLin_CircLinMove(RsTask TaskObjRob, PathSegment SegObjRobot, RsTask TaskToolRob, PathSegment SegToolRob)
        {
            var objRob = new LinCircMove(SegObjRobot, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);
            var toolRob = new LinCircMove(SegToolRob, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);

            if (objRob.IpmCount < toolRob.IpmCount)
            {
                objRob.IpmCount = toolRob.IpmCount;
            }
            else
            {
                toolRob.IpmCount = objRob.IpmCount;
            }
            // Validity is checked only after the step counts have been aligned.
            if ((objRob.ValidSegment) && (toolRob.ValidSegment))
            {
                bool singularityWarningGiven = false;
                int updateGraphicsCounter = 0;
                for (int i = 0; i < objRob.IpmCount; i++)
                {
                    double[] jntVal;
                    // On each step the object unit moves first, then the tool robot. A failure of
                    // either ends the move as Uncompleted.
                    if (await objRob.MoveToIndex(i, false))
                    {
                        if (await toolRob.MoveToIndex(i, true))
                        {
                            jntVal = TaskToolRob.Mechanism.GetJointValues();
                            if ((!singularityWarningGiven) && (Math.Abs(jntVal[4]) < ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.LimitSingularityCheck_Axis5))
                            {
                                singularityWarningGiven = true;
                                Helper.OutputLog(LogMessageSeverity.Warning, TaskToolRob.Name + " : " + SegToolRob.To.ItemNameWithID, " " + ProcessPac.Properties.Resources.OUTPUT_Axis5CloseToSingulariityDuringMove);
                            }

                            if (objRob.AtCircPoint)
                            {
                                var cfg = TaskObjRob.Mechanism.GetConfiguration();
                                SegObjRobot.Circ.JointValues = TaskObjRob.Mechanism.GetJointValues();
                                new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegObjRobot.Circ, cfg, true);
                                SegObjRobot.Circ.ShowProgPointer = true;
                            }
                            if (toolRob.AtCircPoint)
                            {
                                var cfg = TaskToolRob.Mechanism.GetConfiguration();
                                SegToolRob.Circ.JointValues = TaskToolRob.Mechanism.GetJointValues();
                                new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.Circ, cfg, true);
                                SegToolRob.Circ.ShowProgPointer = true;
                            }
                            if (ProcessPac.ppSupport.AppSettings.StopOperation) { return (int)PathItemResults.OperationCanceled; }
                            // The final step writes both targets' joint values and configuration
                            // without the HasTarget checks the joint helpers use.
                            if (i == objRob.IpmCount - 1)
                            {
                                ConfigurationData cfgData = TaskObjRob.Mechanism.GetConfiguration();
                                SegObjRobot.To.JointValues = TaskObjRob.Mechanism.GetJointValues();
                                new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegObjRobot.To, cfgData, true); 
                                SegObjRobot.To.ShowProgPointer = true;
                                cfgData = TaskToolRob.Mechanism.GetConfiguration();
                                SegToolRob.To.JointValues = TaskToolRob.Mechanism.GetJointValues();
                                new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.To, cfgData, true);
                                SegToolRob.To.ShowProgPointer = true;
                            }
                            else if ((i > 0) && (_MoveToSpeed != 4))
                            {
                                updateGraphicsCounter++;
                                if (updateGraphicsCounter > _UpdateGraphicLimit)
                                {
                                    updateGraphicsCounter = 0;
                                    GraphicControl.UpdateAll();
                                    System.Threading.Thread.Sleep(_IncrWaitTime);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                        }
                        else
                        {
                            return (int)PathItemResults.Uncompleted;
                        }
                    }
                    else
                    {
                        return (int)PathItemResults.Uncompleted;  // switch back
                    }
                }
                return (int)PathItemResults.Ok;
            }
            else
            {
                return (int)PathItemResults.Uncompleted;
            }
        }

        /// <summary>
        /// Lone-robot joint move. The JointMove is built first, then JumpTo places the robot at the
        /// target index with the given flags, and only then is validity checked. An invalid
        /// interpolation therefore returns Uncompleted after that jump. Otherwise the steps are
        /// replayed from index 0.
        /// </summary>
        private async Task<int> SingleRobJointMove(RsTask Task, PathSegment SegToolRob, JumpTo JumpToObject)
        {
            var taskToolRob = new LgTask(Task);
            var toolJointMove = new JointMove(SegToolRob, _MaxDistOri, false, _MaxJointIncrements);
            await JumpToObject.JumpToIndex(SegToolRob.To.Index, false, false, true);
            if (!toolJointMove.DataValid) { return (int)PathItemResults.Uncompleted; }

            int updateGraphicsCounter = 0;
            // Same stepping, final write-back and refresh throttling as MultiRobJoint_Joint, for
            // one robot. A failed step returns Uncompleted.
            for (int i = 0; i < toolJointMove.Count; i++)
            {
                if (toolJointMove.JumpToIndex(i))
                {
                    if (i == toolJointMove.Count - 1)
                    {
                        SegToolRob.To.ShowProgPointer = true;
                        if (SegToolRob.To.HasTarget)
                        {
                            ConfigurationData cfgData = Task.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = Task.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.To, cfgData, true);
                        }
                    }
                    else
                    {
                        if (ProcessPac.ppSupport.AppSettings.StopOperation) { return (int)PathItemResults.OperationCanceled; }
                        if ((i > 0) && (_MoveToSpeed != 4))
                        {
                            updateGraphicsCounter++;
                            if (updateGraphicsCounter > _UpdateGraphicLimit)
                            {
                                updateGraphicsCounter = 0;
                                GraphicControl.UpdateAll();
                                System.Threading.Thread.Sleep(_IncrWaitTime);
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                    }
                }
                else
                {
                    return (int)PathItemResults.Uncompleted;  // switch back
                }
            }
            return (int)PathItemResults.Ok;
        }

        /// <summary>
        /// Lone-robot linear or circular move. It uses the same build, jump and validate order as
        /// SingleRobJointMove, and returns Uncompleted for an invalid segment after the jump has
        /// happened.
        /// </summary>
        private async Task<int> SingleRobCircLinMove(RsTask Task, PathSegment SegToolRob, JumpTo JumpToObject)
        {
            var toolRob = new LinCircMove(SegToolRob, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);
            await JumpToObject.JumpToIndex(SegToolRob.To.Index, false, false, true);
            if (toolRob.ValidSegment)
            {
                bool singularityWarningGiven = false;
                int updateGraphicsCounter = 0;
                for (int i = 0; i < toolRob.IpmCount; i++)
                {
                    ConfigurationData cfgData;
                    double[] jntVal;
                    // The second argument is true when the target's user frame belongs to another
                    // unit, or when the active view's base frame was marked as moved at the start
                    // of the run.
                    if (await toolRob.MoveToIndex(i, (SegToolRob.To.SyncMoveData.UfMechUnitName != string.Empty) || (_ToolRobotBaseFrameMoved)))
                    {
                        jntVal = Task.Mechanism.GetJointValues();
                        if ((!singularityWarningGiven) && (Math.Abs(jntVal[4]) < ProcessPac.ppSupport.AppSettings.Global.MoveToSettings.LimitSingularityCheck_Axis5))
                        {
                            singularityWarningGiven = true; 
                            Helper.OutputLog(LogMessageSeverity.Warning, Task.Name + " : " + SegToolRob.To.ItemNameWithID, " " + ProcessPac.Properties.Resources.OUTPUT_Axis5CloseToSingulariityDuringMove);
                        }

                        if (toolRob.AtCircPoint)
                        {
                            cfgData = Task.Mechanism.GetConfiguration();
                            SegToolRob.Circ.JointValues = Task.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.Circ, cfgData, true);
                            SegToolRob.Circ.ShowProgPointer = true;
                        }

                        if (i == toolRob.IpmCount - 1)
                        {
                            SegToolRob.To.ShowProgPointer = true;
                            cfgData = Task.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = Task.Mechanism.GetJointValues();
                            new ProcessPac.RobotConfigurationTools.SelectConfiguration(SegToolRob.To, cfgData, true);
                        }
                        else
                        {
                            if (ProcessPac.ppSupport.AppSettings.StopOperation) { return (int)PathItemResults.OperationCanceled; }
                            if ((i > 0) && (_MoveToSpeed != 4))
                            {
                                updateGraphicsCounter++;
                                if (updateGraphicsCounter > _UpdateGraphicLimit)
                                {
                                    updateGraphicsCounter = 0;
                                    GraphicControl.UpdateAll();
                                    System.Threading.Thread.Sleep(_IncrWaitTime);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                        }
                    }
                    else
                    {
                        // When a step fails, a config setting stored on the target is applied
                        // again before Uncompleted is reported.
                        if (SegToolRob.To.LgTarget.HasConfigSetting)
                        {
                            SegToolRob.To.LgTarget.SetConfigSetting(SegToolRob.To.LgTarget.ConfigSetting);
                        }
                        return (int)PathItemResults.Uncompleted;
                    }
                }
                return (int)PathItemResults.Ok;
            }
            return (int)PathItemResults.Uncompleted;
        }

        /// <summary>
        /// Makes sure an item has usable joint values before it is interpolated. Items with
        /// ConfigurationStatus 0 or below go through a reach check. First, a carried work object or
        /// moved base frame is moved into place. Then first items and joint targets need at least
        /// one configuration solution, while linear and circular targets need CanReach. Items with
        /// a higher status only need a six-value joint array, filled in by jumping when absent.
        /// </summary>
        private async Task<bool> Reachable(PathItem Item, bool FirstItem)
        {
            if (Item.ConfigurationStatus <= 0)
            {
                if ((Item.SyncMoveData.UfMechUnitName != string.Empty) || (_ItemLists.ActiveView.MovedByMechUnit != null))
                {
                    // must move object to obtain joints -- may need to use a different configuration
                    JumpTo jumpTo = new JumpTo(_ItemLists);
                    if (!await jumpTo.MoveObject(Item.Index)) { return false; }
                }
                if ((FirstItem) || (Item.MotionType == (int)PathItemMotionTypes.Joint))
                {
                    ProcessPac.RobotConfigurationTools.SelectConfiguration selConfig = new ProcessPac.RobotConfigurationTools.SelectConfiguration(Item);
                    await selConfig.DoCheckReach(Item, true, true);
                    // The result depends only on whether SelectConfiguration found any solution
                    // after DoCheckReach.
                    return (selConfig.HasSolutions);
                }
                else
                {
                    if (await Item.CanReach())
                    {
                        return true;
                    }
                    else
                    {
                        // When CanReach fails, the configuration check still runs, but the result
                        // is false whatever it finds.
                        ProcessPac.RobotConfigurationTools.SelectConfiguration selConfig = new ProcessPac.RobotConfigurationTools.SelectConfiguration(Item);
                        await selConfig.DoCheckReach(Item, true, true);
                        return false;
                    }
                }
            }
            else
            {
                bool retbool = true;
                // A joint array of any length other than six is refilled by jumping to the item.
                // Going through JumpTo covers a work object that belongs to another unit.
                if (Item.JointValues.Length != 6)
                {
                    if (Item.SyncMoveData.UfMechUnitName != string.Empty)
                    {
                        // must move object to obtain joints -- may need to use a different configuration
                        JumpTo jumpTo = new JumpTo(_ItemLists);
                        retbool = await jumpTo.JumpToIndex(Item.Index);
                    }
                    else
                    {
                        retbool = await Item.JumpTo(false);
                    }
                }
                // Only for a first item is the program pointer shown here.
                if (FirstItem) { Item.ShowProgPointer = true; }
                return retbool;
            }
        }

        /// <summary>
        /// Typed list of CKT_IPOMatrix entries on top of ReadOnlyCollectionBase. Add accepts only
        /// CKT_IPOMatrix, so the cast in the indexer holds for every entry added through it.
        /// </summary>
        private class CMM_SegmentList : ReadOnlyCollectionBase
        {
            internal CMM_SegmentList()
            {
                // Clears the base class's inner list, which is already empty for a new instance.
                InnerList.Clear();
            }

            public CKT_IPOMatrix this[int index]
            {
                // An index outside 0 to Count-1 throws from the inner ArrayList.
                get { return ((CKT_IPOMatrix)InnerList[index]); }
            }

            internal void Add(CKT_IPOMatrix obj)
            {
                // Appends to the end, so entries keep their insertion order under the indexer.
                InnerList.Add(obj);
            }

            internal void Clear()
            {
                InnerList.Clear();
            }
        }
    }
}
