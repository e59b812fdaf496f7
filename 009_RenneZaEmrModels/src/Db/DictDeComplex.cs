/*
 * Exposes a case-node dictionary row as typed properties over DictionaryModel's key store, with
 * each getter and setter pair reading and writing one key. Its columns largely mirror
 * DictDeCaseTmpl, and the two types share key constants. PID is accessed through this class and is
 * also used by DictDeCaseTmpl.Pid, while Type here is stored under DictDeCaseTmpl.TYPE. Because
 * the values live only in the inherited store, the JSON form depends on the [JsonProperty]
 * attributes and on the converters on the bool and date fields.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using RenneZa.His.Models;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病历节点表实体
    /// </summary>
    public partial class DictDeComplex : DictionaryModel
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
            // Idx is a plain int here, read via GetInt, whereas DictDeComplexOption declares it as
            // int? and reads it with a cast.
            get { return base.GetInt(DictionaryModel.IDX); }
            set
            {
                SetValue(value, DictionaryModel.IDX);
            }
        }
        /// <summary>
        /// IsType is stored under its own IS_TYPE key and, like IsEnable, is serialized through
        /// JavaBoolConvert.
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
        public bool IsType
        {
            get { return base.GetBool(DictDeComplex.IS_TYPE); }
            set
            {
                SetValue(value, DictDeComplex.IS_TYPE);
            }
        }
        [JsonProperty]
        public int Type
        {
            // This property depends on DictDeCaseTmpl.TYPE, so changing or removing that constant
            // also changes where this property stores its value.
            get { return base.GetInt(DictDeCaseTmpl.TYPE); }
            set
            {
                SetValue(value, DictDeCaseTmpl.TYPE);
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
            // The nullable cast of the raw GetValue result lets a null user id read back as null,
            // unlike the long-valued Id and Pid.
            get { return (long?)GetValue(DictionaryModel.USER_ID); }
            set
            {
                SetValue(value, DictionaryModel.USER_ID);
            }
        }
        /// <summary>
        /// JavaDateTimeConvert sets the JSON date format of UpdateTime, the same converter
        /// DictDeCaseTmpl uses for its UpdateTime.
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
