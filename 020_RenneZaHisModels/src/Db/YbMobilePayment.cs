/*
 * Keeps one mobile payment record as a set of typed properties over the key-value storage that
 * DictionaryModel provides, with no fields of its own. Each getter reads and each setter writes
 * the entry whose key comes from ol99ukmDA with a fixed number, and the getter and setter of a
 * property pass the same number, so a value written through a setter is the one its getter reads
 * back. Every property carries JsonProperty, so Newtonsoft.Json includes it when the object is
 * serialized or populated. The four DateTime? properties go through JavaDateTimeConvert, while the
 * other time-like values stay plain strings.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Has no constructor logic and no validation, so any property may be unset or null until a
    /// caller assigns it; reads and writes all go through the DictionaryModel entry for the
    /// property's key.
    /// </summary>
    public class YbMobilePayment : DictionaryModel
    {
        /// <summary>
        /// Id is the only property here with a non-nullable type, so its getter reads through
        /// GetLong rather than casting the result of GetValue.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // NoInlining tells the JIT to keep each accessor as its own call, so it appears as a
            // separate frame in stack traces; this attribute is repeated on almost every accessor
            // below.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Key number 6456 is also used by YbMuluSync.Id, where the same entry is read as a
                // string instead of a long.
                return GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
            }
        }

        [JsonProperty]
        public string HospCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // base.GetString binds straight to the DictionaryModel implementation, whereas the
                // unqualified GetString used by Id would pick up an override in a subclass; this
                // class overrides nothing, so both forms read the same way here.
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8434));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8434));
            }
        }

        [JsonProperty]
        public string PatientId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3792));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3792));
            }
        }

        /// <summary>
        /// PayOrdId, PayToken and MedOrgOrd are stored exactly as assigned, with no trimming or
        /// format check, so an empty string and null remain distinct values.
        /// </summary>
        [JsonProperty]
        public string PayOrdId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53234));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53234));
            }
        }

        [JsonProperty]
        public string PayToken
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53254));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53254));
            }
        }

        [JsonProperty]
        public string MedOrgOrd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53274));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53274));
            }
        }

        /// <summary>
        /// The four amount properties are decimal? so that an unset amount reads as null rather
        /// than zero.
        /// </summary>
        [JsonProperty]
        public decimal? OwnPayAmt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // When GetValue returns a boxed object, this cast unboxes it: null gives null and
                // a boxed decimal such as 12.50m gives 12.50, but a boxed int or double would
                // throw InvalidCastException, so callers must store decimals.
                return (decimal?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53296));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53296));
            }
        }

        [JsonProperty]
        public decimal? PsnAcctPay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (decimal?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53318));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53318));
            }
        }

        [JsonProperty]
        public decimal? FundPay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (decimal?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53342));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53342));
            }
        }

        /// <summary>
        /// Each amount is stored under its own key, and setting FeeSumamt changes none of
        /// OwnPayAmt, PsnAcctPay or FundPay, nor do they change it.
        /// </summary>
        [JsonProperty]
        public decimal? FeeSumamt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (decimal?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53360));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53360));
            }
        }

        [JsonProperty]
        public string ThdPayType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53382));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53382));
            }
        }

        [JsonProperty]
        public string ExtData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53406));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53406));
            }
        }

        /// <summary>
        /// Key number 9112 is the same one YbMuluSync.Status uses; the value is an int? that is
        /// read by unboxing, so a stored long would fail the cast.
        /// </summary>
        [JsonProperty]
        public int? Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
            }
        }

        [JsonProperty]
        public string OrgBizSer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53424));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53424));
            }
        }

        [JsonProperty]
        public string MdtrtId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(36140));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(36140));
            }
        }

        /// <summary>
        /// OpUserId and OpDate sit on neighbouring key numbers 18596 and 18580, and they are set
        /// independently of each other.
        /// </summary>
        [JsonProperty]
        public long? OpUserId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Unboxing to long? accepts only a boxed long or null; a boxed int such as 5 would
                // throw here, even though it fits in a long.
                return (long?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18596));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18596));
            }
        }

        /// <summary>
        /// JavaDateTimeConvert replaces the default Newtonsoft date handling for this property,
        /// both when it is written to JSON and when it is read back.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18580));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18580));
            }
        }

        /// <summary>
        /// The order of the two attributes here is the reverse of the order on OpDate, but
        /// attribute order has no effect, so SyncDate serializes through the same converter.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? SyncDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53446));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53446));
            }
        }

        /// <summary>
        /// TraceTime and HiChrgTime are kept as raw strings and are never parsed, so they skip
        /// JavaDateTimeConvert and keep whatever text was assigned.
        /// </summary>
        [JsonProperty]
        public string TraceTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53466));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53466));
            }
        }

        [JsonProperty]
        public string HiChrgTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53488));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53488));
            }
        }

        [JsonProperty]
        public string HiDocSn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53512));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53512));
            }
        }

        [JsonProperty]
        public string HiRgstSn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53530));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53530));
            }
        }

        /// <summary>
        /// SetlType, RevsToken and RefdSn are free strings; nothing here restricts them to a fixed
        /// set of values.
        /// </summary>
        [JsonProperty]
        public string SetlType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53550));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53550));
            }
        }

        [JsonProperty]
        public string RevsToken
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53570));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53570));
            }
        }

        [JsonProperty]
        public string RefdSn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53592));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53592));
            }
        }

        [JsonProperty]
        public string HiFefdSn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53608));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53608));
            }
        }

        /// <summary>
        /// The transaction date and time are two separate string entries, so a caller that needs a
        /// single moment must combine HiTrnsDate and HiTrnsTime itself.
        /// </summary>
        [JsonProperty]
        public string HiTrnsDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53628));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53628));
            }
        }

        [JsonProperty]
        public string HiTrnsTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53652));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53652));
            }
        }

        [JsonProperty]
        public string AppRefdSn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53676));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53676));
            }
        }

        /// <summary>
        /// AppRefdTime and YbSeltTime, unlike the HiTrns strings, are typed DateTime? and pass
        /// through JavaDateTimeConvert.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? AppRefdTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53698));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53698));
            }
        }

        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? YbSeltTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53724));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53724));
            }
        }

        /// <summary>
        /// 医保结算id
        /// </summary>
        [JsonProperty]
        public string YbJiesuanId
        {
            // This key is the literal property name produced by nameof, not an ol99ukmDA result,
            // so renaming the property also changes the stored key.
            get { return GetString(nameof(YbJiesuanId)); }
            // These accessors lack NoInlining, so the JIT may inline them, unlike every other
            // accessor in the class.
            set { SetValue(value, nameof(YbJiesuanId)); }
        }

        /// <summary>
        /// Sets nothing itself; whatever initial storage state the object has comes from the
        /// DictionaryModel base constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YbMobilePayment()
        {
        }
    }
}
