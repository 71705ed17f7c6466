using System;
using System.Collections.Generic;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ppSupport
{
    /// <summary>
    /// Class containing static different RsAttributes used in different objects. 
    /// </summary>
    public class ObjAttributes
    {
        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyPrivate = "Private";

        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyAttrValueLMC = "LMC";

        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyAttrValueLMA = "LMA";

        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyAttrValueLMD = "LMD";

        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyAttrValueLML = "LML";

        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyAttrValueLMR = "LMR";

        /// <summary>
        /// Key used while publishing values to a .pub file.
        /// </summary>
        public const string cKeyAttrValueLMS = "LMS";

        /// <summary>
        /// Returns true if the RsGenericDataDeclaration has a boolean attribute with the type name "Private" and this attribute equals true.
        /// </summary>
        /// <param name="gd"> Argument: RsGenericDataDeclaration</param>
        public static bool RsGenericDataDeclarationIsPrivate(RsGenericDataDeclaration gd)
        {
            bool isPrivate = gd.Attributes.ReadBool(cKeyPrivate);
            return isPrivate;
        }

        /// <summary>
        /// Returns true if the RsInstructionTemplate has a boolean attribute with the type name "Private" and this attribute equals true.
        /// </summary>
        /// <param name="instTempl">Instruction template</param>
        public static bool RsInstructionTemplateIsPrivate(RsInstructionTemplate instTempl)
        {
            bool isPrivate = instTempl.Attributes.ReadBool(cKeyPrivate);
            return isPrivate;
        }

        /// <summary>
        /// Returns true if the RsProcessTemplate has a boolean attribute with the type name "Private" and this attribute equals true.
        /// </summary>
        /// <param name="procTempl">Process template</param>
        public static bool RsProcessTemplateIsPrivate(RsProcessTemplate procTempl)
        {
            // A template is private if it is marked itself or if its parent definition carries a
            // true private attribute.
            bool isPrivate = procTempl.Attributes.ReadBool(cKeyPrivate);

            //If the parent RsProcessDefinition is private, the RsProcessTemplate is considered private also.
            ProjectObject po = procTempl.Parent;
            if (!isPrivate && po is RsProcessDefinition)
            {
                RsProcessDefinition pd = (RsProcessDefinition)po;
                if (pd.Attributes.ContainsAttribute(cKeyPrivate) == true &&
                    pd.Attributes.ReadBool(cKeyPrivate) == true)
                {
                    isPrivate = true;
                }
            }

            return isPrivate;
        }

        /// <summary>
        /// Returns true if the RsProcessDefinition has a boolean attribute with the type name "Private" and this attribute equals true.
        /// </summary>
        /// <param name="procDef">Process definition</param>
        public static bool RsProcessDefinitionIsPrivate(RsProcessDefinition procDef)
        {
            bool isPrivate = procDef.Attributes.ReadBool(cKeyPrivate);
            return isPrivate;
        }

        /// <summary>
        /// Returns true if the RsGenericDataDeclaration is a string, num or bool.
        /// </summary>
        /// <param name="genDataDecl">Generic data declaration</param>

        public static bool IsGenericDataModifyable(RsGenericDataDeclaration genDataDecl)
        {
            if (RobotStudioType.RsGenericDataDeclarationIsString(genDataDecl) == true)
            {
                return true;
            }
            else if (RobotStudioType.RsGenericDataDeclarationIsNum(genDataDecl) == true)
            {
                return true;
            }
            else if (RobotStudioType.RsGenericDataDeclarationIsBool(genDataDecl) == true)
            {
                return true;
            }
            return false;
        }

        // Read: ReadInt
        public static int ReadInt(ProjectObject Object, string Key)
        {
            if (Object == null)
            {
                return int.MinValue;
            }

            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                return int.MinValue;
            }

            return Object.Attributes.ReadInt(Key);
        }
        // Read: ReadString
        public static string ReadString(ProjectObject Object, string Key)
        {
            if (Object == null)
            {
                return string.Empty;
            }

            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                return string.Empty;
            }

            return Object.Attributes.ReadString(Key);
        }

        // Read: ReadInt, ReadString and ReadBool with the value to give when the key is missing
        public static int ReadInt(ProjectObject Object, string Key, int DefaultValue)
        {
            if (Object == null || Object.Attributes.ContainsAttribute(Key) == false)
            {
                return DefaultValue;
            }

            return Object.Attributes.ReadInt(Key);
        }

        public static string ReadString(ProjectObject Object, string Key, string DefaultValue)
        {
            if (Object == null || Object.Attributes.ContainsAttribute(Key) == false)
            {
                return DefaultValue;
            }

            return Object.Attributes.ReadString(Key);
        }

        public static bool ReadBool(ProjectObject Object, string Key)
        {
            return ReadBool(Object, Key, false);
        }

        public static bool ReadBool(ProjectObject Object, string Key, bool DefaultValue)
        {
            if (Object == null || Object.Attributes.ContainsAttribute(Key) == false)
            {
                return DefaultValue;
            }

            return Object.Attributes.ReadBool(Key);
        }

        // read: ReadOfDataTypeAsString   
        public static string ReadOfDataTypeAsString(ProjectObject Object, string Key)
        {
            if (Object == null)
            {
                return string.Empty;
            }

            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                return string.Empty;
            }
            return Object.Attributes.ReadOfDataTypeAsString(Key);
        }

        // Write: WriteInt
        public static void WriteInt(ProjectObject Object, string Key, int Value)
        {
            // WriteInt and the other writers need a non-null object. A missing key is added as a
            // new attribute, and an existing one is overwritten.
            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                Object.Attributes.Add(Key, Value, false);
                return;
            }

            Object.Attributes.WriteInt(Key, Value);
        }

        // Write: WriteString
        public static void WriteString(ProjectObject Object, string Key, string Value)
        {
            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                Object.Attributes.Add(Key, Value, false);
                return;
            }

            Object.Attributes.WriteString(Key, Value);
        }
        // Write: WriteBool
        public static void WriteBool(ProjectObject Object, string Key, Boolean Value)
        {
            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                Object.Attributes.Add(Key, Value, false);
                return;
            }

            Object.Attributes.WriteBool(Key, Value);
        }

        // Write: WriteOfDataTypeAsString
        public static void WriteOfDataTypeAsString(ProjectObject Object, string Key, string DataType, string Value)
        {
            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                Object.Attributes.Add(Key, Value, DataType, false);
                return;
            }

            Object.Attributes.WriteOfDataTypeAsString(Key, DataType, Value);
        }

        // Write: WriteDouble
        public static void WriteDouble(ProjectObject Object, string Key, double Value)
        {
            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                Object.Attributes.Add(Key, Value, false);
                return;
            }

            Object.Attributes.WriteDouble(Key, Value);
        }

        /// <summary>
        /// Removing a key that does not exist does nothing.
        /// </summary>
        public static void Remove(ProjectObject Object, string Key)
        {
            if (Object.Attributes.ContainsAttribute(Key) == false)
            {
                return;
            }

            Object.Attributes.Remove(Key, false);
        }
    }
}
