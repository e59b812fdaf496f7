/*
 * Holds a hospital key and the software's company name, product name and logo as strings, each
 * property a thin accessor over one DictionaryModel entry.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class BaseSoftInfo : DictionaryModel
    {
        [JsonProperty]
        public string HospitalKey
        {
            get { return GetString("hospitalKey"); }
            set { SetValue(value, "hospitalKey"); }
        }
        // 软件的公司名  
        [JsonProperty]
        public string CompanyName
        {
            get { return GetString("companyName"); }
            set { SetValue(value, "companyName"); }
        }
        //// 软件产品名
        [JsonProperty]
        public string ProductName
        {
            get { return GetString("productName"); }
            set { SetValue(value, "productName"); }
        }
        /// <summary> 软件logo /// </summary> 
        [JsonProperty]
        public string Companylog
        {
            // The key "companylog" matches the property name except for its first letter; getter
            // and setter must keep that exact string or a stored value will not be read back.
            get { return GetString("companylog"); }
            set { SetValue(value, "companylog"); }
        }
    }
}
