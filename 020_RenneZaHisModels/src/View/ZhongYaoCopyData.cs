using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 中药处方复制数据
    /// </summary>
    public class ZhongYaoCopyData
    {
        /// <summary>
        /// 处方号
        /// </summary>
        public string FareCode { get; set; }
        /// <summary>
        /// 剂数
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// 一次剂数
        /// </summary>
        public int OnceCount { get; set; }
        /// <summary>
        /// 方名
        /// </summary>
        public string FareName { get; set; }
    }
}
