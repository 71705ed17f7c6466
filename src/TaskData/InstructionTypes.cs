namespace ProcessPac.TaskData
{
    /// <summary>
    /// The six segments of a weld process, numbered as the instruction type flags of targets
    /// (LgTarget.e_InstructionType); process definitions are named "&lt;process&gt;_0" to
    /// "&lt;process&gt;_5" after the number in each name.
    /// </summary>
    public enum InstructionTypes
    {
        ARCMO_0_AIR = 1,
        ARCMO_1_Approach = 8,
        ARCMO_5_DEPART = 16,
        ARCMO_2_PROC_START = 32,
        ARCMO_3_PROC_VIA = 64,
        ARCMO_4_PROC_END = 128
    }
}
