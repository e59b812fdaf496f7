namespace RenneZa.Api.Admin
{
    /// <summary>
    /// 系统菜单维护接口地址
    /// </summary>
    public static class BaseMenuApi
    {
        /// <summary>
        /// 菜单列表（可按 hospitalCode 过滤）
        /// </summary>
        public const string BaseMenu_List_Url = "Admin/BaseMenu/List";

        /// <summary>
        /// 交换两个菜单的顺序号
        /// </summary>
        public const string BaseMenu_Sort_Url = "Admin/BaseMenu/Sort";

        /// <summary>
        /// 保存菜单节点，返回节点Id
        /// </summary>
        public const string BaseMenu_SignSeeds_Url = "Admin/BaseMenu/SignSeeds";

        /// <summary>
        /// 删除菜单节点
        /// </summary>
        public const string BaseMenu_Cancel_Url = "Admin/BaseMenu/Cancel";

        /// <summary>
        /// 按系统菜单建立医院菜单
        /// </summary>
        public const string BaseMenu_CrateHospitalMenu_Url = "Admin/BaseMenu/CrateHospitalMenu";
    }
}

namespace RenneZa.Api.HisMaintenance
{
    /// <summary>
    /// 权限维护接口地址
    /// </summary>
    public static class BaseRightMaintenance
    {
        /// <summary>
        /// 全部权限
        /// </summary>
        public const string RequestAll_M00 = "HisMaintenance/BaseRight/RequestAll";
    }
}
