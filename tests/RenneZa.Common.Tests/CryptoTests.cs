using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using RenneZa.Common.Encrypt.SM;
using RenneZa.Common.Util;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void Des_RoundTripsAndWrongKeyFails()
        {
            string cipher = DeEncryption.DesEncrypt("住院号 123", "abcdefgh");
            Assert.Equal("住院号 123", DeEncryption.DesDecrypt(cipher, "abcdefgh"));
            Assert.ThrowsAny<CryptographicException>(() => DeEncryption.DesDecrypt(cipher, "hgfedcba"));

            string hex = DeEncryption.EncryptDes("abc", "12345678");
            Assert.Matches("^[0-9A-F]+$", hex);
            Assert.Equal("abc", DeEncryption.DecodeDES(hex, "12345678"));
            Assert.Equal("", DeEncryption.DecodeDES(hex, "87654321"));
        }

        [Fact]
        public void Decompress_DecryptsAndUnzipsElseGivesInputBack()
        {
            var zipped = new System.IO.MemoryStream();
            using (var gz = new System.IO.Compression.GZipStream(zipped, System.IO.Compression.CompressionMode.Compress))
            {
                byte[] text = Encoding.UTF8.GetBytes("[\"5101\",\"5102\"]");
                gz.Write(text, 0, text.Length);
            }
            using var des = new DESCryptoServiceProvider { Key = Encoding.ASCII.GetBytes("areakey1"), IV = Encoding.ASCII.GetBytes("areakey1") };
            byte[] plain = zipped.ToArray();
            string data = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));

            Assert.Equal("[\"5101\",\"5102\"]", DeEncryption.Decompress(data, "areakey1-long"));
            Assert.Equal(data, DeEncryption.Decompress(data, "otherkey"));
            Assert.Equal("5101", DeEncryption.Decompress("5101", "areakey1"));
            Assert.Null(DeEncryption.Decompress(null, "areakey1"));
        }

        [Fact]
        public void Aes_EcbAndCbcRoundTripAndWrongKeyFails()
        {
            const string key = "0123456789abcdef";
            string ecb = EncryptUtil.AesEncrypt("门诊", key);
            Assert.Equal("门诊", EncryptUtil.AesDecrypt(ecb, key));
            Assert.ThrowsAny<CryptographicException>(() => EncryptUtil.AesDecrypt(ecb, "fedcba9876543210"));

            string cbc = EncryptUtil.AesCbcEncrypt("门诊", key, "abcdefghijklmnop");
            Assert.NotEqual(ecb, cbc);
            Assert.Equal("门诊", EncryptUtil.AesCbcDecrypt(cbc, key, "abcdefghijklmnop"));
            Assert.Null(EncryptUtil.AesEncrypt("", key));
        }

        [Fact]
        public void Md5_GivesHexDigestInChosenCase()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Util.WdMd5("abc"));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Md5Util.WdMd5("abc", true));
        }

        [Fact]
        public void Sm4_MatchesStandardVectorAndWrongKeyFails()
        {
            byte[] key = Hex.Decode("0123456789abcdeffedcba9876543210");
            byte[] cipher = SM4Util.EncDecECB(key, key);
            // Padded to two blocks; the first is the GB/T 32907 example.
            Assert.Equal(32, cipher.Length);
            Assert.Equal("681edf34d206965e86b3e94f536e4246", Hex.ToHexString(cipher, 0, 16));
            Assert.Equal(key, SM4Util.EncDecECB(key, cipher, false));
            Assert.ThrowsAny<Exception>(() => SM4Util.EncDecECB(Hex.Decode("00000000000000000000000000000000"), cipher, false));
        }

        [Fact]
        public void PreFlowSm4_DecryptsWhatItEncryptsOnlyWithSameSecret()
        {
            const string appId = "APP0000000000000001";
            string enc = PreFlowSMUtil.Encrypt("{\"a\":1}", appId, "secret-1");
            Assert.Matches("^[0-9A-F]+$", enc);
            Assert.Equal("{\"a\":1}", PreFlowSMUtil.Decrypt(enc, appId, "secret-1"));
            Assert.ThrowsAny<Exception>(() => PreFlowSMUtil.Decrypt(enc, appId, "secret-2"));
        }

        [Fact]
        public void Sm2Sign_VerifiesAndRejectsTamperingAndOtherKeys()
        {
            var (priv, pub) = NewKeyPair();
            var (_, otherPub) = NewKeyPair();
            var request = JObject.Parse("{\"appId\":\"A1\",\"encData\":\"FF00\",\"data\":{\"x\":1},\"signData\":null}");

            string sign = PreFlowSMUtil.Sign(request, "secret", priv);
            Assert.Equal(64, Convert.FromBase64String(sign).Length);
            Assert.True(PreFlowSMUtil.Verify(request, "secret", pub, sign));
            Assert.False(PreFlowSMUtil.Verify(request, "secret", otherPub, sign));
            Assert.False(PreFlowSMUtil.Verify(request, "other", pub, sign));
            request["encData"] = "FF01";
            Assert.False(PreFlowSMUtil.Verify(request, "secret", pub, sign));
        }

        [Fact]
        public void SignText_SortsKeysSkipsEmptyAndEndsWithSecret()
        {
            var obj = JObject.Parse("{\"b\":\"2\",\"a\":true,\"n\":null,\"e\":\"\",\"d\":{\"y\":1}}");
            Assert.Equal("a=true&b=2&d={\"y\":1}&key=S", SignUtil.getSignText(obj, "S"));
        }

        [Fact]
        public void Sm3_MatchesStandardVector()
        {
            Assert.Equal("66c7f0f462eeedd9d1f2d46bdc10e4e24167c4875cf2f7a2297da02b8f4ba8e0", Sm3Crypto.ToSM3byte("abc"));
        }

        private static (string priv, string pub) NewKeyPair()
        {
            var curve = GMNamedCurves.GetByName("sm2p256v1");
            var gen = new ECKeyPairGenerator();
            gen.Init(new ECKeyGenerationParameters(new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H), new SecureRandom()));
            var pair = gen.GenerateKeyPair();
            byte[] d = ((ECPrivateKeyParameters)pair.Private).D.ToByteArrayUnsigned();
            byte[] q = ((ECPublicKeyParameters)pair.Public).Q.GetEncoded(false);
            byte[] xy = new byte[64];
            Array.Copy(q, 1, xy, 0, 64);
            return (Convert.ToBase64String(d), Convert.ToBase64String(xy));
        }
    }
}
