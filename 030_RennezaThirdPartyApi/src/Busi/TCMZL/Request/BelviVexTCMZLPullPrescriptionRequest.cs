/*
 * Request for the electronic-prescription pull. It sends one ReceiveInfo under the key receive,
 * checks it after the base validation, and has its reply parsed as
 * BelviVexTCMZLPullPrescriptionResponse.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    /// <summary>
    /// 拉取电子处方
    /// </summary>
    public class BelviVexTCMZLPullPrescriptionRequest : TCMZLReqBase<BelviVexTCMZLPullPrescriptionResponse>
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
                // The client uses this name to look up the service method command.
                return "UploadServiceAction2";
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
            // The value is added after the base parameters; a receive key already present would
            // make Add throw.
            paramters.Add("receive", Receive);
        }

        /// <summary>
        /// 验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // A null Receive throws NullReferenceException here, which the client lets escape
            // instead of returning an error response.
            Receive.Validate();
        }
    }
}
