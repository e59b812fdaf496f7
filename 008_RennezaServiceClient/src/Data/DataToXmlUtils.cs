/*
 * Builds XML text from dictionary rows by plain string concatenation. The list overload wraps each
 * dictionary in a Row element inside a WdData root and writes every key. The key-list overloads
 * write only the named keys, optionally inside a parent element. All of them format DateTime
 * values with DateFomatLong, escape other values with SecurityElement.Escape, and send every
 * fragment through BuilderAppendData, which ends each fragment with a line break when appendLine
 * is true. Keys become element names as they are.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;

namespace Renneza.Service.Client.Data
{
    public class DataToXmlUtils
    {

        /// <summary>
        /// This is a public, writable static, so changing it changes how every DateTime is written
        /// by all overloads.
        /// </summary>
        public static String DateFomatLong = "yyyy-MM-dd HH:mm:ss";



        /// <summary>
        /// appendLine defaults to false here, giving single-line output; the key-list overloads
        /// default to true.
        /// </summary>
        public static string DictionaryToXml(List<Dictionary<string, object>> list, bool appendLine = false)
        {
            StringBuilder sBuilder = new StringBuilder(200);
            BuilderAppendData(sBuilder, "<WdData>", appendLine);
            for (int i = 0; i < list.Count; i++)
            {
                BuilderAppendData(sBuilder, "<Row>", appendLine);
                foreach (string key in list[i].Keys)
                {
                    object value = list[i][key];
                    // DateTime values skip escaping because the default format yields only digits,
                    // dashes, spaces and colons.
                    if (value is DateTime)
                    {
                        DateTime date = (DateTime)value;
                        BuilderAppendData(sBuilder, "<" + key + ">" + date.ToString(DateFomatLong) + "</" + key + ">", appendLine);
                    }
                    else
                    {
                        // Convert.ToString turns a null value into an empty string, so a null
                        // gives an empty element such as <Name></Name>.
                        BuilderAppendData(sBuilder, String.Format("<{0}>{1}</{2}>", key, SecurityElement.Escape(Convert.ToString(list[i][key])), key), appendLine);
                    }
                }
                BuilderAppendData(sBuilder, "</Row>", appendLine);
            }
            BuilderAppendData(sBuilder, "</WdData>", appendLine);
            return sBuilder.ToString();
        }

 

        /// <summary>
        /// The dynamic argument must cast to IDictionary&lt;string, object&gt;, as an ExpandoObject
        /// does; otherwise the cast throws at run time.
        /// </summary>
        public static string DictionaryToXml(dynamic dictFormatData, List<string> xmlKey, string parentNode = "", bool appendLine = true)
        {
            return DictionaryToXml((IDictionary<string, object>)dictFormatData, xmlKey, parentNode, appendLine);
        }

        public static string DictionaryToXml(IDictionary<string, object> formatData, List<string> xmlKey, string parentNode = "", bool appendLine = true)
        {
            StringBuilder sBuilder = new StringBuilder(200);

            // An empty or whitespace parentNode means no wrapper, so the result is a bare run of
            // elements.
            if (!String.IsNullOrWhiteSpace(parentNode))
            {
                BuilderAppendData(sBuilder, "<" + parentNode + ">", appendLine);
            }
            foreach (string key in xmlKey)
            {
                // A key missing from formatData makes the indexer throw; the catch writes an empty
                // element instead. Every entry of xmlKey therefore yields exactly one element, in
                // list order, and duplicate keys repeat.
                try
                {
                    DateTime date;
                    object value = formatData[key];
                    if (value is DateTime)
                    {
                        date = (DateTime)value;
                        BuilderAppendData(sBuilder, "<" + key + ">" + date.ToString(DateFomatLong) + "</" + key + ">", appendLine);
                    }
                    else
                    {
                        BuilderAppendData(sBuilder, String.Format("<{0}>{1}</{2}>", key, SecurityElement.Escape(Convert.ToString(formatData[key] ?? "")), key), appendLine);
                    }
                }
                catch
                {
                    BuilderAppendData(sBuilder, "<" + key + ">" + "</" + key + ">", appendLine);
                }

            }
            if (!String.IsNullOrWhiteSpace(parentNode))
            {
                BuilderAppendData(sBuilder, "</" + parentNode + ">", appendLine);
            }
            return sBuilder.ToString();
        }

        private static void BuilderAppendData(StringBuilder builder, string data, bool appendLine)
        {
            if (appendLine)
            {
                builder.AppendLine(data);
            }
            else
            {
                builder.Append(data);
            }
        }


    }
}
