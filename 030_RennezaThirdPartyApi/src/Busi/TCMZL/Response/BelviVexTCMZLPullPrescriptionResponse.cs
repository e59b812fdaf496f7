/*
 * Typed response whose RespData is a PrescriptionInfoResp, deserialized from the requestdata
 * element of the reply.
 */
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain.Resp;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response.Base;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Response
{
    /// <summary>
    /// 拉取电子处方响应类
    /// </summary>
    public class BelviVexTCMZLPullPrescriptionResponse : BaseResultResponse<PrescriptionInfoResp>
    {
        /// <summary>
        /// 响应节点数据
        /// </summary>
        public override string RespDataNodeName
        {
            get
            {
                // The client takes the first element with this tag name anywhere in the reply.
                return "requestdata";
            }
        }
    }
}
