using System;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
    /// <summary>
    /// 医保基本信息
    /// </summary>
    public class JBXX
    {
        /// <summary>
        /// 医保红卡ID
        /// </summary>
        public string HZID { get; set; }

        /// <summary>
        /// 卡类型代码
        /// </summary>
        public string KLXDM { get; set; }

        /// <summary>
        /// _戏D代a
        /// </summary>
        public string YNKLXDM { get; set; }

        /// <summary>
        /// _戏QQ
        /// </summary>
        public string YNKLXMC { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string KH { get; set; }

        /// <summary>
        /// aC型D代a
        /// </summary>
        public string ZJLXDM { get; set; }

        /// <summary>
        /// _Ca型D代a
        /// </summary>
        public string YNZJLXDM { get; set; }

        /// <summary>
        /// _CaQQ
        /// </summary>
        public string YNZJLXMC { get; set; }

        /// <summary>
        /// C件a
        /// </summary>
        public string ZJHM { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string XM { get; set; }

        /// <summary>
        /// 性e代a
        /// </summary>
        public string XBDM { get; set; }

        /// <summary>
        /// _性e代a
        /// </summary>
        public string YNXBDM { get; set; }

        /// <summary>
        /// _性eQQ
        /// </summary>
        public string YNXBMC { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [XmlIgnore]
        public DateTime? CSRQ { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [XmlElement("CSRQ")]
        public string CSRQString 
        {
            // Only this string form is serialized, because the DateTime? property is XmlIgnore'd.
            // The day text sets the wire format, and the serializer never has to handle a nullable
            // value type.
            get
            {
                // A null string makes XmlSerializer leave the CSRQ element out entirely rather
                // than write an empty element. So an unset birth date is absent from the XML.
                if (CSRQ == null)
                    return null;
                else
                    return CSRQ.Value.ToString("yyyy-MM-dd");
            }
            // The time of day does not survive a round trip. A value of 1980-06-15 14:30 is
            // written as "1980-06-15" and read back as 1980-06-15 00:00.
            set
            {
                // A missing or empty CSRQ element both read back as no date. Any other text goes
                // to DateTime.Parse, which follows the current culture and throws FormatException
                // on text it cannot read.
                if (string.IsNullOrEmpty(value))
                    CSRQ = null;
                else
                    CSRQ = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// 居住地址
        /// </summary>
        public string JZDZ { get; set; } = "";

        /// <summary>
        /// 居住地行政谖粎a
        /// </summary>
        public string JZDXZQHDM { get; set; } = "";

        /// <summary>
        /// 居住地村/社代a
        /// </summary>
        public string JZDDZBM { get; set; } = "";

        /// <summary>
        /// 居住地省市代a
        /// </summary>
        public string JZDSSBM { get; set; } = "";

        /// <summary>
        /// 居住地省市QQ
        /// </summary>
        public string JZDSSMC { get; set; } = "";

        /// <summary>
        /// 居住地地市代a
        /// </summary>
        public string JZDDSBM { get; set; } = "";

        /// <summary>
        /// 居住地地市QQ
        /// </summary>
        public string JZDDSMC { get; set; } = "";

        /// <summary>
        /// 居住地县代a
        /// </summary>
        public string JZDQXBM { get; set; } = "";

        /// <summary>
        /// 居住地县QQ
        /// </summary>
        public string JZDQXMC { get; set; } = "";

        /// <summary>
        /// 居住地街道代a
        /// </summary>
        public string JZDJDBM { get; set; } = "";

        /// <summary>
        /// 居住地街道QQ
        /// </summary>
        public string JZDJDMC { get; set; } = "";

        /// <summary>
        /// 居住地村代a
        /// </summary>
        public string JZDCBM { get; set; } = "";

        /// <summary>
        /// 居住地村QQ
        /// </summary>
        public string JZDCMC { get; set; } = "";

        /// <summary>
        /// 居住地门牌号码
        /// </summary>
        public string JZDMPHM { get; set; } = "";

        /// <summary>
        /// 居住地邮政编码
        /// </summary>
        public string JZDYZBM { get; set; } = "";

        /// <summary>
        /// 户籍地址
        /// </summary>
        public string HJDXXDZ { get; set; } = "";

        /// <summary>
        /// 户籍地行政谖粎a
        /// </summary>
        public string HJDXZQHDM { get; set; } = "";

        /// <summary>
        /// 户籍地村/社代a
        /// </summary>
        public string HJDDZBM { get; set; } = "";

        /// <summary>
        /// 户籍地省市代a
        /// </summary>
        public string HJDSSBM { get; set; } = "";

        /// <summary>
        /// 户籍地省市QQ
        /// </summary>
        public string HJDSSMC { get; set; } = "";

        /// <summary>
        /// 户籍地地市代a
        /// </summary>
        public string HJDDSBM { get; set; } = "";

        /// <summary>
        /// 户籍地地市QQ
        /// </summary>
        public string HJDDSMC { get; set; } = "";

        /// <summary>
        /// 户籍地县代a
        /// </summary>
        public string HJDQXBM { get; set; } = "";

        /// <summary>
        /// 户籍地县QQ
        /// </summary>
        public string HJDQXMC { get; set; } = "";

        /// <summary>
        /// 户籍地街道代a
        /// </summary>
        public string HJDJDBM { get; set; } = "";

        /// <summary>
        /// 户籍地街道QQ
        /// </summary>
        public string HJDJDMC { get; set; } = "";

        /// <summary>
        /// 户籍地村代a
        /// </summary>
        public string HJDCBM { get; set; } = "";

        /// <summary>
        /// 户籍地村QQ
        /// </summary>
        public string HJDCMC { get; set; } = "";

        /// <summary>
        /// 户籍地门牌号码
        /// </summary>
        public string HJDMPHM { get; set; } = "";

        /// <summary>
        /// 户籍地邮政编码
        /// </summary>
        public string HJDYZBM { get; set; } = "";

        /// <summary>
        /// 联系电话
        /// </summary>
        public string LXDH { get; set; } = "";

        /// <summary>
        /// 手机号码
        /// </summary>
        public string SJHM { get; set; } = "";

        /// <summary>
        /// 就诊类型代码
        /// </summary>
        public string JZLXDM { get; set; }

        /// <summary>
        /// 就诊日期
        /// </summary>
        [XmlIgnore]
        public DateTime? JZRQ { get; set; }

        /// <summary>
        /// 就诊日期
        /// </summary>
        [XmlElement("JZRQ")]
        public string JZRQString
        {
            // This getter follows the same rule as the birth-date getter: only the day part of
            // JZRQ goes on the wire, as yyyy-MM-dd.
            get
            {
                // A null visit date yields a null string, so the JZRQ element is omitted rather
                // than sent empty.
                if (JZRQ == null)
                    return null;
                else
                    return JZRQ.Value.ToString("yyyy-MM-dd");
            }
            // The parsed visit date keeps only what the text carries, so a time set before
            // serialization comes back as midnight.
            set
            {
                // Empty or absent text clears JZRQ. Unparseable text throws, which aborts
                // deserialization of the whole record.
                if (string.IsNullOrEmpty(value))
                    JZRQ = null;
                else
                    JZRQ = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// _就科室代a
        /// </summary>
        public string YNJZKSDM { get; set; }

        /// <summary>
        /// _就科室QQ
        /// </summary>
        public string YNJZKSMC { get; set; }

        /// <summary>
        /// 就科室代a
        /// </summary>
        public string JZKSDM { get; set; }

        /// <summary>
        /// 就科室QQ
        /// </summary>
        public string JZKSMC { get; set; }

        /// <summary>
        /// 就流水
        /// </summary>
        public string JZLSH { get; set; }

        /// <summary>
        /// 挂序
        /// </summary>
        public string GHXH { get; set; } = "";

        /// <summary>
        /// 挂日期
        /// </summary>
        [XmlIgnore]
        public DateTime? GHRQ { get; set; }

        /// <summary>
        /// 挂日期
        /// </summary>
        [XmlElement("GHRQ")]
        public string GHRQString
        {
            // Only the day part of GHRQ is written, in yyyy-MM-dd form.
            get
            {
                // An unset registration date is left out of the XML, not written as an empty
                // element.
                if (GHRQ == null)
                    return null;
                else
                    return GHRQ.Value.ToString("yyyy-MM-dd");
            }
            // A registration date read from XML always has a midnight time, because only the day
            // is written.
            set
            {
                // Empty text clears GHRQ. Any other text must be parseable by DateTime.Parse under
                // the current culture.
                if (string.IsNullOrEmpty(value))
                    GHRQ = null;
                else
                    GHRQ = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// 院序
        /// </summary>
        public string YYXH { get; set; } = "";

        /// <summary>
        /// 门诊
        /// </summary>
        public string MZH { get; set; } = "";

        /// <summary>
        /// 住院
        /// </summary>
        public string ZYH { get; set; } = "";

        /// <summary>
        /// 案
        /// </summary>
        public string BAH { get; set; } = "";

        /// <summary>
        /// 接感p病人
        /// </summary>
        public string JSDPYBZ { get; set; } = "";

        /// <summary>
        /// 企Ｋ
        /// </summary>
        public string QYBZ { get; set; } = "";

        /// <summary>
        /// 企机a
        /// </summary>
        public string QYJGDM { get; set; } = "";

        /// <summary>
        /// 企机QQ
        /// </summary>
        public string QYJGMC { get; set; } = "";

        /// <summary>
        /// 企魉工a
        /// </summary>
        public string QYYSGH { get; set; } = "";

        /// <summary>
        /// 企魉息
        /// </summary>
        public string QYYSXM { get; set; } = "";

        /// <summary>
        /// 身份C
        /// </summary>
        public string SFZH { get; set; }

        /// <summary>
        /// 企日期
        /// </summary>
        [XmlIgnore]
        public DateTime? QYRQ { get; set; }
        /// <summary>
        /// 企日期
        /// </summary>
        [XmlElement("QYRQ")]
        public string QYRQString
        {
            // Only the day part of QYRQ is written, in yyyy-MM-dd form.
            get
            {
                // A null contract date omits the QYRQ element. This differs from the contract text
                // fields, which default to "" and so are still written as empty elements.
                if (QYRQ == null)
                    return null;
                else
                    return QYRQ.Value.ToString("yyyy-MM-dd");
            }
            // The contract date loses any time of day on a round trip.
            set
            {
                // Empty or absent text leaves QYRQ null. Malformed text throws during
                // deserialization.
                if (string.IsNullOrEmpty(value))
                    QYRQ = null;
                else
                    QYRQ = DateTime.Parse(value);
            }
        }
    }
}
