/*
 * Represents one area entry with a numeric code, an optional parent code, a name, an integer state
 * and an address level, all held in the DictionaryModel base and exposed as [JsonProperty]
 * properties.
 */
namespace RenneZa.His.Models.Db
{
    using System.Text;
    using RenneZa.Common.Model;
    using Newtonsoft.Json;

    public class ThirdWomanChildArea : DictionaryModel
    {

        [JsonProperty]
        public long Code
        {
            get { return base.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12414)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(12414)); }
        }

        [JsonProperty]
        public long? ParentCode
        {
            // Cast from GetValue to long? instead of read with GetLong, so this property can yield
            // null, which the long-returning GetLong used for Code cannot.
            get { return (long?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22678)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22678)); }
        }

        [JsonProperty]
        public string Name
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2258)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2258)); }
        }

        [JsonProperty]
        public int State
        {
            get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4100)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4100)); }
        }
        [JsonProperty]
        public int AddrLevel
        {
            // Read with GetInt, so AddrLevel is a plain int that cannot be null.
            get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44966)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44966)); }
        }
    }
}
