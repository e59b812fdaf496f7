using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Common;

/// <summary>
/// Mutable public statics carry no locking, so set them before other threads read them. The
/// print-option dictionaries use object keys holding strings, so a lookup must pass "0" or "1" as a
/// string; an int 0 finds nothing.
/// </summary>
public class SysConstant
{
    /// <summary>
    /// Static readonly rather than const, so other assemblies read the value at run time instead of
    /// copying it in at compile time.
    /// </summary>
    public static readonly int MZ = 1;
    public static readonly int ZY = 2;

    /// <summary>
    /// Each key array lists only the upper- and lower-case spellings, so a membership check accepts
    /// exactly these forms. For two-letter keys a mixed form such as "Jc" matches none.
    /// </summary>
    public static readonly string[] ZyKeyArr = ["Y", "y"];
    public static readonly string[] XyKeyArr = ["X", "x"];
    public static readonly string[] ZcyKeyArr = ["Z", "z"];
    public static readonly string[] JyKeyArr = ["J", "j"];
    public static readonly string[] JcKeyArr = ["JC", "jc"];
    public static readonly string[] QtKeyArr = ["QT", "qt"];
    public static readonly string[] XdKeyArr = ["XD", "xd"];
    public static readonly string[] ClKeyArr = ["CL", "cl"];
    public static readonly string[] SsKeyArr = ["SS", "ss"];
    public static readonly string[] ZtKeyArr = ["ZT", "zt"];
    public static readonly string[] ZlKeyArr = ["ZL", "zl"];

    public static readonly string YzGroupBegin;
    public static readonly string YzGroupMiddle;
    public static readonly string YzGroupOver;
    /// <summary>
    /// 单独医嘱(不成组)的父医嘱编码, as a new first order gets it
    /// </summary>
    public static readonly string YzGroupSolo = "0";
    /// <summary>
    /// 命令参数"新增" (any other parameter text means delete)
    /// </summary>
    public static readonly string ADD = "ADD";
    /// <summary>
    /// 药品追溯码标志"不需要绑定追溯码" (0 需要，1 不需要)
    /// </summary>
    public static readonly string TRACING_IS_DISABLED = "1";

    /// <summary>
    /// 基础字典分组编码 (LoadBaseDict): 性别、入院状态、出院状态、职业、婚姻、国籍、民族、证件类型 — the codes other pages of the first commit pass
    /// </summary>
    public static readonly string XingBie = "性别";
    public static readonly string RuYuanZhuangTai = "DM_RuYuanZhuangTai";
    public static readonly string ChuYuanZhuangTai = "CHUYUANZHUANGTAI";
    public static readonly string ZhiYe = "ZHIYE";
    public static readonly string HunYin = "HYZK";
    public static readonly string GuoJi = "GJDQ";
    public static readonly string MinZu = "民族";
    public static readonly string ZhengJian = "ZJLX";
    public static readonly string XiYaoCode;
    public static readonly string ZhongChengYaoCode;
    public static readonly string ZhongYaoCode;
    public static readonly string ShouShuCode;
    public static readonly string JianYanCode;
    public static readonly string JianChaCode;
    public static readonly string QiTaCode;
    public static readonly string CaiLiaoCode;
    public static readonly string DaBaoCode;
    public static readonly string ZhenLiaoCode;

    public static readonly string SplitText = "|";
    /// <summary>
    /// Separator for joined values. A part that itself contains '|' would split into extra pieces
    /// when read back.
    /// </summary>
    public static readonly char SplitChar = '|';

    /// <summary>
    /// Separators of an item-name style ("key:name=value|..."), as SearchBoxColumnStyleUtils writes it.
    /// </summary>
    public static readonly char ToChar = ':';
    public static readonly char VALUE_CHAR = '=';

    /// <summary>
    /// Minutes a downloaded common-data snapshot stays fresh; also the step by which an old change
    /// date is moved forward.
    /// </summary>
    public static int MaxCacheCommonDataTime = 30;

    /// <summary>
    /// Minutes within which a change date counts as current for an incremental cache download.
    /// </summary>
    public static int RealSpan = 60;

    /// <summary>
    /// Relative path, so it resolves against the process current directory, which can differ from
    /// the executable's folder.
    /// </summary>
    public const string ImgSavePath = "./Temp/Iamge/";

