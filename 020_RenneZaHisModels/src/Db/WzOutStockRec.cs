/*
 * Holds one record as a DictionaryModel, with every property stored as a dictionary entry keyed by
 * the string that EncodedStrings.Get returns for a fixed number. Each getter reads back under the
 * same number its setter writes. Strings, decimals and ints go through the typed helpers. The
 * nullable dates and the nullable long go through GetValue and a cast, and RecDate alone uses
 * GetDateTime. All properties are marked for Newtonsoft.Json, and the four date properties are
 * serialized with JavaDateTimeConvert.
 */
using System;
using RenneZa.Common.Model; 
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class WzOutStockRec : DictionaryModel
    { 
        /// <summary>
        /// Id is a string here, read with GetString under key 6456. WzOutStockDetail reads that
        /// same number as a long with GetLong.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get => GetString(EncodedStrings.Get(6456));
            set => SetValue(value, EncodedStrings.Get(6456));
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AuditDate
        {
            // The cast to DateTime? gives null for an empty entry but succeeds only on a boxed
            // DateTime. Any other stored type raises InvalidCastException.
            get => (DateTime?) GetValue(EncodedStrings.Get(25266));
            set => SetValue(value, EncodedStrings.Get(25266));
        }
        [JsonProperty]
        public string StoreOutWay
        {
            get => GetString(EncodedStrings.Get(50066));
            set => SetValue(value, EncodedStrings.Get(50066));
        }
        [JsonProperty]
        public string Remark
        {
            get => GetString(EncodedStrings.Get(4298));
            set => SetValue(value, EncodedStrings.Get(4298));
        }
        [JsonProperty]
        public string Status
        {
            get => GetString(EncodedStrings.Get(9112));
            set => SetValue(value, EncodedStrings.Get(9112));
        }
        [JsonProperty]
        public string AuthorId
        {
            get => GetString(EncodedStrings.Get(49570));
            set => SetValue(value, EncodedStrings.Get(49570));
        }
        [JsonProperty]
        public string AuditorId
        {
            get => GetString(EncodedStrings.Get(49590));
            set => SetValue(value, EncodedStrings.Get(49590));
        }
        [JsonProperty]
        public string StorePlaceId
        {
            get => GetString(EncodedStrings.Get(49612));
            set => SetValue(value, EncodedStrings.Get(49612));
        }
        [JsonProperty]
        public string ManufacturerName
        {
            get => GetString(EncodedStrings.Get(48890));
            set => SetValue(value, EncodedStrings.Get(48890));
        }
        [JsonProperty]
        public decimal CostTotal
        {
            // CostTotal, RetailTotal and StoreOutTotal are plain stored values. Nothing in this
            // class computes them from other data, so they hold whatever was last assigned or
            // loaded.
            get => GetDecimal(EncodedStrings.Get(49640));
            set => SetValue(value, EncodedStrings.Get(49640));
        }
        [JsonProperty]
        public decimal RetailTotal
        {
            get => GetDecimal(EncodedStrings.Get(49662));
            set => SetValue(value, EncodedStrings.Get(49662));
        }
        [JsonProperty]
        public int StoreOutTotal
        {
            get => GetInt(EncodedStrings.Get(50092));
            set => SetValue(value, EncodedStrings.Get(50092));
        }
        [JsonProperty]
        public string HospitalCode
        {
            get => GetString(EncodedStrings.Get(4414));
            set => SetValue(value, EncodedStrings.Get(4414));
        }
        [JsonProperty]
        public long? StoreOutDeptId
        {
            // Casting to long? gives null for an empty entry but unboxes only a boxed long. An int
            // stored under key 50122 would raise InvalidCastException.
            get => (long?) GetValue(EncodedStrings.Get(50122));
            set => SetValue(value, EncodedStrings.Get(50122));
        }
        /// <summary>
        /// RecDate is the one non-nullable date, read through GetDateTime, so it always returns a
        /// DateTime rather than null. AuditDate, ExpirationDate and HcDate can each be null.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get => GetDateTime(EncodedStrings.Get(19946));
            set => SetValue(value, EncodedStrings.Get(19946));
        }
        [JsonProperty]
        public string ManufacturerCode
        {
            get => GetString(EncodedStrings.Get(49222));
            set => SetValue(value, EncodedStrings.Get(49222));
        }
        [JsonProperty]
        public string ReceiveId
        {
            get => GetString(EncodedStrings.Get(50154));
            set => SetValue(value, EncodedStrings.Get(50154));
        }
        [JsonProperty]
        public string OutReason
        {
            get => GetString(EncodedStrings.Get(50176));
            set => SetValue(value, EncodedStrings.Get(50176));
        }
        /// <summary>
        /// ExpirationDate uses key 50198, which differs from the 48676 used by ExpiryDate in
        /// WzOutStockDetail. The two therefore live in separate entries even though both are
        /// nullable dates.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpirationDate
        {
            get => (DateTime?) GetValue(EncodedStrings.Get(50198));
            set => SetValue(value, EncodedStrings.Get(50198));
        }
        [JsonProperty]
        public string TransferId
        {
            get => GetString(EncodedStrings.Get(50230));
            set => SetValue(value, EncodedStrings.Get(50230));
        }
        [JsonProperty]
        public string HcId
        {
            get => GetString(EncodedStrings.Get(49298));
            set => SetValue(value, EncodedStrings.Get(49298));
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? HcDate
        {
            // Like AuditDate, this nullable date is cast from GetValue, so an entry holding
            // anything other than null or a boxed DateTime fails the cast.
            get => (DateTime?) GetValue(EncodedStrings.Get(49310));
            set => SetValue(value, EncodedStrings.Get(49310));
        }
        [JsonProperty]
        public string HcUserId
        {
            // Any property added after this one needs its own key number, used identically in both
            // accessors, as HcUserId uses 49326 for both get and set.
            get => GetString(EncodedStrings.Get(49326));
            set => SetValue(value, EncodedStrings.Get(49326));
        } 
 
    } 
}
