/*
 * Shows sync options as check boxes and turns the four inline-target boxes into one integer bit
 * mask and back. The constructor sets the header, builds the designer controls, swaps in resource
 * texts and tooltips, then loads the start state from the LgController and the given mask while
 * events are blocked. Callers read the result through SyncAsInlineDataSetting, UpdateSyncRefOnly
 * and RealControllerMode. A mask of -1 means the present setting is kept, and the group of inline
 * boxes is then disabled.
 */
using System;
using System.Windows.Forms;

using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;

namespace ProcessPac.TreeViewForms
{
    public partial class ucSyncToVC : UCBase
    {

        /// <summary>
        /// Mask values: air adds 1, search adds 2, approach/depart adds 24 (8 and 16), and process
        /// adds 224 (32, 64 and 128). Bit 4 is never set, and -1 stands for keeping the present
        /// setting.
        /// </summary>
        public int SyncAsInlineDataSetting 
        {
            get
            {
                // While the keep box is checked the mask is -1, whatever the four boxes show.
                if (m_ckbKeepSyncAsInlineSetting.Checked)  // SyncAsInline Setting is being kept
                    return -1;
                // For example, air and process checked give 1 + 224 = 225, and nothing checked
                // gives 0.
                int iReturn = 0;
                if (m_ckbAirAsInline.Checked) iReturn += 1;
                if (m_ckbSearchAsInline.Checked) iReturn += 2;
                if (m_ckbAppDepAsInline.Checked) iReturn += 8 + 16 ;
                if (m_ckbProcessAsInline.Checked) iReturn += 32 + 64 + 128;
                return iReturn;
            }
            set
            {
                // -1 is honoured only while the keep box is enabled, so ShowKeepPresentCheckBox
                // must be set before this setter runs. Otherwise -1 falls to the else branch,
                // which clears the keep box and enables the group.
                if ((value == -1) && this.ShowKeepPresentCheckBox)
                {
                    m_ckbKeepSyncAsInlineSetting.Checked = true;
                    m_grInlineSetting.Enabled = false;
                }
                else
                {
                    m_ckbKeepSyncAsInlineSetting.Checked = false;
                    m_grInlineSetting.Enabled = true;
                }
                // Only a positive mask updates the four boxes; 0 or -1 leaves their check states
                // as they were.
                if (value > 0)
                {
                    m_ckbAirAsInline.Checked = ((value & 1) != 0);
                    m_ckbSearchAsInline.Checked = ((value & 2) != 0);
                    // Either bit 8 or bit 16 checks the approach/depart box, so a mask of 8 reads
                    // back as 24.
                    if ((value & 8) != 0)
                        m_ckbAppDepAsInline.Checked = true;
                    else 
                    if ((value & 16) != 0)
                        m_ckbAppDepAsInline.Checked = true;
                    else
                        m_ckbAppDepAsInline.Checked = false;
                    // Any of bits 32, 64 and 128 checks the process box, so a mask of 64 reads
                    // back as 224.
                    if ((value & 32) != 0)
                        m_ckbProcessAsInline.Checked = true;
                    else
                    if ((value & 64) != 0)
                        m_ckbProcessAsInline.Checked = true;
                    else
                    if ((value & 128) != 0)
                        m_ckbProcessAsInline.Checked = true;
                    else
                        m_ckbProcessAsInline.Checked = false;
                }
            }
        }
        /// <summary>
        /// The box behind this is hidden in the designer; in the code shown its state is set only
        /// from the LgController.
        /// </summary>
        public bool UpdateSyncRefOnly
        {
            get
            {
                if (m_ckbUpdateSyncRefOnly.Checked)
                    return true;
                return false;
            }
        }
        public bool RealControllerMode
        {
            get
            {
                if (m_ckbVcInRcMode.Checked)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Maps to Enabled, not Visible: false greys out the keep box but leaves it on screen.
        /// </summary>
        public bool ShowKeepPresentCheckBox
        {
            get { return m_ckbKeepSyncAsInlineSetting.Enabled;}
            set {m_ckbKeepSyncAsInlineSetting.Enabled = value;}
        }

        /// <summary>
        /// The controls must exist before BuildControls changes their texts, and pvActivateControls
        /// runs last to load the start state into them.
        /// </summary>
        public ucSyncToVC(string Header, LgController LgContr,int SyncAsInlineDataSetting,bool ShowKeepPresentCheckBox)
        {
            this.ControlHeaderText = Header;
            InitializeComponent();
            BuildControls();
            pvActivateControls(LgContr, SyncAsInlineDataSetting,ShowKeepPresentCheckBox);
        }
        void BuildControls()
        {
            // Clears the tooltips before the resource texts are assigned. Each inline-target
            // tooltip gets a shared note appended after a line break.
            this.m_ToolTip.RemoveAll();
            m_ckbVcInRcMode.Text = Properties.Resources.Label_EnableRCMode;
            m_ToolTip.SetToolTip(m_ckbVcInRcMode, Properties.Resources.Tooltip_EnableRCMode);

            m_ckbKeepSyncAsInlineSetting.Text = Properties.Resources.Label_KeepSyncAsInlineSetting;
            m_ToolTip.SetToolTip(m_ckbKeepSyncAsInlineSetting, Properties.Resources.Tooltip_KeepSyncAsInlineSetting);


            m_grInlineSetting.Text = Properties.Resources.Label_InlineSetting;
            m_ToolTip.SetToolTip(m_grInlineSetting, Properties.Resources.Tooltip_InlineSetting);

            m_ckbAirAsInline.Text = Properties.Resources.Label_AirAsInline;
            m_ToolTip.SetToolTip(m_ckbAirAsInline, Properties.Resources.Tooltip_AirAsInline + "\r\n" + Properties.Resources.Tooltip_OnlyAffectsDataDefinedAsProgramData);
            m_ckbSearchAsInline.Text = Properties.Resources.Label_SearchAsInline;
            m_ToolTip.SetToolTip(m_ckbSearchAsInline, Properties.Resources.Tooltip_SearchAsInline + "\r\n" + Properties.Resources.Tooltip_OnlyAffectsDataDefinedAsProgramData);
            m_ckbAppDepAsInline.Text = Properties.Resources.Label_AppDepAsInline;
            m_ToolTip.SetToolTip(m_ckbAppDepAsInline, Properties.Resources.Tooltip_AppDepAsInline + "\r\n" + Properties.Resources.Tooltip_OnlyAffectsDataDefinedAsProgramData);
            m_ckbProcessAsInline.Text = Properties.Resources.Label_ProcessAsInline;
            m_ToolTip.SetToolTip(m_ckbProcessAsInline, Properties.Resources.Tooltip_ProcessAsInline + "\r\n" + Properties.Resources.Tooltip_OnlyAffectsDataDefinedAsProgramData);
        }

        void pvActivateControls(LgController LgContr, int syncAsInlineDataSetting,bool showKeepPresentCheckBox)
        {
            // Blocks the keep box handler while the start state loads, so the setter alone decides
            // whether the group is enabled.
            _blockEventFlag = true;
            this.m_ckbVcInRcMode.Checked = LgContr.RealControllerMode;
            this.m_ckbUpdateSyncRefOnly.Checked = LgContr.UpdateSyncRefOnly;
            // Set before the mask, so the setter can tell whether -1 may check the keep box.
            this.m_ckbKeepSyncAsInlineSetting.Enabled= showKeepPresentCheckBox;
            this.SyncAsInlineDataSetting = syncAsInlineDataSetting;
            _blockEventFlag = false;
        }

        void m_AirAsInline_CheckedChanged(object sender, EventArgs e)
        {

        }

        void m_SearchAsInline_CheckedChanged(object sender, EventArgs e)
        {

        }

        void m_AppDepAsInline_CheckedChanged(object sender, EventArgs e)
        {

        }

        void m_ProcessAsInline_CheckedChanged(object sender, EventArgs e)
        {

        }

        void m_KeepSyncAsInlineSetting_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores changes made while the start state is being loaded.
            if(_blockEventFlag) return;
            // The group of inline boxes is enabled exactly when the keep box is clear.
            if (m_ckbKeepSyncAsInlineSetting.Checked)
            {
                m_grInlineSetting.Enabled = false;
            }
            else
            {
                m_grInlineSetting.Enabled = true;
            }
        }
    }
}
