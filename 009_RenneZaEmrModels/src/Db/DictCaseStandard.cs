using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病历基准
    /// </summary>
    public class DictCaseStandard : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong("Id"); set => SetValue(value, "Id"); }
        /// <summary>
        /// 上级ID
        /// </summary>
        [JsonProperty]
        public long Pid { get => GetLong("Pid"); set => SetValue(value, "Pid"); }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }
        /// <summary>
        /// 是否小类
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsXd { get => GetBool("IsXd"); set => SetValue(value, "IsXd"); }
        /// <summary>
        /// 医生允许编写
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool AllowDoctor { get => GetBool("AllowDoctor"); set => SetValue(value, "AllowDoctor"); }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }
        /// <summary>
        /// 排序
        /// </summary>
        [JsonProperty]
        public int Idx { get => GetInt("Idx"); set => SetValue(value, "Idx"); }
        /// <summary>
        /// 是否样本或类名
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsType { get => GetBool("IsType"); set => SetValue(value, "IsType"); }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString("HospCode"); set => SetValue(value, "HospCode"); }
        /// <summary>
        /// 类型编码
        /// </summary>
        [JsonProperty]
        public string KindCode { get => GetString("KindCode"); set => SetValue(value, "KindCode"); }
        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }
        /// <summary>
        /// 每日允许打印的次数
        /// </summary>
        [JsonProperty]
        public int FileLimit { get => GetInt("FileLimit"); set => SetValue(value, "FileLimit"); }
        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { get => GetString("WbCode"); set => SetValue(value, "WbCode"); }
    }
}
