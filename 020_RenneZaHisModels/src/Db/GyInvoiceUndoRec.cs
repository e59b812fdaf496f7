/*
 * Holds another record on DictionaryModel storage, using the same pattern: each property reads and
 * writes one entry through the same lookup call in both accessors. HospitalCode, Operator,
 * RjIndex, TicketNo and TicketType pass the same numbers as the properties of those names in
 * GyInvoiceUseRec, so those fields share keys across the two records.
 */
namespace RenneZa.His.Models.Db
{
    using Common.Converter;
    using Common.Model;
    using Newtonsoft.Json;
    using System;

    public class GyInvoiceUndoRec : DictionaryModel
    {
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
        public long? Operator
        {
            get
            {
                // Operator is long?, and the getter unboxes the raw object. The stored object must
                // therefore be a boxed long or null, or the cast throws InvalidCastException.
                return (long?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x661e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x661e));
            }
        }

        /// <summary>
        /// Json.NET uses JavaDateTimeConvert for this property instead of its default date
        /// handling. The cast still requires that a DateTime or null be stored.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate
        {
            get
            {
                return (DateTime?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x4a0c));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x4a0c));
            }
        }

        /// <summary>
        /// Rj and RjIndex use different lookup numbers, so they are separate entries despite their
        /// overlapping names. Each must hold a boxed int or null for its cast to succeed.
        /// </summary>
        [JsonProperty]
        public int? Rj
        {
            get
            {
                return (int?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6616));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6616));
            }
        }

        [JsonProperty]
        public int? RjIndex
        {
            get
            {
                return (int?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x665a));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x665a));
            }
        }

        [JsonProperty]
        public string ReplaceNewTicketNo
        {
            get
            {
                // ReplaceNewTicketNo and TicketNo are plain strings read through GetString. No
                // format, length or relation between the two is enforced here.
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6632));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6632));
            }
        }

        [JsonProperty]
        public string TicketNo
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65ea));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65ea));
            }
        }

        [JsonProperty]
        public int TicketType
        {
            get
            {
                // TicketType is a non-nullable int read through GetInt, so it never returns null.
                // Its value for an absent entry is whatever that helper returns.
                return this.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65fe));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65fe));
            }
        }
    }
}
