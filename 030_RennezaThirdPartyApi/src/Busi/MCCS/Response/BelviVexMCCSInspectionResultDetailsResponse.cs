using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕妇检查结果明细
    /// </summary>
    public class BelviVexMCCSInspectionResultDetailsResponse : WdMCCSResponse
    {

    }
}
