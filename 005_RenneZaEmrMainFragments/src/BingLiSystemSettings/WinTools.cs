namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// Window helpers of the record settings pages: the caption their alerts carry.
    /// </summary>
    public static class WinTools
    {
        /// <summary>
        /// Caption of the settings pages' alert boxes (the same as WdWinUtils.Alert's default title).
        /// </summary>
        public const string MSG_CAPTION = "操作提示";
    }
}
