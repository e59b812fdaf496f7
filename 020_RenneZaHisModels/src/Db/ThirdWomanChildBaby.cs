/*
 * Holds one baby record as a DictionaryModel, with two string identifiers, Uuid and BirthUuid, a
 * set of nullable int, decimal and DateTime measurements, and two free-text fields. String
 * properties go through GetString, while each nullable property casts the result of GetValue, so
 * each of them can hold null. BirthDate alone has a custom Json.NET converter; the rest use
 * default serialization under [JsonProperty].
 */
namespace RenneZa.His.Models.Db
{
    using System;
    using System.Text;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;
    using Newtonsoft.Json;

    public class ThirdWomanChildBaby : DictionaryModel
    {
        [JsonProperty]
        public string Uuid
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22346)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22346)); }
        }

        [JsonProperty]
        public string BirthUuid
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44988)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44988)); }
        }

        [JsonProperty]
        public int? BirthNo
        {
            // When GetValue returns an object boxing a type other than int, such as a long, this
            // unboxing cast throws InvalidCastException, so the stored value here and in the other
            // int? properties must be a boxed int or null.
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45010)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45010)); }
        }
        [JsonProperty]
        public int? Sex
        {
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2996)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2996)); }
        }
        /// <summary>
        /// JsonConverter makes Json.NET use JavaDateTimeConvert for this property in both
        /// directions instead of its default date handling.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime? BirthDate
        {
            get { return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8510)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8510)); }
        }
        [JsonProperty]
        public int? Weight
        {
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(27624)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(27624)); }
        }
        /// <summary>
        /// Length is decimal? while Weight is int?, so their casts differ and each stored value
        /// must match its own property's type.
        /// </summary>
        [JsonProperty]
        public decimal? Length
        {
            get { return (decimal?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45028)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45028)); }
        }

        [JsonProperty]
        public int? BirthResult
        {
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45044)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45044)); }
        }
        [JsonProperty]
        public int? Apgar
        {
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45070)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45070)); }
        }
        [JsonProperty]
        public string Remark
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4298)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4298)); }
        }

        [JsonProperty]
        public string RequestError
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45084)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45084)); }
        }

        /// <summary>
        /// Like the other int? properties, the stored value must be a boxed int or null for this
        /// cast to succeed.
        /// </summary>
        [JsonProperty]
        public int? HealthStatus
        {
            get { return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45112)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45112)); }
        }
    }
}
