using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Static, so one count is shared by every plug-in instance in the process.
        /// </summary>
        private static int uploadCostCount = 0;
        public static int UploadCostCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return uploadCostCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                uploadCostCount = value;
            }
        }

        #region 对账方式
        /// <summary>
        /// Readonly statics can be assigned only where declared or in a static constructor of this
        /// class.
        /// </summary>
        private static readonly string DUI_ZHANG_MODE;
        private static readonly Dictionary<string, string> DUI_ZHANG_RESULT_MAP;
        #endregion

        #region 返回字段转换
        private static readonly Dictionary<string, string> ShowFieldMap;

        private static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap;

        private static readonly HashSet<string> ENCRYPTION_CODES;

        private static readonly HashSet<string> DECRYPT_FIELDS;
        #endregion

        public static readonly int ID;

        /// <summary>
        /// Starts null and, being static, is shared by all instances.
        /// </summary>
        private static List<object> cachedBingZhong = null;//住院费用上传 缓存的病种

#if false // repeat: context is built from GzOrgYbPlug.QueryZhuYuanCostDetail.cs
        protected RenneZa.His.YiBao.Model.YBContext context;
#endif

        private static readonly object lockObject;

        private static string lastSerialNo;

        /// <summary>
        /// JSON文件号
        /// </summary>
        private static int fileIndex;

        #region 初始化
        /// <summary>
        /// 医院级别
        /// </summary>
        protected static string lmtpric_hosp_lv;

        /// <summary>
        /// 日期格式
        /// </summary>
        protected static readonly string DateFormat;

        /// <summary>
        /// 日期时间格式
        /// </summary>
        protected static readonly string DateTimeFormat;

        protected static readonly string DateTimeFormat2;

        public static readonly string GONG_JI_FLAG;

        /// <summary>
        /// 医院级别
        /// </summary>
        protected static string hosp_lv;

        protected static string dedc_hosp_lv;

        /// <summary>
        /// 当前地区类别
        /// </summary>
        private static int CurrAreaType = 0;
        #endregion

        #region 省网
#if false // repeat: URL is built from GzOrgYbPlug.GetDictByCode.cs
        private static string URL;
#endif

        public static string[] YD_URL_ARR;

        private static string Local_URL;

#if false // repeat: SZ_URL is built from GzOrgYbPlug.GetDictByCode.cs
        private static string SZ_URL;
#endif
        #endregion

        #region 密钥
        private static string PRIVATE_KEY_SM4;

        private static string PRIVATE_KEY;

        /// <summary>
        /// 用户名
        /// </summary>
        private static string USER;

        private static string KEY;

        #endregion

        /// <summary>
        /// 地区码
        /// </summary>
        protected static string AREA_CODE;

        protected static string AREA_YD_CODE;

        /// <summary>
        /// Starts null, so readers must allow for it being unset.
        /// </summary>
        private static List<string> AREA_CODE_Map=null;

        private static string READ_CAR_NET_CODE;

        /// <summary>
        /// 调用索引
        /// </summary>
        private static readonly string CONTEXT_CALL_INDEX;

        private static string CONTEXT_VERSION;

        /// <summary>
        /// API-KEY
        /// </summary>
        private static string API_KEY;


        /// <summary>
        /// 上班标志
        /// </summary>
        private static bool IS_SIGN_IN = false;

        /// <summary>
        /// 下班标志
        /// </summary>
        private static bool IS_SIGN_OUT = false;


        /// <summary>
        /// 上下班批次号
        /// </summary>
        private static string SIGN_NO;

        /// <summary>
        /// Per instance, unlike the static settings above.
        /// </summary>
        private bool isUploadDel = false;

        private static readonly string CHECK_FEE_DETAIL_FIELDS;

        private static bool DEBUG_TAG;

        /// <summary>
        /// 参数接口入参和返回字段控制
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> ServiceInputParamFields;

        #region 非静态
        /// <summary>
        /// 医保对账信息
        /// </summary>
        private YBDuiZhangVMBase cachedViewModel = null;

        /// <summary>
        /// 医保对账面板
        /// </summary>
        private GzOrg.Fragments.GzOrgDuiZhangPanelVM cachedPanelVm = null;

        #endregion

        #region 读卡接口

        /// <summary>
        /// The native call receives no buffer lengths, so the caller allocates outByt large enough
        /// for the reply beforehand. The relative path means Libs/YhBaseLine.dll must be reachable
        /// from the DLL search directories.
        /// </summary>
        [DllImport("Libs/YhBaseLine.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int yh_baselinecall(byte[] inByt, byte[] outByt);
        #endregion

        #region 地区码 AreaCode
        /// <summary>
        /// Read-only from outside; returns null while AREA_CODE has not been set.
        /// </summary>
        public static string AreaCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AREA_CODE;
            }
        }
        #endregion
    }
}
