using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using RenneZa.Common.Util;

namespace RenneZa.Common.Encrypt.SM
{
    /// <summary>
    /// 国密工具：SM4(ECB/PKCS7)加解密，SM3withSM2签名与验签。
    /// 私钥为32字节的D值，公钥为64字节的X||Y（可带04前缀），签名为64字节的r||s。
    /// </summary>
    public static class EasyGmUtils
    {
        private static readonly X9ECParameters Curve = GMNamedCurves.GetByName("sm2p256v1");
        private static readonly ECDomainParameters Domain = new ECDomainParameters(Curve.Curve, Curve.G, Curve.N, Curve.H);

        public static byte[] sm4Encrypt(byte[] key, byte[] data)
        {
            return SM4Util.EncDecECB(key, data, true);
        }

        public static byte[] sm4Decrypt(byte[] key, byte[] data)
        {
            return SM4Util.EncDecECB(key, data, false);
        }

        public static byte[] signSm3WithSm2(byte[] msg, byte[] userId, byte[] privateKey)
        {
            var key = new ECPrivateKeyParameters(new BigInteger(1, privateKey), Domain);
            var signer = new SM2Signer(PlainDsaEncoding.Instance);
            signer.Init(true, new ParametersWithID(key, userId));
            signer.BlockUpdate(msg, 0, msg.Length);
            return signer.GenerateSignature();
        }

        public static bool verifySm3WithSm2(byte[] msg, byte[] userId, byte[] rs, byte[] publicKey)
        {
            byte[] encoded = publicKey;
            if (publicKey.Length == 64)
            {
                encoded = new byte[65];
                encoded[0] = 0x04;
                System.Array.Copy(publicKey, 0, encoded, 1, 64);
            }
            var key = new ECPublicKeyParameters(Curve.Curve.DecodePoint(encoded), Domain);
            var signer = new SM2Signer(PlainDsaEncoding.Instance);
            signer.Init(false, new ParametersWithID(key, userId));
            signer.BlockUpdate(msg, 0, msg.Length);
            return signer.VerifySignature(rs);
        }
    }
}
