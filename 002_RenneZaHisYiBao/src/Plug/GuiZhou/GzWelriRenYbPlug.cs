using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海YB类库
    /// </summary>
    sealed public partial class GzWelriRenYbPlug : YBBase
    {
#if false // repeat: ID is built from GzWelriRenYbPlug.FieldMaps.cs
        public static readonly int ID = 201129901;
#endif

#if false // repeat: DateFormat is built from GzWelriRenYbPlug.FieldMaps.cs
        private static readonly string DateFormat = "yyyyMMdd";
#endif

#if false // repeat: DateTimeFormat is built from GzWelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// The date digits run straight into the hour, and colons appear only inside the time, so
        /// values must be parsed and written with this exact pattern.
        /// </summary>
        private static readonly string DateTimeFormat = "yyyyMMddHH:mm:ss";
#endif

#if false // repeat: hisCode is built from GzWelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// This is read once per process, and falls back to "0933" when "HisBm" is not set, so a
        /// changed setting needs a restart.
        /// </summary>
        private static readonly string hisCode = GlobalData.GetSetting("HisBm", "0933");
#endif

#if false // repeat: isNonlocal is built from GzWelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// false=医保账户支付，true=非医保账户支付
        /// </summary>
        private static bool isNonlocal = false;
#endif

        private YBContext context;

        /// <summary>
        /// 本次就诊流水号
        /// </summary>
        private long serialNumber = 0;

        private int fileIndex = 0;//医保文件交互顺序编号，自动递增

        /// <summary>
        /// These fields are static, so all plug-in instances share them.
        /// </summary>
        private static object Com_yhYBClass;

        private static object aint_appcode;

        private static object astr_appmsg;

        private static string astr_jysr_xml;

        /// <summary>
        /// This is read once when the type initializes, relative to the working directory rather
        /// than the program folder, using the system ANSI code page; if the file is missing, every
        /// use of this class fails.
        /// </summary>
        private static readonly string inputFormat = File.ReadAllText(Environment.CurrentDirectory + @"\Plug\GuiZhou\WelriRen\YbFun\YinHayb_Jsr_入参格式.xml", Encoding.Default);

#if false // repeat: ShowFieldMap is built from GzWelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 医保到费用 显示的字段信息
        /// </summary>
        public static readonly Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>()
        {
            {"aae140", "险种类别"},
            {"aka124", "目录分类"},
            {"sfzfdz", "自付段"},
            {"sfbfb", "支付比例"},
        };
#endif

#if false // repeat: FieldValueMap is built from GzWelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 医保到费用，固定值转换
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap = new Dictionary<string, Dictionary<string, string>>()
        {
            {
                "aae140", new Dictionary<string, string>()
                    {
                        {"310", "城镇职工基本医疗保险"},
                        {"410", "城乡居民基本医疗保险"},
                        {"510", "公务员医疗补助保险"},
                    }
            },
            {
                "sfzfdz", new Dictionary<string, string>()
                    {
                        {"1", "甲类"},
                        {"2", "乙类"},
                        {"3", "丙类"},
                    }
            },
        };
#endif

        /// <summary>
        /// 医院端入院方式与医保端出院方式 映射关系
        /// 键 = 医院端入院方式，值 = 医保端出院方式
        /// </summary>
        private static readonly Dictionary<string, string> ChuYuanTypeMap = new Dictionary<string, string>()
        {
            {"1", "1"}, //医嘱离院 ---》医嘱离院
            {"2", "3"}, //医嘱转院 ---》转院
            {"3", "99"}, //医嘱转社区卫生服务机构/乡镇卫生院 ---》 其他

            {"4", "5"}, //治疗不顾本人及亲友意见 ---》非医嘱离院
            {"5", "98"}, //收住院二部 ---》死亡
            {"6", "4"}, //医嘱转入本院特需病房 ---》医嘱转院（市内二级以上医疗机构）
        };

        private YBDuiZhangVMBase duiZhangViewModel;
        private GzOrg.Fragments.GzOrgDuiZhangPanelVM duiZhangPanelViewModel;

        #region 对账接口

#if false // repeat: DUI_ZHANG_MODE is built from GzWelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// This is also read once; it defaults to "readHtml" when unset.
        /// </summary>
        private static readonly string DUI_ZHANG_MODE = GlobalData.GetSetting("GzWelrirenDuizhengType", "readHtml");
#endif
        /// <summary>
        /// data 对账的数据来源 服务类
        /// </summary>
        private static YBService baseLineService;
#if false // repeat: DUI_ZHANG_RESULT_MAP is built from GzWelriRenYbPlug.FieldMaps.cs
        private static readonly Dictionary<string, string> DUI_ZHANG_RESULT_MAP = new Dictionary<string, string>()
        {
            { "01",  "国家立项药品无文件批文"},
            { "02",  "国家药监局停用药品"},
            { "03",  "未按协议定点机构管理（其中定点医药机构未按照协议建立药品，诊疗项目，医疗服务设施的信息数据库的，国家医保经办机构有权责令改正）"},
            { "04",  "目录外药品/项目"},
            { "05",  "药品/项目名称不符"},
            { "06",  "药品重复收费"},
            { "07",  "药品不合理收费"},
            { "09",  "在医保系统现有数据情况下，经办机构无法判断未明确记录不合理使用医疗资源的情况"},
            { "10",  "其他原因"},
            { "11",  "国家管控药品未留存备案双签单"},
        };
#endif

        #endregion 对账接口
    }
}
