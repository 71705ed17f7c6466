/*
 * Tests that drive the data manager and the new-data page through their WinForms controls, each
 * looked up by name with Find. Each test works on the station task of an AddInSession: it adds
 * pose or menudata declarations to the task, opens the manager from the ribbon with
 * OpenDataManager, then selects tree nodes, types into component boxes and clicks buttons. The
 * assertions check the task's declarations, the virtual controller's module text or the colours of
 * the tree nodes. Dialog answers are registered with AddInSession.WhenDialogOpens before the click
 * that opens the modal dialog, because the click does not return until the dialog closes. Tests
 * that need the manager on screen wrap their work in OnScreen, whose returned object hides the
 * main window again.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.TreeViewUserControls;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 32-33: the data manager, and creating new generic data.</summary>
    public class DataManagerJobsTests
    {
        /// <summary>
        /// Edits one component of a pose, writes it to the station with OK, syncs it to the
        /// controller, then discards an unsaved edit by reloading the station value.
        /// </summary>
        [Fact]
        public void DataManagerAppliesAnEditToTheStationSyncsItToTheVcAndTakesTheVcValueBack()
        {
            // The usings dispose in reverse order, so the main window is hidden before the session
            // is disposed.
            using (AddInSession s = new AddInSession())
            using (OnScreen())
            {
                RsGenericDataDeclaration data = AddPose(s, "peOffset", "[[1,2,3],[1,0,0,0]]");
                ucEditGenDataList manager = OpenDataManager(s);

                TreeView list = Find<TreeView>(manager, "m_GenDataList");
                // Only one pose is declared, so the pose category node must have exactly one
                // child; Single throws if there are none or several.
                TreeNode node = list.Nodes.Cast<TreeNode>().Single(n => n.Text == "pose").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("peOffset", node.Text);
                list.SelectedNode = node;
                // Row 2 is the third number of the pose, the translation's z. Setting it to 30
                // turns [[1,2,3],...] into [[1,2,30],...] once OK writes it back to the
                // declaration.
                ValueBox(manager, 2).Text = "30";
                Find<Button>(manager, "m_OK").PerformClick();
                Assert.Equal("[[1,2,30],[1,0,0,0]]", data.InitialExpression);

                Find<Button>(manager, "m_SyncToVC").PerformClick();
                // Spaces are removed so the check ignores how the saved module spaces its
                // declaration.
                Assert.Contains("peOffset:=[[1,2,30],[1,0,0,0]];", VcModuleText(s, "ProcessData").Replace(" ", ""));

                // The value 99 is typed but not confirmed with OK. After the update button the box
                // shows 30 again, the value written and synced above, so the unsaved edit is
                // dropped.
                ValueBox(manager, 2).Text = "99";
                Find<Button>(manager, "m_UpdateToStnData").PerformClick();
                Assert.Equal("30", ValueBox(manager, 2).Text);
            }
        }

        /// <summary>
        /// peUsed is referenced by an instruction in the part's path and peSpare by nothing; both
        /// deletions go through a confirmation dialog.
        /// </summary>
        [Fact]
        public void DeletingDataAsksFirstAndRemovesItFromTheStation()
        {
            using (AddInSession s = new AddInSession())
            using (OnScreen())
            {
                RsGenericDataDeclaration used = AddPose(s, "peUsed", "[[1,2,3],[1,0,0,0]]");
                AddPose(s, "peSpare", "[[0,0,0],[1,0,0,0]]");
                // Declares a PDispSet action instruction whose pose parameter DispFrame is set to
                // peUsed by the Default template, so the instruction added below refers to peUsed.
                s.Task.ImportProcessDefinitions(System.Xml.XmlReader.Create(new StringReader("<ProcessDefinitions><ActionInstructionDescription name='PDispSet'>" +
                    "<InstructionParameterGroups><Group><Parameter name='DispFrame' dataType='pose'/></Group></InstructionParameterGroups>" +
                    "<InstructionTemplate name='Default'><Argument name='DispFrame' value='peUsed'/></InstructionTemplate></ActionInstructionDescription></ProcessDefinitions>")));
                // Creating a part gives the path procedure Part_1_Pth_1 that the instruction is
                // added to.
                Assert.True(s.Click("Ribbon_Create_Part"));
                s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Part_1_Pth_1").Instructions.Add(new RsActionInstruction(s.Task, "PDispSet", "Default"));
                ucEditGenDataList manager = OpenDataManager(s);
                TreeView list = Find<TreeView>(manager, "m_GenDataList");
                TreeNode poses = list.Nodes.Cast<TreeNode>().Single(n => n.Text == "pose");

                list.SelectedNode = poses.Nodes.Cast<TreeNode>().Single(n => n.Text == "peUsed");
                // Cancel at the confirmation leaves the declaration in the task.
                AddInSession.WhenDialogOpens(null, DialogResult.Cancel);
                Find<Button>(manager, "m_btnDeleteData").PerformClick();
                Assert.Contains(used, s.Task.DataDeclarations.Cast<RsDataDeclaration>());

                list.SelectedNode = poses.Nodes.Cast<TreeNode>().Single(n => n.Text == "peSpare");
                // OK at the confirmation deletes peSpare from both the task and the tree.
                AddInSession.WhenDialogOpens(null, DialogResult.OK);
                Find<Button>(manager, "m_btnDeleteData").PerformClick();
                Assert.DoesNotContain(s.Task.DataDeclarations.Cast<RsDataDeclaration>(), d => d.Name == "peSpare");
                // The pose node is the same object taken before the deletes, so this also checks
                // that the tree node was removed in place.
                Assert.Equal(new[] { "peUsed" }, poses.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        /// <summary>
        /// One menudata declaration names a path that does not exist and is expected in red; the
        /// other names the part's real path and is not.
        /// </summary>
        [Fact]
        public void MenuDataOfNoPathStaysRedInTheDataManagerList()
        {
            using (AddInSession s = new AddInSession())
            using (OnScreen())
            {
                Assert.True(s.Click("Ribbon_Create_Part"));
                // The names are "md" plus the first four letters of the path: "Gone" gives mdGone
                // and "Part_1_Pth_1" gives mdPart.
                foreach (string path in new[] { "Gone", "Part_1_Pth_1" })
                    s.Task.DataDeclarations.Add(new RsGenericDataDeclaration("md" + path.Substring(0, 4), "menudata") { InitialExpression = new GenericData.MenuData { PathProcName = path, Type = 1 }.ToString(), ModuleName = "ProcessData" });
                ucEditGenDataList manager = OpenDataManager(s);
                TreeView list = Find<TreeView>(manager, "m_GenDataList");
                TreeNode[] menus = list.Nodes.Cast<TreeNode>().Single(n => n.Text == "menudata").Nodes.Cast<TreeNode>().ToArray();
                TreeNode gone = menus.Single(n => n.Text == "mdGone"), part = menus.Single(n => n.Text == "mdPart");
                Assert.Equal(System.Drawing.Color.Red, gone.ForeColor);
                Assert.NotEqual(System.Drawing.Color.Red, part.ForeColor);

                // Selecting the red node and then moving away from it must leave it red.
                list.SelectedNode = gone;
                list.SelectedNode = part;
                Assert.Equal(System.Drawing.Color.Red, gone.ForeColor);
            }
        }

        /// <summary>
        /// The page is shown in an FrmBase dialog that the handler fills and confirms. CreateData
        /// then declares the data with the pose default [[0,0,0],[1,0,0,0]] and the chosen storage.
        /// </summary>
        [Fact]
        public void CreatingNewDataDeclaresItInTheTaskWithTheChosenNameAndStorage()
        {
            using (AddInSession s = new AddInSession())
            {
                GenericData.ucCreateGenData page = NewDataPage(s, "pose");
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbDataName").Text = "peFixture";
                    Find<ComboBox>(form, "m_cmbStorageType").SelectedItem = RapidStorageType.TASK_PERS;
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, new PathViews.FrmBase(page, page.ControlHeaderText, true, false, true).ShowDialog(UIEnvironment.MainWindow));

                // The dialog only collects the input; the declaration appears in the task only
                // once CreateData runs.
                Assert.True(page.CreateData());
                RsGenericDataDeclaration data = s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>().Single(d => d.Name == "peFixture");
                Assert.Equal("pose", data.DataType);
                Assert.Equal("[[0,0,0],[1,0,0,0]]", data.InitialExpression);
                Assert.Equal(RapidStorageType.TASK_PERS, data.StorageType);
            }
        }

        /// <summary>
        /// For each type the name starts with a digit ("1pose", "1tasks"). Each CreateData call is
        /// expected to fail and to show one message.
        /// </summary>
        [Fact]
        public void CreatingNewDataRefusesAnInvalidNameAndATaskListOfOneTask()
        {
            using (AddInSession s = new AddInSession())
            {
                foreach (string type in new[] { "pose", "tasks" })
                {
                    GenericData.ucCreateGenData page = NewDataPage(s, type);
                    AddInSession.WhenDialogOpens(form =>
                    {
                        Find<TextBox>(form, "m_tbDataName").Text = "1" + type;
                        Find<Button>(form, "m_OK").PerformClick();
                    });
                    // The result of ShowDialog is not checked here; only the refusal by CreateData
                    // is.
                    new PathViews.FrmBase(page, page.ControlHeaderText, true, false, true).ShowDialog(UIEnvironment.MainWindow);
                    bool told = false;
                    // Registered after the page dialog has closed, so this handler catches the
                    // message box that CreateData shows and records that it appeared.
                    AddInSession.WhenDialogOpens(box => told = true, DialogResult.OK);
                    Assert.False(page.CreateData());
                    Assert.True(told);
                }
                // Neither refused name reached the task.
                Assert.DoesNotContain(s.Task.DataDeclarations.Cast<RsDataDeclaration>(), d => d.Name.StartsWith("1"));
            }
        }

        /// <summary>The page a "New..." entry of an instruction argument of this type opens.</summary>
        private static GenericData.ucCreateGenData NewDataPage(AddInSession s, string type)
        {
            // Only the data type string varies between calls; it decides which kind of data the
            // page creates.
            ppSupport.PpInstructionArgumentData argument = new ppSupport.PpInstructionArgumentData(0, true, 0, "Arg", type, false, true,
                ParameterAccessMode.Input, 0, 1, 0, true, string.Empty, RsPointType.NotApplicable);
            return new GenericData.ucCreateGenData(s.Task, "Create new", argument, string.Empty, System.Drawing.Point.Empty);
        }

        /// <summary>Shows the host's main window for the test, as the user sees it.</summary>
        private static System.IDisposable OnScreen()
        {
            UIEnvironment.MainWindow.Show();
            // DoEvents processes the pending show messages before the test goes on.
            Application.DoEvents();
            return new Hide();
        }

        private sealed class Hide : System.IDisposable
        {
            public void Dispose()
            {
                UIEnvironment.MainWindow.Hide();
            }
        }

        private static RsGenericDataDeclaration AddPose(AddInSession s, string name, string value)
        {
            RsGenericDataDeclaration data = new RsGenericDataDeclaration(name, "pose") { InitialExpression = value, ModuleName = "ProcessData" };
            s.Task.DataDeclarations.Add(data);
            return data;
        }

        /// <summary>Opens the data manager of the task from the ribbon, with the robot node selected.</summary>
        private static ucEditGenDataList OpenDataManager(AddInSession s)
        {
            // The first tree node is selected so that the ribbon command opens the manager for
            // this task.
            s.Tree.SelectedNode = s.Tree.Nodes[0];
            Assert.True(s.Click("Ribbon_Task_DM"));
            // DoEvents lets the manager open before its Instance is read.
            Application.DoEvents();
            return ucEditGenDataList.Instance;
        }

        /// <summary>The editor's text box for the station value of this component row.</summary>
        private static TextBox ValueBox(ucEditGenDataList manager, int row)
        {
            // Each component box carries its row number in Tag; the cast throws if a text box in
            // the panel has no int Tag, and Single requires exactly one match.
            return Find<Panel>(manager, "m_pnDataComponentList").Controls.OfType<TextBox>().Single(t => (int)t.Tag == row);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches child controls at every depth; Single throws if the name is missing or used
            // more than once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static string VcModuleText(AddInSession s, string module)
        {
            // Saves the module from the first virtual controller's task of the same name into a
            // ModulesRead folder under the system path, which is created if missing. It then
            // returns the text of module.mod.
            string folder = Path.Combine(s.Controller.SystemPath, "ModulesRead");
            Directory.CreateDirectory(folder);
            MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTask(s.Task.Name).GetModule(module).SaveToFile(folder);
            return File.ReadAllText(Path.Combine(folder, module + ".mod"));
        }
    }
}
