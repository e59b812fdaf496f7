using System.Collections.Generic;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 缓存Key常量
    /// </summary>
    public class CacheConstant
    {
        /// <summary>
        /// 医院代码
        /// </summary>
        public static readonly string HospitalCode = nameof(HospitalCode);

        /// <summary>
        /// 搜索框按空格开始搜索
        /// </summary>
        public static readonly string SpaceSearch = nameof(SpaceSearch);

        /// <summary>
        /// 机构代码
        /// </summary>
        public static readonly string PointOrgCode = nameof(PointOrgCode);

        /// <summary>
        /// 医院名称
        /// </summary>
        public static readonly string HospitalName = nameof(HospitalName);

        /// <summary>
        /// 登陆用户ID
        /// </summary>
        public static readonly string LoginUserId = nameof(LoginUserId);

        /// <summary>
        /// 登陆用户名
        /// </summary>
        public static readonly string LoginAccount = nameof(LoginAccount);

        /// <summary>
        /// 登陆用户姓名
        /// </summary>
        public static readonly string LoginUserName = nameof(LoginUserName);

        /// <summary>
        /// 是否允许本地切换网络
        /// </summary>
        public static readonly string IsAllowLocalOutLine = nameof(IsAllowLocalOutLine);

        /// <summary>
        /// 是否管控无库存药品
        /// </summary>
        public static readonly string IsControlKuFang = nameof(IsControlKuFang);

        /// <summary>
        /// 本地IP
        /// </summary>
        public static readonly string LocalIpAddress = nameof(LocalIpAddress);

        /// <summary>
        /// 默认科室
        /// </summary>
        public static readonly string LoginDefaultDept = nameof(LoginDefaultDept);

        /// <summary>
        /// 版本发版路径
        /// </summary>
        public static readonly string VersionRunPath = nameof(VersionRunPath);

        /// <summary>
        /// 住院医嘱申请单打印设置
        /// </summary>
        public static readonly string ZyYjApplyPrintSetting = nameof(ZyYjApplyPrintSetting);

        /// <summary>
        /// 住院独立工作站默认传入的标识
        /// </summary>
        public static readonly string ZyStationDefaultIndex = nameof(ZyStationDefaultIndex);


        /// <summary>
        /// 药品用药途径绑定
        /// </summary>
        public static readonly List<GyDictDrugWayBindItem> DrugWayBindItems = new List<GyDictDrugWayBindItem>();
        
        /// <summary>
        /// 零库存药品管控
        /// </summary>
        public static readonly List<string> ZeroDrugStockCodes = new List<string>();

        /// <summary>
        /// 医疗类别（按病人类型、门诊/住院）本地缓存表
        /// </summary>
        public static readonly string O_MEDICAL_TYPE = "o_medical_type";
    }
}
