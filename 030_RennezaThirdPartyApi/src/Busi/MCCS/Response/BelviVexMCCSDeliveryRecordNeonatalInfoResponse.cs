using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 分娩记录接口（新生儿信息）
    /// </summary>
    public class BelviVexMCCSDeliveryRecordNeonatalInfoResponse : WdMCCSResponse
    {

    }
}
