/*
 * Holds the code-to-label tables for the Liaoning insurance plug in two static read-only fields,
 * which the static constructor fills once before the type is first used. CallErrors maps an
 * integer call result to a message. DICT maps a table name to an inner map, and that inner map
 * turns a code string into its Chinese label. A caller picks the table by name and then the label
 * by code, for example DICT["gend"]["2"] gives 女. No other shown code assigns these fields, so
 * their content is fixed at type initialization, although the maps themselves can still be
 * changed.
 */
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinDict
    {
        /// <summary>
        /// Call-result messages keyed by integer code. It has exactly one entry, -1. For any other
        /// code the indexer throws KeyNotFoundException and TryGetValue returns false, so a caller
        /// that reports errors from this table needs its own fallback. readonly only stops the
        /// field from being reassigned. Add or Remove on the map itself still changes it for every
        /// user in the process.
        /// </summary>
        public static readonly Dictionary<int, string> CallErrors;

        /// <summary>
        /// A two-level lookup: table name, then code, then label. Both levels use the default
        /// ordinal, case-sensitive string comparer, so DICT["MED_TYPE"]["11"] yields 普通门诊, while
        /// DICT["med_type"] is not a key and the indexer throws. Codes are strings, so leading
        /// zeros matter. In hosp_lv, "01" is 三级特等, but "1" is not a key there. In MED_TYPE, "1" and
        /// "11" are separate entries. The inner maps are as mutable as the outer one.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> DICT;

        /// <summary>
        /// The national insurance code lists the card dialog (HuaXinReadCardFgmVM.Init) and the
        /// outside-hospital filing form (EditHuaXinYWSHBeiAnFgmVM) read. MED_TYPE also holds the
        /// card dialog's own defaults "1" (outpatient) and "2" (inpatient).
        /// </summary>
        static HuaXinDict()
        {
            // -1: the centre could not be reached (HuaXinYbPlug.CallService lets it pass for 9001-9004)
            CallErrors = new Dictionary<int, string>
            {
                {-1, "网络异常，无法连接医保中心"},
            };

            // 就诊凭证类型
            Dictionary<string, string> mdtrtCertType = new Dictionary<string, string>
            {
                {"01", "医保电子凭证"},
                {"02", "居民身份证"},
                {"03", "社会保障卡"},
            };
            // 人员证件类型
            Dictionary<string, string> psnCertType = new Dictionary<string, string>
            {
                {"01", "居民身份证（户口簿）"},
                {"02", "中国人民解放军军官证"},
                {"03", "中国人民武装警察警官证"},
                {"04", "香港特区护照/港澳居民来往内地通行证"},
                {"05", "澳门特区护照/港澳居民来往内地通行证"},
                {"06", "台湾居民来往大陆通行证"},
                {"07", "外国人永久居留证"},
                {"08", "外国人护照"},
                {"09", "残疾人证"},
                {"10", "军烈属证明"},
                {"11", "外国人就业证"},
                {"12", "外国专家证"},
                {"13", "外国人常驻记者证"},
                {"14", "台港澳人员就业证"},
                {"15", "回国（来华）定居专家证"},
                {"16", "中国护照"},
                {"17", "港澳台居民居住证"},
                {"90", "社会保障卡"},
                {"99", "其他身份证件"},
            };
            // 执业人员分类
            Dictionary<string, string> pracPsnType = new Dictionary<string, string>
            {
                {"1", "医师"},
                {"2", "护士"},
                {"3", "药师"},
                {"4", "医技人员"},
            };
            // 医疗类别
            Dictionary<string, string> medType = new Dictionary<string, string>
            {
                {"1", "门诊"},
                {"2", "住院"},
                {"11", "普通门诊"},
                {"12", "门诊挂号"},
                {"13", "急诊"},
                {"14", "门诊慢特病"},
                {"21", "普通住院"},
                {"22", "外伤住院"},
                {"23", "转外诊治住院"},
                {"24", "急诊转住院"},
                {"41", "定点药店购药"},
                {"51", "生育门诊"},
                {"52", "生育住院"},
                {"53", "计划生育手术费"},
            };
            // 业务申请类型
            Dictionary<string, string> bizAppyType = new Dictionary<string, string>
            {
                {"01", "门诊慢特病备案"},
                {"02", "转院备案"},
                {"03", "人员定点备案"},
            };
            // 修改密码：密码验证类型（送作 isvalidphone）
            Dictionary<string, string> optType = new Dictionary<string, string>
            {
                {"01", "验证手机"},
                {"02", "不验证手机"},
            };
            // 申报来源
            Dictionary<string, string> dclaSouc = new Dictionary<string, string>
            {
                {"1", "定点医药机构"},
                {"2", "医保经办机构"},
            };
            // 险种类型
            Dictionary<string, string> insutype = new Dictionary<string, string>
            {
                {"310", "职工基本医疗保险"},
                {"320", "公务员医疗补助"},
                {"330", "大额医疗费用补助"},
                {"340", "离休人员医疗保障"},
                {"390", "城乡居民基本医疗保险"},
                {"392", "城乡居民大病医疗保险"},
                {"510", "生育保险"},
            };
            // 性别
            Dictionary<string, string> gend = new Dictionary<string, string>
            {
                {"0", "未知的性别"},
                {"1", "男"},
                {"2", "女"},
                {"9", "未说明的性别"},
            };
            // 民族
            Dictionary<string, string> naty = new Dictionary<string, string>
            {
                {"01", "汉族"},
                {"02", "蒙古族"},
                {"03", "回族"},
                {"04", "藏族"},
                {"05", "维吾尔族"},
                {"06", "苗族"},
                {"07", "彝族"},
                {"08", "壮族"},
                {"09", "布依族"},
                {"10", "朝鲜族"},
                {"11", "满族"},
                {"12", "侗族"},
                {"13", "瑶族"},
                {"14", "白族"},
                {"15", "土家族"},
                {"16", "哈尼族"},
                {"17", "哈萨克族"},
                {"18", "傣族"},
                {"19", "黎族"},
                {"20", "傈僳族"},
                {"21", "佤族"},
                {"22", "畲族"},
                {"23", "高山族"},
                {"24", "拉祜族"},
                {"25", "水族"},
                {"26", "东乡族"},
                {"27", "纳西族"},
                {"28", "景颇族"},
                {"29", "柯尔克孜族"},
                {"30", "土族"},
                {"31", "达斡尔族"},
                {"32", "仫佬族"},
                {"33", "羌族"},
                {"34", "布朗族"},
                {"35", "撒拉族"},
                {"36", "毛南族"},
                {"37", "仡佬族"},
                {"38", "锡伯族"},
                {"39", "阿昌族"},
                {"40", "普米族"},
                {"41", "塔吉克族"},
                {"42", "怒族"},
                {"43", "乌孜别克族"},
                {"44", "俄罗斯族"},
                {"45", "鄂温克族"},
                {"46", "德昂族"},
                {"47", "保安族"},
                {"48", "裕固族"},
                {"49", "京族"},
                {"50", "塔塔尔族"},
                {"51", "独龙族"},
                {"52", "鄂伦春族"},
                {"53", "赫哲族"},
                {"54", "门巴族"},
                {"55", "珞巴族"},
                {"56", "基诺族"},
                {"97", "其他"},
                {"98", "外国血统中国籍人士"},
            };
            // 医院等级
            Dictionary<string, string> hospLv = new Dictionary<string, string>
            {
                {"01", "三级特等"},
                {"02", "三级甲等"},
                {"03", "三级乙等"},
                {"04", "三级丙等"},
                {"05", "二级甲等"},
                {"06", "二级乙等"},
                {"07", "二级丙等"},
                {"08", "一级甲等"},
                {"09", "一级乙等"},
                {"10", "一级丙等"},
                {"11", "无等级"},
            };
            // 审核支付标志
            Dictionary<string, string> chkPayFlag = new Dictionary<string, string>
            {
                {"0", "否"},
                {"1", "是"},
            };
            // 代办人关系
            Dictionary<string, string> agnterRlts = new Dictionary<string, string>
            {
                {"01", "本人"},
                {"10", "配偶"},
                {"20", "子"},
                {"30", "女"},
                {"50", "父母"},
                {"70", "兄弟姐妹"},
                {"99", "其他"},
            };
            // 有效标志
            Dictionary<string, string> valiFlag = new Dictionary<string, string>
            {
                {"0", "无效"},
                {"1", "有效"},
            };
            // 基金支付类型
            Dictionary<string, string> fundPayType = new Dictionary<string, string>
            {
                {"310100", "职工基本医疗保险统筹基金"},
                {"310200", "职工基本医疗保险个人账户基金"},
                {"320100", "公务员医疗补助资金"},
                {"330100", "职工大额医疗费用补助基金"},
                {"340100", "离休人员医疗保障基金"},
                {"390100", "城乡居民基本医疗保险基金"},
                {"390200", "城乡居民大病医疗保险基金"},
                {"510100", "生育基金"},
                {"610100", "医疗救助基金"},
            };
            // 个人结算方式, also read by the HeiLongJiang and Guizhou dictionaries
            Dictionary<string, string> psnSetlway = new Dictionary<string, string>
            {
                {"01", "按项目结算"},
                {"02", "按定额结算"},
            };
            // 移动支付订单状态, also read by the HeiLongJiang and Guizhou dictionaries
            Dictionary<string, string> ordStas = new Dictionary<string, string>
            {
                {"0", "已保存"},
                {"1", "预结算完成"},
                {"2", "结算中"},
                {"3", "自费完成"},
                {"4", "医保支付完成"},
                {"5", "院内结算完成"},
                {"6", "结算完成"},
                {"7", "已退款"},
                {"8", "已医保全部退款"},
                {"9", "仅自费全部退款"},
                {"10", "仅自费部分退款"},
                {"11", "医保全部退自费部分退款"},
                {"12", "已撤销"},
                {"13", "医保已撤销"},
                {"14", "异常"},
                {"15", "结算失败"},
                {"16", "医保结算失败自费冲正失败"},
            };
            // 电子凭证取码业务类型, also read by the HeiLongJiang and Guizhou dictionaries
            Dictionary<string, string> qrBusinessType = new Dictionary<string, string>
            {
                {"01101", "门诊挂号"},
                {"01102", "住院建档"},
                {"01103", "入院登记"},
                {"01104", "缴纳预缴金"},
                {"01201", "问诊"},
                {"01202", "预约检查"},
                {"01203", "检查"},
                {"01204", "治疗"},
                {"01301", "结算"},
                {"01302", "获取报告"},
                {"02121", "药店购药"},
                {"02122", "下载外购处方"},
            };
            // 清算类别, also read by the HeiLongJiang and Guizhou dictionaries
            Dictionary<string, string> clrType = new Dictionary<string, string>
            {
                {"11", "门诊"},
                {"21", "住院"},
                {"41", "定点药店"},
            };

            // Every initializer entry here and in the inner maps above is an Add call, so a
            // duplicate key throws ArgumentException inside the static constructor. That surfaces
            // as TypeInitializationException on every later access to HuaXinDict, including
            // CallErrors, so new codes and table names must each be unique within their map. Two
            // pairs of names share one instance each: PSN_CERT_TYPE and psn_cert_type point to
            // psnCertType, and geRenJieSuanType and ge_ren_jie_suan_type point to psnSetlway. A
            // code added to one of those maps therefore shows up under both names. The QR
            // business-type table is registered only as JSLX, so it must be looked up under that
            // name.
            DICT = new Dictionary<string, Dictionary<string, string>>
            {
                {"MDTRT_CERT_TYPE", mdtrtCertType},
                {"PSN_CERT_TYPE", psnCertType},
                {"psn_cert_type", psnCertType},
                {"prac_psn_type", pracPsnType},
                {"MED_TYPE", medType},
                {"BIZ_APPY_TYPE", bizAppyType},
                {"OPT_TYPE", optType},
                {"dcla_souc", dclaSouc},
                {"insutype", insutype},
                {"gend", gend},
                {"naty", naty},
                {"hosp_lv", hospLv},
                {"chk_pay_flag", chkPayFlag},
                {"agnter_rlts", agnterRlts},
                {"vali_flag", valiFlag},
                {"fund_pay_type", fundPayType},
                {"geRenJieSuanType", psnSetlway},
                {"ge_ren_jie_suan_type", psnSetlway},
                {"ordStas", ordStas},
                {"JSLX", qrBusinessType},
                {"CLR_TYPE", clrType},
            };
        }
    }
}
