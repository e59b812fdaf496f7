/*
 * Exposes the stock-out list by parsing Data.Message into BillStockOutRspData. JsonIgnore keeps
 * the computed property out of the response's own serialisation.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 获取发票出库列表返回报文
    /// </summary>
    public class BelviVexMEBGetBillStockOutListResponse : WdMEBResponse
    {
        /// <summary>
        /// 响应报文体对象
        /// </summary>
        [JsonIgnore]
        public BillStockOutRspData RspData
        {
            get
            {
                // An error response yields null. Otherwise every read parses the message again.
                if (this.IsError)
                {
                    return null;
                }
                return JsonNewtonsoft.FromJSON<BillStockOutRspData>(this.Data.Message);
            }
        }
    }
}
