using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;

namespace RenneZa.ThirdParty.Api.GzHealthCode.Request
{
    /// <summary>
    /// 申领证书数据
    /// </summary>
    public class UpdateRegisterRequest
    {
        #region 属性

        /// <summary>
        /// 单位申办唯一标识
        /// </summary>
        [JsonProperty("out_alter_no")]
        public string Uuid { get; set; }

        /// <summary>
        /// 第三方系统申领时间
        /// </summary>
        [JsonProperty("out_alter_time")]
        public string UpdateDate { get; set; }

        /// <summary>
        /// 电子健康码卡号
        /// </summary>
        [JsonProperty("ehealth_card_id")]
        public string GzCodeID { get; set; }

        /// <summary>
        /// 性别
        /// 1	男
        /// 0	女
        /// </summary>
        [JsonProperty("user_sex")]
        public string Sex { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        [JsonProperty("mobile_phone")]
        public string Mobilephone { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [JsonProperty("nation")]
        public string Nation { get; set; }

        /// <summary>
        /// 生日
        /// (身份证号：透传)
        /// </summary>
        [JsonProperty("birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 工作单位
        /// </summary>
        [JsonProperty("work_unit")]
        public string WorkUnit { get; set; }

        /// <summary>
        /// 照片格式
        /// (保证是电子社保卡支持的格式即可)
        /// </summary>
        [JsonProperty("photo_fomat")]
        public string PhotoFormat { get; set; }

        /// <summary>
        /// 照片信息
        /// (BASE64编码后的照片数据)
        /// </summary>
        [JsonProperty("photo_info")]
        public string PhotoInfo { get; set; }

        #endregion
    }

    /// <summary>
    /// 申领证书数据
    /// </summary>
    public class RegisterRequest
    {
        #region 属性

        /// <summary>
        /// 单位申办唯一标识
        /// </summary>
        [JsonProperty("out_register_no")]
        public string Uuid { get; set; }

        /// <summary>
        /// 第三方系统申领时间
        /// </summary>
        [JsonProperty("out_register_time")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 认证方式(0-基本信息;1-卡;2-基本信息-卡)
        /// </summary>
        [JsonProperty("certificate_mode")]
        public string AuthType { get; set; }

        /// <summary>
        /// 发放方式(0-单位申领;1-个人申领)
        /// </summary>
        [JsonProperty("apply_method")]
        public string ApplyType { get; set; }

        /// <summary>
        /// ID类型(0-社保个人编号\社保卡号;1-公民身份证号码;2-港澳通行证;3-台湾通行证;4-香港身份证;5-台湾身份证证)
        /// </summary>
        [JsonProperty("id_type")]
        public string IdType { get; set; }

        /// <summary>
        /// ID号码
        /// </summary>
        [JsonProperty("id_no")]
        public string IdNumber { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty("user_name")]
        public string Name { get; set; }

        /// <summary>
        /// 性别
        /// (1-男;0-女)
        /// </summary>
        [JsonProperty("user_sex")]
        public string Sex { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        [JsonProperty("mobile_phone")]
        public string Mobilephone { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty("birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// 民族
        /// (1-汉族;2-蒙古族;等字符型字符串)
        /// </summary>
        [JsonProperty("nation")]
        public string Nation { get; set; }

        /// <summary>
        /// 固定电话
        /// </summary>
        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 工作单位
        /// </summary>
        [JsonProperty("work_unit")]
        public string WorkUnit { get; set; }

        /// <summary>
        /// 照片格式(保证是医保支持的格式即可)
        /// </summary>
        [JsonProperty("photo_fomat")]
        public string PhotoFormat { get; set; }

        /// <summary>
        /// 照片信息(BASE64编码后的照片数据)
        /// </summary>
        [JsonProperty("photo_info")]
        public string PhotoInfo { get; set; }

        /// <summary>
        /// 卡信息列表
        /// </summary>
        [JsonProperty("card_list")]
        public List<RegisterCard> CardList { get; set; }
        #endregion
    }
    
}
