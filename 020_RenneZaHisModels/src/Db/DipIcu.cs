using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Intensive care section of a DIP case (重症监护), stored under upper-case keys.
    /// </summary>
    public class DipIcu : DictionaryModel
    {
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId { get => GetLong("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 重症监护病房类型
        /// </summary>
        [JsonProperty]
        public string ScsCutdWardType { get => GetString("SCS_CUTD_WARD_TYPE"); set => SetValue(value, "SCS_CUTD_WARD_TYPE"); }

        /// <summary>
        /// 进重症监护室时间
        /// </summary>
        [JsonProperty]
        public DateTime? ScsCutdInpoolTime { get => (DateTime?)GetValue("SCS_CUTD_INPOOL_TIME"); set => SetValue(value, "SCS_CUTD_INPOOL_TIME"); }

        /// <summary>
        /// 出重症监护室时间
        /// </summary>
        [JsonProperty]
        public DateTime? ScsCutdExitTime { get => (DateTime?)GetValue("SCS_CUTD_EXIT_TIME"); set => SetValue(value, "SCS_CUTD_EXIT_TIME"); }

        /// <summary>
        /// 合计时长
        /// </summary>
        [JsonProperty]
        public string ScsCutdSumDura { get => GetString("SCS_CUTD_SUM_DURA"); set => SetValue(value, "SCS_CUTD_SUM_DURA"); }

        public DipIcu()
        {
            LoadDefaultValue();
        }
    }
}
