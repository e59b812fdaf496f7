/*
 * Describes a call to the API/BSNonTaxAndBill/Invoice/EPrintInformBySNCall route that carries one
 * value. Validate requires SerialNumber, and PrepareParam places it in the parameter map under the
 * same name.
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
   public  class  BelviVexBSNTABInvoiceEPrintInformBySNCallRequest: WdRequestBase<WdBSTABReponse>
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
       /// The field name passed to the required check matches the parameter key. If either is
       /// renamed, the other has to change with it.
       /// </summary>
       public override void Validate()
       {
           base.Validate();
           RequestValidator.ValidateRequired("SerialNumber", SerialNumber);

       }
       public BelviVexBSNTABInvoiceEPrintInformBySNCallRequest()
       {
           this.InitializationDefaultValue();
       }
    }
}
