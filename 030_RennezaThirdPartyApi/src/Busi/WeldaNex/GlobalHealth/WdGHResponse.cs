/*
 * Base for replies that carry a Result block, and derives the error state from that block's Flag.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth
{
    /// <summary>
    /// 全民健康响应
    /// </summary>
    [Serializable]
    public class WdGHResponse : WdResponse
    {
        private GHResult result;

        [XmlElement("Result")]
        public GHResult Result
        {
            get
            {
                return result;
            }

            set
            {
                result = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this computed, read-only value out of serialization.
        /// </summary>
        [XmlIgnore]
        public override bool IsError
        {
            get
            {
                // The match is exact and case-sensitive: Flag "0" means success, while a missing
                // Result, a null Flag, "1" or "00" all count as errors.
                return Result == null || !"0".Equals(Result.Flag);
            }
        }
    }
}
