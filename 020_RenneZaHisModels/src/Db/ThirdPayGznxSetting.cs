/*
 * Holds one hospital's payment channel configuration as string values in the DictionaryModel
 * store: merchant and terminal numbers, signing type, the key pair, an IP address and a server
 * address. Each property reads with GetString and writes with SetValue under a key equal to its
 * own name, and all of them carry JsonProperty, so they are serialized together.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ThirdPayGznxSetting : DictionaryModel
    {
        /// <summary>
        /// HospitalCode has no summary but follows the same key-equals-name pattern, and it is the
        /// property name this settings model shares with ThirdPayGznxHisRecord.
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString("HospitalCode");
            }
            set
            {
                SetValue(value, "HospitalCode");
            }
        }
        /// <summary>
        /// 申请号
        /// </summary>
        [JsonProperty]
        public string ApplyId
        {
            get
            {
                return GetString("ApplyId");
            }
            set
            {
                SetValue(value, "ApplyId");
            }
        }
        /// <summary>
        /// 商户号
        /// </summary>
        [JsonProperty]
        public string Mercode
        {
            get
            {
                return GetString("Mercode");
            }
            set
            {
                SetValue(value, "Mercode");
            }
        }
        /// <summary>
        /// 终端号
        /// </summary>
        [JsonProperty]
        public string SubMercode
        {
            get
            {
                return GetString("SubMercode");
            }
            set
            {
                SetValue(value, "SubMercode");
            }
        }
        /// <summary>
        /// 签名类型
        /// </summary>
        [JsonProperty]
        public string SignType
        {
            get
            {
                // SignType is kept as free text, and nothing here checks it against the contents
                // of PrivateKey or PublicKey.
                return GetString("SignType");
            }
            set
            {
                SetValue(value, "SignType");
            }
        }
        /// <summary>
        /// 私钥
        /// </summary>
        [JsonProperty]
        public string PrivateKey
        {
            get
            {
                // PrivateKey is marked JsonProperty like the rest, so it is included whenever this
                // object is serialized with Newtonsoft.Json.
                return GetString("PrivateKey");
            }
            set
            {
                SetValue(value, "PrivateKey");
            }
        }
        /// <summary>
        /// 公钥
        /// </summary>
        [JsonProperty]
        public string PublicKey
        {
            get
            {
                return GetString("PublicKey");
            }
            set
            {
                SetValue(value, "PublicKey");
            }
        }
        /// <summary>
        /// ip地址
        /// </summary>
        [JsonProperty]
        public string IpAddress
        {
            get
            {
                return GetString("IpAddress");
            }
            set
            {
                SetValue(value, "IpAddress");
            }
        }
        /// <summary>
        /// 应用服务器地址
        /// </summary>
        [JsonProperty]
        public string ServerUrl
        {
            // ServerUrl is stored as an unparsed string, and nothing here validates it as a URL or
            // combines it with IpAddress.
            get
            {
                return GetString("ServerUrl");
            }
            set
            {
                SetValue(value, "ServerUrl");
            }
        }
    }
}
