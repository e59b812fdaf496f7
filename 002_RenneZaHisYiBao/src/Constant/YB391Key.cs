namespace RenneZa.His.YiBao.Constant
{
    /// <summary>
    /// Keys of the insurer's 3.9.1 interface.
    /// </summary>
    public static class YB391Key
    {
        /// <summary>
        /// The cost categories (comma list, matched whole) sent to the insurer as diagnosis/treatment items.
        /// </summary>
        public const string DIAG_CATEGORY = "5,6";
    }
}
