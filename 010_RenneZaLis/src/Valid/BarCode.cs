/*
 * Validation model for a bar code; Validate adds no checks and returns the DbBarCode base result.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class BarCode : DbBarCode
    {
        #region 校验
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
