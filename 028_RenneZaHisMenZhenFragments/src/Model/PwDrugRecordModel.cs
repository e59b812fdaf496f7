/*
 * Extends PwDrugDetail with a UseCount quantity, marked for Newtonsoft.Json serialization.
 */
using RenneZa.His.Models.Db;
using Newtonsoft.Json;

namespace RenneZa.His.MenZhen.Fragments.Model
{
    public class PwDrugRecordModel : PwDrugDetail
    {
        /// <summary>
        /// 领用数量 单位药房最小单位
        /// </summary>
        [JsonProperty]
        public int UseCount { get; set; }
    }
}
