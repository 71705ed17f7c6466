namespace ProcessPac.PathViews
{
    /// <summary>
    /// What a page (UCBase) of the path view does; the path view hides create pages on their own.
    /// </summary>
    public enum eUserControlType
    {
        None,
        CreateTarget,
        CreateInstruction,
        EditTarget,
        EditInstruction,
        EditTemplate,
        ShowInfo
    }

    /// <summary>
    /// What made the path view's tool window show or hide.
    /// </summary>
    public enum eToolWindowShownHiddenOperator
    {
        Others,
        TabChange,
        CreateCancelButton
    }

    /// <summary>
    /// Kinds of path file the path view imports, as the file's FileType: 1 a process section,
    /// 2 a section exported from the path view.
    /// </summary>
    public enum EPpProcFileType
    {
        Section = 1,
        File = 2
    }

    /// <summary>
    /// PathItem.ItemType of a move to a robtarget (1) and of a move to a joint target (2).
    /// </summary>
    public enum eItemTypePathView
    {
        RobTarget = 1,
        JointTarget = 2
    }
}
