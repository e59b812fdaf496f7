using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice
{
    /// <summary>
    /// 【PAYBOOK-INVOICE】【ePAYBOOK开票】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookEIssueDoResponse : WdBSTABReponse
    {
    }
}
