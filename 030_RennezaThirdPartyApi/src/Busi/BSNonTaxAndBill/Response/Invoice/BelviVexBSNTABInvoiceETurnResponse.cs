using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice
{
    /// <summary>
    /// 【ePAYBOOK-INVOICE】【红冲作废】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABInvoiceETurnResponse : WdBSTABReponse
    {
    }
}
