using System;
using System.Collections.Generic;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ObjectLogic
{
    #region PpSearchTemplate

    /// <summary>
    /// One process template of a search definition, with the instruction template it uses.
    /// </summary>
    public class PpSearchTemplate
    {
        public string Name;
        public LgInstructionTemplate InstructionTemplate;
        public MotionType MotionType;
        public int SearchInstructionType;

        public PpSearchTemplate(string Name, LgInstructionTemplate InstructionTemplate, MotionType MotionType, int SearchInstructionType)
        {
            this.Name = Name;
            this.InstructionTemplate = InstructionTemplate;
            this.MotionType = MotionType;
            this.SearchInstructionType = SearchInstructionType;
        }

        public override string ToString()
        {
            return Name;
        }
    }
    #endregion PpSearchTemplate

    #region PpSearchSequence

    /// <summary>
    /// A search process definition and its templates, in definition order. HasResultArgument
    /// tells whether the searches write a result variable.
    /// </summary>
    public class PpSearchSequence
    {
        public string Name;
        public int SearchInstructionType;
        public bool HasResultArgument = false;
        public List<PpSearchTemplate> Templates = new List<PpSearchTemplate>();

        public PpSearchSequence(string Name, int SearchInstructionType)
        {
            this.Name = Name;
            this.SearchInstructionType = SearchInstructionType;
        }

        public override string ToString()
        {
            return Name;
        }
    }
    #endregion PpSearchSequence
}
