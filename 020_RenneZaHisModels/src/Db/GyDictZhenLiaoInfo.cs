/*
 * Holds one project record as properties over DictionaryModel storage: codes, name, unit, price
 * bounds, quantity and day limits, and flags. Each getter reads, and each setter writes, the entry
 * keyed by ol99ukmDA with a fixed number. Strings go through GetString, while the nullable numbers
 * and IsOutHospital go through GetValue and a cast. Two numbers are shared with sibling models:
 * 4414 for HospitalCode and 3332 for WbCode.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;
    
    /// <summary>
    /// Every nullable getter unboxes an object, so its entry must hold exactly the declared type or
    /// null. For example, a double 12.5 under the ProjectPrice key reads back as 12.5, while a
    /// decimal 12.5m or an int 12 throws InvalidCastException.
    /// </summary>
    public class GyDictZhenLiaoInfo : DictionaryModel
    {
        [JsonProperty]
        public string ProjectCode
        {
            // Getter and setter share 23844, so a value written through ProjectCode is read back
            // through the same entry.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23844)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23844)); }
        }
        [JsonProperty]
        public string SpellCode
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3860)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3860)); }
        }
        [JsonProperty]
        public string ProjectName
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23870)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23870)); }
        }
        [JsonProperty]
        public string ProjectUnit
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23896)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23896)); }
        }
        [JsonProperty]
        public double? ProjectPrice
        {
            // ProjectPrice accepts null, which the cast returns as null and does not turn into 0.
            get { return (double?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23922)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23922)); }
        }
        [JsonProperty]
        public string CostCategoryId
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4006)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4006)); }
        }
        [JsonProperty]
        public string Remark
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4298)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4298)); }
        }
        [JsonProperty]
        public string HsDept
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23950)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23950)); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            // HospitalCode uses 4414 here as in GyDictYzRuleSet and GyDictYzType, so the three
            // models agree on this key.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); }
        }
        [JsonProperty]
        public string ValidSign
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23966)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23966)); }
        }
        [JsonProperty]
        public string FinanceCode
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6966)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6966)); }
        }
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4266)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4266)); }
        }
        [JsonProperty]
        public string WuPriceCode
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23988)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23988)); }
        }
        [JsonProperty]
        public string InspectType
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24014)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24014)); }
        }
        [JsonProperty]
        public int? HisCoreType
        {
            // HisCoreType must hold a boxed int or null; a stored long, even 1L, throws on this
            // cast.
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4896)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4896)); }
        }
        [JsonProperty]
        public string WbCode
        {
            // WbCode shares 3332 with GyDictYzType.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3332)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3332)); }
        }
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsOutHospital
        {
            // IsOutHospital is a nullable bool whose JSON goes through JavaBoolConvert. A stored
            // null reads back as null, which stays distinct from false.
            get { return (bool?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24040)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24040)); }
        }
        [JsonProperty]
        public double? MinPrice
        {
            // MinPrice and MaxPrice are stored as separate entries, 24070 and 24090, and neither
            // setter compares the new value with the other bound.
            get { return (double?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24070)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24070)); }
        }
        [JsonProperty]
        public double? MaxPrice
        {
            get { return (double?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24090)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24090)); }
        }
        [JsonProperty]
        public int? MaxQuantity
        {
            // MaxQuantity (5452) and MinDay (5478) follow the int? unboxing rule, so only a boxed
            // int or null may be stored under these keys.
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5452)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5452)); }
        }
        [JsonProperty]
        public int? MinDay
        {
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5478)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5478)); }
        }
        [JsonProperty]
        public string PtCode
        {
            // PtCode and WjUnitCode are plain strings read with GetString, and each pair of
            // accessors shares one number.
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12554)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12554)); }
        }
        [JsonProperty]
        public string WjUnitCode
        {
            get { return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24110)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24110)); }
        }
    }
}
