/*
 * Declares a record stored entirely in the inherited DictionaryModel, holding strings, two plain
 * ints, two nullable dates, a nullable decimal and a nullable int. Strings read through
 * GetString() and the plain ints through GetInt(); the nullable values cast the object returned by
 * GetValue() directly. Every setter hands its value to SetValue(value) with no key, and NoInlining
 * keeps each accessor a distinct method. All properties carry JsonProperty, and the two dates are
 * serialized through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// The whole state of the record, including the ten Rc1–Rc10 strings, lives in the
    /// DictionaryModel storage, because this class declares no fields.
    /// </summary>
    public class YbZyGrxx01 : DictionaryModel
    {

        [JsonProperty]
        public string HisRegCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string HospitalCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        /// <summary>
        /// MedicalTypeCode and HisBusType are non-nullable ints read through GetInt(), so unlike
        /// AreaType they cannot report a missing entry as null; callers see whatever GetInt()
        /// yields for it.
        /// </summary>
        [JsonProperty]
        public int MedicalTypeCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetInt();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public int HisBusType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetInt();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string PsnNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        /// <summary>
        /// PsnCertType and Certno are stored independently, with no check in this class between
        /// them.
        /// </summary>
        [JsonProperty]
        public string PsnCertType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        [JsonProperty]
        public string Certno
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string PsnName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Sex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Nationality
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        /// <summary>
        /// Serialized through JavaDateTimeConvert instead of Newtonsoft.Json's default date
        /// handling; CreateDate lists the same two attributes in the other order, which has no
        /// effect.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? Birthdate
        {
            // This cast is an unboxing conversion: it succeeds only when GetValue() returns null
            // or a boxed DateTime, and throws InvalidCastException for any other stored type, such
            // as a string or a long.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (DateTime?)GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        /// <summary>
        /// Age is its own string and is not derived from Birthdate; nothing here keeps the two
        /// consistent, so code that sets one must also set the other if both are read.
        /// </summary>
        [JsonProperty]
        public string Age
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        [JsonProperty]
        public decimal? Balance
        {
            // Unboxing follows the same rule as Birthdate: a stored 12.5m reads back as 12.5, but
            // a boxed double 12.5 or a boxed int 12 throws InvalidCastException instead of
            // converting.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (decimal?)GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Insuretype
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        [JsonProperty]
        public string PsnType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


        [JsonProperty]
        public string InsuplcAdmdvs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string EmpName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public int? AreaType
        {
            // This is a direct cast rather than GetInt(), so a null entry yields null. A boxed
            // long or short throws here, because unboxing to int? needs an exact int.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (int?)GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        /// <summary>
        /// Rc1 through Rc10 are ten string slots with identical accessors; nothing in this class
        /// gives any of them a distinct meaning or format.
        /// </summary>
        [JsonProperty]
        public string Rc1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc3
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc4
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc5
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc6
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc7
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc9
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }

        [JsonProperty]
        public string Rc10
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }


    

        /// <summary>
        /// Like Birthdate, this passes through JavaDateTimeConvert when serialized and unboxes on
        /// read, so the stored value must be null or a DateTime. Nothing in this class fills it in
        /// automatically.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (DateTime?)GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value);
        }
    }
}
