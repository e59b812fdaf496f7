extern alias BouncyCastleV2;
using System;
using System.Security.Cryptography;
using System.Text;
using BouncyCastleV2::Org.BouncyCastle.Pkcs;
using BouncyCastleV2::Org.BouncyCastle.Security;
using RenneZa.His.Common.Util;
using Xunit;

namespace RenneZa.His.Common.Tests
{
    public class RsaUtilTests
    {
        [Fact]
        public void Signing_WithJavaStylePkcs8Key_VerifiesWithItsPublicKey()
        {
            // Several keys, so some hold a component with leading zeros or bytes PeekChar cannot decode.
            for (int i = 0; i < 40; i++)
            {
                using (var source = new RSACryptoServiceProvider(512))
                {
                    var keyPair = DotNetUtilities.GetRsaKeyPair(source.ExportParameters(true));
                    string pkcs8 = Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(keyPair.Private).GetDerEncoded());
                    byte[] data = Encoding.UTF8.GetBytes(RsaUtil.ToHexString(new byte[] { 0x0a, 0xff, 0x00 }));

                    byte[] sign = RsaUtil.LoadPrivateKey(pkcs8, "SHA256withRSA").SignData(data, "SHA256");

                    Assert.Equal("0aff00", Encoding.UTF8.GetString(data));
                    Assert.True(source.VerifyData(data, "SHA256", sign));
                }
            }
        }
    }
}
