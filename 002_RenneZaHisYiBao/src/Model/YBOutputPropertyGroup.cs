/*
 * An output property group that also has a Type string, which is set at construction to string
 * table entry 804 and can be changed afterwards.
 */
namespace RenneZa.His.YiBao.Model {
    
    
    public class YBOutputPropertyGroup : YBPropertyGroup<YBOutputProperty> {
        
        private string type;
        
        public string Type {
            get {
                return this.type;
            }
            set {
                this.type = value;
            }
        }
        
        public YBOutputPropertyGroup() {
            this.type = StringTable.StringLookup.Lookup(804);
        }
    }
}
