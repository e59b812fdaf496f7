/*
 * Presents one record as typed properties over the key-value store kept by DictionaryModel, so
 * each property reads and writes an entry under a fixed camelCase key rather than a field of its
 * own. Getters go through GetString, GetDateTime or GetValue, and setters go through
 * SetValue(value, key). A getter and its setter must name the same key, or a value written through
 * one will not be read back through the other. Each property carries JsonProperty for
 * Newtonsoft.Json, and the date and flag properties hand their JSON to JavaDateTimeConvert or
 * JavaBoolConvert.
 */
#region

using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

#endregion

namespace RenneZa.Emr.Models.Db
{
    public class ChildNursingSheet : DictionaryModel
    {
        /// <summary>
        /// JsonProperty makes Newtonsoft.Json include the property even where the serializer takes
        /// only marked members. The JSON name comes from the property and the serializer settings,
        /// not from the string key passed to the base methods.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // Both accessors name the "id" key. Changing one without the other splits reads and
            // writes across two entries.
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }

        [JsonProperty]
        public string PatientId
        {
            get { return GetString("patientId"); }
            set { SetValue(value, "patientId"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime NursingDate
        {
            // NursingDate is a non-nullable DateTime read through GetDateTime, unlike OpDate and
            // SignDate. What it yields for an unset entry is decided by that base method, not by a
            // null.
            get { return GetDateTime("nursingDate"); }
            set { SetValue(value, "nursingDate"); }
        }

        [JsonProperty]
        public string NursingLevel
        {
            get { return GetString("nursingLevel"); }
            set { SetValue(value, "nursingLevel"); }
        }

        /// <summary>
        /// Values such as this are kept as strings, and the setter does no parsing or range check
        /// of its own.
        /// </summary>
        [JsonProperty]
        public string Bt
        {
            get { return GetString("bt"); }
            set { SetValue(value, "bt"); }
        }

        [JsonProperty]
        public string Hr
        {
            get { return GetString("hr"); }
            set { SetValue(value, "hr"); }
        }

        [JsonProperty]
        public string Pulse
        {
            get { return GetString("pulse"); }
            set { SetValue(value, "pulse"); }
        }

        [JsonProperty]
        public string Br
        {
            get { return GetString("br"); }
            set { SetValue(value, "br"); }
        }

        [JsonProperty]
        public string Bp
        {
            get { return GetString("bp"); }
            set { SetValue(value, "bp"); }
        }

        [JsonProperty]
        public string Conscious
        {
            get { return GetString("conscious"); }
            set { SetValue(value, "conscious"); }
        }

        [JsonProperty]
        public string Spo2
        {
            get { return GetString("spo2"); }
            set { SetValue(value, "spo2"); }
        }

        /// <summary>
        /// The Is... properties from here on are plain strings, not bools, and hold whatever text
        /// is stored. IsHuiZong at the end is the only typed flag.
        /// </summary>
        [JsonProperty]
        public string IsKq
        {
            get { return GetString("isKq"); }
            set { SetValue(value, "isKq"); }
        }

        [JsonProperty]
        public string IsWh
        {
            get { return GetString("isWh"); }
            set { SetValue(value, "isWh"); }
        }

        [JsonProperty]
        public string IsXt
        {
            get { return GetString("isXt"); }
            set { SetValue(value, "isXt"); }
        }

        [JsonProperty]
        public string IsXy
        {
            get { return GetString("isXy"); }
            set { SetValue(value, "isXy"); }
        }

        [JsonProperty]
        public string IsBs
        {
            get { return GetString("isBs"); }
            set { SetValue(value, "isBs"); }
        }

        [JsonProperty]
        public string IsGc
        {
            get { return GetString("isGc"); }
            set { SetValue(value, "isGc"); }
        }

        [JsonProperty]
        public string IsZs
        {
            get { return GetString("isZs"); }
            set { SetValue(value, "isZs"); }
        }

        [JsonProperty]
        public string IsXs
        {
            get { return GetString("isXs"); }
            set { SetValue(value, "isXs"); }
        }

        [JsonProperty]
        public string IsXsZc
        {
            get { return GetString("isXsZc"); }
            set { SetValue(value, "isXsZc"); }
        }

        [JsonProperty]
        public string TiWei
        {
            get { return GetString("tiWei"); }
            set { SetValue(value, "tiWei"); }
        }

        [JsonProperty]
        public string ConsciousLevel
        {
            get { return GetString("consciousLevel"); }
            set { SetValue(value, "consciousLevel"); }
        }

        [JsonProperty]
        public string Content
        {
            get { return GetString("content"); }
            set { SetValue(value, "content"); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate
        {
            // The unboxing cast needs the stored entry to be null or a boxed DateTime. An entry
            // held in any other form, such as a string or a number, makes this getter throw
            // InvalidCastException.
            get { return (DateTime?) GetValue("opDate"); }
            set { SetValue(value, "opDate"); }
        }

        [JsonProperty]
        public string OpUserId
        {
            get { return GetString("opUserId"); }
            set { SetValue(value, "opUserId"); }
        }

        [JsonProperty]
        public string OpUserName
        {
            get { return GetString("opUserName"); }
            set { SetValue(value, "opUserName"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SignDate
        {
            // The same cast rule as OpDate applies: the signDate entry must be null or a boxed
            // DateTime.
            get { return (DateTime?) GetValue("signDate"); }
            set { SetValue(value, "signDate"); }
        }

        [JsonProperty]
        public string SignUserId
        {
            get { return GetString("signUserId"); }
            set { SetValue(value, "signUserId"); }
        }

        [JsonProperty]
        public string SignUserName
        {
            get { return GetString("signUserName"); }
            set { SetValue(value, "signUserName"); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hospCode"); }
            set { SetValue(value, "hospCode"); }
        }
        [JsonProperty]
        public string Color
        {
            get { return GetString("color"); }
            set { SetValue(value, "color"); }
        }

        [JsonProperty]
        public string Mbjb
        {
            get { return GetString("mbjb"); }
            set { SetValue(value, "mbjb"); }
        }

        [JsonProperty]
        public string ModelKsId
        {
            get { return GetString("modelKsId"); }
            set { SetValue(value, "modelKsId"); }
        }

        [JsonProperty]
        public string PiFu
        {
            get { return GetString("piFu"); }
            set { SetValue(value, "piFu"); }
        }

        /// <summary>
        /// JavaBoolConvert replaces Newtonsoft's default boolean handling for this property. It is
        /// the only converter in this class on a property that is not a date.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsHuiZong
        {
            // The getter casts to bool?, so the entry must be null or a boxed bool. A null result
            // must not be read as false by callers testing the flag.
            get { return (bool?) GetValue("isHuiZong"); }
            set { SetValue(value, "isHuiZong"); }
        }
    }
}
