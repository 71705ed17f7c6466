using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Windows.Forms;
using ABB.Robotics.Math;
using System.ComponentModel;
using ProcessPac.ppUserControls;
using static ProcessPac.ppSupport.AppSettings;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.ObjectLogic;

namespace ProcessPac.ModifyUserControls
{
    partial class ucModifyRcsRot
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucModifyRcsRot));
            this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_ckbLinkToTarget = new System.Windows.Forms.CheckBox();
            this.m_InfoLabel = new System.Windows.Forms.Label();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_ckbModRelative = new System.Windows.Forms.CheckBox();
            this.m_cmbRefModifyType = new System.Windows.Forms.ComboBox();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_numRotation = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.m_RefOrientVector = new ProcessPac.ppUserControls.PosInput();
            this.SuspendLayout();
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25D;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(4, 62);
            this.m_RefCoordSystem.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = false;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(423, 28);
            this.m_RefCoordSystem.TabIndex = 0;
            this.m_RefCoordSystem.Text = "referenceComboBox1";
            this.m_RefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(4, 31);
            this.m_lbRefCoordSystem.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(84, 20);
            this.m_lbRefCoordSystem.TabIndex = 1;
            this.m_lbRefCoordSystem.Text = "Reference";
            // 
            // m_ckbLinkToTarget
            // 
            this.m_ckbLinkToTarget.AutoSize = true;
            this.m_ckbLinkToTarget.Location = new System.Drawing.Point(166, 103);
            this.m_ckbLinkToTarget.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbLinkToTarget.Name = "m_ckbLinkToTarget";
            this.m_ckbLinkToTarget.Size = new System.Drawing.Size(128, 24);
            this.m_ckbLinkToTarget.TabIndex = 4;
            this.m_ckbLinkToTarget.Text = "LinkToTarget";
            this.m_ckbLinkToTarget.UseVisualStyleBackColor = true;
            this.m_ckbLinkToTarget.CheckedChanged += new System.EventHandler(this.m_LinkToTarget_CheckedChanged);
            // 
            // m_InfoLabel
            // 
            this.m_InfoLabel.AutoSize = true;
            this.m_InfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_InfoLabel.Location = new System.Drawing.Point(4, 0);
            this.m_InfoLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_InfoLabel.Name = "m_InfoLabel";
            this.m_InfoLabel.Size = new System.Drawing.Size(249, 22);
            this.m_InfoLabel.TabIndex = 5;
            this.m_InfoLabel.Text = "Apply only on process instructions";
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
            this.m_ckbModRelative.Location = new System.Drawing.Point(4, 103);
            this.m_ckbModRelative.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ckbModRelative.Name = "m_ckbModRelative";
            this.m_ckbModRelative.Size = new System.Drawing.Size(92, 24);
            this.m_ckbModRelative.TabIndex = 9;
            this.m_ckbModRelative.Text = "Relative";
            this.m_ckbModRelative.UseVisualStyleBackColor = true;
            this.m_ckbModRelative.CheckedChanged += new System.EventHandler(this.m_ModRelative_CheckedChanged);
            // 
            // m_cmbRefModifyType
            // 
            this.m_cmbRefModifyType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmbRefModifyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbRefModifyType.FormattingEnabled = true;
            this.m_cmbRefModifyType.Location = new System.Drawing.Point(4, 138);
            this.m_cmbRefModifyType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_cmbRefModifyType.Name = "m_cmbRefModifyType";
            this.m_cmbRefModifyType.Size = new System.Drawing.Size(421, 28);
            this.m_cmbRefModifyType.TabIndex = 10;
            this.m_cmbRefModifyType.SelectedIndexChanged += new System.EventHandler(this.m_RefModifyType_SelectedIndexChanged);
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(338, 431);
            this.m_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(90, 38);
            this.m_Cancel.TabIndex = 12;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.AutoSize = true;
            this.m_OK.Location = new System.Drawing.Point(244, 431);
            this.m_OK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(90, 38);
            this.m_OK.TabIndex = 11;
            this.m_OK.Text = "OK";
            this.m_OK.UseVisualStyleBackColor = true;
            // 
            // m_numRotation
            // 
            this.m_numRotation.AccessibleName = "Rotation XYS";
            this.m_numRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_numRotation.ErrorProviderControl = null;
            this.m_numRotation.ExpressionErrorString = "Bad Expression";
            this.m_numRotation.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.None;
            this.m_numRotation.LabelText = "Rotation XYS";
            this.m_numRotation.Location = new System.Drawing.Point(4, 180);
            this.m_numRotation.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_numRotation.MaxValueErrorString = "Value exceeds maximum";
            this.m_numRotation.MinValueErrorString = "Value is below minimum";
            this.m_numRotation.Name = "m_numRotation";
            this.m_numRotation.NumTextBoxes = 3;
            this.m_numRotation.ReadOnly = false;
            this.m_numRotation.ShowLabel = true;
            this.m_numRotation.Size = new System.Drawing.Size(423, 47);
            this.m_numRotation.TabIndex = 13;
            this.m_numRotation.Text = "numericTextBoxArray1";
            this.m_numRotation.VerticalLayout = false;
            // 
            // m_RefOrientVector
            // 
            this.m_RefOrientVector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefOrientVector.Index = 0;
            this.m_RefOrientVector.IsActive = false;
            this.m_RefOrientVector.Location = new System.Drawing.Point(4, 245);
            this.m_RefOrientVector.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_RefOrientVector.Name = "m_RefOrientVector";
            this.m_RefOrientVector.ShowArrow = false;
            this.m_RefOrientVector.Size = new System.Drawing.Size(423, 51);
            this.m_RefOrientVector.TabIndex = 14;
            this.m_RefOrientVector.SelectPosInput += new ProcessPac.ppUserControls.PosInput.PosInputEventHandler(this.m_RefOrientVector_SelectPosInput);
            this.m_RefOrientVector.ValueChanged += new ProcessPac.ppUserControls.PosInput.PosInputEventHandler(this.m_RefOrientVector_ValueChanged);
            // 
            // ucModifyRcsRot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_RefOrientVector);
            this.Controls.Add(this.m_numRotation);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_cmbRefModifyType);
            this.Controls.Add(this.m_ckbModRelative);
            this.Controls.Add(this.m_InfoLabel);
            this.Controls.Add(this.m_ckbLinkToTarget);
            this.Controls.Add(this.m_lbRefCoordSystem);
            this.Controls.Add(this.m_RefCoordSystem);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucModifyRcsRot";
            this.Size = new System.Drawing.Size(435, 474);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
