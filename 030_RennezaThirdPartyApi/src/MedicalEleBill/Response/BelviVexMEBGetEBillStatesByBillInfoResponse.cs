/*
 * Exposes the stock invoice state query result by parsing Data.Message into EBillStatesRspData.
 * Despite the property's name, it returns that single result object rather than a list.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 库存电子发票状态信息查询响应报文
    /// </summary>
    public class BelviVexMEBGetEBillStatesByBillInfoResponse : WdMEBResponse
    {
        /// <summary>
        /// 单张发票集合对象
        /// </summary>
        [JsonIgnore]
        public EBillStatesRspData BatchInvoiceEBillList
        {
            get
            {
                // An error response yields null. Otherwise every read parses the message again.
                if (this.IsError)
                {
                    return null;
                }
                return JsonNewtonsoft.FromJSON<EBillStatesRspData>(this.Data.Message);
            }
        }
    }
}
