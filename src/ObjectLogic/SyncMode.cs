namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Module a data declaration is synchronized to, with the values of the sync-to-module setting
    /// (LgGenericDataDeclaration.eSyncToModuleSetting): the module of the path (program module) or
    /// the process data module.
    /// </summary>
    public enum SyncMode
    {
        LocalModule = 2,
        ProcessDataModule = 3
    }
}
