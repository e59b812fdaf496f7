/*
 * Holds the parameter names that the client signs and posts, and the result code "S0000" that
 * marks success.
 */
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Util
{
    public class MEBConstants
    {
        public const string APP_ID = "appid";
        public const string DATA = "data";
        public const string NOISE = "noise";
        public const string VERSION = "version";
        public const string SIGN = "sign";

        public const string SUCCESS_CODE = "S0000";
    }
}
