/*
 * Holds one patient's record as named entries inside the DictionaryModel base. Each property
 * getter reads, and each setter writes, the entry whose key is the property's own name, so the
 * properties are a typed view over that store rather than separate fields. Json.NET serializes
 * every property because of [JsonProperty], and the date passes through JavaDateTimeConvert when
 * written and read. The values cover hospital and patient codes, an upload id and status, and the
 * DRG grouping and fund payment figures of a discharge settlement.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Getter and setter of a property must use the same key string. A typo on one side makes the
    /// property read a different entry than it writes, and renaming a property does not rename its
    /// key.
    /// </summary>
    public class ZyPatientFzff : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }
        /// <summary>
        /// 医院CODE
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("HospCode"); }
            set { SetValue(value, "HospCode"); }
        }
        /// <summary>
        /// 病人CODE
        /// </summary>
        [JsonProperty]
        public string PatientCode
        {
            get { return GetString("PatientCode"); }
            set { SetValue(value, "PatientCode"); }
        }
        /// <summary>
        /// 同步ID
        /// </summary>
        [JsonProperty]
        public string UploadId
        {
            get { return GetString("UploadId"); }
            set { SetValue(value, "UploadId"); }
        }
        
        /// <summary>
        /// OP_DATE
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate
		{
			// The getter casts the stored entry to DateTime?, so the entry must hold a DateTime or
			// null. A value of another type, such as a date string, fails the cast instead of
			// being parsed.
			get { return (DateTime?)GetValue("OpDate"); }
			set { SetValue(value, "OpDate"); }
		}
        /// <summary>
        /// STATUS
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get { return GetString("Status"); }
            set { SetValue(value, "Status"); }
        }
        /// <summary>
        /// EXIT_REA 移交治疗出院医保
        /// </summary>
        [JsonProperty]
        public string ExitRea
        {
            get { return GetString("ExitRea"); }
            set { SetValue(value, "ExitRea"); }
        }
        /// <summary>
        /// FUND_CAP 统筹支付限额
        /// </summary>
        [JsonProperty]
        public decimal FundCap
        {
            // FundCap is the only amount here that is read through GetDecimal and typed as a
            // non-nullable decimal. Unlike PayStdAmt, ExitFundPayamt and DrgFundPayamt, it cannot
            // report an absent value as null.
            get { return GetDecimal("FundCap"); }
            set { SetValue(value, "FundCap"); }
        }
        /// <summary>
        /// DRG_ADMDVS DRG分组代码
        /// </summary>
        [JsonProperty]
        public string DrgAdmdvs
        {
            get { return GetString("DrgAdmdvs"); }
            set { SetValue(value, "DrgAdmdvs"); }
        }
        /// <summary>
        /// FIXMEDINSCODE 定点医疗机构编号
        /// </summary>
        [JsonProperty]
        public string FixmedinsCode
        {
            get { return GetString("FixmedinsCode"); }
            set { SetValue(value, "FixmedinsCode"); }
        }
        /// <summary>
        /// FIXMEDINSNAME 就诊医院名
        /// </summary>
        [JsonProperty]
        public string FixmedinsName
        {
            get { return GetString("FixmedinsName"); }
            set { SetValue(value, "FixmedinsName"); }
        }
        /// <summary>
        /// APPY_EXIT_TYPE 申请费用类别
        /// </summary>
        [JsonProperty]
        public string AppyExitType
        {
            get { return GetString("AppyExitType"); }
            set { SetValue(value, "AppyExitType"); }
        }
        /// <summary>
        /// Rx_DRORD_NO Rx_DRORD_NO
        /// </summary>
        [JsonProperty]
        public string RxDrordNo
        {
            get { return GetString("RxDrordNo"); }
            set { SetValue(value, "RxDrordNo"); }
        }
        /// <summary>
        /// DRG_CODG DRG病种编码
        /// </summary>
        [JsonProperty]
        public string DrgCodg
        {
            get { return GetString("DrgCodg"); }
            set { SetValue(value, "DrgCodg"); }
        }
        /// <summary>
        /// DRG_NAME DRG病种名称
        /// </summary>
        [JsonProperty]
        public string DrgName
        {
            get { return GetString("DrgName"); }
            set { SetValue(value, "DrgName"); }
        }
        /// <summary>
        /// PAY_STD_AMT MDC疾病分类 +病种的结算支付标准 
        /// </summary>
        [JsonProperty]
        public decimal? PayStdAmt
        {
            // Casting to decimal? means the entry must hold a boxed decimal or null. A boxed
            // number of another type, such as int or double, does not unbox to decimal? and fails.
            get { return (decimal?)GetValue("PayStdAmt"); }
            set { SetValue(value, "PayStdAmt"); }
        }
        /// <summary>
        /// SETL_LIST_SN 结算清单流水号
        /// </summary>
        [JsonProperty]
        public string SetlListsn
        {
            get { return GetString("SetlListsn"); }
            set { SetValue(value, "SetlListsn"); }
        }
        /// <summary>
        /// EXIT_FUND_PAYAMT 出院审批 基金支付总额
        /// </summary>
        [JsonProperty]
        public decimal? ExitFundPayamt
        {
            get { return (decimal?)GetValue("ExitFundPayamt"); }
            set { SetValue(value, "ExitFundPayamt"); }
        }
        /// <summary>
        /// DRG_FUND_PAYAMT DRG分组统筹基金支付金额
        /// </summary>
        [JsonProperty]
        public decimal? DrgFundPayamt
        {
            get { return (decimal?)GetValue("DrgFundPayamt"); }
            set { SetValue(value, "DrgFundPayamt"); }
        }
        /// <summary>
        /// EXIT_TYPE 出院结算申请类别
        /// </summary>
        [JsonProperty]
        public string ExitType
        {
            get { return GetString("ExitType"); }
            set { SetValue(value, "ExitType"); }
        }
        /// <summary>
        /// APPY_CHK_SETL_LIST_ID 出院结算审核信息    出院结算ID 
        /// </summary>
        [JsonProperty]
        public string AppyChkSetlListId
        {
            get { return GetString("AppyChkSetlListId"); }
            set { SetValue(value, "AppyChkSetlListId"); }
        }
        /// <summary>
        /// VALI_FLAG 有效标志   0：否  1：有效
        /// </summary>
        [JsonProperty]
        public string ValiFlag
        {
            // The flag is kept as a string, so its values are the text "0" and "1" rather than
            // numbers or booleans, and any check on it has to compare strings.
            get { return GetString("ValiFlag"); }
            set { SetValue(value, "ValiFlag"); }
        }
        /// <summary>
        /// OP_USER_ID
        /// </summary>
        [JsonProperty]
        public long? OpUserId
        {
            // OpUserId is long? here but string in ZyPatientUploadStatus, so the same operator id
            // cannot be copied between the two models without a conversion.
            get { return (long?)GetValue("OpUserId"); }
            set { SetValue(value, "OpUserId"); }
        }
    }
}
