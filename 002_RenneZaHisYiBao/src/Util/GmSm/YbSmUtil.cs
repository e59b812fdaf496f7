using System;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;

namespace RenneZa.His.YiBao.Util
{
    /// <summary>
    /// 国密 helpers of the insurance centre calls: SM2 signature of a request (SM3withSM2 with the
    /// standard user id, the DER signature in Base64), SM3 digest of a card password (hex), and
    /// SM4/ECB/PKCS7 decryption of a reply. Keys come from the plug-in's settings as hex (or, for
    /// SM4, as text whose first 16 bytes are the key); cipher text is hex or Base64.
    /// </summary>
    public static class YbSmUtil
    {
        private static readonly byte[] UserId = Encoding.ASCII.GetBytes("1234567812345678");

        /// <summary>SM2 private key (hex) signs the UTF-8 text; the DER signature in Base64.</summary>
        public static string SignSM2(string content, string privateKeyHex)
        {
            var curve = GMNamedCurves.GetByName("sm2p256v1");
            var domain = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H);
            var key = new ECPrivateKeyParameters(new BigInteger(privateKeyHex, 16), domain);
            var signer = new SM2Signer();
            signer.Init(true, new ParametersWithID(key, UserId));
            byte[] data = Encoding.UTF8.GetBytes(content ?? "");
            signer.BlockUpdate(data, 0, data.Length);
            return Convert.ToBase64String(signer.GenerateSignature());
        }

        /// <summary>Checks a SignSM2 signature against the public key (uncompressed point, hex).</summary>
        public static bool VerifySM2(string content, string signatureBase64, string publicKeyHex)
        {
            var curve = GMNamedCurves.GetByName("sm2p256v1");
            var domain = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H);
            var key = new ECPublicKeyParameters(curve.Curve.DecodePoint(Hex.Decode(publicKeyHex)), domain);
            var signer = new SM2Signer();
            signer.Init(false, new ParametersWithID(key, UserId));
            byte[] data = Encoding.UTF8.GetBytes(content ?? "");
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(Convert.FromBase64String(signatureBase64));
        }

        /// <summary>SM3 digest of the UTF-8 text, lower-case hex.</summary>
        public static string EncryptSM3(string content)
        {
            var digest = new SM3Digest();
            byte[] data = Encoding.UTF8.GetBytes(content ?? "");
            digest.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[digest.GetDigestSize()];
            digest.DoFinal(hash, 0);
            return Hex.ToHexString(hash);
        }

        /// <summary>SM4/ECB/PKCS7 encryption of the UTF-8 text, upper-case hex.</summary>
        public static string EncryptSM4(string content, string key)
        {
            return Hex.ToHexString(Sm4(true, Encoding.UTF8.GetBytes(content ?? ""), key)).ToUpperInvariant();
        }

        /// <summary>Reverses EncryptSM4 (the cipher text may also be Base64); also called on the reply text.</summary>
        public static string DecryptSM4(this string cipherText, string key)
        {
            string text = (cipherText ?? "").Trim();
            byte[] data = text.Length % 2 == 0 && text.All(Uri.IsHexDigit) ? Hex.Decode(text) : Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(Sm4(false, data, key));
        }

        private static byte[] Sm4(bool encrypt, byte[] data, string key)
        {
            var cipher = new PaddedBufferedBlockCipher(new SM4Engine(), new Pkcs7Padding());
            cipher.Init(encrypt, new KeyParameter(KeyBytes(key)));
            return cipher.DoFinal(data);
        }

        private static byte[] KeyBytes(string key)
        {
            key = key ?? "";
            if (key.Length == 32 && key.All(Uri.IsHexDigit))
            {
                return Hex.Decode(key);
            }
            byte[] bytes = new byte[16];
            byte[] raw = Encoding.UTF8.GetBytes(key);
            Array.Copy(raw, bytes, Math.Min(16, raw.Length));
            return bytes;
        }
    }
}
