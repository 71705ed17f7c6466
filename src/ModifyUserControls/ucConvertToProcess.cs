/*
 * A panel that converts the selected path instructions into a process seam. When shown,
 * UpdateDataToUI fills the process combo from the template node of the active view's controller
 * and task, restores the template last chosen for that path view list and proposes a seam name.
 * The exported properties read the controls back, and ApplyChanges uses them to convert the
 * selection, apply the chosen template, name the seam and optionally insert approach and depart
 * moves. The shared _blockEventFlag stops the handlers from reacting while the code itself sets
 * control values.
 */
using ABB.Robotics.RobotStudio.Stations;
using System;
using System.Windows.Forms;
using ProcessPac.InstTemplates;
using ProcessPac.ppUserControls;
using ProcessPac.TreeViewNodeData;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;

namespace ProcessPac.ModifyUserControls
{
    public partial class ucConvertToProcess : UCBasePathViewOKMultiSelection
    {
        private int _PathViewListIndex;
        /// <summary>
        /// Remembers the chosen template per path view list, so _PathViewListIndex must be 0 to 4
        /// or the array access throws.
        /// </summary>
        private int[] _SelectedIndex = new int[5];
        /// <summary>
        /// Set only when at least one process template was loaded; it drives the OK button.
        /// </summary>
        private bool _ValidSelection = false;


        public ucConvertToProcess() : base()
        {
            UserControlType = eUserControlType.EditInstruction;
            ControlHeaderText = Properties.Resources.PathView_Convert_Air_To_Weld;

            // Designer controls must exist before BuildControls writes their texts and states.
            InitializeComponent();

            BuildControls();
        }

        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            ItemListView View = UIManager.PathView.ActiveView;

            // Suppresses the selection handler while the combo is refilled and a selection is
            // restored.
            _blockEventFlag = true;

            _PathViewListIndex = View.PathViewListIndex;
            m_ToolTipProcess.RemoveAll();

            if (AddProcessTemplates(View))
            {
                if (m_Process.Items.Count <= _SelectedIndex[_PathViewListIndex])
                {
                    m_Process.SelectedIndex = _SelectedIndex[_PathViewListIndex];
                }
                else
                {
                    m_Process.SelectedIndex = 0;
                }
                // Stores the final choice so that reopening on the same path view list restores
                // it.
                _SelectedIndex[_PathViewListIndex] = m_Process.SelectedIndex;
                _ValidSelection = true;

                // The seam name is proposed from the first selected motion item, as the next free
                // seam name after its instruction.
                var PathItem = View.GetMotionItemByIndex(View.SelectedIndexMin, true, true);
                LgPath lgPath = new LgPath( PathItem.PathProcedure);
                m_SeamName.Text = lgPath.GetSeamNameNextSeam(PathItem.InstructionIndex);

                Process Proc = (Process)m_Process.SelectedItem;

                SetToolTipOnControls();

            }
            else
            {
                _ValidSelection = false;
            }
            // With no templates the combo stays empty and OK remains disabled.
            m_OK.Enabled = ValidSelection;
            _blockEventFlag = false;
        }


        #region "Exported properties"
        public string SeamName
        {
            get { return m_SeamName.Text; }
        }

        public bool ValidSelection
        {
            get { return _ValidSelection; }
        }

        /// <summary>
        /// Requires a selected template; with no selection the ToString call throws a
        /// NullReferenceException.
        /// </summary>
        public string PpProcessTemplateName
        {
            get { return ((Process)m_Process.SelectedItem).ToString(); }
        }

        public bool AddApproach
        {
            get { return (m_ckbAddApproach.Checked); }
        }

        public bool AddDepart
        {
            get { return (m_ckbAddDepart.Checked); }
        }

        /// <summary>
        /// Returns 0.0 when approach is unchecked, else the magnitude of the entered value, so -20
        /// becomes 20.
        /// </summary>
        public double ApproachDist
        {
            get {
                double Result = 0.0;
                if (m_ckbAddApproach.Checked) 
                    Result = Math.Abs(m_ApproachDist.Value);
                return Result;
            }
        }

        public double DepartDist
        {
            get {
                double Result = 0.0;
                if (m_ckbAddDepart.Checked)
                    Result = Math.Abs(m_DepartDist.Value);
                return Result;
            }
        }

        public bool ApplyNewProcess
        {
            get { return (m_ckbApplyNewProcess.Checked); }
        }
        #endregion

