// Stand-in for the host's RAPID program data (ABB.Robotics.RobotStudio.Stations): data declarations
// (robtarget, jointtarget, tooldata, wobjdata, any other type), their frames and axis values, and the
// targets that place a robtarget in a work object.
using System;
using System.Linq;
using System.Threading.Tasks;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// A frame of program data: Matrix relative to its parent frame (a work object, the robot's
    /// flange, or the world), GlobalMatrix in the world, Translation the local origin.
    /// </summary>
    public class RsFrame
    {
        private readonly Func<Matrix4> _parentGlobal;
        private readonly Action _changed;
        private Matrix4 _matrix = Matrix4.Identity;

        internal RsFrame(Func<Matrix4> parentGlobal) : this(parentGlobal, null) { }

        internal RsFrame(Func<Matrix4> parentGlobal, Action changed)
        {
            _parentGlobal = parentGlobal;
            _changed = changed;
        }

        private Matrix4 ParentGlobal
        {
            get { return _parentGlobal == null ? Matrix4.Identity : _parentGlobal(); }
        }

        public Matrix4 Matrix
        {
            get { return _matrix; }
            set { _matrix = value; _changed?.Invoke(); }
        }

        public Matrix4 GlobalMatrix
        {
            get { return ParentGlobal.Multiply(Matrix); }
            set { Matrix = ParentGlobal.Inverse().Multiply(value); }
        }

        public Vector3 Translation
        {
            get { return Matrix.Translation; }
            set { Matrix4 m = Matrix; m.Translation = value; Matrix = m; }
        }
    }

    /// <summary>VAR, PERS, TASK PERS, CONST. The numbers are the order the add-in lists them in.</summary>
    public enum RapidStorageType
    {
        Variable = 0,
        Persistent = 1,
        TaskPersistent = 2,
        Constant = 3,
        VAR = Variable,
        PERS = Persistent,
        TASK_PERS = TaskPersistent,
        RAPIDALIAS = Constant
    }

    /// <summary>A RAPID data type, by name.</summary>
    public sealed class RapidDataType
    {
        public RapidDataType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A RAPID data declaration of a task: name, type, module and storage.</summary>
    public abstract class RsDataDeclaration : ProjectObject
    {
        private string _moduleName = string.Empty;

        protected RsDataDeclaration(string dataType)
        {
            DataType = dataType;
        }

        public string DataType { get; }

        public string TypeDisplayName
        {
            get { return DataType; }
        }

        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                if (_moduleName == (value ?? string.Empty))
                    return;
                _moduleName = value ?? string.Empty;
                RaiseChanged(ProjectObjectChangeType.ModifiedNative);
            }
        }

        public RapidStorageType StorageType { get; set; }

        /// <summary>Whether a sync to the controller writes this declaration.</summary>
        public bool Synchronize { get; set; } = true;

        /// <summary>Whether the value is written inside the instructions that use it instead of as a declaration.</summary>
        public bool IsInline { get; set; }

        /// <summary>Renaming also renames the instruction arguments of the task that refer to the data.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                string old = base.Name;
                if (old == value)
                    return;
                base.Name = value;
                if (!string.IsNullOrEmpty(old) && Parent is RsTask task)
                    foreach (RsInstructionArgument arg in RsRapid.ArgumentsNaming(task, old))
                        arg.Value = value;
            }
        }

        /// <summary>The RAPID value of the data (the text after ":=").</summary>
        internal abstract string RapidValue { get; }

        internal RsTask Task
        {
            get { return Parent as RsTask; }
        }
    }

    public class RsGenericDataDeclaration : RsDataDeclaration
    {
        public RsGenericDataDeclaration(string name, string dataType) : this(name, dataType, new int[0]) { }

        public RsGenericDataDeclaration(string name, string dataType, int[] dimensions) : base(dataType)
        {
            Name = name;
            Dimensions = dimensions == null ? new int[0] : dimensions.Where(d => d > 0).ToArray();
        }

        public int[] Dimensions { get; }

        public string InitialExpression { get; set; } = string.Empty;

        /// <summary>The instructions of the task's procedures that have the data as an argument.</summary>
        public RsInstruction[] GetReferencingInstructions()
        {
            RsTask task = Task;
            if (task == null)
                return new RsInstruction[0];
            return task.PathProcedures.SelectMany(p => p.Instructions)
                .Where(i => i.InstructionArguments.Any(a => RsRapid.SameName(a.Value, Name))).ToArray();
        }

        internal override string RapidValue
        {
            get { return InitialExpression; }
        }
    }

    /// <summary>configuration data of a robtarget: quadrants cf1, cf4, cf6 and cfx, with the joint values it was made from.</summary>
    public class ConfigurationData
    {
        private readonly double[] _jointValues;

        public ConfigurationData() : this(0, 0, 0, 0) { }

        public ConfigurationData(int cf1, int cf4, int cf6, int cfx) : this(cf1, cf4, cf6, cfx, new double[0]) { }

        public ConfigurationData(int cf1, int cf4, int cf6, int cfx, double[] jointValues)
        {
            Cf1 = cf1;
            Cf4 = cf4;
            Cf6 = cf6;
            Cfx = cfx;
            _jointValues = (double[])(jointValues ?? new double[0]).Clone();
        }

        public int Cf1 { get; }
        public int Cf4 { get; }
        public int Cf6 { get; }
        public int Cfx { get; }

        /// <summary>The joint values (rad/m) the configuration was computed from; empty when it was not.</summary>
        public double[] GetJointValues()
        {
            return (double[])_jointValues.Clone();
        }

        public override string ToString()
        {
            return "[" + Cf1 + "," + Cf4 + "," + Cf6 + "," + Cfx + "]";
        }
    }

    /// <summary>How well a target's configuration is known, from best (low) to worst (high).</summary>
    public enum ConfigurationStatus
    {
        Valid,
        InReach,
        Existing,
        ConfiguredBySystem,
        ConfiguredByPlayer,
        Plus,
        SInternallCfgData,
        SExternallCfgData,
        Off,
        NotApplicable,
        None,
        Undefined,
        Unknown,
        MeOrUnknown,
        Invalid,
        ABBAlgorithmFailed,
        ReachabilityProblem,
        CannotReach,
        Both
    }

    /// <summary>Values of the six external axes a..f (SI: m or rad); RAPID marks an axis that is not there with 9E9.</summary>
    public struct ExternalAxisValues
    {
        public double Eax_a, Eax_b, Eax_c, Eax_d, Eax_e, Eax_f;

        public double[] GetAxisValues()
        {
            return new[] { Eax_a, Eax_b, Eax_c, Eax_d, Eax_e, Eax_f };
        }

        internal static ExternalAxisValues From(double[] v)
        {
            return new ExternalAxisValues { Eax_a = v[0], Eax_b = v[1], Eax_c = v[2], Eax_d = v[3], Eax_e = v[4], Eax_f = v[5] };
        }

        /// <summary>Converts between SI and RAPID units (mm or degrees, per the task's external axes); 9E9 stays.</summary>
        internal static ExternalAxisValues Convert(ExternalAxisValues values, RsTask task, bool toSI)
        {
            double[] v = values.GetAxisValues();
            for (int i = 0; i < 6; i++)
            {
                if (System.Math.Abs(v[i]) >= RsRapid.NoAxisLimit)
                    continue;
                double factor = task != null && task.IsLinearExternalAxis(i) ? 0.001 : System.Math.PI / 180.0;
                v[i] = toSI ? v[i] * factor : v[i] / factor;
            }
            return From(v);
        }
    }

    /// <summary>Values of the six robot axes (SI: rad).</summary>
    public struct RobotAxisValues
    {
        public double Rax_1, Rax_2, Rax_3, Rax_4, Rax_5, Rax_6;

        public double[] GetAxisValues()
        {
            return new[] { Rax_1, Rax_2, Rax_3, Rax_4, Rax_5, Rax_6 };
        }

        internal static RobotAxisValues From(double[] v)
        {
            return new RobotAxisValues { Rax_1 = v[0], Rax_2 = v[1], Rax_3 = v[2], Rax_4 = v[3], Rax_5 = v[4], Rax_6 = v[5] };
        }
    }

    /// <summary>A robtarget: a pose relative to the work object of its target, a configuration and external axes.</summary>
    public class RsRobTarget : RsDataDeclaration
    {
        private ExternalAxisValues _externalAxes = RsRapid.NoExternalAxes;

        public RsRobTarget() : base("robtarget")
        {
            StorageType = RapidStorageType.Constant;
            Frame = new RsFrame(() => WorkObject == null ? Matrix4.Identity : WorkObject.ObjectFrame.GlobalMatrix, () =>
            {
                RaiseChanged(ProjectObjectChangeType.ModifiedNative);
                foreach (RsTarget t in Task?.FindTargetsByRobTarget(this) ?? new RsTarget[0])
                    t.RaiseChanged(ProjectObjectChangeType.ModifiedNative);
            });
        }

        /// <summary>The pose; Matrix is in the work object's object frame.</summary>
        public RsFrame Frame { get; }

        /// <summary>The work object of the target made for this robtarget.</summary>
        internal RsWorkObject WorkObject { get; set; }

        public ConfigurationData ConfigurationData { get; set; } = new ConfigurationData();

        public ConfigurationStatus ConfigurationStatus { get; set; } = ConfigurationStatus.Undefined;

        /// <param name="inSIUnits">false: the values are in RAPID units (mm, degrees).</param>
        public void SetExternalAxes(ExternalAxisValues values, bool inSIUnits)
        {
            _externalAxes = inSIUnits ? values : ExternalAxisValues.Convert(values, Task, true);
        }

        public ExternalAxisValues GetExternalAxes(bool inSIUnits)
        {
            return inSIUnits ? _externalAxes : ExternalAxisValues.Convert(_externalAxes, Task, false);
        }

        internal override string RapidValue
        {
            get
            {
                Quaternion q = Frame.Matrix.Quaternion;
                ConfigurationData c = ConfigurationData ?? new ConfigurationData();
                return "[" + RsRapid.Pos(Frame.Matrix.Translation) + "," + RsRapid.List(q.q1, q.q2, q.q3, q.q4) + ","
                    + RsRapid.List(c.Cf1, c.Cf4, c.Cf6, c.Cfx) + "," + RsRapid.List(GetExternalAxes(false).GetAxisValues()) + "]";
            }
        }
    }

    /// <summary>A jointtarget: robot axes and external axes.</summary>
    public class RsJointTarget : RsDataDeclaration
    {
        private RobotAxisValues _robotAxes;
        private ExternalAxisValues _externalAxes = RsRapid.NoExternalAxes;

        public RsJointTarget() : base("jointtarget")
        {
            StorageType = RapidStorageType.Constant;
        }

        public bool Visible { get; set; } = true;

        /// <param name="inSIUnits">false: the values are in RAPID units (mm for a prismatic joint of the task's robot, else degrees).</param>
        public void SetRobotAxes(RobotAxisValues values, bool inSIUnits)
        {
            _robotAxes = RobotAxisValues.From(values.GetAxisValues().Select((v, i) => inSIUnits ? v : v / pvRapidFactor(i, v)).ToArray());
            RaiseChanged(ProjectObjectChangeType.ModifiedNative);
        }

        public RobotAxisValues GetRobotAxes(bool inSIUnits)
        {
            return RobotAxisValues.From(_robotAxes.GetAxisValues().Select((v, i) => inSIUnits ? v : v * pvRapidFactor(i, v)).ToArray());
        }

        /// <summary>RAPID units per SI unit of robot axis i; an unused axis (9E9) keeps its value.</summary>
        private double pvRapidFactor(int i, double value)
        {
            if (System.Math.Abs(value) >= RsRapid.NoAxisLimit)
                return 1.0;
            Mechanism robot = Task?.Mechanism;
            bool prismatic = robot != null && robot.MechanismType == MechanismType.Robot && robot.GetJointTypes()[i] == JointType.Prismatic;
            return prismatic ? 1000.0 : 180.0 / System.Math.PI;
        }

        public void SetExternalAxes(ExternalAxisValues values, bool inSIUnits)
        {
            _externalAxes = inSIUnits ? values : ExternalAxisValues.Convert(values, Task, true);
            RaiseChanged(ProjectObjectChangeType.ModifiedNative);
        }

        public ExternalAxisValues GetExternalAxes(bool inSIUnits)
        {
            return inSIUnits ? _externalAxes : ExternalAxisValues.Convert(_externalAxes, Task, false);
        }

        internal override string RapidValue
        {
            get { return "[" + RsRapid.List(GetRobotAxes(false).GetAxisValues()) + "," + RsRapid.List(GetExternalAxes(false).GetAxisValues()) + "]"; }
        }
    }

    /// <summary>A tooldata: the TCP frame, held by the robot (relative to its flange) or stationary (in the world).</summary>
    public class RsToolData : RsDataDeclaration
    {
        public RsToolData() : base("tooldata")
        {
            StorageType = RapidStorageType.Persistent;
            Frame = new RsFrame(() => RobotHold ? RsRapid.FlangeOf(Task) : Matrix4.Identity, () => RaiseChanged(ProjectObjectChangeType.ModifiedNative));
        }

        public bool RobotHold { get; set; } = true;

        public RsFrame Frame { get; }

        internal override string RapidValue
        {
            get
            {
                Quaternion q = Frame.Matrix.Quaternion;
                return "[" + RsRapid.Bool(RobotHold) + ",[" + RsRapid.Pos(Frame.Matrix.Translation) + "," + RsRapid.List(q.q1, q.q2, q.q3, q.q4)
                    + "],[1,[0,0,0.001],[1,0,0,0],0,0,0]]";
            }
        }
    }

    /// <summary>A wobjdata: the user frame (in the world, or on the robot's flange when robot held) and the object frame in it.</summary>
    public class RsWorkObject : RsDataDeclaration
    {
        public RsWorkObject() : base("wobjdata")
        {
            StorageType = RapidStorageType.Persistent;
            UserFrame = new RsFrame(() => RobotHold ? RsRapid.FlangeOf(Task) : Matrix4.Identity, () => RaiseChanged(ProjectObjectChangeType.ModifiedNative));
            ObjectFrame = new RsFrame(() => UserFrame.GlobalMatrix, () => RaiseChanged(ProjectObjectChangeType.ModifiedNative));
        }

        public bool RobotHold { get; set; }

        public RsFrame UserFrame { get; }

        public RsFrame ObjectFrame { get; }

        internal override string RapidValue
        {
            get
            {
                Quaternion u = UserFrame.Matrix.Quaternion, o = ObjectFrame.Matrix.Quaternion;
                return "[" + RsRapid.Bool(RobotHold) + ",TRUE,\"\",[" + RsRapid.Pos(UserFrame.Matrix.Translation) + "," + RsRapid.List(u.q1, u.q2, u.q3, u.q4)
                    + "],[" + RsRapid.Pos(ObjectFrame.Matrix.Translation) + "," + RsRapid.List(o.q1, o.q2, o.q3, o.q4) + "]]";
            }
        }
    }

    /// <summary>
    /// A target: a robtarget placed in a work object. Its name is its robtarget's name, and its
    /// Transform is the robtarget's frame.
    /// </summary>
    public class RsTarget : ProjectObject
    {
        public RsTarget(RsWorkObject workObject, RsRobTarget robTarget)
        {
            WorkObject = workObject;
            RobTarget = robTarget ?? throw new ArgumentNullException(nameof(robTarget));
            robTarget.WorkObject = workObject;
        }

        public RsRobTarget RobTarget { get; }

        public RsWorkObject WorkObject { get; }

        public override string Name
        {
            get { return RobTarget.Name; }
            set { RobTarget.Name = value; RaiseChanged(ProjectObjectChangeType.ModifiedNative); }
        }

        /// <summary>The target's frame: Matrix in the work object's object frame.</summary>
        public RsFrame Transform
        {
            get { return RobTarget.Frame; }
        }

        /// <summary>The object frame of the work object the target is in.</summary>
        public RsFrame ReferenceFrame
        {
            get { return WorkObject == null ? new RsFrame(null) : WorkObject.ObjectFrame; }
        }

        public bool Visible { get; set; } = true;
        public bool ShowName { get; set; }
        public bool ShowReferenceFrame { get; set; }

        /// <summary>Moves the task's robot so the tool's TCP is on the target (in the target's configuration).</summary>
        public Task<bool> JumpToAsync(RsToolData tool, bool updateController)
        {
            Mechanism mechanism = (Parent as RsTask)?.Mechanism;
            double[] joints;
            bool done = mechanism != null && mechanism.CalculateInverseKinematics(this, tool, true, out joints)
                && mechanism.SetJointValues(joints, updateController);
            return System.Threading.Tasks.Task.FromResult(done);
        }
    }
}
