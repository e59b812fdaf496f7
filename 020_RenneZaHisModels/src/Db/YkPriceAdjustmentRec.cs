/*
 * Holds the header fields of a price adjustment as a dictionary-backed model: each property maps
 * to a slot of the DictionaryModel base keyed by the property's own name, read through GetString
 * or through GetValue cast to a nullable type, and written through SetValue. All properties are
 * marked for Newtonsoft.Json serialization, and the two dates, OperateDate and RecDate, use
 * JavaDateTimeConvert. The constructor runs the partial InitModel hook after base construction.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
    namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///调价单
    /// </summary>
    public  partial class YkPriceAdjustmentRec :  DictionaryModel
    {
        /// <summary>
        /// Any InitModel implementation in another part of this partial class runs here, after the
        /// DictionaryModel base constructor and before the caller sets any property.
        /// </summary>
        public YkPriceAdjustmentRec()
        {
            this.InitModel();
        }

        #region 属性
        /// <summary>
        ///标识
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get {
                // No default is applied here, so the result for a key that was never set is
                // whatever GetString returns.
                return base.GetString("Id");
            }
            set {
                // The key passed to SetValue must stay identical to the getter's key, or reads and
                // writes would reach different slots.
                this.SetValue(value, "Id");
            }
        }
        /// <summary>
        ///操作时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? OperateDate
        {
            get {
                // This is an unboxing cast: an empty slot gives a null DateTime?, while a value of
                // any other type, such as a date string, throws InvalidCastException instead of
                // being parsed.
                return (System.DateTime?)base.GetValue("OperateDate");
            }
            set {
                this.SetValue(value, "OperateDate");
            }
        }
        /// <summary>
        ///调价原因
        /// </summary>
        [JsonProperty]
        public string AdjustPriceReason
        {
            get {
                return base.GetString("AdjustPriceReason");
            }
            set {
                this.SetValue(value, "AdjustPriceReason");
            }
        }
        /// <summary>
        ///备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get {
                return base.GetString("Remark");
            }
            set {
                this.SetValue(value, "Remark");
            }
        }
        /// <summary>
        ///状态
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get {
                return base.GetString("Status");
            }
            set {
                this.SetValue(value, "Status");
            }
        }
        /// <summary>
        ///总数量
        /// </summary>
        [JsonProperty]
        public System.Int64? TotalQuantity
        {
            get {
                // TotalQuantity must be stored as a boxed Int64; nothing in this class sums detail
                // quantities, so it holds only what a caller last set.
                return (System.Int64?)base.GetValue("TotalQuantity");
            }
            set {
                this.SetValue(value, "TotalQuantity");
            }
        }
        /// <summary>
        ///总金额
        /// </summary>
        [JsonProperty]
        public System.Decimal? TotalMoney
        {
            get {
                // TotalMoney is likewise never computed here, and a boxed double in this slot
                // would throw on read instead of converting to decimal.
                return (System.Decimal?)base.GetValue("TotalMoney");
            }
            set {
                this.SetValue(value, "TotalMoney");
            }
        }
        /// <summary>
        ///制单人账号
        /// </summary>
        [JsonProperty]
        public string AuthorId
        {
            get {
                return base.GetString("AuthorId");
            }
            set {
                this.SetValue(value, "AuthorId");
            }
        }
        /// <summary>
        ///审核人账号
        /// </summary>
        [JsonProperty]
        public string AuditorId
        {
            get {
                return base.GetString("AuditorId");
            }
            set {
                this.SetValue(value, "AuditorId");
            }
        }
        /// <summary>
        ///药库地点标识
        /// </summary>
        [JsonProperty]
        public string StorePlaceId
        {
            get {
                return base.GetString("StorePlaceId");
            }
            set {
                this.SetValue(value, "StorePlaceId");
            }
        }
        /// <summary>
        ///生产单位
        /// </summary>
        [JsonProperty]
        public string Manufacturer
        {
            get {
                return base.GetString("Manufacturer");
            }
            set {
                this.SetValue(value, "Manufacturer");
            }
        }
        /// <summary>
        ///医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get {
                return base.GetString("HospitalCode");
            }
            set {
                this.SetValue(value, "HospitalCode");
            }
        }
        /// <summary>
        ///记录日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? RecDate
        {
            get {
                // RecDate is serialized through the same converter as OperateDate but is kept in
                // its own slot, so setting one never changes the other.
                return (System.DateTime?)base.GetValue("RecDate");
            }
            set {
                this.SetValue(value, "RecDate");
            }
        }
        #endregion

        /// <summary>
        /// If no other part implements this hook, the compiler removes the declaration and its call
        /// in the constructor.
        /// </summary>
        partial void InitModel();
    }
}
