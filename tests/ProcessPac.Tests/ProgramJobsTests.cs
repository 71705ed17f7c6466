/*
 * Tests drive the ProcessPac add-in through an AddInSession, clicking ribbon buttons and tree
 * context menus, then checking the path view, the station task and the first virtual controller.
 * Most tests start from CreatePartWithMove, which adds Part_1 with one linear move. VcModuleText
 * reads a module back from the controller by saving it to disk and reading the file. The path view
 * window and the controller list are reached through static fields on MainClass. Each test
 * disposes its session at the end of its using block.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.PathViews;
using ProcessPac.TreeViewNodeData;
using ProcessPac.ppUserControls;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 26-31: open and close paths, sync the program to the VC, save it, load an empty one, reset the entry point.</summary>
    public class ProgramJobsTests
    {
        [Fact]
        public void OpeningAPathListsItsInstructionsInThePathView()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithMove(s);
                TreeNode path = s.Node("Part_1_Pth_1");

                s.ClickMenu(path, "Open path");

                // IsType fails unless the tool window's control is exactly a ucPathView, and
                // returns it already cast.
                ucPathView view = Assert.IsType<ucPathView>(MainClass.m_PathViewToolWindow.Control);
                Assert.True(MainClass.m_PathViewToolWindow.Visible);
                Assert.True(view.ActiveView.PathIsOpen("Part_1_Pth_1"));
                Assert.Contains(view.ActiveView.pnItemList.Controls.OfType<PathItem>(), i => i.ItemName.Contains("Target_10"));
                Assert.True(((NodePath)path.Tag).PathIsOpen);
                // Equal on the sequence checks the whole menu, so an open path must offer only
                // "Close path".
                Assert.Equal(new[] { "Close path" }, s.RightClick(path).Cast<MenuItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void ClosingAnOpenPathEmptiesThePathView()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithMove(s);
                TreeNode path = s.Node("Part_1_Pth_1");
                s.ClickMenu(path, "Open path");
                ucPathView view = (ucPathView)MainClass.m_PathViewToolWindow.Control;

                s.ClickMenu(path, "Close path");

                // Passes when there is no active view at all or when the view has no open nodes
                // left.
                Assert.False(view.ActiveView != null && view.ActiveView.HasOpenNodes);
                Assert.False(((NodePath)path.Tag).PathIsOpen);
                Assert.Contains("Open path", s.RightClick(path).Cast<MenuItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void SynchronisingAPartWritesItsProceduresAndTargetsToTheVcModule()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithMove(s);

                s.ClickMenu(s.Node("Part_1"), "Synchronize to Virtual Controller...");

                string text = VcModuleText(s, "mPart_1");
                // CreatePartWithMove sets the translation to 0.1, 0.05, 0.01, and the module must
                // show 100, 50, 10, which is a factor of 1000. The orientation [1,0,0,0] is the
                // identity quaternion.
                Assert.Contains("robtarget Target_10:=[[100,50,10],[1,0,0,0]", text);
                Assert.Contains("PROC Part_1_Pth_1()", text);
                Assert.Contains(@"MoveL Target_10, v1000, z50, tWeldGun\WObj:=wobjPlate;", text);
                // \s+ lets any whitespace, including line breaks, separate the part procedure's
                // header from its call to the path procedure.
                Assert.Matches(@"PROC Part_1\(\)\s+Part_1_Pth_1;", text);
            }
        }

        [Fact]
        public void SynchronisingTheRobotWritesEveryPartOfTheTaskToTheVc()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithMove(s);
                // A second click creates Part_2 with no moves. Only its procedure call is checked.
                Assert.True(s.Click("Ribbon_Create_Part"));

                // The first tree node is the robot, so this synchronises every part at once rather
                // than one.
                s.ClickMenu(s.Tree.Nodes[0], "Synchronize to Virtual Controller...");

                string part1 = VcModuleText(s, "mPart_1");
                Assert.Contains(@"MoveL Target_10, v1000, z50, tWeldGun\WObj:=wobjPlate;", part1);
                Assert.Matches(@"PROC Part_1\(\)\s+Part_1_Pth_1;", part1);
                Assert.Matches(@"PROC Part_2\(\)\s+Part_2_Pth_1;", VcModuleText(s, "mPart_2"));
            }
        }

        [Fact]
        public void SavingTheProgramWritesEachTaskProgramToTheControllerHome()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithMove(s);
                s.ClickMenu(s.Node("Part_1"), "Synchronize to Virtual Controller...");

                Assert.True(s.Click("Ribbon_VC_SaveProgram"));

                // The saved program must go to HOME under a folder named after the program. The
                // .pgf there lists the module files.
                string folder = Path.Combine(s.Controller.SystemPath, "HOME", "Cell_T_ROB1");
                Assert.Contains("<Module>mPart_1.mod</Module>", File.ReadAllText(Path.Combine(folder, "Cell_T_ROB1.pgf")));
                Assert.Contains("PROC main()", File.ReadAllText(Path.Combine(folder, "mMain.mod")));
                Assert.Contains("PROC Part_1_Pth_1()", File.ReadAllText(Path.Combine(folder, "mPart_1.mod")));
            }
        }

        [Fact]
        public void SavingTheProgramAsWritesItToTheChosenFolder()
        {
            using (AddInSession s = new AddInSession())
            {
                // The folder has to exist so that the dialog handler can find a node with its
                // name.
                string folder = Path.Combine(s.Controller.SystemPath, "Backup");
                Directory.CreateDirectory(folder);

                // The handler is registered before the click because the dialog opens during the
                // click.
                WhenFolderDialogOpens(folder);
                Assert.True(s.Click("Ribbon_VC_SaveAsProgram"));

                Assert.True(File.Exists(Path.Combine(folder, "Cell_T_ROB1.pgf")));
                Assert.Contains("PROC main()", File.ReadAllText(Path.Combine(folder, "mMain.mod")));
            }
        }

        [Fact]
        public void LoadingAnEmptyProgramReplacesTheTaskProgramInTheVc()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithMove(s);
                s.ClickMenu(s.Node("Part_1"), "Synchronize to Virtual Controller...");
                s.Tree.SelectedNode = s.Tree.Nodes[0];

                // Gives Yes as the answer to the next dialog, which the following click opens.
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                Assert.True(s.Click("Ribbon_VC_EmptyVC"));

                ABB.Robotics.Controllers.RapidDomain.Task vcTask = VcTask(s);
                // Equal also checks the order of the modules, and mPart_1 must no longer be
                // present.
                Assert.Equal(new[] { "BASE", "mMain", "CalibData", "ProcessData" }, vcTask.GetModules().Select(m => m.Name));
                Assert.Matches(@"PROC main\(\)", VcModuleText(s, "mMain"));
                Assert.Equal("Cell_T_ROB1", vcTask.ProgramName);
                Assert.Equal("main", vcTask.EntryPoint);
            }
        }

        [Fact]
        public void SettingTheEntryPointToMainRemovesTheSimulationModule()
        {
            using (AddInSession s = new AddInSession())
            {
                TreeNode robot = s.Tree.Nodes[0];
                // With the default entry point, the menu item must not be offered.
                Assert.DoesNotContain("Set entry point to main...", s.RightClick(robot).Cast<MenuItem>().Select(i => i.Text));
                string file = Path.Combine(s.Controller.SystemPath, "HOME", "mPpTempSim.mod");
                // A minimal RAPID module with one empty procedure, written into HOME so it can be
                // loaded.
                File.WriteAllText(file, "MODULE mPpTempSim\r\n  PROC PpTempSim()\r\n  ENDPROC\r\nENDMODULE\r\n");
                ABB.Robotics.Controllers.Controller vc = MainClass.myVc.RsVirtControllers.List[0].VirtController;
                // The controller needs mastership to load a module. Disposing the request releases
                // it.
                using (ABB.Robotics.Controllers.Mastership.Request(vc))
                    VcTask(s).LoadModuleFromFile(file, ABB.Robotics.Controllers.RapidDomain.RapidLoadMode.Add);
                // A non-main entry point is what should make the menu item appear.
                s.Task.EntryPoint = "PpTempSim";

                s.ClickMenu(robot, "Set entry point to main...");

                Assert.Equal("main", s.Task.EntryPoint);
                // The command must unload the module as well as reset the entry point.
                Assert.Null(VcTask(s).GetModule("mPpTempSim"));
            }
        }

        /// <summary>Answers the next folder dialog as a user does: opens the folders down to this one in its tree and presses OK.</summary>
        private static void WhenFolderDialogOpens(string folder)
        {
            // Single and First throw if a node is missing, so a wrong folder fails the test inside
            // the handler.
            AddInSession.WhenDialogOpens(form =>
            {
                TreeView tree = form.Controls.OfType<TreeView>().Single();
                // The tree's first root holds "My Computer" among its children.
                TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "My Computer");
                node.Expand();
                // The node tagged "/" is the file system root. The folder is split on '/' with
                // empty parts dropped, so "/x/Backup" walks x and then Backup.
                node = node.Nodes.Cast<TreeNode>().First(n => (n.Tag as string) == "/");
                foreach (string part in folder.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    // Each level is expanded before its children are searched.
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == part);
                }
                tree.SelectedNode = node;
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        private static ABB.Robotics.Controllers.RapidDomain.Task VcTask(AddInSession s)
        {
            // Uses the first virtual controller and the controller task with the same name as the
            // station task.
            return MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTask(s.Task.Name);
        }

        private static string VcModuleText(AddInSession s, string module)
        {
            ABB.Robotics.Controllers.RapidDomain.Module m = VcTask(s).GetModule(module);
            // Fails with a readable message instead of a null reference when the module is absent.
            Assert.True(m != null, "No module " + module + " in the VC");
            // The text is obtained by saving the module into ModulesRead and reading back the file
            // named module + ".mod".
            string folder = Path.Combine(s.Controller.SystemPath, "ModulesRead");
            Directory.CreateDirectory(folder);
            m.SaveToFile(folder);
            return File.ReadAllText(Path.Combine(folder, module + ".mod"));
        }

        /// <summary>Creates part Part_1 (ribbon) and puts a MoveL to a new target Target_10 in its path Part_1_Pth_1.</summary>
        private static RsPathProcedure CreatePartWithMove(AddInSession s)
        {
            // Creating a part also creates its path Part_1_Pth_1. Single fails if that path is
            // missing or appears twice.
            Assert.True(s.Click("Ribbon_Create_Part"));
            RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Part_1_Pth_1");
            RsRobTarget robTarget = new RsRobTarget { Name = "Target_10", ModuleName = "mPart_1" };
            robTarget.Frame.Translation = new Vector3(0.1, 0.05, 0.01);
            s.Task.DataDeclarations.Add(robTarget);
            // Binds the robtarget to the session's work object so that it exists as a station
            // target.
            s.Task.Targets.Add(new RsTarget(s.WorkObject, robTarget));
            // Synchronising turns this into MoveL Target_10, v1000, z50, tWeldGun\WObj:=wobjPlate,
            // as the sync tests check.
            path.Instructions.Add(new RsMoveInstruction(s.Task, "Move", "Default", MotionType.Linear, "wobjPlate", "Target_10", "tWeldGun"));
            return path;
        }
    }
}
