/*
 * Describes one argument of an instruction: its parameter metadata, its current and initial value,
 * and whether it may be modified. The constructor resolves BaseDataType through the global alias
 * table. It then sets ModifyEnabled to true for action instructions, or takes it from
 * pvCheckIfModifyEnable, which decides by instruction group, data type and point type.
 * ParameterText and ToolTipText render the argument with markers for optional arguments and their
 * groups. Shared string constants name data types and parameters.
 */
using System;

using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;

using ProcessPac.ppSupport;

namespace ProcessPac.ppSupport
{
    public class PpInstructionArgumentData
    {
        /// <summary>
        /// These are lower-case type names. pvCheckIfModifyEnable compares a lower-cased DataType
        /// against literals equal to three of them.
        /// </summary>
        public const string TypeSwitch = "switch";
        public const string TypeJointTarget = "jointtarget";
        public const string TypeRobTarget = "robtarget";
        public const string TypeWObjData = "wobjdata";
        public const string TypeToolData = "tooldata";
        public const string TypeTasks = "tasks";
        public const string TypeSyncIdent = "syncident";
        public const string TypeSpeedData = "speeddata";
        public const string TypeZoneData = "zonedata";
        public const string TypeNum = "num";
        public const string TypeString = "string";
        public const string TypeIdentNo = "identno";
        public const string TypePose = "pose";
        public const string TypePos = "pos";
        public const string TypeWeldData = "welddata";
        public const string TypeWeaveData = "weavedata";
        public const string TypeTrackData = "trackdata";
        public const string TypeSeamData = "seamdata";
        public const string TypeMenuData = "menudata";
        public const string TypePartData = "partdata";
        public const string TypeAdvPartData = "partadv";

        public const string ParNameWire = "Wire";
        public const string ParNameSeamName = "SeamName";


        public const string ParNameTool = "Tool";
        public const string ParNameWobj = "Wobj";
        public const string ParNameDispFrame = "DispFrame";
        public const string ParNameRefFrame = "RefFrame";
        public const string ParNameRefVectX = "RefVectX";
        public const string ParNameRefVectY = "RefVectY";
        public const string ParNameRefVectZ = "RefVectZ";

        public const string ParNameToPoint = "ToPoint";
        public const string ParNameCircPoint = "CirPoint";

        public const string ParNameID = "ID";
        public const string ParNameSpeed = "Speed";
        public const string ParNameZone = "Zone";

        public const string ParNameSearchName = "SearchName";
        public const string ParNameMeasureName = "MeasureName";

        public const string ParNameSchSpeed = "SchSpeed";
        public const string ParNameSetupRadius = "SetupRadius";
        public const string ParNameNomWidth = "NomWidth";
        public const string ParNameInitSchL = "InitSchL";

        /// <summary>
        /// Fields are public and set in the constructor. Value, Enabled and Modified can be changed
        /// afterwards by any holder.
        /// </summary>
        public int ArgumentIndex;
        public string ParameterName;
        public string DataType;
        public bool Optional;
        public bool IsDataReferenced;
        public ParameterAccessMode AccessMode;
        public int Dimensions;
        public int ParameterGroupCount;
        public int ParameterGroupIndex;
        public bool Enabled;
        public string Value;
        /// <summary>
        /// Receives the same string as Value at construction.
        /// </summary>
        public string InitValue;
        public bool ModifyEnabled;
        /// <summary>
        /// Equals DataType when the alias table has no base type for it.
        /// </summary>
        public string BaseDataType;
        /// <summary>
        /// Starts false. Nothing in this class sets it to true.
        /// </summary>
        public bool Modified;
        public RsPointType PointType;
        /// <summary>
        /// Holds an eInstructionGroupType value cast to int. pvCheckIfModifyEnable switches on it.
        /// </summary>
        public int InstructionType;


