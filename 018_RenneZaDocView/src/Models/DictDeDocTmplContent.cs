/*
 * Serializable template content record with an id, codes, a name, content text, a zip flag and a
 * file id. Each property is marked with JsonProperty and stored through the inherited
 * DictionaryModel accessors.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    public class DictDeDocTmplContent : DictionaryModel
    {
        #region 属性
        [JsonProperty]
        public long Id
        {
            get => this.GetLong();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string PyCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string WbCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string Name
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string Content
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// IsZip is a nullable bool read through GetValue rather than GetBool, so a null value
        /// stays distinct from false. JavaBoolConvert handles its JSON form.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsZip
        {
            get => this.GetValue<bool?>();
            set => this.SetValue(value);
        }

        [JsonProperty]
        public string FileId
        {
            get => this.GetString();
            set => this.SetValue(value);
        }


        #endregion
    }
}
