/*
 * Checks the state a session leaves once it has run OnActivate's steps past the licence check. The
 * browser's first node must be the robot task, the controller task must hold exactly the default
 * modules under the program Cell_T_ROB1 with entry point main, and the add-in's ribbon must carry
 * each listed command id.
 */
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.RobotStudio.Environment;
using ProcessPac.TreeViewNodeData;
using Xunit;

namespace ProcessPac.Tests
{
    public class ActivationTests
    {
        [Fact]
        public void ActivationBehindTheLicenceCheckGivesTheBrowserTheProgramAndTheRibbon()
        {
            using (AddInSession s = new AddInSession())
            {
                // The first root node of the browser tree is expected to be the robot node, named
                // after the task.
                TreeNode robot = s.Tree.Nodes[0];
                Assert.Equal(eNodeType.Robot, ((NodeBase)robot.Tag).NodeType);
                Assert.Contains(s.Task.Name, robot.Text);

                // Reads the modules straight from the first virtual controller, not from the
                // station's task object.
                Task vcTask = MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTask(s.Task.Name);
                string[] modules = vcTask.GetModules().Select(m => m.Name).ToArray();
                // The array comparison is ordered, so an extra module or a different load order
                // fails the test.
                Assert.Equal(new[] { "BASE", "mMain", "CalibData", "ProcessData" }, modules);
                Assert.Equal("Cell_T_ROB1", vcTask.ProgramName);
                Assert.Equal("main", s.Task.EntryPoint);

                // Controls inside a gallery popup or a popup are flattened one level deep. Any
                // other control counts as itself.
                string[] ids = MainClass.RibbonTab.Groups.Cast<RibbonGroup>().SelectMany(g => g.Controls.Cast<CommandBarControl>())
                    .SelectMany(c => c is CommandBarGalleryPopup gp ? gp.GalleryControls.Cast<CommandBarControl>() : c is CommandBarPopup p ? p.Controls.Cast<CommandBarControl>() : new[] { c })
                    .Select(c => c.Id).ToArray();
                // Each id is only required to be present, so extra ribbon commands do not fail the
                // test.
                foreach (string id in new[] { "Ribbon_Create_Part", "CreatePartWithSettings", "Ribbon_Create_ProcessPath", "Ribbon_Create_SetupPath",
                    "CreateSetupWithSettings", "Ribbon_Create_ServicePath", "CreateServiceWithSettings", "Create_Path_Section", "Ribbon_VC_SaveProgram",
                    "Ribbon_VC_SaveAsProgram", "Ribbon_VC_Options", "Ribbon_VC_EmptyVC", "Ribbon_Task_DM", "SychronizeToVC",
                    "Ribbon_General_Help_Contents", "Ribbon_General_Help_About" })
                {
                    Assert.Contains(id, ids);
                }
            }
        }
    }
}
