// Stand-in for the host program's tool and document windows (ABB.Robotics.RobotStudio.Environment):
// each window is a tab page in a docked area of the main window; it is shown while it is in
// UIEnvironment.Windows, Visible, and allowed for the active ribbon tab.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ABB.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Every window owns one TabPage that is tagged with the window itself. Place moves that page
    /// into the TabControl the host gives for the window's Area while IsShown holds, and takes it
    /// out of its tab control when IsShown does not; Unplace takes it out directly. Setting
    /// Visible, DefaultTabVisibility or a tab visibility, and adding or removing windows through
    /// WindowCollection, call UIEnvironment.Touch. The collection's insert and remove hooks keep
    /// ActiveWindow in step: a shown DocumentWindow comes forward when it is added, and
    /// ActiveWindow is cleared when its window is removed.
    /// </summary>
    public abstract class Window
    {
        static Window s_active;
        readonly TabPage m_page = new TabPage();
        readonly Dictionary<string, bool> m_tabVisibility = new Dictionary<string, bool>();
        Control m_control;
        bool m_visible = true, m_defaultTabVisibility = true;
        internal DockStyle Area = DockStyle.Right;

        protected Window(string id, Control control, string caption)
        {
            Id = id;
            m_page.Tag = this;
            Control = control;
            Caption = caption ?? id;
        }

        public string Id { get; }
        public object Tag { get; set; }
        public bool VisibleLocked { get; set; }
        public event EventHandler VisibleChanged;
        public event CancelEventHandler Closing;

        public string Caption
        {
            get { return m_page.Text; }
            set { m_page.Text = value; }
        }

        public Control Control
        {
            get { return m_control; }
            set
            {
                if (m_control != null) m_page.Controls.Remove(m_control);
                m_control = value;
                if (value == null) return;
                value.Dock = DockStyle.Fill;
                m_page.Controls.Add(value);
            }
        }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible == value) return;
                m_visible = value;
                UIEnvironment.Touch();
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Whether the window may show while a ribbon tab without its own setting is active.</summary>
        public bool DefaultTabVisibility
        {
            get { return m_defaultTabVisibility; }
            set { m_defaultTabVisibility = value; UIEnvironment.Touch(); }
        }

        public void SetTabVisibility(string ribbonTabId, bool visible)
        {
            m_tabVisibility[ribbonTabId ?? ""] = visible;
            UIEnvironment.Touch();
        }

        public void SetTabVisibility(RibbonTab ribbonTab, bool visible) => SetTabVisibility(ribbonTab?.Id, visible);

        public static Window ActiveWindow
        {
            get { return s_active; }
            set
            {
                s_active = value;
                if (value == null) return;
                if (value.m_page.Parent is TabControl tc && tc.SelectedTab != value.m_page) tc.SelectedTab = value.m_page;
                if (value.Control is GraphicControl gc) GraphicControl.ActiveGraphicControl = gc;
            }
        }

        /// <summary>Asks the Closing handlers, then takes the window out of the main window.</summary>
        public void Close()
        {
            CancelEventArgs e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            if (!e.Cancel) UIEnvironment.Windows.Remove(this);
        }

        internal bool IsShown
        {
            get
            {
                RibbonTab tab = UIEnvironment.ActiveRibbonTab;
                bool forTab = tab != null && m_tabVisibility.TryGetValue(tab.Id ?? "", out bool v) ? v : m_defaultTabVisibility;
                return m_visible && forTab && UIEnvironment.Windows.Contains(this);
            }
        }

        internal bool PageSelected => m_page.Parent is TabControl tc && tc.SelectedTab == m_page;

        /// <summary>Puts the page into the area it is docked in, or takes it out when the window is not shown.</summary>
        internal void Place()
        {
            TabControl target = IsShown ? UIEnvironment.Host.Area(Area) : null;
            TabControl current = m_page.Parent as TabControl;
            if (current == target) return;
            current?.TabPages.Remove(m_page);
            target?.TabPages.Add(m_page);
        }

        internal void Unplace() => (m_page.Parent as TabControl)?.TabPages.Remove(m_page);
    }

    public class ToolWindow : Window
    {
        public ToolWindow(string id, Control control) : base(id, control, null) { }
        public ToolWindow(string id, Control control, string caption) : base(id, control, caption) { }

        /// <summary>True while the window's tab is the one in front in its area; setting true brings it to front.</summary>
        public bool ActiveTab
        {
            get { return PageSelected; }
            set { if (value) ActiveWindow = this; }
        }
    }

    public class DocumentWindow : Window
    {
        public DocumentWindow(string id, Control control, string caption) : base(id, control, caption) { Area = DockStyle.Fill; }
    }

    public class WindowCollection : Collection<Window>
    {
        internal WindowCollection() { }

        public Window this[string id] => this.FirstOrDefault(w => w.Id == id);

        public void AddDocked(Window window, DockStyle dock)
        {
            window.Area = dock == DockStyle.None ? DockStyle.Right : dock;
            Add(window);
        }

        public void AddTabbed(Window window, Window target)
        {
            window.Area = target.Area;
            Add(window);
        }

        public T[] FindWindows<T>(object id) where T : Window => this.OfType<T>().Where(w => Equals(w.Id, id?.ToString())).ToArray();

        protected override void InsertItem(int index, Window item)
        {
            if (Contains(item)) return;
            base.InsertItem(index, item);
            UIEnvironment.Touch();
            // A document the add-in opens comes to the front of the document area.
            if (item is DocumentWindow && item.IsShown) Window.ActiveWindow = item;
        }

        protected override void RemoveItem(int index)
        {
            Window w = this[index];
            base.RemoveItem(index);
            w.Unplace();
            if (Window.ActiveWindow == w) Window.ActiveWindow = null;
            UIEnvironment.Touch();
        }

        protected override void SetItem(int index, Window item) => throw new NotSupportedException();
        protected override void ClearItems() { while (Count > 0) RemoveItem(Count - 1); }
    }
}
