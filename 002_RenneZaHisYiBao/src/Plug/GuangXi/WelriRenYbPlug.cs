using System.Collections.Generic;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;

using RenneZa.Api.V2;
using Renneza.Service.Client;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        #if false // repeat: DateFormat is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// Dates are eight digits, year then month then day, with no separators.
        /// </summary>
        private static readonly string DateFormat = "yyyyMMdd";
        #endif
        YBContext context;
        #if false // repeat: Com_yhYBClass is built from WelriRenYbPlug.GetPatients.cs
        private static object Com_yhYBClass;
        #endif
        // 医保函数的返回值
        private static int aint_appcode = new int();
        /// <summary>
        /// These three buffers are static, so every instance of the plug-in shares them. They are
        /// pre-filled with NUL characters to fixed lengths of 512, 32767 and 1048570 characters.
        /// </summary>
        private static string astr_appmsg = new string('\0', 512);
        private static string astr_jyctl_xml = new string('\0', 32767);
        private static string astr_jysr_xml = new string('\0', 1048570);
        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// The single value is inserted into AKC014 without XML escaping.
        /// </summary>
        private static string inputFormatA = "<R><AKC014>{0}</AKC014></R>";
        #endif
        #if false // repeat: controlFormat is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// This format needs nine arguments, {0} to {8}, in element order. With fewer,
        /// string.Format throws FormatException. Values are inserted without XML escaping, so
        /// callers must escape characters such as &amp; and &lt;.
        /// </summary>
        private static string controlFormat = "<R><COUNTINDEX>{0}</COUNTINDEX><TITLE>{1}</TITLE><DATATYPE>{2}</DATATYPE><UPMOSTBG>{3}</UPMOSTBG><AIC161OUT>{4}</AIC161OUT><AIC162OUT>{5}</AIC162OUT><AKC519OUT>{6}</AKC519OUT><EFRIENDPROMPTS>{7}</EFRIENDPROMPTS><MEDICALNO>{8}</MEDICALNO></R>";
        #endif
        #if false // repeat: AKA063Map is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// These stay null until assigned elsewhere, so any read before that fails.
        /// </summary>
        private static Dictionary<string, string> AKA063Map;
        #endif
        #if false // repeat: AKA065Map is built from WelriRenYbPlug.FieldMaps.cs
        private static Dictionary<string, string> AKA065Map;
        #endif
        #if false // repeat: ShowFieldMap is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// "aka063" and "aka063_2" share one label because they are two code sets for the same
        /// field.
        /// </summary>
        private static readonly Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>
        {
            {"aka120", "广东省统筹"},
            {"aic090", "账户余额(附带慢病支付范围)"},
            {"aic130", "交付慢病定点门诊机构名称"},
            {"aic160", "账户类别"},
            {"aka063", "公务员类型"},
            {"aka063_2", "公务员类型"}
        };
        #endif
        #if false // repeat: FieldValueMap is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// Duplicate keys in these initializers throw while the type is being initialized, which
        /// makes the whole class unusable. Lookups are case-sensitive, so "41B" and "41b" are
        /// different codes.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap = new Dictionary<string, Dictionary<string, string>>
            {
                {
                    "aic160",
                    new Dictionary<string, string>
                        {
                            {"01", "职工"},
                            {"02", "居民"},
                            {"03", "商保"},
                            {"31", "外省异地转入"},
                            {"32", "省内异地转入"},
                            {"33", "省内转入外市区（县）"},
                            {"34", "省内外市区（县）市内转入"},
                            {"35", "省外转入"}
                        }
                },
                {
                    "akc021",
                    new Dictionary<string, string>
                        {
                            {"12", "国营"},
                            {"13", "科研"},
                            {"14", "学校"},
                            {"21", "医院"},
                            {"31", "企业(街道)"},
                            {"32", "企业(驻街单位道)"},
                            {"33", "企业(外街道)"},
                            {"41", "灵活就业人员(街道)"},
                            {"41B", "灵活就业(驻街单位)"},
                            {"42", "灵活就业人员(外街道)"},
                            {"43", "灵活就业异地"},
                            {"91", "市直居民"},
                            {"92", "区直居民"},
                            {"93", "街镇居民"},
                            {"A1", "商业保险(PICC)"},
                            {"A2", "商业保险(平安)"},
                            {"A4", "商业保险(中保信)"},
                            {"A5", "商业保险(太平洋)"},
                            {"A6", "商业保险(盎佳)"},
                            {"A7", "商业保险(华泰)"},
                        }
                },
   {
                    "akc021YD",
                    new Dictionary<string, string>
                        {
                            {"12", "国营(异地)"},
                            {"13", "科研(异地)"},
                            {"14", "学校(异地)"},
                            {"21", "医院(异地)"},
                            {"31", "企业(街道)(异地)"},
                            {"32", "企业(驻街单位道)(异地)"},
                            {"33", "企业(外街道)(异地)"},
                            {"41", "灵活就业人员(街道)(异地)"},
                            {"41B", "灵活就业(驻街单位)(异地)"},
                            {"42", "灵活就业人员(外街道)(异地)"},
                            {"43", "灵活就业异地(异地)"},
                            {"91", "市直居民(异地)"},
                            {"92", "区直居民(异地)"},
                            {"93", "街镇居民(异地)"},
                            {"A1", "商业保险(异地)"},
                            {"A2", "商业保险(异地)"},
                            {"A4", "商业保险(异地)"},
                            {"A5", "商业保险(异地)"},
                            {"A6", "商业保险(异地)"},
                            {"A7", "商业保险(异地)"},
                        }
                },
                {
                    "aac058",
                    new Dictionary<string, string>
                        {
                            {"1", "常住户口"},
                            {"2", "暂住户口"},
                            {"3", "记工"},
                            {"4", "驻街单位人员"}
                        }
                },
                {
                    "aka063",
                    new Dictionary<string, string>
                        {
                            {"1", "公务员"},
                            {"3", "市供"},
                            {"6", "区供"},
                            {"9", "列入公务员管理机关工勤人员（补充医疗保险）"},
                            {"10", "离休干部或退休公务员（曾任县处级及以上领导干部）"},
                            {"11", "离休干部或退休公务员（曾任县处级及以下领导干部）"},
                            {"12", "离休干部或退休工人（曾任副团级及以上的干部和劳动模范）"}
                        }
                },
                {
                    "aka063_2",
                    new Dictionary<string, string>
                        {
                            {"1", "公务员"},
                            {"3", "市供"},
                            {"6", "区供"},
                            {"9", "列入公务员管理机关工勤人员（补充医疗保险）"},
                            {"a", "离休干部或退休公务员（曾任县处级及以上领导干部）"},
                            {"b", "离休干部或退休公务员（曾任县处级及以下领导干部）"},
                            {"c", "离休干部或退休工人（曾任副团级及以上的干部和劳动模范）"}
                        }
                }
            };
        #endif

        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// Because this is static readonly and not const, other assemblies read the value at run
        /// time instead of copying it in when they compile.
        /// </summary>
        public static readonly int ID = 165;
        #endif
        
    }
}
