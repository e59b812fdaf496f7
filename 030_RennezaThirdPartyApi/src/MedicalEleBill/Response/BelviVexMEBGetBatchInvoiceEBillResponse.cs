/*
 * Exposes the batch invoicing result by parsing Data.Message into BatchInvoiceEBillRspData.
 * JsonIgnore keeps this computed property out of the response's own JSON.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 批量电子发票开票响应信息类
    /// </summary>
    public class BelviVexMEBGetBatchInvoiceEBillResponse : WdMEBResponse
    {
        /// <summary>
        /// 电子发票批次
        /// </summary>
        [JsonIgnore]
        public BatchInvoiceEBillRspData RspData
        {
            get
            {
                // Error responses return null without touching the body. Each successful read
                // parses the message afresh and returns a new object.
                if (this.IsError)
                {
                    return null;
                }
                return JsonNewtonsoft.FromJSON<BatchInvoiceEBillRspData>(this.Data.Message);
            }
        }
    }
}
