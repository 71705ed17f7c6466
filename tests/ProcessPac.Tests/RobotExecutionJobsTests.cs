// Jobs 60-65 (section M): check reach and configurations, set the configuration, jump to,
// move along and simulate the open path, and the simulation result log.
using System;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>
    /// Each test builds a setup path of linear moves with CreateSetupPath, opens it in the path
    /// view, marks rows and runs a toolbar command through RunCommand, which returns once the
    /// operation has stopped; results are read back from the targets, the tool frame, the mechanism
    /// and the virtual controller.
    /// </summary>
    public class RobotExecutionJobsTests
    {
        [Fact]
        public void CheckReachStoresConfigurationsAndMarksTheUnreachableTarget()
        {
            using (AddInSession s = new AddInSession())
            {
                // The third offset lies 5 m out and is expected beyond reach, while the first two
                // lie close to the work object.
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.1, 0.01), new Vector3(5, 0, 0));
                ItemListView view = OpenPath(s);
                // Row n of the item list holds the move to targets[n - 1], so rows 1 to 3 cover
                // all three targets.
                SelectRange(view, 1, 3);

                RunCommand("PathView_Edit_Config_Check");

                Assert.Equal(ConfigurationStatus.Existing, targets[0].RobTarget.ConfigurationStatus);
                Assert.Equal(ConfigurationStatus.Existing, targets[1].RobTarget.ConfigurationStatus);
                // An unreachable target gets CannotReach instead of a stored configuration.
                Assert.Equal(ConfigurationStatus.CannotReach, targets[2].RobTarget.ConfigurationStatus);
                // The configuration stored is the robot's pose at the target: joints 1-3 put the flange 0.4 m above the TCP.
                double[] joints = targets[1].RobTarget.ConfigurationData.GetJointValues();
                // The stored configuration holds six joint values, of which the first three are
                // compared as one position.
                Assert.Equal(6, joints.Length);
                AssertClose(new Vector3(0.9, 0.1, 0.61), new Vector3(joints[0], joints[1], joints[2]));
                // Besides the controller configuration, the add-in records its own configuration
                // setting on the target.
                Assert.True(new LgTarget(targets[1]).HasConfigSetting);
            }
        }

        [Fact]
        public void SetRobotConfigurationWritesTheChosenToolConfigurationToTheTarget()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.1, 0.01));
                ItemListView view = OpenPath(s);
                // Row 2 is the move to targets[1].
                SelectRange(view, 2, 2);

                Assert.True(CommandBarButton.FromID("PathView_Edit_Config_Set").PerformClick());
                // The command opens the ucSetRobotConfig page in a tool window.
                Control page = WaitForPage("ucSetRobotConfig");
                // The jump took the wrist family nearest the robot's start (joint 6 a half turn); the tool-neutral
                // picture asks for the other one, whose joint 6 stays within a quarter turn.
                Assert.Equal(2, targets[1].RobTarget.ConfigurationData.Cf6);
                Button apply = (Button)Find(page, "m_Apply");
                // Clicks the pbTool2 picture until Apply becomes enabled, the sign that the choice
                // registered.
                ClickUntil(Find(page, "pbTool2"), false, () => apply.Enabled);
                apply.PerformClick();
                // Pumps messages so the apply takes effect before the checks.
                AddInSession.Pump(100);

                ConfigurationData config = targets[1].RobTarget.ConfigurationData;
                // Apply leaves the SInternallCfgData status, the other wrist family with Cf6 0 and
                // Cfx 1, and tool configuration 0.
                Assert.Equal(ConfigurationStatus.SInternallCfgData, targets[1].RobTarget.ConfigurationStatus);
                Assert.Equal(0, config.Cf6);
                Assert.Equal(1, config.Cfx);
                Assert.Equal(0, new LgTarget(targets[1]).ConfigSetting.ToolConfig);
                // The robot is left standing in the joint pose of the applied configuration.
                Assert.Equal(config.GetJointValues(), s.Task.Mechanism.GetJointValues());
            }
        }

        [Fact]
        public void JumpToPutsTheToolOnTheSelectedTarget()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.2, 0.01));
                ItemListView view = OpenPath(s);
                SelectRange(view, 2, 2);

                // RunCommand returns once the jump is over.
                RunCommand("PathView_Button_Execute_JumpTo");

                // The tool frame's global translation must match the target's within 1e-6.
                AssertClose(targets[1].Transform.GlobalMatrix.Translation, s.Tool.Frame.GlobalMatrix.Translation);
                // A successful jump marks the target's configuration Valid.
                Assert.Equal(ConfigurationStatus.Valid, targets[1].RobTarget.ConfigurationStatus);
            }
        }

        [Fact]
        public void MoveToRunsTheToolAlongTheStraightLineBetweenTheTargets()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.2, 0.01));
                ItemListView view = OpenPath(s);
                // Rows 1 and 2 mark the moves to targets[0] and targets[1].
                SelectRange(view, 1, 2);
                Vector3 from = targets[0].Transform.GlobalMatrix.Translation, to = targets[1].Transform.GlobalMatrix.Translation;
                var tcp = new System.Collections.Generic.List<Vector3>();
                // Records the tool position on every joint change, so the samples trace the whole
                // run including the approach to the first target.
                s.Task.Mechanism.JointValuesChanged += (sender, e) => tcp.Add(s.Tool.Frame.GlobalMatrix.Translation);

                RunCommand("PathView_Button_Execute_MoveTo");

                // Samples before the tool reaches the first target within 1e-6 are dropped;
                // everything after must lie on the segment.
                Vector3[] line = tcp.SkipWhile(p => p.Distance(from) > 1e-6).ToArray();
                // More than five samples show the move was interpolated, not a single jump.
                Assert.True(line.Length > 5, "samples along the line: " + line.Length);
                foreach (Vector3 p in line)
                    Assert.True((p - from).Cross(to - from).Length() / (to - from).Length() < 1e-6, "off the line: " + p);
                // The last sample is the end target.
                AssertClose(to, tcp.Last());
            }
        }

        [Fact]
        public void SimulateRunsTheOpenPathOnTheVirtualControllerThroughTheTempModule()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.2, 0.01));
                ItemListView view = OpenPath(s);
                // Only row 1 is marked, yet the temp procedure calls the whole path Path_1, as the
                // module text shows.
                SelectRange(view, 1, 1);
                RunCommand("PathView_Button_Execute_Simulate");
                // Closing the add-in at the end asks whether the entry points go back to main.
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);

                Assert.Equal(SimulationState.Stopped, Simulator.State);
                // The virtual controller's task of the same name holds the modules loaded for the
                // run.
                ABB.Robotics.Controllers.RapidDomain.Task vcTask = MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTask(s.Task.Name);
                // Single fails unless exactly one module named mPpTempSim was loaded.
                ABB.Robotics.Controllers.RapidDomain.Module temp = vcTask.GetModules().Single(m => m.Name == "mPpTempSim");
                // The temp module's procedure only calls Path_1; line endings are normalised to LF
                // before matching.
                Assert.Contains("PROC PpTempSim()\n  Path_1;\nENDPROC", ModuleText(temp).Replace("\r\n", "\n"));
                // After the run the task's entry point is still the temp procedure.
                Assert.Equal("PpTempSim", s.Task.EntryPoint);
                // The run ends with the tool on the last target.
                AssertClose(targets[1].Transform.GlobalMatrix.Translation, s.Tool.Frame.GlobalMatrix.Translation);
            }
        }

        [Fact]
        public void SimulationLogMarksTheProcessBetweenItsSignalsAndJumpsToALoggedPose()
        {
            using (AddInSession s = new AddInSession())
            {
                // The first target sits 0.09 m above the second, so the robot comes down onto the
                // start of the weld.
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.1), new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.2, 0.01));
                // The weld signal goes on at the second target and off at the third; the log is told it is a process signal.
                s.Task.ImportProcessDefinitions(System.Xml.XmlReader.Create(new System.IO.StringReader("<ProcessDefinitions><ActionInstructionDescription name='SetDO'>" +
                    "<InstructionParameterGroups><Group><Parameter name='Signal' dataType='signaldo'/></Group><Group><Parameter name='Value' dataType='dionum'/></Group>" +
                    "</InstructionParameterGroups><InstructionTemplate name='Default'><Argument name='Signal' value='doWeld'/><Argument name='Value' value='1'/>" +
                    "</InstructionTemplate></ActionInstructionDescription></ProcessDefinitions>")));
                // The setup path just created is the task's last procedure.
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Last();
                RsActionInstruction weldOn = new LgTask(s.Task).CreateActionInstruction("SetDO", "Default");
                RsActionInstruction weldOff = new LgTask(s.Task).CreateActionInstruction("SetDO", "Default");
                // The off instruction overrides the template's value 1 with 0.
                weldOff.InstructionArguments["Value"].Value = "0";
                // weldOn is placed relative to the second instruction; weldOff goes to the end of
                // the path.
                path.Instructions.Add(weldOn, path.Instructions[1]);
                path.Instructions.Add(weldOff);
                // The subscription list goes to HOME/RS/SimIoSubscribtions under the controller's
                // base directory, created if missing.
                string subscriptions = System.IO.Path.Combine(new LgController(s.Controller).GetBaseDirectory(), "HOME", "RS", "SimIoSubscribtions");
                System.IO.Directory.CreateDirectory(subscriptions);
                var list = new ProcessPac.SimulationLog.SimulationIoSubscribtions();
                list.List.Add(new ProcessPac.SimulationLog.IoSubscribtionSignal(s.Task.Name, "doWeld", true));
                // Serialises the list to Weld.xml with XmlSerializer; the writer is closed before
                // the path is opened.
                using (var writer = new System.IO.StreamWriter(System.IO.Path.Combine(subscriptions, "Weld.xml")))
                    new System.Xml.Serialization.XmlSerializer(typeof(ProcessPac.SimulationLog.SimulationIoSubscribtions)).Serialize(writer, list);
                OpenPath(s);

                RunCommand("PathView_Button_Execute_Simulate");
                // Closing the add-in at the end asks whether the entry points go back to main.
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);

                // The result page shows events and per-task motion samples in its m_EventList
                // tree.
                TreeView log = (TreeView)Find(WaitForPage("ucSimulationResult"), "m_EventList");
                string[] events = log.Nodes["SimulationLog_Events"].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                // An event names the module and procedure and ends with the instruction name.
                Assert.Contains(events, e => e.Contains("mSetup/Path_1") && e.EndsWith("SetDO"));
                Assert.Contains(events, e => e.Contains("doWeld On"));
                Assert.Contains(events, e => e.Contains("doWeld Off"));
                // Motion nodes are keyed by task name; the child named Process groups the samples
                // between the weld signals.
                TreeNode motion = log.Nodes["SimulationLog_RobotMotion_" + s.Task.Name];
                TreeNode weld = motion.Nodes.Cast<TreeNode>().Single(n => n.Name == "Process");
                // More than three samples show the process span was logged as motion, not just its
                // end points.
                Assert.True(weld.Nodes.Count > 3);
                // Selecting a logged sample puts the robot back where it was then: the start of the run, then a pose of the weld.
                Vector3 p0 = targets[0].Transform.GlobalMatrix.Translation, p1 = targets[1].Transform.GlobalMatrix.Translation, p2 = targets[2].Transform.GlobalMatrix.Translation;
                // The first sample of the first motion group is the start of the run, at
                // targets[0].
                log.SelectedNode = motion.Nodes[0].Nodes[0];
                // Pump lets the selection handler move the robot before the position is read.
                AddInSession.Pump(50);
                AssertClose(p0, s.Tool.Frame.GlobalMatrix.Translation);
                // The middle weld sample, index Count / 2, should be a pose inside the weld.
                log.SelectedNode = weld.Nodes[weld.Nodes.Count / 2];
                AddInSession.Pump(50);
                Vector3 tcp = s.Tool.Frame.GlobalMatrix.Translation;
                // tcp lies on the segment from p1 to p2 exactly when its distances to both ends
                // add up to the segment length; the 0.01 m bounds keep it away from either end.
                Assert.True(tcp.Distance(p1) + tcp.Distance(p2) - p1.Distance(p2) < 1e-6 && tcp.Distance(p1) > 0.01 && tcp.Distance(p2) > 0.01, "not within the weld: " + tcp);
            }
        }
        [Fact]
        public void JumpToAnUnreachableTargetIsReportedAndLeavesTheRobot()
        {
            using (AddInSession s = new AddInSession())
            {
                // The second target, 5 m out, is beyond reach.
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(5, 0, 0.01));
                ItemListView view = OpenPath(s);
                SelectRange(view, 2, 2);
                // Joint values before the jump, to show the robot did not move.
                double[] before = s.Task.Mechanism.GetJointValues();
                string reported = null;
                // The dialog handler records the title of the form that opens.
                AddInSession.WhenDialogOpens(form => reported = form.Text);

                RunCommand("PathView_Button_Execute_JumpTo");

                Assert.NotNull(reported);
                Assert.Equal(before, s.Task.Mechanism.GetJointValues());
                // The failed jump marks the target Invalid.
                Assert.Equal(ConfigurationStatus.Invalid, targets[1].RobTarget.ConfigurationStatus);
            }
        }

        [Fact]
        public void StopEndsARunningSimulationBeforeThePathEnds()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.3, 0.2, 0.01));
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Last();
                RsActionInstruction wait = new LgTask(s.Task).CreateActionInstruction("WaitTime", "Default");
                // The 60 s wait keeps the run going well past the 10 s waits below, so only Stop
                // can end it before the path does.
                wait.InstructionArguments["Time"].Value = "60";
                path.Instructions.Add(wait, path.Instructions[0]);
                OpenPath(s);

                Assert.True(CommandBarButton.FromID("PathView_Button_Execute_Simulate").PerformClick());
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                // Waits up to 10 s for the run to start before stopping it.
                Assert.True(AddInSession.WaitFor(() => Simulator.State == SimulationState.Running, 10000));
                Assert.True(CommandBarButton.FromID("PathView_Button_Execute_Stop").PerformClick());

                Assert.True(AddInSession.WaitFor(() => Simulator.State == SimulationState.Stopped, 10000));
                // The stopped tool rests at targets[0], the place where the long wait holds it.
                AssertClose(targets[0].Transform.GlobalMatrix.Translation, s.Tool.Frame.GlobalMatrix.Translation);
            }
        }

        [Fact]
        public void SimulateWritesTheJointTargetOfAnAbsoluteJointMoveInRapidUnits()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.3, 0.2, 0.01));
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Last();
                // The robot's joints 1-3 are linear (m, RAPID mm), joints 4-6 turn (rad, RAPID degrees).
                RsJointTarget home = new RsJointTarget { Name = new LgTask(s.Task).GetJointTargetName("jHome") };
                s.Task.DataDeclarations.Add(home);
                // Joints 1 to 3 get 0.5, -0.25 and 1; joints 4 to 6 get pi/2, 0 and -pi/4.
                home.SetRobotAxes(new RobotAxisValues { Rax_1 = 0.5, Rax_2 = -0.25, Rax_3 = 1, Rax_4 = System.Math.PI / 2, Rax_5 = 0, Rax_6 = -System.Math.PI / 4 }, true);
                // The absolute joint move goes ahead of the path's only linear move.
                path.Instructions.Insert(0, new RsMoveInstruction(s.Task, "MoveAbs", "Default", home.Name));
                OpenPath(s);

                RunCommand("PathView_Button_Execute_Simulate");
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);

                ABB.Robotics.Controllers.RapidDomain.Task vcTask = MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTask(s.Task.Name);
                string module = string.Join("\n", vcTask.GetModules().Select(ModuleText));
                // Spaces are removed before matching; 0.5, -0.25 and 1 m become 500, -250 and 1000
                // mm, and pi/2, 0 and -pi/4 rad become 90, 0 and -45 degrees.
                Assert.Contains(home.Name + ":=[[500,-250,1000,90,0,-45],", module.Replace(" ", ""));
                // The joint move comes first, so the run still ends on the path's only target.
                AssertClose(targets[0].Transform.GlobalMatrix.Translation, s.Tool.Frame.GlobalMatrix.Translation);
            }
        }

        [Fact]
        public void MoveToStopsBeforeAnUnreachableTargetAndReportsIt()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(5, 0, 0.01));
                ItemListView view = OpenPath(s);
                SelectRange(view, 1, 2);
                bool reported = false;
                // Any dialog that opens counts as the report.
                AddInSession.WhenDialogOpens(form => reported = true);

                RunCommand("PathView_Button_Execute_MoveTo");

                Assert.True(reported);
                // The tool stops on the reachable first target.
                AssertClose(targets[0].Transform.GlobalMatrix.Translation, s.Tool.Frame.GlobalMatrix.Translation);
                // The unreachable move's row, 2, is left active.
                Assert.Equal(2, view.ActiveIndex);
            }
        }

        [Fact]
        public void MoveToRunsACircularMoveAlongTheArcThroughItsCirclePoint()
        {
            using (AddInSession s = new AddInSession())
            {
                // The three offsets lie 0.1 m from the offset (0.2, 0.1, 0.01): start, top point
                // and end of a half circle.
                RsTarget[] targets = CreateSetupPath(s, new Vector3(0.1, 0.1, 0.01), new Vector3(0.2, 0.2, 0.01), new Vector3(0.3, 0.1, 0.01));
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Last();
                // Removes the linear moves to targets[2] and targets[1], the higher index first so
                // the lower one still points at its item; the move to targets[0] stays.
                path.Instructions.Remove(path.Instructions[2]);
                path.Instructions.Remove(path.Instructions[1]);
                // The circular move passes through targets[1] as its circle point and ends at
                // targets[2].
                path.Instructions.Add(new RsMoveInstruction(s.Task, "Move", "Default", s.WorkObject.Name, targets[1].Name, targets[2].Name, s.Tool.Name));
                ItemListView view = OpenPath(s);
                SelectRange(view, 1, 3);
                // World position of the circle's centre, 0.1 m from each of the three targets.
                Vector3 center = s.WorkObject.ObjectFrame.GlobalMatrix.Translation + new Vector3(0.2, 0.1, 0.01);
                var tcp = new System.Collections.Generic.List<Vector3>();
                s.Task.Mechanism.JointValuesChanged += (sender, e) => tcp.Add(s.Tool.Frame.GlobalMatrix.Translation);

                RunCommand("PathView_Button_Execute_MoveTo");

                Vector3[] arc = tcp.SkipWhile(p => p.Distance(targets[0].Transform.GlobalMatrix.Translation) > 1e-6).ToArray();
                Assert.True(arc.Length > 5, "samples along the arc: " + arc.Length);
                foreach (Vector3 p in arc)
                    Assert.True(System.Math.Abs(p.Distance(center) - 0.1) < 1e-6, "off the arc: " + p);
                // A sample above centre.y + 0.09 shows the arc went over the circle point, not
                // round the lower half.
                Assert.Contains(arc, p => p.y > center.y + 0.09);
                // The last sample is the end target.
                AssertClose(targets[2].Transform.GlobalMatrix.Translation, tcp.Last());
            }
        }

        #region Helpers
        /// <summary>Creates a setup path with the ribbon and fills it with linear moves to targets on
        /// the work object (offsets in its frame, the tool pointing down and turned half a radian about its axis).</summary>
        private static RsTarget[] CreateSetupPath(AddInSession s, params Vector3[] offsets)
        {
            Assert.True(s.Click("Ribbon_Create_SetupPath"));
            // The setup path just created is the task's last procedure.
            RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Last();
            LgTask task = new LgTask(s.Task);
            s.Task.ActivePathProcedure = path;
            return offsets.Select(o =>
            {
                // Each target is built from the work object's global frame and its offset.
                RsTarget t = task.CreateTarget(s.WorkObject.ObjectFrame.GlobalMatrix, o, new Vector3(0, 0, -0.5), null, 1);
                // A linear move naming the work object, the target and the tool, appended in
                // offset order.
                path.Instructions.Add(new RsMoveInstruction(s.Task, "Move", "Default", MotionType.Linear, s.WorkObject.Name, t.Name, s.Tool.Name));
                return t;
            }).ToArray();
        }

        /// <summary>Opens the selected browser node in the path view as the user does: a double-click on the tree.</summary>
        private static ItemListView OpenPath(AddInSession s)
        {
            s.ShowMainWindow();
            // The path counts as open once the path view exists and its active item list has open
            // nodes.
            Func<bool> open = () => s.Browser.PathView != null && s.Browser.PathView.ItemLists.ActiveView.HasOpenNodes;
            // Up to three open requests, each followed by a wait of up to 2 s.
            for (int i = 0; i < 3 && !open(); i++)
            {
                s.OpenPath(s.Tree.SelectedNode);
                AddInSession.WaitFor(open, 2000);
            }
            Assert.True(open(), "the path did not open");
            AddInSession.Pump(100);
            return s.Browser.PathView.ItemLists.ActiveView;
        }

        /// <summary>Clicks the first item and shift-clicks the last, as the user marks a range.</summary>
        private static void SelectRange(ItemListView view, int first, int last)
        {
            // A plain click must first make the first row both ends of the selection.
            ClickUntil(view.pnItemList.Controls[first], false, () => view.SelectedIndexMin == first && view.SelectedIndexMax == first);
            if (last != first)
                ClickUntil(view.pnItemList.Controls[last], true, () => view.SelectedIndexMin == first && view.SelectedIndexMax == last);
        }

        /// <summary>Clicks again (a click that lands does the same once more) while a click right after
        /// the window showed has not reached the control.</summary>
        private static void ClickUntil(Control control, bool shift, Func<bool> landed)
        {
            // At most five clicks, each followed by up to 1 s of waiting; the assertion fails if
            // none landed.
            for (int i = 0; i < 5 && !landed(); i++)
            {
                // Clicks the control's centre once, holding shift when a range is marked.
                AddInSession.Click(control, new System.Drawing.Point(control.Width / 2, control.Height / 2), 1, 1, shift ? Keys.ShiftKey : Keys.None);
                AddInSession.WaitFor(landed, 1000);
            }
            Assert.True(landed(), "the click on " + control.Name + " did not land");
        }

        /// <summary>The page a path view command opened in a tool window.</summary>
        private static Control WaitForPage(string name)
        {
            Control page = null;
            // Searches every tool window's control tree for a visible control of that name for up
            // to 5 s; the lambda stores the match in page.
            Assert.True(AddInSession.WaitFor(() => (page = UIEnvironment.Windows.Where(w => w.Control != null)
                .SelectMany(w => w.Control.Controls.Find(name, true)).FirstOrDefault(c => c.Visible)) != null, 5000), name + " is not open");
            AddInSession.Pump(100);
            return page;
        }

        /// <summary>The RAPID text of a controller module, as it saves it to a file.</summary>
        private static string ModuleText(ABB.Robotics.Controllers.RapidDomain.Module module)
        {
            // SaveToFile writes into a directory, so a fresh, uniquely named temp directory ends
            // up holding only the one module file.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "g6_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            module.SaveToFile(dir);
            // Single expects exactly that one file.
            string text = System.IO.File.ReadAllText(System.IO.Directory.GetFiles(dir).Single());
            // The directory and its file are removed after reading.
            System.IO.Directory.Delete(dir, true);
            return text;
        }

        private static Control Find(Control parent, string name)
        {
            // Searches the whole subtree and expects exactly one match.
            return parent.Controls.Find(name, true).Single();
        }

        private static void AssertClose(Vector3 expected, Vector3 actual)
        {
            // Positions agree when they are less than 1e-6 apart.
            Assert.True(expected.Distance(actual) < 1e-6, "expected " + expected + ", got " + actual);
        }

        /// <summary>Clicks a path view toolbar command and waits until its operation has ended (the stop
        /// button is on while it runs).</summary>
        private static void RunCommand(string id)
        {
            CommandBarButton button = CommandBarButton.FromID(id);
            Assert.True(button.PerformClick());
            // Waits up to 20 s until the Stop button is disabled and the simulator reports
            // Stopped.
            Assert.True(AddInSession.WaitFor(() => !CommandBarButton.FromID("PathView_Button_Execute_Stop").DefaultEnabled && Simulator.State == SimulationState.Stopped, 20000));
        }
        #endregion
    }
}
