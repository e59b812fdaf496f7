/*
 * Describes a call to the API/BSNonTaxAndBill/Invoice/MessageBySNSend route that sends a serial
 * number together with a message type and value. Validate demands all three before the request is
 * used, and PrepareParam adds each one under its property name as the key.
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
   public  class  BelviVexBSNTABInvoiceMessageBySNSendRequest: WdRequestBase<WdBSTABReponse>
    {
       public override string ServiceName
       {
           get
           {
               return "API/BSNonTaxAndBill/Invoice/MessageBySNSend";
           }
       }
       /// <summary>
       /// 流水号
       /// </summary>
       public String SerialNumber { get; set; }
       /// <summary>
       /// 消息类型
       /// </summary>
       public String Type { get; set; }
       /// <summary>
       /// 消息值
       /// </summary>
       public String TypeValue { get; set; }
       /// <summary>
       /// The three keys go into the map in a fixed order. Add throws if any of them is already
       /// present.
       /// </summary>
       protected override void PrepareParam(IDictionary<string, object> paramters)
       {
           paramters.Add("SerialNumber", SerialNumber);
           paramters.Add("Type", Type);
           paramters.Add("TypeValue", TypeValue);
       }
       /// <summary>
       /// All three inputs are required, and none has a default set in the constructor. A request
       /// built with only SerialNumber therefore fails here on Type.
       /// </summary>
       public override void Validate()
       {
           base.Validate();
           RequestValidator.ValidateRequired("SerialNumber", SerialNumber);
           RequestValidator.ValidateRequired("Type", Type);
           RequestValidator.ValidateRequired("TypeValue", TypeValue);

       }
       public BelviVexBSNTABInvoiceMessageBySNSendRequest()
       {
           this.InitializationDefaultValue();
       }
    }
}
