/*
 * Carries the configuration of one input field: its identifying code and labels, its group,
 * whether it is shown or required, its data kind, its position and a numeric range. Every member
 * is a plain field behind a get/set pair with no checks or conversions, so any rules about these
 * values live in the code that reads them. YBInputPropertyConfGroup.GetData is one such reader,
 * turning a list of these into a code-to-value map.
 */
namespace RenneZa.His.YiBao.Model {
    
    
    public class YBInputPropertyConf {
        
        /// <summary>
        /// Used as the dictionary key by YBInputPropertyConfGroup.GetData, so it must be non-null
        /// there, and a repeated code makes a later entry replace an earlier one.
        /// </summary>
        private string code;
        
        private string name;
        
        /// <summary>
        /// This is the value handed out by GetData; nothing here fills it from defaultValue, so it
        /// stays null until it is set.
        /// </summary>
        private string value;
        
        private string groupId;
        
        private string groupName;
        
        private bool isShow;
        
        private string defaultValue;
        
        private string showName;
        
        /// <summary>
        /// Stored as a bare int; the meaning of each number is left to the code that reads it.
        /// </summary>
        private int dataType;
        
        /// <summary>
        /// Only stored; nothing in this class sorts by it.
        /// </summary>
        private int order;
        
        private bool isRequired;
        
        private int jiuZhenType;
        
        /// <summary>
        /// minValue and maxValue both start at 0 and are never compared here, so a minimum above
        /// the maximum is accepted as given.
        /// </summary>
        private decimal minValue;
        
        private decimal maxValue;
        
        private string config;
        
        public string Code {
            get {
                return this.code;
            }
            set {
                this.code = value;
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
        
        public string Value {
            get {
                return this.value;
            }
            set {
                this.value = value;
            }
        }
        
        public string GroupId {
            get {
                return this.groupId;
            }
            set {
                this.groupId = value;
            }
        }
        
        public string GroupName {
            get {
                return this.groupName;
            }
            set {
                this.groupName = value;
            }
        }
        
        public bool IsShow {
            get {
                return this.isShow;
            }
            set {
                this.isShow = value;
            }
        }
        
        public string DefaultValue {
            get {
                return this.defaultValue;
            }
            set {
                this.defaultValue = value;
            }
        }
        
        public string ShowName {
            get {
                return this.showName;
            }
            set {
                this.showName = value;
            }
        }
        
        public int DataType {
            get {
                return this.dataType;
            }
            set {
                this.dataType = value;
            }
        }
        
        public int Order {
            get {
                return this.order;
            }
            set {
                this.order = value;
            }
        }
        
        public bool IsRequired {
            get {
                return this.isRequired;
            }
            set {
                this.isRequired = value;
            }
        }
        
        public int JiuZhenType {
            get {
                return this.jiuZhenType;
            }
            set {
                this.jiuZhenType = value;
            }
        }
        
        public decimal MinValue {
            get {
                return this.minValue;
            }
            set {
                this.minValue = value;
            }
        }
        
        public decimal MaxValue {
            get {
                return this.maxValue;
            }
            set {
                this.maxValue = value;
            }
        }
        
        public string Config {
            get {
                return this.config;
            }
            set {
                this.config = value;
            }
        }
    }
}
