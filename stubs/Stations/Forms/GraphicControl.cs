// Stand-in for the host program's 3-D view and picking (ABB.Robotics.RobotStudio.Stations.Forms).
// Nothing is rendered: the view keeps its temporary graphics in memory, and a pick in the view is
// raised through GraphicPicker.RaisePick, the one way the example and the tests act as the user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations.Forms
{
    public enum SelectionModes { Object, Components, Face }

    public enum SnapMode { None, Face, SurfaceAndEdge }

    public delegate void GraphicPickEventHandler(object sender, GraphicPickEventArgs e);

    public class GraphicPickEventArgs : EventArgs
    {
        public GraphicPickEventArgs(object pickedObject, Vector3 pickedPosition)
        {
            PickedObject = pickedObject;
            PickedPosition = pickedPosition;
        }

        /// <summary>What was hit: a face, an edge or a part, by the selection mode.</summary>
        public object PickedObject { get; }
        /// <summary>The picked point, in world coordinates (metres).</summary>
        public Vector3 PickedPosition { get; }
    }

    public class GraphicPicker
    {
        internal GraphicPicker() { }

        public SelectionModes SelectionMode { get; set; }
        public SnapMode SnapMode { get; set; }
        public bool SelectionPreview { get; set; }

        public static event GraphicPickEventHandler GraphicPick;
        public static event GraphicPickEventHandler GraphicPickPreview;

        /// <summary>Does what a pick in the active 3-D view does: raises GraphicPick (or, with preview, the
        /// hover's GraphicPickPreview) for the picked object (a Face, Edge or Part) at a world point.</summary>
        public static void RaisePick(object pickedObject, Vector3 position, bool preview = false)
        {
            GraphicPickEventArgs e = new GraphicPickEventArgs(pickedObject, position);
            object sender = GraphicControl.ActiveGraphicControl?.Picker;
            if (preview) GraphicPickPreview?.Invoke(sender, e);
            else GraphicPick?.Invoke(sender, e);
        }
    }

    public class GraphicControl : UserControl
    {
        static readonly List<GraphicControl> s_all = new List<GraphicControl>();
        static GraphicControl s_active;

        public GraphicControl()
        {
            BackColor = Color.FromArgb(200, 210, 225);
            s_all.Add(this);
            if (s_active == null) ActiveGraphicControl = this;
        }

        public static GraphicControl ActiveGraphicControl
        {
            get { return s_active; }
            internal set
            {
                if (s_active == value) return;
                s_active = value;
                ActiveGraphicControlChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler ActiveGraphicControlChanged;

        public GraphicPicker Picker { get; } = new GraphicPicker();
        public TemporaryGraphicCollection TemporaryGraphics { get; } = new TemporaryGraphicCollection();
        internal Vector3 Center;

        /// <summary>Turns the view to look at a point; the zoom is the view's size in metres.</summary>
        public void ViewCenter(Vector3 center, double zoom)
        {
            Center = center;
            Invalidate();
        }

        public static void UpdateAll()
        {
            foreach (GraphicControl gc in s_all) gc.Invalidate();
        }

        protected override void OnEnter(EventArgs e)
        {
            ActiveGraphicControl = this;
            base.OnEnter(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString("3-D view (not rendered): " + TemporaryGraphics.Count + " temporary graphics", Font, Brushes.DimGray, 8, 8);
        }

        protected override void Dispose(bool disposing)
        {
            s_all.Remove(this);
            if (s_active == this) ActiveGraphicControl = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>A shape drawn in the view for a while: kept as its kind, points, size and colour.</summary>
    public class TemporaryGraphic
    {
        readonly TemporaryGraphicCollection m_owner;

        internal TemporaryGraphic(TemporaryGraphicCollection owner, string kind, Color color, double size, params Vector3[] points)
        {
            m_owner = owner;
            Kind = kind;
            Color = color;
            Size = size;
            Points.AddRange(points);
        }

        public string Kind { get; }
        public Color Color { get; private set; }
        public double Size { get; }
        public List<Vector3> Points { get; } = new List<Vector3>();

        /// <summary>Adds a point to a trace.</summary>
        public void ContinueTrace(Vector3 point, Color color, bool newSegment)
        {
            Points.Add(point);
            Color = color;
        }

        public void Delete() => m_owner.Remove(this);
    }

    public class TemporaryGraphicCollection : IEnumerable<TemporaryGraphic>
    {
        readonly List<TemporaryGraphic> m_items = new List<TemporaryGraphic>();

        internal TemporaryGraphicCollection() { }

        public int Count => m_items.Count;

        public TemporaryGraphic DrawSphere(Vector3 center, double radius, Color color) => pvAdd(new TemporaryGraphic(this, "Sphere", color, radius, center));

        public TemporaryGraphic DrawArrow(Vector3 from, Vector3 to, double radius, double headRatio, Color color) => pvAdd(new TemporaryGraphic(this, "Arrow", color, radius, from, to));

        public TemporaryGraphic DrawTrace(Vector3 start, double lineWidth, double maxLength) => pvAdd(new TemporaryGraphic(this, "Trace", Color.Black, lineWidth, start));

        internal void Remove(TemporaryGraphic g) => m_items.Remove(g);

        TemporaryGraphic pvAdd(TemporaryGraphic g)
        {
            m_items.Add(g);
            return g;
        }

        public IEnumerator<TemporaryGraphic> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_items.GetEnumerator();
    }
}
