using System;
using System.Globalization;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
    /// <summary>
    /// 电子处方开处方费用明细正常响应
    ///</summary>
    public class YYXX
    {
        /// <summary>
        /// XmlSerializer calls this constructor before filling members, so these defaults survive
        /// for elements that are absent from the XML.
        /// </summary>
        public YYXX()
        {
            // Only these nine strings start as "". Every other string stays null, and
            // XmlSerializer omits null elements but writes empty ones, so these nine always appear
            // on output.
            this.YZLB = "";
            this.CFBSDM = "";
            this.CFBSMC = "";
            this.YZBH = "";
            this.YPYBDM = "";
            this.YYTS = "";
            this.SFPS = "";
            this.ZT = "";
            this.YYLY = "";
        }

        /// <summary>
        /// 处方号
        ///</summary>
        public string CFH { get; set; }

        /// <summary>
        /// 处方明细号
        ///</summary>
        public string CFMXID { get; set; }

        /// <summary>
        /// 药品类别
        ///</summary>
        public string YZLB { get; set; }

        /// <summary>
        /// 处方总金额
        ///</summary>
        public decimal CFZJE { get; set; }

        /// <summary>
        /// 病理代码
        ///</summary>
        public string CFBSDM { get; set; }

        /// <summary>
        /// 病理名称
        ///</summary>
        public string CFBSMC { get; set; }

        /// <summary>
        /// 药物编号
        ///</summary>
        public string YZBH { get; set; }

        /// <summary>
        /// 药品依那代码
        ///</summary>
        public string YPYNDM { get; set; }

        /// <summary>
        /// 药品平台综合代码
        ///</summary>
        public string YPPTZXDM { get; set; }

        /// <summary>
        /// 药品医保代码
        ///</summary>
        public string YPYBDM { get; set; }

        /// <summary>
        /// 药品名称
        ///</summary>
        public string YPMC { get; set; }

        /// <summary>
        /// 药品单价
        ///</summary>
        public decimal YPDJ { get; set; }

        /// <summary>
        /// 药品金额
        ///</summary>
        public decimal YPJE { get; set; }

        /// <summary>
        /// 中药标志
        ///</summary>
        public string ZYBZ { get; set; }

        /// <summary>
        /// 药品类别代码
        ///</summary>
        public string YPLBDM { get; set; }

        /// <summary>
        /// 药品医保标志
        ///</summary>
        public string YPYBBZ { get; set; }

        /// <summary>
        /// 药品类型代码
        ///</summary>
        public string YPLXDM { get; set; }

        /// <summary>
        /// 药品类型名称
        ///</summary>
        public string YPLXMC { get; set; }

        /// <summary>
        /// 药品剂型代码
        ///</summary>
        public string YPJXDM { get; set; }

        /// <summary>
        /// 药品剂型名称
        ///</summary>
        public string YPJXMC { get; set; }

        /// <summary>
        /// 依那药品剂型代码
        ///</summary>
        public string YNYPJXDM { get; set; }

        /// <summary>
        /// 依那药品剂型名称
        ///</summary>
        public string YNYPJXMC { get; set; }

        /// <summary>
        /// 药品规格
        ///</summary>
        public string YPGG { get; set; }

        /// <summary>
        /// 药品使用频率代码
        ///</summary>
        public string YPSYPLDM { get; set; }

        /// <summary>
        /// 药品使用频率名称
        ///</summary>
        public string YPSYPLMC { get; set; }

        /// <summary>
        /// 依那药品使用频率代码
        ///</summary>
        public string YNYPSYPLDM { get; set; }

        /// <summary>
        /// 依那药品使用频率名称
        ///</summary>
        public string YNYPSYPLMC { get; set; }

        /// <summary>
        /// 药品使用次结量
        ///</summary>
        public decimal YPSYCJL { get; set; }

        /// <summary>
        /// 药品使用结量单位
        ///</summary>
        public string YPSYJLDW { get; set; }

        /// <summary>
        /// 药品使用总数量
        ///</summary>
        public decimal YPSYZSL { get; set; }

        /// <summary>
        /// 药品使用数量单位
        ///</summary>
        public string YPSYSLDW { get; set; }

        /// <summary>
        /// 药品使用途径代码
        ///</summary>
        public string YPSYTJDM { get; set; }

        /// <summary>
        /// 药品使用途径名称
        ///</summary>
        public string YPSYTJMC { get; set; }

        /// <summary>
        /// 依那药品使用途径代码
        ///</summary>
        public string YNYPSYTJDM { get; set; }

        /// <summary>
        /// 依那药品使用途径名称
        ///</summary>
        public string YNYPSYTJMC { get; set; }

        /// <summary>
        /// 用药天数
        ///</summary>
        public string YYTS { get; set; }

        /// <summary>
        /// 医嘱执行时间(yyyy-MM-dd HH:mm:ss)
        ///</summary>
        [XmlIgnore]
        public DateTime YZZXSJ { get; set; }

        /// <summary>
        /// The DateTime property is XmlIgnore'd and this string stands in under the same element
        /// name, so the wire format stays fixed at "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        [XmlElement("YZZXSJ")]
        public string YZZXSJString
        {
            // An unset value is written as "0001-01-01 00:00:00". No offset or Kind is kept, so a
            // round trip loses the time zone.
            get
            { return this.YZZXSJ.ToString("yyyy-MM-dd HH:mm:ss"); }
            // The value is parsed with the invariant culture. A null, empty or unreadable value
            // leaves the current value in place instead of failing the whole response.
            set { DateTime parsed; if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)) { this.YZZXSJ = parsed; } }
        }

        /// <summary>
        /// 医嘱开始时间(yyyy-MM-dd HH:mm:ss)
        ///</summary>
        [XmlIgnore]
        public DateTime YZZZSJ { get; set; }

        /// <summary>
        /// The element name must match the XmlIgnore'd DateTime's name, or the property would be
        /// serialised under "YZZZSJString".
        /// </summary>
        [XmlElement("YZZZSJ")]
        public string YZZZSJString
        {
            // The format must mirror what the parser on the other side accepts. The ':' in a
            // custom format follows the current culture's time separator.
            get
            { return this.YZZZSJ.ToString("yyyy-MM-dd HH:mm:ss"); }
            // The same parse rules as YZZXSJ apply: an empty or malformed element leaves the
            // default.
            set { DateTime parsed; if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)) { this.YZZZSJ = parsed; } }
        }

        /// <summary>
        /// 开放时间(yyyy-MM-dd HH:mm:ss)
        ///</summary>
        [XmlIgnore]
        public DateTime KFSJ { get; set; }

        /// <summary>
        /// This follows the same pattern as YZZXSJ, with the string standing in for the DateTime on
        /// the wire.
        /// </summary>
        [XmlElement("KFSJ")]
        public string KFSJString
        {
            get
            { return this.KFSJ.ToString("yyyy-MM-dd HH:mm:ss"); }
            // The same parse rules as YZZXSJ apply here too.
            set { DateTime parsed; if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)) { this.KFSJ = parsed; } }
        }

        /// <summary>
        /// 是否皮试
        ///</summary>
        public string SFPS { get; set; }

        /// <summary>
        /// 状态
        ///</summary>
        public string ZT { get; set; }

        /// <summary>
        /// 预约来源
        ///</summary>
        public string YYLY { get; set; }

        /// <summary>
        /// 是否多张处方
        ///</summary>
        public string SFDQCF { get; set; }

        /// <summary>
        /// 是否续开处方
        ///</summary>
        public string SFXKCF { get; set; }

        /// <summary>
        /// 开放医生工号
        ///</summary>
        public string KFYSGH { get; set; }

        /// <summary>
        /// 开放医生姓名
        ///</summary>
        public string KFYSXM { get; set; }

        /// <summary>
        /// 依那心电科室编码
        ///</summary>
        public string YNXDKSBM { get; set; }

        /// <summary>
        /// 依那心电科室名称
        ///</summary>
        public string YNXDKSMC { get; set; }

        /// <summary>
        /// 心电科室编码
        ///</summary>
        public string XDKSBM { get; set; }

        /// <summary>
        /// 心电科室名称
        ///</summary>
        public string XDKSMC { get; set; }

        /// <summary>
        /// 依那执行科室编码
        ///</summary>
        public string YNZXKSBM { get; set; }

        /// <summary>
        /// 依那执行科室名称
        ///</summary>
        public string YNZXKSMC { get; set; }

        /// <summary>
        /// 执行科室编码
        ///</summary>
        public string ZXKSBM { get; set; }

        /// <summary>
        /// 执行科室名称
        ///</summary>
        public string ZXKSMC { get; set; }

        /// <summary>
        /// 依那发药科室代码
        ///</summary>
        public string YNFYKSDM { get; set; }

        /// <summary>
        /// 依那发药科室名称
        ///</summary>
        public string YNFYKSMC { get; set; }

        /// <summary>
        /// 发药科室代码
        ///</summary>
        public string FYKSDM { get; set; }

        /// <summary>
        /// 发药科室名称
        ///</summary>
        public string FYKSMC { get; set; }
    }
}
