/*
 * Turns strings into AES ciphertext and back, using the UTF-8 bytes of a string key as the raw AES
 * key. EncryptToBytes and DecryptFromBytes do all the cipher work. The hex and Base64 helpers only
 * encode or decode the byte array around those two methods. The only shared field is the read-only
 * UTF-8 encoding, so no call depends on an earlier one. The test methods print round-trip results
 * and a sample hex ciphertext to the console.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// AES加密解密工具类
    /// 
    /// 重要说明：
    /// - 使用ECB模式和PKCS7填充
    /// - 密钥按UTF8编码后长度必须是16、24或32字节
    /// 
    /// 加密流程：
    /// 1. 普通内容 → EncryptToBytes → 加密字节数组
    /// 2. 加密字节数组 → ToHexString → 16进制密文
    /// 3. 加密字节数组 → Convert.ToBase64String → Base64密文
    /// 
    /// 解密流程：
    /// 1. 16进制密文 → FromHexString → DecryptFromBytes → 原始内容
    /// 2. Base64密文 → Convert.FromBase64String → DecryptFromBytes → 原始内容
    /// 
    /// 注意事项：
    /// - 16进制密文和Base64密文是同一加密数据的不同编码格式
    /// - 不能直接用16进制去解密Base64，反之亦然
    /// - 必须先解码得到原始字节数组，再解密
    /// </summary>
    public static class AesUtil
    {
        /// <summary>
        /// Used for both the key and the plaintext, so the key length check counts UTF-8 bytes, not
        /// characters.
        /// </summary>
        private static readonly Encoding DefaultEncoding = Encoding.UTF8;



        #region 加密方法

        /// <summary>
        /// AES加密 - 返回字节数组
        /// </summary>
        /// <param name="content">待加密的内容</param>
        /// <param name="key">密钥</param>
        /// <returns>加密后的字节数组</returns>
        public static byte[] EncryptToBytes(string content, string key)
        {
            // 验证输入参数
            ValidateKey(key);

            // ValidateKey runs before this try, so a bad key surfaces as ArgumentException. Any
            // failure inside, including a null content, is rethrown as InvalidOperationException
            // with the original kept as the inner exception.
            try
            {
                byte[] keyBytes = GetKeyBytes(key);
                byte[] contentBytes = DefaultEncoding.GetBytes(content);

                using (Aes aesAlg = Aes.Create())
                {
                    // 设置加密参数 - 与C++指针程序保持一致
                    aesAlg.Key = keyBytes;
                    aesAlg.Mode = CipherMode.ECB; // 使用ECB模式，与指针程序C++连接SqlServer表头密码保持一致
                    aesAlg.Padding = PaddingMode.PKCS7; // 使用PKCS7填充，与指针程序C++连接SqlServer表头密码保持一致

                    // 设置IV为全0（ECB模式不需要IV）
                    aesAlg.IV = new byte[aesAlg.BlockSize / 8];

                    using (ICryptoTransform encryptor = aesAlg.CreateEncryptor())
                    {
                        // PKCS7 always adds 1 to 16 bytes of padding, so the output length is the
                        // next multiple of 16 above the input length: 6 UTF-8 bytes give 16 bytes
                        // of ciphertext, and exactly 16 bytes give 32.
                        return encryptor.TransformFinalBlock(contentBytes, 0, contentBytes.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("AES加密失败: " + ex.Message, ex);
            }
        }



        #endregion

        #region 解密方法

        /// <summary>
        /// AES解密 - 从字节数组解密
        /// </summary>
        /// <param name="encryptedBytes">加密的字节数组</param>
        /// <param name="key">密钥</param>
        /// <returns>解密后的原始字符串</returns>
        public static string DecryptFromBytes(byte[] encryptedBytes, string key)
        {
            // 验证输入参数
            ValidateKey(key);

            // Key errors escape unwrapped, as in encryption. A null array, or data whose length is
            // not a multiple of 16 or whose padding does not check out, makes this block throw,
            // and that is rethrown as InvalidOperationException.
            try
            {
                byte[] keyBytes = GetKeyBytes(key);

                using (Aes aesAlg = Aes.Create())
                {
                    // 设置解密参数 - 与C++指针程序保持一致
                    aesAlg.Key = keyBytes;
                    aesAlg.Mode = CipherMode.ECB; // 使用ECB模式，与指针程序C++连接SqlServer表头密码保持一致
                    aesAlg.Padding = PaddingMode.PKCS7; // 使用PKCS7填充，与指针程序C++连接SqlServer表头密码保持一致

                    // 设置IV为全0（ECB模式不需要IV）
                    aesAlg.IV = new byte[aesAlg.BlockSize / 8];

                    using (ICryptoTransform decryptor = aesAlg.CreateDecryptor())
                    {
                        byte[] decryptedBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                        // The bytes are decoded as UTF-8 to mirror the encoding used when
                        // encrypting.
                        return DefaultEncoding.GetString(decryptedBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("AES解密失败: " + ex.Message, ex);
            }
        }

        #endregion

        #region 便捷方法

        /// <summary>
        /// AES加密 - 直接返回十六进制字符串
        /// </summary>
        /// <param name="content">待加密的内容</param>
        /// <param name="key">密钥</param>
        /// <returns>十六进制字符串</returns>
        public static string EncryptToHex(string content, string key)
        {
            // The output is uppercase hex with two characters per cipher byte, so a 16-byte
            // ciphertext becomes 32 characters.
            byte[] encryptedBytes = EncryptToBytes(content, key);
            return ToHexString(encryptedBytes);
        }

        /// <summary>
        /// AES解密 - 直接从十六进制字符串解密
        /// </summary>
        /// <param name="hexString">十六进制字符串</param>
        /// <param name="key">密钥</param>
        /// <returns>解密后的原始字符串</returns>
        public static string DecryptFromHex(string hexString, string key)
        {
            // Hex parsing errors are thrown as ArgumentException before the key is even checked,
            // and they are not wrapped.
            byte[] encryptedBytes = FromHexString(hexString);
            return DecryptFromBytes(encryptedBytes, key);
        }

        /// <summary>
        /// AES加密 - 直接返回Base64字符串
        /// </summary>
        /// <param name="content">待加密的内容</param>
        /// <param name="key">密钥</param>
        /// <returns>Base64字符串</returns>
        public static string EncryptToBase64(string content, string key)
        {
            byte[] encryptedBytes = EncryptToBytes(content, key);
            // A 16-byte ciphertext gives 24 Base64 characters, ending in two '=' padding
            // characters.
            return Convert.ToBase64String(encryptedBytes);
        }

        /// <summary>
        /// AES解密 - 直接从Base64字符串解密
        /// </summary>
        /// <param name="base64String">Base64字符串</param>
        /// <param name="key">密钥</param>
        /// <returns>解密后的原始字符串</returns>
        public static string DecryptFromBase64(string base64String, string key)
        {
            // A malformed string makes Convert.FromBase64String throw FormatException here,
            // outside the wrapping done in DecryptFromBytes.
            byte[] encryptedBytes = Convert.FromBase64String(base64String);
            return DecryptFromBytes(encryptedBytes, key);
        }

        #endregion

        #region 私有辅助方法

        /// <summary>
        /// 验证密钥参数
        /// </summary>
        /// <param name="key">密钥</param>
        private static void ValidateKey(string key)
        {
            // Null, empty and whitespace-only keys are rejected before any byte count is taken.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("密钥不能为空", "key");

            // AES密钥必须是16、24或32字节长度
            int keyLength = GetKeyBytes(key).Length;
            // Because UTF-8 bytes are counted, eight Chinese characters at three bytes each give
            // 24 bytes and pass, while an ASCII key needs exactly 16, 24 or 32 characters.
            if (keyLength != 16 && keyLength != 24 && keyLength != 32)
            {
                throw new ArgumentException(string.Format("密钥长度必须是16、24或32字节，当前长度: {0}字节", keyLength));
            }
        }

        /// <summary>
        /// 获取密钥的字节数组
        /// </summary>
        /// <param name="key">密钥字符串</param>
        /// <returns>密钥字节数组</returns>
        private static byte[] GetKeyBytes(string key)
        {
            // Called once by ValidateKey and once more to build the key, producing a new array
            // each time.
            return DefaultEncoding.GetBytes(key);
        }

        /// <summary>
        /// 将字节数组转换为十六进制字符串
        /// </summary>
        private static string ToHexString(byte[] bytes)
        {
            char[] c = new char[bytes.Length * 2];
            int b;
            for (int i = 0; i < bytes.Length; i++)
            {
                b = bytes[i] >> 4;
                // For a nibble b below 10, b - 10 is negative, so the shift by 31 gives -1, the
                // mask leaves -7, and the character is 48 + b ('0' to '9'). For b from 10 to 15
                // the shift gives 0 and the character is 55 + b ('A' to 'F'). Example: byte 0x3C
                // gives 55 + 3 - 7 = 51 ('3') and then 55 + 12 = 67 ('C').
                c[i * 2] = (char)(55 + b + (((b - 10) >> 31) & -7));
                b = bytes[i] & 0xF;
                c[i * 2 + 1] = (char)(55 + b + (((b - 10) >> 31) & -7));
            }
            return new string(c);
        }

        /// <summary>
        /// 将十六进制字符串转换为字节数组
        /// </summary>
        private static byte[] FromHexString(string hexString)
        {
            if (string.IsNullOrEmpty(hexString))
                throw new ArgumentException("十六进制字符串不能为空", "hexString");

            // The even-length check applies to the raw input, before spaces and prefixes are
            // removed.
            if (hexString.Length % 2 != 0)
                throw new ArgumentException(string.Format("十六进制字符串长度必须是偶数，当前长度: {0}", hexString.Length));

            // 移除可能的空格和前缀，并转换为大写
            hexString = hexString.Replace(" ", "").Replace("0x", "").ToUpper();

            // 验证是否只包含有效的十六进制字符
            for (int i = 0; i < hexString.Length; i++)
            {
                char c = hexString[i];
                // Checking every character first means Convert.ToByte below only sees valid pairs,
                // and any other character, such as 'G', is named in the error.
                if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F')))
                {
                    throw new ArgumentException(string.Format("十六进制字符串包含无效字符: {0}", c));
                }
            }

            byte[] bytes = new byte[hexString.Length / 2];

            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte takes two characters: "3C" parses to 60.
                string hex = hexString.Substring(i * 2, 2);
                bytes[i] = Convert.ToByte(hex, 16);
            }

            return bytes;
        }

        #endregion

        #region 测试方法

        /// <summary>
        /// 测试加解密功能
        /// 
        /// 重要特性：
        /// - 16进制和Base64格式包含的是相同的加密数据，只是编码方式不同
        /// - 16进制格式易于阅读但长度较长
        /// - Base64格式更紧凑但不易直接读取
        /// - 根据需要选择合适的格式即可
        /// </summary>
        public static void TestEncryption()
        {
            Console.WriteLine("开始AES加解密测试...");

            // 测试数据
            string[] testContents = { "123456", "shiyongyizhu", "aA11071632902013579000000001999", "计算", "This is a test string with special characters: !@#$%^&*()" };

            // 测试密钥
            string[] testKeys = { "abcdefghlmnopqrs", "tuvwxyz123456789", "ABCDEF1234567890" };

            foreach (string key in testKeys)
            {
                // Only the first eight characters of each key are printed, which needs keys of at
                // least eight characters; every test key has 16.
                Console.WriteLine(string.Format("\n=== 测试密钥: {0} (长度: {1}) ===", key.Substring(0, 8), key.Length));

                foreach (string content in testContents)
                {
                    Console.WriteLine("\n原始内容: " + content);

                    // The try sits inside the content loop, so a failure is printed and the next
                    // content still runs.
                    try
                    {
                        // 方法1: 加密为十六进制字符串
                        string hexEncrypted = EncryptToHex(content, key);
                        Console.WriteLine("十六进制加密: " + hexEncrypted);

                        // 解密十六进制
                        string hexDecrypted = DecryptFromHex(hexEncrypted, key);
                        // Prints True only when the round trip reproduced the content exactly.
                        Console.WriteLine(string.Format("解密成功: {0}", content == hexDecrypted));

                        // 方法2: 加密为Base64字符串
                        string base64Encrypted = EncryptToBase64(content, key);
                        Console.WriteLine("Base64加密: " + base64Encrypted);

                        // 解密Base64
                        string base64Decrypted = DecryptFromBase64(base64Encrypted, key);
                        Console.WriteLine(string.Format("解密成功: {0}", content == base64Decrypted));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("测试失败: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 生成C#测试的加密结果，用于与C++程序做交叉测试
        /// </summary>
        public static void GenerateSampleOutput()
        {
            Console.WriteLine("生成C#示例加密结果...");

            // This 12-character ASCII content is 12 UTF-8 bytes, padded to one 16-byte block, so
            // the hex result is 32 characters.
            string testContent = "shiyongyizhu";
            string key = "ABCDEF1234567890";

            Console.WriteLine(string.Format("测试内容长度: {0}", testContent.Length));
            Console.WriteLine("密钥: " + key + " (测试密钥)");

            string encryptedHex = EncryptToHex(testContent, key);

            Console.WriteLine("\nC#加密结果:");
            Console.WriteLine(encryptedHex);

            // 打印格式化的输出（每行64字符）
            Console.WriteLine("\n格式化输出:");
            int lineLength = 64;
            // With 32 characters the loop runs once; a 100-character result would print lines of
            // 64 and 36.
            for (int i = 0; i < encryptedHex.Length; i += lineLength)
            {
                // Math.Min shortens the last line so Substring never reads past the end.
                int len = Math.Min(lineLength, encryptedHex.Length - i);
                Console.WriteLine(encryptedHex.Substring(i, len));
            }
        }

        #endregion
    }
}
