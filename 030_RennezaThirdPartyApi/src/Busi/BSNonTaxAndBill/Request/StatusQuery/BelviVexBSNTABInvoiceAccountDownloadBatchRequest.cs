/*
 * Builds a request for a batch download of an incoming-invoice ledger, chosen by import batch
 * number and ledger type. The caller sets BatchNo and AccountType. PrepareParam copies them into
 * the parameter dictionary under keys equal to the property names. Validate runs the base checks
 * first and then checks each field as required. The service name and the response type are fixed
 * by the overrides and the generic argument of the download base class.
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
    /// 查询进项发票台账打包下载接口
    /// </summary>
    public  class BelviVexBSNTABInvoiceAccountDownloadBatchRequest : WdBSTABDownloadRequestBase<WdBSTABReponse>
    {

        /// <summary>
        /// 台账导入批次号 Yes
        /// </summary>
        private string batchNo;

        /// <summary>
        /// 台账类型 Yes
        /// </summary>
        private string accountType;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                // Constant for every instance: the class name with its prefix removed.
                return "InvoiceAccountDownloadBatchRequest";
            }
        }

        /// <summary>
        /// 台账导入批次号 Yes
        /// </summary>
        public string BatchNo { get => batchNo; set => batchNo = value; }

        /// <summary>
        /// 台账类型 Yes
        /// </summary>
        public string AccountType { get => accountType; set => accountType = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Uses Add, not indexer assignment, so under the IDictionary contract a key already
            // present throws instead of being overwritten.
            paramters.Add("BatchNo", BatchNo);
            paramters.Add("AccountType", AccountType);

        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BatchNo", BatchNo);
            RequestValidator.ValidateRequired("AccountType", AccountType);


        }
    }
}
