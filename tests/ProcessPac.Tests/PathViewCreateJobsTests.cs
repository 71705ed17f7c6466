using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.CreateForms;
using ProcessPac.PathViews;
using ProcessPac.Slider;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 39-47: the path view's create commands, each page driven as the user does.</summary>
    public class PathViewCreateJobsTests
    {
        [Fact]
        public void CreateAirMoveAddsAMoveToANewTargetAtTheTypedPosition()
        {
            using (AddInSession s = new AddInSession())
            {
                ucPathView view = pvOpenNewPath(s);
                Assert.True(AddInSession.PathViewCommand("PathView_Create_Air_Instruction"));
                ucCreateAirInst page = AddInSession.Page<ucCreateAirInst>();
                ComboBox process = AddInSession.Find<ComboBox>(page, "m_ActiveProcess");
                process.SelectedIndex = process.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "MoveJ");
                NumericTextBoxArray position = AddInSession.Find<NumericTextBoxArray>(page, "m_PosInput");
                position[0].Value = 0.7;
                position[1].Value = 0.1;
                position[2].Value = 0.3;
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(500);

                RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(pvPath(s).Instructions.Single());
                Assert.Equal("MoveJ", move.Name);
                RsTarget target = s.Task.Targets.Single();
                Assert.Equal(target.Name, move.GetToPointArgument().Value);
                Vector3 at = target.Transform.GlobalMatrix.Translation;
                Assert.Equal(0.7, at.x, 6);
                Assert.Equal(0.1, at.y, 6);
                Assert.Equal(0.3, at.z, 6);
                Assert.Equal(2, view.ActiveView.pnItemList.Controls.Count);
            }
        }

        [Fact]
        public void CreateAbsJointMoveAddsAMoveAbsJToAJointTargetWithTheSliderValues()
        {
            using (AddInSession s = new AddInSession())
            {
                pvOpenNewPath(s);
                Assert.True(AddInSession.PathViewCommand("PathView_Create_AbsJoint_Instruction"));
                ucCreateAbsInst page = AddInSession.Page<ucCreateAbsInst>();
                // The sliders show the active angle unit (radians in the host's defaults).
                AddInSession.Find<SliderEx>(page, "m_RobotAxes_0").Value = 0.5;
                AddInSession.Find<SliderEx>(page, "m_RobotAxes_4").Value = -1;
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                AddInSession.Pump(300);

                RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(pvPath(s).Instructions.Single());
                Assert.Equal("MoveAbsJ", move.Name);
                RsJointTarget joints = s.Task.DataDeclarations.OfType<RsJointTarget>().Single();
                Assert.Equal(joints.Name, move.GetToJointPosArgument().Value);
                double[] axes = joints.GetRobotAxes(true).GetAxisValues();
                Assert.Equal(0.5, axes[0], 6);
                Assert.Equal(-1, axes[4], 6);
            }
        }

        static ucPathView pvOpenNewPath(AddInSession s)
        {
            s.ShowMainWindow();
            Assert.True(s.Click("Ribbon_Create_Part"));
            return s.OpenPath("Part_1_Pth_1");
        }

        static RsPathProcedure pvPath(AddInSession s)
        {
            return s.Task.PathProcedures.First(p => p.Name == "Part_1_Pth_1");
        }
    }
}
