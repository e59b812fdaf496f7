using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// GyDictUserInfo 用户表
    /// </summary>
    public class GyDictUserInfo : AttributeBaseModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty]
        public long UserId { get => GetLong("UserId"); set => SetValue(value, "UserId"); }

        /// <summary>
        /// 用户账号
        /// </summary>
        [JsonProperty]
        public string UserAccount { get => GetString("UserAccount"); set => SetValue(value, "UserAccount"); }

        /// <summary>
        /// 用户密码
        /// </summary>
        [JsonProperty]
        public string UserPassword { get => GetString("UserPassword"); set => SetValue(value, "UserPassword"); }

        /// <summary>
        /// 权限级别
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string UserPower { get => GetString("UserPower"); set => SetValue(value, "UserPower"); }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }

        /// <summary>
        /// 科室ID
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string Dept { get => GetString("Dept"); set => SetValue(value, "Dept"); }

        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string Sex { get => GetString("Sex"); set => SetValue(value, "Sex"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

        /// <summary>
        /// 生效:1是 0否
        /// </summary>
        [JsonProperty]
        public string Efficet { get => GetString("Efficet"); set => SetValue(value, "Efficet"); }

        /// <summary>
        /// 固化标志 0可更改权限 1内置
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string FixedFlag { get => GetString("FixedFlag"); set => SetValue(value, "FixedFlag"); }

        /// <summary>
        /// 手机
        /// </summary>
        [JsonProperty]
        public string MobilePhone { get => GetString("MobilePhone"); set => SetValue(value, "MobilePhone"); }

        /// <summary>
        /// 拼音
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }

        /// <summary>
        /// 密码更新时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? PwdUpdateDate { get => (DateTime?)GetValue("PwdUpdateDate"); set => SetValue(value, "PwdUpdateDate"); }
    }
}
