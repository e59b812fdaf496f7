/*
 * Gives a typed view of an apply record kept as key-value data in the inherited DictionaryModel
 * store. Each property getter reads one column key from hisConst.DbColumn and each setter writes
 * the same key back with SetValue, so a value set through a property is what the matching getter
 * later returns. The keys come from several column groups (Yp, Yj, Sicker, Yz, FeeAction), not
 * only Yj. Json.NET serializes the properties marked JsonProperty; dates pass through
 * JavaDateTimeConvert and flags through JavaBoolConvert. The class has no other fields or logic.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Has no own fields: every property is a view over the inherited store, so renaming a key
    /// constant changes which stored value a property reaches.
    /// </summary>
    public class YjApplyRec : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            // The hospital code key is taken from the Yp column group, unlike most keys here, so
            // it matches whatever that constant names.
            get { return this.GetString(hisConst.DbColumn.Yp.HospitalCode); }
            set { this.SetValue(value, hisConst.DbColumn.Yp.HospitalCode); }
        }
        /// <summary>
        /// 申请单Id
        /// </summary>
        [JsonProperty]
        public Int64 ApplyId
        {
            // Non-nullable long read through GetLong; how a missing value is turned into a number
            // is decided by GetLong, not here.
            get { return this.GetLong(hisConst.DbColumn.Yj.ApplyId); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyId); }
        }
        /// <summary>
        /// 申请单类型（0 药品单，1试剂单，2制剂单）
        /// </summary>
        [JsonProperty]
        public int ApplyKind
        {
            // The setter stores any int; the 0/1/2 kinds in the summary are not checked here.
            get { return this.GetInt(hisConst.DbColumn.Yj.ApplyKind); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyKind); }
        }
        /// <summary>
        /// 申请单来源
        /// </summary>
        [JsonProperty]
        public int ApplySource
        {
            get { return this.GetInt(hisConst.DbColumn.Yj.ApplySource); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplySource); }
        }
        /// <summary>
        /// 病人编码
        /// </summary>
        [JsonProperty]
        public string SickCode
        {
            // Patient fields use keys from the Sicker group, so they line up with columns of that
            // name wherever the same constants are used.
            get { return this.GetString(hisConst.DbColumn.Sicker.SickCode); }
            set { this.SetValue(value, hisConst.DbColumn.Sicker.SickCode); }
        }
        /// <summary>
        /// 病人姓名
        /// </summary>
        [JsonProperty]
        public string SickName
        {
            get { return this.GetString(hisConst.DbColumn.Sicker.SickName); }
            set { this.SetValue(value, hisConst.DbColumn.Sicker.SickName); }
        }
        /// <summary>
        /// 病人性别
        /// </summary>
        [JsonProperty]
        public string SickSex
        {
            get { return this.GetString(hisConst.DbColumn.Sicker.SickSex); }
            set { this.SetValue(value, hisConst.DbColumn.Sicker.SickSex); }
        }
        /// <summary>
        /// 病人年龄
        /// </summary>
        [JsonProperty]
        public int? SickAge
        {
            // The direct cast unboxes, so the stored object must be a boxed int or null; a boxed
            // long or decimal under this key throws InvalidCastException here.
            get { return (int?)this.GetValue(hisConst.DbColumn.Sicker.SickAge); }
            set { this.SetValue(value, hisConst.DbColumn.Sicker.SickAge); }
        }
        /// <summary>
        /// 病人年龄单位
        /// </summary>
        [JsonProperty]
        public string AgeUnit
        {
            get { return this.GetString(hisConst.DbColumn.Sicker.AgeUnit); }
            set { this.SetValue(value, hisConst.DbColumn.Sicker.AgeUnit);}
        }
        /// <summary>
        /// 病人身份证号
        /// </summary>
        [JsonProperty]
        public string IdenCard
        {
            get{ return this.GetString(hisConst.DbColumn.Sicker.IdenCard); }
            set { this.SetValue(value, hisConst.DbColumn.Sicker.IdenCard); }
        }
        /// <summary>
        /// 医嘱号
        /// </summary>
        [JsonProperty]
        public long? YzNo
        {
            // Same unboxing rule: only a boxed long or null can be read back without an
            // InvalidCastException.
            get { return (long?)this.GetValue(hisConst.DbColumn.Yz.YzNo); }
            set { this.SetValue(value, hisConst.DbColumn.Yz.YzNo); }
        }

        /// <summary>
        /// 申请部位 
        /// </summary>
        [JsonProperty]
        public string Target
        {
            get{ return this.GetString(hisConst.DbColumn.Yj.Target); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.Target); }
        }
        /// <summary>
        /// 申请内容编码
        /// </summary>
        [JsonProperty]
        public string YjCode
        {
            get { return this.GetString(hisConst.DbColumn.Yj.YjCode); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.YjCode); }
        }
        /// <summary>
        /// 申请内容名称
        /// </summary>
        [JsonProperty]
        public string YjName
        {
            get { return this.GetString(hisConst.DbColumn.Yj.YjName); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.YjName); }
        }
        /// <summary>
        /// 检查设备
        /// </summary>
        [JsonProperty]
        public string CheckEq
        {
            get{ return this.GetString(hisConst.DbColumn.Yj.CheckEq); }
            set{ this.SetValue(value, hisConst.DbColumn.Yj.CheckEq); }
        }
        /// <summary>
        /// 检查体位
        /// </summary>
        [JsonProperty]
        public string CheckBody
        {
            get{ return this.GetString(hisConst.DbColumn.Yj.CheckBody); }
            set{ this.SetValue(value, hisConst.DbColumn.Yj.CheckBody); }
        }
        /// <summary>
        /// 检查所需费用
        /// </summary>
        [JsonProperty]
        public decimal? YjFare
        {
            // Unboxing to decimal? requires the stored value to be a decimal; a stored double, for
            // example, fails the cast.
            get { return (decimal?)this.GetValue(hisConst.DbColumn.Yj.YjFare); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.YjFare); }
        }
        /// <summary>
        /// 临床症状及诊断
        /// </summary>
        [JsonProperty]
        public string Diagnosis
        {
            get { return this.GetString(hisConst.DbColumn.Yj.Diagnosis); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.Diagnosis); }
        }
        /// <summary>
        /// 申请科室 
        /// </summary>
        [JsonProperty]
        public long? ApplyDeptId
        {
            // Nullable department id, while ApplyDoctorId below is non-nullable and read through
            // GetLong.
            get { return (long?)this.GetValue(hisConst.DbColumn.Yj.ApplyDeptId); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyDeptId); }
        }
        /// <summary>
        /// 申请科室名 
        /// </summary>
        [JsonProperty]
        public string ApplyDept
        {
            get { return this.GetString(hisConst.DbColumn.Yj.ApplyDept); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyDept); }
        }
        /// <summary>
        /// 申请医生 
        /// </summary>
        [JsonProperty]
        public string ApplyDoctor
        {
            get { return this.GetString(hisConst.DbColumn.Yj.ApplyDoctor); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyDoctor); }
        }
        /// <summary>
        /// 申请医生Id 
        /// </summary>
        [JsonProperty]
        public Int64 ApplyDoctorId
        {
            // GetLong is used here, unlike the direct cast on ApplyDeptId, so a null entry does
            // not reach a nullable cast.
            get { return this.GetLong(hisConst.DbColumn.Yj.ApplyDoctorId); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyDoctorId); }
        }
        /// <summary>
        /// 申请日期 
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ApplyDate
        {
            // Must hold a boxed DateTime or null. JavaDateTimeConvert handles this value only
            // during JSON conversion, not when it is read from the store.
            get { return (DateTime?)this.GetValue(hisConst.DbColumn.Yj.ApplyDate); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ApplyDate); }
        }
        /// <summary>
        /// 条码号 
        /// </summary>
        [JsonProperty]
        public string BarCodeNum
        {
            get { return this.GetString(hisConst.DbColumn.Yj.BarCodeNum); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.BarCodeNum); }
        }
        /// <summary>
        /// 预约时间
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PreTime
        {
            // Same nullable DateTime unboxing rule as ApplyDate.
            get { return (DateTime?)this.GetValue(hisConst.DbColumn.Yj.PreTime); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.PreTime); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Memo
        {
            get { return this.GetString(hisConst.DbColumn.Yj.Memo); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.Memo); }
        }
        /// <summary>
        /// 处方医生ID
        /// </summary>
        [JsonProperty]
        public Int64 OperatorId
        {
            // The operator id key comes from the FeeAction group, so this property shares that
            // column name with fee records.
            get { return this.GetLong(hisConst.DbColumn.FeeAction.Operator); }
            set { this.SetValue(value, hisConst.DbColumn.FeeAction.Operator); }
        }
        /// <summary>
        /// 处方医生
        /// </summary>
        [JsonProperty]
        public string OperatorName
        {
            // Paired with OperatorId through the FeeAction group keys.
            get { return this.GetString(hisConst.DbColumn.FeeAction.OperatorName); }
            set { this.SetValue(value, hisConst.DbColumn.FeeAction.OperatorName); }
        }
        /// <summary>
        /// 开单日期 
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            // Non-nullable and read via GetDateTime, unlike the other dates here, which are cast
            // from GetValue and may be null.
            get { return this.GetDateTime(hisConst.DbColumn.Yj.RecDate); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.RecDate); }
        }
        /// <summary>
        /// 打印标识 
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsPrint
        {
            // Read through GetBool into a plain bool. JavaBoolConvert controls only the JSON form
            // of the flag.
            get { return this.GetBool(hisConst.DbColumn.Yj.IsPrint); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.IsPrint); }
        }
        /// <summary>
        /// 打印操作人
        /// </summary>
        [JsonProperty]
        public string PrintOperator
        {
            // The property name differs from its key constant, PrintOper.
            get { return this.GetString(hisConst.DbColumn.Yj.PrintOper); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.PrintOper); }
        }
        /// <summary>
        /// 打印日期 
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PrintDate
        {
            // Nullable print date; a DateTime or null must be stored under this key for the cast
            // to succeed.
            get { return (DateTime?)this.GetValue(hisConst.DbColumn.Yj.PrintDate); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.PrintDate); }
        }
        /// <summary>
        /// 处方状态
        /// </summary>
        [JsonProperty]
        public int Status
        {
            // Non-nullable status read via GetInt, while ReqStatus below is nullable and read with
            // a direct cast.
            get { return this.GetInt(hisConst.DbColumn.Yj.Status); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.Status); }
        }
        /// <summary>
        /// 请求状态
        /// </summary>
        [JsonProperty]
        public int? ReqStatus
        {
            // The stored value must be a boxed int or null, so a value held as another numeric
            // type fails this cast.
            get { return (int?)this.GetValue(hisConst.DbColumn.Yj.ReqStatus); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.ReqStatus); }
        }
        /// <summary>
        /// 病区床号
        /// </summary>
        [JsonProperty]
        public string BedNo
        {
            get { return this.GetString(hisConst.DbColumn.Sicker.BedNo); }
            // Writes the bed number under the Sicker group key, next to the other patient fields.
            set { this.SetValue(value,hisConst.DbColumn.Sicker.BedNo);
            }
        }
        /// <summary>
        /// 上传标志
        /// </summary>
        [JsonProperty]
        public int? UpFlag
        {
            // Nullable upload flag; as with the other int? properties, a stored long would make
            // this cast throw.
            get { return (int?)this.GetValue(hisConst.DbColumn.Yj.UpFlag); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.UpFlag); }
        }
        /// <summary>
        /// 推送标识 
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public Boolean? IsPushed
        {
            // Three-state flag: null means nothing is stored. The unboxing cast needs a boxed
            // bool, and JavaBoolConvert applies only during JSON conversion.
            get { return (Boolean?)this.GetValue(hisConst.DbColumn.Yj.IsPushed); }
            set { this.SetValue(value, hisConst.DbColumn.Yj.IsPushed); }
        }
        /// <summary>
        /// Has no summary. It reads and writes the LisId key from the Yz group rather than a Yj
        /// key.
        /// </summary>
        [JsonProperty]
        public string LisId
        {
            get { return this.GetString(hisConst.DbColumn.Yz.LisId); }
            set { this.SetValue(value, hisConst.DbColumn.Yz.LisId); }
        }
    }
}
