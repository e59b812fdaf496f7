/*
 * Names the SM4 cipher direction, with encrypt as 1 and decrypt as 0, the default.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Engines;

namespace RenneZa.His.YiBao.Util.GmSm
{
    public enum Sm4OpMode
    {
        SM4_ENCRYPT = 1,
        SM4_DECRYPT = 0,
    }
}
