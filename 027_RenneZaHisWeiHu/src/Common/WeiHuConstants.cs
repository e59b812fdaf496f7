namespace RenneZa.His.WeiHu
{
    // Routes, keys and texts the maintenance pages name but the code does not hold. The routes
    // follow their neighbours' style; they are this build's own choice (listed in the README).

    /// <summary>
    /// 维护模块接口地址
    /// </summary>
    public static class WeiHuConst
    {
        /// <summary>权限新增或修改</summary>
        public const string URI_BASERIGHT_WRITE = "api/his/right/saveRight";

        /// <summary>角色新增或修改</summary>
        public const string Uri_INSERT_OR_UPDTATE_JUESE = "api/his/role/saveRole";
    }

    /// <summary>
    /// 人员选择参数名
    /// </summary>
    public static class SelectUserConstant
    {
        public const string UserIdParams = "userId";
    }

    /// <summary>
    /// 库房管理接口地址
    /// </summary>
    public static class ServiceApiConfig
    {
        /// <summary>人员/科室已设置的可操作库房</summary>
        public const string STORE_SYSTEM_ADMIN_SETTING_ROOM = "store/system/admin/settingRoom";

        /// <summary>设置可操作库房</summary>
        public const string STORE_SYSTEM_ADMIN_SET_ROOM = "store/system/admin/setRoom";
    }

    /// <summary>
    /// 权限接口地址
    /// </summary>
    public static class UrlConst
    {
        public const string AllRight = "api/his/right/allRights";
        public const string ROLEMENU = "api/his/right/roleMenus";
        public const string SetUserRights = "api/his/right/setUserRights";
    }

    /// <summary>
    /// 票据接口地址
    /// </summary>
    public static class ServiceUrl
    {
        public const string GYYSZ_PIAOJU_FIND_USE_DETAIL = "gyysz/piaoju/findUseDetail";
    }

    /// <summary>
    /// 药房服务
    /// </summary>
    public static class ServiceApiRenneZa
    {
        /// <summary>
        /// Address of the pharmacy service, joined before its routes. Empty: the routes go to the
        /// API server of the ApiUrl setting.
        /// </summary>
        public static string YfServerUrl = "";
    }

    /// <summary>
    /// 出库单类型
    /// </summary>
    public static class SystemType
    {
        /// <summary>门诊出库单</summary>
        public const string ClinicOut = "2";

        /// <summary>卫材出库单</summary>
        public const string MedicalHouse = "3";

        /// <summary>国拨物资出库单</summary>
        public const string ImDrawOutSingle = "4";
    }

    /// <summary>
    /// 提示信息
    /// </summary>
    public static class ParamMsg
    {
        public const string HOSPITAL_LIST_NULL = "未查询到数据";
        public const string PLEASE_SELECT_ONE = "请选择一条数据";
    }

    /// <summary>
    /// 常用文字
    /// </summary>
    public static class HisConstant
    {
        public const string QUANBU = "全部";
        public const string WEIHEZHUN = "未核准";
        public const string YIHEZHUN = "已核准";
        public const string QUEDING = "确定";

        /// <summary>
        /// 字典分组
        /// </summary>
        public static class CacheGroup
        {
            /// <summary>有效状态</summary>
            public const string GroupSettings_YouXiaoZhuangTai = "YouXiaoZhuangTai";
        }
    }

    /// <summary>
    /// Report codes of the daily closing, looked up through HisModule.HisReport; each is its own
    /// name, as the code's literal "GyDayKnotRecZongHui" shows.
    /// </summary>
    public static class HisSysReport
    {
        public const string GyDayKnotRec = nameof(GyDayKnotRec);
        public const string GyDayKnotRecZYB = nameof(GyDayKnotRecZYB);
        public const string GyDayKnotRecJZB = nameof(GyDayKnotRecJZB);
        public const string GyDayKnotRecZongHui = nameof(GyDayKnotRecZongHui);
    }

    /// <summary>
    /// 药品供应商接口地址
    /// </summary>
    public static class ServiceChannels
    {
        public const string YaoPinChangShang_GetSuppliersByKeywords = "api/hisbase/yaopinchangshang/list";
        public const string YaoPinChangShang_DelSupplier = "api/hisbase/yaopinchangshang/delete";
    }

    /// <summary>
    /// 诊疗项目维护: the routes, keys and codes the treatment page names (this build's own choice).
    /// </summary>
    public static class Const_Values
    {
        /// <summary>Path on the API server before the insurance catalogue routes; empty: none.</summary>
        public static string DALI_BASE_URI = "";
    }

    public static class AdminApi
    {
        public const string api_save_zl_ybmatch = "ZhenLiaoManage/SaveZlYbMatch";
        public const string api_getzl_synchronizationdata = "ZhenLiaoManage/SynchronizationData";
        public const string api_get_zl_ybmatch_datas = "ZhenLiaoManage/GetZlYbMatchDatas";
        public const string api_get_third_zhenliao_type = "ZhenLiaoManage/GetThirdZhenLiaoType";
    }

    public static class ApiUrlConstant
    {
        public const string DeleteZhenLiao = "ZhenLiaoManage/DeleteZhenLiao";
        public const string SaveZhenLiao = "ZhenLiaoManage/SaveZhenLiao";
    }

    public static class ZhenLiaoKeys
    {
        public const string zlFeiLeiBm = "zlFeiLeiBm";
    }

    /// <summary>医保目录级别: 上级目录项</summary>
    public static class STR_TableDefine
    {
        public const string STR_TableDefine_0028 = "S";
    }

    public static class YbDictSubEnum
    {
        /// <summary>主类型</summary>
        public const string SubType_MAIN = "1";
    }

    /// <summary>本地缓存表</summary>
    public static class STableName
    {
        public static readonly string gy_dict_dep_lb = RenneZa.His.Common.HisCache.HisLocalCacheUtil.CaiWu_Type;
        public static readonly string gy_yp_cldw = RenneZa.His.Common.HisCache.HisLocalCacheUtil.Project_Unit;
    }

    /// <summary>字典分组</summary>
    public static class GyDictCacheKeyConst
    {
        public const string ItemJianChaLeiBie = "ItemJianChaLeiBie";
        public const string TrueFalse = "TrueFalse";
    }

    /// <summary>本地缓存查询 (SQL id)</summary>
    public static class DictFieldCacheKeyConst
    {
        public const string DockFyLb = "DockFyLb";
    }

    /// <summary>诊疗项目状态</summary>
    public static class PA_0018
    {
        public const string ZhenLiaoStateWuXiao = "0";
        public const string ZhenLiaoStateYouXiao = "1";
        public const string ZhenLiaoStateNeiShiYouXiao = "2";
        public const string ZhenLiaoStateNeiShiYouXiaoText = "内试有效";
        public const string ZhenLiaoStateShiYanYouXiao = "3";
        public const string ZhenLiaoStateShiYanYouXiaoText = "试验有效";
    }

    public static class PA_0001
    {
        public static class YesNo
        {
            public const string YES = "1";
        }
    }

    public static class AuthorCode
    {
        public const string CodeRootAdmin = "root";
    }

    /// <summary>
    /// 套餐项目维护: routes, reply fields and dictionary groups the package page names (this
    /// build's own choice).
    /// </summary>
    public static class ServiceModuleArg
    {
        public const string SERVICE_MODULE_CallingSystem = "CallingSystem/BaseLisEquip/Select";
        public const string BASELISEQUIP_SELECT = "result";
        public const string GYDICTGROUPBINDMATERIAL_SELECT = "GyDictGroupBindMaterial/Select";
        public const string MATERIALITEMINFO_SELECT = "MaterialItemInfo/Count";
    }

    public static class HisServiceId
    {
        public const string SERVICE_ID_WEIHU = "WeiHu/GyData";
    }

    public static class HisDictGroupKey
    {
        public const string Group_ChaNeiJian = "ChaNeiJian";
        public const string Group_ProLeiXing = "ProLeiXing";
        public const string Group_PrpProperty = "PrpProperty";
        public const string Group_BoolVal = "TrueFalse";
    }

    /// <summary>
    /// 材料维护: the routes the materials page names (this build's own choice).
    /// </summary>
    public static class DaoCollections
    {
        public static class YbSetting
        {
            public const string YibaoInterfaceUrl = "YiBao/Interface/SyncStock";
        }
    }

    public static class ServiceApi
    {
        public const string plat_request_findMaterial = "plat/request/findMaterial";
    }

    public static class ServiceReferenceManageV2
    {
        public const string findMaterialByMatchInfo = "plat/request/findMaterialByMatchInfo";
    }

    /// <summary>
    /// A selected value handed on as an object with an Id.
    /// </summary>
    public class ValueProxy<T>
    {
        public ValueProxy(T id)
        {
            Id = id;
        }

        public T Id { get; }
    }
}

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 请求参数及返回字段名
    /// </summary>
    public static class Key
    {
        public const string Keywords = "keywords";
        public const string SupplierInfos = "SupplierInfos";
        public const string Id = "id";
    }
}
