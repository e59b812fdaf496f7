/*
 * Gives single-invoice responses a shared RspObject that parses Data.Message into
 * InvoiceEBillRspData. On error it yields null. Each read parses the message again, so callers
 * should keep the result rather than re-reading the property.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill.Resp;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response.Base
{
    public abstract class InvoiceEBillRspBase:WdMEBResponse
    {
        /// <summary>
        /// 响应电子发票开票对象
        /// </summary>
        [JsonIgnore]
        public InvoiceEBillRspData RspObject
        {
            get
            {
                if (this.IsError)
                {
                    return null;
                }
                return JsonNewtonsoft.FromJSON<InvoiceEBillRspData>(this.Data.Message);
            }
        }
    }
}
