// Stand-in for the host program's tool controls (ABB.Robotics.RobotStudio.Stations.Forms): a user
// control shown in a tool window of the main window, with Create (Apply), Clear and Close buttons.
using System;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;

namespace ABB.Robotics.RobotStudio.Stations.Forms
{
    public class ToolControlBase : UserControl
    {
        readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
        readonly Button m_close = new Button { Text = "Close", Visible = false };
        readonly Button m_apply = new Button { Text = "Create", Visible = false };
        readonly Button m_clear = new Button { Text = "Clear", Visible = false };
        internal ToolWindow HostWindow;

        public ToolControlBase()
        {
            m_buttons.Controls.AddRange(new Control[] { m_close, m_apply, m_clear });
            Controls.Add(m_buttons);
            m_apply.Click += (s, e) => Apply?.Invoke(this, EventArgs.Empty);
            m_clear.Click += (s, e) => Clear?.Invoke(this, EventArgs.Empty);
            m_close.Click += (s, e) => ToolControlServices.CloseToolControl(this);
        }

        public event EventHandler Apply;
        public event EventHandler Clear;
        public event EventHandler Activate;
        public event EventHandler Deactivate;

        public bool ShowApplyButton { get { return m_apply.Visible; } set { m_apply.Visible = value; } }
        public bool ShowClearButton { get { return m_clear.Visible; } set { m_clear.Visible = value; } }
        public bool ShowCloseButton { get { return m_close.Visible; } set { m_close.Visible = value; } }
        public bool AppendSelectionNameToCaption { get; set; }

        /// <summary>Enables or disables the Create (Apply) button.</summary>
        public void EnableCreateButton(bool enable) => m_apply.Enabled = enable;

        internal void RaiseDeactivate() => Deactivate?.Invoke(this, EventArgs.Empty);

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Last in the list is docked first, so the button row keeps the bottom edge.
            if (e.Control != m_buttons) Controls.SetChildIndex(m_buttons, Controls.Count - 1);
        }
    }

    public static class ToolControlServices
    {
        /// <summary>Shows a tool control in a tool window docked at the right of the main window and makes that
        /// window the active one. A new control sets itself up, so Activate is not raised for it here.</summary>
        public static void ShowToolControl(ToolControlBase toolControl, object owner, string caption)
        {
            ToolWindow w = new ToolWindow("ToolControl_" + Guid.NewGuid().ToString("N"), toolControl, caption ?? toolControl.Text);
            toolControl.HostWindow = w;
            UIEnvironment.Windows.AddDocked(w, DockStyle.Right);
            Window.ActiveWindow = w;
        }

        internal static void CloseToolControl(ToolControlBase toolControl)
        {
            toolControl.RaiseDeactivate();
            toolControl.HostWindow?.Close();
            toolControl.HostWindow = null;
        }
    }
}
