using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 分娩记录接口
    /// </summary>
    public class BelviVexMCCSDeliveryRecordResponse : WdMCCSResponse
    {

    }
}
