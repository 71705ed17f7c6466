using System;
using System.Collections.Generic;

namespace ProcessPac.ObjectLogic
{
    #region PpActionInstructionTemplate

    /// <summary>
    /// An action instruction description and one of its templates, as offered for creating action
    /// instructions.
    /// </summary>
    public class PpActionInstructionTemplate : IComparable
    {
        public string DescriptionName;
        public string TemplateName;

        public PpActionInstructionTemplate(string DescriptionName, string TemplateName)
        {
            this.DescriptionName = DescriptionName;
            this.TemplateName = TemplateName;
        }

        /// <summary>
        /// A template named "default" in any letter case shows the instruction name only, others
        /// show "instruction. template".
        /// </summary>
        public override string ToString()
        {
            if (TemplateName.ToLower() == "default")
                return DescriptionName;
            return DescriptionName + ". " + TemplateName;
        }

        public int CompareTo(object obj)
        {
            return string.Compare(ToString(), obj.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
    #endregion PpActionInstructionTemplate

    #region PpActionInstructionTemplates

    /// <summary>
    /// Sort orders by the shown text.
    /// </summary>
    public class PpActionInstructionTemplates : List<PpActionInstructionTemplate>
    {
    }
    #endregion PpActionInstructionTemplates
}
