using ProcessPac.Properties;
namespace ProcessPac.TreeViewForms
{
    public class ucCopyProcess : ProcessPac.PathViews.UCBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lbProcessName;
        private System.Windows.Forms.TextBox m_ProcessName;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.Label m_lbDescription;
        private System.Windows.Forms.TextBox m_Description;


        /// <summary>
        /// Initializes a new instance of the ucCopyProcess class
        /// </summary>
        public ucCopyProcess()
        {
            InitializeComponent();
            BuildControls();
        }
        /// <summary>
        /// Initializes a new instance of the ucCopyProcess class with initial values
        /// </summary>
        /// <param name="Header">header text of the control</param>
        /// <param name="InitProcessName">initial process name</param>
        /// <param name="InitDescription">initial description</param>
        public ucCopyProcess(string Header, string InitProcessName, string InitDescription)
        {
            InitializeComponent();
            BuildControls();
            ControlHeaderText = Header;
            m_ProcessName.Text = InitProcessName;
            m_Description.Text = InitDescription;
        }

        /// <summary>
        /// Sets the texts and tooltips of the controls.
        /// </summary>
        private void BuildControls()
        {
            // The initial texts
            m_lbProcessName.Text = Properties.Resources.ProcessTemplateCopy_ProcessName;
            m_lbDescription.Text = Properties.Resources.ProcessTemplateCopy_Description;
            m_ToolTip.RemoveAll();
            m_ToolTip.SetToolTip(m_ProcessName , Properties.Resources.Tooltip_ProcessName);
        }

        public string NewName
        {
            get {
                string ret = m_ProcessName.Text;
                return ret;
            }
        }

        public string Description
        {
            get
            {
                string ret = m_Description.Text;
                return ret;
            }
        }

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
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lbProcessName = new System.Windows.Forms.Label();
            this.m_ProcessName = new System.Windows.Forms.TextBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_lbDescription = new System.Windows.Forms.Label();
            this.m_Description = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_lbProcessName
            // 
            this.m_lbProcessName.AutoSize = true;
            this.m_lbProcessName.Location = new System.Drawing.Point(-1, 9);
            this.m_lbProcessName.Name = "m_lbProcessName";
            this.m_lbProcessName.Size = new System.Drawing.Size(76, 13);
            this.m_lbProcessName.TabIndex = 0;
            this.m_lbProcessName.Text = "Process Name";
            // 
            // m_ProcessName
            // 
            this.m_ProcessName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ProcessName.Location = new System.Drawing.Point(2, 25);
            this.m_ProcessName.Name = "m_ProcessName";
            this.m_ProcessName.Size = new System.Drawing.Size(287, 20);
            this.m_ProcessName.TabIndex = 1;
            // 
            // m_lbDescription
            // 
            this.m_lbDescription.AutoSize = true;
            this.m_lbDescription.Location = new System.Drawing.Point(-1, 48);
            this.m_lbDescription.Name = "m_lbDescription";
            this.m_lbDescription.Size = new System.Drawing.Size(60, 13);
            this.m_lbDescription.TabIndex = 4;
            this.m_lbDescription.Text = "Description";
            // 
            // m_Description
            // 
            this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Description.Location = new System.Drawing.Point(2, 64);
            this.m_Description.Name = "m_Description";
            this.m_Description.Size = new System.Drawing.Size(287, 20);
            this.m_Description.TabIndex = 5;
            // 
            // FormCopyProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Description);
            this.Controls.Add(this.m_lbDescription);
            this.Controls.Add(this.m_ProcessName);
            this.Controls.Add(this.m_lbProcessName);
            this.Name = "FormCopyProcess";
            this.Size = new System.Drawing.Size(291, 95);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
