using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 发电子票据request （常规）
    /// </summary>
    public class InvoiceEBillCommon : EBillBase
    {
    }
}
