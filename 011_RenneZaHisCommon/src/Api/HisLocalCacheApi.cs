namespace RenneZa.His.Common.Api
{
    /// <summary>
    /// 本地缓存接口
    /// </summary>
    public static class HisLocalCacheApi
    {
        /// <summary>
        /// 缓存表配置（表名、建表语句、下载地址）
        /// </summary>
        public static readonly string cache_table_datas = "His/Cache/TableDatas";
    }
}
