/*
 * Holds the header fields of an inventory record as typed properties over DictionaryModel's keyed
 * storage, with each getter and setter pair sharing one camelCase key.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class WzInventoryRec : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        [JsonProperty]
        public string InventoryName
        {
            get { return GetString("inventoryName"); }
            set { SetValue(value, "inventoryName"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get { return GetDateTime("recDate"); }
            set { SetValue(value, "recDate"); }
        }
        [JsonProperty]
        public string Status
        {
            get { return GetString("status"); }
            set { SetValue(value, "status"); }
        }
        [JsonProperty]
        public long CreateUserId
        {
            get { return GetLong("createUserId"); }
            set { SetValue(value, "createUserId"); }
        }
        [JsonProperty]
        public long? HeBingBatchNo
        {
            // Nullable, so the getter casts the raw stored value directly. An entry here must be
            // null or a long, since a boxed int or other number type would fail the cast.
            get { return (long?)GetValue("heBingBatchNo"); }
            set { SetValue(value, "heBingBatchNo"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value, "hospitalCode"); }
        }
        [JsonProperty]
        public int Type
        {
            // Type and Scope are stored as raw ints with no named constants here, so callers must
            // agree on what each number means.
            get { return GetInt("type"); }
            set { SetValue(value, "type"); }
        }
        [JsonProperty]
        public int Scope
        {
            get { return GetInt("scope"); }
            set { SetValue(value, "scope"); }
        }

    }
}
