namespace ProcessPac
{
    /// <summary>
    /// Holds the instruction groups. They are flags with the same numbers as the targets'
    /// instruction types (Air 1, Search 2, SingleProc 4, Approach 8, Depart 16, ProcStart 32,
    /// ProcVia 64, ProcEnd 128), so a target's type is compared with them directly.
    /// </summary>
    public class InstructionCollection
    {
        public enum eInstructionGroupType
        {
            Move = 1,
            Search = 2,
            SingleProc = 4,
            Approach = 8,
            Depart = 16,
            StartProcess = 32,
            Process = 64,
            EndProcess = 128,
            /// <summary>
            /// Arguments of instruction templates being updated, not of a path instruction.
            /// </summary>
            Update = 256
        }
    }
}
