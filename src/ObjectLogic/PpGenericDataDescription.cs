/*
 * Holds an editable description of one RAPID data item: its destination module choice, storage
 * type, data type, name, initial expression and inline-sync flags. Constructors fill it from plain
 * values, from a generic data declaration, or from a robot target or joint target. For targets,
 * the expression text is built from the pose, the configuration and the axis values.
 * SyncToModuleSetting maps the three Sync flags to the integers 1 to 4 and back. That getter and
 * ToString test the flags in the same order, so when more than one flag is true the first one
 * wins. Clone and CopyFrom duplicate items, and CompareTo sorts them by DataName.
 */
using System;
using System.Globalization;

using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;

namespace ProcessPac.ObjectLogic
{
    public class PpGenericDataDescription : System.IComparable
    {
        /// <summary>
        /// These initial values apply with the parameterless constructor and remain for any field a
        /// constructor does not set. With them, an item targets the process data module and cannot
        /// be modified.
        /// </summary>
        public bool SyncToProgramModule = false;
        public bool SyncToProcDataModule = true;
        public bool SyncToCalibDataModule = false;
        public int RapidStorageType = 0;
        public string DataType = null;
        public string DataName = null;
        public string Expression = null;
        public int ArrayLength = 0;
        public string ModuleName = "Module1";
        public bool CanBeModifed = false;

        public PpGenericDataDescription()
        {
        }

        /// <summary>
        /// SyncToCalibDataModule is always cleared, ModuleName is always "Module1" and CanBeModifed
        /// is always true here, whatever the caller passes. The caller may set both Program and
        /// ProcData flags at once.
        /// </summary>
        public PpGenericDataDescription(bool SyncToProgramModule, bool SyncToProcDataModule, int RapidStorageType, string DataType, string DataName, string Expression, int ArrayLength)
        {
            this.SyncToProgramModule = SyncToProgramModule;
            this.SyncToProcDataModule = SyncToProcDataModule;
            this.SyncToCalibDataModule = false;
            this.RapidStorageType = RapidStorageType;
            this.DataType = DataType;
            this.DataName = DataName;
            this.Expression = Expression;
            this.ArrayLength = ArrayLength;
            this.ModuleName = "Module1";
            this.CanBeModifed = true;
        }

        /// <summary>
        /// Differs from the previous overload only in taking CanBeModifed from the caller.
        /// </summary>
        public PpGenericDataDescription(bool SyncToProgramModule, bool SyncToProcDataModule, int RapidStorageType, string DataType, string DataName, string Expression, int ArrayLength, bool CanBeModifed)
        {
            this.SyncToProgramModule = SyncToProgramModule;
            this.SyncToProcDataModule = SyncToProcDataModule;
            this.SyncToCalibDataModule = false;
            this.RapidStorageType = RapidStorageType;
            this.DataType = DataType;
            this.DataName = DataName;
            this.Expression = Expression;
            this.ArrayLength = ArrayLength;
            this.ModuleName = "Module1";
            this.CanBeModifed = CanBeModifed;
        }

        /// <summary>
        /// Setting 2 selects ProgramData, 3 selects ProcessData, 4 selects CalibData and 1 clears
        /// all three flags. This switch has no default case, so any other value leaves the field
        /// initializers in place and SyncToProcDataModule stays true. ArrayLength is reset to 0 and
        /// the inline flags stay false.
        /// </summary>
        public PpGenericDataDescription(RsGenericDataDeclaration GenericDataDeclaration)
        {
            LgGenericDataDeclaration GenericDataDescription = new LgGenericDataDeclaration(GenericDataDeclaration);

            switch (GenericDataDescription.SyncToModuleSetting)
            {
                case 2:
                    this.SyncToProgramModule = true;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = false;
                    break;

                case 3:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = true;
                    this.SyncToCalibDataModule = false;
                    break;

                case 4:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = true;
                    break;

                case 1:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = false;
                    break;
            }

            this.RapidStorageType = (int)GenericDataDeclaration.StorageType;
            this.DataType = GenericDataDeclaration.DataType;
            this.DataName = GenericDataDeclaration.Name;
            this.Expression = GenericDataDeclaration.InitialExpression;
            this.ArrayLength = 0;
            this.ModuleName = GenericDataDeclaration.ModuleName;
            this.CanBeModifed = true;
        }

