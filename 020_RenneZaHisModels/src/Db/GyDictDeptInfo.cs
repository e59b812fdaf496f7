using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 科室设置
    /// GY_DICT_DEPT_INFO
    /// </summary>
    public class GyDictDeptInfo : DictionaryModel
    {
        /// <summary>
        /// ID
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong(); set => SetValue(value); }
        /// <summary>
        /// NAME
        /// 科室名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// TYPE
        /// 科室类型
        /// </summary>
        [JsonProperty]
        public string Type { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// SUPERIOR_DEPT
        /// 上级科室
        /// </summary>
        [JsonProperty]
        public long? SuperiorDept { get => (long?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// GRADE
        /// 科室等级
        /// </summary>
        [JsonProperty]
        public long? Grade { get => (long?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// CODE
        /// 科室代码
        /// </summary>
        [JsonProperty]
        public string Code { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// YB_CODE
        /// 医保科室代码
        /// </summary>
        [JsonProperty]
        public string YbCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// YB_NAME
        /// 医保科室名称
        /// </summary>
        [JsonProperty]
        public string YbName { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// HOSPITAL_CODE
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// USE_PLACE
        /// 使用场所
        /// </summary>
        [JsonProperty]
        public int? UsePlace { get => (int?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// FLAG
        /// 标记位
        /// </summary>
        [JsonProperty]
        public int? Flag { get => (int?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// BILLING
        /// 开单科室
        /// </summary>
        [JsonProperty]
        public int? Billing { get => (int?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// RECEIVE
        /// 接收科室
        /// </summary>
        [JsonProperty]
        public int? Receive { get => (int?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// MEDICAL_TECH
        /// 医技科室
        /// </summary>
        [JsonProperty]
        public int? MedicalTech { get => (int?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// PT_CODE
        /// 上级科室代码(离开该列X后删除该列)
        /// </summary>
        [JsonProperty]
        public string PtCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// REC_DATE
        /// 最后修改时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? RecDate { get => (System.DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SEARCH_CODE
        /// 拼音简码
        /// </summary>
        [JsonProperty]
        public string SearchCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// IS_USE
        /// 是否使用
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsUse { get => (bool)(GetValue() ?? false); set => SetValue(value); }
        /// <summary>
        /// REMARK
        /// 科室说明
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// PAI_INDEX
        /// 排序位
        /// </summary>
        [JsonProperty]
        public long? PaiIndex { get => (long?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// BA_CODE
        /// ba_code(编码表中无字段)
        /// </summary>
        [JsonProperty]
        public string BaCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// FU_ZE_PERSON
        /// 负责人(离开该列X后删除该列)
        /// </summary>
        [JsonProperty]
        public string FuZePerson { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// TEL
        /// 联系方式(离开该列X后删除该列)
        /// </summary>
        [JsonProperty]
        public string Tel { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// SHI_YB_CODE
        /// 市医保科室代码
        /// </summary>
        [JsonProperty]
        public string ShiYbCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// SHI_YB_NAME
        /// 市医保科室名称
        /// </summary>
        [JsonProperty]
        public string ShiYbName { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// WBCOD
        /// 检索码(离开该列X后删除该列)
        /// </summary>
        [JsonProperty]
        public string Wbcod { get => GetString(); set => SetValue(value); }
    }
}
