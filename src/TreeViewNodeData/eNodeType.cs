namespace ProcessPac.TreeViewNodeData
{
    /// <summary>
    /// Kinds of node in the browser tree. Path procedures store their kind as this number in a
    /// station attribute, with 14 (ProcessPath) for a path without one, so the numbers must not
    /// change.
    /// </summary>
    public enum eNodeType
    {
        Robot = 0,
        Templates = 1,
        ProcessTemplates = 2,
        ProcessTemplate = 3,
        GeometryTemplates = 4,
        GeometryTemplate = 5,
        SearchTemplates = 6,
        SearchTemplate = 7,
        SearchSequence = 8,
        ToolTemplates = 9,
        ToolTemplate = 10,
        PartCycles = 11,
        PartCycle = 12,
        ProcessSection = 13,
        ProcessPath = 14,
        SetupCycles = 15,
        SetupCycle = 16,
        ServiceCycles = 17,
        ServiceCycle = 18
    }
}
