using Newtonsoft.Json;
using System;
using System.Timers;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 文档模板
    /// </summary>
    public class DictDocTmpl : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }
        /// <summary>
        /// 父类ID
        /// </summary>
        [JsonProperty]
        public long Pid { get => GetLong(nameof(Pid)); set => SetValue(value, nameof(Pid)); }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString(nameof(Name)); set => SetValue(value, nameof(Name)); }
        /// <summary>
        /// 拼音简码
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString(nameof(PyCode)); set => SetValue(value, nameof(PyCode)); }
        /// <summary>
        ///五笔简码
        /// </summary>
        [JsonProperty]
        public string WbCode { get => GetString(nameof(WbCode)); set => SetValue(value, nameof(WbCode)); }
        /// <summary>
        /// 排序
        /// </summary>
        [JsonProperty]
        public int Idx { get => GetInt(nameof(Idx)); set => SetValue(value, nameof(Idx)); }
        /// <summary>
        /// 是否分类
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsType { get => GetBool(nameof(IsType)); set => SetValue(value, nameof(IsType)); }
        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty]
        public long DeptId { get => GetLong(nameof(DeptId)); set => SetValue(value, nameof(DeptId)); }
        /// <summary>
        /// 类型
        ///1-病历
        ///2-检验
        ///3-图像
        /// </summary>
        [JsonProperty]
        public int? Type { get => (int?)GetValue(nameof(Type)); set => SetValue(value, nameof(Type)); }
        /// <summary>
        /// 专病:性别
        /// </summary>
        [JsonProperty]
        public int PatientSex { get => GetInt(nameof(PatientSex)); set => SetValue(value, nameof(PatientSex)); }
        /// <summary>
        /// 是否系统
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsSys { get => GetBool(nameof(IsSys)); set => SetValue(value, nameof(IsSys)); }
        /// <summary>
        /// 是否个人
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPrivate { get => GetBool(nameof(IsPrivate)); set => SetValue(value, nameof(IsPrivate)); }
        /// <summary>
        /// 个人ID
        ///系统文档为空
        ///个人文档为个人账户ID
        /// </summary>
        [JsonProperty]
        public long? UserId { get => (long?)GetValue(nameof(UserId)); set => SetValue(value, nameof(UserId)); }
        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable { get => GetBool(nameof(IsEnable)); set => SetValue(value, nameof(IsEnable)); }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString(nameof(Remark)); set => SetValue(value, nameof(Remark)); }
        /// <summary>
        /// 更新日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime { get => GetDateTime(nameof(UpdateTime)); set => SetValue(value, nameof(UpdateTime)); }
        /// <summary>
        /// 创建人类型
        /// 1-系统
        /// 2-用户
        /// </summary>
        [JsonProperty]
        public int CreatorType { get => GetInt(nameof(CreatorType)); set => SetValue(value, nameof(CreatorType)); }
        /// <summary>
        /// 病历专病或者质控规范ID
        /// </summary>
        [JsonProperty]
        public long StandardId { get => GetLong(nameof(StandardId)); set => SetValue(value, nameof(StandardId)); }
        /// <summary>
        /// 院区代码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString(nameof(HospCode)); set => SetValue(value, nameof(HospCode)); }
    }
}
