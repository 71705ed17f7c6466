/*
 * Wraps a RobotStudio instruction template and answers questions about its arguments by matching
 * the template to an instruction description of the task that owns it. WireArgumentOn and
 * HasArgument both resolve that description through GetMoveInstructionDescription, and both report
 * false when no move description is found.
 */
using System;

using ABB.Robotics.RobotStudio.Stations;

using ProcessPac;

namespace ProcessPac.ObjectLogic
{
    public class LgInstructionTemplate
    {
        public RsInstructionTemplate InstructionTemplate;

        public LgInstructionTemplate(RsInstructionTemplate InstructionTemplate)
        {
            this.InstructionTemplate = InstructionTemplate;
        }

        /// <summary>
        /// True only when all three hold: a move description exists, it declares a "Wire"
        /// parameter, and the template itself carries a "Wire" argument with Enabled set.
        /// </summary>
        public bool WireArgumentOn
        {
            get
            {
                RsMoveInstructionDescription MoveInstructionDescription = this.GetMoveInstructionDescription();
                if (MoveInstructionDescription == null)
                {
                    return false;
                }
                else if (MoveInstructionDescription.FindInstructionParameter("Wire") == null)
                {
                    return false;
                }
                RsInstructionArgument WireArg = this.GetInstructionArgument("Wire");
                return (WireArg != null && WireArg.Enabled == true);
            }
        }

        /// <summary>
        /// Checks only the description's parameter list. A name can return true even when the
        /// template holds no argument by that name.
        /// </summary>
        public bool HasArgument(String ArgumentName)
        {
            RsMoveInstructionDescription MoveInstructionDescription = this.GetMoveInstructionDescription();
            if (MoveInstructionDescription == null)
            {
                return false;
            }
            else if (MoveInstructionDescription.FindInstructionParameter(ArgumentName) == null)
            {
                return false;
            }

            return true;
        }

        private RsInstructionArgument GetInstructionArgument(string ArgumentName)
        {
            if (this.InstructionTemplate.InstructionArguments.Contains(ArgumentName))
            {
                return this.InstructionTemplate.InstructionArguments[ArgumentName];
            }

            return null;
        }

        /// <summary>
        /// Climbs three Parent levels to reach the task and looks the description up by the
        /// template's name. Any exception from the cast or the lookup is swallowed and gives null,
        /// as does a description that is not a move instruction.
        /// </summary>
        private RsMoveInstructionDescription GetMoveInstructionDescription()
        {
            try
            {
                object o1 = ((RsTask)this.InstructionTemplate.Parent.Parent.Parent).InstructionDescriptions[this.InstructionTemplate.Name];
                if (o1 is RsMoveInstructionDescription)
                {
                    return (RsMoveInstructionDescription)o1;
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
