using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.TreeViewNodeData;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 11-13: create a part program, a process path and setup/service paths.</summary>
    public class CreatePartAndPathJobsTests
    {
        [Fact]
        public void CreatePartFromTheRibbonAddsThePartWithItsFirstPathInItsOwnModule()
        {
            using (AddInSession s = new AddInSession())
            {
                Assert.True(s.Click("Ribbon_Create_Part"));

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
                Assert.True(ObjAttributes.ReadBool(Proc(s, "Bracket"), "isOverriden"));
                Assert.True(ObjAttributes.ReadBool(Proc(s, "Bracket"), "isAirJointAsInline"));
            }
        }

        [Fact]
        public void CreateProcessPathFromAPathAddsTheNextPathToItsPart()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");
                TreeNode part = Node(s, eNodeType.PartCycles).Nodes[0];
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
                int procedures = s.Task.PathProcedures.Count;
                s.Tree.SelectedNode = Node(s, eNodeType.SetupCycles).Nodes[0];
                Assert.False(s.Click("Ribbon_Create_ProcessPath"));
                Assert.Equal(procedures, s.Task.PathProcedures.Count);

                TreeNode part = Node(s, eNodeType.PartCycles).Nodes[0];
                s.Tree.SelectedNode = part;
                Assert.True(s.Click("Ribbon_Create_ProcessPath"));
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
                WithProductionManager(s);
                s.Tree.SelectedNode = Node(s, eNodeType.SetupCycles);
                AddInSession.WhenDialogOpens(form =>
                {
                    Find<TextBox>(form, "m_PathName").Text = "Purge";
                    Find<Button>(form, "m_OK").PerformClick();
                });
                Assert.True(s.Click("CreateSetupWithSettings"));

                Assert.Equal("Purge", Node(s, eNodeType.SetupCycles).Nodes[0].Text);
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
                Assert.True(s.Click("Ribbon_Create_Part"));

                string partData = ObjAttributes.ReadString(Proc(s, "Part_1"), "ppKeyPartDataName", string.Empty);
                RsGenericDataDeclaration data = s.Task.DataDeclarations.OfType<RsGenericDataDeclaration>().Single(d => d.Name == partData);
                Assert.Equal("partdata", data.DataType);
                Assert.Contains("Part_1", data.InitialExpression);
            }
        }

        /// <summary>The controller runs the production manager (its ExecEngine routine is loaded) and
        /// the add-in reads the controller again, as at activation.</summary>
        private static void WithProductionManager(AddInSession s)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PmEngine_" + Guid.NewGuid().ToString("N") + ".mod");
            System.IO.File.WriteAllText(file, "MODULE PmEngine(SYSMODULE)\n  PROC ExecEngine()\n  ENDPROC\nENDMODULE\n");
            ABB.Robotics.Controllers.Controller vc = MainClass.myVc.RsVirtControllers.List[0].VirtController;
            using (ABB.Robotics.Controllers.Mastership.Request(vc))
            {
                vc.Rapid.GetTask(s.Task.Name).LoadModuleFromFile(file, ABB.Robotics.Controllers.RapidDomain.RapidLoadMode.Add);
            }
            Assert.True(MainClass.myVc.UpdateControllerInfo());
        }

        private static TreeNode Node(AddInSession s, eNodeType type)
        {
            return s.Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((NodeBase)n.Tag).NodeType == type);
        }

        private static RsPathProcedure Proc(AddInSession s, string name)
        {
            return s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == name);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
