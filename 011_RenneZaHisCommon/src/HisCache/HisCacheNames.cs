namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// 基础缓存表名
    /// </summary>
    public static class BaseCacheNames
    {
        /// <summary>
        /// 基础字典（分组字典表）
        /// </summary>
        public static readonly string BASE_DICTIONARY = HisLocalCacheUtil.Dict_Group;
    }

    /// <summary>
    /// 本地缓存文件（表）名
    /// </summary>
    public static class HisCacheFileName
    {
        /// <summary>
        /// 医院套包缓存
        /// </summary>
        public static readonly string HOSPITAL_PACKAGE = "LOCAL_HOSPITAL_PACKAGE_CACHE";
    }
}
