namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// Texts shared by the prescription review pages.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Title of the review pages' error alerts and of the sampling confirmation.
        /// </summary>
        public const string ERR = "错误";
    }
}
