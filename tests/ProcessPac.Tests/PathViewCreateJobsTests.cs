/*
 * Tests that drive the path view's create and modify commands in an AddInSession the way a user
 * does, then check the instructions, targets and data in the task. Each test opens or builds a
 * path named Part_1_Pth_1, then runs a command with PathViewCommand or a context menu. It fills
 * the page that opens, raises graphic picks where needed, presses OK and pumps messages so the
 * change lands. The helpers at the end set up the shared states: a seam on the plate, an empty
 * path, or a MultiMove section with sync data in two tasks. They also look up targets, items,
 * faces and edges. Every test owns its session, which the using block disposes.
 */
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.CreateForms;
using ProcessPac.CreateUserControls;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using ProcessPac.Slider;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 39-47: the path view's create commands, each page driven as the user does.</summary>
    public class PathViewCreateJobsTests
    {
        [Fact]
        public void CreateWeldSeamFromPicksOnThePlateAddsApproachStartEndAndDepart()
        {
            using (AddInSession s = new AddInSession())
            {
                // Picks a seam from x 0.7 to 0.9 m on the plate's front top edge, with the
                // approach and depart boxes checked.
                pvCreateSeam(s, true);

                RsPathProcedure path = pvPath(s);
                // Approach, seam start, seam end, depart: the weld page adds no ArcL between,
                // since the seam is one straight line.
                Assert.Equal(new[] { "MoveL", "ArcLStart", "ArcLEnd", "MoveL" }, path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                RsMoveInstruction start = (RsMoveInstruction)path.Instructions[1];
                // The argument value holds the string literal with its quotes, and the seam is
                // named after the path plus "_Weld_1".
                Assert.Equal("\"Part_1_Pth_1_Weld_1\"", start.InstructionArguments["SeamName"].Value);
                // The start and end targets sit exactly on the two picked edge points, to 6
                // decimals.
                pvAssertAt(s, path.Instructions[1], 0.7, -0.2, 0.21);
                pvAssertAt(s, path.Instructions[2], 0.9, -0.2, 0.21);
                // Approach and depart lie above the seam's ends, on the plate's side.
                Assert.True(pvTarget(s, path.Instructions[0]).Transform.GlobalMatrix.Translation.z > 0.21);
                Assert.True(pvTarget(s, path.Instructions[3]).Transform.GlobalMatrix.Translation.z > 0.21);
                // One more control than the four instructions, as in the other tests where one
                // instruction gives two controls.
                Assert.Equal(5, UIManager.PathView.ActiveView.pnItemList.Controls.Count);
            }
        }

        [Fact]
        public void CreateWeldInstructionAfterTheSeamEndLengthensTheSeamToThePickedPoint()
        {
            using (AddInSession s = new AddInSession())
            {
                ucPathView view = pvCreateSeam(s, true);
                // Selecting the ArcLEnd item makes it the place the new weld instruction is
                // created from.
                AddInSession.Click(pvItem(view, "ArcLEnd"), new System.Drawing.Point(8, 8));
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Weld_Instruction"));
                ucCreateProcInst page = AddInSession.Page<ucCreateProcInst>();
                // A pick 5 cm past the old end (0.9 m) on the top face.
                GraphicPicker.RaisePick(pvTopFace(s), new Vector3(0.95, -0.2, 0.21));
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(300);

                RsPathProcedure path = pvPath(s);
                // The old end became an ArcL and a new ArcLEnd follows it, so the seam keeps one
                // start and one end.
                Assert.Equal(new[] { "MoveL", "ArcLStart", "ArcL", "ArcLEnd", "MoveL" }, path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                // The ArcL keeps the old end point at 0.9 m, and the new ArcLEnd lies at the
                // picked 0.95 m.
                pvAssertAt(s, path.Instructions[2], 0.9, -0.2, 0.21);
                pvAssertAt(s, path.Instructions[3], 0.95, -0.2, 0.21);
                // Only x is checked for the depart: it moved along with the seam end, but stays
                // above it in z.
                Assert.Equal(0.95, pvTarget(s, path.Instructions[4]).Transform.GlobalMatrix.Translation.x, 6);
            }
        }

        [Fact]
        public void CreateApproachAndDepartFromTheItemMenuAdds50mmMovesToASeamWithoutThem()
        {
            using (AddInSession s = new AddInSession())
            {
                // The same seam without approach and depart, so the path holds just the two weld
                // instructions.
                ucPathView view = pvCreateSeam(s, false);
                Assert.Equal(new[] { "ArcLStart", "ArcLEnd" }, pvPath(s).Instructions.Cast<RsInstruction>().Select(i => i.Name));

                // Create > Weld instruction, Action instruction, Approach.
                AddInSession.ChooseFromContextMenu(pvItem(view, "ArcLStart"), new System.Drawing.Point(30, 8), Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Return);
                // Create > Weld, Weld instruction, Air, Abs joint, Action, Procedure call, Import section, Depart.
                AddInSession.ChooseFromContextMenu(pvItem(view, "ArcLEnd"), new System.Drawing.Point(30, 8),
                    Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);

                RsPathProcedure path = pvPath(s);
                // The approach comes out as a joint move, the depart as a linear move.
                Assert.Equal(new[] { "MoveJ", "ArcLStart", "ArcLEnd", "MoveL" }, path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                Vector3 start = pvTarget(s, path.Instructions[1]).Transform.GlobalMatrix.Translation;
                Vector3 end = pvTarget(s, path.Instructions[2]).Transform.GlobalMatrix.Translation;
                // 0.05 m is the 50 mm of the test name, measured as a straight distance from the
                // seam start (and, below, from the seam end).
                Assert.Equal(0.05, pvTarget(s, path.Instructions[0]).Transform.GlobalMatrix.Translation.Distance(start), 6);
                Assert.Equal(0.05, pvTarget(s, path.Instructions[3]).Transform.GlobalMatrix.Translation.Distance(end), 6);
            }
        }

        [Fact]
        public void CreateAirMoveAddsAMoveToANewTargetAtTheTypedPosition()
        {
            using (AddInSession s = new AddInSession())
            {
                // An empty path: the new move is the only instruction, so Single below can find
                // it.
                ucPathView view = pvOpenNewPath(s);
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Air_Instruction"));
                ucCreateAirInst page = AddInSession.Page<ucCreateAirInst>();
                // The page's process box chooses the move type; MoveJ here.
                pvChoose(AddInSession.Find<ComboBox>(page, "m_ActiveProcess"), "MoveJ");
                NumericTextBoxArray position = AddInSession.Find<NumericTextBoxArray>(page, "m_PosInput");
                // The three boxes take x, y and z in metres, in global coordinates as checked
                // below.
                position[0].Value = 0.7;
                position[1].Value = 0.1;
                position[2].Value = 0.3;
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(500);

                RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(pvPath(s).Instructions.Single());
                Assert.Equal("MoveJ", move.Name);
                // The command creates exactly one target in the task, and the move's ToPoint names
                // it.
                RsTarget target = s.Task.Targets.Single();
                Assert.Equal(target.Name, move.GetToPointArgument().Value);
                Vector3 at = target.Transform.GlobalMatrix.Translation;
                Assert.Equal(0.7, at.x, 6);
                Assert.Equal(0.1, at.y, 6);
                Assert.Equal(0.3, at.z, 6);
                // The one move plus the one extra control of the item list.
                Assert.Equal(2, view.ActiveView.pnItemList.Controls.Count);
            }
        }

        [Fact]
        public void CreateAbsJointMoveAddsAMoveAbsJToAJointTargetWithTheSliderValues()
        {
            using (AddInSession s = new AddInSession())
            {
                // The returned view is not needed; the result is read from the path.
                pvOpenNewPath(s);
                Assert.True(AddInSession.PathViewCommand("PathView_Create_AbsJoint_Instruction"));
                ucCreateAbsInst page = AddInSession.Page<ucCreateAbsInst>();
                // The sliders show the active angle unit (radians in the host's defaults).
                AddInSession.Find<SliderEx>(page, "m_RobotAxes_0").Value = 0.5;
                // Index 4 is the fifth axis; the other axes are left at the slider defaults.
                AddInSession.Find<SliderEx>(page, "m_RobotAxes_4").Value = -1;
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(300);

                RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(pvPath(s).Instructions.Single());
                Assert.Equal("MoveAbsJ", move.Name);
                // Exactly one joint target is declared, and the MoveAbsJ refers to it by name.
                RsJointTarget joints = s.Task.DataDeclarations.OfType<RsJointTarget>().Single();
                Assert.Equal(joints.Name, move.GetToJointPosArgument().Value);
                // The axis values are compared with the slider values without conversion, which
                // holds while the active unit is radians.
                double[] axes = joints.GetRobotAxes(true).GetAxisValues();
                Assert.Equal(0.5, axes[0], 6);
                Assert.Equal(-1, axes[4], 6);
            }
        }

        [Fact]
        public void CreateActionInstructionInsertsTheChosenInstructionWithTheTypedArgument()
        {
            using (AddInSession s = new AddInSession())
            {
                ucPathView view = pvOpenNewPath(s);
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Action_Instruction"));
                ucCreateActionInst page = AddInSession.Page<ucCreateActionInst>();
                // WaitTime gives the argument panel a single box, the one for Time.
                pvChoose(AddInSession.Find<ComboBox>(page, "m_Instruction"), "WaitTime");
                ComboBox time = AddInSession.Find<Panel>(page, "m_InstArgs").Controls.OfType<ComboBox>().Single();
                // The required Time emptied: OK stays off until a time is typed.
                time.Text = "";
                // With the required argument empty, the page keeps OK disabled.
                Assert.False(AddInSession.Find<Button>(page, "m_OK").Enabled);
                time.Text = "2.5";
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(300);

                RsActionInstruction wait = Assert.IsType<RsActionInstruction>(pvPath(s).Instructions.Single());
                Assert.Equal("WaitTime", wait.Name);
                // The argument is stored as the typed text, not as a number.
                Assert.Equal("2.5", wait.InstructionArguments["Time"].Value);
                Assert.Equal(2, view.ActiveView.pnItemList.Controls.Count);
            }
        }

        [Fact]
        public void CreateProcedureCallCallsTheChosenSetupPath()
        {
            using (AddInSession s = new AddInSession())
            {
                // A part and then a setup path are created before the path is opened, so the call
                // page has a procedure to offer.
                s.ShowMainWindow();
                Assert.True(s.Click("Ribbon_Create_Part"));
                Assert.True(s.Click("Ribbon_Create_SetupPath"));
                // The setup path's name as the tree shows it, under the first node of "Setup
                // procedures".
                string setup = s.Node("Setup procedures").Nodes[0].Text;
                s.OpenPath("Part_1_Pth_1");
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Procedure_Call"));
                ucCreateProcCall page = AddInSession.Page<ucCreateProcCall>();
                // The page lists the one setup path and nothing else, so OK with the default
                // selection calls it.
                Assert.Equal(new object[] { setup }, AddInSession.Find<ComboBox>(page, "m_Instruction").Items.Cast<object>());
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(300);

                RsActionInstruction call = Assert.IsType<RsActionInstruction>(pvPath(s).Instructions.Single());
                // A procedure call is an action instruction named after the called procedure.
                Assert.Equal(setup, call.Name);
            }
        }

        [Fact]
        public void CreateSearchInstructionAddsASearchFromAnImportedSearchDefinition()
        {
            using (AddInSession s = new AddInSession())
            {
                s.ShowMainWindow();
                Assert.True(s.Click("Ribbon_Create_Part"));
                // The file is written to a folder of its own, so its fixed name cannot clash with
                // another run.
                string file = pvTempFile("SearchSeq.xml");
                System.IO.File.WriteAllText(file, cSearchDefinition);
                // The dialog's answer is set up before the menu opens the dialog; the import reads
                // the file written above.
                AddInSession.WhenFileDialogOpens(file);
                s.ChooseFromNodeMenu("Search templates", Keys.Down, Keys.Return); // Import template...
                // The imported template shows up under the definition's node, as the first child
                // of "Search templates".
                Assert.Equal("Edge", s.Node("Search templates").Nodes[0].Nodes[0].Text);

                s.OpenPath("Part_1_Pth_1");
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Search_Instruction"));
                ucCreateSearch page = AddInSession.Page<ucCreateSearch>();
                // Template, search name, search speed (mm/s), search length (m), OK.
                pvChoose(page.Controls.OfType<ComboBox>().Single(), "SearchSeq / Edge");
                page.Controls.OfType<TextBox>().Single().Text = "Seam_A";
                // The speed is typed in mm/s and the length in m, as the comment above gives.
                page.Controls.OfType<NumericTextBox>().ElementAt(0).Value = 15;
                page.Controls.OfType<NumericTextBox>().ElementAt(1).Value = 0.04;
                // The first button on the page is OK.
                page.Controls.OfType<Button>().First().PerformClick();
                AddInSession.Pump(300);

                // The search creates one move and one target, as the air move does.
                RsMoveInstruction search = Assert.IsType<RsMoveInstruction>(pvPath(s).Instructions.Single());
                Assert.Equal("SearchJ", search.Name);
                Assert.Equal(s.Task.Targets.Single().Name, search.GetToPointArgument().Value);
                // The typed name replaces the template's empty string and is stored quoted.
                Assert.Equal("\"Seam_A\"", search.InstructionArguments["SearchName"].Value);
                // The speed is stored as typed, since both the page and the argument use mm/s.
                Assert.Equal("15", search.InstructionArguments["SchSpeed"].Value);
                // 0.04 m typed becomes "40": the length is stored in millimetres, replacing the
                // template's 30.
                Assert.Equal("40", search.InstructionArguments["InitSchL"].Value);
            }
        }

        // A search sequence as a process definition file in the controller's format: a search
        // instruction (it has a search name) and one template for it.
        const string cSearchDefinition = "<ProcessDefinitions>" +
            "<MoveInstructionDescription name='SearchJ' motionType='Joint'><InstructionParameterGroups>" +
            "<Group><Parameter name='ToPoint' dataType='robtarget' pointType='ToPoint'/></Group>" +
            "<Group><Parameter name='SearchName' dataType='string'/></Group>" +
            "<Group><Parameter name='SchSpeed' dataType='num'/></Group>" +
            "<Group><Parameter name='InitSchL' dataType='num'/></Group>" +
            "<Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
            "<Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group>" +
            "<Group optional='true'><Parameter name='WObj' dataType='wobjdata' accessMode='Persistent'/></Group>" +
            "</InstructionParameterGroups></MoveInstructionDescription>" +
            "<ProcessDefinition name='SearchSeq' joint='SearchJ'><ProcessTemplate name='Edge' activeMotionType='Joint'>" +
            "<InstructionTemplate motionType='Joint' name='SearchJ'><Argument name='SearchName' value='\"\"'/><Argument name='SchSpeed' value='20'/>" +
            "<Argument name='InitSchL' value='30'/><Argument name='Speed' value='v100'/><Argument name='Tool' value='tool0'/><Argument name='WObj' value='wobj0'/></InstructionTemplate>" +
            "</ProcessTemplate></ProcessDefinition></ProcessDefinitions>";

        [Fact]
        public void CreateMultiMoveSectionWrapsTheSelectedMovesInSyncMoveOnAndOffWithNewSyncData()
        {
            using (AddInSession s = new AddInSession())
            {
                // The second task is kept to check that the sync data were also made there.
                RsTask second = pvCreateMultiMoveSection(s);

                RsPathProcedure path = pvPath(s);
                // The first move stays outside the section; the last two sit between SyncMoveOn
                // and SyncMoveOff.
                Assert.Equal(new[] { "MoveJ", "SyncMoveOn", "MoveJ", "MoveJ", "SyncMoveOff" }, path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                RsInstruction syncOn = path.Instructions[1];
                string tasks = syncOn.InstructionArguments["TaskList"].Value;
                // TaskList names a data declaration whose initial expression lists both robot
                // tasks.
                RsGenericDataDeclaration taskList = s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>().Single(d => d.Name == tasks);
                Assert.Contains("T_ROB1", taskList.InitialExpression);
                Assert.Contains("T_ROB2", taskList.InitialExpression);
                // The sync data are made in the other task too, and the moves between get ids 10, 20.
                Assert.NotNull(second.DataDeclarations.OfType<RsGenericDataDeclaration>().SingleOrDefault(d => d.Name == tasks));
                // Three new data were made, so the SyncMoveOn and SyncMoveOff ids differ.
                Assert.NotEqual(syncOn.InstructionArguments["SyncID"].Value, path.Instructions[4].InstructionArguments["SyncID"].Value);
                Assert.Equal("10", path.Instructions[2].InstructionArguments["ID"].Value);
                Assert.Equal("20", path.Instructions[3].InstructionArguments["ID"].Value);
            }
        }

        [Fact]
        public void ResequenceMultiMoveNumbersTheMovesOfTheSectionFrom10In10s()
        {
            using (AddInSession s = new AddInSession())
            {
                // Starts from the section built by the helper, with ids 10 and 20.
                pvCreateMultiMoveSection(s);
                // A move added inside the section has no id yet.
                PathItem[] items = UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().ToArray();
                // Index 3 is the second move inside the section; the air move created next goes
                // after it.
                PathItem third = items.Single(i => i.InstructionIndex == 3);
                AddInSession.Click(third, new System.Drawing.Point(8, 8));
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Air_Instruction"));
                // OK with the page defaults; only the move's place matters here.
                AddInSession.Find<Button>(AddInSession.Page<ucCreateAirInst>(), "m_OK").PerformClick();
                AddInSession.Pump(300);
                RsPathProcedure path = pvPath(s);
                // The new MoveJ sits at index 4, still before SyncMoveOff.
                Assert.Equal(new[] { "MoveJ", "SyncMoveOn", "MoveJ", "MoveJ", "MoveJ", "SyncMoveOff" }, path.Instructions.Cast<RsInstruction>().Select(i => i.Name));

                // The section from SyncMoveOn to SyncMoveOff, then Modify > RCS position, RCS
                // rotation, Offset, Stick-out, External axes, Resequence MultiMove.
                items = UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().ToArray();
                AddInSession.Click(items.Single(i => i.InstructionIndex == 1), new System.Drawing.Point(8, 8));
                // Shift+click extends the selection from SyncMoveOn to SyncMoveOff, so the whole
                // section is resequenced.
                AddInSession.Click(items.Single(i => i.InstructionIndex == 5), new System.Drawing.Point(8, 8), 1, 1, Keys.ShiftKey);
                AddInSession.ChooseFromContextMenu(items.Single(i => i.InstructionIndex == 5), new System.Drawing.Point(8, 8),
                    Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);

                // All three moves of the section are numbered again from 10 in steps of 10, not
                // just the new one.
                Assert.Equal(new[] { "10", "20", "30" }, new[] { 2, 3, 4 }.Select(i => path.Instructions[i].InstructionArguments["ID"].Value));
            }
        }

        [Fact]
        public void CheckMultiMoveMakesTheOtherTasksPairOfAFineMoveFine()
        {
            using (AddInSession s = new AddInSession())
            {
                RsTask second = pvCreateMultiMoveSection(s);
                RsPathProcedure path = pvPath(s);
                // The names are in the same order as the page's boxes below: SyncMoveOn's SyncID
                // and TaskList, then SyncMoveOff's SyncID.
                string[] sync = { path.Instructions[1].InstructionArguments["SyncID"].Value, path.Instructions[1].InstructionArguments["TaskList"].Value,
                    path.Instructions[4].InstructionArguments["SyncID"].Value };

                // The same section in T_ROB2: a part made from its robot node, two moves, the section
                // with the sync data the first task made for both.
                TreeNode robot2 = s.Tree.Nodes[1];
                // Clicks inside the node's bounds to select the second robot, so the part is made
                // in its task.
                AddInSession.Click(s.Tree, new System.Drawing.Point(robot2.Bounds.X + 4, robot2.Bounds.Y + 4));
                Assert.True(s.Click("Ribbon_Create_Part"));
                // The path node is the first child of the first node under "Part cycles".
                s.OpenPath(robot2.Nodes.Cast<TreeNode>().Single(n => n.Text == "Part cycles").Nodes[0].Nodes[0]);
                AddInSession.AddAirMoves(new Vector3(0.7, 0.3, 0.3), new Vector3(0.8, 0.3, 0.3));
                PathItem[] items = UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().ToArray();
                // As in the helper, the moves start at items[1]; here both moves are selected.
                AddInSession.Click(items[1], new System.Drawing.Point(8, 8));
                AddInSession.Click(items[2], new System.Drawing.Point(8, 8), 1, 1, Keys.ShiftKey);
                AddInSession.ChooseFromContextMenu(items[2], new System.Drawing.Point(8, 8),
                    Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);
                ucCreateMultiMoveSection page = AddInSession.Page<ucCreateMultiMoveSection>();
                // The SyncMoveOn boxes come before the SyncMoveOff box, matching the order of the
                // sync array.
                ComboBox[] boxes = AddInSession.Find<GroupBox>(page, "m_SyncMoveOn").Controls.OfType<ComboBox>()
                    .Concat(AddInSession.Find<GroupBox>(page, "m_SyncMoveOff").Controls.OfType<ComboBox>()).ToArray();
                for (int i = 0; i < 3; i++)
                {
                    // The box is focused first, as in pvCreateNewData, so the choice is taken for
                    // the argument.
                    boxes[i].Focus();
                    // The names the first task already made are chosen, not new data, so both
                    // sections share the same sync data.
                    boxes[i].SelectedItem = sync[i];
                }
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(300);
                // The second task's path carries the same name as the first task's.
                RsPathProcedure path2 = second.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Part_1_Pth_1");
                Assert.Equal(new[] { "SyncMoveOn", "MoveJ", "MoveJ", "SyncMoveOff" }, path2.Instructions.Cast<RsInstruction>().Select(i => i.Name));

                // Back in T_ROB1: its first move of the section made fine (T_ROB2's pair is not), the
                // section, then Modify > RCS position, RCS rotation, Offset, Stick-out, External axes,
                // Resequence MultiMove, Check MultiMove.
                Assert.Equal("z50", path2.Instructions[1].InstructionArguments["Zone"].Value);
                // The zone is set straight on the argument of the first move of T_ROB1's section.
                path.Instructions[2].InstructionArguments["Zone"].Value = "fine";
                // T_ROB1's list is looked up by task name, since the active view now shows
                // T_ROB2's path.
                PathItem[] items1 = UIManager.PathView.Controls.OfType<ItemListView>().First(v => v.TaskName == "T_ROB1").pnItemList.Controls.OfType<PathItem>().ToArray();
                AddInSession.Click(items1.Single(i => i.InstructionIndex == 1), new System.Drawing.Point(8, 8));
                AddInSession.Click(items1.Single(i => i.InstructionIndex == 4), new System.Drawing.Point(8, 8), 1, 1, Keys.ShiftKey);
                AddInSession.ChooseFromContextMenu(items1.Single(i => i.InstructionIndex == 4), new System.Drawing.Point(8, 8),
                    Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);

                // Check MultiMove carried the fine zone over to T_ROB2's move at the same place in
                // its section.
                Assert.Equal("fine", path2.Instructions[1].InstructionArguments["Zone"].Value);
            }
        }

        /// <summary>
        /// A station with a second robot task, and a path of three air moves in T_ROB1 whose last two
        /// are made a MultiMove section (selected, then Modify > Air to weld, RCS position, RCS
        /// rotation, Offset, Stick-out, External axes, Create MultiMove) with new sync data.
        /// </summary>
        static RsTask pvCreateMultiMoveSection(AddInSession s)
        {
            // Shows the window, adds the second robot task, creates a part and opens its path. It
            // adds three air moves, then selects the last two and makes them a section. The three
            // sync data are created through pvCreateNewData.
            s.ShowMainWindow();
            // Returned so that callers can check the data and paths made in the second task.
            RsTask second = s.AddSecondRobotTask();
            Assert.True(s.Click("Ribbon_Create_Part"));
            s.OpenPath("Part_1_Pth_1");
            AddInSession.AddAirMoves(new Vector3(0.7, 0.1, 0.3), new Vector3(0.8, 0.1, 0.3), new Vector3(0.8, -0.1, 0.3));
            PathItem[] items = UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().ToArray();
            // A click and then a Shift+click select items[2] to items[3], the last two of the
            // three moves.
            AddInSession.Click(items[2], new System.Drawing.Point(8, 8));
            AddInSession.Click(items[3], new System.Drawing.Point(8, 8), 1, 1, Keys.ShiftKey);
            AddInSession.ChooseFromContextMenu(items[3], new System.Drawing.Point(8, 8),
                Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);
            ucCreateMultiMoveSection page = AddInSession.Page<ucCreateMultiMoveSection>();
            // The SyncMoveOn group holds two boxes, SyncID and TaskList in that order; the
            // SyncMoveOff group holds one.
            ComboBox[] on = AddInSession.Find<GroupBox>(page, "m_SyncMoveOn").Controls.OfType<ComboBox>().ToArray();
            ComboBox off = AddInSession.Find<GroupBox>(page, "m_SyncMoveOff").Controls.OfType<ComboBox>().Single();
            pvCreateNewData(on[0]);   // SyncID
            pvCreateNewData(on[1]);   // TaskList
            pvCreateNewData(off);     // SyncID
            AddInSession.Find<Button>(page, "m_OK").PerformClick();
            AddInSession.Pump(300);
            return second;
        }

        /// <summary>
        /// Chooses "Create new..." in an argument's box (clicked into first) and OKs the data page,
        /// with the data made in the second task too. The new data is then chosen again from the
        /// box: here the box has lost the keyboard to the closed page, so the first choice is not
        /// taken for the argument.
        /// </summary>
        static string pvCreateNewData(ComboBox box)
        {
            // Sets up the handler before the selection, since choosing "Create new..." opens the
            // data window during the selection itself. The handler checks T_ROB2 so that the data
            // are declared in both tasks, and then presses OK.
            AddInSession.WhenWindowOpens(form =>
            {
                CheckBox other = AddInSession.Find<GroupBox>(form, "m_grTaskList").Controls.OfType<CheckBox>().First(c => c.Text.Contains("T_ROB2"));
                other.Checked = true;
                AddInSession.Find<Button>(form, "m_OK").PerformClick();
            });
            box.Focus();
            box.SelectedItem = "Create new...";
            // Lets the data window open, run the handler and close.
            AddInSession.Pump(300);
            // After the window closes, the box shows the new data's name.
            string name = box.Text;
            box.Focus();
            // Moving to index 0 first makes choosing the name a real change of selection, so the
            // box takes it even if the name was already selected.
            box.SelectedIndex = 0;
            box.SelectedItem = name;
            return name;
        }

        /// <summary>
        /// A straight seam along the plate's front top edge, from 0.7 to 0.9 m in x, made with the
        /// weld page ("One linear": start, end, base plate), with or without approach and depart.
        /// </summary>
        static ucPathView pvCreateSeam(AddInSession s, bool approachAndDepart)
        {
            s.ShowMainWindow();
            Assert.True(s.Click("Ribbon_Create_Part"));
            // The default process template gives the weld page a process to create the seam with.
            s.AddDefaultProcessTemplate();
            ucPathView view = s.OpenPath("Part_1_Pth_1");
            Assert.True(AddInSession.PathViewCommand("PathView_Create_Weld"));
            ucAddWeld page = AddInSession.Page<ucAddWeld>();
            // Approach and depart are both on or both off, as the flag says.
            AddInSession.Find<CheckBox>(page, "m_AddApproach").Checked = approachAndDepart;
            AddInSession.Find<CheckBox>(page, "m_AddDepart").Checked = approachAndDepart;
            // Both edge picks lie on the edge from x 0.6 to 1 m that pvFrontEdge finds, at y -0.2
            // and the plate's top height 0.21.
            GraphicPicker.RaisePick(pvFrontEdge(s), new Vector3(0.7, -0.2, 0.21));
            GraphicPicker.RaisePick(pvFrontEdge(s), new Vector3(0.9, -0.2, 0.21));
            // The base plate pick is on the top face at the plate's middle in y.
            GraphicPicker.RaisePick(pvTopFace(s), new Vector3(0.8, 0, 0.21));
            AddInSession.Find<Button>(page, "m_OK").PerformClick();
            AddInSession.Pump(300);
            return view;
        }

        static Face pvTopFace(AddInSession s)
        {
            // Finds the face whose surface at (0.8, 0, 0.21) has a foot point at z 0.21 and a
            // normal pointing up within 0.99. First throws if no face matches.
            return s.Plate.Bodies[0].Shells[0].Faces.First(f =>
            {
                Vector3 at, normal;
                return f.GetNormalToSurface(new Vector3(0.8, 0, 0.21), out at, out normal) && normal.z > 0.99 && System.Math.Abs(at.z - 0.21) < 1e-9;
            });
        }

        static Edge pvFrontEdge(AddInSession s)
        {
            // Walks faces, loops and coedges to their edges, so an edge shared by two faces is
            // seen twice; First takes the first match. The match needs the start at x 0.6 and the
            // end at x 1, so the edge must run in that direction.
            return s.Plate.Bodies[0].Shells[0].Faces.SelectMany(f => f.Loops).SelectMany(l => l.Coedges).Select(c => c.Edge)
                .First(e => e.StartVertex.Position.Distance(new Vector3(0.6, -0.2, 0.21)) < 1e-9 && e.EndVertex.Position.Distance(new Vector3(1, -0.2, 0.21)) < 1e-9);
        }

        /// <summary>The item of the open path that shows the first instruction of that name.</summary>
        static PathItem pvItem(ucPathView view, string instruction)
        {
            // A negative InstructionIndex marks an item that shows no instruction; IsMotionInst
            // keeps only move items.
            return view.ActiveView.pnItemList.Controls.OfType<PathItem>().First(i => i.InstructionIndex >= 0 && i.IsMotionInst
                && i.PathProcedure.Instructions[i.InstructionIndex].Name == instruction);
        }

        static RsTarget pvTarget(AddInSession s, RsInstruction move)
        {
            // The cast throws for an action instruction; a move's ToPoint argument holds the
            // target's robtarget name.
            string name = ((RsMoveInstruction)move).GetToPointArgument().Value;
            // Single throws if no target, or more than one, has that name.
            return s.Task.Targets.Cast<RsTarget>().Single(t => t.RobTarget.Name == name);
        }

        static void pvAssertAt(AddInSession s, RsInstruction move, double x, double y, double z)
        {
            Vector3 at = pvTarget(s, move).Transform.GlobalMatrix.Translation;
            // Each coordinate is compared to 6 decimal places, that is to a micrometre in metres.
            Assert.Equal(x, at.x, 6);
            Assert.Equal(y, at.y, 6);
            Assert.Equal(z, at.z, 6);
        }

        static ucPathView pvOpenNewPath(AddInSession s)
        {
            // A part created from the ribbon gives the path Part_1_Pth_1, which starts empty.
            s.ShowMainWindow();
            Assert.True(s.Click("Ribbon_Create_Part"));
            return s.OpenPath("Part_1_Pth_1");
        }

        /// <summary>A file name in a new folder of its own under the temp folder.</summary>
        static string pvTempFile(string name)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets a new folder
            // name.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ProcessPac_" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            return System.IO.Path.Combine(dir, name);
        }

        static void pvChoose(ComboBox box, string text)
        {
            // Items are matched by their text; with no match FindIndex gives -1, and the box is
            // left with no selection.
            box.SelectedIndex = box.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == text);
        }

        static RsPathProcedure pvPath(AddInSession s)
        {
            // The path is looked up in the session's task, and First throws if no path has this
            // name.
            return s.Task.PathProcedures.First(p => p.Name == "Part_1_Pth_1");
        }
    }
}
