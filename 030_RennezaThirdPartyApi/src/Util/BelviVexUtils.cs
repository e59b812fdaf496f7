/*
 * Static helpers shared by requests and clients: invariant date formatting, query-string
 * splitting, null filtering of dictionaries, image type detection from bytes or file names, the
 * JSON converters used for request parameters, Base64 and AES-CBC text conversion, hex conversion,
 * batch validation and enum lookup by StringValue attribute. The AES encryptors produce either
 * Base64 or hex cipher text, and AesDecrypt reads the hex form, so it pairs with AesEncrypt rather
 * than AesEncryptToBase64.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Reflection;
using RenneZa.ThirdParty.Api.Core;
using System.Xml.Serialization;
using System.Text;
using RenneZa.ThirdParty.Api.Parser;
using Newtonsoft.Json;
using System.Globalization;

namespace RenneZa.ThirdParty.Api.Util
{
	public class BelviVexUtils
	{
		/// <summary>
		/// 格式化日期为 yyyy-MM-dd HH:mm:ss 格式
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		public static string FormatDateTime(DateTime dateTime)
		{ 
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Splits on '&amp;' and then on the first '=' only, so "a=1&amp;b=x=y&amp;c" yields a→1
		/// and b→x=y, and "c" is dropped. Values are not URL-decoded, an empty query gives an empty
		/// dictionary, and a repeated key makes Dictionary.Add throw.
		/// </summary>
		public static IDictionary<string, string> SplitUrlQuery(string query)
		{
			IDictionary<string, string> dictionary = new Dictionary<string, string>();
			string[] paramDic = query.Split(new char[] { '&' });
			if (paramDic != null && paramDic.Length > 0){
				foreach (var paramterItem in paramDic) {
					string[] kv = paramterItem.Split(new char[]{'='}, 2);
					if (kv != null && kv.Length == 2) {
						dictionary.Add(kv [0], kv [1]);
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Copies only the entries whose value is not null into a new dictionary and leaves the
		/// input untouched; for a value-type T every entry passes.
		/// </summary>
		public static IDictionary<string, T> CleanupDictionary<T> (IDictionary<string, T> dict)
		{
			IDictionary<string, T> newDict = new Dictionary<string, T> (dict.Count);
			IEnumerator<KeyValuePair<string, T>> etor = dict.GetEnumerator ();
			while (etor.MoveNext ()) {
				string key = etor.Current.Key;
				T value = etor.Current.Value;
				if (value != null) {
					newDict.Add (key, value);
				}
			}
			return newDict;
		}


		/// <summary>
		/// Detects the image type from leading signature bytes, checked in the order GIF, PNG,
		/// JFIF, BMP. At least 10 bytes are required because the JFIF check reads indexes 6 to 9;
		/// shorter or unmatched data returns null.
		/// </summary>
		public static string GetFileSuffix (byte[] fileData)
		{
			if (fileData == null || fileData.Length < 10) {
				return null;
			}
			if (fileData [0] == 'G' && fileData [1] == 'I' && fileData [2] == 'F') {        
				return "gif";
			} else if (fileData [1] == 'P' && fileData [2] == 'N' && fileData [3] == 'G') {      
				return "png";
			} else if (fileData [6] == 'J' && fileData [7] == 'F' && fileData [8] == 'I' && fileData [9] == 'F') {   
				return "jpg";
			} else if (fileData [0] == 'B' && fileData [1] == 'M') { 
				return "bmp";
			}
			return null;
		}

		public static string GetMimeType (byte[] fileData)
		{
			// A null suffix from GetFileSuffix falls through to the default case, giving
			// application/octet-stream.
			string fileSuffix = GetFileSuffix (fileData);
			string mimeType; 
			switch (fileSuffix) {
			case "jpg": 
				mimeType = "image/jpeg"; 
				break; 
			case "gif": 
				mimeType = "image/gif"; 
				break; 
			case "png": 
				mimeType = "image/png"; 
				break; 
			case "bmp": 
				mimeType = "application/x-bmp"; 
				break; 
			default: 
				mimeType = "application/octet-stream"; 
				break; 
			} 
			return mimeType;
		}

		public static string GetMimeType (string fileName)
		{ 
			string mimeType; 
			// Lowercasing first makes the match case-insensitive, e.g. "Photo.JPEG" becomes
			// "photo.jpeg" and maps to image/jpeg; a null fileName throws here.
			fileName = fileName.ToLower ();
			if (fileName.EndsWith (".bmp", StringComparison.CurrentCulture)) { 
				mimeType = "application/x-bmp"; 
			} else if (fileName.EndsWith (".gif", StringComparison.CurrentCulture)) { 
				mimeType = "image/gif"; 
			} else if (fileName.EndsWith (".jpg", StringComparison.CurrentCulture) || fileName.EndsWith(".jpeg", StringComparison.CurrentCulture)) { 
				mimeType = "image/jpeg"; 
			} else if (fileName.EndsWith (".png", StringComparison.CurrentCulture)) { 
				mimeType = "image/png"; 
			} else { 
				mimeType = "application/octet-stream"; 
			} 
			return mimeType;
		}

		public static JsonConverter[] GetJsonConverters ()
		{
			// These converters are what WdRequestBase.GetParam passes to JsonConvert, so adding
			// one here changes how every request's parameters serialize.
			List<JsonConverter> converList = new List<JsonConverter> (1);
			//back end date format
			converList.Add (new DateTimeConverter ());
			return converList.ToArray ();
		}

		public static string Base64Encode (string encodeStr, System.Text.Encoding encode = null)
		{
			// A null encoding falls back to UTF-8.
			return Convert.ToBase64String ((encode ?? Encoding.UTF8).GetBytes (encodeStr));
		}

		public static string Base64Decode (string decodeStr, System.Text.Encoding encode = null)
		{
			String decode = "";
			// This conversion sits outside the try, so malformed Base64 throws FormatException;
			// only the bytes-to-text step falls back to returning the input.
			byte[] bytes = Convert.FromBase64String (decodeStr);		 			
			try {
				decode = (encode ?? Encoding.UTF8).GetString (bytes);
			} catch {
				decode = decodeStr;
			}
			return decode;
		}

		public static void BatchValidateObject<T> (List<T> list, bool mustTrueValidate = false)
		{
			// A null list returns early only when mustTrueValidate is true; otherwise foreach
			// reaches the null list and throws. Elements that do not implement IValidate are
			// skipped.
			if (mustTrueValidate && list == null) {
				return;
			}
			foreach (var paramObj in list) {
				var validateObj = paramObj as IValidate;
				if (validateObj != null) {
					validateObj.Validate ();
				}
			}
		}

		/// <summary>
		/// 加密
		/// </summary>
		/// <param name="str">要加密的字符串</param>
		/// <param name="key">密钥</param>
		/// <returns>加密后的字符串</returns>
		public static string AesEncryptToBase64 (string str, string key, string IVString)
		{
			// Key and IV are the UTF-8 bytes of the given strings, so they must come to 16, 24 or
			// 32 bytes for the key and 16 for the IV, or setting them throws. Encrypts in CBC mode
			// with PKCS7 padding and returns the cipher bytes as Base64.
			string rStr;

			byte[] tinput = System.Text.Encoding.UTF8.GetBytes (str);
			Encoding encoding = Encoding.UTF8;

			System.Security.Cryptography.RijndaelManaged rv = new System.Security.Cryptography.RijndaelManaged ();
			rv.Key = encoding.GetBytes (key);
			rv.Mode = System.Security.Cryptography.CipherMode.CBC;
			rv.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
			rv.IV = encoding.GetBytes (IVString);

			System.Security.Cryptography.ICryptoTransform ct = rv.CreateEncryptor ();
			rStr = Convert.ToBase64String (ct.TransformFinalBlock (tinput, 0, tinput.Length));
			return rStr;
		}

		/// <summary>
		/// 加密
		/// </summary>
		/// <param name="str">要加密的字符串</param>
		/// <param name="key">密钥</param>
		/// <returns>加密后的字符串</returns>
		public static string AesEncrypt (string str, string key, string IVString)
		{
			string rStr;

			byte[] tinput = System.Text.Encoding.UTF8.GetBytes (str);
			Encoding encoding = Encoding.UTF8;

			System.Security.Cryptography.RijndaelManaged rv = new System.Security.Cryptography.RijndaelManaged ();
			rv.Key = encoding.GetBytes (key);
			rv.Mode = System.Security.Cryptography.CipherMode.CBC;
			rv.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
			rv.IV = encoding.GetBytes (IVString);

			System.Security.Cryptography.ICryptoTransform ct = rv.CreateEncryptor ();
			// Same cipher setup as AesEncryptToBase64, but the result is written as two hex digits
			// per byte, which is the form AesDecrypt reads back.
			rStr = ToBCDStringLower (ct.TransformFinalBlock (tinput, 0, tinput.Length));
			return rStr;
		}

		/// <summary>
		/// 解密
		/// </summary>
		/// <param name="str">要解密的字符串</param>
		/// <param name="key">密钥</param>
		/// <returns>解密后的字符串</returns>
		public static string AesDecrypt (string str, string key, string IVString)
		{
			Encoding encodingDefault = Encoding.UTF8;


			// Mode and padding are left at the AesCryptoServiceProvider defaults, CBC and PKCS7,
			// which match the two encryptors.
			using (System.Security.Cryptography.AesCryptoServiceProvider rv = new System.Security.Cryptography.AesCryptoServiceProvider()) {
				rv.Key = encodingDefault.GetBytes(key);
				rv.IV = encodingDefault.GetBytes(IVString);
				System.Security.Cryptography.ICryptoTransform ct = rv.CreateDecryptor(rv.Key, rv.IV);
				using (MemoryStream stream = new MemoryStream()) {
					using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(stream, ct, System.Security.Cryptography.CryptoStreamMode.Write)) {
						byte[] bytes = FromBCDString(str);
						cs.Write(bytes, 0, bytes.Length);
					}
					// The CryptoStream has been disposed by this point, which writes the final
					// padded block, so the stream holds the complete plaintext only after its
					// using block ends.
					return encodingDefault.GetString(stream.ToArray());
				}
			}
		}

		public static byte[] FromBCDString (string buffer)
		{
			// Parses hex digits in pairs, high nibble first, e.g. "4a0f" gives 0x4A, 0x0F; a null
			// buffer returns null and any non-hex, non-whitespace character throws
			// ArgumentException.
			if (buffer == null) return null;

			int iOffset = 0;
			int iLen = buffer.Length;
			bool bHighPart = false;
			byte b1 = 0;
			int iFilled = iOffset + iLen;
			var result = new List<byte> (iLen / 2);
			while (iOffset < iFilled) {
				byte c = (byte)buffer [iOffset++];
				if (c == ' ' || c == '\r' || c == '\n' || c == '\t') {
					// Whitespace after a single pending digit closes that byte on its own: b1/16
					// recovers the digit, so "a b" gives 0x0A, 0x0B.
					if (bHighPart) {
						result.Add ((byte)(b1 / 16));
						bHighPart = false;
					}
					continue;
				}
				byte n = 0;
				if (c >= '0' && c <= '9') n = (byte)(c - '0');
				else if (c >= 'a' && c <= 'f') n = (byte)(c - 'a' + 10);
				else if (c >= 'A' && c <= 'F') n = (byte)(c - 'A' + 10);
				else
					throw new ArgumentException ("Invalid BCD character");

				if (!bHighPart) {
					b1 = (byte)(n * 16);
					bHighPart = true;
				} else {
					b1 += n;
					bHighPart = false;
					result.Add (b1);
				}
			}
			// A trailing odd digit becomes its own byte the same way, e.g. "abc" gives 0xAB, 0x0C.
			if (bHighPart) {
				result.Add ((byte)(b1 / 16));
				bHighPart = false;
			}
			return result.ToArray ();
		}

		public static string ToBCDStringLower (byte[] buffer)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < buffer.Length; ++i) {
				// The "X2" format writes two uppercase hex digits per byte, e.g. {0x0A, 0xFF}
				// gives "0AFF"; a null buffer throws.
				sb.Append (buffer [i].ToString ("X2"));
			}
			return sb.ToString ();
		}

		/// <summary>
		/// 使用 StringValue 字符串特性,为枚举 赋值
		/// </summary>
		/// <returns>The enum.</returns>
		/// <param name="value">Value.</param>
		/// <typeparam name="T">枚举类型.</typeparam>
		public static T GetStringValueEnum<T> (string value)
		{
			Type type = typeof(T);
			// Starts from the enum's zero value, which is returned when no member's StringValue
			// matches.
			T emo = System.Activator.CreateInstance<T> ();
			foreach (string emoName in Enum.GetNames(type)) {
				T emoObj = (T)Enum.Parse (type, emoName);
				StringValue[] pAttributes = (StringValue[])emoObj.GetType ().GetField (emoObj.ToString ()).GetCustomAttributes (typeof(StringValue), false);
				// Members are scanned in declaration order and the first match wins; every member
				// must carry a StringValue attribute, because index 0 is read without a length
				// check.
				if (pAttributes [0].Value == value) {
					emo = emoObj;
					break;
				}
			}
			return emo;
		}


	}
}
