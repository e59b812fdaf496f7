/*
 * Counts the login check as successful only when ResultCode is exactly "0". A null code or any
 * other code, such as the client's "1410", reads as an error.
 */
namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Response
{
        /// <summary>
        /// 检查是否登录广西区妇幼票据系统返回类
        /// </summary>
        public class BelviVexGXFBCheckIsLoginResponse : WdGXFBResponse
        {
                /// <summary>
                /// 是否报错
                /// </summary>
                public override bool IsError
                {
                        get
                        {
                                // The comparison is an exact string match, so " 0" or "00" count
                                // as errors.
                                if ("0" == this.ResultCode)
                                {
                                        return false;
                                }
                                return true;
                        }
                }
        }
}
