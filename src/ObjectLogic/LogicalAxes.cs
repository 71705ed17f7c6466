namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Logical axis numbers of mechanical unit joints: 7 to 12 are the external axes a to f of a
    /// robtarget, NoAxis a joint without a logical axis.
    /// </summary>
    public enum LogicalAxes
    {
        NoAxis = 0,
        A = 7,
        B = 8,
        C = 9,
        D = 10,
        E = 11,
        F = 12
    }
}
