using System;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    // The insurance centre protocol's 国密 steps: the request signature, the card-password digest
    // and the reply decryption.
    public class GmSmTests
    {
        [Fact]
        public void RequestSignatureVerifiesOnlyForItsTextAndKey()
        {
            var curve = GMNamedCurves.GetByName("sm2p256v1");
            var privateKey = new BigInteger("3945208F7B2144B13F36E38AC6D39F95889393692860B51A42FB81EF4DF7C5B8", 16);
            string publicKey = Hex.ToHexString(curve.G.Multiply(privateKey).Normalize().GetEncoded(false));
            string body = "{\"infno\":\"2304\",\"input\":{\"psn_no\":\"P01\"}}";

            string signature = YbSmUtil.SignSM2(body, privateKey.ToString(16));

            Assert.True(YbSmUtil.VerifySM2(body, signature, publicKey));
            Assert.False(YbSmUtil.VerifySM2(body.Replace("P01", "P02"), signature, publicKey));
        }

        [Fact]
        public void DigestAndReplyDecryptionFollowTheStandard()
        {
            // GB/T 32905 example: SM3("abc").
            Assert.Equal("66c7f0f462eeedd9d1f2d46bdc10e4e24167c4875cf2f7a2297da02b8f4ba8e0", YbSmUtil.EncryptSM3("abc"));

            // A reply encrypted with a hex key reads back from hex and from Base64; a text key
            // uses its first 16 bytes.
            string hexKey = "0123456789abcdeffedcba9876543210";
            string cipher = YbSmUtil.EncryptSM4("{\"setlinfo\":{\"setl_id\":\"S1\"}}", hexKey);
            Assert.Equal("{\"setlinfo\":{\"setl_id\":\"S1\"}}", cipher.DecryptSM4(hexKey));
            Assert.Equal("{\"setlinfo\":{\"setl_id\":\"S1\"}}", Convert.ToBase64String(Hex.Decode(cipher)).DecryptSM4(hexKey));
            Assert.Equal("结算", YbSmUtil.DecryptSM4(YbSmUtil.EncryptSM4("结算", "ApiKey-1234567890-extra"), "ApiKey-123456789"));
        }
    }
}
