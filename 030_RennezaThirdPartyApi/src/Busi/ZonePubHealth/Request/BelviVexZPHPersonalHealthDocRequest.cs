/*
 * Builds the query body for a personal health record, keyed by identity data such as ID number,
 * name, sex, birth date, insurance card and rural cooperative card numbers. The constructor
 * presets the query type before any caller sets fields, and Validate adds no field checks to the
 * base.
 */
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request
{
    /// <summary>
    /// PMA_SDK 01.4.1 个人健康档案查询 请求类
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "body")]
    public class BelviVexZPHPersonalHealthDocRequest : ZPHReqBase<BelviVexZPHPersonalHealthDocResponse>
    {
        [XmlIgnore]
        public override string ServiceName => "PMA_SDK_QUERYJKDA";

        #region 业务参数
        private string p_Sfzh;
        /// <summary>
        /// 身份证号
        /// </summary>
        [XmlElement(ElementName = "sfzh")]
        public string Sfzh { get => p_Sfzh; set => p_Sfzh = value; }

        private string p_Xm;
        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement(ElementName = "xm")]
        public string Xm { get => p_Xm; set => p_Xm = value; }

        private string p_Xb;
        /// <summary>
        /// 性别
        /// </summary>
        [XmlElement(ElementName = "xb")]
        public string Xb { get => p_Xb; set => p_Xb = value; }

        /// <summary>
        /// This is a string with no format check, so a date such as 1980-01-05 must be written by
        /// the caller as 19800105.
        /// </summary>
        private string p_Csrq;
        /// <summary>
        /// 出生日期，YYYYMMDD
        /// </summary>
        [XmlElement(ElementName = "csrq")]
        public string Csrq { get => p_Csrq; set => p_Csrq = value; }

        private string p_Ybkh;
        /// <summary>
        /// 医保卡号
        /// </summary>
        [XmlElement(ElementName = "ybkh")]
        public string Ybkh { get => p_Ybkh; set => p_Ybkh = value; }

        private string p_Nhzh;
        /// <summary>
        /// 农合证号
        /// </summary>
        [XmlElement(ElementName = "nhzh")]
        public string Nhzh { get => p_Nhzh; set => p_Nhzh = value; }

        /// <summary>
        /// Type is also a string, so a value such as 2 goes into the element as the text "2".
        /// </summary>
        private string p_Type;
        /// <summary>
        /// 查询类型,2=索取
        /// </summary>
        [XmlElement(ElementName = "type")]
        public string Type { get => p_Type; set => p_Type = value; }
        #endregion

        public BelviVexZPHPersonalHealthDocRequest() : base()
        {
            // The default is set in the constructor, so every new request asks for the record with
            // type 2 unless the caller overwrites Type afterwards. An object initializer runs
            // after this line, so a value set there replaces the default.
            this.Type = "2";
        }

        public override void Validate()
        {
            // No identity field is required here, so the request passes this method even when
            // sfzh, xm and the card numbers are all null.
            base.Validate();
        }
    }
}
