/*
 * A memberless WdMEBResponse subtype that gives this reply its own type.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    public class BelviVexMEBBillStockOutResponse : WdMEBResponse
    {
    }
}
