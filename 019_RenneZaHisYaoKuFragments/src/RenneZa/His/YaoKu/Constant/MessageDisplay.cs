namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Texts the pages show in their message bar.
    /// </summary>
    public static class MessageDisplay
    {
        /// <summary>
        /// Shown by commands whose action is not there yet (the same text PanDianMingXiFragment shows).
        /// </summary>
        public const string ActionUnderDevelop = "开发中";
    }
}
