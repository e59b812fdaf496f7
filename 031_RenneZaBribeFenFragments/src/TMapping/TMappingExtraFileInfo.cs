namespace RenneZa.BribeFen.Fragments.TMapping
{
    /// <summary>
    /// The spreadsheet that fills one lookup list of the mapping editor: Key is the list's name,
    /// Value the file path, HeaderRow and StartRow are 1-based sheet rows (header, first data row)
    /// and ColumnCount the number of columns read from the first sheet.
    /// </summary>
    public class TMappingExtraFileInfo
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public int HeaderRow { get; set; }

        public int StartRow { get; set; }

        public int ColumnCount { get; set; }
    }
}
