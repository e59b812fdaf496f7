/*
 * Builds a query for one invoice-collection batch by its batch number, using the general request
 * base with its own response type. PrepareParam sends BatchNo under the key "BatchNo", and
 * Validate checks it as required after the base checks.
 */
using System.Collections.Generic;
using System.Web;
using System.Collections;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    /// <summary>
    /// 状态查询
    /// 无票单位-发票领用批次查询接口
    /// </summary>
    public  class BelviVexBSNTABInvoiceBatchGetRequest : WdRequestBase<BelviVexBSNTABInvoiceBatchGetResponse>
    {

        /// <summary>
        /// 发票领用批次号 Yes
        /// </summary>
        private string batchNo;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                // Same string for every instance; it differs from the class name only by the
                // prefix.
                return "InvoiceBatchGetRequest";
            }
        }

        /// <summary>
        /// 发票领用批次号 Yes
        /// </summary>
        public string BatchNo { get => batchNo; set => batchNo = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The key text is a literal, so renaming the property does not rename the key the
            // service receives.
            paramters.Add("BatchNo", BatchNo);

        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BatchNo", BatchNo);


        }
    }
}
