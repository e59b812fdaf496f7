/*
 * Checks that a system parameter has a non-blank code, name and value, in that order. It stops at
 * the first blank one and records the error on that field only, and base validation runs only when
 * all three are present.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 数据字典类型
    /// </summary>
    public class DictSysParam : DbDictSysParam
    {
        public override bool Validate()
        {
            if (string.IsNullOrWhiteSpace(this.Code))
            {
                SetError(nameof(this.Code), new[] { "参数编码不能为空！" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                SetError(nameof(this.Name), new[] { "参数名称不能为空！" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.Value))
            {
                SetError(nameof(this.Value), new[] { "参数值不能为空！" });
                return false;
            }
            return base.Validate();
        }
    }
}
