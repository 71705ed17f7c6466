namespace ProcessPac
{
    /// <summary>
    /// The kinds of button UIHelper.DefineButton sets up (text, size, anchor and click handler).
    /// </summary>
    public enum eInterfaceButtonType
    {
        OK,
        Apply,
        Cancel,
        Close,
        Add,
        Modify,
        Invert,
        Present,
        Nail,
        SyncToStation
    }
}
