namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// Department record. Its table name is fixed once per process by the static constructor.
    /// </summary>
    public class CachedDepartment : LocalCachedBase
    {
        /// <summary>
        /// 表名
        /// </summary>
        /// <returns></returns>
        public override string GetTable()
        {
            return TABLE_NAME;
        }

        /// <summary>
        /// 科室缓存表名
        /// </summary>
        public static readonly string TABLE_NAME;

        /// <summary>
        /// 科室ID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父科室ID
        /// </summary>
        public long? ParentId { get; set; }

        /// <summary>
        /// 系统编码
        /// </summary>
        public string SysCode { get; set; }

        /// <summary>
        /// 护理单元编码
        /// </summary>
        public string NhCode { get; set; }

        /// <summary>
        /// 护理单元名称
        /// </summary>
        public string NhName { get; set; }

        /// <summary>
        /// 院内科室代码
        /// </summary>
        public string HospitalCode { get; set; }

        /// <summary>
        /// Runs once before first use, so GetTable always returns the value
        /// HisLocalCacheUtil.Department held at that moment.
        /// </summary>
        static CachedDepartment()
        {
            //表名跟随本地缓存而不同
            TABLE_NAME = HisLocalCacheUtil.Department;
        }
    }
}
