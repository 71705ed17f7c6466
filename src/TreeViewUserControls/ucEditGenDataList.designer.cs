using System;

namespace ProcessPac.TreeViewUserControls {
    public partial class ucEditGenDataList : ProcessPac.PathViews.UCBase {

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEditGenDataList));
            this.m_GenDataList = new TreeViewMS();
            this.m_Menu = new System.Windows.Forms.ContextMenu();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_ucEditGenericData = new ProcessPac.GenericData.ucEditGenericdata();
            this.m_btnDeleteData = new System.Windows.Forms.Button();
            this.m_Close = new System.Windows.Forms.Button();
            this.m_OK = new System.Windows.Forms.Button();
            this.TblLytPnlOutermost = new System.Windows.Forms.TableLayoutPanel();
            this.TblLytPnlButtons = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.TblLytPnlOutermost.SuspendLayout();
            this.TblLytPnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GenDataList
            // 
            this.m_GenDataList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_GenDataList.HideSelection = false;
            this.m_GenDataList.Location = new System.Drawing.Point(0, 0);
            this.m_GenDataList.Name = "m_GenDataList";
            this.m_GenDataList.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("m_GenDataList.SelectedNodes")));
            this.m_GenDataList.Size = new System.Drawing.Size(203, 385);
            this.m_GenDataList.TabIndex = 0;
            this.m_GenDataList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_GenDataList_AfterSelect);
            this.m_GenDataList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_GenDataList_MouseDown);
            this.m_GenDataList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_GenDataList_MouseUp);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.m_GenDataList);
            this.splitContainer1.Panel2.Controls.Add(this.m_ucEditGenericData);
            this.splitContainer1.Size = new System.Drawing.Size(724, 385);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.TabIndex = 1;
            // 
            // m_ucEditGenericData
            // 
            this.m_ucEditGenericData.BackColor = System.Drawing.SystemColors.Window;
            this.m_ucEditGenericData.ControlHeaderText = null;
            this.m_ucEditGenericData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ucEditGenericData.HelpTopic = null;
            this.m_ucEditGenericData.LastWindowPosition = new System.Drawing.Point(0, 0);
            this.m_ucEditGenericData.LastWindowSize = new System.Drawing.Size(0, 0);
            this.m_ucEditGenericData.Location = new System.Drawing.Point(0, 0);
            this.m_ucEditGenericData.Name = "m_ucEditGenericData";
            this.m_ucEditGenericData.ParentObject = null;
            this.m_ucEditGenericData.RefGenData = null;
            this.m_ucEditGenericData.RefLgTask = null;
            this.m_ucEditGenericData.Size = new System.Drawing.Size(517, 385);
            this.m_ucEditGenericData.TabIndex = 0;
            this.m_ucEditGenericData.UcSizable = true;
            this.m_ucEditGenericData.UndoName = null;
            this.m_ucEditGenericData.UserControlNailedFlag = false;
            this.m_ucEditGenericData.UserControlType = ProcessPac.PathViews.eUserControlType.None;
            this.m_ucEditGenericData.UserControlVisibleFlag = false;
            // 
            // m_btnDeleteData
            // 
            this.m_btnDeleteData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_btnDeleteData.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteData.Image")));
            this.m_btnDeleteData.Location = new System.Drawing.Point(3, 3);
            this.m_btnDeleteData.Name = "m_btnDeleteData";
            this.m_btnDeleteData.Size = new System.Drawing.Size(29, 30);
            this.m_btnDeleteData.TabIndex = 1;
            this.m_btnDeleteData.UseVisualStyleBackColor = true;
            this.m_btnDeleteData.Click += new System.EventHandler(this.m_btnDeleteData_Click);
            // 
            // m_Close
            // 
            this.m_Close.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Close.Location = new System.Drawing.Point(677, 3);
            this.m_Close.Name = "m_Close";
            this.m_Close.Size = new System.Drawing.Size(44, 30);
            this.m_Close.TabIndex = 3;
            this.m_Close.UseVisualStyleBackColor = true;
            this.m_Close.Click += new System.EventHandler(this.m_Close_Click);
            // 
            // m_OK
            // 
            this.m_OK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OK.Location = new System.Drawing.Point(627, 3);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(44, 30);
            this.m_OK.TabIndex = 5;
            this.m_OK.UseVisualStyleBackColor = true;
            // 
            // TblLytPnlOutermost
            // 
            this.TblLytPnlOutermost.ColumnCount = 1;
            this.TblLytPnlOutermost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TblLytPnlOutermost.Controls.Add(this.splitContainer1, 0, 0);
            this.TblLytPnlOutermost.Controls.Add(this.TblLytPnlButtons, 0, 1);
            this.TblLytPnlOutermost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TblLytPnlOutermost.Location = new System.Drawing.Point(0, 0);
            this.TblLytPnlOutermost.Name = "TblLytPnlOutermost";
            this.TblLytPnlOutermost.RowCount = 2;
            this.TblLytPnlOutermost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TblLytPnlOutermost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.TblLytPnlOutermost.Size = new System.Drawing.Size(730, 429);
            this.TblLytPnlOutermost.TabIndex = 6;
            // 
            // TblLytPnlButtons
            // 
            this.TblLytPnlButtons.ColumnCount = 5;
            this.TblLytPnlButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.TblLytPnlButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.TblLytPnlButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TblLytPnlButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.TblLytPnlButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.TblLytPnlButtons.Controls.Add(this.m_Close, 4, 0);
            this.TblLytPnlButtons.Controls.Add(this.m_OK, 3, 0);
            this.TblLytPnlButtons.Controls.Add(this.m_btnDeleteData, 0, 0);
            this.TblLytPnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TblLytPnlButtons.Location = new System.Drawing.Point(3, 394);
            this.TblLytPnlButtons.Name = "TblLytPnlButtons";
            this.TblLytPnlButtons.RowCount = 1;
            this.TblLytPnlButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TblLytPnlButtons.Size = new System.Drawing.Size(724, 32);
            this.TblLytPnlButtons.TabIndex = 2;
            // 
            // ucEditGenDataList
            // 
            this.Controls.Add(this.TblLytPnlOutermost);
            this.Name = "ucEditGenDataList";
            this.Size = new System.Drawing.Size(730, 429);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.TblLytPnlOutermost.ResumeLayout(false);
            this.TblLytPnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ContextMenu m_Menu;
        private TreeViewMS m_GenDataList;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button m_Close;
        private ProcessPac.GenericData.ucEditGenericdata m_ucEditGenericData;
        private System.Windows.Forms.Button m_btnDeleteData;
        private System.Windows.Forms.Button m_OK;
        private System.Windows.Forms.TableLayoutPanel TblLytPnlOutermost;
        private System.Windows.Forms.TableLayoutPanel TblLytPnlButtons;
    }
}
