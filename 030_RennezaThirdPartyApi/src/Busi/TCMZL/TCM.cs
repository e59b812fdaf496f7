namespace RenneZa.ThirdParty.Api.Busi.TCMZL
{
    /// <summary>
    /// Fixed values of the TCM system messages.
    /// </summary>
    public static class TCM
    {
        /// <summary>
        /// Type code sent with every pushed user.
        /// </summary>
        public const string TYPECODE = "1";
    }
}
