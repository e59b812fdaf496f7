using System;
using Newtonsoft.Json;

namespace RenneZa.His.MenZhen.Fragments.Model
{
    /// <summary>
    /// Json.NET writes each public field under its JsonProperty name, so renaming a field leaves
    /// the wire name unchanged. With default settings, unset fields are sent as null. Extra is
    /// serialized by its runtime type.
    /// </summary>
    public class PreFlowRequest
    {
        /// <summary>
        /// 渠道应用唯一标识
        /// </summary>
        [JsonProperty("appId")]
        public string AppId;

        /// <summary>
        /// 接口版本 1.0.0
        /// </summary>
        [JsonProperty("version")]
        public string Version;

        /// <summary>
        /// 加密类型
        /// </summary>
        [JsonProperty("encType")]
        public string EncType;

        /// <summary>
        /// 请求参数，加密后的Base64
        /// </summary>
        [JsonProperty("encData")]
        public string EncData;

        /// <summary>
        /// 非对称加密方式
        /// </summary>
        [JsonProperty("signType")]
        public string SignType;

        /// <summary>
        /// 签名串，离线体检，基层行医，基层健康服务场景为空，其他场景必填。
        /// </summary>
        [JsonProperty("signData")]
        public string SignData;

        /// <summary>
        /// yyyyMMdd HH:mm:ss
        /// </summary>
        [JsonProperty("timestamp")]
        public string Timestamp;

        /// <summary>
        /// 扩展字段，民族等个别接口使用，具体见接口说明
        /// </summary>
        [JsonProperty("extra")]
        public Object Extra;

        /// <summary>
        /// 机构编码。移动端接口机构由token指定，如机构编码传输则以传输的机构编码为准。
        /// </summary>
        [JsonProperty("orgId")]
        public string OrgId;

        /// <summary>
        /// 接口编码
        /// </summary>
        [JsonProperty("transType")]
        public string TransType;

        /// <summary>
        /// 会话编码，认证接口返回。X-MAS-SESSIONID
        /// </summary>
        [JsonProperty("sessionId")]
        public string SessionId;
    }
}
