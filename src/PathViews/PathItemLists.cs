/*
 * Keeps the set of path item list views for the open tasks and edits robot targets in the active
 * view's selection. The class tracks which view is active, stacks the open views from top to
 * bottom, and finds views by task name, mechanical unit or sync identity. It also builds a RAPID
 * PERS tasks declaration from the open views. The editing operations read the active view's
 * SelectedIndexMin..SelectedIndexMax range and move the robot to items through a JumpTo built on
 * this collection before changing their targets. The circle helpers at the end give arc lengths,
 * which the interpolations use to spread angles or axis values over the path.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Math;
using System.Windows.Forms.VisualStyles;

using ProcessPac.ppUserControls;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.Operations;
using ProcessPac.OtherForms;
using ProcessPac.RobotConfigurationTools;

namespace ProcessPac.PathViews
{
    /// <summary>
    /// This Class holds a list of all the open path item list views
    /// </summary>
    public class PathItemLists : IEnumerable
    {
        /// <summary>
        /// Y offset in pixels where Show places the first open view. It starts at 30 and is
        /// replaced only by Show(int, int).
        /// </summary>
        private int _Top;
        /// <summary>
        /// Width passed to every open view's SetControlsSizeAndLocation during layout. It starts at
        /// 500.
        /// </summary>
        private int _Width;

        //The active Pathciew, the User is currently working on
        public ppUserControls.ItemListView ActiveView;

        /// <summary>
        /// Holds every view, whether it has open nodes or not. Most members below act only on
        /// entries whose HasOpenNodes is true, and they address views by position in this
        /// collection.
        /// </summary>
        public ItemListViews List = new ItemListViews();
        
        /// <summary>
        /// Constructor of this Class, initializes the Console with default data
        /// </summary>
        public PathItemLists()
        {
            _Top = 30;
            _Width = 500;
            ActiveView = null;
        }
        #region Public Property Methods
        /// <summary>
        /// Returns the Index of the active View
        /// </summary>
        public int IndexActiveView
        {
            // Falls back to 0 when no view is active, so a caller cannot tell "no active view"
            // apart from an active view whose PathViewListIndex is 0.
            get 
            {
                if (ActiveView != null)
                    return ActiveView.PathViewListIndex;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Returns the number of Pathitem view lists open so far
        /// </summary>
        public int OpenViewCount
        {
            get
            {
                // Counts only views with open nodes. For example, five views of which two have
                // open nodes give 2.
                int counter = 0;
                for (int i = 0; i < List.Count; i++)
                {
                    if (List[i].HasOpenNodes)
                        counter++;
                }
                return counter;
            }
        }
        /// <summary>
        /// Returns true if a temp entry point is set on any of the open views
        /// </summary>
        public bool TempEntryPointSet
        {
            get
            {
                // Returns on the first view that reports a temp entry point. Unlike most queries
                // here, it does not filter on HasOpenNodes.
                for (int i = 0; i < List.Count; i++)
                {
                    if (List[i].TempEntryPointSet)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns true if at least one view is open
        /// </summary>
        public bool HasOpenViews
        {
            get
            {
                // Depends only on ActiveView being set. Show sets ActiveView to null when no view
                // has open nodes, so after a layout pass this matches OpenViewCount > 0.
                bool bAnyViewsOpen = false;
                if (ActiveView != null)
                    bAnyViewsOpen = true;
                return bAnyViewsOpen;
            }
        }       
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns an IEnumerator, in order to be able to do a foreach  
        /// looping and go through every member of ItemsList.List.
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // Delegates to List, so a foreach also visits views that have no open nodes.
            return List.GetEnumerator();
        }
        /// <summary>
        /// Returns true if the Itemlist defined by the ListIndex is the active List
        /// </summary>
        /// <param name="ListIndex"></param>
        public bool IsActiveView(int ListIndex)
        {
            // Compares by the view's PathViewListIndex, not by its position in List. Any index
            // returns false while no view is active.
            if (ActiveView == null)
            {
                return false;
            }
            if (ListIndex == ActiveView.PathViewListIndex)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears the Refreshed flag on all Open listviews
        /// </summary>
        public void ResetItemListRefreshedFlag()
        {
            // Clears the flag on every view, including views without open nodes.
            for (int i = 0; i < List.Count; i++)
            {
                List[i].ItemListRefreshed = false;
            }
        }
        /// <summary>
        /// Refreshes the contents of all Open views
        /// </summary>
        public void RefreshAll()
        {
            for (int i = 0; i < List.Count; i++)
            {
                // Views without open nodes are not refreshed. The false argument is passed through
                // to RefreshItemList unchanged.
                if (List[i].HasOpenNodes)
                {
                    List[i].RefreshItemList(false);
                }
            }
        }
        /// <summary>
        /// On all open views, Clears the program pointer
        /// </summary>
        public void ClearProgPointerAll()
        {
            for (int i = 0; i < List.Count; i++)
            {
                // Only views with open nodes have their program pointer cleared.
                if (List[i].HasOpenNodes)
                {
                    List[i].ClearProgPointer();
                }
            }
        }
        /// <summary>
        /// Returns the open View that has the given  Task Name
        /// </summary>
        /// <param name="TaskName"></param>
        /// <returns></returns>
        public ppUserControls.ItemListView FindOpenViewByTaskName(string TaskName)
        {
            // Returns the first open view whose TaskName matches exactly with string equality,
            // which is case-sensitive. Returns null when no open view matches.
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].HasOpenNodes)
                {
                    if (List[i].TaskName == TaskName)
                    {
                        return (List[i]);
                    }
                }
            }
            return (null);
        }
        /// <summary>
        /// Returns all the task names on open Views
        /// </summary>
        /// <param name="TaskDataName"> String representing the current tasks id</param>
        /// <returns></returns>
        public ArrayList GetTaskNamesForAllOpenViews(out string TaskDataName)
        {
            // Starts empty so that the first open view found writes the prefix below. With no open
            // views it stays empty and the list comes back empty.
            TaskDataName = string.Empty;
            ArrayList taskNameList = new ArrayList();
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].HasOpenNodes)
                {
                    // Make string with all RAPID task data names in "tsPP_x_y_...z". 
                    // tasks component x, y, z are equal to the containing mecunit index
                    if (TaskDataName == string.Empty)
                    {
                        // The prefix takes the controller index of the first open view only; later
                        // views add only their task index. For example, ControllerIndex 1 with
                        // TaskIndex 2 and 4 gives "tsPp_1_2_4".
                        TaskDataName = "tsPp_" + List[i].ControllerIndex;
                    }
                    // Runs for every open view, the first one included, so the suffixes follow the
                    // order of List.
                    TaskDataName += "_" + List[i].TaskIndex;


                    // Task names are added in the same order as the index suffixes in
                    // TaskDataName.
                    taskNameList.Add(List[i].TaskName);
                }
            }

            return taskNameList;
        }
        /// <summary>
        /// Generates a string representation of the tasks, includes also the task data name
        /// PERS tasks pTaskDataName{2}:=[["TaskName_A"],["TaskName_C"]]
        /// </summary>
        /// <param name="itemLists"></param>
        /// <param name="taskDataName"></param>
        /// <returns></returns>
        public static string GenerateTasksDataName(PathItemLists itemLists, out string taskDataName)
        {
            // Builds the string from GetTaskNamesForAllOpenViews. For example, names TaskA and
            // TaskB with data name tsPp_1_2_4 give PERS tasks
            // tsPp_1_2_4{2}:=[["TaskA"],["TaskB"]].
            string tasksString = string.Empty;
            
            ArrayList taskNames = itemLists.GetTaskNamesForAllOpenViews(out taskDataName);
          
            for (int i = 0; i < taskNames.Count; i++)
            {
                // Only the first entry omits the leading comma, so entries come out as a
                // comma-separated list of bracketed quoted names.
                if (i == 0)
                {
                    tasksString += "[\"" + (string)taskNames[i] + "\"]";
                }
                else
                {
                    tasksString += ",[\"" + (string)taskNames[i] + "\"]";
                }
            }
           
            // The count in braces is the number of open views. With no open views the result is
            // "PERS tasks {0}:=[]", because both the name and the list are empty.
            return "PERS tasks " + taskDataName + "{" + taskNames.Count + "}:=[" + tasksString + "]";
        }
        /// <summary>
        /// Sets the Itemlist defined by the Index as the active List if the List has at least one open node
        /// </summary>
        /// <param name="Index"></param>
        public void ActivateList(int Index)
        {
            // An index below 0 or past the end of List is ignored silently, and ActiveView stays
            // unchanged.
            if (Index < 0)
            {
                return;
            }
            if (Index >= List.Count)
            {
                return;
            }
            // The previous view's IsActive flag is cleared before the switch. Nothing here checks
            // that the new view has open nodes.
            if (ActiveView != null)
            {
                ActiveView.IsActive = false;
            }
            ActiveView = List[Index];
            ActiveView.IsActive = true;
            // Re-lays out all views. If the new view has no open nodes, Show finds no active open
            // view and makes the first open view the ActiveView instead.
            Show();
        }
        /// <summary>
        /// Returns a pathitem view that holds the user frame or mechanical unit name in its collection
        /// used when a change user frame is selected, in order to move a path item list that holds 
        /// the currently active user frame to edit/teach mode.
        /// </summary>
        /// <param name="UserFrameMechanicalUnit"></param>
        /// <returns></returns>
        public ppUserControls.ItemListView GetObjectItemView(string UserFrameMechanicalUnit)
        {
            // Returns the first open view whose IsInMechUnitCollection accepts the name, or null
            // when none does.
            for (int i = 0; i < List.Count; i++)
            {
                if ((List[i].HasOpenNodes == true) && List[i].IsInMechUnitCollection(UserFrameMechanicalUnit))
                {
                    return (List[i]);
                }
            }
            return (null);
        }
        /// <summary>
        /// Returns a pathitem view that holds the given task name in its collection
        /// </summary>
        /// <param name="TaskName"></param>
        /// <returns></returns>
        public ppUserControls.ItemListView GetMovedByItemView(string TaskName)
        {
            // Uses the same test as FindOpenViewByTaskName: the first open view with an equal
            // TaskName, or null.
            for (int i = 0; i < List.Count; i++)
            {
                if ((List[i].HasOpenNodes == true) && (List[i].TaskName == TaskName))
                {
                    return (List[i]);
                }
            }
            return (null);
        }
        /// <summary>
        /// Sets the location and size parameters, which adjusts also all open views for
        /// the new parameters
        /// </summary>
        /// <param name="Top"></param>
        /// <param name="Width"></param>
        public void Show(int Top, int Width)
        {
            // Stores the new layout values before the parameterless Show applies them to every
            // view.
            _Top = Top;
            _Width = Width;
            Show();
        }
        /// <summary>
        /// re-adjusts all open views to position and Size parameters
        /// </summary>
        public void Show()
        {
            // Records whether any open view already carries IsActive. If none does, the loop after
            // layout picks a new active view.
            bool bActiveWindowAlreadyInPlace = false;
            int numberOfOpenViews = 0;
           
            // Views are stacked from x = 0 starting at the stored top offset.
            Point pt = new Point(0, _Top);

            for (int i = 0; i < List.Count; i++)
            {
                ppUserControls.ItemListView pview = List[i];
                // Only views with open nodes are placed and shown; the rest are hidden and take no
                // vertical space.
                if (pview.HasOpenNodes)
                {
                    if (pview.IsActive)
                    {
                        bActiveWindowAlreadyInPlace = true;
                    }
                    // The location is set before the size, and ControlSize is read after
                    // SetControlsSizeAndLocation, so the spacing uses the view's updated height.
                    pview.Location = pt;
                    pview.SetControlsSizeAndLocation(_Width);
                    // The top, left and right anchors let the view stretch with its parent's width
                    // while keeping its top position.
                    pview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    // The next view starts below this one with a gap of 4. For example, with _Top
                    // 30 and a first ControlSize of 200, the second view goes to Y 234.
                    pt.Y = pt.Y + pview.ControlSize + (4 * 1);
                    pview.Visible = true;
                    numberOfOpenViews++;
                }
                else
                {
                    pview.Visible = false;
                }
            }
            // The branch below either keeps an open active view, picks one, or clears the
            // selection.
            if (numberOfOpenViews > 0)
            {
                // If no open view was active, the first open view in List becomes active. The
                // return only ends the search, because the layout loop above has already run.
                if (!bActiveWindowAlreadyInPlace)
                {
                    for (int i = 0; i < List.Count; i++)
                    {
                        if (List[i].HasOpenNodes)
                        {
                            ActiveView = List[i];
                            ActiveView.IsActive = true;
                            return;
                        }
                    }
                }
            }
            else
            {
                // With no open views ActiveView becomes null, which makes HasOpenViews false and
                // IndexActiveView 0.
                ActiveView = null;
            }
        }
        /// <summary>
        /// Sets All Selected Aim points perpendicular to X, Y
        /// to the robot's base
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<int> SpinXToBase()
        {
            // The JumpTo gets this collection and is used to move the mechanism to each item
            // before its target is changed.
            JumpTo jumpTo = new JumpTo(this);
            // Requires an active view, because ActiveView is dereferenced without a check. Only
            // that view's selected range is processed.
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;
            // LgTask wraps the view's RsData to reach the task, its mechanism and its tool.
            LgTask lgTask = new LgTask(view.RsData);

            // Only robot mechanisms are processed. For other mechanism types no target changes,
            // but the active item index is still returned.
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                Mechanism mech = lgTask.Task.Mechanism;
                for (int i = itemIndexMin; i <= itemIndexMax; i++)
                {
                    ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                    // An item is processed when it has a target and is either marked or selected.
                    // The bitwise | evaluates both flags but gives the same result as ||.
                    if (item.HasTarget && (item.Marked | item.Selected))
                    {
                        // Items whose jump fails are skipped and keep their orientation.
                        if (await jumpTo.JumpToIndex(i, false, true, false))
                        {
                            RsTarget rsTgt = item.LgTarget.Target;
                            LgTargetMath t = new LgTargetMath(rsTgt);
                            // Rotates the target about its own Z axis toward the robot base
                            // origin, which is taken from the translation of the mechanism's
                            // global matrix.
                            t.TargetMatrix_RotateAround_Z_Towards_Point(mech.Transform.GlobalMatrix.Translation);
                            // The rotated pose is written back into the target through the ref
                            // parameter.
                            t.UpdateTarget(ref rsTgt);
                        }
                    }
                }
            }
            // Returns the index of the active view's active path item, which this method does not
            // change.
            return (ActiveView.ActivePathItem.Index);
        }   //SpinXToBase

        /// <summary>
        /// Interpolates all non-configurable target angles assuming the first point and 
        /// last points are inputed by user.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> InterpolateTargetAngles(bool InterpolateInWorld, bool InterpolateInRCS, bool InterpolateRCS_AllAxes)
        {
            JumpTo jumpTo = new JumpTo(this);
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;
            int IndexSelectedItem = ActiveView.ActivePathItem.Index;
            LgTask lgTask = new LgTask(view.RsData);
            Mechanism mech = lgTask.Task.Mechanism;

            // The end of the interpolation is the last selected item. If it has no target,
            // GetPriorMotionPathItemByIndex supplies an earlier motion item to use instead.
            ppUserControls.PathItem endItem = view.GetPathItemByIndex(itemIndexMax);
            if (endItem.HasTarget == false)
                endItem = view.GetPriorMotionPathItemByIndex(itemIndexMax, true, false, true);
            // In world mode the mechanism must reach the end item first. A failed jump returns
            // false before any target has been changed.
            if (InterpolateInWorld == true)
            {
                if (await jumpTo.JumpToIndex(endItem.Index, false, true, false) == false)
                    return false;
            }
            Matrix4 mEndPose;

            mEndPose = endItem.LgTarget.Target.Transform.GlobalMatrix;
            
            // The start item comes from GetMotionItemByIndex, beginning at the first selected
            // index.
            ppUserControls.PathItem startitem = view.GetMotionItemByIndex(itemIndexMin, true, true);
            if (InterpolateInWorld == true)
            {
                if (await jumpTo.JumpToIndex(startitem.Index, false, true, false) == false)
                    return false;
            }
            Matrix4 mStartPose = startitem.LgTarget.Target.Transform.GlobalMatrix;

            // gives us the change in pose between start and end targets
            Matrix4 m_startInv = mStartPose.Inverse();
            // The relative transform start⁻¹ × end holds the rotation from start to end in the
            // start frame, and its Euler Z is the total spin to spread. For example, a start spun
            // 10° and an end spun 70° about a shared Z give 60°.
            Matrix4 m2startInvend = m_startInv.Multiply(mEndPose);
            double totAngleChange = m2startInvend.EulerXYZ.z;

            // Cumulative path length is measured from the start pose's position.
            Vector3 vStartPt = mStartPose.Translation; 
            Vector3 vMidPt = new Vector3();
            Vector3 vEndPt = new Vector3();
            double totPathLength = 0;
            // Receives one cumulative distance for each target after the start that is not a
            // circle point, in item order, the end item included.
            ArrayList pathLength = new ArrayList();
            for (int i = startitem.Index + 1; i <= endItem.Index; i++)
            {
                ppUserControls.PathItem item = view.GetPathItemByIndex(i);

                if (item.HasTarget == true)
                {
                    Matrix4 m = item.LgTarget.Target.Transform.GlobalMatrix;
                    // A circle point is kept only as the middle point for the next circular
                    // target. It adds no length and no entry of its own.
                    if (item.IsCircTarget)
                    {
                        vMidPt = m.Translation;
                    }
                    else
                    {
                        if (item.MotionType == (int)MotionType.Circular)
                        {
                            vEndPt = m.Translation;
                            // A circular move adds the arc length through the stored middle point
                            // instead of the chord.
                            totPathLength += GetCircleSegmentLength(vStartPt, vMidPt, vEndPt);
                            pathLength.Add(totPathLength);
                            vStartPt = vEndPt;
                        }
                        else
                        {
                            vEndPt = m.Translation;
                            // A linear segment adds the straight distance. For example, a start at
                            // (0,0,0) and targets at (100,0,0) and (100,100,0) give pathLength
                            // [100, 200] and a total of 200.
                            totPathLength += (vEndPt.Subtract(vStartPt).Length());
                            pathLength.Add(totPathLength);
                            vStartPt = vEndPt;
                        }
                    }
                }
            }
            // RCS mode blends the AngleXYS components linearly between the start and the end. The
            // else branch instead sets a world Euler Z relative to the start pose.
            if (InterpolateInRCS == true)
            {
                Vector3 vStartPose = startitem.LgTarget.AngleXYS;
                Vector3 vChng = endItem.LgTarget.AngleXYS - vStartPose;
                // Starts at -1 so that the first increment reads entry 0. Because the loop stops
                // before the end item, the last entry, the end itself, is never used as a
                // fraction.
                int index = -1;
                for (int i = startitem.Index + 1; i < endItem.Index; i++)
                {
                    ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                    if (item.HasTarget && (item.IsCircTarget == false))
                    {
                        double pathLen;
                        index++;
                        // The fraction of the path covered is this item's cumulative distance
                        // divided by the total. In the example above, the item at 100 of 200 gets
                        // 0.5.
                        pathLen = (double)pathLength[index];   //not quite same distance...
                        // This even spacing of 1 / (count - 1) is used only when the total length
                        // is about zero. With three entries every item then gets 0.5.
                        double transScalar = (1.0 / ((double)pathLength.Count - 1));
                        if (totPathLength > 0.00000001)
                            transScalar = pathLen / totPathLength;
                        Vector3 vAngle = item.LgTarget.AngleXYS;
                        // Each component is start + change × fraction. For example, a start Z of
                        // 0°, an end Z of 60° and a fraction of 0.5 give 30°.
                        vAngle.x = vStartPose.x + vChng.x * transScalar;
                        vAngle.y = vStartPose.y + vChng.y * transScalar;
                        vAngle.z = vStartPose.z + vChng.z * transScalar;
                        // By default only the third angle component is written.
                        // InterpolateRCS_AllAxes also writes the first two.
                        bool[] axes = { false, false, true };
                        if (InterpolateRCS_AllAxes == true)
                        {
                            axes[0] = true;
                            axes[1] = true;
                        }
                        item.LgTarget.SetAngleXYS(vAngle, axes);
                        // For a circular item, the item at Index - 1 receives a copy of the new
                        // angles so it matches the circular target.
                        if (item.MotionType == (int)MotionType.Circular)
                        {
                            ppUserControls.PathItem item1 = view.GetPathItemByIndex(item.Index - 1);
                            item1.LgTarget.SetAngleXYS(item.LgTarget.AngleXYS);
                        }
                    }
                }
            }
            else
            {
                int index = -1;
                for (int i = startitem.Index + 1; i < endItem.Index; i++)
                {
                    ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                    if (item.HasTarget)
                    {
                        // In world mode each intermediate target must be reachable. A failed jump
                        // returns false, and items processed before it keep their changes.
                        if (InterpolateInWorld)
                        {
                            if (await jumpTo.JumpToIndex(item.Index, false, true, false) == false)
                                return false;
                        }
                        if (item.IsCircTarget == false)
                        {
                            double pathLen;
                            index++;
                            pathLen = (double)pathLength[index];   //not quite same distance...
                            // This uses the same fraction rule as the RCS branch; circle points
                            // are skipped so the index stays aligned with pathLength.
                            double transScalar = (1.0 / ((double)pathLength.Count - 1));
                            if (totPathLength > 0.00000001)
                                transScalar = pathLen / totPathLength;
                            double angle = transScalar;
                            // The spin for this item is the total change times the fraction. For
                            // example, 60° × 0.5 = 30°.
                            double angleFinal = totAngleChange * angle;
                            RsTarget rsTgt = item.LgTarget.Target;
                            LgTargetMath t = new LgTargetMath(rsTgt);
                            // Sets the Euler Z of the target relative to the start pose to the
                            // computed angle, then writes it back into the target.
                            t.TargetMatrix_SetZ_Of_EulerXYZ(mStartPose, angleFinal);
                            t.UpdateTarget(ref rsTgt);

                            // As in the RCS branch, the item before a circular target receives the
                            // same angles.
                            if(item.MotionType == (int)MotionType.Circular)
                            {
                                ppUserControls.PathItem item1 = view.GetPathItemByIndex(item.Index - 1);
                                item1.LgTarget.SetAngleXYS(item.LgTarget.AngleXYS);
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Spins the Selected Targets around it's z axis and selects the best config
        /// Priority for Axis 5 being between 0 and 180  if CheckJointAxis5_MinAngle = true
        /// </summary>
        /// <param name="NumberOfTests"></param>
        /// <param name="TestAngleStep"></param>
        /// <param name="AxesWeight"></param>
        /// <param name="CheckJointAxis5_Sign"></param>
        /// <param name="CheckJointAxis5_MinAngle"></param>
        /// <param name="JointAxis5_MinAngle"></param>
        /// <param name="SetAxis2_InitZero"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> OptimizeSpinAngle(
            double NumberOfTests, double TestAngleStep,
            double[] AxesWeight,
            bool CheckJointAxis5_Sign, bool CheckJointAxis5_MinAngle, double JointAxis5_MinAngle,
            bool SetAxis2_InitZero)
        {
            JumpTo jumpTo = new JumpTo(this);
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;
            int IndexSelectedItem = ActiveView.ActivePathItem.Index;
            LgTask lgTask = new LgTask(view.RsData);
            Mechanism mech = lgTask.Task.Mechanism;
            // Only robots are optimized. Other mechanisms return false immediately.
            if (lgTask.Task.Mechanism.MechanismType != MechanismType.Robot)
            {
                return false;
            }
            // Fixed at false here, so the debug logging branches below are skipped as the code
            // stands.
            bool isDebugging = false;
            bool bFirstMotionItemFound = false;
            RsTarget firstItemTarget = null;

            // Holds the candidate joint solutions for the current item. It is replaced once the
            // reference pose is known.
            PpRobotJointAnglesData RobotJointAnglesData = new PpRobotJointAnglesData();
            RobotConfiguration NewMotionConfig = new RobotConfiguration();
            // The first marked or selected target that the robot reaches becomes the reference and
            // is not rotated. Each later one is spun and optimized against the joint angles chosen
            // for the item before it.
            for (int i = itemIndexMin; i <= itemIndexMax; i++)
            {
                ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                if (item.HasTarget && (item.Marked | item.Selected))
                {
                    RsTarget rsTgt = item.LgTarget.Target;
                    if (bFirstMotionItemFound == false)
                    {
                        // firstItemTarget is set only after a successful jump. If the jump fails,
                        // the next qualifying item is tried as the reference.
                        if (await jumpTo.JumpToIndex(i, true, false, true) == true)
                        {
                            bFirstMotionItemFound = true;
                            firstItemTarget = rsTgt;
                            double[] jointAngles = mech.GetJointValues();
                            // Zeroing index 1, the second axis, makes the comparisons favour a
                            // centred second axis instead of the angle the robot actually had.
                            if (SetAxis2_InitZero)
                                jointAngles[1] = 0;
                            // The reference joint angles, the axis weights and the axis 5 minimum
                            // angle are fixed here. Candidates added later are sorted, and the
                            // first one after sorting is taken as the best.
                            RobotJointAnglesData = new PpRobotJointAnglesData(jointAngles, AxesWeight, JointAxis5_MinAngle);
                            
                            // Redraws, processes pending window messages and then waits 500 ms on
                            // the calling thread, so the reference pose is shown before the search
                            // starts.
                            GraphicControl.UpdateAll();
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(500);
                            var configSetting = item.LgTarget.ConfigSetting;
                            if (isDebugging == true)
                            {
                                string str = "Debugging...InitAngles: (";
                                for (int q = 0; q < jointAngles.Length; q++)
                                {
                                    // Converts radians to degrees with 180 / 3.1415 for the log
                                    // text.
                                    str += ", " + (jointAngles[q] * (180.0 / 3.1415)).ToString("0.0");
                                }
                                str += ") config(";
                                str += rsTgt.RobTarget.ConfigurationData.Cf1 + ", " +
                                    rsTgt.RobTarget.ConfigurationData.Cf4 + ", " +
                                    rsTgt.RobTarget.ConfigurationData.Cf6 + ", " +
                                    rsTgt.RobTarget.ConfigurationData.Cfx + ")";
                                Helper.OutputLog(LogMessageSeverity.Information, str);
                            }
                        }
                    }
                    else // line target or joint target
                    {
                        // The while loop repeats for the same item until bSearchComplete is set.
                        // bHadConfigSolution records which branch this pass took.
                        bool bSearchComplete = false;
                        bool bHadConfigSolution = true;
                        bool originalAngleValid = true;
                        while (bSearchComplete == false)
                        {
                            // With a configuration status of at least Valid, the robot simply
                            // jumps to the current pose. If that fails, originalAngleValid becomes
                            // false, so the unspun pose is not added as a candidate, but the spin
                            // tests still run.
                            if (rsTgt.RobTarget.ConfigurationStatus >= ConfigurationStatus.Valid)
                            {
                                bHadConfigSolution = true;
                                if (await jumpTo.JumpToIndex(i, true, false, false) == false)
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, "Optimization Targets: " + item.ItemName + 
                                        " Not able to JumpTo current target pose");
                                    originalAngleValid = false;
                                }
                            }
                            else
                            {
                                // Otherwise the robot jumps without the configuration, and every
                                // configuration the mechanism reports for this target and tool is
                                // collected as a candidate.
                                bHadConfigSolution = false;
                                if (await jumpTo.JumpToIndex(i, false, true, false))
                                {
                                    ConfigurationData[] conData = await mech.GetAllConfigurationsAsync(rsTgt,
                                        lgTask.Task.ActiveTool, true);

                                    if(conData.Length > 0)
                                    {
                                        // The candidates are compared against the current
                                        // reference joint angles. After sorting, the first one is
                                        // applied to the mechanism and saved to the target with
                                        // status Valid.
                                        PpRobotJointAnglesData jAngles = new PpRobotJointAnglesData(
                                            RobotJointAnglesData.InitJointAngles);
                                        for (int q = 0; q < conData.Length; q++)
                                        {
                                            jAngles.AddItem(new PpRobotJointAngle(jAngles.InitJointAngles,
                                                conData[q].GetJointValues()));
                                        }
                                        jAngles.List.Sort();

                                        PpRobotJointAngle jAng = jAngles.List[0];
                                        if (mech.SetJointValues(jAng.JointAngles, false))
                                        {
                                            LgMech lgmech = new LgMech(mech);
                                            item.LgTarget.SetConfiguration(mech.GetConfiguration(), lgmech.GetConfigSetting(),
                                                ConfigurationStatus.Valid);
                                            Helper.OutputLog(LogMessageSeverity.Information, "Optimization Targets: " + item.ItemName + 
                                                " New configuration found: " + rsTgt.RobTarget.ConfigurationData);
                                        }
                                    }
                                    else
                                    {
                                        // Even after jumpTo config is invalid. Hence break off.
                                        originalAngleValid = false;
                                    }
                                }
                            }

                            // Redraws and waits 10 ms so the pose for this pass is shown before
                            // the spin tests.
                            GraphicControl.UpdateAll();
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(10);

                            // t keeps the unspun target, so every test below spins from the same
                            // starting pose.
                            LgTargetMath t = new LgTargetMath(rsTgt);
                            // This inverse of the base global matrix expresses the target in the
                            // robot base frame.
                            Matrix4 mToolRobBase = mech.Transform.GlobalMatrix.Inverse();
                            Matrix4 RCS;
                            double spinAngle = 0;
                            // The joint values after the jump above are the candidate for a spin
                            // of 0.
                            double[] jointAngles = mech.GetJointValues();
                            if (originalAngleValid)
                            {
                                PpRobotJointAngle jAngle = null;
                                // Linear moves use the caller's axis 5 checks. Every other motion
                                // type forces both checks, as the comment in the else branch says.
                                if (item.MotionType == (int)MotionType.Linear)
                                {
                                    jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles,
                                        CheckJointAxis5_Sign, CheckJointAxis5_MinAngle);
                                }
                                else
                                {
                                    // If circ type is picked, all axes need to match => check sign and min angle
                                    jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, true, true);
                                }
                                if (jAngle != null && isDebugging)
                                {
                                    Helper.OutputLog(LogMessageSeverity.Information,
                                            "Debugging...SpinAngle: " + (spinAngle * (180.0 / 3.1415)).ToString("0.0") +
                                            " Valid: " + jAngle, "");
                                }
                            }

                            // First sweep, in positive steps. For example, a step of 10° with 3
                            // tests tries +10°, +20° and +30°.
                            for (int q = 0; q < NumberOfTests; q++)
                            {
                                //increment counter clockwise
                                spinAngle += TestAngleStep;
                                // The pose is rebuilt from the unspun target on each pass, so the
                                // rotation equals spinAngle and does not compound.
                                RCS = mToolRobBase.Multiply(t.TargetMatrix);
                                // Spins the pose in the base frame about its own Z axis through
                                // its own origin.
                                RCS.Rotate(RCS.Translation, new Vector3(RCS.z), spinAngle);
                                // tt is used only to get the Euler Z for the debug log.
                                LgTargetMath tt = new LgTargetMath(t.RefMatrix, RCS);
                                double eulerAngle = tt.AngleXYS.z;
                      
                                try
                                {
                                    // A temporary robtarget is declared in the task so that an
                                    // RsTarget can be built for the inverse kinematics test. It is
                                    // removed after the test.
                                    RsRobTarget robTarget = new RsRobTarget();
                                    robTarget.Name = lgTask.GetTargetName();
                                    lgTask.Task.DataDeclarations.Add(robTarget);
                                    // The reference item's configuration is used as the preferred
                                    // configuration for the inverse kinematics. firstItemTarget is
                                    // always set by the time this branch runs.
                                    robTarget.ConfigurationData = firstItemTarget.RobTarget.ConfigurationData;
                                    // The real target's external axis values are copied, so the
                                    // test uses the same external positions.
                                    ExternalAxisValues axisValues = rsTgt.RobTarget.GetExternalAxes(true);
                                    robTarget.SetExternalAxes(axisValues, true);
                                    RsTarget tmp = new RsTarget(rsTgt.WorkObject, robTarget);
                                    // Converts the spun base-frame pose back to world coordinates
                                    // for the temporary target.
                                    tmp.Transform.GlobalMatrix = mech.Transform.GlobalMatrix.Multiply(RCS);
                                    
                                    lgTask.Task.Targets.Add(tmp);
                                    
                                    // Inverse kinematics is tried first with the configuration
                                    // flag set to true. If that fails, the else branch tries again
                                    // with false.
                                    if (mech.CalculateInverseKinematics(tmp, lgTask.Task.ActiveTool, true, out jointAngles))
                                    {
                                        PpRobotJointAngle jAngle = null;
                                        if (item.MotionType == (int)MotionType.Linear)
                                        {
                                            jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, CheckJointAxis5_Sign, 
                                                CheckJointAxis5_MinAngle);
                                        }
                                        else
                                        { 
                                            // If circ type is picked, all axes need to match => check sign and min angle
                                            jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, true, true);
                                        }
                                        if (jAngle != null)
                                        {
                                            // An accepted candidate is shown by moving the robot
                                            // to it and redrawing for 5 ms.
                                            mech.SetJointValues(jointAngles, false);
                                            GraphicControl.UpdateAll();
                                            System.Windows.Forms.Application.DoEvents();
                                            System.Threading.Thread.Sleep(5);
                                            if (isDebugging == true)
                                            {
                                                Helper.OutputLog(LogMessageSeverity.Information, 
                                                    "Debugging...SpinAngle: " +
                                                    (eulerAngle * (180.0 / 3.1415)).ToString("0.0") + " Valid: " + jAngle);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (mech.CalculateInverseKinematics(tmp, lgTask.Task.ActiveTool, false, out jointAngles))
                                        {
                                            // When Cfx = false, prioritise Axis 5 angle >= 0 even if sign is negative
                                            PpRobotJointAngle jAngle = null;
                                            if (item.MotionType == (int)MotionType.Linear)
                                            {
                                                jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, CheckJointAxis5_Sign, 
                                                    CheckJointAxis5_MinAngle);
                                            }
                                            else
                                            { 
                                                // If circ type is picked, all axes need to match => check sign and min angle
                                                jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, true, true);
                                            }
                                            if (jAngle != null)
                                            {
                                                mech.SetJointValues(jointAngles, false);
                                                GraphicControl.UpdateAll();
                                                System.Windows.Forms.Application.DoEvents();
                                                System.Threading.Thread.Sleep(5);
                                                if (isDebugging == true)
                                                {
                                                    Helper.OutputLog(LogMessageSeverity.Information, 
                                                        "Debugging...SpinAngle: " + (eulerAngle * (180.0 / 3.1415)).ToString("0.0") +
                                                        " Valid: " + jAngle);
                                                }
                                            }
                                        }
                                        else if (isDebugging == true)
                                        {
                                            Helper.OutputLog(LogMessageSeverity.Error,
                                                "Debugging...SpinAngle: " + (eulerAngle * (180.0 / 3.1415)).ToString("0.0") + " Unreachable");
                                        }
                                    }
                                    
                                    // Removes the temporary data and target so the task gets back
                                    // its own target list after each test.
                                    lgTask.Task.DataDeclarations.Remove(robTarget);
                                    lgTask.Task.Targets.Remove(tmp);
                                }
                                catch (Exception)
                                { 
                                }
                            }
                            // Resets to 0 for the negative sweep, which mirrors the positive one.
                            // Including the unspun pose, up to 2 × NumberOfTests + 1 candidates
                            // are collected.
                            spinAngle = 0;
                            for (int q = 0; q < NumberOfTests; q++)
                            {
                                //decrement clockwise
                                spinAngle -= TestAngleStep;

                                RCS = mToolRobBase.Multiply(t.TargetMatrix);
                                RCS.Rotate(RCS.Translation, new Vector3(RCS.z), spinAngle);
                                LgTargetMath tt = new LgTargetMath(t.RefMatrix, RCS);
                                double eulerAngle = tt.AngleXYS.z;

                                try
                                {
                                    RsRobTarget robTarget = new RsRobTarget();
                                    robTarget.Name = lgTask.GetTargetName();
                                    lgTask.Task.DataDeclarations.Add(robTarget);
                                    robTarget.ConfigurationData = firstItemTarget.RobTarget.ConfigurationData;
                                    robTarget.SetExternalAxes(rsTgt.RobTarget.GetExternalAxes(true), true);
                                    RsTarget tmp = new RsTarget(rsTgt.WorkObject, robTarget);
                                    tmp.Transform.GlobalMatrix = mech.Transform.GlobalMatrix.Multiply(RCS);
                                    
                                    lgTask.Task.Targets.Add(tmp);
                                    
                                    if (mech.CalculateInverseKinematics(tmp, lgTask.Task.ActiveTool, true, out jointAngles))
                                    {
                                        PpRobotJointAngle jAngle = null;
                                        if (item.MotionType == (int)MotionType.Linear)
                                        {
                                            jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, CheckJointAxis5_Sign, CheckJointAxis5_MinAngle);
                                        }
                                        else
                                        {
                                            // If circ type is picked, all axes need to match => check sign and min angle
                                            jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, true, true);
                                        }
                                        if (jAngle != null)
                                        {
                                            mech.SetJointValues(jointAngles, false);
                                            GraphicControl.UpdateAll();
                                            System.Windows.Forms.Application.DoEvents();
                                            System.Threading.Thread.Sleep(5);
                                            if (isDebugging == true)
                                            {
                                                Helper.OutputLog(LogMessageSeverity.Information,
                                                    "Debugging...SpinAngle: " +
                                                    (eulerAngle * (180.0 / 3.1415)).ToString("0.0") + " Valid: " + jAngle);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (mech.CalculateInverseKinematics(tmp, lgTask.Task.ActiveTool, false, out jointAngles))
                                        {
                                            // When Cfx = false, prioritise Axis 5 angle >= 0 even if sign is negative
                                            PpRobotJointAngle jAngle = null;
                                            if (item.MotionType == (int)MotionType.Linear)
                                            {
                                                jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, CheckJointAxis5_Sign, CheckJointAxis5_MinAngle);
                                            }
                                            else
                                            {
                                                // If circ type is picked, all axes need to match => check sign and min angle
                                                jAngle = RobotJointAnglesData.AddItem(spinAngle, jointAngles, true, true);
                                            }
                                            if (jAngle != null)
                                            {
                                                mech.SetJointValues(jointAngles, false);
                                                GraphicControl.UpdateAll();
                                                System.Windows.Forms.Application.DoEvents();
                                                System.Threading.Thread.Sleep(5);
                                                if (isDebugging == true)
                                                {
                                                    Helper.OutputLog(LogMessageSeverity.Information,
                                                        "Debugging...SpinAngle: " + (eulerAngle * (180.0 / 3.1415)).ToString("0.0") +
                                                        " Valid: " + jAngle);
                                                }
                                            }
                                        }
                                        else if (isDebugging == true)
                                        {
                                            Helper.OutputLog(LogMessageSeverity.Error,
                                                    "Debugging...SpinAngle: " + (eulerAngle * (180.0 / 3.1415)).ToString("0.0") + " Unreachable");
                                        }
                                    }
                                    
                                    lgTask.Task.DataDeclarations.Remove(robTarget);
                                    lgTask.Task.Targets.Remove(tmp);
                                }
                                catch (Exception e)
                                {
                                    // This sweep writes any exception to the log; the positive
                                    // sweep ignores them.
                                    Helper.OutputLog(e);
                                }
                            }
                            // If any candidate passed, the first one after sorting decides the
                            // joint values and the spin.
                            if (RobotJointAnglesData.List.Count > 0)
                            {
                                RobotJointAnglesData.List.Sort();

                                PpRobotJointAngle jAng = RobotJointAnglesData.List[0];

                                // The target is changed only if the mechanism accepts the chosen
                                // joint values. It is then rotated about its local Z by that
                                // candidate's SpinAngle.
                                if (mech.SetJointValues(jAng.JointAngles, false))
                                {
                                    //best spin angle
                                    t.TargetMatrix_RotateXYZ_Local(new Vector3(0, 0, jAng.SpinAngle));
                                    t.UpdateTarget(ref rsTgt);

                                    LgMech lgmech = new LgMech(mech);
                                    // Stores the spun pose together with the mechanism's current
                                    // configuration, marked Valid.
                                    item.LgTarget.UpdateTarget(t.TargetMatrix,
                                            lgmech.Mechanism.GetConfiguration(), lgmech.GetConfigSetting(),
                                            ConfigurationStatus.Valid);
                                    // Shows the program pointer on the item that was just
                                    // optimized.
                                    item.ShowProgPointer = true;

                                    int item_Index = item.Index;
                                    var configSetting = item.LgTarget.ConfigSetting;
                                    GraphicControl.UpdateAll();
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(10);
                                    // The chosen joints become the reference for the next selected
                                    // item, so consecutive targets lean toward similar joint
                                    // solutions.
                                    RobotJointAnglesData.InitJointAngles = jAng.JointAngles;
                                    // To prevent unnecessary change from center to left or right when Center is preferred 
                                    if (SetAxis2_InitZero)
                                        RobotJointAnglesData.InitJointAngles[1] = 0;
                                    Helper.OutputLog(LogMessageSeverity.Information, "Optimization Targets Succeeded: " + item.ItemName + " Spin angle:" +
                                        (t.AngleXYS.z * (180.0 / 3.1415)).ToString("0.0"));
                                    if (isDebugging == true)
                                    {
                                        Helper.OutputLog(LogMessageSeverity.Information, "Optimization Targets Succeeded: " + item.ItemName + " Spin angle:" +
                                        (t.AngleXYS.z * (180.0 / 3.1415)).ToString("0.0") + "  " + jAng.ToString());
                                    }
                                }
                                else
                                {
                                    // If the best joints cannot be set, the item's configuration
                                    // is set to NotApplicable and a warning is logged.
                                    item.LgTarget.SetConfiguration(ConfigurationStatus.NotApplicable);
                                    Helper.OutputLog(LogMessageSeverity.Warning, "Optimization Targets Failed: ", item.ItemName + " robot cannot reach the target with best spin angle. Angle to Spin: " +
                                    (jAng.SpinAngle * (180.0 / 3.1415)).ToString("0.0"));
                                }

                                // A best candidate ends the search for this item, whether or not
                                // it could be applied.
                                bSearchComplete = true;
                            }
                            else
                            {
                                // Even if jointTarget is not reachable with possible configurations of targets, 
                                // try without the target configurarion settings. Bcz it may be reachable & configurable.
                                if (bHadConfigSolution == false)
                                {
                                    // The search ends here only if this pass already took the
                                    // branch that searched all configurations. Otherwise the
                                    // status is set to NotApplicable and the loop runs again,
                                    // re-checking the configuration status.
                                    bSearchComplete = true;
                                }
                                item.LgTarget.SetConfiguration(ConfigurationStatus.NotApplicable);
                                Helper.OutputLog(LogMessageSeverity.Warning, "Optimization Targets Failed: ", item.ItemName +
                                    " No valid spin angle found.");
                            }

                            // Candidates are cleared before the next pass or item. The reference
                            // joint angles are kept.
                            RobotJointAnglesData.List.Clear();
                        } // while not done
                    } // else ... not first motion
                }
            }
            // Returns true for any robot, even when some targets failed. Failures show up only as
            // log warnings.
            return true;
        }

        /// <summary>
        /// Pivots the tool around the TCP towards the RCS. 
        /// </summary>
        /// <param name="MinAngle"></param>
        /// <param name="MaxAngle"></param>
        /// <param name="AlignTool_X"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> PivotToolFromTCPTowardsRCS(double MinAngle, double MaxAngle, 
            bool AlignTool_X)
        {
            JumpTo jumpTo = new JumpTo(this);
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;
            int IndexSelectedItem = ActiveView.ActivePathItem.Index;
            LgTask lgTask = new LgTask(view.RsData);
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                // Only a mechanism with exactly one flange is processed. Otherwise nothing
                // changes, but the method still returns true.
                Flange[] flanges = lgTask.Task.Mechanism.GetFlanges();
                if (flanges.Length == 1)
                {
                    //TCP position in robot base coord system
                    Matrix4 m4TCP = flanges[0].GlobalMatrix;
                    // Moves the flange frame along its local Z by the Z part of the tool frame's
                    // translation, giving the pivot point.
                    m4TCP.TranslateLocal(0, 0, lgTask.Task.ActiveTool.Frame.Translation.z);
                    // The tool's world X axis, used when AlignTool_X is set.
                    Vector3 vTool_X = new Vector3(lgTask.Task.ActiveTool.Frame.GlobalMatrix.x);
                    for (int i = itemIndexMin; i <= itemIndexMax; i++)
                    {
                        ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                        if (item.HasTarget && (item.Marked | item.Selected))
                        {
                            RsTarget rsTgt = item.LgTarget.Target;
                            LgTargetMath t = new LgTargetMath(rsTgt);
                            // Sets the first two angle components to 0 and keeps the third before
                            // pivoting, so every target starts from the same tilt.
                            bool[] Axes = { true, true, false };
                            t.SetAngleXYS(new Vector3(0, 0, 0), Axes);
                            // Tilts the target toward the pivot point, limited by MinAngle and
                            // MaxAngle.
                            t.PivotToolTowardsPosition(m4TCP.Translation, MinAngle, MaxAngle);
                            if (AlignTool_X == true)
                            {
                                t.TargetMatrix_RotateAround_Z_To_Vector(vTool_X);
                            }
                            t.UpdateTarget(ref rsTgt);
                        }
                    }
                    // Jumps back to the item that was active at the start; the jump result is not
                    // checked.
                    await jumpTo.JumpToIndex(IndexSelectedItem, true, false, true);
                }
            }
            return true;
        }
        /// <summary>
        /// X of all Selected tools are set to align with X of selected tool.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> AlignToolXtoSelectedToolX()
        {
            JumpTo jumpTo = new JumpTo(this);
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;
            ppUserControls.PathItem selectedItem = ActiveView.ActivePathItem;
            int IndexSelectedItem = selectedItem.Index;
            // The active item is the reference and must have a target. Otherwise an error message
            // is raised and false is returned.
            if (!selectedItem.HasTarget)
            {
                return pvShowUserErrorMessage(view, IndexSelectedItem, UserMessage.eType.InterpolateError,
                ProcessPac.Properties.Resources.MSG_MUST_BE_MOTION_ITEM);
            }
            LgTask lgTask = new LgTask(view.RsData);
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                // The whole operation is skipped if the robot cannot reach the reference item.
                if (await jumpTo.JumpToIndex(IndexSelectedItem, false, true, false))
                {
                    // The reference target's world X axis, which every other target is turned
                    // toward.
                    Vector3 vXRef = new Vector3(selectedItem.LgTarget.Target.Transform.GlobalMatrix.x);
                    for (int i = itemIndexMin; i <= itemIndexMax; i++)
                    {
                        if (i != IndexSelectedItem)
                        {
                            ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                            // Only marked items are changed; selection alone is not enough here.
                            // Approach and depart items are excluded.
                            if (item.HasTarget && !item.IsApproachOrDepart && item.Marked)
                            {
                                if (await jumpTo.JumpToIndex(i, false, true, false))
                                {
                                    LgTargetMath t = new LgTargetMath(item.LgTarget.Target);
                                    // Rotates the target about its own Z so that its X follows the
                                    // reference X, then stores the matrix.
                                    t.TargetMatrix_RotateAround_Z_To_Vector(vXRef);
                                    item.LgTarget.SetTargetMatrix(t);

                                    // For AbsJ and MoveAbsJ items with a RelatedIndex other than
                                    // -1, the related item's approach/depart point is updated
                                    // through SetAppDepPoint(true).
                                    if ((item.InstructionType == (int)MoveToType.AbsJ)
                                        || (item.InstructionType == (int)MoveToType.MoveAbsJ))
                                    {
                                        if (item.RelatedIndex != -1)
                                        {
                                            ppUserControls.PathItem relItem = view.GetPathItemByIndex(item.RelatedIndex);
                                            if (relItem != null)
                                                relItem.LgTarget.SetAppDepPoint(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    await jumpTo.JumpToIndex(IndexSelectedItem, false, true, false);
                }
            }
            return true;
        }
        /// <summary>
        /// Applies X of First selected target 
        /// to all the selected Targets.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> ApplyOrientationFromSelected()
        {
            JumpTo jumpTo = new JumpTo(this);
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;
            ppUserControls.PathItem selectedItem = ActiveView.ActivePathItem;
            int IndexSelectedItem = selectedItem.Index;
            if (!selectedItem.HasTarget)
            {
                return pvShowUserErrorMessage(view, IndexSelectedItem, UserMessage.eType.InterpolateError, 
                    ProcessPac.Properties.Resources.MSG_MUST_BE_MOTION_ITEM);
            }
            LgTask lgTask = new LgTask(view.RsData);
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                if (await jumpTo.JumpToIndex(IndexSelectedItem, false, true, false))
                {
                    // The reference is the full world pose of the active item's target.
                    Matrix4 mTargetRef = selectedItem.LgTarget.Target.Transform.GlobalMatrix;
                    for (int i = itemIndexMin; i <= itemIndexMax; i++)
                    {
                        if (i != IndexSelectedItem)
                        {
                            ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                            if (item.HasTarget && !item.IsApproachOrDepart && item.Marked)
                            {
                                if (await jumpTo.JumpToIndex(i, false, true, false))
                                {
                                    // Process-section items take the full orientation from the
                                    // reference. AbsJ items also update their related
                                    // approach/depart point.
                                    if (item.IsProcessSection)
                                    {
                                        item.LgTarget.ApplyOrientFromReference(mTargetRef);
                                        if (((item.InstructionType == (int)MoveToType.AbsJ)
                                            | (item.InstructionType == (int)MoveToType.MoveAbsJ))
                                                && (item.RelatedIndex != -1))
                                        {
                                            ppUserControls.PathItem relItem = view.GetPathItemByIndex(item.RelatedIndex);
                                            if (relItem != null)
                                                relItem.LgTarget.SetAppDepPoint(true);
                                        }
                                    }
                                    else if (item.InstructionType == (int)MoveToType.MoveC)
                                    {
                                        if ((item.LgTarget.SearchType == 0) && (!item.IsViaTarget))
                                        {
                                            LgTargetMath t = new LgTargetMath(item.LgTarget.Target);
                                            // Inverse of the target's reference frame, used to
                                            // express the reference pose in that frame.
                                            Matrix4 mTCPInvMf1 = item.LgTarget.Target.ReferenceFrame.GlobalMatrix.Inverse();
                                            Matrix4 mA = mTCPInvMf1.Multiply(mTargetRef);
                                            Vector3 norm = new Vector3(mA.z);
                                            // The negated Z axis of the reference in the reference
                                            // frame.
                                            Vector3 vTmp = norm.Multiply(-1);
                                            // The tilt is applied only when this axis has a Z
                                            // component above 0.05, which keeps the atan argument
                                            // bounded. For example, (0, 0.5, 0.866) gives
                                            // atan(0.577) = 30°, so the frame is rotated by -30°
                                            // about X.
                                            if (vTmp.z > 0.05)
                                            {
                                                double RotX = System.Math.Atan(vTmp.y / vTmp.z);
                                                Vector3 v = new Vector3(-RotX, 0, 0);
                                                t.RefMatrix_RotateXYZ_Local(v,true);
                                                // After tilting the reference frame, the target is
                                                // turned about Z toward the reference X, and the via
                                                // point is adjusted to match.
                                                t.TargetMatrix_RotateAround_Z_To_Vector(new Vector3(mTargetRef.x));
                                                item.LgTarget.SetTargetMatrix(t);
                                                view.AdjustViaPoint(i);
                                            }
                                        }
                                        else if (!item.IsViaTarget)
                                        {
                                            LgTargetMath t = new LgTargetMath(item.LgTarget.Target);
                                            t.TargetMatrix_RotateAround_Z_To_Vector(new Vector3(mTargetRef.x));
                                            item.LgTarget.SetTargetMatrix(t);
                                            view.AdjustViaPoint(i);
                                        }

                                    }
                                    else
                                    {
                                        // Every other instruction type takes the full orientation
                                        // from the reference.
                                        item.LgTarget.ApplyOrientFromReference(mTargetRef);
                                    }
                                }
                            }
                        }
                    }
                    await jumpTo.JumpToIndex(IndexSelectedItem, false, true, false);
                }
            }
            return true;
        }
        /// <summary>
        /// Returns false if the user pressed cancel button
        /// or if a point is unreachable
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Tuple<bool, int>> InterpolateRobotWristAxes()
        {
            JumpTo jumpTo = new JumpTo(this);
            ItemListView view = ActiveView;
            int itemIndexMin = view.SelectedIndexMin;
            int itemIndexMax = view.SelectedIndexMax;

            // Returned with every error, so a failure reports the last selected index.
            int IndexLastModifiedItem = itemIndexMax;

            ppUserControls.PathItem firstItemInSelection = view.GetPathItemByIndex(itemIndexMin);
            ppUserControls.PathItem lastItemInSelection = view.GetPathItemByIndex(itemIndexMax);
            // An error is raised here only when both ends are not motion instructions. The next
            // check then requires the last item alone to be a motion instruction.
            if ((firstItemInSelection.IsMotionInst == false) && (lastItemInSelection.IsMotionInst == false))
            {
                return new Tuple<bool,int>(pvShowUserErrorMessage(view, itemIndexMin, UserMessage.eType.InterpolateError, 
                    ProcessPac.Properties.Resources.MSG_MUST_BE_MOTION_ITEM), IndexLastModifiedItem);
            }

            if (lastItemInSelection.IsMotionInst == false)
            {
                return new Tuple<bool,int>(pvShowUserErrorMessage(view, itemIndexMax, UserMessage.eType.InterpolateError, 
                    ProcessPac.Properties.Resources.MSG_MUST_BE_MOTION_ITEM), IndexLastModifiedItem);
            }
            // The last item may not be circular.
            if (lastItemInSelection.MotionType == (int)MotionType.Circular)
            {
                return new Tuple<bool,int>(pvShowUserErrorMessage(view, itemIndexMax, UserMessage.eType.InterpolateError, 
                    ProcessPac.Properties.Resources.MSG_CAN_NOT_BE_CIRCULAR), IndexLastModifiedItem);
            }
            
            PpInterpolateInfoList interpolateInfoList = new PpInterpolateInfoList();
            LgTask lgTask = new LgTask(view.RsData);
            Vector3 vStartPt = new Vector3();
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                for (int i = itemIndexMin; i <= itemIndexMax; i++)
                {
                    ppUserControls.PathItem item = view.GetPathItemByIndex(i);
                    if (item.IsMotionInst)
                    {
                        // Items between the first and last must have InstructionType Move. The
                        // first other type stops the whole run with an error.
                        if (i != itemIndexMin && i != itemIndexMax)
                        {
                            if (item.InstructionType != (int)MoveToType.Move)
                            {
                                return new Tuple<bool, int>(pvShowUserErrorMessage(view, i, 
                                    UserMessage.eType.InterpolateError, ProcessPac.Properties.Resources.MSG_NOT_AN_AIR_MOVE+": "
                                        +ProcessPac.Properties.Resources.MSG_OnlyInterpolateAirMove), IndexLastModifiedItem);
                            }
                        }
                        // Each motion item must be reachable. Its joint values after the jump are
                        // what the interpolation works on.
                        if (await jumpTo.JumpToIndex(i, true, false, false))
                        {
                            PpInterpolateInfo segmentInfo = new PpInterpolateInfo(i);
                            segmentInfo.RobotAxesValuesArray = lgTask.Task.Mechanism.GetJointValues();
                            Vector3 currPt = new Vector3(0, 0, 0);
                            // Joint-target items have no Cartesian target, so the position of the
                            // first flange is used for their segment length.
                            if (item.HasJointTarget)
                            {
                                Flange[] flanges = lgTask.Task.Mechanism.GetFlanges();
                                if (flanges.Length > 0)
                                {
                                    currPt = flanges[0].GlobalMatrix.Translation;
                                }
                            }
                            else
                            {
                                currPt = item.LgTarget.Target.Transform.GlobalMatrix.Translation;
                            }
                            // The first entry keeps its default SegmentLength. Each later one gets
                            // the straight distance from the previous motion item.
                            if (interpolateInfoList.Count > 0)
                            {
                                segmentInfo.SegmentLength = currPt.Subtract(vStartPt).Length();
                            }
                            interpolateInfoList.Add(segmentInfo);

                            vStartPt = currPt;
                        }
                        else
                        {
                            return new Tuple<bool, int>(pvShowUserErrorMessage(view, i, 
                                UserMessage.eType.InterpolateError, ProcessPac.Properties.Resources.MSG_JUMP_TO_FAILED), IndexLastModifiedItem);
                        }
                    }
                }
                // At least three motion items are needed, because the ends stay fixed and only the
                // inner items change. Fewer return false without a message.
                if (interpolateInfoList.Count < 3)
                    return new Tuple<bool, int>(false, IndexLastModifiedItem);
                // When the list's own interpolation succeeds, each inner entry's
                // RobotAxesValuesArray is read back and applied.
                if (interpolateInfoList.InterpolateRobotWristAxes())
                {
                    // Runs from index 1 to Count - 2, so the first and last items are never
                    // changed.
                    for (int i = 1; i < (interpolateInfoList.Count - 1); i++)
                    {
                        ppUserControls.PathItem item = view.GetPathItemByIndex(interpolateInfoList[i].ItemIndex);
                        if (await jumpTo.JumpToIndex(interpolateInfoList[i].ItemIndex, true, true, false) == true)
                        {
                            lgTask.Task.Mechanism.SetJointValues(interpolateInfoList[i].RobotAxesValuesArray, false);
                            if (item.HasTarget)
                            {
                                // Sets the active tool to the item's own tool, so that the tool
                                // frame below matches this item at the interpolated joints.
                                lgTask.Task.ActiveTool = item.Tool;
                                LgMech lgmech = new LgMech(lgTask.Task.Mechanism);
                                LgTargetMath t = new LgTargetMath();
                                // The orientation comes from the tool frame at the interpolated
                                // joints, while the translation is kept from the existing target,
                                // so only the orientation changes.
                                t.TargetMatrix = lgTask.Task.ActiveTool.Frame.GlobalMatrix;
                                t.SetTargetMatrixTranslation(item.LgTarget.Target.Transform.GlobalMatrix.Translation);
                                item.LgTarget.UpdateTarget(t.TargetMatrix,
                                    lgmech.Mechanism.GetConfiguration(), lgmech.GetConfigSetting(),
                                    ConfigurationStatus.NotApplicable);

                                // Checks that the updated target can be reached. Success records
                                // it as the last modified item; failure only logs a warning.
                                if (await jumpTo.JumpToIndex(interpolateInfoList[i].ItemIndex, true, false, false) == true)
                                {
                                    IndexLastModifiedItem = interpolateInfoList[i].ItemIndex;
                                }
                                else
                                {
                                    Helper.OutputLog(LogMessageSeverity.Warning, lgTask.Task.Name +
                                        ProcessPac.Properties.Resources.OUTPUT_TheItemAfterInterpolation +": "
                                        + item.ItemNameWithID , ProcessPac.Properties.Resources.OUTPUT_NotReachable);
                                }
                            }
                            else if (item.HasJointTarget)
                            {
                                // Joint targets receive the interpolated robot axis values
                                // directly.
                                item.JointTarget.SetRobotAxes(interpolateInfoList[i].GetRobotAxisValues, true);
                                IndexLastModifiedItem = interpolateInfoList[i].ItemIndex;
                            }
                        }
                    }
                }
            }
            // After the processing, the second value is IndexActiveView, not
            // IndexLastModifiedItem. Non-robot mechanisms also reach this line.
            return new Tuple<bool,int>(true, IndexActiveView);
        }
        /// <summary>
        /// Interpolates the external axes of the selected points
        /// </summary>
        /// <param name="ViewIndex"></param>
        /// <param name="ItemIndexMin"></param>
        /// <param name="ItemIndexMax"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> InterpolateExternalAxes(int ViewIndex, int ItemIndexMin,
            int ItemIndexMax)
        {
            // ViewIndex is a position in List and may differ from the active view.
            ppUserControls.ItemListView view = List[ViewIndex];

            PpInterpolateInfoList interpolateInfoList = new PpInterpolateInfoList();
            LgTask lgTask = new LgTask(view.RsData);
            Vector3 vStartPt = new Vector3();
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                for (int idx = ItemIndexMin; idx <= ItemIndexMax; idx++)
                {
                    ppUserControls.PathItem item = view.GetPathItemByIndex(idx);
                    // Via and circle-point items get no entry of their own. A circle point's
                    // external axes are derived later from its circular target.
                    if (item.IsMotionInst && (!item.IsViaTarget) && (!item.IsCircTarget))
                    {
                        PpInterpolateInfo segmentInfo = new PpInterpolateInfo(idx);

                        LgMoveInstruction lgMvInst = item.GetLgMoveInstruction;
                        // A motion item without a move instruction aborts with false and no
                        // message.
                        if (lgMvInst == null)
                            return false;

                        if (lgMvInst.HasToPoint)
                        {
                            RsTarget toPt = lgMvInst.ToPoint;
                            Vector3 currPt = (toPt.Transform.GlobalMatrix.Translation);

                            ExternalAxisValues extAxes = toPt.RobTarget.GetExternalAxes(true);
                            segmentInfo.ExternalAxesValuesArray = Helper.CleanJointValues(extAxes.GetAxisValues());
                            // After CleanJointValues, exactly six external axis values are
                            // required. Any other count raises an error.
                            if (segmentInfo.ExternalAxesValuesArray.Length != 6)
                            {
                                return pvShowUserErrorMessage(view, idx, UserMessage.eType.InterpolateError,
                                ProcessPac.Properties.Resources.MSG_MISSING_EXT_AXES_VALUES);
                            }

                            if (interpolateInfoList.Count > 0)
                            {
                                // The segment length is the arc through the circle point for
                                // circular moves and the straight distance otherwise.
                                if (lgMvInst.HasCircPoint)
                                {
                                    Vector3 midPt = lgMvInst.CircPoint.Transform.GlobalMatrix.Translation;
                                    
                                    segmentInfo.SegmentLength = GetCircleSegmentLength(vStartPt, midPt, currPt);
                                }
                                else
                                {
                                    segmentInfo.SegmentLength = currPt.Subtract(vStartPt).Length();
                                }
                            }
                            interpolateInfoList.Add(segmentInfo);

                            vStartPt = currPt;
                        }
                        else if (lgMvInst.HasJointPos)
                        {
                            // Joint-position items are jumped to so the flange position can be
                            // measured. If the jump fails, the item is skipped without an entry.
                            if (await item.JumpTo(false) == true)
                            {
                                ExternalAxisValues extAxes = lgMvInst.JointTarget.GetExternalAxes(true);
                                segmentInfo.ExternalAxesValuesArray = Helper.CleanJointValues(extAxes.GetAxisValues());
                                if (segmentInfo.ExternalAxesValuesArray.Length == 6)
                                {
                                    Flange[] flanges = lgTask.Task.Mechanism.GetFlanges();
                                    Vector3 currPt = new Vector3(0, 0, 0);
                                    if (flanges.Length > 0)
                                    {
                                        currPt = flanges[0].GlobalMatrix.Translation;
                                    }
                                    if (interpolateInfoList.Count > 0)
                                    {
                                        segmentInfo.SegmentLength = currPt.Subtract(vStartPt).Length();
                                    }
                                    interpolateInfoList.Add(segmentInfo);

                                    vStartPt = currPt;
                                }
                                else
                                {
                                    return pvShowUserErrorMessage(view, idx, UserMessage.eType.InterpolateError,
                                    ProcessPac.Properties.Resources.MSG_MISSING_EXT_AXES_VALUES);
                                }
                            }
                        }
                    } 
                }
                
                // At least three entries are needed so there is an inner item to interpolate.
                if (interpolateInfoList.Count <= 2)
                {
                    return pvShowUserErrorMessage(view, 0, UserMessage.eType.InterpolateError,
                    ProcessPac.Properties.Resources.MSG_InvalidSelection);
                }
                if (interpolateInfoList.InterpolateExtAxesValues())
                {
                    // Runs up to the last entry so that a circular last item can still update its
                    // circle point. The item's own values are written only for inner entries.
                    for (int i = 1; i < interpolateInfoList.Count; i++)
                    {
                        ppUserControls.PathItem currItem = view.GetPathItemByIndex(interpolateInfoList[i].ItemIndex);
                        if (currItem.HasTarget)
                        {
                            if (i < (interpolateInfoList.Count - 1))
                            {
                                currItem.LgTarget.SetExternalAxes(interpolateInfoList[i].GetExternalAxisValues, true, true);
                            }
                            // For a circular item, the item at Index - 1 receives circle-point
                            // values from GetCircPointExternalAxisValues(i).
                            if ((i > 0) && (currItem.MotionType == (int)MotionType.Circular))
                            {
                                // This item needs to have it's circpt target set
                                ppUserControls.PathItem prevItem = view.GetPathItemByIndex(interpolateInfoList[i].ItemIndex - 1);
                                if (prevItem.HasTarget)
                                {
                                    prevItem.LgTarget.SetExternalAxes(interpolateInfoList.GetCircPointExternalAxisValues(i), true, true);
                                }
                            }
                        }
                        else if (currItem.HasJointTarget && (i < (interpolateInfoList.Count - 1)))
                        {
                            currItem.JointTarget.SetExternalAxes(interpolateInfoList[i].GetExternalAxisValues, true);
                        }

                        // GIVING SYNCTARGET TO DEPENDENT POSITIONER to travel along with the Robot axes
                        if (currItem.SyncMoveData.SyncIdentName != String.Empty)
                        {
                            // For each other open view, the target that shares this item's sync
                            // identity is set to configuration status NotApplicable.
                            for (int j = 0; j < List.Count; j++)
                            {
                                ppUserControls.ItemListView SyncView = List[j];
                                if (SyncView.HasOpenNodes && (SyncView.PathViewListIndex != view.PathViewListIndex))
                                {
                                    ppUserControls.PathItem syncItem = SyncView.GetPathItemBySyncIdentAndIdentNo(MoveType.Any, currItem.SyncMoveData);
                                    if (syncItem != null && syncItem.HasTarget)
                                    {
                                        syncItem.LgTarget.SetConfiguration(ConfigurationStatus.NotApplicable);
                                    }
                                }

                            }
                        }

                    }
                }
            }
            else if (lgTask.Task.Mechanism.MechanismType == MechanismType.Positioner)
            {
                ppUserControls.ItemListView syncView = null;
                // Looks for the first other open view whose mechanism is a robot. If none is
                // found, syncView is left at the last other view examined, and it is null only
                // when List holds no other view.
                for (int j = 0; j < List.Count; j++)
                {
                    if (j != ViewIndex)
                    {
                        syncView = List[j];
                        if (syncView.HasOpenNodes)
                        {
                            LgTask lgTask_j = new LgTask(syncView.RsData);
                            if (lgTask_j.Task.Mechanism.MechanismType == MechanismType.Robot)
                                break;
                        }
                    }
                }
                for (int idx = ItemIndexMin; idx <= ItemIndexMax; idx++)
                {
                    ppUserControls.PathItem item = view.GetPathItemByIndex(idx);
                    // On a positioner, only joint-target items take part.
                    if (item.HasJointTarget)
                    {
                        PpInterpolateInfo segmentInfo = new PpInterpolateInfo(idx);

                        ExternalAxisValues extAxes = item.JointTarget.GetExternalAxes(true);
                        segmentInfo.ExternalAxesValuesArray = extAxes.GetAxisValues();
                        // Here the raw values are used without CleanJointValues, and there must be
                        // exactly six of them.
                        if (segmentInfo.ExternalAxesValuesArray.Length != 6)
                        {
                            return pvShowUserErrorMessage(view, idx, UserMessage.eType.InterpolateError,
                                ProcessPac.Properties.Resources.MSG_MISSING_EXT_AXES_VALUES);
                        }

                        // Segment lengths come from the synchronized robot target's positions, the
                        // arc for circular moves and the straight distance otherwise.
                        if (item.SyncMoveData.SyncIdentName != String.Empty && syncView != null)
                        {
                            ppUserControls.PathItem syncItem = syncView.GetPathItemBySyncIdentAndIdentNo(MoveType.Any, item.SyncMoveData);
                            if (syncItem == null)
                            { 
                                // A missing sync partner aborts with an error on the partner view,
                                // at this positioner item's index.
                                return pvShowUserErrorMessage(syncView, idx, UserMessage.eType.InterpolateError,
                                    ProcessPac.Properties.Resources.MSG_MissingSyncIdent +": "+item.SyncMoveData.SyncIdentName + ": "+ item.SyncMoveData.IdentNo);
                            }
                            LgMoveInstruction lgMvInst = syncItem.GetLgMoveInstruction;
                            if (lgMvInst == null)
                                return pvShowUserErrorMessage(syncView, syncItem.Index, UserMessage.eType.InterpolateError,
                                    ProcessPac.Properties.Resources.MSG_InvalidPathItem);

                            if (!lgMvInst.HasToPoint)
                                return pvShowUserErrorMessage(syncView, syncItem.Index, UserMessage.eType.InterpolateError,
                                    ProcessPac.Properties.Resources.MSG_MustBeAnInstructionWithATarget);

                            Vector3 currPt = lgMvInst.ToPoint.Transform.GlobalMatrix.Translation;

                            if (interpolateInfoList.Count > 0)
                            {
                                if (lgMvInst.HasCircPoint)
                                {
                                    Vector3 midPt = lgMvInst.CircPoint.Transform.GlobalMatrix.Translation;

                                    segmentInfo.SegmentLength = GetCircleSegmentLength(vStartPt, midPt, currPt);
                                }
                                else
                                {
                                    segmentInfo.SegmentLength = currPt.Subtract(vStartPt).Length();
                                }
                            }

                            vStartPt = currPt;
                        }
                        else
                        {
                            // Without a sync partner, every entry after the first gets a fixed
                            // length of 0.1, and vStartPt is not moved.
                            if(interpolateInfoList.Count > 0)
                                segmentInfo.SegmentLength = 0.1;
                        }
                        interpolateInfoList.Add(segmentInfo);
                    }
                }
                if (interpolateInfoList.Count <= 2)
                {
                    return pvShowUserErrorMessage(view, 0, UserMessage.eType.InterpolateError,
                    ProcessPac.Properties.Resources.MSG_InvalidSelection);
                }
                if (interpolateInfoList.InterpolateExtAxesValues())
                {
                    // Only inner entries are written; the first and last positioner items keep
                    // their values.
                    for (int i = 1; i < (interpolateInfoList.Count - 1); i++)
                    {
                        ppUserControls.PathItem currItem = view.GetPathItemByIndex(interpolateInfoList[i].ItemIndex);
                        if (currItem.HasJointTarget)
                        {
                            currItem.JointTarget.SetExternalAxes(interpolateInfoList[i].GetExternalAxisValues, true);

                            // GIVING SYNCTARGET TO DEPENDENT POSITIONER to travel along with the Robot axes
                            if (currItem.SyncMoveData.SyncIdentName != String.Empty)
                            {
                                for (int j = 0; j < List.Count; j++)
                                {
                                    ppUserControls.ItemListView SyncView = List[j];
                                    if (SyncView.HasOpenNodes && (SyncView.PathViewListIndex != view.PathViewListIndex))
                                    {
                                        ppUserControls.PathItem syncItem = SyncView.GetPathItemBySyncIdentAndIdentNo(MoveType.Any, currItem.SyncMoveData);
                                        if (syncItem != null && syncItem.HasTarget)
                                        {
                                            syncItem.LgTarget.SetConfiguration(ConfigurationStatus.NotApplicable);
                                        }
                                    }

                                }
                            }

                        }
                    }
                }
            }
            return true;
        }

        #endregion

        #region Private support methods
        /// <summary>
        /// Shows a MessageBox with text depending on the type, used to show user information regarding 
        /// if the target at index is reachable after interpolating
        /// </summary>
        /// <param name="View"></param>
        /// <param name="Index"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        private bool pvShowUserErrorMessage(ItemListView View, int Index, UserMessage.eType Type,
            string ErrorText)
        {
            // Builds a UserMessage from the view, index, type and text, and always returns false
            // so that callers can return its result directly.
            UserMessage Message = new UserMessage(View, Index, Type,ErrorText);
            return false;
        }
        /// <summary>
        /// Using 3 vectors detrermine the path length 
        /// of the circle segment
        /// </summary>
        /// <param name="vStartPt"></param>
        /// <param name="vMidPt"></param>
        /// <param name="vEndPt"></param>
        /// <returns></returns>
        private double GetCircleSegmentLength(Vector3 vStartPt, Vector3 vMidPt, Vector3 vEndPt)
        {
            double segLength = 0;
            double CircleRadius;
            Vector3 vCircleCenterPt;
            Vector3 vCircleNormal;
            // The default of 2π is never used for the length. If the circle cannot be built,
            // segLength stays 0, so collinear points give no arc length.
            double circleChordAngle = (double)(2 * System.Math.PI);
            if (CalcCircleData3Pt(vStartPt, vMidPt, vEndPt, out CircleRadius,
                out vCircleCenterPt, out vCircleNormal))
            {
                // Vectors from the centre to each of the three points.
                Vector3 vRs = vStartPt.Subtract(vCircleCenterPt);
                Vector3 vRm = vMidPt.Subtract(vCircleCenterPt);
                Vector3 vRe = vEndPt.Subtract(vCircleCenterPt);
                double angle1 = vRs.Angle(vRm);
                double angle2 = vRm.Angle(vRe);
                double angle3 = vRs.Angle(vRe);
                // The angles are unsigned. If start to mid plus mid to end is more than π, the arc
                // takes the long way, 2π - angle3. For example, points at 0°, 135° and 270° give
                // 135° + 135° > 180°, so the arc is 360° - 90° = 270°.
                if ((angle1 + angle2) > (double)(System.Math.PI))
                {
                    circleChordAngle = ((2 * (double)System.Math.PI) - angle3);
                }
                else
                {
                    circleChordAngle = angle3;
                }
                // Arc length is angle × radius. For example, a half circle of radius 2 gives 2π.
                segLength = (circleChordAngle * CircleRadius);
            }
            return segLength;
        }
        /// <summary>
        /// Given 3 points on a circle, determine the Radius, 
        /// the center of the circle and the normal of the circle
        /// 
        /// </summary>
        /// <param name="vStartPt"></param>
        /// <param name="vMidPt"></param>
        /// <param name="vEndPt"></param>
        /// <param name="dRadius"></param>
        /// <param name="vCenterPt"></param>
        /// <param name="vNormal"></param>
        /// <returns></returns>
        private bool CalcCircleData3Pt(Vector3 vStartPt, Vector3 vMidPt, Vector3 vEndPt,
            out double dRadius, out Vector3 vCenterPt, out Vector3 vNormal)
        {
            Vector3 a, b, n, tmp;
            double dn;
            double da, db, dab;

            // a and b are the vectors from the start point to the middle and end points.
            a = vMidPt.Subtract(vStartPt);
            b = vEndPt.Subtract(vStartPt);
            n = a.Cross(b);
            // dn is |a × b|², which is zero when the three points are collinear or coincide.
            dn = n[0] * n[0] + n[1] * n[1] + n[2] * n[2];
            // Below 1e-24 the points give no circle. The outputs get fixed values of radius 1,
            // centre (1,0,0) and normal (0,0,1), and false is returned.
            if (dn < (0.000000000001 * 0.000000000001))
            {
                //degenerate case 
                dRadius = 1.0;
                vCenterPt = new Vector3(1, 0, 0);
                vNormal = new Vector3(0, 0, 1);
                return false;
            }
            da = a[0] * a[0] + a[1] * a[1] + a[2] * a[2];
            db = b[0] * b[0] + b[1] * b[1] + b[2] * b[2];
            dab = a.Dot(b);
            // This is the circumradius |a||b||a−b| / (2|a×b|) in squared form, since |a−b|² = da −
            // 2dab + db. For example, start (0,0,0), mid (2,0,0) and end (0,2,0) give da 4, db 4,
            // dab 0, dn 16, and a radius of √2.
            dRadius = System.Math.Sqrt(da * db * (da - 2 * dab + db) / (4 * dn));
            // The centre is (a·db(da−dab) + b·da(db−dab)) / (2dn) plus the start point. In the
            // example above this gives (32,0,0) + (0,32,0) divided by 32, which is (1,1,0) and
            // lies √2 from every point.
            vCenterPt = ((a.Multiply(db * (da - dab))).Add(b.Multiply(da * (db - dab)))).Multiply(1 / (2 * dn)).Add(vStartPt);

            // The unit normal follows the right-hand order start, middle, end.
            vNormal = n.Multiply(1 / (double)System.Math.Sqrt((double)dn));
            vNormal.Normalize();

            return true;
        }
        #endregion
    }
}//end of namespace
