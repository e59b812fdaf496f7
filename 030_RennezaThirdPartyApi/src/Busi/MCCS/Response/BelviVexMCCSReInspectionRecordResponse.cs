using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕产妇产后42天健康检查记录接口
    /// </summary>
    public class BelviVexMCCSReInspectionRecordResponse : WdMCCSResponse
    {

    }
}
