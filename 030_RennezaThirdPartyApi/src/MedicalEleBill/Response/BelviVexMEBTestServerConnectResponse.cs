using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 测试服务端链接返回报文
    /// </summary>
    public class BelviVexMEBTestServerConnectResponse : WdMEBResponse
    {
    }
}
