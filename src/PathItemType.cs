namespace ProcessPac
{
    /// <summary>
    /// Values of PathItem.ItemType, an int: 1 a move to a robtarget, 2 a move to a joint
    /// target, 4 a procedure call.
    /// </summary>
    public static class PathItemType
    {
        public const int Cartesian = 1;
        public const int Robtarget = Cartesian;
        public const int Joint = 2;
        public const int ProcedureCall = 4;
    }
}
