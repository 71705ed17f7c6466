namespace ProcessPac.ppUserControls
{
    partial class PosInput
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_Arrow;
        private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_Values;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                pvRemoveIndicator();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_Arrow = new System.Windows.Forms.Button();
            this.m_Values = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.SuspendLayout();
            // 
            // m_Arrow
            // 
            this.m_Arrow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Arrow.Location = new System.Drawing.Point(0, 24);
            this.m_Arrow.Name = "m_Arrow";
            this.m_Arrow.Size = new System.Drawing.Size(24, 24);
            this.m_Arrow.TabIndex = 0;
            this.m_Arrow.Text = ">";
            this.m_Arrow.UseVisualStyleBackColor = true;
            this.m_Arrow.Click += new System.EventHandler(this.m_Arrow_Click);
            // 
            // m_Values
            // 
            this.m_Values.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Values.Location = new System.Drawing.Point(28, 0);
            this.m_Values.Name = "m_Values";
            this.m_Values.Size = new System.Drawing.Size(222, 50);
            this.m_Values.TabIndex = 1;
            this.m_Values.ValueChanged += new System.EventHandler(this.m_Values_ValueChanged);
            // 
            // PosInput
            // 
            this.Controls.Add(this.m_Values);
            this.Controls.Add(this.m_Arrow);
            this.Name = "PosInput";
            this.Size = new System.Drawing.Size(250, 50);
            this.ResumeLayout(false);
        }
    }
}
