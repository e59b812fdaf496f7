using System;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 其他医疗报销费用清单
    /// </summary>
    [Serializable]
    public class OtherMedicalList : OtherInfo
    {
        /// <summary>
        /// 项目值说明
        /// </summary>
        [Newtonsoft.Json.JsonProperty("infoOther")]
        public String InfoOther { get; set; }
        
    }
}
