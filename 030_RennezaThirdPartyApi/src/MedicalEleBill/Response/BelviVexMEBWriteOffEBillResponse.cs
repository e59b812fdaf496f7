/*
 * Exposes the write-off upload result by parsing Data.Message into WriteOffEBillRspData.
 * JsonIgnore keeps the computed property out of serialisation.
 */
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 医疗发票核销上传
    /// </summary>
    public class BelviVexMEBWriteOffEBillResponse : WdMEBResponse
    {
        /// <summary>
        /// 响应报文体对象
        /// </summary>
        [JsonIgnore]
        public WriteOffEBillRspData RspObject
        {
            get
            {
                // An error response yields null. Otherwise every read parses the message again.
                if(this.IsError)
                {
                    return null;
                }
                return JsonNewtonsoft.FromJSON<WriteOffEBillRspData>(this.Data.Message);
            }
        }
    }
}