        /// <summary>
        /// Unlike the declaration constructor, any setting outside 2 to 4 clears all three flags.
        /// Inline syncing is switched on, the inline state is copied from the RobTarget, and the
        /// item is marked not modifiable.
        /// </summary>
        public PpGenericDataDescription(RsTarget Target)
        {
            LgTarget LgTarget = new LgTarget(Target);

            switch (LgTarget.SyncToModuleSetting)
            {
                case 2:
                    this.SyncToProgramModule = true;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = false;
                    break;

                case 3:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = true;
                    this.SyncToCalibDataModule = false;
                    break;

                case 4:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = true;
                    break;

                default:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = false;
                    break;
            }

            this._SyncAsInlineEnabled = true;
            this.CanBeModifed = false;
            this._SyncAsInline = LgTarget.Target.RobTarget.IsInline;
            this.RapidStorageType = (int)LgTarget.Target.RobTarget.StorageType;
            this.DataType = LgTarget.Target.RobTarget.TypeDisplayName;
            this.DataName = LgTarget.Target.RobTarget.Name;

            // The translation is scaled by 1000 and rounded to 4 decimals, so 0.12345678 becomes
            // 123.4568. The invariant culture keeps a point as the decimal separator, so commas in
            // the text only ever separate fields.
            Vector3 V3 = LgTarget.Target.RobTarget.Frame.Matrix.Translation.Multiply(1000);
            double x = System.Math.Round(V3.x, 4);
            double y = System.Math.Round(V3.y, 4);
            double z = System.Math.Round(V3.z, 4);
            this.Expression = "[[" + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture) + "," + z.ToString(CultureInfo.InvariantCulture) + "]";

            // Quaternion parts are rounded to 6 decimals, so 0.70710678 becomes 0.707107. They
            // form the second bracket group.
            double q1 = System.Math.Round(LgTarget.Target.RobTarget.Frame.Matrix.Quaternion.q1, 6);
            double q2 = System.Math.Round(LgTarget.Target.RobTarget.Frame.Matrix.Quaternion.q2, 6);
            double q3 = System.Math.Round(LgTarget.Target.RobTarget.Frame.Matrix.Quaternion.q3, 6);
            double q4 = System.Math.Round(LgTarget.Target.RobTarget.Frame.Matrix.Quaternion.q4, 6);
            this.Expression = this.Expression + ",[" + q1.ToString(CultureInfo.InvariantCulture) + "," + q2.ToString(CultureInfo.InvariantCulture) + "," + q3.ToString(CultureInfo.InvariantCulture) + "," + q4.ToString(CultureInfo.InvariantCulture) + "]";

            // Robot configuration parameters 
            int Cf1 = LgTarget.Target.RobTarget.ConfigurationData.Cf1;
            int Cf4 = LgTarget.Target.RobTarget.ConfigurationData.Cf4;
            int Cf6 = LgTarget.Target.RobTarget.ConfigurationData.Cf6;
            int Cfx = LgTarget.Target.RobTarget.ConfigurationData.Cfx;
            // The four configuration integers are appended unrounded as the third bracket group.
            this.Expression = this.Expression + ",[" + Cf1.ToString() + "," + Cf4.ToString() + "," + Cf6.ToString() + "," + Cfx.ToString() + "]";

            // External axes go through pvExtAxToString, so 9E+09 stays literal and other values
            // are rounded to 3 decimals. The closing "]]" ends the four-group form
            // [[pos],[rot],[conf],[extax]].
            ExternalAxisValues eav = LgTarget.Target.RobTarget.GetExternalAxes(false);
            string Eax_a = pvExtAxToString(eav.Eax_a);
            string Eax_b = pvExtAxToString(eav.Eax_b);
            string Eax_c = pvExtAxToString(eav.Eax_c);
            string Eax_d = pvExtAxToString(eav.Eax_d);
            string Eax_e = pvExtAxToString(eav.Eax_e);
            string Eax_f = pvExtAxToString(eav.Eax_f);
            this.Expression = this.Expression + ",[" + Eax_a + "," + Eax_b + "," + Eax_c + "," + Eax_d + "," + Eax_e + "," + Eax_f + "]]";

            this.ArrayLength = 0;
            this.ModuleName = LgTarget.Target.RobTarget.ModuleName;
        }

