/*
 * Holds a priced, typed entry for a medical institution as dictionary-backed properties over
 * DictionaryModel.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Id is a string here, not an int, and Price and Type unbox the stored object, so "price" must
    /// hold null or a boxed decimal and "type" null or a boxed int; a stored double or long throws
    /// InvalidCastException.
    /// </summary>
    public class ThirdDict : DictionaryModel
    {
        /// <summary>
        /// 序号 
        /// </summary>
        [JsonProperty]
        public string Id { get { return this.GetString("id"); } set { this.SetValue(value, "id"); } }

        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); } }

        /// <summary>
        /// 单价（包含一次性费用的，不包含小数位）
        /// </summary>
        [JsonProperty]
        public decimal? Price { get { return (decimal?)this.GetValue("price"); } set { this.SetValue(value, "price"); } }

        /// <summary>
        /// 类型
        /// </summary>
        [JsonProperty]
        public int? Type { get { return (int?)this.GetValue("type"); } set { this.SetValue(value, "type"); } }
    }
}
