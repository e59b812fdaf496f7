namespace RenneZa.His.YiBao.Model {
    using Newtonsoft.Json;
    using System.Collections.Generic;
    
    
    public class YBPatientGroup : YBPropertyGroup<YBProperty> {
        
        private Dictionary<string, object> sourceData;
        
        /// <summary>
        /// JSON fields with no matching member are kept here and written back when serialized.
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
        /// Reading an absent key throws; writing adds or replaces.
        /// </summary>
        public object this[string key] {
            get {
                return this.SourceData[key];
            }
            set {
                this.SourceData[key] = value;
            }
        }
        
        /// <summary>The default group (the person's own data, not a disease).</summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// The group's catalogue ("医保" for an insurance's own group) and whether it is locked.
        /// </summary>
        public string CatalogType { get; set; }
        public bool Locked { get; set; }

        /// <summary>A group kept only for storage, not offered as a disease.</summary>
        public bool IsStorage { get; set; }

        /// <summary>病种名称</summary>
        public string BingZhong { get; set; }

        /// <summary>病种编码</summary>
        public string BingZhongCode { get; set; }

        public YBPatientGroup() {
            this.sourceData = new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
