/*
 * Validates an examine type by requiring a non-blank TypeId and then TypeName before deferring to
 * the base checks.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 检验类型    TB_EXAMINE_TYPE
    /// </summary>
    public class ExamineType : DbExamineType
    {

        public override bool Validate()
        {
            // Stops at the first failure, so each call sets at most one error here.
            if (string.IsNullOrWhiteSpace(TypeId))
            {
                SetError("TypeId", "检验类型编码不能为空!");
                return false;
            }
            if (string.IsNullOrWhiteSpace(TypeName))
            {
                SetError("TypeName", "检验类型名称不能为空!");
                return false;
            }
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }
    }
}
