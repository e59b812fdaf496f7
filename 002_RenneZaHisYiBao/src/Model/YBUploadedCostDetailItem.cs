/*
 * Describes one cost line after upload: the HIS serial and insurance identifiers, the item code
 * and level, quantity, price, amounts and payment type, the centre's result code and returned
 * text, and the raw returned line. Members the class does not declare are kept in SourceData when
 * Json.NET reads the line and are written back out when it writes it. The string indexer reads and
 * writes that same dictionary.
 */
namespace RenneZa.His.YiBao.Model {
    using Newtonsoft.Json;
    using System.Collections.Generic;
    
    
    public class YBUploadedCostDetailItem {
        
        private string ybCostId;
        
        private decimal selfPayProp;
        
        private string chrgitmLevel;
        
        private Dictionary<string, object> sourceData;
        
        public string YBCostId {
            get {
                return this.ybCostId;
            }
            set {
                this.ybCostId = value;
            }
        }
        
        public decimal SelfPayProp {
            get {
                return this.selfPayProp;
            }
            set {
                this.selfPayProp = value;
            }
        }
        
        public string ChrgitmLevel {
            get {
                return this.chrgitmLevel;
            }
            set {
                this.chrgitmLevel = value;
            }
        }

        /// <summary>HIS明细流水号</summary>
        public string ItemSerialNumber { get; set; }

        /// <summary>医保明细ID</summary>
        public string YbCostMxId { get; set; }

        /// <summary>医保项目编码</summary>
        public string YBItemCode { get; set; }

        /// <summary>收费项目等级</summary>
        public string YBItemLevel { get; set; }

        /// <summary>数量</summary>
        public decimal Quantity { get; set; }

        /// <summary>单价</summary>
        public decimal Price { get; set; }

        /// <summary>金额</summary>
        public decimal Amount { get; set; }

        /// <summary>自付金额</summary>
        public decimal Payment { get; set; }

        /// <summary>基金支付金额</summary>
        public decimal FundPayment { get; set; }

        /// <summary>支付类别 (YBCostDetailHeadItem.YBTypeOfPayment*)</summary>
        public string TypeOfPayment { get; set; }

        /// <summary>医保返回的明细原文</summary>
        public object YbData { get; set; }

        /// <summary>医保返回结果</summary>
        public string YBRequestResult { get; set; }

        /// <summary>
        /// The centre's result code for the line; "999999" marks a line it refused.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 自付金额 of the line as the centre computed it.
        /// </summary>
        public string ZiFu07 { get; set; }
        
        /// <summary>
        /// Json.NET's extension-data attribute routes every JSON member without a matching property
        /// into this dictionary on read and emits its entries as top-level members on write.
        /// </summary>
        [JsonExtensionData()]
        public Dictionary<string, object> SourceData {
            get {
                return this.sourceData;
            }
            set {
                this.sourceData = value;
            }
        }
        
        /// <summary>
        /// Reading a key that is not in SourceData throws KeyNotFoundException; writing adds the
        /// key or replaces its value.
        /// </summary>
        public object this[string key] {
            get {
                return this.SourceData[key];
            }
            set {
                this.SourceData[key] = value;
            }
        }
        
        /// <summary>
        /// Starting with an empty dictionary lets the indexer and extension data work before any
        /// deserialization; if SourceData is later set to null, the indexer throws.
        /// </summary>
        public YBUploadedCostDetailItem() {
            this.sourceData = new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
