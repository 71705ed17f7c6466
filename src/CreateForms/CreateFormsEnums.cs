namespace ProcessPac.CreateForms
{
    /// <summary>
    /// Where an imported path section is placed; the numbers are the reference types written
    /// in exported files (PpPathFile.eReferenceType: World 0, mechanism base 1, UCS 2, work
    /// object 3, first process start 4), which an import places by picked points.
    /// </summary>
    public enum eReferenceCoordinateType
    {
        World = 0,
        MechanismBase = 1,
        UCS = 2,
        CurrentActiveWorkObject = 3,
        ManualInput = 4
    }

    /// <summary>
    /// What a position input picks (PosInputData selection): 0 a face normal, as the other
    /// forms pass it, or the start or end point of a segment.
    /// </summary>
    public enum eGeometryFunction
    {
        Normal = 0,
        SegmentStart = 4,
        SegmentEnd = 5
    }

    /// <summary>
    /// How a position input builds its reference system (PosInput.InitControl): from three
    /// picked points.
    /// </summary>
    public enum eFunctionRefSystem
    {
        UseThreePoints = 4
    }
}
