/*
 * Provides DES helpers in two encodings: DesEncrypt and DesDecrypt carry ciphertext as Base64 and
 * use the whole key and IV strings, while EncryptDes and DecodeDES carry it as uppercase hex and
 * use only the first 8 characters of each. Decompress reverses a Base64, DES and GZip chain. Every
 * overload without an IV, and every blank IV, reuses the key as the IV, so both ends must make the
 * same choice. The Base64 pair lets exceptions escape, whereas the hex pair and Decompress catch
 * them and return fallback text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace RenneZa.Common.Util;

public class DeEncryption
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DesEncrypt(string pToEncrypt, string sKey)
    {
        return DesEncrypt(pToEncrypt, sKey, sKey);
    }

    /// <summary>
    /// Key and IV are the raw ASCII bytes of the strings, so each must be exactly 8 bytes, the DES
    /// key and block size, or the Key or IV setter throws; the UTF-8 plaintext is padded by the
    /// provider's default CBC mode and PKCS7 padding.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DesEncrypt(string pToEncrypt, string sKey, string iv)
    {
        using DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
        if (string.IsNullOrWhiteSpace(iv))
        {
            iv = sKey;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(pToEncrypt);
        dESCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(sKey);
        dESCryptoServiceProvider.IV = Encoding.ASCII.GetBytes(iv);
        MemoryStream memoryStream = new MemoryStream();
        string result;
        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateEncryptor(), CryptoStreamMode.Write))
        {
            cryptoStream.Write(bytes, 0, bytes.Length);
            // FlushFinalBlock writes the padded last block; MemoryStream.ToArray still works after
            // the CryptoStream has closed the stream.
            cryptoStream.FlushFinalBlock();
            cryptoStream.Close();
        }
        result = Convert.ToBase64String(memoryStream.ToArray());
        memoryStream.Close();
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DesDecrypt(string pToDecrypt, string sKey)
    {
        return DesDecrypt(pToDecrypt, sKey, sKey);
    }

    /// <summary>
    /// Reverses DesEncrypt under the same key and IV rules; malformed Base64 raises
    /// FormatException, and a wrong key or corrupt data usually fails the padding check with
    /// CryptographicException, all left to the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DesDecrypt(string pToDecrypt, string sKey, string iv)
    {
        if (string.IsNullOrWhiteSpace(iv))
        {
            iv = sKey;
        }
        byte[] array = Convert.FromBase64String(pToDecrypt);
        using DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
        dESCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(sKey);
        dESCryptoServiceProvider.IV = Encoding.ASCII.GetBytes(iv);
        MemoryStream memoryStream = new MemoryStream();
        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateDecryptor(), CryptoStreamMode.Write))
        {
            cryptoStream.Write(array, 0, array.Length);
            cryptoStream.FlushFinalBlock();
            cryptoStream.Close();
        }
        string @string = Encoding.UTF8.GetString(memoryStream.ToArray());
        memoryStream.Close();
        return @string;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string EncryptDes(string pToEncrypt, string sKey)
    {
        return EncryptDes(pToEncrypt, sKey, sKey);
    }

    /// <summary>
    /// Takes only the first 8 characters of the key and IV, so longer strings work but shorter ones
    /// make Substring throw; any exception, that one included, returns the plaintext unchanged
    /// instead of ciphertext.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string EncryptDes(string pToEncrypt, string sKey, string iv)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(iv))
            {
                iv = sKey;
            }
            DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
            dESCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(sKey.Substring(0, 8));
            dESCryptoServiceProvider.IV = Encoding.ASCII.GetBytes(iv.Substring(0, 8));
            byte[] bytes = Encoding.UTF8.GetBytes(pToEncrypt);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(bytes, 0, bytes.Length);
            cryptoStream.FlushFinalBlock();
            StringBuilder stringBuilder = new StringBuilder();
            byte[] array = memoryStream.ToArray();
            // Each cipher byte becomes two uppercase hex digits, so the output is twice the
            // ciphertext length and always a multiple of 16 characters.
            foreach (byte b in array)
            {
                stringBuilder.AppendFormat("{0:X2}", b);
            }
            memoryStream.Close();
            return stringBuilder.ToString();
        }
        catch (Exception)
        {
            return pToEncrypt;
        }
    }

    /// <summary>
    /// Base64 text, DES-encrypted (key and IV: the key's first 8 chars) GZip data, back to UTF-8 text;
    /// null, empty or text not in that form is returned as given.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string Decompress(string str, string key)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        try
        {
            byte[] array = Convert.FromBase64String(str);
            using DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
            dESCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
            // The IV reuses the same 8 key bytes; the decrypted buffer is GZip data, and its
            // inflated bytes are read as UTF-8.
            dESCryptoServiceProvider.IV = dESCryptoServiceProvider.Key;
            byte[] zipped = dESCryptoServiceProvider.CreateDecryptor().TransformFinalBlock(array, 0, array.Length);
            using GZipStream gZipStream = new GZipStream(new MemoryStream(zipped), CompressionMode.Decompress);
            using StreamReader streamReader = new StreamReader(gZipStream, Encoding.UTF8);
            return streamReader.ReadToEnd();
        }
        catch (Exception)
        {
            return str;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DecodeDES(string str, string key)
    {
        return DecodeDES(str, key, key);
    }

    /// <summary>
    /// Reverses EncryptDes: pairs of hex characters become bytes, which are then decrypted with the
    /// first 8 characters of the key and IV; any failure, such as a non-hex character or a wrong
    /// key, returns an empty string instead of throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DecodeDES(string str, string key, string iv)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(iv))
            {
                iv = key;
            }
            DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
            dESCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
            dESCryptoServiceProvider.IV = Encoding.ASCII.GetBytes(iv.Substring(0, 8));
            // The division str.Length / 2 ignores a trailing odd character: for a 33-character
            // input only the first 32 characters are read, giving 16 bytes.
            byte[] array = new byte[str.Length / 2];
            for (int i = 0; i < str.Length / 2; i++)
            {
                int num = Convert.ToInt32(str.Substring(i * 2, 2), 16);
                array[i] = (byte)num;
            }
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateDecryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(array, 0, array.Length);
            cryptoStream.FlushFinalBlock();
            memoryStream.Close();
            // MemoryStream.ToArray still returns the decrypted bytes after Close.
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }
        catch (Exception)
        {
            return "";
        }
    }
}
