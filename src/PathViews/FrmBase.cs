/*
 * Wraps a UCBase page in a form, adds the standard OK, Apply, Cancel and Nail buttons in a bottom
 * panel, and relays between them and the page. OK and Apply clicks are checked with the page's
 * ValidateDataOnUI and then passed to the page's own click handlers. The form closes itself only
 * when the page raises OKPressed or CancelPressed, or when there is no page. The page's enabled
 * events switch the OK and Apply buttons. Subscriptions made in BuildControls are removed in
 * OnFormClosed, and pvClose lets only the first close request through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProcessPac.PathViews
{
    /// <summary>
    /// Hosts a page (UCBase) as a dialog (ShowDialog) or a tool window (Show). The OK, Apply and
    /// Cancel buttons are shown as the constructor asks and call the page's handlers; pages with
    /// buttons of their own get none. The form closes when the page reports OK (unless it is
    /// nailed) or Cancel. A tool window also shows the Nail button, which keeps it open after OK.
    /// </summary>
    public class FrmBase : Form
    {
        /// <summary>
        /// The hosted page. It may be null: OK and Cancel then close the form directly and Apply
        /// does nothing.
        /// </summary>
        private UCBase _Page;
        private Panel m_PagePanel;
        private Panel m_ButtonPanel;
        private Button m_OK;
        private Button m_Apply;
        private Button m_Cancel;
        private Button m_Nail;
        /// <summary>
        /// Set by the first pvClose and never cleared, so later close requests are ignored.
        /// </summary>
        private bool _Closing;

        /// <summary>
        /// Pixels between neighbouring buttons and between the buttons and the panel edges.
        /// </summary>
        private const int cButtonGap = 6;

        public FrmBase(UCBase Page, bool ShowOK, bool ShowApply, bool ShowCancel)
            : this(Page, null, ShowOK, ShowApply, ShowCancel)
        {
        }

        /// <summary>
        /// HeaderText becomes the window title; without it the page's header text is used.
        /// </summary>
        public FrmBase(UCBase Page, string HeaderText, bool ShowOK, bool ShowApply, bool ShowCancel)
        {
            _Page = Page;
            InitializeComponent();
            // BuildControls needs the controls made by InitializeComponent and the page already
            // stored.
            BuildControls(HeaderText, ShowOK, ShowApply, ShowCancel);
        }

        public UCBase Page
        {
            get { return _Page; }
        }

        #region Designer

        private void InitializeComponent()
        {
            this.m_PagePanel = new Panel();
            this.m_ButtonPanel = new Panel();
            this.m_OK = new Button();
            this.m_Apply = new Button();
            this.m_Cancel = new Button();
            this.m_Nail = new Button();
            this.m_ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PagePanel
            // 
            this.m_PagePanel.Dock = DockStyle.Fill;
            this.m_PagePanel.Name = "m_PagePanel";
            // 
            // m_ButtonPanel
            // 
            this.m_ButtonPanel.Dock = DockStyle.Bottom;
            this.m_ButtonPanel.Height = 37;
            this.m_ButtonPanel.Name = "m_ButtonPanel";
            this.m_ButtonPanel.Controls.Add(this.m_Nail);
            this.m_ButtonPanel.Controls.Add(this.m_OK);
            this.m_ButtonPanel.Controls.Add(this.m_Apply);
            this.m_ButtonPanel.Controls.Add(this.m_Cancel);
            this.m_OK.Name = "m_OK";
            this.m_Apply.Name = "m_Apply";
            this.m_Cancel.Name = "m_Cancel";
            this.m_Nail.Name = "m_Nail";
            this.m_Nail.Visible = false;
            // 
            // FrmBase
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_PagePanel);
            this.Controls.Add(this.m_ButtonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBase";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.m_ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region GUI Methods

        private void BuildControls(string HeaderText, bool ShowOK, bool ShowApply, bool ShowCancel)
        {
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
            UIHelper.DefineButton(this, m_Apply, eInterfaceButtonType.Apply);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_Nail, eInterfaceButtonType.Nail);
            m_OK.Visible = ShowOK;
            m_Apply.Visible = ShowApply;
            m_Cancel.Visible = ShowCancel;
            // With no standard button requested, the whole panel is hidden and takes no height
            // from the form.
            m_ButtonPanel.Visible = ShowOK || ShowApply || ShowCancel;

            // Title order: HeaderText if non-empty, else the page's ControlHeaderText, else empty.
            this.Text = !string.IsNullOrEmpty(HeaderText) ? HeaderText : (_Page != null ? _Page.ControlHeaderText : string.Empty);
            // Enter and Escape map to OK and Cancel only when those buttons are present.
            if (ShowOK)
                this.AcceptButton = m_OK;
            if (ShowCancel)
                this.CancelButton = m_Cancel;

            if (_Page != null)
            {
                this.FormBorderStyle = _Page.UcSizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
                _Page.Dock = DockStyle.Fill;
                _Page.ParentObject = this;
                // Size follows the page, but the width is at least 200: a page 150 by 300 gives a
                // client width of 200. The height adds the button panel's 37 when the panel is
                // visible.
                this.ClientSize = new Size(Math.Max(_Page.Width, 200), _Page.Height + (m_ButtonPanel.Visible ? m_ButtonPanel.Height : 0));
                m_PagePanel.Controls.Add(_Page);
                // These four subscriptions are undone in OnFormClosed.
                _Page.OKPressed += new EventHandler(pvPage_OKPressed);
                _Page.CancelPressed += new EventHandler(pvPage_CancelPressed);
                _Page.OKEnabled += new UCBase.CommonUCEventEnabled(pvPage_OKEnabled);
                _Page.ApplyEnabled += new UCBase.CommonUCEventEnabled(pvPage_ApplyEnabled);
            }
            // Keeps the right-aligned buttons at the right edge when the form is resized.
            m_ButtonPanel.Resize += new EventHandler(m_ButtonPanel_Resize);
            pvPositionButtons();
        }

        /// <summary>
        /// The visible buttons sit at the right in the order OK, Apply, Cancel; the Nail button at
        /// the left.
        /// </summary>
        private void pvPositionButtons()
        {
            // Walks leftwards from the right edge, placing Cancel, then Apply, then OK, and skips
            // hidden buttons so no gap is left. With a panel 400 wide and buttons 75 wide, Cancel
            // lands at 319, Apply at 238 and OK at 157.
            int x = m_ButtonPanel.ClientSize.Width - cButtonGap;
            // Centres the buttons vertically using OK's height: a panel 37 high and buttons 23
            // high give y 7.
            int y = (m_ButtonPanel.ClientSize.Height - m_OK.Height) / 2;
            foreach (Button button in new Button[] { m_Cancel, m_Apply, m_OK })
            {
                if (!button.Visible)
                    continue;
                x -= button.Width;
                button.Location = new Point(x, y);
                x -= cButtonGap;
            }
            m_Nail.Location = new Point(cButtonGap, y);
        }

        private void m_ButtonPanel_Resize(object sender, EventArgs e)
        {
            pvPositionButtons();
        }

        /// <summary>
        /// A tool window (shown without ShowDialog) offers the Nail button.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Modal is false after Show. The Nail button is offered only when OK is shown.
            if (!this.Modal && m_ButtonPanel.Visible && m_OK.Visible)
            {
                m_Nail.Visible = true;
                pvShowNailState();
            }
        }

        private void pvShowNailState()
        {
            bool nailed = _Page != null && _Page.UserControlNailedFlag;
            // A dark background marks the nailed state. Visual styles are switched off then so
            // that the colour is drawn.
            m_Nail.BackColor = nailed ? SystemColors.ControlDark : SystemColors.Control;
            m_Nail.UseVisualStyleBackColor = !nailed;
        }

        #endregion

        #region Button handlers

        /// <summary>
        /// The page checks its input first; on an error the message is shown and the form stays
        /// open.
        /// </summary>
        public void m_OK_Click(object sender, EventArgs e)
        {
            if (_Page == null)
            {
                pvClose(DialogResult.OK);
                return;
            }
            string errorInfo;
            // The form does not close here. The page's handler runs next, and the form closes when
            // the page raises OKPressed.
            if (!_Page.ValidateDataOnUI(out errorInfo))
            {
                MessageBox.Show(this, errorInfo, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _Page.m_OK_Click(sender, e);
        }

        /// <summary>
        /// Validated like OK but never closes the form; without a page it does nothing.
        /// </summary>
        public void m_Apply_Click(object sender, EventArgs e)
        {
            if (_Page == null)
                return;
            string errorInfo;
            if (!_Page.ValidateDataOnUI(out errorInfo))
            {
                MessageBox.Show(this, errorInfo, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _Page.m_Apply_Click(sender, e);
        }

        public void m_Cancel_Click(object sender, EventArgs e)
        {
            if (_Page == null)
            {
                pvClose(DialogResult.Cancel);
                return;
            }
            Button button = sender as Button;
            // The clicked button's DialogResult is cleared before the page handles Cancel. The
            // form itself is closed by pvPage_CancelPressed when the page raises CancelPressed.
            if (button != null)
                button.DialogResult = DialogResult.None;
            _Page.m_Cancel_Click(sender, e);
        }

        public void m_Present_Click(object sender, EventArgs e)
        {
            if (_Page != null)
                _Page.m_Present_Click(sender, e);
        }

        public void m_Nailed_Click(object sender, EventArgs e)
        {
            if (_Page != null)
            {
                _Page.m_Nailed_Click(sender, e);
                // The page toggles its nailed state, and the button's look is then refreshed from
                // it.
                pvShowNailState();
            }
        }

        #endregion

        #region Page events

        private void pvPage_OKPressed(object sender, EventArgs e)
        {
            // A nailed tool window stays open after OK; a modal dialog always closes.
            if (_Page.NailedToForm && !this.Modal)
                return;
            pvClose(DialogResult.OK);
        }

        private void pvPage_CancelPressed(object sender, EventArgs e)
        {
            pvClose(DialogResult.Cancel);
        }

        private void pvPage_OKEnabled(object r, bool enable)
        {
            m_OK.Enabled = enable;
        }

        private void pvPage_ApplyEnabled(object r, bool enable)
        {
            m_Apply.Enabled = enable;
        }

        private void pvClose(DialogResult Result)
        {
            // Stops a second Close, for example when a page event arrives while the form is
            // already closing.
            if (_Closing)
                return;
            _Closing = true;
            // DialogResult is set before Close so that OnFormClosing sees it. Any result other
            // than OK, including a close by the title bar, deactivates the page.
            this.DialogResult = Result;
            this.Close();
        }

        /// <summary>
        /// Closing by the title bar counts as Cancel: the page stops picking in the graphics.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // If a handler cancelled the close, the page is left active.
            if (e.Cancel)
                return;
            if (_Page != null && this.DialogResult != DialogResult.OK)
                _Page.DeactivateControl();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_Page != null)
            {
                // Removing a new delegate for the same method and instance detaches the handler
                // that BuildControls added.
                _Page.OKPressed -= new EventHandler(pvPage_OKPressed);
                _Page.CancelPressed -= new EventHandler(pvPage_CancelPressed);
                _Page.OKEnabled -= new UCBase.CommonUCEventEnabled(pvPage_OKEnabled);
                _Page.ApplyEnabled -= new UCBase.CommonUCEventEnabled(pvPage_ApplyEnabled);
            }
            base.OnFormClosed(e);
        }

        #endregion
    }
}
