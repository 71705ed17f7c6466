using System;
using System.Drawing;
using System.Threading;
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
    /// Progress window running on a thread of its own, so it keeps moving while the UI thread
    /// is busy.
    /// </summary>
    public static class ThreadedProgressPane
    {
        private static readonly object _Lock = new object();
        private static PpProgressForm _Form;
        private static ManualResetEvent _Shown;

        public static void StartProgressBar()
        {
            ManualResetEvent Shown = new ManualResetEvent(false);
            lock (_Lock)
            {
                if (_Shown != null)
                    return;
                _Shown = Shown;
            }
            Thread Worker = new Thread(() =>
            {
                try
                {
                    PpProgressForm Form = new PpProgressForm(string.Empty, false);
                    Form.Shown += (s, e) =>
                    {
                        bool Stopped;
                        lock (_Lock)
                        {
                            Stopped = _Shown != Shown;
                            if (!Stopped)
                                _Form = Form;
                        }
                        // A stop that came while the window was opening closes it at once.
                        if (Stopped)
                            Form.Close();
                        Shown.Set();
                    };
                    Application.Run(Form);
                }
                catch (Exception ex)
                {
                    Helper.OutputLogDebug("StartProgressBar", ex);
                }
                finally
                {
                    Shown.Set();
                }
            });
            Worker.IsBackground = true;
            Worker.SetApartmentState(ApartmentState.STA);
            Worker.Start();
        }

        /// <summary>
        /// Closes the window; waits up to two seconds for it to appear first.
        /// </summary>
        public static void StopProgressBar()
        {
            ManualResetEvent Shown;
            lock (_Lock)
            {
                Shown = _Shown;
                _Shown = null;
            }
            if (Shown == null)
                return;
            Shown.WaitOne(2000);

            PpProgressForm Form;
            lock (_Lock)
            {
                Form = _Form;
                _Form = null;
            }
            try
            {
                if (Form != null && Form.IsHandleCreated)
                    Form.BeginInvoke(new MethodInvoker(Form.Close));
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("StopProgressBar", ex);
            }
        }
    }
}
