/*
 * Converts an object to an XML string and back with XmlSerializer, using one named text encoding
 * both for writing and for converting between text and bytes.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace RenneZa.ThirdParty.Api.Util
{
	/// <summary>
	/// XML序列化和反序列化
	/// </summary>
	public class XmlSerializeManager
	{
		/// <summary>  
		/// 实体类转换XML  
		/// </summary>  
		/// <typeparam name="T"></typeparam>  
		/// <param name="obj">实体类</param>
		/// <param name="ignoreNamespace">true-忽略 名称空间</param>
		/// <returns></returns>  
		public static string XmlSerialize<T>(T obj, bool ignoreNamespace = false, bool ignoreDeaclar = false, bool formatXml = false, string encoding = "UTF-8")
		{
			Encoding myEncoding = Encoding.GetEncoding (encoding);
			string xmlString = String.Empty;
			using (var ms = new MemoryStream())
			{
				//增加序列化时过滤命名空间功能  
				XmlSerializer xs = new XmlSerializer(obj.GetType());
				XmlWriterSettings _Settings = new XmlWriterSettings();
				if (formatXml) {
					_Settings.Indent = true;
					_Settings.IndentChars = "    ";// 缩进值    
					_Settings.NewLineChars = "\r\n";
				}
				// The declaration is written with myEncoding, the same encoding later used to read
				// the bytes back into a string.
				_Settings.Encoding = myEncoding;
				_Settings.OmitXmlDeclaration = ignoreDeaclar;
				using (XmlWriter xw = XmlWriter.Create(ms, _Settings))  
				{
					if (ignoreNamespace)
					{
						XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
						// Registering one empty prefix and namespace suppresses the xmlns:xsi and
						// xmlns:xsd attributes that XmlSerializer would otherwise add to the root.
						xsn.Add(String.Empty, String.Empty);
						xs.Serialize(xw, obj, xsn);
					}
					else
					{
						xs.Serialize(xw, obj);
					}
				}
				// The writer's using block has already ended and flushed every byte; rewinding
				// lets the reader start at the first byte, and StreamReader skips a byte order
				// mark if one was written.
				ms.Position = 0;
				xmlString = new StreamReader(ms, myEncoding).ReadToEnd();
			}

			return xmlString;
		}

		/// <summary>  
		/// XML转换实体类  
		/// </summary>  
		/// <typeparam name="T"></typeparam>  
		/// <param name="xmlstring"></param>  
		/// <returns></returns>  
		public static T XmlDeserialize<T>(string xmlstring, string encoding = "UTF-8")
		{
			Encoding myEncoding = Encoding.GetEncoding (encoding);
			T res = default(T);
			XmlSerializer xmldes = new XmlSerializer(typeof(T));
			using (Stream ms = new MemoryStream (myEncoding.GetBytes (xmlstring))) {
				using (XmlReader xtr = XmlReader.Create (ms)) {
					// Malformed XML or a root element that does not match T makes Deserialize
					// throw InvalidOperationException.
					res = (T)xmldes.Deserialize (xtr);
				}
			}


			return res;
		}

	}
}
