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
        
        public YBPatientGroup() {
            this.sourceData = new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
