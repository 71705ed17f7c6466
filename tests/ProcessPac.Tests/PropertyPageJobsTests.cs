/*
 * Drives the add-in's property pages end to end and checks what each page writes. Each test opens
 * an AddInSession and prepares RAPID data, paths or process templates. It then opens a page from a
 * browser context menu or a ribbon button and checks the task attributes, path procedures, data
 * declarations, template files or virtual controller values that result. Modal dialogs are
 * answered by a callback given to AddInSession.WhenDialogOpens, which must be registered before
 * the click that opens the dialog. Controls are found by name through Find and Descendants, and
 * ContextMenuClick reaches the browser's private menu by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.GenericData;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.TreeViewNodeData;
using ProcessPac.TreeViewUserControls;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 16-21: the property pages of the browser (task, part, setup/service path, tool,
    /// process template) and the VC options.</summary>
    public class PropertyPageJobsTests
    {
        [Fact]
        public void TaskPropertiesSaveTheGoHomePathTheInlineFlagsAndTheArcWeldBlockingInTheVc()
        {
            using (AddInSession s = new AddInSession())
            {
                // All four blocking arrays start as four FALSE values so a single changed element
                // shows up. Checking BlockWelding is expected to set only the first element of
                // BlockWeldingInt and to leave BlockAllInt untouched.
                CreatePartAndPathJobsTests.LoadVcModule(s, "AwBlocking",
                    "  PERS bool BlockAllInt{4} := [FALSE,FALSE,FALSE,FALSE];\n  PERS bool BlockWeldingInt{4} := [FALSE,FALSE,FALSE,FALSE];\n" +
                    "  PERS bool BlockWeavingInt{4} := [FALSE,FALSE,FALSE,FALSE];\n  PERS bool BlockTrackingInt{4} := [FALSE,FALSE,FALSE,FALSE];\n");
                s.Tree.SelectedNode = s.Tree.Nodes[0];
                // The service path is created under the selected first task node and becomes the
                // selected node, so its text is the name the go-home combo box has to offer.
                s.Click("Ribbon_Create_ServicePath");
                string homePath = s.Tree.SelectedNode.Text;

                // The callback fires when the modal properties dialog opens inside the
                // ContextMenuClick below. Registering it afterwards would leave that dialog
                // waiting with nobody to answer it.
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<ComboBox>(form, "m_MoveHomeProc").SelectedItem = homePath;
                    Find<CheckBox>(form, "m_ckbProcessAsInline").Checked = true;
                    Find<CheckBox>(form, "m_BlockWelding").Checked = true;
                    Find<Button>(form, "m_OK").PerformClick();
                });
                ContextMenuClick(s, s.Tree.Nodes[0], "Properties...");

                Assert.Equal(homePath, ObjAttributes.ReadString(s.Task, "ppKeyGoHomePathName", string.Empty));
                Assert.True(ObjAttributes.ReadBool(s.Task, "isProcessAsInline"));
                // Only the process-as-inline box was checked, so the air-joint inline flag must
                // stay false.
                Assert.False(ObjAttributes.ReadBool(s.Task, "isAirJointAsInline"));
                // Spaces are removed so the comparison depends only on the element values.
                Assert.Equal("[TRUE,FALSE,FALSE,FALSE]", Vc().Rapid.GetRapidData("BlockWeldingInt").StringValue.Replace(" ", ""));
                Assert.Equal("[FALSE,FALSE,FALSE,FALSE]", Vc().Rapid.GetRapidData("BlockAllInt").StringValue.Replace(" ", ""));
            }
        }

        [Fact]
        public void TaskPropertiesOfATaskWithoutProcessShowTheInlineGroupBelowThePathColour()
        {
            using (AddInSession s = new AddInSession())
            {
                // The added task has only a mechanical mechanism and no process, which is the case
                // this test needs for the page layout.
                RsTask positioner = new RsTask("T_POS") { Mechanism = new Mechanism("POS_1", MechanismType.Mechanical) };
                s.Controller.Tasks.Add(positioner);
                s.Station.GraphicComponents.Add(positioner.Mechanism);
                // MainClass.myVc is replaced by a fresh VC and rescanned, and UpdateControllerInfo
                // must succeed before the browser refresh rebuilds the tree with the new task.
                MainClass.myVc = new ProcessPac.CAPI.VC();
                MainClass.myVc.InitScanner();
                Assert.True(MainClass.myVc.UpdateControllerInfo());
                ContextMenuClick(s, s.Tree.Nodes[0], "Refresh");

                // The bounds are copied into locals because the dialog is closed again before the
                // assertion runs.
                System.Drawing.Rectangle inline = default(System.Drawing.Rectangle), pathColour = default(System.Drawing.Rectangle);
                AddInSession.WhenDialogOpens(form =>
                {
                    inline = Find<GroupBox>(form, "m_grInlineSetting").Bounds;
                    pathColour = Find<Control>(form, "m_PathColor").Bounds;
                    Find<Button>(form, "m_Cancel").PerformClick();
                });
                // After the refresh, Nodes[1] is the node of the added positioner task.
                ContextMenuClick(s, s.Tree.Nodes[1], "Properties...");

                Assert.False(inline.IntersectsWith(pathColour));
            }
        }

        [Fact]
        public void PartPropertiesRenameThePartItsPathAndItsPartdataAndMoveThemToAnotherModule()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartAndPathJobsTests.LoadVcModule(s, "PmEngine", "  PROC ExecEngine()\n  ENDPROC\n");
                s.Click("Ribbon_Create_Part");
                // The newly created part is the first child of the PartCycles group under the
                // first task node.
                TreeNode part = Node(s, eNodeType.PartCycles).Nodes[0];

                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_tbPartName").Text = "Bracket";
                    // The first control in m_PathList holds the name of the part's path.
                    Find<Panel>(form, "m_PathList").Controls[0].Text = "Bracket_Seam";
                    Find<ComboBox>(form, "m_cmbModuleName").Text = "mBracket";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                ContextMenuClick(s, part, "Properties...");

                Assert.Equal("Bracket", part.Text);
                Assert.Equal("Bracket_Seam", part.Nodes[0].Text);
                // Sorting by name puts the part procedure "Bracket" at index 0 and its path
                // "Bracket_Seam" at index 1.
                RsPathProcedure[] procedures = s.Task.PathProcedures.Cast<RsPathProcedure>().OrderBy(p => p.Name).ToArray();
                Assert.Equal(new[] { "Bracket", "Bracket_Seam" }, procedures.Select(p => p.Name));
                Assert.All(procedures, p => Assert.Equal("mBracket", p.ModuleName));
                // The part procedure stores the name of its partdata as an attribute. That name
                // must match the only partdata declaration, contain the new part name, and its
                // initial expression must point back to the renamed procedure.
                string partDataName = ObjAttributes.ReadString(procedures[0], "ppKeyPartDataName", string.Empty);
                RsGenericDataDeclaration partData = s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>().Single(d => d.DataType == "partdata");
                Assert.Equal(partDataName, partData.Name);
                Assert.Contains("Bracket", partData.Name);
                Assert.Equal("Bracket", new PartData(partData.InitialExpression).PathProcName);
            }
        }

        [Fact]
        public void SetupPathPropertiesRenameThePathWithItsMenudataAndMoveThemToAnotherModule()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartAndPathJobsTests.LoadVcModule(s, "PmEngine", "  PROC ExecEngine()\n  ENDPROC\n");
                s.Tree.SelectedNode = s.Tree.Nodes[0];
                s.Click("Ribbon_Create_SetupPath");
                // Creating the setup path leaves its new node selected, so it is taken from
                // SelectedNode.
                TreeNode setup = s.Tree.SelectedNode;

                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_PathName").Text = "Purge";
                    Find<ComboBox>(form, "m_ModuleName").Text = "mPurge";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                ContextMenuClick(s, setup, "Properties...");

                Assert.Equal("Purge", setup.Text);
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Single();
                Assert.Equal("Purge", path.Name);
                Assert.Equal("mPurge", path.ModuleName);
                RsGenericDataDeclaration data = s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>().Single(d => d.DataType == "menudata");
                // LgPath reads the name of the setup data linked to the path, and it must be the
                // only menudata declaration in the task.
                Assert.Equal(new LgPath(path).SetupDataName, data.Name);
                Assert.Contains("Purge", data.Name);
                Assert.Equal("Purge", new MenuData(data.InitialExpression).PathProcName);
            }
        }

        [Fact]
        public void ToolPropertiesSaveTheWireDiameterAndKeepTheTorchPoints()
        {
            using (AddInSession s = new AddInSession())
            {
                // The tool node is searched for anywhere in the tree by node type and the text
                // tWeldGun.
                TreeNode tool = Descendants(s.Tree.Nodes).Single(n => ((NodeBase)n.Tag).NodeType == eNodeType.ToolTemplate && n.Text == "tWeldGun");
                // The torch points are read before the edit so the test can show that saving the
                // wire diameter leaves them unchanged.
                LgPpTool before = new LgPpTool(s.Tool);

                ContextMenuClick(s, tool, "Properties...");
                // The tool page opens modeless, not as a dialog, so it is taken from
                // Application.OpenForms by its title and driven directly instead of through
                // WhenDialogOpens.
                FrmBase page = Application.OpenForms.OfType<FrmBase>().Single(f => f.Text == "Tool tWeldGun");
                Assert.False(page.Modal);
                // Element 0 of the numeric array labelled "Wire diameter" is set to 0.0016.
                Descendants(page).OfType<NumericTextBoxArray>().Single(a => a.LabelText == "Wire diameter")[0].Value = 0.0016;
                Find<Button>(page, "m_OK").PerformClick();

                // Either outcome counts as closed after OK: the form may be disposed or only
                // hidden.
                Assert.True(page.IsDisposed || !page.Visible);
                LgPpTool after = new LgPpTool(s.Tool);
                // Doubles are compared to 9 decimal places.
                Assert.Equal(0.0016, after.Properties.WireDiameter, 9);
                Assert.True(after.Properties.SearchHitPoint.AlmostEquals(before.Properties.SearchHitPoint));
                Assert.True(after.Properties.BottomOfGasCup.AlmostEquals(before.Properties.BottomOfGasCup));
                Assert.Equal(before.Properties.NominalStickOut, after.Properties.NominalStickOut, 9);
            }
        }

        [Fact]
        public void ProcessTemplateEditorAppliesTheDescriptionToTheTemplateAndItsFile()
        {
            using (AddInSession s = new AddInSession())
            {
                TreeNode template = WithTheDefaultProcessTemplate(s);
                // The assertions read the saved file from INTERNAL/RS/ProcessTemplates under the
                // controller's system path, so the folder is created before the editor writes to
                // it.
                string folder = System.IO.Path.Combine(s.Controller.SystemPath, "INTERNAL", "RS", "ProcessTemplates");
                System.IO.Directory.CreateDirectory(folder);

                ContextMenuClick(s, template, "Properties...");
                // The editor is hosted as a UIEnvironment window, and exactly one
                // ucProcessProperties window must be open.
                ucProcessProperties page = UIEnvironment.Windows.Select(w => w.Control).OfType<ucProcessProperties>().Single();
                // The main window is visible only while the page is driven, and the finally block
                // hides it again even if a step throws.
                UIEnvironment.MainWindow.Show();
                try
                {
                    Find<TextBox>(page, "txtDescription").Text = "Fillet 5 mm";
                    // Update applies the new description, so the following Cancel has no unapplied
                    // change and must close without a question, because no dialog answer is
                    // registered.
                    Find<Button>(page, "btnUpdate").PerformClick();
                    Find<Button>(page, "btnCancel").PerformClick();
                }
                finally
                {
                    UIEnvironment.MainWindow.Hide();
                }

                Assert.Equal("Fillet 5 mm", new Process(s.Task, "DefaultProcess").ArcProcessProperties.Description);
                // Reading the XML file back checks that the applied change also reached the
                // template file, not only the in-memory process.
                ArcProcessProperties saved = new ArcProcessProperties(System.IO.Path.Combine(folder, "DefaultProcess.xml"));
                Assert.Equal("DefaultProcess", saved.Name);
                Assert.Equal("Fillet 5 mm", saved.Description);
                Assert.DoesNotContain(UIEnvironment.Windows, w => w.Control == page);
            }
        }

        [Fact]
        public void ProcessTemplateEditorAsksBeforeClosingWithUnappliedChangesAndThenDropsThem()
        {
            using (AddInSession s = new AddInSession())
            {
                TreeNode template = WithTheDefaultProcessTemplate(s);
                string before = new Process(s.Task, "DefaultProcess").ArcProcessProperties.Description;

                ContextMenuClick(s, template, "Properties...");
                ucProcessProperties page = UIEnvironment.Windows.Select(w => w.Control).OfType<ucProcessProperties>().Single();
                string question = null;
                UIEnvironment.MainWindow.Show();
                try
                {
                    Find<TextBox>(page, "txtDescription").Text = "Fillet 5 mm";
                    // Answering No records the question's text, and the page must stay open.
                    AddInSession.WhenDialogOpens(box => question = box.Text, DialogResult.No);
                    Find<Button>(page, "btnCancel").PerformClick();
                    Assert.NotNull(question);
                    Assert.Contains(UIEnvironment.Windows, w => w.Control == page);

                    // The second Cancel is answered Yes. The page closes and the unapplied
                    // description is dropped, so it still equals the value read before.
                    AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                    Find<Button>(page, "btnCancel").PerformClick();
                }
                finally
                {
                    UIEnvironment.MainWindow.Hide();
                }

                Assert.DoesNotContain(UIEnvironment.Windows, w => w.Control == page);
                Assert.Equal(before, new Process(s.Task, "DefaultProcess").ArcProcessProperties.Description);
            }
        }

        [Fact]
        public void ProcessTemplateEditorAppliesItsChangesWhenTheUserSavesThemBeforeOpeningAnotherTemplate()
        {
            using (AddInSession s = new AddInSession())
            {
                // OtherProcess is imported first and DefaultProcess second, and each call imports
                // its own definitions and refreshes the browser.
                WithTheDefaultProcessTemplate(s, "OtherProcess");
                TreeNode template = WithTheDefaultProcessTemplate(s);
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(s.Controller.SystemPath, "INTERNAL", "RS", "ProcessTemplates"));

                ContextMenuClick(s, template, "Properties...");
                ucProcessProperties page = UIEnvironment.Windows.Select(w => w.Control).OfType<ucProcessProperties>().Single();
                UIEnvironment.MainWindow.Show();
                try
                {
                    Find<TextBox>(page, "txtDescription").Text = "Fillet 5 mm";
                    // Yes saves the pending description when the other template is opened, and the
                    // same page then shows OtherProcess instead of a second window opening.
                    AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                    ContextMenuClick(s, ProcessTemplateNode(s, "OtherProcess"), "Properties...");
                }
                finally
                {
                    UIEnvironment.MainWindow.Hide();
                }

                Assert.Equal("OtherProcess", page.ApplicationTemplate.Name);
                Assert.Equal("Fillet 5 mm", new Process(s.Task, "DefaultProcess").ArcProcessProperties.Description);
            }
        }

        [Fact]
        public void VcOptionsSetRealControllerModeAndTheProductionManagerAutoReply()
        {
            using (AddInSession s = new AddInSession())
            {
                // nPmVcExecMode starts at 1 and pmAutoReplyDelay at 10, so reading 2 and 25
                // afterwards shows that the options dialog wrote both values.
                CreatePartAndPathJobsTests.LoadVcModule(s, "PmData", "  PERS num nPmVcExecMode := 1;\n  PERS num pmAutoReplyDelay := 10;\n");

                AddInSession.WhenDialogOpens(form =>
                {
                    Find<CheckBox>(form, "m_VcInRcMode").Checked = true;
                    Find<CheckBox>(form, "m_AutoReplyUserMsg").Checked = true;
                    Find<TextBox>(form, "m_AutoDelayTime").Text = "25";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                // The options dialog opens inside this click, which is why its callback is
                // registered first.
                Assert.True(s.Click("Ribbon_VC_Options"));

                Assert.True(new LgController(s.Controller).RealControllerMode);
                Assert.Equal("2", Vc().Rapid.GetRapidData("nPmVcExecMode").StringValue);
                Assert.Equal("25", Vc().Rapid.GetRapidData("pmAutoReplyDelay").StringValue);
            }
        }

        /// <summary>Right-clicks a browser node as the user does (the node is selected, the browser
        /// builds its menu for it) and clicks the menu item with the given text.</summary>
        internal static void ContextMenuClick(AddInSession s, TreeNode node, string item)
        {
            s.Tree.SelectedNode = node;
            // m_Menu is a private field of PpBrowser and is read by reflection. Invoking OnPopup
            // makes the browser build the items for the selected node, as a real right click
            // would.
            ContextMenu menu = (ContextMenu)typeof(PpBrowser).GetField("m_Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.Browser);
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
            // Single throws unless exactly one menu item has the given text.
            menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == item).PerformClick();
        }

        /// <summary>The task has the add-in's default process template: its six process definitions
        /// (air, approach, start, via, end, depart), here with plain moves. The browser is refreshed
        /// from the robot node's context menu and the template's node is returned. Another name gives a
        /// second template made the same way.</summary>
        private static TreeNode WithTheDefaultProcessTemplate(AddInSession s, string process = "DefaultProcess")
        {
            // Each of the six suffixes becomes one ProcessDefinition named after its index. For
            // example, with the default name, index 0 gives DefaultProcess_0 with template _Air.
            string[] templates = { "_Air", "_Approach", "_ProcStart", "_ProcVia", "_ProcEnd", "_Depart" };
            string moves = "<Argument name='Speed' value='v100'/><Argument name='Zone' value='z1'/><Argument name='Tool' value='tWeldGun'/>";
            // The temporary XML file is needed only for ImportProcessDefinitions and is deleted
            // right after the import.
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "<ProcessDefinitions>" + string.Concat(templates.Select((t, i) =>
                "<ProcessDefinition name='" + process + "_" + i + "' linear='MoveL' joint='MoveJ' circular='MoveC'>" +
                "<ProcessTemplate name='" + t + "' activeMotionType='Linear'><InstructionTemplate motionType='Linear' name='MoveL'>" + moves +
                "</InstructionTemplate><InstructionTemplate motionType='Circular' name='MoveC'>" + moves + "</InstructionTemplate></ProcessTemplate></ProcessDefinition>"))
                + "</ProcessDefinitions>");
            s.Task.ImportProcessDefinitions(file);
            System.IO.File.Delete(file);
            ContextMenuClick(s, s.Tree.Nodes[0], "Refresh");
            return ProcessTemplateNode(s, process);
        }

        private static TreeNode ProcessTemplateNode(AddInSession s, string process)
        {
            // Single throws if no process template node, or more than one, has this name.
            return Descendants(s.Tree.Nodes).Single(n => ((NodeBase)n.Tag).NodeType == eNodeType.ProcessTemplate && n.Text == process);
        }

        private static ABB.Robotics.Controllers.Controller Vc()
        {
            // Takes the controller of the first virtual controller listed in MainClass.myVc, which
            // the VC tests read RAPID data from.
            return MainClass.myVc.RsVirtControllers.List[0].VirtController;
        }

        private static TreeNode Node(AddInSession s, eNodeType type)
        {
            // Only the direct children of the first task node are searched, and First throws if
            // none has the requested type.
            return s.Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((NodeBase)n.Tag).NodeType == type);
        }

        /// <summary>
        /// Walks the tree depth first, yielding each node before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode d in Descendants(n.Nodes))
                    yield return d;
            }
        }

        /// <summary>
        /// Yields each child control before its own children, so nested controls on a page can be
        /// filtered by type.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find searches every nested child when its second argument is true, and
            // Single requires exactly one control with the name.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
