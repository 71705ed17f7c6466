using System;
using System.Xml.Serialization;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;

namespace ProcessPac.PathImportExport
{
    #region PpTargetData

    /// <summary>
    /// The points of one move: a to-point, or a joint position, with optional circle and via
    /// points, plus motion type, tool and work object names.
    /// </summary>
    public class PpTargetData
    {
        #region Public Fields

        public PpTargetDescription ToPoint = null;
        public PpTargetDescription CircPoint = null;
        public PpTargetDescription ViaPoint = null;
        public PpJointTargetDescription ToJointPoint = null;
        public PpJointTargetDescription ViaJointPoint = null;
        public int MotionType = (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear;
        public string ToolName = "";
        public string WorkObjectName = "";

        #endregion Public Fields

        public PpTargetData() { }

        public PpTargetData(PpTargetDescription ToPoint, int MotionType, string ToolName, string WorkObjectName)
        {
            this.ToPoint = ToPoint;
            this.MotionType = MotionType;
            this.ToolName = ToolName;
            this.WorkObjectName = WorkObjectName;
        }

        /// <summary>
        /// A circular move.
        /// </summary>
        public PpTargetData(PpTargetDescription CircPoint, PpTargetDescription ToPoint, string ToolName, string WorkObjectName)
        {
            this.CircPoint = CircPoint;
            this.ToPoint = ToPoint;
            this.MotionType = (int)ABB.Robotics.RobotStudio.Stations.MotionType.Circular;
            this.ToolName = ToolName;
            this.WorkObjectName = WorkObjectName;
        }

        public PpTargetData(PpJointTargetDescription ToJointPoint, int MotionType, string ToolName, string WorkObjectName)
        {
            this.ToJointPoint = ToJointPoint;
            this.MotionType = MotionType;
            this.ToolName = ToolName;
            this.WorkObjectName = WorkObjectName;
        }
    }
    #endregion PpTargetData

    #region PpTargetDescription

    /// <summary>
    /// A robtarget as the add-in builds it: a reference frame (relative to the reference given at
    /// export), the torch offset and angles on that frame, configuration, external axes and the
    /// RAPID declaration settings. LgTarget.ApplyTargetDescription builds the target from it.
    /// </summary>
    public class PpTargetDescription
    {
        #region Public Fields

        public string TargetName = "";
        public ReferenceFrameData RefFrame = new ReferenceFrameData();
        public Vector3 Offset;
        public Vector3 AngleXYS;
        public int Cf1;
        public int Cf4;
        public int Cf6;
        public int Cfx;
        public ExternalAxisData ExternalAxis = new ExternalAxisData();
        public int SyncToModuleSetting;
        public int RapidStorageType;

        #endregion Public Fields

        public PpTargetDescription() { }

        /// <summary>
        /// An unnamed target on RefFrame with no offset and no rotation.
        /// </summary>
        public PpTargetDescription(ReferenceFrameData RefFrame)
        {
            this.RefFrame = RefFrame;
        }

        /// <summary>
        /// Describes Target with its reference frame expressed in Reference.
        /// </summary>
        public PpTargetDescription(RsTarget Target, Matrix4 Reference)
        {
            TargetName = Target.RobTarget.Name;

            LgTargetMath TargetMath = new LgTargetMath(Target);
            RefFrame = new ReferenceFrameData(Reference.Inverse().Multiply(TargetMath.RefMatrix));
            Offset = TargetMath.Offset;
            AngleXYS = TargetMath.AngleXYS;

            Config = Target.RobTarget.ConfigurationData;
            ExternalAxis = new ExternalAxisData(Target.RobTarget.GetExternalAxes(true), true);
            SyncToModuleSetting = new LgTarget(Target).SyncToModuleSetting;
            RapidStorageType = (int)Target.RobTarget.StorageType;
        }

        /// <summary>
        /// The robot configuration, kept in the file as the four Cf fields.
        /// </summary>
        [XmlIgnore]
        public ConfigurationData Config
        {
            get { return new ConfigurationData(Cf1, Cf4, Cf6, Cfx); }
            set
            {
                Cf1 = value.Cf1;
                Cf4 = value.Cf4;
                Cf6 = value.Cf6;
                Cfx = value.Cfx;
            }
        }

        /// <summary>
        /// The reference frame in the coordinates Reference is given in.
        /// </summary>
        public Matrix4 GetRefMatrix(Matrix4 Reference)
        {
            return Reference.Multiply(RefFrame.Matrix);
        }
    }
    #endregion PpTargetDescription

    #region PpJointTargetDescription

    /// <summary>
    /// A jointtarget. Without robot axis values (a move of external axes only) the robot axes are
    /// set later from the mechanism.
    /// </summary>
    public class PpJointTargetDescription
    {
        #region Public Fields

        public string TargetName = "";
        public bool HasRobotAxisValues = true;
        public RobotAxisData RobotAxis = new RobotAxisData();
        public ExternalAxisData ExternalAxis = new ExternalAxisData();
        public int SyncToModuleSetting;
        public int RapidStorageType;

        #endregion Public Fields

        public PpJointTargetDescription() { }

