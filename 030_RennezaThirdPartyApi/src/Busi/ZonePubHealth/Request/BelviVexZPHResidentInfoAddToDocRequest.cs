using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Api.Common;
using System;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request
{
    /// <summary>
    /// 新增
    /// 调用方：自助机/HIS
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "body")]
    public class BelviVexZPHResidentInfoAddToDocRequest : ZPHReqBase<BelviVexZPHResidentInfoAddToDocResponse>
    {
        /// <summary>
        /// XmlIgnore keeps the service name out of the serialised body element, so it only selects
        /// the remote service. It is looked up by its numeric key. Changing the key changes which
        /// service receives this request, not the payload.
        /// </summary>
        [XmlIgnore]
        public override string ServiceName => EcsSettings.GetEncodedString(8296);

        /// <summary>
        /// 真实姓名
        /// </summary>
        [XmlElement(ElementName = "XM")]
        public String XM { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [XmlElement(ElementName = "LXDH")]
        public String LXDH { get; set; }

        /// <summary>
        /// 监督员
        /// </summary>
        [XmlElement(ElementName = "JDR")]
        public String JDR { get; set; }

        /// <summary>
        /// 责任医生
        /// </summary>
        [XmlElement(ElementName = "ZRYS")]
        public String ZRYS { get; set; }

        /// <summary>
        /// 建档日期
        /// </summary>
        [XmlElement(ElementName = "JDRQ")]
        public String JDRQ { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [XmlElement(ElementName = "XB")]
        public String XB { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [XmlElement(ElementName = "CSRQ")]
        public String CSRQ { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        [XmlElement(ElementName = "SFZH")]
        public String SFZH { get; set; }

        /// <summary>
        /// 健康卡卡号
        /// </summary>
        [XmlElement(ElementName = "BRDH")]
        public String BRDH { get; set; }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        [XmlElement(ElementName = "LXRXM")]
        public String LXRXM { get; set; }

        /// <summary>
        /// 联系人电话
        /// </summary>
        [XmlElement(ElementName = "LXRDH")]
        public String LXRDH { get; set; }

        /// <summary>
        /// 常住类型
        /// </summary>
        [XmlElement(ElementName = "CZLX")]
        public String CZLX { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [XmlElement(ElementName = "MZ")]
        public String MZ { get; set; }

        /// <summary>
        /// 婚姻状况
        /// </summary>
        [XmlElement(ElementName = "XX")]
        public String XX { get; set; }

        /// <summary>
        /// 人户月租
        /// </summary>
        [XmlElement(ElementName = "RHYX")]
        public String RHYX { get; set; }

        /// <summary>
        /// 文化程度
        /// </summary>
        [XmlElement(ElementName = "WHCD")]
        public String WHCD { get; set; }

        /// <summary>
        /// 职业
        /// </summary>
        [XmlElement(ElementName = "ZY")]
        public String ZY { get; set; }

        /// <summary>
        /// 药物过敏史
        /// </summary>
        [XmlElement(ElementName = "YWGMS")]
        public String YWGMS { get; set; }

        /// <summary>
        /// 药物过敏史其他内容
        /// </summary>
        [XmlElement(ElementName = "YWGMSQT")]
        public String YWGMSQT { get; set; }

        /// <summary>
        /// 遗传病史
        /// </summary>
        [XmlElement(ElementName = "YCBS")]
        public String YCBS { get; set; }

        /// <summary>
        /// 遗传病史其他内容
        /// </summary>
        [XmlElement(ElementName = "YCBSQT")]
        public String YCBSQT { get; set; }

        /// <summary>
        /// 高血压
        /// </summary>
        [XmlElement(ElementName = "GXY")]
        public String GXY { get; set; }

        /// <summary>
        /// 糖尿病
        /// </summary>
        [XmlElement(ElementName = "TNB")]
        public String TNB { get; set; }

        /// <summary>
        /// 冶沉肺
        /// </summary>
        [XmlElement(ElementName = "YCF")]
        public String YCF { get; set; }

        /// <summary>
        /// 恶肿
        /// </summary>
        [XmlElement(ElementName = "ET")]
        public String ET { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [XmlElement(ElementName = "FJH")]
        public String FJH { get; set; }

        /// <summary>
        /// 电子健康档案编号
        /// </summary>
        [XmlElement(ElementName = "JSB")]
        public String JSB { get; set; }

        /// <summary>
        ///新生儿标志
        /// </summary>
        [XmlElement(ElementName = "XSE")]
        public String XSE { get; set; }

        /// <summary>
        /// 新生儿母亲姓名
        /// </summary>
        [XmlElement(ElementName = "XSEMQXM")]
        public String XSEMQXM { get; set; }

        /// <summary>
        /// 新生儿母亲身份证号
        /// </summary>
        [XmlElement(ElementName = "XSEMQSFZH")]
        public String XSEMQSFZH { get; set; }

        /// <summary>
        /// 父母关系
        /// </summary>
        [XmlElement(ElementName = "XSECSTZ")]
        public String XSECSTZ { get; set; }

        /// <summary>
        /// 胎盘破裂情况
        /// </summary>
        [XmlElement(ElementName = "XSECSSC")]
        public String XSECSSC { get; set; }

        /// <summary>
        /// 第几胎第几产
        /// </summary>
        [XmlElement(ElementName = "XSECSSJ")]
        public String XSECSSJ { get; set; }

        /// <summary>
        /// 接诊单位
        /// </summary>
        [XmlElement(ElementName = "JDDW")]
        public String JDDW { get; set; }

        /// <summary>
        /// 建档科室
        /// </summary>
        [XmlElement(ElementName = "JZKSMC")]
        public String JZKSMC { get; set; }

        /// <summary>
        /// 诊断名称
        /// </summary>
        [XmlElement(ElementName = "ZDMC")]
        public String ZDMC { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        [XmlElement(ElementName = "JGBM")]
        public String JGBM { get; set; }

        /// <summary>
        /// 现住址变更为非空
        /// </summary>
        [XmlElement(ElementName = "XZZ")]
        public String XZZ { get; set; }

        /// <summary>
        /// 户籍地址
        /// </summary>
        [XmlElement(ElementName = "HJDZ")]
        public String HJDZ { get; set; }

        /// <summary>
        /// 县
        /// </summary>
        [XmlElement(ElementName = "XZZXIANMC")]
        public String XZZXIANMC { get; set; }

        /// <summary>
        /// 镇
        /// </summary>
        [XmlElement(ElementName = "XZZZHENMC")]
        public String XZZZHENMC { get; set; }

        /// <summary>
        /// 村
        /// </summary>
        [XmlElement(ElementName = "XZZCJWHMC")]
        public String XZZCJWHMC { get; set; }

        /// <summary>
        /// 县
        /// </summary>
        [XmlElement(ElementName = "XZZXIAN")]
        public string XZZXIAN { get; set; }

        /// <summary>
        /// 镇
        /// </summary>
        [XmlElement(ElementName = "XZZZHEN")]
        public string XZZZHEN { get; set; }

        /// <summary>
        /// 村
        /// </summary>
        [XmlElement(ElementName = "XZZCUN")]
        public String XZZCUN { get; set; }

        /// <summary>
        /// No checks are added here, so any field may be null or empty when the request is sent.
        /// Every property is a plain string, so dates, codes and flags pass through exactly as set,
        /// with no format or range enforced on this side. XmlSerializer writes no element for a
        /// null string, so an unset field is absent from the body rather than sent empty. Set it to
        /// an empty string if the element must appear. The wire names come from the XmlElement
        /// attributes. Renaming a property leaves the XML unchanged, but editing an ElementName
        /// changes what the service reads. The root element is always named body by XmlRoot,
        /// whatever the class is called.
        /// </summary>
        public override void Validate()
        {
            // This runs whatever checks the shared base request performs. Removing the call would
            // skip them for this request only.
            base.Validate();
        }
    }
}
