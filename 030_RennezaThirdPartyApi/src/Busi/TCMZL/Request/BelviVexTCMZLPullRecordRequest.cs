/*
 * Request for the condition-record pull. It carries one ReceiveInfo, adds it under receive after
 * the base parameters, validates it after the base checks, and expects
 * BelviVexTCMZLPullRecordResponse as the reply type.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    /// <summary>
    /// 拉取痴症辨证系统病情记录
    /// </summary>
    public class BelviVexTCMZLPullRecordRequest : TCMZLReqBase<BelviVexTCMZLPullRecordResponse>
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
                // The client uses this name to pick the service method command.
                return "UploadServiceAction3";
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
            // Add throws ArgumentException if the base already put a receive key into the
            // dictionary.
            paramters.Add("receive", Receive);
        }

        /// <summary>
        /// 验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Receive has to be set beforehand; a null value throws NullReferenceException outside
            // the client's WdException handling.
            Receive.Validate();
        }
    }
}
