// Stand-in for the host program's reference frame chooser (ABB.Robotics.RobotStudio.Stations.Forms):
// a combo box listing reference coordinate systems (world, UCS, a parent work object, a local frame);
// the chosen one converts matrices between world coordinates and its own frame.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>The frame a reference coordinate system stands on: a component's transform or a frame of
    /// program data, read when asked, so it follows the frame when that moves.</summary>
    public sealed class RefCoordSysFrame
    {
        readonly Func<Matrix4> m_global;

        RefCoordSysFrame(Func<Matrix4> global) { m_global = global; }

        internal static readonly RefCoordSysFrame World = new RefCoordSysFrame(() => Matrix4.Identity);

        public Matrix4 GlobalMatrix => m_global();

        public static implicit operator RefCoordSysFrame(Transform t) => t == null ? null : new RefCoordSysFrame(() => t.GlobalMatrix);
        public static implicit operator RefCoordSysFrame(RsFrame f) => f == null ? null : new RefCoordSysFrame(() => f.GlobalMatrix);
    }

    /// <summary>One reference frame a ReferenceComboBox can offer.</summary>
    public abstract class RefCoordSysItem
    {
        protected RefCoordSysItem(string text) { Text = text; }

        public string Text { get; }

        public virtual RefCoordSysFrame Transform { get; set; }

        /// <summary>A world matrix expressed in this frame (or in the given one).</summary>
        public Matrix4 GetMatrixInReference(Transform reference, Matrix4 matrix) => pvFrame(reference).Inverse().Multiply(matrix);

        /// <summary>A matrix given in this frame, expressed in world coordinates.</summary>
        public Matrix4 GetGlobalMatrixFromReference(Matrix4 matrix) => pvFrame(null).Multiply(matrix);

        Matrix4 pvFrame(RefCoordSysFrame reference) => (reference ?? Transform ?? RefCoordSysFrame.World).GlobalMatrix;

        public override string ToString() => Text;
    }

    public class WorldRefCoordSys : RefCoordSysItem
    {
        public WorldRefCoordSys() : this("World") { }
        public WorldRefCoordSys(string text) : base(text) { Transform = RefCoordSysFrame.World; }
    }

    /// <summary>The station's user coordinate system.</summary>
    public class UcsRefCoordSys : RefCoordSysItem
    {
        public UcsRefCoordSys() : this("UCS") { }
        public UcsRefCoordSys(string text) : base(text) { }

        public override RefCoordSysFrame Transform
        {
            get { return (RefCoordSysFrame)(Project.ActiveProject as Station)?.UCS ?? RefCoordSysFrame.World; }
            set { }
        }
    }

    /// <summary>The frame of the selected object's parent, e.g. its work object.</summary>
    public class ParentRefCoordSys : RefCoordSysItem
    {
        public ParentRefCoordSys(string text) : base(text) { }
    }

    /// <summary>The selected object's own frame.</summary>
    public class LocalRefCoordSys : RefCoordSysItem
    {
        public LocalRefCoordSys(string text) : base(text) { }
    }

    /// <summary>The frames a ReferenceComboBox offers, and the one chosen in it.</summary>
    public class RefCoordSys
    {
        public RefCoordSys() { Items = new RefCoordSysItemCollection(this); }

        public RefCoordSysItemCollection Items { get; }
        internal int CurrentIndex;
        internal event EventHandler ItemsChanged;
        internal void RaiseItemsChanged() => ItemsChanged?.Invoke(this, EventArgs.Empty);

        public RefCoordSysItem Current => CurrentIndex >= 0 && CurrentIndex < Items.Count ? Items[CurrentIndex] : null;
    }

    public class RefCoordSysItemCollection : Collection<RefCoordSysItem>
    {
        readonly RefCoordSys m_owner;
        internal RefCoordSysItemCollection(RefCoordSys owner) { m_owner = owner; }
        protected override void InsertItem(int index, RefCoordSysItem item) { base.InsertItem(index, item); m_owner.RaiseItemsChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); m_owner.RaiseItemsChanged(); }
    }

    public class ReferenceComboBox : ComboBox
    {
        RefCoordSys m_refCoordSys;

        public ReferenceComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; }

        public event EventHandler SelectionChanged;
        /// <summary>The chosen frame, as its item.</summary>
        public new RefCoordSysItem SelectedItem => (RefCoordSysItem)base.SelectedItem;
        public bool ShowGraphicalFrame { get; set; }
        public double GraphicalFrameSize { get; set; } = 0.25;
        public int GraphicalFrameWidth { get; set; } = 5;

        public RefCoordSys RefCoordSys
        {
            get { return m_refCoordSys; }
            set
            {
                if (m_refCoordSys != null) m_refCoordSys.ItemsChanged -= pvFill;
                m_refCoordSys = value;
                if (value != null) value.ItemsChanged += pvFill;
                pvFill(this, EventArgs.Empty);
            }
        }

        void pvFill(object sender, EventArgs e)
        {
            int keep = m_refCoordSys == null ? -1 : System.Math.Max(0, m_refCoordSys.CurrentIndex);
            Items.Clear();
            if (m_refCoordSys == null) return;
            foreach (RefCoordSysItem item in m_refCoordSys.Items) Items.Add(item);
            SelectedIndex = keep < Items.Count ? keep : -1;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (m_refCoordSys != null && SelectedIndex >= 0) m_refCoordSys.CurrentIndex = SelectedIndex;
            SelectionChanged?.Invoke(this, e);
        }
    }
}
