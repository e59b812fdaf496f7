/*
 * Serializable standard record with ids, a name, flags, counts and code strings. Every property is
 * marked JsonProperty and kept in the inherited DictionaryModel storage. The two flags, IsXd and
 * IsType, take their JSON form through JavaBoolConvert, while AllowDoctor, Idx and FileLimit stay
 * plain ints.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    public class DictStandard : DictionaryModel
    {
        /// <summary>
        /// The constructor sets nothing, so each property reads whatever the inherited getters
        /// return for a key never assigned.
        /// </summary>
        public DictStandard()
        {

        }

        #region 属性
        /// <summary>
        /// Id and Pid are longs here, whereas DataElementBase keeps Id and PId as strings, so
        /// moving values between the two types needs a conversion.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get => this.GetLong();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public long Pid
        {
            get => this.GetLong();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string Name
        {
            get => this.GetString();
            set => this.SetValue(value);
        }

        /// <summary>
        /// IsXd and IsType are non-nullable bools, so unlike IsZip in DictDeDocTmplContent they
        /// have no null state to carry.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsXd
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public int AllowDoctor
        {
            get => this.GetInt();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string Remark
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public int Idx
        {
            get => this.GetInt();
            set => this.SetValue(value);
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsType
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string HospCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string KindCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string PyCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public int FileLimit
        {
            get => this.GetInt();
            set => this.SetValue(value);
        }
        [JsonProperty]
        public string WbCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        #endregion

    }
}
