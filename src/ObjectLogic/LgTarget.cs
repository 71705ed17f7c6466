using System;
using System.Linq;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.PathImportExport;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using ProcessPac.RobotConfigurationTools;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Operation logic for a target (RsTarget) of the path view. The add-in's settings of the
    /// target (instruction type, reference frame, search data, sync setting, reference target of
    /// an approach or depart) are attributes on the RsTarget; the math is LgTargetMath's.
    /// </summary>
    public class LgTarget : IHasSyncToModuleSetting
    {
        #region Private Variables
        private const string cKeyInstructionType =              "ppKeyInstructionType";
        private const string cKeyRefMatrix =                    "ppKeyRefMatrix";
        private const string cKeySearchType =                   "ppKeySearchType";
        private const string cKeySearchClearDistance =          "ppKeySearchClearDistance";
        private const string cKeyStoredProcessTemplateName =    "ppKeyStoredProcessTemplateName";
        private const string cKeySyncToModuleSetting =          "ppKeySyncToModuleSetting";
        private const string cKeyReferenceTarget =              "ppKeyReferenceTarget";

        private const int cSearchTypeGasCup = 1;
        private const int cProcessSection = (int)(e_InstructionType.ProcStart | e_InstructionType.ProcVia | e_InstructionType.ProcEnd);
        private const int cApproachDepart = (int)(e_InstructionType.Approach | e_InstructionType.Depart);

        private RsTarget _Target;
        #endregion

        /// <summary>
        /// Bit values: an instruction type mask (as in the sync-as-inline setting) combines them.
        /// </summary>
        [Flags]
        public enum e_InstructionType { Air = 1, Search = 2, SingleProc = 4, Approach = 8, Depart = 16, ProcStart = 32, ProcVia = 64, ProcEnd = 128 };

        #region Constructors
        /// <summary>
        /// Target may be null (a point that is not found); check Target before using the rest.
        /// </summary>
        public LgTarget(RsTarget Target)
        {
            _Target = Target;
        }

        public LgTarget(RsTarget Target, int InstructionType, RobotConfiguration ConfigSetting)
        {
            _Target = Target;
            this.InstructionType = InstructionType;
            if (ConfigSetting != null)
                SetConfigSetting(ConfigSetting);
        }

        /// <summary>
        /// Also places the target and its reference as TargetMatrixData holds them.
        /// </summary>
        public LgTarget(RsTarget Target, int InstructionType, RobotConfiguration ConfigSetting, LgTargetMath TargetMatrixData)
            : this(Target, InstructionType, ConfigSetting)
        {
            SetTargetMatrix(TargetMatrixData);
        }

        /// <summary>
        /// Also places the target on RefFrame with Offset and AngleXYS.
        /// </summary>
        public LgTarget(RsTarget Target, int InstructionType, RobotConfiguration ConfigSetting, Matrix4 RefFrame, Vector3 Offset, Vector3 AngleXYS)
            : this(Target, InstructionType, ConfigSetting)
        {
            LgTargetMath TargetMath = new LgTargetMath(RefFrame, Target.Transform.GlobalMatrix);
            TargetMath.SetTargetLocationInRefFrame(Offset, AngleXYS.x, AngleXYS.y, AngleXYS.z);
            SetTargetMatrix(TargetMath);
        }
        #endregion

        #region Public Properties
        public RsTarget Target
        {
            get { return _Target; }
        }

        /// <summary>
        /// An e_InstructionType value; a target the add-in did not make is an air target.
        /// </summary>
        public int InstructionType
        {
            get { return ObjAttributes.ReadInt(_Target, cKeyInstructionType, (int)e_InstructionType.Air); }
            set { ObjAttributes.WriteInt(_Target, cKeyInstructionType, value); }
        }

        public string InstructionTypeAsText
        {
            get
            {
                switch ((e_InstructionType)InstructionType)
                {
                    case e_InstructionType.Air: return Resources.Text_InstructionType_Air;
                    case e_InstructionType.Approach: return Resources.Text_InstructionType_Approach;
                    case e_InstructionType.Depart: return Resources.Text_InstructionType_Depart;
                    case e_InstructionType.ProcStart: return Resources.Text_InstructionType_ProcStart;
                    case e_InstructionType.ProcVia: return Resources.Text_InstructionType_ProcVia;
                    case e_InstructionType.ProcEnd: return Resources.Text_InstructionType_ProcEnd;
                    default: return ((e_InstructionType)InstructionType).ToString();
                }
            }
        }

        /// <summary>
        /// Process start, via or end.
        /// </summary>
        public bool IsProcessSection
        {
            get { return (InstructionType & cProcessSection) != 0; }
        }

        public bool IsApproachDepart
        {
            get { return (InstructionType & cApproachDepart) != 0; }
        }

        /// <summary>
        /// How the target is edited: 1 a process or search target (on its reference), 4 an
        /// approach or depart (offset from its reference target), 0 any other.
        /// </summary>
        public int TargetReferenceType
        {
            get
            {
                if (IsApproachDepart)
                    return 4;
                if ((InstructionType & (cProcessSection | (int)(e_InstructionType.Search | e_InstructionType.SingleProc))) != 0)
                    return 1;
                return 0;
            }
        }

        public string StoredProcessTemplateName
        {
            get { return ObjAttributes.ReadString(_Target, cKeyStoredProcessTemplateName, string.Empty); }
            set { ObjAttributes.WriteString(_Target, cKeyStoredProcessTemplateName, value); }
        }

        /// <summary>
        /// 1 defined module, 2 program module, 3 process data module, 4 calibration data module;
        /// without a stored setting, the one of the robtarget data type in the settings.
        /// </summary>
        public int SyncToModuleSetting
        {
            get
            {
                int Setting = ObjAttributes.ReadInt(_Target, cKeySyncToModuleSetting, -1);
                if (Setting != -1)
                    return Setting;
                return DefaultSyncToModuleSetting("robtarget");
            }
            set { ObjAttributes.WriteInt(_Target, cKeySyncToModuleSetting, value); }
        }
        #endregion

        #region Search
        /// <summary>
        /// 0 a search normal to the plate, 1 a search with the gas cup.
        /// </summary>
        public int SearchType
        {
            get { return ObjAttributes.ReadInt(_Target, cKeySearchType, 0); }
            set { ObjAttributes.WriteInt(_Target, cKeySearchType, value); }
        }

        public bool GasCupSearch
        {
            get { return SearchType == cSearchTypeGasCup; }
        }

        /// <summary>
        /// Clearance (SI) of the search start from the plate; -1 while not set.
        /// </summary>
        public double SearchClearDistance
        {
            get
            {
                double[] Value = LgTargetMath.TextToNumbers(ObjAttributes.ReadString(_Target, cKeySearchClearDistance, string.Empty), 1);
                return Value == null ? -1 : Value[0];
            }
            set { ObjAttributes.WriteString(_Target, cKeySearchClearDistance, LgTargetMath.NumbersToText(value)); }
        }

        /// <summary>
        /// The stored clearance, or DefaultDistance (the tool's) when none is stored.
        /// </summary>
        public double GetSearchClearDistance(double DefaultDistance)
        {
            double Distance = SearchClearDistance;
            return Distance < 0 ? DefaultDistance : Distance;
        }
        #endregion

        #region Configuration
        /// <summary>
        /// True when the configuration of the robtarget has been found (or set) for the target.
        /// </summary>
        public bool HasSolution
        {
            get
            {
                switch (_Target.RobTarget.ConfigurationStatus)
                {
                    case ConfigurationStatus.Valid:
                    case ConfigurationStatus.InReach:
                    case ConfigurationStatus.Existing:
                    case ConfigurationStatus.ConfiguredBySystem:
                    case ConfigurationStatus.ConfiguredByPlayer:
                    case ConfigurationStatus.SInternallCfgData:
                    case ConfigurationStatus.SExternallCfgData:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The arm, wrist and tool configuration wanted for the target.
        /// </summary>
        public RobotConfiguration ConfigSetting
        {
            get { return RobotConfiguration.ReadRobotConfiguration(_Target); }
        }

        public bool HasConfigSetting
        {
            get { return RobotConfiguration.HasConfigSetting(_Target); }
        }

        public void SetConfigSetting(RobotConfiguration ConfigSetting)
        {
            RobotConfiguration.WriteRobotConfiguration(ConfigSetting, _Target);
        }

        public string ConfigurationAsText
        {
            get
            {
                ConfigurationData Config = _Target.RobTarget.ConfigurationData;
                if (Config == null)
                    return string.Empty;
                return "[" + Config.Cf1 + "," + Config.Cf4 + "," + Config.Cf6 + "," + Config.Cfx + "]";
            }
        }

        public void SetConfiguration(ConfigurationStatus Status)
        {
            _Target.RobTarget.ConfigurationStatus = Status;
        }

        public void SetConfiguration(ConfigurationData Config, ConfigurationStatus Status)
        {
            _Target.RobTarget.ConfigurationData = Config;
            _Target.RobTarget.ConfigurationStatus = Status;
        }

        public void SetConfiguration(ConfigurationData Config, RobotConfiguration ConfigSetting, ConfigurationStatus Status)
        {
            SetConfigSetting(ConfigSetting);
            SetConfiguration(Config, Status);
        }

        /// <summary>
        /// Moves the target to TargetMatrix (world; the reference stays) with a new configuration.
        /// </summary>
        public void UpdateTarget(Matrix4 TargetMatrix, ConfigurationData Config, RobotConfiguration ConfigSetting, ConfigurationStatus Status)
        {
            _Target.Transform.GlobalMatrix = TargetMatrix;
            SetConfiguration(Config, ConfigSetting, Status);
        }
        #endregion

        #region Reference Frame, Offset and Angles
        /// <summary>
        /// True while no reference frame is stored on the target.
        /// </summary>
        public bool ReferenceFrameIsZerro
        {
            get
            {
                Matrix4 Reference;
                return !ReadRefMatrix(_Target, out Reference);
            }
        }

        public Vector3 Offset
        {
            get { return new LgTargetMath(_Target).Offset; }
        }

        public Vector3 AngleXYS
        {
            get { return new LgTargetMath(_Target).AngleXYS; }
        }

        /// <summary>
        /// Places the target and its reference as TargetMath holds them.
        /// </summary>
        public void SetTargetMatrix(LgTargetMath TargetMath)
        {
            _Target.Transform.GlobalMatrix = TargetMath.TargetMatrix;
            WriteRefMatrix(_Target, TargetMath.RefMatrix);
        }

        /// <summary>
        /// The reference becomes the turned-over target (no offset, no angles).
        /// </summary>
        public void SetRefMatrixInvertOfTarget()
        {
            WriteRefMatrix(_Target, _Target.Transform.GlobalMatrix.Multiply(LgTargetMath.Flip));
        }

        public void SetOffset(Vector3 Offset, bool AddToPresent)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.SetOffset(Offset, AddToPresent);
            SetTargetMatrix(TargetMath);
        }

        public void SetAngleXYS(Vector3 AngleXYS)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.SetAngleXYS(AngleXYS);
            SetTargetMatrix(TargetMath);
        }

        public void SetAngleXYS(Vector3 AngleXYS, bool[] Axes)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.SetAngleXYS(AngleXYS, Axes);
            SetTargetMatrix(TargetMath);
        }

        /// <summary>
        /// ModifyTargetMatrix moves the target with the reference; otherwise it stays.
        /// </summary>
        public void RefMatrixSet(Matrix4 RefMatrix, bool ModifyTargetMatrix)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.RefMatrix_Set(RefMatrix, ModifyTargetMatrix);
            SetTargetMatrix(TargetMath);
        }

        /// <summary>
        /// Sets axis SetVector (0 X, 1 Y, else Z) of the reference along Vector.
        /// </summary>
        public void RefMatrixSet_Vector(Vector3 Vector, bool ModifyTargetMatrix, int SetVector)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            switch (SetVector)
            {
                case 0:
                    TargetMath.RefMatrix_SetX(Vector, ModifyTargetMatrix);
                    break;
                case 1:
                    TargetMath.RefMatrix_SetY(Vector, ModifyTargetMatrix);
                    break;
                default:
                    TargetMath.RefMatrix_SetZ(Vector, ModifyTargetMatrix);
                    break;
            }
            SetTargetMatrix(TargetMath);
        }

        public void RefMatrixRotateXYZ_Local(Vector3 Angles, bool ModifyTargetMatrix)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.RefMatrix_RotateXYZ_Local(Angles, ModifyTargetMatrix);
            SetTargetMatrix(TargetMath);
        }

        public void RefMatrix_RotateAround_X_To_Vector(Vector3 Vector, bool ModifyTargetMatrix)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.RefMatrix_RotateAround_X_To_Vector(Vector, ModifyTargetMatrix);
            SetTargetMatrix(TargetMath);
        }

        /// <summary>
        /// Moves the origin of the reference along its own axes by the Position values that Mask
        /// (X, Y, Z) selects.
        /// </summary>
        public void SetRcsPosition(Vector3 Position, bool[] Mask, bool ModifyTargetMatrix)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            TargetMath.RefMatrix_SetTranslation(TargetMath.RefMatrix.MultiplyPoint(pvMasked(Position, Mask, new Vector3(0, 0, 0))), ModifyTargetMatrix);
            SetTargetMatrix(TargetMath);
        }

        /// <summary>
        /// Sets (or with ModifyRelative moves by) the coordinates of the reference origin that
        /// Mask selects, in the frame that Reference (world to frame) converts to.
        /// </summary>
        public void SetRcsPosition(Matrix4 Reference, Vector3 Position, bool[] Mask, bool ModifyRelative, bool ModifyTargetMatrix)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            Vector3 Present = Reference.MultiplyPoint(TargetMath.RefMatrix.Translation);
            Vector3 NewPosition;
            if (ModifyRelative)
                NewPosition = Present.Add(pvMasked(Position, Mask, new Vector3(0, 0, 0)));
            else
                NewPosition = pvMasked(Position, Mask, Present);
            TargetMath.RefMatrix_SetTranslation(Reference.Inverse().MultiplyPoint(NewPosition), ModifyTargetMatrix);
            SetTargetMatrix(TargetMath);
        }

        /// <summary>
        /// Gives the target the orientation of Reference (world); its position stays.
        /// </summary>
        public void ApplyOrientFromReference(Matrix4 Reference)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            Reference.Translation = TargetMath.TargetMatrix.Translation;
            TargetMath.TargetMatrix = Reference;
            SetTargetMatrix(TargetMath);
        }

        /// <summary>
        /// Type, sync setting, place and configuration of the target from an imported description
        /// whose reference frame is relative to Reference. RestoreConfigSetting keeps the
        /// configuration of the description as found; otherwise it is to be found again.
        /// </summary>
        public void ApplyTargetDescription(PpTargetDescription TargetDescription, int InstructionType, Matrix4 Reference, RobotConfiguration ConfigSetting, bool RestoreConfigSetting)
        {
            this.InstructionType = InstructionType;
            SyncToModuleSetting = TargetDescription.SyncToModuleSetting;

            LgTargetMath TargetMath = new LgTargetMath(TargetDescription.GetRefMatrix(Reference), _Target.Transform.GlobalMatrix);
            TargetMath.SetTargetLocationInRefFrame(TargetDescription.Offset, TargetDescription.AngleXYS.x, TargetDescription.AngleXYS.y, TargetDescription.AngleXYS.z);
            SetTargetMatrix(TargetMath);

            if (ConfigSetting != null)
                SetConfigSetting(ConfigSetting);
            if (RestoreConfigSetting)
                SetConfiguration(TargetDescription.Config, ConfigurationStatus.Existing);
            else
                SetConfiguration(ConfigurationStatus.Undefined);
        }
        #endregion

        #region Reference Frame As RAPID Data
        /// <summary>
        /// The reference frame in the work object as a RAPID pose (mm).
        /// </summary>
        public string RefFrameAsPose
        {
            get
            {
                Matrix4 Local = pvRefMatrixInWorkObject();
                double[] Q = pvQuaternion(Local);
                return "[" + pvPosText(Local.Translation.Multiply(1000), 4) + ",[" + pvNumberText(Q[0], 6) + "," + pvNumberText(Q[1], 6) + ","
                    + pvNumberText(Q[2], 6) + "," + pvNumberText(Q[3], 6) + "]]";
            }
        }

        /// <summary>
        /// The X axis of the reference frame in the work object as a RAPID pos (unit vector).
        /// </summary>
        public string RefVectXAsPos
        {
            get { return pvPosText(new Vector3(pvRefMatrixInWorkObject().x), 6); }
        }

        public string RefVectYAsPos
        {
            get { return pvPosText(new Vector3(pvRefMatrixInWorkObject().y), 6); }
        }

        public string RefVectZAsPos
        {
            get { return pvPosText(new Vector3(pvRefMatrixInWorkObject().z), 6); }
        }
        #endregion

        #region Approach and Depart
        /// <summary>
        /// The target an approach or depart belongs to (the process start after it, the process
        /// end before it). Setting it bases the reference frame on that target (turned over) and
        /// leaves this target where it is, so its offset is its place seen from that target.
        /// </summary>
        public RsTarget ReferenceTarget
        {
            get
            {
                string Name = ObjAttributes.ReadString(_Target, cKeyReferenceTarget, string.Empty);
                RsTask Task = _Target.Parent as RsTask;
                if (Name == string.Empty || Task == null)
                    return null;
                RsRobTarget RobTarget = Task.DataDeclarations.FirstOrDefault(x => string.Compare(x.Name, Name, StringComparison.Ordinal) == 0) as RsRobTarget;
                if (RobTarget == null)
                    return null;
                RsTarget[] Targets = Task.FindTargetsByRobTarget(RobTarget);
                return Targets.Length > 0 ? Targets[0] : null;
            }
            set
            {
                if (value == null)
                {
                    ObjAttributes.Remove(_Target, cKeyReferenceTarget);
                    return;
                }
                ObjAttributes.WriteString(_Target, cKeyReferenceTarget, value.RobTarget.Name);
                LgTargetMath TargetMath = new LgTargetMath(_Target);
                TargetMath.RefMatrix = value.Transform.GlobalMatrix.Multiply(LgTargetMath.Flip);
                SetTargetMatrix(TargetMath);
            }
        }

        /// <summary>
        /// Places the approach or depart again from its reference target, at its present distance.
        /// KeepDirection keeps its present offset direction and angles from the reference target;
        /// otherwise it goes straight back up the torch axis with the same orientation.
        /// </summary>
        public void SetAppDepPoint(bool KeepDirection)
        {
            RsTarget RefTarget = ReferenceTarget;
            if (RefTarget == null)
                return;
            pvSetAppDepPoint(RefTarget, Offset.Length(), KeepDirection);
        }

        public void SetAppDepPoint(double Distance, bool KeepDirection)
        {
            RsTarget RefTarget = ReferenceTarget;
            if (RefTarget == null)
            {
                Helper.OutputLog(LogMessageSeverity.Warning, _Target.Name, "No reference target for the approach or depart distance");
                return;
            }
            pvSetAppDepPoint(RefTarget, Distance, KeepDirection);
        }

        public void SetAppDepPoint(RsTarget RefTarget, bool KeepDirection)
        {
            double Distance = Offset.Length();
            ObjAttributes.WriteString(_Target, cKeyReferenceTarget, RefTarget.RobTarget.Name);
            pvSetAppDepPoint(RefTarget, Distance, KeepDirection);
        }

        public void SetAppDepPoint(RsTarget RefTarget, double Distance, bool KeepDirection)
        {
            ObjAttributes.WriteString(_Target, cKeyReferenceTarget, RefTarget.RobTarget.Name);
            pvSetAppDepPoint(RefTarget, Distance, KeepDirection);
        }

        /// <summary>
        /// Makes the target an air target: no reference target, its reference the turned-over
        /// target.
        /// </summary>
        public void ConvertToAirInstruction()
        {
            InstructionType = (int)e_InstructionType.Air;
            ReferenceTarget = null;
            SetRefMatrixInvertOfTarget();
        }

        public void ConvertToApproachInstruction(RsTarget NextTarget)
        {
            InstructionType = (int)e_InstructionType.Approach;
            ReferenceTarget = NextTarget;
        }

        public void ConvertToDepartInstruction(RsTarget PriorTarget)
        {
            InstructionType = (int)e_InstructionType.Depart;
            ReferenceTarget = PriorTarget;
        }
        #endregion

        #region Synchronization and External Axes
        /// <summary>
        /// Setting is a mask of instruction types whose robtargets are written inline; -1 keeps
        /// the present choice.
        /// </summary>
        public void SetSyncAsInlineDataSetting(int Setting)
        {
            if (Setting == -1)
                return;
            _Target.RobTarget.IsInline = (Setting & InstructionType) != 0;
        }

        /// <summary>
        /// ResetConfigStatus marks the configuration as to be found again.
        /// </summary>
        public void SetExternalAxes(ExternalAxisValues Values, bool InSiUnit, bool ResetConfigStatus)
        {
            _Target.RobTarget.SetExternalAxes(Values, InSiUnit);
            if (ResetConfigStatus)
                SetConfiguration(ConfigurationStatus.Undefined);
        }

        /// <summary>
        /// Sets (or with Relative moves by) the external axes that Mask (a to f) selects.
        /// </summary>
        public void ModifyExternalAxes(ExternalAxisValues Values, bool InSiUnit, bool[] Mask, bool Relative)
        {
            ExternalAxisValues Present = _Target.RobTarget.GetExternalAxes(InSiUnit);
            _Target.RobTarget.SetExternalAxes(ModifyAxisValues(Present, Values, Mask, Relative), InSiUnit);
        }
        #endregion

        #region Shared Helpers
        /// <summary>
        /// The reference frame (world) stored on Target; false when none is stored.
        /// </summary>
        internal static bool ReadRefMatrix(RsTarget Target, out Matrix4 RefMatrix)
        {
            RefMatrix = new Matrix4(new Vector3(0, 0, 0));
            if (Target == null)
                return false;
            double[] N = LgTargetMath.TextToNumbers(ObjAttributes.ReadString(Target, cKeyRefMatrix, string.Empty), 12);
            if (N == null || N.All(x => x == 0))
                return false;
            Matrix4 Local = LgTargetMath.Frame(new Vector3(N[0], N[1], N[2]), new Vector3(N[3], N[4], N[5]),
                                               new Vector3(N[6], N[7], N[8]), new Vector3(N[9], N[10], N[11]));
            RefMatrix = Target.ReferenceFrame.GlobalMatrix.Multiply(Local);
            return true;
        }

        /// <summary>
        /// Stores RefMatrix (world) in the work object frame, so it moves with the work object.
        /// </summary>
        internal static void WriteRefMatrix(RsTarget Target, Matrix4 RefMatrix)
        {
            Matrix4 Local = Target.ReferenceFrame.GlobalMatrix.Inverse().Multiply(RefMatrix);
            Vector3 X = new Vector3(Local.x), Y = new Vector3(Local.y), Z = new Vector3(Local.z), T = Local.Translation;
            ObjAttributes.WriteString(Target, cKeyRefMatrix, LgTargetMath.NumbersToText(X.x, X.y, X.z, Y.x, Y.y, Y.z, Z.x, Z.y, Z.z, T.x, T.y, T.z));
        }

        /// <summary>
        /// The sync-to-module setting of DataType in the settings, 1 (defined module) without one.
        /// </summary>
        internal static int DefaultSyncToModuleSetting(string DataType)
        {
            if (AppSettings.DefaultRapidData == null || AppSettings.DefaultRapidData.GenericRapidDatas == null)
                return (int)LgGenericDataDeclaration.eSyncToModuleSetting.DefinedModule;
            return AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(DataType).SyncToModuleSetting;
        }

        /// <summary>
        /// Present with the axes that Mask selects set to (or with Relative moved by) Values; an
        /// unused axis (9E+09) is not moved.
        /// </summary>
        internal static ExternalAxisValues ModifyAxisValues(ExternalAxisValues Present, ExternalAxisValues Values, bool[] Mask, bool Relative)
        {
            double[] Axes = Present.GetAxisValues();
            double[] NewAxes = Values.GetAxisValues();
            for (int i = 0; i < Axes.Length && i < Mask.Length; i++)
            {
                if (!Mask[i])
                    continue;
                if (!Relative)
                    Axes[i] = NewAxes[i];
                else if (Math.Abs(Axes[i]) < 9E+08)
                    Axes[i] = Axes[i] + NewAxes[i];
            }
            ExternalAxisValues Result = new ExternalAxisValues();
            Result.Eax_a = Axes[0];
            Result.Eax_b = Axes[1];
            Result.Eax_c = Axes[2];
            Result.Eax_d = Axes[3];
            Result.Eax_e = Axes[4];
            Result.Eax_f = Axes[5];
            return Result;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The reference of the approach or depart becomes the turned-over RefTarget, and the
        /// target is placed Distance from it.
        /// </summary>
        private void pvSetAppDepPoint(RsTarget RefTarget, double Distance, bool KeepDirection)
        {
            LgTargetMath TargetMath = new LgTargetMath(_Target);
            Vector3 NewOffset = new Vector3(0, 0, Distance);
            Vector3 Angles = new Vector3(0, 0, 0);
            if (KeepDirection)
            {
                Vector3 PresentOffset = TargetMath.Offset;
                if (PresentOffset.Length() > 1e-9)
                    NewOffset = PresentOffset.Multiply(Distance / PresentOffset.Length());
                Angles = TargetMath.AngleXYS;
            }
            TargetMath.RefMatrix = RefTarget.Transform.GlobalMatrix.Multiply(LgTargetMath.Flip);
            TargetMath.SetTargetLocationInRefFrame(NewOffset, Angles.x, Angles.y, Angles.z);
            SetTargetMatrix(TargetMath);
        }

        private Matrix4 pvRefMatrixInWorkObject()
        {
            return _Target.ReferenceFrame.GlobalMatrix.Inverse().Multiply(new LgTargetMath(_Target).RefMatrix);
        }

        /// <summary>
        /// The components that Mask selects from Values, the others from Others.
        /// </summary>
        private static Vector3 pvMasked(Vector3 Values, bool[] Mask, Vector3 Others)
        {
            return new Vector3(Mask[0] ? Values.x : Others.x, Mask[1] ? Values.y : Others.y, Mask[2] ? Values.z : Others.z);
        }

        /// <summary>
        /// Unit quaternion (q1 the scalar part, q1 >= 0) of the rotation of Matrix.
        /// </summary>
        private static double[] pvQuaternion(Matrix4 Matrix)
        {
            Vector3 X = new Vector3(Matrix.x), Y = new Vector3(Matrix.y), Z = new Vector3(Matrix.z);
            double Trace = X.x + Y.y + Z.z;
            double[] Q = new double[4];
            if (Trace > 0)
            {
                double S = Math.Sqrt(Trace + 1.0) * 2;
                Q = new double[] { 0.25 * S, (Y.z - Z.y) / S, (Z.x - X.z) / S, (X.y - Y.x) / S };
            }
            else if (X.x > Y.y && X.x > Z.z)
            {
                double S = Math.Sqrt(1.0 + X.x - Y.y - Z.z) * 2;
                Q = new double[] { (Y.z - Z.y) / S, 0.25 * S, (Y.x + X.y) / S, (Z.x + X.z) / S };
            }
            else if (Y.y > Z.z)
            {
                double S = Math.Sqrt(1.0 + Y.y - X.x - Z.z) * 2;
                Q = new double[] { (Z.x - X.z) / S, (Y.x + X.y) / S, 0.25 * S, (Z.y + Y.z) / S };
            }
            else
            {
                double S = Math.Sqrt(1.0 + Z.z - X.x - Y.y) * 2;
                Q = new double[] { (X.y - Y.x) / S, (Z.x + X.z) / S, (Z.y + Y.z) / S, 0.25 * S };
            }
            if (Q[0] < 0)
                Q = Q.Select(x => -x).ToArray();
            return Q;
        }

        private static string pvPosText(Vector3 Position, int Decimals)
        {
            return "[" + pvNumberText(Position.x, Decimals) + "," + pvNumberText(Position.y, Decimals) + "," + pvNumberText(Position.z, Decimals) + "]";
        }

        private static string pvNumberText(double Value, int Decimals)
        {
            return Math.Round(Value, Decimals).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
