/*
 * Holds one entry of a type dictionary as properties over DictionaryModel storage, with each
 * accessor reading or writing the entry keyed by ol99ukmDA with a fixed number. IsLong, IsUse and
 * IsZt are read through GetBool, and MzZyFlag through GetInt, so these getters return plain bool
 * and int rather than nullable values. The three bool fields also pass their JSON through
 * JavaBoolConvert.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;
    
    public class GyDictYzType : DictionaryModel
    {
        [JsonProperty]
        public string ItemCode
        {
            // ItemCode, ItemName, PyCode and WbCode are plain strings read with GetString; their
            // getter and setter share one number, so both address the same entry.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6486)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6486)); }
        }
        [JsonProperty]
        public string ItemName
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6422)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6422)); }
        }
        [JsonProperty]
        public string PyCode
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12304)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12304)); }
        }
        [JsonProperty]
        public string WbCode
        {
            // 3332 is the same number GyDictZhenLiaoInfo uses for its WbCode, so both classes keep
            // this value under one key.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3332)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3332)); }
        }

        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsLong
        {
            // The setter stores the bool under 23816 and GetBool reads it back by that number. Any
            // change must update both lines together.
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23816)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23816)); }
        }
        [JsonProperty]
        public int MzZyFlag
        {
            // MzZyFlag is a non-nullable int, so assigning it always stores a number and never
            // null under key 22430.
            get { return GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22430)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22430)); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            // The number 4414 here matches HospitalCode in the other two models.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); }
        }
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsUse
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12124)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12124)); }
        }
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsZt
        {
            get { return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23832)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23832)); }
        }
    }
}
