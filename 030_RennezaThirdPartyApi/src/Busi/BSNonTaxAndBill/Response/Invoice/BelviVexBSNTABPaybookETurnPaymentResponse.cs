using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice
{
    /// <summary>
    /// 【PAYBOOK-INVOICE】【PAYBOOK重开】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookETurnPaymentResponse : WdBSTABReponse
    {
    }
}
