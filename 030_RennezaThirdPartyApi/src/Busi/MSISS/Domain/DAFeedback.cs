/*
 * Holds audit result feedback, a warning type plus the warnings raised for the violations,
 * serialized under warn_type and warns.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{   
    /// <summary>
    /// 审核结果反馈
    /// </summary>
    public class DAFeedback : IValidate
    {
        /// <summary>
        /// 预警类型。沟通确认:302001;审核确认:302002
        /// </summary>
        [JsonProperty(PropertyName = "warn_type")]
        public String WarnType { get; set; }

        /// <summary>
        /// 违规行为对应的预警列表
        /// </summary>
        [JsonProperty(PropertyName = "warns")]
        public List<DAWarn> Warns { get; set; }

        /// <summary>
        /// Requires both fields to be present; WarnType is not compared with the two documented
        /// codes, and the DAWarn entries are not validated here.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired("warn_type", WarnType);
            RequestValidator.ValidateRequired("warns", Warns);
        }
    }
}
