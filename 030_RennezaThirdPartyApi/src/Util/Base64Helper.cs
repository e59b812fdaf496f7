/*
 * Converts text to and from Base64 through an encoding named by codeType. Only the Base64 step of
 * encoding and the bytes-to-text step of decoding sit inside the try, and a failure there returns
 * the input string unchanged.
 */
using System;
using System.Text;


namespace RenneZa.ThirdParty.Api.Util
{
	public class Base64Helper
	{
		public static String EncodeBase64(String codeType, String code)
		{
				String encode="";
				byte[] bytes=Encoding.GetEncoding(codeType).GetBytes(code);		 			
				try {
					encode=Convert.ToBase64String(bytes);
				}
				catch(Exception) {
					encode=code;
				}
				return encode;

		}
		public static String DecodeBase64(String codeType, String code)
		{
				String decode="";
				byte[] bytes=Convert.FromBase64String(code);		 			
				try {
					decode=Encoding.GetEncoding(codeType).GetString(bytes);
				}
				catch(Exception) {
					decode=code;
				}
				return decode;
		}
	}
}
