/*
 * Describes a call to the API/BSNonTaxAndBill/Invoice/EPrintBySNCall route, carrying five string
 * fields. Validate requires three of them. PrepareParam always adds all five keys, including ones
 * left unset. The constructor seeds Reprint so that a caller who never touches it still sends a
 * definite value.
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
   public  class  BelviVexBSNTABInvoiceEPrintBySNCallRequest: WdRequestBase<WdBSTABReponse>
    {
       public override string ServiceName
       {
           get
           {
               return "API/BSNonTaxAndBill/Invoice/EPrintBySNCall";
           }
       }
       /// <summary>
       /// 流水号
       /// </summary>
       public String SerialNumber { get; set; }
       /// <summary>
       /// 发票批次代码
       /// </summary>
       public String BillBatchCode { get; set; }
       /// <summary>
       /// 发票号码
       /// </summary>
       public String BillNo { get; set; }
       /// <summary>
       /// 补打标志
       /// </summary>
       public String Reprint { get; set; }
       /// <summary>
       /// 经办单位57位编码
       /// </summary>
       public String PlaceCode { get; set; }
       /// <summary>
       /// Every property is added even when null, so the receiving side always sees all five keys.
       /// Add throws if a key already exists in the map.
       /// </summary>
       protected override void PrepareParam(IDictionary<string, object> paramters)
       {
           paramters.Add("SerialNumber", SerialNumber);
           paramters.Add("BillBatchCode", BillBatchCode);
           paramters.Add("BillNo", BillNo);
           paramters.Add("Reprint", Reprint);
           paramters.Add("PlaceCode", PlaceCode);
       }
       /// <summary>
       /// Only SerialNumber, BillBatchCode and BillNo are required here. Reprint and PlaceCode pass
       /// unchecked.
       /// </summary>
       public override void Validate()
       {
           base.Validate();
           RequestValidator.ValidateRequired("SerialNumber", SerialNumber);
           RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
           RequestValidator.ValidateRequired("BillNo", BillNo);

       }
       public BelviVexBSNTABInvoiceEPrintBySNCallRequest()
       {
           this.InitializationDefaultValue();
           // This runs after the default initialization, so Reprint is "0" whatever that step
           // assigned. Because Validate does not check Reprint, "0" is what gets sent unless the
           // caller overwrites it.
           this.Reprint = "0";
       }
    }
}
