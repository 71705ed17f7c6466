namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Program data whose module for the synchronization is chosen by a setting stored on the data:
    /// 1 defined module, 2 program module, 3 process data module, 4 calibration data module (see
    /// LgGenericDataDeclaration.eSyncToModuleSetting).
    /// </summary>
    public interface IHasSyncToModuleSetting
    {
        int SyncToModuleSetting { get; set; }
    }
}
