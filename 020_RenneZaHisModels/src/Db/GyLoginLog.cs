/*
 * Holds one record on DictionaryModel storage, with each property mapped to one entry and read
 * through a typed base helper instead of a cast. Unlike the other record types shown, this record
 * has no nullable properties: CreateDate, IsLogin and UserId go through GetDateTime, GetBool and
 * GetLong. CreateDate and IsLogin carry custom Json.NET converters, so JavaDateTimeConvert and
 * JavaBoolConvert, not Json.NET's defaults, decide their JSON form.
 */
namespace RenneZa.His.Models.Db
{
    using Common.Converter;
    using Common.Model;
    using Newtonsoft.Json;
    using System;

    public class GyLoginLog : DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                // HospitalCode passes the same lookup number as the HospitalCode property in the
                // other three records. All four therefore address an entry with the same key.
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x113e));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x113e));
            }
        }

        [JsonProperty]
        public string HospitalName
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x582c));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x582c));
            }
        }

        [JsonProperty]
        public string IpAddr
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66ae));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66ae));
            }
        }

        [JsonProperty]
        public string MacAddr
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66be));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66be));
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateDate
        {
            get
            {
                // CreateDate is DateTime, not DateTime?, so the getter never returns null. For an
                // absent entry it returns whatever GetDateTime yields.
                return this.GetDateTime(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x8ba));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x8ba));
            }
        }

        /// <summary>
        /// JavaBoolConvert handles IsLogin in JSON, while the storage holds the bool passed to the
        /// setter.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsLogin
        {
            get
            {
                return this.GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66d0));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66d0));
            }
        }

        [JsonProperty]
        public string OptInfo
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66e2));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x66e2));
            }
        }

        [JsonProperty]
        public long UserId
        {
            get
            {
                // UserId is long here but long? in GyInvoiceApplyRec, with the same lookup number
                // in both. GetLong is used here, so no unboxing cast applies.
                return this.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x360a));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x360a));
            }
        }

        [JsonProperty]
        public string UserName
        {
            get
            {
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x1a34));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x1a34));
            }
        }

        [JsonProperty]
        public string Uuid
        {
            get
            {
                // Uuid is a plain string read through GetString. No format is checked when it is
                // set or read.
                return this.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x574a));
            }
            set
            {
                base.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x574a));
            }
        }
    }
}
