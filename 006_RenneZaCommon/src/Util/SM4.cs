using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// SM4算法上下文：操作模式、是否填充(PKCS7)及密钥
    /// </summary>
    public class Sm4Context
    {
        public Sm4OpMode Mode { get; set; } = Sm4OpMode.SM4_ENCRYPT;

        public bool IsPadding { get; set; } = true;

        internal byte[] Key { get; set; }
    }

    /// <summary>
    /// SM4分组密码（ECB），由 BouncyCastle 的 SM4Engine 完成分组运算
    /// </summary>
    public class SM4
    {
        public void SetKeyEnc(Sm4Context ctx, byte[] key)
        {
            ctx.Mode = Sm4OpMode.SM4_ENCRYPT;
            ctx.Key = CheckKey(key);
        }

        public void Sm4SetKeyDec(Sm4Context ctx, byte[] key)
        {
            ctx.Mode = Sm4OpMode.SM4_DECRYPT;
            ctx.Key = CheckKey(key);
        }

        /// <summary>
        /// ECB模式加/解密。不填充时输入长度须为16的整数倍；解密时填充不对（如密钥错误）抛出 InvalidCipherTextException。
        /// </summary>
        public byte[] Sm4CryptEcb(Sm4Context ctx, byte[] input)
        {
            if (ctx.Key == null)
            {
                throw new InvalidOperationException("SM4 key not set");
            }
            BufferedBlockCipher cipher = ctx.IsPadding
                ? new PaddedBufferedBlockCipher(new SM4Engine(), new Pkcs7Padding())
                : new BufferedBlockCipher(new SM4Engine());
            cipher.Init(ctx.Mode == Sm4OpMode.SM4_ENCRYPT, new KeyParameter(ctx.Key));
            return cipher.DoFinal(input);
        }

        private static byte[] CheckKey(byte[] key)
        {
            if (key == null || key.Length != 16)
            {
                throw new ArgumentException("SM4 key must be 16 bytes", nameof(key));
            }
            return key;
        }
    }
}
