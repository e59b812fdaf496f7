/*
 * Adds a standard ID, a name and a standard name to the self-check record, each kept in the
 * inherited dictionary with its own property name as the key.
 */
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Model
{
    /// <summary>
    /// 基础数据 - 病历质控 - 表单质控内容 - 病例自查记录表
    /// </summary>
    public class QcCaseCheckModel : Db.QcCaseCheck
    {
        [JsonProperty]
        public long StandardId { get => GetLong("StandardId"); set => SetValue(value, "StandardId"); }

        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }

        [JsonProperty]
        public string StandardName { get => GetString("StandardName"); set => SetValue(value, "StandardName"); }

    }
}
