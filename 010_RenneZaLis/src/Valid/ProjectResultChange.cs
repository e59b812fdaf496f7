/*
 * Validates a result replacement rule. Base checks run first, then the range and the replacement
 * text are checked.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class ProjectResultChange : DbProjectResultChange
    {
        public override bool Validate()
        {
            if(!base.Validate())
            {
                return false;
            }

            // Equal bounds also fail. For example, MinValue 5 with MaxValue 5 is rejected.
            if(MaxValue <= MinValue)
            {
                SetError(nameof(MaxValue), "范围值上限不能小于下限");
                return false;
            }

            if(string.IsNullOrEmpty(ChangeResult))
            {
                SetError(nameof(ChangeResult), "替换结果不能为空");
                return false;
            }
            return true;
        }
    }
}