    public static readonly string QueryDynamicSql;

    #region 患者信息维护

    public static readonly string PatientDatas;
    public static readonly string PatientAdd;
    public static readonly string PatientEdit;
    public static readonly string PatientCalc;
    /// <summary>
    /// 支付方式列表 (the route 026's BasePayTypeApi.List reads the same BasePayType rows from)
    /// </summary>
    public static readonly string PayTypeDatas = "v2/his/basePayType/list";

    public static readonly Dictionary<object, object> MzYzStatus;

    #endregion 患者信息维护

    #region 生活费管控

    public static readonly string PatientLivingFareDatas;

    /// <summary>
    /// 生活费管控-开具收据
    /// </summary>
    public static readonly string LivingFareSave;

    /// <summary>
    /// 生活费修改-更改金额
    /// </summary>
    public static readonly string LivingFareUpdate;

    /// <summary>
    /// 生活费删除-作废对应ID的数据
    /// </summary>
    public static readonly string LivingFareDelete;

    #endregion 生活费管控

    #region 配置信息

    /// <summary>
    /// 数据库连接方式 1：配置文件模式 2：菜单配置对话框模式 3:强制使用配置文件模式
    /// </summary>
    public static string DbPnt = string.Empty;

    /// <summary>
    /// 处方打印方式
    /// </summary>
    public static string CfPrintType = string.Empty;

    /// <summary>
    /// 处方打印每页行数
    /// </summary>
    public static string PrintCFRows = string.Empty;

    /// <summary>
    /// 医嘱停止方式
    /// </summary>
    public static string YzStopType = string.Empty;

    /// <summary>
    /// 临时医嘱执行单和注销单打印方式
    /// </summary>
    public static string LsPrintType = "1";

    /// <summary>
    /// 长期医嘱执行单和注销单打印方式
    /// </summary>
    public static string LongPrintType = "1";

    /// <summary>
    /// 临时医嘱执行单和注销单打印分组方式
    /// </summary>
    public static string LsPrintGroup = "1";

    /// <summary>
    /// 长期医嘱执行单和注销单打印分组方式
    /// </summary>
    public static string LongPrintGroup = "1";

    /// <summary>
    /// 医嘱打印是否只打印医生签名
    /// </summary>
    public static string IsPrintYzQm = string.Empty;

    /// <summary>
    /// 医嘱单是否现实单位名称
    /// </summary>
    public static string YzdanIsShowDw = "0";

    /// <summary>
    /// 医嘱单是否现实明细比率
    /// </summary>
    public static string YzdanIsShowRate = "1";

    /// <summary>
    /// 住院医嘱同一次开具的医嘱是否需要医生签名
    /// </summary>
    public static string ZyYzSameDoctorNoSign = string.Empty;

    /// <summary>
    /// 医嘱打印是否需要打印住院明细
    /// </summary>
    public static string IfYZPrintZYMX = string.Empty;

    public static string ZlDanGyCode = string.Empty;

    public static string YbZlDanGyCode = string.Empty;

    /// <summary>
    /// 住院长期医嘱执行单是否需要用药说明打印成一行 1:是
    /// </summary>
    public static string LongExeDanIsZl = string.Empty;

    /// <summary>
    /// 住院长期医嘱执行单是否需要带分数 1:是
    /// </summary>
    public static string LongExeDanIsFl = string.Empty;

    /// <summary>
    /// 住院长期医嘱执行单是否需要纸包药
    /// </summary>
    public static string LongYzExeDanPa = string.Empty;

    /// <summary>
    /// 处方打印是否需要打印患者姓名
    /// </summary>
    public static string IsPrintPatientName = string.Empty;

    /// <summary>
    /// 显示处方部分费用信息
    /// </summary>
    public static string IsShowFareOfChuFang = "1";

    /// <summary>
    /// 住院处方行分页数量
    /// </summary>
    public static string ZyChuFangRowCount = "6";

    /// <summary>
    /// 住院医嘱单停止条件配置 - A:医嘱到了停止时间
    /// </summary>
    public static string YZLongStopConditions = string.Empty;

    /// <summary>
    /// 是否开启临床路径
    /// </summary>
    public static string IsOpenCisPath = "0";

