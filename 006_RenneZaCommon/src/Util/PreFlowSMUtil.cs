/*
 * Protects request data with the Chinese national algorithms, keyed from an appId and appSecret
 * pair. Encrypt and Decrypt derive the same working SM4 key, so both ends must hold the same appId
 * and appSecret. Encrypt returns uppercase hex ciphertext and Decrypt returns UTF-8 plaintext.
 * Sign and Verify build the text to sign with SignUtil.getSignText from a JSON object and the
 * appSecret. They then sign or check it with SM3-with-SM2 through EasyGmUtils, using the appSecret
 * bytes as the user id and Base64 for keys and signatures.
 */
namespace RenneZa.Common.Util
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Text;
    using RenneZa.Common.Encrypt.SM;
    using Org.BouncyCastle.Utilities.Encoders;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 国密SM4、SM2、SM3加解密工具类
    /// </summary>
    public class PreFlowSMUtil
    {


        #region SM4，参数类型为字符串

        /// <summary>
        /// SM4加密
        /// </summary>
        /// <param name="data">待加密原文</param>
        /// <param name="appId">appId</param>
        /// <param name="appSecret">appSecret</param>
        /// <returns>大写十六进制密文</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string data, string appId, string appSecret) //加密
        {
            // The first 16 characters of appId, as UTF-8, key an SM4 encryption of appSecret; an
            // appId shorter than 16 characters makes Substring throw. The first 16 characters of
            // that result's uppercase hex (the first 8 ciphertext bytes) become the 16-byte
            // working key. ToUpper matters because the key is the bytes of the hex characters, so
            // lowercase hex would give a different key.
            byte[] sm4Key = EasyGmUtils.sm4Encrypt(Encoding.UTF8.GetBytes(appId.Substring(0, 16)),
                Encoding.UTF8.GetBytes(appSecret)); //加密SM4秘钥
            return Hex.ToHexString(EasyGmUtils.sm4Encrypt(
                Encoding.UTF8.GetBytes(Hex.ToHexString(sm4Key).ToUpper().Substring(0, 16)),
                Encoding.UTF8.GetBytes(data))).ToUpper();
        }

        /// <summary>
        /// SM4解密
        /// </summary>
        /// <param name="data">待解密密文（十六进制字符串）</param>
        /// <param name="appId">appId</param>
        /// <param name="appSecret">appSecret</param>
        /// <returns>原文</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string data, string appId, string appSecret) //解密
        {
            byte[] sm4Key = EasyGmUtils.sm4Encrypt(Encoding.UTF8.GetBytes(appId.Substring(0, 16)),
                Encoding.UTF8.GetBytes(appSecret)); //加密SM4秘钥
            byte[] sm4KeyStr = Encoding.UTF8.GetBytes(Hex.ToHexString(sm4Key).ToUpper().Substring(0, 16));
            // Reverses Encrypt: the hex ciphertext is decoded to bytes, decrypted with the same
            // derived key, and the result is read back as UTF-8.
            return Encoding.UTF8.GetString(EasyGmUtils.sm4Decrypt(sm4KeyStr, Hex.Decode((data))));
        }
        #endregion


        #region SM2
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String Sign(JObject jsonObject, String appSecret, string privateKey) //签名
        {
            var sourceStr = SignUtil.getSignText(jsonObject, appSecret); //获得待签名文本字符串
            byte[] sourceData = Encoding.UTF8.GetBytes(sourceStr);
            byte[] userId = Encoding.UTF8.GetBytes(appSecret);
            //将签名文本进行签名加密
            byte[] priKeyBytes = Org.BouncyCastle.Utilities.Encoders.Base64.Decode(privateKey);
            return Org.BouncyCastle.Utilities.Encoders.Base64.ToBase64String(
                EasyGmUtils.signSm3WithSm2(sourceData, userId, priKeyBytes));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean Verify(JObject jsonObject, String appSecret, String publicKey, String responseSign) //验签
        {
            // Needs the same JSON fields and appSecret as the signer, since both the signed text
            // and the user id come from them; the public key and the signature arrive as Base64.
            var sourceStr = SignUtil.getSignText(jsonObject, appSecret);
            byte[] sourceData = Encoding.UTF8.GetBytes(sourceStr);
            byte[] userId = Encoding.UTF8.GetBytes(appSecret);
            byte[] pubKeyBytes = Org.BouncyCastle.Utilities.Encoders.Base64.Decode(publicKey);
            byte[] responseSignVerify = Org.BouncyCastle.Utilities.Encoders.Base64.Decode(responseSign);

            return EasyGmUtils.verifySm3WithSm2(sourceData, userId, responseSignVerify, pubKeyBytes);
        }

        #endregion

       
    }
}
