/*
 * Exposes a case-template dictionary row as typed properties over the key-value store inherited
 * from DictionaryModel. Each getter reads one key through a typed base accessor, and each setter
 * writes that same key back with SetValue. The properties have no backing fields, so all state
 * lives in the inherited store. Every property carries [JsonProperty], and the bool and date
 * fields pass through custom converters, which together fix the object's JSON shape.
 */
using Newtonsoft.Json;
using System;

using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病历定义模板实体
    /// </summary>
    public partial class DictDeCaseTmpl : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return base.GetLong(DictionaryModel.ID); }
            set
            {
                SetValue(value, DictionaryModel.ID);
            }
        }
        /// <summary>
        /// Parent id is stored under the PID constant accessed through DictDeComplex, so this row
        /// and a DictDeComplex row keep their parent under the same key name.
        /// </summary>
        [JsonProperty]
        public long Pid
        {
            get { return base.GetLong(DictDeComplex.PID); }
            set
            {
                SetValue(value, DictDeComplex.PID);
            }
        }
        [JsonProperty]
        public string Name
        {
            get { return base.GetString(DictionaryModel.NAME); }
            set
            {
                SetValue(value, DictionaryModel.NAME);
            }
        }
        [JsonProperty]
        public string PyCode
        {
            get { return base.GetString(DictionaryModel.PYCODE); }
            set
            {
                SetValue(value, DictionaryModel.PYCODE);
            }
        }
        [JsonProperty]
        public string WbCode
        {
            get { return base.GetString(DictionaryModel.WBCODE); }
            set
            {
                SetValue(value, DictionaryModel.WBCODE);
            }
        }
        [JsonProperty]
        public int Idx
        {
            get { return base.GetInt(DictionaryModel.IDX); }
            set
            {
                SetValue(value, DictionaryModel.IDX);
            }
        }
        [JsonProperty]
        public long DeptId
        {
            get { return base.GetLong(DictionaryModel.DEPT_ID); }
            set
            {
                SetValue(value, DictionaryModel.DEPT_ID);
            }
        }
        [JsonProperty]
        public int Type
        {
            // DictDeComplex.Type also reads and writes through this same DictDeCaseTmpl.TYPE
            // constant, so changing its value moves the field for both entities.
            get { return base.GetInt(DictDeCaseTmpl.TYPE); }
            set
            {
                SetValue(value, DictDeCaseTmpl.TYPE);
            }
        }
        /// <summary>
        /// IsEnable goes through JavaBoolConvert rather than Json.NET's default bool handling, so
        /// the JSON form of this flag is whatever that converter reads and writes.
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable
        {
            get { return base.GetBool(DictionaryModel.IS_ENABLE); }
            set
            {
                SetValue(value, DictionaryModel.IS_ENABLE);
            }
        }
        [JsonProperty]
        public string Remark
        {
            get { return base.GetString(DictionaryModel.REMARK); }
            set
            {
                SetValue(value, DictionaryModel.REMARK);
            }
        }
        [JsonProperty]
        public long? UserId
        {
            // Unlike the typed getters above, this casts the raw GetValue result to long?, so a
            // null stored value comes back as null.
            get { return (long?)GetValue(DictionaryModel.USER_ID); }
            set
            {
                SetValue(value, DictionaryModel.USER_ID);
            }
        }
        /// <summary>
        /// UpdateTime is serialized by JavaDateTimeConvert instead of Json.NET's default date
        /// format.
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            get { return base.GetDateTime(DictionaryModel.UPDATE_TIME); }
            set
            {
                SetValue(value, DictionaryModel.UPDATE_TIME);
            }
        }
        [JsonProperty]
        public string HospCode
        {
            get { return base.GetString(DictionaryModel.HOSP_CODE); }
            set
            {
                SetValue(value, DictionaryModel.HOSP_CODE);
            }
        }
    }
}
