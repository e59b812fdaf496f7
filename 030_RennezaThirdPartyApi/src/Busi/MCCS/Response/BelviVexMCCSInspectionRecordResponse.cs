using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕妇免费产前检查情况
    /// </summary>
    public class BelviVexMCCSInspectionRecordResponse : WdMCCSResponse
    {

    }
}
