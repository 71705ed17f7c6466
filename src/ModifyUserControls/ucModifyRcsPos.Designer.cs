namespace ProcessPac.ModifyUserControls
{
    partial class ucModifyRcsPos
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
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("X");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Y");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Z");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucModifyRcsPos));
            this.m_cmbRefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_tvMaskSel = new System.Windows.Forms.TreeView();
            this.m_ckbLinkToTarget = new System.Windows.Forms.CheckBox();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_ckbModRelative = new System.Windows.Forms.CheckBox();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_numRcsPosition = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.m_InfoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_cmbRefCoordSystem
            // 
            this.m_cmbRefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmbRefCoordSystem.GraphicalFrameSize = 0.25;
            this.m_cmbRefCoordSystem.GraphicalFrameWidth = 5;
            this.m_cmbRefCoordSystem.Location = new System.Drawing.Point(8, 58);
            this.m_cmbRefCoordSystem.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_cmbRefCoordSystem.Name = "m_cmbRefCoordSystem";
            this.m_cmbRefCoordSystem.RefCoordSys = null;
            this.m_cmbRefCoordSystem.ShowGraphicalFrame = false;
            this.m_cmbRefCoordSystem.Size = new System.Drawing.Size(388, 28);
            this.m_cmbRefCoordSystem.TabIndex = 0;
            this.m_cmbRefCoordSystem.Text = "referenceComboBox1";
            this.m_cmbRefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(3, 31);
            this.m_lbRefCoordSystem.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(84, 20);
            this.m_lbRefCoordSystem.TabIndex = 1;
            this.m_lbRefCoordSystem.Text = "Reference";
            // 
            // m_tvMaskSel
            // 
            this.m_tvMaskSel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_tvMaskSel.CheckBoxes = true;
            this.m_tvMaskSel.Location = new System.Drawing.Point(8, 131);
            this.m_tvMaskSel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_tvMaskSel.Name = "m_tvMaskSel";
            treeNode1.Name = "Node0";
            treeNode1.Text = "X";
            treeNode2.Name = "Node1";
            treeNode2.Text = "Y";
            treeNode3.Name = "Node2";
            treeNode3.Text = "Z";
            this.m_tvMaskSel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.m_tvMaskSel.Size = new System.Drawing.Size(96, 355);
            this.m_tvMaskSel.TabIndex = 2;
            this.m_tvMaskSel.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_MaskSel_AfterCheck);
            // 
            // m_ckbLinkToTarget
            // 
            this.m_ckbLinkToTarget.AutoSize = true;
            this.m_ckbLinkToTarget.Location = new System.Drawing.Point(114, 98);
            this.m_ckbLinkToTarget.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbLinkToTarget.Name = "m_ckbLinkToTarget";
            this.m_ckbLinkToTarget.Size = new System.Drawing.Size(128, 24);
            this.m_ckbLinkToTarget.TabIndex = 4;
            this.m_ckbLinkToTarget.Text = "LinkToTarget";
            this.m_ckbLinkToTarget.UseVisualStyleBackColor = true;
            // 
            // m_ImageList
            // 
            this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ImageList.Images.SetKeyName(0, "NotSelected.ico");
            this.m_ImageList.Images.SetKeyName(1, "Selected.ico");
            // 
            // m_ckbModRelative
            // 
            this.m_ckbModRelative.AutoSize = true;
            this.m_ckbModRelative.Location = new System.Drawing.Point(8, 98);
            this.m_ckbModRelative.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbModRelative.Name = "m_ckbModRelative";
            this.m_ckbModRelative.Size = new System.Drawing.Size(92, 24);
            this.m_ckbModRelative.TabIndex = 9;
            this.m_ckbModRelative.Text = "Relative";
            this.m_ckbModRelative.UseVisualStyleBackColor = true;
            this.m_ckbModRelative.CheckedChanged += new System.EventHandler(this.m_ModRelative_CheckedChanged);
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(306, 449);
            this.m_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(90, 38);
            this.m_Cancel.TabIndex = 11;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.AutoSize = true;
            this.m_OK.Location = new System.Drawing.Point(213, 449);
            this.m_OK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(90, 38);
            this.m_OK.TabIndex = 10;
            this.m_OK.Text = "OK";
            this.m_OK.UseVisualStyleBackColor = true;
            // 
            // m_numRcsPosition
            // 
            this.m_numRcsPosition.AccessibleName = "Position";
            this.m_numRcsPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_numRcsPosition.ErrorProviderControl = null;
            this.m_numRcsPosition.ExpressionErrorString = "Bad Expression";
            this.m_numRcsPosition.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.m_numRcsPosition.LabelText = "Position";
            this.m_numRcsPosition.Location = new System.Drawing.Point(114, 131);
            this.m_numRcsPosition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_numRcsPosition.MaxValueErrorString = "Value exceeds maximum";
            this.m_numRcsPosition.MinValueErrorString = "Value is below minimum";
            this.m_numRcsPosition.Name = "m_numRcsPosition";
            this.m_numRcsPosition.NumTextBoxes = 3;
            this.m_numRcsPosition.ReadOnly = false;
            this.m_numRcsPosition.ShowLabel = true;
            this.m_numRcsPosition.Size = new System.Drawing.Size(282, 47);
            this.m_numRcsPosition.TabIndex = 12;
            this.m_numRcsPosition.Text = "numericTextBoxArray1";
            this.m_numRcsPosition.VerticalLayout = false;
            // 
            // m_InfoLabel
            // 
            this.m_InfoLabel.AutoSize = true;
            this.m_InfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_InfoLabel.Location = new System.Drawing.Point(8, 0);
            this.m_InfoLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_InfoLabel.Name = "m_InfoLabel";
            this.m_InfoLabel.Size = new System.Drawing.Size(264, 22);
            this.m_InfoLabel.TabIndex = 13;
            this.m_InfoLabel.Text = "Approach/Depart points are ignored";
            // 
            // ucModifyRcsPos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_InfoLabel);
            this.Controls.Add(this.m_numRcsPosition);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_ckbModRelative);
            this.Controls.Add(this.m_ckbLinkToTarget);
            this.Controls.Add(this.m_tvMaskSel);
            this.Controls.Add(this.m_lbRefCoordSystem);
            this.Controls.Add(this.m_cmbRefCoordSystem);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucModifyRcsPos";
            this.Size = new System.Drawing.Size(405, 492);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox m_cmbRefCoordSystem;
        private System.Windows.Forms.Label m_lbRefCoordSystem;
        private System.Windows.Forms.TreeView m_tvMaskSel;
        private System.Windows.Forms.CheckBox m_ckbLinkToTarget;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.CheckBox m_ckbModRelative;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_OK;
        private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_numRcsPosition;
        private System.Windows.Forms.Label m_InfoLabel;
    }
}
