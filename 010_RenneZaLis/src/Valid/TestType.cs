using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 检验类别
    /// </summary>
    public class TestType : DbTestType
    {
        /// <summary>
        /// 数据验证
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Checks run in order and stop at the first failure, so a blank id reports only the id
            // error even when the name is also blank.
            if (string.IsNullOrWhiteSpace(this.TypeId))
            {
                this.SetError("类别编号不能为空", "TypeId");
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.TypeName))
            {
                this.SetError("类别名称不能为空", "TypeName");
                return false;
            }

            if (!base.Validate())
                return false;
            return true;
        }
    }
}
