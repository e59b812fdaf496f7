namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
    }
    /// <summary>
    /// 项目包的形式
    /// </summary>
    public class PackageProjectInfo
    {
        #region 项目类型
        /// <summary>
        /// 项目类型名称
        /// </summary>
        public string KindName { get; set; }
        /// <summary>
        /// 项目类型ID
        /// </summary>
        public string KindId { get; set; }
        #endregion
        #region 项目
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }
        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }
        /// <summary>
        /// 简单单位
        /// </summary>
        public string SmallUnit { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }
        /// <summary>
        /// 费用类别
        /// </summary>
        public int FareType { get; set; }
        /// <summary>
        /// 费用名称
        /// </summary>
        public string FareName { get; set; }
        /// <summary>
        /// 财务类别
        /// </summary>
        public string CaiWuType { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Price { get; set; }
        /// <summary>
        /// 使用范围
        /// </summary>
        public int UseRange { get; set; }
        /// <summary>
        /// 基础类型
        /// </summary>
        public string BaseType { get; set; }
        /// <summary>
        /// 是否组合项目
        /// </summary>
        public string IsPackage { get; set; }
        /// <summary>
        /// 执行科室
        /// </summary>
        public string DeptName { get; set; }
        /// <summary>
        /// 执行科室ID
        /// </summary>
        public long? DeptCode { get; set; }
        /// <summary>
        /// 医保分类
        /// </summary>
        public string YbType { get; set; }
        /// <summary>
        /// 医保分类
        /// </summary>
        public string YbName { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int? OrderNo { get; set; }
        /// <summary>
        /// 检验类型 1 下级有组合  2 下级有项目  3下级为空
        /// </summary>
        public string CheckType { get; set; }
        /// <summary>
        /// 收集部位 
        /// </summary>
        public string CheckPart { get; set; }
        /// <summary>
        /// 国家医保
        /// </summary>
        public string CountryYbCode { get; set; }
        /// <summary>
        /// 国家医保
        /// </summary>
        public string CountryYbName { get; set; }
        /// <summary>
        /// 医保失效期
        /// </summary>
        public string ExpireDate { get; set; }
        #endregion
    }
}
