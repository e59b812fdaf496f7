/*
 * Typed response whose RespData is a RecordInfoResp, deserialized from the requestdata element of
 * the reply.
 */
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain.Resp;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response.Base;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Response
{
    /// <summary>
    /// 拉取痴症辨证系统病情记录响应类
    /// </summary>
    public class BelviVexTCMZLPullRecordResponse : BaseResultResponse<RecordInfoResp>
    {
        /// <summary>
        /// 响应节点数据
        /// </summary>
        public override string RespDataNodeName
        {
            get
            {
                // The client looks this element up by tag name and uses the first match.
                return "requestdata";
            }
        }
    }
}
