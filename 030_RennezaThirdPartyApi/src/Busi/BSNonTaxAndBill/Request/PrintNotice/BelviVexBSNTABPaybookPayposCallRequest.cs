/*
 * Describes a call to the API/BSNonTaxAndBill/Paybook/PayposCall route that carries a payment
 * code, a decimal amount and a bank code. Validate requires both strings and bounds the amount
 * from below. PrepareParam adds all three under their property names, and Amt goes in as a boxed
 * decimal.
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
   public  class  BelviVexBSNTABPaybookPayposCallRequest: WdRequestBase<WdBSTABReponse>
    {
       public override string ServiceName
       {
           get
           {
               return "API/BSNonTaxAndBill/Paybook/PayposCall";
           }
       }
       /// <summary>
       /// 缴款码 长度	25
       /// </summary>
       public String PayCode { get; set; }
       /// <summary>
       /// 缴款金额 长度	19,2
       /// </summary>
       public Decimal Amt { get; set; }
       /// <summary>
       /// 银行编码 长度	11
       /// </summary>
       public String BankCode { get; set; }
       /// <summary>
       /// Amt is a value type, so it is always added as a number. An unset amount is 0 unless the
       /// default initialization assigns one.
       /// </summary>
       protected override void PrepareParam(IDictionary<string, object> paramters)
       {
           paramters.Add("PayCode", PayCode);
           paramters.Add("Amt", Amt);
           paramters.Add("BankCode", BankCode);
       }
       public override void Validate()
       {
           base.Validate();
           RequestValidator.ValidateRequired("PayCode", PayCode);
           RequestValidator.ValidateRequired("BankCode", BankCode);
           // Amt cannot be checked for presence the way the strings are, so it gets a lower bound
           // of 0 instead. Whether exactly 0 passes depends on how the helper treats the bound.
           RequestValidator.ValidateDecimalMinValue("Amt", this.Amt, new Decimal(0));

       }
        public BelviVexBSNTABPaybookPayposCallRequest()
       {
           this.InitializationDefaultValue();
       }
    }
}
