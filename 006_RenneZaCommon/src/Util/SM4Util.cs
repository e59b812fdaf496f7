/*
 * Runs SM4 in ECB mode with padding over a byte array in either direction. isEncrypt sets both the
 * context mode and whether the key schedule is built for encryption or decryption, and the two
 * must agree for Sm4CryptEcb to give the right result.
 */
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Security;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Util
{
    public class SM4Util
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] EncDecECB(byte[] ks, byte[] content, bool isEncrypt = true)
        {
            Sm4Context ctx = new Sm4Context();
            ctx.IsPadding = true;
            ctx.Mode = isEncrypt ? Sm4OpMode.SM4_ENCRYPT : Sm4OpMode.SM4_DECRYPT;
            SM4 sm4 = new SM4();
            if (isEncrypt)
            {
                sm4.SetKeyEnc(ctx, ks);
            }
            else
            {
                sm4.Sm4SetKeyDec(ctx, ks);
            }

            return sm4.Sm4CryptEcb(ctx, content);
        }
    }
}
