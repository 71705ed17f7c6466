namespace ProcessPac.ppUserControls
{
    partial class ucDisplayVector
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_x;
        private System.Windows.Forms.Label m_y;
        private System.Windows.Forms.Label m_z;
        private System.Windows.Forms.Button m_Edit;
        private System.Windows.Forms.Label m_LabelText;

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
            this.m_x = new System.Windows.Forms.Label();
            this.m_y = new System.Windows.Forms.Label();
            this.m_z = new System.Windows.Forms.Label();
            this.m_Edit = new System.Windows.Forms.Button();
            this.m_LabelText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_x
            // 
            this.m_x.BackColor = System.Drawing.SystemColors.HighlightText;
            this.m_x.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_x.Location = new System.Drawing.Point(52, 18);
            this.m_x.Name = "m_x";
            this.m_x.Size = new System.Drawing.Size(54, 19);
            this.m_x.TabIndex = 1;
            this.m_x.Text = "0.00";
            this.m_x.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_y
            // 
            this.m_y.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_y.BackColor = System.Drawing.SystemColors.HighlightText;
            this.m_y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_y.Location = new System.Drawing.Point(112, 18);
            this.m_y.Name = "m_y";
            this.m_y.Size = new System.Drawing.Size(54, 19);
            this.m_y.TabIndex = 2;
            this.m_y.Text = "0.00";
            this.m_y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_z
            // 
            this.m_z.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_z.BackColor = System.Drawing.SystemColors.HighlightText;
            this.m_z.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_z.Location = new System.Drawing.Point(167, 18);
            this.m_z.Name = "m_z";
            this.m_z.Size = new System.Drawing.Size(54, 19);
            this.m_z.TabIndex = 3;
            this.m_z.Text = "0.00";
            this.m_z.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Edit
            // 
            this.m_Edit.AutoSize = true;
            this.m_Edit.Location = new System.Drawing.Point(3, 18);
            this.m_Edit.Name = "m_Edit";
            this.m_Edit.Size = new System.Drawing.Size(50, 23);
            this.m_Edit.TabIndex = 4;
            this.m_Edit.Text = "Edit";
            this.m_Edit.UseVisualStyleBackColor = true;
            this.m_Edit.Click += new System.EventHandler(this.m_Edit_Click);
            // 
            // m_LabelText
            // 
            this.m_LabelText.AutoSize = true;
            this.m_LabelText.Location = new System.Drawing.Point(3, 2);
            this.m_LabelText.Name = "m_LabelText";
            this.m_LabelText.Size = new System.Drawing.Size(54, 13);
            this.m_LabelText.TabIndex = 5;
            this.m_LabelText.Text = "LabelText";
            // 
            // ucDisplayVector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_LabelText);
            this.Controls.Add(this.m_Edit);
            this.Controls.Add(this.m_z);
            this.Controls.Add(this.m_y);
            this.Controls.Add(this.m_x);
            this.Name = "ucDisplayVector";
            this.Size = new System.Drawing.Size(224, 42);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
