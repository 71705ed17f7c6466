// Stand-in for the host SDK's mechanisms (ABB.Robotics.RobotStudio.Stations): robots and external axes with joints,
// limits and kinematics. A Robot is a plain six-joint robot whose kinematics inverts exactly: joints 1-3 move the
// flange along the base's x, y, z (metres), joints 4-6 turn it about z, y, x (radians): flange = T(j1,j2,j3)*Rz(j4)*Ry(j5)*Rx(j6).
// Any other mechanism is a one-joint track along the base's x (metres).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    public enum MechanismType
    {
        Undefined, Robot, ExternalAxis, ExternalAxes, Positioner, PositionerMechanism, Mechanical,
        MechanicalUnitRobotTCP, Arm, RobotArmtoolEquip, SerialDeviceKinematic, SerialKinematic, TaskFrame,
        /// <summary>A task's robot seen as its mechanical unit: the same value as Robot.</summary>
        MechanicalUnitRobot = Robot
    }

    public enum MechanicalUnitType
    {
        Robot, Manipulator, Positioner, Coordinated, ExternalAxis, RailtrackGantry, Rigid, Single, TcpRobot, TrackGantry,
        TrackMotion, Virtual, Workpiece
    }

    public enum MechanicalUnitActivationMode { Active, Inactive }

    public enum JointType { Rotational, Prismatic }

    /// <summary>None: the pose was computed within the joint limits.</summary>
    public enum ForwardKinematicsResult { None, OutsideJointLimits, WrongNumberOfJoints }

    /// <summary>The tool flange of a mechanism.</summary>
    public class Flange
    {
        private readonly Mechanism _mechanism;
        internal Flange(Mechanism mechanism) { _mechanism = mechanism; }

        public Mechanism Mechanism => _mechanism;
        public Matrix4 GlobalMatrix => _mechanism.Transform.GlobalMatrix.Multiply(_mechanism.CalculateForwardKinematics(_mechanism.GetJointValues(), out _));
    }

    public class Mechanism : GraphicComponent
    {
        private const double LimitTolerance = 1e-9;
        private readonly double[] _values, _lower, _upper;
        private readonly JointType[] _types;

        public Mechanism(string name, MechanismType type)
        {
            Name = name;
            ModelName = name;
            MechanismType = type;
            if (type == MechanismType.Robot)
            {
                _types = new[] { JointType.Prismatic, JointType.Prismatic, JointType.Prismatic, JointType.Rotational, JointType.Rotational, JointType.Rotational };
                _lower = new[] { -2.0, -2.0, -2.0, -System.Math.PI, -System.Math.PI, -System.Math.PI };
                _upper = new[] { 2.0, 2.0, 2.0, System.Math.PI, System.Math.PI, System.Math.PI };
            }
            else
            {
                _types = new[] { JointType.Prismatic };
                _lower = new[] { -5.0 };
                _upper = new[] { 5.0 };
            }
            _values = new double[_types.Length];
        }

        public MechanismType MechanismType { get; }
        public string ModelName { get; set; }
        public event EventHandler JointValuesChanged;

        private bool IsRobot => _types.Length == 6;

        public double[] GetJointValues() => (double[])_values.Clone();
        public JointType[] GetJointTypes() => (JointType[])_types.Clone();
        public void GetJointLimits(out double[] lowerLimits, out double[] upperLimits) { lowerLimits = (double[])_lower.Clone(); upperLimits = (double[])_upper.Clone(); }
        public void GetStaticJointLimits(out double[] lowerLimits, out double[] upperLimits) => GetJointLimits(out lowerLimits, out upperLimits);
        public Flange[] GetFlanges() => new[] { new Flange(this) };

        internal bool WithinLimits(double[] v) =>
            v != null && v.Length == _values.Length && v.Select((x, i) => x >= _lower[i] - LimitTolerance && x <= _upper[i] + LimitTolerance).All(b => b);

        /// <summary>Moves the joints; false (nothing moves) for a wrong count or a value outside the limits.</summary>
        public bool SetJointValues(double[] jointValues, bool updateController)
        {
            if (!WithinLimits(jointValues)) return false;
            Array.Copy(jointValues, _values, _values.Length);
            JointValuesChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The flange pose relative to the mechanism's base for the joint values.</summary>
        public Matrix4 CalculateForwardKinematics(double[] jointValues, out ForwardKinematicsResult result)
        {
            if (jointValues == null || jointValues.Length != _values.Length) { result = ForwardKinematicsResult.WrongNumberOfJoints; return Matrix4.Identity; }
            result = WithinLimits(jointValues) ? ForwardKinematicsResult.None : ForwardKinematicsResult.OutsideJointLimits;
            if (!IsRobot) return new Matrix4(new Vector3(jointValues[0], 0, 0));
            return new Matrix4(new Vector3(jointValues[0], jointValues[1], jointValues[2]), new Vector3(jointValues[5], jointValues[4], jointValues[3]));
        }

        private List<double[]> Solutions(Matrix4 flange) => AllSolutions(flange).Where(WithinLimits).ToList();

        /// <summary>Every joint solution, limits aside, for a flange pose relative to the base (robot: the two wrist families).</summary>
        internal List<double[]> AllSolutions(Matrix4 flange)
        {
            var all = new List<double[]>();
            Vector3 t = flange.Translation;
            if (!IsRobot)
            {
                if (System.Math.Abs(t.y) < 1e-6 && System.Math.Abs(t.z) < 1e-6 && flange.AlmostEquals(new Matrix4(t))) all.Add(new[] { t.x });
            }
            else
            {
                Vector3 e = flange.EulerZYX;
                all.Add(new[] { t.x, t.y, t.z, e.z, e.y, e.x });
                all.Add(new[] { t.x, t.y, t.z, Wrap(e.z + System.Math.PI), Wrap(System.Math.PI - e.y), Wrap(e.x + System.Math.PI) });
            }
            return all;
        }

        private static double Wrap(double a) { while (a > System.Math.PI) a -= 2 * System.Math.PI; while (a <= -System.Math.PI) a += 2 * System.Math.PI; return a; }
        private double Distance(double[] v) => v.Select((x, i) => System.Math.Abs(x - _values[i])).Sum();

        /// <summary>The flange pose (relative to the base) that puts the tool's TCP on the target. With a stationary tool
        /// the robot holds the work object: the target keeps its pose relative to the flange and is brought to the TCP.</summary>
        private Matrix4 FlangeInBase(RsTarget target, RsToolData tool)
        {
            Matrix4 flange;
            if (tool != null && !tool.RobotHold)
            {
                Matrix4 flangeNow = Transform.GlobalMatrix.Multiply(CalculateForwardKinematics(_values, out _));
                flange = tool.Frame.GlobalMatrix.Multiply(flangeNow.Inverse().Multiply(target.Transform.GlobalMatrix).Inverse());
            }
            else
                flange = target.Transform.GlobalMatrix.Multiply(tool == null ? Matrix4.Identity : tool.Frame.Matrix.Inverse());
            return Transform.GlobalMatrix.Inverse().Multiply(flange);
        }

        /// <summary>Joint values that put the tool's TCP on the target; with useConfiguration only a solution in the
        /// target's configuration family (Cfx) counts. The solution nearest the present joints wins.</summary>
        public bool CalculateInverseKinematics(RsTarget target, RsToolData tool, bool useConfiguration, out double[] jointValues)
        {
            IEnumerable<double[]> s = Solutions(FlangeInBase(target, tool));
            if (useConfiguration && IsRobot)
            {
                int cfx = target.RobTarget.ConfigurationData.Cfx;
                s = s.Where(v => Cfx(v) == cfx);
            }
            jointValues = s.OrderBy(Distance).FirstOrDefault();
            return jointValues != null;
        }

        /// <summary>As CalculateInverseKinematics, for a TCP pose relative to the base and a tool frame relative to the flange;
        /// null when unreachable.</summary>
        public Task<double[]> CalculateInverseKinematicsAsync(Matrix4 target, Matrix4 toolFrame, bool useConfiguration) =>
            Task.FromResult(Solutions(target.Multiply(toolFrame.Inverse())).OrderBy(Distance).FirstOrDefault());

        public Task<ConfigurationData[]> GetAllConfigurationsAsync(RsTarget target, RsToolData tool, bool checkJointLimits) =>
            Task.FromResult(Solutions(FlangeInBase(target, tool)).Select(GetConfiguration).ToArray());

        public ConfigurationData GetConfiguration() => GetConfiguration(_values);

        /// <summary>Robot configuration of joint values: cf1 0 (joint 1 is linear), cf4 and cf6 the quarter turns of
        /// joints 4 and 6, cfx 1 when joint 5 is beyond a quarter turn (the second wrist family), else 0.</summary>
        public ConfigurationData GetConfiguration(double[] jointValues)
        {
            if (!IsRobot || jointValues == null || jointValues.Length < 6) return new ConfigurationData(0, 0, 0, 0, jointValues ?? new double[0]);
            return new ConfigurationData(0, Quarter(jointValues[3]), Quarter(jointValues[5]), Cfx(jointValues), jointValues);
        }
        private static int Quarter(double a) => (int)System.Math.Floor(a / (System.Math.PI / 2) + 1e-9);
        private static int Cfx(double[] v) => System.Math.Abs(v[4]) > System.Math.PI / 2 + 1e-9 ? 1 : 0;
    }
}
