using System;
using System.Collections.Generic;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.RobotConfigurationTools;

namespace PathGeneration
{
    #region facetPoint

    /// <summary>
    /// A point of a path along edges (global coordinates), its direction of travel and the
    /// surface normal of the part there (zero when none is found).
    /// </summary>
    public class facetPoint
    {
        public Vector3 Point;
        public Vector3 Tangent;
        public Vector3 Normal;

        public facetPoint(Vector3 Point, Vector3 Tangent, Vector3 Normal)
        {
            this.Point = Point;
            this.Tangent = Tangent;
            this.Normal = Normal;
        }
    }
    #endregion facetPoint

    #region Pass

    /// <summary>
    /// The picked edges joined into one curve: points sampled along them in travel order. Where
    /// two edges meet, the shared point carries the direction of the edge that follows.
    /// </summary>
    public class Pass
    {
        public List<facetPoint> Points = new List<facetPoint>();
    }
    #endregion Pass

    #region PathFromEdges

    public static class PathFromEdges
    {
        private const int cMinSubdivisions = 2;
        private const int cMaxSubdivisions = 12;

        /// <summary>
        /// Samples the edges in list order, each reversed where DirectionReversed says so, so that
        /// no sample lies further than Tolerance from the straight line to its neighbours.
        /// </summary>
        public static void CreateCurve(double Tolerance, List<Edge> Edges, List<bool> DirectionReversed, out Pass Pass)
        {
            Pass = new Pass();
            for (int e = 0; e < Edges.Count; e++)
            {
                bool Reversed = (e < DirectionReversed.Count) && DirectionReversed[e];
                List<facetPoint> EdgePoints = pvSampleEdge(Edges[e], Tolerance, Reversed);
                if (EdgePoints.Count == 0)
                    continue;

                // The first point of this edge replaces the shared end point of the one before.
                if ((Pass.Points.Count > 0) && Pass.Points[Pass.Points.Count - 1].Point.AlmostEquals(EdgePoints[0].Point))
                    Pass.Points.RemoveAt(Pass.Points.Count - 1);

                Pass.Points.AddRange(EdgePoints);
            }
        }

        /// <summary>
        /// Picks the path points from the pass: the first and last point, and between them as few
        /// as keep each segment within MaxLength, every pass point within LengthTolerance of its
        /// segment, and the travel direction within MaxAngle (radians) of the segment.
        /// </summary>
        public static void CreatePointsList(Pass Pass, double LengthTolerance, double MaxLength, double MaxAngle, out List<facetPoint> Points)
        {
            Points = new List<facetPoint>();
            if ((Pass == null) || (Pass.Points.Count == 0))
                return;

            List<facetPoint> Samples = pvDensify(Pass.Points, MaxLength);
            Points.Add(Samples[0]);
            int Last = 0;
            for (int j = 1; j < Samples.Count; j++)
            {
                if (!pvWithinTolerances(Samples, Last, j, LengthTolerance, MaxLength, MaxAngle))
                {
                    int Next = (j - 1 > Last) ? j - 1 : j;
                    Points.Add(Samples[Next]);
                    Last = Next;
                }
            }
            if (Last != Samples.Count - 1)
                Points.Add(Samples[Samples.Count - 1]);
        }

        /// <summary>
        /// Creates the seam along the points after InstBefore: a process start on the first point
        /// (with SeamName and the approach), vias on the inner points and an end on the last (with
        /// the depart). The torch frame takes Z from FaceNormal, or from the point normal when no
        /// face normal is given. Returns the last instruction created.
        /// </summary>
        public static RsInstruction CreatePath(List<facetPoint> Points, Vector3 FaceNormal, RsInstruction InstBefore, ref int LastIndex,
            string SeamName, Process Process, Vector3 ApproachOffset, Vector3 DepartOffset, Vector3 TargetOffset, Vector3 TargetAngleXYS,
            RobotConfiguration ConfigSetting)
        {
            if ((Points == null) || (Points.Count < 2))
                return InstBefore;

            int Linear = (int)MotionType.Linear;
            int LastPoint = Points.Count - 1;
            RsInstruction Instruction = InstBefore;
            for (int i = 0; i <= LastPoint; i++)
            {
                Vector3 Zv = FaceNormal.AlmostEquals(new Vector3(0, 0, 0)) ? Points[i].Normal : FaceNormal;
                Frames Frame;
                int InstructionType;
                string Name = string.Empty;
                Vector3 AppDepOffset = new Vector3(0, 0, 0);
                if (i == 0)
                {
                    InstructionType = 32;
                    Frame = new Frames(Points[i].Point, Points[i + 1].Point, Zv, 0, InstructionType, Linear, false);
                    Name = SeamName;
                    AppDepOffset = ApproachOffset;
                }
                else if (i == LastPoint)
                {
                    InstructionType = 128;
                    Frame = new Frames(Points[i].Point, Points[i - 1].Point, Zv, 1, InstructionType, Linear, false);
                    AppDepOffset = DepartOffset;
                }
                else
                {
                    InstructionType = 64;
                    Frame = new Frames(Points[i].Point, Points[i - 1].Point, Points[i + 1].Point, Zv, InstructionType, Linear, false);
                }

                Instruction = LgPathHelper.CreateWeldInstruction(InstructionType, Process, Instruction, Frame.Frame, TargetOffset, TargetAngleXYS,
                    Linear, false, true, ref LastIndex, Name, AppDepOffset, ConfigSetting);
            }
            return Instruction;
        }

        #region Private Methods

