using System;
using ProcessPac.Properties;
namespace ProcessPac.TreeViewForms
{
    public class ucOptions : ProcessPac.PathViews.UCBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox m_VcInRcMode;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.GroupBox m_grProdManagerSettings;
        private System.Windows.Forms.CheckBox m_BypassUserMsg;
        private System.Windows.Forms.CheckBox m_AutoReplyUserMsg;
        private System.Windows.Forms.CheckBox m_ShowUserMsg;
        private System.Windows.Forms.Label m_lbAutoDelayTime;
        private System.Windows.Forms.TextBox m_AutoDelayTime;

        /// <summary>
        /// Initializes a new instance of the ucOptions class
        /// </summary>
        public ucOptions()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the ucOptions class for the given controller
        /// </summary>
        /// <param name="LgContr">controller whose options are shown</param>
        public ucOptions(ProcessPac.ObjectLogic.LgController LgContr)
        {
            InitializeComponent();
            BuildControls();
            _refLgContr = LgContr;
            UpdateDataToUI();
        }

        private double _InitAutoDelayTime = 10;

        private void BuildControls()
        {
            this.SuspendLayout();
            m_ToolTip.RemoveAll();
            // Form is smaler when the other controls are not visible.
            this.ClientSize = new System.Drawing.Size(300, 130);

            int PosLeft = 4;
            int PosTop = 4;

            // ==================================================
            // Real Controller or Virtual controller
            m_VcInRcMode.Location = new System.Drawing.Point(PosLeft, PosTop);
            PosTop += m_VcInRcMode.Height + 4;

            m_grProdManagerSettings.Location = new System.Drawing.Point(PosLeft, PosTop);
            m_grProdManagerSettings.Width = this.ClientSize.Width - PosLeft * 2;

            PosTop = 18;
            
            // --------------------------------------------------
            // Option Messagebox; show user massage or not
            m_ShowUserMsg.Location = new System.Drawing.Point(PosLeft, PosTop);
            m_ShowUserMsg.Text = Properties.Resources.Label_ShowUserMsg;
            m_ToolTip.SetToolTip(m_ShowUserMsg, Properties.Resources.Tooltip_ShowUserMsg);
            PosTop += m_ShowUserMsg.Height + 4;

            // --------------------------------------------------
            // Option Messagebox; auto reply user massage
            m_AutoReplyUserMsg.Location = new System.Drawing.Point(PosLeft, PosTop);
            m_AutoReplyUserMsg.Text = Properties.Resources.Label_AutoReplyUserMsg;
            m_ToolTip.SetToolTip(m_AutoReplyUserMsg, Properties.Resources.Tooltip_AutoReplyUserMsg);
            PosTop += m_AutoReplyUserMsg.Height + 4;

            // --------------------------------------------------
            // Option Messagebox; bypass user massage
            m_BypassUserMsg.Location = new System.Drawing.Point(PosLeft, PosTop);
            m_BypassUserMsg.Text = Properties.Resources.Label_BypassUserMsg;
            m_ToolTip.SetToolTip(m_BypassUserMsg, Properties.Resources.Tooltip_BypassUserMsg);
            PosTop += m_BypassUserMsg.Height + 4;

            // --------------------------------------------------
            // Delay time
            m_lbAutoDelayTime.Location = new System.Drawing.Point(PosLeft, PosTop);
            m_lbAutoDelayTime.Text = Properties.Resources.Label_AutoDelayTime;

            m_ToolTip.SetToolTip(m_AutoDelayTime, Properties.Resources.Tooltip_AutoDelayTime);
            m_AutoDelayTime.Location = new System.Drawing.Point(m_lbAutoDelayTime.Left + m_lbAutoDelayTime.Width + 4, PosTop);

            m_grProdManagerSettings.Height = m_AutoDelayTime.Top + m_AutoDelayTime.Height + 4;
            PosTop = m_grProdManagerSettings.Top + m_grProdManagerSettings.Height + 4;

            m_VcInRcMode.Text = Properties.Resources.Label_EnableRCMode;
            m_ToolTip.SetToolTip(m_VcInRcMode, Properties.Resources.Tooltip_VcInRcMod);
            
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Fills all values to this controls.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();
            
            _blockEventFlag = true;
            ControlHeaderText = "Options: " + _refLgContr.ShortName();

            // RapidApp depending stuff
            m_VcInRcMode.Checked = _refLgContr.RealControllerMode;

            double dPmVcExecMode = 0.0;
            double dAutoDelayTime = 0.0;
            // m_grProdManagerSettings's visibility
            if (_refLgContr.GetNumValue("T_ROB1", string.Empty, "pmAutoReplyDelay", out dAutoDelayTime))
            {
                if (_refLgContr.GetNumValue(string.Empty, string.Empty, "nPmVcExecMode", out dPmVcExecMode))
                {
                    m_ShowUserMsg.Checked = false;
                    m_AutoReplyUserMsg.Checked = false;
                    m_BypassUserMsg.Checked = false;
                    if (dPmVcExecMode == 1)
                    {
                        m_ShowUserMsg.Checked = true;
                        m_AutoDelayTime.Enabled = false;
                    }
                    else if (dPmVcExecMode == 2)
                    {
                        m_AutoReplyUserMsg.Checked = true;
                        m_AutoDelayTime.Enabled = true;
                    }
                    else
                    {
                        m_BypassUserMsg.Checked = true;
                        m_AutoDelayTime.Enabled = false;
                    }
                    _InitAutoDelayTime = dAutoDelayTime;
                    m_AutoDelayTime.Text = dAutoDelayTime.ToString();
                    _HasProdManagerMsgBoxes = true;
                }
                else
                {
                    _HasProdManagerMsgBoxes = false;
                }
            }
            else
            {
                _HasProdManagerMsgBoxes = false;
            }
            m_grProdManagerSettings.Visible = _HasProdManagerMsgBoxes;

            _blockEventFlag = false;
        }

