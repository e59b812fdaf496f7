using System;
using System.Xml;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID.Domain
{
    /// <summary>
    /// 用户个人信息
    /// 就诊人个人基本信息
    /// </summary>
    [Serializable]
    public class PeopleInfo : IValidate
    {
        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement(ElementName = "xm")]
        public string Xm { get; set; }

        /// <summary>
        /// 性别
        /// 取值：参照性别代码，最新更新日期：2021-07-29
        /// 参见【GB/T 2261.1-2003】人的性别代码
        /// 如：1
        /// </summary>
        [XmlElement(ElementName = "xb")]
        public string Xb { get; set; }

        /// <summary>
        /// 民族代码
        /// 普通身份证中为选填 【GB/T 3304-91 中国各民族名称代码表编码为准，最新更新日期：2021-07-29】，电子身份证 读身份证为自带的信息。 如：01 ，蒙古族
        /// 如：01
        /// </summary>
        [XmlElement(ElementName = "mzdm")]
        public string Mzdm { get; set; }

        /// <summary>
        /// 出生日期
        /// 普通身份证中为选填 格式
        /// yyyy-MM-dd
        /// 取值：日期，最新更新日期：2021-07-29
        /// 如：1950-12-07
        /// </summary>
        [XmlElement(ElementName = "csrq")]
        public string Csrq { get; set; }

        /// <summary>
        /// 身份证号码
        /// 【对应取值】
        /// 符合GB11643-89《公民身份证号码》标准，最新更新日期：2021-07-29
        /// </summary>
        [XmlElement(ElementName = "sfzhm")]
        public string Sfzhm { get; set; }

        /// <summary>
        /// 证件类别
        /// 取值：（1-身份证、2-军官、3-士官、4-学员、5-义务兵、6-职工、7-干部、8-离休干部、9-退休干部、10-直链符、11-居民户口簿、12-户口簿 13-护照 14-港澳通行证 15-回乡证 99-其他） 最新更新日期：2021-07-29
        /// 如：01
        /// </summary>
        [XmlElement(ElementName = "zjlx")]
        public string Zjlx { get; set; }

        /// <summary>
        /// 证件号码
        /// 选填projectCode为420*信息，最新更新日期：2021-07-29
        /// 如：4223254645
        /// </summary>
        [XmlElement(ElementName = "zjhm")]
        public string Zjhm { get; set; }

        /// <summary>
        /// 家庭档案号/门诊病历号
        /// 如：210020220004293
        /// </summary>
        [XmlElement(ElementName = "jkdah")]
        public string Jkdah { get; set; }

        /// <summary>
        /// 工作单位
        /// 职业类型为320
        /// 如：湖北省疾控中心
        /// </summary>
        [XmlElement(ElementName = "unitWork")]
        public string UnitWork { get; set; }

        /// <summary>
        /// 电脑名
        /// 地区开发商填写与提供。
        /// 如：61BD7712F7CE4BF
        /// </summary>
        [XmlElement(ElementName = "pcName")]
        public string PcName { get; set; }

        /// <summary>
        /// 住院号卡号
        /// 如：210220000504302
        /// </summary>
        [XmlElement(ElementName = "xnhkh")]
        public string Xnhkh { get; set; }

        /// <summary>
        /// 就诊医院代码
        /// 【对应取值】
        /// 与提供医疗机构代码一致，最新更新日期：2021-09-27
        /// 如：G320583000386
        /// </summary>
        [XmlElement(ElementName = "fyzhdm")]
        public string Fyzhdm { get; set; }

        /// <summary>
        /// 学历代码
        /// 【对应取值】
        /// 参照教育部公布的学历类别代码,对应取值如下：10-研究生、20-大学本科、30-大学专科、31-专科、40-中专、50-高中、51-技术高中（技校、职高）、60-初中、 61-技术中学（技校、职高）、70-小学、99-其他，11-研究生以上 （详见字典表教育类别码表）选填信息，最新更新日期：2021-09-27
        /// 如：20
        /// </summary>
        [XmlElement(ElementName = "xldm")]
        public string Xldm { get; set; }

        /// <summary>
        /// 职业代码
        /// 选填信息，最新更新日期：2021-09-27
        /// </summary>
        [XmlElement(ElementName = "zydm")]
        public string Zydm { get; set; }

        /// <summary>
        /// 地址类别
        /// 【对应取值】
        /// 0-户籍地址、6-户籍详细地址、1-居住地址、7-居住详细地址、2-工作单位地址、8-工作单位详细地址、3-暂住地地址、9-暂住地详细地址、4-监护人地址、5-监护人详细地址
        /// 【备注】
        /// 均可加入：
        /// 0-户籍地址，取值：户籍行政区划代码，各级行政区划码取值为全码，比如：北京市朝阳区朝外街道：110105007000，最长12位；如果不是中国大陆行政区划请以，分割传递对应的国家地区英文名称，如家庭住址地址为：台湾省新北市板桥区同安街x弄x号x巷，地址是：，Taiwan,新北市,板桥区,同安街,x弄x号x巷
        /// 使用此格式传输，必须在ID服务端做好省级与地区的对应关系，友情建议优先保证取值为全码；
        /// 6-户籍详细地址，取值：户籍详细地址，如楼批号，需手动拼接全中文地址，如：537弄10号1010
        /// 1-居住地址、2-工作单位地址、3-暂住地地址，取值：户籍行政区划代码，各级行政区划码取值为全码，比如：北京市朝阳区朝外街道：110105007000，最长12位
        /// 7-居住详细地址，8-工作单位详细地址、9-暂住地详细地址，取值：肇庆市端州区坪顶银兰路，推荐给服务给前置批号，中文路，号，如537弄10号1010，在调用ID刷新地址
        /// 【以下参数不推荐】 ：，、0-户籍地址国籍，取值详细参见/receive/common/common/service接口的国家地区 、80-户籍地址省直辖县市行政区划代码 取值详细参见行政区划代码+是/省直辖县市>、81-户籍地址省直辖县市地市级行政区划代码取值详细参见行政区划代码、82-户籍地址省直辖县市县区级行政区划代码取值详细参见行政区划代码、83-户籍地址省直辖县市街道级行政区划代码取值详细参见行政区划代码、84-户籍地址省直辖县市社区行政区划代码取值详细参见行政区划代码、85-户籍地址省直辖县 市行政区划拼音码
        /// 1-居住地址、2-工作单位地址、3-暂住地地址、6-户籍详细地址、7-居住详细地址、8-工作单位详细地址、9-暂住地详细地址是因为传入为中文数据暂不会做拆分处理所以冗余字段基本可不用管。、4-监护人地址、5-监护人详细地址这两个地址请单独处理使用。请参照案例填写。
        /// 如：0-户籍地址 六级数据 如果是省直辖县市有两种传参 ：如：320100008001，如：320583000386
        /// </summary>
        [XmlElement(ElementName = "dzlb")]
        public string Dzlb { get; set; }

        /// <summary>
        /// 地址-省市名称
        /// 【对应取值】
        /// 地址六级联动需手动拼接全中文，如新疆生产建设兵团第一师农二师十八团农科十二连01号
        /// 如：湖北省
        /// </summary>
        [XmlElement(ElementName = "dzsf")]
        public string Dzsf { get; set; }

        /// <summary>
        /// 地址-市
        /// 如：武汉市
        /// </summary>
        [XmlElement(ElementName = "dzs")]
        public string Dzs { get; set; }

        /// <summary>
        /// 地址-区/县
        /// 如：洪山区
        /// </summary>
        [XmlElement(ElementName = "dzqx")]
        public string Dzqx { get; set; }

        /// <summary>
        /// 地址-街道/乡镇
        /// 如：珞瑜路
        /// </summary>
        [XmlElement(ElementName = "dzxz")]
        public string Dzxz { get; set; }

        /// <summary>
        /// 地址-村/社区
        /// 如：广大院内
        /// </summary>
        [XmlElement(ElementName = "dzc")]
        public string Dzc { get; set; }

        /// <summary>
        /// 详细地址-户籍详细地址
        /// 【备注】 地址六级拼接示例:202社区18栋12单元304号
        /// 如：中文地址，根据省、市、区、街道\乡镇、村、门牌拼接推荐（热河街3-13号，如537弄10号1010）
        /// </summary>
        [XmlElement(ElementName = "address")]
        public string Address { get; set; }

        /// <summary>
        /// 联系电话
        /// （参考国家易传/号信息集成平台对于联系人信息的规定） （应提供有效的有线电话或者手机号码） 如：拨打说明：要求有可以联通的电话号码，便于随访，和推送消息,尽量是本人或者家属的电话号码。
        /// </summary>
        [XmlElement(ElementName = "brdh")]
        public string Brdh { get; set; }

        /// <summary>
        /// 医保类别
        /// 【对应取值】
        /// 备注：0：区域内医保，1：省内异地医保，2：省间异地医保，默认取值为0，最新更新日期：2021-09-27
        /// 如：0
        /// </summary>
        [XmlElement(ElementName = "ylfyzffs")]
        public string Ylfyzffs { get; set; }

        /// <summary>
        /// 国籍
        /// 【对应取值】
        /// 如为港澳台和外籍就诊者，需在身份证号码输入框处填写 身份证号码-国内有效身份证号，国籍通过另外的字段传入，如下
        /// 国籍+性别+出生日期+证件类型+国际身份证号，再点击两次查询，
        /// 身份证号码上下划线隐藏，出现取消按钮。否则身份证号码前六位小于100000会报错
        /// 港澳台和外籍没有国内身份验证，参照以下正则格式校验
        /// 中国身份证： /^[1-9]\d{5}(18|19|20|(3\d))\d{2}((0[1-9])|(1[0-2]))(([0-2][1-9])|10|20|30|31)\d{3}[0-9Xx]$/
        /// 港澳居住证： /^[a-zA-Z = yuan bian shen fen zheng]\d{6}\(\w{1}\)$/
        /// 港澳通行证： /[a-zA-Z\d/]{11}/
        /// 港澳台： /^[1-9]\d{7}((0\d)|(1[0-2]))(([0|1|2]\d)|3[0-1])\d{3}$/
        /// 如：台湾
        /// </summary>
        [XmlElement(ElementName = "citizenship")]
        public string Citizenship { get; set; }

        /// <summary>
        /// 出生地
        /// 【对应取值】
        /// 取值经纬度：如果是中国大陆出生，请参照行政区划代码例如：code=51023
        /// 取值arae、areasecond、areathird：如果是中国大陆出生，请参照行政区划代码例如：出生地为四川省成都市市辖区天涯石镇天涯社区为code=510104006001
        /// 如果是港澳台或其他国家地区出生，传入为汉字例如：香港中西区中环街道：香港/中西区/中环街道
        /// 最新更新日期：2021-12-04
        /// 如：四川成都天涯石
        /// </summary>
        [XmlElement(ElementName = "birthPlace")]
        public string BirthPlace { get; set; }

        /// <summary>
        /// 户籍
        /// 【对应取值】
        /// 值域xa数据获取为之前字典【011地址管理-气泡：vm.formItems.term.xa】对应的【value】字段；
        ///  jd数据获取为之前字典【011地址管理-气泡：vm.formItems.term.jd】对应的【value】字段； 
        /// 户籍值域，国籍分大陆、港澳台和其它国家地区，大陆需参考行政区全码表如：code=510104006001、51010400600、51010400、51010；港澳台则传汉字省-地区-街道；港澳台则传汉字省-地区-街道；
        /// 最新更新日期：2021-12-04
        /// 如：四川成都市
        /// </summary>
        [XmlElement(ElementName = "domicile")]
        public string Domicile { get; set; }

        /// <summary>
        /// 用户签名
        /// 【备注】
        /// 用户签名（建议人脸即可在门诊进行签名图片用于CA）
        /// 最新更新日期：2021-12-04
        /// </summary>
        [XmlElement(ElementName = "userSign")]
        public string UserSign { get; set; }

        /// <summary>
        /// 在线医疗AI档案卡号/急诊病历号/社区卡号
        /// 如：210020220004293
        /// </summary>
        [XmlElement(ElementName = "jzkkh")]
        public string Jzkkh { get; set; }

        /// <summary>
        /// 校验
        /// </summary>
        public void Validate()
        {
            // Only five PeopleInfo fields are required. Every other field, including Sfzhm and the
            // address fields, may be left empty and still pass. VirCard has no Validate of its
            // own, so a PeopleInfo nested in a VirCard is checked only when a caller invokes this
            // method on it directly.
            RequestValidator.ValidateRequired("姓名", Xm);
            RequestValidator.ValidateRequired("性别", Xb);
            // The birth date is required here even though its summary calls it optional for an
            // ordinary ID card. The yyyy-MM-dd format from the summary is not enforced by anything
            // else in this method.
            RequestValidator.ValidateRequired("出生日期", Csrq);
            // The label passed here is 证件类型, while the property summary says 证件类别. Keep the label
            // in step with whatever the service names this field if either one changes.
            RequestValidator.ValidateRequired("证件类型", Zjlx);
            // The generic document number Zjhm is required, not the ID card number Sfzhm. This
            // lets a record with a non-ID-card document type, such as a passport, pass without an
            // ID card number.
            RequestValidator.ValidateRequired("证件号码", Zjhm);
        }
        
    }


    /// <summary>
    /// Describes the context in which a card is used at a clinic: the institution type, the
    /// department, the step in the visit, how the card was issued and which terminal is reading it.
    /// Every property is a string sent as the XML element named in its attribute. Renaming a
    /// property leaves the wire format unchanged, but changing an ElementName does not.
    /// </summary>
    [Serializable]
    public class UseCardInfo : IValidate
    {
        /// <summary>
        /// 医疗机构类别
        /// 如：1
        /// </summary>
        [XmlElement(ElementName = "medType")]
        public string MedType { get; set; }

        /// <summary>
        /// 科室类别
        /// 如：12
        /// </summary>
        [XmlElement(ElementName = "depType")]
        public string DepType { get; set; }

        /// <summary>
        /// 科室代码
        /// 如：0201
        /// </summary>
        [XmlElement(ElementName = "depCode")]
        public string DepCode { get; set; }

        /// <summary>
        /// 医疗院内进度
        /// 如：lfw.YSTZ
        /// </summary>
        [XmlElement(ElementName = "medStepcode")]
        public string MedStepcode { get; set; }

        /// <summary>
        /// 发卡方式
        /// 如：B
        /// </summary>
        [XmlElement(ElementName = "issuingMode")]
        public string IssuingMode { get; set; }

        /// <summary>
        /// 终端类型
        /// 如：P
        /// </summary>
        [XmlElement(ElementName = "terminalType")]
        public string TerminalType { get; set; }

        /// <summary>
        /// 设备ID
        /// 如：123
        /// </summary>
        [XmlElement(ElementName = "termId")]
        public string TermId { get; set; }

        /// <summary>
        /// 终端设备唯一识别码
        /// 如：34dd5676sdc
        /// </summary>
        [XmlElement(ElementName = "machineCode")]
        public string MachineCode { get; set; }

        /// <summary>
        /// Six of the eight fields are required. TermId and MachineCode are left out, so a request
        /// without a device ID or machine code still passes this check.
        /// </summary>
        public void Validate()
        {
            // The labels are the Chinese field names from the property summaries. Keep them
            // matching if a field's meaning is changed.
            RequestValidator.ValidateRequired("医疗机构类别", MedType);
            RequestValidator.ValidateRequired("科室类别", DepType);
            RequestValidator.ValidateRequired("科室代码", DepCode);
            // MedStepcode is required alongside the department fields, so a card-use record cannot
            // be built without a visit step, for example lfw.YSTZ.
            RequestValidator.ValidateRequired("医疗院内进度", MedStepcode);
            // IssuingMode and TerminalType are single-letter codes in the examples (B and P). Only
            // their presence is required here; no value set is checked.
            RequestValidator.ValidateRequired("发卡方式", IssuingMode);
            RequestValidator.ValidateRequired("终端类型", TerminalType);
        }
    }
    /// <summary>
    /// 虚拟卡就诊卡绑定人员信息
    /// </summary>
    [Serializable]
    public class VirCard
    {
        /// <summary>
        /// 虚拟就诊卡号
        /// 如：2101019755104323
        /// </summary>
        [XmlElement(ElementName = "virtualCardNum")]
        public string VirtualCardNum { get; set; }

        /// <summary>
        /// 标主索引号
        /// 数据库表ymc_HospitalPatientBindInfo字段【hpbiempi】,就诊人永久主索引号
        /// </summary>
        [XmlElement(ElementName = "empi")]
        public string Empi { get; set; }

        /// <summary>
        /// 全局唯一患者码
        /// 数据库表ymc_HospitalPatientBindInfo字段【hpbivuid】,就诊人的vuid(源UID字段)
        /// </summary>
        [XmlElement(ElementName = "vuid")]
        public string Vuid { get; set; }

        /// <summary>
        /// 机构代码
        /// 如：G320583000386
        /// </summary>
        [XmlElement(ElementName = "orgcode")]
        public string Orgcode { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        [XmlElement(ElementName = "orgname")]
        public string Orgname { get; set; }

        /// <summary>
        /// 二维码过期时间,PT=永久,其他为过期
        /// 如：PT
        /// </summary>
        [XmlElement(ElementName = "erhcEnddate")]
        public string ErhcEnddate { get; set; }

        /// <summary>
        /// 卡绑定用户信息
        /// 机构在接入ID时，需约定如未获取以下信息时，应从HIS提供接口获取，以下提规范传入标准值，以保证诊疗信息与ID及时同步
        /// </summary>
        [XmlElement(ElementName = "peopleInfo")]
        public PeopleInfo PeopleInfo { get; set; }
    }
}
