/*
 * Typed response whose RespData is a DiagInfoResp, deserialized from the requestdata element of
 * the reply.
 */
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain.Resp;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response.Base;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Response
{
    /// <summary>
    /// 拉取痴症辨证诊断记录响应类
    /// </summary>
    public class BelviVexTCMZLPullDiagInfoResponse : BaseResultResponse<DiagInfoResp>
    {
        /// <summary>
        /// 响应节点数据
        /// </summary>
        public override string RespDataNodeName
        {
            get
            {
                // The client finds this element with GetElementsByTagName and uses the first
                // match.
                return "requestdata";
            }
        }
    }
}
