/*
 * Holds the string keys that pick a group of dictionary data, sorted into regions: a basic block
 * of one- and two-digit keys, the 508 and 551 keys, a block from 1121 to 1425, and two blocks from
 * 10003 for the 物码 and 手麻 systems. It also holds a fixed table of medical-insurance message texts,
 * indexed by the YiBaoList enum declared at the end. Nothing here loads data. Callers pass a key
 * to whatever reads the dictionary and get back that group's rows.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Dynamic;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Every member is static or const, so code reads the keys and the YiBao table through the
    /// class name and never needs an instance.
    /// </summary>
    public class SysDictionary
    {
        /// <summary>
        /// Static, so a single map from a string key to a list of dynamic ExpandoObject rows is
        /// shared by every caller in the process rather than held per instance.
        /// </summary>
        private static Dictionary<string, List<ExpandoObject>> cache = new Dictionary<string, List<ExpandoObject>>();

        #region 系统Key到字典数据

        /// <summary>
        /// Each key is a const string, so its value is copied into calling assemblies at compile
        /// time. After changing a value, rebuild every project that uses it, or old callers keep
        /// the old key. Keys are compared as text, so "1" and "01" are two different keys.
        /// </summary>
        public const string JiXing = "1";

        public const string ProjectType = "2";

        /// <summary>
        /// Key numbers are not contiguous: 3 to 5, 7, 8, 10 and 11 are skipped here. Code cannot
        /// step through a numeric range to reach every key; it has to name each constant.
        /// </summary>
        public const string BingRenType = "6";

        public const string TrueFalse = "9";

        public const string RuKuType = "12";

        public const string Status = "13";

        public const string ChuKuType = "16";

        public const string TiaoJiaType = "18";

        public const string MenZhenType = "21";

        public const string Jzzt = "22";

        public const string OrgType = "27";

        /// <summary>
        /// RuYuanLeiXing "29", RuYuanType "56" and NWB_ADM_TYPE "1402" are three separate keys for
        /// admission-type lists. Each returns its own group, so use the one whose codes the
        /// receiving side expects.
        /// </summary>
        public const string RuYuanLeiXing = "29";

        public const string PiaoJuLeiXing = "31";

        public const string HowUseMedicine = "33";

        public const string TestSpecimen = "37";

        public const string InspectionPart = "38";

        public const string MzZyTsyf = "39";

        public const string Fkfs = "47";

        public const string RegisterType = "48";

        /// <summary>
        /// EthnicGroup "50" and Woman_Child_Nationality "1405", the latter documented as 民族, are
        /// different keys. Swapping them returns another list even though both describe ethnicity.
        /// </summary>
        public const string EthnicGroup = "50";
        /// <summary>
        /// Nationality "51" sits next to EthnicGroup "50". A one-digit slip between them still
        /// returns data, only from the wrong list, so it raises no error.
        /// </summary>
        public const string Nationality = "51";

        public const string Participant = "52";

        public const string Zjlx = "53";

        /// <summary>
        /// Occupation "54" and ZhiYe "1123" are two distinct occupation keys. SysConstant.ZhiYe is
        /// yet another value, "ZHIYE". Both classes share this namespace, so qualify the class name
        /// to be sure which value is used.
        /// </summary>
        public const string Occupation = "54";

        public const string MaritalStatus = "55";

        public const string RuYuanType = "56";

        public const string RH = "57";

        public const string BloodGroup = "58";

        public const string ZhenDuanType = "60";

        public const string ZhiLiaoResultType = "61";

        public const string HealingLevel = "62";

        /// <summary>
        /// IncisionLevel "63" and Incision_Leve "10022", in the 手麻 block, name the same idea under
        /// two keys. They select different groups.
        /// </summary>
        public const string IncisionLevel = "63";

        public const string AnesthesiaType = "64";

        /// <summary>
        /// PayType "66" and Fkfs "47" are separate keys. SysConstant.PayTypeDatas is a route
        /// string, not a dictionary key.
        /// </summary>
        public const string PayType = "66";

        public const string CheckType = "68";

        public const string DocQuality = "70";

        public const string LeaveHospitalType = "71";

        public const string RHBooldType = "73";

        public const string RuYuanBingQing = "74";

        public const string SurgeryLevel = "75";

        public const string ZhiLiaoType = "76";

        public const string HuLiLevel = "83";

        public const string Diet = "84";

        public const string Senses = "85";

        public const string SkinStatus = "87";

        public const string DaoGuanHuLi = "88";

        public const string BasicNursing = "90";

        /// <summary>
        /// TiWei "98" closes the basic block. The next keys jump to 508 and 551, then to the 1121
        /// block, so a new key should avoid every number already used here.
        /// </summary>
        public const string TiWei = "98";

        /// <summary>
        /// 年龄单位字典Key
        /// </summary>
        public const string AgeUnit = "508";

        /// <summary>
        /// 输液速度
        /// </summary>
        public const string DropSpeed = "551";

        /// <summary>
        /// 性别
        /// </summary>
        public const string Sex = "1121";

        /// <summary>
        /// 职业
        /// </summary>
        public const string ZhiYe = "1123";

        /// <summary>
        /// 药品来源
        /// </summary>
        public const string YaoPinComeFrom = "1353";

        /// <summary>
        /// 机构级别字典Key
        /// </summary>
        public const string OrganizationLevel = "1354";

        /// <summary>
        /// 医疗健康服务信息平台机构证书类型
        /// </summary>
        public const string HealthPlatform = "1355";

        /// <summary>
        /// 医疗机构版本上级机构级别
        /// </summary>
        public const string ParentOrgLevel = "1356";

        /// <summary>
        /// 远程会诊类型
        /// </summary>
        public const string RemoteConsultation = "1357";

        /// <summary>
        /// 为了医医嘱类型
        /// </summary>
        public const string DoctAdviceType = "1358";

        /// <summary>
        /// 康生素
        /// </summary>
        public const string KangShengSu = "1359";

        /// <summary>
        /// 度麻
        /// </summary>
        public const string DuMa = "1360";

        /// <summary>
        /// 金剑
        /// </summary>
        public const string JinSheng = "1361";

        /// <summary>
        /// 医保参保类型字典Key
        /// </summary>
        public const string HI_PAYMTD = "1400";

        /// <summary>
        /// 医保病种资料-用药限定使用字典Key
        /// </summary>
        public const string IPT_MED_TYPE = "1401";

        /// <summary>
        /// 入院类型
        /// </summary>
        public const string NWB_ADM_TYPE = "1402";

        /// <summary>
        /// 血液种类
        /// </summary>
        public const string BLD_CAT = "1403";

        /// <summary>
        /// 医保机构医院等级
        /// </summary>
        public const string YB_ORG_LEVEL = "1404";

        /// <summary>
        /// 民族
        /// </summary>
        public const string Woman_Child_Nationality = "1405";

        /// <summary>
        /// 风险等级
        /// </summary>
        public const string Woman_Child_RiskLevel = "1406";

        /// <summary>
        /// 分娩场所类型
        /// </summary>
        public const string Woman_Child_DeliveryPlaceType = "1407";

        /// <summary>
        /// 分娩方式
        /// </summary>
        public const string Woman_Child_DeliveryMode = "1408";

        /// <summary>
        /// 分娩结局
        /// </summary>
        public const string Woman_Child_BirthResult = "1409";

        /// <summary>
        /// 人员类型字典Key
        /// </summary>
        public const string SP_PSN_TYPE = "1410";

        /// <summary>
        /// 健康状态字典Key
        /// </summary>
        public const string Health_Status = "1411";

        /// <summary>
        /// 是或否
        /// </summary>
        public const string EmptyOrNot = "1412";

        /// <summary>
        /// 伤情类型
        /// </summary>
        public const string INJURED_TYPE = "1413";

        /// <summary>
        /// 伤情程度
        /// </summary>
        public const string INJURED_LEVEL = "1414";

        /// <summary>
        /// 创伤情况
        /// </summary>
        public const string WOUND_STATUS= "1415";

        /// <summary>
        /// 有无疯犬病兽医
        /// </summary>
        public const string ANIMAL = "1416";

        /// <summary>
        /// 有无疫苗接种史
        /// </summary>
        public const string WOUND_ATTENDED = "1417";

        /// <summary>
        /// 手术类型
        /// </summary>
        public const string SurgeryType = "1418";

        /// <summary>
        /// 手术危险级别
        /// </summary>
        public const string SurgeryDangerLevel= "1419";

        /// <summary>
        /// 医保参数名称设置
        /// </summary>
        public const string YbParamterNameSetting = "1420";

        /// <summary>
        /// 分娩地点
        /// </summary>
        public const string Woman_Child_DeliveryAddr = "1421";

        /// <summary>
        /// HBsAg
        /// </summary>
        public const string Woman_Child_HBsAg = "1422";

        /// <summary>
        /// HIV
        /// </summary>
        public const string Woman_Child_HIV = "1423";

        /// <summary>
        /// TP
        /// </summary>
        public const string Woman_Child_TP = "1424";

        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public const string Woman_Child_DeliveryCode = "1425";

        #endregion 系统Key到字典数据

        #region 物码系统相关字典

        /// <summary>
        /// 不规范处方
        /// </summary>
        public const string Non_Standard_Prescription = "10003";

        /// <summary>
        /// 不适宜用药
        /// </summary>
        public const string Unsuitable_Drug_Use = "10004";

        /// <summary>
        /// 过度医疗
        /// </summary>
        public const string Excessive_Prescription = "10005";

        /// <summary>
        /// 身份证编码长度
        /// </summary>
        public const string Identy_Code_Length = "10006";

        /// <summary>
        /// 进货方式
        /// </summary>
        public const string In_Way = "10007";

        /// <summary>
        /// 核对状态
        /// </summary>
        public const string Audit_Status = "10008";

        /// <summary>
        /// 健康指导类型
        /// </summary>
        public const string Health_Guide = "10010";

        /// <summary>
        /// 开具方式
        /// </summary>
        public const string Invoice_Type = "10011";

        #endregion 物码系统相关字典

        #region 手麻系统相关字典

        /// <summary>
        /// 手术时间类型
        /// </summary>
        public const string Surgery_Date_Type = "10020";

        /// <summary>
        /// 切口等级
        /// </summary>
        public const string Incision_Leve = "10022";

        /// <summary>
        /// 输血方式
        /// </summary>
        public const string Transfusion_Type = "10023";

        /// <summary>
        /// 是否传染病
        /// </summary>
        public const string Infectious_Disease = "10024";

        /// <summary>
        /// 在院手术方式
        /// </summary>
        public const string How_Surgery = "10025";

        #endregion 手麻系统相关字典

        /// <summary>
        /// 医保提示文本
        /// </summary>
        public static readonly Dictionary<YiBaoList, string> YiBao = new Dictionary<YiBaoList, string>
        {
            { YiBaoList.YBParameterErrorLeiBieI, "参数错误：" },
            { YiBaoList.YBParameterErrorICDEncode, "编码不能为空" },
            { YiBaoList.YBParameterErrorType, "未知的校验类型：" },
            { YiBaoList.YBStringSenIntT, "设置上下文数据：" },
            { YiBaoList.YBContextKey, "键" },
            { YiBaoList.YBUndefined, "未定义" },
        };
    }

    /// <summary>
    /// 医保提示文本的键
    /// </summary>
    public enum YiBaoList
    {
        /// <summary>
        /// The members get implicit values 0 to 5 in declaration order. Inserting a member anywhere
        /// but the end renumbers the ones after it for any caller that stores the number.
        /// </summary>
        YBParameterErrorLeiBieI,
        YBParameterErrorICDEncode,
        YBParameterErrorType,
        YBStringSenIntT,
        YBContextKey,
        /// <summary>
        /// SysDictionary.YiBao has an entry for each of the six members, so indexing it with any
        /// declared member succeeds. A number cast from outside 0 to 5 throws KeyNotFoundException.
        /// </summary>
        YBUndefined,
    }
}
