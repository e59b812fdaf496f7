/*
 * Declares no members of its own; it is a distinct WdMEBResponse type.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    public class BelviVexMEBBatchInvoiceEBillHospitalizedReponse : WdMEBResponse
    {
    }
}