        private void BuildControls()
        {
            // Set so the CheckedChanged handlers do not run while the defaults below are written.
            _blockEventFlag = true;
            m_lbSeamName.Text = UIHelper.TextSeamName;
            m_lbProcess.Text = UIHelper.TextProcess;
            m_ckbAddApproach.Text = UIHelper.TextAddApproach;
            m_ckbAddDepart.Text = UIHelper.TextAddDepart;
            m_ApproachDist.LabelText = UIHelper.TextDistance;
            m_ckbAddApproach.Checked = false;
            m_DepartDist.LabelText = UIHelper.TextDistance;
            m_ckbAddDepart.Checked = false;
            m_ckbApplyNewProcess.Checked = false;
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
        }

        /// <summary>
        /// Rebuilds the combo from the child nodes of the template node, using each node's Tag as
        /// the item; returns false when the node is missing or has no children.
        /// </summary>
        private bool AddProcessTemplates(ItemListView View)
        {
            m_Process.Items.Clear();
            TreeNode TemplateNode = ((PpBrowser)MainClass.m_BrowserToolWindow.Control).GetTemplateNode(View.ControllerIndex, View.TaskIndex, eNodeType.ProcessTemplates);
            if (TemplateNode != null && TemplateNode.Nodes.Count > 0)
            {
                for (int i = 0; i < TemplateNode.Nodes.Count; i++)
                {
                    NodeProcess Node = (NodeProcess)TemplateNode.Nodes[i].Tag;
                    m_Process.Items.Add(Node.Process);
                }
                return true;
            }
            return false;
        }

        #region "UI events handlers"
        private void m_AddApproach_CheckedChanged(object sender, EventArgs e)
        {
            // Skips changes made by the code itself; otherwise the distance box follows the
            // checkbox.
            if (_blockEventFlag) return;
            m_ApproachDist.Enabled = m_ckbAddApproach.Checked;
        }

        private void m_AddDepart_CheckedChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;
            m_DepartDist.Enabled = m_ckbAddDepart.Checked;
        }

        private void m_Process_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;
            Process Proc = (Process)m_Process.SelectedItem;

            SetToolTipOnControls();
        }

        private void SetToolTipOnControls()
        {
            // Any exception, such as from an empty selection, is swallowed and the tooltips are
            // left unset.
            try
            {
                m_ToolTipProcess.RemoveAll();
                Process Proc = (Process)m_Process.SelectedItem;
                m_ToolTipProcess.SetToolTip(m_Process, Proc.ToolTipText);
                m_ToolTipProcess.SetToolTip(this.m_ckbApplyNewProcess, Properties.Resources.ConvertToProcess_Tooltip_ApplyNewProcess);

            }
            catch { }
        }
        #endregion

        public override void ApplyChanges()
        {
            base.ApplyChanges();

            int SelectedMin = UIManager.PathView.ActiveView.SelectedIndexMin;
            PathItem StartPathItem = UIManager.PathView.ActiveView.GetPathItemByIndex(UIManager.PathView.ActiveView.SelectedIndexMin);
            PathItem EndPathItem = UIManager.PathView.ActiveView.GetPathItemByIndex(UIManager.PathView.ActiveView.SelectedIndexMax);

            // Instruction indices are read before ConvertSelectionToProcess runs and are used
            // afterwards to address the converted range.
            int lower = StartPathItem.InstructionIndex;
            int upper = EndPathItem.InstructionIndex;

            UIManager.PathView.ActiveView.ConvertSelectionToProcess();

            RsPathProcedure PathProcedure = StartPathItem.PathProcedure;

            RsTask Task = (RsTask)PathProcedure.Parent;

            LgPath lgPath = new LgPath(PathProcedure);


            // The template is looked up by name in the task that owns the path; if it is not
            // valid, no template, seam name or approach and depart moves are applied.
            Process Proc = new Process(Task, PpProcessTemplateName);
            if (Proc.Valid)
            {
                lgPath.ApplyPpProcessTmpl(Proc, lower, upper, ApplyNewProcess);
                // The seam name goes on the instruction at the lower index, the first converted
                // instruction.
                new LgMoveInstruction((RsMoveInstruction)lgPath.Path.Instructions[lower]).SetSeamName(SeamName);

                if (AddDepart)
                {
                    LgPathHelper.AddDepartInstruction(lgPath.Path, upper, DepartDist);
                    // upper grows by one for each inserted move, so a range of 3 to 7 with both
                    // moves added ends at 9 for the refresh below.
                    upper++;
                }
                if (AddApproach)
                {
                    LgPathHelper.AddApproachInstruction(lgPath.Path, lower, ApproachDist);
                    upper++;
                }
            }
            UIManager.PathView.ActiveView.RefreshItemList(upper, false);
        }
    }
}
