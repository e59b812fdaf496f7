using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Outpatient chronic/special disease diagnosis section of a DIP case (门诊慢特病诊断), stored under upper-case keys.
    /// </summary>
    public class DipMzManTeDiag : DictionaryModel
    {
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId { get => GetLong("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 诊断名称
        /// </summary>
        [JsonProperty]
        public string DiagName { get => GetString("DIAG_NAME"); set => SetValue(value, "DIAG_NAME"); }

        /// <summary>
        /// 诊断代码
        /// </summary>
        [JsonProperty]
        public string DiagCode { get => GetString("DIAG_CODE"); set => SetValue(value, "DIAG_CODE"); }

        /// <summary>
        /// 手术及操作名称
        /// </summary>
        [JsonProperty]
        public string OprnOprtName { get => GetString("OPRN_OPRT_NAME"); set => SetValue(value, "OPRN_OPRT_NAME"); }

        /// <summary>
        /// 手术及操作代码
        /// </summary>
        [JsonProperty]
        public string OprnOprtCode { get => GetString("OPRN_OPRT_CODE"); set => SetValue(value, "OPRN_OPRT_CODE"); }

        public DipMzManTeDiag()
        {
            LoadDefaultValue();
        }
    }
}
