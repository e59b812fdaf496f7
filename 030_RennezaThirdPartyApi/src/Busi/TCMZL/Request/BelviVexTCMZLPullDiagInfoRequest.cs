/*
 * Request for the diagnosis-record pull. It carries a ReceiveInfo, names the service method, adds
 * the receive value to the parameters after the base ones, and validates it after the base checks.
 * Its reply is parsed as BelviVexTCMZLPullDiagInfoResponse.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    /// <summary>
    /// 拉取痴症辨证诊断记录
    /// </summary>
    public class BelviVexTCMZLPullDiagInfoRequest : TCMZLReqBase<BelviVexTCMZLPullDiagInfoResponse>
    {
        #region 请求参数

        private ReceiveInfo _receiveInfo;

        /// <summary>
        /// 客户端Service名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                // The client passes this as the method name when it looks up the service command.
                return "UploadServiceAction1";
            }
        }

        /// <summary>
        /// 提供流水号
        /// </summary>
        public ReceiveInfo Receive
        {
            get { return _receiveInfo; }
            set { _receiveInfo = value; }
        }

        #endregion

        /// <summary>
        /// 准备参数
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            // IDictionary.Add throws ArgumentException on a duplicate key, so the base must not
            // already add receive.
            paramters.Add("receive", Receive);
        }

        /// <summary>
        /// 验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Receive must be set: a null value throws NullReferenceException, which the client's
            // validation catch does not turn into an error response.
            Receive.Validate();
        }
    }
}
