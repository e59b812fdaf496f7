using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询机构信息接口
    /// </summary>
    public class BelviVexMCCSOrgInfoResponse : WdMCCSResponse
    {

    }
}
