using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Response
{
    /// <summary>
    /// 查询机构与人员关系接口
    /// </summary>
    public class BelviVexMCCSOrgPersonRelationResponse : WdMCCSResponse
    {

    }
}
