namespace ProcessPac.SimulationLog
{
    /// <summary>
    /// Process role of a move instruction. The values are the instruction type flags stored on the
    /// targets (1 air, 8 approach, 16 depart, 32 process start, 64 process via, 128 process end),
    /// so a PathItem.InstructionType compares with (int)InstructionType.X. Move is a plain air
    /// move, Via a process via point, Process the start of a process section and Weld its end
    /// (where a weld can be extended). SingleProc is a one-instruction process that has no flag of
    /// its own on a target.
    /// </summary>
    public enum InstructionType
    {
        Air = 1,
        Move = 1,
        Approach = 8,
        Depart = 16,
        ProcStart = 32,
        Process = 32,
        ProcVia = 64,
        Via = 64,
        ProcEnd = 128,
        Weld = 128,
        SingleProc = 4
    }
}
