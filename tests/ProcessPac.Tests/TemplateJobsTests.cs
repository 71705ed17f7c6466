/*
 * xUnit tests that drive the add-in through its tree-node menus, with the file and message dialogs
 * answered in advance through AddInSession. Each test writes XML files into the virtual
 * controller's HOME folder, clicks a menu, then checks the resulting tree nodes and the task's
 * process definitions, instruction descriptions and data declarations. WriteProcessTemplate builds
 * a template file plus a companion file of six process definitions, and ImportProcessTemplate
 * feeds that file to the import menu. Every dialog answer is registered before the ClickMenu call
 * that opens the dialog.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using ABB.Robotics.Controllers;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.InstTemplates;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Jobs 22-25: process and search templates, instruction descriptions and process definitions.</summary>
    public class TemplateJobsTests
    {
        /// <summary>
        /// A fresh session already holds DefaultProcess, so importing Weld must append one node and
        /// the definitions Weld_0 to Weld_5 written by WriteProcessTemplate.
        /// </summary>
        [Fact]
        public void ImportingAProcessTemplateAddsItsNodeAndItsSixDefinitions()
        {
            using (AddInSession s = new AddInSession())
            {
                // The returned path is the template file itself; its definitions sit in the
                // RSTemplates folder beside it.
                string file = WriteProcessTemplate(s, "Weld");

                AddInSession.WhenFileDialogOpens(file);
                s.ClickMenu(s.Node("Process templates"), "Import Process Template...");

                // The expected order shows the imported node is placed after the existing
                // DefaultProcess node.
                Assert.Equal(new[] { "DefaultProcess", "Weld" }, s.Node("Process templates").Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Six matches the six template suffixes in WriteProcessTemplate, numbered 0 to 5.
                for (int i = 0; i < 6; i++)
                    Assert.True(s.Task.ProcessDefinitions.Contains("Weld_" + i));
            }
        }

        /// <summary>
        /// Walks one template through copy, save and delete, and ends by showing that the last
        /// remaining template cannot be removed.
        /// </summary>
        [Fact]
        public void ProcessTemplatesAreCopiedSavedToFileAndDeletedButNotTheLast()
        {
            using (AddInSession s = new AddInSession())
            {
                ImportProcessTemplate(s, "Weld");
                TreeNode templates = s.Node("Process templates");

                // Find with searchAllChildren true also reaches nested controls; indexing [0]
                // throws if the copy dialog has no m_Description control.
                AddInSession.WhenDialogOpens(form => form.Controls.Find("m_Description", true)[0].Text = "Copied seams");
                s.ClickMenu(s.Node("Weld"), "Copy Process Template");
                Assert.Equal(new[] { "DefaultProcess", "Weld", "Weld_2" }, templates.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Weld_2_5 is the last of six definitions, so the copy receives its own full set,
                // named after the copy.
                Assert.True(s.Task.ProcessDefinitions.Contains("Weld_2_5"));

                string file = Path.Combine(s.Controller.SystemPath, "HOME", "Weld_saved.xml");
                string suggested = null;
                // This overload passes the name the dialog suggests to the callback before
                // answering with the file path.
                AddInSession.WhenFileDialogOpens(name => suggested = name, file);
                s.ClickMenu(s.Node("Weld"), "Save Process Template...");
                Assert.Equal("Weld", suggested);
                ArcProcessProperties saved = new ArcProcessProperties(file);
                // The saved name follows the chosen file name rather than the node name, while the
                // description stays "Weld seams" from the helper, since "Copied seams" went to the
                // copy.
                Assert.Equal("Weld_saved", saved.Name);
                Assert.Equal("Weld seams", saved.Description);

                // Answers the delete confirmation with Yes.
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                s.ClickMenu(s.Node("Weld_2"), "Delete");
                Assert.Equal(new[] { "DefaultProcess", "Weld" }, templates.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Deleting a template also removes its process definitions from the task.
                Assert.False(s.Task.ProcessDefinitions.Contains("Weld_2_0"));

                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                s.ClickMenu(s.Node("Weld"), "Delete");
                // DefaultProcess is now the only template, so deleting it shows a box answered
                // with OK, and both the node and its definition DefaultProcess_0 remain.
                AddInSession.WhenDialogOpens(null, DialogResult.OK);
                s.ClickMenu(s.Node("DefaultProcess"), "Delete");
                Assert.Equal(new[] { "DefaultProcess" }, templates.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.True(s.Task.ProcessDefinitions.Contains("DefaultProcess_0"));
            }
        }

        [Fact]
        public void ImportingSearchTemplatesShowsEachSequenceWithItsTemplates()
        {
            using (AddInSession s = new AddInSession())
            {
                // A search move instruction whose optional Result parameter is a pose; the
                // templates below bind it to different variables.
                string search = "<MoveInstructionDescription name='PpSearchL' motionType='Joint'><InstructionParameterGroups>" +
                    "<Group><Parameter name='ToPoint' dataType='robtarget' pointType='ToPoint'/></Group><Group><Parameter name='SearchName' dataType='string'/></Group>" +
                    "<Group optional='true'><Parameter name='Result' dataType='pose'/></Group><Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
                    "<Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group></InstructionParameterGroups></MoveInstructionDescription>";
                string file = Path.Combine(s.Controller.SystemPath, "HOME", "EdgeSearch.xml");
                // One definition with two templates, Side and Top, which differ only in the
                // variable given for Result.
                File.WriteAllText(file, "<ProcessDefinitions>" + search + "<ProcessDefinition name='EdgeSearch' joint='PpSearchL'>" +
                    "<ProcessTemplate name='Side' activeMotionType='Joint'><InstructionTemplate motionType='Joint' name='PpSearchL'><Argument name='Result' value='peSearchResult'/></InstructionTemplate></ProcessTemplate>" +
                    "<ProcessTemplate name='Top' activeMotionType='Joint'><InstructionTemplate motionType='Joint' name='PpSearchL'><Argument name='Result' value='peTop'/></InstructionTemplate></ProcessTemplate>" +
                    "</ProcessDefinition></ProcessDefinitions>");

                AddInSession.WhenFileDialogOpens(file);
                s.ClickMenu(s.Node("Search templates"), "Import Process Template...");

                // Single throws unless exactly one sequence node appears under Search templates.
                TreeNode sequence = s.Node("Search templates").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("EdgeSearch", sequence.Text);
                Assert.Equal(new[] { "Side", "Top" }, sequence.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // peDisp appears nowhere in the file, so the import is expected to declare it by
                // itself, while peTop comes from the Top template's Result argument.
                Assert.Contains(s.Task.DataDeclarations, d => d.Name == "peDisp" && d.DataType == "pose");
                Assert.Contains(s.Task.DataDeclarations, d => d.Name == "peTop" && d.DataType == "pose");
            }
        }

        [Fact]
        public void ImportingInstructionDescriptionsAndAProcessDefinitionAddsThemToTheTask()
        {
            using (AddInSession s = new AddInSession())
            {
                // The RAPID routines SetWeld and ArcL must exist on the controller before their
                // descriptions are imported; the refusal test below loads no module and fails.
                LoadVcModule(s, "MODULE mWeldInstr\r\n  PROC SetWeld(num Current)\r\n  ENDPROC\r\n" +
                    "  PROC ArcL(robtarget ToPoint, speeddata Speed, zonedata Zone, PERS tooldata Tool, \\PERS wobjdata WObj)\r\n  ENDPROC\r\nENDMODULE\r\n");
                // The first root node is the one whose menu offers the instruction and definition
                // imports.
                TreeNode robot = s.Tree.Nodes[0];
                string home = Path.Combine(s.Controller.SystemPath, "HOME");

                string action = Path.Combine(home, "SetWeld.xml");
                File.WriteAllText(action, "<ProcessDefinitions><ActionInstructionDescription name='SetWeld'><InstructionParameterGroups>" +
                    "<Group><Parameter name='Current' dataType='num'/></Group></InstructionParameterGroups>" +
                    "<InstructionTemplate name='Default'><Argument name='Current' value='200'/></InstructionTemplate></ActionInstructionDescription></ProcessDefinitions>");
                AddInSession.WhenFileDialogOpens(action);
                s.ClickMenu(robot, "Import action instruction...");

                string move = Path.Combine(home, "ArcL.xml");
                // The parameter groups follow the ArcL signature above, and the optional WObj
                // group corresponds to the switch-style \PERS wobjdata argument.
                File.WriteAllText(move, "<ProcessDefinitions><MoveInstructionDescription name='ArcL' motionType='Linear'><InstructionParameterGroups>" +
                    "<Group><Parameter name='ToPoint' dataType='robtarget' pointType='ToPoint'/></Group><Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
                    "<Group><Parameter name='Zone' dataType='zonedata'/></Group><Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group>" +
                    "<Group optional='true'><Parameter name='WObj' dataType='wobjdata' accessMode='Persistent'/></Group></InstructionParameterGroups></MoveInstructionDescription></ProcessDefinitions>");
                AddInSession.WhenFileDialogOpens(move);
                s.ClickMenu(robot, "Import move instruction...");

                string definition = Path.Combine(home, "ArcWeld.xml");
                // The definition maps its linear motion to ArcL, so it can only be imported after
                // the ArcL description.
                File.WriteAllText(definition, "<ProcessDefinitions><ProcessDefinition name='ArcWeld' linear='ArcL'><ProcessTemplate name='Default' activeMotionType='Linear'>" +
                    "<InstructionTemplate motionType='Linear' name='ArcL'><Argument name='Speed' value='v100'/><Argument name='Zone' value='z1'/><Argument name='Tool' value='tWeldGun'/></InstructionTemplate>" +
                    "</ProcessTemplate></ProcessDefinition></ProcessDefinitions>");
                AddInSession.WhenFileDialogOpens(definition);
                s.ClickMenu(robot, "Import process definition...");

                Assert.IsType<RsActionInstructionDescription>(s.Task.InstructionDescriptions["SetWeld"]);
                Assert.IsType<RsMoveInstructionDescription>(s.Task.InstructionDescriptions["ArcL"]);
                // GetTemplate(MotionType.Linear) resolves to the instruction template named in the
                // definition, ArcL.
                Assert.Equal("ArcL", s.Task.ProcessDefinitions["ArcWeld"].ProcessTemplates[0].GetTemplate(MotionType.Linear).Name);
            }
        }

        /// <summary>
        /// No module is loaded here, so neither SetWeld-style routines nor SpotL exist on the
        /// controller.
        /// </summary>
        [Fact]
        public void ImportsThatTheControllerCannotServeAreRefusedWithAMessage()
        {
            using (AddInSession s = new AddInSession())
            {
                TreeNode robot = s.Tree.Nodes[0];
                string home = Path.Combine(s.Controller.SystemPath, "HOME");
                bool told = false;

                string action = Path.Combine(home, "NoSuchRoutine.xml");
                File.WriteAllText(action, "<ProcessDefinitions><ActionInstructionDescription name='NoSuchRoutine'><InstructionTemplate name='Default'/></ActionInstructionDescription></ProcessDefinitions>");
                // The message-box handler is registered only when the file dialog opens, so it
                // applies to the box that follows the file choice; told records whether the box
                // title names the refused menu command.
                AddInSession.WhenFileDialogOpens(_ => AddInSession.WhenDialogOpens(box => told = box.Text.Contains("Import action instruction")), action);
                s.ClickMenu(robot, "Import action instruction...");
                Assert.True(told);
                // Refusal must leave the task unchanged, not just show the message.
                Assert.False(s.Task.InstructionDescriptions.Contains("NoSuchRoutine"));

                // Reset so the second check cannot pass on the first message.
                told = false;
                string definition = Path.Combine(home, "SpotWeld.xml");
                File.WriteAllText(definition, "<ProcessDefinitions><ProcessDefinition name='SpotWeld' linear='SpotL'><ProcessTemplate name='Default' activeMotionType='Linear'>" +
                    "<InstructionTemplate motionType='Linear' name='SpotL'/></ProcessTemplate></ProcessDefinition></ProcessDefinitions>");
                AddInSession.WhenFileDialogOpens(_ => AddInSession.WhenDialogOpens(box => told = box.Text.Contains("Import process definition")), definition);
                s.ClickMenu(robot, "Import process definition...");
                Assert.True(told);
                Assert.False(s.Task.ProcessDefinitions.Contains("SpotWeld"));
            }
        }

        /// <summary>Loads a module into the task of the virtual controller, as the user does in its RAPID editor.</summary>
        private static void LoadVcModule(AddInSession s, string text)
        {
            // The module file name is fixed, so each call overwrites the previous file.
            string file = Path.Combine(s.Controller.SystemPath, "HOME", "module.mod");
            File.WriteAllText(file, text);
            // Loads through the first virtual controller known to the add-in rather than through
            // the session object.
            Controller vc = MainClass.myVc.RsVirtControllers.List[0].VirtController;
            // Loading a module needs RAPID mastership; disposing the request at the end of the
            // using block releases it.
            using (Mastership.Request(vc))
                vc.Rapid.GetTask(s.Task.Name).LoadModuleFromFile(file, RapidLoadMode.Add);
        }

        private static void ImportProcessTemplate(AddInSession s, string name)
        {
            AddInSession.WhenFileDialogOpens(WriteProcessTemplate(s, name));
            s.ClickMenu(s.Node("Process templates"), "Import Process Template...");
        }

        /// <summary>
        /// Writes a process template file into the controller's HOME\RS\ProcessTemplates folder, as
        /// the add-in's own Save writes it, with the task's process definitions it names in the
        /// RSTemplates folder beside it.
        /// </summary>
        private static string WriteProcessTemplate(AddInSession s, string name)
        {
            // The template has to be in HOME\RS\ProcessTemplates, with its definitions one level
            // down in RSTemplates.
            string dir = Path.Combine(s.Controller.SystemPath, "HOME", "RS", "ProcessTemplates");
            // CreateDirectory also creates the missing ProcessTemplates and RS parents.
            Directory.CreateDirectory(Path.Combine(dir, "RSTemplates"));
            string file = Path.Combine(dir, name + ".xml");
            // ProcessDefinitionDocumentName ties the template to RSTemplates\<name>.xml, written
            // below; the description "name seams" is what the save test reads back.
            ArcProcessProperties properties = new ArcProcessProperties { Name = name, Description = name + " seams", ProcessDefinitionDocumentName = name };
            using (StreamWriter writer = new StreamWriter(file))
                new XmlSerializer(typeof(ArcProcessProperties)).Serialize(writer, properties);

            // Index i names the definition name_i, so "_Air" goes to name_0 and "_Depart" to
            // name_5.
            string[] templates = { "_Air", "_Approach", "_ProcStart", "_ProcVia", "_ProcEnd", "_Depart" };
            string args = "<Argument name='Speed' value='v100'/><Argument name='Zone' value='z1'/><Argument name='Tool' value='tWeldGun'/><Argument name='WObj' value='wobjPlate'/>";
            StringBuilder xml = new StringBuilder("<ProcessDefinitions>");
            for (int i = 0; i < templates.Length; i++)
            {
                // Every definition maps all three motion types, giving each process template three
                // instruction templates with the same four arguments.
                xml.Append("<ProcessDefinition name='" + name + "_" + i + "' linear='MoveL' joint='MoveJ' circular='MoveC'>");
                xml.Append("<ProcessTemplate name='" + templates[i] + "' activeMotionType='Linear'>");
                foreach (string motion in new[] { "Linear:MoveL", "Joint:MoveJ", "Circular:MoveC" })
                    xml.Append("<InstructionTemplate motionType='" + motion.Split(':')[0] + "' name='" + motion.Split(':')[1] + "'>" + args + "</InstructionTemplate>");
                xml.Append("</ProcessTemplate></ProcessDefinition>");
            }
            // The definitions file takes the template's file name, but inside the RSTemplates
            // folder.
            File.WriteAllText(Path.Combine(dir, "RSTemplates", name + ".xml"), xml.Append("</ProcessDefinitions>").ToString());
            return file;
        }
    }
}
