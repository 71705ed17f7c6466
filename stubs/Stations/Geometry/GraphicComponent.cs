// Stand-in for the host SDK's station objects that have a place in the 3-D world (ABB.Robotics.RobotStudio.Stations):
// frames (Transform), graphic components, parts made of bodies, and the assembly root that holds components.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    /// <summary>A frame: Matrix is relative to the owner's parent frame, GlobalMatrix is in the world.</summary>
    public class Transform
    {
        private readonly Func<Matrix4> _parentGlobal;

        /// <param name="parentGlobal">gives the parent's global frame.</param>
        internal Transform(Func<Matrix4> parentGlobal) { _parentGlobal = parentGlobal; }

        private Matrix4 ParentGlobal => _parentGlobal();
        public Matrix4 Matrix { get; set; }
        public Matrix4 GlobalMatrix
        {
            get => ParentGlobal.Multiply(Matrix);
            set => Matrix = ParentGlobal.Inverse().Multiply(value);
        }

        /// <summary>This frame seen from the reference's frame (a graphic component's, else the world's).</summary>
        public Matrix4 GetRelativeTransform(ProjectObject reference)
        {
            var g = reference as GraphicComponent;
            return g == null ? GlobalMatrix : g.Transform.GlobalMatrix.Inverse().Multiply(GlobalMatrix);
        }

        internal static Matrix4 GlobalOf(ProjectObject o) => o is GraphicComponent g ? g.Transform.GlobalMatrix : Matrix4.Identity;
    }

    public class GraphicComponent : ProjectObject
    {
        public GraphicComponent() { Transform = new Transform(() => Transform.GlobalOf(Parent)); }

        public Transform Transform { get; }
        public bool Visible { get; set; } = true;

        /// <summary>The nearest parent (or this) of type T, null when there is none.</summary>
        public T GetInternalParentOfType<T>() where T : class => Geometry.ParentOfType<T>(this);
    }

    /// <summary>The root of a station's assembly: its frame is the world, its children the station's graphic components.</summary>
    public class AssemblyRoot : ProjectObject
    {
        private static readonly ConditionalWeakTable<Station, AssemblyRoot> Roots = new ConditionalWeakTable<Station, AssemblyRoot>();
        private readonly Station _station;

        private AssemblyRoot(Station station) { _station = station; Parent = station; }
        internal static AssemblyRoot Of(Station station) => Roots.GetValue(station, s => new AssemblyRoot(s));

        public IEnumerable<GraphicComponent> ChildInstances => _station.GraphicComponents;
    }

    public class Part : GraphicComponent
    {
        public Part() { Bodies = new ProjectObjectCollection<Body>(this); }

        public ProjectObjectCollection<Body> Bodies { get; }
        public bool HasGeometry => Bodies.Count > 0;

        /// <summary>The point of the part's faces closest to a global point, with the face's outward normal (global).
        /// False (and face null) when the part has no face.</summary>
        public bool TryGetNormalToSurface(Vector3 point, out Vector3 surfacePoint, out Vector3 normal, out Face face)
        {
            surfacePoint = point; normal = new Vector3(); face = null;
            double best = double.MaxValue;
            foreach (Body b in Bodies)
                foreach (Shell s in b.Shells)
                    foreach (Face f in s.Faces)
                    {
                        Vector3 p, n;
                        if (f.GetNormalToSurface(point, out p, out n) && p.Distance(point) < best)
                        {
                            best = p.Distance(point); surfacePoint = p; normal = n; face = f;
                        }
                    }
            return face != null;
        }
    }
}
