namespace ProcessPac.GenericData
{
    /// <summary>
    /// Atomic RAPID types a record component can have in the data editor.
    /// </summary>
    public enum DataType
    {
        NUM,
        BOOL,
        STRING
    }
}
