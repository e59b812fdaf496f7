/*
 * Holds a record on DictionaryModel storage, with each property reading and writing one entry
 * through the base helpers. Code, GetIndex, UseTime and TicketStatus use lookup numbers that no
 * other record type shown here uses. HospitalCode, Operator, RjIndex, TicketNo and TicketType
 * share their numbers with GyInvoiceUndoRec. GetIndex is a property, not a method, and it is
 * serialized like the others.
 */
namespace RenneZa.His.Models.Db
{
    using Common.Converter;
    using Common.Model;
    using Newtonsoft.Json;
    using System;

    public class GyInvoiceUseRec : DictionaryModel
    {
        [JsonProperty]
        public string Code
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x307e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x307e));
            }
        }

        [JsonProperty]
        public long GetIndex
        {
            get
            {
                // GetIndex is a non-nullable long read through GetLong, so an absent entry yields
                // that helper's result instead of null.
                return this.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x666c));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x666c));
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
        public long? Operator
        {
            get
            {
                // Operator unboxes the raw object to long?, so only a boxed long or null is
                // accepted. A boxed int in this entry throws.
                return (long?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x661e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x661e));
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
                return this.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65fe));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x65fe));
            }
        }

        /// <summary>
        /// Attribute order does not matter. JavaDateTimeConvert controls how UseTime appears in
        /// JSON, and the stored value must still be a DateTime or null.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UseTime
        {
            get
            {
                return (DateTime?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6680));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6680));
            }
        }

        [JsonProperty]
        public int? TicketStatus
        {
            get
            {
                // TicketStatus unboxes to int?, so the stored object must be a boxed int or null.
                // Setting 2 stores a boxed 2, which reads back as 2.
                return (int?) this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6692));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x6692));
            }
        }
    }
}
