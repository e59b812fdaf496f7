/*
 * Describes a call to the API/BSNonTaxAndBill/Invoice/BatchIssueDo route, with the response typed
 * as WdBSTABReponse through the base class. A caller fills BatchNo and the Tickets list. Validate
 * checks them, and PrepareParam copies both into the outgoing parameter map under keys that match
 * the property names.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Util;
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    public  class  BelviVexBSNTABInvoiceBatchIssueDoRequest: WdRequestBase<WdBSTABReponse>
    {
       public override string ServiceName
       {
           get
           {
               return "API/BSNonTaxAndBill/Invoice/BatchIssueDo";
           }
       }
        #region Inputs
        /// <summary>
        /// 流水号 长度	25
        /// </summary>
        public String BatchNo { get; set; }
        /// <summary>
        /// 发票对象集合
        /// </summary>
        public List<Ticket> Tickets { get; set; }
        #endregion
        /// <summary>
        /// The keys are written exactly as the property names. IDictionary.Add throws on a key that
        /// is already present, so neither key may be added earlier in the same map.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BatchNo", BatchNo);
            paramters.Add("Tickets", Tickets);
        }
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BatchNo", BatchNo);
            // Tickets go through the batch object helper rather than the required-value check that
            // BatchNo gets.
            BelviVexUtils.BatchValidateObject(Tickets, false);
        }
       public BelviVexBSNTABInvoiceBatchIssueDoRequest()
       {
           this.InitializationDefaultValue();
       }
    }
}
