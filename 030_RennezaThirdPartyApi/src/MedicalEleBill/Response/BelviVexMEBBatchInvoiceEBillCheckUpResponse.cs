/*
 * Adds no members to WdMEBResponse; it only gives this reply its own type.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    public class BelviVexMEBBatchInvoiceEBillCheckUpResponse : WdMEBResponse
    {
    }
}