        public PpInstructionArgumentData(int InstructionType,
                                            bool IsActionInstruction,
                                            int ArgumentIndex,
                                            string ParameterName,
                                            string DataType,
                                            bool Optional,
                                            bool SyncReferencedData,
                                            ParameterAccessMode AccessMode,
                                            int Dimensions,
                                            int ParameterGroupCount,
                                            int ParameterGroupIndex,
                                            bool Enabled,
                                            string Value,
                                            RsPointType PointType)
        {

            this.InstructionType = InstructionType;
            this.ArgumentIndex = ArgumentIndex;
            this.ParameterName = ParameterName;
            this.DataType = DataType;
            // AppSettings.Global.AliasDataTypes must exist before any argument is built, or this
            // line throws. The lookup ignores case.
            this.BaseDataType = AppSettings.Global.AliasDataTypes.GetBaseDataType(DataType);
            this.Optional = Optional;
            this.IsDataReferenced = SyncReferencedData;
            this.AccessMode = AccessMode;
            this.Dimensions = Dimensions;
            this.ParameterGroupCount = ParameterGroupCount;
            this.ParameterGroupIndex = ParameterGroupIndex;
            this.Enabled = Enabled;
            this.Value = Value;
            this.InitValue = Value;
            this.PointType = PointType;



            // Action instructions skip the type rules entirely. Every other instruction defers to
            // pvCheckIfModifyEnable.
            if(IsActionInstruction)
                this.ModifyEnabled = true;
            else
                this.ModifyEnabled = pvCheckIfModifyEnable(this.InstructionType, this.DataType, this.PointType);

            this.Modified = false;

        }





        /// <summary>
        /// An optional argument with group index 0 gets a "\ " prefix. Later members of the same
        /// optional group get "| ". Example: an optional Tool at index 0 gives "\ Tool", and at
        /// index 1 gives "| Tool". A required argument shows its bare name.
        /// </summary>
        public string ParameterText
        {
            get
            {
                if (Optional && ParameterGroupIndex == 0)
                    return "\\ " + ParameterName;
                else if (Optional)
                    return "| " + ParameterName;
                else
                    return ParameterName;
            }
        }

        /// <summary>
        /// Access modes other than the three checked here add no keyword. Example: a required
        /// Persistent tooldata named Tool gives "PERS tooldata  Tool". The optional-prefix rules
        /// match ParameterText.
        /// </summary>
        public string ToolTipText
        {
            get
            {

                string AccessType = string.Empty;

                if (AccessMode == ParameterAccessMode.Persistent)
                    AccessType = "PERS ";
                else if (AccessMode == ParameterAccessMode.ByReference)
                    AccessType = "INOUT ";
                else if (AccessMode == ParameterAccessMode.Input)
                    AccessType = "VAR ";


                if (Optional && ParameterGroupIndex == 0)
                    return "\\ " + AccessType + DataType + "  " + ParameterName;
                else if (Optional)
                    return "| " + AccessType + DataType + "  " + ParameterName;
                else
                    return AccessType + DataType + "  " + ParameterName;
            }
        }


        /// <summary>
        /// robtarget is modifiable for Move and SingleProc. For Update and every other group, it is
        /// modifiable only when PointType is Cartesian. jointtarget is modifiable only for Move.
        /// wobjdata never is. Every other type is always modifiable. A null DataType throws.
        /// </summary>
        private static bool pvCheckIfModifyEnable(int InstructionType, string DataType, RsPointType PointType)
        {

            switch (DataType.ToLower())
            {
                case "robtarget":
                    switch (InstructionType)
                    {
                        case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Update:
                            if (PointType != RsPointType.Cartesian)
                                return false;
                            // A Cartesian Update leaves the inner switch here and reaches the
                            // return true after it.
                            break;

                        case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Move:
                        case (int)ProcessPac.InstructionCollection.eInstructionGroupType.SingleProc:
                            return true;

                        default:
                            if (PointType != RsPointType.Cartesian)
                                return false;

                            return true;
                    }

                    return true;

                case "jointtarget":

                    switch (InstructionType)
                    {
                        case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Move:
                            return true;

                        default:
                            return false;
                    }

                case "wobjdata": return false;

                default:
                    return true;
            }
        }



    }



}
