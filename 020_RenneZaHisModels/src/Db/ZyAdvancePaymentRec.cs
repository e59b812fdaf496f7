/*
 * Holds the columns named ZY_ADVANCE_PAYMENT_REC. No column has a field of its own: every value
 * sits in the keyed store of the base DictionaryModel. Each property reads through GetLong,
 * GetString or a cast of GetValue, and writes through SetValue. Both sides use the key that
 * FieldNames.ol99ukmDA returns for the property's number, so a getter and its setter must pass the
 * same number. Every property carries [JsonProperty] for Newtonsoft.Json, and HandOverDate and
 * IsSettlement also name their own converters.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using FieldNames = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;


namespace RenneZa.His.Models.Db
{
    ///<summary>
    ///ZY_ADVANCE_PAYMENT_REC
    ///</summary>
    public class ZyAdvancePaymentRec : DictionaryModel
    {
        /// <summary>
        /// NoInlining, repeated on every accessor in this class, stops the JIT from inlining the
        /// method, so each call stays a separate frame. The constructor adds nothing beyond the
        /// base DictionaryModel construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZyAdvancePaymentRec()
        {
        }
        #region Model
        /// <summary>
        /// 收据Id
        /// </summary>
        [JsonProperty]          
        public long Id
        {
            // Id is the only non-nullable member in this class. It reads through GetLong and is
            // typed as a plain long, while the nullable numeric members cast the object from
            // GetValue.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(FieldNames.ol99ukmDA(6456)); }
            // SetValue takes the value first and the key second. The setter must pass the same
            // number as the getter, 6456, or reads and writes would reach different entries.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(6456)); }
        }
        /// <summary>
        /// 病人标识（唯一）
        /// </summary>
        [JsonProperty]          
        public string RegisterId
        {
            // Reads through GetString, so the result is typed as a string without a cast.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(234)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(234)); }
        }
        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty]          
        public decimal? Deposit
        {
            // Casting GetValue's object to decimal? works only for null or a boxed decimal; a
            // boxed double or int stored under this key would throw InvalidCastException. Writing
            // through the setter stores a decimal? that boxes to a decimal or to null, so it
            // round-trips.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (decimal? )GetValue(FieldNames.ol99ukmDA(2978)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(2978)); }
        }
        /// <summary>
        /// 收款时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]        
        public DateTime? HandOverDate
        {
            // Newtonsoft uses JavaDateTimeConvert, not its default date handling, to read and
            // write this property. The getter's cast still needs the stored object to be a
            // DateTime or null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime? )GetValue(FieldNames.ol99ukmDA(61322)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61322)); }
        }
        /// <summary>
        /// 收款人(员工码)
        /// </summary>
        [JsonProperty]          
        public string DepositPerson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(61350)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61350)); }
        }
        /// <summary>
        /// 余额
        /// </summary>
        [JsonProperty]          
        public decimal? RemainMoney
        {
            // RemainMoney and Deposit are stored and returned separately. Nothing in this class
            // derives one from the other.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (decimal? )GetValue(FieldNames.ol99ukmDA(61380)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61380)); }
        }
            /// <summary>
        /// 操作员(员工码)
        /// </summary>
        [JsonProperty]          
        public string OperatorId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(18932)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(18932)); }
        }
            /// <summary>
        /// HOSPITAL_CODE
        /// </summary>
        [JsonProperty]          
        public string HospitalCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(4414)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(4414)); }
        }
            /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]          
        public int? Status
        {
            // The cast to int? needs a boxed int or null under this key; a boxed long or short
            // would throw.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int? )GetValue(FieldNames.ol99ukmDA(9112)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(9112)); }
        }
            /// <summary>
        /// 发票号
        /// </summary>
        [JsonProperty]          
        public string InvoiceNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(30794)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(30794)); }
        }
            /// <summary>
        /// 付款类型
        /// </summary>
        [JsonProperty]          
        public int? PayType
        {
            // Like Status, the cast to int? needs a boxed int or null. The class does not restrict
            // which numbers are stored.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int? )GetValue(FieldNames.ol99ukmDA(422)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(422)); }
        }
            /// <summary>
        /// 病人区分
        /// </summary>
        [JsonProperty]          
        public long? RjId
        {
            // The cast to long? needs exactly a boxed long or null. A boxed int, for example 5,
            // would throw rather than widen.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long? )GetValue(FieldNames.ol99ukmDA(33380)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(33380)); }
        }
            /// <summary>
        /// 是否结算
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Common.Converter.JavaBoolConvert))]        
        public bool? IsSettlement
        {
            // JavaBoolConvert handles this property in JSON instead of Newtonsoft's default bool
            // handling, and the getter's cast needs a boxed bool or null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool? )GetValue(FieldNames.ol99ukmDA(3024)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(3024)); }
        }
            /// <summary>
        /// 结算单号
        /// </summary>
        [JsonProperty]          
        public long? SettlementId
        {
            // Nothing here checks SettlementId against IsSettlement. Each is stored and returned
            // as set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long? )GetValue(FieldNames.ol99ukmDA(7346)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(7346)); }
        }
            /// <summary>
        /// 第三方交易号
        /// </summary>
        [JsonProperty]          
        public string PlatformJiaoYiNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(61406)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61406)); }
        }
            /// <summary>
        /// 缴费记录主键
        /// </summary>
        [JsonProperty]          
        public string PayOrderNo
        {
            // PayOrderNo is kept as a string, with no numeric conversion, unlike the long
            // SettlementId.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(7500)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(7500)); }
        }
        #endregion
    }
}
