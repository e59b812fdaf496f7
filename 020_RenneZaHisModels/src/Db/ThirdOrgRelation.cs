/*
 * Exposes six string entries of a DictionaryModel as Json.NET-serialized properties, mapping each
 * property to one upper-case key through a matching getter and setter.
 */
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ThirdOrgRelation : DictionaryModel
    {        
        [Newtonsoft.Json.JsonProperty]
        public string HisOrgCode
        {
           
            get { return GetString("HIS_ORG_CODE"); }
            set { SetValue(value, "HIS_ORG_CODE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string CoreOrgCode
        {
           
            get { return GetString("CORE_ORG_CODE"); }
            set { SetValue(value, "CORE_ORG_CODE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string CoreCode
        {
            
            get { return GetString("CORE_CODE"); }
            set { SetValue(value, "CORE_CODE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string CoreName
        {
         
            get { return GetString("CORE_NAME"); }
            set { SetValue(value, "CORE_NAME"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string IsEnable
        {
          
            // IsEnable is a string, not a bool, so callers must compare it against the exact text
            // the store holds. Its key, ISENABLE, also has no underscore, unlike the other
            // multi-word keys here.
            get { return GetString("ISENABLE"); }
            set { SetValue(value, "ISENABLE"); }
        }


        [Newtonsoft.Json.JsonProperty]
        public string Remark
        {
           
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
    }
}
