/*
 * Gives each bill request a hook that makes the native call and fills the response Execute
 * created.
 */
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request
{
        /// <summary>
        /// 广西区妇幼票据请求基类
        /// </summary>
        public abstract class GXFBRequestBase<T> : WdRequestBase<T> where T : WdResponse
        {
                public abstract void HandleRequest(T response);
        }

}
