/*
 * Extends the prescription-detail record with the columns a settlement cost row carries: insurance
 * codes and names, the pharmacy and the manufacturer, ten P0–P9 slots, Etip fields, amounts,
 * status and a charge time. No property keeps a field of its own. Each one reads through an
 * inherited GetString, GetBool, GetDecimal, GetInt or GetDateTime and writes through SetValue, so
 * its value lives in the base type's storage, alongside the base members. The properties from
 * IsAdd to EtipHospCode pass their own name as the key string, while those from ClinicSlipCode
 * onward call overloads that take no key. GetOperateTime is the only method, and it stamps
 * ChargeDate only while it is still unset.
 */
using System;
using RenneZa.Common;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// MzSettCostViewModel
    /// </summary> 
    public class MzSettCostViewModel : MzPrescriptionDetail
    {
        /// <summary>
        /// The getter and the setter must use the same key literal. If one is edited and the other
        /// is not, the value set through IsAdd is no longer the one it returns.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// IsAdd
        /// </summary> 
        public bool IsAdd
        {
            get { return GetBool("IsAdd"); }
            set { SetValue(value, "IsAdd"); }
        }
        /// <summary>
        /// YbCode, YbFareName, CountryYbCode and FinanceCode are independent string entries under
        /// their own keys, and setting one never fills or checks another.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// YbCode
        /// </summary> 
        public string YbCode
        {
            get { return GetString("YbCode"); }
            set { SetValue(value, "YbCode"); }
        }

         [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// YbFareName
        /// </summary> 
        public string YbFareName
        {
            get { return GetString("YbFareName"); }
            set { SetValue(value, "YbFareName"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// CountryYbCode
        /// </summary> 
        public string CountryYbCode
        {
            get { return GetString("CountryYbCode"); }
            set { SetValue(value, "CountryYbCode"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// FinanceCode
        /// </summary> 
        public string FinanceCode
        {
            get { return GetString("FinanceCode"); }
            set { SetValue(value, "FinanceCode"); }
        }

        /// <summary>
        /// Manufacturer is held as free text, and nothing here validates it against any list.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// Manufacturer 厂家
        /// </summary> 
        public string Manufacturer
        {
            get { return GetString("Manufacturer"); }
            set { SetValue(value, "Manufacturer"); }
        }
        /// <summary>
        /// YbType and YbFareType are strings, so any type code they hold is compared as text, not
        /// as an enum or number.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// YbType
        /// </summary> 
        public string YbType
        {
            get { return GetString("YbType"); }
            set { SetValue(value, "YbType"); }
        }
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// YbFareType
        /// </summary> 
        public string YbFareType
        {
            get { return GetString("YbFareType"); }
            set { SetValue(value, "YbFareType"); }
        }

        /// <summary>
        /// PharmacyName follows the same keyed pattern as its neighbours, stored under the literal
        /// "PharmacyName".
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string PharmacyName
        {
            get { return GetString("PharmacyName"); }
            set { SetValue(value, "PharmacyName"); }
        }

        /// <summary>
        /// P0 through P9 are ten string slots stored under the keys "P0" to "P9". Because they are
        /// all string-typed, any numeric content is kept as text and must be parsed by whoever
        /// reads it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P0
        /// </summary> 
        public string P0
        {
            get { return GetString("P0"); }
            set { SetValue(value, "P0"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P1
        /// </summary> 
        public string P1
        {
            get { return GetString("P1"); }
            set { SetValue(value, "P1"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P2
        /// </summary> 
        public string P2
        {
            get { return GetString("P2"); }
            set { SetValue(value, "P2"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P3
        /// </summary> 
        public string P3
        {
            get { return GetString("P3"); }
            set { SetValue(value, "P3"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P4
        /// </summary> 
        public string P4
        {
            get { return GetString("P4"); }
            set { SetValue(value, "P4"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P5
        /// </summary> 
        public string P5
        {
            get { return GetString("P5"); }
            set { SetValue(value, "P5"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P6
        /// </summary> 
        public string P6
        {
            get { return GetString("P6"); }
            set { SetValue(value, "P6"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P7
        /// </summary> 
        public string P7
        {
            get { return GetString("P7"); }
            set { SetValue(value, "P7"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P8
        /// </summary> 
        public string P8
        {
            get { return GetString("P8"); }
            set { SetValue(value, "P8"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// P9
        /// </summary> 
        public string P9
        {
            get { return GetString("P9"); }
            set { SetValue(value, "P9"); }
        }

        /// <summary>
        /// EtipFlag and EtipHospCode are plain strings, and nothing in this class ties one to the
        /// other or checks their values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// EtipFlag
        /// </summary> 
        public string EtipFlag
        {
            get { return GetString("EtipFlag"); }
            set { SetValue(value, "EtipFlag"); }
        }

        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// EtipHospCode
        /// </summary> 
        public string EtipHospCode
        {
            get { return GetString("EtipHospCode"); }
            set { SetValue(value, "EtipHospCode"); }
        }
        

        /// <summary>
        /// From here on the accessors call GetString(), SetValue(value) and similar overloads with
        /// no key argument. The key each entry is stored under is decided by those base overloads,
        /// not written out in this file.
        /// </summary>
        [JsonProperty]
        public string ClinicSlipCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// De3 and De2 are decimals, while HjTotalCost and TotalCost are strings, so arithmetic
        /// over the totals needs them parsed first, e.g. "37.50" to 37.50m.
        /// </summary>
        [JsonProperty]
        public decimal De3 { get => GetDecimal(); set => SetValue(value); }

        [JsonProperty]
        public string HjTotalCost { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// IsYb is a bool kept apart from YbType and YbCode, so setting the codes does not change
        /// it.
        /// </summary>
        [JsonProperty]
        public bool IsYb { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        public string ItemId { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Num is decimal, so fractional quantities such as 0.5 can be held without rounding.
        /// </summary>
        [JsonProperty]
        public decimal Num { get => GetDecimal(); set => SetValue(value); }

        [JsonProperty]
        public string Tjr { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TotalCost { get => GetString(); set => SetValue(value); }

        /// <summary>行来源（"TianJia"：收费规则添加）</summary>
        [JsonProperty]
        public string ItemFlag { get => GetString(); set => SetValue(value); }

        /// <summary>医保服务项目编码</summary>
        [JsonProperty]
        public string DateValue { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// IsCanEdit is only stored here, and this class enforces nothing from it.
        /// </summary>
        [JsonProperty]
        public bool IsCanEdit { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// Status is an int in this model, unlike the string Status of MzYzCostRecViewModel, so
        /// values moved between the two need converting.
        /// </summary>
        [JsonProperty]
        public int Status { get => GetInt(); set => SetValue(value); }

        /// <summary>操作（收费）时间</summary>
        [JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime ChargeDate { get => GetDateTime(); set => SetValue(value); }

        /// <summary>
        /// ItemType, YpLx and YpXs are free strings, and no code here restricts which values they
        /// take.
        /// </summary>
        [JsonProperty]
        public string ItemType { get => GetString(); set => SetValue(value); }

        /// <summary>药品类型</summary>
        [JsonProperty]
        public string YpLx { get => GetString(); set => SetValue(value); }

        /// <summary>药品形式</summary>
        [JsonProperty]
        public string YpXs { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// De2 is a decimal read through GetDecimal(), the same as De3.
        /// </summary>
        [JsonProperty]
        public decimal De2 { get => GetDecimal(); set => SetValue(value); }

        /// <summary>
        /// 记下操作时间：ChargeDate 未设时取当前时间
        /// </summary>
        public void GetOperateTime()
        {
            // Only an exact DateTime.MinValue, which equals default(DateTime), counts as unset.
            // Any other stored value, even one far in the past, is kept unchanged.
            if (ChargeDate == DateTime.MinValue)
            {
                // DateTime.Now gives local time with Kind Local, and ChargeDate is serialized
                // through JavaDateTimeConvert. Because the stamp is taken only once, a value
                // stamped at 10:00 stays 10:00 when the method is called again at 10:05.
                ChargeDate = DateTime.Now;
            }
        }
    }
}