        private ProcessPac.ObjectLogic.LgController _refLgContr;
        private bool _HasProdManagerMsgBoxes;

        /// <summary>
        /// Real controller or virtual controller? True, when RC is used.
        /// </summary>
        public bool RealControllerMode { 
            get {
                if (m_VcInRcMode.Checked)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            } 
        }
        /// <summary>
        /// True, when the controller provides the production manager message box settings.
        /// </summary>
        public bool HasProdManagerMsgBoxes
        {
            get
            {
                return _HasProdManagerMsgBoxes;
            }
        }

        /// <summary>
        /// Readback of the current messagebox control Options from the form controls for PM and VC.
        /// </summary>
        public double PmVcExecMode
        {
            get
            {
                if (m_ShowUserMsg.Checked)
                {
                    return 1;
                }
                else if (m_AutoReplyUserMsg.Checked)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
        }

        public double PmAutoReplyDelay
        {
            get
            {
                double Ret = _InitAutoDelayTime;
                if (m_AutoReplyUserMsg.Checked)
                {
                    try
                    {
                        double DelayTime = Convert.ToDouble(m_AutoDelayTime.Text);
                        if (DelayTime > 1000)
                        {
                            Ret = 1000;
                        }
                        else if (DelayTime < 1)
                        {
                            Ret = 1;
                        }
                        else
                        {
                            Ret = DelayTime;
                        }
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.MSG_DelayTimeMustBeANumber, UIHelper.TextApplicationName + Properties.Resources.MSG_InvalidInput, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }
                return Ret;
            }
        }

        private void m_VcInRcMode_CheckedChanged(object sender, EventArgs e)
        {
            SendApplyEnabled(true);
        }

        private void m_ShowUserMsg_CheckedChanged(object sender, EventArgs e)
        {
            // Send when not blocked, because otherwise UpdateDataToUI() stuff the buttond like clicked by the user.
            if (_blockEventFlag)
            {
                return;
            }
            _blockEventFlag = true;
            m_ShowUserMsg.Checked = true;
            m_AutoReplyUserMsg.Checked = false;
            m_BypassUserMsg.Checked = false;
            m_AutoDelayTime.Enabled = false;
            SendApplyEnabled(true);
            _blockEventFlag = false;
        }

        private void m_AutoReplyUserMsg_CheckedChanged(object sender, EventArgs e)
        {
            // Send when not blocked, because otherwise UpdateDataToUI() stuff the buttond like clicked by the user.
            if (_blockEventFlag)
            {
                return;
            }
            _blockEventFlag = true;
            m_ShowUserMsg.Checked = false;
            m_AutoReplyUserMsg.Checked = true;
            m_BypassUserMsg.Checked = false;
            m_AutoDelayTime.Enabled = true;
            SendApplyEnabled(true);
            _blockEventFlag = false;
        }

        private void m_BypassUserMsg_CheckedChanged(object sender, EventArgs e)
        {
            // Send when not blocked, because otherwise UpdateDataToUI() stuff the buttond like clicked by the user.
            if (_blockEventFlag)
            {
                return;
            }
            _blockEventFlag = true;
            m_ShowUserMsg.Checked = false;
            m_AutoReplyUserMsg.Checked = false;
            m_BypassUserMsg.Checked = true;
            m_AutoDelayTime.Enabled = false;
            SendApplyEnabled(true);
            _blockEventFlag = false;
        }

        private void m_AutoDelayTime_TextChanged(object sender, EventArgs e)
        {
            // Send when not blocked, because otherwise UpdateDataToUI() stuff the buttond like clicked by the user.
            if (_blockEventFlag)
            {
                return;
            }
            SendApplyEnabled(true);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_VcInRcMode = new System.Windows.Forms.CheckBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_grProdManagerSettings = new System.Windows.Forms.GroupBox();
            this.m_AutoDelayTime = new System.Windows.Forms.TextBox();
            this.m_lbAutoDelayTime = new System.Windows.Forms.Label();
            this.m_BypassUserMsg = new System.Windows.Forms.CheckBox();
            this.m_AutoReplyUserMsg = new System.Windows.Forms.CheckBox();
            this.m_ShowUserMsg = new System.Windows.Forms.CheckBox();
            this.m_grProdManagerSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_VcInRcMode
            // 
            this.m_VcInRcMode.AutoSize = true;
            this.m_VcInRcMode.Location = new System.Drawing.Point(6, 12);
            this.m_VcInRcMode.Name = "m_VcInRcMode";
            this.m_VcInRcMode.Size = new System.Drawing.Size(107, 17);
            this.m_VcInRcMode.TabIndex = 2;
            this.m_VcInRcMode.Text = "Enable RC Mode";
            this.m_VcInRcMode.UseVisualStyleBackColor = true;
            this.m_VcInRcMode.CheckedChanged += new System.EventHandler(this.m_VcInRcMode_CheckedChanged);
            // 
            // m_grProdManagerSettings
            // 
            this.m_grProdManagerSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grProdManagerSettings.Controls.Add(this.m_AutoDelayTime);
            this.m_grProdManagerSettings.Controls.Add(this.m_lbAutoDelayTime);
            this.m_grProdManagerSettings.Controls.Add(this.m_BypassUserMsg);
            this.m_grProdManagerSettings.Controls.Add(this.m_AutoReplyUserMsg);
            this.m_grProdManagerSettings.Controls.Add(this.m_ShowUserMsg);
            this.m_grProdManagerSettings.Location = new System.Drawing.Point(0, 35);
            this.m_grProdManagerSettings.Name = "m_grProdManagerSettings";
            this.m_grProdManagerSettings.Size = new System.Drawing.Size(289, 161);
            this.m_grProdManagerSettings.TabIndex = 3;
            this.m_grProdManagerSettings.TabStop = false;
            this.m_grProdManagerSettings.Text = "Production Manger Settings";
            // 
            // m_AutoDelayTime
            // 
            this.m_AutoDelayTime.Location = new System.Drawing.Point(113, 89);
            this.m_AutoDelayTime.Name = "m_AutoDelayTime";
            this.m_AutoDelayTime.Size = new System.Drawing.Size(49, 20);
            this.m_AutoDelayTime.TabIndex = 5;
            this.m_AutoDelayTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_AutoDelayTime.TextChanged += new System.EventHandler(this.m_AutoDelayTime_TextChanged);
            // 
            // m_lbAutoDelayTime
            // 
            this.m_lbAutoDelayTime.AutoSize = true;
            this.m_lbAutoDelayTime.Location = new System.Drawing.Point(8, 92);
            this.m_lbAutoDelayTime.Name = "m_lbAutoDelayTime";
            this.m_lbAutoDelayTime.Size = new System.Drawing.Size(101, 13);
            this.m_lbAutoDelayTime.TabIndex = 4;
            this.m_lbAutoDelayTime.Text = "Auto Delay Time (S)";
            this.m_lbAutoDelayTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_BypassUserMsg
            // 
            this.m_BypassUserMsg.AutoSize = true;
            this.m_BypassUserMsg.Location = new System.Drawing.Point(6, 65);
            this.m_BypassUserMsg.Name = "m_BypassUserMsg";
            this.m_BypassUserMsg.Size = new System.Drawing.Size(136, 17);
            this.m_BypassUserMsg.TabIndex = 2;
            this.m_BypassUserMsg.Text = "Bypass User Messages";
            this.m_BypassUserMsg.UseVisualStyleBackColor = true;
            this.m_BypassUserMsg.CheckedChanged += new System.EventHandler(this.m_BypassUserMsg_CheckedChanged);
            // 
            // m_AutoReplyUserMsg
            // 
            this.m_AutoReplyUserMsg.AutoSize = true;
            this.m_AutoReplyUserMsg.Location = new System.Drawing.Point(6, 42);
            this.m_AutoReplyUserMsg.Name = "m_AutoReplyUserMsg";
            this.m_AutoReplyUserMsg.Size = new System.Drawing.Size(154, 17);
            this.m_AutoReplyUserMsg.TabIndex = 1;
            this.m_AutoReplyUserMsg.Text = "Auto Reply User Massages";
            this.m_AutoReplyUserMsg.UseVisualStyleBackColor = true;
            this.m_AutoReplyUserMsg.CheckedChanged += new System.EventHandler(this.m_AutoReplyUserMsg_CheckedChanged);
            // 
            // m_ShowUserMsg
            // 
            this.m_ShowUserMsg.AutoSize = true;
            this.m_ShowUserMsg.Location = new System.Drawing.Point(6, 19);
            this.m_ShowUserMsg.Name = "m_ShowUserMsg";
            this.m_ShowUserMsg.Size = new System.Drawing.Size(129, 17);
            this.m_ShowUserMsg.TabIndex = 0;
            this.m_ShowUserMsg.Text = "Show User Messages";
            this.m_ShowUserMsg.UseVisualStyleBackColor = true;
            this.m_ShowUserMsg.CheckedChanged += new System.EventHandler(this.m_ShowUserMsg_CheckedChanged);
            // 
            // ucOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grProdManagerSettings);
            this.Controls.Add(this.m_VcInRcMode);
            this.Name = "ucOptions";
            this.Size = new System.Drawing.Size(292, 199);
            this.m_grProdManagerSettings.ResumeLayout(false);
            this.m_grProdManagerSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion



    }
}
