using Renneza.Service.Client;
using RenneZa.Common.Util;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 请求数据加密: a text sent inside a request body, DES-encrypted with the key the server handed for encrypted requests.
    /// </summary>
    public static class HisSecurityCryptoUtil
    {
        public static string EncryptString(string text)
        {
            return DeEncryption.EncryptDes(text, ServiceRequestV2.SessionEncryptKey);
        }
    }
}
