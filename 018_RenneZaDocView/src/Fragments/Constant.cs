namespace RenneZa.DocView.Fragments
{
    /// <summary>Fixed texts and keys of the document pages.</summary>
    public static class Constant
    {
        /// <summary>Title of the pages' message boxes.</summary>
        public const string AlertTitle = "提示";

        /// <summary>Data format of a template dragged from the template list.</summary>
        public const string GRID_DRAG_KEY = "RenneZa.DocView.DocTemplate";
    }
}
