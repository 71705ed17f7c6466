using ProcessPac.ObjectLogic;

namespace ProcessPac.InstTemplates
{
    /// <summary>
    /// Instruction types of motion instructions offered in the process editor. An entry made
    /// without a type keeps the enum default, None.
    /// </summary>
    public static class PpMotionInstructionType
    {
        public const LgTarget.e_InstructionType None = (LgTarget.e_InstructionType)0;
    }
}
