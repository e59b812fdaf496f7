/*
 * Request for service D100_A602_QRCODE that submits QR code text with the institution and a visit
 * scene. The scene enum is sent as its StringEnum string value, and all four parameters are
 * required by Validate.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request
{
    /// <summary>
    /// 个人健康信息查询统一入口服务
    /// </summary>
    public class BelviVexGXEHBVerifyHealthCardQrcodeRequest : WdRequestBase<BelviVexGXEHBVerifyHealthCardQrcodeResponse>
    {
        #region 属性
        public override string ServiceName => "D100_A602_QRCODE";   
        /// <summary>
        /// 机构ID(医保局提供)
        /// </summary>
        public string OrgCode { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// Raw text read from the QR code, sent as qrCodeText.
        /// </summary>
        public string QrCodeText { get; set; }
        public GXEHBCardSceneEnum VisitSceneCode { get; set; }
  
        #endregion

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("orgCode", this.OrgCode);
            paramters.Add("orgName", this.OrgName);
            paramters.Add("qrCodeText",this.QrCodeText);
            // The scene goes out as the enum's StringEnum string, not its integer value.
            paramters.Add("visitSceneCode",StringEnum.GetStringValue(this.VisitSceneCode));
           
        }

        public override void Validate()
        {
            RequestValidator.ValidateRequired("orgCode", this.OrgCode);
            RequestValidator.ValidateRequired("orgName", this.OrgName);
            // Checked on its string form, the same value PrepareParam sends.
            RequestValidator.ValidateRequired("visitSceneCode", StringEnum.GetStringValue(this.VisitSceneCode));
            RequestValidator.ValidateRequired("qrCodeText", this.QrCodeText);
        }
    }
}
