/*
 * Describes one illness-classification record kept in a local cache, with its id, diagnosis type,
 * code and name, international code and name, pinyin and wubi mnemonic codes, and category as
 * plain settable properties. GetTable overrides the LocalCachedBase hook to name the table those
 * records belong to.
 */
using RenneZa.His.Common.Util;
using RenneZa.His.Models;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// 疾病分类本地缓存类
    /// </summary>
    public class CachedIllnessInfo : LocalCachedBase
    {
        /// <summary>
        /// 获取表名
        /// </summary>
        /// <returns></returns>
        public override string GetTable()
        {

            // The name is a fixed literal, so every instance reports the same table whatever its
            // property values are.
            return "CachedBl_IllnessInfo";
        }

        /// <summary>
        /// 内码
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 诊断分类
        /// </summary>
        public int DiagType { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 国际代码
        /// </summary>
        public string GjCode { get; set; }

        /// <summary>
        /// 国际名称
        /// </summary>
        public string GjName { get; set; }

        /// <summary>
        /// 拼音代码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 五笔助记码
        /// </summary>
        public string WbCode { get; set; }

        /// <summary>
        /// 疾病类别
        /// </summary>
        public string Type { get; set; }
    }
}
