/*
 * Converts objects to and from XML strings with XmlSerializer and strips namespace declarations
 * from XML text. Serialize special-cases MellaTix.Request<T>, naming its Input element after the
 * generic argument's type name and caching that serializer per closed type. Deserialize reads with
 * DTD processing prohibited. Both catch every exception: Serialize returns error text in place of
 * XML, and Deserialize returns default(T), so callers must inspect results rather than catch.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.Utils
{
    /// <summary>
    /// XML 序列化/反序列化工具
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Holds only serializers built with attribute overrides, keyed by closed Request&lt;&gt;
        /// type. XmlSerializer does not cache override-based instances itself, so without this map
        /// each call would generate a new one.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, XmlSerializer> OverrideSerializers = new ConcurrentDictionary<Type, XmlSerializer>();
        /// <summary>
        /// 序列化对象为 XML 字符串
        /// 自动兼容泛型：Request<T> -> <Request><Input>...</Input></Request>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Serialize<T>(T obj, bool TData = false)
        {
            try
            {
                Type type = typeof(T);
                XmlSerializer serializer;

                // 如果是 Request<T> 泛型，需要用 XmlAttributeOverrides
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(RenneZa.ThirdParty.Interface.MellaTix.Request<>))
                {
                    // For example, with Request<Foo> the Input member is written as a <Foo>
                    // element instead of <Input>.
                    string innerTypeName = type.GetGenericArguments()[0].Name;

                    // GetOrAdd may run the factory more than once under concurrent first calls;
                    // only one result is stored and reused.
                    serializer = OverrideSerializers.GetOrAdd(type, t =>
                    {
                        var overrides = new XmlAttributeOverrides();
                        var attrs = new XmlAttributes();
                        attrs.XmlElements.Add(new XmlElementAttribute(innerTypeName));
                        overrides.Add(t, "Input", attrs);

                        return new XmlSerializer(t, overrides);
                    });
                }
                else
                {
                    // Non-Request types get a serializer built per call; the plain Type
                    // constructor is cached internally by the framework.
                    serializer = new XmlSerializer(type);
                }

                using (StringWriter writer = new StringWriter())
                {
                    // Writing to a StringWriter means the text is UTF-16 in memory, and the
                    // Encoding setting does not alter the returned string.
                    var settings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true, // 去掉 <?xml version="1.0" encoding="utf-8" ?>
                        Indent = true,
                        Encoding = Encoding.UTF8
                    };

                    using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
                    {
                        // 去掉默认 xsi / xsd 命名空间
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        // The empty mapping stops the default xmlns:xsi and xmlns:xsd
                        // declarations. Re-adding xsd means the root still declares xmlns:xsd.
                        ns.Add("", "");               // 默认命名空间为空
                        ns.Add("xsd", "http://www.w3.org/2001/XMLSchema"); // 保留 xsd，可选

                        serializer.Serialize(xmlWriter, obj, ns);
                    }
                    return writer.ToString();
                }
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine($"XML 序列化异常: {ex.Message}");
                // XmlSerializer reports unserializable types or members this way; only the outer
                // message is kept, not inner exception details.
                return "XML 序列化异常: " + ex.Message;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"XML 序列化错误: {ex.Message}");
                return "XML 序列化错误: " + ex.Message;
            }

        }

        /// <summary>
        /// 反序列化 XML 为对象
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Deserialize<T>(string xml)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (StringReader reader = new StringReader(xml))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine($"XML 反序列化异常: {ex.Message}");
                // Null input or a root element not matching T ends here, giving null for reference
                // types and zero-like values for value types.
                return default(T);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"XML 序列化错误: {ex.Message}");
                return default(T);
            }
        }


        /// <summary>
        ///  去掉命名空间
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveXMLNamespaces(this string xmlString)
        {
            // Stays empty if parsing fails, so invalid input yields an empty string rather than
            // the original text.
            string fixedXmlString = "";
            try
            {
                //加载XML字符串
                XDocument doc = XDocument.Parse(xmlString);

                // 移除声明 <?xml?>
                doc.Declaration = null;

                //移除所有命名空间
                if (doc.Root != null)
                {
                    //遍历根节点及所有属性
                    //移除 http://www.w3.org/2000/xmlns/ 命名空间
                    //即：去除 xmlns:z1=""
                    //移除 type 属性
                    //即：去除 xsi:type
                    doc.Root.Attributes()
                    .Where(attr => attr.Name.LocalName == "xsd" ||
                                      attr.Name.LocalName == "type" ||
                                      attr.Name.Namespace == XNamespace.Xmlns).Remove();
                }

                // Only the root's own attributes were filtered: namespace declarations, plus any
                // attribute whose local name is xsd or type. Descendant elements keep all their
                // attributes.
                fixedXmlString = doc.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine("解析 XML 出错: " + ex.Message);
            }

            // Any exception from parsing or removal is only written to the console, never
            // rethrown.
            return fixedXmlString;
        }
    }
}
