using RenneZa.ThirdParty.Api.Util;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill
{
        /// <summary>
        /// 广西区妇幼票据
        /// </summary>
        public class WdGXFBResponse : WdResponse
        {
                /// <summary>
                /// 错误代码
                /// </summary>
                public string ResultCode { get; set; }

                /// <summary>
                /// 错误消息
                /// </summary>
                public string Message { get; set; }
        }

}
