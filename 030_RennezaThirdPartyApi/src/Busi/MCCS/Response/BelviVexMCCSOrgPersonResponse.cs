using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询人员信息接口
    /// </summary>
    public class BelviVexMCCSOrgPersonResponse : WdMCCSResponse
    {

    }
}
