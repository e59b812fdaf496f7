using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// GyDictPharmacyInfo 药库药房
    /// </summary>
    public class GyDictPharmacyInfo : DictionaryModel
    {
        /// <summary>
        /// 内部编码
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong("ID"); set => SetValue(value, "ID"); }

        /// <summary>
        /// 药房名称
        /// </summary>
        [JsonProperty]
        public string PharmacyName { get => GetString("PharmacyName"); set => SetValue(value, "PharmacyName"); }

        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty]
        public long? Dept { get => (long?)GetValue("Dept"); set => SetValue(value, "Dept"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

        /// <summary>
        /// 是否实时库存
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public bool IsDrugStock { get => GetBool("IsDrugStock"); set => SetValue(value, "IsDrugStock"); }

        /// <summary>
        /// 药剂系统ID
        /// </summary>
        [JsonProperty]
        public long? OrdId { get => (long?)GetValue("OrdId"); set => SetValue(value, "OrdId"); }

        /// <summary>
        /// 住院药剂系统ID
        /// </summary>
        [JsonProperty]
        public long? ZyordId { get => (long?)GetValue("ZyordId"); set => SetValue(value, "ZyordId"); }

        /// <summary>
        /// 药房是否冻结 药房停用后无法出入库药品
        /// </summary>
        [JsonProperty]
        public string IsFrozen { get => GetString("IsFrozen"); set => SetValue(value, "IsFrozen"); }
    }
}
