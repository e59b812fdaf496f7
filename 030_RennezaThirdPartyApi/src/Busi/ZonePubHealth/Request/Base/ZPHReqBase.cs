/*
 * Base for requests in this namespace whose response type derives from WdResponse; it sets no
 * parameters itself.
 */
using RenneZa.ThirdParty.Api.Common;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base
{
    public abstract class ZPHReqBase<T> : WdRequestBase<T> where T : WdResponse
    {
        /// <summary>
        /// Leaves the parameter dictionary unchanged and does not call the base implementation.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
        }
    }
}
