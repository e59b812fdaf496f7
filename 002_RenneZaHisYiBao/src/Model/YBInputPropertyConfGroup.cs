/*
 * Holds a named, identified list of input field configurations and flattens it into a map from
 * each field's Code to its Value. GetData creates a private collector with a fresh dictionary,
 * passes its AddPropertyValue to List.ForEach and returns that dictionary, so each call yields a
 * new map the caller owns.
 */
namespace RenneZa.His.YiBao.Model {
    using System.Collections.Generic;
    
    
    public class YBInputPropertyConfGroup {
        
        private string id;
        
        private string name;
        
        private List<YBInputPropertyConf> properties;
        
        public string Id {
            get {
                return this.id;
            }
            set {
                this.id = value;
            }
        }
        
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        
        public List<YBInputPropertyConf> Properties {
            get {
                return this.properties;
            }
            set {
                this.properties = value;
            }
        }
        
        public Dictionary<string, object> GetData()
        {
            PropertyValueCollector collector = new PropertyValueCollector();
            collector.values = new System.Collections.Generic.Dictionary<string, object>();
            this.Properties.ForEach(new System.Action<YBInputPropertyConf>(collector.AddPropertyValue));
            return collector.values;
        }
        
        /// <summary>
        /// Starting with an empty list means GetData on a new group returns an empty map.
        /// </summary>
        public YBInputPropertyConfGroup() {
            this.properties = new System.Collections.Generic.List<YBInputPropertyConf>();
        }
        
        sealed class PropertyValueCollector {
            
            public Dictionary<string, object> values;
            internal void AddPropertyValue(YBInputPropertyConf p) {
                // Assigning through the indexer rather than Add means two fields with the same
                // Code give the later one's value instead of throwing; a null Code still throws.
                this.values[p.Code] = p.Value;
            }
        }
    }
}