    /// <summary>
    /// 最长开医嘱时间，0为不限制
    /// </summary>
    public static int ZyYzOpenDateLimit = 7;

    /// <summary>
    /// 是否随意出院,门诊病历是否提示签字，留空为不签名时提示签名，为1时可随意出
    /// </summary>
    public static string IsAnywayOutHospital = string.Empty;

    /// <summary>
    /// 根据用法判断是否打印皮签
    /// </summary>
    public static string PingQianPrintByHowUse = "A:B";

    /// <summary>
    /// 信息传输方式，0为WebApi 1为IO传输
    /// </summary>
    public static int ControlKuFangType = 0;

    /// <summary>
    /// 是否启用控制库房
    /// </summary>
    public static bool IsControlKuFang = false;

    /// <summary>
    /// 是否启用化家材料进药品库 0为关闭 1为开启
    /// </summary>
    public static string IsUseDictBelvoVan = string.Empty;

    /// <summary>
    /// 是否启用LIS 0为关闭 1为开启
    /// </summary>
    public static string UseLIS = string.Empty;

    /// <summary>
    /// 是否启用PACS 0为关闭 1为开启
    /// </summary>
    public static string UsePACS = string.Empty;

    /// <summary>
    /// 是否启用心电 0为关闭 1为开启
    /// </summary>
    public static string UseXinDian = string.Empty;

    /// <summary>
    /// 是否启用医技检查化验删除 0为关闭 1为开启
    /// </summary>
    public static string YjJcHbSc = string.Empty;

    /// <summary>
    /// 广播传输地址
    /// </summary>
    public static string BroadcastAddress = "127.0.0.1";

    /// <summary>
    /// 广播传输端口
    /// </summary>
    public static int BroadcastPort = 9999;

    /// <summary>
    /// 广播医生端配置
    /// </summary>
    public static string BroadcastDoctor = "doctor";

    /// <summary>
    /// 广播护士端配置
    /// </summary>
    public static string BroadcastNurse = "nurse";

    /// <summary>
    /// _选中_
    /// </summary>
    public static readonly string SelectedValue = "●";

    /// <summary>
    /// 隐藏列的设置
    /// </summary>
    public static string HiddenColumnSetting = string.Empty;

    /// <summary>
    /// 同一天内患者是否签名一次,0或空-每天一次-1每次开医嘱都会签名认证
    /// </summary>
    public static string IsSameSignShowOnce = string.Empty;

    /// <summary>
    /// 是否只显示医院药品，只开本院药
    /// </summary>
    public static string IsSelectedMedicine = string.Empty;

    /// <summary>
    /// 升级文件存放地址
    /// </summary>
    public static string UserUpdatePath = "http://update-server.example:60888/";

    /// <summary>
    /// 卫统填报医院名称-用于下拉展示医院名称
    /// </summary>
    public static string WeiHuHospitalName = string.Empty;

    /// <summary>
    /// Starts null, unlike the string settings above that start empty, so check for null before
    /// calling string members on it.
    /// </summary>
    public static string TheTypeOfOutHospital;

    /// <summary>
    /// 纸张打印方向的模式
    /// </summary>
    public static Dictionary<object, object> PaperOrientation = new() { { "0", "横向" }, { "1", "纵向" } };

    /// <summary>
    /// 打印页码的方式
    /// </summary>
    public static Dictionary<object, object> PrintPagination = new() { { "0", "接着标号" }, { "1", "重新标号" }, };

    /// <summary>
    /// 打印纸张的大小模式
    /// </summary>
    public static Dictionary<object, object> PaperSize = new() { { "0", "非A5纸张" }, { "1", "A5纸张" }, };

    /// <summary>
    /// 系统主服务
    /// </summary>
    public static string HisMain = "RenneZa.Main.exe";

    /// <summary>
    /// 公共库文件（启动时缺失则下载，更新检查从中加载）
    /// </summary>
    public static string CommonLibName = "RenneZa.Common.dll";

    /// <summary>
    /// 更新程序
    /// </summary>
    public static string RennezaUpdate = "RennezaUpdate.exe";

    /// <summary>
    /// These entries have no initial value and stay null until set.
    /// </summary>
    public static string HisSelfHelp;

    public static string LisMonitor;

    public static string LisSelfPrint;

