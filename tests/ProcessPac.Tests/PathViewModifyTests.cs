/*
 * Runs the add-in's path view modify commands end to end against a live session and checks what
 * they leave in the station. Each test builds an OpenPath, which creates an AddInSession,
 * optionally adds a track, imports a generated weld process, makes a part with the ribbon, fills
 * its path and opens it from the browser. The test then selects items and opens commands through
 * Click, ShiftClick, Menu and Toolbar. It fetches the page shown with Page<T> and calls the page's
 * button handlers directly. Disposing OpenPath disposes the session, and disposing Units restores
 * the display units, so both are always held in using blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathLists;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using ProcessPac.RobotConfigurationTools;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>
    /// Group L: jobs 48-59, the path view's modify commands on an open path. Each test builds a part
    /// with the ribbon, fills its path with the add-in's own creation code, opens it from the
    /// browser, selects items and picks commands as the user does, and checks the station.
    /// </summary>
    public class PathViewModifyTests
    {
        /// <summary>
        /// Three air moves; item 2 is the second move, so its instruction is Instructions[1]. Item
        /// index i maps to instruction i-1 because the list's control 0 is not an instruction: the
        /// control counts asserted further down are 3 for two moves and 7 for six. Only Zone is
        /// changed, so the first move must keep the z10 that every instruction template's cArgs
        /// gives it.
        /// </summary>
        [Fact]
        public void EditInstructionWritesTheChangedArgument()
        {
            using (OpenPath p = new OpenPath(3))
            {
                p.Click(2);
                p.Toolbar("PathView_Edit", "PathView_Edit_Instruction");
                ProcessPac.EditForms.ucEditInst page = p.Page<ProcessPac.EditForms.ucEditInst>();
                // The argument's position in InstructionArgumentDatas is the value the page puts
                // in each editor's Tag, which is how the matching combo box is told apart from the
                // others.
                int zone = Array.FindIndex(page.InstructionArgumentDatas, a => a.ParameterName == "Zone");
                // Only the page's grandchildren are searched, because the argument editors sit one
                // container below the page.
                ComboBox box = page.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ComboBox>()).Single(c => (int)c.Tag == zone);
                box.Text = "fine";
                // The Apply handler is called directly with a null sender, as a button click would
                // call it, so nothing waits on a real mouse event.
                page.m_Apply_Click(null, EventArgs.Empty);

                Assert.Equal("fine", p.Path.Instructions[1].InstructionArguments["Zone"].Value);
                Assert.Equal("z10", p.Path.Instructions[0].InstructionArguments["Zone"].Value);
            }
        }

        /// <summary>
        /// Switches V and Conc on and then off on the first of two moves. The second move is
        /// checked at the end to prove that the edit touches only the selected instruction.
        /// </summary>
        [Fact]
        public void EditInstructionSwitchesOptionalArgumentsOnAndOff()
        {
            using (OpenPath p = new OpenPath(2))
            {
                p.Click(1);
                p.Toolbar("PathView_Edit", "PathView_Edit_Instruction");
                ProcessPac.EditForms.ucEditInst page = p.Page<ProcessPac.EditForms.ucEditInst>();
                // V gets a ticked box and a typed value. Conc is a switch, so it gets no value and
                // null leaves its combo box untouched.
                SetArgument(page, "V", true, "250");
                SetArgument(page, "Conc", true, null);
                page.m_Apply_Click(null, EventArgs.Empty);

                // The collection is read once and read again after the second apply; the later
                // asserts rely on it reflecting the current state of the instruction.
                RsInstructionArgumentCollection args = p.Path.Instructions[0].InstructionArguments;
                Assert.True(args["V"].Enabled);
                // The value is parsed with the invariant culture because the argument text uses a
                // point as its decimal separator, whatever the machine's culture is.
                Assert.Equal(250, double.Parse(args["V"].Value, System.Globalization.CultureInfo.InvariantCulture));
                Assert.True(args["Conc"].Enabled);

                // An optional argument left empty is switched off.
                page = p.Page<ProcessPac.EditForms.ucEditInst>();
                // The page is fetched again after the first apply. Leaving V ticked but empty must
                // switch it off, which is the rule this half checks.
                SetArgument(page, "V", true, "");
                SetArgument(page, "Conc", false, null);
                page.m_Apply_Click(null, EventArgs.Empty);
                Assert.False(args["V"].Enabled);
                Assert.False(args["Conc"].Enabled);
                Assert.False(p.Path.Instructions[1].InstructionArguments["V"].Enabled);
            }
        }

        /// <summary>
        /// Raising offset[2] by 0.02 must move the target 0.02 along the z axis of its reference
        /// frame, not along the world z. For example, if the reference z is (0,0,1) and the target
        /// is at (0.1,0,0.05), it ends at (0.1,0,0.07). The neighbouring target must not move.
        /// </summary>
        [Fact]
        public void EditTargetMovesTheTargetByTheTypedOffset()
        {
            using (OpenPath p = new OpenPath(3))
            {
                p.Click(2);
                // Both translations are captured before the page opens, so the expected positions
                // do not depend on what the page does to them.
                Vector3 before = p.Target(2).Transform.GlobalMatrix.Translation;
                Vector3 other = p.Target(1).Transform.GlobalMatrix.Translation;
                p.Toolbar("PathView_Edit", "PathView_Edit_Target");
                ProcessPac.ModifyUserControls.ucEditTarget page = p.Page<ProcessPac.ModifyUserControls.ucEditTarget>();
                // The offset boxes are the single NumericTextBoxArray inside the PosInput named
                // m_TargetPosition; index 2 is its third field.
                NumericTextBoxArray offset = Find<PosInput>(page, "m_TargetPosition").Controls.OfType<NumericTextBoxArray>().Single();
                // The reference matrix is taken before apply; its z column is the direction the
                // typed offset must follow.
                Matrix4 reference = new LgTargetMath(p.Target(2)).RefMatrix;
                offset[2].Value += 0.02;
                page.m_Apply_Click(null, EventArgs.Empty);

                Vector3 moved = p.Target(2).Transform.GlobalMatrix.Translation;
                AssertNear(before.Add(new Vector3(reference.z).Multiply(0.02)), moved);
                AssertNear(other, p.Target(1).Transform.GlobalMatrix.Translation);
            }
        }

        /// <summary>
        /// AddJointMove appends one joint move after the two air moves; Single over all list
        /// controls proves there is exactly one item with a joint target. With mm and degrees
        /// active, typing 250 and 30 must store 0.25 m and π/6 rad, which is about 0.5236, in SI.
        /// The RAPID-unit read back must give 250 and 30 again.
        /// </summary>
        [Fact]
        public void EditJointTargetWritesTheTypedAxisValues()
        {
            using (OpenPath p = new OpenPath(2, AddJointMove))
            using (new Units("mm", "deg"))
            {
                // The search runs over every control index, including control 0.
                int index = Enumerable.Range(0, p.List.pnItemList.Controls.Count).Single(i => p.Item(i).HasJointTarget);
                RsJointTarget target = p.Item(index).JointTarget;

                p.Click(index);
                p.Toolbar("PathView_Edit", "PathView_Edit_JointTarget");
                ProcessPac.EditForms.ucEditAxesValues page = p.Page<ProcessPac.EditForms.ucEditAxesValues>();
                // The stand-in robot's joints 1-3 are prismatic (shown in mm), 4-6 rotational (degrees).
                Find<NumericTextBox>(page, "m_RobotAxes_0").Value = 250;
                Find<NumericTextBox>(page, "m_RobotAxes_3").Value = 30;
                page.m_Apply_Click(null, EventArgs.Empty);

                // GetRobotAxes(true) reads SI values (metres, radians), and GetRobotAxes(false)
                // reads the values in RAPID units (mm, degrees), so one target is checked in both
                // scales.
                double[] si = target.GetRobotAxes(true).GetAxisValues();
                Assert.Equal(0.25, si[0], 9);
                Assert.Equal(Math.PI / 6, si[3], 9);
                double[] rapid = target.GetRobotAxes(false).GetAxisValues();
                Assert.Equal(250, rapid[0], 6);
                Assert.Equal(30, rapid[3], 6);
            }
        }

        /// <summary>
        /// Item 1 is the air move and item 2 is the joint move. The robot is posed first, and the
        /// Present button must copy that pose into the page. The first joint's 0.3 m shows as 300
        /// under mm. Apply must then write all six values back unchanged.
        /// </summary>
        [Fact]
        public void EditJointTargetTakesThePresentRobotPose()
        {
            using (OpenPath p = new OpenPath(1, AddJointMove))
            using (new Units("mm", "deg"))
            {
                RsJointTarget target = p.Item(2).JointTarget;
                double[] pose = { 0.3, -0.1, 0.5, 0.2, -0.4, 1.1 };
                // SetJointValues returns whether the pose was taken; the assert stops the test
                // early if it was not, instead of failing later on the comparison.
                Assert.True(p.S.Task.Mechanism.SetJointValues(pose, false));
                p.Click(2);
                p.Toolbar("PathView_Edit", "PathView_Edit_JointTarget");
                ProcessPac.EditForms.ucEditAxesValues page = p.Page<ProcessPac.EditForms.ucEditAxesValues>();
                page.m_Present_Click(null, EventArgs.Empty);
                Assert.Equal(300, Find<NumericTextBox>(page, "m_RobotAxes_0").Value, 6);
                page.m_Apply_Click(null, EventArgs.Empty);

                double[] si = target.GetRobotAxes(true).GetAxisValues();
                for (int i = 0; i < 6; i++)
                    Assert.Equal(pose[i], si[i], 9);
            }
        }

        /// <summary>
        /// Only the x coordinate is left ticked in the mask, so the typed z of 0.5 must be ignored.
        /// Items 1 and 2 are selected. Each selected reference frame moves to x 0.9 and its target
        /// moves with it by the same shift. For example, a frame at x 0.1 shifts by 0.8 along x,
        /// and so does its target. Item 3 is outside the range and keeps its frame.
        /// </summary>
        [Fact]
        public void RcsPositionSetsTheCheckedCoordinateOfTheSelectedReferenceFrames()
        {
            using (OpenPath p = new OpenPath(3))
            {
                // Reference matrices and target positions for items 1-3 are captured up front,
                // because the command changes both of them.
                Matrix4[] refs = Enumerable.Range(1, 3).Select(i => new LgTargetMath(p.Target(i)).RefMatrix).ToArray();
                Vector3[] targets = Enumerable.Range(1, 3).Select(i => p.Target(i).Transform.GlobalMatrix.Translation).ToArray();
                p.Click(1);
                p.ShiftClick(2);
                p.Menu(2, "PathView_Edit_RCS_Pos");
                ProcessPac.ModifyUserControls.ucModifyRcsPos page = p.Page<ProcessPac.ModifyUserControls.ucModifyRcsPos>();
                TreeView mask = page.Controls.Find("m_tvMaskSel", true).OfType<TreeView>().Single();
                // Mask nodes 1 and 2 are cleared, leaving node 0 as the only coordinate the
                // command writes.
                mask.Nodes[1].Checked = false;
                mask.Nodes[2].Checked = false;
                NumericTextBoxArray position = page.Controls.Find("m_numRcsPosition", true).OfType<NumericTextBoxArray>().Single();
                position[0].Value = 0.9;
                position[2].Value = 0.5;
                page.m_OK_Click(null, EventArgs.Empty);

                for (int i = 0; i < 2; i++)
                {
                    // The expected shift is computed from each frame's own x, so frames that start
                    // at different x values all end at 0.9.
                    Vector3 shift = new Vector3(0.9 - refs[i].Translation.x, 0, 0);
                    AssertNear(refs[i].Translation.Add(shift), new LgTargetMath(p.Target(i + 1)).RefMatrix.Translation);
                    AssertNear(targets[i].Add(shift), p.Target(i + 1).Transform.GlobalMatrix.Translation);
                }
                AssertNear(refs[2].Translation, new LgTargetMath(p.Target(3)).RefMatrix.Translation);
            }
        }

        /// <summary>
        /// A relative turn of π/2 about the frame's z is applied to items 2 and 3. It must map each
        /// frame's old y axis onto its new x axis, keep z and the origin, and carry each target
        /// along. Carrying the target along means its pose relative to its frame, captured as
        /// local, is unchanged. Item 1 is not selected and must keep its frame exactly.
        /// </summary>
        [Fact]
        public void RcsRotationTurnsTheSelectedReferenceFramesWithTheirTargets()
        {
            using (OpenPath p = new OpenPath(3))
            {
                Matrix4[] refs = Enumerable.Range(1, 3).Select(i => new LgTargetMath(p.Target(i)).RefMatrix).ToArray();
                // local is each target expressed in its own reference frame (ref⁻¹ · target).
                // Multiplying the turned frame by it gives where a target that follows its frame
                // must end.
                Matrix4[] local = Enumerable.Range(1, 3).Select(i => refs[i - 1].Inverse().Multiply(p.Target(i).Transform.GlobalMatrix)).ToArray();
                p.Click(2);
                p.ShiftClick(3);
                p.Menu(3, "PathView_Edit_RCS_Rot");
                ProcessPac.ModifyUserControls.ucModifyRcsRot page = p.Page<ProcessPac.ModifyUserControls.ucModifyRcsRot>();
                // Ticking m_ckbModRelative makes the typed angles a turn added to the present
                // frame, and index 2 of the rotation boxes is the angle about z.
                Find<CheckBox>(page, "m_ckbModRelative").Checked = true;
                Find<NumericTextBoxArray>(page, "m_numRotation")[2].Value = Math.PI / 2;
                page.m_OK_Click(null, EventArgs.Empty);

                for (int i = 1; i < 3; i++)
                {
                    Matrix4 turned = new LgTargetMath(p.Target(i + 1)).RefMatrix;
                    AssertNear(new Vector3(refs[i].y), new Vector3(turned.x));
                    AssertNear(new Vector3(refs[i].z), new Vector3(turned.z));
                    AssertNear(refs[i].Translation, turned.Translation);
                    Assert.True(turned.Multiply(local[i]).AlmostEquals(p.Target(i + 1).Transform.GlobalMatrix));
                }
                Assert.True(refs[0].AlmostEquals(new LgTargetMath(p.Target(1)).RefMatrix));
            }
        }

        /// <summary>
        /// Under mm, the typed offset (5, 0, 10) means (0.005, 0, 0.01) m in each selected target's
        /// reference frame. MultiplyVector applies only the frame's rotation, so the expected move
        /// ignores the frame's origin. Items 1-3 are selected and item 4 must stay put.
        /// </summary>
        [Fact]
        public void OffsetMovesTheSelectedTargetsInTheirReference()
        {
            using (OpenPath p = new OpenPath(4))
            using (new Units("mm", "deg"))
            {
                Vector3[] before = Enumerable.Range(1, 4).Select(i => p.Target(i).Transform.GlobalMatrix.Translation).ToArray();
                Matrix4[] references = Enumerable.Range(1, 4).Select(i => new LgTargetMath(p.Target(i)).RefMatrix).ToArray();
                p.Click(1);
                p.ShiftClick(3);
                p.Menu(3, "PathView_Edit_Offset");
                ProcessPac.EditForms.ucModifyOffset page = p.Page<ProcessPac.EditForms.ucModifyOffset>();
                // The page holds one NumericTextBoxArray directly; fields 0 and 2 are its first
                // and third entries.
                NumericTextBoxArray offset = page.Controls.OfType<NumericTextBoxArray>().Single();
                offset[0].Value = 5;
                offset[2].Value = 10;
                page.m_OK_Click(null, EventArgs.Empty);

                for (int i = 0; i < 3; i++)
                    AssertNear(before[i].Add(references[i].MultiplyVector(new Vector3(0.005, 0, 0.01))), p.Target(i + 1).Transform.GlobalMatrix.Translation);
                AssertNear(before[3], p.Target(4).Transform.GlobalMatrix.Translation);
            }
        }

        /// <summary>
        /// Combo index 1 switches the offset to stick-out mode, and 2 typed in field 1 under mm is
        /// 0.002 m. The process targets, items 3 and 4, must end with a stick-out y of 0.002 while
        /// their z stays the tool's nominal stick-out. The air move is selected too but must not
        /// move. The approach must keep its distance to the start, which shows it follows its
        /// process target.
        /// </summary>
        [Fact]
        public void OffsetAsStickOutMovesTheProcessTargetsAcrossTheTorch()
        {
            using (OpenPath p = new OpenPath(1, AddSeam))
            using (new Units("mm", "deg"))
            {
                // Items: 1 air, 2 approach, 3 start, 4 end, 5 depart; the approach and depart follow their targets.
                double nominal = new LgPpTool(p.S.Tool).Properties.NominalStickOut;
                Vector3 air = p.Target(1).Transform.GlobalMatrix.Translation;
                // approachDistance is the approach-to-start length before the command; the same
                // length is compared afterwards, because the approach is allowed to move but only
                // together with the start.
                double approachDistance = p.Target(2).Transform.GlobalMatrix.Translation.Subtract(p.Target(3).Transform.GlobalMatrix.Translation).Length();
                p.Click(1);
                p.ShiftClick(5);
                p.Menu(5, "PathView_Edit_Offset");
                ProcessPac.EditForms.ucModifyOffset page = p.Page<ProcessPac.EditForms.ucModifyOffset>();
                page.Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
                page.Controls.OfType<NumericTextBoxArray>().Single()[1].Value = 2;
                page.m_OK_Click(null, EventArgs.Empty);

                foreach (int i in new[] { 3, 4 })
                {
                    Vector3 stickOut = new LgTargetMath(p.Target(i)).GetStickOut(nominal);
                    Assert.Equal(0.002, stickOut.y, 9);
                    Assert.Equal(nominal, stickOut.z, 9);
                }
                AssertNear(air, p.Target(1).Transform.GlobalMatrix.Translation);
                Assert.Equal(approachDistance, p.Target(2).Transform.GlobalMatrix.Translation.Subtract(p.Target(3).Transform.GlobalMatrix.Translation).Length(), 9);
            }
        }

        /// <summary>
        /// Selects the start and end items, 4 and 5. The page must show the tool's nominal
        /// stick-out first. Raising it by 0.005 must move each process target 0.005 along its old z
        /// axis: the move's length equals the absolute value of its component along z. The
        /// approach, item 3, is not selected and must not move.
        /// </summary>
        [Fact]
        public void StickOutMovesTheProcessTargetsAlongTheTorch()
        {
            using (OpenPath p = new OpenPath(2, AddSeam))
            {
                // Items: 1-2 air, 3 approach, 4 start, 5 end, 6 depart.
                Matrix4 start = p.Target(4).Transform.GlobalMatrix, end = p.Target(5).Transform.GlobalMatrix;
                // Only the approach position is kept, because only its translation is compared
                // after the command.
                Vector3 approach = p.Target(3).Transform.GlobalMatrix.Translation;
                double nominal = new LgPpTool(p.S.Tool).Properties.NominalStickOut;
                p.Click(4);
                p.ShiftClick(5);
                p.Menu(5, "PathView_Edit_StickOut");
                ProcessPac.ModifyUserControls.ucModifyStickOut page = p.Page<ProcessPac.ModifyUserControls.ucModifyStickOut>();
                NumericTextBoxArray stickOut = Find<NumericTextBoxArray>(page, "m_OffsetStickOut");
                // No Units block is active here, so the displayed value is compared straight to
                // the nominal stick-out from the tool's properties.
                Assert.Equal(nominal, stickOut[0].Value, 9);
                stickOut[0].Value = nominal + 0.005;
                page.m_OK_Click(null, EventArgs.Empty);

                foreach (var t in new[] { Tuple.Create(start, 4), Tuple.Create(end, 5) })
                {
                    Matrix4 moved = p.Target(t.Item2).Transform.GlobalMatrix;
                    Vector3 shift = moved.Translation.Subtract(t.Item1.Translation);
                    Assert.Equal(0.005, shift.Length(), 9);
                    // The absolute value is taken because the test does not fix whether the torch
                    // z points towards or away from the part.
                    Assert.Equal(0.005, Math.Abs(shift.Dot(new Vector3(t.Item1.z))), 9);
                    Assert.Equal(nominal + 0.005, new LgTargetMath(p.Target(t.Item2)).GetStickOut(nominal).z, 9);
                }
                AssertNear(approach, p.Target(3).Transform.GlobalMatrix.Translation);
            }
        }

        /// <summary>
        /// With a track, item 1 is the ActUnit and items 2-4 are the air moves. Typing 400 under mm
        /// into the first external axis box must store 0.4 m in eax_a of items 2 and 3 only. Item 4
        /// stays at 0, and the RAPID-unit read of item 3 gives 400 back.
        /// </summary>
        [Fact]
        public void ExternalAxesSetsTheTrackValueOfTheSelectedTargets()
        {
            using (OpenPath p = new OpenPath(3, null, true))
            using (new Units("mm", "deg"))
            {
                // Items: 1 ActUnit, 2-4 air moves.
                p.Click(2);
                p.ShiftClick(3);
                p.Menu(3, "PathView_Edit_ExternalAxes");
                ProcessPac.ModifyUserControls.ucModifyExtAxes page = p.Page<ProcessPac.ModifyUserControls.ucModifyExtAxes>();
                Find<NumericTextBox>(page, "m_ExtAxesValues_0").Value = 400;
                page.m_OK_Click(null, EventArgs.Empty);

                // GetExternalAxes(true) reads SI values; the false read further down gives the
                // same axis in the units RAPID uses.
                Assert.Equal(0.4, p.Target(2).RobTarget.GetExternalAxes(true).Eax_a, 9);
                Assert.Equal(0.4, p.Target(3).RobTarget.GetExternalAxes(true).Eax_a, 9);
                Assert.Equal(0, p.Target(4).RobTarget.GetExternalAxes(true).Eax_a, 9);
                Assert.Equal(400, p.Target(3).RobTarget.GetExternalAxes(false).Eax_a, 6);
            }
        }

        /// <summary>
        /// First, items 4 and 5 both get the track at 0.3, so the first of them holds a value that
        /// interpolation must overwrite. Interpolating over items 2-5 then spreads the track by the
        /// path length between the fixed ends 0 and 0.3. Each step is 0.1 m of a 0.3 m path, giving
        /// 0, 0.1, 0.2 and 0.3. Rounding to nine digits lets the exact array comparison pass
        /// despite floating point noise.
        /// </summary>
        [Fact]
        public void InterpolateExternalAxesSpreadsTheTrackByPathLength()
        {
            using (OpenPath p = new OpenPath(4, null, true))
            {
                // Items: 1 ActUnit, 2-5 air moves 0.1 m apart; the last two get the track at 0.3.
                p.Click(4);
                // No Units block is active, so 0.3 is typed as the value the task stores.
                p.ShiftClick(5);
                p.Menu(5, "PathView_Edit_ExternalAxes");
                ProcessPac.ModifyUserControls.ucModifyExtAxes page = p.Page<ProcessPac.ModifyUserControls.ucModifyExtAxes>();
                Find<NumericTextBox>(page, "m_ExtAxesValues_0").Value = 0.3;
                page.m_OK_Click(null, EventArgs.Empty);
                // A new click on item 2 followed by a shift click on item 5 replaces the earlier
                // selection with the range that is interpolated.
                p.Click(2);
                p.ShiftClick(5);

                // No menu offers this command (PathView_Interpolate_ExternalAxes): its list method is the entry.
                Assert.True(p.View.ItemLists.InterpolateExternalAxes(p.View.ItemLists.IndexActiveView, 2, 5).Result);

                // Range(2, 4) yields the items 2, 3, 4 and 5, the whole interpolated range.
                double[] track = Enumerable.Range(2, 4).Select(i => p.Target(i).RobTarget.GetExternalAxes(true).Eax_a).ToArray();
                Assert.Equal(new[] { 0, 0.1, 0.2, 0.3 }, track.Select(v => Math.Round(v, 9)));
            }
        }

        /// <summary>
        /// With only two moves selected, interpolation must refuse: it returns false, opens a
        /// dialog, and leaves the first move's track at 0.
        /// </summary>
        [Fact]
        public void InterpolateExternalAxesNeedsThreePoints()
        {
            using (OpenPath p = new OpenPath(2, null, true))
            {
                p.Click(2);
                p.ShiftClick(3);
                bool told = false;
                // The callback only records that a dialog was shown; the test does not inspect the
                // dialog's content.
                AddInSession.WhenDialogOpens(f => told = true);
                Assert.False(p.View.ItemLists.InterpolateExternalAxes(p.View.ItemLists.IndexActiveView, 2, 3).Result);
                Assert.True(told, "the user is told why");
                Assert.Equal(0, p.Target(2).RobTarget.GetExternalAxes(true).Eax_a);
            }
        }

        /// <summary>
        /// Converts air moves 2-3 of four into a seam named SeamX and asks for an approach 0.05 m
        /// and a depart 0.04 m from the seam ends. Kinds must read MoveL:0, MoveL:1, ArcL:2,
        /// ArcL:4, MoveL:5, MoveL:0, so the two converted moves became start and end and two new
        /// moves were added around them. Six moves plus control 0 make seven list controls.
        /// </summary>
        [Fact]
        public void AirToWeldMakesTheSelectedMovesASeamWithApproachAndDepart()
        {
            using (OpenPath p = new OpenPath(4))
            {
                p.Click(2);
                p.ShiftClick(3);
                p.Menu(3, "PathView_Convert_Air_To_Weld");
                ProcessPac.ModifyUserControls.ucConvertToProcess page = p.Page<ProcessPac.ModifyUserControls.ucConvertToProcess>();
                // The page must preselect the process imported for the session before any other
                // field is set.
                Assert.Equal(cProcess, page.PpProcessTemplateName);
                Find<CheckBox>(page, "m_ckbAddApproach").Checked = true;
                Find<NumericTextBox>(page, "m_ApproachDist").Value = 0.05;
                Find<CheckBox>(page, "m_ckbAddDepart").Checked = true;
                Find<NumericTextBox>(page, "m_DepartDist").Value = 0.04;
                Find<TextBox>(page, "m_SeamName").Text = "SeamX";
                page.m_OK_Click(null, EventArgs.Empty);

                Assert.Equal(new[] { "MoveL:0", "MoveL:1", "ArcL:2", "ArcL:4", "MoveL:5", "MoveL:0" }, Kinds(p.Path));
                // After the conversion, instructions 1 to 4 are approach, start, end and depart in
                // path order; each is wrapped to read its target and seam name.
                LgMoveInstruction start = new LgMoveInstruction((RsMoveInstruction)p.Path.Instructions[2]);
                LgMoveInstruction approach = new LgMoveInstruction((RsMoveInstruction)p.Path.Instructions[1]);
                LgMoveInstruction depart = new LgMoveInstruction((RsMoveInstruction)p.Path.Instructions[4]);
                LgMoveInstruction end = new LgMoveInstruction((RsMoveInstruction)p.Path.Instructions[3]);
                Assert.Equal(0.05, approach.ToPoint.Transform.GlobalMatrix.Translation.Subtract(start.ToPoint.Transform.GlobalMatrix.Translation).Length(), 9);
                Assert.Equal(0.04, depart.ToPoint.Transform.GlobalMatrix.Translation.Subtract(end.ToPoint.Transform.GlobalMatrix.Translation).Length(), 9);
                Assert.Equal("SeamX", start.GetSeamName(true));
                Assert.Equal(7, p.List.pnItemList.Controls.Count);
            }
        }

        /// <summary>
        /// Three air moves. The toolbar button flips the selected move from MoveL to MoveJ and
        /// back, keeping its target and zone, and leaves the other moves alone. The Modify menu
        /// then offers only the conversion away from the move's present type, so Linear_To_Joint is
        /// picked on a MoveL and Joint_To_Linear on the resulting MoveJ.
        /// </summary>
        [Fact]
        public void MoveLMoveJButtonConvertsTheSelectedMoveBothWays()
        {
            using (OpenPath p = new OpenPath(3))
            {
                string target = p.Target(2).Name;
                p.Click(2);
                // Toolbar with a null id clicks the popup entry itself as a button, and returns
                // the result of PerformClick.
                Assert.True(p.Toolbar("PathView_Convert_To_MoveL_MoveJ", null));
                RsMoveInstruction converted = (RsMoveInstruction)p.Path.Instructions[1];
                Assert.Equal("MoveJ", converted.Name);
                Assert.Equal(target, converted.GetToPointArgument().Value);
                Assert.Equal("z10", converted.InstructionArguments["Zone"].Value);
                Assert.Equal(new[] { "MoveL", "MoveJ", "MoveL" }, p.Path.Instructions.Cast<RsInstruction>().Select(i => i.Name));

                Assert.True(p.Toolbar("PathView_Convert_To_MoveL_MoveJ", null));
                Assert.Equal(new[] { "MoveL", "MoveL", "MoveL" }, p.Path.Instructions.Cast<RsInstruction>().Select(i => i.Name));

                // The Modify menu offers the conversion away from the move's present type.
                p.Click(3);
                p.Menu(3, "PathView_Convert_Linear_To_Joint");
                Assert.Equal(new[] { "MoveL", "MoveL", "MoveJ" }, p.Path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                p.Menu(3, "PathView_Convert_Joint_To_Linear");
                Assert.Equal(new[] { "MoveL", "MoveL", "MoveL" }, p.Path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
            }
        }

        /// <summary>
        /// Two selected MoveL moves merge into one MoveC. The first move's target becomes its
        /// circle point and the second move's target becomes its to point, so four moves become
        /// three. Converting back must restore four MoveL moves with the same four targets in their
        /// original order.
        /// </summary>
        [Fact]
        public void LinearAndCircularConvertThroughTheModifyMenu()
        {
            using (OpenPath p = new OpenPath(4))
            {
                // The target names are read before the conversion, because they are the only thing
                // the round trip must preserve.
                string[] targets = Enumerable.Range(1, 4).Select(i => p.Target(i).Name).ToArray();
                p.Click(2);
                p.ShiftClick(3);
                p.Menu(3, "PathView_Convert_Linear_To_Circular");
                Assert.Equal(new[] { "MoveL", "MoveC", "MoveL" }, p.Path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                RsMoveInstruction circle = (RsMoveInstruction)p.Path.Instructions[1];
                Assert.Equal(targets[1], circle.GetCirPointArgument().Value);
                Assert.Equal(targets[2], circle.GetToPointArgument().Value);
                Assert.True(p.Item(2).IsCircTarget);

                p.Click(2);
                p.ShiftClick(3);
                p.Menu(3, "PathView_Convert_Circular_To_Linear");
                Assert.Equal(new[] { "MoveL", "MoveL", "MoveL", "MoveL" }, p.Path.Instructions.Cast<RsInstruction>().Select(i => i.Name));
                Assert.Equal(targets, p.Path.Instructions.Cast<RsMoveInstruction>().Select(m => m.GetToPointArgument().Value));
            }
        }

        [Fact]
        public void AirApproachDepartAndWeldConvertThroughTheModifyMenu()
        {
            // Seam(0, true) adds no approach or depart (their offset is 0) but adds an air move
            // after the end. Item 2 becomes an approach referencing the start target (item 3), and
            // item 5 becomes a depart referencing the end target (item 4). Turning the approach
            // back gives definition 0 again. Turning the weld start into air must leave every
            // move, the depart included, on definition 0.
            using (OpenPath p = new OpenPath(2, Seam(0, true)))
            {
                // Items: 1-2 air, 3 start, 4 end, 5 air.
                p.Click(2);
                p.Menu(2, "PathView_Convert_Air_To_Approach");
                p.Click(5);
                p.Menu(5, "PathView_Convert_Air_To_Depart");
                Assert.Equal(new[] { "MoveL:0", "MoveL:1", "ArcL:2", "ArcL:4", "MoveL:5" }, Kinds(p.Path));
                // The reference target is how an approach or depart is tied to its process target;
                // the names are compared because both sides are the same task target.
                Assert.Equal(p.Target(3).Name, p.Item(2).LgTarget.ReferenceTarget.Name);
                Assert.Equal(p.Target(4).Name, p.Item(5).LgTarget.ReferenceTarget.Name);

                p.Click(2);
                p.Menu(2, "PathView_Convert_AppDep_To_Air");
                Assert.Equal(new[] { "MoveL:0", "MoveL:0", "ArcL:2", "ArcL:4", "MoveL:5" }, Kinds(p.Path));

                p.Click(3);
                p.Menu(3, "PathView_Convert_Weld_To_Air");
                Assert.Equal(new[] { "MoveL:0", "MoveL:0", "MoveL:0", "MoveL:0", "MoveL:0" }, Kinds(p.Path));
            }
        }

        [Fact]
        public void ToViaTurnsTheStartOfTheNextSeamIntoAVia()
        {
            // Two seams of start and end follow one air move, with no approach, depart or air
            // between them. Converting item 4, the second seam's start, to a via must make it
            // ArcL:3 so both seams run as one. Its instruction type must read 64 afterwards.
            using (OpenPath p = new OpenPath(1, q => { Seam(0, false)(q); Seam(0, false)(q); }))
            {
                // Items: 1 air, 2 start, 3 end, 4 start, 5 end.
                p.Click(4);
                p.Menu(4, "PathView_Convert_To_Via");
                Assert.Equal(new[] { "MoveL:0", "ArcL:2", "ArcL:4", "ArcL:3", "ArcL:4" }, Kinds(p.Path));
                Assert.Equal(64, p.Item(4).LgTarget.InstructionType);
            }
        }

        /// <summary>
        /// CircularSeam places the circle point on the circle of radius 0.1 about (0.2, 0.15), at
        /// 60° from the start, that is (0.15, about 0.2366). The arc's middle is therefore (0.2,
        /// 0.25). Adjusting must move both the circle point's reference frame and its target there,
        /// in work object coordinates.
        /// </summary>
        [Fact]
        public void AdjustCirclePointMovesItToTheMiddleOfTheArc()
        {
            using (OpenPath p = new OpenPath(1, CircularSeam))
            {
                // Items: 1 air, 2 start, 3 circle point, 4 end of the circular process move.
                Assert.True(p.Item(3).IsCircTarget);
                // The assert just above confirms that item 3 is the circle point before it is
                // clicked and adjusted.
                p.Click(3);
                p.Menu(3, "PathView_Adjust_CircPoint");

                Vector3 middle = p.S.WorkObject.UserFrame.GlobalMatrix.MultiplyPoint(new Vector3(0.2, 0.25, 0));
                AssertNear(middle, new LgTargetMath(p.Target(3)).RefMatrix.Translation);
                AssertNear(middle, p.Target(3).Transform.GlobalMatrix.Translation);
            }
        }

        [Fact]
        public void OptimizeInterpolatesTheSpinOfTheTargetsBetweenTheEnds()
        {
            // The same check runs for combo indexes 0 and 2, each on a fresh path, so the second
            // run does not start from the first run's result.
            foreach (int mode in new[] { 0, 2 })
            {
                // Spins of 0, 0.3, -0.2 and π/2 about the tool z make the ends differ by a quarter
                // turn, with two uneven inner targets that must be overwritten.
                using (OpenPath p = new OpenPath(4, null, false, new[] { 0, 0.3, -0.2, Math.PI / 2 }))
                {
                    Matrix4 start = p.Target(1).Transform.GlobalMatrix;
                    // The turn is measured in the start target's own frame (start⁻¹ · end), and
                    // its sign is kept for the expected values.
                    double turn = start.Inverse().Multiply(p.Target(4).Transform.GlobalMatrix).EulerXYZ.z;
                    Assert.Equal(Math.PI / 2, Math.Abs(turn), 9);
                    Optimize(p, 1, 4, "OptimizeTargets_Interpolate_Targets", page => page.Controls.Cast<Control>()
                        .SelectMany(c => c.Controls.OfType<ComboBox>()).Single().SelectedIndex = mode);

                    for (int i = 2; i <= 3; i++)
                    {
                        Matrix4 target = p.Target(i).Transform.GlobalMatrix;
                        // Targets 2 and 3 must sit at 1/3 and 2/3 of the turn. For a turn of π/2
                        // that is π/6 and π/3, with the torch z unchanged.
                        Assert.Equal((i - 1) * turn / 3, start.Inverse().Multiply(target).EulerXYZ.z, 6);
                        AssertNear(new Vector3(start.z), new Vector3(target.z));
                    }
                }
            }
        }

        /// <summary>
        /// The ends again differ by a quarter turn, here as a spin of -π/2. The inner targets must
        /// be that world turn scaled to 1/3 and 2/3 and applied in front of the start orientation,
        /// each at its own original position.
        /// </summary>
        [Fact]
        public void OptimizeInterpolatesTheRobotWristBetweenTheEnds()
        {
            using (OpenPath p = new OpenPath(4, null, false, new[] { 0, 0.3, -0.2, -Math.PI / 2 }))
            {
                // The ends differ by a turn about the world Z, which is the wrist's axis 4 on the stand-in robot.
                Matrix4 start = p.Target(1).Transform.GlobalMatrix;
                // Multiplying end · start⁻¹ gives the turn expressed in world axes, where the
                // start⁻¹ · end form in the previous test gives it in the start's own axes.
                double turn = p.Target(4).Transform.GlobalMatrix.Multiply(start.Inverse()).EulerZYX.z;
                Assert.Equal(Math.PI / 2, Math.Abs(turn), 9);
                Vector3[] positions = Enumerable.Range(1, 4).Select(i => p.Target(i).Transform.GlobalMatrix.Translation).ToArray();
                Optimize(p, 1, 4, "OptimizeTargets_Interpolate_RobotWrist");

                for (int i = 2; i <= 3; i++)
                {
                    Matrix4 target = p.Target(i).Transform.GlobalMatrix;
                    // The expected orientation is a pure world rotation about z by the fraction of
                    // the turn, multiplied in front of the start. Its translation is then replaced
                    // by the target's original position, so position and orientation are checked
                    // together.
                    Matrix4 expected = new Matrix4(new Vector3(0, 0, 0), new Vector3(0, 0, (i - 1) * turn / 3)).Multiply(start);
                    expected.Translation = positions[i - 1];
                    Assert.True(expected.AlmostEquals(target), "target " + i + ": " + target.EulerZYX + " " + expected.EulerZYX);
                }
            }
        }

        /// <summary>
        /// Spins of 0, π/3 and -π/6 leave targets 2 and 3 turned away from target 1. After the
        /// option runs, both must share target 1's x and z axes.
        /// </summary>
        [Fact]
        public void OptimizeSpinsTheTargetsToTheLeastAxesMove()
        {
            using (OpenPath p = new OpenPath(3, null, false, new[] { 0, Math.PI / 3, -Math.PI / 6 }))
            {
                Matrix4 first = p.Target(1).Transform.GlobalMatrix;
                Optimize(p, 1, 3, "OptimizeTargets_Minimize_Axes_Move");

                for (int i = 2; i <= 3; i++)
                {
                    Matrix4 target = p.Target(i).Transform.GlobalMatrix;
                    AssertNear(new Vector3(first.x), new Vector3(target.x));
                    AssertNear(new Vector3(first.z), new Vector3(target.z));
                }
            }
        }

        /// <summary>
        /// Pivoting must tilt each torch, the negated target z, 10° away from its reference frame's
        /// z. The tilt must point towards negative world x, where the robot base is, and every
        /// position must stay where it was.
        /// </summary>
        [Fact]
        public void OptimizePivotsTheToolTowardsTheRobot()
        {
            using (OpenPath p = new OpenPath(3))
            {
                Vector3[] positions = Enumerable.Range(1, 3).Select(i => p.Target(i).Transform.GlobalMatrix.Translation).ToArray();
                // Optimize selects the range from item 1 to item 3, so all three targets are
                // pivoted and checked.
                Optimize(p, 1, 3, "OptimizeTargets_Pivot_ToolX");

                for (int i = 1; i <= 3; i++)
                {
                    Matrix4 target = p.Target(i).Transform.GlobalMatrix;
                    Vector3 torch = new Vector3(target.z).Multiply(-1);
                    Vector3 up = new Vector3(new LgTargetMath(p.Target(i)).RefMatrix.z);
                    Assert.Equal(10 * Math.PI / 180, Math.Acos(torch.Dot(up)), 6);
                    Assert.True(torch.x < 0, "leans towards the robot at the world origin");
                    AssertNear(positions[i - 1], target.Translation);
                }
            }
        }

        [Fact]
        public void OptimizeSpinsXToTheRobotBase()
        {
            using (OpenPath p = new OpenPath(3))
            {
                // All three air moves share one orientation, so the z of target 2 serves as the z
                // every target must keep.
                Vector3 z = new Vector3(p.Target(2).Transform.GlobalMatrix.z);
                Optimize(p, 1, 3, "OptimizeTargets_Spin_X_To_RobotBase");

                for (int i = 1; i <= 3; i++)
                {
                    Matrix4 target = p.Target(i).Transform.GlobalMatrix;
                    // The expected x is the direction from the target to the world origin with its
                    // part along z removed, then normalised. For example, a target at (0.1, 0,
                    // 0.05) with z (0,0,-1) expects x (-1, 0, 0).
                    Vector3 toBase = new Vector3(0, 0, 0).Subtract(target.Translation);
                    Vector3 across = toBase.Subtract(z.Multiply(toBase.Dot(z)));
                    across.Normalize();
                    AssertNear(across, new Vector3(target.x));
                    AssertNear(z, new Vector3(target.z));
                }
            }
        }

        [Fact]
        public void OptimizeCopiesXOrTheOrientationOfTheActiveTarget()
        {
            // Both options run on fresh paths. With the spins used here, each must give targets 2
            // and 3 the x and z of target 1, the active item because it was clicked first, while
            // keeping their positions.
            foreach (string option in new[] { "OptimizeTargets_Copy_X_From_Selected", "OptimizeTargets_Copy_Ori_From_Selected" })
            {
                using (OpenPath p = new OpenPath(3, null, false, new[] { 0.4, -0.3, 0.9 }))
                {
                    Matrix4 active = p.Target(1).Transform.GlobalMatrix;
                    Vector3[] positions = Enumerable.Range(1, 3).Select(i => p.Target(i).Transform.GlobalMatrix.Translation).ToArray();
                    Optimize(p, 1, 3, option);

                    for (int i = 2; i <= 3; i++)
                    {
                        Matrix4 target = p.Target(i).Transform.GlobalMatrix;
                        AssertNear(new Vector3(active.x), new Vector3(target.x));
                        AssertNear(new Vector3(active.z), new Vector3(target.z));
                        AssertNear(positions[i - 1], target.Translation);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes moves 2-3 of four after the confirmation dialog is answered Yes. The moves to
        /// the first and last targets must remain. The two deleted targets must be gone from the
        /// task's targets and its data declarations. Two moves remain, so the list shows three
        /// controls.
        /// </summary>
        [Fact]
        public void DeleteRemovesTheSelectedMovesAndTheirTargets()
        {
            using (OpenPath p = new OpenPath(4))
            {
                string[] names = Enumerable.Range(1, 4).Select(i => p.Target(i).Name).ToArray();
                p.Click(2);
                p.ShiftClick(3);
                // The Yes answer is registered before the menu is picked, because the dialog opens
                // during the pick.
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                // The delete entry is matched by its localised text through Text, which Menu
                // compares against both name and text.
                p.Menu(3, Text("PathView_Delete_Item"));

                Assert.Equal(new[] { names[0], names[3] }, p.Path.Instructions.Cast<RsMoveInstruction>().Select(m => m.GetToPointArgument().Value));
                string[] targets = p.S.Task.Targets.Cast<RsTarget>().Select(t => t.Name).ToArray();
                Assert.Contains(names[0], targets);
                Assert.DoesNotContain(names[1], targets);
                Assert.DoesNotContain(names[2], targets);
                Assert.Null(p.S.Task.DataDeclarations.Cast<RsDataDeclaration>().FirstOrDefault(d => d.Name == names[1]));
                Assert.Equal(3, p.List.pnItemList.Controls.Count);
            }
        }

        /// <summary>
        /// Answering No to the confirmation must leave both moves and both targets in the task.
        /// </summary>
        [Fact]
        public void DeleteAnsweredNoKeepsThePath()
        {
            using (OpenPath p = new OpenPath(2))
            {
                p.Click(2);
                AddInSession.WhenDialogOpens(null, DialogResult.No);
                p.Menu(2, Text("PathView_Delete_Item"));

                Assert.Equal(2, p.Path.Instructions.Count);
                Assert.Equal(2, p.S.Task.Targets.Count);
            }
        }

        /// <summary>
        /// Under mm, the info page for the start target must show the nominal stick-out times 1000
        /// with two decimals, an offset of 0.00, and the same tooltip text as the item. Both
        /// expected strings are formatted in the current culture, so the decimal separator matches
        /// what the label shows.
        /// </summary>
        [Fact]
        public void ItemInfoShowsTheStickOutOfAProcessTarget()
        {
            using (OpenPath p = new OpenPath(1, AddSeam))
            using (new Units("mm", "deg"))
            {
                // Items: 1 air, 2 approach, 3 start, 4 end, 5 depart.
                double nominal = new LgPpTool(p.S.Tool).Properties.NominalStickOut;
                p.Click(3);
                p.Menu(3, Text("PathView_Show_ItemInfo"));
                ProcessPac.OtherForms.ucItemInfo page = p.Page<ProcessPac.OtherForms.ucItemInfo>();

                Assert.Equal((nominal * 1000).ToString("0.00"), Find<Label>(page, "m_StickOut").Text);
                Assert.Equal(0.0.ToString("0.00"), Find<Label>(page, "m_Offset").Text);
                Assert.Equal(p.Item(3).ToolTipText, Find<Label>(page, "m_ItemToolTipText").Text);
            }
        }

        /// <summary>
        /// Setting item 2's reference frame as the UCS must make the station's UCS that same frame
        /// object, which is why Same is used. Selecting items 1-3 and choosing Select Instructions
        /// must put exactly the path's three instructions, in order, into the global selection.
        /// </summary>
        [Fact]
        public void LocateSetsTheUcsAndSelectsTheInstructions()
        {
            using (OpenPath p = new OpenPath(3))
            {
                p.Click(2);
                p.Menu(2, Text("PathView_Set_RCS_As_UCS"));
                Assert.Same(p.Target(2).ReferenceFrame, p.S.Station.UCS);

                p.Click(1);
                p.ShiftClick(3);
                p.Menu(3, Text("PathView_Select_Instructions"));
                Assert.Equal(p.Path.Instructions.Cast<RsInstruction>(), Selection.SelectedObjects.Cast<RsInstruction>());
            }
        }

        #region Building and driving
        /// <summary>Ticks (or clears) an argument's box, as far as the page lets the user, and types its value.</summary>
        private static void SetArgument(ProcessPac.EditForms.ucEditInst page, string name, bool on, string value)
        {
            // The argument's position in InstructionArgumentDatas is the Tag that its check box
            // and combo box carry; FindIndex gives -1 when the name is absent.
            int index = Array.FindIndex(page.InstructionArgumentDatas, a => a.ParameterName == name);
            // The rows are the page's grandchildren, one container level down, where the argument
            // editors sit.
            Control[] rows = page.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).ToArray();
            CheckBox box = rows.OfType<CheckBox>().Single(c => (int)c.Tag == index);
            // Asserting AutoCheck first proves the user could tick the box, so the test does not
            // set a state the page would refuse.
            Assert.True(box.AutoCheck, name + " can be switched");
            box.Checked = on;
            // A null value leaves the combo box alone, which is what a switch argument such as
            // Conc needs.
            if (value != null)
                rows.OfType<ComboBox>().Single(c => (int)c.Tag == index).Text = value;
        }

        /// <summary>
        /// Selects the items from..to, opens Optimize targets from the Modify menu, picks the
        /// option (by its text), sets what else is given, presses OK and waits for it to finish.
        /// </summary>
        private static void Optimize(OpenPath p, int from, int to, string option, Action<UCBase> settings = null)
        {
            // The range is selected first, because the Optimize entry acts on the marked items and
            // opens from the last one.
            p.Click(from);
            p.ShiftClick(to);
            p.Menu(to, "PathView_Optimize_SelectedTargets");
            ProcessPac.PathViews.UserControls.Edit.ucOptimizeTargets page = p.Page<ProcessPac.PathViews.UserControls.Edit.ucOptimizeTargets>();
            // The option radio button is matched by its localised text, read from the add-in's
            // resources, among the page's grandchildren.
            page.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<RadioButton>()).Single(r => r.Text == Text(option)).Checked = true;
            // Optional settings, such as a mode combo box, are applied after the option is picked
            // and before OK is pressed.
            settings?.Invoke(page);
            page.m_OK_Click(null, EventArgs.Empty);
            // The page clears UserControlVisibleFlag when it closes, so messages are pumped until
            // then or for at most 60 seconds. The assert that follows turns a timeout into a clear
            // failure instead of letting later checks read half-done targets.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (page.UserControlVisibleFlag && DateTime.Now < end)
                Application.DoEvents();
            Assert.False(page.UserControlVisibleFlag, "the optimisation did not finish");
        }

        /// <summary>
        /// A circular seam on the work object: start (0.1, 0.15), a circle point off the middle of
        /// the half circle about (0.2, 0.15), end (0.3, 0.15).
        /// </summary>
        private static void CircularSeam(OpenPath p)
        {
            // Creation starts from the path's last instruction, so the seam is appended after the
            // air moves; n is the counter that creation updates by reference.
            RsInstruction last = p.Path.Instructions[p.Path.Instructions.Count - 1];
            int n = 0;
            double a = Math.PI / 3;
            // Each tuple holds the value passed as creation's first argument, x, y, and the flag
            // passed as the eighth argument, which is true only for the middle point. The points
            // lie on the circle of radius 0.1 about (0.2, 0.15).
            foreach (var point in new[] { Tuple.Create(32, 0.1, 0.15, false), Tuple.Create(64, 0.2 - 0.1 * Math.Cos(a), 0.15 + 0.1 * Math.Sin(a), true), Tuple.Create(128, 0.3, 0.15, false) })
            {
                // The point is given in work object coordinates and turned into a global reference
                // frame by multiplying the user frame with a pure translation.
                Matrix4 reference = p.S.WorkObject.UserFrame.GlobalMatrix.Multiply(new Matrix4(new Vector3(point.Item2, point.Item3, 0)));
                // Only the last point is created with circular motion, so the three points become
                // a start followed by one circular move through the middle point.
                last = LgPathHelper.CreateWeldInstruction(point.Item1, p.Weld, last, reference, new Vector3(0, 0, 0), new Vector3(0, 0, 0),
                    (int)(point.Item1 == 128 ? MotionType.Circular : MotionType.Linear), point.Item4, false, ref n, "Seam1", new Vector3(0, 0, 0), new RobotConfiguration());
            }
        }

        /// <summary>Each move as instruction:number of its process definition (0 air ... 5 depart).</summary>
        private static string[] Kinds(RsPathProcedure path)
        {
            // Each move is written as its name and its process definition number, for example
            // "ArcL:2" for DefaultProcess_2. Every instruction is cast to RsMoveInstruction, so
            // the path passed in must hold only moves, which excludes the ActUnit of track paths.
            return path.Instructions.Cast<RsMoveInstruction>().Select(m => m.Name + ":" + m.ProcessDefinitionName.Replace(cProcess + "_", "")).ToArray();
        }

        private static void AddSeam(OpenPath p)
        {
            // The appDep of 0.05 is passed as the offset vector (0, 0, 0.05), which gives the seam
            // an approach and a depart 0.05 m above its ends.
            Seam(0.05, false)(p);
        }

        /// <summary>
        /// A seam of the weld process after the air moves: start at (0.1, 0.15) and end at (0.3,
        /// 0.15) on the work object, each process target on its own reference; with approach and
        /// depart this far above, and an air move 0.1 m above the end after it when asked.
        /// </summary>
        private static Action<OpenPath> Seam(double appDep, bool airAfter)
        {
            return p =>
            {
                // On an empty path, last is null, which makes the start the path's first
                // instruction.
                RsInstruction last = p.Path.Instructions.Count > 0 ? p.Path.Instructions[p.Path.Instructions.Count - 1] : null;
                int n = 0;
                // 32 and 128 are the values passed as creation's first argument for the seam's two
                // points, at x 0.1 and 0.3 with y 0.15.
                foreach (var point in new[] { Tuple.Create(32, 0.1), Tuple.Create(128, 0.3) })
                {
                    Matrix4 reference = p.S.WorkObject.UserFrame.GlobalMatrix.Multiply(new Matrix4(new Vector3(point.Item2, 0.15, 0)));
                    // The final offset vector (0, 0, appDep) is the only per-seam difference; an
                    // appDep of 0 gives a seam with no approach or depart.
                    last = LgPathHelper.CreateWeldInstruction(point.Item1, p.Weld, last, reference, new Vector3(0, 0, 0), new Vector3(0, 0, 0),
                        (int)MotionType.Linear, false, false, ref n, "Seam1", new Vector3(0, 0, appDep), new RobotConfiguration());
                }
                // The air move after the seam reuses n and uses the work object's own frame with a
                // position of (0.3, 0.15, 0.1), 0.1 m above the end, and no seam name.
                if (airAfter)
                    LgPathHelper.CreateWeldInstruction(1, p.Weld, last, p.S.WorkObject.UserFrame.GlobalMatrix, new Vector3(0.3, 0.15, 0.1), new Vector3(Math.PI, 0, 0),
                        (int)MotionType.Linear, false, false, ref n, "", new Vector3(0, 0, 0), new RobotConfiguration());
            };
        }

        /// <summary>Shows lengths and angles in these units (as set in the host's options) while it lives.</summary>
        private sealed class Units : IDisposable
        {
            /// <summary>
            /// The field initialisers run before the constructor body, so they capture the units
            /// that were active before this object changes them; Dispose puts those back.
            /// </summary>
            readonly MeasuringUnit _length = Quantity.Length.ActiveMeasuringUnit, _angle = Quantity.Angle.ActiveMeasuringUnit;

            public Units(string length, string angle)
            {
                // Single throws if no unit has this display name, so a mistyped unit fails at
                // construction and nothing is changed.
                Quantity.Length.ActiveMeasuringUnit = Quantity.Length.MeasuringUnits.Single(u => u.DisplayName == length);
                Quantity.Angle.ActiveMeasuringUnit = Quantity.Angle.MeasuringUnits.Single(u => u.DisplayName == angle);
            }

            public void Dispose()
            {
                Quantity.Length.ActiveMeasuringUnit = _length;
                Quantity.Angle.ActiveMeasuringUnit = _angle;
            }
        }

        /// <summary>A MoveAbsJ to a joint target made by the task, at the end of the path.</summary>
        private static void AddJointMove(OpenPath p)
        {
            // A joint target is created from a default description through the task helper, and a
            // move instruction naming that target is appended after what the path already holds.
            RsJointTarget target = new LgTask(p.S.Task).CreateJointTarget(new ProcessPac.PathImportExport.PpJointTargetDescription(), 1, null, false);
            p.Path.Instructions.Add(new RsMoveInstruction(p.S.Task, "MoveAbs", "Default", target.Name));
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            // The search is recursive through all child controls, and Single demands exactly one
            // control with the name.
            return (T)page.Controls.Find(name, true).Single();
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // AlmostEquals compares with its own tolerance; the message prints both vectors so a
            // failure shows how far off the result is.
            Assert.True(expected.AlmostEquals(actual), "expected " + expected + ", got " + actual);
        }
        #endregion

        #region Open path
        /// <summary>
        /// A session with the default weld process in its task, a part made with the ribbon whose
        /// first path holds <c>airMoves</c> air moves (0.1 m apart along the work object's x, 50 mm
        /// above it, on the work object's frame with angles 180°, 0, spin), then what
        /// <c>build</c> adds, opened in the path view from the browser. With <c>track</c> the task
        /// also moves a track, which the path activates first.
        /// </summary>
        private sealed class OpenPath : IDisposable
        {
            /// <summary>
            /// The session every other member goes through; Dispose ends it.
            /// </summary>
            public readonly AddInSession S;
            /// <summary>
            /// The path procedure the part's first browser node shows, which is the path the view
            /// opens.
            /// </summary>
            public readonly RsPathProcedure Path;
            /// <summary>
            /// The imported weld process, passed to every CreateWeldInstruction call so the created
            /// moves use its definitions.
            /// </summary>
            public readonly Process Weld;

            public OpenPath(int airMoves, Action<OpenPath> build = null, bool track = false, double[] spins = null)
            {
                // The session comes first, because the track, the process import and the ribbon
                // all act on its station and task.
                S = new AddInSession();
                if (track)
                {
                    // A track (one prismatic joint) the task moves as its external axis 7 (eax_a).
                    Mechanism rail = new Mechanism("Track", MechanismType.ExternalAxis);
                    // The mechanism is added to the station before the task's mechanical unit
                    // refers to it.
                    S.Station.GraphicComponents.Add(rail);
                    S.Task.MechanicalUnits.Add(new RsMechanicalUnit("M7DM1", rail, MechanicalUnitType.Manipulator, new[] { 0 }, new[] { 7 }));
                }
                // The process is imported before the Process object is built on it and before the
                // browser refresh, so the refresh can show it.
                ImportWeldProcess(S.Task);
                Weld = new Process(S.Task, cProcess);
                // The browser shows the new template after a refresh of the robot node.
                FromMenu(S.Browser, () => RightClick(S.Tree, S.Tree.Nodes[0]), m => m.Text == Text("BROWSER_POPUPMENU_REFRESH")).PerformClick();
                // The ribbon command leaves the new part's node selected, and its first child node
                // is the path this fixture fills.
                Assert.True(S.Click("Ribbon_Create_Part"));
                TreeNode pathNode = S.Tree.SelectedNode.Nodes[0];
                Path = S.Task.PathProcedures[pathNode.Text];
                // Setting the path as the active one makes it the path the station's active task
                // works on.
                S.Station.ActiveTask.ActivePathProcedure = Path;
                // last chains each created instruction after the previous one; with no track the
                // first air move starts the path.
                RsInstruction last = null;
                if (track)
                {
                    // The path activates the track first (item 1).
                    LgActionInstruction actUnit = new LgActionInstruction(new LgTask(S.Task).CreateActionInstruction("ActUnit", "Default"));
                    // The ActUnit's MechUnit argument names the track's mechanical unit, so the
                    // path activates the track before any move.
                    actUnit.SetArgumentValueByArgName("MechUnit", "M7DM1");
                    Path.Instructions.Add(last = actUnit.ActionInstruction);
                }
                int n = 0;
                // Air move i lies 0.1 × i m along the work object's x and 0.05 m above it, with
                // angles (π, 0, spin). spins must hold at least airMoves entries when it is given.
                for (int i = 0; i < airMoves; i++)
                    last = LgPathHelper.CreateWeldInstruction(1, Weld, last, S.WorkObject.UserFrame.GlobalMatrix, new Vector3(0.1 * i, 0, 0.05),
                        new Vector3(Math.PI, 0, spins == null ? 0 : spins[i]), (int)MotionType.Linear, false, false, ref n, "", new Vector3(0, 0, 0), new RobotConfiguration());
                // build runs after the air moves, so anything it adds comes after them in the
                // path.
                build?.Invoke(this);
                // Opening from the browser's context menu shows the path in the path view that
                // View and List read.
                MenuItem open = FromMenu(S.Browser, () => RightClick(S.Tree, pathNode), m => m.Text == Text("BROWSER_POPUPMENU_OPEN_PATH"));
                open.PerformClick();
            }

            public ucPathView View
            {
                // The path view comes from the UIManager's shared instance, not from this fixture,
                // so only one path view is in play.
                get { return UIManager.PathView; }
            }

            public ItemListView List
            {
                get { return View.ActiveView; }
            }

            public PathItem Item(int index)
            {
                // The index counts every control of the item list, including control 0, so item 1
                // is the first instruction.
                return (PathItem)List.pnItemList.Controls[index];
            }

            public RsTarget Target(int index)
            {
                // The task target behind the item; it throws for items that have no target, such
                // as the ActUnit.
                return Item(index).LgTarget.Target;
            }

            /// <summary>A left click on the item.</summary>
            public void Click(int index)
            {
                // An item of an inactive list is first reported as activating its list, which a
                // real first click does, so the click that follows acts on the right list.
                if (!Item(index).IsActive)
                    Raise(index, ItemListView.e_ItemClickAction.ActivateItemList);
                Raise(index, ItemListView.e_ItemClickAction.Click);
            }

            /// <summary>A shift click: the range from the active item to this one.</summary>
            public void ShiftClick(int index)
            {
                // MarkRange marks from the active item to this one, so it assumes a Click made an
                // item active before.
                Raise(index, ItemListView.e_ItemClickAction.MarkRange);
            }

            /// <summary>A right click on the item, then the pick of the menu item with this id.</summary>
            public void Menu(int index, string id)
            {
                MenuItem item = FromMenu(View, () =>
                {
                    // An item that is already selected or marked is not clicked again, because a
                    // click would replace a shift-click range with a single item.
                    if (!Item(index).Selected && !Item(index).Marked)
                        Raise(index, ItemListView.e_ItemClickAction.Click);
                    Raise(index, ItemListView.e_ItemClickAction.ShowMenu);
                }, m => m.Name == id || m.Text == id);
                item.PerformClick();
            }

            /// <summary>Clicks a button of the path view's tool bar (in a popup when given).</summary>
            public bool Toolbar(string popup, string id)
            {
                // The view holds exactly one tool bar, and popup names a control of its command
                // bar.
                ToolBarControl bar = View.Controls.OfType<ToolBarControl>().Single();
                CommandBarControl c = bar.CommandBar.Controls[popup];
                // When id is given, popup is opened as a CommandBarPopup and the button is looked
                // up inside it; otherwise popup is itself the button.
                if (id != null)
                    c = ((CommandBarPopup)c).Controls[id];
                return ((CommandBarButton)c).PerformClick();
            }

            /// <summary>The page of this type the path view shows in a tool window.</summary>
            public T Page<T>() where T : UCBase
            {
                // Only visible tool windows with a hosted control are searched, and only their
                // direct children of type T; Single requires exactly one shown page.
                return UIEnvironment.Windows.OfType<ToolWindow>().Where(w => w.Visible && w.Control != null)
                    .SelectMany(w => w.Control.Controls.OfType<T>()).Single(uc => uc.UserControlVisibleFlag);
            }

            /// <summary>
            /// What a path item reports to its list when the user clicks it (PathItem.OnMouseClick
            /// reads the real modifier keys, so a test raises the report itself).
            /// </summary>
            private void Raise(int index, ItemListView.e_ItemClickAction action)
            {
                PathItem item = Item(index);
                // The item's private ItemClick delegate is read through reflection and invoked
                // with the same event data a click produces, namely index, item type, action and a
                // point 5 px into the item.
                Delegate handler = (Delegate)typeof(PathItem).GetField("ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
                handler.DynamicInvoke(item, new PathItemEventData(index, item.ItemType, (int)action, new System.Drawing.Point(5, 5)));
            }

            public void Dispose()
            {
                // Ending the session ends every object this fixture built inside it.
                S.Dispose();
            }
        }

        /// <summary>
        /// Opens a context menu through <paramref name="open"/> (which stays in the menu's loop while
        /// it is up, as for a user), takes the item the user picks and closes the menu.
        /// </summary>
        private static MenuItem FromMenu(Control owner, Action open, Func<MenuItem, bool> pick)
        {
            // The owner's private m_Menu field holds its context menu; it is read through
            // reflection because it is not public.
            ContextMenu menu = (ContextMenu)owner.GetType().GetField("m_Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            MenuItem found = null;
            int tries = 0;
            Action look = null;
            look = () =>
            {
                // The menu's whole tree is searched, submenus included, on every try.
                found = Flatten(menu.MenuItems).FirstOrDefault(pick);
                // Up to 50 lookups are made. While nothing matches, the lookup queues itself
                // again, so it keeps running inside the menu's loop until the entries exist.
                // Either a match or running out of tries closes the menu, which lets open return.
                if (found == null && ++tries < 50)
                    owner.BeginInvoke(look);
                else
                    CloseMenu(menu);
            };
            // Reading Handle creates the owner's window handle, which BeginInvoke needs before it
            // can queue anything.
            IntPtr handle = owner.Handle;
            // The lookup is queued before open is called, so it runs from inside the menu's
            // message loop while the menu is up.
            owner.BeginInvoke(look);
            open();
            // Messages still queued when open returns are pumped so a pending lookup finishes
            // before found is checked.
            Application.DoEvents();
            Assert.NotNull(found);
            return found;
        }

        /// <summary>Closes a shown context menu as a click beside it does (Mono's menu tracker ends its loop).</summary>
        private static void CloseMenu(Menu menu)
        {
            // The menu's private tracker field is read and its Deactivate method is invoked
            // through reflection, which ends the shown menu's loop.
            object tracker = typeof(Menu).GetField("tracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
            tracker.GetType().GetMethod("Deactivate", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(tracker, null);
        }

        /// <summary>
        /// Depth first, each entry comes before its own submenu entries, so FirstOrDefault prefers
        /// the outer entry when names repeat.
        /// </summary>
        private static IEnumerable<MenuItem> Flatten(Menu.MenuItemCollection items)
        {
            foreach (MenuItem m in items)
            {
                yield return m;
                foreach (MenuItem c in Flatten(m.MenuItems))
                    yield return c;
            }
        }

        /// <summary>A right click on a browser node as WinForms delivers it: mouse down, then up.</summary>
        private static void RightClick(TreeView tree, TreeNode node)
        {
            // Reading Handle makes sure the tree has a window before the mouse handlers run.
            IntPtr handle = tree.Handle;
            // EnsureVisible scrolls the node into view so its Bounds give a point inside the
            // visible tree.
            node.EnsureVisible();
            // The click point is 2 px into the node and halfway down it, so the tree hits that
            // node.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + node.Bounds.Height / 2, 0);
            // The protected OnMouseDown and OnMouseUp are invoked through reflection in that
            // order, as a real right click delivers them.
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { e });
        }

        private static string Text(string id)
        {
            // The string is read from the add-in's resources for the current UI culture, so the
            // tests match the texts the user sees.
            return new System.Resources.ResourceManager("ProcessPac.Properties.Resources", typeof(MainClass).Assembly).GetString(id);
        }

        /// <summary>
        /// The parameter groups of the ArcL description: Conc, WObj and SeamName are optional, and
        /// ToPoint, Speed, Zone and Tool are required.
        /// </summary>
        private const string cParams = "<Group optional='true'><Parameter name='Conc' dataType='switch'/></Group>" +
            "<Group><Parameter name='ToPoint' dataType='robtarget' pointType='ToPoint'/></Group>" +
            "<Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
            "<Group><Parameter name='Zone' dataType='zonedata'/></Group>" +
            "<Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group>" +
            "<Group optional='true'><Parameter name='WObj' dataType='wobjdata' accessMode='Persistent'/></Group>" +
            "<Group optional='true'><Parameter name='SeamName' dataType='string'/></Group>";
        /// <summary>
        /// The default arguments every instruction template gets; the first test's "z10"
        /// expectation comes from this.
        /// </summary>
        private const string cArgs = "<Argument name='Speed' value='v1000'/><Argument name='Zone' value='z10'/><Argument name='Tool' value='tool0'/>" +
            "<Argument name='WObj' value='wobj0' enabled='true'/>";

        /// <summary>The add-in's default process template (AppSettings.Global.DefaultProcessTemplate), which its install provides.</summary>
        private const string cProcess = "DefaultProcess";

        /// <summary>
        /// A station with the default weld process installed: definitions _0 (air) to _5 (depart),
        /// the process ones with the instructions ArcL and ArcC.
        /// </summary>
        private static void ImportWeldProcess(RsTask task)
        {
            // ArcC reuses cParams with a CirPoint group inserted just before the ToPoint group, so
            // its circle point precedes its to point.
            string xml = "<ProcessDefinitions>" +
                "<MoveInstructionDescription name='ArcL' motionType='Linear'><InstructionParameterGroups>" + cParams + "</InstructionParameterGroups></MoveInstructionDescription>" +
                "<MoveInstructionDescription name='ArcC' motionType='Circular'><InstructionParameterGroups>" +
                cParams.Replace("<Group><Parameter name='ToPoint'", "<Group><Parameter name='CirPoint' dataType='robtarget' pointType='CirPoint'/></Group><Group><Parameter name='ToPoint'") +
                "</InstructionParameterGroups></MoveInstructionDescription>";
            // The template names for the definitions _0 to _5, in index order.
            string[] templates = { "_Air", "_Approach", "_ProcStart", "_ProcVia", "_ProcEnd", "_Depart" };
            for (int i = 0; i < 6; i++)
            {
                // Only definitions 2, 3 and 4 use the process instructions ArcL and ArcC; the
                // others use MoveL and MoveC.
                bool process = i >= 2 && i <= 4;
                string linear = process ? "ArcL" : "MoveL", circular = process ? "ArcC" : "MoveC";
                // Each definition is named DefaultProcess_i. Definition 0's template is active on
                // Joint motion and the others on Linear. Every definition gets linear, joint and
                // circular instruction templates with the same default arguments.
                xml += "<ProcessDefinition name='" + cProcess + "_" + i + "' linear='" + linear + "' joint='MoveJ' circular='" + circular + "'>" +
                    "<ProcessTemplate name='" + templates[i] + "' activeMotionType='" + (i == 0 ? "Joint" : "Linear") + "'>" +
                    "<InstructionTemplate motionType='Linear' name='" + linear + "'>" + cArgs + "</InstructionTemplate>" +
                    "<InstructionTemplate motionType='Joint' name='MoveJ'>" + cArgs + "</InstructionTemplate>" +
                    "<InstructionTemplate motionType='Circular' name='" + circular + "'>" + cArgs + "</InstructionTemplate>" +
                    "</ProcessTemplate></ProcessDefinition>";
            }
            xml += "</ProcessDefinitions>";
            // The finished XML is read through a string reader and imported into the task in one
            // call.
            using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml)))
                task.ImportProcessDefinitions(reader);
        }
        #endregion
    }
}
