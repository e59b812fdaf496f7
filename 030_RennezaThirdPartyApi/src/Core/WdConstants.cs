namespace RenneZa.ThirdParty.Api.Core
{
    /// <summary>
    /// Format names for request and response data: JSON or XML.
    /// </summary>
    public class WdConstants
    {
        /// <summary>
        /// JSON格式数据
        /// </summary>
        public const string FORMAT_JSON = "json";

        /// <summary>
        /// XML格式数据
        /// </summary>
        public const string FORMAT_XML = "xml";
    }
}
