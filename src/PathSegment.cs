/*
 * Represents a span of a CAD edge between two parameter values, found either from a face and a
 * picked world point or given directly. Start and End are kept inside the edge's parameter range
 * and swap roles when Reversed is set. The StartPoint and EndPoint setters turn world points into
 * body-local parameters. Draw facets the span into a red trace and can ask the PathGenerator for
 * frames, wrapping each frame in a PointData that draws a sphere and arrows. Graphics build up
 * across Draw calls until Clear deletes them.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using RobotStudio.API.Internal;

#endregion

namespace ProcessPac
{
    public class PathSegment
    {
        #region Fields

        /// <summary>
        /// Kept in the edge's own direction; Reversed only swaps which of the two fields Start and
        /// End expose.
        /// </summary>
        private double _start; //Lower parameter of edge
        private double _end; //Upper parameter of edge
        private Part _part;
        /// <summary>
        /// Only the edge-and-point constructor sets this, and the Part lookup projects it onto
        /// parts; other constructors leave it at its default value.
        /// </summary>
        private Vector3 _point;
        private PathGenerator _PathGen;
        
        /// <summary>
        /// Filled by Draw and deleted by Clear.
        /// </summary>
        private List<TemporaryGraphic> _gfx = new List<TemporaryGraphic>(); //List of temporarygraphics

        /// <summary>
        /// One PointData per frame generated in Draw; Clear clears them.
        /// </summary>
        private List<PointData> _points = new List<PointData>();
        /// <summary>
        /// The edge's full range, used by the Start and End setters as the bounds a new value must
        /// respect.
        /// </summary>
        private ParameterRange _pRange; //Max range of edge
        /// <summary>
        /// Set only by the face-and-edge constructor, from the edge's grandparent; it is null when
        /// that object is not a Wire.
        /// </summary>
        private Wire _wire;
        private double _RotationAroundPath_X;

        private bool _firstSegment;
        /// <summary>
        /// Cleared on the first Part lookup so the assembly search runs once, even when it finds no
        /// part.
        /// </summary>
        private bool _findPart = true;

        #endregion

        #region Constructors

        /// <summary>
        /// The point is global and is moved into the face body's local frame before the face's
        /// loops are searched. If no edge holds it, Edge stays null and _start and _end stay 0.
        /// </summary>
        public PathSegment(PathGenerator pg, Face face, Vector3 point, bool FirstSegment, double RotationAroundPath_X)
        {
            this._firstSegment = FirstSegment;

            _PathGen = pg;
            Face = face;
            _RotationAroundPath_X = RotationAroundPath_X;

            // Edge parameters are defined in body-local coordinates, so the inverse global matrix
            // maps the world point into that frame.
            Matrix4 globalInv = face.Body.Transform.GlobalMatrix.Inverse();

            Edge = FindEdge(face, globalInv.MultiplyPoint(point));

            if (Edge != null)
            {
                Edge.GetParameterRange(out _pRange);
                _start = _pRange.Start;
                _end = _pRange.End;
            }
        }


        /// <summary>
        /// The point is stored as given, with no transform, and is used later only by the Part
        /// lookup.
        /// </summary>
        public PathSegment(PathGenerator pg, Edge edge, Vector3 point)
        {
            _PathGen = pg;
            Edge = edge;
            Edge.GetParameterRange(out _pRange);
            _start = _pRange.Start;
            _end = _pRange.End;
            _point = point;
        }


        public PathSegment(PathGenerator pg, Face face, Edge edge)
        {
            _PathGen = pg;
            Face = face;
            Edge = edge;
            _wire = edge.Parent.Parent as Wire;
            Edge.GetParameterRange(out _pRange);
            _start = _pRange.Start;
            _end = _pRange.End;
        }


        /// <summary>
        /// Same search as the first constructor, but FirstSegment stays false and the rotation
        /// about the path stays 0.
        /// </summary>
        public PathSegment(PathGenerator pg, Face face, Vector3 point)
        {
            _PathGen = pg;
            Face = face;

            Matrix4 tfm = face.Body.Transform.GlobalMatrix;
            Matrix4 globalInv = tfm.Inverse();

            Edge = FindEdge(face, globalInv.MultiplyPoint(point));

            if (Edge != null)
            {
                Edge.GetParameterRange(out _pRange);
                _start = _pRange.Start;
                _end = _pRange.End;
            }
        }

        #endregion

        #region Properties

        public bool Reversed { get; private set; }
        public bool FirstSegment
        {
            get { return this._firstSegment; }
            set { this._firstSegment = value; }
        }

        public void Reverse()
        {
            Reversed = !Reversed;
        }

        public Edge Edge { get; private set; }

        public Face Face { get; private set; }

        /// <summary>
        /// Null when the edge's parent is not a Coedge; Part and RelativeMatrix dereference it.
        /// </summary>
        public Coedge Coedge
        {
            get { return Edge.Parent as Coedge; }
        }

        /// <summary>
        /// For range [0,10] and not reversed, Start = 4 sets _start to 4, and Start = 12 is
        /// ignored. When reversed, Start writes _end and only needs the value to be at or above the
        /// range start.
        /// </summary>
        public double Start
        {
            get { return Reversed ? _end : _start; }
            set
            {
                if (Reversed && value >= _pRange.Start)
                {
                    _end = value;
                    return;
                }
                if (value <= _pRange.End)
                    _start = value;
            }
        }

        /// <summary>
        /// Mirror of Start: when reversed it writes _start and needs the value at or below the
        /// range end; otherwise it writes _end if the value is at or above the range start.
        /// </summary>
        public double End
        {
            get { return Reversed ? _start : _end; }
            set
            {
                if (Reversed && value <= _pRange.End)
                {
                    _start = value;
                    return;
                }
                if (value >= _pRange.Start)
                    _end = value;
            }
        }

        public double RotationAroundPath_X
        {
            get { return this._RotationAroundPath_X; }
            set { this._RotationAroundPath_X = value; }
        }

        /// <summary>
        /// Needs Face, so it only works for segments built with a face.
        /// </summary>
        public Vector3 EndPointGlobalTransform
        {
            get { return this.Face.Body.Transform.GlobalMatrix.MultiplyPoint(this.EndPoint); }
        }

        /// <summary>
        /// The getter returns a body-local point, and any exception from the edge becomes a zero
        /// vector. The setter takes a world point.
        /// </summary>
        public Vector3 StartPoint
        {
            get
            {
                try
                {
                    return Edge.GetPointAtParameter(Start);
                }
                catch
                {
                    return new Vector3();
                }
            }
            set
            {
                try
                {
                    Matrix4 tfmInv = Edge.Body.Transform.GlobalMatrix.Inverse();

                    Vector3 localPoint = tfmInv.MultiplyPoint(value);

                    double newStart = Edge.GetParameterAtPoint(localPoint);

                    // A circle may report a parameter below the range start. For a range starting
                    // at 0, a returned -1.57 becomes about 4.71, which lies in range.
                    if (Edge.EdgeType == EdgeType.Circle && newStart < _pRange.Start)
                        newStart += 2 * System.Math.PI;

                    // The parameter is taken only if it maps back onto the point, so points off
                    // the edge are ignored. Exceptions are swallowed as well.
                    if (Edge.GetPointAtParameter(newStart).AlmostEquals(localPoint))
                        Start = newStart;
                }
                catch
                {
                }
            }
        }


        public Vector3 EndPoint
        {
            get
            {
                try
                {
                    return Edge.GetPointAtParameter(End);
                }
                catch
                {
                    return new Vector3();
                }
            }
            set
            {
                try
                {
                    Matrix4 tfmInv = Edge.Body.Transform.GlobalMatrix.Inverse();

                    Vector3 localPoint = tfmInv.MultiplyPoint(value);

                    double newEnd = Edge.GetParameterAtPoint(localPoint);

                    // Same wrap-around for circles as in the StartPoint setter.
                    if (Edge.EdgeType == EdgeType.Circle && newEnd < _pRange.Start)
                        newEnd += 2 * System.Math.PI;

                    if (Edge.GetPointAtParameter(newEnd).AlmostEquals(localPoint))
                        End = newEnd;
                }
                catch
                {
                }
            }
        }


        //Part that faces belong to. May be null if PointOnFace didn't belong to a part.
        public Part Part
        {
            // The result is cached once found. Otherwise the search runs once: each Part under the
            // assembly root projects _point onto its surface. The closest hit wins, with 1e27
            // serving as the starting distance, and the owner of the hit face's body becomes the
            // part.
            get
            {
                if (_part != null) return _part;

                if (_findPart)
                {
                    _findPart = false;
                    // Reaches the assembly through Coedge, so the edge's parent must be a Coedge.
                    AssemblyRoot assembly = Coedge.GetInternalParentOfType<AssemblyRoot>();

                    if (assembly != null)
                    {
                        Vector3 normal = new Vector3();
                        Vector3 point = new Vector3();
                        Face face = null;
                        double dist = 1e27;
                        foreach (Part partItem in assembly.ChildInstances.OfType<Part>())
                        {
                            partItem.TryGetNormalToSurface(_point, out point, out normal, out face);
                            if (face != null && _point.Distance(point) < dist)
                            {
                                dist = _point.Distance(point);
                                _part = (Part) face.Body.Parent;
                            }
                        }
                    }
                }
                return _part;
            }
        }

        /// <summary>
        /// Gives the body's pose in the assembly frame: the part's transform relative to the
        /// assembly root, followed by the body's own matrix.
        /// </summary>
        public ABB.Robotics.Math.Matrix4 RelativeMatrix
        {
            get
            {
                AssemblyRoot assembly = Coedge.GetInternalParentOfType<AssemblyRoot>();
                Part part = (Part)Coedge.Body.Parent;
                return part.Transform.GetRelativeTransform(assembly) * Coedge.Body.Transform.Matrix;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The world point is made local and projected onto the edge. The result is true only if
        /// the parameter maps back to the same point, and an exception counts as false.
        /// </summary>
        public bool IsGlobalPointOnEdge(Vector3 point)
        {
            Matrix4 tfmInv = Edge.Body.Transform.GlobalMatrix.Inverse();

            Vector3 localPoint = tfmInv.MultiplyPoint(point);

            try
            {
                double startParam = Edge.GetParameterAtPoint(localPoint);
                Vector3 pointTest = Edge.GetPointAtParameter(startParam);

                return (pointTest.AlmostEquals(localPoint));
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Removes the trace and every point marker. Without it, repeated Draw calls stack
        /// duplicate graphics.
        /// </summary>
        public void Clear()
        {
            foreach (TemporaryGraphic g in _gfx) g.Delete();
            foreach (PointData p in _points) p.Clear();

            _gfx.Clear();
            _points.Clear();
        }


        /// <summary>
        /// The generator is filled for this segment first and then read back, so these two calls
        /// must stay in this order.
        /// </summary>
        public Matrix4[] GetMatrices()
        {
            List<Matrix4> res = new List<Matrix4>();
            _PathGen.GenerateMatrices(this);
            res.AddRange(_PathGen.GetMatrices());
            return res.ToArray();
        }

        /// <summary>
        /// Draws the faceted span as a world-space trace. With DrawPoints, it also adds one
        /// PointData per generated frame, and only the first frame of a first segment gets the
        /// larger marker.
        /// </summary>
        public void Draw(bool DrawPoints)
        {
            Vector3[] points = GetPoints();
            if (points == null) return;

            if (DrawPoints)
            {
                bool first = _firstSegment;

                _PathGen.GenerateMatrices(this);

                foreach (Matrix4 mat in _PathGen.GetMatrices())
                {
                    _points.Add(new PointData(mat, Reversed, first));

                    first = false;
                }
            }

            // Prefers the face's body transform and falls back to the edge's body transform; with
            // neither, points are drawn untransformed.
            Matrix4 tfm = Matrix4.Identity;

            if (Face != null)
                tfm = Face.Body.Transform.GlobalMatrix;
            else if (Edge != null)
                tfm = Edge.Body.Transform.GlobalMatrix;

            if (points.Length > 0) //added to check any points available
            {
                // The trace starts at the first faceted point and continues in red through the
                // rest.
                TemporaryGraphic t = GraphicControl.ActiveGraphicControl.TemporaryGraphics.DrawTrace(tfm.MultiplyPoint(points[0]), 5, double.MaxValue);
                for (int i = 1; i < points.Length; i++) t.ContinueTrace(tfm.MultiplyPoint(points[i]), Color.Red, false);

                _gfx.Add(t);
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Uses _start and _end directly, so faceting follows the edge's own direction whatever
        /// Reversed says. The facet tolerance is 0.001.
        /// </summary>
        private Vector3[] GetPoints()
        {
            double[] angles;
            Vector3[] points;
            Edge.Facet(_start, _end, 0.001, 0, 0, out points, out angles);
            return points;
        }


        //Find Edge on face that contains point
        private Edge FindEdge(Face face, Vector3 point)
        {
            // Tries every coedge of every loop. Edges that throw when projecting the point are
            // skipped.
            ParameterRange pRange = new ParameterRange();
            foreach (Loop loop in face.Loops)
                foreach (Coedge coedge in loop.Coedges)
                {
                    Edge edge = coedge.Edge;
                    double param;

                    try //Since all we know is face and point, we take all edges and try to find one that contains the point.
                    {
                        param = edge.GetParameterAtPoint(point);
                    }
                    catch
                    {
                        continue;
                    }

                    // Out-of-range parameters get one retry for circles. With a range of [0, 2π],
                    // a param of -0.5 becomes about 5.78 and is accepted. Anything still outside
                    // the range is skipped.
                    if (edge.GetParameterRange(out pRange))
                        if (param < pRange.Start || param > pRange.End)
                        {
                            if (param < 0 && edge.EdgeType == EdgeType.Circle)
                                param += 2 * System.Math.PI;

                            if (!(param >= pRange.Start && param <= pRange.End))
                                continue;
                        }

                    // The first edge whose parameter maps back onto the point is returned.
                    Vector3 point2 = edge.GetPointAtParameter(param);
                    if (point2.AlmostEquals(point))
                        return edge;
                }

            // Nothing found. return null.
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Draws the marker for one path point: a translucent yellow sphere, an approach arrow along
    /// the normal and a travel arrow along the tangent, all held in tmpGfx until Clear.
    /// </summary>
    internal class PointData
    {
        private System.Drawing.Color TravelColor { get; set; }
        private System.Drawing.Color ApproachColor { get; set; }
        List<ABB.Robotics.RobotStudio.Stations.Forms.TemporaryGraphic> tmpGfx = new List<ABB.Robotics.RobotStudio.Stations.Forms.TemporaryGraphic>();

        private ABB.Robotics.Math.Vector3 _point;
        private ABB.Robotics.Math.Vector3 _tangent;
        private ABB.Robotics.Math.Vector3 _normal;

        /// <summary>
        /// The tangent is taken in body-local space, negated unless reversed, and mapped to world.
        /// Without a face, only a small sphere is drawn. With a face, nothing is drawn if the
        /// surface normal cannot be found.
        /// </summary>
        internal PointData(ABB.Robotics.Math.Vector3 point, ABB.Robotics.RobotStudio.Stations.Face face, ABB.Robotics.RobotStudio.Stations.Edge edge, bool reversed, double RotationAroundPath_X)
        {
            SetColors();

            _point = point;

            ABB.Robotics.Math.Matrix4 tfmGlobal = edge.Body.Transform.GlobalMatrix;
            ABB.Robotics.Math.Matrix4 tfmGblInv = tfmGlobal.Inverse();

            ABB.Robotics.Math.Vector3 local = tfmGblInv.MultiplyPoint(_point);

            _tangent = (reversed) ? edge.GetTangent(local) : -edge.GetTangent(local);
            _tangent = tfmGlobal.MultiplyVector(_tangent);

            if (face == null)
            {
                DrawPoint(ABB.Robotics.RobotStudio.Stations.Forms.GraphicControl.ActiveGraphicControl.TemporaryGraphics);
                return;
            }

            ABB.Robotics.Math.Vector3 pos = new ABB.Robotics.Math.Vector3();
            if (face.GetNormalToSurface(_point, out pos, out _normal))
            {
                // When tangent and normal are not parallel, they are made orthonormal by taking
                // binormal = normal × tangent and then normal = tangent × binormal. The frame is
                // turned about the tangent by RotationAroundPath_X, and its z column becomes the
                // normal. In the parallel case the raw surface normal is kept.
                if (!_tangent.AlmostEquals(_normal) && !_tangent.AlmostEquals(-_normal))
                {
                    ABB.Robotics.Math.Vector3 binormal = _normal.Cross(_tangent);
                    binormal.Normalize();
                    _normal = _tangent.Cross(binormal);
                    _normal.Normalize();

                    ABB.Robotics.Math.Matrix4 homoMat = new ABB.Robotics.Math.Matrix4(_tangent, binormal, _normal, _point);
                    homoMat.Rotate(_point, _tangent, RotationAroundPath_X);

                    _normal = new ABB.Robotics.Math.Vector3(homoMat.z);
                }

                Draw(ABB.Robotics.RobotStudio.Stations.Forms.GraphicControl.ActiveGraphicControl.TemporaryGraphics, TravelColor, ApproachColor, false);
            }
        }

        /// <summary>
        /// The frame's translation is the position, its x column the travel direction and its z
        /// column the approach direction.
        /// </summary>
        internal PointData(ABB.Robotics.Math.Matrix4 mat, bool reversed, bool FirstSegment)
        {
            SetColors();

            _point = mat.Translation;
            _tangent = new ABB.Robotics.Math.Vector3(mat.x);
            _normal = new ABB.Robotics.Math.Vector3(mat.z);

            Draw(ABB.Robotics.RobotStudio.Stations.Forms.GraphicControl.ActiveGraphicControl.TemporaryGraphics, TravelColor, ApproachColor, FirstSegment);
        }

        /// <summary>
        /// Option values 0 and 3 map to red, 1 and 4 to green, and 2 and 5 to blue. Any other value
        /// leaves the color at its default.
        /// </summary>
        internal void SetColors()
        {
            int approachColor = (int)ABB.Robotics.RobotStudio.Options.GetValue("RobotStudio", "Mechanism.ApproachVector");
            int travelColor = (int)ABB.Robotics.RobotStudio.Options.GetValue("RobotStudio", "Mechanism.TravelVector");
            if (travelColor == 0 || travelColor == 3) TravelColor = System.Drawing.Color.Red;
            if (travelColor == 1 || travelColor == 4) TravelColor = System.Drawing.Color.Green;
            if (travelColor == 2 || travelColor == 5) TravelColor = System.Drawing.Color.Blue;

            if (approachColor == 0 || approachColor == 3) ApproachColor = System.Drawing.Color.Red;
            if (approachColor == 1 || approachColor == 4) ApproachColor = System.Drawing.Color.Green;
            if (approachColor == 2 || approachColor == 5) ApproachColor = System.Drawing.Color.Blue;
        }

        internal void Clear()
        {
            foreach (ABB.Robotics.RobotStudio.Stations.Forms.TemporaryGraphic t in tmpGfx) t.Delete();
            tmpGfx.Clear();
        }

        /// <summary>
        /// Earlier arrows are removed first, and the sizes scale with the frame-size option. With a
        /// size of 100, a first segment gets a sphere of radius 20 and an approach arrow 150 long;
        /// other segments get 10 and 100. Arrow lengths also scale with the length of the tangent
        /// and normal vectors.
        /// </summary>
        internal void Draw(ABB.Robotics.RobotStudio.Stations.Forms.TemporaryGraphicCollection coll, System.Drawing.Color travelColor, System.Drawing.Color approachColor, bool FirstSegment)
        {
            double size = (double)ABB.Robotics.RobotStudio.Options.GetValue("RobotStudio", "Graphics.FrameSize.Current");
            Clear();
            if (FirstSegment)
            {
                tmpGfx.Add(coll.DrawSphere(_point, size * 0.2, System.Drawing.Color.FromArgb(128, System.Drawing.Color.Yellow)));
                tmpGfx.Add(coll.DrawArrow(_point, _point + _normal * size * 1.5, size * 0.2, 2, approachColor));
            }
            else
            {
                tmpGfx.Add(coll.DrawSphere(_point, size * 0.1, System.Drawing.Color.FromArgb(128, System.Drawing.Color.Yellow)));
                tmpGfx.Add(coll.DrawArrow(_point, _point + _normal * size, size * 0.2, 2, approachColor));
            }

            // Runs from point + tangent back to the point, so the travel arrowhead sits on the
            // path point.
            tmpGfx.Add(coll.DrawArrow(_point + _tangent * size, _point, size * 0.2, 2, travelColor));
        }

        /// <summary>
        /// Replaces any earlier graphics with a single sphere of radius 0.05 × frame size.
        /// </summary>
        internal void DrawPoint(ABB.Robotics.RobotStudio.Stations.Forms.TemporaryGraphicCollection coll)
        {
            double size = (double)ABB.Robotics.RobotStudio.Options.GetValue("RobotStudio", "Graphics.FrameSize.Current");
            Clear();

            tmpGfx.Add(coll.DrawSphere(_point, size * 0.05, System.Drawing.Color.FromArgb(128, System.Drawing.Color.Yellow)));
        }
    }

}
