/*
 * Builds a page that creates one search move instruction after the active path item.
 * UpdateDataToUI collects the task's search templates into two parallel lists that back the combo
 * box, restores the last choice and fills the name, speed and length boxes from the chosen
 * template. m_Template_SelectedIndexChanged refreshes those boxes on each new choice. ApplyChanges
 * sets the task's active procedure, work object and tool, creates the target, inserts the
 * instruction and then writes the box values through pvSetSearchArguments. _blockEventFlag is held
 * while the UI is refilled so combo events cannot overwrite the remembered choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;

namespace ProcessPac.CreateUserControls
{
    /// <summary>
    /// Creates a search instruction after the active path item from one template of the task's
    /// search definitions. Its target is a search target on the active item's target (or, for an
    /// item without a target, on the present tool position); search name, search speed and
    /// search length are written into the instruction's arguments when its template has them.
    /// </summary>
    public class ucCreateSearch : UCBasePathViewOK
    {
        private Label m_lbTemplate;
        private ComboBox m_Template;
        private Label m_lbSearchName;
        private TextBox m_SearchName;
        private NumericTextBox m_SearchSpeed;
        private NumericTextBox m_SearchLength;
        private Button m_OK;
        private Button m_Cancel;

        /// <summary>
        /// Task of the active item's procedure, set on each UpdateDataToUI; while it is null
        /// pvLoadSearchTemplates leaves both lists empty.
        /// </summary>
        private RsTask _Task;
        // The templates in the order of the combo box, with the sequence each belongs to.
        private List<PpSearchTemplate> _Templates = new List<PpSearchTemplate>();
        /// <summary>
        /// The same sequence object is added once per template it owns, so index i of both lists
        /// refers to the same combo entry.
        /// </summary>
        private List<PpSearchSequence> _TemplateSequences = new List<PpSearchSequence>();
        /// <summary>
        /// Remembered combo choice; it survives reloads of the list and is reset to 0 when the new
        /// list is shorter.
        /// </summary>
        private int _SelectedIndex = 0;

        public ucCreateSearch()
        {
            UserControlType = eUserControlType.CreateInstruction;
            ControlHeaderText = Properties.Resources.ToolWindow_CreateSearch;
            pvBuildControls();
        }

        #region Properties
        /// <summary>
        /// Null while the combo box has no selection, for example when the task has no search
        /// definitions; otherwise the template at the combo index.
        /// </summary>
        public PpSearchTemplate SelectedTemplate
        {
            get { return m_Template.SelectedIndex >= 0 ? _Templates[m_Template.SelectedIndex] : null; }
        }

        public PpSearchSequence SelectedSequence
        {
            get { return m_Template.SelectedIndex >= 0 ? _TemplateSequences[m_Template.SelectedIndex] : null; }
        }
        #endregion

        #region UCBase overrides
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            ItemListView view = UIManager.PathView.ActiveView;
            // Clearing and refilling the combo box raises SelectedIndexChanged with the index at
            // -1; the flag keeps the handler from storing that in _SelectedIndex.
            _blockEventFlag = true;
            _Task = LgTask.GetRsTask(view.ActivePathItem.PathProcedure);
            pvLoadSearchTemplates();

            m_Template.Items.Clear();
            for (int i = 0; i < _Templates.Count; i++)
                m_Template.Items.Add(_TemplateSequences[i].Name + " / " + _Templates[i].Name);
            // Example: with 3 remembered and only 2 templates now, the choice falls back to the
            // first entry.
            if (_SelectedIndex >= m_Template.Items.Count)
                _SelectedIndex = 0;
            if (m_Template.Items.Count > 0)
                m_Template.SelectedIndex = _SelectedIndex;

            m_SearchName.Text = view.InitSearchName(view.ActivePathItem.Index);
            // The length box label carries the active length unit, while the speed box keeps its
            // fixed mm/s label.
            m_SearchLength.LabelText = Properties.Resources.Label_Text_SEARCH_LENGTH + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            pvUpdateArgumentBoxes();
            // OK stays disabled when no template exists, so ApplyChanges is not reached without
            // one.
            m_OK.Enabled = m_Template.Items.Count > 0;
            _blockEventFlag = false;
        }

        /// <summary>
        /// Creates the search target and the instruction and inserts it after the active item.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();

            PathItem item = UIManager.PathView.ActivePathItem;
            PpSearchTemplate template = SelectedTemplate;
            if (item == null || template == null)
                return;

            ItemListView view = UIManager.PathView.ActiveView;
            Station station = (Station)Project.ActiveProject;
            RsTask task = UIManager.PathView.ActiveTask;
            // The task and its active procedure, and for a targeted item its work object and tool,
            // are set first because the new instruction takes the task's active work object and
            // tool names and the target is created through the task.
            station.ActiveTask = task;
            task.ActivePathProcedure = item.PathProcedure;
            int lastIndex = item.Index;

            LgTargetMath targetMath;
            // An item with a target lends its work object, tool and pose to the search target;
            // otherwise the target is placed at the active tool's present global frame.
            if (item.HasTarget)
            {
                task.ActiveWorkObject = item.LgTarget.Target.WorkObject;
                task.ActiveTool = item.Tool;
                targetMath = new LgTargetMath(item.LgTarget.Target);
            }
            else
            {
                targetMath = new LgTargetMath();
                targetMath.TargetMatrix = task.ActiveTool.Frame.GlobalMatrix;
                targetMath.SetRefMatrixInvertOfTarget();
            }

            LgTask lgTask = new LgTask(task);
            // The robot configuration of the active row is reused, and the target is marked as a
            // search target of the template's search instruction type.
            RsTarget target = lgTask.CreateTarget(targetMath, view.GetConfigSetting(lastIndex),
                (int)LgTarget.e_InstructionType.Search, template.SearchInstructionType);

            // pvLoadSearchTemplates builds every template with MotionType.Joint.
            RsMoveInstruction instruction = new RsMoveInstruction(task, SelectedSequence.Name, template.Name, template.MotionType,
                task.ActiveWorkObject.Name, target.Name, task.ActiveTool.Name);

            // The procedure row has no instruction of its own: a copy of the first instruction is
            // put after it, the new one after the first, and the first is then removed, which
            // leaves the new instruction at the top.
            RsInstruction instructionBefore = null;
            bool removeFirstInstruction = false;
            if (item.ItemType == ePathViewItemType.InstructionListFirst)
            {
                if (task.ActivePathProcedure.Instructions.Count > 0)
                {
                    instructionBefore = task.ActivePathProcedure.Instructions[0];
                    task.ActivePathProcedure.Instructions.Add((RsInstruction)instructionBefore.Copy(), instructionBefore);
                    removeFirstInstruction = true;
                }
            }
            else
            {
                instructionBefore = task.ActivePathProcedure.Instructions[item.InstructionIndex];
            }

            // A procedure with no instructions leaves instructionBefore null, so the instruction
            // is simply added.
            if (instructionBefore != null)
                task.ActivePathProcedure.Instructions.Add(instruction, instructionBefore);
            else
                task.ActivePathProcedure.Instructions.Add(instruction);
            if (removeFirstInstruction)
                task.ActivePathProcedure.Instructions.Remove(task.ActivePathProcedure.Instructions[0]);

            // Arguments are written after insertion, on the instruction that is already in the
            // procedure.
            pvSetSearchArguments(task, instruction);

            // The new instruction sits one row below the active item, so the list is refreshed
            // from there.
            view.RefreshItemList(lastIndex + 1, false);
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// The search definitions of the task, as the browser lists them: each definition whose
        /// instruction is a search instruction, with the joint templates of its process templates.
        /// </summary>
        private void pvLoadSearchTemplates()
        {
            _Templates.Clear();
            _TemplateSequences.Clear();
            if (_Task == null)
                return;

            // Definitions whose SearchInstructionType is -1 have no search instruction and are
            // skipped.
            for (int i = 0; i < _Task.ProcessDefinitions.Count; i++)
            {
                LgPpProcessDefinition lgProcDefinition = new LgPpProcessDefinition(_Task.ProcessDefinitions[i]);
                int searchInstructionType = lgProcDefinition.SearchInstructionType;
                if (searchInstructionType == -1)
                    continue;

                PpSearchSequence sequence = new PpSearchSequence(lgProcDefinition.ProcessDefinition.Name, searchInstructionType);
                // Only the joint instruction template of each process template is used; a process
                // template without one adds no entry.
                foreach (RsProcessTemplate procTemplate in lgProcDefinition.ProcessDefinition.ProcessTemplates)
                {
                    RsInstructionTemplate instTemplate = procTemplate.GetTemplate(MotionType.Joint);
                    if (instTemplate == null)
                        continue;
                    PpSearchTemplate template = new PpSearchTemplate(procTemplate.Name, new LgInstructionTemplate(instTemplate), MotionType.Joint, searchInstructionType);
                    sequence.Templates.Add(template);
                    // The template goes into its sequence and, together with that sequence, into
                    // both parallel lists at the same index.
                    _Templates.Add(template);
                    _TemplateSequences.Add(sequence);
                }
            }
        }

        /// <summary>
        /// Shows the template's search speed (mm/s) and search length (mm in RAPID) and enables the
        /// boxes only when the template has the argument.
        /// </summary>
        private void pvUpdateArgumentBoxes()
        {
            // With no template every box is disabled and both numbers show 0.
            PpSearchTemplate template = SelectedTemplate;
            RsInstructionArgument speed = template == null ? null : pvTemplateArgument(template, PpInstructionArgumentData.ParNameSchSpeed);
            RsInstructionArgument length = template == null ? null : pvTemplateArgument(template, PpInstructionArgumentData.ParNameInitSchL);

            m_SearchSpeed.Enabled = speed != null;
            m_SearchSpeed.Value = speed != null ? Helper.ConvertToDouble(speed.Value, 0) : 0;
            m_SearchLength.Enabled = length != null;
            // The RAPID length is in mm: dividing by 1000 gives metres, which ConvertFromSI turns
            // into the active unit. Example: 50 gives 0.05 m, shown as 50 when the unit is mm.
            m_SearchLength.Value = length != null ? Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Helper.ConvertToDouble(length.Value, 0) / 1000.0) : 0;
            m_SearchName.Enabled = template != null && pvTemplateArgument(template, PpInstructionArgumentData.ParNameSearchName) != null;
        }

        /// <summary>
        /// Finds a template argument by name, ignoring case; the first match wins and null means
        /// the template lacks it.
        /// </summary>
        private static RsInstructionArgument pvTemplateArgument(PpSearchTemplate Template, string ArgumentName)
        {
            foreach (RsInstructionArgument arg in Template.InstructionTemplate.InstructionTemplate.InstructionArguments)
            {
                if (arg.Name.ToLower() == ArgumentName.ToLower())
                    return arg;
            }
            return null;
        }

        /// <summary>
        /// Number arguments get the typed value; a search name of type string is quoted, any other
        /// type takes the name as it is.
        /// </summary>
        private void pvSetSearchArguments(RsTask Task, RsMoveInstruction Instruction)
        {
            // The description of the instruction name is used to find each argument's declared
            // data type.
            RsInstructionDescription description = LgTask.GetRsMoveInstructionDescription(Task, Instruction.Name);

            string searchName = m_SearchName.Text.Trim();
            // An empty or disabled name box leaves the argument as the template set it.
            if (m_SearchName.Enabled && searchName.Length > 0)
            {
                if (pvBaseDataType(description, PpInstructionArgumentData.ParNameSearchName) == PpInstructionArgumentData.TypeString)
                    searchName = Helper.RapidStringValue(searchName);
                LgInstruction.SetArgumentValueByArgName(Task, Instruction, PpInstructionArgumentData.ParNameSearchName, searchName);
            }
            if (m_SearchSpeed.Enabled && pvBaseDataType(description, PpInstructionArgumentData.ParNameSchSpeed) == PpInstructionArgumentData.TypeNum)
            {
                // Written with invariant culture and at most three decimals, so 12.34567 becomes
                // 12.346 and the separator is always a dot.
                LgInstruction.SetArgumentValueByArgName(Task, Instruction, PpInstructionArgumentData.ParNameSchSpeed,
                    m_SearchSpeed.Value.ToString("0.###", CultureInfo.InvariantCulture));
            }
            if (m_SearchLength.Enabled && pvBaseDataType(description, PpInstructionArgumentData.ParNameInitSchL) == PpInstructionArgumentData.TypeNum)
            {
                // The box value in the active unit is turned into metres and then mm. Example: 2
                // inches gives 0.0508 m, written as 50.8.
                double lengthMm = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_SearchLength.Value) * 1000.0;
                LgInstruction.SetArgumentValueByArgName(Task, Instruction, PpInstructionArgumentData.ParNameInitSchL,
                    lengthMm.ToString("0.###", CultureInfo.InvariantCulture));
            }
        }

        private static string pvBaseDataType(RsInstructionDescription Description, string ArgumentName)
        {
            // An empty type means no declaration was found for the argument; the empty result then
            // matches neither TypeString nor TypeNum, so nothing is written.
            string dataType = LgInstruction.GetDataDeclarationArgumentType(Description, ArgumentName);
            if (dataType.Length == 0)
                return string.Empty;
            // Alias types are resolved to their base type and lowercased before the comparisons
            // with TypeString and TypeNum.
            return AppSettings.Global.AliasDataTypes.GetBaseDataType(dataType).ToLower();
        }

        private void m_Template_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag)
                return;
            // The choice is kept so a later UpdateDataToUI restores it; the flag is held while the
            // boxes are refilled.
            _SelectedIndex = m_Template.SelectedIndex;
            _blockEventFlag = true;
            pvUpdateArgumentBoxes();
            _blockEventFlag = false;
        }

        /// <summary>
        /// Lays out the controls in code; the combo handler is attached here once, and both buttons
        /// are bound through UIHelper.DefineButton.
        /// </summary>
        private void pvBuildControls()
        {
            SuspendLayout();
            AnchorStyles topWide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_lbTemplate = new Label { AutoSize = true, Location = new Point(4, 6), Text = Properties.Resources.Label_Text_SEARCH_TEMPLATE };
            m_Template = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(4, 26), Width = 300, Anchor = topWide };
            m_Template.SelectedIndexChanged += new EventHandler(m_Template_SelectedIndexChanged);

            m_lbSearchName = new Label { AutoSize = true, Location = new Point(4, 58), Text = Properties.Resources.Label_Text_SEARCH_NAME };
            m_SearchName = new TextBox { Location = new Point(4, 78), Width = 300, Anchor = topWide };

            m_SearchSpeed = new NumericTextBox { Location = new Point(4, 110), Width = 300, Anchor = topWide, ShowLabel = true, MinValue = 0 };
            m_SearchSpeed.LabelText = Properties.Resources.Label_Text_SEARCH_SPEED + " (mm/s)";
            m_SearchLength = new NumericTextBox { Location = new Point(4, 140), Width = 300, Anchor = topWide, ShowLabel = true, MinValue = 0 };
            m_SearchLength.LabelText = Properties.Resources.Label_Text_SEARCH_LENGTH;

            m_OK = new Button { Location = new Point(188, 176), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_Cancel = new Button { Location = new Point(250, 176), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);

            Controls.AddRange(new Control[] { m_lbTemplate, m_Template, m_lbSearchName, m_SearchName, m_SearchSpeed, m_SearchLength, m_OK, m_Cancel });
            Name = "ucCreateSearch";
            Size = new Size(310, 208);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
