/*
 * Carries one warning push for a person in a focus group as an XML body element of flat string
 * fields: identity, contact, group name, warning time, doctor, institution and a split residential
 * address. Each property writes its own backing field and maps to an element of the same spelling.
 * Validate adds no checks of its own, so the object can be sent with any mix of fields filled.
 * XmlSerializer leaves null string properties out, so an unset field drops out of the body instead
 * of appearing as an empty element.
 */
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request
{
    /// <summary>
    /// PMA_SDK 01.3.1 重点人群预警推送 请求类
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "body")]
    public class BelviVexZPHFocusGroupsWarningRequest : ZPHReqBase<BelviVexZPHFocusGroupsWarningResponse>
    {
        [XmlIgnore]
        public override string ServiceName => "PMA_SDK_FOCUSGROUPSWARNING";

        #region 业务参数
        /// <summary>
        /// The summaries mark HealthNO, IDCardNo and PatName as optional search keys; nothing here
        /// forces at least one of them to be set.
        /// </summary>
        private string p_HealthNO;
        /// <summary>
        /// 健康档案号，查询选填
        /// </summary>
        [XmlElement(ElementName = "HealthNO")]
        public string HealthNO { get => p_HealthNO; set => p_HealthNO = value; }

        private string p_IDCardNo;
        /// <summary>
        /// 居民身份证号，检索选填
        /// </summary>
        [XmlElement(ElementName = "IDCardNo")]
        public string IDCardNo { get => p_IDCardNo; set => p_IDCardNo = value; }

        private string p_PatName;
        /// <summary>
        /// 居民姓名，检索选填
        /// </summary>
        [XmlElement(ElementName = "PatName")]
        public string PatName { get => p_PatName; set => p_PatName = value; }

        private string p_LXDH;
        /// <summary>
        /// 联系电话
        /// </summary>
        [XmlElement(ElementName = "LXDH")]
        public string LXDH { get => p_LXDH; set => p_LXDH = value; }

        private string p_ChronicName;
        /// <summary>
        /// 重点人群名称
        /// </summary>
        [XmlElement(ElementName = "ChronicName")]
        public string ChronicName { get => p_ChronicName; set => p_ChronicName = value; }

        /// <summary>
        /// InTime is a plain string, so no date format is enforced here; the caller must send
        /// whatever form the receiver expects.
        /// </summary>
        private string p_InTime;
        /// <summary>
        /// 预警时间
        /// </summary>
        [XmlElement(ElementName = "InTime")]
        public string InTime { get => p_InTime; set => p_InTime = value; }

        private string p_InDoctor;
        /// <summary>
        /// 诊断医师
        /// </summary>
        [XmlElement(ElementName = "InDoctor")]
        public string InDoctor { get => p_InDoctor; set => p_InDoctor = value; }

        /// <summary>
        /// Hospital and HealthUnitNo are separate elements, so the medical institution and the
        /// owning unit can differ.
        /// </summary>
        private string p_Hospital;
        /// <summary>
        /// 医疗机构ID
        /// </summary>
        [XmlElement(ElementName = "Hospital")]
        public string Hospital { get => p_Hospital; set => p_Hospital = value; }

        private string p_HealthUnitNo;
        /// <summary>
        /// 所属机构
        /// </summary>
        [XmlElement(ElementName = "HealthUnitNo")]
        public string HealthUnitNo { get => p_HealthUnitNo; set => p_HealthUnitNo = value; }

        private string p_XZZ;
        /// <summary>
        /// 联系地址
        /// </summary>
        [XmlElement(ElementName = "XZZ")]
        public string XZZ { get => p_XZZ; set => p_XZZ = value; }

        /// <summary>
        /// The address comes as pairs: the MC-suffixed elements carry names, while XZZXIAN, XZZZHEN
        /// and XZZCUN below are their counterparts without that suffix. Each one is serialized on
        /// its own, so the pairs are not kept in step.
        /// </summary>
        private string p_XZZXIANMC;
        /// <summary>
        /// 县（区）名称，新增
        /// </summary>
        [XmlElement(ElementName = "XZZXIANMC")]
        public string XZZXIANMC { get => p_XZZXIANMC; set => p_XZZXIANMC = value; }

        private string p_XZZZHENMC;
        /// <summary>
        /// 镇(街道)名称
        /// </summary>
        [XmlElement(ElementName = "XZZZHENMC")]
        public string XZZZHENMC { get => p_XZZZHENMC; set => p_XZZZHENMC = value; }

        private string p_XZZCJWHMC;
        /// <summary>
        /// 村（社区）名称，新增
        /// </summary>
        [XmlElement(ElementName = "XZZCJWHMC")]
        public string XZZCJWHMC { get => p_XZZCJWHMC; set => p_XZZCJWHMC = value; }

        private string p_XZZXIAN;
        /// <summary>
        /// 县（区），新增
        /// </summary>
        [XmlElement(ElementName = "XZZXIAN")]
        public string XZZXIAN { get => p_XZZXIAN; set => p_XZZXIAN = value; }

        private string p_XZZZHEN;
        /// <summary>
        /// 镇(街道)
        /// </summary>
        [XmlElement(ElementName = "XZZZHEN")]
        public string XZZZHEN { get => p_XZZZHEN; set => p_XZZZHEN = value; }

        private string p_XZZCUN;
        /// <summary>
        /// 村（社区），新增
        /// </summary>
        [XmlElement(ElementName = "XZZCUN")]
        public string XZZCUN { get => p_XZZCUN; set => p_XZZCUN = value; }
        #endregion

        /// <summary>
        /// Only the base checks run; a warning with every business field null still passes this
        /// method.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
        }
    }
}
