/*
 * Wraps a RobotStudio action instruction description and, for one chosen template, builds a flat
 * table of the description's parameters in group order. Each row carries display text that marks
 * the parameter as required, first optional or alternative optional. The two-argument constructor
 * finds the template by name and builds the table once; the index-based accessors then use it to
 * map a position to a parameter declaration or to the template's argument of the same name. The
 * one-argument constructor leaves both template and table null, so only the attribute methods and
 * IsPathProcedureCall work on such an instance.
 */
using System;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    #region Loacle Class

    /// <summary>
    /// One row of the flat parameter table: ParameterGroupIndex is the position inside its group
    /// and ParameterGroupCount is the size of that group.
    /// </summary>
    public struct InstructionParameterData
    {
        public string ParameterName;
        public string ParameterText;
        public bool Optional;
        public int ParameterGroupCount;
        public int ParameterGroupIndex;

        public InstructionParameterData(string ParameterName, bool Optional, int ParameterGroupCount, int ParameterGroupIndex)
        {
            this.ParameterName = ParameterName;
            this.Optional = Optional;
            this.ParameterGroupCount = ParameterGroupCount;
            this.ParameterGroupIndex = ParameterGroupIndex;

            // The text prefix encodes the parameter's role: an optional parameter first in its
            // group gets a backslash, later optional members of the same group get a bar, and
            // required ones get two spaces. Example: a group holding optional A and B yields "\ A"
            // and "| B", and a required X yields "  X".
            if (this.Optional)
            {
                if (this.ParameterGroupIndex == 0)
                    ParameterText = ("\\ " + this.ParameterName);
                else
                    ParameterText = ("| " + this.ParameterName);
            }
            else
                ParameterText = ("  " + this.ParameterName);
        }
    }

    #endregion

    public class LgActionInstructionDescription
    {
        public RsActionInstructionDescription ActionInstructionDescription;
        public RsInstructionTemplate InstructionTemplate;
        /// <summary>
        /// Null unless the two-argument constructor built it and the template has at least one
        /// argument; its indexes are the flat group-order positions used by InstructionParameter
        /// and InstructionArgument.
        /// </summary>
        public InstructionParameterData[] InstructionParameterDatas;
        const string cKeyExcludeFromRapidNameValidation = "ExcludeFromRapidNameValidation";
        #region "Constructors"

        public LgActionInstructionDescription(RsActionInstructionDescription ActionInstructionDescription)
        {
            this.ActionInstructionDescription = ActionInstructionDescription;
            InstructionTemplate = null;
            InstructionParameterDatas = null;
        }

        public LgActionInstructionDescription(RsActionInstructionDescription ActionInstructionDescription, string TemplateName)
        {
            this.ActionInstructionDescription = ActionInstructionDescription;
            // The template must be found before the table is built, because
            // UpdateInstructionParameterDatas reads its argument count; TemplateName must match
            // one of the description's templates.
            InstructionTemplate = ActionInstructionTemplate(TemplateName);
            InstructionParameterDatas = UpdateInstructionParameterDatas();
        }
        /// <summary>
        /// Resolves a flat table position to the description's parameter declaration with the same
        /// name; it needs the table built and Index within its length.
        /// </summary>
        public RsInstructionParameter InstructionParameter(int Index)
        {
            return ActionInstructionDescription.FindInstructionParameter(InstructionParameterDatas[Index].ParameterName);
        }

        /// <summary>
        /// Looks the template argument up by the parameter name stored at Index, so table order and
        /// argument order need not match.
        /// </summary>
        public RsInstructionArgument InstructionArgument(int Index)
        {
            return InstructionTemplate.InstructionArguments[InstructionParameterDatas[Index].ParameterName];
        }
        #endregion

        #region "Private functions"
        private InstructionParameterData[] UpdateInstructionParameterDatas()
        {
            // The array is sized by the template's argument count but filled by walking every
            // parameter of every group. The total number of declared parameters must not exceed
            // that count, or the write goes out of range; if there are fewer, trailing entries
            // stay default with null names. A template with no arguments yields null rather than
            // an empty array.
            if (InstructionTemplate.InstructionArguments.Count > 0)
            {
                InstructionParameterData[] _InstructionParameterDatas = new InstructionParameterData[InstructionTemplate.InstructionArguments.Count];

                int i_arg = 0;
                for (int groupIndex = 0; groupIndex < ActionInstructionDescription.InstructionParameterGroups.Count; groupIndex++)
                {
                    RsInstructionParameterGroup parameterGroup = ActionInstructionDescription.InstructionParameterGroups[groupIndex];
                    for (int index = 0; index < parameterGroup.InstructionParameters.Count; index++)
                    {
                        RsInstructionParameter ParameterDeclaration = parameterGroup.InstructionParameters[index];
                        _InstructionParameterDatas[i_arg] = new InstructionParameterData(ParameterDeclaration.Name, ParameterDeclaration.Optional,  parameterGroup.InstructionParameters.Count, index);
                        i_arg++;
                    }
                }
                return _InstructionParameterDatas;
            }
            return null;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first matching template or
        /// null.
        /// </summary>
        private RsInstructionTemplate ActionInstructionTemplate(string TemplateName)
        {
            for (int i = 0; i < ActionInstructionDescription.InstructionTemplates.Count; i++)
            {
                if (ActionInstructionDescription.InstructionTemplates[i].Name == TemplateName)
                {
                    return ActionInstructionDescription.InstructionTemplates[i];
                }
            }
            return null;
        }
        #endregion

        #region "Public functions"
        /// <summary>
        /// Removes the Private attribute only when it currently reads 1; the
        /// ExcludeFromRapidNameValidation attribute written by SetPrivateKey is left as it is.
        /// </summary>
        public void RemovePrivateKey()
        {
            if (ppSupport.ObjAttributes.ReadInt(ActionInstructionDescription, "Private") == 1)
            {
                ppSupport.ObjAttributes.Remove(ActionInstructionDescription, "Private");
            }
        }

        /// <summary>
        /// Both marks are stored as integer attributes set to 1 on the description object itself.
        /// </summary>
        public void SetPrivateKey()
        {
            ppSupport.ObjAttributes.WriteInt(ActionInstructionDescription, "Private", 1);
            ppSupport.ObjAttributes.WriteInt(ActionInstructionDescription, cKeyExcludeFromRapidNameValidation, 1);
        }

        public bool IsPathProcedureCall
        {
            get
            {
                try
                {
                    if (ActionInstructionDescription != null)
                    {
                        // True only for a non-null description whose InformationText is exactly
                        // PROC and that has a single template with no arguments; any exception
                        // while reading these properties also gives false.
                        if ((ActionInstructionDescription.InformationText != null)
                            && (ActionInstructionDescription.InformationText == "PROC")
                            && (ActionInstructionDescription.InstructionTemplates.Count == 1)
                            && (ActionInstructionDescription.InstructionTemplates[0].InstructionArguments.Count == 0))
                            return true;
                        else
                            return false;
                    }
                    else
                        return false ;
                }
                catch
                { return false; }
            }
        }

        #endregion

    }
}
