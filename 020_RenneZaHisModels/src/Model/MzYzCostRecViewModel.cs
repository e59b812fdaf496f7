/*
 * Extends the cost-record type with display fields, insurance code and name pairs, a returnable
 * quantity, and the order and record identifiers a cost row carries. Properties hold no fields of
 * their own: each reads through a getter not defined here (GetDecimal, GetBool, GetString, GetInt,
 * GetDateTime or GetValue) and writes through SetValue. The constructor that takes an object turns
 * a dictionary model into this view model by copying its KeyValues into a new dictionary. The
 * eight properties from Money to VisibilityStatus carry no JsonProperty attribute, while every
 * property from IsDispart onward does, so whether Json.NET includes the first group depends on the
 * serialization mode in effect for the type.
 */
using Newtonsoft.Json;
using RenneZa.His.Models.Db;
using System;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// MzYzCostRecViewModel
    /// </summary> 
    public class MzYzCostRecViewModel : MzYzCostRec
    {
        /// <summary>
        /// The parameterless constructor is the one Json.NET picks by default when deserializing
        /// into this type.
        /// </summary>
        public MzYzCostRecViewModel() { }

        /// <summary>
        /// 由费用记录生成：source 为字典模型时复制其字段，其他对象不复制
        /// </summary>
        public MzYzCostRecViewModel(object source)
        {
            // The pattern match is also false for a null source, so null leaves the instance as
            // the parameterless constructor would.
            if (source is RenneZa.Common.Model.DictionaryModel model)
            {
                // A new Dictionary is built from the source's entries, so keys added or removed
                // here do not change the source's dictionary. The value objects themselves are the
                // same references, so mutating a reference-type value shows through both models.
                KeyValues = new System.Collections.Generic.Dictionary<string, object>(model.KeyValues);
            }
        }

        /// <summary>
        /// 金额（原来总金额MzCostDetailsViewModel.TotalMoney   现取单价*个数）
        /// </summary>
        public decimal Money
        {
            // Money is only stored, and nothing in this class multiplies anything to produce it.
            // Whoever sets it must supply the product, e.g. a unit price of 12.50 × 3 = 37.50.
            get { return GetDecimal("Money"); }
            set { SetValue(value, "Money"); }
        }
        /// <summary>
        /// 是否显示价格（药房药品特有）
        /// </summary> 
        public bool IsPriceVis
        {
            get { return GetBool("IsPriceVis"); }
            set { SetValue(value, "IsPriceVis"); }
        }
        /// <summary>
        /// 退药可用数量
        /// </summary>
        public decimal OriginalNumber
        {
            // Being decimal, OriginalNumber can hold partial quantities such as 1.5.
            get { return GetDecimal("OriginalNumber"); }
            set { SetValue(value, "OriginalNumber"); }
        }
        /// <summary>
        /// CountryYbCode/CountryYbName and YbCode/YbName are separate code and name pairs under
        /// different keys, and setting one pair never updates the other.
        /// </summary>
        public string CountryYbCode
        {
            get { return GetString("CountryYbCode"); }
            set { SetValue(value, "CountryYbCode"); }
        }
        /// <summary>
        /// 药品自费编码
        /// </summary>
        public string YbCode
        {
            get { return GetString("YbCode"); }
            set { SetValue(value, "YbCode"); }
        }

        public string CountryYbName
        {
            get { return GetString("CountryYbName"); }
            set { SetValue(value, "CountryYbName"); }
        }

        public string YbName
        {
            get { return GetString("YbName"); }
            set { SetValue(value, "YbName"); }
        }

        /// <summary>
        /// 灰化，不能选（药房退药使用）
        /// </summary> 
        public string VisibilityStatus
        {
            // VisibilityStatus is typed as string rather than bool, so callers test it against
            // text values.
            get { return GetString("VisibilityStatus"); }
            set { SetValue(value, "VisibilityStatus"); }
        }


        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// IsDispart   用于退费/重收时判断是否需退药，
        /// </summary> 
        public bool IsDispart
        {
            get { return (bool)GetValue("IsDispart"); }
            set { SetValue(value, "IsDispart"); }
        }

        /// <summary>
        /// ActuallyAmount and Aumont are separate decimal entries, and neither is derived from
        /// Money or from the other here.
        /// </summary>
        [JsonProperty]
        public decimal ActuallyAmount { get => GetDecimal(); set => SetValue(value); }

        [JsonProperty]
        public string VisitId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ItemGroupNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public decimal Aumont { get => GetDecimal(); set => SetValue(value); }

        [JsonProperty]
        public string CityLevel { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string CreatDoctorName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// CreatTime and Kdate go through JavaDateTimeConvert, so their JSON form is set by that
        /// converter rather than by Json.NET's default date handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreatTime { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public string FareShowName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string GhopId { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// IsGhFee is string-typed and IsLisPro is an int, so both are compared by value rather
        /// than used as plain bools.
        /// </summary>
        [JsonProperty]
        public string IsGhFee { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int IsLisPro { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public bool IsLockHistory { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        public bool IsPs { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime Kdate { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public string MzYzCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// MzYzRecViewModel is typed as string, so it holds text rather than a nested model
        /// instance.
        /// </summary>
        [JsonProperty]
        public string MzYzRecViewModel { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int NdType { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string Number { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OrderStatus { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProjectCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RecStatus { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RecipeType { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Status here is a string, unlike the int Status of MzSettCostViewModel.
        /// </summary>
        [JsonProperty]
        public string Status { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TordaViobId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YzCostId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YzId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YzName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// The nullable long lets the property represent the absence of a database id as null,
        /// distinct from an id of 0.
        /// </summary>
        [JsonProperty]
        public long? YzRecDbId { get => GetValue<long?>(); set => SetValue(value); }

        /// <summary>
        /// YzRecId is a string kept apart from the numeric YzRecDbId, and setting one does not
        /// change the other.
        /// </summary>
        [JsonProperty]
        public string YzRecId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YzRecTordaViobId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YzSn { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YzTypeCode { get => GetString(); set => SetValue(value); }
    }
}
