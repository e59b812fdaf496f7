/*
 * Carries the parameters of a stock return call whose reply binds into WdBSTABReponse. Callers set
 * the returner, the return reason and a list of BillDetail entries. Validate checks them after the
 * base class's own checks. PrepareParam adds them under snake_case keys, after the parameters the
 * base class supplies.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request
{
    public class BelviVexBSNTABStockReturnDoRequest : BelviVexBSNTABPlaceCodeQueryBase<WdBSTABReponse>
    {
        /// <summary>
        /// The method name this request is sent under, overriding the one declared by the base
        /// class.
        /// </summary>
        public override string ServiceName { get { return "wdtool.bsntab.stock.return.do"; } }

        string returner;
        public string Returner
        {
            get { return returner; }
            set
            {
                returner = value;
            }
        }

        string returnReason;
        public string ReturnReason
        {
            get { return returnReason; }
            set
            {
                returnReason = value;
            }
        }

        List<BillDetail> billDetailList;
        public List<BillDetail> BillDetailList
        {
            get { return billDetailList; }
            set
            {
                billDetailList = value;
            }
        }

        /// <summary>
        /// 参数实体转换为字典
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The base runs first so its parameters are already present; Add throws on an existing
            // key, so these three names must not repeat any key the base adds.
            base.PrepareParam(paramters);
            paramters.Add("returner", Returner);
            paramters.Add("return_reason", ReturnReason);
            paramters.Add("bill_detail_list", BillDetailList);
        }

        /// <summary>
        /// 对用户输入参数进行校验
        /// </summary>
        public override void Validate()
        {
            // Base checks run before these; returner and return_reason must be present, and the
            // bill detail list goes to BatchValidateObject with false.
            base.Validate();
            RequestValidator.ValidateRequired("returner", Returner);
            RequestValidator.ValidateRequired("return_reason", ReturnReason);
            BelviVexUtils.BatchValidateObject(BillDetailList, false);
        }
    }
}
