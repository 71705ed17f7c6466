// Stand-in for the host program's ribbon (ABB.Robotics.RobotStudio.Environment): tabs holding groups
// of command bar controls. The active tab shows as a tool strip in the main window.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ABB.Robotics.RobotStudio.Environment
{
    public enum RibbonControlLayout { Large, Medium, Small }

    public class RibbonTab
    {
        public RibbonTab(string id, string caption) { Id = id; Caption = caption; }
        public string Id { get; }
        public string Caption { get; set; }
        public RibbonGroupCollection Groups { get; } = new RibbonGroupCollection();
    }

    public class RibbonGroup
    {
        readonly Dictionary<CommandBarControl, RibbonControlLayout[]> m_layouts = new Dictionary<CommandBarControl, RibbonControlLayout[]>();

        public RibbonGroup(string id, string caption) { Id = id; Caption = caption; }
        public string Id { get; }
        public string Caption { get; set; }
        public CommandBarControlCollection Controls { get; } = new CommandBarControlCollection();

        /// <summary>Sets how the control is laid out in the ribbon, from the widest ribbon to the narrowest.</summary>
        public void SetControlLayout(CommandBarControl control, params RibbonControlLayout[] layouts)
        {
            m_layouts[control] = layouts;
            UIEnvironment.Touch();
        }

        internal bool IsLarge(CommandBarControl control) => m_layouts.TryGetValue(control, out RibbonControlLayout[] l) && l.Length > 0 && l[0] == RibbonControlLayout.Large;
    }

    public class RibbonGroupCollection : Collection<RibbonGroup>
    {
        internal RibbonGroupCollection() { }
        public RibbonGroup this[string id] => this.FirstOrDefault(g => g.Id == id);
        protected override void InsertItem(int index, RibbonGroup item) { base.InsertItem(index, item); UIEnvironment.Touch(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); UIEnvironment.Touch(); }
    }

    public class RibbonTabCollection : Collection<RibbonTab>
    {
        internal RibbonTabCollection() { }

        public RibbonTab this[string id] => this.FirstOrDefault(t => t.Id == id);

        protected override void InsertItem(int index, RibbonTab item) { base.InsertItem(index, item); UIEnvironment.Touch(); }

        protected override void RemoveItem(int index)
        {
            RibbonTab tab = this[index];
            base.RemoveItem(index);
            if (UIEnvironment.ActiveRibbonTab == tab) UIEnvironment.ActiveRibbonTab = Count > 0 ? this[0] : null;
            UIEnvironment.Touch();
        }
    }
}
