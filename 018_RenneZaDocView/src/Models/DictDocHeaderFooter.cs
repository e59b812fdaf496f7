/*
 * Holds one header or footer record as a keyed value store. Each JSON-serialized property reads
 * and writes its value under its own name through the base class helpers. GetContent turns the
 * stored Base64 Content back into UTF-8 text.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 页眉页脚
    /// </summary>
    public class DictDocHeaderFooter : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// Every getter and setter here passes the same key string, so changing the key on only one
        /// side would make the getter read a different entry than the setter wrote.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get { return GetLong("Id"); }
            set { SetValue(value, "Id"); }
        }
        [JsonProperty]
        public string Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }
        [JsonProperty]
        public String Content
        {
            // This is a direct cast of the stored object, so a non-string value under this key
            // throws InvalidCastException instead of being converted.
            get { return (string)GetValue("Content"); }
            set { SetValue(value, "Content"); }
        }
        [JsonProperty]
        public string PyCode
        {
            get { return GetString("PyCode"); }
            set { SetValue(value, "PyCode"); }
        }
        [JsonProperty]
        public string WbCode
        {
            get { return GetString("WbCode"); }
            set { SetValue(value, "WbCode"); }
        }
        /// <summary>
        /// IsHeader and IsFooter are separate flags, and nothing in this class stops both or
        /// neither from being set.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsHeader
        {
            get { return GetBool("IsHeader"); }
            set { SetValue(value, "IsHeader"); }
        }
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsFooter
        {
            get { return GetBool("IsFooter"); }
            set { SetValue(value, "IsFooter"); }
        }
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable
        {
            get { return GetBool("IsEnable"); }
            set { SetValue(value, "IsEnable"); }
        }
        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

        [JsonProperty]
        public long? UserId
        {
            // Unboxing cast: the stored value must be null or a boxed long, and a boxed int under
            // this key would throw InvalidCastException.
            get { return (long?)GetValue("UserId"); }
            set { SetValue(value, "UserId"); }
        }
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            get { return GetDateTime("UpdateTime"); }
            set { SetValue(value, "UpdateTime"); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString("HospCode"); }
            set { SetValue(value, "HospCode"); }
        }

        [JsonProperty]
        public string PageFormat
        {
            get { return GetString("PageFormat"); }
            set { SetValue(value, "PageFormat"); }
        }

        public string GetContent()
        {
            // Null or empty Content returns an empty string without reaching the Base64 decoder.
            if (string.IsNullOrEmpty(Content))
            {
                return "";
            }
            // Content holds Base64 of UTF-8 bytes, e.g. "SGk=" decodes to bytes 0x48 0x69 and
            // returns "Hi". Text that is not valid Base64 makes FromBase64String throw
            // FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(Content));
        }
    }
}
