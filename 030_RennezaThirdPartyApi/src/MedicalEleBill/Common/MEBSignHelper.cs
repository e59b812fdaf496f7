/*
 * Builds the request signature by concatenating the appid, data and version values, then the key,
 * then the noise value. It hashes the UTF-8 bytes with MD5 and returns the digest as 32 lowercase
 * hex characters; all four parameter entries must be present before the call.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using RenneZa.ThirdParty.Api.MedicalEleBill.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Common
{
    public class MEBSignHelper
    {
        public static string SignWdMEBRequest(IDictionary<string, string> parameters, string key)
        {
            var content = new StringBuilder($"{parameters[MEBConstants.APP_ID]}{parameters[MEBConstants.DATA]}{parameters[MEBConstants.VERSION]}").Append(key).Append(parameters[MEBConstants.NOISE]).ToString();
            var paraBytes = Encoding.UTF8.GetBytes(content);
            var hashA = MD5.Create().ComputeHash(paraBytes);

            StringBuilder sign = new StringBuilder();
            for (int i = 0; i < hashA.Length; i++)
            {
                // Format "x" drops leading zeros, so byte 0x0A gives "a" and is padded to "0a";
                // without the padding the sign would be shorter than 32 characters.
                string hex = hashA[i].ToString("x");
                if (hex.Length == 1)
                {
                    sign.Append("0");
                }
                sign.Append(hex);
            }

            return sign.ToString();
        }

    }
}
