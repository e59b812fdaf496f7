/*
 * Holds one document's body, page layout, header, footer and storage flags as a JSON-serializable
 * model whose properties keep no fields of their own. Every getter and setter passes a fixed key
 * to the inherited DictionaryModel accessors, so the dictionary held by the base class is the only
 * state, and a value set through one property is read back through the same key. Newtonsoft.Json
 * picks up each property through its JsonProperty attribute, and IsZip is read and written through
 * JavaBoolConvert.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    public class DocContent : DictionaryModel
    {

        [JsonProperty]
        public long PatientId
        {
            // Reads through the base class's typed long accessor under "patientId"; what comes
            // back when the key was never set is decided there, not here.
            get { return GetLong("patientId"); }
            set { SetValue(value, "patientId"); }
        }

        [JsonProperty]
        public int DocId
        {
            get { return GetInt("docId"); }
            set { SetValue(value, "docId"); }
        }

        [JsonProperty]
        public string Content
        {
            // Unlike the string properties that call GetString, this casts the raw stored object:
            // a null stored value gives null, and a stored value that is not a string throws
            // InvalidCastException.
            get { return (string)GetValue("content"); }
            set { SetValue(value, "content"); }
        }

        /// <summary>
        /// 纸张类型
        /// </summary>
        [JsonProperty]
        public string PaperCode
        {
            get { return GetString("paperCode"); }
            set { SetValue(value, "paperCode"); }
        }

        /// <summary>
        /// 0代表纵向，1代表横向
        /// </summary>
        [JsonProperty]
        public int PrintOrientation
        {
            // Stored as a plain int, so a value other than 0 or 1 is kept as given; nothing here
            // checks the range.
            get { return GetInt("printOrientation"); }
            set { SetValue(value, "printOrientation"); }
        }

        /// <summary>
        /// 左边距
        /// </summary>
        [JsonProperty]
        public int Left
        {
            get { return GetInt("left"); }
            set { SetValue(value, "left"); }
        }

        /// <summary>
        /// 下边距
        /// </summary>
        [JsonProperty]
        public int Bottom
        {
            get { return GetInt("bottom"); }
            set { SetValue(value, "bottom"); }
        }

        /// <summary>
        /// 上边距
        /// </summary>
        [JsonProperty]
        public int Top
        {
            get { return GetInt("top"); }
            set { SetValue(value, "top"); }
        }

        /// <summary>
        /// 右边边距
        /// </summary>
        [JsonProperty]
        public int Right
        {
            get { return GetInt("right"); }
            set { SetValue(value, "right"); }
        }

        /// <summary>
        /// 页眉上边距
        /// </summary>
        [JsonProperty]
        public int MarginHeader
        {
            get { return GetInt("marginHeader"); }
            set { SetValue(value, "marginHeader"); }
        }

        /// <summary>
        /// 页脚边距
        /// </summary>
        [JsonProperty]
        public int MarginFooter
        {
            get { return GetInt("marginFooter"); }
            set { SetValue(value, "marginFooter"); }
        }

        /// <summary>
        /// 页眉ID
        /// </summary>
        [JsonProperty]
        public string HeaderId
        {
            get { return GetString("headerId"); }
            set { SetValue(value, "headerId"); }
        }

        /// <summary>
        /// 页眉内容
        /// </summary>
        [JsonProperty]
        public string HeaderContent
        {
            // HeaderContent, FooterContent, Content and DocStructured all use this direct string
            // cast, so they share its null and InvalidCastException behaviour.
            get { return (string)GetValue("headerContent"); }
            set { SetValue(value, "headerContent"); }
        }

        /// <summary>
        /// 页脚
        /// </summary>
        [JsonProperty]
        public string FooterId
        {
            get { return GetString("footerId"); }
            set { SetValue(value, "footerId"); }
        }

        /// <summary>
        /// 页脚内容
        /// </summary>
        [JsonProperty]
        public string FooterContent
        {
            get { return (string)GetValue("footerContent"); }
            set { SetValue(value, "footerContent"); }
        }

        /// <summary>
        /// 页码起始值
        /// </summary>
        [JsonProperty]
        public int StartPageNo
        {
            get { return GetInt("startPageNo"); }
            set { SetValue(value, "startPageNo"); }
        }


        /// <summary>
        /// 机构代码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hospCode"); }
            set { SetValue(value, "hospCode"); }
        }


        /// <summary>
        /// 结构化病历
        /// </summary>
        [JsonProperty]
        public string DocStructured
        {
            get { return (string)GetValue("docStructured"); }
            set { SetValue(value, "docStructured"); }
        }

        /// <summary>
        /// 是否压缩
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsZip
        {
            // Unboxing to bool? succeeds only for a stored boxed bool or null; the nullable type
            // lets the model tell a null flag apart from an explicit false.
            get { return (bool?)GetValue("isZip"); }
            set { SetValue(value, "isZip"); }
        }

        /// <summary>
        /// 文件ID
        /// </summary>
        [JsonProperty]
        public string FileId
        {
            // The key is the all-lowercase "fileid", unlike the camelCase keys of every other
            // property here, so code reading the underlying dictionary directly must use this
            // exact spelling.
            get { return GetString("fileid"); }
            set { SetValue(value, "fileid"); }
        }
    }
}
