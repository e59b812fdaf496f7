using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 纸质医疗发票核销对比上传返回报文
    /// </summary>
    public class BelviVexMEBReceiveCheckWriteOffDataResponse : WdMEBResponse
    {
    }
}
