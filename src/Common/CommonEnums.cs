namespace ProcessPac.Common
{
    /// <summary>
    /// Undo requests sent with PathViewEventData.Action; the numbers match
    /// PathViewEventData.eAction (Start 0, End 1).
    /// </summary>
    public enum eUndoAction
    {
        StartUndo = 0,
        EndUndo = 1
    }

    /// <summary>
    /// Menus a path list asks for with PathItemEventData.Action; the numbers match
    /// ItemListView.e_ItemClickAction (ConnectorMenu 7, ClosePath 8).
    /// </summary>
    public enum eMenuAction
    {
        AddAppDepOffset = 7,
        CloseView = 8
    }
}
