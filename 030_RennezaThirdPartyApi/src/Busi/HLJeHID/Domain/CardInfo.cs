using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID.Domain
{
  /// <summary>
  ///  就诊卡信息
  /// </summary> 
  [Serializable]
  public class CardInfo : IValidate
  {
    /// <summary>
    /// 卡类型
    /// </summary> 
    [XmlElement(ElementName = "klx")]
    public string Klx { get; set; }

    /// <summary>
    /// 挂发版本
    /// </summary> 
    [XmlElement(ElementName = "gfbb")]
    public string Gfbb { get; set; }

    /// <summary>
    /// 发卡机构ID
    /// </summary> 
    [XmlElement(ElementName = "orgCode")]
    public string OrgCode { get; set; }

    /// <summary>
    /// 发卡时间
    /// </summary> 
    [XmlElement(ElementName = "fksj")]
    public string Fksj { get; set; }

    /// <summary>
    /// 卡号
    /// </summary> 
    [XmlElement(ElementName = "kh")]
    public string Kh { get; set; }

    /// <summary>
    /// 安全码
    /// </summary> 
    [XmlElement(ElementName = "aqm")]
    public string Aqm { get; set; }

    /// <summary>
    /// 发卡机构流水号
    /// </summary> 
    [XmlElement(ElementName = "fkxlh")]
    public string Fkxlh { get; set; }

    /// <summary>
    /// 原医院厂商代码
    /// </summary> 
    [XmlElement(ElementName = "Yycsdm")]
    public string yycsdm { get; set; }

    /// <summary>
    /// 兄排序流水号
    /// </summary> 
    [XmlElement(ElementName = "xpxlh")]
    public string Xpxlh { get; set; }

    /// <summary>
    /// 银行卡
    /// </summary> 
    [XmlElement(ElementName = "yhkh")]
    public string Yhkh { get; set; }

    /// <summary>
    /// 健康卡状态 1：启用
    /// </summary> 
    [XmlElement(ElementName = "jkkzt")]
    public string Jkkzt { get; set; }

    /// <summary>
    /// 发卡方式 1：电脑注册发卡 0：POSP终端缴费发卡 2：窗口自动发卡 3：POSF终端缴费发卡 4：外接终端建档发卡 5：三方接入正式卡 6：三方接入虚拟卡
    /// </summary> 
    [XmlElement(ElementName = "issuingMode")]
    public string IssuingMode { get; set; }

    /// <summary>
    /// 银行代码
    /// </summary> 
    [XmlElement(ElementName = "bankCode")]
    public string BankCode { get; set; }

    /// <summary>
    /// 人员信息
    /// </summary> 
    [XmlElement(ElementName = "peopleInfo")]
    public PeopleInfo PeopleInfo { get; set; }

    /// <summary>
    /// 是否实名制：0：非实名制 1：实名制
    /// </summary> 
    [XmlElement(ElementName = "isRealName")]
    public string IsRealName { get; set; }

    /// <summary>
    /// 终端类型 0：基础终端 1：自动终端
    /// </summary> 
    [XmlElement(ElementName = "terminalType")]
    public string TerminalType { get; set; }

    /// <summary>
    /// 二维码类型 0：自助建(激)档医院时自动生成，扫描后不带医院编码和兄排序    1：上传医院二维码，注册建档时使用，扫描可得到医院编码和兄排序
    /// </summary> 
    [XmlElement(ElementName = "qrType")]
    public string QrType { get; set; }

    /// <summary>
    /// PC端名称
    /// </summary> 
    [XmlElement(ElementName = "pcName")]
    public string PcName { get; set; }

    /// <summary>
    /// PC端IP
    /// </summary> 
    [XmlElement(ElementName = "pcIp")]
    public string PcIp { get; set; }

    /// <summary>
    /// PC端MAC地址
    /// </summary> 
    [XmlElement(ElementName = "macId")]
    public string MacId { get; set; }

    /// <summary>
    /// 医保账户类型90:居民医保 91:职工医保
    /// </summary> 
    [XmlElement(ElementName = "payAccType")]
    public string PayAccType { get; set; }

    /// <summary>
    /// 挂号渠道98:患者自助机 12:自助终端
    /// </summary> 
    [XmlElement(ElementName = "regChannel")]
    public string RegChannel { get; set; }

    /// <summary>
    /// Checks run only on these six fields. All other elements are optional on this side, and null
    /// ones are left out of the serialized XML.
    /// </summary>
    public void Validate()
    {
      // The names passed are the XmlElement names, not the property names, so renaming an element
      // here keeps validation messages in step with the XML.
      RequestValidator.ValidateRequired("klx", Klx);
      RequestValidator.ValidateRequired("orgCode", OrgCode);
      RequestValidator.ValidateRequired("fksj", Fksj);
      RequestValidator.ValidateRequired("issuingMode", IssuingMode);
      // The holder block is checked for presence like the string fields before its own fields are
      // looked at.
      RequestValidator.ValidateRequired("peopleInfo", PeopleInfo);
      RequestValidator.ValidateRequired("terminalType", TerminalType);
      // The null-conditional call skips holder validation when PeopleInfo is null instead of
      // throwing a NullReferenceException here. Holder details are checked only after the card's
      // own required fields.
      PeopleInfo?.Validate();
    }
  }
}
