using System.Collections.Generic;
using System.Drawing;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.ppSupport
{
    /// <summary>
    /// Kinds of marker an IndicatorObject draws; the numbers are passed as plain ints.
    /// </summary>
    public enum IndicatorType
    {
        Tool = 1,
        Frame = 4
    }

    /// <summary>
    /// A temporary marker in the active graphics view: a tool (an arrow along the frame's z axis
    /// ending at its origin), a coordinate frame (x, y and z arrows) or a line through points.
    /// It is redrawn when moved or shown and must be removed with Remove.
    /// </summary>
    public class IndicatorObject
    {
        private static readonly Color[] cColors = { Color.Yellow, Color.Orange, Color.Red, Color.Magenta, Color.Blue, Color.Cyan, Color.Green, Color.LightGray, Color.White, Color.Black, Color.Lime };

        private readonly List<TemporaryGraphic> _Graphics = new List<TemporaryGraphic>();
        private readonly int _Type;
        private readonly bool _InvertDirection;
        private readonly double _Size;
        private readonly Color _Color;
        private readonly List<Vector3> _Points;
        private Matrix4 _Position;
        private bool _Visible = true;

        /// <summary>
        /// Type is an IndicatorType value, Size the marker length in metres and ColorIndex picks
        /// the marker colour. InvertDirection turns a tool arrow to point away from the origin.
        /// </summary>
        public IndicatorObject(int Type, bool InvertDirection, Matrix4 Position, double Size, int ColorIndex)
        {
            _Type = Type;
            _InvertDirection = InvertDirection;
            _Position = Position;
            _Size = Size;
            _Color = pvColor(ColorIndex);
            pvDraw();
        }

        private IndicatorObject(List<Vector3> Points, double Width, int ColorIndex)
        {
            _Points = Points;
            _Size = Width;
            _Color = pvColor(ColorIndex);
            pvDraw();
        }

        /// <summary>
        /// A line through the points in list order, with a sphere at the first point.
        /// </summary>
        public static IndicatorObject CreateIndicatorFromPointLists(List<PathGeneration.facetPoint> Points, double Width, int ColorIndex)
        {
            List<Vector3> Positions = new List<Vector3>();
            foreach (PathGeneration.facetPoint Point in Points)
                Positions.Add(Point.Point);
            return new IndicatorObject(Positions, Width, ColorIndex);
        }

        /// <summary>
        /// A line along the edge in world coordinates, starting at its end when Reversed.
        /// </summary>
        public static IndicatorObject CreateIndicatorFromEdge(Edge Edge, bool Reversed, double Width, int ColorIndex)
        {
            const int cSteps = 20;
            List<Vector3> Positions = new List<Vector3>();
            Matrix4 Global = Edge.Body.Transform.GlobalMatrix;
            ParameterRange Range = new ParameterRange();
            if (Edge.GetParameterRange(out Range))
            {
                for (int i = 0; i <= cSteps; i++)
                {
                    double t = Range.Start + (Range.End - Range.Start) * i / cSteps;
                    Positions.Add(Global.MultiplyPoint(Edge.GetPointAtParameter(t)));
                }
            }
            if (Reversed)
                Positions.Reverse();
            return new IndicatorObject(Positions, Width, ColorIndex);
        }

        public Matrix4 Position
        {
            get { return _Position; }
            set
            {
                _Position = value;
                pvDraw();
            }
        }

        public bool Visible
        {
            get { return _Visible; }
            set
            {
                _Visible = value;
                pvDraw();
            }
        }

        public void Remove()
        {
            foreach (TemporaryGraphic Graphic in _Graphics)
                Graphic.Delete();
            _Graphics.Clear();
        }

        #region Private helpers

        private static Color pvColor(int ColorIndex)
        {
            return cColors[((ColorIndex % cColors.Length) + cColors.Length) % cColors.Length];
        }

        private void pvDraw()
        {
            Remove();
            if (!_Visible || GraphicControl.ActiveGraphicControl == null)
                return;
            TemporaryGraphicCollection Collection = GraphicControl.ActiveGraphicControl.TemporaryGraphics;

            if (_Points != null)
            {
                if (_Points.Count == 0)
                    return;
                TemporaryGraphic Trace = Collection.DrawTrace(_Points[0], (int)System.Math.Max(1, _Size), double.MaxValue);
                double Length = 0;
                for (int i = 1; i < _Points.Count; i++)
                {
                    Trace.ContinueTrace(_Points[i], _Color, false);
                    Length += _Points[i].Distance(_Points[i - 1]);
                }
                _Graphics.Add(Trace);
                // The start sphere shows the direction of the line.
                if (Length > 0)
                    _Graphics.Add(Collection.DrawSphere(_Points[0], Length * 0.02, _Color));
                return;
            }

            Vector3 Origin = _Position.Translation;
            Vector3 AxisX = _Position.MultiplyVector(new Vector3(1, 0, 0));
            Vector3 AxisY = _Position.MultiplyVector(new Vector3(0, 1, 0));
            Vector3 AxisZ = _Position.MultiplyVector(new Vector3(0, 0, 1));
            double Radius = _Size * 0.05;

            if (_Type == (int)IndicatorType.Frame)
            {
                _Graphics.Add(Collection.DrawArrow(Origin, Origin.Add(AxisX.Multiply(_Size)), Radius, 2, Color.Red));
                _Graphics.Add(Collection.DrawArrow(Origin, Origin.Add(AxisY.Multiply(_Size)), Radius, 2, Color.Green));
                _Graphics.Add(Collection.DrawArrow(Origin, Origin.Add(AxisZ.Multiply(_Size)), Radius, 2, Color.Blue));
                _Graphics.Add(Collection.DrawSphere(Origin, Radius, _Color));
            }
            else
            {
                Vector3 Back = Origin.Subtract(AxisZ.Multiply(_Size));
                if (_InvertDirection)
                    _Graphics.Add(Collection.DrawArrow(Origin, Back, Radius, 2, _Color));
                else
                    _Graphics.Add(Collection.DrawArrow(Back, Origin, Radius, 2, _Color));
                _Graphics.Add(Collection.DrawSphere(Origin, Radius, _Color));
            }
        }

        #endregion
    }
}
