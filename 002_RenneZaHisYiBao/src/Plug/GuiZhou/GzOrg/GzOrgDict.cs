/*
 * Translates insurance code values into display names. For six dictionary names it checks the
 * hospital's local base-dictionary cache first, and for everything else it reads the static DICT
 * table. The static constructor adds more names to DICT that point at existing lists, several of
 * them taken from HuaXinDict, so both Guizhou and LiaoNing-style names resolve. TryGetDictCode
 * returns one name with a caller-supplied fallback, and GetDict returns a whole code-to-name list;
 * both only read the cache and tables.
 */
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Plug.LiaoNing;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    public partial class GzOrgDict
    {
        /// <summary>
        /// Maps a caller's dictionary name to the base-dictionary type passed to
        /// HisLocalCacheUtil.LoadBaseDict. Only these six names go to the cache, and none of them
        /// is a key of DICT as this class fills it, so a cache miss for them gets no fallback from
        /// DICT.
        /// </summary>
        public static readonly Dictionary<string, string> CacheDictKeys = new Dictionary<string, string>()
        {
            {"INHOS_CD", "BAO_IN_OUT_HOSPITAL_TYPE"}, // 住院类型代码
            {"CARE_ITEM_LEVL", "BAO_MEDICAL_INSURANCE_PROJECT_TYPE"}, // 治疗项目类型
            {"SAFT_FLG", "BAO_SAFE_PROJECT_YES_NO"}, // 安全项目标志
            {"DOSFRM_CD", "BAO_MEDICINE_SHAPE"}, // 药品剂型
            {"HERB_FOZMED_PRBATE_CD", "BAO_COMPOUND_MEDICINE_TYPE"}, // 复方药品类型
            {"IVDR_PROJECT_LEVL", "BAO_TREATMENT_PROJECT_LEVEL"}, // 门诊诊疗项目等级
        };

        /// <summary>
        /// 医保字典表
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> DICT = new Dictionary<string, Dictionary<string, string>>
        {
            {
                "DUTY_CODE", new Dictionary<string, string>()
                {
                    {"1", "医保待遇享受中"},
                    {"2", "医保待遇暂停"},
                    {"3", "医保待遇终止"},
                    {"5", "个人账户锁定"},
                    {"99", "死亡"},
                    {"C", "正常参保"},
                    {"E", "不予登记"},
                    {"F", "缓缴"},
                    {"G", "停缴"},
                    {"Z", "暂停参保"},
                }
            },
            {
                "FIXMEDINS_TYPE", new Dictionary<string, string>
                {
                    {"01", "综合医院"},
                    {"21", "社卫中心"},
                    {"22", "社保服务站"},
                    {"99", "定点零售药店"},
                    {"31", "门特诊所"},
                }
            },
            {
                "MDTRT_CERT_TYPE", new Dictionary<string, string> // 就诊凭证类型
                {
                    {"01", "医保电子凭证"},
                    {"02", "居民身份证"},
                    {"03", "社会保障卡"},
                }
            },
            {
                "PSN_CERT_TYPE", new Dictionary<string, string> // 人员证件类型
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
                }
            },
            {
                "PRAC_PSN_TYPE", new Dictionary<string, string> // 执业人员分类
                {
                    {"1", "医师"},
                    {"2", "护士"},
                    {"3", "药师"},
                    {"4", "医技人员"},
                }
            },
            {
                "MED_TYPE", new Dictionary<string, string> // 医疗类别
                {
                    {"10", "住院"}, // the dialog's inpatient default (Init(false)), not a national code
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
                }
            },
            {
                "BIZ_APPY_TYPE", new Dictionary<string, string> // 业务申请类型
                {
                    {"01", "门诊慢特病备案"},
                    {"02", "转院备案"},
                    {"03", "人员定点备案"},
                }
            },
            {
                "OPT_TYPE", new Dictionary<string, string> // 修改密码：密码验证类型
                {
                    {"01", "验证手机"},
                    {"02", "不验证手机"},
                }
            },
            {
                "IPT_PSN_SP_FLAG_TYPE", new Dictionary<string, string> // 住院人员特殊标志类型
                {
                    {"1", "再入院"},
                }
            },
            {
                "RIPT_PSN_SP_FLAG", new Dictionary<string, string> // 再入院标志
                {
                    {"0", "否"},
                    {"1", "是"},
                }
            },
            {
                "opspFlag", new Dictionary<string, string> // 普通/慢病
                {
                    {"0", "普通"},
                    {"1", "慢病"},
                }
            },
            {
                "I21.104", new Dictionary<string, string> //性别
                {
                    {"1", "1"}, // 男
                    {"2", "2"}, // 女
                }
            },
        };

        /// <summary>
        /// Runs once, before GzOrgDict is first used. Each Add stores a reference to an existing
        /// inner dictionary, so an alias and its source are the same object, and a change made
        /// through one shows in the other. Add throws if the key is already present, and a name
        /// missing from HuaXinDict.DICT throws KeyNotFoundException. Either way the type fails to
        /// initialize, and every later use of GzOrgDict throws.
        /// </summary>
        static GzOrgDict()
        {
            // The 5102 rows (GzOrgYbPlug.Call5102) read both lists back under lower-case names.
            DICT.Add("prac_psn_type", DICT["PRAC_PSN_TYPE"]);
            DICT.Add("psn_cert_type", DICT["PSN_CERT_TYPE"]);
            DICT.Add("psnCertType", DICT["PSN_CERT_TYPE"]);
            DICT.Add("certtype", DICT["PSN_CERT_TYPE"]);
            // The lists the LiaoNing dictionary holds, under the names the Guizhou readers ask for.
            DICT.Add("$gerenjiesuantype", HuaXinDict.DICT["geRenJieSuanType"]);
            DICT.Add("GeRenJieSuanType", HuaXinDict.DICT["geRenJieSuanType"]);
            DICT.Add("OrdStas", HuaXinDict.DICT["ordStas"]);
            DICT.Add("取码业务类型", HuaXinDict.DICT["JSLX"]);
            DICT.Add("DCLA_SOUC", HuaXinDict.DICT["dcla_souc"]);
            DICT.Add("INSUTYPE", HuaXinDict.DICT["insutype"]);
            DICT.Add("InsureTypeMap", HuaXinDict.DICT["insutype"]);
            DICT.Add("QingSuanTypeMap", HuaXinDict.DICT["CLR_TYPE"]);
            DICT.Add("GEND", HuaXinDict.DICT["gend"]);
            DICT.Add("gend", HuaXinDict.DICT["gend"]);
            DICT.Add("NATY", HuaXinDict.DICT["naty"]);
            DICT.Add("HOSP_LV", HuaXinDict.DICT["hosp_lv"]);
            DICT.Add("CHK_PAY_FLAG", HuaXinDict.DICT["chk_pay_flag"]);
            DICT.Add("AGNTER_RLTS", HuaXinDict.DICT["agnter_rlts"]);
        }

        /// <summary>
        /// Returns the name mapped to code in the named dictionary, or defaultCode when either
        /// argument is null or empty or no non-empty name is found. Example: ("PRAC_PSN_TYPE", "2",
        /// "") skips the cache, finds "护士" in DICT and returns it, while ("PRAC_PSN_TYPE", "7",
        /// "x") returns "x".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TryGetDictCode(string dictCode, string code, string defaultCode)
        {
            if (string.IsNullOrEmpty(dictCode) || string.IsNullOrEmpty(code))
            {
                return defaultCode;
            }

            // Stays empty when dictCode is in neither table. A failed TryGetValue sets it to null,
            // which the IsNullOrEmpty checks below treat the same as empty.
            string result = "";


            if (CacheDictKeys.ContainsKey(dictCode))
            {
                // Builds a new code-to-name map from the cache on every call. ToDictionary throws
                // if the loaded list holds two rows with the same Code.
                HisLocalCacheUtil.LoadBaseDict(CacheDictKeys[dictCode])
                    .ToDictionary(p => p.Code, p => p.Name)
                    .TryGetValue(code, out result);
            }

            // A cache hit whose name is empty also falls through here, so a DICT entry under the
            // same name can still supply a value.
            if (string.IsNullOrEmpty(result) && DICT.ContainsKey(dictCode))
            {
                DICT[dictCode].TryGetValue(code, out result);
            }

            // An empty-string name in either table counts as not found and yields defaultCode.
            if (string.IsNullOrEmpty(result))
            {
                return defaultCode;
            }

            return result;
        }

        /// <summary>
        /// 查询字典信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetDict(string dictCode)
        {
            // Every return path hands back a new dictionary: an empty one for an empty name, a map
            // freshly built from the cache, or a copy of the DICT list. Callers can therefore
            // change what they get without touching the static tables.
            if (string.IsNullOrEmpty(dictCode))
            {
                return new Dictionary<string, string>();
            }

            Dictionary<string, string> result = new Dictionary<string, string>();

            if (CacheDictKeys.ContainsKey(dictCode))
            {
                result = HisLocalCacheUtil.LoadBaseDict(CacheDictKeys[dictCode])
                    .ToDictionary(p => p.Code, p => p.Name);
            }

            // An empty cache result for one of the six names falls back to DICT. For any other
            // name, result is still the empty dictionary created above, and it is filled only if
            // DICT holds that name.
            if (result == null || result.Count == 0)
            {
                if (DICT.ContainsKey(dictCode))
                {
                    // Copies the list because DICT entries and their aliases share the same inner
                    // dictionaries, so an edit to an uncopied list would change every name that
                    // points at it.
                    result = new Dictionary<string, string>(DICT[dictCode]);
                }
            }

            return result ?? new Dictionary<string, string>();
        }
    }
}
