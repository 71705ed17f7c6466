/*
 * Holds a snapshot of visibility, enabled state and text for one WinForms control and writes all
 * three back to that control when ActivateSettings is called.
 */
using System.Windows.Forms;

namespace ProcessPac.ModifyUserControls
{
    internal class ControlSettings
    {
        public Control Control;
        public bool Visible;
        public bool Enabled;
        public string Text;

        public ControlSettings(Control Control, bool Visible, bool Enabled)
        {
            this.Control = Control;
            this.Visible = Visible;
            this.Enabled = Enabled;
            // The text is read from the control here, so a later ActivateSettings puts this
            // captured text back over any change made to the control in between.
            Text = Control.Text;
        }

        public ControlSettings(Control Control, bool Visible, bool Enabled, string Text)
        {
            this.Control = Control;
            this.Visible = Visible;
            this.Enabled = Enabled;
            this.Text = Text;
        }

        public void ActivateSettings()
        {
            Control.Visible = Visible;
            Control.Enabled = Enabled;
            Control.Text = Text;
        }
    }
}
