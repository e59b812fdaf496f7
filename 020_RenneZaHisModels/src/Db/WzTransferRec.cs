/*
 * Represents one transfer record header as a typed view over the DictionaryModel key store, with
 * each property bound to a single upper-case column key for both reading and writing.
 * Newtonsoft.Json serializes the properties under their C# names, and the two date properties go
 * through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class WzTransferRec : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public string Id { get { return this.GetString("ID"); } set { base.SetValue(value, "ID"); } }

        /// <summary>
        /// AuditDate is nullable and read by a direct cast, so an unset audit date stays null. The
        /// stored entry must be null or a boxed DateTime for the cast to succeed, whereas RecDate
        /// below is read through GetDateTime instead.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AuditDate { get { return (DateTime?)this.GetValue("AUDIT_DATE"); } set { base.SetValue(value, "AUDIT_DATE"); } }

        [JsonProperty]
        public string AllocateWay { get { return this.GetString("ALLOCATE_WAY"); } set { base.SetValue(value, "ALLOCATE_WAY"); } }

        [JsonProperty]
        public string Remark { get { return this.GetString("REMARK"); } set { base.SetValue(value, "REMARK"); } }

        [JsonProperty]
        public string Status { get { return this.GetString("STATUS"); } set { base.SetValue(value, "STATUS"); } }

        [JsonProperty]
        public string AuthorId { get { return this.GetString("AUTHOR_ID"); } set { base.SetValue(value, "AUTHOR_ID"); } }

        [JsonProperty]
        public string AuditorId { get { return this.GetString("AUDITOR_ID"); } set { base.SetValue(value, "AUDITOR_ID"); } }

        [JsonProperty]
        public string ToPharmacyId { get { return this.GetString("TO_PHARMACY_ID"); } set { base.SetValue(value, "TO_PHARMACY_ID"); } }

        [JsonProperty]
        public string FromDrugStockId { get { return this.GetString("FROM_DRUG_STOCK_ID"); } set { base.SetValue(value, "FROM_DRUG_STOCK_ID"); } }

        /// <summary>
        /// The property name and the key MANUFACTURER_NAMME share one spelling. Since
        /// [JsonProperty] carries no name, renaming the property would also rename the JSON field,
        /// so both should stay as they stand unless every reader changes with them.
        /// </summary>
        [JsonProperty]
        public string ManufacturerNamme { get { return this.GetString("MANUFACTURER_NAMME"); } set { base.SetValue(value, "MANUFACTURER_NAMME"); } }

        /// <summary>
        /// The three totals are stored values and are not computed from detail rows in this class.
        /// Setting one does not update the others.
        /// </summary>
        [JsonProperty]
        public decimal CostTotal { get { return this.GetDecimal("COST_TOTAL"); } set { base.SetValue(value, "COST_TOTAL"); } }

        [JsonProperty]
        public decimal RetailTotal { get { return this.GetDecimal("RETAIL_TOTAL"); } set { base.SetValue(value, "RETAIL_TOTAL"); } }

        [JsonProperty]
        public decimal StoreOutTotal { get { return this.GetDecimal("STORE_OUT_TOTAL"); } set { base.SetValue(value, "STORE_OUT_TOTAL"); } }

        [JsonProperty]
        public string HospitalCode { get { return this.GetString("HOSPITAL_CODE"); } set { base.SetValue(value, "HOSPITAL_CODE"); } }

        [JsonProperty]
        public int Type { get { return this.GetInt("TYPE"); } set { base.SetValue(value, "TYPE"); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate { get { return this.GetDateTime("REC_DATE"); } set { base.SetValue(value, "REC_DATE"); } }

        [JsonProperty]
        public string ManufacturerCode { get { return this.GetString("MANUFACTURER_CODE"); } set { base.SetValue(value, "MANUFACTURER_CODE"); } }

    }

}
