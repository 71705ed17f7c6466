// Stand-in for the host program's command bar controls (ABB.Robotics.RobotStudio.Environment):
// buttons, popups, galleries, combo boxes, separators and headers, shown as Windows Forms tool strip
// items. A click raises ExecuteCommand with the button's id; the enabled state is asked through
// UpdateCommandUI before a click and whenever the strips are refreshed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ABB.Robotics.RobotStudio.Environment
{
    public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);
    public delegate void UpdateCommandUIEventHandler(object sender, UpdateCommandUIEventArgs e);
    public delegate void TrackCommandBarControlEventHandler(object sender, TrackCommandBarControlEventArgs e);

    public class ExecuteCommandEventArgs : EventArgs
    {
        public ExecuteCommandEventArgs(string id) { Id = id; }
        public string Id { get; }
    }

    public class UpdateCommandUIEventArgs : EventArgs
    {
        public UpdateCommandUIEventArgs(string id, bool enabled) { Id = id; Enabled = enabled; }
        public string Id { get; }
        public bool Enabled { get; set; }
    }

    public class TrackCommandBarControlEventArgs : EventArgs
    {
        public TrackCommandBarControlEventArgs(string id, bool enabled) { Id = id; Enabled = enabled; }
        public string Id { get; }
        public bool Enabled { get; }
        public string DisabledReason { get; set; }
    }

    public abstract class CommandBarControl
    {
        static readonly Dictionary<string, CommandBarControl> s_byId = new Dictionary<string, CommandBarControl>();

        protected CommandBarControl(string id, string caption)
        {
            Id = id;
            Caption = caption;
            if (id != null) s_byId[id] = this;
        }

        public string Id { get; }
        public string Caption { get; set; }
        public string HelpText { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }

        /// <summary>The control known to the host under this id, made if the host has none yet.</summary>
        internal static T FromId<T>(string id, Func<T> make) where T : CommandBarControl
        {
            return s_byId.TryGetValue(id, out CommandBarControl c) && c is T t ? t : make();
        }

        internal abstract ToolStripItem CreateItem(bool inMenu);

        internal virtual void UpdateItem(ToolStripItem item)
        {
            item.Text = Caption;
            item.ToolTipText = HelpText;
            item.Image = Image;
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public CommandBarButton(string id, string caption) : base(id, caption) { }

        public bool DefaultEnabled { get; set; } = true;
        public bool DefaultChecked { get; set; }
        public event ExecuteCommandEventHandler ExecuteCommand;
        public event UpdateCommandUIEventHandler UpdateCommandUI;

        public static CommandBarButton FromID(string id) => FromId(id, () => new CommandBarButton(id, id));

        /// <summary>Asks the button's and the host's UpdateCommandUI handlers whether the button is enabled.</summary>
        internal bool QueryEnabled()
        {
            UpdateCommandUIEventArgs e = new UpdateCommandUIEventArgs(Id, DefaultEnabled);
            UpdateCommandUI?.Invoke(this, e);
            UIEnvironment.RaiseUpdate(this, e);
            return e.Enabled;
        }

        /// <summary>What the host does when a user clicks the button: if it is enabled, ExecuteCommand
        /// is raised with its id, then the host's ExecutedCommand. Returns whether it ran.</summary>
        public bool PerformClick()
        {
            if (!QueryEnabled()) return false;
            ExecuteCommand?.Invoke(this, new ExecuteCommandEventArgs(Id));
            UIEnvironment.RaiseExecuted(this, Id);
            return true;
        }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            item.Tag = this;
            item.Click += (s, e) => PerformClick();
            item.MouseEnter += (s, e) =>
            {
                TrackCommandBarControlEventArgs t = new TrackCommandBarControlEventArgs(Id, QueryEnabled());
                UIEnvironment.RaiseTrack(this, t);
                item.ToolTipText = string.IsNullOrEmpty(t.DisabledReason) ? HelpText : HelpText + "\n" + t.DisabledReason;
            };
            return item;
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            item.Enabled = QueryEnabled();
            if (item is ToolStripButton b) b.Checked = DefaultChecked;
            if (item is ToolStripMenuItem m) m.Checked = DefaultChecked;
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup(string id, string caption) : base(id, caption) { Controls = new CommandBarControlCollection(); }

        public CommandBarControlCollection Controls { get; }

        internal virtual IEnumerable<CommandBarControl> Items => Controls;

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            item.Tag = this;
            foreach (CommandBarControl c in Items) item.DropDownItems.Add(c.CreateItem(true));
            item.DropDownOpening += (s, e) => CommandBarRenderer.UpdateItems(item.DropDownItems);
            return item;
        }
    }

    public class CommandBarGalleryPopup : CommandBarPopup
    {
        public CommandBarGalleryPopup(string id, string caption) : base(id, caption) { GalleryControls = new CommandBarControlCollection(); }

        public CommandBarControlCollection GalleryControls { get; }

        internal override IEnumerable<CommandBarControl> Items => GalleryControls.Concat(Controls);
    }

    public class CommandBarComboBoxItem
    {
        public CommandBarComboBoxItem(string caption) { Caption = caption; }
        public string Caption { get; set; }
        public override string ToString() => Caption;
    }

    public class CommandBarComboBox : CommandBarControl
    {
        public CommandBarComboBox(string id) : base(id, id) { }

        public List<CommandBarComboBoxItem> Items { get; } = new List<CommandBarComboBoxItem>();
        public int SelectedIndex { get; set; } = -1;
        public int Width { get; set; } = 100;

        public static CommandBarComboBox FromID(string id) => FromId(id, () => new CommandBarComboBox(id));

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripComboBox item = new ToolStripComboBox { Tag = this, DropDownStyle = ComboBoxStyle.DropDownList };
            item.SelectedIndexChanged += (s, e) => SelectedIndex = item.SelectedIndex;
            return item;
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            ToolStripComboBox combo = (ToolStripComboBox)item;
            combo.ToolTipText = HelpText;
            combo.Width = Width;
            if (!combo.Items.Cast<object>().SequenceEqual(Items))
            {
                combo.Items.Clear();
                combo.Items.AddRange(Items.ToArray());
            }
            if (combo.SelectedIndex != SelectedIndex && SelectedIndex < combo.Items.Count) combo.SelectedIndex = SelectedIndex;
        }
    }

    public class CommandBarSeparator : CommandBarControl
    {
        public CommandBarSeparator() : base(null, null) { }
        internal override ToolStripItem CreateItem(bool inMenu) => new ToolStripSeparator { Tag = this };
        internal override void UpdateItem(ToolStripItem item) { }
    }

    public class CommandBarHeader : CommandBarControl
    {
        public CommandBarHeader(string id) : base(id, null) { }
        internal override ToolStripItem CreateItem(bool inMenu) => new ToolStripLabel { Tag = this };
    }

    public class CommandBarControlCollection : Collection<CommandBarControl>
    {
        internal CommandBarControlCollection() { }

        public CommandBarControl this[string id] => this.FirstOrDefault(c => c.Id == id);

        protected override void InsertItem(int index, CommandBarControl item) { base.InsertItem(index, item); UIEnvironment.Touch(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); UIEnvironment.Touch(); }
        protected override void SetItem(int index, CommandBarControl item) { base.SetItem(index, item); UIEnvironment.Touch(); }
        protected override void ClearItems() { base.ClearItems(); UIEnvironment.Touch(); }
    }

    public class CommandBar
    {
        internal CommandBar() { }
        public CommandBarControlCollection Controls { get; } = new CommandBarControlCollection();
    }

    /// <summary>A tool strip showing a command bar, for use inside the add-in's own controls.</summary>
    public class ToolBarControl : ToolStrip
    {
        public ToolBarControl()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            CommandBarRenderer.Register(this, items => { foreach (CommandBarControl c in CommandBar.Controls) items.Add(c.CreateItem(false)); });
        }

        public CommandBar CommandBar { get; } = new CommandBar();

        public override void Refresh()
        {
            CommandBarRenderer.RefreshStrip(this);
            base.Refresh();
        }
    }

    /// <summary>Keeps the tool strips in step with their command bar controls: rebuilds a strip when
    /// controls were added or removed, and refreshes captions and enabled states, a few times a second.</summary>
    internal static class CommandBarRenderer
    {
        sealed class Binding { public ToolStrip Strip; public Action<ToolStripItemCollection> Build; public int Version = -1; }

        static readonly List<Binding> s_bindings = new List<Binding>();
        static Timer s_timer;

        internal static void Register(ToolStrip strip, Action<ToolStripItemCollection> build)
        {
            Binding b = new Binding { Strip = strip, Build = build };
            s_bindings.Add(b);
            strip.Disposed += (s, e) => s_bindings.Remove(b);
            if (s_timer == null)
            {
                s_timer = new Timer { Interval = 300 };
                // Strips that are in no window (a closed view's toolbar) wait until they are shown again.
                s_timer.Tick += (s, e) => { foreach (Binding x in s_bindings.ToArray()) if (x.Strip.FindForm() != null) pvRefresh(x); };
                s_timer.Start();
            }
        }

        internal static void RefreshStrip(ToolStrip strip)
        {
            Binding b = s_bindings.FirstOrDefault(x => x.Strip == strip);
            if (b != null) pvRefresh(b);
        }

        static void pvRefresh(Binding b)
        {
            try
            {
                if (b.Version != UIEnvironment.Version)
                {
                    b.Version = UIEnvironment.Version;
                    ToolStripItem[] old = b.Strip.Items.Cast<ToolStripItem>().ToArray();
                    b.Strip.Items.Clear();
                    foreach (ToolStripItem item in old) item.Dispose();
                    b.Build(b.Strip.Items);
                }
                if (b.Strip.Visible) UpdateItems(b.Strip.Items);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Tool strip refresh failed: " + ex.Message);
            }
        }

        internal static void UpdateItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                (item.Tag as CommandBarControl)?.UpdateItem(item);
                if (item is ToolStripDropDownItem dd && dd.HasDropDownItems && dd.DropDown.Visible) UpdateItems(dd.DropDownItems);
            }
        }
    }
}
