/*
 * Builds a process-wide lookup of code-to-label tables, keyed by table name, that turns codes such
 * as sex, relationship, visit type, insured category and national medical insurance codes into
 * display text. The static constructor fills local dictionaries, registers each in DICT under one
 * or more names, and then adds tables taken from HuaXinDict and GzOrgDict under the names these
 * readers use. If any of those lookups or any Add throws, type initialization fails and
 * RaldaVioDict cannot be used for the rest of the process. Tables are stored by reference, so
 * several names can share one dictionary object.
 */
using System.Collections.Generic;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Plug.LiaoNing;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioDict
    {
        /// <summary>
        /// Outer key is the table name; the inner dictionary maps a code to its label. The default
        /// comparer is case-sensitive, which is why some tables are registered under both upper-
        /// and lower-case names.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> DICT;

        /// <summary>
        /// Runs once, before the first access to DICT. Dictionary.Add throws on a duplicate key, so
        /// repeating a code within a table or a table name in DICT breaks initialization.
        /// </summary>
        static RaldaVioDict()
        {
            DICT = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> CR_SEXDICT = new Dictionary<string, string>();
            Dictionary<string, string> CR_SFLB = new Dictionary<string, string>();
            Dictionary<string, string> CR_GXB = new Dictionary<string, string>();
            Dictionary<string, string> CR_JZLX = new Dictionary<string, string>();
            Dictionary<string, string> CR_ZL = new Dictionary<string, string>();
            //门慢慢患/门诊挂号个人档案获取接口
            Dictionary<string, string> FUNC3101_INDATAS = new Dictionary<string, string>();
            // These FUNC tables, like FUNC3101_INDATAS, get no entries in this constructor and are
            // registered empty.
            Dictionary<string, string> FUNC3201_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3311_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3301_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3203_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3204_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3304_INDATAS = new Dictionary<string, string>();
            Dictionary<string, string> FUNC3404_INDATAS = new Dictionary<string, string>();
            // 读卡窗体的国家医保字典
            Dictionary<string, string> MDTRT_CERT_TYPE = new Dictionary<string, string>();
            Dictionary<string, string> PSN_CERT_TYPE = new Dictionary<string, string>();
            Dictionary<string, string> PRAC_PSN_TYPE = new Dictionary<string, string>();
            Dictionary<string, string> MED_TYPE = new Dictionary<string, string>();
            Dictionary<string, string> BIZ_APPY_TYPE = new Dictionary<string, string>();
            Dictionary<string, string> OPT_TYPE = new Dictionary<string, string>();
            
            #region CR_GXB

            // Code "5" is not defined, so looking up relationship "5" finds no label.
            CR_GXB.Add("1", "父亲");
            CR_GXB.Add("2", "母亲");
            CR_GXB.Add("3", "配偶");
            CR_GXB.Add("4", "子女");
            CR_GXB.Add("6", "兄弟姐妹");
            CR_GXB.Add("7", "朋友");
            CR_GXB.Add("8", "亲戚");
            CR_GXB.Add("9", "其它");

            #endregion

            #region CR_SEXDICT

            CR_SEXDICT.Add("1", "男");
            CR_SEXDICT.Add("2", "女");
            
            #endregion

            #region CR_JZLX

            CR_JZLX.Add("1", "急诊");
            CR_JZLX.Add("2", "门诊");
            CR_JZLX.Add("5", "住院");

            #endregion

            #region CR_SFLB
            
            // Entries are added out of numeric order, which does not affect lookup; code "2" has
            // no label.
            CR_SFLB.Add("1", "在职人员");
            CR_SFLB.Add("3", "大额补助人员");
            CR_SFLB.Add("4", "军人");
            CR_SFLB.Add("8", "公务员");
            CR_SFLB.Add("7", "事业人员");
            CR_SFLB.Add("6", "企业人员");
            CR_SFLB.Add("5", "城乡");

            #endregion

            #region CR_ZL

            CR_ZL.Add("1", "新增");
            CR_ZL.Add("3", "注销");

            #endregion

            #region MDTRT_CERT_TYPE 就诊凭证类型

            // Codes here are two-digit strings, so "1" does not match "01"; callers must pass the
            // zero-padded form.
            MDTRT_CERT_TYPE.Add("01", "医保电子凭证");
            MDTRT_CERT_TYPE.Add("02", "居民身份证");
            MDTRT_CERT_TYPE.Add("03", "社会保障卡");

            #endregion

            #region PSN_CERT_TYPE 人员证件类型

            PSN_CERT_TYPE.Add("01", "居民身份证（户口簿）");
            PSN_CERT_TYPE.Add("02", "中国人民解放军军官证");
            PSN_CERT_TYPE.Add("03", "中国人民武装警察警官证");
            PSN_CERT_TYPE.Add("04", "香港特区护照/港澳居民来往内地通行证");
            PSN_CERT_TYPE.Add("05", "澳门特区护照/港澳居民来往内地通行证");
            PSN_CERT_TYPE.Add("06", "台湾居民来往大陆通行证");
            PSN_CERT_TYPE.Add("07", "外国人永久居留证");
            PSN_CERT_TYPE.Add("08", "外国人护照");
            PSN_CERT_TYPE.Add("09", "残疾人证");
            PSN_CERT_TYPE.Add("10", "军烈属证明");
            PSN_CERT_TYPE.Add("11", "外国人就业证");
            PSN_CERT_TYPE.Add("12", "外国专家证");
            PSN_CERT_TYPE.Add("13", "外国人常驻记者证");
            PSN_CERT_TYPE.Add("14", "台港澳人员就业证");
            PSN_CERT_TYPE.Add("15", "回国（来华）定居专家证");
            PSN_CERT_TYPE.Add("16", "中国护照");
            PSN_CERT_TYPE.Add("17", "港澳台居民居住证");
            // After the run 01 to 17, only 90 and 99 follow; any other code misses.
            PSN_CERT_TYPE.Add("90", "社会保障卡");
            PSN_CERT_TYPE.Add("99", "其他身份证件");

            #endregion

            #region PRAC_PSN_TYPE 执业人员分类

            PRAC_PSN_TYPE.Add("1", "医师");
            PRAC_PSN_TYPE.Add("2", "护士");
            PRAC_PSN_TYPE.Add("3", "药师");
            PRAC_PSN_TYPE.Add("4", "医技人员");

            #endregion

            #region MED_TYPE 医疗类别

            MED_TYPE.Add("11", "普通门诊");
            MED_TYPE.Add("12", "门诊挂号");
            MED_TYPE.Add("13", "急诊");
            MED_TYPE.Add("14", "门诊慢特病");
            MED_TYPE.Add("21", "普通住院");
            MED_TYPE.Add("22", "外伤住院");
            MED_TYPE.Add("23", "转外诊治住院");
            MED_TYPE.Add("24", "急诊转住院");
            MED_TYPE.Add("41", "定点药店购药");
            MED_TYPE.Add("51", "生育门诊");
            MED_TYPE.Add("52", "生育住院");
            MED_TYPE.Add("53", "计划生育手术费");

            #endregion

            #region BIZ_APPY_TYPE 业务申请类型

            BIZ_APPY_TYPE.Add("01", "门诊慢特病备案");
            BIZ_APPY_TYPE.Add("02", "转院备案");
            BIZ_APPY_TYPE.Add("03", "人员定点备案");

            #endregion

            #region OPT_TYPE 修改密码：密码验证类型

            OPT_TYPE.Add("01", "验证手机");
            OPT_TYPE.Add("02", "不验证手机");

            #endregion

            
            DICT.Add("CR_SEXDICT", CR_SEXDICT);
            DICT.Add("CR_GXB", CR_GXB);
            // Registered as "CR_SFLBDICT", not "CR_SFLB", so a lookup by the local variable's name
            // fails.
            DICT.Add("CR_SFLBDICT", CR_SFLB);
            DICT.Add("CR_JZLX", CR_JZLX);
            DICT.Add("CR_ZL", CR_ZL);
            DICT.Add("FUNC3101_INDATAS", FUNC3101_INDATAS);
            DICT.Add("FUNC3201_INDATAS", FUNC3201_INDATAS);
            DICT.Add("FUNC3311_INDATAS", FUNC3311_INDATAS);
            DICT.Add("FUNC3301_INDATAS", FUNC3301_INDATAS);
            DICT.Add("FUNC3203_INDATAS", FUNC3203_INDATAS);
            DICT.Add("FUNC3204_INDATAS", FUNC3204_INDATAS);
            DICT.Add("FUNC3304_INDATAS", FUNC3304_INDATAS);
            DICT.Add("FUNC3404_INDATAS", FUNC3404_INDATAS);
            DICT.Add("MDTRT_CERT_TYPE", MDTRT_CERT_TYPE);
            DICT.Add("PSN_CERT_TYPE", PSN_CERT_TYPE);
            // Same dictionary object as "PSN_CERT_TYPE", kept under the lower-case name as well; a
            // change through either name shows under both.
            DICT.Add("psn_cert_type", PSN_CERT_TYPE);
            // Only the lower-case name is registered for this table; "PRAC_PSN_TYPE" is not a key.
            DICT.Add("prac_psn_type", PRAC_PSN_TYPE);
            DICT.Add("MED_TYPE", MED_TYPE);
            DICT.Add("BIZ_APPY_TYPE", BIZ_APPY_TYPE);
            DICT.Add("OPT_TYPE", OPT_TYPE);
            // Reuses HuaXinDict's "CLR_TYPE" table under the name "bf_fk_qsbz"; a missing source
            // key there throws during initialization.
            DICT.Add("bf_fk_qsbz", HuaXinDict.DICT["CLR_TYPE"]);
            // The lists the LiaoNing and Guizhou dictionaries hold, under the names the
            // HeiLongJiang readers ask for.
            DICT.Add("YB_DONGR_GERENJSLB", HuaXinDict.DICT["geRenJieSuanType"]);
            // "zxdjlb", "insutype" and "INSUTYPE" are all filled from HuaXinDict's "insutype"
            // entry.
            DICT.Add("zxdjlb", HuaXinDict.DICT["insutype"]);
            DICT.Add("ordStas", HuaXinDict.DICT["ordStas"]);
            DICT.Add("AC_TYP", HuaXinDict.DICT["JSLX"]);
            DICT.Add("IPT_PSN_SP_FLAG_TYPE", GzOrgDict.DICT["IPT_PSN_SP_FLAG_TYPE"]);
            DICT.Add("RIPT_PSN_SP_FLAG", GzOrgDict.DICT["RIPT_PSN_SP_FLAG"]);
            DICT.Add("dcla_souc", HuaXinDict.DICT["dcla_souc"]);
            DICT.Add("insutype", HuaXinDict.DICT["insutype"]);
            DICT.Add("INSUTYPE", HuaXinDict.DICT["insutype"]);
            DICT.Add("gend", HuaXinDict.DICT["gend"]);
            DICT.Add("naty", HuaXinDict.DICT["naty"]);
            DICT.Add("hosp_lv", HuaXinDict.DICT["hosp_lv"]);
            DICT.Add("chk_pay_flag", HuaXinDict.DICT["chk_pay_flag"]);
            DICT.Add("agnter_rlts", HuaXinDict.DICT["agnter_rlts"]);
            DICT.Add("FIXMEDINS_TYPE", GzOrgDict.DICT["FIXMEDINS_TYPE"]);
        }

        /// <summary>
        /// Holds no state; all data is in the static DICT, filled before any instance is created.
        /// </summary>
        public RaldaVioDict()
        {
        }
    }
}
