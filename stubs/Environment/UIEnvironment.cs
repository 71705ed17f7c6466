// Stand-in for the host program's user interface environment (ABB.Robotics.RobotStudio.Environment):
// the main window, its ribbon tabs, tool and document windows, visual style. Plain Windows Forms:
// the main window is a Form, each ribbon tab shows as a tool strip, windows sit in docked tab controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ABB.Robotics.RobotStudio.Environment
{
    public delegate void ExecutedCommandEventHandler(object sender, ExecutedCommandEventArgs e);

    public class ExecutedCommandEventArgs : EventArgs
    {
        public ExecutedCommandEventArgs(string id) { Id = id; }
        public string Id { get; }
    }

    public static class UIEnvironment
    {
        static readonly HostMainWindow s_main;
        static RibbonTab s_activeTab;
        internal static int Version;

        static UIEnvironment()
        {
            Windows = new WindowCollection();
            RibbonTabs = new RibbonTabCollection();
            QuickAccessToolBar = new CommandBar();
            VisualStyle = new VisualStyle();
            s_main = new HostMainWindow();
            // The host's own tabs and windows.
            RibbonTabs.Add(new RibbonTab("Home", "Home"));
            RibbonTabs.Add(new RibbonTab("Modify", "Modify"));
            s_activeTab = RibbonTabs[0];
            Windows.AddDocked(new ToolWindow("ObjectBrowser", new TreeView(), "Layout"), DockStyle.Left);
            TextBox output = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
            Windows.AddDocked(new ToolWindow("Output", output, "Output"), DockStyle.Bottom);
            // Lines wait while the output window is hidden: Mono's X11 driver waits for ever for the
            // server's answer when a hidden text box scrolls.
            System.Text.StringBuilder pending = new System.Text.StringBuilder();
            Action flush = () =>
            {
                if (!output.Visible) return;
                string text;
                lock (pending) { text = pending.ToString(); pending.Clear(); }
                if (text.Length > 0) output.AppendText(text);
            };
            output.VisibleChanged += (s, e) => { if (output.Visible && output.IsHandleCreated) output.BeginInvoke(flush); };
            Logger.Output = line =>
            {
                lock (pending) pending.Append(line + "\r\n");
                if (output.IsHandleCreated && output.InvokeRequired) output.BeginInvoke(flush);
                else if (!output.InvokeRequired) flush();
            };
            Windows.Add(new DocumentWindow("GraphicView", new GraphicControl(), "View1"));
            // The host keeps running when a window's message handler throws: the error goes to its output.
            Application.ThreadException += (s, e) => Logger.AddMessage(new LogMessage(e.Exception.ToString(), "Host", LogMessageSeverity.Error));
        }

        public static Form MainWindow => s_main;
        internal static HostMainWindow Host => s_main;
        public static WindowCollection Windows { get; }
        public static RibbonTabCollection RibbonTabs { get; }
        public static CommandBar QuickAccessToolBar { get; }
        public static VisualStyle VisualStyle { get; }

        public static RibbonTab ActiveRibbonTab
        {
            get { return s_activeTab; }
            set
            {
                if (value == s_activeTab) return;
                s_activeTab = value;
                Touch();
                ActiveRibbonTabChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler ActiveRibbonTabChanged;
        public static event ExecutedCommandEventHandler ExecutedCommand;
        public static event UpdateCommandUIEventHandler UpdateCommandUI;
        public static event TrackCommandBarControlEventHandler TrackCommandBarControl;
        public static event CancelEventHandler Exiting;

        /// <summary>Writes where each window is docked, one line per window.</summary>
        public static void SaveWindowConfiguration(TextWriter writer)
        {
            foreach (Window w in Windows)
                writer.WriteLine(w.Id + "\t" + w.Area);
        }

        /// <summary>Puts each window named in a saved layout back where it was docked.</summary>
        public static void LoadWindowConfiguration(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split('\t');
                DockStyle dock;
                if (parts.Length == 2 && Windows[parts[0]] != null && Enum.TryParse(parts[1], out dock))
                    Windows[parts[0]].Area = dock;
            }
            Touch();
        }

        /// <summary>Something shown in the main window changed: strips are rebuilt, windows placed again.</summary>
        internal static void Touch()
        {
            Version++;
            s_main?.PlaceWindows();
        }

        internal static void RaiseExecuted(object sender, string id) => ExecutedCommand?.Invoke(sender, new ExecutedCommandEventArgs(id));
        internal static void RaiseUpdate(object sender, UpdateCommandUIEventArgs e) => UpdateCommandUI?.Invoke(sender, e);
        internal static void RaiseTrack(object sender, TrackCommandBarControlEventArgs e) => TrackCommandBarControl?.Invoke(sender, e);
        internal static void RaiseExiting(CancelEventArgs e) => Exiting?.Invoke(null, e);
    }

    public enum Theme { Light, Dark, Blue, Gray, Silver, Vista, Office2007Black, Vs2007Black, Vs2007Blue, Vs2007Silver }

    public enum ThemeColor { Panel3Light, Panel3Dark, Office2007Black }

    public class VisualStyle
    {
        Theme m_theme = Theme.Light;

        internal VisualStyle() { }

        public Theme Theme
        {
            get { return m_theme; }
            set { if (m_theme != value) { m_theme = value; ThemeChanged?.Invoke(this, EventArgs.Empty); } }
        }

        public event EventHandler ThemeChanged;

        public Color GetThemeColor(ThemeColor color)
        {
            bool dark = m_theme == Theme.Dark || m_theme == Theme.Office2007Black || m_theme == Theme.Vs2007Black;
            switch (color)
            {
                case ThemeColor.Panel3Light: return dark ? Color.FromArgb(80, 80, 80) : SystemColors.ControlLight;
                case ThemeColor.Panel3Dark: return dark ? Color.FromArgb(45, 45, 45) : SystemColors.ControlDark;
                default: return Color.FromArgb(30, 30, 30);
            }
        }
    }

    /// <summary>Stands for the host's view of a station; the add-in only names it.</summary>
    public class View
    {
        internal View() { }
    }

    /// <summary>The main window: a tab row, the active tab's tool strip, and docked areas of tabbed windows.</summary>
    internal sealed class HostMainWindow : Form
    {
        readonly Dictionary<DockStyle, TabControl> m_areas = new Dictionary<DockStyle, TabControl>();
        readonly Dictionary<DockStyle, Splitter> m_splitters = new Dictionary<DockStyle, Splitter>();

        internal HostMainWindow()
        {
            Text = "Station host";
            Size = new Size(1280, 860);
            pvAddArea(DockStyle.Fill);
            foreach (DockStyle d in new[] { DockStyle.Bottom, DockStyle.Top, DockStyle.Right, DockStyle.Left })
            {
                m_splitters[d] = new Splitter { Dock = d, Visible = false };
                Controls.Add(m_splitters[d]);
                pvAddArea(d);
            }
            ToolStrip ribbon = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            ToolStrip tabs = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            Controls.Add(ribbon);
            Controls.Add(tabs);
            CommandBarRenderer.Register(tabs, pvBuildTabRow);
            CommandBarRenderer.Register(ribbon, pvBuildRibbon);
        }

        void pvAddArea(DockStyle dock)
        {
            TabControl tc = new TabControl { Dock = dock, Visible = dock == DockStyle.Fill };
            if (dock == DockStyle.Left || dock == DockStyle.Right) tc.Width = 300;
            else if (dock != DockStyle.Fill) tc.Height = 220;
            tc.SelectedIndexChanged += (s, e) =>
            {
                if (tc.SelectedTab != null && tc.SelectedTab.Tag is Window w) Window.ActiveWindow = w;
            };
            m_areas[dock] = tc;
            Controls.Add(tc);
        }

        internal TabControl Area(DockStyle dock) => m_areas.TryGetValue(dock, out TabControl tc) ? tc : m_areas[DockStyle.Right];

        /// <summary>Puts the page of every shown window into its area and hides empty side areas.</summary>
        internal void PlaceWindows()
        {
            foreach (Window w in UIEnvironment.Windows) w.Place();
            foreach (KeyValuePair<DockStyle, Splitter> s in m_splitters)
                s.Value.Visible = m_areas[s.Key].Visible = m_areas[s.Key].TabPages.Count > 0;
        }

        static void pvBuildTabRow(ToolStripItemCollection items)
        {
            foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
            {
                RibbonTab t = tab;
                items.Add(new ToolStripButton(t.Caption, null, (s, e) => UIEnvironment.ActiveRibbonTab = t)
                { Checked = t == UIEnvironment.ActiveRibbonTab, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
            }
        }

        static void pvBuildRibbon(ToolStripItemCollection items)
        {
            RibbonTab tab = UIEnvironment.ActiveRibbonTab;
            if (tab == null) return;
            foreach (RibbonGroup g in tab.Groups)
            {
                if (items.Count > 0) items.Add(new ToolStripSeparator());
                items.Add(new ToolStripLabel(g.Caption) { ForeColor = SystemColors.GrayText });
                foreach (CommandBarControl c in g.Controls)
                {
                    ToolStripItem item = c.CreateItem(false);
                    if (g.IsLarge(c)) item.TextImageRelation = TextImageRelation.ImageAboveText;
                    items.Add(item);
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            UIEnvironment.RaiseExiting(args);
            e.Cancel = args.Cancel;
            base.OnFormClosing(e);
        }
    }
}
