using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询孕妇及儿童门诊就诊情况接口
    /// </summary>
    public class BelviVexMCCSOutpatientPersonInfoResponse : WdMCCSResponse
    {

    }
}
