/*
 * Holds one rule-set record as named properties over the key/value storage inherited from
 * DictionaryModel, so an object keeps no fields of its own. Each getter reads, and each setter
 * writes, the entry whose key ol99ukmDA returns for a fixed number. Every property is marked for
 * Json.NET, and serialization goes through these same accessors.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;
    
    /// <summary>
    /// Text fields are read with GetString. Przld and Srzd are read with GetValue and unboxed to
    /// int?, so anything stored under their keys must be a boxed int or null, or the cast throws.
    /// </summary>
    public class GyDictYzRuleSet : DictionaryModel
    {
        [JsonProperty]
        public string TypeName
        {
            // Getter and setter pass the same number, 5858, so both address one entry; changing
            // only one of them would make reads miss what writes store.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5858)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5858)); }
        }
        [JsonProperty]
        public string Selsql
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23686)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23686)); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public string IsZx
        {
            // IsZx keeps string as its C# type, but its JSON form passes through JavaBoolConvert
            // rather than Json.NET's default string handling.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23702)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23702)); }
        }
        [JsonProperty]
        public string Jzlr
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23714)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23714)); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            // The number 4414 also keys HospitalCode in GyDictYzType and GyDictZhenLiaoInfo, so
            // all three models store this value under the same key.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); }
        }
        [JsonProperty]
        public int? Przld
        {
            // The (int?) cast unboxes: a stored boxed int 5 gives 5 and a stored null gives null,
            // while a boxed long or string throws InvalidCastException.
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23726)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23726)); }
        }
        [JsonProperty]
        public string Fssbcol
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23740)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23740)); }
        }
        [JsonProperty]
        public string Jszl
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23758)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23758)); }
        }
        [JsonProperty]
        public string Dfv
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23770)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23770)); }
        }
        [JsonProperty]
        public string Kstj
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23780)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23780)); }
        }
        [JsonProperty]
        public int? Srzd
        {
            // Srzd follows the same unboxing rule as Przld, under its own number, 23792.
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23792)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23792)); }
        }
        [JsonProperty]
        public string Cxpa
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23804)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23804)); }
        }
    }
}
