/*
 * A WinForms user control that lets the user pick an action instruction template for the active
 * path, fill in its arguments, and insert the resulting action instruction into the active path
 * procedure. UpdateDataToUI loads the sorted templates of the task behind the active path view and
 * builds an argument panel. Each template change rebuilds that panel from freshly fetched argument
 * data. The editors write back into the shared InstructionArgumentDatas array through
 * SaveInstructionArgumentDatas, and ApplyChanges turns the modified entries into an instruction
 * placed relative to the selected path item. The panel's child controls are addressed by position,
 * so the fill, layout, save and button code all depend on one fixed control order. The inherited
 * _blockEventFlag keeps handlers quiet while controls are changed from code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using ProcessPac.ObjectLogic;
using ProcessPac.ppSupport;
using ProcessPac.GenericData;
using ProcessPac.Common;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;

using static ProcessPac.TreeViewUserControls.ucProcessProperties;

namespace ProcessPac.CreateForms
{
    /// <summary>
    /// Extends UCBasePathViewOK. The UpdateDataToUI and ApplyChanges overrides call the base
    /// version first, while m_Nailed_Click toggles its own icon and then calls the base version.
    /// </summary>
    public class ucCreateActionInst : ProcessPac.PathViews.UCBasePathViewOK
    {
        private System.Windows.Forms.Label m_lbInstruction;
        /// <summary>
        /// Holds the PpActionInstructionTemplate objects themselves rather than their names, so
        /// SelectedItem can be cast straight back to a template when creating the instruction or
        /// fetching its arguments.
        /// </summary>
        private System.Windows.Forms.ComboBox m_Instruction;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_OK;
        private System.Windows.Forms.ImageList m_FormImages;
        /// <summary>
        /// Its ImageIndex is the nail state: 1 means nailed and 0 means not nailed. NailedToForm
        /// reads it and m_Nailed_Click flips it.
        /// </summary>
        private System.Windows.Forms.Button m_Nailed;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Copied together with _TaskIndex from the active view in UpdateDataToUI. Every later
        /// lookup reaches the same RsTask through
        /// station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex].
        /// </summary>
        private int _ControllerIndex;
        private int _TaskIndex;
        /// <summary>
        /// Replaced in UpdateDataToUI by the path procedure's module name whenever that name is
        /// non-empty; otherwise it keeps this default.
        /// </summary>
        private string _ModuleName = "module1";
        /// <summary>
        /// Pixel height of every argument row, its parameter label and any "..." button.
        /// pvLayoutArgControls also uses it as the width kept free for a vertical scroll bar.
        /// </summary>
        private int _ControlHeight = 20;

        /// <summary>
        /// RsData of the active view, captured in UpdateDataToUI and handed to LgTask by the modify
        /// and image button handlers.
        /// </summary>
        private PpRsData _RsData;
        /// <summary>
        /// Name of the active path procedure. FillArgumentList leaves this name out when it lists
        /// setup and service cycles.
        /// </summary>
        private string _PresentPathName = "";
        /// <summary>
        /// Template index chosen by the user. It survives later UpdateDataToUI calls and is
        /// reapplied there only if it is still within the list; otherwise index 0 is used.
        /// </summary>
        private int _SelectedIndex;
        /// <summary>
        /// Its Controls collection has a fixed order: value controls for arguments 0..n-1 come
        /// first, then the n parameter labels at n..2n-1, then any "..." buttons appended by
        /// pvLayoutArgControls starting at 2n.
        /// </summary>
        private System.Windows.Forms.Panel m_InstArgs;
        private Label m_lbInstArgs;

        /// <summary>
        /// Argument data of the selected template, one entry per argument, in the same order as the
        /// first n panel controls. Entry i always belongs to Controls[i] and to the ComboBoxTagInfo
        /// whose Index is i.
        /// </summary>
        public PpInstructionArgumentData[] InstructionArgumentDatas;
        private System.Windows.Forms.ToolTip m_ToolTip;

        /// <summary>
        /// Sets the control type and the header text before the designer code runs. BuildControls
        /// then replaces the designer's label texts with resource strings.
        /// </summary>
        public ucCreateActionInst()
        {
            UserControlType = eUserControlType.CreateInstruction;
            this.ControlHeaderText = Properties.Resources.PathView_Create + " " + Properties.Resources.PathView_Create_Action_Instruction;

            InitializeComponent();
            BuildControls();

        }
        /// <summary>
        /// Disposes the designer container, which owns the image list and the tooltip, and then
        /// lets the base class dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Designer layout code. The label texts set here are overwritten by BuildControls. This
        /// method wires the template SelectedIndexChanged handler and the panel Layout handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCreateActionInst));
            this.m_lbInstruction = new System.Windows.Forms.Label();
            this.m_Instruction = new System.Windows.Forms.ComboBox();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
            this.m_Nailed = new System.Windows.Forms.Button();
            this.m_InstArgs = new System.Windows.Forms.Panel();
            this.m_lbInstArgs = new System.Windows.Forms.Label();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // m_lbInstruction
            // 
            this.m_lbInstruction.AutoSize = true;
            this.m_lbInstruction.Location = new System.Drawing.Point(8, 8);
            this.m_lbInstruction.Name = "m_lbInstruction";
            this.m_lbInstruction.Size = new System.Drawing.Size(158, 20);
            this.m_lbInstruction.TabIndex = 0;
            this.m_lbInstruction.Text = "Instruction templates";
            // 
            // m_Instruction
            // 
            this.m_Instruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Instruction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_Instruction.Location = new System.Drawing.Point(5, 28);
            this.m_Instruction.Name = "m_Instruction";
            this.m_Instruction.Size = new System.Drawing.Size(235, 28);
            this.m_Instruction.TabIndex = 1;
            this.m_Instruction.SelectedIndexChanged += new System.EventHandler(this.m_Instruction_SelectedIndexChanged);
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.Location = new System.Drawing.Point(169, 297);
            this.m_Cancel.MinimumSize = new System.Drawing.Size(70, 25);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(70, 25);
            this.m_Cancel.TabIndex = 2;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.Location = new System.Drawing.Point(104, 297);
            this.m_OK.MinimumSize = new System.Drawing.Size(60, 25);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(60, 25);
            this.m_OK.TabIndex = 3;
            this.m_OK.Text = "OK";
            // 
            // m_FormImages
            // 
            this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
            this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_FormImages.Images.SetKeyName(0, "");
            this.m_FormImages.Images.SetKeyName(1, "");
            // 
            // m_Nailed
            // 
            this.m_Nailed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Nailed.ImageIndex = 0;
            this.m_Nailed.ImageList = this.m_FormImages;
            this.m_Nailed.Location = new System.Drawing.Point(216, 2);
            this.m_Nailed.Name = "m_Nailed";
            this.m_Nailed.Size = new System.Drawing.Size(24, 24);
            this.m_Nailed.TabIndex = 5;
            // 
            // m_InstArgs
            // 
            this.m_InstArgs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_InstArgs.AutoScroll = true;
            this.m_InstArgs.Location = new System.Drawing.Point(5, 86);
            this.m_InstArgs.Name = "m_InstArgs";
            this.m_InstArgs.Size = new System.Drawing.Size(235, 200);
            this.m_InstArgs.TabIndex = 6;
            this.m_InstArgs.Layout += new System.Windows.Forms.LayoutEventHandler(this.m_InstArgs_Layout);
            // 
            // m_lbInstArgs
            // 
            this.m_lbInstArgs.AutoSize = true;
            this.m_lbInstArgs.Location = new System.Drawing.Point(8, 60);
            this.m_lbInstArgs.Name = "m_lbInstArgs";
            this.m_lbInstArgs.Size = new System.Drawing.Size(65, 20);
            this.m_lbInstArgs.TabIndex = 7;
            this.m_lbInstArgs.Text = "Inst Arg";
            // 
            // ucCreateActionInst
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.m_lbInstArgs);
            this.Controls.Add(this.m_InstArgs);
            this.Controls.Add(this.m_Nailed);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_Instruction);
            this.Controls.Add(this.m_lbInstruction);
            this.Name = "ucCreateActionInst";
            this.Size = new System.Drawing.Size(246, 325);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Applies localised label texts and the shared button styling. It also sets a minimum
        /// scroll size so that scroll bars appear once the host makes the control smaller than its
        /// designed size.
        /// </summary>
        private void BuildControls()
        {
            m_lbInstruction.Text = Properties.Resources.Label_InstructionTemplates;
            m_lbInstArgs.Text = Properties.Resources.Label_InstuctionArguments;

            UIHelper.DefineButton(this, m_Nailed, eInterfaceButtonType.Nail);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);

            this.AutoScroll = true;
            // With the designed 246x325 size this gives an AutoScrollMinSize of 248x327.
            Size sz = new Size(this.Size.Width + 2, this.Size.Height + 2);
            this.AutoScrollMinSize = sz;
        }

        /// <summary>
        /// Rebuilds the whole view from the active path view: task indices, module and path names,
        /// the sorted template list, and then the argument panel for the remembered template. The
        /// OK button starts disabled and is enabled only if every required argument already has a
        /// value.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            ItemListView LocalPathItemView = UIManager.PathView.ActiveView;
            LgTask.GetRsTask(LocalPathItemView.ActivePathItem.PathProcedure);

            // Raised so that setting m_Instruction.SelectedIndex below does not run
            // m_Instruction_SelectedIndexChanged, and so that panel Layout events during the
            // rebuild are ignored. This method loads the arguments itself.
            _blockEventFlag = true;

            // Old argument controls go first so that a rebuild never mixes controls from two
            // templates.
            m_InstArgs.Controls.Clear();
            m_OK.Enabled = false;

            _ControllerIndex = LocalPathItemView.ControllerIndex;
            _TaskIndex = LocalPathItemView.TaskIndex;
            _RsData = LocalPathItemView.RsData;

            // get module name for this create
            if (LocalPathItemView.ActivePathItem.PathProcedure.ModuleName.Length > 0)
                _ModuleName = LocalPathItemView.ActivePathItem.PathProcedure.ModuleName;

            // get name of active path
            _PresentPathName = ((ProjectObject)LocalPathItemView.ActivePathItem.PathProcedure).Name;

            // The template list comes from a fresh LgTask for the controller and task just
            // captured. It is sorted before it is shown, so _SelectedIndex always refers to the
            // sorted order.
            Station station = (Station)Project.ActiveProject;
            LgTask lgTask = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);
            PpActionInstructionTemplates instrTpls = lgTask.ActionInstructionTemplates;
            instrTpls.Sort();

            m_Instruction.Items.Clear();
            for (int i = 0; i < instrTpls.Count; ++i)
                m_Instruction.Items.Add(instrTpls[i]);

            if (m_Instruction.Items.Count > 0)
            {
                // Example: with 4 templates and a remembered index of 6, the first template is
                // selected instead.
                if (_SelectedIndex < m_Instruction.Items.Count)
                    m_Instruction.SelectedIndex = _SelectedIndex;
                else
                    m_Instruction.SelectedIndex = 0;

                // Argument data is fetched for the template that is now selected and becomes the
                // array that every other method indexes.
                InstructionArgumentDatas = lgTask.GetPpActionInstructionArgumentDatas((PpActionInstructionTemplate)m_Instruction.SelectedItem);

                // A template without argument data leaves the panel empty and OK disabled; the
                // flag is lowered before returning.
                if (InstructionArgumentDatas == null) { _blockEventFlag = false; return; }

                pvFillInstArgumentPanel(m_InstArgs);
                // Init is true here, so this layout pass also creates the "..." buttons for the
                // rows that need them.
                pvLayoutArgControls(true);

                m_OK.Enabled = InstructionArgumentsComplete();

                _blockEventFlag = false;
            }
        }

        /// <summary>
        /// True only when the nail button shows image 1.
        /// </summary>
        public override bool NailedToForm
        {
            get { if (m_Nailed.ImageIndex == 1) return true; else return false; }
        }
        /// <summary>
        /// Builds a new action instruction from the selected template and applies only those
        /// argument entries flagged Modified, through LgInstruction.ModifyArgument. It returns null
        /// when the task cannot create the instruction, and each call creates a new instruction.
        /// </summary>
        public RsActionInstruction Instruction
        {
            get
            {
                Station station = (Station)Project.ActiveProject;
                LgTask lgTask = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);
                RsActionInstruction instruction = lgTask.CreateActionInstruction((PpActionInstructionTemplate)m_Instruction.SelectedItem);

                if (instruction == null)
                    return null;

                LgInstruction lgInstruction = new LgInstruction(instruction);

                // Unmodified entries are skipped, so the instruction keeps the template's own
                // values for them.
                for (int i = 0; i < InstructionArgumentDatas.Length; ++i)
                {
                    PpInstructionArgumentData instrArgData = InstructionArgumentDatas[i];
                    if (instrArgData.Modified)
                        lgInstruction.ModifyArgument(instrArgData);
                }
                return (RsActionInstruction)lgInstruction.Instruction;
            }
        }
        /// <summary>
        /// Inserts the configured instruction into the active path procedure next to the selected
        /// path item, then refreshes the path view. It returns without change when there is no
        /// active path item or when no instruction could be created.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();

            if (UIManager.PathView.ActivePathItem == null)
                return;

            // Copies the current editor contents into InstructionArgumentDatas first, because the
            // Instruction getter reads the Modified flags and values from that array.
            SaveInstructionArgumentDatas();

            bool bInsertBeforeFirstInstructionCompleted = false;

            PathItem PathItem = UIManager.PathView.ActivePathItem;
            // View row of the selected item. It is incremented after the insertion, so the refresh
            // is given the row after the selected one.
            int InstructionIndex = PathItem.Index;

            Station station = (Station)Project.ActiveProject;
            // The list edits below go through station.ActiveTask.ActivePathProcedure, so both are
            // first pointed at the path view's task and at the item's procedure.
            station.ActiveTask = UIManager.PathView.ActiveTask;
            RsActionInstruction instruction = Instruction;

            if (instruction == null)
                return;

            RsPathProcedure activePathProcedure = PathItem.PathProcedure;
            station.ActiveTask.ActivePathProcedure = activePathProcedure;

            RsInstruction rsInstruction = null;

            // When the selected row is the head of the instruction list, the new instruction must
            // end up before the first instruction. A copy of the first instruction is added
            // relative to it, the new instruction is added relative to the original, and index 0
            // is removed afterwards, which leaves the new instruction in front. In every other
            // case the instruction at the item's InstructionIndex is the reference.
            if (PathItem.ItemType == ePathViewItemType.InstructionListFirst)
            {
                if (station.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
                {
                    rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];

                    RsInstruction insert = (RsInstruction)rsInstruction.Copy();
                    station.ActiveTask.ActivePathProcedure.Instructions.Add(insert, rsInstruction);
                    // Marks that the temporary copy exists and must be removed once the real
                    // instruction is in place.
                    bInsertBeforeFirstInstructionCompleted = true;
                }
            }
            else
                rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[UIManager.PathView.ActivePathItem.InstructionIndex];


            // rsInstruction stays null only for the list head of an empty procedure; the
            // instruction is then added without a reference.
            if (rsInstruction != null)
                station.ActiveTask.ActivePathProcedure.Instructions.Add(instruction, rsInstruction);
            else
                station.ActiveTask.ActivePathProcedure.Instructions.Add(instruction);

            ++InstructionIndex;

            // Removes whatever sits at index 0 after both additions, undoing the one extra
            // instruction that the head case added.
            if (bInsertBeforeFirstInstructionCompleted == true)
            {
                RsInstruction rsInstructionExtra = station.ActiveTask.ActivePathProcedure.Instructions[0];
                station.ActiveTask.ActivePathProcedure.Instructions.Remove(rsInstructionExtra);
            }

            UIManager.PathView.ActiveView.RefreshItemList(InstructionIndex, false, false);
        }
        /// <summary>
        /// Toggles the nail icon between image 0 and image 1 before the base class handles the
        /// click, so the base already sees the new NailedToForm value.
        /// </summary>
        public override void m_Nailed_Click(object sender, System.EventArgs e)
        {
            if (m_Nailed.ImageIndex == 1)
                m_Nailed.ImageIndex = 0;
            else
                m_Nailed.ImageIndex = 1;

            base.m_Nailed_Click(sender, e);
        }
        /// <summary>
        /// Handles a template picked by the user: it remembers the index, reloads that template's
        /// argument data, and rebuilds and lays out the panel. Runs raised by UpdateDataToUI are
        /// skipped through _blockEventFlag.
        /// </summary>
        private void m_Instruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_blockEventFlag)
            {
                _blockEventFlag = true;
                _SelectedIndex = m_Instruction.SelectedIndex;

                Station station = (Station)Project.ActiveProject;
                LgTask lgTask = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);
                // New argument data replaces the old array completely, so values entered for the
                // previous template are discarded.
                InstructionArgumentDatas = lgTask.GetPpActionInstructionArgumentDatas((PpActionInstructionTemplate)m_Instruction.SelectedItem);
                pvFillInstArgumentPanel(m_InstArgs);
                pvLayoutArgControls(true);

                // OK is enabled only when argument data exists and every required, modifiable
                // argument has a value.
                m_OK.Enabled = InstructionArgumentDatas != null && InstructionArgumentsComplete();

                _blockEventFlag = false;
            }

        }
        /// <summary>
        /// Creates one editor per argument and then one parameter label per argument, in that
        /// order. Panel index i is therefore the value editor for argument i and index i + n is its
        /// label. It clears old controls and tooltips first and stops after clearing when there is
        /// no argument data.
        /// </summary>
        private void pvFillInstArgumentPanel(Panel ArgList)
        {
            m_ToolTip.RemoveAll();
            ArgList.Controls.Clear();
            if (InstructionArgumentDatas == null) return;

            for (int i = 0; i < InstructionArgumentDatas.Length; ++i)
            {
                PpInstructionArgumentData instrArgData = InstructionArgumentDatas[i];

                // Switch arguments become a fixed two-entry list. Index 0 is the disabled entry
                // and index 1 is the enabled entry.
                if (instrArgData.DataType == "switch")
                {
                    ComboBox cb = new ComboBox();
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    ArgList.Controls.Add(cb);

                    cb.Items.Add(Properties.Resources.FUNCTION_DISABLED);
                    cb.Items.Add(Properties.Resources.FUNCTION_ENABLED);
                    if (instrArgData.Enabled)
                        cb.SelectedIndex = 1;
                    else
                        cb.SelectedIndex = 0;

                    // Stores "0" or "1" so that SaveInstructionArgumentDatas can detect a change
                    // by comparing this string with the selected index.
                    instrArgData.Value = cb.SelectedIndex.ToString();

                    // ListFilled is set here so that cb_Enter never appends data names to the two
                    // switch entries. LastSelectedIndex starts at the initial choice, so
                    // cb_SelectedIndexChanged can tell a real change.
                    ComboBoxTagInfo cbTag = new ComboBoxTagInfo(i, cb.SelectedIndex);
                    cbTag.ListFilled = true;
                    cbTag.LastSelectedIndex = cb.SelectedIndex;
                    cb.Tag = cbTag;

                    cb.Enter += new System.EventHandler(this.cb_Enter);
                    cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
                }
                else if (instrArgData.ModifyEnabled == false)
                {
                    // Arguments that may not be modified are shown as a bordered read-only label
                    // holding the current value. SaveInstructionArgumentDatas and
                    // UpdateParameterGroup skip or expect combo boxes, and this label is not one.
                    Label lb = new Label();
                    lb.TextAlign = ContentAlignment.MiddleLeft;
                    lb.BorderStyle = BorderStyle.FixedSingle;
                    ArgList.Controls.Add(lb);

                    lb.Text = instrArgData.Value;
                }
                else
                {
                    // String arguments get an editable box, so the user can type a value or pick
                    // from the list that cb_Enter fills later.
                    if (instrArgData.BaseDataType.ToLower() == "string")
                    {
                        ComboBox cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDown;
                        ArgList.Controls.Add(cb);

                        // Optional arguments get an empty first entry that stands for leaving the
                        // argument out; UpdateParameterGroup selects it to clear group members.
                        if (instrArgData.Optional)
                            cb.Items.Add(string.Empty);

                        if (instrArgData.Enabled && instrArgData.Value != string.Empty)
                            cb.Items.Add(instrArgData.Value);

                        // The last entry is selected, which is the current value when present.
                        // With no entries the selection stays at -1.
                        if (cb.Items.Count > 0)
                            cb.SelectedIndex = cb.Items.Count - 1;

                        ComboBoxTagInfo cbTag = new ComboBoxTagInfo(i, cb.SelectedIndex);
                        cb.Tag = cbTag;

                        cb.Enter += new System.EventHandler(this.cb_Enter);
                        cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
                        cb.TextChanged += new System.EventHandler(this.cb_TextChanged);
                    }
                    else if (instrArgData.BaseDataType.ToLower() == "num")
                    {
                        // Numeric arguments are also editable so that literal numbers can be
                        // typed; cb_TextChanged normalises them.
                        ComboBox cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDown;
                        ArgList.Controls.Add(cb);

                        if (instrArgData.Optional)
                            cb.Items.Add(string.Empty);

                        if (instrArgData.Enabled)
                            cb.Items.Add(instrArgData.Value);

                        if (instrArgData.IsDataReferenced)
                            cb.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);

                        // When the create-new entry is present it is last, so the entry before it
                        // is selected. Example: optional, enabled and referenced gives ["", value,
                        // create] and index 1 is selected.
                        if (instrArgData.IsDataReferenced)
                            cb.SelectedIndex = cb.Items.Count - 2;
                        else
                            cb.SelectedIndex = cb.Items.Count - 1;

                        ComboBoxTagInfo cbTag = new ComboBoxTagInfo(i, cb.SelectedIndex);
                        cb.Tag = cbTag;

                        cb.Enter += new System.EventHandler(this.cb_Enter);
                        cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
                        cb.TextChanged += new System.EventHandler(this.cb_TextChanged);
                    }
                    else if ((instrArgData.BaseDataType.ToLower() == "tooldata") || (instrArgData.BaseDataType.ToLower() == "wobjdata"))
                    {
                        // Tool and work object arguments can only be picked from the list, and
                        // they offer no create-new entry here.
                        ComboBox cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDownList;
                        ArgList.Controls.Add(cb);

                        // For an optional argument that is not enabled only the empty entry exists
                        // and it is selected; otherwise the current value is last and is selected.
                        if (instrArgData.Optional)
                        {
                            cb.Items.Add(string.Empty);
                            if (instrArgData.Enabled)
                                cb.Items.Add(instrArgData.Value);
                        }
                        else
                            cb.Items.Add(instrArgData.Value);

                        cb.SelectedIndex = cb.Items.Count - 1;

                        ComboBoxTagInfo cbTag = new ComboBoxTagInfo(i, cb.SelectedIndex);
                        cb.Tag = cbTag;

                        cb.Enter += new System.EventHandler(this.cb_Enter);
                        cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
                    }
                    else
                    {
                        // Every other data type is also pick-only, with an optional empty entry
                        // and a create-new entry for referenced data.
                        ComboBox cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDownList;
                        ArgList.Controls.Add(cb);

                        if (instrArgData.Optional)
                        {
                            cb.Items.Add(string.Empty);
                            if (instrArgData.Enabled)
                                cb.Items.Add(instrArgData.Value);
                            if (instrArgData.IsDataReferenced)
                                cb.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);
                        }
                        else
                        {
                            cb.Items.Add(instrArgData.Value);
                            if (instrArgData.IsDataReferenced)
                                cb.Items.Add(Properties.Resources.CREATE_NEW_GEN_DATA);
                        }
                        // let label end up on selected item for referenced data
                        if (instrArgData.IsDataReferenced)
                            cb.SelectedIndex = cb.Items.Count - 2;
                        else
                            cb.SelectedIndex = cb.Items.Count - 1;

                        ComboBoxTagInfo cbTag = new ComboBoxTagInfo(i, cb.SelectedIndex);
                        cb.Tag = cbTag;

                        cb.Enter += new System.EventHandler(this.cb_Enter);
                        cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
                    }
                }
            }
            // The second pass adds the parameter labels after all editors, which produces the
            // index block n..2n-1 that pvLayoutArgControls places in the left column.
            for (int i = 0; i < InstructionArgumentDatas.Length; ++i)
            {
                Label lb = new Label();
                lb.TextAlign = ContentAlignment.MiddleLeft;
                lb.BorderStyle = BorderStyle.FixedSingle;
                ArgList.Controls.Add(lb);

                PpInstructionArgumentData instrArgData = InstructionArgumentDatas[i];

                lb.Text = instrArgData.ParameterText;
                m_ToolTip.SetToolTip(lb, instrArgData.ToolTipText);
            }

        }

        /// <summary>
        /// Copies each editable combo box back into the argument entry with the same index and sets
        /// Modified and Enabled only when the value actually differs. Read-only labels are skipped.
        /// It relies on panel Controls[i] being argument i's editor.
        /// </summary>
        private void SaveInstructionArgumentDatas()
        {
            for (int i = 0; i < InstructionArgumentDatas.Length; ++i)
            {
                if (m_InstArgs.Controls[i] is ComboBox)
                {
                    ComboBox cb = (ComboBox)m_InstArgs.Controls[i];
                    ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;
                    PpInstructionArgumentData instrArgData = InstructionArgumentDatas[i];

                    // Editable boxes: a list item counts only if one is selected and the user has
                    // not typed since. Otherwise the trimmed text is used, converted to RAPID form
                    // for num and string base types.
                    if (cb.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        string value = string.Empty;
                        object obj = cb.SelectedItem;

                        if ((obj != null) && (!cbTag.TextChanged))
                        {
                            // Procedure-name references are quoted as RAPID strings here. Other
                            // list items already hold values in stored form and are used as they
                            // are.
                            if (pvIsProcedureNameRef(instrArgData))
                                value = Helper.RapidStringValue(obj.ToString());
                            else
                                value = obj.ToString();
                        }
                        else
                        {
                            value = cb.Text.Trim();
                            if (value.Length > 0)
                            {
                                // Example: for a num argument the typed text goes through
                                // Helper.RapidNumValue with the argument's InitValue. Empty text
                                // stays empty, which later disables the argument.
                                if (instrArgData.BaseDataType == "num")
                                    value = Helper.RapidNumValue(value, instrArgData.InitValue, false);
                                else if (instrArgData.BaseDataType == "string")
                                    value = Helper.RapidStringValue(value);
                            }
                            else
                                value = string.Empty;
                        }

                        // A non-empty value enables the argument and an empty value disables it,
                        // so clearing an optional box removes that argument from the instruction.
                        if (value != instrArgData.Value)
                        {
                            instrArgData.Value = value;
                            instrArgData.Modified = true;
                            if (instrArgData.Value.Length > 0)
                                instrArgData.Enabled = true;
                            else
                                instrArgData.Enabled = false;
                        }
                    }
                    else if (instrArgData.DataType.ToLower() == "switch")
                    {
                        // Switches store the selected index as text; index 1 enables the switch.
                        if (cb.SelectedIndex.ToString() != instrArgData.Value)
                        {
                            instrArgData.Value = cb.SelectedIndex.ToString();
                            instrArgData.Modified = true;
                            if (cb.SelectedIndex == 1)
                                instrArgData.Enabled = true;
                            else
                                instrArgData.Enabled = false;
                        }
                    }
                    else
                    {
                        // Other pick-only boxes copy the selected item's text. With no selection
                        // the entry is left unchanged.
                        object obj = cb.SelectedItem;
                        if (((obj != null) && (obj.ToString() != instrArgData.Value)))
                        {
                            instrArgData.Value = obj.ToString();
                            instrArgData.Modified = true;
                            if (instrArgData.Value.Length > 0)
                                instrArgData.Enabled = true;
                            else
                                instrArgData.Enabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills a combo box's data-name list lazily the first time it gains focus; ListFilled
        /// prevents a second fill.
        /// </summary>
        private void cb_Enter(object sender, System.EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;

            if (!cbTag.ListFilled)
            {
                PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];
                FillArgumentList(cb, InstArgData);
                cbTag.ListFilled = true;
            }
        }

        /// <summary>
        /// Returns false if any argument that is neither optional nor read-only still has an empty
        /// value. An empty argument array returns true.
        /// </summary>
        private bool InstructionArgumentsComplete()
        {
            bool allCompleted = true;

            for (int i = 0; i < InstructionArgumentDatas.Length; ++i)
            {
                PpInstructionArgumentData instrArgData = InstructionArgumentDatas[i];

                if (!instrArgData.Optional && instrArgData.ModifyEnabled)
                {
                    if (instrArgData.Value == string.Empty)
                        allCompleted = false;
                }
            }

            return allCompleted;
        }
        /// <summary>
        /// Appends the names that fit the argument's data type to the combo box, sorted and without
        /// repeating the value already in the box. The names come from tool, work object, joint
        /// target or robtarget declarations, setup and service cycle names, or a type-name lookup.
        /// </summary>
        private void FillArgumentList(ComboBox cb, PpInstructionArgumentData ArgumentData)
        {
            ComboBox cbTemp = new ComboBox();
            // This unseen combo box is used only for its Sorted behaviour; its items are copied
            // into cb at the end.
            cbTemp.Sorted = true;
            cbTemp.DropDownStyle = ComboBoxStyle.DropDownList;

            Station station = (Station)Project.ActiveProject;
            RsTask activeTask = station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];

            string txtSelectedItem = cb.Text.Trim();

            // Finds the value already shown so that it is not listed twice. Example: an optional
            // tooldata box ["", "tool0"] has two items, so "tool0" is taken from index 1; a
            // required one ["tool0"] uses index 0.
            if ((cb.DropDownStyle == ComboBoxStyle.DropDownList) && (cb.Items.Count == 1))
                txtSelectedItem = (string)cb.Items[0];
            else if ((cb.DropDownStyle == ComboBoxStyle.DropDownList) && (cb.Items.Count == 2))
                txtSelectedItem = (string)cb.Items[1];

            string dataType = ArgumentData.DataType;

            RsDataDeclaration[] declarations;
            // Dispatches on DataType with exact, case-sensitive matches; every other type name
            // falls to the default branch.
            switch (dataType)
            {
                case "tooldata":

                    declarations = activeTask.FindDataDeclarationsByType(typeof(RsToolData));
                    for (int i = 0; i < declarations.Length; ++i)
                    {
                        RsToolData td = (RsToolData)declarations[i];
                        if (txtSelectedItem != td.Name)
                            cbTemp.Items.Add(td.Name);
                    }
                    break;

                case "wobjdata":

                    declarations = activeTask.FindDataDeclarationsByType(typeof(RsWorkObject));
                    for (int i = 0; i < declarations.Length; ++i)
                    {
                        RsWorkObject wo = (RsWorkObject)declarations[i];
                        if (txtSelectedItem != wo.Name)
                            cbTemp.Items.Add(wo.Name);
                    }
                    break;

                // Robtarget names are read from the task's targets through each target's RobTarget
                // rather than from data declarations.
                case "robtarget":

                    foreach (RsTarget target in activeTask.Targets)
                    {
                        if (txtSelectedItem != target.RobTarget.Name)
                            cbTemp.Items.Add(target.RobTarget.Name);
                    }
                    break;

                case "jointtarget":

                    declarations = activeTask.FindDataDeclarationsByType(typeof(RsJointTarget));

                    for (int i = 0; i < declarations.Length; ++i)
                    {
                        RsJointTarget jt = (RsJointTarget)declarations[i];

                        if (txtSelectedItem != jt.Name)
                            cbTemp.Items.Add(jt.Name);
                    }
                    break;

                // Non-target types are split between procedure-name arguments and a generic lookup
                // by type name.
                default:

                    LgTask lgTask = new LgTask(activeTask);

                    if (pvIsProcedureNameRef(ArgumentData))
                    {
                        // Procedure names are the setup cycle and service cycle node texts from
                        // the browser tool window for this controller and task. The path being
                        // edited is excluded and each name is quoted as a RAPID string.
                        PathViews.PpBrowser browser = (PathViews.PpBrowser)((ABB.Robotics.RobotStudio.Environment.Window)(MainClass.m_BrowserToolWindow)).Control;
                        ArrayList al = new ArrayList();

                        TreeNode setupCyclesNode = browser.GetSetupCyclesNode(_ControllerIndex, _TaskIndex);

                        if (setupCyclesNode.Nodes.Count > 0)
                        {
                            for (int i = 0; i < setupCyclesNode.Nodes.Count; ++i)
                            {
                                if (_PresentPathName != setupCyclesNode.Nodes[i].Text)
                                    al.Add(Helper.RapidStringValue(setupCyclesNode.Nodes[i].Text));
                            }
                        }

                        TreeNode serviceCyclesNode = browser.GetServiceCyclesNode(_ControllerIndex, _TaskIndex);
                        if (serviceCyclesNode.Nodes.Count > 0)
                        {
                            for (int i = 0; i < serviceCyclesNode.Nodes.Count; ++i)
                            {
                                if (_PresentPathName != serviceCyclesNode.Nodes[i].Text)
                                    al.Add(Helper.RapidStringValue(serviceCyclesNode.Nodes[i].Text));
                            }
                        }
                        al.Sort();
                        for (int i = 0; i < al.Count; ++i)
                            cbTemp.Items.Add((string)al[i]);
                    }
                    else
                    {
                        // The generic lookup returns a dictionary whose values are the data names;
                        // the argument's IsDataReferenced flag is passed through.
                        IDictionaryEnumerator IDicEnum = lgTask.GetDataNamesByTypeName(ArgumentData.DataType, true, ArgumentData.IsDataReferenced).GetEnumerator();
                        while (IDicEnum.MoveNext())
                        {
                            if (txtSelectedItem != (string)(IDicEnum.Value))
                                cbTemp.Items.Add((string)(IDicEnum.Value));
                        }
                    }
                    break;
            }

            // New names go after the entries already present, so the empty, current and create-new
            // entries keep their indices and LastSelectedIndex stays valid.
            for (int i = 0; i < cbTemp.Items.Count; ++i)
                cb.Items.Add((string)cbTemp.Items[i]);
        }

        /// <summary>
        /// True only for string arguments whose parameter name matches, ignoring case, one of the
        /// configured default procedure argument names. Such arguments are listed and stored as
        /// quoted procedure names.
        /// </summary>
        private bool pvIsProcedureNameRef(PpInstructionArgumentData ArgumentData)
        {
            if (ArgumentData.BaseDataType.ToLower() != "string")
                return false;
            for (int i = 0; i < AppSettings.Global.DefaultProcedureArgumentNames.Count; ++i)
            {
                if (AppSettings.Global.DefaultProcedureArgumentNames[i].ToLower() == ArgumentData.ParameterName.ToLower()) return true;
            }
            return false;

        }

        /// <summary>
        /// Reacts to a changed selection. Picking the create-new entry opens a dialog that creates
        /// new data and selects it, or reverts to the previous choice. Afterwards a real change
        /// made in the focused box saves all arguments and updates OK.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_blockEventFlag) return;

            _blockEventFlag = true;

            ComboBox cb = (ComboBox)sender;

            // The handler detaches itself, together with the flag, so that the SelectedIndex
            // assignments below do not re-enter it; both are restored at the end.
            cb.SelectedIndexChanged -= new System.EventHandler(this.cb_SelectedIndexChanged);

            ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;
            PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];

            // Pick-only boxes are checked through SelectedItem. Editable boxes are checked through
            // Text below; otherwise the two branches are the same.
            if (cb.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                if ((string)cb.SelectedItem == Properties.Resources.CREATE_NEW_GEN_DATA)
                {
                    Station station = (Station)Project.ActiveProject;
                    RsTask activeTask = station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];
                    string oldName = string.Empty;
                    int number = 0;
                    // The dialog is seeded with the previously picked item's name, passed through
                    // Helper.RemoveIndexNumber with the number discarded. The name is used only
                    // when that pick came from the list rather than typed text and when there was
                    // a previous selection.
                    if ((cbTag.TextChanged == false) && (cbTag.LastSelectedIndex != -1))
                        oldName = Helper.RemoveIndexNumber(cb.Items[cbTag.LastSelectedIndex].ToString(), out number);

                    ucCreateGenData ucCreateGenData = new ucCreateGenData(
                        activeTask,
                        Properties.Resources.CREATE_NEW_GEN_DATA,
                        InstArgData,
                        oldName,
                        new System.Drawing.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y));

                    // Shown modally over the RobotStudio main window.
                    FrmBase frmBase = new FrmBase(ucCreateGenData, ucCreateGenData.ControlHeaderText, true, false, true);

                    if (frmBase.ShowDialog(ABB.Robotics.RobotStudio.Environment.UIEnvironment.MainWindow) == DialogResult.OK)
                    {
                        // The path view is notified once before the data is created, with the 0
                        // given to the constructor, and once afterwards with Action set to 1.
                        this.CreateGenDataEventData = new PathViewEventData(0, this.ControlHeaderText + " Create: " + ucCreateGenData.DataName);
                        this.SendCreateGenDataEvent();

                        // On success the new name is appended and selected; if creation fails or
                        // the dialog is cancelled, the previous selection is restored.
                        if (ucCreateGenData.CreateData())
                        {
                            cb.Items.Add(ucCreateGenData.DataName);
                            cb.SelectedIndex = cb.Items.Count - 1;
                        }
                        else
                            cb.SelectedIndex = cbTag.LastSelectedIndex;

                        this.CreateGenDataEventData.Action = 1;
                        this.SendCreateGenDataEvent();
                    }
                    else
                    {
                        cb.SelectedIndex = cbTag.LastSelectedIndex;
                    }
                }
            }
            else
            {
                if (cb.Text == Properties.Resources.CREATE_NEW_GEN_DATA)
                {
                    Station station = (Station)Project.ActiveProject;
                    RsTask activeTask = station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];
                    string oldName = string.Empty;
                    int number = 0;
                    if ((cbTag.TextChanged == false) && (cbTag.LastSelectedIndex != -1))
                        oldName = Helper.RemoveIndexNumber(cb.Items[cbTag.LastSelectedIndex].ToString(), out number);

                    ucCreateGenData ucCreateGenData = new ucCreateGenData(
                        activeTask,
                        Properties.Resources.CREATE_NEW_GEN_DATA,
                        InstArgData,
                        oldName,
                        new System.Drawing.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y));

                    FrmBase frmBase = new FrmBase(ucCreateGenData, ucCreateGenData.ControlHeaderText, true, false, true);

                    if (frmBase.ShowDialog(ABB.Robotics.RobotStudio.Environment.UIEnvironment.MainWindow) == DialogResult.OK)
                    {
                        this.CreateGenDataEventData = new PathViewEventData(0, this.ControlHeaderText + " Create: " + ucCreateGenData.DataName);
                        this.SendCreateGenDataEvent();

                        if (ucCreateGenData.CreateData())
                        {
                            cb.Items.Add(ucCreateGenData.DataName);
                            cb.SelectedIndex = cb.Items.Count - 1;
                        }
                        else
                            cb.SelectedIndex = cbTag.LastSelectedIndex;

                        this.CreateGenDataEventData.Action = 1;
                        this.SendCreateGenDataEvent();
                    }
                    else
                    {
                        cb.SelectedIndex = cbTag.LastSelectedIndex;
                    }
                }
            }

            // The save step runs only for a box that has focus and only when the selection really
            // differs from the last one recorded. Selection changes made from code on an unfocused
            // box only update LastSelectedIndex.
            if (cb.Focused)
            {
                if (cb.SelectedIndex != cbTag.LastSelectedIndex)
                {
                    // Choosing a value in an optional argument that belongs to a group of several
                    // parameters clears the other members of that group.
                    if ((InstArgData.Optional == true) && (InstArgData.ParameterGroupCount > 1))
                    {
                        UpdateParameterGroup(InstArgData);
                    }

                    SaveInstructionArgumentDatas();
                    m_OK.Enabled = InstructionArgumentsComplete();
                }
            }

            // Records the new selection as the baseline and clears the typed flag, so
            // SaveInstructionArgumentDatas prefers the list item again.
            cbTag.LastSelectedIndex = cb.SelectedIndex;
            cbTag.TextChanged = false;
            cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            _blockEventFlag = false;

        }
        /// <summary>
        /// Resets every other member of the argument's parameter group to item 0. For optional
        /// boxes built by pvFillInstArgumentPanel that item is the empty entry. It assumes that
        /// ArgumentIndex equals the panel index and that each member is a combo box.
        /// </summary>
        private void UpdateParameterGroup(PpInstructionArgumentData InstArgData)
        {

            // Example: ArgumentIndex 5, ParameterGroupIndex 1 and ParameterGroupCount 3 give the
            // range 4 to 6, so controls 4 and 6 are reset.
            int firstArgIndex = InstArgData.ArgumentIndex - InstArgData.ParameterGroupIndex;
            int lastArgIndex = (firstArgIndex + InstArgData.ParameterGroupCount) - 1;

            for (int i = firstArgIndex; i <= lastArgIndex; ++i)
            {
                if (i != InstArgData.ArgumentIndex)
                {
                    ComboBox cb = (ComboBox)m_InstArgs.Controls[i];

                    ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;
                    // Called from inside cb_SelectedIndexChanged while _blockEventFlag is raised,
                    // so this assignment raises no handler work. That is why LastSelectedIndex and
                    // TextChanged are updated by hand.
                    cb.SelectedIndex = 0;
                    cbTag.LastSelectedIndex = cb.SelectedIndex;
                    cbTag.TextChanged = false;
                }
            }
        }

        /// <summary>
        /// Handles typing in editable boxes: it normalises numeric text, marks the box as typed and
        /// saves all arguments. Text changes caused by picking a different list item are left to
        /// the selection handler.
        /// </summary>
        private void cb_TextChanged(object sender, System.EventArgs e)
        {
            if (_blockEventFlag) return;

            ComboBox cb = (ComboBox)sender;
            // Detached while running, because rewriting cb.Text below would raise this event
            // again.
            cb.TextChanged -= new System.EventHandler(this.cb_TextChanged);

            ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;

            // Acts only when the selection is unchanged since the last recorded one or when no
            // item is selected, meaning the text came from typing.
            if (cbTag.LastSelectedIndex == cb.SelectedIndex || cb.SelectedIndex == -1)
            {
                PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];

                string cbValue = cb.Text.Trim();

                // A valid RAPID number is rewritten in place through Helper.RapidNumValue with the
                // argument's InitValue; non-numeric text is left for the save step to convert.
                if ((cbValue.Length > 0) && (InstArgData.BaseDataType == "num") && (Helper.IsRapidNumValue(cbValue)))
                    cb.Text = Helper.RapidNumValue(cbValue, InstArgData.InitValue, true);

                // The flag makes SaveInstructionArgumentDatas use the typed text instead of any
                // selected list item.
                cbTag.TextChanged = true;
                SaveInstructionArgumentDatas();

                m_OK.Enabled = InstructionArgumentsComplete();
            }
            cb.TextChanged += new System.EventHandler(this.cb_TextChanged);

        }

        /// <summary>
        /// Repositions the argument rows whenever the panel lays out, except during a rebuild. Init
        /// is false here, so existing buttons are only moved.
        /// </summary>
        private void m_InstArgs_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            if (_blockEventFlag) return;
            pvLayoutArgControls(false);
        }

        /// <summary>
        /// Lays out one row per argument: the parameter label in the left column and the value
        /// editor to its right, with an optional 24-pixel "..." button after it. With Init set it
        /// also creates those buttons and records their panel index in the tag.
        /// </summary>
        private void pvLayoutArgControls(bool Init)
        {
            if (m_InstArgs.Controls.Count == 0) return;

            m_InstArgs.SuspendLayout();

            int cbWidth;
            // The row count is estimated as (Controls.Count - 1) / 2. If the panel is shorter than
            // that many rows, _ControlHeight pixels are kept free for a scroll bar. Example: 3
            // arguments and 2 buttons give 8 controls, 7/2 = 3 rows and 60 pixels.
            if ((m_InstArgs.ClientSize.Height < (_ControlHeight) * ((m_InstArgs.Controls.Count - 1) / 2)))
            {
                cbWidth = (m_InstArgs.Width - (_ControlHeight)) / 2;
            }
            else
            {
                cbWidth = (m_InstArgs.Width - ((2))) / 2;
            }
            int cmWidth;
            // The left column is capped at 150 pixels and the overflow goes to the editor column.
            // Example: cbWidth 200 becomes 150 and cmWidth becomes 250.
            if (cbWidth > 150)
            {
                cmWidth = cbWidth + (cbWidth - 150);
                cbWidth = 150;
            }
            else
                cmWidth = cbWidth;

            // Buttons are appended after the 2n editors and labels, so the first button lives at
            // index 2n.
            int cnt = InstructionArgumentDatas.Length;
            int controlIndex = 2 * cnt;

            int y_loc = 0;
            for (int i = 0; i < cnt; ++i)
            {
                // Despite its name, lb here is argument i's value editor, which can be a combo box
                // or a read-only label; the parameter label is Controls[i + cnt].
                Control lb = m_InstArgs.Controls[i];

                m_InstArgs.Controls[i + cnt].Size = new System.Drawing.Size(cbWidth, _ControlHeight);
                m_InstArgs.Controls[i + cnt].Location = new System.Drawing.Point(0, y_loc);

                lb.Location = new System.Drawing.Point(cbWidth, y_loc);

                if (lb is ComboBox)
                {
                    ComboBox cb = (ComboBox)lb;

                    ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;
                    PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];

                    // String parameters named "image", in any case, get a browse button that opens
                    // the image file dialog.
                    if (InstArgData.ParameterName.ToLower() == "image" && InstArgData.BaseDataType.ToLower() == "string")
                    {
                        cb.Size = new System.Drawing.Size(cmWidth - 25, _ControlHeight);
                        // Buttons are created only in the first layout after a fill. Later passes
                        // move the button at controlIndex, which works because buttons were
                        // appended in the same row order.
                        if (Init == true)
                        {
                            Button Modify = new Button();
                            // The tag is the argument index, which click handlers use to find the
                            // row's combo box as m_InstArgs.Controls[i].
                            Modify.Tag = i;
                            Modify.Text = "...";
                            Modify.Size = new System.Drawing.Size(24, _ControlHeight);
                            Modify.Location = new System.Drawing.Point(cbWidth + cb.Width + 1, y_loc);
                            m_InstArgs.Controls.Add(Modify);
                            cbTag.ModifyControlIndex = controlIndex;
                            Modify.Click += new System.EventHandler(this.modifySelectNewImage_Click);
                            m_ToolTip.SetToolTip(Modify, Properties.Resources.Tooltip_SelectImageFile);
                        }
                        else
                        {
                            ((Button)m_InstArgs.Controls[controlIndex]).Location = new System.Drawing.Point(cbWidth + cb.Width + 1, y_loc);
                        }
                        ++controlIndex;
                    }
                    else if (InstArgData.IsDataReferenced == true &&
                        InstArgData.BaseDataType.ToLower() != "num" &&
                        InstArgData.BaseDataType.ToLower() != "string")
                    {
                        // Referenced data other than num and string gets a modify button.
                        // Robtargets, joint targets and all other types go to separate edit
                        // handlers.
                        cb.Size = new System.Drawing.Size(cmWidth - 25, _ControlHeight);
                        if (Init == true)
                        {
                            Button Modify = new Button();
                            Modify.Tag = i;
                            Modify.Text = "...";
                            Modify.Size = new System.Drawing.Size(24, _ControlHeight);
                            Modify.Location = new System.Drawing.Point(cbWidth + cb.Width + 1, y_loc);
                            m_InstArgs.Controls.Add(Modify);
                            cbTag.ModifyControlIndex = controlIndex;

                            if (InstArgData.BaseDataType.ToLower() == "robtarget")
                            {
                                Modify.Click += new System.EventHandler(this.modifyRobTargetDataButton_Click);
                                m_ToolTip.SetToolTip(Modify, Properties.Resources.Tooltip_SetProperties + " " + InstArgData.ParameterName + " " + Properties.Resources.Tooltip_Data);
                            }
                            else if (InstArgData.BaseDataType.ToLower() == "jointtarget")
                            {
                                Modify.Click += new System.EventHandler(this.modifyJointTargetDataButton_Click);
                                m_ToolTip.SetToolTip(Modify, Properties.Resources.Tooltip_SetProperties + " " + InstArgData.ParameterName + " " + Properties.Resources.Tooltip_Data);
                            }
                            else
                            {
                                Modify.Click += new System.EventHandler(this.modifyGenDataButton_Click);
                                m_ToolTip.SetToolTip(Modify, Properties.Resources.Tooltip_Modify + " " + InstArgData.ParameterName + " " + Properties.Resources.Tooltip_Data);
                            }
                        }
                        else
                        {
                            ((Button)m_InstArgs.Controls[controlIndex]).Location = new System.Drawing.Point(cbWidth + cb.Width + 1, y_loc);
                        }
                        ++controlIndex;
                    }
                    else
                    {
                        // Rows without a button give the editor the full right column.
                        cb.Size = new System.Drawing.Size(cmWidth, _ControlHeight);

                    }
                }
                else
                {
                    ((Label)lb).Size = new System.Drawing.Size(cmWidth, _ControlHeight);
                }
                // The next row starts one pixel below the editor's actual height.
                y_loc += lb.Height + 1;

            }
            // The panel height is set to the total height of its rows.
            m_InstArgs.Height = y_loc;
            m_InstArgs.ResumeLayout();

        }

        /// <summary>
        /// Opens the generic data editor for the first station target that uses the robtarget named
        /// in the argument. On OK it writes the inline flag, sync setting, target module and
        /// storage type back. Without a value, or without a matching target, it shows a message
        /// instead.
        /// </summary>
        private void modifyRobTargetDataButton_Click(object sender, System.EventArgs e)
        {
            Button ctl = (Button)sender;
            // The button tag is the argument row, which is also the index of that row's combo box.
            int i = (int)ctl.Tag;
            ComboBoxTagInfo cbTag = (ComboBoxTagInfo)m_InstArgs.Controls[i].Tag;
            PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];

            if (InstArgData.Value.Length > 0)
            {
                LgTask lgTask = new LgTask(this._RsData);

                // Finds the declaration whose name matches the argument value exactly, ordinally
                // and case-sensitively, and takes it only if it is an RsRobTarget.
                RsRobTarget robTarget = lgTask.Task.DataDeclarations.FirstOrDefault(x => x.Name.CompareTo(InstArgData.Value) == 0) as RsRobTarget;
                RsTarget[] ts = lgTask.Task.FindTargetsByRobTarget(robTarget);

                if (ts.Length != 0)
                {
                    LgTarget lgTarget = new LgTarget(ts[0]);
                    PpGenericDataDescription genericDataDescription = new PpGenericDataDescription(lgTarget.Target);
                    ucEditGenericdata ucEditGenericData = new ucEditGenericdata(lgTask, genericDataDescription);
                    FrmBase frmBase = new FrmBase(ucEditGenericData, ucEditGenericData.ControlHeaderText, true, false, true);

                    if (frmBase.ShowDialog() == DialogResult.OK)
                    {
                        // Notifications bracket the edit: the first with the constructor's 0 and
                        // the second with Action set to 1 after the changes are applied.
                        this.CreateGenDataEventData = new PathViewEventData(0, this.ControlHeaderText + " Modify: " + lgTarget.Target.Name);
                        this.SendCreateGenDataEvent();

                        // The module is the edited module name, or "Module1" when empty. The
                        // process data or calibration data module of the task replaces it when the
                        // sync setting selects one of those.
                        string module = ucEditGenericData.RefGenData.ModuleName;
                        if (module == string.Empty)
                            module = "Module1";

                        lgTarget.Target.RobTarget.IsInline = ucEditGenericData.RefGenData.SyncAsInline;
                        lgTarget.SyncToModuleSetting = ucEditGenericData.RefGenData.SyncToModuleSetting;

                        if (lgTarget.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule)
                            module = lgTask.VcProcDataModuleName;
                        else if (lgTarget.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule)
                            module = lgTask.VcCalibDataModuleName;

                        lgTarget.Target.RobTarget.ModuleName = module;
                        lgTarget.Target.RobTarget.StorageType = (RapidStorageType)ucEditGenericData.RefGenData.RapidStorageType;

                        this.CreateGenDataEventData.Action = 1;
                        this.SendCreateGenDataEvent();
                    }
                }
                else
                {
                    MessageBox.Show(
                        Properties.Resources.Tooltip_Data + " " + InstArgData.DataType + " " + InstArgData.Value + " " + Properties.Resources.Tooltip_NotDeclaredInTheStation,
                        UIHelper.TextApplicationName + " " + Properties.Resources.Tooltip_ModifyData,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(
                    InstArgData.ParameterName + " " + Properties.Resources.Tooltip_NoDataSelected,
                    UIHelper.TextApplicationName + " " + Properties.Resources.Tooltip_ModifyData,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Same flow as the robtarget handler, but the joint target is looked up directly by name
        /// and edited through LgPpJointTarget.
        /// </summary>
        private void modifyJointTargetDataButton_Click(object sender, System.EventArgs e)
        {
            Button ctl = (Button)sender;
            int i = (int)ctl.Tag;
            ComboBoxTagInfo cbTag = (ComboBoxTagInfo)m_InstArgs.Controls[i].Tag;
            PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];

            if (InstArgData.Value.Length > 0)
            {
                LgTask lgTask = new LgTask(this._RsData);

                // A null result means no joint target of that name exists in the task, which leads
                // to the not-declared message.
                RsJointTarget jointTarget = lgTask.FindJointTargetByName(InstArgData.Value);

                if (jointTarget != null)
                {
                    LgPpJointTarget lgPpJointTarget = new LgPpJointTarget(jointTarget);
                    PpGenericDataDescription genericDataDescription = new PpGenericDataDescription(lgPpJointTarget.JointTarget);
                    ucEditGenericdata ucEditGenericData = new ucEditGenericdata(lgTask, genericDataDescription);
                    FrmBase frmBase = new FrmBase(ucEditGenericData, ucEditGenericData.ControlHeaderText, true, false, true);

                    if (frmBase.ShowDialog() == DialogResult.OK)
                    {
                        this.CreateGenDataEventData = new PathViewEventData(0, this.ControlHeaderText + " Modify: " + lgPpJointTarget.JointTarget.Name);
                        this.SendCreateGenDataEvent();

                        string module = ucEditGenericData.RefGenData.ModuleName;
                        if (module == string.Empty)
                            module = "Module1";

                        lgPpJointTarget.JointTarget.IsInline = ucEditGenericData.RefGenData.SyncAsInline;
                        lgPpJointTarget.SyncToModuleSetting = ucEditGenericData.RefGenData.SyncToModuleSetting;

                        if (lgPpJointTarget.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule)
                            module = lgTask.VcProcDataModuleName;
                        else if (lgPpJointTarget.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule)
                            module = lgTask.VcCalibDataModuleName;

                        lgPpJointTarget.JointTarget.ModuleName = module;
                        lgPpJointTarget.JointTarget.StorageType = (RapidStorageType)ucEditGenericData.RefGenData.RapidStorageType;

                        this.CreateGenDataEventData.Action = 1;
                        this.SendCreateGenDataEvent();
                    }
                }
                else
                {
                    MessageBox.Show(
                        Properties.Resources.Tooltip_Data + " " + InstArgData.DataType + " " + InstArgData.Value + " " + Properties.Resources.Tooltip_NotDeclaredInTheStation,
                        UIHelper.TextApplicationName + " " + Properties.Resources.Tooltip_ModifyData,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }


            }
            else
            {
                MessageBox.Show(
                    InstArgData.ParameterName + " " + Properties.Resources.Tooltip_NoDataSelected,
                    UIHelper.TextApplicationName + " " + Properties.Resources.Tooltip_ModifyData,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }

        }
        /// <summary>
        /// Edits the generic data declaration matching the argument's type and value. UpdateRsData
        /// pushes the dialog's edited values into the declaration between the two notifications.
        /// </summary>
        private void modifyGenDataButton_Click(object sender, System.EventArgs e)
        {
            Button ctl = (Button)sender;
            int i = (int)ctl.Tag;
            ComboBox cb = (ComboBox)m_InstArgs.Controls[i];
            ComboBoxTagInfo cbTag = (ComboBoxTagInfo)cb.Tag;
            PpInstructionArgumentData InstArgData = InstructionArgumentDatas[cbTag.Index];

            if (InstArgData.Value.Length > 0)
            {
                LgTask lgTask = new LgTask(_RsData);

                RsGenericDataDeclaration genericDataDeclaration = lgTask.FindGenericDataByTypeAndName(InstArgData.DataType, InstArgData.Value);

                if (genericDataDeclaration != null)
                {
                    PpGenericDataDescription genericDataDescription = new PpGenericDataDescription(genericDataDeclaration);
                    ucEditGenericdata ucEditGenericData = new ucEditGenericdata(lgTask, genericDataDescription);
                    FrmBase frmBase = new FrmBase(ucEditGenericData, ucEditGenericData.ControlHeaderText, true, false, true);

                    if (frmBase.ShowDialog() == DialogResult.OK)
                    {

                        this.CreateGenDataEventData = new PathViewEventData(0, this.ControlHeaderText + " Modify: " + InstArgData.Value);
                        this.SendCreateGenDataEvent();

                        LgGenericDataDeclaration lgGenDataDecl = new LgGenericDataDeclaration(genericDataDeclaration);
                        lgGenDataDecl.UpdateRsData(ucEditGenericData.RefGenData);

                        this.CreateGenDataEventData.Action = 1;
                        this.SendCreateGenDataEvent();
                    }
                }
                else
                {
                    MessageBox.Show(
                        Properties.Resources.Tooltip_Data + " " + InstArgData.DataType + " " + InstArgData.Value + " " + Properties.Resources.Tooltip_NotDeclaredInTheStation,
                        UIHelper.TextApplicationName + " " + Properties.Resources.Tooltip_ModifyData,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(
                    InstArgData.ParameterName + " " + Properties.Resources.Tooltip_NoDataSelected,
                    UIHelper.TextApplicationName + " " + Properties.Resources.Tooltip_ModifyData,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Lets the user pick an image file and writes its quoted file name into the row's combo
        /// box. A file outside the controller's mapped image directories is copied into the
        /// controller's HOME folder first.
        /// </summary>
        private void modifySelectNewImage_Click(object sender, System.EventArgs e)
        {

            Button ctl = (Button)sender;
            int i = (int)ctl.Tag;
            ComboBox cb = (ComboBox)m_InstArgs.Controls[i];
            // The whole control is disabled while the file dialog is open and enabled again
            // afterwards.
            this.Enabled = false;

            LgTask lgTask = new LgTask(_RsData);
            LgController lgController = new LgController((RsIrc5Controller)lgTask.Task.Parent);
            // Refreshes the controller's image directory list before it is used for the
            // quick-access places and for the mapping check below.
            lgController.UpdateVcImageFileDirectoryList();

            ShellOpenFileDialog dlg = new ShellOpenFileDialog();

            dlg.Title = "Select Image File";

            string srcImageFilePath = Path.Combine(lgController.GetBaseDirectory(), "HOME");
            dlg.InitialDirectory = srcImageFilePath;

            dlg.SetFilter("Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF");

            // Create List of Image file locations
            List<string> imageFilePlaces = new List<string>(5);

            // Only directories flagged ShowInList become dialog places; the user project directory
            // is always added last.
            if (lgController.VcImageFileDirectoryList.Count > 0)
            {
                for (int j = 0; j < lgController.VcImageFileDirectoryList.Count; j++)
                {
                    PpVcImageFileDirectory ppVcImageFileDirectory = (PpVcImageFileDirectory)lgController.VcImageFileDirectoryList[j];
                    if (ppVcImageFileDirectory.ShowInList == true)
                    {
                        imageFilePlaces.Add(ppVcImageFileDirectory.Path);
                    }
                }
            }
            imageFilePlaces.Add(AppConfiguration.UserProjectDirectory);

            dlg.SetPlaces(imageFilePlaces.ToArray());
            // End Create List of Image file locations

            if (dlg.ShowDialog() == DialogResult.OK)
            {

                string fileName = dlg.FileName;
                // Only the file name is kept, quoted as a RAPID string. Assigning Text raises
                // cb_TextChanged, which stores the value as typed text.
                cb.Text = Helper.RapidStringValue(Path.GetFileName(fileName));

                //check to see if entire image directory is mapped to controller
                string srcImageFileDirectory = Path.GetDirectoryName(fileName);

                // If the chosen folder is already mapped to the controller, no copy is made.
                if (!lgController.PathInVcImageFileDirectoryList(srcImageFileDirectory))
                {
                    string targetImageFile = lgController.GetBaseDirectory() + "\\HOME\\" + Path.GetFileName(fileName);

                    pvCopyFileIfNotPresent(fileName, targetImageFile);
                }
            }
            this.Enabled = true;
        }
        /// <summary>
        /// Copies From to To only when To does not exist yet, so an existing file is never
        /// overwritten. Any failure is logged as a warning naming the source file and is not passed
        /// on.
        /// </summary>
        private void pvCopyFileIfNotPresent(string From, string To)
        {
            try
            {
                if (!File.Exists(To))
                    File.Copy(From, To);

            }
            catch
            {
                Helper.OutputLog(LogMessageSeverity.Warning, Properties.Resources.OUTPUT_FailedToCopyFile, From);
            }
        }

    }
}
