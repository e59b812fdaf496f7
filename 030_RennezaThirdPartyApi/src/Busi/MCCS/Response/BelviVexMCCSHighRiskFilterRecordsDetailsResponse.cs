using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询高危因素筛查情况
    /// </summary>
    public class BelviVexMCCSHighRiskFilterRecordsDetailsResponse : WdMCCSResponse
    {

    }
}
