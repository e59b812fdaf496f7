namespace RenneZa.Common
{
    /// <summary>
    /// Route prefixes of the API services.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// Prefix of the His service routes ("/" + "/api/His/..."); the client trims the leading slashes.
        /// </summary>
        public const string Const_Api_Services_His = "/";
    }
}
