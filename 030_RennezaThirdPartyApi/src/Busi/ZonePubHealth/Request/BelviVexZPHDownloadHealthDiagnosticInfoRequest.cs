/*
 * Maps a request for diagnostic sign data to an XML body element holding one IORDER element, typed
 * to its own response through the generic base. Validate runs the base checks and then requires
 * IORDER.
 */
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request
{
    /// <summary>
    /// PMA_SDK 01.3.1 下载健康过程征象信息 请求类
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "body")]
    public class BelviVexZPHDownloadHealthDiagnosticInfoRequest : ZPHReqBase<BelviVexZPHDownloadHealthDiagnosticInfoResponse>
    {
        /// <summary>
        /// XmlIgnore keeps the service name out of the serialized body; only IORDER is written as a
        /// business element.
        /// </summary>
        [XmlIgnore]
        public override string ServiceName => "PMA_SDK_DOWNLOADHEALTHDIAGNOSTICINFO";

        #region 业务参数
        private string p_IORDER;
        /// <summary>
        /// 类型代码
        /// </summary>
        [XmlElement(ElementName = "IORDER")]
        public string IORDER { get => p_IORDER; set => p_IORDER = value; }
        #endregion

        public override void Validate()
        {
            base.Validate();
            // The required check follows base.Validate, so any base failure is hit before IORDER
            // is looked at.
            RequestValidator.ValidateRequired("IORDER", this.IORDER);
        }
    }
}
