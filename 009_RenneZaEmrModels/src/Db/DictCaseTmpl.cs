using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 字典 - 病历模板
    /// </summary>
    public class DictCaseTmpl : DictionaryModel
    {
        /// <summary>
        /// 模板列表的数据类型 (dataType): 病程、病历、手术记录、住院模板 — the category values the other copy of the
        /// template list (BingLiTemplateFragmentVM) sends for the same four type paths, in the same order
        /// </summary>
        public const string BiShiMuBan = "Category1";
        public const string BingLiMuBan = "Category2";
        public const string ShouSHuJiLuMuBan = "Category3";
        public const string ZhuYuanMuBan = "Category4";

        /// <summary>
        /// 自增ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }

        /// <summary>
        /// 父ID
        /// </summary>
        [JsonProperty]
        public long Pid { get => GetLong(nameof(Pid)); set => SetValue(value, nameof(Pid)); }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString(nameof(Name)); set => SetValue(value, nameof(Name)); }

        /// <summary>
        /// 简码
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString(nameof(PyCode)); set => SetValue(value, nameof(PyCode)); }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { get => GetString(nameof(WbCode)); set => SetValue(value, nameof(WbCode)); }

        /// <summary>
        /// 排序字段
        /// </summary>
        [JsonProperty]
        public int Idx { get => GetInt(nameof(Idx)); set => SetValue(value, nameof(Idx)); }

        /// <summary>
        /// 是否目录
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
        /// 文档类型
        /// </summary>
        [JsonProperty]
        public int? Type { get => (int?)GetValue(nameof(Type)); set => SetValue(value, nameof(Type)); }

        /// <summary>
        /// 患者性别（0女1男2其他）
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
        /// 是否私人(1仅限个人使用，0和医生文单权限一致）
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPrivate { get => GetBool(nameof(IsPrivate)); set => SetValue(value, nameof(IsPrivate)); }

        /// <summary>
        /// 创建医生用户ID
        /// </summary>
        [JsonProperty]
        public long? UserId { get => (long?)GetValue(nameof(UserId)); set => SetValue(value, nameof(UserId)); }

        /// <summary>
        /// 是否可用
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
        /// 创建者(0医院,1科室,2个人)
        /// </summary>
        [JsonProperty]
        public int CreatorType { get => GetInt(nameof(CreatorType)); set => SetValue(value, nameof(CreatorType)); }

        /// <summary>
        /// 上级文档ID
        /// </summary>
        [JsonProperty]
        public long StandardId { get => GetLong(nameof(StandardId)); set => SetValue(value, nameof(StandardId)); }

        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString(nameof(HospCode)); set => SetValue(value, nameof(HospCode)); }
    }
}
