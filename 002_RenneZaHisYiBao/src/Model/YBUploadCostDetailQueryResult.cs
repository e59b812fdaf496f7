/*
 * Holds the reply to a query about uploaded cost details: the YBUploadCostDetail it concerns, an
 * untyped result, and the reply's sections as raw Json.NET nodes. setlinfo is a single JObject
 * while every other section is a JArray, so callers read it as one record and the rest as lists.
 * Keeping the sections as JObject and JArray leaves their inner fields unparsed until a caller
 * picks them out.
 */
namespace RenneZa.His.YiBao.Model {
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    
    
    public class YBUploadCostDetailQueryResult : YBObject {
        
        private YBUploadCostDetail costDetail;
        
        private object result;
        
        private JObject setlInfo;
        
        private JArray payInfo;
        
        private JArray opspDiseInfo;
        
        private JArray diseInfo;
        
        private JArray itemInfo;
        
        private JArray oprnInfo;
        
        private JArray icuInfo;
        
        private JArray bldInfo;
        
        public YBUploadCostDetail CostDetail {
            get {
                return this.costDetail;
            }
            set {
                this.costDetail = value;
            }
        }
        
        /// <summary>
        /// Typed as object, so it can hold whatever the caller stores; readers must test or cast
        /// its runtime type.
        /// </summary>
        public object Result {
            get {
                return this.result;
            }
            set {
                this.result = value;
            }
        }
        
        /// <summary>
        /// The lower-case property names carry no JsonProperty attribute, so Json.NET writes them
        /// exactly as spelled, and when reading it matches JSON keys to them ignoring case.
        /// </summary>
        public JObject setlinfo {
            get {
                return this.setlInfo;
            }
            set {
                this.setlInfo = value;
            }
        }
        
        public JArray payinfo {
            get {
                return this.payInfo;
            }
            set {
                this.payInfo = value;
            }
        }
        
        public JArray opspdiseinfo {
            get {
                return this.opspDiseInfo;
            }
            set {
                this.opspDiseInfo = value;
            }
        }
        
        public JArray diseinfo {
            get {
                return this.diseInfo;
            }
            set {
                this.diseInfo = value;
            }
        }
        
        public JArray iteminfo {
            get {
                return this.itemInfo;
            }
            set {
                this.itemInfo = value;
            }
        }
        
        public JArray oprninfo {
            get {
                return this.oprnInfo;
            }
            set {
                this.oprnInfo = value;
            }
        }
        
        public JArray icuinfo {
            get {
                return this.icuInfo;
            }
            set {
                this.icuInfo = value;
            }
        }
        
        public JArray bldinfo {
            get {
                return this.bldInfo;
            }
            set {
                this.bldInfo = value;
            }
        }
    }
}
