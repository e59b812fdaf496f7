/*
 * Builds the request that asks for the bill numbers under one batch. Its single input,
 * BillBatchCode, is added under bill_batch_code after the base class's parameters. Validate
 * requires it after the base checks pass.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Stock;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Stock
{
    /// <summary>
    /// Asks for bill numbers under one batch, and the reply binds into
    /// BelviVexBSNTABStockBillnoGetResponse.
    /// </summary>
    public class BelviVexBSNTABStockBillnoGetRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABStockBillnoGetResponse>
    {
        /// <summary>
        /// Method name for this call, overriding the base class's ServiceName.
        /// </summary>
        public override string ServiceName { get { return "wdtool.bsnta.stock.billno.get"; } }

        string billBatchCode;
        public string BillBatchCode
        {
            get { return billBatchCode; }
            set
            {
                billBatchCode = value;
            }
        }

        /// <summary>
        /// 参数实体转换为字典
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Base parameters go in first; Add throws if bill_batch_code were already a key.
            base.PrepareParam(paramters);
            paramters.Add("bill_batch_code", BillBatchCode);
        }

        /// <summary>
        /// 对用户输入参数进行校验
        /// </summary>
        public override void Validate()
        {
            // Inherited checks run first, then the batch code is required.
            base.Validate();
            RequestValidator.ValidateRequired("bill_batch_code", BillBatchCode);
        }
    }
}
