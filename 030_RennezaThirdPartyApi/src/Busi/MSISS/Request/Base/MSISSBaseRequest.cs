/*
 * Base for these requests, adding a login requirement that subclasses may override and that
 * defaults to required.
 */
using RenneZa.ThirdParty.Api.Constant;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Request.Base
{
    public abstract class MSISSBaseRequest<T> : WdRequestBase<T> where T : WdResponse
    {
        public virtual bool MustLogin()
        {
            return true;
        }
    }
}
