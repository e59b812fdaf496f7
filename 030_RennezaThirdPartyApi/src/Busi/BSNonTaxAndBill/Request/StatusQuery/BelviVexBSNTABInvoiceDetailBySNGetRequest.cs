/*
 * Builds a query for billing detail by a bill serial number, through the general request base with
 * its own response type. SerialNumber is the only parameter. PrepareParam adds it under the key
 * "SerialNumber", and Validate checks it as required after the base checks.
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
    /// 根据序列号查询开票明细接口 
    /// </summary>
    public  class BelviVexBSNTABInvoiceDetailBySNGetRequest : WdRequestBase<BelviVexBSNTABInvoiceDetailBySNGetResponse>
    {

        /// <summary>
        /// 票据序列号 Yes
        /// </summary>
        private string serialNumber;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "InvoiceDetailBySNGetRequest";
            }
        }

        /// <summary>
        /// 票据序列号 Yes
        /// </summary>
        public string SerialNumber { get => serialNumber; set => serialNumber = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Added even when null. It uses Add, not indexer assignment, so a key already present
            // is not silently replaced.
            paramters.Add("SerialNumber", SerialNumber);

        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("SerialNumber", SerialNumber);


        }
    }
}
