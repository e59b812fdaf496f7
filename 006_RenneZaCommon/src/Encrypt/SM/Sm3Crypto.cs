using System.Text;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Utilities.Encoders;

namespace RenneZa.Common.Encrypt.SM
{
    /// <summary>
    /// SM3摘要
    /// </summary>
    public static class Sm3Crypto
    {
        /// <summary>
        /// SM3 of the UTF-8 text, as lower-case hex.
        /// </summary>
        public static string ToSM3byte(string str)
        {
            byte[] msg = Encoding.UTF8.GetBytes(str ?? "");
            var sm3 = new SM3Digest();
            sm3.BlockUpdate(msg, 0, msg.Length);
            byte[] md = new byte[sm3.GetDigestSize()];
            sm3.DoFinal(md, 0);
            return Hex.ToHexString(md);
        }
    }
}
