/*
 * Builds robot target frames along chains of CAD edges picked by the user, and exports them as 2D
 * shape data. Segments are added one at a time from a face pick, an edge or a whole face loop.
 * Each one is checked against the list of used edges and against the previous segment's end, and
 * it may be flipped to join. Previews pass the same checks but live in a separate list.
 * GenerateMatrices samples every segment, optionally replaces runs of samples with fitted circle
 * arcs, and turns each point into a frame whose X follows the tangent and whose Z comes from a
 * surface normal. Those frames go into one shared matrix list with a parallel list of point types,
 * while trimming by percentage, reversal, centre-frame calculation and RAPID module output all
 * read the same segment list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ProcessPac
{
    using ABB.Robotics.Math;
    using ABB.Robotics.RobotStudio;
    using ABB.Robotics.RobotStudio.Stations;
    using RobotStudio.API.Internal;

    /// <summary>
    /// Class for generating paths
    /// </summary>
    public class PathGenerator
    {
        /// <summary>
        /// point type
        /// </summary>
        public enum PointType
        {
            /// <summary>
            /// undefined
            /// </summary>
            Undefined = -1,
            /// <summary>
            /// linear point
            /// </summary>
            Linear = 0,
            /// <summary>
            /// circle's control point
            /// </summary>
            CirclePoint = 1,
            /// <summary>
            /// circle's via point
            /// </summary>
            CircleViaPoint = 2
        };


        /// <summary>
        /// Upper bound on the cosine between two directions from a circle's first sample: toward
        /// the fitted middle point and toward the last sample. ValidCircle rejects a fit above it,
        /// because the middle point then lies almost on the straight chord.
        /// </summary>
        private const double ARCCOS_ONEDEGREE_LIMIT = 0.9998;

        /// <summary>
        /// used to save information about circle
        /// </summary>
        private struct CircleApprox
        {
            /// <summary>
            /// first point index
            /// </summary>
            public int StartPoint;
            /// <summary>
            /// last point index
            /// </summary>
            public int EndPoint;
            /// <summary>
            /// point in the middle of the circle
            /// </summary>
            public Vector3 AveragePoint;
        }

        /// <summary>
        /// used to save points
        /// </summary>
        private struct Point
        {
            /// <summary>
            /// point type
            /// </summary>
            public PointType pointType;
            /// <summary>
            /// point
            /// </summary>
            public Vector3 point;
            /// <summary>
            /// tangent
            /// </summary>
            public Vector3 tangent;
        }

        /// <summary>
        /// used for 2D Shape Data
        /// </summary>
        public struct PathPos
        {
            /// <summary>
            /// matrix
            /// </summary>
            public Matrix4 Pos;

            /// <summary>
            /// type
            /// </summary>
            public e_2DPathPosType Type;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="pos">matrix</param>
            /// <param name="type">type</param>
            public PathPos(Matrix4 pos, e_2DPathPosType type)
            {
                // A struct constructor has to assign every field before it returns, so both fields
                // are set here.
                Pos = pos;
                Type = type;
            }
        }

        /// <summary>
        /// Largest distance at which two endpoints count as joined in NoGap. The constructor
        /// replaces this default when the RobotStudio option Geometry.AutoPath.MaxGap holds a
        /// double.
        /// </summary>
        double _maxGap = 0.0001;
        /// <summary>
        /// Committed segments in path order. Trimming, reversal, export and target generation all
        /// walk this list, and ensureContinuity compares each new segment with its last entry.
        /// </summary>
        List<PathSegment> _segments = new List<PathSegment>();

        /// <summary>
        /// Generated target frames. The entry at the same index in _MatrixTypeList gives the kind
        /// of point each frame came from. CreateMatrixInCollection is the only place that appends
        /// to both lists, which keeps their lengths equal; GenerateMatrices later overwrites some
        /// frames in place.
        /// </summary>
        List<Matrix4> _MatrixList = new List<Matrix4>();
        List<PointType> _MatrixTypeList = new List<PointType>();

        /// <summary>
        /// Marker for the currently previewed pick point; ClearPreview and PreviewStartEnd clear it
        /// before it is replaced.
        /// </summary>
        PointData _PreviewPoint;
        /// <summary>
        /// Segments drawn only as a preview with Draw(false). They never enter _segments and are
        /// cleared on the next preview or when a segment is committed.
        /// </summary>
        List<PathSegment> _Preview = new List<PathSegment>();

        /// <summary>
        /// Edges already used by the path. ValidEdge and the edge and wire methods consult it to
        /// refuse reuse, and RemoveLast, Clear and AddLoop keep it in step with _segments.
        /// </summary>
        List<Edge> _Edges = new List<Edge>();

        /// <summary>
        /// Length left past the last constant-length sample of the previous segment, or -1 for
        /// none. ApproximateConstantLength both reads and rewrites it, so sample spacing runs on
        /// across segment boundaries.
        /// </summary>
        private double _RemainderLenght = -1;

        /// <summary>
        /// Taken from the coedge of the first segment passed to AddSegment(PathSegment) and not
        /// replaced afterwards.
        /// </summary>
        private AssemblyRoot m_AssembliesRoot;
        /// <summary>
        /// Reference face set by SetReferenceSurface, stored together with its part.
        /// GenerateMatrices overwrites both from each segment that has a face while
        /// UseReferenceSurface is off, and the normal lookups use m_Face while UseReferenceSurface
        /// is on.
        /// </summary>
        private Face m_Face;
        private GraphicComponent m_PartOfFace;

        /// <summary>
        /// constructor
        /// </summary>
        public PathGenerator()
        {
            // Options.GetValue returns an object, so the type test keeps the built-in default when
            // the option is missing or is not a double.
            object gap = Options.GetValue("RobotStudio", "Geometry.AutoPath.MaxGap");
            _maxGap = (gap is double) ? (double)gap : _maxGap;
            FaceInModel = false;
            Circular = true;
            ConstantLength = false;
            PriorityTangent = true;
            Offset = 0.0; // mm
            // CalcDiffCirc rejects circles whose radius times 1000 exceeds this value plus 0.5, so
            // the default admits radii up to 0.1005 in geometry units.
            MaxRadius = 100;
            // Approximate uses 30 percent of this value, 0.00015, as its faceting tolerance.
            // CreateCircleAndLines compares chord deviations with 1000 times it, which is 0.5.
            CordaFault = 0.0005;
            ApproachOffset = 0.0;
            DepartOffset = 0.0;
            // Both limits are written divided by 1000, giving 0.002 and 0.1. That is the same
            // scale as the edge lengths that AddSegment multiplies by 1000 for display.
            MinDistance = 2.0 / 1000;
            MaxDistance = 100.0 / 1000;
            BaseOffset = 0.0; // mm
            SideOffset = 0.0; // mm
            BisectorOffset = 0.0; // mm
            // Together with UseReferenceSurface and whether a segment has a face, this flag
            // decides where GenerateMatrixCollection takes each normal from.
            UseClosestPartReference = true;
            UseReferenceSurface = false;
        }

        /// <summary>
        /// indicate if reference surface is used
        /// </summary>
        /// <value></value>
        public bool UseReferenceSurface
        {
            get;
            set;
        }

        /// <summary>
        /// approach offset
        /// </summary>
        /// <value></value>
        public double ApproachOffset
        {
            get;
            set;
        }

        /// <summary>
        /// base plate offset
        /// </summary>
        /// <value></value>
        public double BaseOffset
        {
            get;
            set;
        }

        /// <summary>
        /// bisector line offset
        /// </summary>
        /// <value></value>
        public double BisectorOffset
        {
            get;
            set;
        }

        /// <summary>
        /// indicate if fit circle is used
        /// </summary>
        /// <value></value>
        public bool Circular
        {
            // When false, CreStrLinCirc2 skips circle fitting so every sample stays linear.
            // GenerateMatrixCollection then also drops samples within MinDistance of the
            // previously accepted one.
            get;
            set;
        }

        /// <summary>
        /// indicate if all points must be equal to cordafault
        /// </summary>
        public bool ConstantLength
        {
            // Switches sampling to ApproximateConstantLength and turns off the MinDistance filters
            // in GenerateMatrixCollection and CreateMatrixInCollection.
            get;
            set;
        }

        /// <summary>
        /// allowed fault
        /// </summary>
        /// <value></value>
        public double CordaFault
        {
            get;
            set;
        }

        /// <summary>
        /// depart offset
        /// </summary>
        /// <value></value>
        public double DepartOffset
        {
            get;
            set;
        }

        /// <summary>
        /// max radius in circle fitting
        /// </summary>
        /// <value></value>
        public double MaxRadius
        {
            get;
            set;
        }

        /// <summary>
        /// minimum distance between adjacent points
        /// </summary>
        /// <value></value>
        public double MinDistance
        {
            // Read in three places: the frame spacing test in CreateMatrixInCollection, the point
            // spacing test in GenerateMatrixCollection when Circular is off, and FilterPoints
            // before export or centre calculation.
            get;
            set;
        }

        /// <summary>
        /// maximum distance between adjacent points
        /// </summary>
        /// <value></value>
        public double MaxDistance
        {
            // Step-length limit for faceting in Approximate, and the fixed step in
            // ApproximateConstantLength.
            get;
            set;
        }

        /// <summary>
        /// offset for pointing durectly to surface
        /// </summary>
        /// <value></value>
        public double Offset
        {
            // GenerateMatrixCollection moves each sample by this distance along its normal before
            // building the frame; positive values move in the normal's direction.
            get;
            set;
        }

        public bool PriorityTangent
        {
            get;
            set;
        }

        /// <summary>
        /// indicate if face is in model
        /// </summary>
        /// <value></value>
        public bool FaceInModel
        {
            get;
            set;
        }

        /// <summary>
        /// side line offset
        /// </summary>
        public double SideOffset
        {
            get;
            set;
        }

        /// <summary>
        /// for points in/out determination
        /// </summary>
        public bool UseClosestPartReference
        {
            // Consulted only when neither the segment's own face (with UseReferenceSurface off)
            // nor a set reference face (with it on) supplies the normal.
            get;
            set;
        }

        private bool NoGap(Vector3 p1, Vector3 p2)
        {
            // The comparison is strict, so points exactly _maxGap apart count as a gap.
            return ((p1 - p2).Length() < _maxGap);
        }

        /// <summary>
        /// Checks if the two pathsegments are connected
        /// </summary>
        /// <returns> true if ps is connected to this pathsegment, false otherwise</returns>
        private bool ensureContinuity(PathSegment ps)
        {

            // An empty path accepts any segment in its current direction.
            if (_segments.Count == 0)
            {
                return true;
            }
            // With two or more committed segments only the new segment may flip. Each test maps
            // both endpoints through their RelativeMatrix before comparing. Reverse changes the
            // segment in place, so a true result leaves it in whichever orientation matched.
            if (_segments.Count > 1)
            {
                PathSegment prevSegment = _segments[_segments.Count - 1];
                if (NoGap(prevSegment.RelativeMatrix.MultiplyPoint(prevSegment.EndPoint),
                ps.RelativeMatrix.MultiplyPoint(ps.StartPoint)))
                {
                    return true;
                }
                ps.Reverse();

                if (NoGap(prevSegment.RelativeMatrix.MultiplyPoint(prevSegment.EndPoint),
                ps.RelativeMatrix.MultiplyPoint(ps.StartPoint)))
                {
                    return true;
                }
            }
            else
            {
                // With exactly one committed segment its direction is not fixed yet, so four
                // pairings are tried in turn: new forward, new reversed, both reversed, then old
                // reversed with new forward. When the old segment ends up flipped it is cleared
                // and redrawn so its graphics follow the new direction.
                PathSegment prevSegment = _segments[0];
                if (NoGap(prevSegment.RelativeMatrix.MultiplyPoint(prevSegment.EndPoint),
                    ps.RelativeMatrix.MultiplyPoint(ps.StartPoint)))
                {
                    return true;
                }
                ps.Reverse();
                if (NoGap(prevSegment.RelativeMatrix.MultiplyPoint(prevSegment.EndPoint),
                    ps.RelativeMatrix.MultiplyPoint(ps.StartPoint)))
                {
                    return true;
                }
                prevSegment.Reverse();
                if (NoGap(prevSegment.RelativeMatrix.MultiplyPoint(prevSegment.EndPoint),
                    ps.RelativeMatrix.MultiplyPoint(ps.StartPoint)))
                {
                    prevSegment.Clear();
                    prevSegment.Draw(true);
                    return true;
                }
                ps.Reverse();
                // This last pairing compares the local EndPoint and StartPoint directly, without
                // the relative matrices.
                if (NoGap(prevSegment.EndPoint, ps.StartPoint))
                {
                    prevSegment.Clear();
                    prevSegment.Draw(true);
                    return true;
                }
                // Restores the first segment's direction when no pairing joined; the new segment
                // was already turned back by the previous Reverse.
                prevSegment.Reverse();
            }
            return false;
        }

        /// <summary>
        /// Checks if this face is in model space
        /// </summary>
        /// <returns></returns>
        private bool CheckIfFaceInModel()
        {
            // Always returns true, so every GenerateMatrices call sets FaceInModel to true.
            return true;
        }

        /// <summary>
        /// Creates the target matrix from a point, a tangent and a normal
        /// </summary>
        /// <param name="orig">contact point</param>
        /// <param name="dir">edge's tangent at contact point</param>
        /// <param name="normal">ray in point's normal direction</param>
        /// <param name="matrix">matrix for robot's target</param>
        /// <param name="RotationAroundPath_X"></param>
        private void GetMatrix(Vector3 orig, Vector3 dir, Vector3 normal, out Matrix4 matrix, double RotationAroundPath_X)
        {
            // Builds a right-handed frame. X is the unit tangent, Z is the normal with its tangent
            // part removed, Y = Z × X, and Z is recomputed as X × Y to absorb rounding. Example:
            // dir (1,0,0) and normal (1,0,1) give cosAlpha 0.707, Z (0,0,1) and Y (0,1,0).
            dir.Normalize();
            normal.Normalize();

            Vector3 Y_axis;

            Vector3 X_axis;
            Vector3 Z_axis;

            double cosAlpha = normal.Dot(dir);
            // A normal parallel to the tangent leaves nothing once its tangent part is removed. It
            // is therefore nudged by a fixed small vector and renormalized before the frame is
            // built.
            if (Globals.AlmostEquals(Math.Abs(cosAlpha), 1))
            {
                Vector3 vdev = new Vector3(0.01231256, 0.065123, 0.044128);
                normal = normal + vdev;
                normal.Normalize();
                cosAlpha = normal.Dot(dir);
            }
            Z_axis = normal - dir * cosAlpha;
            Z_axis.Normalize();

            X_axis = dir;

            Y_axis = Z_axis.Cross(X_axis);
            Y_axis.Normalize();
            Z_axis = X_axis.Cross(Y_axis);
            Z_axis.Normalize();

            matrix = new Matrix4(X_axis, Y_axis, Z_axis, orig);

            // The final step turns the frame about its own X axis through the contact point,
            // tilting it around the path by the segment's angle.
            matrix.Rotate(orig, X_axis, RotationAroundPath_X);
        }

        /// <summary>
        /// Method creates target matrix and adds it to the collection
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="pa"></param>
        /// <param name="normal"></param>
        /// <param name="lc"></param>
        /// <param name="StartEnd"></param>
        /// <param name="i"></param>
        /// <param name="RotationAroundPath_X"></param>
        private void CreateMatrixInCollection(Vector3 dir, Vector3 actpt, Vector3 normal,
            PointType lc, int StartEnd, int i, double RotationAroundPath_X)
        {
            Matrix4 matrix = Matrix4.Identity;

            GetMatrix(actpt, dir, normal, out matrix, RotationAroundPath_X);
            // A frame is kept when the list is empty, when it lies at least MinDistance from the
            // last kept frame (with 1e-10 slack for rounding), or always when ConstantLength is
            // set. A rejected frame drops its point type too, so both lists stay aligned.
            if (_MatrixList.Count == 0 || ((_MatrixList[_MatrixList.Count - 1].Translation.Distance(matrix.Translation) >=
                MinDistance - 1e-10) || ConstantLength))
            {
                _MatrixList.Add(matrix);
                _MatrixTypeList.Add(lc);
            }
        }

        /// <summary>
        /// Method creates approximation points and their tangents for a trajectory (edge) in global coordinate system
        /// </summary>
        /// <param name="ps">edge for approximation</param>
        /// <param name="points">aproximation points</param>
        /// <param name="param">approximation parameters</param>
        private void Approximate(PathSegment ps, out Vector3[] points, out double[] param)
        {
            // The faceting tolerance is 30 percent of CordaFault with a floor of 0.00003. For
            // example, CordaFault 0.0005 gives 0.00015, while 0.00005 falls to the floor.
            double cordaFault = 3 * CordaFault / 10;
            if (cordaFault < 0.00003) cordaFault = 0.00003;
            // Facet samples between the segment's parameter bounds, with MaxDistance limiting the
            // step length; the caller maps the points through RelativeMatrix.
            ps.Edge.Facet(ps.Start, ps.End, cordaFault, MaxDistance, 0, out points, out param);
            // For a reversed segment both arrays are flipped so that the first sample is where
            // travel starts; points and parameters stay paired by index.
            if (ps.Reversed)
            {
                points = points.Reverse().ToArray();
                param = param.Reverse().ToArray();
            }
        }

        /// <summary>
        /// Method creates approximation points and their tangents for a trajectory (edge) in global coordinate system.
        /// Approximation points are taken as constant interval MaxDistance
        /// </summary>
        /// <param name="ps">edge for approximation</param>
        /// <param name="points">aproximation points</param>
        /// <param name="param">approximation parameters</param>
        private void ApproximateConstantLength(PathSegment ps, out Vector3[] points, out double[] param)
        {
            List<Vector3> actPoints = new List<Vector3>();
            List<double> actParams = new List<double>();

            double StartLength;
            double EndLength;

            // Arc lengths are read at the lower and the upper parameter, so the walk always runs
            // from the smaller length to the larger whatever order Start and End are stored in.
            if (ps.Start < ps.End)
            {
                StartLength = ps.Edge.GetLengthAtParameter(ps.Start);
                EndLength = ps.Edge.GetLengthAtParameter(ps.End);
            }
            else
            {
                StartLength = ps.Edge.GetLengthAtParameter(ps.End);
                EndLength = ps.Edge.GetLengthAtParameter(ps.Start);
            }

            // Carries the spacing over from the previous segment. A remainder r places the first
            // sample here MaxDistance - r along the edge; for example, MaxDistance 0.1 and
            // remainder 0.05 give a first sample 0.05 along.
            if (_RemainderLenght > 0)
            {
                StartLength = StartLength + MaxDistance - _RemainderLenght;
            }

            double ParamOnCurve = 0.0;
            // For a reversed segment each sample is taken at length EndLength - StartLength, which
            // falls as StartLength steps up, so samples run toward the low end.
            if (ps.Reversed)
            {
                int i = 0;
                // The <= test includes a sample exactly at EndLength. Example: lengths 0 to 0.25
                // with MaxDistance 0.1 give samples at 0, 0.1 and 0.2, and StartLength ends at
                // 0.3.
                while (StartLength <= EndLength)
                {
                    ParamOnCurve = ps.Edge.GetParameterAtLength(EndLength - StartLength);
                    actParams.Add(ParamOnCurve);
                    actPoints.Add(ps.Edge.GetPointAtParameter(ParamOnCurve));
                    StartLength += MaxDistance;
                    i++;
                }
            }
            else
            {
                int i = 0;
                while (StartLength <= EndLength)
                {
                    ParamOnCurve = ps.Edge.GetParameterAtLength(StartLength);
                    actParams.Add(ParamOnCurve);
                    actPoints.Add(ps.Edge.GetPointAtParameter(ParamOnCurve));
                    StartLength += MaxDistance;
                    i++;
                }
            }
            // StartLength is one step past the last sample here, so this is the edge length minus
            // the last sample's length. In the example an edge of 0.25 leaves 0.25 - 0.3 + 0.1 =
            // 0.05. The whole edge length is used here, not EndLength.
            _RemainderLenght = ps.Edge.Length - StartLength + MaxDistance;
            points = actPoints.ToArray();
            param = actParams.ToArray();
        }


        /// <summary>
        /// Creates points and tangents on path segment
        /// </summary>
        /// <param name="ps"> path segment </param>
        /// <param name="Points"> list of points </param>
        /// <param name="Tangents"> list of tangents </param>
        private void CreatePointsTangents(PathSegment ps, List<Vector3> Points, List<Vector3> Tangents)
        {
            // Both lists are cleared first, then filled in pairs: one global point and one tangent
            // per sample, with the tangent read from the edge at the sample's parameter.
            Points.Clear();
            Tangents.Clear();
            double[] param;
            Vector3[] approxPoints;
            if (!ConstantLength)
            {
                Approximate(ps, out approxPoints, out param);
            }
            else
            {
                ApproximateConstantLength(ps, out approxPoints, out param);
            }

            Matrix4 m = ps.RelativeMatrix;
            for (int i = 0; i < approxPoints.Length; i++)
            {
                Vector3 tg = ps.Edge.GetTangent(param[i]);
                // Reversed segments travel against the edge's parameter direction, so the tangent
                // is negated to point along the direction of travel.
                if (ps.Reversed) tg = -tg;
                // Points are mapped with translation (MultiplyPoint), tangents without it
                // (MultiplyVector).
                Vector3 p = m.MultiplyPoint(approxPoints[i]);
                Points.Add(p);
                tg = m.MultiplyVector(tg);
                Tangents.Add(tg);
            }
        }

        /// <summary>
        /// Distance from P to the closed segment sP–eP. The projection of P onto the segment
        /// direction decides whether the nearest spot is the start point, the end point or an
        /// interior foot. Example: sP (0,0,0), eP (1,0,0) and P (2,1,0) project to 2, past the
        /// length 1, so the result is |P - eP| = √2.
        /// </summary>
        private double DistanceToSegment(Vector3 P, Vector3 sP, Vector3 eP)
        {
            Vector3 SegVec = eP - sP;
            Vector3 point = P - sP;

            double len = SegVec.Length();
            SegVec.Normalize();

            // A zero-length segment collapses to its start point; the normalized direction from
            // the line above is not used in that case.
            if (0 >= len)
            {//degenerated case 
                double resLen = point.Length();
                return resLen;
            }

            double lprojlen = point.Dot(SegVec);

            double result;

            if (lprojlen < 0)
            {
                result = point.Length();
            }
            else if (lprojlen > len)
            {
                result = (P - eP).Length();
            }
            else
            {
                Vector3 p0 = sP + SegVec * lprojlen;
                result = (P - p0).Length();
            }
            return result;
        }

        /// <summary>
        /// Rejects a fitted middle point that coincides with the first sample and rejects a
        /// zero-length chord. It also rejects a middle point whose direction from the first sample
        /// nearly matches the chord's direction, since the arc would then be almost straight.
        /// </summary>
        private bool ValidCircle(List<Vector3> points, int sind, int eind, Vector3 point)
        {
            Vector3 pt = point - points[sind];
            Vector3 line = points[eind] - points[sind];
            double Lp = pt.Length();
            double Ll = line.Length();
            if (Lp < 0.000001 || Ll < 0.000001) return false;
            double ac = (pt[0] * line[0] + pt[1] * line[1] + pt[2] * line[2]) / (Lp * Ll);
            if (ac > ARCCOS_ONEDEGREE_LIMIT) return false;
            return true;
        }

        /// <summary>
        /// Searches for a middle point so that the circle through points[sind], that point and
        /// points[eind] passes within tol of every interior sample. It starts from
        /// CreateMPointCircle, then takes up to 50 Newton-style steps on the summed deviation along
        /// its finite-difference gradient. It fails if the summed deviation grows between
        /// iterations, if the slope along the gradient is about zero, or if the iterations run out.
        /// </summary>
        private bool OptimizeMPointCircle(List<Vector3> points,
                            int sind,
                            int eind,
                            out Vector3 point, double tol)
        {
            Vector3 grad = new Vector3(), np;
            point = new Vector3();

            int iteration_count = 50;

            double eps = 0.001;
            double ewt = 0.001;
            double oldDiff = 0;
            double Diff = 0;
            double D;
            double step;
            double MaxDiff;
            double DiffDist;

            Vector3 ptmin = points[sind];
            Vector3 ptmax = points[eind];

            if (!CreateMPointCircle(points, sind, eind, out point))
            {
                return false;
            }

            Vector3 curEst = point;
            for (int k = 0; k < iteration_count; k++)
            {
                point = curEst;
                CalcDiffCirc(points, sind, eind, point, out MaxDiff, tol, out Diff);
                // Success needs every interior sample within tol and also ValidCircle's approval;
                // a fit that meets tol but fails ValidCircle ends the search with false.
                if (MaxDiff < tol) return ValidCircle(points, sind, eind, point);

                if (k > 0)
                {
                    // Stops as soon as the summed deviation rises from one iteration to the next.
                    if (oldDiff - Diff < 0) return false;
                }
                oldDiff = Diff;
                //gradient calculation
                for (int i = 0; i < 3; i++)
                {
                    // Forward differences with step eps, one coordinate at a time, estimate the
                    // gradient of the summed deviation.
                    point = curEst; point[i] += eps;
                    CalcDiffCirc(points, sind, eind, point, out MaxDiff, tol, out DiffDist);
                    grad[i] = (DiffDist - Diff) / eps;
                }

                np = curEst + grad * ewt;
                CalcDiffCirc(points, sind, eind, np, out MaxDiff, tol, out DiffDist);
                D = (DiffDist - Diff) / ewt; // D=(FUNC(np)-Func(curEst))/ewt

                if (Globals.AlmostEquals(Math.Abs(D), 0))
                    return false;

                // Dividing the current sum by the slope along the gradient gives a Newton step
                // toward a zero sum, and the estimate then moves against the gradient by that
                // amount.
                step = Diff / D;
                curEst = curEst - grad * step;
            }
            return false;
        }

        /// <summary>
        /// Produces the starting middle point. With more than two steps between sind and eind it
        /// takes the sample halfway by index (0 and 4 give index 2) and reports whether a circle
        /// through the three points exists. Otherwise it averages the interior samples and slides
        /// that average along the chord until it lies in the plane that bisects the chord.
        /// </summary>
        private bool CreateMPointCircle(List<Vector3> points,
                    int sind,
                    int eind, out Vector3 respt)
        {
            Vector3 line, ip, pmin, pmax;
            respt = new Vector3(); line = new Vector3();
            int acount;
            double scale;
            Vector3 center = new Vector3();
            Vector3 axis = new Vector3();
            double radius;
            if (eind - sind > 2)
            {
                respt = points[sind + (eind - sind) / 2];
                return MathFunctions.ThreePointCircle(points[sind], respt, points[eind], out radius, out center, out axis);
            }

            pmax = points[eind];
            pmin = points[sind];

            line = pmax - pmin;
            if (Globals.AlmostEquals((line.Length()), 0))
            {
                return false;
            }
            line.Normalize();
            respt[0] = 0; respt[1] = 0; respt[2] = 0;
            acount = 0;
            for (int i = sind + 1; i < eind; i++)
            {
                respt = respt + points[i];
                acount++;
            }
            // No interior samples, as when eind comes right after sind, leave nothing to fit.
            if (acount <= 0) return false;
            respt = respt / acount;
            ip = respt - (pmin + pmax) / 2;
            scale = ip.Dot(line);
            respt = respt - line * scale;

            return true;
        }

        /// <summary>
        /// Fits the circle through the two end samples and mp, then measures every interior sample
        /// against it: mdiff is the largest distance and dDiff the sum. A failed fit, or a radius
        /// over the MaxRadius limit, reports 99999 for both, far above the 0.001 tolerance
        /// CreateCircleAndLines passes in.
        /// </summary>
        private bool CalcDiffCirc(List<Vector3> points,
                int sind,
                int eind,
                Vector3 mp, out double mdiff, double tol, out double dDiff)
        {
            Vector3 ptmin = points[sind];
            Vector3 ptmax = points[eind];
            Vector3 center;
            Vector3 axis;
            double radius;
            if (!MathFunctions.ThreePointCircle(ptmin, mp, ptmax, out radius, out center, out axis) || radius * 1000 > MaxRadius + 0.5)
            {
                mdiff = 99999;
                dDiff = 99999;
                return false;
            }

            mdiff = -1;
            double ldist;
            double sdist = 0;
            for (int i = sind + 1; i < eind; i++)
            {
                ldist = DistToCircle(points[i], center, radius, axis);
                sdist = sdist + ldist;
                if (ldist > mdiff)
                {
                    mdiff = ldist;
                }
            }
            dDiff = sdist;

            return true;
        }

        /// <summary>
        /// Splits the offset from the centre into a part along the circle's axis (distN) and an
        /// in-plane part, whose length minus the radius is the radial error. Combining the two
        /// gives the distance to the circle curve. Example: radius 1, axis z and point (2,0,1) give
        /// distR -1, distN 1 and a result of √2.
        /// </summary>
        private double DistToCircle(Vector3 apt, Vector3 center, double radius, Vector3 normal)
        {
            Vector3 point = apt - center;
            double distN = point.Dot(normal);
            point = point - normal * distN;
            double distR = radius - point.Length();
            return Math.Sqrt(distR * distR + distN * distN);
        }

        /// <summary>
        /// Greedy scan that grows a window i..j over the samples and keeps the longest window that
        /// still fits a circle. Once a window holds at least four samples, a fit is tried only if
        /// one of its two newest interior samples lies close to its neighbours' chord. A successful
        /// fit updates the candidate; the first failure after a success commits the candidate and
        /// restarts from its last sample, so consecutive arcs share an end point. Fewer than four
        /// samples produce no arcs.
        /// </summary>
        private void CreateCircleAndLines(List<Vector3> Points, List<CircleApprox> cirkvec)
        {
            double accept = 0.001;
            int nPointsNo = Points.Count;
            if (nPointsNo < 2) return;
            Vector3 ptmid;
            CircleApprox cvec = new CircleApprox();
            bool found = false;
            int i = 0;
            while (i < nPointsNo - 3)
            {
                int j = 0;
                bool accepted = false;
                for (j = i + 1; j < nPointsNo; j++)
                {
                    if (j - i >= 3)
                    {
                        bool IsCorda = false;
                        // IsCorda is true when either of the two newest interior samples deviates
                        // from its neighbours' chord by less than 0.01, or by less than CordaFault
                        // × 1000; the loop stops at the first such sample.
                        for (int k = j - 2; k < j && IsCorda == false; k++)
                        {
                            double lDist = DistanceToSegment(Points[k], Points[k - 1], Points[k + 1]);
                            IsCorda = (lDist < 0.01 || lDist < CordaFault * 1000);
                        }
                        if (IsCorda && OptimizeMPointCircle(Points, i, j, out ptmid, accept))
                        {
                            found = true;
                            accepted = true;
                            cvec.StartPoint = i;
                            cvec.EndPoint = j;
                            cvec.AveragePoint = ptmid;
                        }
                        else
                        {
                            if (found)
                            {

                                // When the fitted run grew from the first sample and fails only at
                                // the last one, the full span is split at n/2 into two arcs, and
                                // each half is refit. For 11 samples the arcs are 0..5 and 5..10.
                                if (i == 0 && j == nPointsNo - 1)
                                {
                                    cvec.StartPoint = i;
                                    cvec.EndPoint = nPointsNo / 2;
                                    OptimizeMPointCircle(Points, cvec.StartPoint, cvec.EndPoint, out ptmid, accept);
                                    cvec.AveragePoint = ptmid;
                                    cirkvec.Add(cvec);
                                    cvec.StartPoint = cvec.EndPoint;
                                    cvec.EndPoint = nPointsNo - 1;
                                    OptimizeMPointCircle(Points, cvec.StartPoint, cvec.EndPoint, out ptmid, accept);
                                    cvec.AveragePoint = ptmid;
                                    cirkvec.Add(cvec);

                                    // Setting j to i makes the for loop continue from the sample
                                    // after the committed end.
                                    i = cvec.EndPoint;
                                    j = i; ;
                                    found = false;

                                }
                                else
                                {
                                    cirkvec.Add(cvec);
                                    i = cvec.EndPoint;
                                    j = i; ;
                                    found = false;
                                }
                            }

                            // Windows are capped at 50 steps. Past that the inner scan stops and
                            // resumes from the candidate's end if this window produced a fit,
                            // otherwise from i + 1.
                            int magic_number = 50; // an arbitrary number
                            if (j - i > magic_number)
                            {
                                if (accepted)
                                {
                                    j = cvec.EndPoint; break;
                                }
                                else
                                {
                                    j = i + 1; break;
                                }
                            }
                        }
                    }
                }
                // If the window reached the end of the samples without any fit, the start moves on
                // by one; otherwise the scan continues from j.
                if (!found && i < nPointsNo - 2 && j == nPointsNo)
                {
                    i = i + 1;
                }
                else
                {
                    i = j;
                }
            }
            // A candidate still open when the scan ends is committed here.
            if (found)
            {
                cirkvec.Add(cvec);
            }

        }

        // Creates final list of matrices and it's types with strLinCirc algorithm
        private void CreStrLinCirc2(List<Vector3> Points, List<Vector3> Tangents, List<CircleApprox> cirkvec, List<Point> lincircvec)
        {

            // Turns samples and arcs into the ordered point list used for targets. Samples before
            // an arc become Linear points, including the arc's start sample. Each arc then adds a
            // CircleViaPoint at its fitted middle point, with the tangent of the sample halfway by
            // index, and a CirclePoint at its end sample. Example: 10 samples with one arc 2..6
            // give Linear 0, 1, 2, the via point, CirclePoint 6, then Linear 7, 8, 9.
            cirkvec.Clear(); lincircvec.Clear();
            if (Circular) CreateCircleAndLines(Points, cirkvec);

            Point cpt;
            int TotalPoints = Points.Count;
            if (cirkvec.Count > 0)
            {
                int j = 0;
                for (int iCircle = 0; iCircle < cirkvec.Count; iCircle++)
                {
                    int spi = cirkvec[iCircle].StartPoint;
                    int epi = cirkvec[iCircle].EndPoint;
                    for (; j < spi; j++)
                    {
                        cpt.pointType = PointType.Linear;
                        cpt.point = Points[j];
                        cpt.tangent = Tangents[j];
                        lincircvec.Add(cpt);
                    }
                    // j passes spi only when the previous arc ended exactly at spi, and then the
                    // shared sample is not added a second time.
                    if (j == spi)
                    {
                        cpt.pointType = PointType.Linear;
                        cpt.point = Points[j];
                        cpt.tangent = Tangents[j];
                        lincircvec.Add(cpt);
                    }
                    if (j >= spi)
                    {
                        cpt.pointType = PointType.CircleViaPoint;
                        cpt.point = cirkvec[iCircle].AveragePoint;
                        cpt.tangent = Tangents[(spi + epi) / 2];
                        lincircvec.Add(cpt);
                        cpt.pointType = PointType.CirclePoint;
                        cpt.point = Points[epi];
                        cpt.tangent = Tangents[epi];
                        lincircvec.Add(cpt);
                        j = epi + 1;
                    }

                    if (iCircle == cirkvec.Count - 1 && epi != TotalPoints - 1)
                    {
                        for (; j < TotalPoints; j++)
                        {
                            cpt.pointType = PointType.Linear;
                            cpt.point = Points[j];
                            cpt.tangent = Tangents[j];
                            lincircvec.Add(cpt);
                        }

                    }
                }
            }
            else
            {
                for (int i = 0; i < TotalPoints; ++i)
                {
                    cpt.pointType = PointType.Linear;
                    cpt.point = Points[i];
                    cpt.tangent = Tangents[i];
                    lincircvec.Add(cpt);
                }
            }

        }

        /// <summary>
        /// creates matrix collection for path segment
        /// </summary>
        /// <param name="ps">path segment for matrix creation</param>
        /// <param name="segIndex">the running index of segment</param>
        private void GenerateMatrixCollection(PathSegment ps, int segIndex)
        {
            // Samples one segment, classifies the samples as linear or arc points, then builds and
            // stores a frame for each resulting point. The normal comes from the segment's own
            // face, from the reference face when UseReferenceSurface is set, or from
            // GetClosestPartNormal, in that order. In each of these branches the position stays
            // the edge sample and only the normal comes from the surface.
            Vector3 pt = new Vector3();
            Vector3 nrm = new Vector3();
            Vector3 surfacePoint;
            Vector3 actPoint = new Vector3();
            Vector3 point, tangent;
            List<CircleApprox> cirkvec = new List<CircleApprox>();
            List<Point> lincircvec = new List<Point>();
            List<Vector3> Points = new List<Vector3>();
            List<Vector3> Tangents = new List<Vector3>();
            Face spFace = null;

            CreatePointsTangents(ps, Points, Tangents); // making points and tangents for each curve on the path
            int TotalPoints = Points.Count; // total numer of points
            CreStrLinCirc2(Points, Tangents, cirkvec, lincircvec); // creation of a list of pointType pointType
            for (int i = 0; i < lincircvec.Count; i++)
            {
                point = lincircvec[i].point;
                tangent = lincircvec[i].tangent;
                PointType pointT = lincircvec[i].pointType;
                if (ps.Face != null && !UseReferenceSurface)
                {
                    if (ps.Face.GetNormalToSurface(point, out surfacePoint, out nrm))
                    {//surfacePoint - point on surface
                        actPoint = point;
                    }
                    else
                    {
                        // A failed projection onto the face aborts the whole generation with an
                        // exception.
                        throw new Exception();
                    }
                }
                else if (UseReferenceSurface && m_Face != null)
                {
                    if (m_Face.GetNormalToSurface(point, out surfacePoint, out nrm))
                    {//surfacePoint - point on surface
                        actPoint = point;
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                else if (UseClosestPartReference)
                {
                    // Reaching this branch rules out the reference-face case inside
                    // GetClosestPartNormal, so it yields (0,0,-1). That normal is then mapped
                    // through the segment's RelativeMatrix.
                    if (!GetClosestPartNormal(ps, point, out nrm, out actPoint, out spFace))
                        nrm = new Vector3(0, 0, -1);
                    actPoint = point;
                    nrm = ps.RelativeMatrix.MultiplyVector(nrm);
                }

                // Shifts the target along the normal by Offset. With Circular off, a point not
                // farther than MinDistance from the previously accepted point is skipped unless
                // ConstantLength is set; pt starts at the origin.
                actPoint = actPoint + nrm * Offset;
                if (!Circular && !((actPoint - pt).Length() > MinDistance || ConstantLength))
                    continue;

                // The frame's X follows the travel tangent, and its tilt about X comes from the
                // segment's RotationAroundPath_X.
                CreateMatrixInCollection(tangent, actPoint, nrm, pointT, 0, segIndex, ps.RotationAroundPath_X);
                pt = actPoint;
            }//end for i
        }

        /// <summary>
        /// With a reference face in use, projects onto that face and returns its normal and surface
        /// point. Otherwise it returns the point unchanged with the fixed normal (0,0,-1) and no
        /// face, reporting success.
        /// </summary>
        private bool GetClosestPartNormal(PathSegment ps, Vector3 point, out Vector3 normal, out Vector3 ptout, out Face spFace)
        {
            if (UseReferenceSurface && m_Face != null)
            {
                spFace = m_Face;
                return m_Face.GetNormalToSurface(point, out ptout, out normal);
            }
            else
            {
                ptout = point;
                normal = new Vector3(0, 0, -1);
                spFace = null;
            }
            return true;
        }

        /// <summary>
        /// Clears the preview and redraws every committed segment from scratch. It also resets the
        /// constant-length remainder so the next sampling pass starts with no carry.
        /// </summary>
        public void UpdateGraphics()
        {
            ClearPreview();
            _RemainderLenght = -1;
            foreach (PathSegment ps in _segments)
            {
                ps.Clear();
                ps.Draw(true);
            }
        }

        public PathSegment GetSegement(int i)
        {
            // The index is not checked; a value out of range throws from the list indexer.
            return _segments[i];
        }

        /// <summary>
        /// Trims the path start to a picked point and reports the new start as a percentage of the
        /// first segment's parameter range. The index stays 0, so only the first segment is tested
        /// and the loop and RemoveRange before it remove nothing. Start stays 0 when the point is
        /// not on that edge or the range cannot be read.
        /// </summary>
        public void PickStartPosition(Vector3 point, out double Start)
        {
            Start = 0;
            if (_segments.Count > 0)
            {
                int i = 0;
                bool found = false;
                if (_segments[i].IsGlobalPointOnEdge(point))
                    found = true;

                if (found)
                {
                    PathSegment InstancePS = _segments[i];
                    for (int j = 0; j < i; ++j)
                    {
                        _segments[j].Clear();
                    }
                    _segments.RemoveRange(0, i);

                    InstancePS.StartPoint = point;
                    InstancePS.Clear();
                    InstancePS.Draw(true);

                    ABB.Robotics.RobotStudio.Stations.ParameterRange pr = new ABB.Robotics.RobotStudio.Stations.ParameterRange();
                    if (InstancePS.Edge.GetParameterRange(out pr))
                    {
                        try
                        {
                            if (InstancePS.Reversed)
                            {
                                // Percentage = 100 × (Start − range start) / range width, mirrored
                                // for reversed segments. Example: range 0..2 with Start 0.5 gives
                                // 25, or 75 when reversed. A zero-width range gives infinity or
                                // NaN in double arithmetic rather than an exception.
                                Start = 100 - 100 * ((InstancePS.Start - pr.Start) / (pr.End - pr.Start));
                            }
                            else
                            {
                                Start = 100 * ((InstancePS.Start - pr.Start) / (pr.End - pr.Start));
                            }
                        }
                        catch
                        { }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the first segment's start point and redraws it; unlike SetStartPosition it does
        /// not call Clear first.
        /// </summary>
        public void SetStart(Vector3 point)
        {
            if (_segments.Count > 0)
            {
                PathSegment InstancePS = _segments[0];
                InstancePS.StartPoint = point;
                InstancePS.Draw(true);
            }
        }

        /// <summary>
        /// Moves the last segment's end point and redraws it without calling Clear first.
        /// </summary>
        public void SetEnd(Vector3 point)
        {
            if (_segments.Count > 0)
            {
                PathSegment InstancePS = _segments[_segments.Count - 1];
                InstancePS.EndPoint = point;
                InstancePS.Draw(true);
            }
        }

        /// <summary>
        /// Inverse of the percentage PickStartPosition computes. A reversed segment first mirrors
        /// the percentage, which is then mapped onto the edge's parameter range. Example: range
        /// 0..2 and 25 percent give parameter 0.5, or 1.5 when reversed.
        /// </summary>
        public void SetStartPosition(double Start)
        {
            if (_segments.Count > 0)
            {
                PathSegment InstancePS = _segments[0];
                ABB.Robotics.RobotStudio.Stations.ParameterRange pr = new ABB.Robotics.RobotStudio.Stations.ParameterRange();
                if (InstancePS.Edge.GetParameterRange(out pr))
                {

                    if (InstancePS.Reversed)
                    {
                        Start = 100 - Start;
                    }
                    double tmp = Start / 100 * (pr.End - pr.Start) + pr.Start;
                    InstancePS.Start = tmp;

                    InstancePS.Clear();
                    InstancePS.Draw(true);
                }
            }
        }

        /// <summary>
        /// Mirror of PickStartPosition for the last segment. The index is fixed to the last one, so
        /// the removal after it removes nothing, and End stays 100 when the point is not on that
        /// edge.
        /// </summary>
        public void PickEndPosition(Vector3 point, out double End)
        {
            End = 100.0;
            if (_segments.Count > 0)
            {
                int i = _segments.Count - 1;
                bool found = false;
                if (_segments[i].IsGlobalPointOnEdge(point))
                    found = true;

                if (found)
                {
                    PathSegment InstancePS = _segments[i];
                    for (int j = _segments.Count - 1; j > i; --j)
                    {
                        _segments[j].Clear();
                    }
                    _segments.RemoveRange(i + 1, _segments.Count - (i + 1));
                    InstancePS.EndPoint = point;
                    InstancePS.Clear();
                    InstancePS.Draw(true);

                    ABB.Robotics.RobotStudio.Stations.ParameterRange pr = new ABB.Robotics.RobotStudio.Stations.ParameterRange();
                    if (InstancePS.Edge.GetParameterRange(out pr))
                    {
                        try
                        {
                            if (InstancePS.Reversed)
                            {
                                End = 100 - 100 * ((InstancePS.End - pr.Start) / (pr.End - pr.Start));
                            }
                            else
                            {
                                End = 100 * ((InstancePS.End - pr.Start) / (pr.End - pr.Start));
                            }
                        }
                        catch
                        { }
                    }
                }
            }
        }

        /// <summary>
        /// Same percentage as PickStartPosition, read from the first segment without changing it;
        /// the result is 0 when there are no segments or no parameter range.
        /// </summary>
        public double GetStartPosition()
        {
            double Start = 0.0;
            if (_segments.Count > 0)
            {
                PathSegment InstancePS = _segments[0];
                ABB.Robotics.RobotStudio.Stations.ParameterRange pr = new ABB.Robotics.RobotStudio.Stations.ParameterRange();
                if (InstancePS.Edge.GetParameterRange(out pr))
                {
                    try
                    {
                        if (InstancePS.Reversed)
                        {
                            Start = 100 - 100 * ((InstancePS.Start - pr.Start) / (pr.End - pr.Start));
                        }
                        else
                        {
                            Start = 100 * ((InstancePS.Start - pr.Start) / (pr.End - pr.Start));
                        }
                    }
                    catch
                    { }
                }
            }
            return Start;
        }

        /// <summary>
        /// Counterpart for the last segment's End; the result is 100 when there are no segments or
        /// no parameter range.
        /// </summary>
        public double GetEndPosition()
        {
            double End = 100.0;
            if (_segments.Count > 0)
            {
                PathSegment InstancePS = _segments[_segments.Count - 1];
                ABB.Robotics.RobotStudio.Stations.ParameterRange pr = new ABB.Robotics.RobotStudio.Stations.ParameterRange();
                if (InstancePS.Edge.GetParameterRange(out pr))
                {
                    try
                    {
                        if (InstancePS.Reversed)
                        {
                            End = 100 - 100 * ((InstancePS.End - pr.Start) / (pr.End - pr.Start));
                        }
                        else
                        {
                            End = 100 * ((InstancePS.End - pr.Start) / (pr.End - pr.Start));
                        }
                    }
                    catch
                    { }
                }
            }
            return End;
        }

        /// <summary>
        /// Inverse of GetEndPosition for the last segment: the percentage is mirrored first when
        /// the segment is reversed, then mapped, and the segment is cleared and redrawn.
        /// </summary>
        public void SetEndPosition(double End)
        {
            if (_segments.Count > 0)
            {
                PathSegment InstancePS = _segments[_segments.Count - 1];
                ABB.Robotics.RobotStudio.Stations.ParameterRange pr = new ABB.Robotics.RobotStudio.Stations.ParameterRange();
                if (InstancePS.Edge.GetParameterRange(out pr))
                {

                    if (InstancePS.Reversed)
                    {
                        End = 100 - End;
                    }
                    double tmp = End / 100 * (pr.End - pr.Start) + pr.Start;
                    InstancePS.End = tmp;

                    InstancePS.Clear();
                    InstancePS.Draw(true);
                }
            }
        }

        /// <summary>
        /// reverses path
        /// </summary>
        public void Reverse()
        {
            // Flips the whole path. The segment order is reversed, each segment is reversed in
            // place, and only the new first segment is flagged FirstSegment. The constant-length
            // remainder is reset so the next sampling starts without carry.
            ClearPreview();
            _RemainderLenght = -1;
            _segments.Reverse();
            bool cycle = true;
            foreach (PathSegment ps in _segments)
            {
                ps.Clear();
                ps.Reverse();
                // Travelling the other way negates the tilt about the path; 0 and ±π are left
                // alone, because negating them gives the same orientation.
                if ((System.Math.Abs(ps.RotationAroundPath_X) > 0) && (System.Math.Abs(ps.RotationAroundPath_X) != System.Math.PI))
                    ps.RotationAroundPath_X = -ps.RotationAroundPath_X;
                ps.FirstSegment = cycle;
                ps.Draw(true);
                cycle = false;
            }
        }//end Reverse()

        /// <summary>
        /// removes last path segment
        /// </summary>
        public void RemoveLast()
        {
            // Needs at least one segment, since on an empty list the index -1 throws. The edge is
            // also removed from _Edges so it can be picked again.
            PathSegment ps = _segments[_segments.Count - 1];
            _segments.RemoveAt(_segments.Count - 1);
            _Edges.Remove(ps.Edge);
            ps.Clear();
        }//end RemoveLast

        /// <summary>
        /// clears preview
        /// </summary>
        public void ClearPreview()
        {
            // Clears the marker and every preview segment's graphics, then empties the preview
            // list; committed segments are untouched.
            if (_PreviewPoint != null)
                _PreviewPoint.Clear();

            foreach (PathSegment ps in _Preview)
            {
                ps.Clear();
            }
            _Preview.Clear();
        }//end ClearPreview()

        /// <summary>
        /// generates a preview from a face 
        /// </summary>
        /// <param name="face">face to preview</param>
        /// <param name="point">face's contact point</param>
        /// <param name="RotationAroundPath_X"></param>
        public void Preview(Face face, Vector3 point, double RotationAroundPath_X)
        {
            // Builds a candidate segment from the face pick. It is shown only when it joins the
            // path end, possibly after ensureContinuity flips it or the single existing segment,
            // and its edge passes ValidEdge. Continuity is tested first here, whereas AddSegment
            // tests ValidEdge first.
            ClearPreview();
            PathSegment ps = new PathSegment(this, face, point, false, RotationAroundPath_X);
            if (ps.Edge != null)
            {
                if (ensureContinuity(ps))
                {
                    if (ValidEdge(ps))
                    {
                        // The marker uses the reference face instead of the picked face when
                        // UseReferenceSurface is set, and its direction flag is the inverse of the
                        // segment's Reversed state.
                        _PreviewPoint = new PointData(point, UseReferenceSurface ? m_Face : face, ps.Edge, !ps.Reversed, RotationAroundPath_X);
                        ps.Draw(false);
                        _Preview.Add(ps);
                    }
                } // end if ensureContinuity(ps)
            }//end if not null
        }//end Preview()

        /// <summary>
        /// An unused edge is always allowed. The path's first edge may be chosen again, which lets
        /// a path close back onto its start, unless that edge is also the latest entry in a list of
        /// two or more. Any other edge already in the list is rejected.
        /// </summary>
        private bool ValidEdge(PathSegment ps)
        {
            if (_Edges.Count == 0) return true;

            if (_Edges[0] == ps.Edge)
            {
                if (_Edges.Count > 1 && _Edges[_Edges.Count - 1] == ps.Edge)
                    return false;

                return true;
            }

            return !_Edges.Contains(ps.Edge);
        }

        /// <summary>
        /// generates a preview for setting Start or End
        /// </summary>
        /// <param name="point"></param>
        /// <param name="start"></param>
        public void PreviewStartEnd(Vector3 point, bool start)
        {
            // Shows a marker for choosing a new start or end where the point lies on a committed
            // segment. Nothing is shown when the point is on no segment or ValidEdge rejects that
            // segment's edge.
            if (_PreviewPoint != null)
                _PreviewPoint.Clear();
            PathSegment ps = GetPathSegment(point);
            if (ps != null && ValidEdge(ps))
            {
                _PreviewPoint = new PointData(point, ps.Face, ps.Edge, ps.Reversed, ps.RotationAroundPath_X);
            }
        }//end preview start end

        /// <summary>
        /// Returns the first committed segment whose edge contains the point, or null.
        /// </summary>
        private PathSegment GetPathSegment(Vector3 point)
        {
            foreach (PathSegment ps in _segments)
            {
                if (ps.IsGlobalPointOnEdge(point))
                {
                    return ps;
                }
            }
            return null;
        }

        /// <summary>
        /// generates a preview from a wire
        /// </summary>
        /// <param name="wire">wire to preview</param>
        /// <param name="point">wire's contact point</param>
        public void Preview(Wire wire, Vector3 point)
        {
            // Previews every edge of the wire that is not yet in the path and that joins the end
            // of the committed path. Each coedge is compared with the last committed segment, not
            // with earlier previews.
            ClearPreview();
            foreach (Coedge ce in wire.Coedges)
            {
                PathSegment ps = new PathSegment(this, ce.Edge, point);
                if (!_Edges.Contains(ps.Edge))
                {
                    if (ensureContinuity(ps))
                    {
                        ps.Draw(false);
                        _Preview.Add(ps);
                    }
                }
            }
        }//end Preview()

        /// <summary>
        /// clears targets' indicators used in teeching target functionality
        /// </summary>
        public void ClearTargetsIndicators()
        {
            // Removes the graphics of all committed segments but keeps the segments in the path;
            // DrawTargetIndicator redraws one by index.
            foreach (PathSegment ps in _segments)
            {
                ps.Clear();
            }
        }//end ClearTargetsIndicators()

        /// <summary>
        /// draws target's indicator
        /// </summary>
        /// <param name="idx">index of the target in the collection</param>
        public void DrawTargetIndicator(int idx)
        {
            // idx is a segment index and is not range-checked.
            _segments[idx].Draw(true);
        }//end DrawTargetIndicator()

        /// <summary>
        /// generates a preview from a face 
        /// </summary>
        /// <param name="face">face to preview</param>
        /// <param name="point">face's contact point</param>
        public void Preview(Face face, Vector3 point)
        {
            // Same as the three-argument overload with no rotation about the path.
            Preview(face, point, 0);
        }//end Preview()

        public void Update()
        {
            // Redraws every committed segment without clearing its previous graphics first.
            foreach (PathSegment ps in _segments)
            {
                ps.Draw(true);
            }
        }//end Update()

        /// <summary>
        /// create 2D shape data
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="refMatrix">reference matrix</param>
        public void Create2DShapeData(string fileName, Matrix4 refMatrix)
        {
            // Collects every segment's matrices in path order, thins them with FilterPoints, and
            // writes them as a RAPID module holding a pthpos array named Shape and a CopyCadShape
            // procedure. The point nearest refMatrix's origin becomes the start of the closed
            // shape. An existing file is deleted before writing. An exception closes the writer
            // and is logged instead of rethrown, and nothing is written when no matrices exist.
            TextWriter sw = null;
            Vector3 refPoint = refMatrix.Translation;
            try
            {
                string moduleName = Path.GetFileNameWithoutExtension(fileName);
                List<Matrix4> matList = new List<Matrix4>();

                foreach (PathSegment ps in _segments)
                    matList.AddRange(ps.GetMatrices());

                List<Matrix4> list = FilterPoints(matList, CordaFault, MinDistance);

                if (list != null)
                {
                    int startInd = 0;
                    double distTotal = 1e8;
                    Vector3 center = Vector3.ZeroVector;

                    // One pass sums the positions for the centroid and finds the index nearest the
                    // reference point; the test is strict, so a tie keeps the earlier index.
                    for (int i = 0; i < list.Count; i++)
                    {
                        center += list[i].Translation;
                        double d = list[i].Translation.Distance(refPoint);
                        if (d < distTotal)
                        {
                            startInd = i;
                            distTotal = d;
                        }
                    }
                    center /= list.Count;

                    // lead1 is the reference frame itself and becomes the lead-in entry.
                    Matrix4 lead1 = refMatrix;
                    Matrix4 lead2 = list[startInd];
                    lead2.Translation = (center + list[startInd].Translation) / 2.0;
                    List<PathPos> points = new List<PathPos>();
                    // Entry order: the lead-in at refMatrix, the points from the start index to
                    // the end, then the points before it, then the start point again and the one
                    // after it as lead-out. Example: 4 points with start index 2 give lead-in, 2,
                    // 3, 0, 1, 2 (lead-out), 3 (lead-out).
                    points.Add(new PathPos(lead1, e_2DPathPosType.CutL | e_2DPathPosType.LeadIn));
                    for (int i = startInd; i < list.Count; i++)
                    {
                        points.Add(new PathPos(list[i], e_2DPathPosType.CutL));
                    }
                    for (int i = 0; i < startInd; i++)
                    {
                        points.Add(new PathPos(list[i], e_2DPathPosType.CutL));
                    }
                    points.Add(new PathPos(list[startInd], e_2DPathPosType.CutL | e_2DPathPosType.LeadOut));
                    points.Add(new PathPos(list[(startInd + 1) % list.Count], e_2DPathPosType.CutL | e_2DPathPosType.LeadOut));
                    Helper.DeleteFile(fileName);
                    // The entries are formatted before the file is opened, so their count is known
                    // for the array size written in the header line.
                    List<string> shapeData = GetCadShapeData(points, refMatrix);
                    sw = new StreamWriter(fileName);
                    // A %%% header block comes first, followed by the module, its array constant
                    // and the copy procedure.
                    sw.WriteLine("%%%");
                    sw.WriteLine("  VERSION:1");
                    sw.WriteLine("  LANGUAGE:ENGLISH");
                    sw.WriteLine("%%%");
                    sw.WriteLine("");
                    sw.WriteLine("MODULE " + moduleName);
                    sw.WriteLine("CONST pthpos Shape{" + shapeData.Count.ToString() + "}:=[");
                    foreach (string s in shapeData)
                    {
                        sw.WriteLine(s);
                    }
                    sw.WriteLine("");
                    sw.WriteLine("LOCAL PROC CopyCadShape(INOUT pthpos CadShape{*}, INOUT num LastIndex)");
                    sw.WriteLine("  LastIndex:=Dim(Shape,1);");
                    sw.WriteLine("  FOR i FROM 1 TO Dim(Shape,1) DO");
                    sw.WriteLine("    CadShape{i}:=Shape{i};");
                    sw.WriteLine("  ENDFOR");
                    sw.WriteLine("ENDPROC");
                    sw.WriteLine("ENDMODULE");
                    sw.WriteLine("");
                    // The success message is logged only after the writer closes without an
                    // exception.
                    sw.Close();
                    Helper.OutputLog(LogMessageSeverity.Information, "Export 2D Shape Data", "2D shape data is exported");
                }
            }
            catch (Exception ex)
            {
                if (sw != null)
                    sw.Close();
                Helper.OutputLog("Export 2D Shape Data", ex);
            }
        }

        /// <summary>
        /// filters out points that are closer than the minimum distance to the previous kept point
        /// </summary>
        /// <param name="p"></param>
        /// <param name="ChordDev"></param>
        /// <param name="MinDistance"></param>
        /// <returns></returns>
        private List<Matrix4> FilterPoints(List<Matrix4> p, double ChordDev, double MinDistance)
        {
            // Keeps the first frame, every frame farther than MinDistance from the last kept one,
            // and the input's last frame. Example: positions 0, 0.001, 0.003 and 0.004 along a
            // line with MinDistance 0.002 keep 0, 0.003 and 0.004. Returns null for empty input,
            // which Create2DShapeData treats as nothing to export.
            if (p.Count == 0)
            {
                return null;
            }

            List<Matrix4> res = new List<Matrix4>();

            res.Add(p[0]);
            foreach (Matrix4 mat in p)
            {
                Vector3 pt = mat.Translation;
                if (pt.Distance(res[res.Count - 1].Translation) > MinDistance || p.IndexOf(mat) == p.Count - 1)
                {
                    res.Add(mat);
                }
            }
            return res;
        }

        /// <summary>
        /// add offset to generated matrix
        /// </summary>
        /// <param name="source"></param>
        /// <param name="refMatrix"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private List<Matrix4> OffsetMatrix(List<Matrix4> source, Matrix4 refMatrix, Vector3 offset)
        {
            // Rebuilds each frame so that X points to the next position, or from the previous one
            // when the next coincides, and Z is refMatrix's Z. The remaining axis is Z × X, and
            // the new frame is then moved by offset in its own axes. Neighbours wrap around, so
            // the last point looks to the first. If any direction is parallel to refMatrix's Z,
            // the unchanged source list is returned instead.
            List<Matrix4> newList = new List<Matrix4>();
            for (int i = 0; i < source.Count; i++)
            {
                Matrix4 nextMat = Matrix4.Identity;
                Matrix4 prevMat = Matrix4.Identity;
                if (i == source.Count - 1)
                {
                    nextMat = source[0];
                }
                else
                {
                    nextMat = source[i + 1];
                }
                if (i == 0)
                {
                    prevMat = source[source.Count - 1];
                }
                else
                {
                    prevMat = source[i - 1];
                }

                Matrix4 actualMat = source[i];
                Vector3 actualPoint = new Vector3(1, 0, 0);
                Vector3 actualNormal = new Vector3(0, 0, 1);

                if (!actualMat.Translation.AlmostEquals(nextMat.Translation))
                {
                    actualPoint = nextMat.Translation - actualMat.Translation;
                }
                else
                {
                    actualPoint = actualMat.Translation - prevMat.Translation;
                }

                actualNormal = new Vector3(refMatrix.z);

                actualNormal.Normalize();
                actualPoint.Normalize();

                if (actualNormal.AlmostEquals(actualPoint) || actualNormal.AlmostEquals(-actualPoint))
                {
                    return source;
                }
                Vector3 newX = actualNormal.Cross(actualPoint);
                newX.Normalize();
                Matrix4 correctMat = new Matrix4(actualPoint, newX, actualNormal, actualMat.Translation);
                correctMat.TranslateLocal(offset);
                newList.Add(correctMat);
            }
            return newList;
        }

        /// <summary>
        /// create 2D shape data with offset
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="refMatrix">reference matrix</param>
        /// <param name="offset">the offset</param>
        public void Create2DShapeData(string fileName, Matrix4 refMatrix, Vector3 offset)
        {
            // Same export as the two-argument overload, except that a nonzero offset first
            // rebuilds the thinned frames with OffsetMatrix, moving every point by the offset in
            // its own frame.
            TextWriter sw = null;
            Vector3 refPoint = refMatrix.Translation;
            try
            {
                string moduleName = Path.GetFileNameWithoutExtension(fileName);
                List<Matrix4> matList = new List<Matrix4>();

                foreach (PathSegment ps in _segments)
                    matList.AddRange(ps.GetMatrices());

                List<Matrix4> list = FilterPoints(matList, CordaFault, MinDistance);

                if (offset != Vector3.ZeroVector)
                {
                    list = OffsetMatrix(list, refMatrix, offset);
                }

                if (list != null)
                {
                    int startInd = 0;
                    double distTotal = 1e8;
                    Vector3 center = Vector3.ZeroVector;

                    for (int i = 0; i < list.Count; i++)
                    {
                        center += list[i].Translation;
                        double d = list[i].Translation.Distance(refPoint);
                        if (d < distTotal)
                        {
                            startInd = i;
                            distTotal = d;
                        }
                    }
                    center /= list.Count;


                    Matrix4 lead1 = refMatrix;
                    Matrix4 lead2 = list[startInd];
                    lead2.Translation = (center + list[startInd].Translation) / 2.0;
                    List<PathPos> points = new List<PathPos>();
                    points.Add(new PathPos(lead1, e_2DPathPosType.CutL | e_2DPathPosType.LeadIn));
                    for (int i = startInd; i < list.Count; i++)
                    {
                        points.Add(new PathPos(list[i], e_2DPathPosType.CutL));
                    }
                    for (int i = 0; i < startInd; i++)
                    {
                        points.Add(new PathPos(list[i], e_2DPathPosType.CutL));
                    }
                    points.Add(new PathPos(list[startInd], e_2DPathPosType.CutL | e_2DPathPosType.LeadOut));
                    points.Add(new PathPos(list[(startInd + 1) % list.Count], e_2DPathPosType.CutL | e_2DPathPosType.LeadOut));
                    Helper.DeleteFile(fileName);
                    List<string> shapeData = GetCadShapeData(points, refMatrix);
                    sw = new StreamWriter(fileName);
                    sw.WriteLine("%%%");
                    sw.WriteLine("  VERSION:1");
                    sw.WriteLine("  LANGUAGE:ENGLISH");
                    sw.WriteLine("%%%");
                    sw.WriteLine("");
                    sw.WriteLine("MODULE " + moduleName);
                    sw.WriteLine("CONST pthpos Shape{" + shapeData.Count.ToString() + "}:=[");
                    foreach (string s in shapeData)
                    {
                        sw.WriteLine(s);
                    }
                    sw.WriteLine("");
                    sw.WriteLine("LOCAL PROC CopyCadShape(INOUT pthpos CadShape{*}, INOUT num LastIndex)");
                    sw.WriteLine("  LastIndex:=Dim(Shape,1);");
                    sw.WriteLine("  FOR i FROM 1 TO Dim(Shape,1) DO");
                    sw.WriteLine("    CadShape{i}:=Shape{i};");
                    sw.WriteLine("  ENDFOR");
                    sw.WriteLine("ENDPROC");
                    sw.WriteLine("ENDMODULE");
                    sw.WriteLine("");
                    sw.Close();
                    Helper.OutputLog(LogMessageSeverity.Information, "Export 2D Shape Data", "2D shape data is exported");
                }
            }
            catch (Exception ex)
            {
                if (sw != null)
                    sw.Close();
                Helper.OutputLog("Export 2D Shape Data", ex);
            }
        }

        /// <summary>
        /// get CAD shape data
        /// </summary>
        /// <param name="points">list of points</param>
        /// <param name="refMatrix">the reference matrix</param>
        /// <returns>CAD shape data</returns>
        private List<string> GetCadShapeData(List<PathPos> points, Matrix4 refMatrix)
        {
            // Formats each entry as [[x,y,0],type],. x and y are the position relative to
            // refMatrix, scaled by 1000 and printed with three decimals, and z is written as 0.
            // type is the flag value: CutL is 1, CutL|LeadIn 5 and CutL|LeadOut 9. Example:
            // relative position (0.0125, -0.003) with CutL|LeadIn gives [[12.500,-3.000,0],5],. An
            // exception ends the list early and is not reported.
            List<string> data = new List<string>();

            try
            {
                int type = 1;
                for (int i = 0; i < points.Count; i++)
                {
                    Matrix4 pm = points[i].Pos;
                    type = (int)(points[i].Type);
                    Vector3 relativePoint = pm.Translation;
                    relativePoint = relativePoint.TransformPoint(Matrix4.Identity, refMatrix);
                    relativePoint = relativePoint.Multiply(1000);
                    string str = "[[" + relativePoint.x.ToString("0.000") + "," + relativePoint.y.ToString("0.000") + ",0]," + type.ToString() + "],";
                    data.Add(str);
                }
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// returns the center of the path
        /// </summary>
        /// <returns></returns>
        public Matrix4 GetCenter()
        {
            // Returns identity when there are no segments. Otherwise it returns a frame at the
            // centroid of the thinned positions, whose Z is the negated mean of their Z axes. A
            // last position that repeats the first is dropped so a closed loop is not counted
            // twice. X starts from the first frame's X and is made perpendicular to the new Z,
            // with Y = Z × X.
            if (_segments.Count == 0) return Matrix4.Identity;
            List<Matrix4> matList = new List<Matrix4>();

            foreach (PathSegment ps in _segments)
                matList.AddRange(ps.GetMatrices());

            List<Matrix4> list = FilterPoints(matList, CordaFault, MinDistance);

            Vector3 center = Vector3.ZeroVector;
            Vector3 normal = Vector3.ZeroVector;
            Matrix4 mat = list[0];
            Vector3 v = mat.Translation;
            if (v.AlmostEquals(list[list.Count - 1].Translation))
            {
                list.RemoveAt(list.Count - 1);
            }

            for (int i = 0; i < list.Count; ++i)
            {
                center += list[i].Translation;
                Vector3 ln = new Vector3(list[i].z);//vector Z
                ln.Normalize();
                normal += ln;
            }
            center /= list.Count;
            normal /= list.Count;
            normal = -normal;

            Vector3 xp = new Vector3(list[0].x);
            Vector3 yp = normal.Cross(xp);
            xp = yp.Cross(normal);
            normal.Normalize(); yp.Normalize(); xp.Normalize();
            return new Matrix4(xp, yp, normal, center);
        }

        /// <summary>
        /// clears all path segments
        /// </summary>
        public void Clear()
        {
            // Removes every committed and preview segment together with its graphics and forgets
            // the used edges; the matrix lists and the reference face are kept.
            ClearPreview();
            foreach (PathSegment ps in _segments)
            {
                ps.Clear();
            }
            _segments.Clear();
            _Edges.Clear();
        }

        /// <summary>
        /// creates matrix collection for all path segments
        /// </summary>
        public void GenerateMatrices()
        {
            // Rebuilds _MatrixList and _MatrixTypeList from all segments in order, then smooths
            // the arc runs. A segment with a face first becomes the reference surface when
            // UseReferenceSurface is off, and the cast to Part throws if the body's parent is some
            // other kind of object.
            if (_segments == null)
                throw new ArgumentNullException();
            FaceInModel = CheckIfFaceInModel();
            _MatrixList.Clear();
            _MatrixTypeList.Clear();
            int segCount = 0;
            // Resetting the remainder makes constant-length sampling start fresh at the first
            // segment while still carrying spacing between later segments.
            _RemainderLenght = -1;
            for (int i = 0; i < _segments.Count; i++)
            {
                if (_segments[i].Face != null && !UseReferenceSurface)
                {

                    Part spPart = (Part)_segments[i].Face.Shell.Body.Parent;
                    SetReferenceSurface(_segments[i].Face, spPart);
                }
                GenerateMatrixCollection(_segments[i], segCount);
                segCount++;
            }
            if (_MatrixList.Count > 0 && _MatrixTypeList.Count > 0)
            {
                int prevCircumferenceStart = 0;
                Vector3 axis = new Vector3();
                Vector3 normal = new Vector3();
                double angle = 0;
                Matrix4 A = new Matrix4();
                Matrix4 side = new Matrix4();
                Matrix4 sideStore = new Matrix4();
                List<Matrix4> CircumferenceRotate = new List<Matrix4>();
                List<PointType> temp = new List<PointType>();

                // A, side and sideStore slide over the frames as the two previous frames and the
                // current one. At a CirclePoint the three fit a circle. The first CirclePoint of a
                // run records the run's start index i - 2, and later ones extend the run by two
                // frames. angle adds up, for each arc, the angle between the radius vectors of its
                // start and end.
                for (int i = 0; i < _MatrixList.Count; i++)
                {
                    A = side;
                    side = sideStore;
                    sideStore = _MatrixList[i];
                    if (_MatrixTypeList[i] == PointType.CirclePoint)
                    {//in case zero norma kľúčový bod

                        double r = -1;
                        Vector3 c = new Vector3();
                        Vector3 n = new Vector3();

                        if (CircumferenceRotate.Count > 0)
                        {
                            if (MathFunctions.ThreePointCircle(A.Translation, side.Translation, sideStore.Translation, out r, out c, out n))
                            {
                                Vector3 CenterRadius = A.Translation.Subtract(c);
                                Vector3 CenterRadius2 = sideStore.Translation.Subtract(c);

                                angle += CenterRadius.Angle(CenterRadius2);
                                double angleInTotalInDegree = angle * 180 / Math.PI;

                                CircumferenceRotate.Add(side);
                                CircumferenceRotate.Add(sideStore);
                            } // end if

                        }
                        else
                        {
                            if (MathFunctions.ThreePointCircle(A.Translation, side.Translation, sideStore.Translation, out r, out c, out n))
                            {
                                prevCircumferenceStart = i - 2;

                                Vector3 CenterRadius = A.Translation.Subtract(c);
                                Vector3 CenterRadius2 = sideStore.Translation.Subtract(c);

                                angle = CenterRadius.Angle(CenterRadius2);
                                double angleInTotalInDegree = angle * 180 / Math.PI;

                                CircumferenceRotate.Add(A);
                                CircumferenceRotate.Add(side);
                                CircumferenceRotate.Add(sideStore);
                            }

                        }
                        // axis receives the circle's centre and normal its plane normal; when
                        // several arcs form one run, those of the latest arc serve the whole run.
                        axis = c;
                        normal = n;
                    }

                    // A run ends at the next Linear point or at the last frame. Its interior
                    // frames are rebuilt by turning the start frame about the centre in equal
                    // steps of angle / (count − 1). To do this the start is expressed in a frame
                    // at the centre with X toward the start and Z on the circle normal, and that
                    // frame is turned step by step. The run's first and last frames are kept; for
                    // one 90° arc, the via frame becomes the start turned by 45°.
                    if (((_MatrixTypeList[i] == PointType.Linear) | (i == _MatrixList.Count - 1)) && CircumferenceRotate.Count >= 3)
                    {

                        Matrix4 start = CircumferenceRotate[0];
                        double rotationAngle = angle / (CircumferenceRotate.Count - 1);

                        Vector3 direction = start.Translation.Subtract(axis);
                        direction.Normalize();
                        Vector3 axisTemp = normal.Cross(direction);
                        axisTemp.Normalize();
                        Matrix4 newAxisStart = new Matrix4(direction, axisTemp, normal, axis);

                        Matrix4 newAxisInvers = newAxisStart.Inverse();
                        Matrix4 CircumferenceStartPoint = newAxisInvers.Multiply(start);

                        for (int ii = 1; ii < CircumferenceRotate.Count - 1; ii++)
                        {
                            newAxisStart.Rotate(newAxisStart.Translation, normal, rotationAngle);

                            Matrix4 final1 = newAxisStart.Multiply(CircumferenceStartPoint);
                            // prevCircumferenceStart + ii maps a position in the run back to its
                            // index in _MatrixList.
                            _MatrixList[prevCircumferenceStart + ii] = final1;
                        } // end for intermediate positions

                        CircumferenceRotate.Clear();
                    } // end if

                } // end for each
            } // end if
        } // end method

        /// <summary>
        /// creates matrix collection for all path segments
        /// </summary>
        /// <param name="ps">segment</param>
        public void GenerateMatrices(PathSegment ps)
        {
            // Single-segment variant: rebuilds the lists from ps alone, without resetting the
            // constant-length remainder and without the arc smoothing pass.
            FaceInModel = CheckIfFaceInModel();
            _MatrixList.Clear();
            _MatrixTypeList.Clear();
            if (ps.Face != null && !UseReferenceSurface)
            {
                Part spPart = (Part)ps.Face.Shell.Body.Parent;
                SetReferenceSurface(ps.Face, spPart);
            }
            GenerateMatrixCollection(ps, 0);
        }//end GenerateMatrices()

        /// <summary>
        /// get matrix collection
        /// </summary>
        /// <returns>matrix collection</returns>
        public List<Matrix4> GetMatrices()
        {
            // Returns the live list, so changes made by the caller or by a later GenerateMatrices
            // call show through it.
            return _MatrixList;
        }//end GetMatrices()

        /// <summary>
        /// get matrix point types
        /// </summary>
        /// <returns>list of matrix point types</returns>
        public List<PointType> GetMatrixTypeInPath()
        {
            // Parallel to GetMatrices by index, and also the live list.
            return _MatrixTypeList;
        }


        /// <summary>
        /// sets a reference surface for this generated path.
        /// Should be used when the path contains a generated line
        /// </summary>
        /// <param name="pFace">reference face</param>
        /// <param name="pParentPart">parent part</param>
        public void SetReferenceSurface(Face pFace, GraphicComponent pParentPart)
        {
            // Both arguments are required; a null in either throws ArgumentException before the
            // stored reference is changed.
            if (pFace == null || pParentPart == null)
                throw new ArgumentException();

            m_Face = pFace;
            m_PartOfFace = pParentPart;
        }//end SetReferenceSurface()


        /// <summary>
        /// adds a segment to the collection.
        /// </summary>
        /// <param name="ps">path segment to add</param>
        public void AddSegment(PathSegment ps)
        {
            // Appends without continuity or edge checks and without drawing; the assembly root is
            // taken from the first segment ever added this way.
            _segments.Add(ps);
            if (m_AssembliesRoot == null)
            {
                m_AssembliesRoot = ps.Coedge.GetInternalParentOfType<AssemblyRoot>();
            }
        }//end AddSegment()

        /// <summary>
        /// Adds a path segment to the collection
        /// </summary>
        /// <param name="face">selected face</param>
        /// <param name="point">selected point</param>
        /// <param name="id">identificator</param>
        /// <returns>true if succeded</returns>
        public bool AddSegment(Face face, Vector3 point, out string id, out Vector3 EndPoint, double RotationAroundPath_X)
        {
            // Commits a segment from a face pick once ValidEdge and then ensureContinuity accept
            // it; ensureContinuity may flip it. The id reads Edge_N length: L, with N the new
            // segment count and L the edge length times 1000 to one decimal, e.g. Edge_3 length:
            // 123.4 for a third edge of length 0.1234. On failure id is empty and EndPoint is
            // zero.
            bool FirstSegment;
            FirstSegment = _segments.Count == 0;
            EndPoint = new Vector3();
            // Only a segment created while the path is empty gets the FirstSegment flag.
            PathSegment ps = new PathSegment(this, face, point, FirstSegment, RotationAroundPath_X);
            if (ps.Edge != null)
            {
                if (ValidEdge(ps) && ensureContinuity(ps))
                {
                    ClearPreview();
                    AddSegment(ps);
                    _Edges.Add(ps.Edge);
                    double length = ps.Edge.Length * 1000;
                    ps.Draw(true);

                    id = "Edge_" + _segments.Count.ToString() + " length: " + length.ToString("0.0");

                    Matrix4 temp = face.Body.Transform.GlobalMatrix;
                    // The segment end is mapped through the face body's global matrix before it is
                    // returned.
                    EndPoint = temp.MultiplyPoint(ps.EndPoint);
                    return true;

                }// ensure that the path is continous
            }//end if ps not null
            id = string.Empty;
            return false;

        }//end AddSegment()

        /// <summary>
        /// adds a segment from an edge
        /// </summary>
        /// <param name="edge">the edge</param>
        /// <param name="point">contact point</param>
        /// <param name="id">out-variable: the segment's id</param>
        /// <returns>true if succeded</returns>
        public bool AddSegment(Edge edge, Vector3 point, out string id)
        {
            // Edge-pick variant: it rejects any edge already in the path, with none of ValidEdge's
            // allowance for the first edge, and its id has no length part.
            ClearPreview();
            PathSegment ps = new PathSegment(this, edge, point);
            if (!_Edges.Contains(ps.Edge))
            {
                if (ensureContinuity(ps))
                {
                    AddSegment(ps);
                    _Edges.Add(ps.Edge);
                    ps.Draw(true);
                    id = "Edge_" + _segments.Count.ToString();
                    return true;
                }// ensure that the path is continous
            }//end if edge is not in collection
            id = string.Empty;
            return false;
        }//end AddSegment()

        /// <summary>
        /// Replaces the whole path with the loop of face that holds the picked edge. SortEdges
        /// chains the loop's edges, the path is cleared, and one segment per chained edge is added
        /// with ids Edge_1, Edge_2 and so on. These segments go straight into _segments without
        /// continuity checks, AddSegment or drawing, and EndPoint stays zero. It returns false,
        /// leaving the path unchanged, when the pick yields no edge or no loop holds it.
        /// </summary>
        public bool AddLoop(Face face, Vector3 point, out List<string> ids, out Vector3 EndPoint)
        {
            ids = new List<string>();
            EndPoint = Vector3.ZeroVector;
            EndPoint = new Vector3();

            PathSegment ps = new PathSegment(this, face, point);

            if (ps.Edge == null)
                return false;

            Loop Wire = null;
            foreach (Loop w in face.Loops)
            {
                for (int i = 0; i < w.Coedges.Count; ++i)
                {
                    if (w.Coedges[i].Edge == ps.Edge)
                    {
                        Wire = w;
                        break;
                    }
                }
                if (Wire != null)
                    break;
            }
            if (Wire == null)
                return false;

            List<Edge> arrangedEdgeList;
            List<bool> arrangedEdgeDirectionList;
            SortEdges(Wire, out arrangedEdgeList, out arrangedEdgeDirectionList);

            Clear();
            int i1 = 1;
            foreach (Edge e in arrangedEdgeList)
            {
                ps = new PathSegment(this, face, e);
                _segments.Add(ps);
                _Edges.Add(e);
                ids.Add("Edge_" + i1.ToString());

                i1++;
            }


            return true;
        }

        /// <summary>
        /// Orders a loop's edges into one connected chain, starting from the edge of its first
        /// coedge. It first grows the chain backwards, placing each edge that touches the current
        /// front before it, then grows forwards from the starting edge. Each step takes the first
        /// edge in the search list with a matching vertex, and edges that never touch the chain are
        /// left out. The direction flags run parallel to the edges, with true meaning the edge is
        /// travelled from its start vertex to its end vertex.
        /// </summary>
        private void SortEdges(Loop wire,
                                out List<Edge> arrangedEdgeList,
                                out List<bool> arrangedEdgeDirectionList)
        {
            arrangedEdgeList = new List<Edge>();
            arrangedEdgeDirectionList = new List<bool>();
            if (wire.Coedges.Count > 0)
            {
                List<Edge> myEdgeSearchList = new List<Edge>();
                foreach (Coedge e in wire.Coedges)
                {
                    myEdgeSearchList.Add(e.Edge);
                }

                Edge firstEdge = wire.Coedges[0].Edge;
                bool firstEdgeDirection = true;
                arrangedEdgeList.Insert(0, firstEdge);
                arrangedEdgeDirectionList.Add(firstEdgeDirection);
                myEdgeSearchList.Remove(firstEdge);

                while (myEdgeSearchList.Count > 0)
                {
                    Edge frontEdge;
                    bool edgeDirection;
                    FindFrontEdge(firstEdge, firstEdgeDirection, myEdgeSearchList,
                        out frontEdge, out edgeDirection);

                    if (frontEdge == null)
                        break;

                    // Inserting at the index of the current front edge places the new edge in
                    // front of it.
                    int i = arrangedEdgeList.IndexOf(firstEdge);

                    arrangedEdgeList.Insert(i, frontEdge);
                    arrangedEdgeDirectionList.Insert(i, edgeDirection);
                    myEdgeSearchList.Remove(frontEdge);

                    firstEdge = frontEdge;
                    firstEdgeDirection = edgeDirection;
                }

                firstEdge = wire.Coedges[0].Edge;
                firstEdgeDirection = true;
                while (myEdgeSearchList.Count > 0)
                {
                    Edge nextEdge;
                    bool edgeDirection;
                    FindNextEdge(firstEdge, firstEdgeDirection, myEdgeSearchList,
                        out nextEdge, out edgeDirection);

                    if (nextEdge == null)
                        break;

                    int i = arrangedEdgeList.IndexOf(firstEdge);

                    // Inserting right after the current tail edge appends to the chain.
                    arrangedEdgeList.Insert(i + 1, nextEdge);
                    arrangedEdgeDirectionList.Insert(i + 1, edgeDirection);
                    myEdgeSearchList.Remove(nextEdge);

                    firstEdge = nextEdge;
                    firstEdgeDirection = edgeDirection;
                }
            }
        }

        /// <summary>
        /// Finds an edge that ends where the chain starts: at the start vertex of the current edge
        /// when it runs forward, at its end vertex otherwise. A match on a candidate's end vertex
        /// gives direction true, unless its start vertex is even closer; a match on its start
        /// vertex gives false. frontEdge stays null when nothing touches.
        /// </summary>
        private void FindFrontEdge(Edge currentEdge,
                    bool currentEdgeDirection,
                    List<Edge> myEdgeSearchList,
                    out Edge frontEdge, out bool edgeDirection)
        {
            frontEdge = null;
            edgeDirection = true;

            Vector3 searchPosition;

            if (currentEdgeDirection)
                searchPosition = currentEdge.StartVertex.Position;
            else
                searchPosition = currentEdge.EndVertex.Position;

            foreach (Edge e in myEdgeSearchList)
            {
                if (searchPosition.AlmostEquals(e.EndVertex.Position))
                {
                    frontEdge = e;
                    if (searchPosition.Distance(e.EndVertex.Position) <=
                        searchPosition.Distance(e.StartVertex.Position))
                    {
                        edgeDirection = true;
                    }
                    else
                    {
                        edgeDirection = false;
                    }
                    return;
                }
                else if (searchPosition.AlmostEquals(e.StartVertex.Position))
                {
                    frontEdge = e;
                    edgeDirection = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Mirror of FindFrontEdge for the tail. It looks at the current edge's end vertex, or its
        /// start when reversed; a matching start vertex means direction true and a matching end
        /// vertex false.
        /// </summary>
        private void FindNextEdge(Edge currentEdge,
                Boolean currentEdgeDirection,
                List<Edge> myEdgeSearchList,
                out Edge nextEdge, out Boolean edgeDirection)
        {
            nextEdge = null;
            edgeDirection = true;

            Vector3 lookPosition;

            if (currentEdgeDirection)
                lookPosition = currentEdge.EndVertex.Position;
            else
                lookPosition = currentEdge.StartVertex.Position;

            foreach (Edge e in myEdgeSearchList)
            {
                if (lookPosition.AlmostEquals(e.StartVertex.Position))
                {
                    nextEdge = e;
                    if (lookPosition.Distance(e.StartVertex.Position) <=
                        lookPosition.Distance(e.EndVertex.Position))
                    {
                        edgeDirection = true;
                    }
                    else
                    {
                        edgeDirection = false;
                    }
                    return;
                }
                else if (lookPosition.AlmostEquals(e.EndVertex.Position))
                {
                    nextEdge = e;
                    edgeDirection = false;
                    return;
                }
            }
        }


        /// <summary>
        /// Rebuilds, for a zero-based index, the id format that AddSegment(face) returns, numbered
        /// from 1; an index outside the list gives an empty string.
        /// </summary>
        public string GetId(int Index)
        {
            string id = string.Empty;
            if (Index >= 0 && Index < _segments.Count)
            {
                double length = _segments[Index].Edge.Length * 1000;
                int actInd = Index + 1;
                id = "Edge_" + actInd.ToString() + " length: " + length.ToString("0.0");
            }
            return id;
        }

        /// <summary>
        /// get count of path segments in PathGenerator (they correspond to FaceGuids lenght)
        /// </summary>
        /// <value></value>
        public int Count
        {
            // Number of committed segments; previews are not counted.
            get { return _segments.Count; }
        }

        /// <summary>
        /// used for 2D Shape Data
        /// </summary>
        [Flags]
        public enum e_2DPathPosType
        {
            /// <summary>
            /// A regular cut point. This point should have the movement type "MoveL"
            /// </summary>
            CutL = 1,

            /// <summary>
            /// An arc midpoint. This point should have the movement type "MoveL".
            /// </summary>
            CutC = 2,

            /// <summary>
            /// The first motion point, which is for moving to the start of the cut path.
            /// If a mixed movement type lead-in/out is used, this point should have the type of
            /// "MoveL."
            /// </summary>
            LeadIn = 4,

            /// <summary>
            /// The last motion point, which is for the departure from the end of the cut path.
            /// If a mixed movement type lead-in/out is used, this point should have the type of
            /// "MoveL".
            /// </summary>
            LeadOut = 8
        }
    }
}
