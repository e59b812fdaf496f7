namespace RenneZa.His.YiBao.Model {
    using Newtonsoft.Json;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// One uploaded cost item: a few typed fields plus every other field the JSON carried.
    /// </summary>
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
        
        /// <summary>
        /// JSON fields with no matching member land here when read and are written back as
        /// top-level fields, so unknown fields survive a round trip.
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
        /// Reading an absent key throws KeyNotFoundException; writing adds or replaces the entry.
        /// </summary>
        public object this[string key] {
            get {
                return this.SourceData[key];
            }
            set {
                this.SourceData[key] = value;
            }
        }
        
        public YBUploadedCostDetailItem() {
            this.sourceData = new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
