/*
 * Pushes patient account data. It adds one AccountInfo under accountinfo after the base
 * parameters, and its reply is a BelviVexTCMZLNoResultResponse whose result code decides success.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    /// <summary>
    /// 推送患者数据
    /// </summary>
    public class BelviVexTCMZLPushAccountInfoRequest : TCMZLReqBase<BelviVexTCMZLNoResultResponse>
    {
        #region 请求参数

        private AccountInfo _accountInfoInfo;

        /// <summary>
        /// 客户端Service名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                // The client uses this name to look up the service method command.
                return "UploadServiceAction4";
            }
        }

        /// <summary>
        /// 账户信息
        /// </summary>
        public AccountInfo Account
        {
            get { return _accountInfoInfo; }
            set { _accountInfoInfo = value; }
        }

        #endregion

        /// <summary>
        /// 准备参数
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            // Add throws ArgumentException if the base already added an accountinfo key.
            paramters.Add("accountinfo", Account);
        }

        /// <summary>
        /// 验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Unlike the requests that call Validate directly, a null Account passes validation
            // here and is added to the parameters as null.
            Account?.Validate();
        }
    }
}
