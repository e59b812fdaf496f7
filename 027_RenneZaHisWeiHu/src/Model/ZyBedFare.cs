/*
 * Holds one fare line tied to a bed, with Id, BedId, FareCode, FareName, FareCount, Price and
 * TotalMoney. Each property reads and writes a named key in the DictionaryModel store through
 * typed getters and SetValue, so the class declares no fields of its own.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.WeiHu.Model
{
    public class ZyBedFare : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        [JsonProperty]
        public long BedId
        {
            get { return GetLong("bed_id"); }
            set { SetValue(value, "bed_id"); }
        }
        [JsonProperty]
        public string FareCode
        {
            get { return GetString("fare_code"); }
            set { SetValue(value, "fare_code"); }
        }

        /// <summary>
        /// FareName, Price and TotalMoney lack the JsonProperty attribute that the other four
        /// properties carry.
        /// </summary>
        public string FareName
        {
            get { return GetString("fare_name"); }
            set { SetValue(value, "fare_name"); }
        }
        [JsonProperty]
        public int FareCount
        {
            get { return GetInt("fare_count"); }
            set { SetValue(value, "fare_count"); }
        }

        public double Price
        {
            get { return GetDouble("price"); }
            set { SetValue(value, "price"); }
        }

        /// <summary>
        /// TotalMoney is stored on its own, since nothing here computes it from Price and
        /// FareCount. Its key is camelCase, unlike the snake_case keys above.
        /// </summary>
        public double TotalMoney
        {
            get { return GetDouble("totalMoney"); }
            set { SetValue(value, "totalMoney"); }
        }

    }
}
