/*
 * Encrypts and decrypts UTF-8 text with RSA using PKCS#1 v1.5 padding, taking keys as Base64 DER:
 * an X.509 public key for encryption and a PKCS#8 private key for decryption or signing. The DER
 * bytes are walked by hand with a BinaryReader to fill RSAParameters, which are imported into a
 * new RSACryptoServiceProvider. ProcessBlocks splits data longer than one RSA block, transforms
 * each block on its own and concatenates the results, and the ciphertext travels as Base64. The
 * outer sequences must use a one- or two-byte DER length, and the key algorithm must match a fixed
 * 15-byte sequence.
 */
using System;
using System.Text;


using System.Security.Cryptography;
using System.IO;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// RSA加解密工具类，兼容Java和网页端RSA
    /// </summary>
    public static class RsaUtil
    {
        //对字符串进行RSA加密 
        public static string Encrypt(string data, string base64PublicKey)
        {
            // An empty string is rejected just like null, so empty text cannot be encrypted.
            if (string.IsNullOrEmpty(data))
                throw new ArgumentException("The data cannot be null", nameof(data));
            if (string.IsNullOrEmpty(base64PublicKey))
                throw new ArgumentException("The base64PublicKey cannot be null", nameof(base64PublicKey));

            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            byte[] publicKeyBytes = Convert.FromBase64String(base64PublicKey);
            using (RSACryptoServiceProvider rsa = CreateRsaProviderFromPublicKey(publicKeyBytes))
            {
                // 分段处理密钥长度相关数据
                int maxBlockSize = rsa.KeySize / 8 - 11; // 加密最大长度限制
                // PKCS#1 v1.5 padding takes at least 11 bytes of every block; with a 2048-bit key
                // that leaves 245, so 500 bytes of UTF-8 go out as blocks of 245, 245 and 10, each
                // encrypted to 256 bytes, 768 bytes in all, or 1024 Base64 characters.
                return Convert.ToBase64String(ProcessBlocks(dataBytes, maxBlockSize, chunk =>
                    rsa.Encrypt(chunk, fOAEP: false)));
            }
        }

        //对密文进行RSA解密
        /// <param name="encryptedBase64">密文，已base64</param>
        /// <param name="base64PrivateKey">已经过base64编码的rsa私钥</param>
        public static string Decrypt(string encryptedBase64, string base64PrivateKey)
        {
            if (string.IsNullOrEmpty(encryptedBase64))
                throw new ArgumentException("The encryptedBase64 cannot be null", nameof(encryptedBase64));
            if (string.IsNullOrEmpty(base64PrivateKey))
                throw new ArgumentException("The base64PrivateKey cannot be null", nameof(base64PrivateKey));

            byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64);
            byte[] privateKeyBytes = Convert.FromBase64String(base64PrivateKey);
            using (RSACryptoServiceProvider rsa = CreateRsaProviderFromPrivateKey(privateKeyBytes))
            {
                // Every ciphertext block is exactly the key length, so the input must be a whole
                // number of key-sized blocks, as Encrypt produces; the decrypted blocks are joined
                // before UTF-8 decoding, so a character split across two plaintext blocks comes
                // back intact.
                int maxBlockSize = rsa.KeySize / 8; // 解密最大长度限制
                byte[] decryptedBytes = ProcessBlocks(encryptedBytes, maxBlockSize, chunk =>
                    rsa.Decrypt(chunk, fOAEP: false));
                return Encoding.UTF8.GetString(decryptedBytes);
            }
        }

        /// <summary>
        /// 字节转小写十六进制字符串 (two digits a byte)
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            // For example, {0x0A, 0xFF} gives 0aff.
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>
        /// 加载base64的私钥(PKCS#8) for signing; algorithm names the caller's signature scheme
        /// (e.g. "SHA256withRSA") and does not change the key.
        /// </summary>
        public static RSACryptoServiceProvider LoadPrivateKey(string privateKey, string algorithm)
        {
            if (string.IsNullOrEmpty(privateKey))
                throw new ArgumentException("The privateKey cannot be null", nameof(privateKey));
            // The returned provider is not disposed here; the caller owns it.
            return CreateRsaProviderFromPrivateKey(Convert.FromBase64String(privateKey));
        }

        //解析公钥
        private static RSACryptoServiceProvider CreateRsaProviderFromPublicKey(byte[] x509Key)
        {
            RSAParameters parameters = DecodeX509PublicKey(x509Key);
            var rsa = new RSACryptoServiceProvider();
            // The caller disposes the provider, as Encrypt does with its using block.
            rsa.ImportParameters(parameters);
            return rsa;
        }

        //解析私钥
        private static RSACryptoServiceProvider CreateRsaProviderFromPrivateKey(byte[] pkcs8)
        {
            RSAParameters parameters = DecodePkcs8PrivateKey(pkcs8);
            var rsa = new RSACryptoServiceProvider();
            // Decrypt disposes the provider, while LoadPrivateKey hands it on to its caller.
            rsa.ImportParameters(parameters);
            return rsa;
        }

        // 公钥解析 (X509标准)
        private static RSAParameters DecodeX509PublicKey(byte[] x509Key)
        {
            using (var ms = new MemoryStream(x509Key))
            using (var reader = new BinaryReader(ms))
            {
                // 解析SEQUENCE总长度
                ushort seqType = reader.ReadUInt16();
                // ReadUInt16 reads the low byte first, so 0x8130 matches the bytes 0x30 0x81, a
                // header whose length sits in the next single byte, and 0x8230 one with a two-byte
                // length; the length is skipped unchecked, and a short-form length is rejected.
                if (seqType == 0x8130) reader.ReadByte(); // 长度字节
                else if (seqType == 0x8230) reader.ReadInt16();
                else throw new CryptographicException("无效的X509结构");

                // 跳过AlgorithmIdentifier
                byte[] algorithmSeq = new byte[] { 0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 };
                // The next 15 bytes must equal the fixed sequence above byte for byte, otherwise
                // the key is rejected.
                byte[] actualSeq = reader.ReadBytes(15);
                for (int i = 0; i < 15; i++)
                {
                    if (actualSeq[i] != algorithmSeq[i])
                        throw new CryptographicException("非RSA算法公钥");
                }

                // 解析BIT STRING
                seqType = reader.ReadUInt16();
                // The same low-byte-first reading applies: 0x8103 is the bytes 0x03 0x81 with a
                // one-byte length, and 0x8203 is the same with a two-byte length.
                if (seqType == 0x8103) reader.ReadByte();
                else if (seqType == 0x8203) reader.ReadInt16();
                else throw new CryptographicException("无效的X509结构");
                if (reader.ReadByte() != 0) // 跳过前导0
                    throw new CryptographicException("无效的X509结构");

                // 解析SEQUENCE
                seqType = reader.ReadUInt16();
                // This inner sequence holds the modulus and exponent integers.
                if (seqType == 0x8130) reader.ReadByte();
                else if (seqType == 0x8230) reader.ReadInt16();
                else throw new CryptographicException("无效的X509结构");

                // 解析INTEGER (Modulus)
                seqType = reader.ReadUInt16();
                byte modulusLength;
                byte first = 0;
                // 0x8102 is the bytes 0x02 0x81, an integer with a one-byte length; 0x8202 has two
                // length bytes, and the high byte goes into first and the low byte into
                // modulusLength.
                if (seqType == 0x8102)
                {
                    modulusLength = reader.ReadByte();
                }
                else if (seqType == 0x8202)
                {
                    first = reader.ReadByte();
                    modulusLength = reader.ReadByte();
                }
                else
                    throw new CryptographicException("无效的X509结构");
                // The bytes are given low byte first, so on little-endian hardware BitConverter
                // assembles the length; length bytes 0x01 0x01 give 257.
                int modulusLengthInt = BitConverter.ToInt32(new byte[] { modulusLength, first, 0, 0 }, 0);
                // A leading zero only keeps the integer positive, and dropping it turns 257 into
                // 256 modulus bytes for a 2048-bit key; any other first byte is stepped back over
                // so that it stays part of the modulus.
                if (reader.ReadByte() == 0) // 跳过可能的前导0
                    modulusLengthInt--;
                else
                    reader.BaseStream.Seek(-1, SeekOrigin.Current);

                byte[] modulus = reader.ReadBytes(modulusLengthInt);

                // 解析Exponent
                if (reader.ReadByte() != 0x02)
                    throw new CryptographicException("无效的X509结构");
                // The exponent length is read as a single short-form byte.
                int expLength = reader.ReadByte();
                byte[] exponent = reader.ReadBytes(expLength);

                return new RSAParameters
                {
                    Modulus = modulus,
                    Exponent = exponent
                };
            }
        }

        // 私钥解析 (PKCS#8标准)
        private static RSAParameters DecodePkcs8PrivateKey(byte[] pkcs8)
        {
            using (var ms = new MemoryStream(pkcs8))
            using (var reader = new BinaryReader(ms))
            {
                // 解析PrivateKeyInfo结构
                ushort seqType = reader.ReadUInt16();
                // The outer header is checked the same way as the public key's, low byte first.
                if (seqType == 0x8130) reader.ReadByte();
                else if (seqType == 0x8230) reader.ReadInt16();
                else throw new CryptographicException("无效的PKCS#8结构");

                // 解析Version
                seqType = reader.ReadUInt16();
                // 0x0102 is the bytes 0x02 0x01, a one-byte integer, and its value must be zero.
                if (seqType != 0x0102) // INTEGER类型
                    throw new CryptographicException("无效的PKCS#8结构");
                if (reader.ReadByte() != 0)
                    throw new CryptographicException("无效的PKCS#8结构");

                // 解析AlgorithmIdentifier
                byte[] algorithmSeq = new byte[] { 0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 };
                // The same fixed 15-byte algorithm check as in DecodeX509PublicKey.
                byte[] actualSeq = reader.ReadBytes(15);
                for (int i = 0; i < 15; i++)
                {
                    if (actualSeq[i] != algorithmSeq[i])
                        throw new CryptographicException("非RSA算法私钥");
                }

                // 解析OCTET STRING (it follows the AlgorithmIdentifier directly; its length byte is
                // 0x81 or 0x82 for a one- or two-byte length, or the length itself)
                if (reader.ReadByte() != 0x04) // OCTET STRING标识
                    throw new CryptographicException("无效的PKCS#8结构");
                seqType = reader.ReadByte();
                int totalCount;
                if (seqType == 0x81)
                {
                    totalCount = reader.ReadByte();
                }
                else if (seqType == 0x82)
                {
                    byte first = reader.ReadByte();
                    byte second = reader.ReadByte();
                    // DER stores the two length bytes high byte first, so 0x04 0xA5 gives 0x04A5,
                    // that is 1189 bytes of embedded key.
                    totalCount = BitConverter.ToInt32(new byte[] { second, first, 0, 0 }, 0);
                }
                else
                {
                    totalCount = seqType;
                }
                // The octet string's content is parsed on its own stream.
                return DecodePrivateKeyInfo(reader.ReadBytes(totalCount));
            }
        }

        private static RSAParameters DecodePrivateKeyInfo(byte[] privateKeyBytes)
        {
            using (var ms = new MemoryStream(privateKeyBytes))
            using (var reader = new BinaryReader(ms))
            {
                // 解析RSAPrivateKey结构
                ushort seqType = reader.ReadUInt16();
                // The embedded key repeats the same header check and zero-version check.
                if (seqType == 0x8130) reader.ReadByte();
                else if (seqType == 0x8230) reader.ReadInt16();
                else throw new CryptographicException("无效的私钥结构");

                // 解析Version
                seqType = reader.ReadUInt16();
                if (seqType != 0x0102) // INTEGER类型
                    throw new CryptographicException("无效的私钥结构");
                if (reader.ReadByte() != 0)
                    throw new CryptographicException("无效的私钥结构");

                // Object initializers run in written order, and the eight integers follow one
                // another in this order in the key structure, so these ReadInteger calls must not
                // be reordered.
                var parameters = new RSAParameters
                {
                    Modulus = ReadInteger(reader),
                    Exponent = ReadInteger(reader),
                    D = ReadInteger(reader),
                    P = ReadInteger(reader),
                    Q = ReadInteger(reader),
                    DP = ReadInteger(reader),
                    DQ = ReadInteger(reader),
                    InverseQ = ReadInteger(reader)
                };
                // ReadInteger drops leading zeros; the key import needs D as long as the modulus
                // and the other CRT values half as long.
                int half = (parameters.Modulus.Length + 1) / 2;
                // For example, a 256-byte modulus gives half = 128; a D of 255 bytes after
                // stripping is padded back to 256, and a P of 127 bytes to 128.
                parameters.D = PadLeft(parameters.D, parameters.Modulus.Length);
                parameters.P = PadLeft(parameters.P, half);
                parameters.Q = PadLeft(parameters.Q, half);
                parameters.DP = PadLeft(parameters.DP, half);
                parameters.DQ = PadLeft(parameters.DQ, half);
                parameters.InverseQ = PadLeft(parameters.InverseQ, half);

                return parameters;
            }
        }

        //密钥读取，从二进制流中读取参数
        private static byte[] ReadInteger(BinaryReader binr)
        {
            // Every field must start with the integer tag 0x02.
            if (binr.ReadByte() != 0x02)
                throw new CryptographicException("无效的密钥结构");

            int length;
            var lengthByte = binr.ReadByte();
            // 0x81 means one length byte follows and 0x82 means two follow, high byte first; any
            // other value is itself the length, for example 0x03 for a three-byte exponent.
            if (lengthByte == 0x81)
            {
                length = binr.ReadByte();
            }
            else if (lengthByte == 0x82)
            {
                byte first = binr.ReadByte();
                byte second = binr.ReadByte();
                length = BitConverter.ToInt32(new byte[] { second, first, 0, 0 }, 0);
            }
            else
                length = lengthByte;

            // Each leading zero byte is skipped and subtracted from the length, which removes the
            // sign byte and also any zero high bytes of the value; PadLeft restores the sizes
            // later, and a -1 from PeekByte at the end of the data stops the loop.
            while (PeekByte(binr) == 0)
            {
                binr.ReadByte();
                length--;
            }

            return binr.ReadBytes(length);
        }

        // PeekChar would decode the key bytes as text (and can throw on them): peek the raw byte.
        private static int PeekByte(BinaryReader binr)
        {
            // Seeking back one byte after the read leaves the position where it was, which needs a
            // seekable stream such as the MemoryStream used here; at end of stream nothing was
            // read, so there is no seek and -1 is returned.
            int b = binr.BaseStream.ReadByte();
            if (b >= 0)
                binr.BaseStream.Seek(-1, SeekOrigin.Current);
            return b;
        }

        private static byte[] PadLeft(byte[] value, int length)
        {
            // A value already at or above the target length comes back as the same array,
            // unchanged.
            if (value.Length >= length)
                return value;
            byte[] padded = new byte[length];
            // The zeros go on the left so the big-endian value keeps its meaning: {0x05} padded to
            // length 3 gives {0x00, 0x00, 0x05}.
            Buffer.BlockCopy(value, 0, padded, length - value.Length, value.Length);
            return padded;
        }

        // 分块处理（兼容Java端RSA分块加密）
        private static byte[] ProcessBlocks(byte[] input, int maxBlockSize, Func<byte[], byte[]> cryptoFunc)
        {
            using (var ms = new MemoryStream())
            {
                int offset = 0;
                // Empty input yields an empty array, though both callers reject empty input before
                // this point.
                while (offset < input.Length)
                {
                    // Only the last block can be shorter than maxBlockSize.
                    int blockSize = Math.Min(maxBlockSize, input.Length - offset);
                    byte[] block = new byte[blockSize];
                    Buffer.BlockCopy(input, offset, block, 0, blockSize);

                    // The whole result is appended, so each encrypted block adds a full key length
                    // and each decrypted block adds only its plaintext.
                    byte[] result = cryptoFunc(block);
                    ms.Write(result, 0, result.Length);
                    offset += blockSize;
                }
                return ms.ToArray();
            }
        }
    }
}
