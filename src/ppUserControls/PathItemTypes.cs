namespace ProcessPac.ppUserControls
{
    // PathItem.ItemType and PathItem.InstructionType are ints; the classes below name their values
    // as int constants, so the path view compares and switches on them directly.
    //
    // ItemType (bit values): 1 move to a robtarget, 2 move to a joint target, 4 path divider (the
    // head of a path, standing for its procedure), 8 action instruction, 16 WaitSyncTask,
    // 32 procedure call, 64 SyncMoveOn, 128 SyncMoveOff, 256 ActUnit, 512 DeactUnit.
    //
    // InstructionType of a move: the instruction type flag of its target, 1 air, 2 air with via
    // point, 8 approach, 16 depart, 32 process start, 64 process via, 128 process end; 0 for items
    // that are no move.

    /// <summary>
    /// ItemType values as seen by the item info panel.
    /// </summary>
    public static class ItemType
    {
        public const int Target = 1;
        public const int JointTarget = 2;
        public const int EndPoint = 4;
    }

    /// <summary>
    /// ItemType of an item with a robtarget.
    /// </summary>
    public static class LgItemType
    {
        public const int Target = 1;
    }

    /// <summary>
    /// ItemType values used by the import of a path section: a robtarget item, or the path's
    /// head (the tag of the path) when inserting at the top.
    /// </summary>
    public static class eItemType
    {
        public const int Target = 1;
        public const int Tag = 4;
    }

    /// <summary>
    /// ItemType of the head item of a path: inserting there puts the new instruction first.
    /// </summary>
    public static class ePathViewItemType
    {
        public const int InstructionListFirst = 4;
    }

    /// <summary>
    /// Instruction type flags of a move, by the names the path list uses: MoveL an air move,
    /// Search the approach, Proc the process start, SyncMoveStart a process via, MoveC the process
    /// end, MoveBlend the depart and SyncMoveEnd an air move with a via point.
    /// </summary>
    public static class PathInst
    {
        public const int pitTypeMoveL = 1;
        public const int pitTypeSyncMoveEnd = 2;
        public const int pitTypeSearch = 8;
        public const int pitTypeMoveBlend = 16;
        public const int pitTypeProc = 32;
        public const int pitTypeSyncMoveStart = 64;
        public const int pitTypeMoveC = 128;
    }

    /// <summary>
    /// Process start and end flags of a move; Any (0) as a start index means the whole list.
    /// </summary>
    public static class MoveType
    {
        public const int Any = 0;
        public const int eStartProcess = 32;
        public const int eEndProcess = 128;
    }

    /// <summary>
    /// Instruction type flags of a move as the path operations name them: Move an air move, MoveC
    /// an air move with a via point, AbsJ the process start and MoveAbsJ the process end (the items
    /// that carry an approach or depart point).
    /// </summary>
    public enum MoveToType
    {
        Move = 1,
        MoveC = 2,
        AbsJ = 32,
        MoveAbsJ = 128
    }

    /// <summary>
    /// Instruction types of moves whose targets keep their external axes; neither is a flag that a
    /// target of this add-in carries.
    /// </summary>
    public static class CNRobotInstructionType
    {
        public static class Path
        {
            public const int Circle = 512;
            public const int Spline = 1024;
        }
    }
}
