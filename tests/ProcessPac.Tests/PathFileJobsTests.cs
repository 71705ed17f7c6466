/*
 * Tests that export path data from the add-in's UI to files and import it back. pvExportPart and
 * pvExportSection build a part whose path has air moves and write it, or two of its moves, to a
 * file in a new temp folder. The import tests read that file back onto wobjTable, added by
 * pvAddTable, and check the resulting targets with pvAssertOnTable or pvAssertAt. Menu entries are
 * picked by position, with a number of Down presses and then Return, so these counts depend on the
 * menu order given in the trailing comments. File and window dialogs are answered in advance with
 * WhenFileDialogOpens and WhenWindowOpens before the command that opens them.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.CreateForms;
using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;
using ProcessPac.PathViews;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 34-38: path files (XML) written and read back, and the CAD shape file.</summary>
    public class PathFileJobsTests
    {
        /// <summary>
        /// The move added at (0.7, 0.1, 0.3) is written relative to wobjPlate at (0.6, 0, 0.2),
        /// giving (0.1, 0.1, 0.1).
        /// </summary>
        [Fact]
        public void ExportPartWritesItsPathsMovesAndTargetsToThePathFile()
        {
            using (AddInSession s = new AddInSession())
            {
                string file = pvExportPart(s);

                XElement root = XDocument.Load(file).Root;
                Assert.Equal("Part_1", root.Element("PartDescription").Element("PartName").Value);
                XElement path = root.Element("ProcedureDescriptions").Elements("PpProcedureDescription").Single();
                Assert.Equal("Part_1_Pth_1", path.Element("ProcName").Value);
                XElement move = path.Element("InstructionList").Elements("PpInstructionDescription").Single();
                Assert.Equal("Move", move.Element("ProcessDefinitionName").Value);
                // The motion type is written as the integer value of the enum member, not its
                // name.
                Assert.Equal(((int)MotionType.Joint).ToString(), move.Element("TargetData").Element("MotionType").Value);
                // The target is written in its work object (wobjPlate at 0.6, 0, 0.2).
                Assert.Equal("wobjPlate", move.Element("TargetData").Element("WorkObjectName").Value);
                XElement at = move.Element("TargetData").Element("ToPoint").Element("RefFrame").Element("Translation");
                // The values are parsed with the invariant culture because the file uses a dot as
                // decimal separator; the match is to nine decimal places.
                Assert.Equal(0.1, double.Parse(at.Element("x").Value, System.Globalization.CultureInfo.InvariantCulture), 9);
                Assert.Equal(0.1, double.Parse(at.Element("y").Value, System.Globalization.CultureInfo.InvariantCulture), 9);
                Assert.Equal(0.1, double.Parse(at.Element("z").Value, System.Globalization.CultureInfo.InvariantCulture), 9);
            }
        }

        [Fact]
        public void ImportPartFromAnExportedFileCreatesThePartUnderANewNameOnTheChosenWorkObject()
        {
            using (AddInSession s = new AddInSession())
            {
                pvAddTable(s);
                string file = pvExportPart(s);
                // Answers are nested: the file dialog takes the exported file, then the import
                // window is filled with the new name and the target work object.
                AddInSession.WhenFileDialogOpens(file, () => AddInSession.WhenWindowOpens(form =>
                {
                    AddInSession.Find<TextBox>(form, "m_NewPathPartName").Text = "Part_2";
                    AddInSession.Find<ComboBox>(form, "m_ImportReference").SelectedItem = "wobjTable";
                    AddInSession.Find<Button>(form, "m_OK").PerformClick();
                }));
                s.ChooseFromNodeMenu("Part cycles", Keys.Down, Keys.Down, Keys.Return); // Import part...

                TreeNode part = s.Node("Part_2");
                // The part's first child node is named after the imported path procedure.
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == part.Nodes[0].Text);
                RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(path.Instructions.Cast<RsInstruction>().Single());
                Assert.Equal("MoveJ", move.Name);
                // The target keeps (0.1, 0.1, 0.1) in the work object, and wobjTable at (0.2, 0.5,
                // 0) puts it at (0.3, 0.6, 0.1).
                pvAssertOnTable(s, move);
            }
        }

        [Fact]
        public void ImportPathFromAnExportedPathFileAddsAPathBesideItOnTheChosenWorkObject()
        {
            using (AddInSession s = new AddInSession())
            {
                pvAddTable(s);
                s.ShowMainWindow();
                Assert.True(s.Click("Ribbon_Create_Part"));
                pvAddAirMove(s, "Part_1_Pth_1", new Vector3(0.7, 0.1, 0.3));
                // The part is closed first so the path's node menu offers the export and import
                // entries reached below.
                s.ChooseFromNodeMenu("Part_1", Keys.Down, Keys.Return); // Close
                string file = pvTempFile("Path.xml");
                // Open, Create path, Sync, Export path...
                AddInSession.WhenFileDialogOpens(file, () => AddInSession.WhenWindowOpens(form => AddInSession.Find<Button>(form, "m_OK").PerformClick()));
                // Four Downs pick Export path; the export window is confirmed unchanged.
                s.ChooseFromNodeMenu("Part_1_Pth_1", Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);
                // ... Import path..., under a name of the user's, onto another work object.
                AddInSession.WhenFileDialogOpens(file, () => AddInSession.WhenWindowOpens(form =>
                {
                    AddInSession.Find<TextBox>(form, "m_NewPathPartName").Text = "Part_1_Weld";
                    AddInSession.Find<ComboBox>(form, "m_ImportReference").SelectedItem = "wobjTable";
                    AddInSession.Find<Button>(form, "m_OK").PerformClick();
                }));
                // Five Downs pick Import path, one entry below Export path.
                s.ChooseFromNodeMenu("Part_1_Pth_1", Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);

                TreeNode part = s.Node("Part_1");
                // The part now holds the original path and the imported one, in that order.
                Assert.Equal(2, part.Nodes.Count);
                Assert.Equal("Part_1_Weld", part.Nodes[1].Text);
                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == part.Nodes[1].Text);
                RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(path.Instructions.Cast<RsInstruction>().Single());
                pvAssertOnTable(s, move);
            }
        }

        /// <summary>
        /// Three moves in wobjPlate at (0.6, 0, 0.2) give (100, 100), (200, 100) and (200, -100) in
        /// mm. z is written as 0 and the last point carries 9.
        /// </summary>
        [Fact]
        public void ExportAsCadShapeWritesTheXYOfEachMoveOfACadPathAsAClosedRapidArray()
        {
            using (AddInSession s = new AddInSession())
            {
                s.ShowMainWindow();
                AddInSession.WhenWindowOpens(form =>
                {
                    AddInSession.Find<TextBox>(form, "m_PathName").Text = "Cad_Square";
                    AddInSession.Find<Button>(form, "m_OK").PerformClick();
                });
                // The window answered above names the new CAD path Cad_Square.
                Assert.True(s.Click("CreateSetupWithSettings"));
                pvAddAirMove(s, "Cad_Square", new Vector3(0.7, 0.1, 0.3), new Vector3(0.8, 0.1, 0.3), new Vector3(0.8, -0.1, 0.3));
                // On the path's own item: Create, Synchronize to VC, Export as CAD shape.
                PathItem head = UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().First();
                // Three Downs and Return on the path's head item pick Export as CAD shape.
                AddInSession.ChooseFromContextMenu(head, new System.Drawing.Point(8, 8), Keys.Down, Keys.Down, Keys.Down, Keys.Return);

                // The module is written under HOME/CwCadShapes of the controller's base directory,
                // named after the path.
                string file = Path.Combine(new LgController(s.Controller).GetBaseDirectory(), "HOME", "CwCadShapes", "Cad_Square.mod");
                string[] lines = File.ReadAllLines(file);
                Assert.Contains("MODULE Cad_Square", lines);
                // The points in mm in the work object (wobjPlate at 0.6, 0, 0.2), the last marked 9 and closing the array.
                int shape = System.Array.IndexOf(lines, "CONST pthpos Shape{3}:=[");
                Assert.True(shape > 0);
                Assert.Equal("[[100.000,100.000,0],5],", lines[shape + 1]);
                Assert.Equal("[[200.000,100.000,0],5],", lines[shape + 2]);
                // The last point ends with "]];", which closes the three-element array.
                Assert.Equal("[[200.000,-100.000,0],9]];", lines[shape + 3]);
                Assert.Contains("ENDMODULE", lines);
            }
        }

        [Fact]
        public void ExportPathSectionWritesTheSelectedRangeOfMovesToASectionFile()
        {
            using (AddInSession s = new AddInSession())
            {
                string file = pvExportSection(s);

                XElement root = XDocument.Load(file).Root;
                XElement section = root.Element("ProcedureDescriptions").Elements("PpProcedureDescription").Single();
                // Two instructions, the second and third moves selected by pvExportSection.
                Assert.Equal(2, section.Element("InstructionList").Elements("PpInstructionDescription").Count());
            }
        }

        /// <summary>
        /// The section's moves were at (0.2, 0.1, 0.1) and (0.2, -0.1, 0.1) in wobjPlate. Placed on
        /// wobjTable at (0.2, 0.5, 0), they land at (0.4, 0.6, 0.1) and (0.4, 0.4, 0.1).
        /// </summary>
        [Fact]
        public void ImportPathSectionPutsTheSectionsMovesOnTheChosenWorkObjectAtTheStartOfThePath()
        {
            using (AddInSession s = new AddInSession())
            {
                pvAddTable(s);
                string file = pvExportSection(s);
                // The path's own item, then Import path section from the toolbar.
                AddInSession.Click(UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().First(), new System.Drawing.Point(8, 8));
                AddInSession.WhenFileDialogOpens(file);
                // The file dialog is answered before the toolbar command runs, and the import page
                // is read after it.
                Assert.True(AddInSession.PathViewCommand("PathView_Import_PathSection"));
                ProcessPac.CreateForms.ucImportPathSection page = AddInSession.Page<ProcessPac.CreateForms.ucImportPathSection>();
                AddInSession.Find<ComboBox>(page, "m_ImportReference").SelectedItem = "wobjTable";
                AddInSession.Find<ComboBox>(page, "m_WObjData").SelectedItem = "wobjTable";
                AddInSession.Find<Button>(page, "m_OK").PerformClick();
                // Pump is given time before the path's instructions are read.
                AddInSession.Pump(300);

                RsPathProcedure path = s.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Part_1_Pth_1");
                // The three original moves plus the two imported moves make five. The imported
                // moves come first because the head item was selected.
                Assert.Equal(5, path.Instructions.Count);
                // The exported moves were at (0.2, 0.1, 0.1) and (0.2, -0.1, 0.1) in wobjPlate.
                pvAssertAt(s, path.Instructions[0], "wobjTable", 0.4, 0.6, 0.1);
                pvAssertAt(s, path.Instructions[1], "wobjTable", 0.4, 0.4, 0.1);
            }
        }

        [Fact]
        public void ImportRefusesAFileOfTheWrongKindWithAMessageAndChangesNothing()
        {
            using (AddInSession s = new AddInSession())
            {
                string section = pvExportSection(s);
                // The number of items in the path view is compared after the refused import to
                // show that nothing was added.
                int instructions = UIManager.PathView.ActiveView.pnItemList.Controls.Count;
                string message = null;

                // A section of another kind of mechanism, into the open path after its last move.
                AddInSession.Click(UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().Last(), new System.Drawing.Point(8, 8));
                string otherMechanism = pvTempFile("Other.xml");
                // Changing MechanismType from 1 to 2 gives a section of another mechanism than the
                // open path's, which the import must refuse.
                File.WriteAllText(otherMechanism, File.ReadAllText(section).Replace("<MechanismType>1</MechanismType>", "<MechanismType>2</MechanismType>"));
                AddInSession.WhenFileDialogOpens(otherMechanism, () => AddInSession.WhenWindowOpens(form => message = pvAnswerOk(form)));
                Assert.True(AddInSession.PathViewCommand("PathView_Import_PathSection"));
                Assert.NotNull(message);
                Assert.Equal(instructions, UIManager.PathView.ActiveView.pnItemList.Controls.Count);

                // A path section as a part.
                message = null;
                // The part is closed so that the part cycles menu offers Import part.
                s.ChooseFromNodeMenu("Part_1", Keys.Down, Keys.Return); // Close
                AddInSession.WhenFileDialogOpens(section, () => AddInSession.WhenWindowOpens(form => message = pvAnswerOk(form)));
                s.ChooseFromNodeMenu("Part cycles", Keys.Down, Keys.Down, Keys.Return); // Import part...
                Assert.NotNull(message);
                // A section file refused as a part leaves Part cycles with only its one existing
                // child.
                Assert.Single(s.Node("Part cycles").Nodes.Cast<TreeNode>());
            }
        }

        /// <summary>The text of a message window, closed with its OK button.</summary>
        static string pvAnswerOk(Form form)
        {
            // Joins the text of the window's top-level controls, so the message is captured
            // whatever control holds it.
            string text = string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text));
            // First throws if the window has no button labelled OK.
            form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            return text;
        }

        /// <summary>
        /// A part whose path holds one air move to (0.7, 0.1, 0.3), closed again and exported from
        /// the part node's menu (Properties, Open, Create part, Create path, Sync, Export part).
        /// </summary>
        static string pvExportPart(AddInSession s)
        {
            s.ShowMainWindow();
            Assert.True(s.Click("Ribbon_Create_Part"));
            pvAddAirMove(s, "Part_1_Pth_1", new Vector3(0.7, 0.1, 0.3));
            s.ChooseFromNodeMenu("Part_1", Keys.Down, Keys.Return); // Close
            string file = pvTempFile("Part_1.xml");
            AddInSession.WhenFileDialogOpens(file, () => AddInSession.WhenWindowOpens(form => AddInSession.Find<Button>(form, "m_OK").PerformClick()));
            // Six Downs pick Export part from the part node's menu.
            s.ChooseFromNodeMenu("Part_1", Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);
            Assert.True(File.Exists(file), "no path file written");
            return file;
        }

        /// <summary>A second work object of the station, wobjTable, at (0.2, 0.5, 0).</summary>
        static void pvAddTable(AddInSession s)
        {
            // The work object is declared in the CalibData module and offset by translation only.
            RsWorkObject table = new RsWorkObject { Name = "wobjTable", ModuleName = "CalibData" };
            table.UserFrame.Translation = new Vector3(0.2, 0.5, 0);
            s.Task.DataDeclarations.Add(table);
        }

        /// <summary>
        /// The move's target is a new one on wobjTable, where the exported target (0.1, 0.1, 0.1 in
        /// wobjPlate) keeps its place in the work object.
        /// </summary>
        static void pvAssertOnTable(AddInSession s, RsMoveInstruction move)
        {
            // The target is found by its robtarget name, which is the value of the move's ToPoint
            // argument.
            RsTarget target = s.Task.Targets.Cast<RsTarget>().Single(t => t.RobTarget.Name == move.GetToPointArgument().Value);
            Assert.Equal("wobjTable", target.WorkObject.Name);
            // Two targets: the one of the original move on wobjPlate, plus the new one on
            // wobjTable.
            Assert.Equal(2, s.Task.Targets.Count);
            Vector3 at = target.Transform.GlobalMatrix.Translation;
            Assert.Equal(0.3, at.x, 6);
            Assert.Equal(0.6, at.y, 6);
            Assert.Equal(0.1, at.z, 6);
        }

        /// <summary>
        /// A path of three air moves; the second and third are selected (click, shift-click) and
        /// exported from the item menu (Modify, Configuration, Jump to, Move to, Export section).
        /// </summary>
        static string pvExportSection(AddInSession s)
        {
            s.ShowMainWindow();
            Assert.True(s.Click("Ribbon_Create_Part"));
            pvAddAirMove(s, "Part_1_Pth_1", new Vector3(0.7, 0.1, 0.3), new Vector3(0.8, 0.1, 0.3), new Vector3(0.8, -0.1, 0.3));
            PathItem[] items = UIManager.PathView.ActiveView.pnItemList.Controls.OfType<PathItem>().ToArray();
            // items[0] is the path's head item, so items[2] and items[3] are the second and third
            // moves.
            AddInSession.Click(items[2], new System.Drawing.Point(8, 8));
            // A shift-click on the third move extends the selection from the second move.
            AddInSession.Click(items[3], new System.Drawing.Point(8, 8), 1, 1, Keys.ShiftKey);
            string file = pvTempFile("Section.xml");
            AddInSession.WhenFileDialogOpens(file, () => AddInSession.WhenWindowOpens(form => AddInSession.Find<Button>(form, "m_OK").PerformClick()));
            // Five Downs on the selected item's menu pick Export section.
            AddInSession.ChooseFromContextMenu(items[3], new System.Drawing.Point(8, 8), Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);
            Assert.True(File.Exists(file), "no section file written");
            return file;
        }

        static void pvAssertAt(AddInSession s, RsInstruction instruction, string workObject, double x, double y, double z)
        {
            RsMoveInstruction move = Assert.IsType<RsMoveInstruction>(instruction);
            // Same lookup as pvAssertOnTable, but the work object and the global position to six
            // places come from the caller.
            RsTarget target = s.Task.Targets.Cast<RsTarget>().Single(t => t.RobTarget.Name == move.GetToPointArgument().Value);
            Assert.Equal(workObject, target.WorkObject.Name);
            Vector3 at = target.Transform.GlobalMatrix.Translation;
            Assert.Equal(x, at.x, 6);
            Assert.Equal(y, at.y, 6);
            Assert.Equal(z, at.z, 6);
        }

        static void pvAddAirMove(AddInSession s, string path, params Vector3[] points)
        {
            // The path is opened first so that AddAirMoves appends to it, in the order of the
            // points given.
            s.OpenPath(path);
            AddInSession.AddAirMoves(points);
        }

        /// <summary>A file name in a new folder of its own under the temp folder.</summary>
        static string pvTempFile(string name)
        {
            // The N format gives 32 hex digits with no hyphens; every call gets a new folder, so
            // files from different tests never share a path.
            string dir = Path.Combine(Path.GetTempPath(), "ProcessPac_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }
}
