using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace RenneZa.ThirdParty.Api.GzHealthCode.Response
{
    /// <summary>
    /// 注册健康码的response实体类
    /// </summary>
    public class RegisterResponse : Response
    {
        /// <summary>
        /// 广州健康码ID
        /// </summary>
        [JsonProperty(PropertyName = "ehealth_card_id")]
        public string GzCodeID { get; set; }
        /// <summary>
        /// 健康码dao码串
        /// </summary>
        [JsonProperty(PropertyName = "mindex_id")]
        public string GzCodeIndex { get; set; }
        /// <summary>
        /// 注册健康码用户的证件类型
        /// </summary>
        [JsonProperty(PropertyName = "id_type")]
        public string IdType { get; set; }
        /// <summary>
        /// 注册健康码用户的证件号
        /// </summary>
        [JsonProperty(PropertyName = "id_no")]
        public string IdNumber { get; set; }
        /// <summary>
        /// 注册健康码用户的名称
        /// </summary>
        [JsonProperty(PropertyName = "user_name")]
        public string Name { get; set; }
        /// <summary>
        /// 注册健康码用户的卡类型
        /// </summary>
        [JsonProperty(PropertyName = "card_type")]
        public string CardType { get; set; }
        /// <summary>
        /// 注册健康码用户的卡号
        /// </summary>
        [JsonProperty(PropertyName = "card_no")]
        public string CardNo { get; set; }
        /// <summary>
        /// 健康二维码图片(BASE64地址)
        /// </summary>
        [JsonProperty(PropertyName = "ehealth_code")]
        public string HealthCode { get; set; }
        /// <summary>
        /// 注册健康码用户的卡信息列表
        /// </summary>
        [JsonProperty(PropertyName = "card_list")]
        public List<RegisterCard> CardList { get; set; }
        /// <summary>
        /// 注册健康码用户的性别
        /// </summary>
        [JsonProperty(PropertyName = "user_sex")]
        public string Sex { get; set; }
        /// <summary>
        /// 注册健康码用户的手机号
        /// </summary>
        [JsonProperty(PropertyName = "mobile_phone")]
        public string Mobilephone { get; set; }
        /// <summary>
        /// 注册健康码用户的生日
        /// </summary>
        [JsonProperty(PropertyName = "birthday")]
        public string Birthday { get; set; }
        /// <summary>
        /// 注册健康码用户的民族
        /// </summary>
        [JsonProperty(PropertyName = "nation")]
        public string Nation { get; set; }
        /// <summary>
        /// 注册健康码用户的电话
        /// </summary>
        [JsonProperty(PropertyName = "telephone")]
        public string Telephone { get; set; }
        /// <summary>
        /// 注册健康码用户的地址
        /// </summary>
        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }
        /// <summary>
        /// 注册健康码用户的单位
        /// </summary>
        [JsonProperty(PropertyName = "work_unit")]
        public string WorkUnit { get; set; }
    }
    /// <summary>
    /// 注册健康码的response实体类卡信息部分
    /// </summary>
    public class RegisterCard
    {
        /// <summary>
        /// 注册健康码用户的卡类型
        /// </summary>
        [JsonProperty(PropertyName = "card_type")]
        public string CardType { get; set; }
        /// <summary>
        /// 注册健康码用户的卡号
        /// </summary>
        [JsonProperty(PropertyName = "card_no")]
        public string CardNo { get; set; }
    }
}
namespace RenneZa.ThirdParty.Api.GzHealthCode.Request
{
    /// <summary>
    /// 授权查询结果同步的request实体类
    /// </summary>
    public class AuthVerifyResultRequest
    {
        /// <summary>
        /// eUUID
        /// </summary>
        [JsonProperty(PropertyName = "out_authorize_no")]
        public string Uuid { get; set; }
    }
    /// <summary>
    /// 广州健康码通用request实体类
    /// </summary>
    public class GzRequestHead
    {
        /// <summary>
        /// 方法名
        /// </summary>
        [JsonProperty(PropertyName = "method")]
        public string Method { get; set; }
        /// <summary>
        /// 应用ID
        /// </summary>
        [JsonProperty(PropertyName = "app_id")]
        public string AppId { get; set; }
        /// <summary>
        /// 密钥编号
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public string PwdKey { get; set; }
        /// <summary>
        /// 终端编号
        /// </summary>
        [JsonProperty(PropertyName = "term_id")]
        public string TermId { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
        /// <summary>
        /// 时间戳 yyyyMMddHHmmssSSS
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public string TimeStamp { get; set; }
        /// <summary>
        /// 签名数据类型	 1—MD5
        /// </summary>
        [JsonProperty(PropertyName = "digest_type")]
        public string DigestType { get; set; }
        /// <summary>
        /// 加密数据类型 0—明文  1—SM4加密
        /// </summary>
        [JsonProperty(PropertyName = "enc_type")]
        public string EncryptionType { get; set; }
        /// <summary>
        /// 请求数据实体
        /// </summary>
        [JsonProperty(PropertyName = "biz_content")]
        public Object RequestContent { get; set; }
    }
    /// <summary>
    /// 授权查询地址同步的request实体类
    /// </summary>
    public class AuthVerifyLinkRequest
    {
        /// <summary>
        /// eUUID
        /// </summary>
        [JsonProperty(PropertyName = "out_authorize_no")]
        public string Uuid { get; set; }
        /// <summary>
        /// 接口调用时间yyyyMMddHHmmss
        /// </summary>
        [JsonProperty(PropertyName = "out_authorize_time")]
        public string CreateDate { get; set; }
        /// <summary>
        /// 操作医生工号或用户Id,最大长度64
        /// </summary>
        [JsonProperty(PropertyName = "operator_id")]
        public string OptUserId { get; set; }
        /// <summary>
        /// 操作医生或用户名称
        /// </summary>
        [JsonProperty(PropertyName = "operator_name")]
        public string OptUserName { get; set; }
        /// <summary>
        /// 就诊类型；必填字段： 门诊为IINT1；住院为IINT2;体检为IINT3
        /// </summary>
        [JsonProperty(PropertyName = "treatment_code")]
        public string OptType { get; set; }
        /// <summary>
        /// 用户机器地址IP
        /// </summary>
        [JsonProperty(PropertyName = "ip_addr")]
        public string IpAddress { get; set; }
        /// <summary>
        /// 当前就诊的科室
        /// </summary>
        [JsonProperty(PropertyName = "office_code")]
        public string DeptCode { get; set; }
    }
    /// <summary>
    /// 健康码校验的request实体类
    /// </summary>
    public class HealthCodeVerifyRequest
    {
        /// <summary>
        /// eUUID
        /// </summary>
        [JsonProperty(PropertyName = "out_verify_no")]
        public string Uuid { get; set; }
        /// <summary>
        /// 接口调用时间yyyyMMddHHmmss
        /// </summary>
        [JsonProperty(PropertyName = "out_verify_time")]
        public string CreateDate { get; set; }
        /// <summary>
        /// 操作医生工号或用户Id,最大长度64
        /// </summary>
        [JsonProperty(PropertyName = "operator_id")]
        public string OptUserId { get; set; }
        /// <summary>
        /// 操作医生或用户名称
        /// </summary>
        [JsonProperty(PropertyName = "operator_name")]
        public string OptUserName { get; set; }
        /// <summary>
        /// 就诊类型；必填字段： 门诊为IINT1；住院为IINT2;体检为IINT3
        /// </summary>
        [JsonProperty(PropertyName = "treatment_code")]
        public string OptType { get; set; }
        /// <summary>
        /// 用户机器地址IP
        /// </summary>
        [JsonProperty(PropertyName = "ip_addr")]
        public string IpAddress { get; set; }
        /// <summary>
        /// 当前就诊的科室
        /// </summary>
        [JsonProperty(PropertyName = "office_code")]
        public string DeptCode { get; set; }
    }
    /// <summary>
    /// 广州健康码注销的request实体类
    /// </summary>
    public class CancleRegisterRequest
    {
        /// <summary>
        /// eUUID
        /// </summary>
        [JsonProperty(PropertyName = "out_close_no")]
        public string Uuid { get; set; }
        /// <summary>
        /// 本次注销操作时间 yyyyMMddHHmmss
        /// </summary>
        [JsonProperty(PropertyName = "out_close_time")]
        public string UpdateDate { get; set; }
        /// <summary>
        /// 广州健康ID
        /// </summary>
        [JsonProperty(PropertyName = "ehealth_card_id")]
        public string GzCodeID { get; set; }
    }
}