        /// <summary>
        /// Points of one edge at parameters refined until each midpoint lies within Tolerance of
        /// its chord, with directions from the neighbouring points.
        /// </summary>
        private static List<facetPoint> pvSampleEdge(Edge Edge, double Tolerance, bool Reversed)
        {
            List<facetPoint> EdgePoints = new List<facetPoint>();
            double StartParameter = Edge.GetParameterAtLength(0);
            double EndParameter = Edge.GetParameterAtLength(Edge.Length);

            Matrix4 Global = Edge.Body.Transform.GlobalMatrix;
            List<double> Parameters = new List<double>();
            Parameters.Add(StartParameter);
            pvRefine(Edge, StartParameter, EndParameter, Tolerance, 0, Parameters);
            if (Reversed)
                Parameters.Reverse();

            List<Vector3> Positions = new List<Vector3>();
            foreach (double Parameter in Parameters)
            {
                Vector3 Position = Global.MultiplyPoint(Edge.GetPointAtParameter(Parameter));
                if ((Positions.Count == 0) || !Positions[Positions.Count - 1].AlmostEquals(Position))
                    Positions.Add(Position);
            }
            if (Positions.Count < 2)
                return EdgePoints;

            Part Part = Edge.Body.Parent as Part;
            for (int i = 0; i < Positions.Count; i++)
            {
                Vector3 Tangent = Positions[System.Math.Min(i + 1, Positions.Count - 1)] - Positions[System.Math.Max(i - 1, 0)];
                Tangent.Normalize();
                EdgePoints.Add(new facetPoint(Positions[i], Tangent, pvSurfaceNormal(Part, Positions[i])));
            }
            return EdgePoints;
        }

        /// <summary>
        /// Adds the parameters after Start up to and including End, in order.
        /// </summary>
        private static void pvRefine(Edge Edge, double Start, double End, double Tolerance, int Depth, List<double> Parameters)
        {
            double Middle = (Start + End) / 2;
            bool Split = Depth < cMinSubdivisions;
            if (!Split && (Depth < cMaxSubdivisions))
            {
                Vector3 StartPoint = Edge.GetPointAtParameter(Start);
                Vector3 EndPoint = Edge.GetPointAtParameter(End);
                Vector3 MiddlePoint = Edge.GetPointAtParameter(Middle);
                Split = pvDistanceToSegment(MiddlePoint, StartPoint, EndPoint) > Tolerance;
            }

            if (Split)
            {
                pvRefine(Edge, Start, Middle, Tolerance, Depth + 1, Parameters);
                pvRefine(Edge, Middle, End, Tolerance, Depth + 1, Parameters);
            }
            else
                Parameters.Add(End);
        }

        private static Vector3 pvSurfaceNormal(Part Part, Vector3 Point)
        {
            Vector3 Normal = new Vector3(0, 0, 0);
            if (Part == null)
                return Normal;

            try
            {
                Vector3 HitPoint;
                Face HitFace;
                Part.TryGetNormalToSurface(Point, out HitPoint, out Normal, out HitFace);
                Normal.Normalize();
            }
            catch (Exception)
            {
                Normal = new Vector3(0, 0, 0);
            }
            return Normal;
        }

        /// <summary>
        /// Adds points on the straight line between samples that are further apart than MaxLength.
        /// </summary>
        private static List<facetPoint> pvDensify(List<facetPoint> Samples, double MaxLength)
        {
            List<facetPoint> Dense = new List<facetPoint>();
            Dense.Add(Samples[0]);
            for (int i = 1; i < Samples.Count; i++)
            {
                facetPoint From = Samples[i - 1];
                facetPoint To = Samples[i];
                double Distance = From.Point.Distance(To.Point);
                if (MaxLength > 0 && Distance > MaxLength)
                {
                    int Steps = (int)System.Math.Ceiling(Distance / MaxLength);
                    Vector3 Direction = To.Point - From.Point;
                    Direction.Normalize();
                    for (int k = 1; k < Steps; k++)
                    {
                        Vector3 Point = From.Point + (To.Point - From.Point) * ((double)k / Steps);
                        Dense.Add(new facetPoint(Point, Direction, From.Normal));
                    }
                }
                Dense.Add(To);
            }
            return Dense;
        }

        private static bool pvWithinTolerances(List<facetPoint> Samples, int From, int To, double LengthTolerance, double MaxLength, double MaxAngle)
        {
            Vector3 FromPoint = Samples[From].Point;
            Vector3 ToPoint = Samples[To].Point;
            double Length = FromPoint.Distance(ToPoint);
            if ((MaxLength > 0) && (Length > MaxLength * (1 + 1e-9)))
                return false;
            if (Length < 1e-9)
                return true;

            Vector3 Chord = ToPoint - FromPoint;
            Chord.Normalize();
            for (int i = From; i < To; i++)
            {
                if ((MaxAngle > 0) && (Samples[i].Tangent.Angle(Chord) > MaxAngle))
                    return false;
                if ((i > From) && (pvDistanceToSegment(Samples[i].Point, FromPoint, ToPoint) > LengthTolerance))
                    return false;
            }
            return true;
        }

        private static double pvDistanceToSegment(Vector3 Point, Vector3 Start, Vector3 End)
        {
            Vector3 Segment = End - Start;
            double SquaredLength = Segment.Dot(Segment);
            if (SquaredLength < 1e-18)
                return Point.Distance(Start);

            double t = System.Math.Max(0, System.Math.Min(1, (Point - Start).Dot(Segment) / SquaredLength));
            return Point.Distance(Start + Segment * t);
        }

        #endregion Private Methods
    }
    #endregion PathFromEdges
}
