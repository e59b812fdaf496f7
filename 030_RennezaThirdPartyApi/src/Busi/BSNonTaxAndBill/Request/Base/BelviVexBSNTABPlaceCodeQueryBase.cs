/*
 * A generic base for non-tax and bill requests that query by supply-point code; PrepareParam
 * writes PlaceCode into the parameters under place_code.
 */
using RenneZa.ThirdParty.Api.Core;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base
{
    /// <summary>
    /// 非税/票据模块，按照供票点代码查询基类
    /// </summary>
    public abstract class BelviVexBSNTABPlaceCodeQueryBase<T> : WdRequestBase<T> where T : WdResponse
    {
        /// <summary>
        /// 供票点代码
        /// </summary>
        public string PlaceCode { get; set; }

        protected override void PrepareParam(IDictionary<string,object> paramters) 
        {
            // IDictionary.Add throws if place_code is already a key, so subclasses must not add it
            // again.
            paramters.Add("place_code", PlaceCode);
        }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