        /// <summary>
        /// Uses the same flag mapping, inline handling and non-modifiable marking as the robot
        /// target constructor. The expression here has only two groups: [[six robot axes],[six
        /// external axes]].
        /// </summary>
        public PpGenericDataDescription(RsJointTarget JointTarget)
        {
            LgPpJointTarget LgPpTarget = new LgPpJointTarget(JointTarget);

            switch (LgPpTarget.SyncToModuleSetting)
            {
                case 2:
                    this.SyncToProgramModule = true;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = false;
                    break;

                case 3:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = true;
                    this.SyncToCalibDataModule = false;
                    break;

                case 4:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = true;
                    break;

                default:
                    this.SyncToProgramModule = false;
                    this.SyncToProcDataModule = false;
                    this.SyncToCalibDataModule = false;
                    break;
            }

            this._SyncAsInlineEnabled = true;
            this.CanBeModifed = false;
            this._SyncAsInline = LgPpTarget.JointTarget.IsInline;
            this.RapidStorageType = (int)LgPpTarget.JointTarget.StorageType;
            this.DataType = LgPpTarget.JointTarget.TypeDisplayName;
            this.DataName = LgPpTarget.JointTarget.Name;

            // Robot axis values also pass through pvExtAxToString, so they are rounded to 3
            // decimals and an exact 9E+09 is written as the literal. Calling ToString on these
            // strings returns them unchanged.
            RobotAxisValues rav = LgPpTarget.JointTarget.GetRobotAxes(false);
            string S_Rax_1 = pvExtAxToString(rav.Rax_1);
            string S_Rax_2 = pvExtAxToString(rav.Rax_2);
            string S_Rax_3 = pvExtAxToString(rav.Rax_3);
            string S_Rax_4 = pvExtAxToString(rav.Rax_4);
            string S_Rax_5 = pvExtAxToString(rav.Rax_5);
            string S_Rax_6 = pvExtAxToString(rav.Rax_6);
            this.Expression = "[[" + S_Rax_1.ToString() + "," + S_Rax_2.ToString() + "," + S_Rax_3.ToString() + "," + S_Rax_4.ToString() + "," + S_Rax_5.ToString() + "," + S_Rax_6.ToString() + "]";

            ExternalAxisValues eav = LgPpTarget.JointTarget.GetExternalAxes(false);
            string Eax_a = pvExtAxToString(eav.Eax_a);
            string Eax_b = pvExtAxToString(eav.Eax_b);
            string Eax_c = pvExtAxToString(eav.Eax_c);
            string Eax_d = pvExtAxToString(eav.Eax_d);
            string Eax_e = pvExtAxToString(eav.Eax_e);
            string Eax_f = pvExtAxToString(eav.Eax_f);
            this.Expression = this.Expression + ",[" + Eax_a + "," + Eax_b + "," + Eax_c + "," + Eax_d + "," + Eax_e + "," + Eax_f + "]]";

            this.ArrayLength = 0;
            this.ModuleName = LgPpTarget.JointTarget.ModuleName;
        }