        /// <summary>
        /// ToolDataActive tells a robot move (with tool data, so with robot axes) from a move of
        /// external axes only.
        /// </summary>
        public PpJointTargetDescription(RsJointTarget JointTarget, bool ToolDataActive)
        {
            TargetName = JointTarget.Name;
            HasRobotAxisValues = ToolDataActive;
            RobotAxis = new RobotAxisData(JointTarget.GetRobotAxes(true), true);
            ExternalAxis = new ExternalAxisData(JointTarget.GetExternalAxes(true), true);
            SyncToModuleSetting = new LgPpJointTarget(JointTarget).SyncToModuleSetting;
            RapidStorageType = (int)JointTarget.StorageType;
        }
    }
    #endregion PpJointTargetDescription

    #region ReferenceFrameData

    /// <summary>
    /// A frame stored as origin and axis directions, so the file holds no rotation convention.
    /// </summary>
    public class ReferenceFrameData
    {
        public Vector3 Translation;
        public Vector3 XAxis = new Vector3(1, 0, 0);
        public Vector3 YAxis = new Vector3(0, 1, 0);
        public Vector3 ZAxis = new Vector3(0, 0, 1);

        public ReferenceFrameData() { }
        public ReferenceFrameData(Matrix4 Frame)
        {
            Matrix = Frame;
        }

        [XmlIgnore]
        public Matrix4 Matrix
        {
            get
            {
                Matrix4 Frame = new Matrix4(Translation);
                Frame.x = new Vector4(XAxis, 0);
                Frame.y = new Vector4(YAxis, 0);
                Frame.z = new Vector4(ZAxis, 0);
                return Frame;
            }
            set
            {
                Translation = value.Translation;
                XAxis = new Vector3(value.x);
                YAxis = new Vector3(value.y);
                ZAxis = new Vector3(value.z);
            }
        }
    }
    #endregion ReferenceFrameData

    #region TargetFrameData

    /// <summary>
    /// Reference frame, offset and angles of a target, as LgTargetMath holds them.
    /// </summary>
    public class TargetFrameData
    {
        public ReferenceFrameData RefFrame = new ReferenceFrameData();
        public Vector3 Offset;
        public Vector3 AngleXYS;

        public TargetFrameData() { }
        public TargetFrameData(LgTargetMath TargetMath)
        {
            RefFrame = new ReferenceFrameData(TargetMath.RefMatrix);
            Offset = TargetMath.Offset;
            AngleXYS = TargetMath.AngleXYS;
        }
    }
    #endregion TargetFrameData

    #region ExternalAxisData

    /// <summary>
    /// Six external axis values; 9E+09 marks an axis that is not used.
    /// </summary>
    public class ExternalAxisData
    {
        public double Eax_a = 9E+09;
        public double Eax_b = 9E+09;
        public double Eax_c = 9E+09;
        public double Eax_d = 9E+09;
        public double Eax_e = 9E+09;
        public double Eax_f = 9E+09;
        public bool InSiUnit = true;

        public ExternalAxisData() { }
        public ExternalAxisData(ExternalAxisValues Values, bool InSiUnit)
        {
            Eax_a = Values.Eax_a;
            Eax_b = Values.Eax_b;
            Eax_c = Values.Eax_c;
            Eax_d = Values.Eax_d;
            Eax_e = Values.Eax_e;
            Eax_f = Values.Eax_f;
            this.InSiUnit = InSiUnit;
        }

        public ExternalAxisValues Values
        {
            get
            {
                ExternalAxisValues AxisValues = new ExternalAxisValues();
                AxisValues.Eax_a = Eax_a;
                AxisValues.Eax_b = Eax_b;
                AxisValues.Eax_c = Eax_c;
                AxisValues.Eax_d = Eax_d;
                AxisValues.Eax_e = Eax_e;
                AxisValues.Eax_f = Eax_f;
                return AxisValues;
            }
        }
    }
    #endregion ExternalAxisData

    #region RobotAxisData

    public class RobotAxisData
    {
        public double Rax_1;
        public double Rax_2;
        public double Rax_3;
        public double Rax_4;
        public double Rax_5;
        public double Rax_6;
        public bool InSiUnit = true;

        public RobotAxisData() { }
        public RobotAxisData(RobotAxisValues Values, bool InSiUnit)
        {
            Rax_1 = Values.Rax_1;
            Rax_2 = Values.Rax_2;
            Rax_3 = Values.Rax_3;
            Rax_4 = Values.Rax_4;
            Rax_5 = Values.Rax_5;
            Rax_6 = Values.Rax_6;
            this.InSiUnit = InSiUnit;
        }

        public RobotAxisValues Values
        {
            get
            {
                RobotAxisValues AxisValues = new RobotAxisValues();
                AxisValues.Rax_1 = Rax_1;
                AxisValues.Rax_2 = Rax_2;
                AxisValues.Rax_3 = Rax_3;
                AxisValues.Rax_4 = Rax_4;
                AxisValues.Rax_5 = Rax_5;
                AxisValues.Rax_6 = Rax_6;
                return AxisValues;
            }
        }
    }
    #endregion RobotAxisData
}
