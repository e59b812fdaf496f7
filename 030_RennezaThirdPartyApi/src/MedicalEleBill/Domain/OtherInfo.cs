/*
 * Holds one numbered name-value pair of extra bill information, serialized as infoNo, infoName and
 * infoValue. OtherMedicalList derives from it and adds infoOther.
 */
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 其他信息
    /// </summary>
    [Serializable]
    public class OtherInfo : IValidate
    {
        /// <summary>
        /// 序号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("infoNo")]
        public Nullable<short> InfoNo { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("infoName")]
        public String InfoName { get; set; }
        /// <summary>
        /// 项目值
        /// </summary>
        [Newtonsoft.Json.JsonProperty("infoValue")]
        public String InfoValue { get; set; }
        
        /// <summary>
        /// All three fields are required. InfoNo is a nullable short, so a sequence number of 0 is
        /// still a value and is distinct from null.
        /// </summary>
        public void Validate()
        {
            //序号
            RequestValidator.ValidateRequired("InfoNo", InfoNo);
            //项目名称
            RequestValidator.ValidateRequired("InfoName", InfoName);
            //项目值
            RequestValidator.ValidateRequired("InfoValue", InfoValue);
        }
    }
}