        /// <summary>
        /// Only a value exactly equal to 9E+09 is written as the literal "9E+09". Every other value
        /// is rounded to 3 decimals, so 12.34567 becomes "12.346". The invariant culture is used,
        /// so the decimal separator is always a point.
        /// </summary>
        private string pvExtAxToString(double ExtAxtValue)
        {
            if (ExtAxtValue == 9E+09)
            {
                return "9E+09";
            }
            else
            {
                double D1 = System.Math.Round(ExtAxtValue, 3);
                return D1.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The first Sync flag that is true chooses the label, and ModuleName is used when none is
        /// set. For example, ProcData set, name "p1" and expression "5" give "&lt;ProcessData&gt;
        /// " plus the storage type's enum name plus "  p1 := 5".
        /// </summary>
        public override string ToString()
        {
            string S1;

            if (this.SyncToProgramModule)
            {
                S1 = "ProgramData";
            }
            else if (this.SyncToProcDataModule)
            {
                S1 = "ProcessData";
            }
            else if (this.SyncToCalibDataModule)
            {
                S1 = "CalibData";
            }
            else
            {
                S1 = this.ModuleName;
            }

            RapidStorageType StorageType = (RapidStorageType)this.RapidStorageType;
            string S = "<" + S1 + ">  " + StorageType.ToString() + "  " + this.DataName + " := " + this.Expression;
            return S;
        }

        private bool _SyncAsInlineEnabled = false;

        public bool SyncAsInlineEnabled
        {
            get { return this._SyncAsInlineEnabled; }
            set { this._SyncAsInlineEnabled = value; }
        }

        private bool _SyncAsInline = false;

        /// <summary>
        /// The getter is true only when inline syncing is enabled and the raw flag is set. The
        /// setter writes only the raw flag, so a value set while syncing is disabled shows up once
        /// it is enabled.
        /// </summary>
        public bool SyncAsInline
        {
            get { return (this._SyncAsInlineEnabled && this._SyncAsInline); }
            set { this._SyncAsInline = value; }
        }

        public int SyncToModuleSetting
        {
            // Tests the flags in ToString's order. With ProgramData and ProcessData both true the
            // result is 2, and with no flag set it is 1.
            get
            {
                if (this.SyncToProgramModule)
                {
                    return 2;
                }
                else if (this.SyncToProcDataModule)
                {
                    return 3;
                }
                else if (this.SyncToCalibDataModule)
                {
                    return 4;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                // Every value outside 2 to 4, including 1 and 0, clears all three flags, so the
                // result reads back as 1.
                switch (value)
                {
                    case 2:
                        this.SyncToProgramModule = true;
                        this.SyncToProcDataModule = false;
                        this.SyncToCalibDataModule = false;
                        break;

                    case 3:
                        this.SyncToProgramModule = false;
                        this.SyncToProcDataModule = true;
                        this.SyncToCalibDataModule = false;
                        break;

                    case 4:
                        this.SyncToProgramModule = false;
                        this.SyncToProcDataModule = false;
                        this.SyncToCalibDataModule = true;
                        break;

                    default:
                        this.SyncToProgramModule = false;
                        this.SyncToProcDataModule = false;
                        this.SyncToCalibDataModule = false;
                        break;
                }
            }
        }

        public bool IsProgramManagerData
        {
            get
            {
                // DataType must be non-null because ToLower is called on it. The match ignores
                // case, so "PartData" returns true.
                string ds = this.DataType.ToLower();
                if (ds == "menudata" || ds == "partdata" || ds == "partadv")
                {
                    return true;
                }

                return false;
            }
        }

        public PpGenericDataDescription Clone()
        {
            PpGenericDataDescription Obj = new PpGenericDataDescription();

            Obj.SyncToProgramModule = this.SyncToProgramModule;
            Obj.SyncToProcDataModule = this.SyncToProcDataModule;
            Obj.RapidStorageType = this.RapidStorageType;
            Obj.DataType = this.DataType;
            Obj.DataName = this.DataName;
            Obj.Expression = this.Expression;
            Obj.ArrayLength = this.ArrayLength;
            Obj.ModuleName = this.ModuleName;
            Obj.CanBeModifed = this.CanBeModifed;
            Obj.SyncAsInlineEnabled = this.SyncAsInlineEnabled;
            // SyncAsInline is read as the effective value, so a source with inline syncing
            // disabled gives a clone whose raw flag is false.
            Obj.SyncAsInline = this.SyncAsInline;
            Obj.SyncToCalibDataModule = this.SyncToCalibDataModule;

            return Obj;
        }

        /// <summary>
        /// The effective SyncAsInline value of obj is stored in the raw field, and this object's
        /// SyncAsInlineEnabled keeps its own value.
        /// </summary>
        public void CopyFrom(PpGenericDataDescription obj)
        {
            this.SyncToProgramModule = obj.SyncToProgramModule;
            this.SyncToProcDataModule = obj.SyncToProcDataModule;
            this.RapidStorageType = obj.RapidStorageType;
            this.DataType = obj.DataType;
            this.DataName = obj.DataName;
            this.Expression = obj.Expression;
            this.ArrayLength = obj.ArrayLength;
            this.ModuleName = obj.ModuleName;
            this.CanBeModifed = obj.CanBeModifed;
            this._SyncAsInline = obj.SyncAsInline;
            this.SyncToCalibDataModule = obj.SyncToCalibDataModule;
        }

        public int CompareTo(object obj)
        {
            // Orders items by a culture-sensitive comparison of DataName. A null DataName on this
            // item throws NullReferenceException, while a null name on obj sorts before it. A null
            // obj or one of another type throws ArgumentException.
            if (obj is PpGenericDataDescription)
            {
                PpGenericDataDescription PpGenericDataItem =
                    (PpGenericDataDescription)obj;
                return this.DataName.CompareTo(PpGenericDataItem.DataName);
            }

            throw new ArgumentException("Object is not a PpGenericDataDescription");
        }
    }
}
