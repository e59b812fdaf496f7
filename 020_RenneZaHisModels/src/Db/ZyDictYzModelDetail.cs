/*
 * Holds one detail row of an order template as a data carrier with no logic of its own. Every
 * property is marked [JsonProperty], so Newtonsoft.Json reads and writes it even under opt-in
 * member serialization, using the property name unchanged as the JSON key. RecDate, IsPs and IsZt
 * go through the custom converters from RenneZa.Common.Converter, while all other members use the
 * serializer's default handling. Nullable numerics such as TotalNum and IntervalNum stay null when
 * a value is absent, whereas plain int, long and decimal members fall back to zero.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// A row is identified by Id. ModelId links it to its template, and YzNo and FyzNo place it as
    /// an order or an attached order. Nothing in the class checks that these numbers agree with
    /// each other, so consistency is up to whoever fills the row.
    /// </summary>
    public class ZyDictYzModelDetail : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get; set; }
        /// <summary>
        /// 门诊诊断模板ID
        /// </summary>
        [JsonProperty]
        public long ModelId { get; set; }
        /// <summary>
        /// 医嘱No
        /// </summary>
        [JsonProperty]
        public long YzNo { get; set; }
        /// <summary>
        /// 附医嘱No
        /// </summary>
        [JsonProperty]
        public long FyzNo { get; set; }
        /// <summary>
        /// 收费项目类别
        ///    1-药品
        ///    2-治疗检查
        ///    3-手术
        ///    4-检验
        ///    5-材料
        ///    6-床位费
        ///    7-护理费
        /// </summary>
        [JsonProperty]
        public int ItemType { get; set; }
        /// <summary>
        /// 医嘱类型
        /// 1-长期
        /// 2-临时
        /// </summary>
        [JsonProperty]
        public int YjType { get; set; }
        /// <summary>
        /// 医嘱类型CODE
        /// </summary>
        [JsonProperty]
        public string YzTypeCode { get; set; }
        /// <summary>
        /// 医嘱项目名称
        /// </summary>
        [JsonProperty]
        public string YzThing { get; set; }
        /// <summary>
        /// 医嘱项目编码
        /// </summary>
        [JsonProperty]
        public string ItemCode { get; set; }
        /// <summary>
        /// 显示内容
        /// </summary>
        [JsonProperty]
        public string ItemNames { get; set; }
        /// <summary>
        /// 总量/子医嘱总量
        /// </summary>
        [JsonProperty]
        public decimal? TotalNum { get; set; }
        /// <summary>
        /// 总计量单位
        /// </summary>
        [JsonProperty]
        public string TotalUnit { get; set; }
        /// <summary>
        /// 单量
        /// </summary>
        [JsonProperty]
        public decimal? SingleNum { get; set; }
        /// <summary>
        /// 单量单位
        /// </summary>
        [JsonProperty]
        public string MeasureUnit { get; set; }
        /// <summary>
        /// 给药途径
        /// </summary>
        [JsonProperty]
        public string DrugWayCode { get; set; }
        /// <summary>
        /// 执行频率
        /// </summary>
        [JsonProperty]
        public string FrequenceCode { get; set; }
        /// <summary>
        /// 频率名称
        /// </summary>
        [JsonProperty]
        public string FrequenceName { get; set; }
        /// <summary>
        /// 治疗天数
        /// </summary>
        [JsonProperty]
        public int? IntervalNum { get; set; }
        /// <summary>
        /// 间隔天数
        /// </summary>
        [JsonProperty]
        public string IntervalUnit { get; set; }
        /// <summary>
        /// 间隔执行次数
        /// </summary>
        [JsonProperty]
        public int? IntervalPerformTimes { get; set; }
        /// <summary>
        /// 接收科室ID
        /// </summary>
        [JsonProperty]
        public long ReceiveDeptId { get; set; }
        /// <summary>
        /// 接收日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? RecDate { get; set; }
        /// <summary>
        /// 价格/唐
        /// </summary>
        [JsonProperty]
        public int PriceTang { get; set; }
        /// <summary>
        /// 医师嘱托（备注）
        /// </summary>
        [JsonProperty]
        public string DoctorZt { get; set; }
        /// <summary>
        /// 特殊用法
        /// </summary>
        [JsonProperty]
        public string SpecialUsage { get; set; }
        /// <summary>
        /// 皮试
        /// 0否
        /// 1是
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsPs { get; set; }
        /// <summary>
        /// 是否带嘱托（备注）
        /// 0 否
        /// 1 是
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsZt { get; set; }
        /// <summary>
        /// 检查部位
        /// </summary>
        [JsonProperty]
        public string CheckBody { get; set; }
        /// <summary>
        /// 模板行带入医嘱的字段
        /// </summary>
        /// <summary>
        /// 模板明细ID
        /// </summary>
        [JsonProperty]
        public long Id { get; set; }
        /// <summary>
        /// ItemName is a separate property from ItemNames above. A JSON key fills only the property
        /// whose name matches it, so code reading either one must allow for the other being empty.
        /// </summary>
        [JsonProperty]
        public string ItemName { get; set; }
        [JsonProperty]
        public string DeptCode { get; set; }
        [JsonProperty]
        public string CountUnit { get; set; }
        [JsonProperty]
        public string SampleNumbers { get; set; }
        [JsonProperty]
        public string LabIdenti { get; set; }
        [JsonProperty]
        public string CheckPart { get; set; }
        [JsonProperty]
        public string CalNo { get; set; }
        [JsonProperty]
        public string ReceptionType { get; set; }
        [JsonProperty]
        public string ReceptionUnit { get; set; }
        [JsonProperty]
        public string RecFlag { get; set; }
        [JsonProperty]
        public string PreTime { get; set; }
        [JsonProperty]
        public string ControlFlag { get; set; }
        /// <summary>
        /// SingleDose is kept as text, unlike the decimal? SingleNum. No numeric parsing or range
        /// check happens when a dose arrives through this property.
        /// </summary>
        [JsonProperty]
        public string SingleDose { get; set; }
        [JsonProperty]
        public string DoseCountUnit { get; set; }
        [JsonProperty]
        public string Prescription { get; set; }
        [JsonProperty]
        public string RecipeNo { get; set; }
        [JsonProperty]
        public string OperLevel { get; set; }
        [JsonProperty]
        public string OperLocusFlag { get; set; }
        [JsonProperty]
        public string AntiTag { get; set; }
        [JsonProperty]
        public string SkinTestOrder { get; set; }
        [JsonProperty]
        public string SkinTestResult { get; set; }
        [JsonProperty]
        public string KssFlag { get; set; }
        [JsonProperty]
        public string MethodCode { get; set; }
        /// <summary>
        /// FrequencyCode is distinct from FrequenceCode. Both are plain strings with no link in
        /// this class, so setting one leaves the other unchanged.
        /// </summary>
        [JsonProperty]
        public string FrequencyCode { get; set; }
        [JsonProperty]
        public string PushSpeed { get; set; }
        [JsonProperty]
        public string SpeedUnit { get; set; }
        [JsonProperty]
        public string UsedTime { get; set; }
        [JsonProperty]
        public string OperationOrderFlag { get; set; }
        /// <summary>
        /// FrequencyTimes and the int members after it are non-nullable. A JSON row that omits one
        /// deserializes it as 0, and an explicit JSON null for one makes Newtonsoft.Json throw,
        /// unlike the int? members such as IntervalNum.
        /// </summary>
        [JsonProperty]
        public int FrequencyTimes { get; set; }
        /// <summary>
        /// NeedSkinTest is an int with no converter, unlike the bool IsPs, so it holds whatever
        /// number the JSON carries; for example, 2 stays 2 rather than being mapped to true or
        /// false.
        /// </summary>
        [JsonProperty]
        public int NeedSkinTest { get; set; }
        [JsonProperty]
        public int RegInvdFlag { get; set; }
        [JsonProperty]
        public int InvdFlag { get; set; }
        [JsonProperty]
        public int YzPropNo { get; set; }
        [JsonProperty]
        public int ReceProp { get; set; }
        /// <summary>
        /// YzType is independent of YjType above, which the existing comment describes as long-term
        /// or temporary. Both are ints and nothing here keeps them in step.
        /// </summary>
        [JsonProperty]
        public int YzType { get; set; }
        /// <summary>
        /// ItemQty and ReceptionCount are non-nullable decimals, so an absent quantity reads as 0
        /// rather than null, unlike TotalNum. A caller therefore cannot tell a missing quantity
        /// from a real zero.
        /// </summary>
        [JsonProperty]
        public decimal ItemQty { get; set; }
        [JsonProperty]
        public decimal ReceptionCount { get; set; }
        /// <summary>
        /// RelaOrderNo defaults to 0 when the key is absent, so after deserialization 0 is what a
        /// row without a related order number carries.
        /// </summary>
        [JsonProperty]
        public long RelaOrderNo { get; set; }
        /// <summary>
        /// 已适配（显示为╲）
        /// </summary>
        [JsonProperty]
        public bool Fitted { get; set; }
    }
}
