namespace ProcessPac.ppSupport
{
    /// <summary>
    /// Kinds of action instruction. The numbers are kept apart from the motion group flags
    /// (InstructionCollection.eInstructionGroupType, 1 to 256) that share the same int.
    /// </summary>
    public enum PpInstructionTypes
    {
        RapidInstruction = 1000,
        WaitSyncTask = 1001,
        SyncMoveOn = 1002,
        SyncMoveOff = 1003,
        RecoveryPosSet = 1004,
        RecoveryPosReset = 1005,
        ActUnit = 1006,
        DeactUnit = 1007
    }
}
