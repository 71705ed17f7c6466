/*
 * Records a robot simulation per task and replays it through a tree view and play controls. The
 * constructor registers a SignalRecorder sink, and StartLog hooks joint changes, motion pointer
 * changes, collisions and controller messages. Their handlers append motion items to
 * _SimulationTasks and event items to the recorder's SimulationEventLog, stamped with
 * _LastSimulationTimeStamp. After the run, ShowLog marks process windows, resolves instruction
 * names and builds the tree. Replay moves mechanisms through _SimulationTasks, and _IsPlaying or
 * _IsJumping keeps those moves from being recorded; DeactivateControl detaches the handlers and
 * clears the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Media;
using System.Xml;

using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


using System.IO;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Controllers;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.Controllers.EventLogDomain;
using ProcessPac.PathViews;


namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// UndoEventData, SendUndoHandler, ControlHeaderText and UserControlType are not declared in
    /// this class and are used as inherited members. JumpToJointPosition and the timer tick each
    /// wrap a mechanism move between a begin record (0) and an end record (1) that carry the same
    /// history text.
    /// </summary>
    public class ucSimulationResult : UCBasePathView
    {
        /// <summary>
        /// These become TreeNode.Name of the root nodes built by the Show methods. The robot motion
        /// root appends "_" plus the task name, so each task gets its own distinct root name.
        /// </summary>
        private static string TreeNodeName_Collision = "SimulationLog_Collisions";
        private static string TreeNodeName_Events = "SimulationLog_Events";
        private static string TreeNodeName_RobotMotion = "SimulationLog_RobotMotion";
        private static string TreeNodeName_ExtAxesMotion = "SimulationLog_ExtAxesMotion";

        /// <summary>
        /// Holds SimulationCollisionItem entries appended by CollisionDetector_Collision.
        /// DeactivateControl clears it, ShowCollisions turns it into tree nodes, and it is set to
        /// null when the control is disposed.
        /// </summary>
        private ArrayList CollisionEvents;

        /// <summary>
        /// The constructor looks up the simulator's data recorder sinks by this id and removes an
        /// earlier sink with the same id before adding this control's recorder.
        /// </summary>
        static string sinkID = "ArcSink";

        /// <summary>
        /// One SimulationTask per task passed to StartLog, holding that task's recorded motion.
        /// DeactivateControl replaces it with an empty instance after the handlers have been
        /// detached.
        /// </summary>
        SimulationTasks _SimulationTasks = new SimulationTasks();
        Guid _SimulationIoGuid = System.Guid.Empty;

        /// <summary>
        /// Guards the static CollisionDetector.Collision subscription so that repeated StartLog
        /// calls add the handler only once.
        /// </summary>
        bool _collisionDetectorEventEnabled = false;
        /// <summary>
        /// Latest time offset computed by Mechanism_JointValuesChanged relative to the recording
        /// start. Collision, controller message and program position items copy it, so they share a
        /// time base with the motion items.
        /// </summary>
        double _LastSimulationTimeStamp = 0;

        int _PlayIndex = 0;
        int _LastMotionItemIndex = 0;
        /// <summary>
        /// Read by the timer tick to choose JumpToPrev or JumpToNext.
        /// </summary>
        bool _PlayReversed = false;
        /// <summary>
        /// Set by the first timer tick and cleared by Pause or by reaching either end. While it is
        /// true, joint changes are not recorded, and a speed change or slider scroll restarts the
        /// timer.
        /// </summary>
        bool _IsPlaying = false;
        /// <summary>
        /// True only while a jump driven by a tree selection or the slider moves the mechanisms, so
        /// Mechanism_JointValuesChanged ignores the resulting joint events.
        /// </summary>
        bool _IsJumping = false;
        RsIrc5Controller _Irc5Controller;
        ABB.Robotics.Controllers.Controller _Controller;
        /// <summary>
        /// RsTasks whose JointValuesChanged and MotionPointerChanged handlers are attached. It
        /// prevents a second subscription when StartLog is called again for the same task, and it
        /// tells DeactivateEvents which tasks to detach.
        /// </summary>
        List<RsTask> _taskEventAdded = new List<RsTask>();

        /// <summary>
        /// Hidden control created on the constructing thread. The controller callbacks use its
        /// InvokeRequired and Invoke to run their work on that thread, and they forward only when
        /// InvokeRequired is true.
        /// </summary>
        System.Windows.Forms.Control invoke;
        SignalRecorder _signalRecorder = null;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The constructor wires the controllers, builds the UI, then installs a fresh recorder and
        /// resets its state so that a new recording can begin.
        /// </summary>
        public ucSimulationResult(Guid SimulationIoGuid, RsIrc5Controller Irc5Controller, ABB.Robotics.Controllers.Controller Controller)
        {
            InitializeComponent();

            // SetController must run before BuildControl, because BuildControl saves the example
            // file under a directory derived from _Irc5Controller.
            SetController(SimulationIoGuid, Irc5Controller, Controller);
            BuildControl();

            // The field starts as null, so on construction this branch runs and registers the new
            // recorder with the simulator.
            if (_signalRecorder == null)
            {
                _signalRecorder = new SignalRecorder(sinkID, new List<DataRecorderSignal>());
                // An earlier sink registered under the same id is removed first, so the data
                // recorder holds this instance's recorder in its place.
                DataRecorderSinkBase oldsink = Simulator.DataRecorder.Sinks.FirstOrDefault(x => x.Id == sinkID);
                if (oldsink != null)
                    Simulator.DataRecorder.Sinks.Remove(oldsink);
                Simulator.DataRecorder.Sinks.Add(_signalRecorder);
            }

            // Init _signalRecorder
            _signalRecorder.SimulationStartTimeStamp = SimulationLogHelper.Negative_Time_Stamp;
            // Empty subscription list and event log that StartInformationStreamEvents and the
            // event handlers append to.
            _signalRecorder.IoSubscribtions = new SimulationIoSubscribtions();
            _signalRecorder.SimulationEventLog = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Only stores the references. Handlers already attached through the earlier controller are
        /// left as they are.
        /// </summary>
        public void SetController(Guid SimulationIoGuid, RsIrc5Controller Irc5Controller, ABB.Robotics.Controllers.Controller Controller)
        {
            _SimulationIoGuid = SimulationIoGuid;
            _Irc5Controller = Irc5Controller;
            _Controller = Controller;
        }
        private void BuildControl()
        {
            // CreateControl forces the window handle to exist, which InvokeRequired and Invoke
            // need before they can marshal calls to this thread.
            invoke = new Control();
            invoke.CreateControl();

            ControlHeaderText = ProcessPac.Properties.Resources.SimulationLog;
            UserControlType = eUserControlType.ShowInfo;
            CollisionEvents = new ArrayList();

            // Tree selection is the entry point for jumping to a logged item; see
            // m_EventList_AfterSelect.
            m_EventList.AfterSelect += new TreeViewEventHandler(m_EventList_AfterSelect);
            // Disposing the control detaches the simulation and controller handlers through
            // FormSimulationResult_Disposed.
            this.Disposed += new EventHandler(FormSimulationResult_Disposed);

            //
            // Test
            //
            SimulationIoSubscribtions IoSubscribtionsList = new SimulationIoSubscribtions();
            // These two sample entries for T_ROB1 are written to Example.xml below.
            // StartInformationStreamEvents skips the file named Example, so these entries are not
            // loaded into the recorder.
            IoSubscribtionsList.List.Add(new IoSubscribtionSignal("T_ROB1", "Signal1", true));
            IoSubscribtionsList.List.Add(new IoSubscribtionSignal("T_ROB1", "Signal2", false));

            // Selecting a tree node jumps at once by default; Pause stays disabled until playback
            // starts.
            m_AutoJumpTo.Checked = true;
            m_PlayPause.Enabled = false;

            // PlayInterval later replaces this caption with the interval in the form "(n ms)".
            m_lbPlaySpeed.Text = ProcessPac.Properties.Resources.SimulationLog_PlaySpeed_Label;
            m_ToolTip.SetToolTip(m_lbPlaySpeed, ProcessPac.Properties.Resources.SimulationLog_PlaySpeed_Label);
            m_ToolTip.SetToolTip(m_PlaySpeedTrack, ProcessPac.Properties.Resources.SimulationLog_PlaySpeed_Label);


            // SaveExampleSimulationIoSubscribtionsList deletes any existing file first, so
            // Example.xml is rewritten each time a control is built.
            SaveExampleSimulationIoSubscribtionsList("Example.xml", IoSubscribtionsList);

            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
        }

        /// <summary>
        /// DeactivateControl runs first so that handlers are detached and the lists are cleared
        /// while the fields still refer to them; only afterwards are the references dropped.
        /// </summary>
        private void FormSimulationResult_Disposed(object sender, EventArgs e)
        {
            DeactivateControl();
            CollisionEvents = null;
            _signalRecorder.IoSubscribtions = null;
        }

        /// <summary>
        /// Call once per task before the simulation runs. The buttons are set to the
        /// waiting-at-start state, and the task's handlers are attached so that motion and events
        /// are recorded.
        /// </summary>
        public void StartLog(ABB.Robotics.RobotStudio.Stations.RsTask Task)
        {
            // Init Control
            pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingAtStart);

            ActivateEvents(Task);
        }

        /// <summary>
        /// Call after the simulation. The process marking must come before ShowRobotMotionLog,
        /// which groups items by ProcessOn and ProcessCount, and UpdateRapidModules fills
        /// InstructionName before the tree nodes are created. Any exception ends the whole sequence
        /// at the catch, so later tree sections are left out. Nodes are appended; m_EventList is
        /// cleared only in DeactivateControl.
        /// </summary>
        public void ShowLog()
        {
            try
            {
                _SimulationTasks.UpdateMotionLog();
                UpdateProcessForTCPRobotMotionLog();
                UpdateProcessForExtAxesMotionLog();
                UpdateRapidModules();

                ShowCollisions();
                ShowEvents();

                ShowRobotMotionLog();
                ShowExtAxesMotionLog();

                pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingAtStart);
                m_PlayProcessTrack.Minimum = 0;
                m_PlayProcessTrack.Value = 0;
                // The slider covers the motion item indices, for example a MaxMotionItemIndex of
                // 250 gives positions 0 to 249.
                m_PlayProcessTrack.Maximum = _SimulationTasks.MaxMotionItemIndex - 1;
            }
            catch (Exception ex)
            {
                Helper.OutputLog("Simulatin Log: ", ex);
            }
        }

        /// <summary>
        /// Stopping the timer first keeps a tick from running while the data is torn down.
        /// DeactivateEvents reads _SimulationTasks.TaskList, so it must run before _SimulationTasks
        /// is replaced.
        /// </summary>
        public override void DeactivateControl()
        {
            base.DeactivateControl();

            m_PlayTimer.Stop();
            DeactivateEvents();
            _signalRecorder.ClearAll();

            if (CollisionEvents != null)
            {
                CollisionEvents.Clear();
            }

            _SimulationTasks = new SimulationTasks();
            // NothingToPlay disables all three buttons and puts the slider back to 0.
            pvEnablePlayControlEnableMode(PlayControlState.PCS_NothingToPlay);
            m_EventList.Nodes.Clear();
        }


        /// <summary>
        /// Timer interval in milliseconds, equal to the speed slider value, which the designer
        /// limits to 1 to 1000; TrackBar throws ArgumentOutOfRangeException for values outside that
        /// range. For example, 50 sets a 50 ms interval and the caption "(50 ms)". The timer is
        /// restarted only when playback is active.
        /// </summary>
        public int PlayInterval
        {
            get
            {
                return m_PlaySpeedTrack.Value;
            }
            set
            {
                m_PlaySpeedTrack.Value = value;
                m_PlayTimer.Stop();
                m_PlayTimer.Interval = Convert.ToInt32(m_PlaySpeedTrack.Value);
                m_lbPlaySpeed.Text = "(" + m_PlaySpeedTrack.Value.ToString() + " ms)";
                if (_IsPlaying)
                {
                    m_PlayTimer.Start();
                }
            }
        }

        /// <summary>
        /// With Auto JumpTo checked, playback stops and the mechanisms move to the selected item.
        /// _IsPlaying keeps its value, so a later speed change or slider scroll resumes the timer.
        /// </summary>
        private void m_EventList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_AutoJumpTo.Checked)
            {
                m_PlayTimer.Stop();
                JumpToSelectedItem();
            }
        }

        /// <summary>
        /// Group and root nodes carry tags built without an index. Only a tag with a non-negative
        /// DataIndex triggers a jump, which uses its TaskName and TimeStamp. With no selected node
        /// the resulting exception is logged.
        /// </summary>
        private void JumpToSelectedItem()
        {
            try
            {
                if (m_EventList.SelectedNode.Tag is SimulationTreeViewNodeTag)
                {
                    SimulationTreeViewNodeTag nodeTag = (SimulationTreeViewNodeTag)(m_EventList.SelectedNode.Tag);

                    if (nodeTag.DataIndex >= 0)
                    {
                        JumpToJointPosition(nodeTag.TaskName, nodeTag.TimeStamp);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("JumpToSelectedItem", ex);
            }
        }

        /// <summary>
        /// Moves the named task to the logged time and syncs the slider to the matching main motion
        /// index. _IsJumping blocks re-recording of the joint changes. The empty catch makes sure
        /// the flag is reset and the closing undo record is sent even when JumpTo or the slider
        /// assignment throws. For example, T_ROB1 at 1.5 gives the history text "T_ROB1 + JumpTo
        /// simulation time  1.5".
        /// </summary>
        private void JumpToJointPosition(string TaskName, double TimeStamp)
        {
            string undoHistory = TaskName + " + JumpTo simulation time  " + TimeStamp.ToString();

            UndoEventData = new PathViewEventData(0, undoHistory);
            SendUndoHandler();
            _IsJumping = true;
            try
            {
                _SimulationTasks.JumpTo(TaskName, TimeStamp);
                m_PlayProcessTrack.Value = _SimulationTasks.GetMainMotionIndex(TimeStamp);
                GraphicControl.UpdateAll();
                // DoEvents lets the view repaint before the closing undo record is sent.
                Application.DoEvents();
            }
            catch { } // eat ex for not exit station.
            _IsJumping = false;
            UndoEventData = new PathViewEventData(1, undoHistory);
            SendUndoHandler();

        }

        /// <summary>
        /// Clearing _IsPlaying also stops a tick that is running inside DoEvents from restarting
        /// the timer.
        /// </summary>
        private void m_PlayPause_Click(object sender, EventArgs e)
        {
            pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingInMiddle);
            m_PlayTimer.Stop();
            _IsPlaying = false;
        }

        /// <summary>
        /// _IsPlaying is set by the first tick rather than here, so the timer starts with the
        /// current speed value.
        /// </summary>
        private void m_PlayForward_Click(object sender, EventArgs e)
        {
            _PlayReversed = false;
            _PlayIndex = _LastMotionItemIndex;
            pvEnablePlayControlEnableMode(PlayControlState.PCS_PlayingForward);
            m_PlayTimer.Interval = Convert.ToInt32(m_PlaySpeedTrack.Value);
            m_PlayTimer.Start();
        }

        private void m_PlayBackward_Click(object sender, EventArgs e)
        {
            _PlayReversed = true;
            _PlayIndex = _LastMotionItemIndex;
            pvEnablePlayControlEnableMode(PlayControlState.PCS_PlayingBackward);
            m_PlayTimer.Interval = Convert.ToInt32(m_PlaySpeedTrack.Value);
            m_PlayTimer.Start();
        }



        /// <summary>
        /// Each tick moves one motion item in the current direction. The timer is stopped on entry,
        /// so the DoEvents call cannot start a second tick while this one runs. It is restarted at
        /// the end only when no end was reached and _IsPlaying is still true, so a Pause clicked
        /// during DoEvents ends playback.
        /// </summary>
        private void m_PlayTimer_Tick(object sender, EventArgs e)
        {
            m_PlayTimer.Stop();
            _IsPlaying = true;

            string undoHistory = "JumpTo simulation item";

            UndoEventData = new PathViewEventData(0, undoHistory);
            SendUndoHandler();

            bool bTimeReachEndOrBegin = false;

            try
            {
                if (_PlayReversed)
                {
                    // A true result means the first or last motion item was reached; the buttons
                    // switch to the matching waiting state and playback ends below.
                    bTimeReachEndOrBegin = _SimulationTasks.JumpToPrev();
                    if (bTimeReachEndOrBegin)
                    {
                        pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingAtStart);
                    }
                }
                else
                {
                    bTimeReachEndOrBegin = _SimulationTasks.JumpToNext();
                    if (bTimeReachEndOrBegin)
                    {
                        pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingAtEnd);
                    }
                }

                // The range check avoids the TrackBar exception when the largest index lies
                // outside the slider range set by ShowLog.
                if (_SimulationTasks.LargestMotionItemIndex >= m_PlayProcessTrack.Minimum &&
                    _SimulationTasks.LargestMotionItemIndex <= m_PlayProcessTrack.Maximum)
                {
                    m_PlayProcessTrack.Value = _SimulationTasks.LargestMotionItemIndex;
                }
                GraphicControl.UpdateAll();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Helper.OutputLog(ex);
            }

            UndoEventData = new PathViewEventData(1, undoHistory);
            SendUndoHandler();

            if (bTimeReachEndOrBegin)
            {
                m_PlayTimer.Stop();
                _IsPlaying = false;
            }
            else if (_IsPlaying)
            {
                m_PlayTimer.Start();
                m_PlayPause.Enabled = true;
            }
        }

        /// <summary>
        /// Routing through PlayInterval updates the timer interval and the caption together.
        /// </summary>
        private void m_PlaySpeedTrack_Scroll(object sender, EventArgs e)
        {
            PlayInterval = m_PlaySpeedTrack.Value;
        }

        /// <summary>
        /// Jumps straight to the slider index with _IsJumping set; the finally block clears the
        /// flag even when JumpToIndex throws. Unlike the other moves, no undo records are sent.
        /// Positions between the ends keep the current button state, and with a single position the
        /// end state is applied last.
        /// </summary>
        private void m_PlayProcessTrack_Scroll(object sender, EventArgs e)
        {
            m_PlayTimer.Stop();

            _IsJumping = true;
            try
            {
                _SimulationTasks.JumpToIndex(m_PlayProcessTrack.Value);
            }
            finally
            {
                _IsJumping = false;
            }

            if (m_PlayProcessTrack.Value == m_PlayProcessTrack.Minimum)
            {
                pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingAtStart);
            }

            if (m_PlayProcessTrack.Value == m_PlayProcessTrack.Maximum)
            {
                pvEnablePlayControlEnableMode(PlayControlState.PCS_WaitingAtEnd);
            }

            if (_IsPlaying)
            {
                m_PlayTimer.Start();
            }
        }
        /// <summary>
        /// Button states for the player; pvEnablePlayControlEnableMode maps each state to the
        /// enabled buttons.
        /// </summary>
        private enum PlayControlState
        {
            PCS_WaitingAtStart,
            PCS_WaitingAtEnd,
            PCS_WaitingInMiddle,
            PCS_PlayingForward,
            PCS_PlayingBackward,
            PCS_NothingToPlay
        };

        /// <summary>
        /// All three buttons are enabled first, and then the chosen mode disables its subset. At
        /// start, Backward and Pause are disabled; at end, Forward and Pause; in the middle, only
        /// Pause; while playing, the button for the running direction; and with nothing to play,
        /// all three.
        /// </summary>
        private void pvEnablePlayControlEnableMode(PlayControlState mode)
        {
            m_PlayBackward.Enabled = true;
            m_PlayForward.Enabled = true;
            m_PlayPause.Enabled = true;

            switch (mode)
            {
                case PlayControlState.PCS_WaitingAtStart:
                    {
                        m_PlayBackward.Enabled = false;
                        m_PlayPause.Enabled = false;
                    }
                    break;
                case PlayControlState.PCS_WaitingAtEnd:
                    {
                        m_PlayForward.Enabled = false;
                        m_PlayPause.Enabled = false;
                    }
                    break;
                case PlayControlState.PCS_WaitingInMiddle:
                    {
                        m_PlayPause.Enabled = false;
                    }
                    break;
                case PlayControlState.PCS_PlayingForward:
                    {
                        m_PlayForward.Enabled = false;
                    }
                    break;
                case PlayControlState.PCS_PlayingBackward:
                    {
                        m_PlayBackward.Enabled = false;
                    }
                    break;
                case PlayControlState.PCS_NothingToPlay:
                    {
                        m_PlayBackward.Enabled = false;
                        m_PlayForward.Enabled = false;
                        m_PlayPause.Enabled = false;
                        if (m_PlayProcessTrack.Minimum >= 0 && m_PlayProcessTrack.Maximum >= 0)
                        {
                            m_PlayProcessTrack.Value = 0;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Writes IoList as XML to HOME\RS\SimIoSubscribtions under the controller's base
        /// directory, replacing an existing file. The StreamWriter is created outside the try
        /// block, so a failure to open the file reaches the caller, while serialization errors are
        /// logged.
        /// </summary>
        private void SaveExampleSimulationIoSubscribtionsList(string FileName, SimulationIoSubscribtions IoList)
        {
            ObjectLogic.LgController lgController = new ObjectLogic.LgController(_Irc5Controller);
            string BasePath = System.IO.Path.Combine(lgController.GetBaseDirectory(), @"HOME\RS\SimIoSubscribtions");
            Helper.CreateDir(BasePath);
            string FullName = System.IO.Path.Combine(BasePath, FileName);
            Helper.DeleteFile(FullName);

            XmlSerializer serializer = new XmlSerializer(typeof(SimulationIoSubscribtions));

            TextWriter writer = new StreamWriter(FullName);
            try
            {
                serializer.Serialize(writer, IoList);
                writer.Close();
            }
            catch (Exception ex)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                Helper.OutputLog("SaveSimulationIoSubscribtionsList, ", ex);
            }
        }

        /// <summary>
        /// Returns null on any failure, including a missing file or a document that does not match
        /// SimulationIoSubscribtions, and the caller skips such files. Setting XmlResolver to null
        /// stops the reader from resolving external DTDs and entities.
        /// </summary>
        private SimulationIoSubscribtions LoadSimulationIoSubscribtions(string FileName)
        {
            TextReader tr = null;

            try
            {
                tr = new StreamReader(FileName);
                XmlTextReader xreader = new XmlTextReader(tr);
                xreader.XmlResolver = null;

                XmlSerializer serializer = new XmlSerializer(typeof(SimulationIoSubscribtions));

                SimulationIoSubscribtions result = (SimulationIoSubscribtions)serializer.Deserialize(xreader);

                tr.Close();
                return result;

            }
            catch
            {
                if (tr != null)
                {
                    tr.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// For each task, the event log is walked in order, and every on-to-off pair of that task's
        /// process events marks the task's motion items in the window as ProcessOn. Each pair gets
        /// the next ProcessCount, and ProcessTimeStamp records the offset from the on event. The
        /// scan assumes MotionItemList is ordered by TimeStamp, since the items are appended as
        /// time advances.
        /// </summary>
        private void UpdateProcessForTCPRobotMotionLog()
        {
            if (_signalRecorder.SimulationEventLog == null)
            {
                return;
            }
            if (_signalRecorder.SimulationEventLog.Count == 0)
            {
                return;
            }
            if (_Controller == null)
            {
                return;
            }

            // Update Process on/off & ProcessCount for motion log
            for (int i = 0; i < _SimulationTasks.TaskList.Count; i++)
            {
                SimulationTask Task = ((SimulationTask)(_SimulationTasks.TaskList[i]));
                int ProcessCount = 0;
                SimulationProcessEventItem lastProcessOnEvent = null;
                int lastIndex = 0;

                for (int j = 0; j < _signalRecorder.SimulationEventLog.Count; j++)
                {
                    if (_signalRecorder.SimulationEventLog[j] is SimulationProcessEventItem)
                    {
                        SimulationProcessEventItem ProcessEvent = (SimulationProcessEventItem)(_signalRecorder.SimulationEventLog[j]);
                        if (ProcessEvent.TaskName == Task.Task.Name)
                        {
                            // A later on event replaces an earlier one that is still pending. An
                            // off event with no pending on is ignored.
                            if (ProcessEvent.ProcessOn)
                            {
                                lastProcessOnEvent = ProcessEvent;
                            }
                            else if (lastProcessOnEvent != null)
                            {
                                ProcessCount++;
                                // Example: on at 1.0, off at 2.0, items at 0.8, 1.2, 1.9, 2.1.
                                // Item 0.8 is skipped, 1.2 and 1.9 get ProcessCount 1 and
                                // ProcessTimeStamp 0.2 and 0.9, and 2.1 is also marked with 1.1.
                                // Scanning then stops with lastIndex at 2.1, so the next window
                                // starts there.
                                for (int k = lastIndex; k < Task.MotionItemList.Count; k++)
                                {
                                    SimulationMotionLogItem logItem = Task.MotionItemList[k];
                                    if (logItem.TimeStamp >= lastProcessOnEvent.TimeStamp)
                                    {
                                        if (logItem.TimeStamp <= ProcessEvent.TimeStamp)
                                        {
                                            logItem.ProcessOn = true;
                                            logItem.ProcessCount = ProcessCount;
                                            logItem.ProcessTimeStamp = logItem.TimeStamp - lastProcessOnEvent.TimeStamp;
                                            lastProcessOnEvent.SetTotalTime(ProcessEvent);
                                        }
                                        else
                                        {
                                            logItem.ProcessOn = true;
                                            logItem.ProcessCount = ProcessCount;
                                            logItem.ProcessTimeStamp = logItem.TimeStamp - lastProcessOnEvent.TimeStamp;
                                            lastProcessOnEvent.SetTotalTime(ProcessEvent);
                                            lastProcessOnEvent = null;
                                            // If every remaining item lies at or before the off
                                            // time, the loop ends without reaching this branch, so
                                            // lastProcessOnEvent stays set and lastIndex does not
                                            // move.
                                            lastIndex = k;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same window marking as the TCP motion log, applied to ExtAxesMotionLog. Process events
        /// are not filtered by task name, so each task's external axis log is marked by the process
        /// events of all tasks, and the _Controller check is not made.
        /// </summary>
        private void UpdateProcessForExtAxesMotionLog()
        {
            if (_signalRecorder.SimulationEventLog == null)
            {
                return;
            }
            if (_signalRecorder.SimulationEventLog.Count == 0)
            {
                return;
            }

            // Update Process on/off & ProcessCount for ExtAxes motion log
            for (int i = 0; i < _SimulationTasks.TaskList.Count; i++)
            {
                SimulationTask Task = ((SimulationTask)(_SimulationTasks.TaskList[i]));
                int ProcessCount = 0;
                SimulationProcessEventItem lastProcessOnEvent = null;
                int lastIndex = 0;

                for (int j = 0; j < _signalRecorder.SimulationEventLog.Count; j++)
                {
                    if (_signalRecorder.SimulationEventLog[j] is SimulationProcessEventItem)
                    {
                        SimulationProcessEventItem ProcessEvent = (SimulationProcessEventItem)(_signalRecorder.SimulationEventLog[j]);
                        if (ProcessEvent.ProcessOn)
                        {
                            lastProcessOnEvent = ProcessEvent;
                        }
                        else if (lastProcessOnEvent != null)
                        {
                            ProcessCount++;
                            for (int k = lastIndex; k < Task.ExtAxesMotionLog.Count; k++)
                            {
                                SimulationExtAxesMotionLogItem logItem = (SimulationExtAxesMotionLogItem)Task.ExtAxesMotionLog[k];
                                if (logItem.TimeStamp >= lastProcessOnEvent.TimeStamp)
                                {
                                    if (logItem.TimeStamp <= ProcessEvent.TimeStamp)
                                    {
                                        logItem.ProcessOn = true;
                                        logItem.ProcessCount = ProcessCount;
                                        logItem.ProcessTimeStamp = logItem.TimeStamp - lastProcessOnEvent.TimeStamp;
                                        lastProcessOnEvent.SetTotalTime(ProcessEvent);
                                    }
                                    else
                                    {
                                        logItem.ProcessOn = true;
                                        logItem.ProcessCount = ProcessCount;
                                        logItem.ProcessTimeStamp = logItem.TimeStamp - lastProcessOnEvent.TimeStamp;
                                        lastProcessOnEvent.SetTotalTime(ProcessEvent);
                                        lastProcessOnEvent = null;
                                        lastIndex = k;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two passes per task. The first saves each RAPID module named by that task's program
        /// position items into the temp directory once and registers it in rapidModules. The second
        /// looks up the routine and the instruction line at BeginRow and copies the instruction
        /// name into the item. Exceptions reach ShowLog's catch.
        /// </summary>
        private void UpdateRapidModules()
        {
            if (_signalRecorder.SimulationEventLog == null)
            {
                return;
            }
            if (_signalRecorder.SimulationEventLog.Count == 0)
            {
                return;
            }
            if (_Controller == null)
            {
                return;
            }

            // Get modules 
            for (int i = 0; i < _SimulationTasks.TaskList.Count; i++)
            {
                SimulationTask Task = ((SimulationTask)(_SimulationTasks.TaskList[i]));
                PpRapidModules rapidModules = new PpRapidModules();

                for (int j = 0; j < _signalRecorder.SimulationEventLog.Count; j++)
                {
                    if (_signalRecorder.SimulationEventLog[j] is SimulationProgramPositionItem)
                    {
                        SimulationProgramPositionItem posItem = (SimulationProgramPositionItem)(_signalRecorder.SimulationEventLog[j]);
                        if (posItem.TaskName == Task.Task.Name)
                        {
                            Module module = _Controller.Rapid.GetTask(Task.Task.Name).GetModule(posItem.ModuleName);
                            if (!rapidModules.Contains(module.Name))
                            {
                                // The path handed to PpRapidModule is the temp directory, the
                                // module name and ".mod", or ".sys" for system modules; the same
                                // path is deleted before SaveToFile writes into the temp
                                // directory.
                                string ModuleFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), module.Name + ".mod");
                                if (module.IsSystem)
                                {
                                    ModuleFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), module.Name + ".sys");
                                }
                                Helper.DeleteFile(ModuleFileName);
                                module.SaveToFile(System.IO.Path.GetTempPath());
                                PpRapidModule rmodule = new PpRapidModule(module.Name, ModuleFileName);
                                rapidModules.AddModule(rmodule);
                            }
                        }
                    }
                }

                for (int j = 0; j < _signalRecorder.SimulationEventLog.Count; j++)
                {
                    if (_signalRecorder.SimulationEventLog[j] is SimulationProgramPositionItem)
                    {
                        SimulationProgramPositionItem posItem = (SimulationProgramPositionItem)(_signalRecorder.SimulationEventLog[j]);
                        if (posItem.TaskName == Task.Task.Name)
                        {
                            PpRapidModule rmodule = rapidModules.GetModule(posItem.ModuleName);
                            if (rmodule != null)
                            {
                                PpRapidProcedure rproc = rmodule.GetProcedure(posItem.RoutineName);
                                if (rproc != null)
                                {
                                    InstructionLine instLine = rproc.GetInstructionLine(posItem.BeginRow);
                                    posItem.InstructionName = instLine.InstDescription.InstructionName;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each call adds a SimulationTask for rsTask. Joint and motion pointer handlers are
        /// attached only the first time a given RsTask is seen. Resetting the start sentinel lets
        /// the next joint change start or join a recording, and the three listeners that follow are
        /// each guarded against double subscription, except that StartInformationStreamEvents
        /// reloads its files on every call.
        /// </summary>
        private void ActivateEvents(RsTask rsTask)
        {
            SimulationTask newSimulationTask = new SimulationTask(rsTask);
            _SimulationTasks.AddSimulationTask(newSimulationTask);

            if (!_taskEventAdded.Contains(newSimulationTask.Task))
            {
                newSimulationTask.Task.Mechanism.JointValuesChanged += new EventHandler(Mechanism_JointValuesChanged);
                // The motion pointer comes from the controller's RAPID task with the same name as
                // the station task; when there is none, only joint changes are recorded.
                ABB.Robotics.Controllers.RapidDomain.Task t = _Controller.Rapid.GetTask(rsTask.Name);
                if (t != null)
                {
                    t.MotionPointerChanged += new EventHandler<ProgramPositionEventArgs>(t_MotionPointerChanged);
                }
                _taskEventAdded.Add(newSimulationTask.Task);
            }

            _signalRecorder.SimulationStartTimeStamp = SimulationLogHelper.Negative_Time_Stamp;

            StartListenToCollisionDetector();
            StartInformationStreamEvents();
            StartListenToControllerEventLog();            
        }

        /// <summary>
        /// Does nothing when _Controller is null. For each task with attached handlers, it removes
        /// them and drops the task from _taskEventAdded, so a later StartLog attaches them again.
        /// Removing with a new delegate instance works because delegates compare equal by target
        /// and method.
        /// </summary>
        private void DeactivateEvents()
        {

            if (_Controller != null)
            {
                for (int i = 0; i < _SimulationTasks.TaskList.Count; i++)
                {
                    SimulationTask Task = ((SimulationTask)(_SimulationTasks.TaskList[i]));
                    if (_taskEventAdded.Contains(Task.Task))
                    {
                        Task.Task.Mechanism.JointValuesChanged -= new EventHandler(Mechanism_JointValuesChanged);
                        Task.DeactivateEvents();
                        try
                        {
                            ABB.Robotics.Controllers.RapidDomain.Task t = _Controller.Rapid.GetTask(Task.Task.Name);
                            if (t != null)
                            {
                                t.MotionPointerChanged -= new EventHandler<ProgramPositionEventArgs>(t_MotionPointerChanged);
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.OutputLog("ProgramPositionEventArgs", ex);
                        }

                        _taskEventAdded.Remove(Task.Task);
                    }

                }

                StopListenToCollisionDetector();
                StopListernToContrllerEventLog();
                StopListernToContrllerEventLog();
            }
        }
        /// <summary>
        /// Set once the joint-value signal has been added to the recorder; nothing in this class
        /// resets it, so AddJointValueChangedSignal runs at most once per control.
        /// </summary>
        bool m_listernToInfoStreamEnabled;

        /// <summary>
        /// Copies every subscription from the *.xml files in the controller's SimIoSubscribtions
        /// folder, except Example.xml, into the recorder's list. The joint-value signal is added
        /// only when at least one subscription exists. Creating the folder first keeps GetFiles
        /// from failing on a missing directory.
        /// </summary>
        private void StartInformationStreamEvents()
        {
            ObjectLogic.LgController lgController = new ObjectLogic.LgController(_Irc5Controller);
            string BasePath = System.IO.Path.Combine(lgController.GetBaseDirectory(), @"HOME\RS\SimIoSubscribtions");
            Helper.CreateDir(BasePath);

            string[] IoSubscribtionFiles = System.IO.Directory.GetFiles(BasePath, "*.xml");
            foreach (string FileName in IoSubscribtionFiles)
            {
                if (System.IO.Path.GetFileNameWithoutExtension(FileName) != "Example")
                {
                    SimulationIoSubscribtions sList = LoadSimulationIoSubscribtions(FileName);
                    if (sList != null)
                    {
                        for (int j = 0; j < sList.List.Count; j++)
                        {
                            _signalRecorder.IoSubscribtions.List.Add(sList.List[j].Copy());
                        }
                    }
                }
            }

            if (!m_listernToInfoStreamEnabled &&
                _signalRecorder.IoSubscribtions.List.Count > 0)
            {
                _signalRecorder.AddJointValueChangedSignal(lgController);
                m_listernToInfoStreamEnabled = true;
            }
        }


        private void StartListenToCollisionDetector()
        {
            if (!_collisionDetectorEventEnabled)
            {
                CollisionDetector.Collision += new CollisionEventHandler(CollisionDetector_Collision);
                _collisionDetectorEventEnabled = true;
            }
        }

        private void StopListenToCollisionDetector()
        {
            if (_collisionDetectorEventEnabled)
            {
                CollisionDetector.Collision -= new CollisionEventHandler(CollisionDetector_Collision);
                _collisionDetectorEventEnabled = false;
            }
        }


        /// <summary>
        /// The item is stamped with the offset of the latest recorded joint change, not a time
        /// taken from the collision event itself, so it lines up with the motion log when jumped
        /// to.
        /// </summary>
        private void CollisionDetector_Collision(object sender, CollisionEventArgs e)
        {
            SimulationCollisionItem CollItem = new SimulationCollisionItem(_LastSimulationTimeStamp, e.CollisionSet.Name, e.FirstPart.Name, e.SecondPart.Name, e.CollisionEvent);
            CollisionEvents.Add(CollItem);
        }

        bool m_listernToControllerEventEnabled = false;
        /// <summary>
        /// Any exception, such as one caused by a null _Controller, is swallowed and leaves the
        /// flag false, so a later call tries to subscribe again.
        /// </summary>
        private void StartListenToControllerEventLog()
        {
            try
            {
                if (!m_listernToControllerEventEnabled)
                {
                    _Controller.EventLog.MessageWritten += new EventHandler<MessageWrittenEventArgs>(EventLog_MessageWritten);
                    m_listernToControllerEventEnabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the flag only after a successful unsubscribe; failures are logged.
        /// </summary>
        private void StopListernToContrllerEventLog()
        {
            try
            {
                if (m_listernToControllerEventEnabled)
                {
                    _Controller.EventLog.MessageWritten -= new EventHandler<MessageWrittenEventArgs>(EventLog_MessageWritten);
                    m_listernToControllerEventEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("Simulation Log Unscribe VC Events: ", ex);
            }
        }


        /// <summary>
        /// Controller messages arrive on another thread. Invoke runs EventLogMessageWritten
        /// synchronously on the thread of the invoke control, passing the original
        /// MessageWrittenEventArgs through the EventHandler signature.
        /// </summary>
        private void EventLog_MessageWritten(object sender, MessageWrittenEventArgs e)
        {
            try
            {
                if (invoke.InvokeRequired)
                {
                    invoke.Invoke(new EventHandler(EventLogMessageWritten), new object[] { sender, e });
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends the controller message to the event log stamped with the current motion offset;
        /// any failure drops the message silently.
        /// </summary>
        private void EventLogMessageWritten(object sender, System.EventArgs e)
        {
            try
            {
                MessageWrittenEventArgs wea = (MessageWrittenEventArgs)(object)e;

                SimulationEventLogItem newItem = new SimulationEventLogItem(_LastSimulationTimeStamp, wea.Message);
                _signalRecorder.SimulationEventLog.Add(newItem);

            }
            catch { }
        }

        /// <summary>
        /// Same marshalling as EventLog_MessageWritten, for program position changes of a
        /// controller RAPID task.
        /// </summary>
        private void t_MotionPointerChanged(object sender, ProgramPositionEventArgs e)
        {
            try
            {
                if (invoke.InvokeRequired)
                {
                    invoke.Invoke(new EventHandler(tMotionPointerChanged), new object[] { sender, e });
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog("t_MotionPointerChanged", ex);
            }
        }

        /// <summary>
        /// The sender is the controller task, whose name becomes the item's TaskName. Items with an
        /// empty ModuleName are not added, so UpdateRapidModules only looks up named modules.
        /// </summary>
        private void tMotionPointerChanged(object sender, System.EventArgs e)
        {
            try
            {
                ProgramPositionEventArgs pe = (ProgramPositionEventArgs)(object)e;
                ABB.Robotics.Controllers.RapidDomain.Task tsk = (ABB.Robotics.Controllers.RapidDomain.Task)sender;

                SimulationProgramPositionItem newPositionItem = new SimulationProgramPositionItem(_LastSimulationTimeStamp, tsk.Name, pe.Position);
                if (newPositionItem.ModuleName.Length > 0)
                {
                    _signalRecorder.SimulationEventLog.Add(newPositionItem);
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends one motion item per joint change and computes the time offset all logged items
        /// share. The offset is rounded to three decimals, and Index equals the item's position in
        /// MotionItemList.
        /// </summary>
        private void Mechanism_JointValuesChanged(object sender, EventArgs e)
        {
            // During playback and jumps, JumpTo moves the mechanism and raises this event, so without this
            // guard the replayed joint values would be recorded again.
            if (_IsPlaying || _IsJumping)
            {
                return;
            }

            Mechanism mec = (Mechanism)sender;
            SimulationTask Task = _SimulationTasks.GetSimulationTaskByMechanism(mec);
            if (Task == null)
            {
                return;
            }

            double[] jointValue = Task.Task.Mechanism.GetJointValues();
            double msNewTimeStamp = Simulator.CurrentTime / 1000.0;

            double timeOffset = 0.0;
            // While no start is fixed, a change that comes more than
            // Minmum_MotionSection_TimeOffset after the task's last start begins a fresh log at
            // offset 0, leaving the sentinel in place. The next change within that gap fixes the
            // shared start. Example: first change at 12.000 starts the log; a change at 12.024
            // sets the start to 12.000 and gets offset 0.024.
            if (_signalRecorder.SimulationStartTimeStamp == SimulationLogHelper.Negative_Time_Stamp)
            {
                // 判断时间，
                // 如果大于最小时间间隔，都按照新的记录
                // 否则，采用上次记录的
                // Data join time stamp
                if ((msNewTimeStamp - Task.StartTimeStampLast) > SimulationLogHelper.Minmum_MotionSection_TimeOffset)
                {
                    // Start a new recording & Clear Last motion Items (from previous recording)
                    Task.MotionItemList.Clear();
                    // StartTimeStampLast marks where this log began, and the next change compares
                    // against it to decide whether to join.
                    Task.StartTimeStampLast = msNewTimeStamp;
                    timeOffset = 0.0;
                }
                else
                {
                    // The first task to reach this branch fixes the recorder's start, and later
                    // changes of every task measure their offsets from it.
                    _signalRecorder.SimulationStartTimeStamp = Task.StartTimeStampLast;
                    Task.SimulationStartTimeStamp = Task.StartTimeStampLast;
                    timeOffset = Math.Round(msNewTimeStamp - _signalRecorder.SimulationStartTimeStamp, 3);
                    // Continue last motion log
                }
            }
            else
            {
                // With a start fixed, each task takes the shared start and measures from it.
                Task.SimulationStartTimeStamp = _signalRecorder.SimulationStartTimeStamp;
                timeOffset = Math.Round(msNewTimeStamp - _signalRecorder.SimulationStartTimeStamp, 3);
            }

            _LastSimulationTimeStamp = timeOffset;

            double[] jointLowerLimits;
            double[] jointUpperLimits;
            Task.Task.Mechanism.GetJointLimits(out jointLowerLimits, out jointUpperLimits);

            SimulationMotionLogItem newItem = new SimulationMotionLogItem(timeOffset, Task.Task.Name, jointValue, jointLowerLimits, jointUpperLimits);
            newItem.Index = Task.MotionItemList.Count;
            Task.MotionItemList.Add(newItem);
        }


        /// <summary>
        /// Show Collision log items
        /// </summary>
        private void ShowCollisions()
        {
            // Adds a Collisions root with one child per recorded collision. Every child is tagged
            // with the task name T_ROB1 and its index in the collision list, so selecting it jumps
            // T_ROB1 to the collision's time stamp.
            TreeNode node = new TreeNode(ProcessPac.Properties.Resources.TreeNode_SimulationLog_Collisions);
            node.Name = TreeNodeName_Collision;
            SimulationTreeViewNodeTag nodeTag = new SimulationTreeViewNodeTag(node.Name);
            node.Tag = nodeTag;
            m_EventList.Nodes.Add(node);

            for (int i = 0; i < CollisionEvents.Count; i++)
            {
                SimulationCollisionItem item = (SimulationCollisionItem)CollisionEvents[i];
                TreeNode node2 = new TreeNode(CollisionEvents[i].ToString());
                SimulationTreeViewNodeTag node2Tag = new SimulationTreeViewNodeTag("T_ROB1", node.Name, node.Name, i, item.TimeStamp);
                node2.Tag = node2Tag;
                node.Nodes.Add(node2);
            }
        }

        /// <summary>
        /// Adds an Events root with a child for each controller message, program position, IO and
        /// process item in the event log. IO and process items with a TimeStamp of 0 or below are
        /// left out, and any other item type is not shown. DataIndex is the position in the event
        /// log; jumps use only the task name and time stamp.
        /// </summary>
        private void ShowEvents()
        {
            TreeNode node = new TreeNode(ProcessPac.Properties.Resources.TreeNode_SimulationLog_Events);
            node.Name = TreeNodeName_Events;
            SimulationTreeViewNodeTag nodeTag = new SimulationTreeViewNodeTag(node.Name);
            node.Tag = nodeTag;
            m_EventList.Nodes.Add(node);

            for (int i = 0; i < _signalRecorder.SimulationEventLog.Count; i++)
            {
                TreeNode node2 = new TreeNode(_signalRecorder.SimulationEventLog[i].ToString());
                SimulationTreeViewNodeTag node2Tag = new SimulationTreeViewNodeTag();
                if (_signalRecorder.SimulationEventLog[i] is SimulationEventLogItem)
                {
                    SimulationEventLogItem item = (SimulationEventLogItem)_signalRecorder.SimulationEventLog[i];
                    // Controller messages carry no task name, so their nodes are tagged with
                    // T_ROB1.
                    node2Tag = new SimulationTreeViewNodeTag("T_ROB1", node.Name, node.Name, i, item.TimeStamp);
                    node2.Tag = node2Tag;
                    node.Nodes.Add(node2);
                }
                else if (_signalRecorder.SimulationEventLog[i] is SimulationProgramPositionItem)
                {
                    SimulationProgramPositionItem item = (SimulationProgramPositionItem)_signalRecorder.SimulationEventLog[i];
                    node2Tag = new SimulationTreeViewNodeTag(item.TaskName, node.Name, node.Name, i, item.TimeStamp);
                    node2.Tag = node2Tag;
                    node.Nodes.Add(node2);
                }
                else if (_signalRecorder.SimulationEventLog[i] is SimulationIoEventItem)
                {
                    SimulationIoEventItem item = (SimulationIoEventItem)_signalRecorder.SimulationEventLog[i];
                    if (item.TimeStamp > 0)
                    {
                        node2Tag = new SimulationTreeViewNodeTag(item.TaskName, node.Name, node.Name, i, item.TimeStamp);
                        node2.Tag = node2Tag;
                        node.Nodes.Add(node2);
                    }
                }
                else if (_signalRecorder.SimulationEventLog[i] is SimulationProcessEventItem)
                {
                    SimulationProcessEventItem item = (SimulationProcessEventItem)_signalRecorder.SimulationEventLog[i];
                    if (item.TimeStamp > 0)
                    {
                        node2Tag = new SimulationTreeViewNodeTag(item.TaskName, node.Name, node.Name, i, item.TimeStamp);
                        node2.Tag = node2Tag;
                        node.Nodes.Add(node2);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one root per task and splits its motion items into alternating Process and Air
        /// groups. For example, items A A P1 P1 A P2 A give Air 1 with two items, Process 1 with
        /// two, Air 2, Process 2 and Air 3 with one each. An exception ends the loop, so the
        /// remaining tasks get no nodes.
        /// </summary>
        private void ShowRobotMotionLog()
        {
            if (_SimulationTasks.TaskList.Count == 0)
            {
                return;
            }
            else
            {
                try
                {
                    for (int i = 0; i < _SimulationTasks.TaskList.Count; i++)
                    {
                        int lastProcessCount = -1;
                        int lastAirCount = 0;
                        SimulationTask Task = ((SimulationTask)(_SimulationTasks.TaskList[i]));
                        TreeNode node = new TreeNode(ProcessPac.Properties.Resources.TreeNode_SimulationLog_Robot_Motion + ": " + Task.Task.Name);
                        node.Name = TreeNodeName_RobotMotion + "_" + Task.Task.Name;
                        SimulationTreeViewNodeTag nodeTag = new SimulationTreeViewNodeTag(node.Name);
                        node.Tag = nodeTag;
                        m_EventList.Nodes.Add(node);

                        TreeNode processNode = null;
                        TreeNode airNode = null;

                        bool isFirstLogItem = true;
                        for (int j = 0; j < Task.MotionItemList.Count; j++)
                        {
                            SimulationMotionLogItem item = Task.MotionItemList[j];
                            if (item.ProcessOn)
                            {
                                // A new Process group starts only when ProcessCount changes. Items
                                // of the same count separated by air items are added to the
                                // existing Process node.
                                if (item.ProcessCount != lastProcessCount)
                                {
                                    // Setting this flag here makes the next non-process item open
                                    // a new Air group.
                                    isFirstLogItem = true;
                                    lastProcessCount = item.ProcessCount;
                                    processNode = new TreeNode("Process: " + lastProcessCount.ToString() + " (" + Task.Task.Name + ")");
                                    processNode.Name = "Process";
                                    SimulationTreeViewNodeTag processNodeTag = new SimulationTreeViewNodeTag(Task.Task.Name, node.Name, processNode.Name);
                                    processNode.Tag = processNodeTag;
                                    node.Nodes.Add(processNode);
                                }
                                TreeNode posNode = new TreeNode(item.ToString());
                                SimulationTreeViewNodeTag posNodeTag = new SimulationTreeViewNodeTag(Task.Task.Name, node.Name, processNode.Name, j, item.TimeStamp);
                                posNode.Tag = posNodeTag;
                                processNode.Nodes.Add(posNode);
                            }
                            else
                            {
                                if (isFirstLogItem)
                                {
                                    isFirstLogItem = false;
                                    lastAirCount++;
                                    airNode = new TreeNode("Air: " + lastAirCount.ToString() + " (" + Task.Task.Name + ")");
                                    airNode.Name = "Air";
                                    SimulationTreeViewNodeTag airNodeTag = new SimulationTreeViewNodeTag(Task.Task.Name, node.Name, airNode.Name);
                                    airNode.Tag = airNodeTag;
                                    node.Nodes.Add(airNode);
                                }
                                TreeNode posNode = new TreeNode(item.ToString());
                                SimulationTreeViewNodeTag posNodeTag = new SimulationTreeViewNodeTag(Task.Task.Name, node.Name, airNode.Text, j, item.TimeStamp);
                                posNode.Tag = posNodeTag;
                                airNode.Nodes.Add(posNode);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helper.OutputLog("AddMotionLogToTreeView", ex);
                }
            }
        }

        /// <summary>
        /// A single shared root is added even when no task has an external axis log, and each task
        /// that has one adds its own items under it.
        /// </summary>
        private void ShowExtAxesMotionLog()
        {
            try
            {
                TreeNode node = new TreeNode(ProcessPac.Properties.Resources.TreeNode_SimulationLog_ExtAxes_Motion);
                node.Name = TreeNodeName_ExtAxesMotion;
                SimulationTreeViewNodeTag nodeTag = new SimulationTreeViewNodeTag(node.Name);
                node.Tag = nodeTag;
                m_EventList.Nodes.Add(node);

                for (int i = 0; i < _SimulationTasks.TaskList.Count; i++)
                {
                    SimulationTask Task = (SimulationTask)(_SimulationTasks.TaskList[i]);
                    if (Task.HasExtAxesMotionLog)
                    {
                        Task.ShowExtAxesMotionLogItems(node);
                    }
                }
            }
            catch (Exception exc)
            {
                Helper.OutputLog("AddExtAxesMotionLogToTreeView", exc);
            }
        }

        /// <summary>
        /// Disposes the designer components; the recorder and event handlers are released by
        /// FormSimulationResult_Disposed through the Disposed event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSimulationResult));
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_EventList = new System.Windows.Forms.TreeView();
            this.m_AutoJumpTo = new System.Windows.Forms.CheckBox();
            this.m_PlayTimer = new System.Windows.Forms.Timer(this.components);
            this.m_PlayPause = new System.Windows.Forms.Button();
            this.m_PlayForward = new System.Windows.Forms.Button();
            this.m_PlayBackward = new System.Windows.Forms.Button();
            this.m_PlaySpeedTrack = new System.Windows.Forms.TrackBar();
            this.m_PlayProcessTrack = new System.Windows.Forms.TrackBar();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_lbPlaySpeed = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_PlaySpeedTrack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PlayProcessTrack)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.Location = new System.Drawing.Point(172, 484);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(70, 27);
            this.m_Cancel.TabIndex = 0;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_EventList
            // 
            this.m_EventList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_EventList.Location = new System.Drawing.Point(2, 2);
            this.m_EventList.Name = "m_EventList";
            this.m_EventList.Size = new System.Drawing.Size(243, 374);
            this.m_EventList.TabIndex = 1;
            // 
            // m_AutoJumpTo
            // 
            this.m_AutoJumpTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_AutoJumpTo.AutoSize = true;
            this.m_AutoJumpTo.Location = new System.Drawing.Point(3, 484);
            this.m_AutoJumpTo.Name = "m_AutoJumpTo";
            this.m_AutoJumpTo.Size = new System.Drawing.Size(89, 17);
            this.m_AutoJumpTo.TabIndex = 3;
            this.m_AutoJumpTo.Text = "Auto JumpTo";
            this.m_AutoJumpTo.UseVisualStyleBackColor = true;
            // 
            // m_PlayTimer
            // 
            this.m_PlayTimer.Interval = 10;
            this.m_PlayTimer.Tick += new System.EventHandler(this.m_PlayTimer_Tick);
            // 
            // m_PlayPause
            // 
            this.m_PlayPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_PlayPause.Image = ((System.Drawing.Image)(resources.GetObject("m_PlayPause.Image")));
            this.m_PlayPause.Location = new System.Drawing.Point(49, 436);
            this.m_PlayPause.Name = "m_PlayPause";
            this.m_PlayPause.Size = new System.Drawing.Size(40, 25);
            this.m_PlayPause.TabIndex = 4;
            this.m_PlayPause.UseVisualStyleBackColor = true;
            this.m_PlayPause.Click += new System.EventHandler(this.m_PlayPause_Click);
            // 
            // m_PlayForward
            // 
            this.m_PlayForward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_PlayForward.Image = ((System.Drawing.Image)(resources.GetObject("m_PlayForward.Image")));
            this.m_PlayForward.Location = new System.Drawing.Point(95, 436);
            this.m_PlayForward.Name = "m_PlayForward";
            this.m_PlayForward.Size = new System.Drawing.Size(40, 25);
            this.m_PlayForward.TabIndex = 5;
            this.m_PlayForward.UseVisualStyleBackColor = true;
            this.m_PlayForward.Click += new System.EventHandler(this.m_PlayForward_Click);
            // 
            // m_PlayBackward
            // 
            this.m_PlayBackward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_PlayBackward.Image = ((System.Drawing.Image)(resources.GetObject("m_PlayBackward.Image")));
            this.m_PlayBackward.Location = new System.Drawing.Point(3, 436);
            this.m_PlayBackward.Name = "m_PlayBackward";
            this.m_PlayBackward.Size = new System.Drawing.Size(40, 25);
            this.m_PlayBackward.TabIndex = 7;
            this.m_PlayBackward.UseVisualStyleBackColor = true;
            this.m_PlayBackward.Click += new System.EventHandler(this.m_PlayBackward_Click);
            // 
            // m_PlaySpeedTrack
            // 
            this.m_PlaySpeedTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PlaySpeedTrack.Location = new System.Drawing.Point(141, 433);
            this.m_PlaySpeedTrack.Maximum = 1000;
            this.m_PlaySpeedTrack.Minimum = 1;
            this.m_PlaySpeedTrack.Name = "m_PlaySpeedTrack";
            this.m_PlaySpeedTrack.Size = new System.Drawing.Size(101, 45);
            this.m_PlaySpeedTrack.TabIndex = 10;
            this.m_PlaySpeedTrack.Value = 1;
            this.m_PlaySpeedTrack.Scroll += new System.EventHandler(this.m_PlaySpeedTrack_Scroll);
            // 
            // m_PlayProcessTrack
            // 
            this.m_PlayProcessTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PlayProcessTrack.Location = new System.Drawing.Point(3, 382);
            this.m_PlayProcessTrack.Maximum = 1000;
            this.m_PlayProcessTrack.Name = "m_PlayProcessTrack";
            this.m_PlayProcessTrack.Size = new System.Drawing.Size(236, 45);
            this.m_PlayProcessTrack.TabIndex = 12;
            this.m_PlayProcessTrack.Scroll += new System.EventHandler(this.m_PlayProcessTrack_Scroll);
            // 
            // m_lbPlaySpeed
            // 
            this.m_lbPlaySpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lbPlaySpeed.AutoSize = true;
            this.m_lbPlaySpeed.Location = new System.Drawing.Point(151, 417);
            this.m_lbPlaySpeed.Name = "m_lbPlaySpeed";
            this.m_lbPlaySpeed.Size = new System.Drawing.Size(38, 13);
            this.m_lbPlaySpeed.TabIndex = 13;
            this.m_lbPlaySpeed.Text = "Speed";
            // 
            // ucSimulationResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlHeaderText = "";
            this.Controls.Add(this.m_lbPlaySpeed);
            this.Controls.Add(this.m_PlayProcessTrack);
            this.Controls.Add(this.m_PlaySpeedTrack);
            this.Controls.Add(this.m_PlayBackward);
            this.Controls.Add(this.m_PlayForward);
            this.Controls.Add(this.m_PlayPause);
            this.Controls.Add(this.m_AutoJumpTo);
            this.Controls.Add(this.m_EventList);
            this.Controls.Add(this.m_Cancel);
            this.Name = "ucSimulationResult";
            this.Size = new System.Drawing.Size(245, 517);
            ((System.ComponentModel.ISupportInitialize)(this.m_PlaySpeedTrack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PlayProcessTrack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private Button m_Cancel;
        private TreeView m_EventList;
        private CheckBox m_AutoJumpTo;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and the tick handler can update the
        /// controls directly.
        /// </summary>
        private Timer m_PlayTimer;
        private Button m_PlayPause;
        private Button m_PlayForward;
        private Button m_PlayBackward;
        /// <summary>
        /// Range 1 to 1000 set by the designer; the value is used directly as the timer interval in
        /// milliseconds.
        /// </summary>
        private TrackBar m_PlaySpeedTrack;
        /// <summary>
        /// The designer maximum of 1000 is replaced in ShowLog by the last motion item index.
        /// </summary>
        private TrackBar m_PlayProcessTrack;
        private ToolTip m_ToolTip;
        private Label m_lbPlaySpeed;
    }
}
