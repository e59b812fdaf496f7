/*
 * Defines a record whose properties are thin views over the dictionary kept by DictionaryModel:
 * each getter reads a value under a fixed string key, and each setter stores the value under the
 * same key with SetValue. Text fields are read through GetString. Amounts and the settlement time
 * are read through GetValue and cast with `as`, so a stored value of any other runtime type reads
 * back as null instead of throwing. Every property carries JsonProperty so that Json.NET includes
 * it. The key strings, not the property names, decide where each value lives in the dictionary.
 */
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 门诊结算信息表
    /// </summary>
    public class YbMzJsxx01 : DictionaryModel
    {

        #region MyRegion

        /// <summary>
        /// The key here is the property name in upper case, but several later properties break that
        /// pattern, so always check the key string rather than inferring it.
        /// </summary>
        [JsonProperty]
        public string Mzlsh { get { return GetString("MZLSH"); } set { SetValue(value, "MZLSH"); } }
        /// <summary>
        /// HospitalCode is stored under BILLCODE, so code that reads the dictionary by key must use
        /// BILLCODE. Renaming the property leaves the stored key unchanged.
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString("BILLCODE"); } set { SetValue(value, "BILLCODE"); } }
        [JsonProperty]
        public string Grbm { get { return GetString("GRBM"); } set { SetValue(value, "GRBM"); } }
        [JsonProperty]
        public string YlType { get { return GetString("YLTYPE"); } set { SetValue(value, "YLTYPE"); } }
        /// <summary>
        /// HisJslsh is kept under BILLID, not under a key derived from its own name.
        /// </summary>
        [JsonProperty]
        public string HisJslsh { get { return GetString("BILLID"); } set { SetValue(value, "BILLID"); } }
        [JsonProperty]
        public string YbJslsh { get { return GetString("YBJSLSH"); } set { SetValue(value, "YBJSLSH"); } }
        [JsonProperty]
        public string Name { get { return GetString("NAME"); } set { SetValue(value, "NAME"); } }
        /// <summary>
        /// Zjhm, YbpayType, InsureType and XianZhong use the keys IDENTITY_ID, P_KIND, CARDKIND and
        /// INSURE_TYPE, none of which follows from the property name.
        /// </summary>
        [JsonProperty]
        public string Zjhm { get { return GetString("IDENTITY_ID"); } set { SetValue(value, "IDENTITY_ID"); } }
        [JsonProperty]
        public string YbpayType { get { return GetString("P_KIND"); } set { SetValue(value, "P_KIND"); } }
        [JsonProperty]
        public string InsureType { get { return GetString("CARDKIND"); } set { SetValue(value, "CARDKIND"); } }
        [JsonProperty]
        public string XianZhong { get { return GetString("INSURE_TYPE"); } set { SetValue(value, "INSURE_TYPE"); } }
        /// <summary>
        /// The `as decimal?` cast only succeeds when the boxed value is exactly a decimal. A stored
        /// 12.50m reads back as 12.50, but 12 stored as an Int32 or a double reads back as null.
        /// </summary>
        [JsonProperty]
        public decimal? Zje { get { return GetValue("ZJE") as decimal?; } set { SetValue(value, "ZJE"); } }
        /// <summary>
        /// Grzhzf, Tczf and Qtzf map to ZHZF, TC_PART and QFFY. Two properties sharing one key
        /// would overwrite each other, so new keys must stay distinct.
        /// </summary>
        [JsonProperty]
        public decimal? Grzhzf { get { return GetValue("ZHZF") as decimal?; } set { SetValue(value, "ZHZF"); } }
        [JsonProperty]
        public decimal? Tczf { get { return GetValue("TC_PART") as decimal?; } set { SetValue(value, "TC_PART"); } }
        [JsonProperty]
        public decimal? Qtzf { get { return GetValue("QFFY") as decimal?; } set { SetValue(value, "QFFY"); } }
        [JsonProperty]
        public decimal? Grxjzf { get { return GetValue("GRXJZF") as decimal?; } set { SetValue(value, "GRXJZF"); } }
        [JsonProperty]
        public decimal? BigPay { get { return GetValue("BIG_PAY") as decimal?; } set { SetValue(value, "BIG_PAY"); } }
        /// <summary>
        /// Tceczf is stored under TC_OVER and follows the same decimal cast rule.
        /// </summary>
        [JsonProperty]
        public decimal? Tceczf { get { return GetValue("TC_OVER") as decimal?; } set { SetValue(value, "TC_OVER"); } }
        [JsonProperty]
        public decimal? Zhye { get { return GetValue("ZHYE") as decimal?; } set { SetValue(value, "ZHYE"); } }
        /// <summary>
        /// Rn1 through Rn10 use mixed-case keys spelled exactly like the property names, unlike the
        /// upper-case keys above. Any direct dictionary access must match these spellings.
        /// </summary>
        [JsonProperty]
        public decimal? Rn1 { get { return GetValue("Rn1") as decimal?; } set { SetValue(value, "Rn1"); } }
        [JsonProperty]
        public decimal? Rn2 { get { return GetValue("Rn2") as decimal?; } set { SetValue(value, "Rn2"); } }
        [JsonProperty]
        public decimal? Rn3 { get { return GetValue("Rn3") as decimal?; } set { SetValue(value, "Rn3"); } }
        [JsonProperty]
        public decimal? Rn4 { get { return GetValue("Rn4") as decimal?; } set { SetValue(value, "Rn4"); } }
        [JsonProperty]
        public decimal? Rn5 { get { return GetValue("Rn5") as decimal?; } set { SetValue(value, "Rn5"); } }
        [JsonProperty]
        public decimal? Rn6 { get { return GetValue("Rn6") as decimal?; } set { SetValue(value, "Rn6"); } }
        [JsonProperty]
        public decimal? Rn7 { get { return GetValue("Rn7") as decimal?; } set { SetValue(value, "Rn7"); } }
        [JsonProperty]
        public decimal? Rn8 { get { return GetValue("Rn8") as decimal?; } set { SetValue(value, "Rn8"); } }
        [JsonProperty]
        public decimal? Rn9 { get { return GetValue("Rn9") as decimal?; } set { SetValue(value, "Rn9"); } }
        [JsonProperty]
        public decimal? Rn10 { get { return GetValue("Rn10") as decimal?; } set { SetValue(value, "Rn10"); } }
        /// <summary>
        /// Rc1 through Rc10 are string fields read through GetString, keyed with the same
        /// mixed-case spelling as their property names.
        /// </summary>
        [JsonProperty]
        public string Rc1 { get { return GetString("Rc1"); } set { SetValue(value, "Rc1"); } }
        [JsonProperty]
        public string Rc2 { get { return GetString("Rc2"); } set { SetValue(value, "Rc2"); } }
        [JsonProperty]
        public string Rc3 { get { return GetString("Rc3"); } set { SetValue(value, "Rc3"); } }
        [JsonProperty]
        public string Rc4 { get { return GetString("Rc4"); } set { SetValue(value, "Rc4"); } }
        [JsonProperty]
        public string Rc5 { get { return GetString("Rc5"); } set { SetValue(value, "Rc5"); } }
        [JsonProperty]
        public string Rc6 { get { return GetString("Rc6"); } set { SetValue(value, "Rc6"); } }
        [JsonProperty]
        public string Rc7 { get { return GetString("Rc7"); } set { SetValue(value, "Rc7"); } }
        [JsonProperty]
        public string Rc8 { get { return GetString("Rc8"); } set { SetValue(value, "Rc8"); } }
        [JsonProperty]
        public string Rc9 { get { return GetString("Rc9"); } set { SetValue(value, "Rc9"); } }
        [JsonProperty]
        public string Rc10 { get { return GetString("Rc10"); } set { SetValue(value, "Rc10"); } }
        /// <summary>
        /// YbDjlsh returns to an upper-case key identical to its property name.
        /// </summary>
        [JsonProperty]
        public string YbDjlsh { get { return GetString("YBDJLSH"); } set { SetValue(value, "YBDJLSH"); } }
        /// <summary>
        /// The JsonConverter attribute changes how Json.NET writes and reads only this property.
        /// The `as DateTime?` getter yields null if the dictionary holds a string or any type other
        /// than DateTime under SETL_TIME.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SetlTime { get { return GetValue("SETL_TIME") as DateTime?; } set { SetValue(value, "SETL_TIME"); } }
        /// <summary>
        /// ClrNumber is stored under CLR_NUMBER, with an underscore that the property name lacks.
        /// </summary>
        [JsonProperty]
        public string ClrNumber { get { return GetString("CLR_NUMBER"); } set { SetValue(value, "CLR_NUMBER"); } }
        /// <summary>
        /// Rn11 through Rn20 continue the numbered decimal fields after the date and clearing
        /// fields, and they keep the same exact-decimal cast rule.
        /// </summary>
        [JsonProperty]
        public decimal? Rn11 { get { return GetValue("Rn11") as decimal?; } set { SetValue(value, "Rn11"); } }
        [JsonProperty]
        public decimal? Rn12 { get { return GetValue("Rn12") as decimal?; } set { SetValue(value, "Rn12"); } }
        [JsonProperty]
        public decimal? Rn13 { get { return GetValue("Rn13") as decimal?; } set { SetValue(value, "Rn13"); } }
        [JsonProperty]
        public decimal? Rn14 { get { return GetValue("Rn14") as decimal?; } set { SetValue(value, "Rn14"); } }
        [JsonProperty]
        public decimal? Rn15 { get { return GetValue("Rn15") as decimal?; } set { SetValue(value, "Rn15"); } }
        [JsonProperty]
        public decimal? Rn16 { get { return GetValue("Rn16") as decimal?; } set { SetValue(value, "Rn16"); } }
        [JsonProperty]
        public decimal? Rn17 { get { return GetValue("Rn17") as decimal?; } set { SetValue(value, "Rn17"); } }
        [JsonProperty]
        public decimal? Rn18 { get { return GetValue("Rn18") as decimal?; } set { SetValue(value, "Rn18"); } }
        [JsonProperty]
        public decimal? Rn19 { get { return GetValue("Rn19") as decimal?; } set { SetValue(value, "Rn19"); } }
        [JsonProperty]
        public decimal? Rn20 { get { return GetValue("Rn20") as decimal?; } set { SetValue(value, "Rn20"); } }
        /// <summary>
        /// Rc11 through Rc20 close the numbered string fields. Each numbered field needs its own
        /// property with a matching key string, and a typo in the key silently creates a separate
        /// dictionary entry.
        /// </summary>
        [JsonProperty]
        public string Rc11 { get { return GetString("Rc11"); } set { SetValue(value, "Rc11"); } }
        [JsonProperty]
        public string Rc12 { get { return GetString("Rc12"); } set { SetValue(value, "Rc12"); } }
        [JsonProperty]
        public string Rc13 { get { return GetString("Rc13"); } set { SetValue(value, "Rc13"); } }
        [JsonProperty]
        public string Rc14 { get { return GetString("Rc14"); } set { SetValue(value, "Rc14"); } }
        [JsonProperty]
        public string Rc15 { get { return GetString("Rc15"); } set { SetValue(value, "Rc15"); } }
        [JsonProperty]
        public string Rc16 { get { return GetString("Rc16"); } set { SetValue(value, "Rc16"); } }
        [JsonProperty]
        public string Rc17 { get { return GetString("Rc17"); } set { SetValue(value, "Rc17"); } }
        [JsonProperty]
        public string Rc18 { get { return GetString("Rc18"); } set { SetValue(value, "Rc18"); } }
        [JsonProperty]
        public string Rc19 { get { return GetString("Rc19"); } set { SetValue(value, "Rc19"); } }
        [JsonProperty]
        public string Rc20 { get { return GetString("Rc20"); } set { SetValue(value, "Rc20"); } }

        #endregion
    }
}
