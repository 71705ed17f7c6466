namespace ProcessPac.ModifyUserControls
{
    partial class ucModifyStickOut
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_OffsetStickOut = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.m_InfoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(230, 126);
            this.m_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(90, 38);
            this.m_Cancel.TabIndex = 3;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.AutoSize = true;
            this.m_OK.Location = new System.Drawing.Point(130, 126);
            this.m_OK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(90, 38);
            this.m_OK.TabIndex = 2;
            this.m_OK.Text = "OK";
            this.m_OK.UseVisualStyleBackColor = true;
            // 
            // m_OffsetStickOut
            // 
            this.m_OffsetStickOut.AccessibleName = "Stick-Out/Offset";
            this.m_OffsetStickOut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OffsetStickOut.ErrorProviderControl = null;
            this.m_OffsetStickOut.ExpressionErrorString = "Bad Expression";
            this.m_OffsetStickOut.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Distance;
            this.m_OffsetStickOut.LabelText = "Stick-Out/Offset";
            this.m_OffsetStickOut.Location = new System.Drawing.Point(6, 45);
            this.m_OffsetStickOut.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OffsetStickOut.MaxValueErrorString = "Value exceeds maximum";
            this.m_OffsetStickOut.MinValueErrorString = "Value is below minimum";
            this.m_OffsetStickOut.Name = "m_OffsetStickOut";
            this.m_OffsetStickOut.NumTextBoxes = 2;
            this.m_OffsetStickOut.ReadOnly = false;
            this.m_OffsetStickOut.ShowLabel = true;
            this.m_OffsetStickOut.Size = new System.Drawing.Size(314, 47);
            this.m_OffsetStickOut.TabIndex = 4;
            this.m_OffsetStickOut.Text = "numericTextBoxArray1";
            this.m_OffsetStickOut.VerticalLayout = false;
            // 
            // m_InfoLabel
            // 
            this.m_InfoLabel.AutoSize = true;
            this.m_InfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_InfoLabel.Location = new System.Drawing.Point(6, 6);
            this.m_InfoLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_InfoLabel.Name = "m_InfoLabel";
            this.m_InfoLabel.Size = new System.Drawing.Size(218, 22);
            this.m_InfoLabel.TabIndex = 5;
            this.m_InfoLabel.Text = "Apply on Process instructions";
            // 
            // ucModifyStickOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_InfoLabel);
            this.Controls.Add(this.m_OffsetStickOut);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucModifyStickOut";
            this.Size = new System.Drawing.Size(326, 169);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_OK;
        private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_OffsetStickOut;
        private System.Windows.Forms.Label m_InfoLabel;
    }
}
