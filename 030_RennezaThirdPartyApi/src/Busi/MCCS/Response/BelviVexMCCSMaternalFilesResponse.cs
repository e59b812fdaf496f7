using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕妇档案信息接口
    /// </summary>
    public class BelviVexMCCSMaternalFilesResponse : WdMCCSResponse
    {

    }
}
