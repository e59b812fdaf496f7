/*
 * Holds one record as typed properties over the key-value storage inherited from DictionaryModel,
 * and keeps no backing fields of its own. In each property, the getter and the setter pass the
 * same lookup call, with the same number, to the base helpers, so both accessors address one
 * entry. Json.NET serializes through the getters and deserializes through the setters, so parsing
 * JSON fills that storage. Nothing here checks StartNo, EndNo, Num or LastNum against each other,
 * and nothing sets any property to a default value.
 */
namespace RenneZa.His.Models.Db
{
    using Common.Converter;
    using Common.Model;
    using Newtonsoft.Json;
    using System;

    public class GyInvoiceApplyRec : DictionaryModel
    {
        /// <summary>
        /// Id and Type are the only non-nullable numbers in this record. They use GetLong and
        /// GetInt, while the nullable properties cast the raw object that GetValue returns.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get
            {
                // The getter and setter must keep the same number argument. If only one of them
                // changed, writes would go to an entry that the getter never reads.
                return this.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x1938));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x1938));
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x113e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x113e));
            }
        }

        [JsonProperty]
        public long? OperatorId
        {
            get
            {
                // The cast to long? unboxes, so the stored object must be a boxed long or null. A
                // boxed int placed in the storage by other code would throw InvalidCastException.
                // A long? passed to the setter boxes to exactly the type this cast expects.
                return (long?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x49f4));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x49f4));
            }
        }

        [JsonProperty]
        public string EndNo
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65ae));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65ae));
            }
        }

        [JsonProperty]
        public int? LastNum
        {
            get
            {
                // Only a boxed int or null unboxes to int?. Setting 5 stores a boxed 5, and
                // reading it back returns 5, but a stored 5L would throw.
                return (int?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65d8));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65d8));
            }
        }

        [JsonProperty]
        public long? UserId
        {
            get
            {
                return (long?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x360a));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x360a));
            }
        }

        /// <summary>
        /// JavaDateTimeConvert replaces Json.NET's default date handling for this property only.
        /// The storage itself must hold a DateTime or null for the cast in the getter to succeed.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get
            {
                return (DateTime?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x4dea));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x4dea));
            }
        }

        [JsonProperty]
        public int? Num
        {
            get
            {
                return (int?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65bc));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65bc));
            }
        }

        [JsonProperty]
        public string StartNo
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x659c));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x659c));
            }
        }

        [JsonProperty]
        public int Type
        {
            get
            {
                // Type goes through GetInt instead of a cast, so its result for an absent entry
                // depends on that base helper. A nullable property, by contrast, returns whatever
                // GetValue gives, cast directly.
                return this.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x3136));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x3136));
            }
        }

        [JsonProperty]
        public int? UseMode
        {
            get
            {
                return (int?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65c6));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65c6));
            }
        }
    }
}
