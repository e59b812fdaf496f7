/*
 * Holds one detail row tied to an application through ApplyId, as a flat bag of typed properties
 * that Json.NET reads and writes. Each property opts in to serialization with JsonProperty. The
 * date fields use JavaDateTimeConvert and the true/false fields use JavaBoolConvert in place of
 * Json.NET's default handling. No property has its own backing field: each getter and setter calls
 * the inherited DictionaryModel helpers, so values live in the base model. Most dated steps come
 * in pairs of a nullable date and a string naming who acted, such as PrintDate with PrintOperator.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Non-nullable properties (ApplyId, ApplyKind, ApplySource, Status, IsPrint) read through the
    /// typed GetLong, GetInt and GetBool helpers. The nullable ones cast the result of GetValue
    /// directly instead. A direct cast to a nullable type only succeeds when the stored object is
    /// null or a boxed value of exactly that type. For example, a boxed int stored under YzCode
    /// makes the long? cast throw InvalidCastException, and a boxed decimal works for YjFare but
    /// not for ResultType. Any new nullable property must keep its setter type and its cast type
    /// the same. ResultType's own comment gives its codes as 3, 2 and 1.
    /// </summary>
    public class YjApplyDetail
        : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 申请Id
        /// </summary>
        [JsonProperty]
        public long ApplyId { get { return GetLong(); } set { SetValue(value); } }
        /// <summary>
        /// 医嘱编码
        /// </summary>
        [JsonProperty]
        public string YjCode { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 医嘱名称
        /// </summary>
        [JsonProperty]
        public string YjName { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 医嘱类型
        /// </summary>
        [JsonProperty]
        public int ApplyKind { get { return GetInt(); } set { SetValue(value); } }
        /// <summary>
        /// 检查来源
        /// </summary>
        [JsonProperty]
        public int ApplySource { get { return GetInt(); } set { SetValue(value); } }
        /// <summary>
        /// 执行单号
        /// </summary>
        [JsonProperty]
        public string ExplNum { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 条形码号
        /// </summary>
        [JsonProperty]
        public string BarCodeNum { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 条形码生成时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BarDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 操作员
        /// </summary>
        [JsonProperty]
        public string BarOperator { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检查费用
        /// </summary>
        [JsonProperty]
        public decimal? YjFare { get { return (decimal?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 是否打印
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPrint { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 打印人
        /// </summary>
        [JsonProperty]
        public string PrintOperator { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 打印日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PrintDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 检查状态
        /// </summary>
        [JsonProperty]
        public int Status { get { return GetInt(); } set { SetValue(value); } }
        /// <summary>
        /// 划费日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PayOffDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 划费医生
        /// </summary>
        [JsonProperty]
        public string PayOffDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 接收日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ReceiveDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 接收医生
        /// </summary>
        [JsonProperty]
        public string ReceiveDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 登记日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RegDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 登记医生
        /// </summary>
        [JsonProperty]
        public string RegDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 审核日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ShDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 审核医生
        /// </summary>
        [JsonProperty]
        public string ShDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检验流程号
        /// </summary>
        [JsonProperty]
        public string YjFlowCode { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检验日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? YjDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 检验医生
        /// </summary>
        [JsonProperty]
        public string YjDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 录入日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ReportDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 录入者
        /// </summary>
        [JsonProperty]
        public string ReportDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 审查日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ShReportDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 审查者
        /// </summary>
        [JsonProperty]
        public string ShReportDoctor { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 报告仪器检验
        /// </summary>
        [JsonProperty]
        public string DevchkNum { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 标本
        /// </summary>
        [JsonProperty]
        public string Exemplar { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 执行科室
        /// </summary>
        [JsonProperty]
        public string ExplSta { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 电脑时间
        /// </summary>
        [JsonProperty]
        public string ExplTime { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检查仪器名称
        /// </summary>
        [JsonProperty]
        public string DeviceName { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 报告描述
        /// </summary>
        [JsonProperty]
        public string YjResult { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string YjMemo { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检查部位
        /// </summary>
        [JsonProperty]
        public string CheckArea { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 与检查方式大小一致
        /// </summary>
        [JsonProperty]
        public string CheckName { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检测方法1
        /// </summary>
        [JsonProperty]
        public string CheckMethod { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检弯委托:仍未
        /// </summary>
        [JsonProperty]
        public string CheckDescRipt { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 结果类型:数值3、描述2、阴阳1
        /// </summary>
        [JsonProperty]
        public int? ResultType { get { return (int?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 是否结果判断
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsCkResult { get { return (bool?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 外院可见
        /// </summary>
        [JsonProperty]
        public string OrgoutFlag { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 病房组名
        /// </summary>
        [JsonProperty]
        public string OrGroupName { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 否在AP端存储格式数据
        /// </summary>
        [JsonProperty]
        public string DataFormatSave { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 组织ID
        /// </summary>
        [JsonProperty]
        public string OrganId { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 检查影像地址
        /// </summary>
        [JsonProperty]
        public string ImageAddress { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 打印模板
        /// </summary>
        [JsonProperty]
        public long? YzCode { get { return (long?)GetValue(); } set { SetValue(value); } }

    }
}
