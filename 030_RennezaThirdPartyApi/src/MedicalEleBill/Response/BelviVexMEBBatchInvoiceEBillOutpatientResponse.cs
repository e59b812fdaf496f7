/*
 * Carries nothing beyond WdMEBResponse; it serves only as its own response type.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    public class BelviVexMEBBatchInvoiceEBillOutpatientResponse : WdMEBResponse
    {
    }
}
