/*
 * Describes a call to the API/BSNonTaxAndBill/Invoice/EPrintInformBySNCall route. It sends only
 * SerialNumber, which Validate requires, and PrepareParam adds it to the parameter map.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Util;
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.PrintNotice
{
    /// <summary>
    /// 发送单
    /// </summary>
   public  class  BelviVexBSNTABInvoicePrintBySNCallRequest: WdRequestBase<WdBSTABReponse>
    {
       public override string ServiceName
       {
           get
           {
               return "API/BSNonTaxAndBill/Invoice/EPrintInformBySNCall";
           }
       }
       /// <summary>
       /// 流水号
       /// </summary>
       public String SerialNumber { get; set; }
       protected override void PrepareParam(IDictionary<string, object> paramters)
       {
           paramters.Add("SerialNumber", SerialNumber);
       }
       /// <summary>
       /// The base checks run first, then SerialNumber is required. No other input exists to check.
       /// </summary>
       public override void Validate()
       {
           base.Validate();
           RequestValidator.ValidateRequired("SerialNumber", SerialNumber);

       }
       public BelviVexBSNTABInvoicePrintBySNCallRequest()
       {
           this.InitializationDefaultValue();
       }
    }
}
