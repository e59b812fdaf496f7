/*
 * Describes the XML shape of a health-record query reply so that XmlSerializer can turn it into an
 * object. The root element must be named list with no namespace. Each scalar child element is
 * bound by name to a string property, and two wrapped repeating sections become lists of
 * PreviousHistory and FamilyHistory. The class extends WdZPHResponse, so any members declared
 * there are read from the same root element.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 健康档案信息查询接口 响应
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "list")]
    public class BelviVexZPHPersonalHealthDocResponse:WdZPHResponse
    {
        /// <summary>
        /// 档案号
        /// </summary>
        [XmlElement(ElementName = "dah")]
        public string Dah    {
            get;
            set;
        }
        /// <summary>
        /// 身份证号
        /// </summary>
        [XmlElement(ElementName = "sfzh")]
        public string Sfzh    {
            get;
            set;
        }
        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement(ElementName = "xm")]
        public string Xm    {
            get;
            set;
        }
        /// <summary>
        /// Binds only to the element named jzfp. Like every scalar here it is a plain string, so
        /// the value is kept exactly as sent, and an absent element leaves the property null rather
        /// than failing.
        /// </summary>
        [XmlElement(ElementName = "jzfp")]
        public string Jzfp    {
            get;
            set;
        }
        /// <summary>
        /// 性别
        /// </summary>
        [XmlElement(ElementName = "xb")]
        public string Xb    {
            get;
            set;
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        [XmlElement(ElementName = "csrq")]
        public string Csrq    {
            // Held as raw text rather than DateTime, so a date in an unexpected format never makes
            // deserialization throw. Any conversion has to be done after the object is built, and
            // must handle unparsable text itself.
            get;
            set;
        }
        /// <summary>
        /// 现住址
        /// </summary>
        [XmlElement(ElementName = "xzz")]
        public string Xzz    {
            get;
            set;
        }
        /// <summary>
        /// 户籍地址
        /// </summary>
        [XmlElement(ElementName = "hjdz")]
        public string Hjdz    {
            get;
            set;
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        [XmlElement(ElementName = "lxdh")]
        public string Lxdh    {
            get;
            set;
        }
        /// <summary>
        /// Bound to the element ycf. No conversion happens here, so whatever coding the reply uses
        /// for this value reaches the caller unchanged.
        /// </summary>
        [XmlElement(ElementName = "ycf")]
        public string Ycf    {
            get;
            set;
        }
        /// <summary>
        /// 婚姻状况
        /// </summary>
        [XmlElement(ElementName = "hyzk")]
        public string Hyzk    {
            get;
            set;
        }
        /// <summary>
        /// 本人电话
        /// </summary>
        [XmlElement(ElementName = "brdh")]
        public string Brdh    {
            get;
            set;
        }
        /// <summary>
        /// 文化程度
        /// </summary>
        [XmlElement(ElementName = "whcd")]
        public string Whcd    {
            get;
            set;
        }
        /// <summary>
        /// 付款方式
        /// </summary>
        [XmlElement(ElementName = "fklx")]
        public string Fklx    {
            get;
            set;
        }
        /// <summary>
        /// 农合证号
        /// </summary>
        [XmlElement(ElementName = "nhzh")]
        public string Nhzh    {
            get;
            set;
        }
        [XmlElement(ElementName = "rhyx")]
        public string Rhyx    {
            get;
            set;
        }
        /// <summary>
        /// 血型
        /// </summary>
        [XmlElement(ElementName = "xx")]
        public string Xx    {
            get;
            set;
        }
        /// <summary>
        /// 残疾情况
        /// </summary>
        [XmlElement(ElementName = "cjqk")]
        public string Cjqk    {
            get;
            set;
        }
        [XmlElement(ElementName = "bls")]
        public string Bls    {
            get;
            set;
        }
        [XmlElement(ElementName = "ywgms")]
        public string Ywgms    {
            get;
            set;
        }
        /// <summary>
        /// Element names are matched case-sensitively, so this one binds only to ywgmsCode with a
        /// capital C. A reply element spelled ywgmscode would be skipped and the property would
        /// stay null.
        /// </summary>
        [XmlElement(ElementName = "ywgmsCode")]
        public string YwgmsCode    {
            get;
            set;
        }
        /// <summary>
        /// 是否高血压
        /// </summary>
        [XmlElement(ElementName = "gxy")]
        public string Gxy    {
            get;
            set;
        }
        /// <summary>
        /// 是否糖尿病
        /// </summary>
        [XmlElement(ElementName = "tnb")]
        public string Tnb    {
            get;
            set;
        }
        [XmlElement(ElementName = "fjh")]
        public string Fjh    {
            get;
            set;
        }
        [XmlElement(ElementName = "jsb")]
        public string Jsb    {
            get;
            set;
        }
        /// <summary>
        /// Binding uses ElementName alone, so the upper-case property names below could be renamed
        /// without changing the XML they read. The lowercase element names themselves must stay
        /// exactly as written.
        /// </summary>
        [XmlElement(ElementName = "sfyzlnrnj")]
        public string SFYZLNRNJ    {
            get;
            set;
        }
        [XmlElement(ElementName = "sfyzjsbnj")]
        public string SFYZJSBNJ    {
            get;
            set;
        }
        [XmlElement(ElementName = "sfyzgxynj")]
        public string SFYZGXYNJ    {
            get;
            set;
        }
        [XmlElement(ElementName = "sfyztnbnj")]
        public string SFYZTNBNJ    {
            get;
            set;
        }
        [XmlElement(ElementName = "szxy")]
        public string Szxy    {
            get;
            set;
        }
        [XmlElement(ElementName = "xcsfrq")]
        public string Xcsfrq    {
            get;
            set;
        }
        /// <summary>
        /// Bound to the element zrys. Like the other scalars without their own summary, it is
        /// carried through unchanged as text.
        /// </summary>
        [XmlElement(ElementName = "zrys")]
        public string Zrys    {
            get;
            set;
        }
        /// <summary>
        /// 既往史
        /// </summary>
        [XmlArray(ElementName = "jwss"),XmlArrayItem(ElementName = "jws")]
        public List<PreviousHistory> PreviousHis    {
            // Expects a wrapper element jwss holding zero or more jws children, one list entry per
            // child. Each entry's fields are read according to PreviousHistory's own serialization
            // attributes.
            get;
            set;
        }
        /// <summary>
        /// 家族史
        /// </summary>
        [XmlArray(ElementName = "jzss"), XmlArrayItem(ElementName = "jzs")]
        public List<FamilyHistory> FamilyHis    {
            // Same wrapped-list pattern as PreviousHis: the wrapper is jzss and each item is jzs.
            // An item named anything else inside the wrapper is not added to the list.
            get;
            set;
        }
    }
}
