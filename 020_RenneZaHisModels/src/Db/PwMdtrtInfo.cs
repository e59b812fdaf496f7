/*
 * Holds one visit record as a flat set of named values kept in the DictionaryModel base, and each
 * property is a thin wrapper that reads and writes that store under its own name. String fields go
 * through GetString. The two non-nullable, non-string fields use GetDecimal and GetDateTime. Every
 * nullable field uses GetValue followed by an unboxing cast. Json.NET serializes the record and
 * fills it from JSON through these same accessors, so incoming JSON lands in the base store. The
 * two date fields are routed through JavaDateTimeConvert, and the rest use Json.NET's default
 * handling.
 */
using System;
using System.Text;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// The class declares no fields of its own, so all of its state lives in the inherited store.
    /// Every setter hands its value straight to SetValue, and nothing in this class checks it
    /// first.
    /// </summary>
    public class PwMdtrtInfo : DictionaryModel
    {
        /// <summary>
        /// With no name argument, Json.NET uses the property name as the JSON key, unless a
        /// contract resolver or naming strategy set up elsewhere changes it.
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            // The key comes from nameof, so it always matches the property name. Renaming a
            // property also renames its stored key, which breaks any code or data that looks the
            // value up by the old string.
            get { return base.GetString(nameof(RegisterId)); }
            set { SetValue(value, nameof(RegisterId)); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return base.GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }

        [JsonProperty]
        public string FixmedinsName
        {
            get { return base.GetString(nameof(FixmedinsName)); }
            set { SetValue(value, nameof(FixmedinsName)); }
        }

        [JsonProperty]
        public string FixmedinsCode
        {
            get { return base.GetString(nameof(FixmedinsCode)); }
            set { SetValue(value, nameof(FixmedinsCode)); }
        }

        [JsonProperty]
        public string MdtrtId
        {
            get { return base.GetString(nameof(MdtrtId)); }
            set { SetValue(value, nameof(MdtrtId)); }
        }

        [JsonProperty]
        public string MedType
        {
            get { return base.GetString(nameof(MedType)); }
            set { SetValue(value, nameof(MedType)); }
        }

        [JsonProperty]
        public string IptOtpNo
        {
            get { return base.GetString(nameof(IptOtpNo)); }
            set { SetValue(value, nameof(IptOtpNo)); }
        }

        [JsonProperty]
        public string OtpIptFlag
        {
            get { return base.GetString(nameof(OtpIptFlag)); }
            set { SetValue(value, nameof(OtpIptFlag)); }
        }

        [JsonProperty]
        public string PsnNo
        {
            get { return base.GetString(nameof(PsnNo)); }
            set { SetValue(value, nameof(PsnNo)); }
        }

        [JsonProperty]
        public string PatnName
        {
            get { return base.GetString(nameof(PatnName)); }
            set { SetValue(value, nameof(PatnName)); }
        }

        [JsonProperty]
        public string PsnCertType
        {
            get { return base.GetString(nameof(PsnCertType)); }
            set { SetValue(value, nameof(PsnCertType)); }
        }

        [JsonProperty]
        public string Certno
        {
            get { return base.GetString(nameof(Certno)); }
            set { SetValue(value, nameof(Certno)); }
        }

        [JsonProperty]
        public decimal PatnAge
        {
            // PatnAge is non-nullable and is read through GetDecimal rather than a cast, so its
            // result depends on that helper. The setter can only pass a decimal, never null.
            get { return base.GetDecimal(nameof(PatnAge)); }
            set { SetValue(value, nameof(PatnAge)); }
        }

        [JsonProperty]
        public decimal? PatnHgt
        {
            // The cast to decimal? succeeds only when the stored object is null or a boxed
            // decimal. If another path stored a boxed double such as 1.75 or an int such as 170
            // under this key, the cast throws InvalidCastException rather than converting.
            get { return (decimal?)GetValue(nameof(PatnHgt)); }
            set { SetValue(value, nameof(PatnHgt)); }
        }

        [JsonProperty]
        public decimal? PatnWt
        {
            // The same rule as PatnHgt applies here: only null or a boxed decimal reads back
            // without an exception.
            get { return (decimal?)GetValue(nameof(PatnWt)); }
            set { SetValue(value, nameof(PatnWt)); }
        }

        [JsonProperty]
        public string Gend
        {
            get { return base.GetString(nameof(Gend)); }
            set { SetValue(value, nameof(Gend)); }
        }

        [JsonProperty]
        public string BirctrlType
        {
            get { return base.GetString(nameof(BirctrlType)); }
            set { SetValue(value, nameof(BirctrlType)); }
        }

        /// <summary>
        /// This date is read from and written to JSON through JavaDateTimeConvert, so its wire
        /// format is set by that converter rather than by Json.NET's default date handling.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? BirctrlMatnDate
        {
            // A stored null reads back as null, but a stored string or DateTimeOffset under this
            // key would make the cast throw.
            get { return (DateTime?)GetValue(nameof(BirctrlMatnDate)); }
            set { SetValue(value, nameof(BirctrlMatnDate)); }
        }

        [JsonProperty]
        public string MatnType
        {
            get { return base.GetString(nameof(MatnType)); }
            set { SetValue(value, nameof(MatnType)); }
        }

        [JsonProperty]
        public int? GesoVal
        {
            // Unboxing to int? needs a boxed int exactly. A boxed long, which Json.NET yields when
            // an integer is read into a plain object rather than into this int? property, would
            // throw.
            get { return (int?)GetValue(nameof(GesoVal)); }
            set { SetValue(value, nameof(GesoVal)); }
        }

        [JsonProperty]
        public string NwbFlag
        {
            get { return base.GetString(nameof(NwbFlag)); }
            set { SetValue(value, nameof(NwbFlag)); }
        }

        [JsonProperty]
        public string NwbAge
        {
            // NwbAge is kept as a string, unlike the decimal PatnAge, so no numeric parsing or
            // range check happens on it here.
            get { return base.GetString(nameof(NwbAge)); }
            set { SetValue(value, nameof(NwbAge)); }
        }

        [JsonProperty]
        public int? SuckPrdFlag
        {
            // Unlike string flags such as NwbFlag and FstdiagFlag, this flag is an int?. Callers
            // therefore compare it with numbers, and the exact-int unboxing rule from GesoVal
            // applies.
            get { return (int?)GetValue(nameof(SuckPrdFlag)); }
            set { SetValue(value, nameof(SuckPrdFlag)); }
        }

        [JsonProperty]
        public string AlgsHis
        {
            get { return base.GetString(nameof(AlgsHis)); }
            set { SetValue(value, nameof(AlgsHis)); }
        }

        [JsonProperty]
        public string PrscDeptName
        {
            get { return base.GetString(nameof(PrscDeptName)); }
            set { SetValue(value, nameof(PrscDeptName)); }
        }

        [JsonProperty]
        public string PrscDeptCode
        {
            get { return base.GetString(nameof(PrscDeptCode)); }
            set { SetValue(value, nameof(PrscDeptCode)); }
        }

        [JsonProperty]
        public string DrCode
        {
            get { return base.GetString(nameof(DrCode)); }
            set { SetValue(value, nameof(DrCode)); }
        }

        [JsonProperty]
        public string PrscDrName
        {
            get { return base.GetString(nameof(PrscDrName)); }
            set { SetValue(value, nameof(PrscDrName)); }
        }

        [JsonProperty]
        public string PrscDrCertType
        {
            get { return base.GetString(nameof(PrscDrCertType)); }
            set { SetValue(value, nameof(PrscDrCertType)); }
        }

        [JsonProperty]
        public string PrscDrCertNo
        {
            get { return base.GetString(nameof(PrscDrCertNo)); }
            set { SetValue(value, nameof(PrscDrCertNo)); }
        }

        [JsonProperty]
        public string DrProfttlCodg
        {
            get { return base.GetString(nameof(DrProfttlCodg)); }
            set { SetValue(value, nameof(DrProfttlCodg)); }
        }

        [JsonProperty]
        public string DrProfttlName
        {
            get { return base.GetString(nameof(DrProfttlName)); }
            set { SetValue(value, nameof(DrProfttlName)); }
        }

        [JsonProperty]
        public string DrDeptCode
        {
            get { return base.GetString(nameof(DrDeptCode)); }
            set { SetValue(value, nameof(DrDeptCode)); }
        }

        [JsonProperty]
        public string DrDeptName
        {
            get { return base.GetString(nameof(DrDeptName)); }
            set { SetValue(value, nameof(DrDeptName)); }
        }

        [JsonProperty]
        public string Caty
        {
            get { return base.GetString(nameof(Caty)); }
            set { SetValue(value, nameof(Caty)); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime MdtrtTime
        {
            // MdtrtTime is the only non-nullable date, read through GetDateTime. Unlike
            // BirctrlMatnDate, its setter can never store null.
            get { return base.GetDateTime(nameof(MdtrtTime)); }
            set { SetValue(value, nameof(MdtrtTime)); }
        }

        [JsonProperty]
        public string DiseCodg
        {
            get { return base.GetString(nameof(DiseCodg)); }
            set { SetValue(value, nameof(DiseCodg)); }
        }

        [JsonProperty]
        public string DiseName
        {
            get { return base.GetString(nameof(DiseName)); }
            set { SetValue(value, nameof(DiseName)); }
        }

        [JsonProperty]
        public string SpDiseFlag
        {
            get { return base.GetString(nameof(SpDiseFlag)); }
            set { SetValue(value, nameof(SpDiseFlag)); }
        }

        [JsonProperty]
        public string MaindiagCode
        {
            get { return base.GetString(nameof(MaindiagCode)); }
            set { SetValue(value, nameof(MaindiagCode)); }
        }

        [JsonProperty]
        public string MaindiagName
        {
            get { return base.GetString(nameof(MaindiagName)); }
            set { SetValue(value, nameof(MaindiagName)); }
        }

        [JsonProperty]
        public string DiseCondDscr
        {
            get { return base.GetString(nameof(DiseCondDscr)); }
            set { SetValue(value, nameof(DiseCondDscr)); }
        }

        [JsonProperty]
        public string HiFeesetlType
        {
            get { return base.GetString(nameof(HiFeesetlType)); }
            set { SetValue(value, nameof(HiFeesetlType)); }
        }

        [JsonProperty]
        public string HiFeesetlName
        {
            get { return base.GetString(nameof(HiFeesetlName)); }
            set { SetValue(value, nameof(HiFeesetlName)); }
        }

        [JsonProperty]
        public decimal? RgstFee
        {
            // Fee amounts are decimal?, so a stored null reads back as null rather than 0m. This
            // keeps an absent fee distinct from a zero fee, and the unboxing rule from PatnHgt
            // still applies.
            get { return (decimal?)GetValue(nameof(RgstFee)); }
            set { SetValue(value, nameof(RgstFee)); }
        }

        [JsonProperty]
        public decimal? MedfeeSumamt
        {
            // Nothing here ties this total to RgstFee or any other amount. Each value is stored on
            // its own, so keeping them consistent is up to the callers.
            get { return (decimal?)GetValue(nameof(MedfeeSumamt)); }
            set { SetValue(value, nameof(MedfeeSumamt)); }
        }

        [JsonProperty]
        public string FstdiagFlag
        {
            // As with the other string flags, this class checks no allowed values, so whatever
            // text a caller or the JSON supplies is passed to SetValue unchanged.
            get { return base.GetString(nameof(FstdiagFlag)); }
            set { SetValue(value, nameof(FstdiagFlag)); }
        }
    }
}
