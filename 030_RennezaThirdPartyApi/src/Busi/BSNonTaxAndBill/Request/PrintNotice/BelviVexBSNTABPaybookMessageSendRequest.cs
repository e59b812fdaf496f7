/*
 * Describes a call to the API/BSNonTaxAndBill/Paybook/MessageSend route keyed by a payment code
 * rather than a serial number. Validate requires PayCode, Type and TypeValue, and PrepareParam
 * adds all three to the parameter map under their property names.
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
   public  class  BelviVexBSNTABPaybookMessageSendRequest: WdRequestBase<WdBSTABReponse>
    {
       public override string ServiceName
       {
           get
           {
               return "API/BSNonTaxAndBill/Paybook/MessageSend";
           }
       }
       /// <summary>
       /// 缴款码 长度	25
       /// </summary>
       public String PayCode { get; set; }
       /// <summary>
       /// 消息类型 长度	2
       /// </summary>
       public String Type { get; set; }
       /// <summary>
       /// 消息值 长度	1-100
       /// </summary>
       public String TypeValue { get; set; }
       protected override void PrepareParam(IDictionary<string, object> paramters)
       {
           paramters.Add("PayCode", PayCode);
           paramters.Add("Type", Type);
           paramters.Add("TypeValue", TypeValue);
       }
       /// <summary>
       /// Only presence is checked. The lengths given in the property comments are not enforced
       /// here.
       /// </summary>
       public override void Validate()
       {
           base.Validate();
           RequestValidator.ValidateRequired("PayCode", PayCode);
           RequestValidator.ValidateRequired("Type", Type);
           RequestValidator.ValidateRequired("TypeValue", TypeValue);

       }
       /// <summary>
       /// No field gets a default here, so every input must be set by the caller before Validate.
       /// </summary>
       public BelviVexBSNTABPaybookMessageSendRequest()
       {
           this.InitializationDefaultValue();
       }
    }
}
