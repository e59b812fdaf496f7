namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Command parameters the pages tell apart.
    /// </summary>
    public static class AppEvent
    {
        /// <summary>
        /// The whole-list form of a command (KuCunFenXiFragment.OnCommandReset: reset every listed row
        /// instead of the selected one).
        /// </summary>
        public const string EXPORT = "EXPORT";
    }
}
