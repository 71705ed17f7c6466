using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.ModifyUserControls
{
    partial class ucConvertToProcess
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
            this.components = new System.ComponentModel.Container();
            this.m_lbProcess = new System.Windows.Forms.Label();
            this.m_Process = new System.Windows.Forms.ComboBox();
            this.m_ckbAddApproach = new System.Windows.Forms.CheckBox();
            this.m_ckbAddDepart = new System.Windows.Forms.CheckBox();
            this.m_SeamName = new System.Windows.Forms.TextBox();
            this.m_lbSeamName = new System.Windows.Forms.Label();
            this.m_ToolTipProcess = new System.Windows.Forms.ToolTip(this.components);
            this.m_ckbApplyNewProcess = new System.Windows.Forms.CheckBox();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_ApproachDist = new NumericTextBox();
            this.m_DepartDist = new NumericTextBox();
            this.SuspendLayout();
            // 
            // m_lbProcess
            // 
            this.m_lbProcess.AutoSize = true;
            this.m_lbProcess.Location = new System.Drawing.Point(6, 66);
            this.m_lbProcess.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbProcess.Name = "m_lbProcess";
            this.m_lbProcess.Size = new System.Drawing.Size(66, 20);
            this.m_lbProcess.TabIndex = 0;
            this.m_lbProcess.Text = "Process";
            // 
            // m_Process
            // 
            this.m_Process.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_Process.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_Process.FormattingEnabled = true;
            this.m_Process.Location = new System.Drawing.Point(6, 92);
            this.m_Process.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Process.Name = "m_Process";
            this.m_Process.Size = new System.Drawing.Size(336, 28);
            this.m_Process.TabIndex = 1;
            this.m_Process.SelectedIndexChanged += new System.EventHandler(this.m_Process_SelectedIndexChanged);
            // 
            // m_ckbAddApproach
            // 
            this.m_ckbAddApproach.AutoSize = true;
            this.m_ckbAddApproach.Location = new System.Drawing.Point(6, 155);
            this.m_ckbAddApproach.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbAddApproach.Name = "m_ckbAddApproach";
            this.m_ckbAddApproach.Size = new System.Drawing.Size(135, 24);
            this.m_ckbAddApproach.TabIndex = 2;
            this.m_ckbAddApproach.Text = "Add approach";
            this.m_ckbAddApproach.UseVisualStyleBackColor = true;
            this.m_ckbAddApproach.CheckedChanged += new System.EventHandler(this.m_AddApproach_CheckedChanged);
            // 
            // m_ckbAddDepart
            // 
            this.m_ckbAddDepart.AutoSize = true;
            this.m_ckbAddDepart.Location = new System.Drawing.Point(6, 211);
            this.m_ckbAddDepart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbAddDepart.Name = "m_ckbAddDepart";
            this.m_ckbAddDepart.Size = new System.Drawing.Size(114, 24);
            this.m_ckbAddDepart.TabIndex = 3;
            this.m_ckbAddDepart.Text = "Add depart";
            this.m_ckbAddDepart.UseVisualStyleBackColor = true;
            this.m_ckbAddDepart.CheckedChanged += new System.EventHandler(this.m_AddDepart_CheckedChanged);
            // 
            // m_SeamName
            // 
            this.m_SeamName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_SeamName.Location = new System.Drawing.Point(6, 28);
            this.m_SeamName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_SeamName.Name = "m_SeamName";
            this.m_SeamName.Size = new System.Drawing.Size(336, 26);
            this.m_SeamName.TabIndex = 4;
            // 
            // m_lbSeamName
            // 
            this.m_lbSeamName.AutoSize = true;
            this.m_lbSeamName.Location = new System.Drawing.Point(6, 2);
            this.m_lbSeamName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbSeamName.Name = "m_lbSeamName";
            this.m_lbSeamName.Size = new System.Drawing.Size(95, 20);
            this.m_lbSeamName.TabIndex = 5;
            this.m_lbSeamName.Text = "Seam name";
            // 
            // m_ckbApplyNewProcess
            // 
            this.m_ckbApplyNewProcess.AutoSize = true;
            this.m_ckbApplyNewProcess.Location = new System.Drawing.Point(6, 254);
            this.m_ckbApplyNewProcess.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbApplyNewProcess.Name = "m_ckbApplyNewProcess";
            this.m_ckbApplyNewProcess.Size = new System.Drawing.Size(214, 24);
            this.m_ckbApplyNewProcess.TabIndex = 6;
            this.m_ckbApplyNewProcess.Text = "Apply process arguments";
            this.m_ckbApplyNewProcess.UseVisualStyleBackColor = true;
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(252, 331);
            this.m_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(90, 38);
            this.m_Cancel.TabIndex = 8;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.AutoSize = true;
            this.m_OK.Location = new System.Drawing.Point(159, 331);
            this.m_OK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(90, 38);
            this.m_OK.TabIndex = 7;
            this.m_OK.Text = "OK";
            this.m_OK.UseVisualStyleBackColor = true;
            // 
            // m_ApproachDist
            // 
            this.m_ApproachDist.AccessibleName = "Distance";
            this.m_ApproachDist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ApproachDist.Enabled = false;
            this.m_ApproachDist.ErrorProviderControl = null;
            this.m_ApproachDist.ExpressionErrorString = "Bad Expression";
            this.m_ApproachDist.LabelText = "Distance";
            this.m_ApproachDist.Location = new System.Drawing.Point(159, 131);
            this.m_ApproachDist.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ApproachDist.MaxValue = 1000000000;
            this.m_ApproachDist.MaxValueErrorString = "Value exceeds maximum";
            this.m_ApproachDist.MinValue = -1000000000;
            this.m_ApproachDist.MinValueErrorString = "Value is below minimum";
            this.m_ApproachDist.Name = "m_ApproachDist";
            this.m_ApproachDist.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.m_ApproachDist.ReadOnly = false;
            this.m_ApproachDist.ShowLabel = true;
            this.m_ApproachDist.Size = new System.Drawing.Size(183, 47);
            this.m_ApproachDist.StepSize = 1;
            this.m_ApproachDist.TabIndex = 9;
            this.m_ApproachDist.Text = "numericTextBox1";
            this.m_ApproachDist.UserEdited = false;
            this.m_ApproachDist.Value = 0.05;
            // 
            // m_DepartDist
            // 
            this.m_DepartDist.AccessibleName = "Distance";
            this.m_DepartDist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DepartDist.Enabled = false;
            this.m_DepartDist.ErrorProviderControl = null;
            this.m_DepartDist.ExpressionErrorString = "Bad Expression";
            this.m_DepartDist.LabelText = "Distance";
            this.m_DepartDist.Location = new System.Drawing.Point(159, 186);
            this.m_DepartDist.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_DepartDist.MaxValue = 1000000000;
            this.m_DepartDist.MaxValueErrorString = "Value exceeds maximum";
            this.m_DepartDist.MinValue = -1000000000;
            this.m_DepartDist.MinValueErrorString = "Value is below minimum";
            this.m_DepartDist.Name = "m_DepartDist";
            this.m_DepartDist.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.m_DepartDist.ReadOnly = false;
            this.m_DepartDist.ShowLabel = true;
            this.m_DepartDist.Size = new System.Drawing.Size(183, 47);
            this.m_DepartDist.StepSize = 1;
            this.m_DepartDist.TabIndex = 10;
            this.m_DepartDist.Text = "numericTextBox2";
            this.m_DepartDist.UserEdited = false;
            this.m_DepartDist.Value = 0.05;
            // 
            // ucConvertToProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_DepartDist);
            this.Controls.Add(this.m_ApproachDist);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_ckbApplyNewProcess);
            this.Controls.Add(this.m_lbSeamName);
            this.Controls.Add(this.m_SeamName);
            this.Controls.Add(this.m_ckbAddDepart);
            this.Controls.Add(this.m_ckbAddApproach);
            this.Controls.Add(this.m_Process);
            this.Controls.Add(this.m_lbProcess);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucConvertToProcess";
            this.Size = new System.Drawing.Size(346, 374);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label m_lbProcess;
        private System.Windows.Forms.ComboBox m_Process;
        private System.Windows.Forms.CheckBox m_ckbAddApproach;
        private System.Windows.Forms.CheckBox m_ckbAddDepart;
        private System.Windows.Forms.TextBox m_SeamName;
        private System.Windows.Forms.Label m_lbSeamName;
        private System.Windows.Forms.ToolTip m_ToolTipProcess;
        private System.Windows.Forms.CheckBox m_ckbApplyNewProcess;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_OK;
        private NumericTextBox m_ApproachDist;
        private NumericTextBox m_DepartDist;
    }
}
