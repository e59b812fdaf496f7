/*
 * Holds one patient diagnosis record as typed properties over the keyed value store inherited from
 * DictionaryModel. Each getter and setter goes through a fixed string key, and every property is
 * marked for JSON serialization.
 */
using Newtonsoft.Json;
using RenneZa.Common.Helper;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Stored keys are the string literals, not the property names: Type reads and writes "TYPE",
    /// and YbName reads and writes "YB_NAME".
    /// </summary>
    public class DipChuYuanDiag : DictionaryModel
    {
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId { get => GetLong("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 诊断类别代码
        /// </summary>
        [JsonProperty]
        public string Type { get => GetString("TYPE"); set => SetValue(value, "TYPE"); }

        /// <summary>
        /// 必须
        /// 诊断名称
        /// </summary>
        [JsonProperty]
        public string YbName { get => GetString("YB_NAME"); set => SetValue(value, "YB_NAME"); }

        /// <summary>
        /// 必须
        /// 诊断代码
        /// </summary>
        [JsonProperty]
        public string YbCode { get => GetString("YB_CODE"); set => SetValue(value, "YB_CODE"); }

        /// <summary>
        /// 记入病案标志
        /// </summary>
        [JsonProperty]
        public string RyStatus { get => GetString("RY_STATUS"); set => SetValue(value, "RY_STATUS"); }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DipChuYuanDiag()
        {
            // Runs before any object initializer or setter, so later assignments override what
            // LoadDefaultValue sets.
            LoadDefaultValue();
        }
    }
}
