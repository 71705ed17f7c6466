/*
 * Builds a three-tab editor for process settings from grids, text boxes and numeric arrays, and
 * routes their edits to change handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.Controllers;
using ABB.Robotics.RobotStudio;


namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : ProcessPac.PathViews.UCBase, IEditableObject
    {

        /// <summary>
        /// Layout is suspended and grids begin initialization before any property is set, then
        /// resumed at the end, so the whole tree is laid out once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel_ProcessDefenition = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblHash = new System.Windows.Forms.Label();
            this.tabControl_ProcessDefenition = new System.Windows.Forms.TabControl();
            this.tabPageGeneralData = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel_GeneralData = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_GeneralDataRight = new System.Windows.Forms.TableLayoutPanel();
            this.grpBoxSimulationData = new System.Windows.Forms.GroupBox();
            this.dgrdvSimulationData = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel_GeneralDataLeft = new System.Windows.Forms.TableLayoutPanel();
            this.grpBoxArcProcess = new System.Windows.Forms.GroupBox();
            this.dgrdvArcProcess = new System.Windows.Forms.DataGridView();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.grpBox_ObjConfig = new System.Windows.Forms.GroupBox();
            this.dgrdvObjConfig = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.grpBox_PowerSource = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel_PowerSource = new System.Windows.Forms.TableLayoutPanel();
            this.txtPowerSourceManufacturer = new System.Windows.Forms.TextBox();
            this.lblPowerSourceName = new System.Windows.Forms.Label();
            this.lblPowerSourceManufacturer = new System.Windows.Forms.Label();
            this.txtPowerSourceName = new System.Windows.Forms.TextBox();
            this.grpBox_ToolPosition = new System.Windows.Forms.GroupBox();
            this.TblLytPnl_ToolPosition = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDown_Torch = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.tableLayoutPanel_Child_ToolPosition = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDown_Angle = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.panelToolPositionTorch = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_ToolOffset = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1_Child_ToolPositionAngle = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDown_Offset = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.comboBox_ToolPositionOptions = new System.Windows.Forms.ComboBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnSaveCaseAs = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblVirtualArcCases = new System.Windows.Forms.Label();
            this.lblCaseName = new System.Windows.Forms.Label();
            this.tabPageProcessData = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel_ProcessData = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.lblProcessDataType = new System.Windows.Forms.Label();
            this.lblProcessDataName = new System.Windows.Forms.Label();
            this.dgrvProcessData = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox_ProcessInstruction = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel_ProcessDataRight = new System.Windows.Forms.TableLayoutPanel();
            this.dgrdvProcessInstructions = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn_ParamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn_InstrName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn_Btn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cboInstructionName = new System.Windows.Forms.ComboBox();
            this.cboRSProcessDefenitions = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel14 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.lblProcessDefenitions = new System.Windows.Forms.Label();
            this.lblProcessDefenitionsName = new System.Windows.Forms.Label();
            this.tabPage_GeneralInstructions = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel_GeneralInstructions = new System.Windows.Forms.TableLayoutPanel();
            this.grpBoxApproachDepart = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelApproachOutermost = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_GeneralInstructionsLeft_Child = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDown_ApproachOffset = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            this.cboGeneralInstructionNames = new System.Windows.Forms.ComboBox();
            this.lblApproachInstruction = new System.Windows.Forms.Label();
            this.dgrdvGeneralInstructions = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn_ParameterName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn_GenaralInstr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chkBoxAddApproach = new System.Windows.Forms.CheckBox();
            this.m_grInstructionsAfter = new System.Windows.Forms.GroupBox();
            this.m_InstructionsAfter = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelDepartOutermost = new System.Windows.Forms.TableLayoutPanel();
            this.chkBoxAddDepart = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel_GeneralInstructionsRight = new System.Windows.Forms.TableLayoutPanel();
            this.dgrdvDepartInstructions = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            this.cboDepartInstructionNames = new System.Windows.Forms.ComboBox();
            this.lblDepartInstruction = new System.Windows.Forms.Label();
            this.numericUpDown_DepartOffset = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.DISCARD = new System.Windows.Forms.ComboBox();
            this.cboApproachDepartPosition = new System.Windows.Forms.ComboBox();
            this.tiUpdateData = new System.Windows.Forms.Timer(this.components);
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_FixedToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel_ProcessDefenition.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tabControl_ProcessDefenition.SuspendLayout();
            this.tabPageGeneralData.SuspendLayout();
            this.tableLayoutPanel_GeneralData.SuspendLayout();
            this.tableLayoutPanel_GeneralDataRight.SuspendLayout();
            this.grpBoxSimulationData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvSimulationData)).BeginInit();
            this.tableLayoutPanel_GeneralDataLeft.SuspendLayout();
            this.grpBoxArcProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvArcProcess)).BeginInit();
            this.tableLayoutPanel5.SuspendLayout();
            this.grpBox_ObjConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvObjConfig)).BeginInit();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.grpBox_PowerSource.SuspendLayout();
            this.tableLayoutPanel_PowerSource.SuspendLayout();
            this.grpBox_ToolPosition.SuspendLayout();
            this.TblLytPnl_ToolPosition.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel_Child_ToolPosition.SuspendLayout();
            this.panelToolPositionTorch.SuspendLayout();
            this.tableLayoutPanel_ToolOffset.SuspendLayout();
            this.tableLayoutPanel1_Child_ToolPositionAngle.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tabPageProcessData.SuspendLayout();
            this.tableLayoutPanel_ProcessData.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrvProcessData)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox_ProcessInstruction.SuspendLayout();
            this.tableLayoutPanel_ProcessDataRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvProcessInstructions)).BeginInit();
            this.tableLayoutPanel14.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tabPage_GeneralInstructions.SuspendLayout();
            this.tableLayoutPanel_GeneralInstructions.SuspendLayout();
            this.grpBoxApproachDepart.SuspendLayout();
            this.tableLayoutPanelApproachOutermost.SuspendLayout();
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.SuspendLayout();
            this.tableLayoutPanel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvGeneralInstructions)).BeginInit();
            this.m_grInstructionsAfter.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanelDepartOutermost.SuspendLayout();
            this.tableLayoutPanel_GeneralInstructionsRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvDepartInstructions)).BeginInit();
            this.tableLayoutPanel13.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_ProcessDefenition
            // 
            this.tableLayoutPanel_ProcessDefenition.AutoScroll = true;
            this.tableLayoutPanel_ProcessDefenition.AutoSize = true;
            this.tableLayoutPanel_ProcessDefenition.ColumnCount = 1;
            this.tableLayoutPanel_ProcessDefenition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_ProcessDefenition.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel_ProcessDefenition.Controls.Add(this.tabControl_ProcessDefenition, 0, 0);
            this.tableLayoutPanel_ProcessDefenition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_ProcessDefenition.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel_ProcessDefenition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_ProcessDefenition.Name = "tableLayoutPanel_ProcessDefenition";
            this.tableLayoutPanel_ProcessDefenition.RowCount = 4;
            this.tableLayoutPanel_ProcessDefenition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_ProcessDefenition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.tableLayoutPanel_ProcessDefenition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel_ProcessDefenition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel_ProcessDefenition.Size = new System.Drawing.Size(1214, 858);
            this.tableLayoutPanel_ProcessDefenition.TabIndex = 10;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.tableLayoutPanel4.ColumnCount = 6;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 273F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel4.Controls.Add(this.btnCancel, 5, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnSaveAs, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnUpdate, 3, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnOk, 4, 0);
            this.tableLayoutPanel4.Controls.Add(this.lblHash, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(4, 777);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(1206, 52);
            this.tableLayoutPanel4.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(1060, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(142, 42);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Close";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSaveAs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveAs.Location = new System.Drawing.Point(610, 5);
            this.btnSaveAs.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(142, 42);
            this.btnSaveAs.TabIndex = 17;
            this.btnSaveAs.TabStop = false;
            this.btnSaveAs.Text = "Save As New";
            this.btnSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click_1);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdate.Location = new System.Drawing.Point(760, 5);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(142, 42);
            this.btnUpdate.TabIndex = 13;
            this.btnUpdate.TabStop = false;
            this.btnUpdate.Text = "Apply";
            this.btnUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.m_btnApply_Click);
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Location = new System.Drawing.Point(910, 5);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(142, 42);
            this.btnOk.TabIndex = 0;
            this.btnOk.TabStop = false;
            this.btnOk.Text = "Ok";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lblHash
            // 
            this.lblHash.AutoSize = true;
            this.lblHash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHash.Location = new System.Drawing.Point(4, 0);
            this.lblHash.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHash.Name = "lblHash";
            this.lblHash.Size = new System.Drawing.Size(325, 52);
            this.lblHash.TabIndex = 18;
            this.lblHash.Text = " # Changes will be applied to all process instructions";
            this.lblHash.Visible = false;
            // 
            // tabControl_ProcessDefenition
            // 
            this.tabControl_ProcessDefenition.Controls.Add(this.tabPageGeneralData);
            this.tabControl_ProcessDefenition.Controls.Add(this.tabPageProcessData);
            this.tabControl_ProcessDefenition.Controls.Add(this.tabPage_GeneralInstructions);
            this.tabControl_ProcessDefenition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_ProcessDefenition.Location = new System.Drawing.Point(4, 5);
            this.tabControl_ProcessDefenition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabControl_ProcessDefenition.Name = "tabControl_ProcessDefenition";
            this.tabControl_ProcessDefenition.SelectedIndex = 0;
            this.tabControl_ProcessDefenition.Size = new System.Drawing.Size(1206, 762);
            this.tabControl_ProcessDefenition.TabIndex = 2;
            this.tabControl_ProcessDefenition.SelectedIndexChanged += new System.EventHandler(this.tabControl_ProcessDefenition_SelectedIndexChanged);
            // 
            // tabPageGeneralData
            // 
            this.tabPageGeneralData.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(210)))), ((int)(((byte)(241)))));
            this.tabPageGeneralData.Controls.Add(this.tableLayoutPanel_GeneralData);
            this.tabPageGeneralData.Location = new System.Drawing.Point(4, 29);
            this.tabPageGeneralData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageGeneralData.Name = "tabPageGeneralData";
            this.tabPageGeneralData.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageGeneralData.Size = new System.Drawing.Size(1198, 729);
            this.tabPageGeneralData.TabIndex = 0;
            this.tabPageGeneralData.Text = "General Data";
            // 
            // tableLayoutPanel_GeneralData
            // 
            this.tableLayoutPanel_GeneralData.ColumnCount = 4;
            this.tableLayoutPanel_GeneralData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_GeneralData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_GeneralData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_GeneralData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_GeneralData.Controls.Add(this.tableLayoutPanel_GeneralDataRight, 2, 1);
            this.tableLayoutPanel_GeneralData.Controls.Add(this.tableLayoutPanel_GeneralDataLeft, 0, 1);
            this.tableLayoutPanel_GeneralData.Controls.Add(this.tableLayoutPanel5, 1, 1);
            this.tableLayoutPanel_GeneralData.Controls.Add(this.tableLayoutPanel9, 3, 1);
            this.tableLayoutPanel_GeneralData.Controls.Add(this.btnImport, 2, 0);
            this.tableLayoutPanel_GeneralData.Controls.Add(this.btnSaveCaseAs, 3, 0);
            this.tableLayoutPanel_GeneralData.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel_GeneralData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_GeneralData.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel_GeneralData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralData.Name = "tableLayoutPanel_GeneralData";
            this.tableLayoutPanel_GeneralData.RowCount = 2;
            this.tableLayoutPanel_GeneralData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tableLayoutPanel_GeneralData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_GeneralData.Size = new System.Drawing.Size(1190, 719);
            this.tableLayoutPanel_GeneralData.TabIndex = 1;
            // 
            // tableLayoutPanel_GeneralDataRight
            // 
            this.tableLayoutPanel_GeneralDataRight.ColumnCount = 1;
            this.tableLayoutPanel_GeneralDataRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_GeneralDataRight.Controls.Add(this.grpBoxSimulationData, 0, 0);
            this.tableLayoutPanel_GeneralDataRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_GeneralDataRight.Location = new System.Drawing.Point(598, 59);
            this.tableLayoutPanel_GeneralDataRight.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralDataRight.Name = "tableLayoutPanel_GeneralDataRight";
            this.tableLayoutPanel_GeneralDataRight.RowCount = 1;
            this.tableLayoutPanel_GeneralDataRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_GeneralDataRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 655F));
            this.tableLayoutPanel_GeneralDataRight.Size = new System.Drawing.Size(289, 655);
            this.tableLayoutPanel_GeneralDataRight.TabIndex = 1;
            // 
            // grpBoxSimulationData
            // 
            this.grpBoxSimulationData.Controls.Add(this.dgrdvSimulationData);
            this.grpBoxSimulationData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBoxSimulationData.Location = new System.Drawing.Point(9, 5);
            this.grpBoxSimulationData.Margin = new System.Windows.Forms.Padding(9, 5, 9, 5);
            this.grpBoxSimulationData.Name = "grpBoxSimulationData";
            this.grpBoxSimulationData.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBoxSimulationData.Size = new System.Drawing.Size(271, 645);
            this.grpBoxSimulationData.TabIndex = 5;
            this.grpBoxSimulationData.TabStop = false;
            this.grpBoxSimulationData.Text = "Simulation Data";
            // 
            // dgrdvSimulationData
            // 
            this.dgrdvSimulationData.AllowUserToAddRows = false;
            this.dgrdvSimulationData.AllowUserToDeleteRows = false;
            this.dgrdvSimulationData.AllowUserToResizeColumns = false;
            this.dgrdvSimulationData.AllowUserToResizeRows = false;
            this.dgrdvSimulationData.BackgroundColor = System.Drawing.Color.White;
            this.dgrdvSimulationData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgrdvSimulationData.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgrdvSimulationData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdvSimulationData.ColumnHeadersVisible = false;
            this.dgrdvSimulationData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9});
            this.dgrdvSimulationData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdvSimulationData.Location = new System.Drawing.Point(4, 24);
            this.dgrdvSimulationData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdvSimulationData.Name = "dgrdvSimulationData";
            this.dgrdvSimulationData.RowHeadersVisible = false;
            this.dgrdvSimulationData.RowHeadersWidth = 62;
            this.dgrdvSimulationData.Size = new System.Drawing.Size(263, 616);
            this.dgrdvSimulationData.TabIndex = 2;
            this.dgrdvSimulationData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvSimulationData_CellValueChanged);
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn8.HeaderText = "";
            this.dataGridViewTextBoxColumn8.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn9.HeaderText = "";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // tableLayoutPanel_GeneralDataLeft
            // 
            this.tableLayoutPanel_GeneralDataLeft.ColumnCount = 1;
            this.tableLayoutPanel_GeneralDataLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_GeneralDataLeft.Controls.Add(this.grpBoxArcProcess, 0, 0);
            this.tableLayoutPanel_GeneralDataLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_GeneralDataLeft.Location = new System.Drawing.Point(4, 59);
            this.tableLayoutPanel_GeneralDataLeft.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralDataLeft.Name = "tableLayoutPanel_GeneralDataLeft";
            this.tableLayoutPanel_GeneralDataLeft.RowCount = 2;
            this.tableLayoutPanel_GeneralDataLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 58.69121F));
            this.tableLayoutPanel_GeneralDataLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 41.30879F));
            this.tableLayoutPanel_GeneralDataLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel_GeneralDataLeft.Size = new System.Drawing.Size(289, 655);
            this.tableLayoutPanel_GeneralDataLeft.TabIndex = 0;
            // 
            // grpBoxArcProcess
            // 
            this.grpBoxArcProcess.Controls.Add(this.dgrdvArcProcess);
            this.grpBoxArcProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBoxArcProcess.Location = new System.Drawing.Point(4, 5);
            this.grpBoxArcProcess.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBoxArcProcess.Name = "grpBoxArcProcess";
            this.grpBoxArcProcess.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralDataLeft.SetRowSpan(this.grpBoxArcProcess, 2);
            this.grpBoxArcProcess.Size = new System.Drawing.Size(281, 645);
            this.grpBoxArcProcess.TabIndex = 4;
            this.grpBoxArcProcess.TabStop = false;
            this.grpBoxArcProcess.Text = "Arc Process";
            // 
            // dgrdvArcProcess
            // 
            this.dgrdvArcProcess.AllowUserToAddRows = false;
            this.dgrdvArcProcess.AllowUserToDeleteRows = false;
            this.dgrdvArcProcess.AllowUserToResizeColumns = false;
            this.dgrdvArcProcess.AllowUserToResizeRows = false;
            this.dgrdvArcProcess.BackgroundColor = System.Drawing.Color.White;
            this.dgrdvArcProcess.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgrdvArcProcess.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            dataGridViewCellStyle19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrdvArcProcess.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            this.dgrdvArcProcess.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdvArcProcess.ColumnHeadersVisible = false;
            this.dgrdvArcProcess.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column5});
            this.dgrdvArcProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdvArcProcess.Location = new System.Drawing.Point(4, 24);
            this.dgrdvArcProcess.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdvArcProcess.MultiSelect = false;
            this.dgrdvArcProcess.Name = "dgrdvArcProcess";
            this.dgrdvArcProcess.RowHeadersVisible = false;
            this.dgrdvArcProcess.RowHeadersWidth = 62;
            this.dgrdvArcProcess.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgrdvArcProcess.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgrdvArcProcess.Size = new System.Drawing.Size(273, 616);
            this.dgrdvArcProcess.TabIndex = 0;
            this.dgrdvArcProcess.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvArcProcess_CellValueChanged);
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "";
            this.Column3.MinimumWidth = 8;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "";
            this.Column5.MinimumWidth = 8;
            this.Column5.Name = "Column5";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.grpBox_ObjConfig, 0, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(301, 59);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 58.89571F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 41.10429F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(289, 655);
            this.tableLayoutPanel5.TabIndex = 4;
            // 
            // grpBox_ObjConfig
            // 
            this.grpBox_ObjConfig.Controls.Add(this.dgrdvObjConfig);
            this.grpBox_ObjConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBox_ObjConfig.Location = new System.Drawing.Point(4, 5);
            this.grpBox_ObjConfig.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBox_ObjConfig.Name = "grpBox_ObjConfig";
            this.grpBox_ObjConfig.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel5.SetRowSpan(this.grpBox_ObjConfig, 2);
            this.grpBox_ObjConfig.Size = new System.Drawing.Size(281, 645);
            this.grpBox_ObjConfig.TabIndex = 3;
            this.grpBox_ObjConfig.TabStop = false;
            this.grpBox_ObjConfig.Text = "Object Configuration";
            // 
            // dgrdvObjConfig
            // 
            this.dgrdvObjConfig.AllowUserToAddRows = false;
            this.dgrdvObjConfig.AllowUserToDeleteRows = false;
            this.dgrdvObjConfig.AllowUserToResizeColumns = false;
            this.dgrdvObjConfig.AllowUserToResizeRows = false;
            this.dgrdvObjConfig.BackgroundColor = System.Drawing.Color.White;
            this.dgrdvObjConfig.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgrdvObjConfig.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgrdvObjConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdvObjConfig.ColumnHeadersVisible = false;
            this.dgrdvObjConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn7});
            this.dgrdvObjConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdvObjConfig.Location = new System.Drawing.Point(4, 24);
            this.dgrdvObjConfig.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdvObjConfig.Name = "dgrdvObjConfig";
            this.dgrdvObjConfig.RowHeadersVisible = false;
            this.dgrdvObjConfig.RowHeadersWidth = 62;
            this.dgrdvObjConfig.Size = new System.Drawing.Size(273, 616);
            this.dgrdvObjConfig.TabIndex = 1;
            this.dgrdvObjConfig.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvObjConfig_CellValueChanged);
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn6.HeaderText = "";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn7.HeaderText = "";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.ColumnCount = 1;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel9.Controls.Add(this.tableLayoutPanel10, 0, 0);
            this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel9.Location = new System.Drawing.Point(895, 59);
            this.tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 1;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel9.Size = new System.Drawing.Size(291, 655);
            this.tableLayoutPanel9.TabIndex = 9;
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.ColumnCount = 1;
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel10.Controls.Add(this.grpBox_PowerSource, 0, 1);
            this.tableLayoutPanel10.Controls.Add(this.grpBox_ToolPosition, 0, 0);
            this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel10.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            this.tableLayoutPanel10.RowCount = 2;
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 59.43061F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40.56939F));
            this.tableLayoutPanel10.Size = new System.Drawing.Size(283, 645);
            this.tableLayoutPanel10.TabIndex = 0;
            // 
            // grpBox_PowerSource
            // 
            this.grpBox_PowerSource.Controls.Add(this.tableLayoutPanel_PowerSource);
            this.grpBox_PowerSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBox_PowerSource.Location = new System.Drawing.Point(4, 388);
            this.grpBox_PowerSource.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBox_PowerSource.Name = "grpBox_PowerSource";
            this.grpBox_PowerSource.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBox_PowerSource.Size = new System.Drawing.Size(275, 252);
            this.grpBox_PowerSource.TabIndex = 8;
            this.grpBox_PowerSource.TabStop = false;
            this.grpBox_PowerSource.Text = "Power Source";
            // 
            // tableLayoutPanel_PowerSource
            // 
            this.tableLayoutPanel_PowerSource.ColumnCount = 2;
            this.tableLayoutPanel_PowerSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.90164F));
            this.tableLayoutPanel_PowerSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.09836F));
            this.tableLayoutPanel_PowerSource.Controls.Add(this.txtPowerSourceManufacturer, 1, 1);
            this.tableLayoutPanel_PowerSource.Controls.Add(this.lblPowerSourceName, 0, 0);
            this.tableLayoutPanel_PowerSource.Controls.Add(this.lblPowerSourceManufacturer, 0, 1);
            this.tableLayoutPanel_PowerSource.Controls.Add(this.txtPowerSourceName, 1, 0);
            this.tableLayoutPanel_PowerSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_PowerSource.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanel_PowerSource.Margin = new System.Windows.Forms.Padding(15);
            this.tableLayoutPanel_PowerSource.Name = "tableLayoutPanel_PowerSource";
            this.tableLayoutPanel_PowerSource.RowCount = 2;
            this.tableLayoutPanel_PowerSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.51656F));
            this.tableLayoutPanel_PowerSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 77.48344F));
            this.tableLayoutPanel_PowerSource.Size = new System.Drawing.Size(267, 223);
            this.tableLayoutPanel_PowerSource.TabIndex = 0;
            // 
            // txtPowerSourceManufacturer
            // 
            this.txtPowerSourceManufacturer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPowerSourceManufacturer.Location = new System.Drawing.Point(126, 55);
            this.txtPowerSourceManufacturer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtPowerSourceManufacturer.Name = "txtPowerSourceManufacturer";
            this.txtPowerSourceManufacturer.Size = new System.Drawing.Size(137, 26);
            this.txtPowerSourceManufacturer.TabIndex = 7;
            this.txtPowerSourceManufacturer.Text = "Unknown";
            this.txtPowerSourceManufacturer.TextChanged += new System.EventHandler(this.txtPowerSourceName_TextChanged);
            // 
            // lblPowerSourceName
            // 
            this.lblPowerSourceName.AutoSize = true;
            this.lblPowerSourceName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPowerSourceName.Location = new System.Drawing.Point(15, 0);
            this.lblPowerSourceName.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.lblPowerSourceName.Name = "lblPowerSourceName";
            this.lblPowerSourceName.Size = new System.Drawing.Size(92, 50);
            this.lblPowerSourceName.TabIndex = 0;
            this.lblPowerSourceName.Text = "Name";
            // 
            // lblPowerSourceManufacturer
            // 
            this.lblPowerSourceManufacturer.AutoSize = true;
            this.lblPowerSourceManufacturer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPowerSourceManufacturer.Location = new System.Drawing.Point(4, 50);
            this.lblPowerSourceManufacturer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPowerSourceManufacturer.Name = "lblPowerSourceManufacturer";
            this.lblPowerSourceManufacturer.Size = new System.Drawing.Size(114, 173);
            this.lblPowerSourceManufacturer.TabIndex = 1;
            this.lblPowerSourceManufacturer.Text = "Manufacturer";
            // 
            // txtPowerSourceName
            // 
            this.txtPowerSourceName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPowerSourceName.Location = new System.Drawing.Point(126, 5);
            this.txtPowerSourceName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtPowerSourceName.Name = "txtPowerSourceName";
            this.txtPowerSourceName.Size = new System.Drawing.Size(137, 26);
            this.txtPowerSourceName.TabIndex = 6;
            this.txtPowerSourceName.Text = "Unknown";
            this.txtPowerSourceName.TextChanged += new System.EventHandler(this.txtPowerSourceName_TextChanged);
            // 
            // grpBox_ToolPosition
            // 
            this.grpBox_ToolPosition.Controls.Add(this.TblLytPnl_ToolPosition);
            this.grpBox_ToolPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBox_ToolPosition.Location = new System.Drawing.Point(4, 5);
            this.grpBox_ToolPosition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBox_ToolPosition.Name = "grpBox_ToolPosition";
            this.grpBox_ToolPosition.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBox_ToolPosition.Size = new System.Drawing.Size(275, 373);
            this.grpBox_ToolPosition.TabIndex = 9;
            this.grpBox_ToolPosition.TabStop = false;
            this.grpBox_ToolPosition.Text = "Tool Position";
            // 
            // TblLytPnl_ToolPosition
            // 
            this.TblLytPnl_ToolPosition.ColumnCount = 1;
            this.TblLytPnl_ToolPosition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TblLytPnl_ToolPosition.Controls.Add(this.tableLayoutPanel3, 0, 3);
            this.TblLytPnl_ToolPosition.Controls.Add(this.tableLayoutPanel_Child_ToolPosition, 0, 2);
            this.TblLytPnl_ToolPosition.Controls.Add(this.panelToolPositionTorch, 0, 1);
            this.TblLytPnl_ToolPosition.Controls.Add(this.comboBox_ToolPositionOptions, 0, 0);
            this.TblLytPnl_ToolPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TblLytPnl_ToolPosition.Location = new System.Drawing.Point(4, 24);
            this.TblLytPnl_ToolPosition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TblLytPnl_ToolPosition.Name = "TblLytPnl_ToolPosition";
            this.TblLytPnl_ToolPosition.RowCount = 4;
            this.TblLytPnl_ToolPosition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.36842F));
            this.TblLytPnl_ToolPosition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 34.21053F));
            this.TblLytPnl_ToolPosition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.12389F));
            this.TblLytPnl_ToolPosition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 21.68142F));
            this.TblLytPnl_ToolPosition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.TblLytPnl_ToolPosition.Size = new System.Drawing.Size(267, 344);
            this.TblLytPnl_ToolPosition.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.Controls.Add(this.numericUpDown_Torch);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(4, 273);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(259, 66);
            this.tableLayoutPanel3.TabIndex = 9;
            // 
            // numericUpDown_Torch
            // 
            this.numericUpDown_Torch.AccessibleName = "Stickout/Offset";
            this.numericUpDown_Torch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown_Torch.ErrorProviderControl = null;
            this.numericUpDown_Torch.ExpressionErrorString = "Bad Expression";
            this.numericUpDown_Torch.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.None;
            this.numericUpDown_Torch.LabelText = "Stickout/Offset";
            this.numericUpDown_Torch.Location = new System.Drawing.Point(4, 5);
            this.numericUpDown_Torch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numericUpDown_Torch.MaxValueErrorString = "Value exceeds maximum";
            this.numericUpDown_Torch.MinValueErrorString = "Value is below minimum";
            this.numericUpDown_Torch.Name = "numericUpDown_Torch";
            this.numericUpDown_Torch.NumTextBoxes = 3;
            this.numericUpDown_Torch.ReadOnly = false;
            this.numericUpDown_Torch.ShowLabel = true;
            this.numericUpDown_Torch.Size = new System.Drawing.Size(251, 47);
            this.numericUpDown_Torch.TabIndex = 3;
            this.numericUpDown_Torch.Text = "numericTextBoxArray1";
            this.numericUpDown_Torch.VerticalLayout = false;
            this.numericUpDown_Torch.ValueChanged += new System.EventHandler(this.numericUpDown_Offset_ValueChanged_1);
            // 
            // tableLayoutPanel_Child_ToolPosition
            // 
            this.tableLayoutPanel_Child_ToolPosition.ColumnCount = 1;
            this.tableLayoutPanel_Child_ToolPosition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Child_ToolPosition.Controls.Add(this.numericUpDown_Angle);
            this.tableLayoutPanel_Child_ToolPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Child_ToolPosition.Location = new System.Drawing.Point(4, 198);
            this.tableLayoutPanel_Child_ToolPosition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_Child_ToolPosition.Name = "tableLayoutPanel_Child_ToolPosition";
            this.tableLayoutPanel_Child_ToolPosition.RowCount = 1;
            this.tableLayoutPanel_Child_ToolPosition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Child_ToolPosition.Size = new System.Drawing.Size(259, 65);
            this.tableLayoutPanel_Child_ToolPosition.TabIndex = 5;
            // 
            // numericUpDown_Angle
            // 
            this.numericUpDown_Angle.AccessibleName = "Angle X,Y,Z";
            this.numericUpDown_Angle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown_Angle.ErrorProviderControl = null;
            this.numericUpDown_Angle.ExpressionErrorString = "Bad Expression";
            this.numericUpDown_Angle.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Angle;
            this.numericUpDown_Angle.LabelText = "Angle X,Y,Z";
            this.numericUpDown_Angle.Location = new System.Drawing.Point(4, 5);
            this.numericUpDown_Angle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numericUpDown_Angle.MaxValueErrorString = "Value exceeds maximum";
            this.numericUpDown_Angle.MinValueErrorString = "Value is below minimum";
            this.numericUpDown_Angle.Name = "numericUpDown_Angle";
            this.numericUpDown_Angle.NumTextBoxes = 3;
            this.numericUpDown_Angle.ReadOnly = false;
            this.numericUpDown_Angle.ShowLabel = true;
            this.numericUpDown_Angle.Size = new System.Drawing.Size(251, 47);
            this.numericUpDown_Angle.TabIndex = 5;
            this.numericUpDown_Angle.Text = "numericTextBoxArray1";
            this.numericUpDown_Angle.VerticalLayout = false;
            this.numericUpDown_Angle.ValueChanged += new System.EventHandler(this.numericUpDown_Offset_ValueChanged_1);
            // 
            // panelToolPositionTorch
            // 
            this.panelToolPositionTorch.Controls.Add(this.tableLayoutPanel_ToolOffset);
            this.panelToolPositionTorch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelToolPositionTorch.Location = new System.Drawing.Point(4, 81);
            this.panelToolPositionTorch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelToolPositionTorch.Name = "panelToolPositionTorch";
            this.panelToolPositionTorch.Size = new System.Drawing.Size(259, 107);
            this.panelToolPositionTorch.TabIndex = 6;
            // 
            // tableLayoutPanel_ToolOffset
            // 
            this.tableLayoutPanel_ToolOffset.ColumnCount = 1;
            this.tableLayoutPanel_ToolOffset.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_ToolOffset.Controls.Add(this.tableLayoutPanel1_Child_ToolPositionAngle, 0, 0);
            this.tableLayoutPanel_ToolOffset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_ToolOffset.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_ToolOffset.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_ToolOffset.Name = "tableLayoutPanel_ToolOffset";
            this.tableLayoutPanel_ToolOffset.RowCount = 1;
            this.tableLayoutPanel_ToolOffset.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_ToolOffset.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanel_ToolOffset.Size = new System.Drawing.Size(259, 107);
            this.tableLayoutPanel_ToolOffset.TabIndex = 11;
            // 
            // tableLayoutPanel1_Child_ToolPositionAngle
            // 
            this.tableLayoutPanel1_Child_ToolPositionAngle.ColumnCount = 1;
            this.tableLayoutPanel1_Child_ToolPositionAngle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1_Child_ToolPositionAngle.Controls.Add(this.numericUpDown_Offset, 0, 0);
            this.tableLayoutPanel1_Child_ToolPositionAngle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1_Child_ToolPositionAngle.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel1_Child_ToolPositionAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1_Child_ToolPositionAngle.Name = "tableLayoutPanel1_Child_ToolPositionAngle";
            this.tableLayoutPanel1_Child_ToolPositionAngle.RowCount = 1;
            this.tableLayoutPanel1_Child_ToolPositionAngle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1_Child_ToolPositionAngle.Size = new System.Drawing.Size(251, 97);
            this.tableLayoutPanel1_Child_ToolPositionAngle.TabIndex = 9;
            // 
            // numericUpDown_Offset
            // 
            this.numericUpDown_Offset.AccessibleName = "Offset X,Y,Z";
            this.numericUpDown_Offset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown_Offset.ErrorProviderControl = null;
            this.numericUpDown_Offset.ExpressionErrorString = "Bad Expression";
            this.numericUpDown_Offset.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.None;
            this.numericUpDown_Offset.LabelText = "Offset X,Y,Z";
            this.numericUpDown_Offset.Location = new System.Drawing.Point(4, 5);
            this.numericUpDown_Offset.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numericUpDown_Offset.MaxValueErrorString = "Value exceeds maximum";
            this.numericUpDown_Offset.MinValueErrorString = "Value is below minimum";
            this.numericUpDown_Offset.Name = "numericUpDown_Offset";
            this.numericUpDown_Offset.NumTextBoxes = 3;
            this.numericUpDown_Offset.ReadOnly = false;
            this.numericUpDown_Offset.ShowLabel = true;
            this.numericUpDown_Offset.Size = new System.Drawing.Size(243, 47);
            this.numericUpDown_Offset.TabIndex = 4;
            this.numericUpDown_Offset.Text = "numericTextBoxArray1";
            this.numericUpDown_Offset.VerticalLayout = false;
            this.numericUpDown_Offset.ValueChanged += new System.EventHandler(this.numericUpDown_Offset_ValueChanged_1);
            // 
            // comboBox_ToolPositionOptions
            // 
            this.comboBox_ToolPositionOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox_ToolPositionOptions.FormattingEnabled = true;
            this.comboBox_ToolPositionOptions.Location = new System.Drawing.Point(15, 15);
            this.comboBox_ToolPositionOptions.Margin = new System.Windows.Forms.Padding(15);
            this.comboBox_ToolPositionOptions.Name = "comboBox_ToolPositionOptions";
            this.comboBox_ToolPositionOptions.Size = new System.Drawing.Size(237, 28);
            this.comboBox_ToolPositionOptions.TabIndex = 3;
            this.comboBox_ToolPositionOptions.Text = "Position in Target Reference";
            this.comboBox_ToolPositionOptions.SelectedIndexChanged += new System.EventHandler(this.comboBox_ToolPositionOptions_SelectedIndexChanged);
            // 
            // btnImport
            // 
            this.btnImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnImport.Location = new System.Drawing.Point(598, 5);
            this.btnImport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(289, 44);
            this.btnImport.TabIndex = 10;
            this.btnImport.TabStop = false;
            this.btnImport.Text = "Import Case";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnSaveCaseAs
            // 
            this.btnSaveCaseAs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSaveCaseAs.Location = new System.Drawing.Point(895, 5);
            this.btnSaveCaseAs.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSaveCaseAs.Name = "btnSaveCaseAs";
            this.btnSaveCaseAs.Size = new System.Drawing.Size(291, 44);
            this.btnSaveCaseAs.TabIndex = 11;
            this.btnSaveCaseAs.TabStop = false;
            this.btnSaveCaseAs.Text = "Export Case ";
            this.btnSaveCaseAs.UseVisualStyleBackColor = true;
            this.btnSaveCaseAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel_GeneralData.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.97436F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 71.02564F));
            this.tableLayoutPanel2.Controls.Add(this.lblVirtualArcCases, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblCaseName, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(585, 43);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // lblVirtualArcCases
            // 
            this.lblVirtualArcCases.AutoSize = true;
            this.lblVirtualArcCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVirtualArcCases.Location = new System.Drawing.Point(4, 0);
            this.lblVirtualArcCases.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblVirtualArcCases.Name = "lblVirtualArcCases";
            this.lblVirtualArcCases.Size = new System.Drawing.Size(161, 43);
            this.lblVirtualArcCases.TabIndex = 4;
            this.lblVirtualArcCases.Text = "VirtualArc Cases";
            this.lblVirtualArcCases.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCaseName
            // 
            this.lblCaseName.AutoSize = true;
            this.lblCaseName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCaseName.Location = new System.Drawing.Point(173, 0);
            this.lblCaseName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCaseName.Name = "lblCaseName";
            this.lblCaseName.Size = new System.Drawing.Size(408, 43);
            this.lblCaseName.TabIndex = 5;
            this.lblCaseName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageProcessData
            // 
            this.tabPageProcessData.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(210)))), ((int)(((byte)(241)))));
            this.tabPageProcessData.Controls.Add(this.tableLayoutPanel_ProcessData);
            this.tabPageProcessData.Location = new System.Drawing.Point(4, 29);
            this.tabPageProcessData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageProcessData.Name = "tabPageProcessData";
            this.tabPageProcessData.Size = new System.Drawing.Size(1198, 729);
            this.tabPageProcessData.TabIndex = 2;
            this.tabPageProcessData.Text = "Process ";
            // 
            // tableLayoutPanel_ProcessData
            // 
            this.tableLayoutPanel_ProcessData.ColumnCount = 2;
            this.tableLayoutPanel_ProcessData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 46.3171F));
            this.tableLayoutPanel_ProcessData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 53.6829F));
            this.tableLayoutPanel_ProcessData.Controls.Add(this.groupBox1, 1, 1);
            this.tableLayoutPanel_ProcessData.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel_ProcessData.Controls.Add(this.tableLayoutPanel14, 1, 0);
            this.tableLayoutPanel_ProcessData.Controls.Add(this.tableLayoutPanel6, 0, 0);
            this.tableLayoutPanel_ProcessData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_ProcessData.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_ProcessData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_ProcessData.Name = "tableLayoutPanel_ProcessData";
            this.tableLayoutPanel_ProcessData.RowCount = 2;
            this.tableLayoutPanel_ProcessData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.tableLayoutPanel_ProcessData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_ProcessData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel_ProcessData.Size = new System.Drawing.Size(1198, 729);
            this.tableLayoutPanel_ProcessData.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel7);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(558, 83);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 6, 4, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(636, 638);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Process Data";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel8, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.dgrvProcessData, 0, 1);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 2;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(628, 609);
            this.tableLayoutPanel7.TabIndex = 0;
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.ColumnCount = 2;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel8.Controls.Add(this.lblProcessDataType, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.lblProcessDataName, 1, 0);
            this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel8.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel8.Size = new System.Drawing.Size(620, 39);
            this.tableLayoutPanel8.TabIndex = 6;
            // 
            // lblProcessDataType
            // 
            this.lblProcessDataType.AutoSize = true;
            this.lblProcessDataType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcessDataType.Location = new System.Drawing.Point(4, 0);
            this.lblProcessDataType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblProcessDataType.Name = "lblProcessDataType";
            this.lblProcessDataType.Size = new System.Drawing.Size(302, 39);
            this.lblProcessDataType.TabIndex = 2;
            this.lblProcessDataType.Text = "Process Data";
            // 
            // lblProcessDataName
            // 
            this.lblProcessDataName.AutoSize = true;
            this.lblProcessDataName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcessDataName.Location = new System.Drawing.Point(314, 0);
            this.lblProcessDataName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblProcessDataName.Name = "lblProcessDataName";
            this.lblProcessDataName.Size = new System.Drawing.Size(302, 39);
            this.lblProcessDataName.TabIndex = 1;
            this.lblProcessDataName.Text = "Not Applicable";
            // 
            // dgrvProcessData
            // 
            this.dgrvProcessData.AllowUserToAddRows = false;
            this.dgrvProcessData.AllowUserToDeleteRows = false;
            this.dgrvProcessData.AllowUserToResizeColumns = false;
            this.dgrvProcessData.AllowUserToResizeRows = false;
            this.dgrvProcessData.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrvProcessData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle20;
            this.dgrvProcessData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrvProcessData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn4});
            this.dgrvProcessData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrvProcessData.Location = new System.Drawing.Point(4, 54);
            this.dgrvProcessData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrvProcessData.Name = "dgrvProcessData";
            this.dgrvProcessData.RowHeadersWidth = 62;
            this.dgrvProcessData.Size = new System.Drawing.Size(620, 550);
            this.dgrvProcessData.TabIndex = 5;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Arguments/Prameters";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 200;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Station Value";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Controller value";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 150;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox_ProcessInstruction, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 82);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 652F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(546, 642);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // groupBox_ProcessInstruction
            // 
            this.groupBox_ProcessInstruction.Controls.Add(this.tableLayoutPanel_ProcessDataRight);
            this.groupBox_ProcessInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_ProcessInstruction.Location = new System.Drawing.Point(4, 5);
            this.groupBox_ProcessInstruction.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox_ProcessInstruction.Name = "groupBox_ProcessInstruction";
            this.groupBox_ProcessInstruction.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox_ProcessInstruction.Size = new System.Drawing.Size(538, 632);
            this.groupBox_ProcessInstruction.TabIndex = 2;
            this.groupBox_ProcessInstruction.TabStop = false;
            this.groupBox_ProcessInstruction.Text = "Process Instruction";
            // 
            // tableLayoutPanel_ProcessDataRight
            // 
            this.tableLayoutPanel_ProcessDataRight.ColumnCount = 4;
            this.tableLayoutPanel_ProcessDataRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanel_ProcessDataRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.64286F));
            this.tableLayoutPanel_ProcessDataRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.36531F));
            this.tableLayoutPanel_ProcessDataRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.15129F));
            this.tableLayoutPanel_ProcessDataRight.Controls.Add(this.dgrdvProcessInstructions, 0, 1);
            this.tableLayoutPanel_ProcessDataRight.Controls.Add(this.cboInstructionName, 0, 0);
            this.tableLayoutPanel_ProcessDataRight.Controls.Add(this.cboRSProcessDefenitions, 3, 0);
            this.tableLayoutPanel_ProcessDataRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_ProcessDataRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel_ProcessDataRight.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanel_ProcessDataRight.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_ProcessDataRight.Name = "tableLayoutPanel_ProcessDataRight";
            this.tableLayoutPanel_ProcessDataRight.RowCount = 2;
            this.tableLayoutPanel_ProcessDataRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel_ProcessDataRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_ProcessDataRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel_ProcessDataRight.Size = new System.Drawing.Size(530, 603);
            this.tableLayoutPanel_ProcessDataRight.TabIndex = 3;
            // 
            // dgrdvProcessInstructions
            // 
            this.dgrdvProcessInstructions.AllowUserToAddRows = false;
            this.dgrdvProcessInstructions.AllowUserToDeleteRows = false;
            this.dgrdvProcessInstructions.AllowUserToResizeColumns = false;
            this.dgrdvProcessInstructions.AllowUserToResizeRows = false;
            this.dgrdvProcessInstructions.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.BackColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle21.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle21.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle21.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrdvProcessInstructions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle21;
            this.dgrdvProcessInstructions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdvProcessInstructions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn_ParamName,
            this.dataGridViewTextBoxColumn_InstrName,
            this.dataGridViewTextBoxColumn_Btn});
            this.tableLayoutPanel_ProcessDataRight.SetColumnSpan(this.dgrdvProcessInstructions, 4);
            this.dgrdvProcessInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdvProcessInstructions.Location = new System.Drawing.Point(4, 51);
            this.dgrdvProcessInstructions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdvProcessInstructions.Name = "dgrdvProcessInstructions";
            this.dgrdvProcessInstructions.RowHeadersWidth = 62;
            this.dgrdvProcessInstructions.Size = new System.Drawing.Size(522, 547);
            this.dgrdvProcessInstructions.TabIndex = 0;
            this.dgrdvProcessInstructions.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvProcessInstructions_CellContentDoubleClick);
            this.dgrdvProcessInstructions.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvProcessInstructions_CellEnter);
            this.dgrdvProcessInstructions.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvProcessInstructions_CellValueChanged);
            this.dgrdvProcessInstructions.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgrdvProcessInstructions_CurrentCellDirtyStateChanged);
            this.dgrdvProcessInstructions.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgrdvProcessInstructions_DataError);
            this.dgrdvProcessInstructions.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgrdvProcessInstructions_EditingControlShowing);
            this.dgrdvProcessInstructions.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgrdvProcessInstructions_RowHeaderMouseClick);
            // 
            // dataGridViewTextBoxColumn_ParamName
            // 
            this.dataGridViewTextBoxColumn_ParamName.Frozen = true;
            this.dataGridViewTextBoxColumn_ParamName.HeaderText = "Parameter Name";
            this.dataGridViewTextBoxColumn_ParamName.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn_ParamName.Name = "dataGridViewTextBoxColumn_ParamName";
            this.dataGridViewTextBoxColumn_ParamName.ReadOnly = true;
            this.dataGridViewTextBoxColumn_ParamName.Width = 190;
            // 
            // dataGridViewTextBoxColumn_InstrName
            // 
            this.dataGridViewTextBoxColumn_InstrName.HeaderText = "Values";
            this.dataGridViewTextBoxColumn_InstrName.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn_InstrName.Name = "dataGridViewTextBoxColumn_InstrName";
            this.dataGridViewTextBoxColumn_InstrName.Width = 190;
            // 
            // dataGridViewTextBoxColumn_Btn
            // 
            this.dataGridViewTextBoxColumn_Btn.HeaderText = "";
            this.dataGridViewTextBoxColumn_Btn.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn_Btn.Name = "dataGridViewTextBoxColumn_Btn";
            this.dataGridViewTextBoxColumn_Btn.ReadOnly = true;
            this.dataGridViewTextBoxColumn_Btn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn_Btn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn_Btn.Width = 20;
            // 
            // cboInstructionName
            // 
            this.tableLayoutPanel_ProcessDataRight.SetColumnSpan(this.cboInstructionName, 2);
            this.cboInstructionName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboInstructionName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInstructionName.FormattingEnabled = true;
            this.cboInstructionName.Location = new System.Drawing.Point(4, 5);
            this.cboInstructionName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboInstructionName.Name = "cboInstructionName";
            this.cboInstructionName.Size = new System.Drawing.Size(334, 28);
            this.cboInstructionName.TabIndex = 11;
            this.cboInstructionName.SelectedIndexChanged += new System.EventHandler(this.cboInstructionName_SelectedIndexChanged);
            // 
            // cboRSProcessDefenitions
            // 
            this.cboRSProcessDefenitions.FormattingEnabled = true;
            this.cboRSProcessDefenitions.Items.AddRange(new object[] {
            "Process Defenitions_Move"});
            this.cboRSProcessDefenitions.Location = new System.Drawing.Point(443, 5);
            this.cboRSProcessDefenitions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboRSProcessDefenitions.Name = "cboRSProcessDefenitions";
            this.cboRSProcessDefenitions.Size = new System.Drawing.Size(64, 28);
            this.cboRSProcessDefenitions.TabIndex = 9;
            this.cboRSProcessDefenitions.Visible = false;
            this.cboRSProcessDefenitions.SelectedIndexChanged += new System.EventHandler(this.cboRSProcessDefenitions_SelectedIndexChanged_1);
            // 
            // tableLayoutPanel14
            // 
            this.tableLayoutPanel14.ColumnCount = 2;
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel14.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel14.Controls.Add(this.txtDescription, 1, 0);
            this.tableLayoutPanel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel14.Location = new System.Drawing.Point(558, 5);
            this.tableLayoutPanel14.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel14.Name = "tableLayoutPanel14";
            this.tableLayoutPanel14.RowCount = 1;
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel14.Size = new System.Drawing.Size(636, 67);
            this.tableLayoutPanel14.TabIndex = 18;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(4, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 67);
            this.label1.TabIndex = 0;
            this.label1.Text = "Description :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDescription
            // 
            this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDescription.Location = new System.Drawing.Point(110, 8);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(0, 8, 4, 5);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(522, 54);
            this.txtDescription.TabIndex = 18;
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 202F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Controls.Add(this.lblProcessDefenitions, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.lblProcessDefenitionsName, 0, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(546, 67);
            this.tableLayoutPanel6.TabIndex = 20;
            // 
            // lblProcessDefenitions
            // 
            this.lblProcessDefenitions.AutoSize = true;
            this.lblProcessDefenitions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcessDefenitions.Location = new System.Drawing.Point(202, 8);
            this.lblProcessDefenitions.Margin = new System.Windows.Forms.Padding(0, 8, 4, 0);
            this.lblProcessDefenitions.Name = "lblProcessDefenitions";
            this.lblProcessDefenitions.Size = new System.Drawing.Size(340, 59);
            this.lblProcessDefenitions.TabIndex = 18;
            this.lblProcessDefenitions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProcessDefenitionsName
            // 
            this.lblProcessDefenitionsName.AutoSize = true;
            this.lblProcessDefenitionsName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcessDefenitionsName.Location = new System.Drawing.Point(4, 8);
            this.lblProcessDefenitionsName.Margin = new System.Windows.Forms.Padding(4, 8, 4, 0);
            this.lblProcessDefenitionsName.Name = "lblProcessDefenitionsName";
            this.lblProcessDefenitionsName.Size = new System.Drawing.Size(194, 59);
            this.lblProcessDefenitionsName.TabIndex = 17;
            this.lblProcessDefenitionsName.Text = "Process Definition Name : ";
            this.lblProcessDefenitionsName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPage_GeneralInstructions
            // 
            this.tabPage_GeneralInstructions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(210)))), ((int)(((byte)(241)))));
            this.tabPage_GeneralInstructions.Controls.Add(this.tableLayoutPanel_GeneralInstructions);
            this.tabPage_GeneralInstructions.Location = new System.Drawing.Point(4, 29);
            this.tabPage_GeneralInstructions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPage_GeneralInstructions.Name = "tabPage_GeneralInstructions";
            this.tabPage_GeneralInstructions.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPage_GeneralInstructions.Size = new System.Drawing.Size(1198, 729);
            this.tabPage_GeneralInstructions.TabIndex = 4;
            this.tabPage_GeneralInstructions.Text = "General Instructions";
            // 
            // tableLayoutPanel_GeneralInstructions
            // 
            this.tableLayoutPanel_GeneralInstructions.ColumnCount = 2;
            this.tableLayoutPanel_GeneralInstructions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_GeneralInstructions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_GeneralInstructions.Controls.Add(this.grpBoxApproachDepart, 0, 0);
            this.tableLayoutPanel_GeneralInstructions.Controls.Add(this.m_grInstructionsAfter, 0, 1);
            this.tableLayoutPanel_GeneralInstructions.Controls.Add(this.groupBox2, 1, 0);
            this.tableLayoutPanel_GeneralInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_GeneralInstructions.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel_GeneralInstructions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralInstructions.Name = "tableLayoutPanel_GeneralInstructions";
            this.tableLayoutPanel_GeneralInstructions.RowCount = 2;
            this.tableLayoutPanel_GeneralInstructions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_GeneralInstructions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 235F));
            this.tableLayoutPanel_GeneralInstructions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel_GeneralInstructions.Size = new System.Drawing.Size(1190, 719);
            this.tableLayoutPanel_GeneralInstructions.TabIndex = 2;
            // 
            // grpBoxApproachDepart
            // 
            this.grpBoxApproachDepart.Controls.Add(this.tableLayoutPanelApproachOutermost);
            this.grpBoxApproachDepart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBoxApproachDepart.Location = new System.Drawing.Point(8, 8);
            this.grpBoxApproachDepart.Margin = new System.Windows.Forms.Padding(8);
            this.grpBoxApproachDepart.Name = "grpBoxApproachDepart";
            this.grpBoxApproachDepart.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpBoxApproachDepart.Size = new System.Drawing.Size(579, 468);
            this.grpBoxApproachDepart.TabIndex = 10;
            this.grpBoxApproachDepart.TabStop = false;
            this.grpBoxApproachDepart.Text = "Approach";
            // 
            // tableLayoutPanelApproachOutermost
            // 
            this.tableLayoutPanelApproachOutermost.ColumnCount = 1;
            this.tableLayoutPanelApproachOutermost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelApproachOutermost.Controls.Add(this.tableLayoutPanel_GeneralInstructionsLeft_Child, 0, 1);
            this.tableLayoutPanelApproachOutermost.Controls.Add(this.chkBoxAddApproach, 0, 0);
            this.tableLayoutPanelApproachOutermost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelApproachOutermost.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanelApproachOutermost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanelApproachOutermost.Name = "tableLayoutPanelApproachOutermost";
            this.tableLayoutPanelApproachOutermost.RowCount = 2;
            this.tableLayoutPanelApproachOutermost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.230769F));
            this.tableLayoutPanelApproachOutermost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90.76923F));
            this.tableLayoutPanelApproachOutermost.Size = new System.Drawing.Size(571, 439);
            this.tableLayoutPanelApproachOutermost.TabIndex = 3;
            // 
            // tableLayoutPanel_GeneralInstructionsLeft_Child
            // 
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.ColumnCount = 1;
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Controls.Add(this.numericUpDown_ApproachOffset, 0, 1);
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Controls.Add(this.tableLayoutPanel12, 0, 0);
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Controls.Add(this.dgrdvGeneralInstructions, 0, 2);
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Location = new System.Drawing.Point(4, 45);
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Name = "tableLayoutPanel_GeneralInstructionsLeft_Child";
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.RowCount = 3;
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.17004F));
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.21862F));
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 67.61134F));
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.Size = new System.Drawing.Size(563, 389);
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.TabIndex = 2;
            // 
            // numericUpDown_ApproachOffset
            // 
            this.numericUpDown_ApproachOffset.AccessibleName = "Offset X,Y,Z";
            this.numericUpDown_ApproachOffset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown_ApproachOffset.ErrorProviderControl = null;
            this.numericUpDown_ApproachOffset.ExpressionErrorString = "Bad Expression";
            this.numericUpDown_ApproachOffset.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.None;
            this.numericUpDown_ApproachOffset.LabelText = "Offset X,Y,Z";
            this.numericUpDown_ApproachOffset.Location = new System.Drawing.Point(4, 60);
            this.numericUpDown_ApproachOffset.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numericUpDown_ApproachOffset.MaxValueErrorString = "Value exceeds maximum";
            this.numericUpDown_ApproachOffset.MinValueErrorString = "Value is below minimum";
            this.numericUpDown_ApproachOffset.Name = "numericUpDown_ApproachOffset";
            this.numericUpDown_ApproachOffset.NumTextBoxes = 3;
            this.numericUpDown_ApproachOffset.ReadOnly = false;
            this.numericUpDown_ApproachOffset.ShowLabel = true;
            this.numericUpDown_ApproachOffset.Size = new System.Drawing.Size(555, 47);
            this.numericUpDown_ApproachOffset.TabIndex = 0;
            this.numericUpDown_ApproachOffset.Text = "numericTextBoxArray1";
            this.numericUpDown_ApproachOffset.VerticalLayout = false;
            this.numericUpDown_ApproachOffset.ValueChanged += new System.EventHandler(this.numericUpDown_Offset_ValueChanged_1);
            // 
            // tableLayoutPanel12
            // 
            this.tableLayoutPanel12.ColumnCount = 2;
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.87097F));
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.12904F));
            this.tableLayoutPanel12.Controls.Add(this.cboGeneralInstructionNames, 1, 0);
            this.tableLayoutPanel12.Controls.Add(this.lblApproachInstruction, 0, 0);
            this.tableLayoutPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel12.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel12.Name = "tableLayoutPanel12";
            this.tableLayoutPanel12.RowCount = 1;
            this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel12.Size = new System.Drawing.Size(555, 45);
            this.tableLayoutPanel12.TabIndex = 7;
            // 
            // cboGeneralInstructionNames
            // 
            this.cboGeneralInstructionNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboGeneralInstructionNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGeneralInstructionNames.FormattingEnabled = true;
            this.cboGeneralInstructionNames.Items.AddRange(new object[] {
            "Process Defenitions_Move"});
            this.cboGeneralInstructionNames.Location = new System.Drawing.Point(191, 5);
            this.cboGeneralInstructionNames.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboGeneralInstructionNames.Name = "cboGeneralInstructionNames";
            this.cboGeneralInstructionNames.Size = new System.Drawing.Size(360, 28);
            this.cboGeneralInstructionNames.TabIndex = 1;
            this.cboGeneralInstructionNames.SelectedIndexChanged += new System.EventHandler(this.cboGeneralInstructionNames_SelectedIndexChanged);
            this.cboGeneralInstructionNames.SelectedValueChanged += new System.EventHandler(this.cboGeneralInstructionNames_SelectedValueChanged);
            // 
            // lblApproachInstruction
            // 
            this.lblApproachInstruction.AutoSize = true;
            this.lblApproachInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblApproachInstruction.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblApproachInstruction.Location = new System.Drawing.Point(4, 5);
            this.lblApproachInstruction.Margin = new System.Windows.Forms.Padding(4, 5, 4, 0);
            this.lblApproachInstruction.Name = "lblApproachInstruction";
            this.lblApproachInstruction.Size = new System.Drawing.Size(179, 40);
            this.lblApproachInstruction.TabIndex = 11;
            this.lblApproachInstruction.Text = "Approach Instruction ";
            // 
            // dgrdvGeneralInstructions
            // 
            this.dgrdvGeneralInstructions.AllowUserToAddRows = false;
            this.dgrdvGeneralInstructions.AllowUserToDeleteRows = false;
            this.dgrdvGeneralInstructions.AllowUserToResizeColumns = false;
            this.dgrdvGeneralInstructions.AllowUserToResizeRows = false;
            this.dgrdvGeneralInstructions.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle22.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle22.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle22.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle22.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle22.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrdvGeneralInstructions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle22;
            this.dgrdvGeneralInstructions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdvGeneralInstructions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn_ParameterName,
            this.dataGridViewTextBoxColumn_GenaralInstr});
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle23.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle23.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle23.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle23.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgrdvGeneralInstructions.DefaultCellStyle = dataGridViewCellStyle23;
            this.dgrdvGeneralInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdvGeneralInstructions.Location = new System.Drawing.Point(4, 130);
            this.dgrdvGeneralInstructions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdvGeneralInstructions.Name = "dgrdvGeneralInstructions";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrdvGeneralInstructions.RowHeadersDefaultCellStyle = dataGridViewCellStyle18;
            this.dgrdvGeneralInstructions.RowHeadersWidth = 62;
            this.dgrdvGeneralInstructions.Size = new System.Drawing.Size(555, 254);
            this.dgrdvGeneralInstructions.TabIndex = 0;
            this.dgrdvGeneralInstructions.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvGeneralInstructions_CellClick);
            this.dgrdvGeneralInstructions.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvGeneralInstructions_CellEnter);
            this.dgrdvGeneralInstructions.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvGeneralInstructions_CellValueChanged);
            this.dgrdvGeneralInstructions.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgrdvGeneralInstructions_CurrentCellDirtyStateChanged);
            this.dgrdvGeneralInstructions.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgrdvGeneralInstructions_DataError);
            this.dgrdvGeneralInstructions.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgrdvGeneralInstructions_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn_ParameterName
            // 
            this.dataGridViewTextBoxColumn_ParameterName.Frozen = true;
            this.dataGridViewTextBoxColumn_ParameterName.HeaderText = "Parameter Name";
            this.dataGridViewTextBoxColumn_ParameterName.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn_ParameterName.Name = "dataGridViewTextBoxColumn_ParameterName";
            this.dataGridViewTextBoxColumn_ParameterName.ReadOnly = true;
            this.dataGridViewTextBoxColumn_ParameterName.Width = 184;
            // 
            // dataGridViewTextBoxColumn_GenaralInstr
            // 
            this.dataGridViewTextBoxColumn_GenaralInstr.HeaderText = "Values";
            this.dataGridViewTextBoxColumn_GenaralInstr.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn_GenaralInstr.Name = "dataGridViewTextBoxColumn_GenaralInstr";
            this.dataGridViewTextBoxColumn_GenaralInstr.Width = 184;
            // 
            // chkBoxAddApproach
            // 
            this.chkBoxAddApproach.AutoSize = true;
            this.chkBoxAddApproach.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkBoxAddApproach.Location = new System.Drawing.Point(4, 5);
            this.chkBoxAddApproach.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkBoxAddApproach.Name = "chkBoxAddApproach";
            this.chkBoxAddApproach.Size = new System.Drawing.Size(563, 30);
            this.chkBoxAddApproach.TabIndex = 17;
            this.chkBoxAddApproach.Text = "Add Approach";
            this.chkBoxAddApproach.UseVisualStyleBackColor = true;
            this.chkBoxAddApproach.CheckedChanged += new System.EventHandler(this.chkBoxAddApproach_CheckedChanged);
            // 
            // m_grInstructionsAfter
            // 
            this.tableLayoutPanel_GeneralInstructions.SetColumnSpan(this.m_grInstructionsAfter, 2);
            this.m_grInstructionsAfter.Controls.Add(this.m_InstructionsAfter);
            this.m_grInstructionsAfter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_grInstructionsAfter.Location = new System.Drawing.Point(8, 489);
            this.m_grInstructionsAfter.Margin = new System.Windows.Forms.Padding(8, 5, 8, 5);
            this.m_grInstructionsAfter.Name = "m_grInstructionsAfter";
            this.m_grInstructionsAfter.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_grInstructionsAfter.Size = new System.Drawing.Size(1174, 225);
            this.m_grInstructionsAfter.TabIndex = 18;
            this.m_grInstructionsAfter.TabStop = false;
            this.m_grInstructionsAfter.Text = "Instructions After";
            // 
            // m_InstructionsAfter
            // 
            this.m_InstructionsAfter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InstructionsAfter.Location = new System.Drawing.Point(4, 24);
            this.m_InstructionsAfter.Margin = new System.Windows.Forms.Padding(22, 5, 22, 5);
            this.m_InstructionsAfter.Multiline = true;
            this.m_InstructionsAfter.Name = "m_InstructionsAfter";
            this.m_InstructionsAfter.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_InstructionsAfter.Size = new System.Drawing.Size(1166, 196);
            this.m_InstructionsAfter.TabIndex = 0;
            this.m_InstructionsAfter.WordWrap = false;
            this.m_InstructionsAfter.TextChanged += new System.EventHandler(this.m_InstructionsAfter_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanelDepartOutermost);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(603, 8);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox2.Size = new System.Drawing.Size(579, 468);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = " Depart";
            // 
            // tableLayoutPanelDepartOutermost
            // 
            this.tableLayoutPanelDepartOutermost.ColumnCount = 1;
            this.tableLayoutPanelDepartOutermost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelDepartOutermost.Controls.Add(this.chkBoxAddDepart, 0, 0);
            this.tableLayoutPanelDepartOutermost.Controls.Add(this.tableLayoutPanel_GeneralInstructionsRight, 0, 1);
            this.tableLayoutPanelDepartOutermost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelDepartOutermost.Location = new System.Drawing.Point(4, 24);
            this.tableLayoutPanelDepartOutermost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanelDepartOutermost.Name = "tableLayoutPanelDepartOutermost";
            this.tableLayoutPanelDepartOutermost.RowCount = 2;
            this.tableLayoutPanelDepartOutermost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.230769F));
            this.tableLayoutPanelDepartOutermost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90.76923F));
            this.tableLayoutPanelDepartOutermost.Size = new System.Drawing.Size(571, 439);
            this.tableLayoutPanelDepartOutermost.TabIndex = 4;
            // 
            // chkBoxAddDepart
            // 
            this.chkBoxAddDepart.AutoSize = true;
            this.chkBoxAddDepart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkBoxAddDepart.Location = new System.Drawing.Point(4, 5);
            this.chkBoxAddDepart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkBoxAddDepart.Name = "chkBoxAddDepart";
            this.chkBoxAddDepart.Size = new System.Drawing.Size(563, 30);
            this.chkBoxAddDepart.TabIndex = 8;
            this.chkBoxAddDepart.Text = "Add Depart";
            this.chkBoxAddDepart.UseVisualStyleBackColor = true;
            this.chkBoxAddDepart.CheckedChanged += new System.EventHandler(this.chkBoxAddDepart_CheckedChanged);
            // 
            // tableLayoutPanel_GeneralInstructionsRight
            // 
            this.tableLayoutPanel_GeneralInstructionsRight.ColumnCount = 1;
            this.tableLayoutPanel_GeneralInstructionsRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 568F));
            this.tableLayoutPanel_GeneralInstructionsRight.Controls.Add(this.dgrdvDepartInstructions, 0, 2);
            this.tableLayoutPanel_GeneralInstructionsRight.Controls.Add(this.tableLayoutPanel13, 0, 0);
            this.tableLayoutPanel_GeneralInstructionsRight.Controls.Add(this.numericUpDown_DepartOffset, 0, 1);
            this.tableLayoutPanel_GeneralInstructionsRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_GeneralInstructionsRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel_GeneralInstructionsRight.Location = new System.Drawing.Point(4, 45);
            this.tableLayoutPanel_GeneralInstructionsRight.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel_GeneralInstructionsRight.Name = "tableLayoutPanel_GeneralInstructionsRight";
            this.tableLayoutPanel_GeneralInstructionsRight.RowCount = 3;
            this.tableLayoutPanel_GeneralInstructionsRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.49814F));
            this.tableLayoutPanel_GeneralInstructionsRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.84387F));
            this.tableLayoutPanel_GeneralInstructionsRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 67.65799F));
            this.tableLayoutPanel_GeneralInstructionsRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel_GeneralInstructionsRight.Size = new System.Drawing.Size(563, 389);
            this.tableLayoutPanel_GeneralInstructionsRight.TabIndex = 3;
            // 
            // dgrdvDepartInstructions
            // 
            this.dgrdvDepartInstructions.AllowUserToAddRows = false;
            this.dgrdvDepartInstructions.AllowUserToDeleteRows = false;
            this.dgrdvDepartInstructions.AllowUserToResizeColumns = false;
            this.dgrdvDepartInstructions.AllowUserToResizeRows = false;
            this.dgrdvDepartInstructions.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgrdvDepartInstructions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdvDepartInstructions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn10});
            this.dgrdvDepartInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdvDepartInstructions.Location = new System.Drawing.Point(4, 130);
            this.dgrdvDepartInstructions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdvDepartInstructions.Name = "dgrdvDepartInstructions";
            this.dgrdvDepartInstructions.RowHeadersWidth = 62;
            this.dgrdvDepartInstructions.Size = new System.Drawing.Size(560, 254);
            this.dgrdvDepartInstructions.TabIndex = 9;
            this.dgrdvDepartInstructions.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvDepartInstructions_CellEnter);
            this.dgrdvDepartInstructions.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrdvDepartInstructions_CellValueChanged);
            this.dgrdvDepartInstructions.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgrdvDepartInstructions_CurrentCellDirtyStateChanged);
            this.dgrdvDepartInstructions.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgrdvDepartInstructions_DataError);
            this.dgrdvDepartInstructions.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgrdvDepartInstructions_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.Frozen = true;
            this.dataGridViewTextBoxColumn5.HeaderText = "Parameter Name";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 184;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.HeaderText = "Values";
            this.dataGridViewTextBoxColumn10.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Width = 184;
            // 
            // tableLayoutPanel13
            // 
            this.tableLayoutPanel13.ColumnCount = 2;
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.87097F));
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.12904F));
            this.tableLayoutPanel13.Controls.Add(this.cboDepartInstructionNames, 1, 0);
            this.tableLayoutPanel13.Controls.Add(this.lblDepartInstruction, 0, 0);
            this.tableLayoutPanel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel13.Location = new System.Drawing.Point(4, 5);
            this.tableLayoutPanel13.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel13.Name = "tableLayoutPanel13";
            this.tableLayoutPanel13.RowCount = 1;
            this.tableLayoutPanel13.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel13.Size = new System.Drawing.Size(560, 46);
            this.tableLayoutPanel13.TabIndex = 8;
            // 
            // cboDepartInstructionNames
            // 
            this.cboDepartInstructionNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboDepartInstructionNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDepartInstructionNames.FormattingEnabled = true;
            this.cboDepartInstructionNames.Items.AddRange(new object[] {
            "Process Defenitions_Move"});
            this.cboDepartInstructionNames.Location = new System.Drawing.Point(193, 5);
            this.cboDepartInstructionNames.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboDepartInstructionNames.Name = "cboDepartInstructionNames";
            this.cboDepartInstructionNames.Size = new System.Drawing.Size(363, 28);
            this.cboDepartInstructionNames.TabIndex = 1;
            this.cboDepartInstructionNames.SelectedIndexChanged += new System.EventHandler(this.cboDepartInstructionNames_SelectedIndexChanged);
            this.cboDepartInstructionNames.SelectedValueChanged += new System.EventHandler(this.cboDepartInstructionNames_SelectedValueChanged);
            // 
            // lblDepartInstruction
            // 
            this.lblDepartInstruction.AutoSize = true;
            this.lblDepartInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDepartInstruction.Location = new System.Drawing.Point(4, 5);
            this.lblDepartInstruction.Margin = new System.Windows.Forms.Padding(4, 5, 4, 0);
            this.lblDepartInstruction.Name = "lblDepartInstruction";
            this.lblDepartInstruction.Size = new System.Drawing.Size(181, 41);
            this.lblDepartInstruction.TabIndex = 11;
            this.lblDepartInstruction.Text = "Depart Instruction ";
            // 
            // numericUpDown_DepartOffset
            // 
            this.numericUpDown_DepartOffset.AccessibleName = "Offset X,Y,Z ";
            this.numericUpDown_DepartOffset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown_DepartOffset.ErrorProviderControl = null;
            this.numericUpDown_DepartOffset.ExpressionErrorString = "Bad Expression";
            this.numericUpDown_DepartOffset.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.None;
            this.numericUpDown_DepartOffset.LabelText = "Offset X,Y,Z ";
            this.numericUpDown_DepartOffset.Location = new System.Drawing.Point(4, 61);
            this.numericUpDown_DepartOffset.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numericUpDown_DepartOffset.MaxValueErrorString = "Value exceeds maximum";
            this.numericUpDown_DepartOffset.MinValueErrorString = "Value is below minimum";
            this.numericUpDown_DepartOffset.Name = "numericUpDown_DepartOffset";
            this.numericUpDown_DepartOffset.NumTextBoxes = 3;
            this.numericUpDown_DepartOffset.ReadOnly = false;
            this.numericUpDown_DepartOffset.ShowLabel = true;
            this.numericUpDown_DepartOffset.Size = new System.Drawing.Size(560, 47);
            this.numericUpDown_DepartOffset.TabIndex = 0;
            this.numericUpDown_DepartOffset.Text = "numericTextBoxArray2";
            this.numericUpDown_DepartOffset.VerticalLayout = false;
            this.numericUpDown_DepartOffset.ValueChanged += new System.EventHandler(this.numericUpDown_Offset_ValueChanged_1);
            // 
            // DISCARD
            // 
            this.DISCARD.Items.AddRange(new object[] {
            "asdadad",
            "ASasS"});
            this.DISCARD.Location = new System.Drawing.Point(0, 0);
            this.DISCARD.Name = "DISCARD";
            this.DISCARD.Size = new System.Drawing.Size(121, 28);
            this.DISCARD.TabIndex = 0;
            // 
            // cboApproachDepartPosition
            // 
            this.cboApproachDepartPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboApproachDepartPosition.FormattingEnabled = true;
            this.cboApproachDepartPosition.Items.AddRange(new object[] {
            "Position in Target Reference",
            "Position as Stickout"});
            this.cboApproachDepartPosition.Location = new System.Drawing.Point(3, 3);
            this.cboApproachDepartPosition.Name = "cboApproachDepartPosition";
            this.cboApproachDepartPosition.Size = new System.Drawing.Size(276, 28);
            this.cboApproachDepartPosition.TabIndex = 0;
            this.cboApproachDepartPosition.Text = "Position in Target Reference";
            // 
            // m_FixedToolTip
            // 
            this.m_FixedToolTip.Active = false;
            // 
            // ucProcessProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(815, 564);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.tableLayoutPanel_ProcessDefenition);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ucProcessProperties";
            this.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Size = new System.Drawing.Size(1222, 868);
            this.tableLayoutPanel_ProcessDefenition.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tabControl_ProcessDefenition.ResumeLayout(false);
            this.tabPageGeneralData.ResumeLayout(false);
            this.tableLayoutPanel_GeneralData.ResumeLayout(false);
            this.tableLayoutPanel_GeneralDataRight.ResumeLayout(false);
            this.grpBoxSimulationData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvSimulationData)).EndInit();
            this.tableLayoutPanel_GeneralDataLeft.ResumeLayout(false);
            this.grpBoxArcProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvArcProcess)).EndInit();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.grpBox_ObjConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvObjConfig)).EndInit();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel10.ResumeLayout(false);
            this.grpBox_PowerSource.ResumeLayout(false);
            this.tableLayoutPanel_PowerSource.ResumeLayout(false);
            this.tableLayoutPanel_PowerSource.PerformLayout();
            this.grpBox_ToolPosition.ResumeLayout(false);
            this.TblLytPnl_ToolPosition.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel_Child_ToolPosition.ResumeLayout(false);
            this.panelToolPositionTorch.ResumeLayout(false);
            this.tableLayoutPanel_ToolOffset.ResumeLayout(false);
            this.tableLayoutPanel1_Child_ToolPositionAngle.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tabPageProcessData.ResumeLayout(false);
            this.tableLayoutPanel_ProcessData.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrvProcessData)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox_ProcessInstruction.ResumeLayout(false);
            this.tableLayoutPanel_ProcessDataRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvProcessInstructions)).EndInit();
            this.tableLayoutPanel14.ResumeLayout(false);
            this.tableLayoutPanel14.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tabPage_GeneralInstructions.ResumeLayout(false);
            this.tableLayoutPanel_GeneralInstructions.ResumeLayout(false);
            this.grpBoxApproachDepart.ResumeLayout(false);
            this.tableLayoutPanelApproachOutermost.ResumeLayout(false);
            this.tableLayoutPanelApproachOutermost.PerformLayout();
            this.tableLayoutPanel_GeneralInstructionsLeft_Child.ResumeLayout(false);
            this.tableLayoutPanel12.ResumeLayout(false);
            this.tableLayoutPanel12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvGeneralInstructions)).EndInit();
            this.m_grInstructionsAfter.ResumeLayout(false);
            this.m_grInstructionsAfter.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanelDepartOutermost.ResumeLayout(false);
            this.tableLayoutPanelDepartOutermost.PerformLayout();
            this.tableLayoutPanel_GeneralInstructionsRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrdvDepartInstructions)).EndInit();
            this.tableLayoutPanel13.ResumeLayout(false);
            this.tableLayoutPanel13.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
