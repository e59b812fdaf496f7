/*
 * Adds nothing to InvoiceEBillRspBase, so check-up results are read through the inherited
 * RspObject, which is null on error.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill.Resp;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response.Base;
using Newtonsoft.Json;


namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    public class BelviVexMEBInvEBillCheckUpResponse:InvoiceEBillRspBase
    {
        //若需要特殊处理才需要在这个地方覆盖
        
    }
}
