namespace ProcessPac.ppUserControls
{
    partial class ItemListView
    {
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        //Erforderliche Methode für die Designerunterstützung.
        //Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode("Node0");
            pnItemList = new System.Windows.Forms.Panel();
            m_KeyEventControl = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // pnItemList
            // 
            pnItemList.AutoScroll = true;
            pnItemList.Location = new System.Drawing.Point(3, 0);
            pnItemList.Name = "ItemList";
            pnItemList.Size = new System.Drawing.Size(248, 40);
            pnItemList.TabIndex = 1;
            // 
            // m_KeyEventControl
            // 
            m_KeyEventControl.Location = new System.Drawing.Point(3, 59);
            m_KeyEventControl.Name = "m_KeyEventControl";
            treeNode.Name = "Node0";
            treeNode.Text = "Node0";
            m_KeyEventControl.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode });
            m_KeyEventControl.Size = new System.Drawing.Size(86, 55);
            m_KeyEventControl.TabIndex = 2;
            // 
            // ItemListView
            // 
            this.Controls.Add(m_KeyEventControl);
            this.Controls.Add(pnItemList);
            this.Name = "ItemListView";
            this.Size = new System.Drawing.Size(293, 154);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
