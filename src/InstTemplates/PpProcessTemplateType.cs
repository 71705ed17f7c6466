namespace ProcessPac.InstTemplates
{
    /// <summary>
    /// The definitions of a process template, numbered as the instruction type flags of the
    /// targets they make (LgTarget.e_InstructionType).
    /// </summary>
    public enum PpProcessTemplateType
    {
        AirDefinition = 1,
        ApproachDefinition = 8,
        DepartDefinition = 16,
        ProcStartDefinition = 32,
        ProcViaDefinition = 64,
        ProcEndDefinition = 128
    }
}
