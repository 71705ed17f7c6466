using System.Windows.Forms;

namespace ProcessPac.OtherControls
{
    /// <summary>
    /// The blank content of a tool window before (or after) its real control is set.
    /// </summary>
    public class EmptyControl : UserControl
    {
        public EmptyControl()
        {
            this.Name = "EmptyControl";
            this.Dock = DockStyle.Fill;
        }
    }
}
