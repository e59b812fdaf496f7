/*
 * Tube type model whose validation defers entirely to the database base class, adding no rules of
 * its own.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 采样管类型
    /// </summary>
    public class TestTubeInfo : DbTestTubeInfo
    {
        /// <summary>
        /// 数据验证
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            if (!base.Validate()) return false;
            return true;
        }
    }
}
