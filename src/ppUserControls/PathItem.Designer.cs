namespace ProcessPac.ppUserControls
{
    partial class PathItem
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // PathItem
            // 
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PathItem";
            this.Size = new System.Drawing.Size(36, 40);
            this.ResumeLayout(false);
        }
    }
}
