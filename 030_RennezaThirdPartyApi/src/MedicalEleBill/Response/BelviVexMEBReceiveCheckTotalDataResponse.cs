using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 接收纸质医疗发票数据对比返回报文
    /// </summary>
    public class BelviVexMEBReceiveCheckTotalDataResponse : WdMEBResponse
    {
    }
}
