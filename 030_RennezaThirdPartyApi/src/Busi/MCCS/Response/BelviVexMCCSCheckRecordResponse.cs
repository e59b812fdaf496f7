using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 孕妇产前检查记录
    /// </summary>
    public class BelviVexMCCSCheckRecordResponse : WdMCCSResponse
    {

    }
}
