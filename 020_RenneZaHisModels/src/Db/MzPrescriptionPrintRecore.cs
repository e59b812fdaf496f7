/*
 * Holds one print record for a prescription, with hospital and prescription codes, a print count
 * and type, and creation and update dates. All values are stored through the inherited
 * DictionaryModel accessors, with no fields of its own.
 */
using System;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class MzPrescriptionPrintRecore : DictionaryModel
    {


        [JsonProperty]
        public String HospitalCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String PrescriptionCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public int? PrintCount { get { return (int?)base.GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// Unlike PrintCount, PrintType is non-nullable and is read through GetInt rather than a
        /// nullable cast.
        /// </summary>
        [JsonProperty]
        public int PrintType { get { return base.GetInt(); } set { SetValue(value); } }
        /// <summary>
        /// Both dates are serialized by JavaDateTimeConvert instead of Newtonsoft's default date
        /// handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate { get { return (DateTime?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate { get { return (DateTime?)base.GetValue(); } set { SetValue(value); } }
    }
}
