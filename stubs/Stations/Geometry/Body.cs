// Stand-in for the host SDK's solid geometry (ABB.Robotics.RobotStudio.Stations): bodies, shells, faces, loops,
// coedges, edges, wires and vertices. Shapes: box bodies (planar faces, straight edges), wire bodies of straight
// edges, and solid spheres. Coordinates of a body's topology are in the body's own frame (Body.Transform).
// An edge's parameter is the distance from its start vertex (range 0..Length).
using System;
using System.Collections.Generic;
using System.Linq;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    public enum EdgeType { Line, Circle }

    internal static class Geometry
    {
        public static T ParentOfType<T>(ProjectObject o) where T : class
        {
            for (; o != null; o = o.Parent)
            {
                if (o is T t) return t;
                if (typeof(T) == typeof(AssemblyRoot) && o is Station st) return AssemblyRoot.Of(st) as T;
            }
            return null;
        }
        public static Body BodyOf(ProjectObject o) => ParentOfType<Body>(o);
        public static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 d = b - a;
            double l2 = d.Dot(d), t = l2 == 0 ? 0 : System.Math.Max(0, System.Math.Min(1, (p - a).Dot(d) / l2));
            return a + d * t;
        }
    }

    public class Body : ProjectObject
    {
        private Vector3 _center;
        private double _radius; // > 0 for a solid sphere

        public Body() { Transform = new Transform(() => Transform.GlobalOf(Parent)); }

        /// <summary>Frame of the body, relative to its part.</summary>
        public Transform Transform { get; }
        public List<Shell> Shells { get; } = new List<Shell>();
        public List<Wire> Wires { get; } = new List<Wire>();

        /// <summary>An axis-aligned box from corner to corner + size: 8 vertices, 12 straight edges, 6 planar faces
        /// with outward normals, each face with one loop running counter-clockwise seen from outside.</summary>
        public static Body CreateBox(Vector3 corner, Vector3 size)
        {
            Vector3 lo = new Vector3(System.Math.Min(corner.x, corner.x + size.x), System.Math.Min(corner.y, corner.y + size.y), System.Math.Min(corner.z, corner.z + size.z));
            Vector3 hi = new Vector3(System.Math.Max(corner.x, corner.x + size.x), System.Math.Max(corner.y, corner.y + size.y), System.Math.Max(corner.z, corner.z + size.z));
            var body = new Body();
            var shell = new Shell { Parent = body };
            body.Shells.Add(shell);
            var vertices = new Vertex[8];
            for (int i = 0; i < 8; i++)
                vertices[i] = new Vertex(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
            var edges = new Dictionary<int, Edge>();
            for (int a = 0; a < 3; a++)
            {
                int b = (a + 1) % 3, c = (a + 2) % 3;
                for (int side = 0; side < 2; side++)
                {
                    // corners in the (b, c) plane, counter-clockwise about +a on the high side, clockwise on the low side
                    int[,] bc = side == 1 ? new[,] { { 0, 0 }, { 1, 0 }, { 1, 1 }, { 0, 1 } } : new[,] { { 0, 0 }, { 0, 1 }, { 1, 1 }, { 1, 0 } };
                    var idx = new int[4];
                    for (int k = 0; k < 4; k++) idx[k] = (side << a) | (bc[k, 0] << b) | (bc[k, 1] << c);
                    Vector3 n = new Vector3(); n[a] = side == 1 ? 1 : -1;
                    var face = new Face(n) { Parent = shell };
                    shell.Faces.Add(face);
                    var loop = new Loop { Parent = face };
                    face.Loops.Add(loop);
                    for (int k = 0; k < 4; k++)
                    {
                        int v0 = idx[k], v1 = idx[(k + 1) % 4], key = System.Math.Min(v0, v1) * 8 + System.Math.Max(v0, v1);
                        if (!edges.TryGetValue(key, out Edge e))
                            edges[key] = e = new Edge(vertices[System.Math.Min(v0, v1)], vertices[System.Math.Max(v0, v1)]);
                        loop.Coedges.Add(new Coedge(e, v0 > v1) { Parent = loop });
                    }
                }
            }
            return body;
        }

        public static Body CreateSolidSphere(Vector3 center, double radius) => new Body { _center = center, _radius = radius };

        /// <summary>A wire body made of copies of the given edges (one copy per distinct edge), in the same coordinates.</summary>
        public static Body[] JoinEdges(Edge[] edges, double tolerance)
        {
            if (edges == null || edges.Length == 0) return new Body[0];
            var parts = edges.Distinct().Select(e => new Edge(new Vertex(e.StartVertex.Position), new Vertex(e.EndVertex.Position)));
            return new[] { WireBody(parts) };
        }

        /// <summary>The pieces of a wire body's edges inside a solid sphere (world coordinates), as a wire body; null when none.</summary>
        public static Body CreateIntersectionCurve(Body body1, Body body2)
        {
            Body wire = body1.Wires.Count > 0 ? body1 : body2, sphere = wire == body1 ? body2 : body1;
            if (wire.Wires.Count == 0 || sphere._radius <= 0)
                throw new NotSupportedException("Intersections are made between a wire body and a solid sphere only.");
            Matrix4 wg = wire.Transform.GlobalMatrix;
            Vector3 c = sphere.Transform.GlobalMatrix.MultiplyPoint(sphere._center);
            var pieces = new List<Edge>();
            foreach (Wire w in wire.Wires)
                foreach (Coedge ce in w.Coedges)
                {
                    Vector3 a = wg.MultiplyPoint(ce.Edge.StartVertex.Position), d = wg.MultiplyPoint(ce.Edge.EndVertex.Position) - a;
                    // |a + t d - c| = r, t in 0..1
                    double qa = d.Dot(d), qb = 2 * d.Dot(a - c), qc = (a - c).Dot(a - c) - sphere._radius * sphere._radius;
                    double disc = qb * qb - 4 * qa * qc;
                    if (qa == 0 || disc < 0) continue;
                    double t0 = System.Math.Max(0, (-qb - System.Math.Sqrt(disc)) / (2 * qa)), t1 = System.Math.Min(1, (-qb + System.Math.Sqrt(disc)) / (2 * qa));
                    if (t0 <= t1) pieces.Add(new Edge(new Vertex(a + d * t0), new Vertex(a + d * t1)));
                }
            return pieces.Count == 0 ? null : WireBody(pieces);
        }

        private static Body WireBody(IEnumerable<Edge> edges)
        {
            var body = new Body();
            var wire = new Wire { Parent = body };
            body.Wires.Add(wire);
            foreach (Edge e in edges) wire.Coedges.Add(new Coedge(e, false) { Parent = wire });
            return body;
        }

        /// <summary>True when the point (body coordinates) is inside or on the solid.</summary>
        public bool IsPointInside(Vector3 point)
        {
            if (_radius > 0) return point.Distance(_center) <= _radius + Vector3.Tolerance;
            if (Shells.Count == 0) return false;
            foreach (Shell s in Shells)
                foreach (Face f in s.Faces)
                    if ((point - f.Loops[0].Coedges[0].StartPosition).Dot(f.LocalNormal) > Vector3.Tolerance) return false;
            return true;
        }
    }

    public class Shell : ProjectObject
    {
        public List<Face> Faces { get; } = new List<Face>();
        public Body Body => Geometry.BodyOf(this);
    }

    /// <summary>A planar face bounded by its first (outer, convex) loop.</summary>
    public class Face : ProjectObject
    {
        internal Face(Vector3 localNormal) { LocalNormal = localNormal; }

        internal Vector3 LocalNormal { get; }
        public List<Loop> Loops { get; } = new List<Loop>();
        public Shell Shell => Parent as Shell;
        public Body Body => Geometry.BodyOf(this);

        /// <summary>The face's point closest to a global point and the face's outward unit normal, both global.</summary>
        public bool GetNormalToSurface(Vector3 point, out Vector3 surfacePoint, out Vector3 normal)
        {
            surfacePoint = point; normal = new Vector3();
            if (Loops.Count == 0 || Loops[0].Coedges.Count < 3) return false;
            Matrix4 g = Body == null ? Matrix4.Identity : Body.Transform.GlobalMatrix;
            Vector3 p = g.Inverse().MultiplyPoint(point), n = LocalNormal;
            List<Vector3> corners = Loops[0].Coedges.Select(c => c.StartPosition).ToList();
            Vector3 q = p - n * (p - corners[0]).Dot(n);
            bool inside = true;
            for (int i = 0; i < corners.Count && inside; i++)
                inside = (corners[(i + 1) % corners.Count] - corners[i]).Cross(q - corners[i]).Dot(n) >= -Vector3.Tolerance;
            if (!inside)
                q = Enumerable.Range(0, corners.Count).Select(i => Geometry.ClosestOnSegment(p, corners[i], corners[(i + 1) % corners.Count]))
                    .OrderBy(c => c.Distance(p)).First();
            surfacePoint = g.MultiplyPoint(q);
            normal = g.MultiplyVector(n);
            normal.Normalize();
            return true;
        }
    }

    public class Loop : ProjectObject
    {
        public List<Coedge> Coedges { get; } = new List<Coedge>();
        public Face Face => Parent as Face;
    }

    /// <summary>The use of an edge by a loop or a wire, running along the edge or against it.</summary>
    public class Coedge : ProjectObject
    {
        internal Coedge(Edge edge, bool reversed)
        {
            Edge = edge; Reversed = reversed;
            if (edge.Parent == null) edge.Parent = this;
        }

        public Edge Edge { get; }
        public bool Reversed { get; }
        public Body Body => Geometry.BodyOf(this);
        internal Vector3 StartPosition => Reversed ? Edge.EndVertex.Position : Edge.StartVertex.Position;

        /// <summary>The nearest parent of type T, null when there is none.</summary>
        public T GetInternalParentOfType<T>() where T : class => Geometry.ParentOfType<T>(Parent);
    }

    public class Wire : ProjectObject
    {
        public List<Coedge> Coedges { get; } = new List<Coedge>();
        public Body Body => Geometry.BodyOf(this);

        /// <summary>The wire's vertex closest to a point (body coordinates); null for an empty wire.</summary>
        public Vertex FindClosestVertex(Vector3 point) =>
            Coedges.SelectMany(c => new[] { c.Edge.StartVertex, c.Edge.EndVertex }).OrderBy(v => v.Position.Distance(point)).FirstOrDefault();
    }

    public class Vertex : ProjectObject
    {
        public Vertex(Vector3 position) { Position = position; }
        public Vector3 Position { get; }
    }

    /// <summary>A straight edge; its parent is the first coedge that uses it.</summary>
    public class Edge : ProjectObject
    {
        public Edge(Vertex start, Vertex end) { StartVertex = start; EndVertex = end; }

        public Vertex StartVertex { get; }
        public Vertex EndVertex { get; }
        public EdgeType EdgeType => EdgeType.Line;
        public Body Body => Geometry.BodyOf(this);
        public double Length => StartVertex.Position.Distance(EndVertex.Position);
        private Vector3 Direction { get { Vector3 d = EndVertex.Position - StartVertex.Position; d.Normalize(); return d; } }

        public bool GetParameterRange(out ParameterRange range)
        {
            range = new ParameterRange();
            range.Start = 0;
            range.End = Length;
            return true;
        }
        public Vector3 GetPointAtParameter(double parameter) => StartVertex.Position + Direction * parameter;
        /// <summary>Parameter of the edge's point closest to the point (body coordinates).</summary>
        public double GetParameterAtPoint(Vector3 point) => System.Math.Max(0, System.Math.Min(Length, (point - StartVertex.Position).Dot(Direction)));
        public double GetLengthAtParameter(double parameter) => parameter;
        public double GetParameterAtLength(double length) => length;
        /// <summary>Unit tangent in the edge's direction (the same everywhere on a straight edge).</summary>
        public Vector3 GetTangent(double parameter) => Direction;
        public Vector3 GetTangent(Vector3 point) => Direction;

        /// <summary>Points between the parameters start and end, in the edge's parameter order whichever bound
        /// is given first, no farther apart than maxDistance (0: no limit); a straight edge needs no extra points
        /// for the chord tolerance or angle.</summary>
        public void Facet(double start, double end, double chordTolerance, double maxDistance, double maxAngle, out Vector3[] points, out double[] parameters)
        {
            double lo = System.Math.Min(start, end), hi = System.Math.Max(start, end);
            int n = maxDistance > 0 ? System.Math.Max(1, (int)System.Math.Ceiling((hi - lo) / maxDistance - 1e-9)) : 1;
            parameters = Enumerable.Range(0, n + 1).Select(i => lo + (hi - lo) * i / n).ToArray();
            points = parameters.Select(GetPointAtParameter).ToArray();
        }
    }
}
