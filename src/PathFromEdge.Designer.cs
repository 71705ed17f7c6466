namespace ProcessPac
{
	partial class PathFromEdge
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathFromEdge));
            this.listBoxEdges = new System.Windows.Forms.ListBox();
            this.checkBoxReverse = new System.Windows.Forms.CheckBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numericMinAngle = new System.Windows.Forms.NumericUpDown();
            this.numericMinDist = new System.Windows.Forms.NumericUpDown();
            this.numericMaxDist = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.numericRadius = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.constant = new System.Windows.Forms.RadioButton();
            this.linear = new System.Windows.Forms.RadioButton();
            this.circular = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.numericBasePlateRotation = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.numericEndPosition = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numericStartPosition = new System.Windows.Forms.NumericUpDown();
            this.checkBoxInvertNormal = new System.Windows.Forms.CheckBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinDist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxDist)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericRadius)).BeginInit();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericBasePlateRotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEndPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericStartPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxEdges
            // 
            resources.ApplyResources(this.listBoxEdges, "listBoxEdges");
            this.listBoxEdges.FormattingEnabled = true;
            this.listBoxEdges.Name = "listBoxEdges";
            this.listBoxEdges.SelectedIndexChanged += new System.EventHandler(this.listBoxEdges_SelectedIndexChanged);
            // 
            // checkBoxReverse
            // 
            resources.ApplyResources(this.checkBoxReverse, "checkBoxReverse");
            this.checkBoxReverse.Name = "checkBoxReverse";
            this.checkBoxReverse.UseVisualStyleBackColor = true;
            this.checkBoxReverse.CheckedChanged += new System.EventHandler(this.checkBoxReverse_CheckedChanged);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // numericMinAngle
            // 
            this.numericMinAngle.DecimalPlaces = 2;
            this.numericMinAngle.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericMinAngle, "numericMinAngle");
            this.numericMinAngle.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericMinAngle.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericMinAngle.Name = "numericMinAngle";
            this.numericMinAngle.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericMinAngle.ValueChanged += new System.EventHandler(this.numericMinAngle_ValueChanged);
            // 
            // numericMinDist
            // 
            this.numericMinDist.DecimalPlaces = 1;
            this.numericMinDist.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericMinDist, "numericMinDist");
            this.numericMinDist.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericMinDist.Name = "numericMinDist";
            this.numericMinDist.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericMinDist.ValueChanged += new System.EventHandler(this.numericMinDist_ValueChanged);
            // 
            // numericMaxDist
            // 
            this.numericMaxDist.DecimalPlaces = 1;
            resources.ApplyResources(this.numericMaxDist, "numericMaxDist");
            this.numericMaxDist.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numericMaxDist.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMaxDist.Name = "numericMaxDist";
            this.numericMaxDist.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMaxDist.ValueChanged += new System.EventHandler(this.numericMaxDist_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.numericMaxDist);
            this.panel4.Controls.Add(this.numericMinDist);
            this.panel4.Controls.Add(this.label5);
            this.panel4.Controls.Add(this.label2);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.numericRadius);
            this.panel3.Controls.Add(this.numericMinAngle);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label7);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // numericRadius
            // 
            this.numericRadius.DecimalPlaces = 1;
            resources.ApplyResources(this.numericRadius, "numericRadius");
            this.numericRadius.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericRadius.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericRadius.Name = "numericRadius";
            this.numericRadius.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericRadius.ValueChanged += new System.EventHandler(this.numericRadius_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.constant);
            this.panel2.Controls.Add(this.linear);
            this.panel2.Controls.Add(this.circular);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // constant
            // 
            resources.ApplyResources(this.constant, "constant");
            this.constant.Name = "constant";
            this.constant.TabStop = true;
            this.constant.UseVisualStyleBackColor = true;
            // 
            // linear
            // 
            resources.ApplyResources(this.linear, "linear");
            this.linear.Checked = true;
            this.linear.Name = "linear";
            this.linear.TabStop = true;
            this.linear.UseVisualStyleBackColor = true;
            this.linear.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // circular
            // 
            resources.ApplyResources(this.circular, "circular");
            this.circular.Name = "circular";
            this.circular.TabStop = true;
            this.circular.UseVisualStyleBackColor = true;
            this.circular.CheckedChanged += new System.EventHandler(this.circular_CheckedChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBox2
            // 
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Name = "comboBox2";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.panel7, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel8, 0, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.comboBox1);
            this.panel7.Controls.Add(this.label1);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.comboBox2);
            this.panel8.Controls.Add(this.label3);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.button2);
            this.panel5.Controls.Add(this.button1);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.panel6, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.listBoxEdges, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.label9);
            this.panel6.Controls.Add(this.numericBasePlateRotation);
            this.panel6.Controls.Add(this.label8);
            this.panel6.Controls.Add(this.numericEndPosition);
            this.panel6.Controls.Add(this.label4);
            this.panel6.Controls.Add(this.numericStartPosition);
            this.panel6.Controls.Add(this.checkBoxInvertNormal);
            this.panel6.Controls.Add(this.buttonRemove);
            this.panel6.Controls.Add(this.checkBoxReverse);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            this.panel6.Paint += new System.Windows.Forms.PaintEventHandler(this.panel6_Paint);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // numericBasePlateRotation
            // 
            this.numericBasePlateRotation.Increment = new decimal(new int[] {
            90,
            0,
            0,
            0});
            resources.ApplyResources(this.numericBasePlateRotation, "numericBasePlateRotation");
            this.numericBasePlateRotation.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.numericBasePlateRotation.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.numericBasePlateRotation.Name = "numericBasePlateRotation";
            this.numericBasePlateRotation.ValueChanged += new System.EventHandler(this.numericBasePlateRotation_ValueChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // numericEndPosition
            // 
            this.numericEndPosition.DecimalPlaces = 1;
            this.numericEndPosition.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericEndPosition, "numericEndPosition");
            this.numericEndPosition.Name = "numericEndPosition";
            this.numericEndPosition.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericEndPosition.ValueChanged += new System.EventHandler(this.numericEndPosition_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // numericStartPosition
            // 
            this.numericStartPosition.DecimalPlaces = 1;
            this.numericStartPosition.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericStartPosition, "numericStartPosition");
            this.numericStartPosition.Name = "numericStartPosition";
            this.numericStartPosition.ValueChanged += new System.EventHandler(this.numericStartPosition_ValueChanged);
            // 
            // checkBoxInvertNormal
            // 
            resources.ApplyResources(this.checkBoxInvertNormal, "checkBoxInvertNormal");
            this.checkBoxInvertNormal.Name = "checkBoxInvertNormal";
            this.checkBoxInvertNormal.UseVisualStyleBackColor = true;
            this.checkBoxInvertNormal.CheckedChanged += new System.EventHandler(this.checkBoxInvertNormal_CheckedChanged);
            // 
            // PathFromEdge
            // 
            this.AppendSelectionNameToCaption = false;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "PathFromEdge";
            this.ShowApplyButton = true;
            this.ShowClearButton = true;
            this.ShowCloseButton = true;
            this.Apply += new System.EventHandler(this.PathFromEdge_Apply);
            this.Clear += new System.EventHandler(this.PathFromEdge_Clear);
            this.Activate += new System.EventHandler(this.PathFromEdge_Activate);
            this.Deactivate += new System.EventHandler(this.PathFromEdge_Deactivate);
            ((System.ComponentModel.ISupportInitialize)(this.numericMinAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinDist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxDist)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericRadius)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericBasePlateRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEndPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericStartPosition)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.ListBox listBoxEdges;
		private System.Windows.Forms.CheckBox checkBoxReverse;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.NumericUpDown numericMaxDist;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numericMinAngle;
		private System.Windows.Forms.NumericUpDown numericMinDist;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton circular;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown numericRadius;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.RadioButton constant;
		private System.Windows.Forms.RadioButton linear;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBox2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.CheckBox checkBoxInvertNormal;
		private System.Windows.Forms.NumericUpDown numericStartPosition;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numericEndPosition;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numericBasePlateRotation;
		private System.Windows.Forms.Label label9;
	}
}
