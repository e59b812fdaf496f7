/*
 * Shared base for TCMZL requests: it puts the common Header into the parameter map and runs the
 * header's validation before derived requests add and check their own parts.
 */
#region

using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;

#endregion

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base
{
    public abstract class TCMZLReqBase<T> : WdRequestBase<T> where T : WdResponse
    {
        /// <summary>
        ///     公共请求头
        /// </summary>
        public HeaderInfo Header { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("Header", Header);
        }

        public override void Validate()
        {
            base.Validate();
            Header?.Validate();
        }
    }
}
