using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕妇出院情况接口
    /// </summary>
    public class BelviVexMCCSDeliveryDefectResponse : WdMCCSResponse
    {

    }
}
