namespace ProcessPac.GenericData
{
    /// <summary>
    /// One choice in a value list: Value is the RAPID text stored in the expression, Text is what
    /// the list shows (the value itself when no text is given).
    /// </summary>
    public class PpRapidDataSelectionItem
    {
        public string Value = string.Empty;
        public string Text = string.Empty;

        public PpRapidDataSelectionItem() { }

        public PpRapidDataSelectionItem(string Value, string Text)
        {
            this.Value = Value;
            this.Text = Text;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Text) ? Value : Text;
        }
    }
}
