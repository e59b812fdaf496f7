/*
 * Holds the fields of one price-adjustment detail row as a dictionary-backed model. Each property
 * reads and writes a slot of the DictionaryModel base under a string key equal to the property's
 * own name, so the object's state lives in that shared store and not in fields. Text slots are
 * read through GetString, and number, decimal and date slots through GetValue with a cast to the
 * nullable type. Every property is marked for Newtonsoft.Json serialization, and ExpiryDate uses
 * JavaDateTimeConvert. Construction ends by running the partial InitModel hook.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
    namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///调价单明细
    /// </summary>
    public  partial class YkPriceAdjustmentDetail :  DictionaryModel
    {
        /// <summary>
        /// The DictionaryModel base constructor runs first and InitModel second, so any values an
        /// InitModel implementation writes take effect after base initialization.
        /// </summary>
        public YkPriceAdjustmentDetail()
        {
            this.InitModel();
        }

        #region 属性
        /// <summary>
        ///调价单标识
        /// </summary>
        [JsonProperty]
        public string PriceAdjustmentId
        {
            get {
                // The key literal must match the one in the setter; a typo in either splits reads
                // and writes into two different slots, and this getter then returns whatever
                // GetString gives for a key that was never set.
                return base.GetString("PriceAdjustmentId");
            }
            set {
                // SetValue takes the value first and the key second, the reverse of the getter's
                // single key argument.
                this.SetValue(value, "PriceAdjustmentId");
            }
        }
        /// <summary>
        ///项目内码
        /// </summary>
        [JsonProperty]
        public string ItemCode
        {
            get {
                return base.GetString("ItemCode");
            }
            set {
                this.SetValue(value, "ItemCode");
            }
        }
        /// <summary>
        ///数量
        /// </summary>
        [JsonProperty]
        public System.Int64? Quantity
        {
            get {
                // The cast unboxes the stored object: an empty slot gives a null Int64?, but a
                // boxed value of another type, for example an Int32 5, throws
                // InvalidCastException, so whatever fills this slot must store Int64 or null.
                return (System.Int64?)base.GetValue("Quantity");
            }
            set {
                this.SetValue(value, "Quantity");
            }
        }
        /// <summary>
        ///生产批号
        /// </summary>
        [JsonProperty]
        public string ProduceBatchNo
        {
            get {
                return base.GetString("ProduceBatchNo");
            }
            set {
                this.SetValue(value, "ProduceBatchNo");
            }
        }
        /// <summary>
        ///项目备注
        /// </summary>
        [JsonProperty]
        public string ItemRemark
        {
            get {
                return base.GetString("ItemRemark");
            }
            set {
                this.SetValue(value, "ItemRemark");
            }
        }
        /// <summary>
        ///原单价
        /// </summary>
        [JsonProperty]
        public System.Decimal? OriginPrice
        {
            get {
                // The same unboxing rule holds for decimals: the slot must hold a boxed decimal or
                // null, and a boxed double such as 12.5 throws instead of converting.
                return (System.Decimal?)base.GetValue("OriginPrice");
            }
            set {
                this.SetValue(value, "OriginPrice");
            }
        }
        /// <summary>
        ///现价
        /// </summary>
        [JsonProperty]
        public System.Decimal? NowUnitPrice
        {
            get {
                return (System.Decimal?)base.GetValue("NowUnitPrice");
            }
            set {
                this.SetValue(value, "NowUnitPrice");
            }
        }
        /// <summary>
        ///行号
        /// </summary>
        [JsonProperty]
        public System.Int64? RowNo
        {
            get {
                return (System.Int64?)base.GetValue("RowNo");
            }
            set {
                this.SetValue(value, "RowNo");
            }
        }
        /// <summary>
        ///药品库存表主键
        /// </summary>
        [JsonProperty]
        public System.Int64? DrugStockId
        {
            get {
                return (System.Int64?)base.GetValue("DrugStockId");
            }
            set {
                this.SetValue(value, "DrugStockId");
            }
        }
        /// <summary>
        ///有效期至
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? ExpiryDate
        {
            get {
                // The converter attribute only shapes JSON input and output; reading here still
                // needs the slot to hold a DateTime or null.
                return (System.DateTime?)base.GetValue("ExpiryDate");
            }
            set {
                this.SetValue(value, "ExpiryDate");
            }
        }
        /// <summary>
        ///包装单位内码
        /// </summary>
        [JsonProperty]
        public string UnitCode
        {
            get {
                return base.GetString("UnitCode");
            }
            set {
                this.SetValue(value, "UnitCode");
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
        ///生产产地
        /// </summary>
        [JsonProperty]
        public string OriginPlace
        {
            get {
                return base.GetString("OriginPlace");
            }
            set {
                this.SetValue(value, "OriginPlace");
            }
        }
        /// <summary>
        ///入库流水标识
        /// </summary>
        [JsonProperty]
        public System.Int64? InStockFlowId
        {
            get {
                // Like the other Int64 slots, this throws if anything wrote a different numeric
                // type under this key.
                return (System.Int64?)base.GetValue("InStockFlowId");
            }
            set {
                this.SetValue(value, "InStockFlowId");
            }
        }
        #endregion

        /// <summary>
        /// This declares the hook without a body; it may be implemented at most once in another
        /// part, and with no implementation the compiler removes both this declaration and the call
        /// in the constructor.
        /// </summary>
        partial void InitModel();
    }
}
