/*
 * Base response for the TCMZL service. It holds the parsed head element and an error message, and
 * reports an error only through that message.
 */
using System;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL
{
    /// <summary>
    /// 痴症辨证返回响应基类
    /// </summary>
    [Serializable]
    public class WdTCMZLResponse : WdResponse
    {
        /// <summary>
        /// 响应头部信息
        /// </summary>
        public HeaderInfo Header { get; set; }

        /// <summary>
        /// 错误描述
        /// </summary>
        public string ErrMsg { get; set; }

        /// <summary>
        /// 是否错误的响应
        /// </summary>
        public override bool IsError
        {
            get
            {
                // Any non-empty ErrMsg marks an error; a null or empty ErrMsg reads as no error.
                return !String.IsNullOrEmpty(ErrMsg);
            }
        }
    }
}
