/*
 * Groups user edits into host undo steps and turns project change notifications into delayed,
 * batched refreshes of the browser tree and the path views. UndoStepStart switches off change
 * supervision and opens or joins an undo step. UndoStepEnd closes the step and restarts
 * supervision through a 200 ms one-shot timer, whose tick subscribes to ProjectObjectChanged
 * again. The change handler filters events into PpObjectChangedData records held in the shared
 * _ObjectChangedDatas batch and restarts a 500 ms refresh timer each time, which also greys out
 * the menu and path view. When that timer fires, RefreshViewsIfNeeded picks the cheapest refresh
 * that covers the whole batch, clears the batch and re-enables the controls.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Collections;

namespace ProcessPac.PathViews
{
    public partial class PpBrowser : System.Windows.Forms.UserControl
    {
        /// <summary>Application opened path nodes?</summary>
        private bool IsPathOpen(TreeNode Node)
        {
            // The node's Tag must be a NodeBase; the node type picks which node's open flag is
            // read. A section asks its parent path. A part cycle is open if any direct child path
            // is open, so a part cycle with no children gives false.
            switch (((ProcessPac.TreeViewNodeData.NodeBase)Node.Tag).NodeType)
            {
                case TreeViewNodeData.eNodeType.ProcessPath:
                    // GetPathOpenValue casts the Tag to NodePath, so only node types whose Tag is
                    // a NodePath may reach it.
                    return GetPathOpenValue(Node);
                case TreeViewNodeData.eNodeType.ProcessSection:
                    return GetPathOpenValue(Node.Parent);
                case TreeViewNodeData.eNodeType.PartCycle:
                    for (int i = 0; i < Node.Nodes.Count; i++)
                    {
                        if (GetPathOpenValue(Node.Nodes[i])) return true;
                    }
                    return false;
                case TreeViewNodeData.eNodeType.ServiceCycle:
                case TreeViewNodeData.eNodeType.SetupCycle:
                    return GetPathOpenValue(Node);
                default: return false;
            }
        }
        private bool GetPathOpenValue(TreeNode Node)
        {
            // An InvalidCastException is thrown here if the Tag holds any other NodeBase type.
            return ((TreeViewNodeData.NodePath)Node.Tag).PathIsOpen;
        }

        /// <summary>
        /// Bridges the path view's own edit notifications into this control's undo bracketing, so
        /// both controls share one undo step and one UndoActive state.
        /// </summary>
        private void m_PathView_UserModify(object r, PathViewEventData e)
        {
		   // Only the Start action opens a step; every other action value ends one, passing the
		   // event's force flag so the path view can close a step even under a different name.
		   if (e.Action == (int)PathViewEventData.eAction.Start) 	{
				this.UndoStepStart(e.UndoStepName, e.AppendIfPossible);
			} else {
				this.UndoStepEnd(e.UndoStepName, false, e.ForceEndUndoStep);
			}
		}

		#region "Undo and Redo Logic"

		/// <summary>Activates undo logic for current event</summary>
		public void UndoStepStart(string Name)
		{
			// Same as the two-argument overload with AppendIfPossible false, so a new step is
			// begun or the running host step is renamed and joined.
			UndoStepStart(Name, false);
		}
		/// <summary>Activates undo logic for current event</summary>
		public void UndoStepStart(string Name, bool AppendIfPossible) 
		{
			// Nested starts are ignored and keep the outer name. For example, Start("Move") then
			// Start("Rename") leaves "Move" active; End("Rename") then does nothing and only
			// End("Move") or a forced end closes it.
			if (_UndoActive) return;
			_ActiveUndoStepName = Name;
			_UndoActive = true;
			if (m_PathView != null){
				m_PathView.UndoActive = true;
			} 
			Cursor.Current = Cursors.WaitCursor;
			// Supervision is switched off before the undo step opens, so the project changes made
			// inside the step are not queued as separate refresh records.
			DeactDataChangeSupervision();
			// Appending needs at least one recorded step, because GetUndoNames()[0] is read; the
			// changes are then merged into the step with that first returned name instead of
			// creating a new one.
			if (AppendIfPossible && ABB.Robotics.RobotStudio.Project.UndoContext.NumUndoSteps > 0)
			{
				string[] lastName = { ABB.Robotics.RobotStudio.Project.UndoContext.GetUndoNames()[0] };
				ABB.Robotics.RobotStudio.Project.UndoContext.AppendToUndoStep(lastName[0]);
			}
			else if(ABB.Robotics.RobotStudio.Project.UndoContext.IsInUndoStep)
			{
				// A host undo step is already open, so it is renamed to this step's name and
				// joined rather than nested.
				ABB.Robotics.RobotStudio.Project.UndoContext.CurrentUndoStepName = Name;
				ABB.Robotics.RobotStudio.Project.UndoContext.AppendToUndoStep(Name);
			}
			else
			{
				ABB.Robotics.RobotStudio.Project.UndoContext.BeginUndoStep(Name);	
			}
		}
		/// <summary>Deactivates undo logic for current event</summary>
		public void UndoStepEnd(string Name, bool ClearUndoBuffer)
		{
			UndoStepEnd(Name, ClearUndoBuffer, false);
		}
		/// <summary>Deactivates undo logic for current event</summary>
		public void UndoStepEnd(string Name, bool ClearUndoBuffer, bool ForceEndUndoStep)
		{
			// Ends only an active step, and only when the name matches the one from UndoStepStart
			// or ForceEndUndoStep is set. The non-short-circuit | evaluates both sides, which is
			// harmless because both are plain comparisons.
			if (_UndoActive == true) {
				if(Name == _ActiveUndoStepName | ForceEndUndoStep == true){
					// Graphics are redrawn once at the end of the step instead of once per change
					// inside it.
					ABB.Robotics.RobotStudio.Stations.Forms.GraphicControl.UpdateAll();
					_UndoActive = false;
					if (m_PathView != null){
						m_PathView.UndoActive = false;
					} 
					Cursor.Current = Cursors.Default;
					if (ClearUndoBuffer){
						// With ClearUndoBuffer the step is rolled back before EndUndoStep is
						// called, so its changes are undone.
						ABB.Robotics.RobotStudio.Project.UndoContext.CancelUndoStep(ABB.Robotics.RobotStudio.CancelUndoStepType.Rollback);
					}
					ABB.Robotics.RobotStudio.Project.UndoContext.EndUndoStep();
				    // Supervision resumes only after a 200 ms delay, so change events raised while
				    // the step is closing fall before the subscription and are not queued.
				    ActDataChangeSupervision(200);
				}
			}
		}
        private void UndoContext_Undone(object sender, EventArgs e)
        {
            // Undo or redo notifications raised while a step is still open are ignored; a finished
            // undo or redo marks the batch so the next refresh takes the quick-refresh path and
            // skips per-item work.
            if (!ABB.Robotics.RobotStudio.Project.UndoContext.IsInUndoStep)
            {
                _ObjectChangedDatas.Undone = true;
                _ObjectChangedDatas.RefreshProgTree = true;
                pvActivateRefresh(500);
            }
        }
        private void UndoContext_Redone(object sender, EventArgs e)
        {
            // Uses the same Undone flag as an undo, because RefreshViewsIfNeeded handles both
            // directions with the same quick refresh.
            if (!ABB.Robotics.RobotStudio.Project.UndoContext.IsInUndoStep)
            {
                _ObjectChangedDatas.Undone = true;
                _ObjectChangedDatas.RefreshProgTree = true;
                pvActivateRefresh(500);
            }
        }
		#endregion

		#region "Activate/Deactivate DataChangeSupervision"

		/// <summary>
		/// Arms the delayed resubscription and re-enables the menu and the path view at once. The
		/// guard skips both steps if supervision is already subscribed, so an already-active state
		/// keeps its timer untouched.
		/// </summary>
		private void ActDataChangeSupervision(int SupervisionStartDelayTime)
		{
			if (_DataSupervisionActive) return;
			tiDataChangeSupervision.Interval = SupervisionStartDelayTime;
			// Stop before Start resets the countdown, so repeated calls push the subscription back
			// to a full delay after the latest call.
			tiDataChangeSupervision.Stop();
			tiDataChangeSupervision.Start();
			_MenuSystemActive = true;
			m_MenuStrip.Enabled = true;
			if (m_PathView != null){
				m_PathView.SetControlEnabled = true;
			} 
		}
		/// <summary>
		/// Unsubscribes from ProjectObjectChanged and stops both timers. Records already in
		/// _ObjectChangedDatas are kept, not cleared, and wait for the next refresh tick.
		/// </summary>
		private void DeactDataChangeSupervision()
		{
			if (_DataSupervisionActive == false) return;
			// Removal works with a new delegate instance because .NET delegates compare equal by
			// target and method.
			ABB.Robotics.RobotStudio.ProjectObject.ProjectObjectChanged -= new ABB.Robotics.RobotStudio.ProjectObjectChangedEventHandler(this.ProjectObject_ProjectObjectChanged);
			_DataSupervisionActive = false;
			tiDataChangeSupervision.Stop();
			tiDoRefreshOperations.Stop();
		}
		#endregion

		#region "DataChangeSupervision"

		/// <summary>Activate object change supervision</summary>
		private void tiDataChangeSupervision_Tick(object sender, System.EventArgs e)
		{
			// The timer is used one-shot: it is stopped first, and the flag check stops a second
			// subscription if supervision is already on.
			tiDataChangeSupervision.Stop();
			if (_DataSupervisionActive == true) return;
		    ABB.Robotics.RobotStudio.ProjectObject.ProjectObjectChanged += new ABB.Robotics.RobotStudio.ProjectObjectChangedEventHandler(this.ProjectObject_ProjectObjectChanged);
			_DataSupervisionActive = true;
		}
		/// <summary>Init object change supervision</summary>
		private void InitObjectChangeSupervision()
		{
			// Wires both timers and the undo/redo handlers, leaving supervision unsubscribed and
			// the controls enabled. No change events are received until ActDataChangeSupervision
			// starts tiDataChangeSupervision.
			this.tiDataChangeSupervision.Tick += new System.EventHandler(this.tiDataChangeSupervision_Tick);
			this.tiDataChangeSupervision.Interval = 200;
			this.tiDataChangeSupervision.Stop();	// Will be restarted after some delay
			this.tiDoRefreshOperations.Tick += new System.EventHandler(this.tiDoRefreshOperations_Tick);
			this.tiDoRefreshOperations.Interval = 500;
			this.tiDoRefreshOperations.Stop();		// Will be restarted after some delay
			ABB.Robotics.RobotStudio.Project.UndoContext.Redone += new System.EventHandler(this.UndoContext_Redone);
			ABB.Robotics.RobotStudio.Project.UndoContext.Undone += new System.EventHandler(this.UndoContext_Undone);
			_DataSupervisionActive = false;
			_MenuSystemActive = true;
			m_MenuStrip.Enabled = true;
			_UndoActive = false;
			if (m_PathView != null){
				m_PathView.SetControlEnabled = true;
				m_PathView.UndoActive = false;
			} 
		}
		/// <summary>
		/// Filters change events and queues a record only for the type and change-type pairs
		/// listed. The order of the else-if chain matters: each bare type test (RsTarget,
		/// RsJointTarget, RsWorkObject, RsToolData, RsPathProcedure) swallows every other change
		/// type of that object, so those objects never reach the final AfterDeletedNative branch.
		/// Any exception is logged and the event is dropped.
		/// </summary>
		private void ProjectObject_ProjectObjectChanged(object sender, ABB.Robotics.RobotStudio.ProjectObjectChangedEventArgs e)
		{
            // catch exception from RobotStudio in case it could not get the
            // type of e.ChangedObject
            try
            {
                // Objects whose string form is "Dummy" are skipped before any type checks, as the
                // existing comment inside the branch describes.
                if (((System.Object)e.ChangedObject).ToString() == "Dummy")
                {
                    // Usage of Dummy sometimes gives exception
                    // Solution: just ignore event...
                }
                else if (e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsTask && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.Modified)
                {
                    ABB.Robotics.RobotStudio.Stations.RsTask RsTask_1 = (ABB.Robotics.RobotStudio.Stations.RsTask)e.ChangedObject;
                    // Task modifications are queued only for tasks whose parent is an
                    // RsIrc5Controller.
                    if ((RsTask_1.Parent is ABB.Robotics.RobotStudio.Stations.RsIrc5Controller))
                    {
                        this.pvAddToObjectChangedDataList(RsTask_1, e.ChangeType);
                    }
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsTarget) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedBelowProject)
                {
                    // The RsTarget, RsJointTarget and RsWorkObject overloads queue a record only
                    // while the path view has open item lists; otherwise the event is dropped and
                    // no refresh is armed.
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsTarget)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsTarget) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsTarget)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsTarget))
                {
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsJointTarget) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsJointTarget)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsJointTarget))
                {
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsWorkObject) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterCreated)
                {
                    //####  add new workobject
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsWorkObject)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsWorkObject) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    //####  translation, rotation, or name changed
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsWorkObject)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsWorkObject))
                {
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsToolData) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterCreated)
                {
                    //####  add new tooldata
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsToolData)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsToolData) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    //####  name or weightdata or mass changed
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsToolData)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsToolData))
                {
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsPathProcedure) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterCreated)
                {
                    //####  add new pathprocedure
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsPathProcedure)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsPathProcedure) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.Modified)
                {
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsPathProcedure)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsPathProcedure) && e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    //####  name changed
                    this.pvAddToObjectChangedDataList((ABB.Robotics.RobotStudio.Stations.RsPathProcedure)e.ChangedObject, e.ChangeType);
                }
                else if ((e.ChangedObject is ABB.Robotics.RobotStudio.Stations.RsPathProcedure))
                {
                }
                else if ((e.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterDeletedNative) && (m_PathView != null) && (e.ChangedObject.Parent != null) && (e.ChangedObject.Parent is ABB.Robotics.RobotStudio.Stations.RsInstruction) && (e.ChangedObject.Parent.Parent != null) && (e.ChangedObject.Parent.Parent is ABB.Robotics.RobotStudio.Stations.RsPathProcedure))
                {
                    //####  Rapid ModulPathProcedure
                    ABB.Robotics.RobotStudio.Stations.RsPathProcedure RsPathProcedure = (ABB.Robotics.RobotStudio.Stations.RsPathProcedure)e.ChangedObject.Parent.Parent;
                    // A native deletion of a child of an instruction inside a path procedure is
                    // queued as a change of that procedure, carrying the AfterDeletedNative type
                    // that RefreshViewsIfNeeded uses to refresh an open item list.
                    this.pvAddToObjectChangedDataList(RsPathProcedure, e.ChangeType);
                }
            }
            catch(Exception ex)
            {
                Helper.OutputLog("ProjectObject_ProjectObjectChanged: ", ex);
            }
        }
		#endregion

		#region "Object data change supervision"

		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.RsTask Task, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            // Each overload appends a record, whose constructor resolves the controller, task and
            // path-view list indices, and then restarts the refresh delay.
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(Task, ChangeType));
			pvActivateRefresh(500);
		}
		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.Mechanism Mech, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(Mech, ChangeType));
			pvActivateRefresh(500);
		}
		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.RsPathProcedure PathProcedure, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(PathProcedure, ChangeType));
			pvActivateRefresh(500);
		}
		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.RsTarget Target, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            // Target changes matter only to open item lists, so with none open nothing is
            // recorded.
            if (m_PathView != null && m_PathView.ItemLists.HasOpenViews)
            {
                _ObjectChangedDatas.List.Add(new PpObjectChangedData(Target, ChangeType));
                pvActivateRefresh(500);
            }
		}
		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.RsJointTarget JointTarget, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            if (m_PathView != null && m_PathView.ItemLists.HasOpenViews)
            {
                _ObjectChangedDatas.List.Add(new PpObjectChangedData(JointTarget, ChangeType));
                pvActivateRefresh(500);
            }
		}
		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.RsToolData ToolData, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(ToolData, ChangeType));
			pvActivateRefresh(500);
		}
		private void pvAddToObjectChangedDataList(ABB.Robotics.RobotStudio.Stations.RsWorkObject WorkObject, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{
            if (m_PathView != null && m_PathView.ItemLists.HasOpenViews)
            {
                _ObjectChangedDatas.List.Add(new PpObjectChangedData(WorkObject, ChangeType));
                pvActivateRefresh(500);
            }
		}
		/// <summary>
		/// Debounces refreshes: every call restarts the countdown. For example, events at 0, 300
		/// and 700 ms with a delay of 500 give a single tick at 1200 ms. The menu and path view
		/// stay disabled until RefreshViewsIfNeeded re-enables them.
		/// </summary>
		private void pvActivateRefresh(int DelayTime)
		{
			this.tiDoRefreshOperations.Stop();
			this.tiDoRefreshOperations.Interval = DelayTime;
			this.tiDoRefreshOperations.Start();
			_MenuSystemActive = false;
			this.m_MenuStrip.Enabled = false;
			if (m_PathView != null){
				m_PathView.SetControlEnabled = false;
			} 
		}
		private void tiDoRefreshOperations_Tick(object sender, System.EventArgs e)
		{
			RefreshViewsIfNeeded();
		}
		/// <summary>Refresh open item lists if a path has been open</summary>
		private void RefreshViewsIfNeeded()
		{
			// Stopped first so the batch is processed once per tick and the timer acts as a
			// one-shot.
			this.tiDoRefreshOperations.Stop();
			// After an undo or redo the whole batch is replaced by a quick refresh and cleared;
			// the return skips the per-record classification below.
			if (_ObjectChangedDatas.Undone)
			{
				pvQuickRefresh(true); 
				_ObjectChangedDatas.Clear();
                return;
			}
            // Set to false by any record named "RsTempPath", which then suppresses every refresh
            // for the whole batch, though the batch is still cleared afterwards.
            bool looknodesync = true;
			// The first pass only raises flags. ControllerIndex is -1 when the record's
			// constructor could not resolve a task, and such records force a wider refresh because
			// no single item list can be picked.
			for (int i = 0; i < _ObjectChangedDatas.List.Count; i++)
			{
				PpObjectChangedData objData = _ObjectChangedDatas.List[i];
                if (objData.ChangeObject == "RsPathProcedure" && objData.ControllerIndex == -1)
				{
					// A path procedure without a resolved task, or one created or renamed, changes
					// the browser tree, so the tree is rebuilt.
					_ObjectChangedDatas.RefreshProgTree = true;
                }
                else if (objData.ChangeObject == "RsPathProcedure" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterCreated)
                {
                    _ObjectChangedDatas.RefreshProgTree = true;
                }
                else if (objData.ChangeObject == "RsPathProcedure" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    _ObjectChangedDatas.RefreshProgTree = true;
                }
                else if (objData.ChangeObject == "RsPathProcedure" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.Modified)
                {
                    // A Modified procedure changes content, not structure, so refreshing all path
                    // views is enough.
                    _ObjectChangedDatas.RefreshAllPathViews = true;
                }
                else if (objData.ChangeObject == "RsToolData" && objData.ControllerIndex == -1)
				{
                    // Tool data that is created, renamed or has no resolved task also forces a
                    // tree rebuild.
                    _ObjectChangedDatas.RefreshProgTree = true;
                }
                else if (objData.ChangeObject == "RsToolData" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterCreated)
                {
                    _ObjectChangedDatas.RefreshProgTree = true;
                }
                else if (objData.ChangeObject == "RsToolData" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    _ObjectChangedDatas.RefreshProgTree = true;
                }
                else if (objData.ChangeObject == "RsTarget" && objData.ControllerIndex == -1)
				{
                    // Targets, joint targets and work objects with no resolved task cannot be
                    // matched to one list, so every path view is refreshed.
                    _ObjectChangedDatas.RefreshAllPathViews = true;
				}
                else if (objData.ChangeObject == "RsJointTarget" && objData.ControllerIndex == -1)
				{
                    _ObjectChangedDatas.RefreshAllPathViews = true;
				}
                else if (objData.ChangeObject == "RsWorkObject" && objData.ControllerIndex == -1)
				{
                    _ObjectChangedDatas.RefreshAllPathViews = true;
                }
                else if (objData.ChangeObject == "RsWorkObject" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.ModifiedNative)
                {
                    // A native change to a work object refreshes all path views even when its task
                    // is known.
                    _ObjectChangedDatas.RefreshAllPathViews = true;
                }
                // The record's object name, not its type, is compared here, so a temporary path of
                // any change type disables refreshing.
                if (objData.ChangeObjectName == "RsTempPath"){      //  name of temporary path for action instructions...
                    looknodesync = false;
                }
            }            
            // Refresh levels are exclusive and chosen by priority: a tree rebuild, then refreshing
            // all path views, then per-item updates only when neither flag was raised.
            if (looknodesync)
            {
				if (_ObjectChangedDatas.RefreshProgTree)
				{
					pvQuickRefresh(false);
					RefreshBrowserTree();
				}
                else if (_ObjectChangedDatas.RefreshAllPathViews)
                {
                    if (m_PathView != null)
                    {
                        m_PathView.RefreshAllViews();
                    }
                }
				else if (_ObjectChangedDatas.List.Count > 0 && m_PathView != null)
				{
                    // Clearing the refreshed flags first lets the loop refresh each item list at
                    // most once per batch, even when several records point at it.
                    m_PathView.ItemLists.ResetItemListRefreshedFlag();
					for (int i = 0; i < _ObjectChangedDatas.List.Count; i++)
					{
						PpObjectChangedData objData = _ObjectChangedDatas.List[i];
                        // PathViewListIndex is used directly as the index here; records that reach
                        // this loop have passed the earlier classification without raising a flag.
                        ProcessPac.ppUserControls.ItemListView itemListView = m_PathView.ItemLists.List[objData.PathViewListIndex];
                        // A record applies only to a list that has open nodes, belongs to the same
                        // controller and task, and has not already been refreshed in this batch.
                        if (itemListView.HasOpenNodes && itemListView.ControllerIndex == objData.ControllerIndex &&
                             itemListView.TaskIndex == objData.TaskIndex && !itemListView.ItemListRefreshed)
                        {
                            // For a deleted procedure, for example "Path_10" under controller 0
                            // and task 1, the matching list is fully reloaded only if it has a
                            // path of that name open; all other records update just their item.
                            if (objData.ChangeObject == "RsPathProcedure" && objData.ChangeType == ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterDeletedNative)
                            {
                                if (itemListView.PathIsOpen(objData.ChangeObjectName))
                                {
                                    itemListView.RefreshItemList(false);
                                }
                            }
                            else
                            {
                                itemListView.UpdateItem(objData);
                            }
                        }
					}
				}
            }
			// Runs on every path except the undo shortcut, so the flags and records never carry
			// over into the next batch.
			_ObjectChangedDatas.Clear();
			_MenuSystemActive = true;
			m_MenuStrip.Enabled = true;
			if (m_PathView != null){
				m_PathView.SetControlEnabled = true;
			} 
		}
		#endregion
    }

    /// <summary>
    /// Shared batch state: the change handler fills List and the flags, the refresh tick reads
    /// them, and Clear resets everything at the end of each tick. RefreshPathViewIfNeeded is reset
    /// by Clear but never read in this code.
    /// </summary>
    public class PpObjectChangedDatas
    {
		#region "Declarations"
		public PpObjectChangedList List;
        public bool RefreshProgTree;
        public bool RefreshAllPathViews;
        public bool RefreshPathViewIfNeeded;
        public bool Undone;
        #endregion

        #region "Constructors and destructors"
        public PpObjectChangedDatas()
        {
            // List is created here and never replaced, so Clear empties it in place instead of
            // allocating a new one.
            List = new PpObjectChangedList();
        }
        #endregion

        public void Clear()
        {
            List.Clear();
            RefreshProgTree = false;
            RefreshAllPathViews = false;
            RefreshPathViewIfNeeded = false;
            Undone = false;
        }
    }

    /// <summary>
    /// Typed wrapper over an ArrayList. The indexer casts each element back to PpObjectChangedData,
    /// which holds because Add accepts only that type. IsSynchronized is false and SyncRoot is the
    /// wrapper itself, so callers must lock it if they share it between threads.
    /// </summary>
    public class PpObjectChangedList : System.Collections.ICollection
    {
        private ArrayList List = new ArrayList();

        public PpObjectChangedData this[int index]
        {
            get
            {
                return (PpObjectChangedData)(List[index]);
            }
        }

        public void CopyTo(System.Array a, int index)
        {
            List.CopyTo(a, index);
        }

        public int Count
        {
            get { return List.Count; }
        }

        public System.Object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        public void Add(PpObjectChangedData NewChangedData)
        {
            List.Add(NewChangedData);
        }

        public void Clear()
        {
            List.Clear();
        }
    }

    public class PpObjectChangedData
    {
        public ABB.Robotics.RobotStudio.Stations.RsTarget Target;
        public ABB.Robotics.RobotStudio.Stations.RsJointTarget JointTarget;
        public ABB.Robotics.RobotStudio.Stations.RsWorkObject WorkObject;
        public ABB.Robotics.RobotStudio.Stations.RsToolData ToolData;
        /// <summary>
        /// The three indices stay -1 when the constructor cannot find the owning task;
        /// RefreshViewsIfNeeded treats ControllerIndex == -1 as a reason to widen the refresh.
        /// </summary>
        public int ControllerIndex = -1;
        public int TaskIndex = -1;
        public int PathViewListIndex = -1;
        /// <summary>
        /// A type tag, compared as a string in RefreshViewsIfNeeded, so the constructors' literals
        /// and those comparisons must match exactly.
        /// </summary>
        public string ChangeObject = string.Empty;
        public string ChangeObjectName = string.Empty;
        /// <summary>
        /// Every constructor overwrites this default with its ChangeType argument.
        /// </summary>
        public ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType = ABB.Robotics.RobotStudio.ProjectObjectChangeType.AfterDeleted;

        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsTask Task, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsTask"; 
            ChangeObjectName = Task.Name;
            ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(Task);
            ControllerIndex = LgTask.ControllerIndex;
            TaskIndex = LgTask.TaskIndex;
            PathViewListIndex = LgTask.PathViewListIndex;
            this.ChangeType = ChangeType;
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.Mechanism Mech, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "Mechanism"; 
            ChangeObjectName = Mech.Name;
            // The mechanism's Parent must be an RsTask, or the cast throws.
            ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Stations.RsTask)Mech.Parent);
            ControllerIndex = LgTask.ControllerIndex;
            TaskIndex = LgTask.TaskIndex;
            PathViewListIndex = LgTask.PathViewListIndex;
            this.ChangeType = ChangeType;
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsPathProcedure PathProcedure, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsPathProcedure"; 
            ChangeObjectName = PathProcedure.Name; 
            this.ChangeType = ChangeType;

            // If no task is found, the indices stay -1 and a later refresh rebuilds the browser
            // tree.
            ABB.Robotics.RobotStudio.Stations.RsTask RsTask = ObjectLogic.LgTask.GetRsTask(PathProcedure);
            if (RsTask != null)
            {
                ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(RsTask);
                ControllerIndex = LgTask.ControllerIndex;
                TaskIndex = LgTask.TaskIndex;
                PathViewListIndex = LgTask.PathViewListIndex;
            }
        }
        /// <summary>
        /// Deletes objects as a side effect rather than only recording a change. It takes the
        /// active task of the active project (which must be a Station), removes the proc-call
        /// private key for the node text and for each child node, and removes the children's path
        /// procedures. It then removes the part procedure named by the node, along with its
        /// partdata declaration when one is named. After these deletions it resolves the record's
        /// indices from the task of the given procedure.
        /// </summary>
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsPathProcedure PathProcedure, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType, TreeNode CurrentNode, TreeViewNodeData.NodeBase CurrentNodeBase)
        {
            ChangeObject = "RsPathProcedure"; 
            ChangeObjectName = PathProcedure.Name; 
            this.ChangeType = ChangeType;
		    //####  delete proccallinstruction first
            ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(((ABB.Robotics.RobotStudio.Stations.Station)ABB.Robotics.RobotStudio.Project.ActiveProject).ActiveTask);
            LgTask.RemoveProcCallInstructionPrivateKey(CurrentNodeBase.NodeText);
		    //#### Delete all modules for every part cycle path
            ABB.Robotics.RobotStudio.Stations.RsPathProcedure RapidModuleOrPartProcedure;
            ABB.Robotics.RobotStudio.Stations.RsTask RsTask;
            // The count check only guards the loop, which would run zero times anyway.
            if (CurrentNode.Nodes.Count > 0)
            {
                for (int i = 0; i < CurrentNode.Nodes.Count; i++)
                {
                    LgTask.RemoveProcCallInstructionPrivateKey(CurrentNode.Nodes[i].Text);
                    RapidModuleOrPartProcedure = LgTask.FindPathProcedure(CurrentNode.Nodes[i].Text);
                    if (RapidModuleOrPartProcedure != null)
                    {
                        LgTask.Task.PathProcedures.Remove(RapidModuleOrPartProcedure);
                    }
                }
            }
		    //#### delete partprocedure
            RapidModuleOrPartProcedure = LgTask.FindPartProcedure(CurrentNode.Text, false);
            if (RapidModuleOrPartProcedure != null)
            {
                ObjectLogic.LgPartProcedure LgPartProcedure = new ObjectLogic.LgPartProcedure(RapidModuleOrPartProcedure);
                // An empty PartDataName means the part procedure has no partdata declaration to
                // delete.
                if (LgPartProcedure.PartDataName != string.Empty)
                {
				    //#### delete part data
                    ABB.Robotics.RobotStudio.Stations.RsGenericDataDeclaration RsGenericDataDeclaration = LgTask.FindGenericDataByTypeAndName("partdata", LgPartProcedure.PartDataName);
                    if (RsGenericDataDeclaration != null)
                    {
				        //#### delete part data from datadeclaration
                        LgTask.Task.DataDeclarations.Remove(RsGenericDataDeclaration);
                    }
                }
				//####  delete part procedure from module list
                LgTask.Task.PathProcedures.Remove(LgPartProcedure.Path);
            }

            RsTask = ObjectLogic.LgTask.GetRsTask(PathProcedure);
            if (RsTask != null)
            {
                ObjectLogic.LgTask LgTask1 = new ObjectLogic.LgTask(RsTask);
                ControllerIndex = LgTask1.ControllerIndex;
                TaskIndex = LgTask1.TaskIndex;
                PathViewListIndex = LgTask1.PathViewListIndex;
            }
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsInstruction Instruction, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsInstruction";
            ChangeObjectName = Instruction.Name;
            this.ChangeType = ChangeType;
			
            if (Instruction.Parent != null)
            {
                // Only instructions with a parent resolve indices; GetRsTask is passed straight to
                // LgTask with no null check here.
                ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(ObjectLogic.LgTask.GetRsTask(Instruction));
                ControllerIndex = LgTask.ControllerIndex;
                TaskIndex = LgTask.TaskIndex;
                PathViewListIndex = LgTask.PathViewListIndex;
            }
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsTarget Target, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsTarget";
            ChangeObjectName = Target.Name; 
            this.Target = Target; 
            this.ChangeType = ChangeType; 

            if (Target.Parent != null)
            {
                // The Parent of a target, joint target, work object or tool data is cast to
                // RsTask, so the cast throws if the parent is any other type; a null parent leaves
                // the indices at -1.
                ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Stations.RsTask)Target.Parent);
                ControllerIndex = LgTask.ControllerIndex;
                TaskIndex = LgTask.TaskIndex;
                PathViewListIndex = LgTask.PathViewListIndex;
            }
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsJointTarget JointTarget, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsJointTarget";
            ChangeObjectName = JointTarget.Name; 
            this.JointTarget = JointTarget; 
            this.ChangeType = ChangeType; 

            if (JointTarget.Parent != null)
            {
                ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Stations.RsTask)JointTarget.Parent);
                ControllerIndex = LgTask.ControllerIndex;
                TaskIndex = LgTask.TaskIndex;
                PathViewListIndex = LgTask.PathViewListIndex;
            }
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsWorkObject WorkObject, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsWorkObject";
            ChangeObjectName = WorkObject.Name; 
            this.WorkObject = WorkObject; 
            this.ChangeType = ChangeType; 

            if (WorkObject.Parent != null)
            {
                ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Stations.RsTask)WorkObject.Parent);
                ControllerIndex = LgTask.ControllerIndex;
                TaskIndex = LgTask.TaskIndex;
                PathViewListIndex = LgTask.PathViewListIndex;
            }
        }
        public PpObjectChangedData(ABB.Robotics.RobotStudio.Stations.RsToolData ToolData, ABB.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
        {
            ChangeObject = "RsToolData";
            ChangeObjectName = ToolData.Name; 
            this.ToolData = ToolData; 
            this.ChangeType = ChangeType; 

            if (ToolData.Parent != null)
            {
                ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask((ABB.Robotics.RobotStudio.Stations.RsTask)ToolData.Parent);
                ControllerIndex = LgTask.ControllerIndex;
                TaskIndex = LgTask.TaskIndex;
                PathViewListIndex = LgTask.PathViewListIndex;
            }
        }
    }
}
