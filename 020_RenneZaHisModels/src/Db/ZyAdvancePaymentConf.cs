/*
 * Holds one deposit control setting as a keyed property bag, reading and writing each value
 * through the inherited DictionaryModel accessors under the property's own name.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 押金管控
    /// </summary>
    public class ZyAdvancePaymentConf : DictionaryModel
    {
        /// <summary>
        /// 押金类型
        /// </summary>
        [JsonProperty]
        public int Type
        {
            // Unlike the other properties here, Type is a non-nullable int read through GetInt, so
            // its return type cannot report an unset value as null.
            get { return GetInt(nameof(Type)); }
            set { SetValue(value, nameof(Type)); }
        }
        /// <summary>
        /// 住院科室CODE
        /// </summary>
        [JsonProperty]
        public string TypeCode
        {
            get { return GetString(nameof(TypeCode)); }
            set { SetValue(value, nameof(TypeCode)); }
        }
        /// <summary>
        /// 最低低押金
        /// </summary>
        [JsonProperty]
        public decimal? MinMoney
        {
            // MinMoney stays nullable, so a setting can exist without a minimum amount; the cast
            // needs a boxed decimal or null.
            get { return (decimal?)GetValue(nameof(MinMoney)); }
            set { SetValue(value, nameof(MinMoney)); }
        }
        /// <summary>
        /// 院区
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }

    }
}
