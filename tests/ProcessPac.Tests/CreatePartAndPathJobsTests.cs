/*
 * Exercises the ProcessPac add-in through an AddInSession, disposed at the end of each test. A
 * test clicks ribbon commands by id and checks the outcome in the add-in's tree view and in the
 * task's path procedures, data declarations and targets. Any dialog a command opens is filled by a
 * handler registered with AddInSession.WhenDialogOpens before the click. The helpers find controls
 * by name or by walking the control tree, and find tree lists by node type. For the Path From Edge
 * tool they pick edges of the plate's top face through GraphicPicker.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;
using ProcessPac.ppSupport;
using ProcessPac.TreeViewNodeData;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 11-14: create a part program, a process path, setup/service paths and a path from picked edges.</summary>
    public class CreatePartAndPathJobsTests
    {
        /// <summary>
        /// With no settings dialog, the part gets the default name Part_1 and one path, and both
        /// procedures are put in a module named after the part.
        /// </summary>
        [Fact]
        public void CreatePartFromTheRibbonAddsThePartWithItsFirstPathInItsOwnModule()
        {
            using (AddInSession s = new AddInSession())
            {
                // The tests treat Click's result as whether the command was offered and run; the
                // setup path test relies on it being false.
                Assert.True(s.Click("Ribbon_Create_Part"));

                // Single fails the test unless the part list holds exactly one node.
                TreeNode part = Node(s, eNodeType.PartCycles).Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Part_1", part.Text);
                Assert.Equal(new[] { "Part_1_Pth_1" }, part.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("mPart_1", Proc(s, "Part_1").ModuleName);
                Assert.Equal("mPart_1", Proc(s, "Part_1_Pth_1").ModuleName);
                Assert.Same(part, s.Tree.SelectedNode);
            }
        }

        [Fact]
        public void CreatePartWithSettingsTakesTheNameAndInlineFlagsGivenInTheDialog()
        {
            using (AddInSession s = new AddInSession())
            {
                // The handler is registered before the click because the dialog opens during the
                // click. It fills the name, ticks both flags and presses OK.
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbPartName").Text = "Bracket";
                    Find<CheckBox>(form, "m_ckbOverrideTaskProperties").Checked = true;
                    Find<CheckBox>(form, "m_ckbAirAsInline").Checked = true;
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreatePartWithSettings"));

                TreeNode part = Node(s, eNodeType.PartCycles).Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Bracket", part.Text);
                Assert.Equal("Bracket_Pth_1", part.Nodes[0].Text);
                Assert.Equal("mBracket", Proc(s, "Bracket_Pth_1").ModuleName);
                // The dialog's check boxes are kept as attributes on the part's procedure, so they
                // are read back with ObjAttributes rather than from the tree.
                Assert.True(ObjAttributes.ReadBool(Proc(s, "Bracket"), "isOverriden"));
                Assert.True(ObjAttributes.ReadBool(Proc(s, "Bracket"), "isAirJointAsInline"));
            }
        }

        [Fact]
        public void CreatePartWithSettingsOpensWhenTheProposedModuleNameIsTaken()
        {
            using (AddInSession s = new AddInSession())
            {
                // This work object already carries the name mPart_1, which the part would
                // otherwise get for its module, so the name is taken before the dialog opens.
                s.Task.DataDeclarations.Add(new RsWorkObject { Name = "mPart_1", ModuleName = "CalibData" });
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbPartName").Text = "Bracket";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreatePartWithSettings"));

                Assert.Equal("Bracket", Node(s, eNodeType.PartCycles).Nodes.Cast<TreeNode>().Single().Text);
                // The module name follows the name typed in the dialog, so the clash with mPart_1
                // does not arise.
                Assert.Equal("mBracket", Proc(s, "Bracket_Pth_1").ModuleName);
            }
        }

        [Fact]
        public void CreatePartWithSettingsInAnotherTaskGivesThatTasksPartTheFlagsGivenInTheDialog()
        {
            using (AddInSession s = new AddInSession())
            {
                s.ShowMainWindow();
                RsTask second = s.AddSecondRobotTask();
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbPartName").Text = "Flange";
                    Find<CheckBox>(form, "m_ckbOverrideTaskProperties").Checked = true;
                    Find<CheckBox>(form, "m_ckbAirAsInline").Checked = true;
                    // The tasks group box holds one check box per task, labelled with the task
                    // name; ticking T_ROB2 makes the part there as well.
                    Find<GroupBox>(form, "m_grTasks").Controls.OfType<CheckBox>().Single(c => c.Text == "T_ROB2").Checked = true;
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreatePartWithSettings"));

                // The flags are checked on T_ROB2's copy of the part, not on the one in the
                // session's own task.
                RsPathProcedure flange = second.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Flange");
                Assert.True(ObjAttributes.ReadBool(flange, "isOverriden"));
                Assert.True(ObjAttributes.ReadBool(flange, "isAirJointAsInline"));
            }
        }

        [Fact]
        public void CreatePartWithSettingsInAnotherTaskReplacesThatTasksPartOfTheSameNameWithTheChosenPathBefore()
        {
            using (AddInSession s = new AddInSession())
            {
                s.ShowMainWindow();
                RsTask second = s.AddSecondRobotTask();
                // T_ROB2's own Flange has another path name, so only the part name is taken there (which warns).
                s.Tree.SelectedNode = s.Tree.Nodes[1];
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbPartName").Text = "Flange";
                    // The first text box of the path list names the part's first path, so T_ROB2's
                    // Flange gets a path name other than the one the first task will use.
                    Find<Control>(form, "m_PathList").Controls.OfType<TextBox>().First().Text = "FlangeSeam";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreatePartWithSettings"));

                s.Tree.SelectedNode = s.Tree.Nodes[0];
                // The service path made here becomes the selected node, so its text gives the name
                // the next dialog offers in the path-before combo.
                Assert.True(s.Click("Ribbon_Create_ServicePath"));
                string homePath = s.Tree.SelectedNode.Text;
                // The selection is moved back to the first root because the service path command
                // left the new path selected.
                s.Tree.SelectedNode = s.Tree.Nodes[0];
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbPartName").Text = "Flange";
                    Find<ComboBox>(form, "m_PathBefore").SelectedItem = homePath;
                    Find<GroupBox>(form, "m_grTasks").Controls.OfType<CheckBox>().Single(c => c.Text == "T_ROB2").Checked = true;
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreatePartWithSettings"));

                RsPathProcedure flange = second.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Flange");
                // With an empty-string default, a Flange that was not replaced, and so lacks
                // ppKeyPathBeforeName, fails the comparison.
                Assert.Equal(homePath, ObjAttributes.ReadString(flange, "ppKeyPathBeforeName", string.Empty));
            }
        }

        [Fact]
        public void CreateProcessPathFromAPathAddsTheNextPathToItsPart()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");
                TreeNode part = Node(s, eNodeType.PartCycles).Nodes[0];
                // The selection is a path, not the part, so the new path is added after it.
                s.Tree.SelectedNode = part.Nodes[0];

                Assert.True(s.Click("Ribbon_Create_ProcessPath"));

                Assert.Equal(new[] { "Part_1_Pth_1", "Part_1_Pth_2" }, part.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Part_1_Pth_2", s.Tree.SelectedNode.Text);
                Assert.Equal("mPart_1", Proc(s, "Part_1_Pth_2").ModuleName);
            }
        }

        [Fact]
        public void CreateProcessPathIsOfferedOnAPartButNotOnASetupPath()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");
                s.Click("Ribbon_Create_SetupPath");
                // The count taken before the refused click shows that the refusal adds no
                // procedure.
                int procedures = s.Task.PathProcedures.Count;
                s.Tree.SelectedNode = Node(s, eNodeType.SetupCycles).Nodes[0];
                Assert.False(s.Click("Ribbon_Create_ProcessPath"));
                Assert.Equal(procedures, s.Task.PathProcedures.Count);

                TreeNode part = Node(s, eNodeType.PartCycles).Nodes[0];
                s.Tree.SelectedNode = part;
                Assert.True(s.Click("Ribbon_Create_ProcessPath"));
                // Made from the part node, the new path comes first, ahead of Part_1_Pth_1, unlike
                // the path-selected case where it follows the selected path.
                Assert.Equal(new[] { "Part_1_Pth_2", "Part_1_Pth_1" }, part.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void CreateSetupAndServicePathsFromTheRibbonAddsAPathUnderEachList()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Tree.SelectedNode = s.Tree.Nodes[0];
                Assert.True(s.Click("Ribbon_Create_SetupPath"));
                Assert.True(s.Click("Ribbon_Create_ServicePath"));

                TreeNode setup = Node(s, eNodeType.SetupCycles).Nodes.Cast<TreeNode>().Single();
                TreeNode service = Node(s, eNodeType.ServiceCycles).Nodes.Cast<TreeNode>().Single();
                // LgPath wraps the procedure and reads its stored path type, so this checks the
                // kind of each procedure and not only the list its node sits in.
                Assert.Equal(eNodeType.SetupCycle, new LgPath(Proc(s, setup.Text)).PathType);
                Assert.Equal(eNodeType.ServiceCycle, new LgPath(Proc(s, service.Text)).PathType);
                Assert.NotEqual(setup.Text, service.Text);
            }
        }

        [Fact]
        public void CreateSetupPathWithSettingsLinksThePathToANewMenudata()
        {
            using (AddInSession s = new AddInSession())
            {
                // The controller must look like one running the production manager before the
                // setup dialog can create the menudata declaration checked below.
                WithProductionManager(s);
                s.Tree.SelectedNode = Node(s, eNodeType.SetupCycles);
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_PathName").Text = "Purge";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreateSetupWithSettings"));

                Assert.Equal("Purge", Node(s, eNodeType.SetupCycles).Nodes[0].Text);
                // SetupDataName is the path's link to its menudata; an empty name would mean the
                // path has no link.
                string menuData = new LgPath(Proc(s, "Purge")).SetupDataName;
                Assert.NotEqual(string.Empty, menuData);
                Assert.Contains(s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>(), d => d.Name == menuData);
            }
        }

        [Fact]
        public void CreatePartOnAControllerWithProductionManagerDeclaresItsPartdata()
        {
            using (AddInSession s = new AddInSession())
            {
                WithProductionManager(s);
                // The part is created only after the production-manager module is loaded, so its
                // partdata is declared while the part is created.
                Assert.True(s.Click("Ribbon_Create_Part"));

                string partData = ObjAttributes.ReadString(Proc(s, "Part_1"), "ppKeyPartDataName", string.Empty);
                RsGenericDataDeclaration data = s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>().Single(d => d.Name == partData);
                Assert.Equal("partdata", data.DataType);
                // PartData parses the declaration's initial expression, which should name the
                // part's procedure and the task list of the single task T_ROB1.
                PartData part = new PartData(data.InitialExpression);
                Assert.Equal("Part_1", part.PathProcName);
                Assert.Equal("T_ROB1", part.TaskList);
            }
        }

        [Fact]
        public void PathFromPickedEdgesCreatesAPathOfLinearMovesAlongThem()
        {
            using (AddInSession s = new AddInSession())
            {
                // The picked edges run along y = -0.2 from x = 0.6 to 1.0, then along x = 1.0 from
                // y = -0.2 to 0.2. At 0.1 spacing this gives five points on the first edge, the
                // corner included, and four more on the second: nine moves.
                WithTwoEdgesOfThePlatePicked(s, tool => Descendants(tool).OfType<Button>().Single(b => b.Text == "Create").PerformClick());

                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Single();
                RsMoveInstruction[] moves = path.Instructions.Cast<RsMoveInstruction>().ToArray();
                Assert.Equal(9, moves.Length);
                Assert.All(moves, m => Assert.Equal("MoveL", m.Name));
                Assert.All(moves, m => Assert.Equal("wobjPlate", m.GetWObjArgument().Value));
                // Each move's ToPoint argument names a target; its global translation is the point
                // on the plate's top face at z = 0.21.
                Vector3[] points = moves.Select(m => s.Task.Targets.Cast<RsTarget>().Single(t => t.Name == m.GetToPointArgument().Value).Transform.GlobalMatrix.Translation).ToArray();
                Assert.True(points[0].AlmostEquals(new Vector3(0.6, -0.2, 0.21)));
                // Index 4 is the shared corner at (1.0, -0.2), the fifth point along the first
                // edge.
                Assert.True(points[4].AlmostEquals(new Vector3(1.0, -0.2, 0.21)));
                Assert.True(points[8].AlmostEquals(new Vector3(1.0, 0.2, 0.21)));
            }
        }

        [Fact]
        public void PathFromEdgesReversedCreatesThePathTheOtherWay()
        {
            using (AddInSession s = new AddInSession())
            {
                WithTwoEdgesOfThePlatePicked(s, tool =>
                {
                    Find<CheckBox>(tool, "checkBoxReverse").Checked = true;
                    Descendants(tool).OfType<Button>().Single(b => b.Text == "Create").PerformClick();
                });

                // Reversing gives the same nine points in the opposite order, starting at the far
                // end of the second edge and ending at the start of the first.
                Assert.Equal(new[] { "1;0.2", "1;0.1", "1;0", "1;-0.1", "1;-0.2", "0.9;-0.2", "0.8;-0.2", "0.7;-0.2", "0.6;-0.2" }, CreatedPoints(s));
            }
        }

        [Fact]
        public void PathFromEdgesTakesStartAndEndPicksAndRefusesAnEdgeThatDoesNotJoin()
        {
            using (AddInSession s = new AddInSession())
            {
                WithTwoEdgesOfThePlatePicked(s, tool =>
                {
                    Face top = TopFace(s);
                    ListBox edges = Find<ListBox>(tool, "listBoxEdges");
                    // This pick is on the plate's edge at x = 0.6; the list stays at four items,
                    // so that edge is not added.
                    GraphicPicker.RaisePick(top, new Vector3(0.6, 0.0, 0.21));
                    Assert.Equal(4, edges.Items.Count);
                    // With the first list item selected, the next pick sets where the path starts:
                    // (0.75, -0.2) instead of (0.6, -0.2).
                    edges.SelectedIndex = 0;
                    GraphicPicker.RaisePick(top, new Vector3(0.75, -0.2, 0.21));
                    // With the last item selected, the next pick sets where the path ends: (1.0,
                    // 0.05) instead of (1.0, 0.2).
                    edges.SelectedIndex = edges.Items.Count - 1;
                    GraphicPicker.RaisePick(top, new Vector3(1.0, 0.05, 0.21));
                    Descendants(tool).OfType<Button>().Single(b => b.Text == "Create").PerformClick();
                });

                string[] points = CreatedPoints(s);
                Assert.Equal("0.75;-0.2", points.First());
                Assert.Contains("1;-0.2", points);
                Assert.Equal("1;0.05", points.Last());
            }
        }

        [Fact]
        public void PathFromEdgesGenerateWritesASectionFileWithReorientationPointsAroundTheCorner()
        {
            using (AddInSession s = new AddInSession())
            {
                // A Guid in the name gives each run its own temp file.
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Section_" + Guid.NewGuid().ToString("N") + ".xml");
                AddInSession.WhenDialogOpens(form =>
                {
                    Label label = Descendants(form).OfType<Label>().Single(l => l.Text == "File name:");
                    // The file name combo box has no name to search for, so the one nearest the
                    // "File name:" label vertically, by smallest difference in Top, is taken.
                    Descendants(form).OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = file;
                    Descendants(form).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                });
                // button2 generates the section and opens the save dialog handled above.
                WithTwoEdgesOfThePlatePicked(s, tool => Find<Button>(tool, "button2").PerformClick());

                XElement[] instructions = XDocument.Load(file).Descendants("PpInstructionDescription").ToArray();
                int[] types = instructions.Select(i => (int)i.Element("InstructionType")).ToArray();
                // Eleven entries: the first and last have their own instruction types and the nine
                // between share one.
                Assert.Equal(new[] { 32, 64, 64, 64, 64, 64, 64, 64, 64, 64, 128 }, types);
                string[] xy = instructions.Select(i => i.Descendants("Translation").Single())
                    .Select(t => Math.Round((double)t.Element("x"), 3) + ";" + Math.Round((double)t.Element("y"), 3)).ToArray();
                // Beside the nine edge points, the section has one point 0.01 before the corner
                // (0.99, -0.2) and one 0.01 after it (1, -0.19), while the corner (1, -0.2) itself
                // is kept.
                Assert.Equal(new[] { "0.6;-0.2", "0.7;-0.2", "0.8;-0.2", "0.9;-0.2", "0.99;-0.2", "1;-0.2", "1;-0.19", "1;-0.1", "1;0", "1;0.1", "1;0.2" }, xy);
                System.IO.File.Delete(file);
            }
        }

        /// <summary>The top face of the plate (z = 0.21).</summary>
        private static Face TopFace(AddInSession s)
        {
            // A face counts only if GetNormalToSurface succeeds for the point (0.8, 0, 1) above
            // the plate and gives a normal with z above 0.9. Single fails unless exactly one face
            // passes.
            return s.Plate.Bodies[0].Shells[0].Faces.Single(f =>
            {
                Vector3 point, normal;
                return f.GetNormalToSurface(new Vector3(0.8, 0, 1), out point, out normal) && normal.z > 0.9;
            });
        }

        /// <summary>The x;y (rounded to mm) of the targets of the one path made, in order.</summary>
        private static string[] CreatedPoints(AddInSession s)
        {
            // Each move is matched to its target by the ToPoint name. x and y are rounded to three
            // decimals so that near-equal positions compare equal as strings.
            return s.Task.PathProcedures.Cast<RsPathProcedure>().Single().Instructions.Cast<RsMoveInstruction>()
                .Select(m => s.Task.Targets.Cast<RsTarget>().Single(t => t.Name == m.GetToPointArgument().Value).Transform.GlobalMatrix.Translation)
                .Select(p => Math.Round(p.x, 3) + ";" + Math.Round(p.y, 3)).ToArray();
        }

        /// <summary>In the shown main window, opens the Path From Edge tool from the ribbon, picks two
        /// edges of the plate's top face that meet at a corner (the edge at y = -0.2, then the edge at
        /// x = 1.0), does <paramref name="use"/> and closes the tool.</summary>
        private static void WithTwoEdgesOfThePlatePicked(AddInSession s, Action<PathFromEdge> use)
        {
            // The tool opens in the main window, so the window is shown first and hidden in
            // finally even when an assertion inside fails.
            UIEnvironment.MainWindow.Show();
            try
            {
                Assert.True(s.Click("Create_Path_Section"));
                // Single requires exactly one open Path From Edge window among
                // UIEnvironment.Windows.
                PathFromEdge tool = UIEnvironment.Windows.Select(w => w.Control).OfType<PathFromEdge>().Single();
                Face top = TopFace(s);
                // The picks are at the middle of each edge: (0.8, -0.2) on the edge at y = -0.2,
                // then (1.0, 0.0) on the edge at x = 1.0. Two joined edges give four list items.
                GraphicPicker.RaisePick(top, new Vector3(0.8, -0.2, 0.21));
                GraphicPicker.RaisePick(top, new Vector3(1.0, 0.0, 0.21));
                Assert.Equal(4, Find<ListBox>(tool, "listBoxEdges").Items.Count);
                use(tool);
                Descendants(tool).OfType<Button>().Single(b => b.Text == "Close").PerformClick();
            }
            finally
            {
                UIEnvironment.MainWindow.Hide();
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            // Walks depth first, yielding each child before its own descendants. The parent itself
            // is not yielded.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        /// <summary>The controller runs the production manager: its ExecEngine routine is loaded.</summary>
        private static void WithProductionManager(AddInSession s)
        {
            // Only the routine's presence matters; its body is empty.
            LoadVcModule(s, "PmEngine", "  PROC ExecEngine()\n  ENDPROC\n");
        }

        /// <summary>The controller has a system module with the given declarations in the session's
        /// task (RobotWare options the station's system was made with); the add-in reads the
        /// controller again, as at activation.</summary>
        internal static void LoadVcModule(AddInSession s, string name, string declarations)
        {
            // The Guid keeps each module file name unique within the temp folder.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name + "_" + Guid.NewGuid().ToString("N") + ".mod");
            // MODULE and ENDMODULE are concatenated directly around the declarations, so the
            // declarations must end with a newline.
            System.IO.File.WriteAllText(file, "MODULE " + name + "(SYSMODULE)\n" + declarations + "ENDMODULE\n");
            ABB.Robotics.Controllers.Controller vc = MainClass.myVc.RsVirtControllers.List[0].VirtController;
            // Loading a module into the controller's RAPID requires mastership; the using block
            // releases it as soon as the load is done.
            using (ABB.Robotics.Controllers.Mastership.Request(vc))
            {
                // The module is added to the controller task named like the session's task, with
                // RapidLoadMode.Add.
                vc.Rapid.GetTask(s.Task.Name).LoadModuleFromFile(file, ABB.Robotics.Controllers.RapidDomain.RapidLoadMode.Add);
            }
            System.IO.File.Delete(file);
            // UpdateControllerInfo makes the add-in read the controller again, which is how it
            // sees the new module; the test fails if it reports false.
            Assert.True(MainClass.myVc.UpdateControllerInfo());
        }

        private static TreeNode Node(AddInSession s, eNodeType type)
        {
            // Searches only the children of the first root node and returns the first whose
            // NodeBase tag has the given type. First throws when none match.
            return s.Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((NodeBase)n.Tag).NodeType == type);
        }

        private static RsPathProcedure Proc(AddInSession s, string name)
        {
            // Matches the exact procedure name in the session's task; Single fails on a missing or
            // duplicated name.
            return s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == name);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true searches all nested controls. Single requires one match, and
            // the cast throws if that control is not a T.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
