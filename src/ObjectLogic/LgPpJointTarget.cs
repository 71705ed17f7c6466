using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Operation logic for a jointtarget: the add-in's instruction type and sync-to-module setting
    /// are attributes on the RsJointTarget, as on LgTarget's targets.
    /// </summary>
    public class LgPpJointTarget : IHasSyncToModuleSetting
    {
        #region Private Variables
        private const string cKeyInstructionType =      "ppKeyInstructionType";
        private const string cKeySyncToModuleSetting =  "ppKeySyncToModuleSetting";

        private RsJointTarget _JointTarget;
        #endregion

        public LgPpJointTarget(RsJointTarget JointTarget)
        {
            _JointTarget = JointTarget;
        }

        #region Public Properties
        public RsJointTarget JointTarget
        {
            get { return _JointTarget; }
        }

        /// <summary>
        /// An LgTarget.e_InstructionType value; air when none is stored.
        /// </summary>
        public int InstructionType
        {
            get { return ObjAttributes.ReadInt(_JointTarget, cKeyInstructionType, (int)LgTarget.e_InstructionType.Air); }
            set { ObjAttributes.WriteInt(_JointTarget, cKeyInstructionType, value); }
        }

        /// <summary>
        /// 1 defined module, 2 program module, 3 process data module, 4 calibration data module;
        /// without a stored setting, the one of the jointtarget data type in the settings.
        /// </summary>
        public int SyncToModuleSetting
        {
            get
            {
                int Setting = ObjAttributes.ReadInt(_JointTarget, cKeySyncToModuleSetting, -1);
                if (Setting != -1)
                    return Setting;
                return LgTarget.DefaultSyncToModuleSetting("jointtarget");
            }
            set { ObjAttributes.WriteInt(_JointTarget, cKeySyncToModuleSetting, value); }
        }
        #endregion

        /// <summary>
        /// Setting is a mask of instruction types whose data are written inline; -1 keeps the
        /// present choice.
        /// </summary>
        public void SetSyncAsInlineDataSetting(int Setting)
        {
            if (Setting == -1)
                return;
            _JointTarget.IsInline = (Setting & InstructionType) != 0;
        }

        /// <summary>
        /// Sets (or with Relative moves by) the external axes (SI) that Mask (a to f) selects.
        /// </summary>
        public void ModifyExternalAxes(ExternalAxisValues Values, bool[] Mask, bool Relative)
        {
            ExternalAxisValues Present = _JointTarget.GetExternalAxes(true);
            _JointTarget.SetExternalAxes(LgTarget.ModifyAxisValues(Present, Values, Mask, Relative), true);
        }
    }
}
