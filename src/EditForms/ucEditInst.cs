/*
 * Builds the page that edits the arguments of the active row's instruction. UpdateDataToUI reads
 * the argument data through the move or action instruction wrapper, and pvFillInstArgumentPanel
 * makes one row per entry, keeping the check boxes and value boxes in arrays indexed like
 * InstructionArgumentDatas. On Apply, pvSaveInstructionArgumentDatas copies the rows back and
 * marks changes, and ApplyChanges writes the marked arguments between start and end undo events
 * before the list is refreshed. Value lists are loaded lazily in cb_DropDown, and the create entry
 * runs ucCreateGenData in a dialog. _blockEventFlag keeps Apply disabled while rows are built or
 * lists filled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;

namespace ProcessPac.EditForms
{
    /// <summary>
    /// Edits the arguments of the instruction of the active path item. Each argument gets a row: a
    /// check box with the parameter text (for optional and switch arguments it enables the
    /// argument) and, but for switches, a value box. Referenced data can be picked from the task's
    /// data of that type or created new. Apply writes the changed arguments in one undo step.
    /// </summary>
    public class ucEditInst : UCBasePathView
    {
        /// <summary>
        /// Vertical distance between argument rows in pixels.
        /// </summary>
        private const int cRowHeight = 26;

        private Label m_lbInstruction;
        private Label m_lbInstArgs;
        private Panel m_InstArgs;
        private Button m_Apply;
        private Button m_Cancel;
        private ToolTip m_ToolTip;

        private RsTask _Task;
        private RsInstruction _Instruction;
        private int _ItemIndex;
        /// <summary>
        /// Parallel to InstructionArgumentDatas, with _ArgValues holding null at switch rows; both
        /// start empty so the resize handler can run before any fill.
        /// </summary>
        private CheckBox[] _ArgEnabled = new CheckBox[0];
        private ComboBox[] _ArgValues = new ComboBox[0];

        /// <summary>
        /// One entry per argument of the instruction; index i matches row i of the panel.
        /// </summary>
        public PpInstructionArgumentData[] InstructionArgumentDatas;

        public ucEditInst()
        {
            UserControlType = eUserControlType.EditInstruction;
            ControlHeaderText = Properties.Resources.ToolWindow_EditInst;
            pvBuildControls();
        }

        #region UCBase overrides
        protected override void UpdateUcHeaderText()
        {
            ItemListView view = UIManager.PathView.ActiveView;
            if (view.ActivePathItem != null)
                Text = ControlHeaderText + ": " + view.ActivePathItem.ItemNameWithID;
        }

        /// <summary>
        /// Rebuilds the rows from the instruction of the active item. Items without an instruction
        /// (the procedure row) or instructions without a matching description show a message.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            _blockEventFlag = true;
            // State is cleared first, so an item that does not qualify leaves no instruction
            // behind and the panel shows the message or nothing.
            _Task = null;
            _Instruction = null;
            InstructionArgumentDatas = null;
            m_lbInstruction.Text = string.Empty;

            PathItem item = UIManager.PathView == null ? null : UIManager.PathView.ActivePathItem;
            string message = string.Empty;
            // The procedure row and an instruction index outside the procedure give no
            // instruction.
            if (item != null && item.ItemType != ePathViewItemType.InstructionListFirst && item.InstructionIndex >= 0 && item.InstructionIndex < item.PathProcedure.Instructions.Count)
            {
                _Task = LgTask.GetRsTask(item.PathProcedure);
                _Instruction = item.PathProcedure.Instructions[item.InstructionIndex];
                _ItemIndex = item.Index;
                m_lbInstruction.Text = UIHelper.TextInstruction + ": " + _Instruction.Name;
                InstructionArgumentDatas = pvGetArgumentDatas(_Instruction, out message);
            }

            pvFillInstArgumentPanel(message);
            m_Apply.Enabled = false;
            _blockEventFlag = false;
        }

        /// <summary>
        /// Writes every changed argument into the instruction.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();
            if (_Instruction == null || InstructionArgumentDatas == null)
                return;

            // The rows are copied back first; only entries marked Modified and still modifiable
            // are then written.
            pvSaveInstructionArgumentDatas();
            LgInstruction lgInstruction = new LgInstruction(_Instruction);
            foreach (PpInstructionArgumentData argData in InstructionArgumentDatas)
            {
                if (argData.Modified && argData.ModifyEnabled)
                    lgInstruction.ModifyArgument(argData);
            }
        }

        public override void m_Apply_Click(object sender, EventArgs e)
        {
            if (_Instruction == null)
                return;

            // A fresh undo event data is made on each Apply; the end event below is sent even
            // after an exception so the step is closed.
            UndoEventData = new PathViewEventData((int)Common.eUndoAction.StartUndo, UndoName);
            SendUndoHandler();
            try
            {
                ApplyChanges();
            }
            catch (Exception ex)
            {
                Helper.OutputLog(Text + ": ", ex);
            }
            UndoEventData.Action = (int)Common.eUndoAction.EndUndo;
            SendUndoHandler();

            // The changed arguments may change targets and names, so the list is rebuilt; that
            // refreshes this page as well.
            UIManager.PathView.ActiveView.RefreshItemList(_ItemIndex, false);
            UIManager.PathView.UpdatePathViewUc();
            SendApplyPressed();
        }
        #endregion

        #region Private helpers
        private static PpInstructionArgumentData[] pvGetArgumentDatas(RsInstruction Instruction, out string Message)
        {
            Message = string.Empty;
            string[] errorMessage = new string[0];
            PpInstructionArgumentData[] argDatas = null;
            // Move and action instructions have their own wrappers; any other kind gives null data
            // and an empty message.
            if (Instruction is RsMoveInstruction)
            {
                LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Instruction);
                argDatas = lgMoveInstruction.GetPpInstructionArgumentDatas();
                errorMessage = lgMoveInstruction.ErrorMessage;
            }
            else if (Instruction is RsActionInstruction)
            {
                LgActionInstruction lgActionInstruction = new LgActionInstruction((RsActionInstruction)Instruction);
                argDatas = lgActionInstruction.GetPpInstructionArgumentDatas();
                errorMessage = lgActionInstruction.ErrorMessage;
            }
            if (argDatas == null)
                Message = string.Join("\r\n", errorMessage).Trim();
            return argDatas;
        }

        private void pvFillInstArgumentPanel(string Message)
        {
            m_ToolTip.RemoveAll();
            m_InstArgs.SuspendLayout();
            m_InstArgs.Controls.Clear();

            // The arrays are rebuilt with one slot per argument, or empty when there is no data.
            int count = InstructionArgumentDatas == null ? 0 : InstructionArgumentDatas.Length;
            _ArgEnabled = new CheckBox[count];
            _ArgValues = new ComboBox[count];

            if (InstructionArgumentDatas == null)
            {
                // Without data the panel holds only the message label.
                m_InstArgs.Controls.Add(new Label { Text = Message, Dock = DockStyle.Fill });
                m_InstArgs.ResumeLayout();
                return;
            }

            // Value boxes start 150 pixels in; row i sits at y 4 + 26 i, so row 3 is at y 82.
            int valueLeft = 150;
            for (int i = 0; i < count; i++)
            {
                PpInstructionArgumentData argData = InstructionArgumentDatas[i];
                bool isSwitch = argData.DataType.ToLower() == PpInstructionArgumentData.TypeSwitch;

                CheckBox chk = new CheckBox { Text = argData.ParameterText, Tag = i, AutoEllipsis = true };
                chk.Location = new Point(4, 4 + i * cRowHeight);
                chk.Width = isSwitch ? m_InstArgs.ClientSize.Width - 8 : valueLeft - 8;
                // A required argument is always there, so its box only carries the name.
                chk.Checked = argData.Enabled || !(argData.Optional || isSwitch);
                // Only modifiable optional or switch arguments can be ticked by the user; a
                // required box stays checked.
                chk.AutoCheck = argData.ModifyEnabled && (argData.Optional || isSwitch);
                chk.CheckedChanged += new EventHandler(Argument_Changed);
                m_ToolTip.SetToolTip(chk, argData.ToolTipText);
                m_InstArgs.Controls.Add(chk);
                _ArgEnabled[i] = chk;

                if (isSwitch)
                    continue;

                ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Tag = i };
                cb.Location = new Point(valueLeft, 4 + i * cRowHeight);
                cb.Width = m_InstArgs.ClientSize.Width - valueLeft - 4;
                cb.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // The list starts with the current value alone; cb_DropDown reads more than one
                // item as already loaded.
                cb.Items.Add(argData.Value);
                cb.Text = argData.Value;
                cb.Enabled = argData.ModifyEnabled;
                cb.DropDown += new EventHandler(cb_DropDown);
                cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
                cb.TextChanged += new EventHandler(Argument_Changed);
                m_ToolTip.SetToolTip(cb, argData.ToolTipText);
                m_InstArgs.Controls.Add(cb);
                _ArgValues[i] = cb;
            }
            m_InstArgs.ResumeLayout();
        }

        /// <summary>
        /// Copies the rows into InstructionArgumentDatas and marks what differs as Modified. A typed
        /// number is normalised and a typed string quoted; an optional argument with an empty value
        /// is switched off.
        /// </summary>
        private void pvSaveInstructionArgumentDatas()
        {
            for (int i = 0; i < InstructionArgumentDatas.Length; i++)
            {
                PpInstructionArgumentData argData = InstructionArgumentDatas[i];
                string value = argData.Value;
                bool enabled;

                // A switch row has no value box: only its tick can change, and the value stays.
                if (_ArgValues[i] == null)
                {
                    enabled = _ArgEnabled[i].Checked;
                }
                else
                {
                    value = _ArgValues[i].Text.Trim();
                    // Leaving the create entry as text counts as the old value.
                    if (value == Properties.Resources.CREATE_NEW_GEN_DATA)
                        value = argData.Value;
                    // The comma is swapped for a dot only for the number test; RapidNumValue gets
                    // the typed text and the initial value.
                    if (value.Length > 0 && argData.BaseDataType == PpInstructionArgumentData.TypeNum && Helper.IsRapidNumValue(value.Replace(',', '.')))
                        value = Helper.RapidNumValue(value, argData.InitValue, false);
                    else if (value.Length > 0 && argData.BaseDataType == PpInstructionArgumentData.TypeString)
                        value = Helper.RapidStringValue(value);
                    // A required argument is always enabled; an optional one needs both a tick and
                    // a non-empty value.
                    enabled = argData.Optional ? (_ArgEnabled[i].Checked && value.Length > 0) : true;
                }

                // Only a changed value or enabled state sets Modified.
                if (value != argData.Value || enabled != argData.Enabled)
                {
                    argData.Value = value;
                    argData.Enabled = enabled;
                    argData.Modified = true;
                }
            }
        }

        private void Argument_Changed(object sender, EventArgs e)
        {
            if (!_blockEventFlag && _Instruction != null)
                m_Apply.Enabled = true;
        }

        /// <summary>
        /// The task's data of the argument's type are listed the first time the list opens; for
        /// referenced data an entry to create new data follows.
        /// </summary>
        private void cb_DropDown(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // More than one item means the list is already loaded; without a task nothing can be
            // listed.
            if (cb.Items.Count > 1 || _Task == null)
                return;

            PpInstructionArgumentData argData = InstructionArgumentDatas[(int)cb.Tag];
            // The flag and text are saved and restored because adding items can raise TextChanged
            // and alter the shown text.
            bool block = _blockEventFlag;
            _blockEventFlag = true;
            string text = cb.Text;
            ArrayList names = new LgTask(_Task).GetDataNamesByTypeAsSortedList(argData.DataType, true, true, argData.Value);
            foreach (object name in names)
            {
                // The current value is already the first item, so it is not added twice.
                if ((string)name != argData.Value)
                    cb.Items.Add(name);
            }
            if (argData.IsDataReferenced)
                cb.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);
            cb.Text = text;
            _blockEventFlag = block;
        }

        /// <summary>
        /// Picking the create entry opens the data dialog; new data is created inside the
        /// CreateGenData start and end events and then selected.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag)
                return;
            ComboBox cb = (ComboBox)sender;
            if ((string)cb.SelectedItem != Properties.Resources.CREATE_NEW_GEN_DATA)
                return;

            _blockEventFlag = true;
            PpInstructionArgumentData argData = InstructionArgumentDatas[(int)cb.Tag];
            int number;
            // The value with its index number removed is passed to the dialog as the name to start
            // from.
            string oldName = Helper.RemoveIndexNumber(argData.Value, out number);
            ucCreateGenData createGenData = new ucCreateGenData(_Task, Properties.Resources.CREATE_NEW_GEN_DATA, argData, oldName,
                new Point(Control.MousePosition.X, Control.MousePosition.Y));
            FrmBase frmBase = new FrmBase(createGenData, createGenData.ControlHeaderText, true, false, true);

            string newValue = argData.Value;
            // The dialog is modal over the main window, and data is created only on OK.
            if (frmBase.ShowDialog(ABB.Robotics.RobotStudio.Environment.UIEnvironment.MainWindow) == DialogResult.OK)
            {
                CreateGenDataEventData = new PathViewEventData((int)Common.eUndoAction.StartUndo, ControlHeaderText + " Create: " + createGenData.DataName);
                SendCreateGenDataEvent();
                if (createGenData.CreateData())
                {
                    newValue = createGenData.DataName;
                    // The new name goes just before the create entry, which stays last.
                    cb.Items.Insert(cb.Items.Count - 1, newValue);
                }
                CreateGenDataEventData.Action = (int)Common.eUndoAction.EndUndo;
                SendCreateGenDataEvent();
            }
            // Clearing the selection keeps the create entry from staying chosen; on cancel or
            // failed creation the old value is shown again.
            cb.SelectedIndex = -1;
            cb.Text = newValue;
            _blockEventFlag = false;
            // Called after the flag is cleared so that Apply is enabled.
            Argument_Changed(sender, e);
        }

        /// <summary>
        /// Only switch check boxes span the panel and need widening; value boxes follow through
        /// their right anchor.
        /// </summary>
        private void m_InstArgs_Resize(object sender, EventArgs e)
        {
            foreach (CheckBox chk in _ArgEnabled)
            {
                if (chk != null && _ArgValues[(int)chk.Tag] == null)
                    chk.Width = m_InstArgs.ClientSize.Width - 8;
            }
        }

        private void pvBuildControls()
        {
            SuspendLayout();
            m_ToolTip = new ToolTip();

            m_lbInstruction = new Label { AutoSize = true, Location = new Point(4, 6) };
            m_lbInstArgs = new Label { AutoSize = true, Location = new Point(4, 28), Text = Properties.Resources.Label_InstuctionArguments };
            m_InstArgs = new Panel
            {
                Location = new Point(4, 48),
                Size = new Size(312, 250),
                AutoScroll = true,
                BorderStyle = BorderStyle.FixedSingle,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            // Anchored on all sides, the panel grows with the page and raises Resize for the
            // switch rows.
            m_InstArgs.Resize += new EventHandler(m_InstArgs_Resize);

            m_Apply = new Button { Location = new Point(196, 306), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_Cancel = new Button { Location = new Point(258, 306), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            UIHelper.DefineButton(this, m_Apply, eInterfaceButtonType.Apply);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Close);

            Controls.AddRange(new Control[] { m_lbInstruction, m_lbInstArgs, m_InstArgs, m_Apply, m_Cancel });
            Name = "ucEditInst";
            Size = new Size(320, 336);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