    public static string ZySendDrug;

    public static string PacsMain;

    public static string DataUpload;

    public static string PacsWorklist;

    /// <summary>
    /// 是否使用强度密码
    /// </summary>
    public static bool IsUseStrongPassword = false;

    /// <summary>
    /// 正则判断强密码
    /// </summary>
    public static string PasswordRegex = "(?=^.{8,}$)(?=(?:.*?\\d){2})(?=.*[A-Z])(?=.*[a-z])(?=.*[!@#$%^&*()_+}{\":;'?/>.<,])(?!.*\\s)";

    /// <summary>
    /// 强密码校验规则的说明
    /// </summary>
    public static string PasswordNoMatchMsg = "密码：8个以上字母数字和特殊字符的组合";

    /// <summary>
    /// 系统管理员账号
    /// </summary>
    public static string AdminUser = "admin";

    /// <summary>
    /// 医院编码的请求字段名
    /// </summary>
    public static readonly string HOSPITAL_CODE = "hospitalCode";

    /// <summary>
    /// 预约挂号必须确认收款的医院的编码前缀 (that hospital's code is not in the source: set per site)
    /// </summary>
    public static string HOSPITAL_CODE_renmetor = "renmetor";

    /// <summary>
    /// HIS费用类别中的药品(西药,中成药)类别, comma-separated, matched whole
    /// </summary>
    public static readonly string HISLIST_CATEGORY_YAOPIN = "1,2";

    /// <summary>
    /// HIS费用类别中的草药类别
    /// </summary>
    public static readonly string HISLIST_CATEGORY_CANCAI = "3";

    /// <summary>
    /// 医保目录类别: 西药中成药 / 中药饮片 / 医疗服务项目
    /// </summary>
    public static readonly string HILIST_TYPE_YAOPIN = "101";
    public static readonly string HILIST_TYPE_CAOYAO = "102";
    public static readonly string HILIST_TYPE_YILIAO = "201";

    /// <summary>
    /// 系统设置存放目录
    /// </summary>
    public static readonly string SettingPath = "\\RenneZaSetting\\SystemSetting\\";

    /// <summary>
    /// 系统导出资料目录
    /// </summary>
    public static readonly string ExportPath = "\\RenneZaSetting\\ExportPath\\";

    /// <summary>
    /// 是否允许系统调试模式
    /// </summary>
    public static bool IsAllowWmTraceCode = false;

    /// <summary>
    /// 当前是否可以大包装拆小包装
    /// </summary>
    public static bool IsSplitUseBigPackage = false;

    /// <summary>
    /// 检验签名是否使用医生签名一致
    /// </summary>
    public static bool IsLisUseDoctorQm = false;

    /// <summary>
    /// 医嘱开具打开卡是否使用接诊卡代替
    /// </summary>
    public static bool IsUseJmDoctorOpenJm = false;

    public static bool IsUseAliSoldevex = false;

    #endregion 配置信息

    /// <summary>
    /// 临时环境启动路径
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string StaticDbFilePath()
    {
        // Keeps the first two characters of the base directory, which is the drive part when
        // running from a local path. Example: base "D:\Apps\His\bin\" gives
        // "D:\RenneZaSetting\SystemSetting\", so settings sit at the drive root whatever the
        // install folder. The base directory must be at least two characters long, or Substring
        // throws.
        return AppDomain.CurrentDomain.BaseDirectory.Substring(0, 2) + $"{SettingPath}";
    }

    /// <summary>
    /// 系统环境启动路径
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SysFilePath(int pathType = 0)
    {
        // pathType 0 selects ExportPath. Any other value, not only 1, selects SettingPath, so
        // SysFilePath(1) equals StaticDbFilePath(). Example: base "D:\Apps\His\" with the default
        // gives "D:\RenneZaSetting\ExportPath\".
        return AppDomain.CurrentDomain.BaseDirectory.Substring(0, 2) + (pathType == 0 ? ExportPath : SettingPath);
    }

    /// <summary>
    /// 是否开电子发票的本地设置名（"1" 开票），即挂号收费读的 SYS_INVOICE_ELECTRONIC_TYPE
    /// </summary>
    public static readonly string FAPIAO_TYPE = "SYS_INVOICE_ELECTRONIC_TYPE";
}
