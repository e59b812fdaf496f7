using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕妇高危因素筛查记录接口
    /// </summary>
    public class BelviVexMCCSHighRiskFilterRecordsResponse : WdMCCSResponse
    {

    }
}
