namespace RenneZa.ThirdParty.Api.Constant
{
    /// <summary>
    /// Data formats a client exchanges with its service.
    /// </summary>
    public static class BelviVexFormat
    {
        public const string JSON = Core.WdConstants.FORMAT_JSON;

        public const string XML = Core.WdConstants.FORMAT_XML;
    }

    /// <summary>
    /// Result codes the clients set themselves.
    /// </summary>
    public static class EltaLiaErrorCode
    {
        /// <summary>
        /// The call failed on this side (connection, query or parse) or the service reported an
        /// unknown error; the reply then holds an error message instead of data.
        /// </summary>
        public const string UNKNOW_ERROR = "-1";
    }
}
