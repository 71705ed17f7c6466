using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProcessPac.Common
{
    /// <summary>
    /// A small always-on-top window with a running progress bar, shown while the add-in works.
    /// </summary>
    internal class PpProgressForm : Form
    {
        private readonly Label _Caption = new Label();

        public PpProgressForm(string Caption, bool ShowCaption)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, ShowCaption ? 50 : 28);
            Text = UIHelper.TextApplicationName;

            ProgressBar Bar = new ProgressBar();
            Bar.Style = ProgressBarStyle.Marquee;
            Bar.MarqueeAnimationSpeed = 30;
            Bar.Dock = DockStyle.Bottom;
            Bar.Height = 20;
            Controls.Add(Bar);

            _Caption.Text = Caption ?? string.Empty;
            _Caption.Dock = DockStyle.Fill;
            _Caption.Visible = ShowCaption;
            Controls.Add(_Caption);
        }
    }

    /// <summary>
    /// Progress window on the calling (UI) thread, for work that lets the UI run now and then.
    /// </summary>
    public static class ProgressPane
    {
        private static PpProgressForm _Form;

        /// <summary>
        /// Shows the window; Caption is shown above the bar when ShowCaption is set. A window
        /// already shown is replaced.
        /// </summary>
        public static void SetupProgressBar(string Caption, bool ShowCaption)
        {
            RemoveProgressBar();
            try
            {
                _Form = new PpProgressForm(Caption, ShowCaption);
                _Form.Show();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("SetupProgressBar", ex);
                _Form = null;
            }
        }

        public static void RemoveProgressBar()
        {
            if (_Form == null)
                return;
            try
            {
                _Form.Close();
                _Form.Dispose();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("RemoveProgressBar", ex);
            }
            _Form = null;
        }
    }

    /// <summary>
    /// The progress window of Helper.StartProgressBar and StopProgressBar. It is shown on the
    /// calling (UI) thread: a window loop on a thread of its own shares the display with the UI
    /// thread and could stall it.
    /// </summary>
    public static class ThreadedProgressPane
    {
        private static PpProgressForm _Form;

        public static void StartProgressBar()
        {
            if (_Form != null)
                return;
            try
            {
                _Form = new PpProgressForm(string.Empty, false);
                _Form.Show();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("StartProgressBar", ex);
                _Form = null;
            }
        }

        public static void StopProgressBar()
        {
            if (_Form == null)
                return;
            try
            {
                _Form.Close();
                _Form.Dispose();
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("StopProgressBar", ex);
            }
            _Form = null;
        }
    }
}
