using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 手术申请单
    /// </summary>
    public class ZySurgeryApply : DictionaryModel
    {
        #region 属性
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString(ResourceStrings.Get(4414)); } set { SetValue(value,ResourceStrings.Get(4414)); } }
        
        /// <summary>
        /// 挂号ID
        /// </summary>
        [JsonProperty]
        public string RegisterId { get { return GetString(ResourceStrings.Get(234)); } set { SetValue(value,ResourceStrings.Get(234)); } }
        
        /// <summary>
        /// 手术申请单号
        /// </summary>
        [JsonProperty]
        public long ApplyNo { get { return GetLong(ResourceStrings.Get(61590)); } set { SetValue(value,ResourceStrings.Get(61590)); } }
      
        /// <summary>
        /// 申请日期
        /// </summary>
        [JsonProperty] 
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ApplyDate  { get { return GetDateTime(ResourceStrings.Get(13850)); }set { SetValue(value,ResourceStrings.Get(13850)); } }
        
        /// <summary>
        /// 申请科室ID
        /// </summary>
        [JsonProperty]
        public long ApplyDept { get { return GetLong(ResourceStrings.Get(60374)); } set { SetValue(value,ResourceStrings.Get(60374)); } }

        /// <summary>
        /// 医嘱时间
        /// </summary>
        [JsonProperty] 
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime YzDateTime { get { return GetDateTime(ResourceStrings.Get(68102)); } set { SetValue(value,ResourceStrings.Get(68102)); } }

        /// <summary>
        /// 手术代码
        /// </summary>
        [JsonProperty]
        public string SurgeryCode { get { return GetString(ResourceStrings.Get(16622)); } set { SetValue(value,ResourceStrings.Get(16622)); } }

        /// <summary>
        /// 手术名称
        /// </summary>
        [JsonProperty]
        public string SurgeryName { get { return GetString(ResourceStrings.Get(16596)); } set { SetValue(value,ResourceStrings.Get(16596)); } }

        /// <summary>
        /// 手术科室ID
        /// </summary>
        [JsonProperty]
        public long SurgeryDept { get { return GetLong(ResourceStrings.Get(68126)); } set { SetValue(value,ResourceStrings.Get(68126)); } }

        /// <summary>
        /// 替代手术代码
        /// </summary>
        [JsonProperty]
        public string AltSurgeryCode { get { return GetString(ResourceStrings.Get(68152)); } set { SetValue(value,ResourceStrings.Get(68152)); } }

        /// <summary>
        /// 替代手术名称
        /// </summary>
        [JsonProperty]
        public string AltSurgeryName { get { return GetString(ResourceStrings.Get(68184)); } set { SetValue(value,ResourceStrings.Get(68184)); } }

        /// <summary>
        /// 手术等级
        /// </summary>
        [JsonProperty]
        public string SurgeryLevel { get { return GetString(ResourceStrings.Get(68216)); } set { SetValue(value,ResourceStrings.Get(68216)); } }

        /// <summary>
        /// 手术类型
        /// </summary>
        [JsonProperty]
        public string SurgeryType { get { return GetString(ResourceStrings.Get(62088)); } set { SetValue(value,ResourceStrings.Get(62088)); } }

        /// <summary>
        /// 危险等级
        /// </summary>
        [JsonProperty]
        public string DangerLevel { get { return GetString(ResourceStrings.Get(68244)); } set { SetValue(value,ResourceStrings.Get(68244)); } }

        /// <summary>
        /// 随机
        /// </summary>
        [JsonProperty]
        public string Anyday { get { return GetString(ResourceStrings.Get(68270)); } set { SetValue(value,ResourceStrings.Get(68270)); } }

        /// <summary>
        /// 切口等级
        /// </summary>
        [JsonProperty]
        public string IncisionLevel { get { return GetString(ResourceStrings.Get(68286)); } set { SetValue(value,ResourceStrings.Get(68286)); } }

        /// <summary>
        /// 是否植入
        /// </summary>
        [JsonProperty] 
        public int? Inplant { get { return (int?)GetValue(ResourceStrings.Get(68316)); } set { SetValue(value,ResourceStrings.Get(68316)); } }

        /// <summary>
        /// 术者Id
        /// </summary>
        [JsonProperty]
        public long DoctorId { get { return GetLong(ResourceStrings.Get(24520)); } set { SetValue(value,ResourceStrings.Get(24520)); } }

        /// <summary>
        /// 手术医生
        /// </summary>
        [JsonProperty]
        public string DoctorName { get { return GetString(ResourceStrings.Get(26524)); } set { SetValue(value,ResourceStrings.Get(26524)); } }

        /// <summary>
        /// 助手1ID
        /// </summary>
        [JsonProperty] 
        public long? Doctor1Id { get { return (long?)GetValue(ResourceStrings.Get(68334)); } set { SetValue(value,ResourceStrings.Get(68334)); } }

        /// <summary>
        /// 助手1
        /// </summary>
        [JsonProperty]
        public string Doctor1Name { get { return GetString(ResourceStrings.Get(68356)); } set { SetValue(value,ResourceStrings.Get(68356)); } }

        /// <summary>
        /// 助手2ID
        /// </summary>
        [JsonProperty] 
        public long? Doctor2Id { get { return (long?)GetValue(ResourceStrings.Get(68382)); } set { SetValue(value,ResourceStrings.Get(68382)); } }

        /// <summary>
        /// 助手2
        /// </summary>
        [JsonProperty]
        public string Doctor2Name { get { return GetString(ResourceStrings.Get(68404)); } set { SetValue(value,ResourceStrings.Get(68404)); } }

        /// <summary>
        /// 助手3ID
        /// </summary>
        [JsonProperty] 
        public long? Doctor3Id { get { return (long?)GetValue(ResourceStrings.Get(68430)); } set { SetValue(value,ResourceStrings.Get(68430)); } }

        /// <summary>
        /// 助手3
        /// </summary>
        [JsonProperty]
        public string Doctor3Name { get { return GetString(ResourceStrings.Get(68452)); } set { SetValue(value,ResourceStrings.Get(68452)); } }

        /// <summary>
        /// 术前诊断
        /// </summary>
        [JsonProperty]
        public string PreDiagnosis { get { return GetString(ResourceStrings.Get(61734)); } set { SetValue(value,ResourceStrings.Get(61734)); } }

        /// <summary>
        /// 术前诊断码
        /// </summary>
        [JsonProperty]
        public string PreDiagnosisCode { get { return GetString(ResourceStrings.Get(61762)); } set { SetValue(value,ResourceStrings.Get(61762)); } }

        /// <summary>
        /// 输血类型
        /// </summary>
        [JsonProperty]
        public string TransfusionType { get { return GetString(ResourceStrings.Get(68478)); } set { SetValue(value,ResourceStrings.Get(68478)); } }

        /// <summary>
        /// Rh类型
        /// </summary>
        [JsonProperty]
        public string RhType { get { return GetString(ResourceStrings.Get(68512)); } set { SetValue(value,ResourceStrings.Get(68512)); } }

        /// <summary>
        /// 出血量 预计
        /// </summary>
        [JsonProperty]
        public string ExpectedBloodLoss { get { return GetString(ResourceStrings.Get(68528)); } set { SetValue(value,ResourceStrings.Get(68528)); } }

        /// <summary>
        /// 传染病模式
        /// </summary>
        [JsonProperty]
        public string InfectiousDisease { get { return GetString(ResourceStrings.Get(68566)); } set { SetValue(value,ResourceStrings.Get(68566)); } }

        /// <summary>
        /// 当日第 台
        /// </summary>
        [JsonProperty]
        public string SurgeryCount { get { return GetString(ResourceStrings.Get(68604)); } set { SetValue(value,ResourceStrings.Get(68604)); } }

        /// <summary>
        /// 特殊要求
        /// </summary>
        [JsonProperty]
        public string SpecialRequest { get { return GetString(ResourceStrings.Get(68632)); } set { SetValue(value,ResourceStrings.Get(68632)); } }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get { return GetString(ResourceStrings.Get(4298)); } set { SetValue(value,ResourceStrings.Get(4298)); } }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty] 
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateTime { get { return (DateTime?)GetValue(ResourceStrings.Get(14302)); } set { SetValue(value,ResourceStrings.Get(14302)); } }

        /// <summary>
        /// 创建人
        /// </summary>
        [JsonProperty]
        public long CreateDoctor { get { return GetLong(ResourceStrings.Get(68664)); } set { SetValue(value,ResourceStrings.Get(68664)); } }

        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonProperty] 
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateTime { get { return (DateTime?)GetValue(ResourceStrings.Get(9176)); } set { SetValue(value,ResourceStrings.Get(9176)); } }

        /// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty] 
        public long? UpdateDoctor { get { return (long?)GetValue(ResourceStrings.Get(68692)); } set { SetValue(value,ResourceStrings.Get(68692)); } }

        /// <summary>
        /// 是否删除
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDel { get { return GetBool(ResourceStrings.Get(63588)); } set { SetValue(value,ResourceStrings.Get(63588)); } }

        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public int Status { get { return GetInt(ResourceStrings.Get(9112)); } set { SetValue(value,ResourceStrings.Get(9112)); } }

        /// <summary>
        /// 创建方式
        /// </summary>
        [JsonProperty]
        public int CreateType { get { return GetInt(ResourceStrings.Get(68720)); } set { SetValue(value,ResourceStrings.Get(68720)); } }
        #endregion
    }
}
