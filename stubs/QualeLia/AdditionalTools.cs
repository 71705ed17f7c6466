// Stand-in for the outside library QualeLia.AdditionalTools (motion tools no registry serves): a path interpolator
// (CKT_IPOMatrix), an inverse-kinematics solver that hands on to the Mechanism stand-in (CKT_KinSolver), and the
// library's main object (CKT_QualeLia).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace QualeLia.AdditionalTools
{
    /// <summary>The library's main object; MoveTo only creates it.</summary>
    public class CKT_QualeLia
    {
    }

    /// <summary>Interpolated frames from a start to an end frame, straight or along the circle through a circle point.
    /// Step 0 is the start, step Count-1 the end; positions move evenly along the line or arc, orientations turn evenly
    /// (quaternion slerp) from start to end. maxDistPos in metres and maxDistOri in radians set the first Count.</summary>
    public class CKT_IPOMatrix
    {
        private readonly Matrix4 _start, _end;
        private readonly bool _circular;
        private readonly Vector3 _center, _normal;
        private readonly double _angle;
        private int _count;

        public CKT_IPOMatrix(Matrix4 start, Matrix4 end, double maxDistPos, double maxDistOri)
        {
            _start = start; _end = end;
            SetCount(start.Translation.Distance(end.Translation), maxDistPos, maxDistOri);
        }

        public CKT_IPOMatrix(Matrix4 start, Matrix4 circ, Matrix4 end, double maxDistPos, double maxDistOri)
        {
            _start = start; _end = end;
            double radius;
            _circular = MathFunctions.ThreePointCircle(start.Translation, circ.Translation, end.Translation, out radius, out _center, out _normal);
            if (!_circular) { SetCount(start.Translation.Distance(end.Translation), maxDistPos, maxDistOri); return; }
            Vector3 a = start.Translation - _center, b = end.Translation - _center;
            _angle = System.Math.Atan2(a.Cross(b).Dot(_normal), a.Dot(b));
            if (_angle <= 0) _angle += 2 * System.Math.PI;
            SetCount(radius * _angle, maxDistPos, maxDistOri);
        }

        /// <summary>The tools of the start and end frames are kept with the interpolation.</summary>
        public CKT_IPOMatrix(RsToolData startTool, RsToolData endTool, Matrix4 start, Matrix4 end, double maxDistPos, double maxDistOri)
            : this(start, end, maxDistPos, maxDistOri) { StartTool = startTool; EndTool = endTool; }

        public CKT_IPOMatrix(RsToolData startTool, RsToolData endTool, Matrix4 start, Matrix4 circ, Matrix4 end, double maxDistPos, double maxDistOri)
            : this(start, circ, end, maxDistPos, maxDistOri) { StartTool = startTool; EndTool = endTool; }

        public RsToolData StartTool { get; }
        public RsToolData EndTool { get; }

        /// <summary>Number of frames, start and end included (at least 2).</summary>
        public int Count { get => _count; set => _count = System.Math.Max(2, value); }

        private void SetCount(double length, double maxDistPos, double maxDistOri)
        {
            double steps = 1;
            if (maxDistPos > 0) steps = System.Math.Max(steps, System.Math.Ceiling(length / maxDistPos - 1e-9));
            if (maxDistOri > 0) steps = System.Math.Max(steps, System.Math.Ceiling(OrientationAngle(_start.Quaternion, _end.Quaternion) / maxDistOri - 1e-9));
            Count = (int)steps + 1;
        }

        /// <summary>The frame at a step (clamped to 0..Count-1).</summary>
        public Matrix4 ExecuteStep(int index)
        {
            double f = System.Math.Max(0, System.Math.Min(1, index / (double)(Count - 1)));
            Vector3 p;
            if (_circular)
            {
                Matrix4 r = Matrix4.AxisRotation(_normal, _angle * f);
                p = _center + r.MultiplyVector(_start.Translation - _center);
            }
            else
                p = _start.Translation + (_end.Translation - _start.Translation) * f;
            return new Matrix4(p, Slerp(_start.Quaternion, _end.Quaternion, f));
        }

        private static double Dot(Quaternion a, Quaternion b) => a.q1 * b.q1 + a.q2 * b.q2 + a.q3 * b.q3 + a.q4 * b.q4;
        private static double OrientationAngle(Quaternion a, Quaternion b) => 2 * System.Math.Acos(System.Math.Min(1, System.Math.Abs(Dot(a, b))));

        private static Quaternion Slerp(Quaternion a, Quaternion b, double f)
        {
            double d = Dot(a, b);
            if (d < 0) { b = new Quaternion(-b.q1, -b.q2, -b.q3, -b.q4); d = -d; }
            double wa = 1 - f, wb = f;
            if (d < 0.9995)
            {
                double th = System.Math.Acos(d), s = System.Math.Sin(th);
                wa = System.Math.Sin((1 - f) * th) / s; wb = System.Math.Sin(f * th) / s;
            }
            var q = new Quaternion(wa * a.q1 + wb * b.q1, wa * a.q2 + wb * b.q2, wa * a.q3 + wb * b.q3, wa * a.q4 + wb * b.q4);
            q.Normalize();
            return q;
        }
    }

    /// <summary>A joint solution; OutsideLimits when the pose is only reached beyond the joint limits.</summary>
    public class CKT_KinResult
    {
        public double[] Joints { get; internal set; }
        public bool OutsideLimits { get; internal set; }
    }

    /// <summary>Inverse kinematics of a robot mechanism, handed on to the Mechanism.</summary>
    public class CKT_KinSolver
    {
        public CKT_KinSolver(Mechanism robot) { ParentMechanismRobot = robot; }

        public Mechanism ParentMechanismRobot { get; }

        /// <summary>Joints for a frame: with a robot-held tool the frame is the TCP target (global); with a stationary
        /// tool it is the target relative to the flange (the robot holds the work object). The solution nearest the seed
        /// wins, one within the limits first; null when the mechanism has no solution at all.</summary>
        public Task<CKT_KinResult> KinInverseAsync(RsToolData tool, double[] seedJoints, Matrix4 frame)
        {
            Mechanism m = ParentMechanismRobot;
            Matrix4 flangeGlobal = tool == null ? frame
                : tool.RobotHold ? frame.Multiply(tool.Frame.Matrix.Inverse())
                : tool.Frame.GlobalMatrix.Multiply(frame.Inverse());
            List<double[]> all = m.AllSolutions(m.Transform.GlobalMatrix.Inverse().Multiply(flangeGlobal));
            double[] seed = seedJoints ?? m.GetJointValues();
            double[] best = all.OrderBy(v => !m.WithinLimits(v)).ThenBy(v => v.Select((x, i) => System.Math.Abs(x - (i < seed.Length ? seed[i] : 0))).Sum()).FirstOrDefault();
            return Task.FromResult(best == null ? null : new CKT_KinResult { Joints = best, OutsideLimits = !m.WithinLimits(best) });
        }
    }
}
