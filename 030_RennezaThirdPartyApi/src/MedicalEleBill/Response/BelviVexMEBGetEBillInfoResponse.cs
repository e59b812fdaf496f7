/*
 * Deserializes the decoded Message JSON into EBillInfoRspData on every access, and returns null
 * when IsError is true, so Message is parsed only for successful replies.
 */
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 获取电子票据对应的信息明细
    /// 针对Data中的Message的详细内容进一步解析
    /// </summary>
    public class BelviVexMEBGetEBillInfoResponse : WdMEBResponse
    {
        [JsonIgnore]
        public EBillInfoRspData EBillInfo
        {
            get
            {
                if (IsError)
                {
                    return null;
                }
                return JsonNewtonsoft.FromJSON<EBillInfoRspData>(Data.Message);
            }
        }

    }
}
