/*
 * Extends the prescription detail record with edit and focus flags, insurance code and name,
 * CanBackCount and BackCount values, and a set of drug fields for JSON. Most properties read and
 * write the base class's value store through GetBool, GetString, GetDecimal, GetInt or GetDateTime
 * and SetValue. The first group passes the property name as key, while the attributed group at the
 * end uses the parameterless overloads. PayType alone is a plain auto-property. BackCount is the
 * one property with logic: it is capped by CanBackCount, so CanBackCount should be set first.
 */
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.View
{
    public class ZyPrescriptionDetailExt : ZyPrescriptionDetail
    {
        public bool IsFareRowEdit
        {
            get { return GetBool("IsFareRowEdit"); }
            set { this.SetValue(value, "IsFareRowEdit"); }
        }

        public bool IsPriceEdit
        {
            get { return GetBool("IsPriceEdit"); }
            set { this.SetValue(value, "IsPriceEdit"); }
        }

        public bool IsDbData
        {
            get { return GetBool("IsDbData"); }
            set { this.SetValue(value, "IsDbData"); }
        }

        //处方药品的医保编码
        public string CountryYbCode
        {
            get { return GetString("CountryYbCode"); }
            set { this.SetValue(value, "CountryYbCode"); }
        }
        //处方药品的医保名称
        public string CountryYbName
        {
            get { return GetString("CountryYbName"); }
            set { this.SetValue(value, "CountryYbName"); }
        }

        /// <summary>
        /// Unlike its neighbours this is a plain auto-property, so its value lives in a field of
        /// this object and not in the base class's value store that SetValue writes.
        /// </summary>
        public string PayType { get; set; }

        public string UnitName
        {
            get { return GetString("UnitName"); }
            set { this.SetValue(value, "UnitName"); }
        }
        /// <summary>
        /// 项目类型是否获取焦点
        /// </summary>
        public bool ItemTypeFocus
        {
            get { return GetBool("ItemTypeFocus"); }
            set { this.SetValue(value, "ItemTypeFocus"); }
        }
        /// <summary>
        /// 项目类型
        /// </summary>
        public string ItemType
        {
            get { return GetString("ItemType"); }
            set { this.SetValue(value, "ItemType"); }
        }

        public bool ProjectNameFocus
        {
            get { return GetBool("ProjectNameFocus"); }
            set { this.SetValue(value, "ProjectNameFocus"); }
        }

        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { this.SetValue(value, "IsSelected"); }
        }

        public bool IsTuiFeiCount
        {
            get { return GetBool("IsTuiFeiCount"); }
            set { this.SetValue(value, "IsTuiFeiCount"); }
        }
        /// <summary>
        /// Upper limit for BackCount; changing it later does not re-check a BackCount already
        /// stored, so a lowered limit can leave BackCount above it.
        /// </summary>
        public decimal CanBackCount
        {
            get { return GetDecimal("CanBackCount"); }
            set { this.SetValue(value, "CanBackCount"); }
        }
        public decimal BackCount
        {
            get { return GetDecimal("BackCount"); }
            set
            {
                // Only values above the limit are cut: with CanBackCount 3, setting 5 stores 3 and
                // setting 2 stores 2; values below zero pass unchanged.
                if (value > CanBackCount)
                {
                    value = CanBackCount;
                }
                this.SetValue(value, "BackCount");
            }
        }

        public string SignName
        {
            get { return GetString("SignName"); }
            set { this.SetValue(value, "SignName"); }
        }

        public string ProductBatch
        {
            get { return GetString("ProductBatch"); }
            set { this.SetValue(value, "ProductBatch"); }
        }

        /// <summary>
        /// From here on the accessors call the parameterless base overloads, and [JsonProperty]
        /// marks each property for JSON under its own name.
        /// </summary>
        [JsonProperty]
        public int ChnFlag { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// JSON conversion of this date goes through JavaDateTimeConvert instead of the
        /// serializer's default date handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateTime { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public int Days { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string Depart { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Distributing { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public decimal DoseNum { get => GetDecimal(); set => SetValue(value); }

        [JsonProperty]
        public int DrugFlag { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string DrugInstruction { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string LongNameWithSpec { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PackSpec { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProductName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProductSpec { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProductUnit { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public bool SelectedState { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        public string SelfMenu { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SkinTestResult { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TraceCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TradeCode { get => GetString(); set => SetValue(value); }
    }
}
