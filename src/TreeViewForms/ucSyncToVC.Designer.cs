namespace ProcessPac.TreeViewForms
{
    partial class ucSyncToVC
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox m_ckbVcInRcMode;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.CheckBox m_ckbUpdateSyncRefOnly;
        private System.Windows.Forms.GroupBox m_grInlineSetting;
        private System.Windows.Forms.CheckBox m_ckbAirAsInline;
        private System.Windows.Forms.CheckBox m_ckbAppDepAsInline;
        private System.Windows.Forms.CheckBox m_ckbSearchAsInline;
        private System.Windows.Forms.CheckBox m_ckbProcessAsInline;
        private System.Windows.Forms.CheckBox m_ckbKeepSyncAsInlineSetting;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ckbVcInRcMode = new System.Windows.Forms.CheckBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ckbUpdateSyncRefOnly = new System.Windows.Forms.CheckBox();
            this.m_grInlineSetting = new System.Windows.Forms.GroupBox();
            this.m_ckbProcessAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbAppDepAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbSearchAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbAirAsInline = new System.Windows.Forms.CheckBox();
            this.m_ckbKeepSyncAsInlineSetting = new System.Windows.Forms.CheckBox();
            this.m_grInlineSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ckbVcInRcMode
            // 
            this.m_ckbVcInRcMode.AutoSize = true;
            this.m_ckbVcInRcMode.Location = new System.Drawing.Point(6, 12);
            this.m_ckbVcInRcMode.Name = "m_ckbVcInRcMode";
            this.m_ckbVcInRcMode.Size = new System.Drawing.Size(107, 17);
            this.m_ckbVcInRcMode.TabIndex = 2;
            this.m_ckbVcInRcMode.Text = "Enable RC Mode";
            this.m_ckbVcInRcMode.UseVisualStyleBackColor = true;
            // 
            // m_ckbUpdateSyncRefOnly
            // 
            this.m_ckbUpdateSyncRefOnly.AutoSize = true;
            this.m_ckbUpdateSyncRefOnly.Location = new System.Drawing.Point(137, 12);
            this.m_ckbUpdateSyncRefOnly.Name = "m_ckbUpdateSyncRefOnly";
            this.m_ckbUpdateSyncRefOnly.Size = new System.Drawing.Size(161, 17);
            this.m_ckbUpdateSyncRefOnly.TabIndex = 3;
            this.m_ckbUpdateSyncRefOnly.Text = "Update sync references only";
            this.m_ckbUpdateSyncRefOnly.UseVisualStyleBackColor = true;
            this.m_ckbUpdateSyncRefOnly.Visible = false;
            // 
            // m_grInlineSetting
            // 
            this.m_grInlineSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grInlineSetting.Controls.Add(this.m_ckbProcessAsInline);
            this.m_grInlineSetting.Controls.Add(this.m_ckbAppDepAsInline);
            this.m_grInlineSetting.Controls.Add(this.m_ckbSearchAsInline);
            this.m_grInlineSetting.Controls.Add(this.m_ckbAirAsInline);
            this.m_grInlineSetting.Location = new System.Drawing.Point(0, 58);
            this.m_grInlineSetting.Name = "m_grInlineSetting";
            this.m_grInlineSetting.Size = new System.Drawing.Size(298, 123);
            this.m_grInlineSetting.TabIndex = 4;
            this.m_grInlineSetting.TabStop = false;
            this.m_grInlineSetting.Text = "Sync as Inline Setting";
            // 
            // m_ckbProcessAsInline
            // 
            this.m_ckbProcessAsInline.AutoSize = true;
            this.m_ckbProcessAsInline.Location = new System.Drawing.Point(6, 94);
            this.m_ckbProcessAsInline.Name = "m_ckbProcessAsInline";
            this.m_ckbProcessAsInline.Size = new System.Drawing.Size(103, 17);
            this.m_ckbProcessAsInline.TabIndex = 3;
            this.m_ckbProcessAsInline.Text = "Process Targets";
            this.m_ckbProcessAsInline.UseVisualStyleBackColor = true;
            this.m_ckbProcessAsInline.CheckedChanged += new System.EventHandler(this.m_ProcessAsInline_CheckedChanged);
            // 
            // m_ckbAppDepAsInline
            // 
            this.m_ckbAppDepAsInline.AutoSize = true;
            this.m_ckbAppDepAsInline.Location = new System.Drawing.Point(6, 70);
            this.m_ckbAppDepAsInline.Name = "m_ckbAppDepAsInline";
            this.m_ckbAppDepAsInline.Size = new System.Drawing.Size(151, 17);
            this.m_ckbAppDepAsInline.TabIndex = 2;
            this.m_ckbAppDepAsInline.Text = "Approach/ Deaprt Targets";
            this.m_ckbAppDepAsInline.UseVisualStyleBackColor = true;
            this.m_ckbAppDepAsInline.CheckedChanged += new System.EventHandler(this.m_AppDepAsInline_CheckedChanged);
            // 
            // m_ckbSearchAsInline
            // 
            this.m_ckbSearchAsInline.AutoSize = true;
            this.m_ckbSearchAsInline.Location = new System.Drawing.Point(6, 46);
            this.m_ckbSearchAsInline.Name = "m_ckbSearchAsInline";
            this.m_ckbSearchAsInline.Size = new System.Drawing.Size(99, 17);
            this.m_ckbSearchAsInline.TabIndex = 1;
            this.m_ckbSearchAsInline.Text = "Search Targets";
            this.m_ckbSearchAsInline.UseVisualStyleBackColor = true;
            this.m_ckbSearchAsInline.CheckedChanged += new System.EventHandler(this.m_SearchAsInline_CheckedChanged);
            // 
            // m_ckbAirAsInline
            // 
            this.m_ckbAirAsInline.AutoSize = true;
            this.m_ckbAirAsInline.Location = new System.Drawing.Point(6, 22);
            this.m_ckbAirAsInline.Name = "m_ckbAirAsInline";
            this.m_ckbAirAsInline.Size = new System.Drawing.Size(143, 17);
            this.m_ckbAirAsInline.TabIndex = 0;
            this.m_ckbAirAsInline.Text = "Air Targets/ JointTargets";
            this.m_ckbAirAsInline.UseVisualStyleBackColor = true;
            this.m_ckbAirAsInline.CheckedChanged += new System.EventHandler(this.m_AirAsInline_CheckedChanged);
            // 
            // m_ckbKeepSyncAsInlineSetting
            // 
            this.m_ckbKeepSyncAsInlineSetting.AutoSize = true;
            this.m_ckbKeepSyncAsInlineSetting.Location = new System.Drawing.Point(6, 35);
            this.m_ckbKeepSyncAsInlineSetting.Name = "m_ckbKeepSyncAsInlineSetting";
            this.m_ckbKeepSyncAsInlineSetting.Size = new System.Drawing.Size(194, 17);
            this.m_ckbKeepSyncAsInlineSetting.TabIndex = 5;
            this.m_ckbKeepSyncAsInlineSetting.Text = "Keep present Sync as Inline Setting";
            this.m_ckbKeepSyncAsInlineSetting.UseVisualStyleBackColor = true;
            this.m_ckbKeepSyncAsInlineSetting.CheckedChanged += new System.EventHandler(this.m_KeepSyncAsInlineSetting_CheckedChanged);
            // 
            // ucSyncToVC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ckbKeepSyncAsInlineSetting);
            this.Controls.Add(this.m_grInlineSetting);
            this.Controls.Add(this.m_ckbUpdateSyncRefOnly);
            this.Controls.Add(this.m_ckbVcInRcMode);
            this.Name = "ucSyncToVC";
            this.Size = new System.Drawing.Size(298, 184);
            this.m_grInlineSetting.ResumeLayout(false);
            this.m_grInlineSetting.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
