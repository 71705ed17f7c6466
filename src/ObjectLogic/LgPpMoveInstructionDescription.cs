using System;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Wraps a move instruction description for what the add-in asks of it beyond the host's
    /// properties.
    /// </summary>
    public class LgPpMoveInstructionDescription
    {
        public RsMoveInstructionDescription MoveInstructionDescription;

        public LgPpMoveInstructionDescription(RsMoveInstructionDescription MoveInstructionDescription)
        {
            this.MoveInstructionDescription = MoveInstructionDescription;
        }

        /// <summary>
        /// -1 for an ordinary move; a search instruction, one that takes a search name, gives 1
        /// (the type its targets are created with, where 0 means no search).
        /// </summary>
        public int SearchType
        {
            get
            {
                if (MoveInstructionDescription == null)
                    return -1;
                if (MoveInstructionDescription.FindInstructionParameter(PpInstructionArgumentData.ParNameSearchName) == null)
                    return -1;
                return 1;
            }
        }
    }
}
