using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询早孕首诊记录接口
    /// </summary>
    public class BelviVexMCCSFirstInspectionRecordResponse : WdMCCSResponse
    {

    }
}
