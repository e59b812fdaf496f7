/*
 * Holds one inpatient registration record, covering admission, discharge, insurance settlement,
 * childbirth and billing values, none kept in fields of its own. Every property reads from and
 * writes to the key/value store in the DictionaryModel base, using the property's own name as the
 * key. Getters read through GetString for text, GetDecimal for LeaveRefund, the generic GetValue
 * for Id, and a cast of GetValue for the other nullable numbers, dates and flags. Setters hand the
 * value to SetValue. Newtonsoft.Json serializes each property marked [JsonProperty], and the date
 * and some boolean properties go through the custom converters. No call order is needed: any
 * property can be set or read at any time, and each only touches its own key.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院登记信息
    /// </summary>
    public class ZyRegisterInfo : DictionaryModel
    {
        /// <summary>
        /// 住院号
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            // GetString is looked up with the key nameof(RegisterId), which is the literal
            // "RegisterId". Because the key follows the property name, renaming this property also
            // renames the stored key, and values already written under the old name would no
            // longer be read back.
            get { return GetString(nameof(RegisterId)); }
            // SetValue takes the value first and the key second, the opposite order from the
            // getter's single key argument. New properties must keep that order or they will store
            // the key text as data.
            set { this.SetValue(value, nameof(RegisterId)); }
        }
        /// <summary>
        /// 入院时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? EnterTime
        {
            // The cast unboxes whatever is stored under "EnterTime". A stored DateTime or a null
            // reference works, but a value of any other type under this key makes the cast throw
            // InvalidCastException when it is read.
            get { return (DateTime?)GetValue(nameof(EnterTime)); }
            // A DateTime? with no value boxes to a null reference, so clearing the admission time
            // passes null to SetValue, and the getter's cast turns that null back into an empty
            // DateTime?.
            set { this.SetValue(value, nameof(EnterTime)); }
        }
        /// <summary>
        /// 入院科室
        /// </summary>
        [JsonProperty]
        public string EnterDeptId
        {
            // EnterDeptId and LeaveDeptId use separate keys, so a transfer recorded in one never
            // changes the other. Nothing in this class copies the admitting department into the
            // discharge one.
            get { return GetString(nameof(EnterDeptId)); }
            set { this.SetValue(value, nameof(EnterDeptId)); }
        }
        /// <summary>
        /// 主管医生
        /// </summary>
        [JsonProperty]
        public string ZyDoctorId
        {
            // The doctor id here is text, while MzDoctorId further down is a long?. Code that
            // compares the two has to convert one of them first.
            get { return GetString(nameof(ZyDoctorId)); }
            set { this.SetValue(value, nameof(ZyDoctorId)); }
        }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            // Name and PyCode are stored independently. Setting Name does not refresh PyCode, so
            // both must be written if both are to match.
            get { return GetString(nameof(Name)); }
            set { this.SetValue(value, nameof(Name)); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string Sex
        {
            // The setter does no checking, so null, an empty string or any code value goes
            // straight to SetValue. Any allowed set of codes has to be enforced by the caller.
            get { return GetString(nameof(Sex)); }
            set { this.SetValue(value, nameof(Sex)); }
        }
        /// <summary>
        /// 年龄
        /// </summary>
        [JsonProperty]
        public string Age
        {
            // Age is text and sits beside AgeMonthDay and Birthday under three separate keys. None
            // is worked out from another here, so changing Birthday leaves the stored Age as it
            // was.
            get { return GetString(nameof(Age)); }
            set { this.SetValue(value, nameof(Age)); }
        }
        /// <summary>
        /// 家庭住址
        /// </summary>
        [JsonProperty]
        public string Address
        {
            // Stored as plain text with no length or format limit applied in this class.
            get { return GetString(nameof(Address)); }
            set { this.SetValue(value, nameof(Address)); }
        }
        /// <summary>
        /// 工作单位
        /// </summary>
        [JsonProperty]
        public string EmpName
        {
            // The same GetString/SetValue pair as the other text fields, under the key "EmpName".
            get { return GetString(nameof(EmpName)); }
            set { this.SetValue(value, nameof(EmpName)); }
        }
        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty]
        public string Contacts
        {
            // The contact person is kept apart from the patient Name and ParentName, each under
            // its own key.
            get { return GetString(nameof(Contacts)); }
            set { this.SetValue(value, nameof(Contacts)); }
        }
        /// <summary>
        /// 联系人电话
        /// </summary>
        [JsonProperty]
        public string Telephone
        {
            // Kept as a string, so a number such as "0123" keeps its leading zero through a round
            // trip, which a numeric type would lose.
            get { return GetString(nameof(Telephone)); }
            set { this.SetValue(value, nameof(Telephone)); }
        }
        /// <summary>
        /// 入院诊断编码
        /// </summary>
        [JsonProperty]
        public string EnterDiagCode
        {
            // The admission diagnosis appears under three keys: this code, EnterDiagName and
            // RuYuanZhengDuan. Writing one does not update the others.
            get { return GetString(nameof(EnterDiagCode)); }
            set { this.SetValue(value, nameof(EnterDiagCode)); }
        }
        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty]
        public decimal? Money
        {
            // The stored value must be a decimal or null. For example, Money = 12.50m stores a
            // boxed 12.50 under "Money" and reads back as 12.50m, but an int 12 put under the same
            // key would make this cast throw.
            get { return (decimal?)GetValue(nameof(Money)); }
            set { this.SetValue(value, nameof(Money)); }
        }
        /// <summary>
        /// 是否在院
        /// </summary>
        [JsonProperty]
        public bool? IsZaiYuan
        {
            // Unlike IsAudit, IsBaby and the other boolean flags, this property has no
            // JavaBoolConvert attribute, so Newtonsoft's default boolean handling reads and writes
            // it in JSON.
            get { return (bool?)GetValue(nameof(IsZaiYuan)); }
            set { this.SetValue(value, nameof(IsZaiYuan)); }
        }
        /// <summary>
        /// 出院日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? LeaveTime
        {
            // Goes through JavaDateTimeConvert like every DateTime? property in this class. A null
            // discharge time stays null both in the store and in JSON.
            get { return (DateTime?)GetValue(nameof(LeaveTime)); }
            set { this.SetValue(value, nameof(LeaveTime)); }
        }
        /// <summary>
        /// 出院诊断编码
        /// </summary>
        [JsonProperty]
        public string LeaveDiagCode
        {
            // The discharge diagnosis code is separate from the admission code, so both can hold
            // different values for one stay.
            get { return GetString(nameof(LeaveDiagCode)); }
            set { this.SetValue(value, nameof(LeaveDiagCode)); }
        }
        /// <summary>
        /// 出院缴纳
        /// </summary>
        [JsonProperty]
        public decimal? LeaveJiaoNa
        {
            // Nullable, so "not yet paid" (null) is different from a payment of 0m. Code that adds
            // these amounts needs to handle null before doing arithmetic.
            get { return (decimal?)GetValue(nameof(LeaveJiaoNa)); }
            set { this.SetValue(value, nameof(LeaveJiaoNa)); }
        }
        /// <summary>
        /// 是否结算
        /// </summary>
        [JsonProperty]
        public int? IsSettlement
        {
            // This settlement flag is held as an int? rather than a bool?. Any stored value must
            // be a boxed int, because a stored bool or long fails the cast.
            get { return (int?)GetValue(nameof(IsSettlement)); }
            set { this.SetValue(value, nameof(IsSettlement)); }
        }
        /// <summary>
        /// 人员身份
        /// </summary>
        [JsonProperty]
        public string PersonCode
        {
            // PersonCode and PsnType are separate keys, and this class does not link one to the
            // other.
            get { return GetString(nameof(PersonCode)); }
            set { this.SetValue(value, nameof(PersonCode)); }
        }
        /// <summary>
        /// 人员类型
        /// </summary>
        [JsonProperty]
        public string PsnType
        {
            get { return GetString(nameof(PsnType)); }
            set { this.SetValue(value, nameof(PsnType)); }
        }
        /// <summary>
        /// 医疗证号
        /// </summary>
        [JsonProperty]
        public string YiLiaoIdNo
        {
            get { return GetString(nameof(YiLiaoIdNo)); }
            set { this.SetValue(value, nameof(YiLiaoIdNo)); }
        }
        /// <summary>
        /// 上传状态
        /// </summary>
        [JsonProperty]
        public string UploadStatus
        {
            // The upload state is text, while YbSettlementStatus is an int?. The two statuses are
            // therefore compared in different ways.
            get { return GetString(nameof(UploadStatus)); }
            set { this.SetValue(value, nameof(UploadStatus)); }
        }
        /// <summary>
        /// 医保登记号
        /// </summary>
        [JsonProperty]
        public string YbRegisterCode
        {
            get { return GetString(nameof(YbRegisterCode)); }
            set { this.SetValue(value, nameof(YbRegisterCode)); }
        }
        /// <summary>
        /// 是否作废
        /// </summary>
        [JsonProperty]
        public string IsVoided
        {
            // The voided flag is a string rather than a bool?, so its values are compared as text
            // and no boolean converter applies.
            get { return GetString(nameof(IsVoided)); }
            set { this.SetValue(value, nameof(IsVoided)); }
        }
        /// <summary>
        /// 医疗类型编码
        /// </summary>
        [JsonProperty]
        public int? MedicalTypeCode
        {
            // The cast needs a boxed int. Storing 3 works and reads back as 3, but storing 3L (a
            // long) under "MedicalTypeCode" makes the read throw InvalidCastException.
            get { return (int?)GetValue(nameof(MedicalTypeCode)); }
            set { this.SetValue(value, nameof(MedicalTypeCode)); }
        }
        /// <summary>
        /// 是否审核
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsAudit
        {
            // JavaBoolConvert decides how this flag appears in JSON. Inside the store it is still
            // a bool or null, as the cast needs.
            get { return (bool?)GetValue(nameof(IsAudit)); }
            set { this.SetValue(value, nameof(IsAudit)); }
        }
        /// <summary>
        /// 审核日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AuditDate
        {
            // AuditDate, AuditUserId and IsAudit are three independent keys. Setting IsAudit does
            // not stamp the date or the user.
            get { return (DateTime?)GetValue(nameof(AuditDate)); }
            set { this.SetValue(value, nameof(AuditDate)); }
        }
        /// <summary>
        /// 操作用户ID
        /// </summary>
        [JsonProperty]
        public string OpUserId
        {
            // The operating user is text, kept apart from AuditUserId, UploadUserId and
            // SettlementPersonId.
            get { return GetString(nameof(OpUserId)); }
            set { this.SetValue(value, nameof(OpUserId)); }
        }
        /// <summary>
        /// 审核人ID
        /// </summary>
        [JsonProperty]
        public string AuditUserId
        {
            get { return GetString(nameof(AuditUserId)); }
            set { this.SetValue(value, nameof(AuditUserId)); }
        }
        /// <summary>
        /// The refund is the only numeric property here that is not nullable. It is read through
        /// GetDecimal instead of a cast, so a missing refund cannot show up as null to callers.
        /// </summary>
        [JsonProperty]
        public decimal LeaveRefund
        {
            // The result comes from GetDecimal, so the value returned when no refund was stored
            // depends on that helper and not on an unboxing cast.
            get { return GetDecimal(nameof(LeaveRefund)); }
            // A plain decimal is always boxed to a real value, so this setter can never store null
            // under "LeaveRefund".
            set { this.SetValue(value, nameof(LeaveRefund)); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set { this.SetValue(value, nameof(HospitalCode)); }
        }
        /// <summary>
        /// 本次医保报销
        /// </summary>
        [JsonProperty]
        public decimal? YbReimburse
        {
            // The insurance reimbursement for this stay. SettledTotalReimburse is a separate key
            // and is not added up from this value here.
            get { return (decimal?)GetValue(nameof(YbReimburse)); }
            set { this.SetValue(value, nameof(YbReimburse)); }
        }
        /// <summary>
        /// 其他诊断名称
        /// </summary>
        [JsonProperty]
        public string OtherDiagName
        {
            // OtherDiagName pairs with OtherDiagCode further down, and OtherMultiDiagName pairs
            // with OtherMultiDiagCode. The four keys are independent of each other.
            get { return GetString(nameof(OtherDiagName)); }
            set { this.SetValue(value, nameof(OtherDiagName)); }
        }
        /// <summary>
        /// 入院状态
        /// </summary>
        [JsonProperty]
        public string EnterStatus
        {
            // The admission status is free text, and LeaveStatus is kept in a separate key.
            get { return GetString(nameof(EnterStatus)); }
            set { this.SetValue(value, nameof(EnterStatus)); }
        }
        /// <summary>
        /// 卡是否完好
        /// </summary>
        [JsonProperty]
        public string IsCardIntact
        {
            // This "card intact" flag is a string, so it is not converted to or from a JSON
            // boolean.
            get { return GetString(nameof(IsCardIntact)); }
            set { this.SetValue(value, nameof(IsCardIntact)); }
        }
        /// <summary>
        /// 出院状态
        /// </summary>
        [JsonProperty]
        public string LeaveStatus
        {
            get { return GetString(nameof(LeaveStatus)); }
            set { this.SetValue(value, nameof(LeaveStatus)); }
        }
        /// <summary>
        /// 出院科室
        /// </summary>
        [JsonProperty]
        public string LeaveDeptId
        {
            // See EnterDeptId. The discharge department is written separately.
            get { return GetString(nameof(LeaveDeptId)); }
            set { this.SetValue(value, nameof(LeaveDeptId)); }
        }
        /// <summary>
        /// 结算时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SettlementTime
        {
            // SettlementTime and SettlementPersonId are not set by IsSettlement, so each must be
            // assigned in its own step.
            get { return (DateTime?)GetValue(nameof(SettlementTime)); }
            set { this.SetValue(value, nameof(SettlementTime)); }
        }
        /// <summary>
        /// 结算操作人
        /// </summary>
        [JsonProperty]
        public string SettlementPersonId
        {
            // The settling operator's id is text, under the key "SettlementPersonId".
            get { return GetString(nameof(SettlementPersonId)); }
            set { this.SetValue(value, nameof(SettlementPersonId)); }
        }
        /// <summary>
        /// 账户支付
        /// </summary>
        [JsonProperty]
        public decimal? AccountPay
        {
            // From here to BaoWai, each payment component has its own nullable decimal key.
            // Nothing in this class adds them up or checks them against Money.
            get { return (decimal?)GetValue(nameof(AccountPay)); }
            set { this.SetValue(value, nameof(AccountPay)); }
        }
        /// <summary>
        /// 基本统筹金额
        /// </summary>
        [JsonProperty]
        public decimal? BasicOverall
        {
            // The basic pooled-fund amount must be a decimal or null in the store for the cast to
            // succeed.
            get { return (decimal?)GetValue(nameof(BasicOverall)); }
            set { this.SetValue(value, nameof(BasicOverall)); }
        }
        /// <summary>
        /// 大病统筹
        /// </summary>
        [JsonProperty]
        public decimal? LargeOverall
        {
            // The serious-illness pooled amount follows the same nullable decimal rule as
            // BasicOverall.
            get { return (decimal?)GetValue(nameof(LargeOverall)); }
            set { this.SetValue(value, nameof(LargeOverall)); }
        }
        /// <summary>
        /// 其他报销金额
        /// </summary>
        [JsonProperty]
        public decimal? OtherReimburse
        {
            // Other reimbursements; null means nothing was recorded, which is different from zero.
            get { return (decimal?)GetValue(nameof(OtherReimburse)); }
            set { this.SetValue(value, nameof(OtherReimburse)); }
        }
        /// <summary>
        /// 报销内金额
        /// </summary>
        [JsonProperty]
        public decimal? BaoNei
        {
            // BaoNei and BaoWai are stored apart from each other. Their sum is not worked out
            // here.
            get { return (decimal?)GetValue(nameof(BaoNei)); }
            set { this.SetValue(value, nameof(BaoNei)); }
        }
        /// <summary>
        /// 报销外金额
        /// </summary>
        [JsonProperty]
        public decimal? BaoWai
        {
            // The out-of-scope amount follows the same decimal-or-null rule as BaoNei.
            get { return (decimal?)GetValue(nameof(BaoWai)); }
            set { this.SetValue(value, nameof(BaoWai)); }
        }
        /// <summary>
        /// 手术编码
        /// </summary>
        [JsonProperty]
        public string SurgeryCode
        {
            // SurgeryCode and SurgeryName are separate keys, so changing the code leaves the name
            // untouched.
            get { return GetString(nameof(SurgeryCode)); }
            set { this.SetValue(value, nameof(SurgeryCode)); }
        }
        /// <summary>
        /// 床号
        /// </summary>
        [JsonProperty]
        public string BedNo
        {
            // The bed number is text, so values such as "A-12" are accepted as they are.
            get { return GetString(nameof(BedNo)); }
            set { this.SetValue(value, nameof(BedNo)); }
        }
        /// <summary>
        /// 优惠减免
        /// </summary>
        [JsonProperty]
        public decimal? DiscountReduction
        {
            // The discount is nullable, so an empty value is different from a discount of zero.
            get { return (decimal?)GetValue(nameof(DiscountReduction)); }
            set { this.SetValue(value, nameof(DiscountReduction)); }
        }
        /// <summary>
        /// 医保备案类型
        /// </summary>
        [JsonProperty]
        public string YbRecordType
        {
            get { return GetString(nameof(YbRecordType)); }
            set { this.SetValue(value, nameof(YbRecordType)); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            // Free text with no limit enforced here.
            get { return GetString(nameof(Remark)); }
            set { this.SetValue(value, nameof(Remark)); }
        }
        /// <summary>
        /// 发票号
        /// </summary>
        [JsonProperty]
        public string InvoiceNo
        {
            get { return GetString(nameof(InvoiceNo)); }
            set { this.SetValue(value, nameof(InvoiceNo)); }
        }
        /// <summary>
        /// 卡号
        /// </summary>
        [JsonProperty]
        public string CardId
        {
            // CardId, IdNo and YiLiaoIdNo are three separate identifiers, each under its own key.
            get { return GetString(nameof(CardId)); }
            set { this.SetValue(value, nameof(CardId)); }
        }
        /// <summary>
        /// 身份证编号
        /// </summary>
        [JsonProperty]
        public string IdNo
        {
            // The id number is kept as text. IdNoType at the end of the class records its kind
            // under a separate key.
            get { return GetString(nameof(IdNo)); }
            set { this.SetValue(value, nameof(IdNo)); }
        }
        /// <summary>
        /// 手术名称
        /// </summary>
        [JsonProperty]
        public string SurgeryName
        {
            get { return GetString(nameof(SurgeryName)); }
            set { this.SetValue(value, nameof(SurgeryName)); }
        }
        /// <summary>
        /// 入院诊断名
        /// </summary>
        [JsonProperty]
        public string EnterDiagName
        {
            get { return GetString(nameof(EnterDiagName)); }
            set { this.SetValue(value, nameof(EnterDiagName)); }
        }
        /// <summary>
        /// 出院诊断名
        /// </summary>
        [JsonProperty]
        public string LeaveDiagName
        {
            get { return GetString(nameof(LeaveDiagName)); }
            set { this.SetValue(value, nameof(LeaveDiagName)); }
        }
        /// <summary>
        /// 辅助检查方法
        /// </summary>
        [JsonProperty]
        public int? AssistType
        {
            // AssistType needs a boxed int in the store. Any other numeric type under "AssistType"
            // fails the cast.
            get { return (int?)GetValue(nameof(AssistType)); }
            set { this.SetValue(value, nameof(AssistType)); }
        }
        /// <summary>
        /// 医保结算号
        /// </summary>
        [JsonProperty]
        public string YbSettlementNo
        {
            // The insurance settlement number is text, while YbSettlementStatus and
            // YbSettlementDate are typed and stored separately.
            get { return GetString(nameof(YbSettlementNo)); }
            set { this.SetValue(value, nameof(YbSettlementNo)); }
        }
        /// <summary>
        /// 建档时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            // RecDate is a different key from RegisterTime and EnterTime, so the three times can
            // differ.
            get { return (DateTime?)GetValue(nameof(RecDate)); }
            set { this.SetValue(value, nameof(RecDate)); }
        }
        /// <summary>
        /// 门诊医生ID
        /// </summary>
        [JsonProperty]
        public long? MzDoctorId
        {
            // The cast needs a boxed long. For example, 42L stored under "MzDoctorId" reads back
            // as 42, but an int 42 stored there makes the read throw.
            get { return (long?)GetValue(nameof(MzDoctorId)); }
            set { this.SetValue(value, nameof(MzDoctorId)); }
        }
        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get { return GetString(nameof(PyCode)); }
            set { this.SetValue(value, nameof(PyCode)); }
        }
        /// <summary>
        /// 押金
        /// </summary>
        [JsonProperty]
        public decimal? Deposit
        {
            // Deposit, WarrantFee and WeiJieAdvancePayment are separate amounts, and none is
            // derived from another here.
            get { return (decimal?)GetValue(nameof(Deposit)); }
            set { this.SetValue(value, nameof(Deposit)); }
        }
        /// <summary>
        /// 担保费
        /// </summary>
        [JsonProperty]
        public decimal? WarrantFee
        {
            get { return (decimal?)GetValue(nameof(WarrantFee)); }
            set { this.SetValue(value, nameof(WarrantFee)); }
        }
        /// <summary>
        /// 疾病分类
        /// </summary>
        [JsonProperty]
        public int? DiseaseClassify
        {
            // The disease class is an int? key, so the stored value must be an int or null.
            get { return (int?)GetValue(nameof(DiseaseClassify)); }
            set { this.SetValue(value, nameof(DiseaseClassify)); }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        [JsonProperty]
        public string PayType
        {
            // The payment method is text, so it is not checked against any list here.
            get { return GetString(nameof(PayType)); }
            set { this.SetValue(value, nameof(PayType)); }
        }
        /// <summary>
        /// 中心编号
        /// </summary>
        [JsonProperty]
        public string CenterNo
        {
            get { return GetString(nameof(CenterNo)); }
            set { this.SetValue(value, nameof(CenterNo)); }
        }
        /// <summary>
        /// 是否婴儿
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsBaby
        {
            // Uses JavaBoolConvert for JSON. The baby-related fields Weight, ChildBirthTime and
            // ParentName are not cleared when this flag is false.
            get { return (bool?)GetValue(nameof(IsBaby)); }
            set { this.SetValue(value, nameof(IsBaby)); }
        }
        /// <summary>
        /// 体重
        /// </summary>
        [JsonProperty]
        public string Weight
        {
            // Weight is kept as text, so units or decimals are kept exactly as entered.
            get { return GetString(nameof(Weight)); }
            set { this.SetValue(value, nameof(Weight)); }
        }
        /// <summary>
        /// 分娩时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ChildBirthTime
        {
            // The childbirth time is converted through JavaDateTimeConvert like the other dates,
            // and null means not recorded.
            get { return (DateTime?)GetValue(nameof(ChildBirthTime)); }
            set { this.SetValue(value, nameof(ChildBirthTime)); }
        }
        /// <summary>
        /// 家长姓名
        /// </summary>
        [JsonProperty]
        public string ParentName
        {
            get { return GetString(nameof(ParentName)); }
            set { this.SetValue(value, nameof(ParentName)); }
        }
        /// <summary>
        /// 备用1
        /// </summary>
        [JsonProperty]
        public string Note1
        {
            // A general spare text field under the key "Note1".
            get { return GetString(nameof(Note1)); }
            set { this.SetValue(value, nameof(Note1)); }
        }
        /// <summary>
        /// 护理等级
        /// </summary>
        [JsonProperty]
        public string NurseLevel
        {
            get { return GetString(nameof(NurseLevel)); }
            set { this.SetValue(value, nameof(NurseLevel)); }
        }
        /// <summary>
        /// 住院编码
        /// </summary>
        [JsonProperty]
        public string ZyCode
        {
            // ZyCode is separate from RegisterId, and neither one is generated by this class.
            get { return GetString(nameof(ZyCode)); }
            set { this.SetValue(value, nameof(ZyCode)); }
        }
        /// <summary>
        /// 住院计数
        /// </summary>
        [JsonProperty]
        public int? ZyCount
        {
            // ZyCount is an int? key. Reading fails if any other numeric type was stored under
            // "ZyCount".
            get { return (int?)GetValue(nameof(ZyCount)); }
            set { this.SetValue(value, nameof(ZyCount)); }
        }
        /// <summary>
        /// 职业
        /// </summary>
        [JsonProperty]
        public string Profession
        {
            get { return GetString(nameof(Profession)); }
            set { this.SetValue(value, nameof(Profession)); }
        }
        /// <summary>
        /// 生日
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday
        {
            // Birthday is not used here to work out Age or AgeMonthDay.
            get { return (DateTime?)GetValue(nameof(Birthday)); }
            set { this.SetValue(value, nameof(Birthday)); }
        }
        /// <summary>
        /// 区域编码
        /// </summary>
        [JsonProperty]
        public string RegionCode
        {
            get { return GetString(nameof(RegionCode)); }
            set { this.SetValue(value, nameof(RegionCode)); }
        }
        /// <summary>
        /// 未结总费用
        /// </summary>
        [JsonProperty]
        public decimal? WeiJieTotalFee
        {
            // The unsettled total fee and the unsettled advance payment are stored apart. Any
            // balance between them is calculated outside this class.
            get { return (decimal?)GetValue(nameof(WeiJieTotalFee)); }
            set { this.SetValue(value, nameof(WeiJieTotalFee)); }
        }
        /// <summary>
        /// 未结预交金
        /// </summary>
        [JsonProperty]
        public decimal? WeiJieAdvancePayment
        {
            get { return (decimal?)GetValue(nameof(WeiJieAdvancePayment)); }
            set { this.SetValue(value, nameof(WeiJieAdvancePayment)); }
        }
        /// <summary>
        /// 岗位信息
        /// </summary>
        [JsonProperty]
        public string GwInfo
        {
            get { return GetString(nameof(GwInfo)); }
            set { this.SetValue(value, nameof(GwInfo)); }
        }
        /// <summary>
        /// AgeMonthDay has no summary but is serialized and stored like the other string
        /// properties, under the key "AgeMonthDay".
        /// </summary>
        [JsonProperty]
        public string AgeMonthDay
        {
            get { return GetString(nameof(AgeMonthDay)); }
            set { this.SetValue(value, nameof(AgeMonthDay)); }
        }
        /// <summary>
        /// 床位护士
        /// </summary>
        [JsonProperty]
        public string BedNurseId
        {
            // The bed nurse id is text, kept separate from ZyDoctorId.
            get { return GetString(nameof(BedNurseId)); }
            set { this.SetValue(value, nameof(BedNurseId)); }
        }
        /// <summary>
        /// 其他多诊断编码
        /// </summary>
        [JsonProperty]
        public string OtherMultiDiagCode
        {
            get { return GetString(nameof(OtherMultiDiagCode)); }
            set { this.SetValue(value, nameof(OtherMultiDiagCode)); }
        }
        /// <summary>
        /// 其他多诊断名称
        /// </summary>
        [JsonProperty]
        public string OtherMultiDiagName
        {
            get { return GetString(nameof(OtherMultiDiagName)); }
            set { this.SetValue(value, nameof(OtherMultiDiagName)); }
        }
        /// <summary>
        /// 待遇类型编码
        /// </summary>
        [JsonProperty]
        public string DzdylfsCode
        {
            // DzdylfsCode and DzdylfsName are a code and name pair that must be set together,
            // because neither updates the other.
            get { return GetString(nameof(DzdylfsCode)); }
            set { this.SetValue(value, nameof(DzdylfsCode)); }
        }
        /// <summary>
        /// 待遇类型名称
        /// </summary>
        [JsonProperty]
        public string DzdylfsName
        {
            get { return GetString(nameof(DzdylfsName)); }
            set { this.SetValue(value, nameof(DzdylfsName)); }
        }
        /// <summary>
        /// 大病类型编码
        /// </summary>
        [JsonProperty]
        public string GreatDiseaseCode
        {
            // GreatDiseaseCode and GreatDiseaseName follow the same pattern of separate keys.
            get { return GetString(nameof(GreatDiseaseCode)); }
            set { this.SetValue(value, nameof(GreatDiseaseCode)); }
        }
        /// <summary>
        /// 大病类型名称
        /// </summary>
        [JsonProperty]
        public string GreatDiseaseName
        {
            get { return GetString(nameof(GreatDiseaseName)); }
            set { this.SetValue(value, nameof(GreatDiseaseName)); }
        }
        /// <summary>
        /// 转诊编号
        /// </summary>
        [JsonProperty]
        public string ZhuanZhenNo
        {
            // The referral number and ZhuanZhenType are independent keys.
            get { return GetString(nameof(ZhuanZhenNo)); }
            set { this.SetValue(value, nameof(ZhuanZhenNo)); }
        }
        /// <summary>
        /// 亲属编号
        /// </summary>
        [JsonProperty]
        public string FamilyNo
        {
            get { return GetString(nameof(FamilyNo)); }
            set { this.SetValue(value, nameof(FamilyNo)); }
        }
        /// <summary>
        /// 转诊类型
        /// </summary>
        [JsonProperty]
        public string ZhuanZhenType
        {
            get { return GetString(nameof(ZhuanZhenType)); }
            set { this.SetValue(value, nameof(ZhuanZhenType)); }
        }
        /// <summary>
        /// 已结算总报销
        /// </summary>
        [JsonProperty]
        public decimal? SettledTotalReimburse
        {
            // This running total is stored, not calculated, so it does not change when YbReimburse
            // is set.
            get { return (decimal?)GetValue(nameof(SettledTotalReimburse)); }
            set { this.SetValue(value, nameof(SettledTotalReimburse)); }
        }
        /// <summary>
        /// 中途结算
        /// </summary>
        [JsonProperty]
        public string IsHalfwaySettlement
        {
            // The mid-stay settlement flag is a string, unlike the bool? flags that use
            // JavaBoolConvert.
            get { return GetString(nameof(IsHalfwaySettlement)); }
            set { this.SetValue(value, nameof(IsHalfwaySettlement)); }
        }
        /// <summary>
        /// 是否进入临床路径
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsEnterCp
        {
            // The clinical-pathway flag goes through JavaBoolConvert in JSON and is stored as a
            // bool or null.
            get { return (bool?)GetValue(nameof(IsEnterCp)); }
            set { this.SetValue(value, nameof(IsEnterCp)); }
        }
        /// <summary>
        /// 其他诊断编码
        /// </summary>
        [JsonProperty]
        public string OtherDiagCode
        {
            get { return GetString(nameof(OtherDiagCode)); }
            set { this.SetValue(value, nameof(OtherDiagCode)); }
        }
        /// <summary>
        /// 病人来源
        /// </summary>
        [JsonProperty]
        public int? Source
        {
            // Source is an int?, while SourceCode is text under a separate key.
            get { return (int?)GetValue(nameof(Source)); }
            set { this.SetValue(value, nameof(Source)); }
        }
        /// <summary>
        /// 来源代码编码
        /// </summary>
        [JsonProperty]
        public string SourceCode
        {
            get { return GetString(nameof(SourceCode)); }
            set { this.SetValue(value, nameof(SourceCode)); }
        }
        /// <summary>
        /// 险种类型
        /// </summary>
        [JsonProperty]
        public string InsureType
        {
            get { return GetString(nameof(InsureType)); }
            set { this.SetValue(value, nameof(InsureType)); }
        }
        /// <summary>
        /// 医保结算状态
        /// </summary>
        [JsonProperty]
        public int? YbSettlementStatus
        {
            // YbSettlementStatus must be stored as an int for the cast to work, and
            // YbSettlementDate is set independently.
            get { return (int?)GetValue(nameof(YbSettlementStatus)); }
            set { this.SetValue(value, nameof(YbSettlementStatus)); }
        }
        /// <summary>
        /// 医保结算日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? YbSettlementDate
        {
            get { return (DateTime?)GetValue(nameof(YbSettlementDate)); }
            set { this.SetValue(value, nameof(YbSettlementDate)); }
        }
        /// <summary>
        /// 入科日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RuKeDate
        {
            // The date of entering the ward is separate from EnterTime and RegisterTime.
            get { return (DateTime?)GetValue(nameof(RuKeDate)); }
            set { this.SetValue(value, nameof(RuKeDate)); }
        }
        /// <summary>
        /// 传输到医保时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UploadDate
        {
            // UploadDate, UploadUserId and UploadId are three keys that are not set together
            // automatically.
            get { return (DateTime?)GetValue(nameof(UploadDate)); }
            set { this.SetValue(value, nameof(UploadDate)); }
        }
        /// <summary>
        /// 上传用户ID
        /// </summary>
        [JsonProperty]
        public string UploadUserId
        {
            get { return GetString(nameof(UploadUserId)); }
            set { this.SetValue(value, nameof(UploadUserId)); }
        }
        /// <summary>
        /// 传输到医保id
        /// </summary>
        [JsonProperty]
        public string UploadId
        {
            get { return GetString(nameof(UploadId)); }
            set { this.SetValue(value, nameof(UploadId)); }
        }
        /// <summary>
        /// 最大可欠费
        /// </summary>
        [JsonProperty]
        public decimal? MaxLimit
        {
            // Nullable, so a missing limit (null) is different from a limit of 0m. This class does
            // not check Money against it.
            get { return (decimal?)GetValue(nameof(MaxLimit)); }
            set { this.SetValue(value, nameof(MaxLimit)); }
        }
        /// <summary>
        /// 病情
        /// </summary>
        [JsonProperty]
        public string BingQing
        {
            get { return GetString(nameof(BingQing)); }
            set { this.SetValue(value, nameof(BingQing)); }
        }
        /// <summary>
        /// 病种编码
        /// </summary>
        [JsonProperty]
        public string BingZhongCode
        {
            // BingZhongCode, BingZhongName and BingZhongType are separate keys with no link to one
            // another here.
            get { return GetString(nameof(BingZhongCode)); }
            set { this.SetValue(value, nameof(BingZhongCode)); }
        }
        /// <summary>
        /// 病种名称
        /// </summary>
        [JsonProperty]
        public string BingZhongName
        {
            get { return GetString(nameof(BingZhongName)); }
            set { this.SetValue(value, nameof(BingZhongName)); }
        }
        /// <summary>
        /// 生育编号
        /// </summary>
        [JsonProperty]
        public string ShengYuNo
        {
            get { return GetString(nameof(ShengYuNo)); }
            set { this.SetValue(value, nameof(ShengYuNo)); }
        }
        /// <summary>
        /// 生育类型
        /// </summary>
        [JsonProperty]
        public string ShengYuType
        {
            get { return GetString(nameof(ShengYuType)); }
            set { this.SetValue(value, nameof(ShengYuType)); }
        }
        /// <summary>
        /// 生育手术类型
        /// </summary>
        [JsonProperty]
        public string ShengYuSurgeryType
        {
            get { return GetString(nameof(ShengYuSurgeryType)); }
            set { this.SetValue(value, nameof(ShengYuSurgeryType)); }
        }
        /// <summary>
        /// 是否晚育
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsWanYu
        {
            get { return (bool?)GetValue(nameof(IsWanYu)); }
            set { this.SetValue(value, nameof(IsWanYu)); }
        }
        /// <summary>
        /// 生育孕周
        /// </summary>
        [JsonProperty]
        public int? ShengYuWeeks
        {
            // ShengYuWeeks, ShengYuCount and ShengYuBabies each need a boxed int or null in the
            // store for their casts to succeed.
            get { return (int?)GetValue(nameof(ShengYuWeeks)); }
            set { this.SetValue(value, nameof(ShengYuWeeks)); }
        }
        /// <summary>
        /// 生育胎次
        /// </summary>
        [JsonProperty]
        public int? ShengYuCount
        {
            get { return (int?)GetValue(nameof(ShengYuCount)); }
            set { this.SetValue(value, nameof(ShengYuCount)); }
        }
        /// <summary>
        /// 生育胎儿数
        /// </summary>
        [JsonProperty]
        public int? ShengYuBabies
        {
            get { return (int?)GetValue(nameof(ShengYuBabies)); }
            set { this.SetValue(value, nameof(ShengYuBabies)); }
        }
        /// <summary>
        /// 是否早产
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsShengYuZaoChan
        {
            // The preterm flag uses JavaBoolConvert like IsWanYu, and is independent of
            // ShengYuWeeks.
            get { return (bool?)GetValue(nameof(IsShengYuZaoChan)); }
            set { this.SetValue(value, nameof(IsShengYuZaoChan)); }
        }
        /// <summary>
        /// 病种类型
        /// </summary>
        [JsonProperty]
        public string BingZhongType
        {
            get { return GetString(nameof(BingZhongType)); }
            set { this.SetValue(value, nameof(BingZhongType)); }
        }
        /// <summary>
        /// 入院诊断
        /// </summary>
        [JsonProperty]
        public string RuYuanZhengDuan
        {
            get { return GetString(nameof(RuYuanZhengDuan)); }
            set { this.SetValue(value, nameof(RuYuanZhengDuan)); }
        }
        /// <summary>
        /// 登记日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RegisterTime
        {
            // RegisterTime is its own key and is not filled from RecDate or EnterTime.
            get { return (DateTime?)GetValue(nameof(RegisterTime)); }
            set { this.SetValue(value, nameof(RegisterTime)); }
        }
        /// <summary>
        /// 证件类型
        /// </summary>
        [JsonProperty]
        public string IdNoType
        {
            // The document type for IdNo is kept as text.
            get { return GetString(nameof(IdNoType)); }
            set { this.SetValue(value, nameof(IdNoType)); }
        }

        /// <summary>
        /// 主键, kept under "Id" as ZyRegisterInfoModel.Id is.
        /// </summary>
        [JsonProperty]
        public long? Id
        {
            // Reads through the generic GetValue<long?> rather than a cast, so how a stored value
            // becomes a long? is up to GetValue<T> and not an unboxing rule in this getter.
            get { return GetValue<long?>(nameof(Id)); }
            // This is the same SetValue call as elsewhere, written without "this.". The key is
            // "Id".
            set { SetValue(value, nameof(Id)); }
        }
    }
}
