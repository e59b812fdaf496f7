/*
 * Two keyed models for settlement data: ZySettlementRec carries the amounts, identifiers, operator
 * and timing fields of one settlement, and ZySettlementUndoRec carries a smaller set sharing
 * HospitalCode, RegisterId, SettlementId and YbSettlementCode. Both keep every value in the
 * DictionaryModel store under a string key equal to the property name, so the literal in a getter
 * and its setter must stay identical; renaming a property alone leaves the stored key unchanged.
 * Every property has JsonProperty, and each date field is read and written through
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Nullable getters cast the stored object straight to the property type, so a value put in
    /// under one of these keys must already have exactly that type or be null; for example a boxed
    /// int stored under "Money" fails to unbox as decimal?.
    /// </summary>
    public class ZySettlementRec : DictionaryModel
    {
        #region Model
        [JsonProperty]
        public string RegisterId
        {
            set { SetValue(value, "RegisterId"); }
            get { return GetString("RegisterId"); }
        }

        [JsonProperty]
        public decimal? Money
        {
            set { SetValue(value, "Money"); }
            get { return (decimal?)GetValue("Money"); }
        }

        [JsonProperty]
        public decimal? YbReimburse
        {
            set { SetValue(value, "YbReimburse"); }
            get { return (decimal?)GetValue("YbReimburse"); }
        }

        [JsonProperty]
        public decimal? SettlementAdvancePayment
        {
            set { SetValue(value, "SettlementAdvancePayment"); }
            get { return (decimal?)GetValue("SettlementAdvancePayment"); }
        }

        [JsonProperty]
        public decimal? LeaveJiaoKuan
        {
            set { SetValue(value, "LeaveJiaoKuan"); }
            get { return (decimal?)GetValue("LeaveJiaoKuan"); }
        }

        [JsonProperty]
        public decimal? LeaveRefund
        {
            set { SetValue(value, "LeaveRefund"); }
            get { return (decimal?)GetValue("LeaveRefund"); }
        }

        [JsonProperty]
        public decimal? AccountPay
        {
            set { SetValue(value, "AccountPay"); }
            get { return (decimal?)GetValue("AccountPay"); }
        }

        [JsonProperty]
        public decimal? BasicOverall
        {
            set { SetValue(value, "BasicOverall"); }
            get { return (decimal?)GetValue("BasicOverall"); }
        }

        /// <summary>
        /// LargeOverall is typed long? while the neighbouring reimbursement amounts are decimal?,
        /// so it must be set with a long; a decimal such as 12.5m stored under this key would fail
        /// the cast in the getter.
        /// </summary>
        [JsonProperty]
        public long? LargeOverall
        {
            set { SetValue(value, "LargeOverall"); }
            get { return (long?)GetValue("LargeOverall"); }
        }

        [JsonProperty]
        public decimal? OtherReimburse
        {
            set { SetValue(value, "OtherReimburse"); }
            get { return (decimal?)GetValue("OtherReimburse"); }
        }

        [JsonProperty]
        public decimal? DiscountReduction
        {
            set { SetValue(value, "DiscountReduction"); }
            get { return (decimal?)GetValue("DiscountReduction"); }
        }

        [JsonProperty]
        public string InvoiceNo
        {
            set { SetValue(value, "InvoiceNo"); }
            get { return GetString("InvoiceNo"); }
        }

        /// <summary>
        /// OperatorId here is int?, whereas ZySettlementUndoRec declares OperatorId as long?, so
        /// copying it from one record to the other needs an explicit conversion rather than passing
        /// the stored object across.
        /// </summary>
        [JsonProperty]
        public int? OperatorId
        {
            set { SetValue(value, "OperatorId"); }
            get { return (int?)GetValue("OperatorId"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate
        {
            set { SetValue(value, "OperateDate"); }
            get { return (DateTime?)GetValue("OperateDate"); }
        }

        [JsonProperty]
        public string Remark
        {
            set { SetValue(value, "Remark"); }
            get { return GetString("Remark"); }
        }

        [JsonProperty]
        public int? Status
        {
            set { SetValue(value, "Status"); }
            get { return (int?)GetValue("Status"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            set { SetValue(value, "HospitalCode"); }
            get { return GetString("HospitalCode"); }
        }

        /// <summary>
        /// OldOperateDate sits beside OperateDate under its own key; each setter here writes only
        /// its own key, so updating OperateDate does not fill this one.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OldOperateDate
        {
            set { SetValue(value, "OldOperateDate"); }
            get { return (DateTime?)GetValue("OldOperateDate"); }
        }

        /// <summary>
        /// CheckPay is long? like LargeOverall and HospPay, and the same exact-type rule applies
        /// when setting it.
        /// </summary>
        [JsonProperty]
        public long? CheckPay
        {
            set { SetValue(value, "CheckPay"); }
            get { return (long?)GetValue("CheckPay"); }
        }

        [JsonProperty]
        public int? RjId
        {
            set { SetValue(value, "RjId"); }
            get { return (int?)GetValue("RjId"); }
        }

        [JsonProperty]
        public int? SettlementSign
        {
            set { SetValue(value, "SettlementSign"); }
            get { return (int?)GetValue("SettlementSign"); }
        }

        [JsonProperty]
        public long? SettlementId
        {
            set { SetValue(value, "SettlementId"); }
            get { return (long?)GetValue("SettlementId"); }
        }

        [JsonProperty]
        public string YbSettlementCode
        {
            set { SetValue(value, "YbSettlementCode"); }
            get { return GetString("YbSettlementCode"); }
        }
        /// <summary>
        /// 半结算时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? HalfwaySettlementTime
        {
            set { SetValue(value, "HalfwaySettlementTime"); }
            get { return (DateTime?)GetValue("HalfwaySettlementTime"); }
        }
        /// <summary>
        /// 上次半结算时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? LastHalfwaySettlementTime
        {
            set { SetValue(value, "LastHalfwaySettlementTime"); }
            get { return (DateTime?)GetValue("LastHalfwaySettlementTime"); }
        }
        [JsonProperty]
        public int? PayType
                {
                    set { SetValue(value, "PayType"); }
                    get { return (int?)GetValue("PayType"); }
                }

        [JsonProperty]
        public long? HospPay
        {
            set { SetValue(value, "HospPay"); }
            get { return (long?)GetValue("HospPay"); }
        }
        #endregion Model
    }

    /// <summary>
    /// A smaller keyed model whose HospitalCode, RegisterId, SettlementId, OperateDate, Money and
    /// YbSettlementCode use the same keys and types as in ZySettlementRec, so those values can be
    /// copied across as stored; OperatorId is the one shared name with a different type.
    /// </summary>
    public class ZySettlementUndoRec : DictionaryModel
    {
        #region Model
        [JsonProperty]
        public string HospitalCode
        {
            set { SetValue(value, "HospitalCode"); }
            get { return GetString("HospitalCode"); }
        }

        [JsonProperty]
        public string RegisterId
        {
            set { SetValue(value, "RegisterId"); }
            get { return GetString("RegisterId"); }
        }

        [JsonProperty]
        public long? SettlementId
        {
            set { SetValue(value, "SettlementId"); }
            get { return (long?)GetValue("SettlementId"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate
        {
            // This date uses the same JavaDateTimeConvert converter as OperateDate in
            // ZySettlementRec, so both classes handle the field's JSON form alike.
            set { SetValue(value, "OperateDate"); }
            get { return (DateTime?)GetValue("OperateDate"); }
        }

        [JsonProperty]
        public long? OperatorId
        {
            set { SetValue(value, "OperatorId"); }
            get { return (long?)GetValue("OperatorId"); }
        }

        [JsonProperty]
        public decimal? Money
        {
            set { SetValue(value, "Money"); }
            get { return (decimal?)GetValue("Money"); }
        }

        [JsonProperty]
        public string YbSettlementCode
        {
            set { SetValue(value, "YbSettlementCode"); }
            get { return GetString("YbSettlementCode"); }
        }
        #endregion Model
    }
}
